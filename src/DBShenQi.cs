/*
 * Loads two kinds of game configuration from XML text assets and answers lookups over them.
 * DBShenQi reads an ArtifactBasic section into a list of per-item stat rows and an ArtifactLevelup
 * section into a list of per-level cost rows. GetNeedMoneyByCurLevel joins the two by using an
 * item's GoldCost as a column selector into a level row. DBShiLian reads a yuanbaocost section
 * into a purchase-price list and a shilianlist section into a dictionary keyed by id, turning the
 * flat reward attributes into reward lists as it goes. Both loaders hand a callback to the
 * resource manager, and their collections are filled only inside that callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Xml;

public class DBShenQi
{
    /// <summary>
    /// Filled only by _LoadDataCallback, in document order. Lookups scan it linearly and take the
    /// first row with a matching ID.
    /// </summary>
    List<DBShenQiBasicData> m_ShenQiBasicDataList = new List<DBShenQiBasicData>();
    /// <summary>
    /// One row per level; GetNeedMoneyByCurLevel matches rows on Level.
    /// </summary>
    List<DBShenQiLevelupData> m_ShenQiLevelupDataList = new List<DBShenQiLevelupData>();

    public DBShenQi()
    {
    }

    /// <summary>
    /// Returns the first basic row whose ID equals id. Returns null when none matches, which
    /// includes every call made before the XML has been loaded.
    /// </summary>
    public DBShenQiBasicData GetBasicDataByShenQiID(int id)
    {
        DBShenQiBasicData shenQiBasicData = null;
        for (int i = 0; i < m_ShenQiBasicDataList.Count; i++)
        {
            if (id == m_ShenQiBasicDataList[i].ID)
            {
                shenQiBasicData = m_ShenQiBasicDataList[i];
                break;
            }
        }
        return shenQiBasicData;
    }

    /// <summary>
    /// Resolves the cost in two steps. The artifact's GoldCost picks which of the six GoldCostN
    /// columns to read, then the first row whose Level equals curLevel supplies the value. For
    /// example, an artifact with GoldCost 3 at curLevel 5 returns GoldCost3 of the Level 5 row. An
    /// unknown id leaves the selector at 0, so the default case gives 0. A selector outside 1–6
    /// gives 0, and a level with no row also returns 0.
    /// </summary>
    public int GetNeedMoneyByCurLevel(int id, int curLevel)
    {
        int goldCostId = 0;
        int needGoldCost = 0;

        for (int i = 0; i < m_ShenQiBasicDataList.Count; i++)
        {
            if (id == m_ShenQiBasicDataList[i].ID)
            {
                goldCostId = m_ShenQiBasicDataList[i].GoldCost;
                break;
            }
        }

        for (int i = 0; i < m_ShenQiLevelupDataList.Count; i++)
        {
            if (curLevel == m_ShenQiLevelupDataList[i].Level)
            {
                switch (goldCostId)
                {
                    case 1:
                        needGoldCost = m_ShenQiLevelupDataList[i].GoldCost1;
                        break;
                    case 2:
                        needGoldCost = m_ShenQiLevelupDataList[i].GoldCost2;
                        break;
                    case 3:
                        needGoldCost = m_ShenQiLevelupDataList[i].GoldCost3;
                        break;
                    case 4:
                        needGoldCost = m_ShenQiLevelupDataList[i].GoldCost4;
                        break;
                    case 5:
                        needGoldCost = m_ShenQiLevelupDataList[i].GoldCost5;
                        break;
                    case 6:
                        needGoldCost = m_ShenQiLevelupDataList[i].GoldCost6;
                        break;
                    default:
                        needGoldCost = 0;
                        break;
                }
                break;
            }
        }


        return needGoldCost;
    }

    /// <summary>
    /// Hands the path and _LoadDataCallback to the resource manager as an XML resource. Both lists
    /// stay empty until that callback runs.
    /// </summary>
    public void LoadData(string strFilename)
    {
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, _LoadDataCallback);
    }

    /// <summary>
    /// Parses the asset's text and walks the root's direct children, dispatching on element name.
    /// Other names and non-element nodes, such as comments or whitespace, are skipped. Rows are
    /// appended without clearing, so a second load adds copies behind the first set, and the
    /// first-match lookups keep returning the earlier rows.
    /// </summary>
    void _LoadDataCallback(UnityEngine.Object dataObj)
    {
        XmlDocument xDoc = new XmlDocument();
        TextAsset txtAsset = dataObj as TextAsset;

        // A failed load or a non-text asset arrives as null here. The method logs a warning and
        // returns, leaving any rows from an earlier load in place.
        if (txtAsset == null)
        {
            Debug.LogWarning("Load ShenQi DB Failed!");
            return;
        }

        xDoc.Load(new StringReader(txtAsset.text));

        XmlElement xRoot = xDoc.DocumentElement;
        XmlNodeList xNl = xRoot.ChildNodes;

        foreach (XmlNode xNode in xNl)
        {
            if ((xNode as XmlElement) == null)
                continue;

            XmlElement xEL = (XmlElement)xNode;
            if (xEL.Name.Equals("ArtifactBasic"))
            {
                XmlNodeList bNl = xEL.ChildNodes;
                foreach (XmlNode bNode in bNl)
                {
                    if ((bNode as XmlElement) == null)
                        continue;
                    XmlElement bEL = bNode as XmlElement;
                    DBShenQiBasicData shenQiBasicData = new DBShenQiBasicData();

                    // GetAttribute returns an empty string for a missing attribute, and
                    // XmlConvert.ToInt32 throws FormatException on it. So every numeric attribute
                    // must be present on each row. A throw stops the load partway, and rows
                    // already added stay in the list.
                    shenQiBasicData.ID = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("ID"));
                    shenQiBasicData.Name = bEL.GetAttribute("Name");
                    shenQiBasicData.Rank = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("Rank"));
                    shenQiBasicData.Icon = bEL.GetAttribute("Icon");
                    shenQiBasicData.ATK = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("ATK"));
                    shenQiBasicData.HP = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("HP"));
                    shenQiBasicData.ATKAdd0 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("ATKAdd0"));
                    shenQiBasicData.ATKAdd1 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("ATKAdd1"));
                    shenQiBasicData.ATKAdd2 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("ATKAdd2"));
                    shenQiBasicData.ATKAdd3 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("ATKAdd3"));
                    shenQiBasicData.HPAdd0 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("HPAdd0"));
                    shenQiBasicData.HPAdd1 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("HPAdd1"));
                    shenQiBasicData.HPAdd2 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("HPAdd2"));
                    shenQiBasicData.HPAdd3 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("HPAdd3"));
                    shenQiBasicData.ChipNeed0 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("ChipNeed0"));
                    shenQiBasicData.ChipNeed1 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("ChipNeed1"));
                    shenQiBasicData.ChipNeed2 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("ChipNeed2"));
                    shenQiBasicData.ChipNeed3 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("ChipNeed3"));
                    shenQiBasicData.GoldCost = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("GoldCost"));
                    shenQiBasicData.SkillNum = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("SkillNum"));

                    m_ShenQiBasicDataList.Add(shenQiBasicData);
                }
            }
            // Tested separately from the ArtifactBasic branch, but an element can match only one
            // of the two names.
            if (xEL.Name.Equals("ArtifactLevelup"))
            {
                XmlNodeList bNl = xEL.ChildNodes;
                foreach (XmlNode bNode in bNl)
                {
                    if ((bNode as XmlElement) == null)
                        continue;
                    XmlElement bEL = bNode as XmlElement;
                    DBShenQiLevelupData shenQiLevelupData = new DBShenQiLevelupData();
                    // Level is the join key for GetNeedMoneyByCurLevel. If two rows share a level,
                    // only the first is ever read.
                    shenQiLevelupData.Level = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("Level"));
                    shenQiLevelupData.GoldCost1 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("GoldCost1"));
                    shenQiLevelupData.GoldCost2 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("GoldCost2"));
                    shenQiLevelupData.GoldCost3 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("GoldCost3"));
                    shenQiLevelupData.GoldCost4 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("GoldCost4"));
                    shenQiLevelupData.GoldCost5 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("GoldCost5"));
                    shenQiLevelupData.GoldCost6 = System.Xml.XmlConvert.ToInt32(bEL.GetAttribute("GoldCost6"));
                    m_ShenQiLevelupDataList.Add(shenQiLevelupData);
                }
            }
        }
    }
}

/***************************神器加载数据**************/
/// <summary>
/// Artifact stats. The four Add, ChipNeed and similar fields appear to be per-tier values indexed
/// 0–3.
/// </summary>
public class DBShenQiBasicData 
{
    public int ID;
    public string Name;
    public int Rank;
    public string Icon;
    public int ATK;
    public int HP;
    public int ATKAdd0;
    public int ATKAdd1;
    public int ATKAdd2;
    public int ATKAdd3;
    public int HPAdd0;
    public int HPAdd1;
    public int HPAdd2;
    public int HPAdd3;
    public int ChipNeed0;
    public int ChipNeed1;
    public int ChipNeed2;
    public int ChipNeed3;
    /// <summary>
    /// Not an amount but a selector for the GoldCostN column of the level table. Values 1–6 pick a
    /// column; anything else makes GetNeedMoneyByCurLevel return 0.
    /// </summary>
    public int GoldCost;
    public int SkillNum;
}

/// <summary>
/// One level row. DBShenQiBasicData.GoldCost chooses which of its six GoldCostN columns applies to
/// a given artifact.
/// </summary>
public class DBShenQiLevelupData
{
    public int Level;
    public int GoldCost1;
    public int GoldCost2;
    public int GoldCost3;
    public int GoldCost4;
    public int GoldCost5;
    public int GoldCost6;
}

// 扫荡花费数据
public class ShiLianCostData
{
    /// <summary>
    /// ID is the ordinal of a purchase. GetBuyShiLianCountPrize matches it against the
    /// already-bought count plus one.
    /// </summary>
    public int ID;
    public int Cost;
}

// 节点固定奖励
public class ShiLianFixedRewardData
{
    /// <summary>
    /// Created per reward by LoadShiLianDataCallback. It carries the reward type and only the
    /// params that were nonzero.
    /// </summary>
    public DBRewardRuleItemData rewardData = null;
    public int gaiLv = 0;           // 概率
    public string text = string.Empty;         // 条件内容
}

// 史莱姆巢穴数据
public class ShiLianLevelData
{
    /// <summary>
    /// Key of dictShiLianLevel. A later row with the same ID replaces an earlier one.
    /// </summary>
    public int ID;
    public int Order;               // 难度系数
    // 对应的副本ID
    public int LevelBasicID;
    public string LevelBasicName = string.Empty;
    // 达成副本条件n星
    public int LevelStar;
    public string Icon = string.Empty;
    public int Times;
    public int Powercost;
    public string Title = string.Empty;
    public string SceneName = string.Empty;
    public string Fubentitle = string.Empty;

    // 固定奖励1内容
    public int Fixedreward1type;
    public int Fixedreward1param1;
    public int Fixedreward1param2;
    public int Fixedreward1param3;
    public int Fixedreward1gailv;
    public string Fixedreward1text = string.Empty;
    // 固定奖励2内容
    public int Fixedreward2type;
    public int Fixedreward2param1;
    public int Fixedreward2param2;
    public int Fixedreward2param3;
    public int Fixedreward2gailv;
    public string Fixedreward2text = string.Empty;

    /// <summary>
    /// Built during load from the Fixedreward1 and Fixedreward2 fields. Only rewards whose type is
    /// above 0 are kept, so it holds zero to two entries, in that order.
    /// </summary>
    public List<ShiLianFixedRewardData> fixedRewardList = new List<ShiLianFixedRewardData>();

    // 随机奖励1
    public int RandomReward1Type;
    public int RandomReward1Param1;
    public int RandomReward1Param2;
    public int RandomReward1Param3;
    // 随机奖励2
    public int RandomReward2Type;
    public int RandomReward2Param1;
    public int RandomReward2Param2;
    public int RandomReward2Param3;
    // 随机奖励3
    public int RandomReward3Type;
    public int RandomReward3Param1;
    public int RandomReward3Param2;
    public int RandomReward3Param3;

    /// <summary>
    /// Built the same way from the three RandomRewardN groups, so it holds zero to three entries.
    /// </summary>
    public List<DBRewardRuleItemData> randomRewardList = new List<DBRewardRuleItemData>();

    // 随机卡牌池ID
    public int Card1ID;
    public int Card1Level;
    public int Card2ID;
    public int Card2Level;
    public int Card3ID;
    public int Card3Level;
    public int Card4ID;
    public int Card4Level;
    public int Card5ID;
    public int Card5Level;
    public int Card6ID;
    public int Card6Level;
    public int Card7ID;
    public int Card7Level;
    public int Card8ID;
    public int Card8Level;
    public int Card9ID;
    public int Card9Level;
    public int Card10ID;
    public int Card10Level;
    public int Card11ID;
    public int Card11Level;
    public int Card12ID;
    public int Card12Level;

    // 难度
    public int Degree;
    public int Tupo;    // 部队突破等级参数
    public int ATKMulti;    // 攻击参数
    public int HPMulti;     // 生命参数
}

/// <summary>
/// Owns the purchase-price list and the level dictionary. Both are filled only by
/// LoadShiLianDataCallback.
/// </summary>
public class DBShiLian
{
    // 史莱姆扫荡数据
    private List<ShiLianCostData> listShiLianCost = new List<ShiLianCostData>();
    // 史莱姆巢穴数据
    private Dictionary<int, ShiLianLevelData> dictShiLianLevel = new System.Collections.Generic.Dictionary<int, ShiLianLevelData>();

	public DBShiLian()
	{
	}

    // 引擎自动加载任务数据
    public void LoadShiLianData(string strFilename)
    {
        // Until the callback has filled the data, GetShiLianLevelDataById returns null,
        // enumeration visits nothing and GetBuyShiLianCountPrize returns -1.
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, LoadShiLianDataCallback);
    }

    /// <summary>
    /// Walks the root's direct element children. A yuanbaocost element replaces the price list.
    /// Rows under shilianlist are added to the dictionary or overwrite entries with the same id,
    /// and the dictionary is never cleared, so a reload keeps IDs that the new file lacks.
    /// </summary>
    void LoadShiLianDataCallback(UnityEngine.Object dataObj)
    {
        System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
        TextAsset xTa = dataObj as TextAsset;

        // Null means a failed load or a non-text asset. The method logs and returns with existing
        // data untouched.
        if (xTa == null)
        {
            Debug.LogWarning("Load ShiLian DB Failed!");
            return;
        }

        xDoc.Load(new System.IO.StringReader(xTa.text));

        XmlElement xRoot = xDoc.DocumentElement;
        XmlNodeList xnl = xRoot.ChildNodes;

        foreach (XmlNode xn in xnl)
        {
            XmlElement xe = xn as XmlElement;
            if (xe == null)
                continue;

            if ("yuanbaocost" == xe.Name)
            {
                XmlNodeList itemNodes = xe.ChildNodes;
                // Clearing first means the price list holds only the last yuanbaocost section
                // read, even if the file has several.
                listShiLianCost.Clear();
                foreach (XmlNode itemNode in itemNodes)
                {
                    XmlElement itemElem = itemNode as XmlElement;
                    if (itemElem == null)
                        continue;

                    ShiLianCostData item = new ShiLianCostData();

                    // Values come through CommonFunc.XmlGetValue, with 0 or an empty string passed
                    // as the fallback argument.
                    item.ID    = CommonFunc.XmlGetValue<int>(itemElem, "id",   0);
                    item.Cost  = CommonFunc.XmlGetValue<int>(itemElem, "cost", 0);

                    listShiLianCost.Add(item);
                }
            }      // if ("yuanbaocost" == xe.Name)

            else if ("shilianlist" == xe.Name)
            {
                XmlNodeList itemNodes = xe.ChildNodes;
                foreach (XmlNode itemNode in itemNodes)
                {
                    XmlElement itemElem = itemNode as XmlElement;
                    if (itemElem == null)
                        continue;

                    ShiLianLevelData item = new ShiLianLevelData();

                    item.ID             = CommonFunc.XmlGetValue<int>(itemElem, "id", 0);
                    item.Order          = CommonFunc.XmlGetValue<int>(itemElem, "order", 0);
                    item.LevelBasicID   = CommonFunc.XmlGetValue<int>(itemElem, "LevelBasicID", 0);
                    item.LevelBasicName = CommonFunc.XmlGetValue<string>(itemElem, "LevelBasicName", string.Empty);
                    item.LevelStar      = CommonFunc.XmlGetValue<int>(itemElem, "LevelStar", 0);
                    item.Icon           = CommonFunc.XmlGetValue<string>(itemElem, "Icon", string.Empty);
                    item.Times          = CommonFunc.XmlGetValue<int>(itemElem, "times", 0);
                    item.Powercost      = CommonFunc.XmlGetValue<int>(itemElem, "powercost", 0);
                    item.Title          = CommonFunc.XmlGetValue<string>(itemElem, "title", string.Empty);
                    item.SceneName = CommonFunc.XmlGetValue<string>(itemElem, "SceneName", string.Empty);
                    item.Fubentitle     = CommonFunc.XmlGetValue<string>(itemElem, "fubentitle", string.Empty);

                    item.fixedRewardList.Clear();

                    // 固定奖励1
                    ShiLianFixedRewardData fixedReward = new ShiLianFixedRewardData();

                    item.Fixedreward1type   = CommonFunc.XmlGetValue<int>(itemElem, "fixedreward1type", 0);
                    item.Fixedreward1param1 = CommonFunc.XmlGetValue<int>(itemElem, "fixedreward1param1", 0);
                    item.Fixedreward1param2 = CommonFunc.XmlGetValue<int>(itemElem, "fixedreward1param2", 0);
                    item.Fixedreward1param3 = CommonFunc.XmlGetValue<int>(itemElem, "fixedreward1param3", 0);
                    item.Fixedreward1gailv  = CommonFunc.XmlGetValue<int>(itemElem, "fixedreward1gailv", 0);
                    item.Fixedreward1text   = CommonFunc.XmlGetValue<string>(itemElem, "fixedreward1text", string.Empty);

                    fixedReward.rewardData = new DBRewardRuleItemData();
                    // In the default unchecked context, the cast to byte keeps only the low eight
                    // bits. A type of 256 therefore becomes 0, and the type check below drops that
                    // reward.
                    fixedReward.rewardData.type = (byte)item.Fixedreward1type;
                    // Zero params are skipped rather than stored, so paramList packs the nonzero
                    // values in order. Params 0, 5, 7 give [5, 7], and a reader of the list cannot
                    // tell which slot a value came from.
                    if (item.Fixedreward1param1 != 0)
                    {
                        fixedReward.rewardData.paramList.Add(item.Fixedreward1param1);
                    }
                    if (item.Fixedreward1param2 != 0)
                    {
                        fixedReward.rewardData.paramList.Add(item.Fixedreward1param2);
                    }
                    if (item.Fixedreward1param3 != 0)
                    {
                        fixedReward.rewardData.paramList.Add(item.Fixedreward1param3);
                    }
                    fixedReward.gaiLv = item.Fixedreward1gailv;
                    fixedReward.text = item.Fixedreward1text;

                    // A type of 0 marks an empty slot. The reward is parsed but not listed, while
                    // the raw Fixedreward1 fields on item keep their values.
                    if (fixedReward.rewardData.type > 0)
                    {
                        item.fixedRewardList.Add(fixedReward);
                    }

                    // A fresh object is needed because fixedReward may already be in fixedRewardList;
                    // reusing it would overwrite the first reward.
                    fixedReward = new ShiLianFixedRewardData();

                    // 固定奖励2
                    item.Fixedreward2type   = CommonFunc.XmlGetValue<int>(itemElem, "fixedreward2type", 0);
                    item.Fixedreward2param1 = CommonFunc.XmlGetValue<int>(itemElem, "fixedreward2param1", 0);
                    item.Fixedreward2param2 = CommonFunc.XmlGetValue<int>(itemElem, "fixedreward2param2", 0);
                    item.Fixedreward2param3 = CommonFunc.XmlGetValue<int>(itemElem, "fixedreward2param3", 0);
                    item.Fixedreward2gailv  = CommonFunc.XmlGetValue<int>(itemElem, "fixedreward2gailv", 0);
                    item.Fixedreward2text   = CommonFunc.XmlGetValue<string>(itemElem, "fixedreward2text", string.Empty);

                    fixedReward.rewardData = new DBRewardRuleItemData();
                    fixedReward.rewardData.type = (byte)item.Fixedreward2type;
                    if (item.Fixedreward2param1 != 0)
                    {
                        fixedReward.rewardData.paramList.Add(item.Fixedreward2param1);
                    }
                    if (item.Fixedreward2param2 != 0)
                    {
                        fixedReward.rewardData.paramList.Add(item.Fixedreward2param2);
                    }
                    if (item.Fixedreward2param3 != 0)
                    {
                        fixedReward.rewardData.paramList.Add(item.Fixedreward2param3);
                    }
                    fixedReward.gaiLv = item.Fixedreward2gailv;
                    fixedReward.text = item.Fixedreward2text;

                    if (fixedReward.rewardData.type > 0)
                    {
                        item.fixedRewardList.Add(fixedReward);
                    }


                    item.randomRewardList.Clear();

                    // 随机奖励1
                    DBRewardRuleItemData rewardItem = new DBRewardRuleItemData();
                    item.RandomReward1Type   = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward1Type", 0);
                    item.RandomReward1Param1 = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward1Param1", 0);
                    item.RandomReward1Param2 = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward1Param2", 0);
                    item.RandomReward1Param3 = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward1Param3", 0);

                    rewardItem.type = (byte)item.RandomReward1Type;
                    if (item.RandomReward1Param1 != 0)
                    {
                        rewardItem.paramList.Add(item.RandomReward1Param1);
                    }
                    if (item.RandomReward1Param2 != 0)
                    {
                        rewardItem.paramList.Add(item.RandomReward1Param2);
                    }
                    if (item.RandomReward1Param3 != 0)
                    {
                        rewardItem.paramList.Add(item.RandomReward1Param3);
                    }
                    if (rewardItem.type > 0)
                    {
                        item.randomRewardList.Add(rewardItem);
                    }

                    // Each random reward also needs its own instance, because the previous one may
                    // already sit in randomRewardList.
                    rewardItem = new DBRewardRuleItemData();
                    // 随机奖励2
                    item.RandomReward2Type   = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward2Type", 0); ;
                    item.RandomReward2Param1 = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward2Param1", 0);
                    item.RandomReward2Param2 = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward2Param2", 0);
                    item.RandomReward2Param3 = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward2Param3", 0);
                    rewardItem.type = (byte)item.RandomReward2Type;
                    if (item.RandomReward2Param1 != 0)
                    {
                        rewardItem.paramList.Add(item.RandomReward2Param1);
                    }
                    if (item.RandomReward2Param2 != 0)
                    {
                        rewardItem.paramList.Add(item.RandomReward2Param2);
                    }
                    if (item.RandomReward2Param3 != 0)
                    {
                        rewardItem.paramList.Add(item.RandomReward2Param3);
                    }
                    if (rewardItem.type > 0)
                    {
                        item.randomRewardList.Add(rewardItem);
                    }

                    rewardItem = new DBRewardRuleItemData();
                    // 随机奖励3
                    item.RandomReward3Type   = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward3Type", 0); ;
                    item.RandomReward3Param1 = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward3Param1", 0);
                    item.RandomReward3Param2 = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward3Param2", 0);
                    item.RandomReward3Param3 = CommonFunc.XmlGetValue<int>(itemElem, "RandomReward3Param3", 0);
                    rewardItem.type = (byte)item.RandomReward3Type;
                    if (item.RandomReward3Param1 != 0)
                    {
                        rewardItem.paramList.Add(item.RandomReward3Param1);
                    }
                    if (item.RandomReward3Param2 != 0)
                    {
                        rewardItem.paramList.Add(item.RandomReward3Param2);
                    }
                    if (item.RandomReward3Param3 != 0)
                    {
                        rewardItem.paramList.Add(item.RandomReward3Param3);
                    }
                    if (rewardItem.type > 0)
                    {
                        item.randomRewardList.Add(rewardItem);
                    }

                    // 随机卡牌池
                    item.Card1ID     = CommonFunc.XmlGetValue<int>(itemElem, "Card1ID", 0);
                    item.Card1Level  = CommonFunc.XmlGetValue<int>(itemElem, "Card1Level", 0);
                    item.Card2ID     = CommonFunc.XmlGetValue<int>(itemElem, "Card2ID", 0);
                    item.Card2Level  = CommonFunc.XmlGetValue<int>(itemElem, "Card2Level", 0);
                    item.Card3ID     = CommonFunc.XmlGetValue<int>(itemElem, "Card3ID", 0);
                    item.Card3Level  = CommonFunc.XmlGetValue<int>(itemElem, "Card3Level", 0);
                    item.Card4ID     = CommonFunc.XmlGetValue<int>(itemElem, "Card4ID", 0);
                    item.Card4Level  = CommonFunc.XmlGetValue<int>(itemElem, "Card4Level", 0);
                    item.Card5ID     = CommonFunc.XmlGetValue<int>(itemElem, "Card5ID", 0);
                    item.Card5Level  = CommonFunc.XmlGetValue<int>(itemElem, "Card5Level", 0);
                    item.Card6ID     = CommonFunc.XmlGetValue<int>(itemElem, "Card6ID", 0);
                    item.Card6Level  = CommonFunc.XmlGetValue<int>(itemElem, "Card6Level", 0);
                    item.Card7ID     = CommonFunc.XmlGetValue<int>(itemElem, "Card7ID", 0);
                    item.Card7Level  = CommonFunc.XmlGetValue<int>(itemElem, "Card7Level", 0);
                    item.Card8ID     = CommonFunc.XmlGetValue<int>(itemElem, "Card8ID", 0);
                    item.Card8Level  = CommonFunc.XmlGetValue<int>(itemElem, "Card8Level", 0);
                    item.Card9ID     = CommonFunc.XmlGetValue<int>(itemElem, "Card9ID", 0);
                    item.Card9Level  = CommonFunc.XmlGetValue<int>(itemElem, "Card9Level", 0);
                    item.Card10ID    = CommonFunc.XmlGetValue<int>(itemElem, "Card10ID", 0);
                    item.Card10Level = CommonFunc.XmlGetValue<int>(itemElem, "Card10Level", 0);
                    item.Card11ID    = CommonFunc.XmlGetValue<int>(itemElem, "Card11ID", 0);
                    item.Card11Level = CommonFunc.XmlGetValue<int>(itemElem, "Card11Level", 0);
                    item.Card12ID    = CommonFunc.XmlGetValue<int>(itemElem, "Card12ID", 0);
                    item.Card12Level = CommonFunc.XmlGetValue<int>(itemElem, "Card12Level", 0);

                    item.Degree  = CommonFunc.XmlGetValue<int>(itemElem, "Degree", 0);
                    // The attribute name passed is TuPo, spelled differently from the field Tupo.
                    // XML names are case-sensitive.
                    item.Tupo    = CommonFunc.XmlGetValue<int>(itemElem, "TuPo", 0);
                    item.ATKMulti = CommonFunc.XmlGetValue<int>(itemElem, "ATKMulti", 0);
                    item.HPMulti  = CommonFunc.XmlGetValue<int>(itemElem, "HPMulti", 0);

                    // add to dictionary
                    dictShiLianLevel[item.ID] = item;
                }
            }     // if ("shilianlist" == xe.Name)
        } // foreach (XmlNode xn in xnl)

        xRoot = null;
        xDoc = null;
    }

    // 根据ID取得史莱姆数据
    public ShiLianLevelData GetShiLianLevelDataById(int shiLianId)
    {
        // TryGetValue leaves the out value null when the ID is absent, so an unknown ID returns
        // null without an exception.
        ShiLianLevelData shilianLevelData = null;
        dictShiLianLevel.TryGetValue(shiLianId, out shilianLevelData);
        return shilianLevelData;
    }

    // 遍历史莱姆关卡数据
    public void EnumerateShiLianLevelData(Action<int, ShiLianLevelData> callBack)
    {
        // 遍历史莱姆关卡数据
        foreach (KeyValuePair<int, ShiLianLevelData> shiLianLevelData in dictShiLianLevel)
        {
            // Dictionary enumeration order is not specified. Callers that need rows in Order or ID
            // sequence must sort them.
            callBack(shiLianLevelData.Key, shiLianLevelData.Value);
        }
    }

    // 获得花费元宝
    public int GetBuyShiLianCountPrize(int alreadyBuyNum)
    {
        // alreadyBuyNum counts earlier purchases, so the next purchase is that value plus one. Its
        // cost comes from the row with that ID, and from the last such row if IDs repeat. With
        // rows {1:10, 2:20, 3:50}, an input of 1 returns 20. An input of 5 finds no ID 6 and
        // returns the highest cost, 50. An empty list returns -1.
        alreadyBuyNum++;
        int buyYuanBao = -1;
        int maxBuyYuanBao = -1;
        foreach (ShiLianCostData formula in listShiLianCost)
        {
            if (maxBuyYuanBao < formula.Cost)
            {
                maxBuyYuanBao = formula.Cost;
            }
            if (formula.ID == alreadyBuyNum)
            {
                //  刷新
                buyYuanBao = formula.Cost;
            }
        }
        // Any negative result counts as no match. So a matching row whose cost is negative also
        // falls back to the maximum.
        if (buyYuanBao < 0)
        {
            //  没有符合条件的公式,直接取最高值
            buyYuanBao = maxBuyYuanBao;
        }
        return buyYuanBao;
    }
}
