/*
 * Plain data holders for one turntable card-draw activity, keyed by actID. They hold who may draw,
 * the refresh and draw-cost settings, the rank reward, the prize pool, the cards drawn so far, the
 * rank rows and the messages for the home-page rank refresh. Every nested object and list is
 * allocated when a holder is built, so each starts empty rather than null. The field initializers
 * give the default settings until data overwrites them.
 */
using System.Collections.Generic;

public class DBTurntableNeedGroupData
{
    public int actID;

    // 是否显示排名
    public bool mIsRankShow;

    public uint mFreshUseTime;

    // 抽卡次数
    public uint mTurnCardTime;

    // 抽卡条件
    public DBTurntableNeed mTurntableNeed = new DBTurntableNeed();

    // 刷新设置
    public DBTurntableFresh mTurntableFresh = new DBTurntableFresh();

    // 抽卡花费设置
    public DBTurntableBuy mTurntableBuy = new DBTurntableBuy();

    // 排名奖励
    public DBSpecialPackageSingleRank mTurntabelAward = new DBSpecialPackageSingleRank();

    // 中奖池
    public List<DBRewardRuleItemData> mEightAwardList = new List<DBRewardRuleItemData>();

    // 抽到的卡片列表，目前有两种情况 ： 1  抽到金币  2  抽到虚空之心
    public List<int> mRewardCardList = new List<int>();

    // 排名的数据
    public List<DBTurnRank> mTurntableRank = new List<DBTurnRank>();

    // 首页排名刷新用
    public List<string> popMsgList = new List<string>();
}

// 抽卡需求
public class DBTurntableNeed
{
    public uint mVip;
    public uint mWeekVip;
    public uint mMonthVip;
    public uint mPlayerLevel;
    public uint mShow;
}

// 刷新设置
public class DBTurntableFresh
{
    public uint mBuyCost = 100;
    public uint mType = 1;
    public uint mFreeTimes = 10;
    public uint mFreshCD = 120;
}

// 购买设置
public class DBTurntableBuy
{
    // 类型  1 钻石  2体力
    public uint mType = 1;

    // 抽卡花费
    public uint mNeedNum = 100;
}

public class DBTurnRank
{
    public uint mUserId;
    public string mUserName;
    public uint mTurnTime;
}
