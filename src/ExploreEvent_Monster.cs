/*
 * Holds the data for a monster exploration event. MonsterBaseInfo copies the monster's fields
 * through one of two SetMonsterInfo overloads, one taking a server acknowledgement and one taking
 * an EventMonsterRecord. MonsterEventData wraps one such record together with the chosen
 * operation, the battle source and whether it was opened from the info panel.
 */
using UnityEngine;

public class MonsterBaseInfo   // 临时记录结构
{
    public byte mMonsterType = 0;
    /// <summary>
    /// Private, so it can only be set by SetMonsterInfo and only read through GetCardDBID.
    /// </summary>
    private uint mCardDBID = 0;
    public uint mCardLevel = 0;
    public uint mFindTime = 0;
    public uint mFindUserID = 0;
    public uint mCurrentHP = 0;
    public uint mMaxHP = 0;
    public uint mCountdown = 0;
    public ulong mMonsterUUID = 0;
    public byte mMapID = 0;
	public bool mbCheckEx = false;
    public bool mbNeedShineOut = true;

    public DBPetData mDBPetData = new DBPetData();

	public MonsterBaseInfo()
	{
	
	}

    /// <summary>
    /// Both overloads copy the same ten fields and take mbCheckEx from the caller; neither touches
    /// mbNeedShineOut or mDBPetData.
    /// </summary>
    public void SetMonsterInfo(TAckMsgGetMonsterInfo monsterInfo, bool bCheckEx)
    {
        mMonsterType = monsterInfo.unMonsterType;
        mCardDBID = monsterInfo.unCardDBID;
        mCardLevel = monsterInfo.unCardLevel;
        mFindTime = monsterInfo.unFindTime;
        mFindUserID = monsterInfo.unFindUserID;
        mCurrentHP = monsterInfo.unCurrentHP;
        mMaxHP = monsterInfo.unMaxHP;
        mCountdown = monsterInfo.unCountdown;
        mMonsterUUID = monsterInfo.unMonsterUUID;
        mMapID = monsterInfo.uMapID;
		mbCheckEx = bCheckEx;
    }

    public void SetMonsterInfo(EventMonsterRecord monRecord, bool bCheckEx)
    {
        mMonsterType = monRecord.mMonsterType;
        mCardDBID = monRecord.mCardDBID;
        mCardLevel = monRecord.mCardLevel;
        mFindTime = monRecord.mFindTime;
        mFindUserID = monRecord.mFindUserID;
        mCurrentHP = monRecord.mCurrentHP;
        mMaxHP = monRecord.mMaxHp;
        mCountdown = monRecord.mCountDown;
        mMonsterUUID = monRecord.mMonsterUUID;
        mMapID = monRecord.mMapID;
		mbCheckEx = bCheckEx;
    }

    public uint GetCardDBID()
    {
        return mCardDBID;
    }
}

public class MonsterEventData : BaseExploreEventData    // 怪物事件数据
{
    /// <summary>
    /// Created empty together with the event data, and filled later by a SetMonsterInfo call.
    /// </summary>
    public MonsterBaseInfo mMonsterBaseInfo = new MonsterBaseInfo();

    public MonsterEventOp mEventOp;

    public MonsterBattleFrom mBattleFrom;

    public bool mbFromInfoPanel = false;

    public MonsterEventData()
    {
    
    }

	
}
