/*
 * Loads feat reward rows from an XML table into a lookup by ID and records the lowest non-zero
 * player level among them. LoadData passes the root element to _LoadRank, which turns every
 * element child into one row. RequireLevel and the query methods then read these results.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class DBFeatRewardData
{
    public ushort ID;               //ID
    public ushort PlayerLevel;      //玩家等级
    public uint FeatNeed;           //所需功勋
    public ushort RewardType;       //奖励类型
    public ushort Num;              //数量

    public uint Param1;             //参数1
    public ushort RewardRuleID;    //奖励规则ID
}

public class DBFeatReward
{
    private Dictionary<ushort, DBFeatRewardData> m_Dic = new Dictionary<ushort, DBFeatRewardData>();
    /// <summary>
    /// Lowest non-zero PlayerLevel seen across loaded rows, or 0 when every row has level 0 or
    /// nothing was loaded; it is never reset between loads.
    /// </summary>
    private ushort _needLevelid = 0;

    public ushort RequireLevel
    {
        get { return _needLevelid; }
    }

    /// <summary>
    /// Appends every row to the caller's list without clearing it, in dictionary enumeration order,
    /// and always returns true; the list must already exist.
    /// </summary>
    public bool TryList(ref List<DBFeatRewardData> list)
    {
        foreach (var i in m_Dic.Values)
        {
            list.Add(i);
        }
        return true;
    }

    public bool TryGetData(ushort id, ref DBFeatRewardData data)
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

        var tex = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);

        if (tex == null)
        {
            string warning = "Load {0} DB Failed!";
            warning = string.Format(warning, fileName);
            Debug.LogWarning(warning);
            return;
        }

        xmlDoc.Load(new System.IO.StringReader(tex.text));
        XmlElement rootNode = xmlDoc.DocumentElement;

        _LoadRank(rootNode);

        rootNode = null;
        xmlDoc = null;
    }

    private void _LoadRank(XmlNode pnode)
    {
        XmlElement element = pnode as XmlElement;
        XmlNodeList nodes = element.ChildNodes;
        for (int i = 0; i < nodes.Count; i++)
        {
            XmlElement e = nodes[i] as XmlElement;
            if (e == null)
                continue;

            DBFeatRewardData data = new DBFeatRewardData();
            data.ID = CommonFunc.XmlGetValue<ushort>(e, "ID", (ushort)0);
            data.FeatNeed = CommonFunc.XmlGetValue<uint>(e, "FeatNeed", (uint)0);
            data.Num = CommonFunc.XmlGetValue<ushort>(e, "Num", (ushort)0);
            data.PlayerLevel = CommonFunc.XmlGetValue<ushort>(e, "PlayerLevel", (ushort)0);
            data.RewardRuleID = CommonFunc.XmlGetValue<ushort>(e, "RewardRuleID", (ushort)0);
			data.Param1 = CommonFunc.XmlGetValue<uint>(e, "Param1", (uint)0);
            // A first level of 0 leaves the value at 0 until a later row sets it; levels 5, 0, 3
            // give 5, then 5, then 3.
            if (_needLevelid == 0)
            {
                _needLevelid = data.PlayerLevel;
            }
            else
            {
                if (data.PlayerLevel != 0 && data.PlayerLevel < _needLevelid)
                    _needLevelid = data.PlayerLevel;
            }
            data.RewardType = CommonFunc.XmlGetValue<ushort>(e, "RewardType", (ushort)0);

            // A repeated ID replaces the earlier row; missing attributes default to 0.
            m_Dic[data.ID] = data;
        }
    }
}
