/*
 * Loads a feat-chart XML table into two lookups and answers reward, rank and localized-text
 * queries from them. LoadData walks the root's children. FeatChart elements become reward groups,
 * each holding rank bands keyed by band ID, and FeatChartList elements fill a separate table of
 * conditions. Rank queries use the group named by yesterday's chart ID from SFeatRankInfoManager,
 * then scan that group's bands for one that contains the rank. Title and tips queries turn text
 * IDs into strings through the "UILocal" localization table, so LoadData must run before any query
 * can return true.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// One chart group read from a FeatChart element; the three text IDs are keys into the "UILocal"
/// localization table.
/// </summary>
public class DBFeatChartRewardGroupData
{
    public ushort ID;
    public UInt32 NameID;
    public UInt32 levelNameID;
    public UInt32 TipsID;

    /// <summary>
    /// Rank bands of this group keyed by band ID; a later band with the same ID replaces the
    /// earlier one.
    /// </summary>
    public Dictionary<ushort, DBFeatChartRewardData> Dic = new Dictionary<ushort, DBFeatChartRewardData>();

}
public class DBFeatChartReward
{
    /// <summary>
    /// Groups keyed by their ID; LoadData never clears it, so loading again adds to or overwrites
    /// existing groups.
    /// </summary>
    private Dictionary<ushort, DBFeatChartRewardGroupData> _Dic = new Dictionary<ushort, DBFeatChartRewardGroupData>();
    /// <summary>
    /// Conditions from FeatChartList elements keyed by condition ID; a later duplicate ID
    /// overwrites the earlier one.
    /// </summary>
    private Dictionary<ushort, DBFeatConditionData> m_ConditionDic = new Dictionary<ushort, DBFeatConditionData>();

    /// <summary>
    /// Looks up the same group table as TryGetData, treating type as a group ID; list is left
    /// unchanged when it returns false.
    /// </summary>
    public bool TryList(ushort type, ref DBFeatChartRewardGroupData list)
    {
        if (_Dic.ContainsKey(type))
        {
            list = _Dic[type];
            return true;
        }
        return false;
    }

    public bool TryGetData(ushort id, ref DBFeatChartRewardGroupData data)
    {
        if (_Dic.ContainsKey(id))
        {
            data = _Dic[id];
            return true;
        }
        return false;
    }



    //根据排名判断是否在奖励范围内
    private bool _IsHaveRank(int rank, DBFeatChartRewardGroupData group,ref  DBFeatChartRewardData data)
    {//根据排名赋值DBFeatChartRewardData data
        // Returns the first band in dictionary enumeration order whose inclusive range
        // Placing..bottom contains rank. With Placing 4 and bottom 10, ranks 4, 7 and 10 match and
        // 11 does not. When bands overlap, the result depends on that order.
        foreach (var i in group.Dic.Values)
        {
            if (i.Placing <= rank  && rank <= i.bottom)//排名在表格范围内返回true
            {
                data = i;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A YesterdayCharID of zero means there is no chart, so it returns false without scanning;
    /// otherwise the group with that ID must exist and contain the rank, and data is left unchanged
    /// on false.
    /// </summary>
    public bool TryGetDataOnRank(int rank, ref DBFeatChartRewardData data)
    {//根据昨日榜单取得排名对应的奖励数据
        // The empty group only fills the ref argument and is replaced when the lookup succeeds.
        DBFeatChartRewardGroupData getgroup = new DBFeatChartRewardGroupData();
        if (SFeatRankInfoManager.Instance().YesterdayCharID > 0 && TryGetData(SFeatRankInfoManager.Instance().YesterdayCharID, ref getgroup))//有昨日榜单时取得排名
        {
            return _IsHaveRank(rank, getgroup, ref data);
        }

        return false;
    }



    /// <summary>
    /// A missing resource logs a warning and returns, leaving previously loaded data in place;
    /// _LoadData skips children that are not elements or are named neither FeatChartList nor
    /// FeatChart.
    /// </summary>
    public void LoadData(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        var tex = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);

        if (tex == null)
        {
            string message = "Load {0} DB Failed!";
            message = string.Format(message, fileName);
            Debug.LogWarning(message);
            return;
        }

        xmlDoc.Load(new System.IO.StringReader(tex.text));
        XmlElement rootNode = xmlDoc.DocumentElement;


        XmlNodeList nodes = rootNode.ChildNodes;
        for (int i = 0; i < nodes.Count; i++)
        {
            _LoadData(nodes[i]);
        }

        rootNode = null;
        xmlDoc = null;
    }
    private void _LoadData(XmlNode pnode)
    {
        XmlElement element = pnode as XmlElement;
        if (element == null)
            return;
        if (element.Name == "FeatChartList")
        {
            //职业
            _LoadClassify(pnode);
        }
        else if (element.Name == "FeatChart")
        {
            XmlElement e = pnode as XmlElement;

            // Group fields default to 0 when absent; once its bands are read, a group with a
            // repeated ID replaces the earlier one.
            DBFeatChartRewardGroupData ele = new DBFeatChartRewardGroupData();

            ele.ID = CommonFunc.XmlGetValue<ushort>(e, "ID", (ushort)0);
            ele.NameID = CommonFunc.XmlGetValue<uint>(e, "NameID", (uint)0);
            ele.levelNameID = CommonFunc.XmlGetValue<uint>(e, "LevelNameID", (uint)0);
            ele.TipsID = CommonFunc.XmlGetValue<uint>(e, "TipsID", (uint)0);
            _LoadRank(pnode, ref ele);

            _Dic[ele.ID] = ele;
        }

    }

    private void _LoadRank(XmlNode pnode, ref DBFeatChartRewardGroupData groupData)
    {
        XmlElement element = pnode as XmlElement;
        XmlNodeList nodes = element.ChildNodes;
        // Every element child becomes one band; non-element nodes such as comments or whitespace
        // are skipped.
        for (int i = 0; i < nodes.Count; i++)
        {
            XmlElement e = nodes[i] as XmlElement;
            if (e == null)
                continue;

            DBFeatChartRewardData data = new DBFeatChartRewardData();

            _LoadRank(nodes[i], ref data);

            groupData.Dic[data.ID] = data;
        }
    }
    private void _LoadRank(XmlNode pnode, ref DBFeatChartRewardData data)
    {
        XmlElement element = pnode as XmlElement;
        // Values are read as int and cast to ushort, which keeps only the low 16 bits, so 65537
        // would be stored as 1.
        data.ID = (ushort)CommonFunc.XmlGetValue<int>(element, "ID", 0);
        data.Placing = (ushort)CommonFunc.XmlGetValue<int>(element, "Placing", 0);
        data.bottom = (ushort)CommonFunc.XmlGetValue<int>(element, "bottom", 0);
        data.RewardRuleID = (ushort)CommonFunc.XmlGetValue<int>(element, "RewardRuleID", 0);
    }


    #region Classify
    /// <summary>
    /// Each element child becomes a condition with ID, OpenLevel and CloseLevel, and any missing
    /// value defaults to 0.
    /// </summary>
    private void _LoadClassify(XmlNode pnode)//根据xml中的职业进行转化
    {
        XmlElement element = pnode as XmlElement;
        XmlNodeList nodes = element.ChildNodes;
        for (int i = 0; i < nodes.Count; i++)
        {
            XmlElement e = nodes[i] as XmlElement;
            if (e == null)
                continue;

            DBFeatConditionData data = new DBFeatConditionData();
            data.ID = CommonFunc.XmlGetValue<ushort>(e, "ID", (ushort)0);
            data.OpenLevel = CommonFunc.XmlGetValue<uint>(e, "OpenLevel", (uint)0);
            data.CloseLevel = CommonFunc.XmlGetValue<uint>(e, "CloseLevel", (uint)0);

            m_ConditionDic[data.ID] = data;
        }
    }

    public bool TryGetConditionData(uint mapID, ref DBFeatConditionData result)
    {
        // Linear scan that compares mapID against OpenLevel, not against the condition ID, and
        // returns the first match in dictionary enumeration order.
        foreach (DBFeatConditionData data in m_ConditionDic.Values)
        {
            if (data.OpenLevel == mapID)
            {
                result = data;
                return true;
            }
        }

        return false;
    }

    public bool TryGetTitle(uint mapid, ref string title)
    {
        // Chains two lookups: the condition whose OpenLevel equals mapid supplies an ID, which is
        // then used as a group ID for TryGetBordTitle; the condition and tips texts are fetched
        // but discarded.
        DBFeatConditionData data = new DBFeatConditionData();
        if (TryGetConditionData(mapid, ref data))
        {
            string Condtion = string.Empty;
            string Tips = string.Empty;
            return TryGetBordTitle(data.ID, ref title, ref Condtion, ref Tips);
        }
        else
        {
            return false;
        }
    }


    public bool TryGetTips(ushort id, ref string tips)
    {
        DBFeatChartRewardGroupData group = new DBFeatChartRewardGroupData();
        if (TryGetData(id, ref group))
        {
            // A TipsID of 0 counts as no tips, so tips stays unchanged and false is returned.
            if (group.TipsID == 0u)
                return false;

            // The numeric ID becomes its decimal string to form the localization key, so TipsID
            // 1203 is looked up as "1203".
            string Tips = GameApp.GetLocalization().GetText("UILocal", group.TipsID.ToString());
            tips = Tips;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool TryGetBordTitle(ushort id, ref string title, ref string Condtion, ref string Tips)
    {
        DBFeatChartRewardGroupData group = new DBFeatChartRewardGroupData();
        if (TryGetData(id, ref group))
        {
            // Unlike TryGetTips, no ID is checked for 0, so all three texts are looked up and true
            // is returned whenever the group exists.
            string _title = GameApp.GetLocalization().GetText("UILocal", group.NameID.ToString());
            title = _title;
            string Con = GameApp.GetLocalization().GetText("UILocal", group.levelNameID.ToString());
            Condtion = Con;
            string _Tips = GameApp.GetLocalization().GetText("UILocal", group.TipsID.ToString());
            Tips = _Tips;
            return true;
        }
        else
        {
            return false;
        }
    }



    #endregion
}
