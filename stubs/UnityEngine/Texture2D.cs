// Part of the engine stand-in (plain Unity 4.x UnityEngine): a 2D texture keeps its size and pixels set by code.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        internal Texture2D() : this(4, 4) { }     // the blank placeholder for missing art

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            if (m_Pixels == null) m_Pixels = new Color[m_Width * m_Height];
            m_Pixels[y * m_Width + x] = color;
        }
        public Color GetPixel(int x, int y)
        {
            if (m_Pixels == null || x < 0 || y < 0 || x >= m_Width || y >= m_Height) return Color.clear;
            return m_Pixels[y * m_Width + x];
        }
        public void Apply() { }
    }
}
