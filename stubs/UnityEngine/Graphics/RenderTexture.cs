// Stands in for the Unity engine: RenderTexture (a size; a camera rendering into it draws nothing).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private RenderTexture(RenderTextureDescriptor desc)
        {
            m_Width = desc.width;
            m_Height = desc.height;
        }

        public static RenderTexture GetTemporary(RenderTextureDescriptor desc)
        {
            return new RenderTexture(desc);
        }

        // Nothing is drawn, so there is nothing to give back.
        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }
}
