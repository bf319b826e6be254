/*
 * Tracks the player's progress per stage and the furthest stage the player may attempt. LevelData
 * is a singleton holding one PerLevelData per stage ID, filled once from the server's stage list
 * by InitLevelData and then updated after each battle by SetLevelData. A stage's star count is the
 * number of condition flags that are set, capped by the level table. mMaxLevelID advances along
 * the level table's next-stage links through PanDuanIsLastPoint, which moves on only from a stage
 * that has been won with its easy condition met. LevelDataMangager and the equipment lookup read
 * the stored records back.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Progress on one stage: each finished condition flag adds a star, and each New flag marks a
/// condition that was just met.
/// </summary>
public class PerLevelData
{
    public uint unID;
    public bool bWin;               //是否打赢 当前负不通过

    public bool bEasyConditionFinished;      //达成条件
    public bool bNormalConditionFinished;      //达成条件
    public bool bHardConditionFinished;      //达成条件

    public bool bEasyNew;              //新开启
    public bool bNormalNew;              //新开启
    public bool bHardNew;              //新开启

    public bool bStory;               //剧情
    public PerLevelData() 
    {
        unID = 0;
        bWin = false;

        bEasyConditionFinished = false;
        bEasyNew = false;

        bNormalConditionFinished = false;
        bNormalNew = false;
        
        bHardConditionFinished = false;
        bHardNew = false;

        bStory = false;
    }

    public int GetStarNum()
    {
        int starNum = 0;
        if (bEasyConditionFinished)
            starNum++;
        if (bNormalConditionFinished)
            starNum++;
        if (bHardConditionFinished)
            starNum++;

        // Example: all three flags are set but MaxStarNum is 2, so 2 is returned. The level table
        // must have an entry for unID, because both lookups use it directly.
        if (starNum > DBManager.GetDBLevel().GetLevelDBDataByID((int)unID).MaxStarNum)
        {
            starNum = DBManager.GetDBLevel().GetLevelDBDataByID((int)unID).MaxStarNum;
        }

        return starNum;
    }
}

public class LevelData
{
    /// <summary>
    /// Condition codes of SetLevelData; SHOW (code 4) adds a stage not yet won, so that it shows.
    /// </summary>
    public enum ePerLevelState
    {
        SHOW = 4,
    }

    private static LevelData m_Instance;
    /// <summary>
    /// mMaxLevelID is the furthest stage the player may attempt; mMaxRecordLevelID is the last
    /// stage recorded as newly reached.
    /// </summary>
    private uint mMaxLevelID;
    private uint mMaxRecordLevelID;
    public int AlreadyID;

    private Dictionary<uint, PerLevelData> m_DataDic = new Dictionary<uint, PerLevelData>();

    private LevelData()
    {
        if (m_Instance != null)
            return;

        m_Instance = this;

    }

    public static LevelData Instance()
    {
        if (m_Instance == null)
            new LevelData();

        return m_Instance;
    }

    public uint MaxLevelID
    {
        set
        {
            mMaxLevelID = value;
        }
        get
        {
            return mMaxLevelID;
        }
    }

    //记录第一次攻破关卡的地方
    public uint MaxRecordLevelID
    {
        set
        {
            mMaxRecordLevelID = value;
        }
        get
        {
            return mMaxRecordLevelID;
        }
    }

    //当前最高可挑战的关卡ID
    public int GetMaxMapID()
    {
        // Returns 0 when mMaxLevelID has no entry in the level table, which includes the value 0
        // it has before any data is loaded.
        LevelDBData leveldb = DBManager.GetDBLevel().GetLevelDBDataByID((int)mMaxLevelID);
        if (leveldb != null)
            return leveldb.MapID;
        else
            return 0;
    }

    //获得这张图的最大关卡（用于聊天超链关卡）
    public int GetMaxLevelIdOfMap(int mapID)
    {
        return 0;

    }

    public Dictionary<uint, PerLevelData> GetDataDic()
    {
        return m_DataDic;
    }

    /// <summary>
    /// Returns null for a stage with no record; the star counters use this to skip stages the
    /// player has not played.
    /// </summary>
    public PerLevelData GetDataByID(int uniqueID)
    {
        PerLevelData single = null;
        if (m_DataDic.TryGetValue((uint)uniqueID, out single))
            return single;
        else
            return null;
    }

    public void ClearAll()
    {
        m_DataDic.Clear();

        MaxLevelID = 0;
        mMaxLevelID = 0;
        mMaxRecordLevelID = 0;
    }

    //只有这是角色创建显示 的时候调用
    public void InitLevelData(LevelInfo info)
    {
        // A repeated ID is logged and ignored, so the first record for a stage is the one kept.
        if (m_DataDic.ContainsKey(info.uID))
        {
            Debuger.LogWarning("already have the key" + info.uID);
            return;
        }

        PerLevelData levelData = new PerLevelData();
        levelData.unID = info.uID;
        // A uStarNum of 1 to 3 marks that many conditions finished, starting from easy, and also
        // sets story and win. Any other value, including 0, adds the stage as not won, with no
        // stars.
        switch (info.uStarNum)
        {
            case 1:
                {
                    levelData.bEasyConditionFinished = true;
                    levelData.bStory = true;
                    levelData.bWin = true;
                }
                break;
            case 2:
                {
                    levelData.bEasyConditionFinished = true;
                    levelData.bNormalConditionFinished = true;
                    levelData.bStory = true;
                    levelData.bWin = true;
                }
                break;
            case 3:
                {
                    levelData.bEasyConditionFinished = true;
                    levelData.bNormalConditionFinished = true;
                    levelData.bHardConditionFinished = true;
                    levelData.bStory = true;
                    levelData.bWin = true;
                }
                break;
            default:
                break;
        }

        m_DataDic.Add(info.uID, levelData);

        // Both checks compare against mMaxLevelID before it changes. Example: the max is 100 and
        // stage 100 loads with 1 star, so the record becomes 100 and the max moves to stage 100's
        // next stage. If stage 100 loads with 0 stars, the record still becomes 100 but the max
        // stays at 100.
        if (info.uID >= mMaxLevelID)
        {
            mMaxRecordLevelID = info.uID;
        }

        if (info.uID >= mMaxLevelID)
        {
            mMaxLevelID = PanDuanIsLastPoint(info.uID);
        }

    }

    //当玩家成功通过战斗的时候  调用
    public void SetLevelData(uint id, uint condition)
    {
        //当玩家成功 这里代表videoevent中的这个宏定义： VIDEO_EVENT_LEVELFORMULA_EASY 	= 1,                        //简单达成

        ExploreIsOpen(id, condition);

        // A stage seen for the first time always becomes mMaxRecordLevelID, whatever the
        // condition.
        if (!m_DataDic.ContainsKey(id))
        {
            PerLevelData levelData = new PerLevelData();

            levelData.unID = id;
            mMaxRecordLevelID = id;

            // Conditions 1 to 3 each set one finished flag, its New flag and win. Condition 4
            // records a loss and 5 records a win with no condition met. Any other value is logged
            // and the stage is still added with default fields.
            switch (condition)
            {
                case 1:
                    {
                        levelData.bEasyConditionFinished = true;
                        levelData.bEasyNew = true;
                        levelData.bWin = true;
                    }
                    break;
                case 2:
                    {
                        levelData.bNormalConditionFinished = true;
                        levelData.bNormalNew = true;
                        levelData.bWin = true;
                    }
                    break;
                case 3:
                    {
                        levelData.bHardConditionFinished = true;
                        levelData.bHardNew = true;
                        levelData.bWin = true;
                    }
                    break;
                case 4:
                    {
                        //1.9改 当玩家不满足达成条件后 败北选项
                        levelData.bWin = false;
                    }
                    break;
                case 5:
                    {
                        //1.9改 当玩家满足达成条件后 胜利选项
                        levelData.bWin = true;
                    }
                    break;
                default:
                    Debuger.LogWarning("SetLevelData illegal!");
                    break;
            }

            // PanDuanIsLastPoint needs the easy flag and a win, so only condition 1 moves
            // mMaxLevelID to a following stage here; the other conditions set mMaxLevelID to this
            // stage's own ID.
            m_DataDic.Add(id, levelData);
            //根据当前是否有了最新的就关卡更新主路线
            mMaxLevelID = PanDuanIsLastPoint(id);

        }
        else
        {
            // An existing stage only gains flags or has its win flag changed; neither max ID
            // changes here. Conditions 4 and 5 do not clear flags set earlier.
            PerLevelData plevelData = m_DataDic[id];
            switch (condition)
            {
                case 1:
                    {
                        plevelData.bEasyConditionFinished = true;
                        plevelData.bEasyNew = true;
                        plevelData.bWin = true;
                    }
                    break;
                case 2:
                    {
                        plevelData.bNormalConditionFinished = true;
                        plevelData.bNormalNew = true;
                        plevelData.bWin = true;
                    }
                    break;
                case 3:
                    {
                        plevelData.bHardConditionFinished = true;
                        plevelData.bHardNew = true;
                        plevelData.bWin = true;
                    }
                    break;
                case 4:
                    {
                        //1.9改 当玩家不满足达成条件后 败北选项
                        plevelData.bWin = false;
                    }
                    break;
                case 5:
                    {
                        //1.9改 当玩家满足达成条件后 胜利选项
                        plevelData.bWin = true;
                    }
                    break;
                default:
                    Debuger.LogWarning("SetLevelData illegal!");
                    break;
            }
        }
    }

    //机器人通过战斗  调用
    public void SetLevelData(uint id, bool bWin, bool bFinishCondition)
    {
        // Writes only the normal-condition flag and the win flag and clears bNormalNew; it never
        // touches the max IDs or the push map window.
        if (!m_DataDic.ContainsKey(id))
        {
            PerLevelData levelData = new PerLevelData();
            levelData.unID = id;

            levelData.bNormalConditionFinished = bFinishCondition;
            levelData.bNormalNew = false;
            levelData.bWin = bWin;
            m_DataDic.Add(id, levelData);
        }
        else
        {
            PerLevelData levelData = m_DataDic[id];

            levelData.bNormalConditionFinished = bFinishCondition;
            levelData.bNormalNew = false;
            levelData.bWin = bWin;
        }
    }

    //判断当前获得的最新的关卡id是不是比已有的主线路关卡ID要新的ID（是否需要在主线路上新增）
    //如果传进来的值true，则判定是不是最新的点；false则要寻找相对应的新点
    public uint PanDuanIsLastPoint(uint thisLevelID)
    {

        if (m_DataDic.ContainsKey(thisLevelID))
        {
            // A stage without both the easy condition and a win returns its own ID, as does a
            // stage with no record.
            if (m_DataDic[thisLevelID].bEasyConditionFinished == true && m_DataDic[thisLevelID].bWin == true)    //thislevel是已经最新的，判断是否有后续
            {

                //查找当前这一关的的下一关是否存在
                LevelDBData level = DBManager.GetDBLevel().GetLevelDBDataByID((int)thisLevelID);
                uint next = thisLevelID;
                // Each nonzero link overwrites the previous one, so the last nonzero slot is
                // returned. Example: links 102, 0, 105, 0 give 105; all zero gives thisLevelID.
                if (level.NextLevelID1 != 0)
                    next = (uint)level.NextLevelID1;
                if (level.NextLevelID2 != 0)
                    next = (uint)level.NextLevelID2;
                if (level.NextLevelID3 != 0)
                    next = (uint)level.NextLevelID3;
                if (level.NextLevelID4 != 0)
                    next = (uint)level.NextLevelID4;
                return next;
            }
            else
            {
                return thisLevelID;
            }
        }
        else
        {
            return thisLevelID;
        }
    }

    void ExploreIsOpen(uint id, uint condition)
    {

        // Runs before the stage is stored, for every condition except 4 and 5, including values
        // that SetLevelData then logs as illegal.
        if (condition != 4 && condition != 5)
        {
            PushMapWnd PushMapWnd = GameApp.GetUIManager().GetWnd("PushMapWnd") as PushMapWnd;
            PushMapWnd.setStartExploreDetect((int)id);
        }
    }

    //寻找该装备最后一次出现地
    public uint LastestLevelByEquip(string equipName)
    {
        uint locate = 0;
        // For each recorded stage, reads reward pool 0, takes the localized name of the first
        // ornament reward and strips its colour codes. The highest matching stage ID wins, and 0
        // means no match. A stage with no ornament compares against an empty name.
        foreach (uint i in m_DataDic.Keys)
        {
            LevelRewardPoolInfo info = DBManager.GetDBLevel().GetLevelRewardList((int)i, 0);
            if (info != null)
            {
                string name = String.Empty;
                for (int j = 0; j < info.rewardList.Count; j++)
                {
                    if (info.rewardList[j].type == (int)RewardType.AT_Ornament)
                    {
                        name = GameApp.GetLocalization().GetText("UILocal", info.rewardList[j].paramList[0]);
                        break;
                    }
                }
                if (equipName.Equals(CommonFunc.DeleteAllColorString(name)) && i > locate)
                {
                    locate = i;
                }
            }
        }
        return locate;
    }
}
