// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// TextAsset: the text and bytes of a Resources file (.xml/.txt/.bytes).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes) { m_Name = name; m_Bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }
}
