/*
 * Reads one merged XML table whose top-level sections each fill a different setting: comment
 * rewards and store link, share content and reward, system unlock levels, stamina purchase prices,
 * energy price tiers, mystical shop refresh values and skill power per level. LoadData dispatches
 * on each root child element's name and ignores unknown sections. The getters then answer lookups
 * from these tables. GetEnergyPrice depends on the energy tiers being sorted ascending by upper
 * bound, which LoadData does after each energybuy section. GetApBuyLimitByVIPLevel reads the VIP
 * table through DBManager rather than data loaded here.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using UnityEngine;

/// <summary>
/// One comment reward row from the pinglun section; the four values are copied as read and default
/// to 0.
/// </summary>
public class DBCommentRewardData
{
    public int mType;
    public int mParam1;
    public int mParam2;
    public int mParam3;
}

/// <summary>
/// Share settings from the fenxiang section; each field keeps its default until a matching child
/// element is read.
/// </summary>
public class DBWeChatData
{
    public DBRewardRuleItemData Data;
    public uint Money;
    public uint model;
    public string title;
    public string description;
    public string webURL;
}

/// <summary>
/// Unlock setting for one system; when loaded, missing numbers default to 1 and Note to "1".
/// </summary>
public class DBSystemOpenData
{
    public int ID;
    public int PlayerLevel;
    public int LocalID;
    public string Note;
};

/// <summary>
/// One energy price tier: each unit bought while the total already bought is below energyUpperBound
/// costs energyPrice.
/// </summary>
public class DBEnergyPrice
{
    public int energyUpperBound;
    public int energyPrice;
}

/// <summary>
/// 神秘商店基础数据表
/// </summary>
public class DBMystericalShopBaseData
{
    public uint FreeRefreshTime;        //免费刷新次数
    public uint RefreshCostValue;       //刷新消耗元宝
    public uint GoodsNum;        //商品数量
}

public class DBFileMerge
{
    /// <summary>
    /// Comment rewards in file order; duplicates are kept.
    /// </summary>
    private List<DBCommentRewardData> mCommentRewardList = new List<DBCommentRewardData>();
    private string mCommentLink = string.Empty;
    public DBWeChatData WeChatData = new DBWeChatData();
    /// <summary>
    /// System unlock rows keyed by ID; the first row with an ID wins, and later duplicates are
    /// logged as errors.
    /// </summary>
    private Dictionary<int, DBSystemOpenData> mDicSystemOpenData = new Dictionary<int, DBSystemOpenData>();
    /// <summary>
    /// Skill power keyed by player level; the first row for a level wins.
    /// </summary>
    private Dictionary<int, int> mDicSkillPowerData = new Dictionary<int, int>();

	//体力购买表存储结构
	Dictionary<int, int> m_DicApPrice = new Dictionary<int, int>();
	/// <summary>
	/// Like the price table above, filled from APBuy: this one maps VIP level to purchase times
	/// from the vip child, and later duplicates overwrite.
	/// </summary>
	Dictionary<int, int> m_DicVipApBuyTimes = new Dictionary<int, int>();
    // 体力购买表存储结构(Others)
    private List<DBEnergyPrice> m_ListEnergyPrice = new List<DBEnergyPrice>();
    /// <summary>
    /// 神秘商店基础数据
    /// </summary>
    public DBMystericalShopBaseData MystericalShopBaseDataData = new DBMystericalShopBaseData();
	/// <summary>
	/// Returns the live list, so changes made by callers alter the loaded data.
	/// </summary>
	public List<DBCommentRewardData> GetCommentRewardList
	{
		get { return mCommentRewardList; }
	}

	public string AppStoreLink
	{
		get { return mCommentLink; }
	}

	/// <summary>
	/// Returns the live dictionary, so changes made by callers alter the loaded data.
	/// </summary>
	public Dictionary<int, DBSystemOpenData> GetSystemOpenData()
	{
		return mDicSystemOpenData;
	}

    /// <summary>
    /// Returns null when no system has that ID.
    /// </summary>
    public DBSystemOpenData GetSystemOpen(int index)
    {
        if (mDicSystemOpenData.ContainsKey(index))
        {
            return mDicSystemOpenData[index];
        }
        return null;
    }
    /// <summary>
    /// Returns 0 for a level with no row.
    /// </summary>
    public int GetSkillPowerByLevel(int level)
    {
        if (mDicSkillPowerData.ContainsKey(level))
        {
            return mDicSkillPowerData[level];
        }
        return 0;
    }

	/// <summary>
	/// On a miss, TryGetValue sets id to 0, so an unknown purchase count yields 0 and the -1
	/// initial value is never returned.
	/// </summary>
	public int GetApPriceByBuyTime(int buyTimes)
	{
		int id = -1;
		m_DicApPrice.TryGetValue(buyTimes, out id);
		return id;
    }

	/// <summary>
	/// Returns the VIP table's physicalbuy count for the level, or -1 when that table has no row
	/// for it.
	/// </summary>
	public int GetApBuyLimitByVIPLevel(int vipLevel)
	{
		int ApBuyTimes = -1;
		VIPLevelRewardData data = DBManager.GetDBVIP().GetVIPDataByLevel((uint)vipLevel);
		if (data != null)
		{
			ApBuyTimes = (int)(data.physicalbuy);
		}

		return ApBuyTimes;
    }

    /// <summary>
    /// 获得购买体力的价格
    /// </summary>
    /// <param name="boughtEnergy">已购买的体力</param>
    /// <param name="buyNum">购买数量</param>
    /// <returns></returns>
    public int GetEnergyPrice(int boughtEnergy, int buyNum)
    {
        // Charges tier by tier. Each pass finds the first tier whose upper bound exceeds what has
        // been bought, buys up to that bound at the tier's price and repeats; past the last bound,
        // the rest is charged at the last tier's price. With tiers (10 at 5) and (20 at 8), bought
        // 8 and buyNum 5 cost 2×5 + 3×8 = 34. A buyNum of 0 or less returns 0.
        int coseGoldb = 0;
        while (buyNum > 0)
        {
            bool overUpperBound = false;
            int index = 0;
            // The scan stops at the first bound above boughtEnergy; reaching the last tier without
            // one sets overUpperBound and leaves index on that last tier.
            for (; index < m_ListEnergyPrice.Count; index++)
            {
                if (boughtEnergy < m_ListEnergyPrice[index].energyUpperBound)
                {
                    break;
                }
                else
                {
                    if (index == m_ListEnergyPrice.Count - 1)
                    {
                        overUpperBound = true;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            if (overUpperBound)
            {
                coseGoldb = coseGoldb + buyNum * m_ListEnergyPrice[index].energyPrice;
                boughtEnergy = boughtEnergy + buyNum;
                buyNum = 0;
            }
            else
            {
                // When the purchase crosses the tier's bound, only the part up to the bound is
                // charged here. realBuyNum is positive because boughtEnergy is below the bound, so
                // each pass makes progress. Buying exactly to the bound, such as 8 plus 2 against
                // 10, stays in this tier.
                if (boughtEnergy + buyNum > m_ListEnergyPrice[index].energyUpperBound)
                {
                    int realBuyNum = m_ListEnergyPrice[index].energyUpperBound - boughtEnergy;
                    coseGoldb = coseGoldb + realBuyNum * m_ListEnergyPrice[index].energyPrice;
                    boughtEnergy = boughtEnergy + realBuyNum;
                    buyNum = buyNum - realBuyNum;
                }
                else
                {
                    coseGoldb = coseGoldb + buyNum * m_ListEnergyPrice[index].energyPrice;
                    boughtEnergy = boughtEnergy + buyNum;
                    buyNum = 0;
                }
            }
        }

        Debug.Log("Buy " + buyNum + " Cost " + coseGoldb);
        return coseGoldb;
    }
	/// <summary>
	/// A missing resource logs a warning and returns with nothing loaded. Tables are never cleared,
	/// so a second call adds to the lists and, depending on the section, overwrites or rejects
	/// duplicates.
	/// </summary>
	public void LoadData(string fileName)
	{
		XmlDocument xmlDoc = new XmlDocument();

		var tex = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);

		if (tex == null)
		{
			Debug.LogWarning("Load FileMerge DB Failed!");
			return;
		}

		xmlDoc.Load(new System.IO.StringReader(tex.text));
		XmlElement rootNode = xmlDoc.DocumentElement;

		XmlNodeList nodes = rootNode.ChildNodes;
        foreach (XmlNode cnode in nodes)
        {
            if (!(cnode is XmlElement))
            {
                continue;
            }

                XmlElement cElement = (XmlElement)cnode;

                // The web child supplies the store link from its dizhi value, "0" if absent; every
                // other element child becomes one comment reward.
                if (cElement.Name.Equals("pinglun"))
                {
                    XmlNodeList pingnodes = cElement.ChildNodes;
                    foreach (XmlNode pingnode in pingnodes)
                    {
                        if (!(pingnode is XmlElement))
                        {
                            continue;
                        }

                        XmlElement pElement = (XmlElement)pingnode;

                        if (pElement.Name.Equals("web"))
                        {
                            mCommentLink = CommonFunc.XmlGetValue<string>(pElement, "dizhi", "0");
                        }
                        else
                        {

							DBCommentRewardData data = new DBCommentRewardData();
							data.mType = CommonFunc.XmlGetValue<int>(pElement, "type", 0);
							data.mParam1 = CommonFunc.XmlGetValue<int>(pElement, "param1", 0);
							data.mParam2 = CommonFunc.XmlGetValue<int>(pElement, "param2", 0);
							data.mParam3 = CommonFunc.XmlGetValue<int>(pElement, "param3", 0);

                            mCommentRewardList.Add(data);
                        }
                    }


                }
                if (cElement.Name.Equals("fenxiang"))
                {
                    XmlNodeList pingnodes = cElement.ChildNodes;
                    foreach (XmlNode pingnode in pingnodes)
                    {
                        if (!(pingnode is XmlElement))
                        {
                            continue;
                        }

                        XmlElement pElement = (XmlElement)pingnode;

                        // Fields are set by child element name; a later child with the same name
                        // overwrites the earlier value.
                        if (pElement.Name == "money")
                        {
                            WeChatData.Money = CommonFunc.XmlGetValue<uint>(pElement, "num", (uint)0);
                        }

                        if (pElement.Name == "model")
                        {
                            WeChatData.model = CommonFunc.XmlGetValue<uint>(pElement, "num", (uint)0);
                        }

                        if (pElement.Name == "title")
                        {
                            WeChatData.title = CommonFunc.XmlGetValue<string>(pElement, "text", string.Empty);
                        }

                        if (pElement.Name == "description")
                        {
                            WeChatData.description = CommonFunc.XmlGetValue<string>(pElement, "text", string.Empty);
                        }

                        if (pElement.Name == "webURL")
                        {
                            WeChatData.webURL = CommonFunc.XmlGetValue<string>(pElement, "text", string.Empty);
                        }


                        if (pElement.Name == "reward")
                        {
                            DBRewardRuleItemData param = new DBRewardRuleItemData();

                            // Only params greater than 0 are added, so later ones shift down:
                            // param1 0 and param2 7 give a list holding just 7. A later reward
                            // element replaces the whole entry.
                            param.type = CommonFunc.XmlGetValue<byte>(pElement, "type", (byte)0);
                            int param1 = CommonFunc.XmlGetValue<int>(pElement, "param1", 0);
                            if (param1 > 0)
                            {
                                param.paramList.Add(param1);
                            }
                            int param2 = CommonFunc.XmlGetValue<int>(pElement, "param2", 0);
                            if (param2 > 0)
                            {
                                param.paramList.Add(param2);
                            }
                            int param3 = CommonFunc.XmlGetValue<int>(pElement, "param3", 0);
                            if (param3 > 0)
                            {
                                param.paramList.Add(param3);
                            }

                            WeChatData.Data = param;
                        }


                    }


                }
                     //系统开放条件读取
                if (cElement.Name.Equals("System"))
                {
                    XmlNodeList Childnodes = cElement.ChildNodes;
                    foreach (XmlNode Childnode in Childnodes)
                    {
                        if (!(Childnode is XmlElement))
                        {
                            continue;
                        }
                        XmlElement Childelement = (XmlElement)Childnode;
                        DBSystemOpenData Data = new DBSystemOpenData();
                        Data.ID = CommonFunc.XmlGetValue<int>(Childelement, "ID", 1);//系统ID
                        Data.PlayerLevel = CommonFunc.XmlGetValue<int>(Childelement, "PlayerLevel", 1);//系统开始等级
                        Data.LocalID = CommonFunc.XmlGetValue<int>(Childelement, "LocalID", 1);//对应描述ID
                        Data.Note = CommonFunc.XmlGetValue<string>(Childelement, "Note", "1");//系统开启描述如 "等级x级开启"
                        // A duplicate ID is logged, and the first row is kept.
                        if (!mDicSystemOpenData.ContainsKey(Data.ID))
                        {
                            mDicSystemOpenData.Add(Data.ID, Data);
                        }
                        else
                        {
                            Debug.LogError("System Error ID Is" + Data.ID);
                        }
                    }
                }
				//添加体力购买表读取　begin
				if (cElement.Name.Equals("APBuy"))
				{
					XmlNodeList Childnodes = cElement.ChildNodes;

					foreach (XmlNode Childnode in Childnodes)
					{
						if (!(Childnode is XmlElement))
						{
							continue;
						}

						// The vip child holds level/times rows; every other element child is a
						// price row mapping ID to diamond cost, and a repeated ID overwrites.
						if ("vip" == Childnode.Name)
						{
							XmlNodeList vipNodes = Childnode.ChildNodes;
							foreach (XmlNode n in vipNodes)
							{
								var element =n as XmlElement;
								if (null == n)
								{
										continue;
								}

								int level = CommonFunc.XmlGetValue<int>(element, "level", 0);
								int times = CommonFunc.XmlGetValue<int>(element, "times", 0);

								if (m_DicVipApBuyTimes.ContainsKey(level))
								{
									m_DicVipApBuyTimes[level] = times;
								}
								else
								{
									m_DicVipApBuyTimes.Add(level, times);
								}
							}
						}
						else
						{
							XmlElement Childelement = (XmlElement)Childnode;

							int id = CommonFunc.XmlGetValue<int>(Childelement, "ID", 0);
							int diamond = CommonFunc.XmlGetValue<int>(Childelement, "diamond", 0);

							if (m_DicApPrice.ContainsKey(id))
							{
								m_DicApPrice[id] = diamond;
							}
							else
							{
								m_DicApPrice.Add(id, diamond);
							}
						}
					}
				}

                if (cElement.Name.Equals("energybuy"))//添加体力value price
                {
                    XmlNodeList Childnodes = cElement.ChildNodes;
                    foreach (XmlNode Childnode in Childnodes)
                    {
                        if (!(Childnode is XmlElement))
                        {
                            continue;
                        }
                        XmlElement Childelement = (XmlElement)Childnode;
                        int energyValue = CommonFunc.XmlGetValue<int>(Childelement, "energy", 0);
                        int energyPrice = CommonFunc.XmlGetValue<int>(Childelement, "diamond", 0);
                        // Tiers are upserted by energy bound, so a repeated bound replaces the
                        // price of the existing tier instead of adding a second one.
                        int key = m_ListEnergyPrice.FindIndex(delegate(DBEnergyPrice item)
                        {
                            return item.energyUpperBound == energyValue;
                        });

                        if (key == -1)
                        {
                            m_ListEnergyPrice.Add(new DBEnergyPrice()
                            {
                                energyUpperBound = energyValue,
                                energyPrice = energyPrice
                            });
                        }
                        else
                        {
                            m_ListEnergyPrice[key].energyUpperBound = energyValue;
                            m_ListEnergyPrice[key].energyPrice = energyPrice;
                        }
                    }
                    // Sorting by bound after all rows are read gives GetEnergyPrice the ascending
                    // order it scans in.
                    m_ListEnergyPrice.Sort(delegate(DBEnergyPrice a, DBEnergyPrice b)
                    {
                        return a.energyUpperBound.CompareTo(b.energyUpperBound);
                    });
                }
				//添加体力购买表读取　end
                //load 神秘商店刷新表
                if (cElement.Name.Equals("MysticalShop"))
                {
                    XmlNodeList Childnodes = cElement.ChildNodes;
                    foreach (XmlNode Childnode in Childnodes)
                    {
                        if (!(Childnode is XmlElement))
                        {
                            continue;
                        }
                        XmlElement Childelement = (XmlElement)Childnode;
                        // Each of the three known child names sets one field, defaulting to 0;
                        // other children are ignored.
                        if (Childelement.Name.Equals("Refresh"))
                        {

                            MystericalShopBaseDataData.FreeRefreshTime = CommonFunc.XmlGetValue<uint>(Childelement, "Time", (uint)0);
                        }
                        if (Childelement.Name.Equals("RefreshCost"))
                        {

                            MystericalShopBaseDataData.RefreshCostValue = CommonFunc.XmlGetValue<uint>(Childelement, "Value", (uint)0);
                        }
                        if (Childelement.Name.Equals("GoodsNum"))
                        {

                            MystericalShopBaseDataData.GoodsNum = CommonFunc.XmlGetValue<uint>(Childelement, "Value", (uint)0);
                        }
                    }
                }
                if (cElement.Name.Equals("SkillPower"))//添加技能功力与角色等级对于表
                {
                    XmlNodeList Childnodes = cElement.ChildNodes;
                    int level = 0;
                    int power = 0;
                    foreach (XmlNode Childnode in Childnodes)
                    {
                        if (!(Childnode is XmlElement))
                        {
                            continue;
                        }
                        XmlElement Childelement = (XmlElement)Childnode;
                        // A missing Level or Power defaults to 1; a repeated level is logged, and
                        // the first power is kept.
                        level = CommonFunc.XmlGetValue<int>(Childelement, "Level", 1);
                        power = CommonFunc.XmlGetValue<int>(Childelement, "Power", 1);
                        if (!mDicSkillPowerData.ContainsKey(level))
                        {
                            mDicSkillPowerData.Add(level, power);
                        }
                        else
                        {
                            Debug.LogError("SkillPower Error ID Is" + level);
                        }
                    }
                }
        }

        rootNode = null;
        xmlDoc = null;
    }


}
