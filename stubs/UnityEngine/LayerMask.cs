// Part of the engine stand-in (plain Unity 4.x UnityEngine): layer masks and the built-in layer names.
namespace UnityEngine
{
    /// <summary>
    /// Converts between layer masks and ints, and maps layer names only for built-in layers 0-4;
    /// project-defined names give -1 here, unlike Unity.
    /// </summary>
    public struct LayerMask
    {
        static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static string LayerToName(int layer) { return layer >= 0 && layer < layerNames.Length ? layerNames[layer] : ""; }
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return System.Array.IndexOf(layerNames, layerName);
        }
    }
}
