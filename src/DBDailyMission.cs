/*
 * Two plain data holders for daily and main mission rows, with public fields only and no behavior;
 * the daily one can also carry a single reward rule item and a list of them.
 */
using System.Collections.Generic;

public class DBDailyMission
{
	public int mID;
	public string mNote;
	public int mType;
	public int Num;
    public int mProtoss;
	public int mGold;
	public int mExp;
	public int mCardID;
	public int mCardNum;
    public int rewardType;
    public int rewardParam1;
    public int rewardParam2;
    public int rewardParam3;
    public DBRewardRuleItemData rewardData;
    /// <summary>
    /// Each record gets its own empty list at construction, so callers can iterate it without a
    /// null check before any reward is added.
    /// </summary>
    public List<DBRewardRuleItemData> rewardList = new List<DBRewardRuleItemData>();
}

public class DBMainMission
{
	public int mID;
	public string mNote;
	public int mCharID;
	public int mCharLevel;
	public int mProtoss;
	public int mEvolution;
	public int mReward1;
	public int mReward2;
	public int mGold;
	public int mDiamond;
	public int mSkillChip;
	public int mCardChip;
	public int mCardChipNum;
	public string mLocalIndex;
	public string mNameLocal;
	public int mCardID;
	public int mCardLevel;
	public int mCardLevelMax;
}
