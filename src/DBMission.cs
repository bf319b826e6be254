/*
 * Loads daily mission rows from an XML text asset into a dictionary keyed by mission ID, and
 * serves lookups over it. LoadDBDailyMission must run before the daily getters return anything.
 * Each call adds to the same dictionary, so rows already loaded stay, and a repeated ID is logged
 * and skipped. Each mission stores its first reward child twice: as separate fields with a reward
 * object, and as the first entry of a list built from every child. The main mission dictionary is
 * only read by this code.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class DBMission
{
    /// <summary>
    /// Keyed by the ID attribute; the first mission loaded with a given ID is the one kept.
    /// </summary>
    Dictionary<int, DBDailyMission> mDailyMissionList = new Dictionary<int, DBDailyMission>();
    Dictionary<int, DBMainMission> mMainMissionList = new Dictionary<int, DBMainMission>();

    public DBMission()
    {

    }

    /// <summary>
    /// Fetches the asset through the resource manager and parses every Mission element under the
    /// DailyMission root. A missing asset logs an error and leaves the dictionary unchanged.
    /// </summary>
    public void LoadDBDailyMission(string filePath)
    {
        XmlDocument xmlDoc = new XmlDocument();

        TextAsset Xmltext = GameApp.GetResourceManager().GetResource(filePath) as TextAsset;
        if (Xmltext == null)
        {
           UnityEngine.Debug.LogError("<Load DBDailyMission XML Failed>:filename = "+filePath);
           return;
        }

        xmlDoc.Load(new StringReader(Xmltext.text));
        XmlElement root = xmlDoc.SelectSingleNode("DailyMission") as XmlElement;
        XmlNodeList nodeList = root.SelectNodes("Mission");
        foreach(XmlNode node in nodeList)
        {
            DBDailyMission info = new DBDailyMission();
            XmlElement var = node as XmlElement;
            // The third argument is the fallback passed to CommonFunc.XmlGetValue: most mission
            // fields use 1, and the reward fields below use 0.
            info.mID = CommonFunc.XmlGetValue<int>(var, "ID", 1);
            info.mNote = CommonFunc.XmlGetValue<string>(var, "LocalID", "1"); ;
            info.mType = CommonFunc.XmlGetValue<int>(var, "Type", 1); ;
            info.Num = CommonFunc.XmlGetValue<int>(var, "Num", 1); ;
            info.mProtoss = CommonFunc.XmlGetValue<int>(var, "Protoss", 1); ;
            info.mGold = CommonFunc.XmlGetValue<int>(var, "Gold", 1); ;
            info.mExp = CommonFunc.XmlGetValue<int>(var, "EXP", 1); ;
            info.mCardID = CommonFunc.XmlGetValue<int>(var, "CardID", 1); ;
            info.mCardNum = CommonFunc.XmlGetValue<int>(var, "CardNum", 1); ;
            // The first child feeds the single-reward fields and rewardData. The loop below walks
            // all children again, so that same reward also becomes rewardList[0].
            if (var.FirstChild != null)
            {
                XmlElement node1 = var.FirstChild as XmlElement;
                info.rewardType = CommonFunc.XmlGetValue<int>(node1, "awardtype", 0);
                info.rewardParam1 = CommonFunc.XmlGetValue<int>(node1, "param1", 0);
                info.rewardParam2 = CommonFunc.XmlGetValue<int>(node1, "param2", 0);
                info.rewardParam3 = CommonFunc.XmlGetValue<int>(node1, "param3", 0);
                info.rewardData = new DBRewardRuleItemData();
                info.rewardData.type = (byte)info.rewardType;
                // Zero params are dropped rather than stored, which compacts paramList. For
                // example, param1=5, param2=0, param3=7 gives [5, 7], so a slot's position doesn't
                // tell which attribute it came from.
                if (info.rewardParam1 != 0)
                {
                    info.rewardData.paramList.Add(info.rewardParam1);
                }
                if (info.rewardParam2 != 0)
                {
                    info.rewardData.paramList.Add(info.rewardParam2);
                }
                if (info.rewardParam3 != 0)
                {
                    info.rewardData.paramList.Add(info.rewardParam3);
                }
                XmlNodeList childList = var.ChildNodes;
                // Cleared before filling, so rewardList ends with exactly one entry per child node
                // of this Mission element.
                info.rewardList.Clear();
                foreach (XmlNode child in childList)
                {
                    XmlElement node2 = child as XmlElement;
                    int type = 0;
                    int param1 = 0;
                    int param2 = 0;
                    int param3 = 0;
                    DBRewardRuleItemData rewardData = new DBRewardRuleItemData();
                    type = CommonFunc.XmlGetValue<int>(node2, "awardtype", 0);
                    param1 = CommonFunc.XmlGetValue<int>(node2, "param1", 0);
                    param2 = CommonFunc.XmlGetValue<int>(node2, "param2", 0);
                    param3 = CommonFunc.XmlGetValue<int>(node2, "param3", 0);
                    rewardData.type = (byte)type;
                    if (param1 != 0)
                    {
                        rewardData.paramList.Add(param1);
                    }
                    if (param2 != 0)
                    {
                        rewardData.paramList.Add(param2);
                    }
                    if (param3 != 0)
                    {
                        rewardData.paramList.Add(param3);
                    }
                    info.rewardList.Add(rewardData);
                }

            }
            // Duplicates within one file or across repeated loads keep the earlier entry and only
            // log the later ID.
            if (!mDailyMissionList.ContainsKey(info.mID))
            {
                mDailyMissionList.Add(info.mID, info);
            }
            else
            {
                UnityEngine.Debug.LogError("DBDailyMission Error ID Is" + info.mID);
            }
        }
   }

    /// <summary>
    /// Returns the live dictionary, so changes a caller makes to it are seen by every getter here.
    /// </summary>
    public Dictionary<int, DBDailyMission> DailyMissionList
    {
        get
        {
            return mDailyMissionList;
        }
    }

    public Dictionary<int, DBMainMission> MainMissionList
    {
        get
        {
            return mMainMissionList;
        }
    }

    /// <summary>
    /// Returns null, not a default mission, when index is not a loaded ID.
    /// </summary>
    public DBDailyMission GetDailyMission(int index)
    {
        if (mDailyMissionList.ContainsKey(index))
        {
            return mDailyMissionList[index];
        }
        return null;
    }

    /// <summary>
    /// Gathers missions whose mType equals type, in dictionary enumeration order. It returns null
    /// rather than an empty list when nothing matches, so callers must check for null.
    /// </summary>
    public List<DBDailyMission> GetDailyMissionByType(int type)
    {
        List<DBDailyMission> ret = null;
        foreach (KeyValuePair<int, DBDailyMission> kv in mDailyMissionList)
        {
            if (type == kv.Value.mType)
            {
                if (ret == null)
                {
                    ret = new List<DBDailyMission>();
                }
                ret.Add(kv.Value);
            }
        }
        return ret;

    }

    /// <summary>
    /// Same lookup as GetDailyMission, against the main mission dictionary; null when absent.
    /// </summary>
    public DBMainMission GetMainMission(int index)
    {
        if (mMainMissionList.ContainsKey(index))
        {
            return mMainMissionList[index];
        }
        return null;
    }

}
