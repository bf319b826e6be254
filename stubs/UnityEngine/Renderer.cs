// Part of the engine stand-in (plain Unity 4.x UnityEngine): a renderer keeps its materials and enabled state; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material[] m_Materials;
        int m_MaterialsOwner;     // instance id: a copy made by Instantiate has another

        // The materials belong to this renderer: a copy made by Instantiate gets its own copies of them.
        public Material[] materials
        {
            get
            {
                if (m_Materials == null) { m_Materials = new Material[] { new Material(Shader.Find("Diffuse")) }; m_MaterialsOwner = GetInstanceID(); }
                if (m_MaterialsOwner != GetInstanceID())
                {
                    m_Materials = System.Array.ConvertAll(m_Materials, m => m != null ? new Material(m) : null);
                    m_MaterialsOwner = GetInstanceID();
                }
                return m_Materials;
            }
            set { m_Materials = value; m_MaterialsOwner = GetInstanceID(); }
        }
        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { m_Materials = new Material[] { value }; }
        }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                return new Bounds(t != null ? t.position : Vector3.zero, Vector3.zero);
            }
        }
        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }
}
