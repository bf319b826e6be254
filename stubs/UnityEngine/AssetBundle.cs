// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// AssetBundle: a placeholder for a downloaded bundle; its main asset is the downloaded data as a TextAsset.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly TextAsset m_MainAsset;

        internal AssetBundle(string name, byte[] bytes)
        {
            m_Name = name;
            m_MainAsset = new TextAsset(name, bytes);
        }

        public Object mainAsset { get { return m_MainAsset; } }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) m_MainAsset.m_Destroyed = true;
            m_Destroyed = true;
        }
    }
}
