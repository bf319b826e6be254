/*
 * Holds the dream land tables read from three XML assets: general settings with per-purchase
 * revive and box price tables, per-ID stage records, and rank reward bands. Each public Load
 * method only asks the resource manager to load a file and names a private callback that parses
 * it. Until the matching callback has run, the getters return empty, zero or null results. The
 * price getters scan the loaded price dictionaries, the ID lookup reads the stage dictionary, and
 * the reward bands are kept sorted by their top value for enumeration.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;

public class DBDreamLand
{
    public DBDreamLand()
    {
    }

    /// <summary>
    /// Read from the Times element under the key CDTimes, and stays 0 until the settings asset has
    /// been parsed.
    /// </summary>
    private int dreamLandResetTime = 0;

    private string dreamLandSceneName = string.Empty;
    public string DreamLandSceneName
    {
        get { return dreamLandSceneName; }
    }

    /// <summary>
    /// Maps a purchase number (the ID value) to its StarNum price. It is filled from the ReviveCost
    /// element and read by GetBuyRevivePrice.
    /// </summary>
    private Dictionary<int, int> m_DicBuyRevivePrice = new Dictionary<int, int>();
    /// <summary>
    /// Maps an open number (the ID value) to its CostNum price. It is filled from the OpenBoxCost
    /// element and is separate from the single openBoxCost value.
    /// </summary>
    private Dictionary<int, int> m_DicOpenBoxPrice = new Dictionary<int, int>();
    private Dictionary<int, DreamLandDbData> m_DicDreamlandDatas = new Dictionary<int, DreamLandDbData>();
    /// <summary>
    /// Rebuilt on each rank reward load and kept sorted ascending by top.
    /// </summary>
    private List<DreamlandRankRewardData> m_LstDreamlandRankRewards = new List<DreamlandRankRewardData>();

    private int openBoxCost = 0;
    public int OpenBoxCost
    {
        get { return openBoxCost; }
     
    }
    /// <summary>
    /// The parsed values arrive through LoadDreamLandDataCallback, so the scene name, box cost and
    /// price tables are only usable after that callback has run.
    /// </summary>
    public void LoadDreamLandData(string strFilename)
    {
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, new LoadManager.LoadResCallback(LoadDreamLandDataCallback));
    }
    void LoadDreamLandDataCallback(UnityEngine.Object dataObj)
    {
        XmlDocument doc = new XmlDocument();

        // A null object passes this cast and is caught by the check below, but an object of
        // another type makes the cast throw.
        TextAsset Asset = (TextAsset)dataObj;
        if (Asset == null)
        {
            Debug.LogWarning("Load Dream Land Data DB Failed!");
            return;
        }
     
        doc.Load(new StringReader(Asset.text));
        XmlElement rootElem = doc.DocumentElement;

        // Root children are dispatched by element name, and unknown names and non-element nodes
        // are ignored. Nothing is cleared first, so a second load overwrites matching keys and
        // keeps the rest.
        XmlNodeList Nodes = rootElem.ChildNodes;
        foreach (XmlNode Node in Nodes)
        {
            XmlElement element = Node as XmlElement;
            if (element == null)
            {
                continue;
            }
            if (element.Name == "Times")
            {
                dreamLandResetTime = CommonFunc.XmlGetValue<int>(element, "CDTimes", 0);
            }
            else if (element.Name == "Scene")
            {
                dreamLandSceneName = CommonFunc.XmlGetValue<string>(element, "Name", "Illegal");
            }
            else if (element.Name == "OpenBox")
            {
                openBoxCost = CommonFunc.XmlGetValue<int>(element, "diamond", 0);
            }
            else if (element.Name == "ReviveCost")
            {
                XmlNodeList childNodes = element.ChildNodes;
                foreach (XmlNode childNode in childNodes)
                {
                    XmlElement childElement = childNode as XmlElement;
                    if (childElement == null)
                    {
                        continue;
                    }
                    int nKey = CommonFunc.XmlGetValue<int>(childElement, "ID", 0);
                    int nValue = CommonFunc.XmlGetValue<int>(childElement, "StarNum", 0);
                    // Indexer assignment lets a repeated ID replace the earlier price instead of
                    // throwing, as Dictionary.Add would.
                    m_DicBuyRevivePrice[nKey] = nValue;
                }
            }
            else if (element.Name == "OpenBoxCost")
            {
                XmlNodeList childNodes = element.ChildNodes;
                foreach (XmlNode childNode in childNodes)
                {
                    XmlElement childElement = childNode as XmlElement;
                    if (childElement == null)
                    {
                        continue;
                    }
                    int nKey = CommonFunc.XmlGetValue<int>(childElement, "ID", 0);
                    int nValue = CommonFunc.XmlGetValue<int>(childElement, "CostNum", 0);
                    m_DicOpenBoxPrice[nKey] = nValue;
                }
            }
        }
    }

    public void LoadDreamLandBasicData(string strFilename)
    {
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, new LoadManager.LoadResCallback(LoadDreamLandBasicDataCallback));
    }
    void LoadDreamLandBasicDataCallback(UnityEngine.Object dataObj)
    {
        XmlDocument doc = new XmlDocument();

        TextAsset Asset = (TextAsset)dataObj;
        if (Asset == null)
        {
            Debug.LogWarning("Load Dream Land Basic Data DB Failed!");
            return;
        }

        doc.Load(new StringReader(Asset.text));
        XmlElement rootElem = doc.DocumentElement;

        XmlNodeList Nodes = rootElem.ChildNodes;
        foreach (XmlNode Node in Nodes)
        {
            XmlElement element = Node as XmlElement;
            if (element == null)
            {
                continue;
            }
            // Every element child of the root becomes one stage record, whatever its tag name.
            DreamLandDbData dreamLandDbData = new DreamLandDbData();

            dreamLandDbData.ID = CommonFunc.XmlGetValue<int>(element, "ID", 0);
            dreamLandDbData.EventType = CommonFunc.XmlGetValue<int>(element, "EventType", 0);
            dreamLandDbData.Gold = CommonFunc.XmlGetValue<int>(element, "Gold", 0);
            dreamLandDbData.DLCoin = CommonFunc.XmlGetValue<int>(element, "DLCoin", 0);
            dreamLandDbData.LootsID = CommonFunc.XmlGetValue<int>(element, "LootsID", 0);
            dreamLandDbData.TeamType1 = CommonFunc.XmlGetValue<int>(element, "TeamType1", 0);
            dreamLandDbData.TeamType2 = CommonFunc.XmlGetValue<int>(element, "TeamType2", 0);
            dreamLandDbData.Tupo = CommonFunc.XmlGetValue<int>(element, "Tupo", 0);
            dreamLandDbData.Degree = CommonFunc.XmlGetValue<int>(element, "Degree", 0);
            dreamLandDbData.EasyAdd = CommonFunc.XmlGetValue<double>(element, "EasyAdd", 0);
            dreamLandDbData.NormalAdd = CommonFunc.XmlGetValue<double>(element, "NormalAdd", 0);
            dreamLandDbData.HardAdd = CommonFunc.XmlGetValue<double>(element, "HardAdd", 0);
            dreamLandDbData.EasyScore = CommonFunc.XmlGetValue<int>(element, "EasyScore", 0);
            dreamLandDbData.NormalScore = CommonFunc.XmlGetValue<int>(element, "NormalScore", 0);
            dreamLandDbData.HardScore = CommonFunc.XmlGetValue<int>(element, "HardScore", 0);
            dreamLandDbData.EasyStar = CommonFunc.XmlGetValue<int>(element, "EasyStar", 0);
            dreamLandDbData.NormalStar = CommonFunc.XmlGetValue<int>(element, "NormalStar", 0);
            dreamLandDbData.HardStar = CommonFunc.XmlGetValue<int>(element, "HardStar", 0);

            // Records are stored by ID, and a repeated ID replaces the earlier record. The
            // dictionary is not cleared between loads.
            m_DicDreamlandDatas[dreamLandDbData.ID] = dreamLandDbData;
        }
    }
    public void LoadDreamLandRankRewardData(string strFilename)
    {
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, new LoadManager.LoadResCallback(LoadDreamLandRankRewardDataCallback));
    }
    void LoadDreamLandRankRewardDataCallback(UnityEngine.Object dataObj)
    {
        XmlDocument doc = new XmlDocument();

        TextAsset Asset = (TextAsset)dataObj;
        if (Asset == null)
        {
            Debug.LogWarning("Load Dream Land Rank Reward Data DB Failed!");
            return;
        }

        doc.Load(new StringReader(Asset.text));
        XmlElement rootElem = doc.DocumentElement;

        XmlNodeList Nodes = rootElem.ChildNodes;
        // Cleared first, so reloading replaces the bands instead of appending to them.
        m_LstDreamlandRankRewards.Clear();
        foreach (XmlNode Node in Nodes)
        {
            XmlElement element = Node as XmlElement;
            if (element == null)
            {
                continue;
            }

            DreamlandRankRewardData data = new DreamlandRankRewardData();

            data.top = CommonFunc.XmlGetValue<int>(element, "top", 0);
            data.bottom = CommonFunc.XmlGetValue<int>(element, "bottom", 0);
            data.rewardruleid = CommonFunc.XmlGetValue<int>(element, "rewardruleid", 0);

            DBRewardRuleData rewardRuleData = null;
            // The rule ID is looked up in the reward rule table, which must already hold that rule
            // for RewardsList to be filled. On a miss the row is still added, with its RewardsList
            // left as constructed.
            if (DBManager.GetDBRewardRule().TryGetData((uint)data.rewardruleid, ref rewardRuleData))
            {
                data.RewardsList.Clear();
                data.RewardsList.AddRange(rewardRuleData.ruleList);
            }

            m_LstDreamlandRankRewards.Add(data);
        }

        // Sorting ascending by top means EnumerateDreamlandRankAwardsInfo visits bands from the
        // smallest top value upward. List.Sort is not stable, so rows with equal top may come out
        // in either order.
        m_LstDreamlandRankRewards.Sort(delegate(DreamlandRankRewardData a, DreamlandRankRewardData b)
        {
            return a.top.CompareTo(b.top);
        });
    }

      /// <summary>
      /// Walks m_DicBuyRevivePrice in enumeration order, keeping the largest price seen, and stops
      /// after the entry whose key is alreadyBuyCount + 1. With entries {1:10, 2:20, 3:30},
      /// alreadyBuyCount 1 returns 20. With alreadyBuyCount 5 no key matches, so it returns the
      /// overall maximum, 30. An empty table returns 0.
      /// </summary>
      public int GetBuyRevivePrice(int alreadyBuyCount)
    {
        int buyTime = alreadyBuyCount + 1;
        int price = 0;

        foreach (var kvp in m_DicBuyRevivePrice)
        {
            if (price < kvp.Value)
            {
                price = kvp.Value;
            }

            if (kvp.Key == buyTime)
            {
                break;
            }
        }
        return price;
    }

    /// <summary>
    /// Same scan as GetBuyRevivePrice, over m_DicOpenBoxPrice. It returns the largest price up to
    /// and including the entry keyed alreadyOpenCount + 1, the maximum of all entries when no key
    /// matches, and 0 when the table is empty.
    /// </summary>
    public int GetOpenBoxPrice(int alreadyOpenCount)
    {
        int buyTime = alreadyOpenCount + 1;
        int price = 0;

        foreach (var kvp in m_DicOpenBoxPrice)
        {
            if (price < kvp.Value)
            {
                price = kvp.Value;
            }

            if (kvp.Key == buyTime)
            {
                break;
            }
        }
        return price;
    }

    /// <summary>
    /// Returns null when the ID is unknown or the basic data has not been parsed yet.
    /// </summary>
    public DreamLandDbData GetDreamlandDbDataById(int id)
    {
        DreamLandDbData data = null;
        m_DicDreamlandDatas.TryGetValue(id, out data);

        return data;
    }

    /// <summary>
    /// Invokes callBack once per band in ascending top order, and does nothing before the rank
    /// reward data has been parsed.
    /// </summary>
    public void EnumerateDreamlandRankAwardsInfo(Action<DreamlandRankRewardData> callBack)
    {
        foreach (DreamlandRankRewardData data in m_LstDreamlandRankRewards)
        {
            callBack(data);
        }
    }
}
