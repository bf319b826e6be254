/*
 * Stores repeated-recharge state in a lazily created shared instance. It holds a config record
 * with VIP and level limits, a day count, a buy ID and rewards, plus counters for today's recharge
 * count, the got state and completed days. All of these are plain get/set properties with no
 * checks or callbacks.
 */
using System.Collections.Generic;

public class DBRepeatedlyRechargeConf
{
    public uint vip; //充值限制VIP等级
    public uint weekvip; //周卡VIP等级
    public uint monthvip; //月卡VIP等级
    public uint playerlevel; //限制领取周/月卡的等级
    public uint day; //周卡/月卡的天数
    public uint buyID;
    public List<DBRewardRuleItemData> rewards = new List<DBRewardRuleItemData>();
}

public class RepeatedlyRecharge
{
    private uint mDayChargeCount = 0;
    private uint mGotState = 0;
    private uint mComplateDays = 0;
    /// <summary>
    /// Created once with the instance. The property hands out this same object, so callers fill in
    /// its fields and reward list in place.
    /// </summary>
    private DBRepeatedlyRechargeConf mRepeatedlyRechargeConf = new DBRepeatedlyRechargeConf();

    private static RepeatedlyRecharge s_Instance = null;

    public static RepeatedlyRecharge Instance
    {
        get 
        {
            if (s_Instance == null)
            {
                s_Instance = new RepeatedlyRecharge();
            }
            return s_Instance; 
        }
    }

    public DBRepeatedlyRechargeConf RepeatedlyRechargeConf
    {
        get { return mRepeatedlyRechargeConf; }
    }

    public uint DayRechargeCount
    {
        get { return mDayChargeCount; }
        set { mDayChargeCount = value; }
    }

    public uint GotState
    {
        get { return mGotState; }
        set { mGotState = value; }
    }

    public uint ComplateDays
    {
        get { return mComplateDays; }
        set { mComplateDays = value; }
    }
}
