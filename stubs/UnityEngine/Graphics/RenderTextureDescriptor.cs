// Stands in for the Unity engine: RenderTextureDescriptor.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's, holds only size, colour format and depth bits.
    /// </summary>
    public struct RenderTextureDescriptor
    {
        public RenderTextureDescriptor(int width, int height, RenderTextureFormat colorFormat, int depthBufferBits)
        {
            this.width = width;
            this.height = height;
            this.colorFormat = colorFormat;
            this.depthBufferBits = depthBufferBits;
        }

        public int width { get; set; }

        public int height { get; set; }

        public RenderTextureFormat colorFormat { get; set; }

        public int depthBufferBits { get; set; }
    }
}
