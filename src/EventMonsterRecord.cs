/*
 * Plain data holder for one monster event: its identity, texture, attack and reward flags, card
 * data, who found it and when, HP, countdowns, map and state. It has no behaviour, and of its
 * strings only mFindUserName starts null.
 */
using UnityEngine;

public class EventMonsterRecord
{
	public string mMonsterName = string.Empty;
	public byte mMonsterType;
	public uint mDamage;
	public uint mATKCount;
	public byte mbIsGetReward;
	public byte mbIsAtked;
	public string mMonsterTex = string.Empty;
	public ulong mMonsterUUID;
	public byte mType;
	public uint mCardDBID;
	public uint mCardLevel;
	public uint mFindTime;
	public uint mFindUserID;
	
	public uint mCurrentHP;
	public uint mMaxHp;
	public uint mTotalCountDown;
	public uint mCountDown;
	public uint mRewardTime;
	public uint mDeadTime;
	public byte mMapID;
	public string mFindUserName;
	public byte mState;
}
