/*
 * Loads purchase entries from an XML resource and serves them by key or as one list. LoadData
 * reads the resource synchronously and hands the document element to _LoadData. _LoadData makes
 * one DBMoonLightTreasureData per element child and passes it to _LoadDataInfo. That method routes
 * buy, vipnum and icon children to the cost field, _LoadVipNum and _LoadRewards. Every result
 * lands in m_Dic, the only state shared by the loader and the readers. Nothing clears m_Dic, so a
 * second load replaces entries of the same type and keeps the rest.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// One entry per top-level element: cost comes from its buy child, Dic holds vip-to-num pairs from
/// its vipnum children, and Rewards has one item per element under its icon children.
/// </summary>
public class DBMoonLightTreasureData
{
    // 1==金币; 2==钻石;
    public uint type;
    // 钻石总价
    public uint cost;
    // VIP对应的价格
    public Dictionary<uint, uint> Dic = new Dictionary<uint, uint>();
    // 奖励
    public List<DBRewardRuleItemData> Rewards = new List<DBRewardRuleItemData>();
}

// 月光宝盒
public class DBMoonLightTreasure
{


    /// <summary>
    /// Only _LoadData writes here and it only uses types 1 and 2, so the table holds at most two
    /// entries.
    /// </summary>
    private Dictionary<uint, DBMoonLightTreasureData> m_Dic = new Dictionary<uint, DBMoonLightTreasureData>();
    public DBMoonLightTreasure()
    {
    }

    /// <summary>
    /// Adds to the caller's list without clearing it first, and always returns true.
    /// </summary>
    public bool TryList(ref List<DBMoonLightTreasureData> list)
    {
        foreach (DBMoonLightTreasureData data in m_Dic.Values)
        {
            list.Add(data);
        }
        return true;
    }

    /// <summary>
    /// The ushort id is widened to uint for the lookup. On a miss, data keeps whatever the caller
    /// passed in, and the method returns false.
    /// </summary>
    public bool TryGetData(ushort id, ref DBMoonLightTreasureData data)
    {
        if (m_Dic.ContainsKey(id))
        {
            data = m_Dic[id];
            return true;
        }
        return false;
    }

    public void LoadData(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        // A missing resource only logs a warning and returns, so entries from an earlier load stay
        // in place.
        TextAsset Xmltext = GameApp.GetResourceManager().GetResource(fileName) as TextAsset;
        if (Xmltext == null)
        {
            string shouldLogString = "Load {0} DB Failed!";
            shouldLogString = string.Format(shouldLogString, fileName);
            Debug.LogWarning(shouldLogString);
            return;
        }

        xmlDoc.Load(new StringReader(Xmltext.text));
        // DocumentElement is used whatever the root is named.
        XmlElement root = xmlDoc.DocumentElement;
        _LoadData(root);
        root = null;
        xmlDoc = null;
    }

    /// <summary>
    /// Only element children are used; the type is 1 for an element named gold and 2 for any other
    /// name.
    /// </summary>
    void _LoadData(XmlNode pnode)
    {
        XmlElement root = pnode as XmlElement;
        XmlNodeList CurNodeInfo_List = root.ChildNodes; //获取子节点列表  

        for (int i = 0; i < CurNodeInfo_List.Count; i++)
		{
            DBMoonLightTreasureData data = new DBMoonLightTreasureData();

            // Comments, text and other non-element children give null here and are skipped.
            XmlElement curNodeInfo = CurNodeInfo_List[i] as XmlElement;
            if (curNodeInfo == null)
            {
                continue;
            }
            if (curNodeInfo.Name == "gold")
            {
                data.type = 1;
            }
            else
            {
                data.type = 2;
            }
            // data is a new object for each child, so entries share no state; _LoadDataInfo fills
            // it in place.
            _LoadDataInfo(CurNodeInfo_List[i], ref data);
            // The key is the type, so a second non-gold element replaces the first.
            m_Dic[(uint)data.type] = data;
		}
    }

    void _LoadDataInfo(XmlNode pnode, ref DBMoonLightTreasureData data)
    {
        XmlElement root = pnode as XmlElement;
        XmlNodeList CurNodeInfo_List = root.ChildNodes; //获取子节点列表  

        for (int i = 0; i < CurNodeInfo_List.Count; i++)
        {
            XmlElement curNodeInfo = CurNodeInfo_List[i] as XmlElement;
            if (curNodeInfo == null)
            {
                continue;
            }
            // The three name checks are separate ifs; a child matching none of them is ignored,
            // and a later buy overwrites an earlier cost.
            if (curNodeInfo.Name == "buy")
            {
                data.cost = CommonFunc.XmlGetValue<uint>(curNodeInfo, "cost", 0);
            }
            if (curNodeInfo.Name == "vipnum")
            {
                // The ref targets data.Dic itself, so pairs from several vipnum elements merge
                // into one dictionary.
                _LoadVipNum(CurNodeInfo_List[i], ref data.Dic);
            }
            if (curNodeInfo.Name == "icon")
            {
                // Rewards from several icon elements are appended to the same list in file order.
                _LoadRewards(CurNodeInfo_List[i], ref data.Rewards);
            }
        }
    }

    void _LoadVipNum(XmlNode pnode, ref Dictionary<uint, uint> dic)
    {
        XmlElement root = pnode as XmlElement;
        XmlNodeList CurNodeInfo_List = root.ChildNodes; //获取子节点列表  

        for (int i = 0; i < CurNodeInfo_List.Count; i++)
        {
            uint vip = 0;
            uint num = 0;
            XmlElement curNodeInfo = CurNodeInfo_List[i] as XmlElement;
            if (curNodeInfo == null)
            {
                continue;
            }
            vip = CommonFunc.XmlGetValue<uint>(curNodeInfo, "vip", 0);
            num = CommonFunc.XmlGetValue<uint>(curNodeInfo, "num", 0);
            // If the same vip level appears twice, the later num replaces the earlier one.
            dic[vip] = num;
        }
    }

    /// <summary>
    /// Each reward gets param1 only if it is above zero, and then always a trailing 1, so param1 =
    /// 9 gives [9, 1] and param1 = 0 gives [1].
    /// </summary>
    void _LoadRewards(XmlNode pnode, ref List<DBRewardRuleItemData> rewards)
    {
        XmlElement root = pnode as XmlElement;
        XmlNodeList CurNodeInfo_List = root.ChildNodes; //获取子节点列表  

        for (int i = 0; i < CurNodeInfo_List.Count; i++)
        {
            XmlElement curNodeInfo = CurNodeInfo_List[i] as XmlElement;
            if (curNodeInfo == null)
            {
                continue;
            }
            DBRewardRuleItemData rewardData = new DBRewardRuleItemData();

            rewardData.type = CommonFunc.XmlGetValue<byte>(curNodeInfo, "type", 0);
            int param = CommonFunc.XmlGetValue<int>(curNodeInfo, "param1", 0);
            if (param > 0)
            {
                rewardData.paramList.Add(param);
            }
            rewardData.paramList.Add(1);
            
            rewards.Add(rewardData);
        }
    }
}
