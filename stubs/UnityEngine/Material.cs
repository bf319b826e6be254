// Part of the engine stand-in (plain Unity 4.x UnityEngine): a material keeps its shader, texture and property values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Shader shader;
        public int renderQueue = -1;

        internal Material() : this(Shader.Find("Diffuse")) { mainTexture = new Texture2D(); }     // the blank placeholder for missing art
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            m_Properties = new Dictionary<string, object>(source.m_Properties);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        /// <summary>
        /// Here this is true only once a value has been set under that name. Unity's HasProperty
        /// instead reports whether the shader declares the property, whatever has been set.
        /// </summary>
        public bool HasProperty(string propertyName) { return m_Properties.ContainsKey(propertyName); }
        public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
        public Color GetColor(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.white; }
        public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
        public float GetFloat(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
        public void SetVector(string propertyName, Vector4 vector) { m_Properties[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
        public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { object v; return m_Properties.TryGetValue(propertyName, out v) ? v as Texture : null; }
    }
}
