// Part of the engine stand-in (plain Unity 4.x UnityEngine): a texture keeps its size and settings; no pixels are drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }
}
