// Stands in for the Unity engine: Texture, the base of the textures (a size; nothing is drawn).
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        protected Texture()
        {
        }

        public virtual int width
        {
            get { return m_Width; }
        }

        public virtual int height
        {
            get { return m_Height; }
        }
    }
}
