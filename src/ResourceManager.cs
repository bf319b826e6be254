using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out resources by path and keeps each one once loaded. A resource comes from its downloaded
/// bundle when the version update has put one in StreamResourceData, else from Resources.Load, as
/// LoadManager does.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    private Dictionary<string, Object> m_DicRes = new Dictionary<string, Object>();

    /// <summary>
    /// Loads the resource at once on first use and keeps it, so a later call returns the same one.
    /// </summary>
    public Object GetResource(string path)
    {
        Object res = null;
        if (!m_DicRes.TryGetValue(path, out res))
        {
            res = Load(path);
            m_DicRes[path] = res;
        }
        return res;
    }

    /// <summary>
    /// Loads at once, without keeping the resource.
    /// </summary>
    public Object Load(string path)
    {
        Object res = StreamResourceData.OutStreamObj(LoadManager.ConvertToAssetBundleName(path));
        if (res == null)
        {
            res = Resources.Load(path);
        }
        return res;
    }

    /// <summary>
    /// Through LoadManager: callback runs at once for a resource in the pool or in Resources, and
    /// after the download for a bundle in the download folder.
    /// </summary>
    public void Load(string path, LoadManager.ResType type, LoadManager.LoadResCallback callback)
    {
        LoadManager.Instance.Load(path, type, callback);
    }

    /// <summary>
    /// Starts loading; IsResLoaded turns true once the resource is kept.
    /// </summary>
    public void LoadAsync(string path)
    {
        if (m_DicRes.ContainsKey(path))
        {
            return;
        }
        LoadManager.Instance.Load(path, LoadManager.ResType.TOTAL, delegate(Object data) { m_DicRes[path] = data; });
    }

    public bool IsResLoaded(string path)
    {
        return m_DicRes.ContainsKey(path);
    }

    /// <summary>
    /// Forgets the resource; with unloadAsset it is also unloaded from memory.
    /// </summary>
    public void UnloadRes(string path, bool unloadAsset)
    {
        Object res = null;
        if (m_DicRes.TryGetValue(path, out res))
        {
            m_DicRes.Remove(path);
            if (unloadAsset && res != null)
            {
                Resources.UnloadAsset(res);
            }
        }
    }

    public void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
    }
}
