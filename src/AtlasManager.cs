/*
 * Caches atlas prefabs by name in a single lazily created instance. GetAtlasByID returns a cached
 * entry or asks LoadAtlasData to fill the cache first. LoadAtlasData only handles a fixed set of
 * names, each mapped to its own resource path, and does nothing for any other name. A name is
 * loaded at most once; after that, every lookup for it is served from the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlasManager
{
    /// <summary>
    /// Created on the first GetInstance call and kept for the life of the process.
    /// </summary>
    private static AtlasManager m_Instance;

    /// <summary>
    /// Filled only by LoadAtlasData. A value can be null if the loaded resource is not a
    /// GameObject. That null entry is then returned on later lookups without another load.
    /// </summary>
    private Dictionary<string, GameObject> AtlasDic = new Dictionary<string, GameObject>();//<编号,预设Atlas>

    public static AtlasManager GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new AtlasManager();
        }
        return m_Instance;
    }

    /// <summary>
    /// On a cache miss, this calls LoadAtlasData and then looks the name up again. An unknown name
    /// adds nothing, so the second TryGetValue leaves go null and null is returned.
    /// </summary>
    public GameObject GetAtlasByID(string Name)
    {
        GameObject go = null;
        if (AtlasDic.TryGetValue(Name, out go))
        {
            return go;
        }
        else
        {
            LoadAtlasData(Name);
            AtlasDic.TryGetValue(Name, out go);
            return go;
        }
    }

    /// <summary>
    /// 外部动态加载表使用
    /// </summary>
    /// <param name="Name"></param>
    public void LoadAtlasData(string Name)
    {
        // Each branch first checks that the name is not yet cached, so Add is never called for a
        // key that already exists. A name that matches no branch falls through and nothing
        // happens.
        if (!AtlasDic.ContainsKey(Name) && Name == "PeiYangAtlas")
        {
            GameObject go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/PeiYangWnd/PeiYangAtlas") as GameObject;
            AtlasDic.Add(Name, go);
        }
        else if (!AtlasDic.ContainsKey(Name) && Name == "ChouJiangAtlas")
        {
            GameObject go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ChouJiangWnd/ChouJiangAtlas") as GameObject;
            AtlasDic.Add(Name, go);
        }
        else if (!AtlasDic.ContainsKey(Name) && Name == "choujiangTiaoAtlas")
        {
            GameObject go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ChouJiangWnd/choujiangTiaoAtlas") as GameObject;
            AtlasDic.Add(Name, go);
        }
        else if (!AtlasDic.ContainsKey(Name) && Name == "FaBaoAtlas")
        {
            GameObject go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/FaBaoBaseWnd/FaBaoAtlas") as GameObject;
            AtlasDic.Add(Name, go);
        }
        else if (!AtlasDic.ContainsKey(Name) && Name == "FaBaoIconAtlas")
        {
            GameObject go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/FaBaoBaseWnd/FaBaoIconAtlas") as GameObject;
            AtlasDic.Add(Name, go);
        }
        else if (!AtlasDic.ContainsKey(Name) && Name == "IconAtlas")
        {
            GameObject go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Icon/IconAtlas") as GameObject;
            AtlasDic.Add(Name, go);
        }
        else if (!AtlasDic.ContainsKey(Name) && Name == "ItemAtlas")
        {
            GameObject go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Icon/ItemAtlas") as GameObject;
            AtlasDic.Add(Name, go);
        }
        else if (!AtlasDic.ContainsKey(Name) && Name == "ShiPinAtlas")
        {
            GameObject go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Icon/ShiPinAtlas") as GameObject;
            AtlasDic.Add(Name, go);
        }
        else if (!AtlasDic.ContainsKey(Name) && Name == "GreyShiPinAtlas")
        {
            GameObject go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Icon/GreyShiPinAtlas") as GameObject;
            AtlasDic.Add(Name, go);
        }
        else if (!AtlasDic.ContainsKey(Name) && Name == "ShenQiIconAtlas")
        {
            GameObject go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Icon/ShenQiIconAtlas") as GameObject;
            AtlasDic.Add(Name, go);
        }


    }

}
