/*
 * Reads level-up reward rows from an XML file into one entry per level, and each entry collects
 * every reward item whose row names that level. The entries are read back by level key, as a flat
 * list, or split into fixed-size groups. isCanGetReward checks them against the main role's level
 * and the rewards already claimed.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class DBLevelRewardData
{
    public ushort Level;
    public List<DBRewardRuleItemData> Awards = new List<DBRewardRuleItemData>();
}

public class DBLevelGroupRewardData
{
    public ushort PrevLevel;
    public int GroupID;
    public List<DBLevelRewardData> Data = new List<DBLevelRewardData>();
    
}

public class DBLevelReward
{
    private Dictionary<ushort, DBLevelRewardData> _dic = new Dictionary<ushort, DBLevelRewardData>();
    public DBLevelReward (){}

    public void LoadData(string fileName)
    {
		XmlDocument doc = new XmlDocument();
		TextAsset ConfigText = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
		if (ConfigText == null)
		{
		    string warning = "Load {0} DB Failed!";
		    warning = string.Format(warning, fileName);
			Debug.LogWarning(warning);
			return;
		}
        doc.Load(new StringReader(ConfigText.text));
		XmlElement xml = doc.DocumentElement;
		_LoadDataInfo(xml);
		xml = null;
		doc = null;

    }
    
    /// <summary>
    /// Splits the entries into chunks of size in the order TryGetList yields them, and PrevLevel
    /// holds the Level of the last entry in the previous chunk, 0 for the first. For levels 5, 10,
    /// 15, 20, 25 and size 2 the groups are [5,10] with 0, [15,20] with 10 and [25] with 20. size
    /// must be positive, since 0 throws on the division, and groups are appended to data without
    /// clearing it.
    /// </summary>
    public bool TryGetDBLevelGroupRewardData(ref List<DBLevelGroupRewardData> data, int size)
    {
        ushort cur = 0;
        List<DBLevelRewardData> list = new List<DBLevelRewardData>();
        if (TryGetList(ref list))
        {
            for (int i = 0; i < list.Count; i += size)
            {
                DBLevelGroupRewardData group = new DBLevelGroupRewardData();
                group.PrevLevel = cur;
                group.GroupID = i / size;
                for (int j = i; j < (i + size); j++)
                {
                    if (j < list.Count)
                    {
                        group.Data.Add(list[j]);
                        cur = list[j].Level;
                    }
                }
                data.Add(group);
            }
            return true;
        }
        return false;
    }
    

    public bool TryGetPrev()
    {
        return false;
    }
    public bool TryGetData(ushort key, ref DBLevelRewardData data)
    {
        if (_dic.ContainsKey(key))
        {
            data = _dic[key];
            return true;
        }
        return false;
    }
    /// <summary>
    /// Appends to the caller's list rather than replacing it, and always returns true.
    /// </summary>
    public bool TryGetList(ref List<DBLevelRewardData> list)
    {
        foreach (DBLevelRewardData value in _dic.Values)
        {
            list.Add(value);
        }
        return true;
    }
    private void _LoadDataInfo(XmlNode pnode)
    {
        XmlElement xml = pnode as XmlElement;
        XmlNodeList nodeList = xml.ChildNodes;
        for (int i = 0; i < nodeList.Count; i++)
        {
            XmlElement item = nodeList[i] as XmlElement;
            if (item == null)
                continue;
			// Rows that share a level are merged by _SetData into one entry, with awards kept in
			// file order.
			ushort level = CommonFunc.XmlGetValue<ushort>(item, "level", 0);


		    DBRewardRuleItemData reward = new DBRewardRuleItemData();
		    reward.type = CommonFunc.XmlGetValue<byte>(item, "type", 0);
		    int param = CommonFunc.XmlGetValue<int>(item, "param1", 0);
		    // Only positive parameters are kept, so a skipped one shifts the later ones down a
		    // position.
		    if (param > 0)
		    {
                reward.paramList.Add(param);   
		    }

		    param = CommonFunc.XmlGetValue<int>(item, "param2", 0);
		    if (param > 0)
		    {
		        reward.paramList.Add(param);   
		    }

		    param = CommonFunc.XmlGetValue<int>(item, "param3", 0);
		    if (param > 0)
		    {
		        reward.paramList.Add(param);   
		    }

		    // Rows with type 0 are dropped, so a level whose rows all have type 0 gets no entry.
		    if (reward.type > 0)
		    {
		        _SetData(level, reward);
		    }

        }


    }
    private void _SetData(ushort level, DBRewardRuleItemData data)
    {
		DBLevelRewardData value = new DBLevelRewardData();
		if (!_dic.ContainsKey(level))
		{
			value.Level = level;
		}
		else{
			value = _dic[level];
		}
		value.Awards.Add(data);
		_dic[value.Level] = value;
    }

    private void _SetData(DBLevelRewardData data)
    {
        _dic[data.Level] = data;
    }
    //检测是否可领取关卡奖励
    public bool isCanGetReward()
    {
        List<DBLevelRewardData> list = new List<DBLevelRewardData>();
        TryGetList(ref list);

        foreach (DBLevelRewardData data in list)
        {
            // A level counts when its reward is not yet marked as got and the main role has
            // reached it; one such level is enough to return true.
            if (RoleLevelUpReward.Instance().IsGot(data.Level))
            {
                continue;
            }
            if (GameApp.GetMainRole().Level >= data.Level)
            {
                return true;
            }
        }
        return false;
    }
		
}
