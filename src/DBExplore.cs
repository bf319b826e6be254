/*
 * Holds explore point records and explore point settings read from XML, and answers lookups and
 * random picks over them. LoadData fills the ID-keyed record dictionary. LoadExplorePointData sets
 * the point cap, add time and purchase values, and builds the per-purchase diamond price list.
 * CollectExplorePoints copies one map's points into a caller's dictionary and remembers that map.
 * GetRandomExploreMap later chooses among the remembered maps, so it depends on
 * CollectExplorePoints having run since the last LoadData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;

public class ExploreDBData
{
    public int ID;
    public int MapID = 0;
    public int NameID = 0;
    public Vector2 Position = Vector2.zero;
    public string Name = string.Empty;
    public string SceneName = string.Empty;
    public string Icon = string.Empty;
    public int EXP1 = 0;
    public int EXP2 = 0;
    public int Gold1 = 0;
    public int Gold2 = 0;
    public int StepQuest = 0;
    public int StepRewardID = 0;
    public int NormalRate = 0;
    public int FragmentRate = 0;
    public int FriendRate = 0;
    public int PVPRate = 0;
    public int BoxRate = 0;
    public int MonsterRate = 0;
    public int SilverBoxRate = 0;
    public int GoldBoxRate = 0;
    public int MonsterExRate = 0;
    public int Monster1ID = 0;
    public int Monster1Level = 0;
    public int Monster1Rate = 0;
    public int Monster2ID = 0;
    public int Monster2Level = 0;
    public int Monster2Rate = 0;
    public int Monster3ID = 0;
    public int Monster3Level = 0;
    public int Monster3Rate = 0;
    public int Monster4ID = 0;
    public int Monster4Level = 0;
    public int Monster4Rate = 0;
    public int NeedStarNum =0;
}

public class ExplorePointPriceData
{
    public int ID;
    public int diamond;
}

public class DBExplore
{
    #region variables
    private int explorePointMax = 0;
    private int exploreAddTime = 0;
    private int explorePointBuyLimitNum = 0;
    private int buyExplorePointNum = 0;
    private int explorePointPrice = 0;
    /// <summary>
    /// Map IDs passed to CollectExplorePoints since the last LoadData, duplicates included. This is
    /// the pool that GetRandomExploreMap draws from.
    /// </summary>
    private List<int> mMapIDs = new List<int>();
   
    /// <summary>
    /// Public and keyed by each element's ID attribute. GetExploreDBData returns this same
    /// instance, so every caller shares it.
    /// </summary>
    public Dictionary<int, ExploreDBData> m_dicExploreData = new Dictionary<int, ExploreDBData>();
    /// <summary>
    /// Sorted by ID after loading, so GetBuyExplorePointPrice can treat the last entry as the
    /// highest purchase number.
    /// </summary>
    public List<ExplorePointPriceData> m_listExplorePriceData = new List<ExplorePointPriceData>();

    public int ExplorePointMax
    {
        get { return explorePointMax; }
    }

    public int ExploreAddTime
    {
        get { return exploreAddTime; }
    }

    /// <summary>
    /// The only setting here with a setter; the others change only through LoadExplorePointData.
    /// </summary>
    public int ExplorePointBuyLimitNum
    {
        get { return explorePointBuyLimitNum; }
        set { explorePointBuyLimitNum = value; }
    }

    public int BuyExplorePointNum
    {
        get { return buyExplorePointNum; }
    }

    public int ExplorePointPrice
    {
        get { return explorePointPrice; }
    }
    #endregion
    #region functions
    public DBExplore()
    {
    }

    public Dictionary<int, ExploreDBData> GetExploreDBData()
    {
        return m_dicExploreData;
    }

    public  ExploreDBData GetExploreDBDataByID(int nID)
    {
        ExploreDBData exploreDbData = null;
        m_dicExploreData.TryGetValue(nID, out exploreDbData);

        return exploreDbData;
    }

    /// <summary>
    /// Returns the first record, in dictionary enumeration order, whose MapID matches. With no
    /// match the lookup uses -1, so it returns null unless some record has ID -1.
    /// </summary>
    public ExploreDBData GetExploreDBDataByMapID(int mapID) 
    {
        int id = -1;
        foreach (ExploreDBData exploreData in m_dicExploreData.Values)
        {
            if (exploreData.MapID == mapID)
            {
                id = exploreData.ID;
                break;
            }
        }
        return GetExploreDBDataByID(id);
    }

    public void LoadData(string strFilename)
    {
        // Resets the map pool because the records it refers to are about to be reread. The record
        // dictionary itself is not cleared.
        mMapIDs.Clear();
        XmlDocument doc = new XmlDocument();

        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(strFilename);
        if (textAsset == null)
        {
            Debug.LogWarning("Load ExploreDBData DB Failed!");
            return;
        }
        doc.Load(new StringReader(textAsset.text));
        XmlElement rootElem = doc.DocumentElement;

        XmlNodeList Nodes = rootElem.ChildNodes;
        foreach (XmlNode Node in Nodes)
        {
            if ((Node as XmlElement) == null)
            {
                continue;
            }
            XmlElement element = (XmlElement)Node;
            // The ID comes from the element's ID attribute via XmlConvert, so a missing or
            // non-numeric value throws a FormatException and stops the load.
            int nID = XmlConvert.ToInt32(element.GetAttribute("ID"));

            ExploreDBData exploreDbData = new ExploreDBData();
            exploreDbData.ID = nID;
            exploreDbData.MapID = CommonFunc.XmlGetValue<int>(Node as XmlElement, "MapID", 0);
            exploreDbData.NameID = CommonFunc.XmlGetValue<int>(Node as XmlElement, "NameID", 0);
            exploreDbData.Position.x = CommonFunc.XmlGetValue<float>(Node as XmlElement, "PositionX", 0.0f);
            exploreDbData.Position.y = CommonFunc.XmlGetValue<float>(Node as XmlElement, "PositionY", 0.0f);
            exploreDbData.Name = CommonFunc.XmlGetValue<string>(Node as XmlElement, "Name", string.Empty);
            exploreDbData.SceneName = CommonFunc.XmlGetValue<string>(Node as XmlElement, "SceneName", string.Empty);
            exploreDbData.Icon = CommonFunc.XmlGetValue<string>(Node as XmlElement, "Icon", string.Empty);
           
            exploreDbData.EXP1 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "EXP1", 0);
            exploreDbData.EXP2 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "EXP2", 0);
            exploreDbData.Gold1 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Gold1", 0);
            exploreDbData.Gold2 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Gold2", 0);
            exploreDbData.StepQuest = CommonFunc.XmlGetValue<int>(Node as XmlElement, "StepQuest", 0);
            exploreDbData.StepRewardID = CommonFunc.XmlGetValue<int>(Node as XmlElement, "StepRewardID", 0);
            exploreDbData.NormalRate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "NormalRate", 0);
            exploreDbData.FragmentRate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "FragmentRate", 0);
            exploreDbData.FriendRate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "FriendRate", 0);
            exploreDbData.PVPRate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "PVPRate", 0);
            exploreDbData.BoxRate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "BoxRate", 0);
            exploreDbData.MonsterRate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "MonsterRate", 0);
            exploreDbData.SilverBoxRate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "SilverBoxRate", 0);
            exploreDbData.GoldBoxRate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "GoldBoxRate", 0);
            exploreDbData.MonsterExRate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "MonsterExRate", 0);
            exploreDbData.Monster1ID = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster1ID", 0);
            exploreDbData.Monster1Level = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster1Level", 0);
            exploreDbData.Monster1Rate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster1Rate", 0);
            exploreDbData.Monster2ID = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster2ID", 0);
            exploreDbData.Monster2Level = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster2Level", 0);
            exploreDbData.Monster2Rate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster2Rate", 0);
            exploreDbData.Monster3ID = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster3ID", 0);
            exploreDbData.Monster3Level = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster3Level", 0);
            exploreDbData.Monster3Rate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster3Rate", 0);
            exploreDbData.Monster4ID = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster4ID", 0);
            exploreDbData.Monster4Level = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster4Level", 0);
            exploreDbData.Monster4Rate = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Monster4Rate", 0);
            exploreDbData.NeedStarNum = CommonFunc.XmlGetValue<int>(Node as XmlElement, "NeedStarNum", 0);
            // A duplicate ID is logged, and Dictionary.Add then throws ArgumentException, which
            // ends the load with the earlier rows kept.
            if (m_dicExploreData.ContainsKey(nID))
            {
                Debug.LogError("Already have the key " + nID);
            }
            m_dicExploreData.Add(nID, exploreDbData);
        }
        rootElem = null;
        doc = null;
    }

    public void LoadExplorePointData(string strFilename)
    {
        XmlDocument doc = new XmlDocument();

        TextAsset Asset = (TextAsset)GameApp.GetResourceManager().GetResource(strFilename);
        if (Asset == null)
        {
            Debug.LogWarning("Load Explore Point DB Failed!");
            return;
        }

        doc.Load(new StringReader(Asset.text));
        XmlElement rootElem = doc.DocumentElement;

        XmlNodeList exploreNodes = rootElem.ChildNodes;
        // Only the times and TSBuy elements are read; other root children are skipped.
        foreach (XmlNode exploreNode in exploreNodes)
        {
            if ((exploreNode as XmlElement) == null)
            {
                continue;
            }
            XmlElement exploreElem = exploreNode as XmlElement;

            if (exploreElem != null && exploreElem.Name.Equals("times"))
            {
                explorePointMax = CommonFunc.XmlGetValue<int>(exploreElem, "max", 0);
                exploreAddTime = CommonFunc.XmlGetValue<int>(exploreElem, "time", 0);
                explorePointBuyLimitNum = CommonFunc.XmlGetValue<int>(exploreElem, "buynum", 0);
                buyExplorePointNum = CommonFunc.XmlGetValue<int>(exploreElem, "buytimes", 0);
                explorePointPrice = CommonFunc.XmlGetValue<int>(exploreElem, "money", 0);
            }


            if (exploreElem != null && exploreElem.Name.Equals("TSBuy"))
            {
                XmlNodeList exploreNodesChilds = exploreElem.ChildNodes;

                // Cleared for each TSBuy element, so if the file has several, the last one wins.
                m_listExplorePriceData.Clear();
                foreach (XmlNode Node in exploreNodesChilds)
                {
                    XmlElement element = Node as XmlElement;
                    if (element == null)
                    {
                        continue;
                    }

                    ExplorePointPriceData info = new ExplorePointPriceData();

                    info.ID = CommonFunc.XmlGetValue<int>(element, "ID", 0);
                    info.diamond = CommonFunc.XmlGetValue<int>(element, "diamond", 0);

                    m_listExplorePriceData.Add(info);
                }

                // Sorted by ID so that the last entry is the highest purchase number, which
                // GetBuyExplorePointPrice uses as its fallback price.
                m_listExplorePriceData.Sort(delegate(ExplorePointPriceData a, ExplorePointPriceData b)
                {
                    return a.ID.CompareTo(b.ID);
                });
            }

            rootElem = null;
            doc = null;
        }
    }

    /// <summary>
    /// Adds a record for each explore point on mapID, keeping any entry already present for that
    /// ID. It records mapID for GetRandomExploreMap even when the map has no points. Calling it
    /// twice for one map lists the map twice, doubling its weight in the random pick.
    /// </summary>
    public void CollectExplorePoints(int mapID, ref Dictionary<int, ExploreMapRecord> explorePoints)
    {
        foreach (var kvp in m_dicExploreData)
        {
            if (kvp.Value.MapID == mapID)
            {
                ExploreMapRecord info = new ExploreMapRecord();
                info.mID = kvp.Value.ID;
                info.mPosition = kvp.Value.Position;
                if (!explorePoints.ContainsKey(info.mID))
                    explorePoints.Add(info.mID, info);
            }

        }
        mMapIDs.Add(mapID);
    }
    
    /// <summary>
    /// Picks an index uniformly from the remembered map IDs (integer Random.Range excludes the
    /// upper bound) and returns the ID of the first record on that map, or 0 if none. With mMapIDs
    /// {3, 7, 7}, map 7 is chosen two times in three. mMapIDs is indexed inside the loop, so it
    /// needs at least one entry whenever records are loaded.
    /// </summary>
    public int GetRandomExploreMap()
    {
        int mapCount = mMapIDs.Count;

        int randMapIdxInSiteData = UnityEngine.Random.Range(0, mapCount);
        foreach (var exploreData in m_dicExploreData) 
        {
			if (exploreData.Value.MapID == mMapIDs[randMapIdxInSiteData]) 
            {
				return exploreData.Value.ID;
			}
        }

        return 0;
    }

    /// <summary>
    /// Returns the price for the next purchase: the entry whose ID is buyCount + 1, else the last
    /// (highest ID) entry, else -1 if the list is empty. With IDs 1 to 5, buyCount 2 returns the
    /// diamond of ID 3, and buyCount 9 returns the diamond of ID 5.
    /// </summary>
    public int GetBuyExplorePointPrice(int buyCount)
    {
        int index = m_listExplorePriceData.FindIndex(delegate(ExplorePointPriceData item)
        {
            return buyCount + 1 == item.ID;
        });

        if (index == -1)
        {
            index = m_listExplorePriceData.Count - 1;
        }

        return (index >= 0) ? m_listExplorePriceData[index].diamond : -1;
    }
    #endregion
}
