/*
 * Builds rank-based reward tables from an XML text resource and finds the reward entry that covers
 * a given rank. LoadData turns each row into a reward entry through _LoadData. _LoadData copies
 * the fields into an intermediate record, then converts up to three award slots into rule items
 * through the _AddRewardItem overloads. All entries from one load go into a single group of type
 * 1, which SetData stores in the dictionary keyed by group type that TryGetRewardData and TryList
 * read.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.IO;

public class DBRewardCharItemData
{
    public uint ID;
    public string Nodes;
    public string Note;
    public uint RankBegin;
    public uint RankEnd;
    public byte Type1;
    public uint AwardID1;
    public uint AwardNum1;
    public byte Type2;
    public uint AwardID2;
    public uint AwardNum2;
    public uint Gold;
}


public class DBToTowerRewardItemData
{
    public int id;
    public string Note ;
    public uint Placing;
    public uint bottom;
    public List<DBRewardRuleItemData> RewardList = new List<DBRewardRuleItemData>();
}

public class DBToTowerGroupData
{
    public byte Type;
    public Dictionary<int, DBToTowerRewardItemData> RewardData = new Dictionary<int, DBToTowerRewardItemData>();
}


public class DBToPower
{
    /// <summary>
    /// Groups are keyed by their Type, and SetData replaces any group that has the same type.
    /// </summary>
    private Dictionary<byte, DBToTowerGroupData> _dic = new Dictionary<byte, DBToTowerGroupData>();

    public void LoadData(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (textAsset == null)
        {
            string message = "Load {0} DB Failed!";
            message = string.Format(message, fileName);
            Debug.LogWarning(message);
            return;
        }
        xmlDoc.Load(new StringReader(textAsset.text));

        // Every row from this file lands in the group of type 1, so loading a second file replaces
        // the first file's group rather than merging with it.
        DBToTowerGroupData data = new DBToTowerGroupData();
        data.Type = 1;
        XmlElement root = xmlDoc.DocumentElement;
        XmlNodeList items = root.ChildNodes;
        for (int i = 0; i < items.Count; i++)
        {
            DBToTowerRewardItemData item = new DBToTowerRewardItemData();
            _LoadData(items[i], ref item);

            int id = item.id;
            // A later row with the same ID overwrites the earlier entry.
            data.RewardData[id] = item;
        }
        SetData(data);

        root = null;
        xmlDoc = null;
    }

    private void _LoadData(XmlNode pnode, ref DBToTowerRewardItemData reward)
    {
        XmlElement element = pnode as XmlElement;
        DBRewardCharItemData data = new DBRewardCharItemData();

        data.ID = CommonFunc.XmlGetValue<uint>(element, "ID", 0);
        data.Note = CommonFunc.XmlGetValue<string>(element, "Note", string.Empty);
        data.RankBegin = CommonFunc.XmlGetValue<uint>(element, "Rank1", 0);
        data.RankEnd = CommonFunc.XmlGetValue<uint>(element, "Rank2", 0);

        data.Type1 = CommonFunc.XmlGetValue<byte>(element, "Type1", 0);
        data.AwardID1 = CommonFunc.XmlGetValue<uint>(element, "AwardID1", 0);
        data.AwardNum1 = CommonFunc.XmlGetValue<uint>(element, "AwardNum1", 0);

        data.Type2 = CommonFunc.XmlGetValue<byte>(element, "Type2", 0);
        data.AwardID2 = CommonFunc.XmlGetValue<uint>(element, "AwardID2", 0);
        data.AwardNum2 = CommonFunc.XmlGetValue<uint>(element, "AwardNum2", 0);

        data.Gold = CommonFunc.XmlGetValue<uint>(element, "Gold", 0);

        DBToTowerRewardItemData rewardItem = new DBToTowerRewardItemData();
        rewardItem.id = (int)data.ID;
        rewardItem.Placing = data.RankBegin;
        rewardItem.bottom = data.RankEnd;
        rewardItem.Note = data.Note;
        // Slot order in RewardList is award 1, then award 2, then gold, and a slot that fails its
        // check simply adds no item.
        _AddRewardItem(data.Type1, data.AwardID1, data.AwardNum1, ref rewardItem);
        _AddRewardItem(data.Type2, data.AwardID2, data.AwardNum2, ref rewardItem);
        // Gold is stored as a rule of type 1 that carries only the amount. For example, Gold=500
        // adds one item with type 1 and params [500], while Gold=0 adds nothing.
        _AddRewardItem(1, data.Gold, ref rewardItem);
        reward = rewardItem;
    }

    /// <summary>
    /// Adds a two-parameter rule [id, count] only when both id and type are non-zero. Count itself
    /// is not checked, so a zero count is still added.
    /// </summary>
    private void _AddRewardItem(byte type, uint id, uint count, ref DBToTowerRewardItemData data)
    {
        if ((id > 0) && (type > 0))
        {
            DBRewardRuleItemData ruleItem = new DBRewardRuleItemData();
            ruleItem.type = type;
            ruleItem.paramList.Add(((int)id));
            ruleItem.paramList.Add(((int)count));
            data.RewardList.Add(ruleItem);
        }
    }

    private void _AddRewardItem(byte type, uint count, ref DBToTowerRewardItemData data)
    {
        if ((count > 0) && (type > 0))
        {
            DBRewardRuleItemData ruleItem = new DBRewardRuleItemData();
            ruleItem.type = type;
            ruleItem.paramList.Add(((int)count));
            data.RewardList.Add(ruleItem);
        }
    }

    public bool TryGetRewardData(byte type, uint rank, ref DBToTowerRewardItemData data)
    {
        if (!_dic.ContainsKey(type))
        {
            return false;
        }
        DBToTowerGroupData group = _dic[type];
        return _IsContainsRank(rank, group, ref data);
    }

    public bool TryList(byte type, ref DBToTowerGroupData data)
    {
        if (_dic.ContainsKey(type))
        {
            data = _dic[type];
            return true;
        }
        return false;
    }

    public void SetData(DBToTowerGroupData data)
    {
        _dic[data.Type] = data;
    }

    /// <summary>
    /// Returns the first entry, in dictionary enumeration order, whose inclusive range
    /// Placing..bottom holds the rank. With ranges 1-3 and 4-10, rank 4 matches the second entry.
    /// When ranges overlap, the result depends on that enumeration order.
    /// </summary>
    private bool _IsContainsRank(uint rank, DBToTowerGroupData group, ref DBToTowerRewardItemData data)
    {
        foreach (DBToTowerRewardItemData item in group.RewardData.Values)
        {
            if (item.Placing <= rank && rank <= item.bottom)
            {
                data = item;
                return true;
            }
        }
        return false;
    }
}
