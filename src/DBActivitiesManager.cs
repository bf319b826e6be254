/*
 * Decides, for each in-game activity, whether the player currently has something to act on, and
 * records that result with DBActivitiesBaseData through SetActNotifyState. Activity records come
 * from DBActivitiesBaseData, looked up by type or by id. A record counts as closed when it is
 * missing or its actOrder is 0, and as expired when its first duration window has ended against
 * GlobalSetting server time. _GetTimeFromAndTo works out window bounds from each duration's time
 * type. Each per-activity check asks the owning feature's data object and writes the answer back,
 * and Reflesh or IsEnable run the checks through one lazily created shared instance.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reached only through Instance(). Apart from the OnAbleStatusChange delegate it keeps no activity
/// state, and it reads DBActivitiesBaseData, GlobalSetting and the feature data classes afresh on
/// every call.
/// </summary>
public class DBActivitiesManager
{

    /// <summary>
    /// Private, so Instance() is the only way in. The first object built stores itself in
    /// m_Instance, and any later one leaves m_Instance unchanged.
    /// </summary>
    private DBActivitiesManager()
    {
        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    static DBActivitiesManager m_Instance = null;

    public delegate void BoolDelegate(bool isAble);
    public BoolDelegate OnAbleStatusChange;

    #region Interface
    /// <summary>
    /// 播报所有数据
    /// </summary>
    public void Reflesh()
    {
        // Every check is called whatever the others return, so each activity's notify state is
        // rewritten on every refresh. The return values are discarded.
        IsEnablePeach();
        _IsEnableFirstcharge();
        _IsEnableMonthCard();
        _IsEnableSuperWeek();
        _IsEnableSingleRecharge();
        _IsEnableCumulativeConsume();
        _IsEnableCumulative();
        _IsEnableMoonLightBox();
        _IsEnableSevenDay();
        _IsEnableGrowUp();
        _IsEnableWeekendReCharge();
        _IsEnableDoubleDiamond();
        _IsEnableRepeatedlyRecharge();
        _IsEnableXiaoFeiPerfect();
        _IsEnableChongZhiPerfect();
        _IsEnableRechargeSumDayPerfect();
        _IsEnableChongJi();
    }

    public void RefleshTips()
    {
    }

    /// <summary>
    /// Creates the instance on first use. The constructor stores itself in m_Instance, so the new
    /// object needs no assignment here.
    /// </summary>
    public static DBActivitiesManager Instance()
    {
        if (m_Instance == null)
        {
            new DBActivitiesManager();
        }
        return m_Instance;
    }


    public bool IsEnable()
    {
        // The || chain stops at the first check that returns true, so activities later in the
        // chain keep whatever notify state they had before. Call Reflesh when every state must be
        // brought up to date.
        return IsEnablePeach() || _IsEnableFirstcharge() || _IsEnableMonthCard() || _IsEnableSingleRecharge()
            || _IsEnableCumulativeConsume() || _IsEnableCumulative() || _IsEnableSuperWeek() || _IsEnableMoonLightBox()
            || _IsEnableSevenDay() || _IsEnableRepeatedlyRecharge() || _IsEnableDoubleDiamond() || _IsEnableGrowUp() || _IsEnableWeekendReCharge()
            || _IsEnableXiaoFeiPerfect() || _IsEnableChongZhiPerfect() || _IsEnableRechargeSumDayPerfect() || _IsEnableChongJi();
    }
    #endregion


    #region Public Helper Functions
    public bool IsMonthCardConditionArrived(DBActivitiesBaseData.ActInfo info)
    {
        return false;
    }

    public bool IsVIPConditionArrived(DBActivitiesBaseData.ActInfo info)
    {
        return false;
    }

    /// <summary>
    /// Only tests the record for null; time windows and actOrder are not looked at.
    /// </summary>
    public bool IsActiveExists(DBActivitiesBaseData.ActInfo info)
    {
        if (info == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Seconds until the last duration window opens, from that entry's UTimeFrom against server
    /// time. Returns 0 when there is no duration or the window has already opened.
    /// </summary>
    public uint GetLtTimeToStart(DBActivitiesBaseData.ActInfo info)
    {
        if (info.actDuration.Count == 0)
        {
            return 0;
        }
        int index = info.actDuration.Count - 1;
        DBActivitiesBaseData.ActDuration actDuration = info.actDuration[index];
        // The uint subtraction wraps when the start lies in the past, and the int cast turns the
        // wrapped value negative. With start 1000 and now 1060 this gives -60, so 0 is returned
        // below; with start 1060 and now 1000 it gives 60.
        int secondsToStart = (int)(actDuration.UTimeFrom - GlobalSetting.UServerTime);
        if (secondsToStart > 0)
        {
            return (uint)secondsToStart;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Seconds left in the last duration window, measured with the DateTime fields timeTo and
    /// ServerTime rather than the uint fields. The cast drops fractions, and 0 comes back once the
    /// end has passed or when there is no duration.
    /// </summary>
    public uint GetLtTime(DBActivitiesBaseData.ActInfo info)
    {
        if (info.actDuration.Count == 0)
        {
            return 0;
        }
        int index = info.actDuration.Count - 1;
        DBActivitiesBaseData.ActDuration actDuration = info.actDuration[index];
        TimeSpan timeLeft = actDuration.timeTo - GlobalSetting.ServerTime;
        if (timeLeft.TotalSeconds > 0)
            return (uint)timeLeft.TotalSeconds;
        else
            return 0;
    }

    /// <summary>
    /// Looks only at the first duration, and a duration marked isForever always counts as started.
    /// </summary>
    public bool IsActiveStart(DBActivitiesBaseData.ActInfo info)
    {
        if (info.actDuration.Count == 0)
        {
            return false;
        }
        int index = 0;
        DBActivitiesBaseData.ActDuration actDuration = info.actDuration[index];
        if (actDuration.isForever == true)
        {
            return true;
        }
        bool isStart = false;
        // ABSOLUTE and OPENSERVER count as started without any time test. The three daily types
        // compare timeFrom with server time, and an unknown type is not started.
        switch (actDuration.TimeType)
        {
            case ActivitiesWnd.ETiemType.ABSOLUTE:
                isStart = true;
                break;
            case ActivitiesWnd.ETiemType.DAILY:
                isStart = _IsTimeStart(actDuration.timeFrom);
                break;
            case ActivitiesWnd.ETiemType.OPENSERVER:
                isStart = true;
                break;
            case ActivitiesWnd.ETiemType.OPENSERVER_DAILY:
                isStart = _IsTimeStart(actDuration.timeFrom);
                break;
            case ActivitiesWnd.ETiemType.ROLECREATE_DAILY:
                isStart = _IsTimeStart(actDuration.timeFrom);
                break;
            default:
                isStart = false;
                break;
        }
        return isStart;
    }

    /// <summary>
    /// Checks the last duration, and a record with no durations counts as expired.
    /// </summary>
    public bool IsActExpire(DBActivitiesBaseData.ActInfo info)
    {
        if (info.actDuration.Count == 0)
        {
            return true;
        }
        int index = info.actDuration.Count - 1;
        DBActivitiesBaseData.ActDuration actDuration = info.actDuration[index];
        if (actDuration.isForever == true)
        {
            return false;
        }
        bool isExpire = false;
        // ABSOLUTE, OPENSERVER and unknown types are never reported expired here. The daily types
        // expire once timeTo is strictly earlier than server time.
        switch (actDuration.TimeType)
        {
            case ActivitiesWnd.ETiemType.ABSOLUTE:
                isExpire = false;
                break;
            case ActivitiesWnd.ETiemType.DAILY:
                isExpire = _IsTimeExpired(actDuration.timeTo);
                break;
            case ActivitiesWnd.ETiemType.OPENSERVER:
                isExpire = false;
                break;
            case ActivitiesWnd.ETiemType.OPENSERVER_DAILY:
                isExpire = _IsTimeExpired(actDuration.timeTo);
                break;
            case ActivitiesWnd.ETiemType.ROLECREATE_DAILY:
                isExpire = _IsTimeExpired(actDuration.timeTo);
                break;
            default:
                isExpire = false;
                break;
        }
        return isExpire;
    }

    /// <summary>
    /// On success, index holds the position of the first duration whose window contains the current
    /// server time.
    /// </summary>
    public bool IsTimeEnable(ActivitiesWnd.ActivitiesWndStatus type, ref int index)
    {
        return _IsTimeEnable(type, ref index);
    }

    private bool _IsTimeStart(DBActivitiesBaseData.ActDuration actDuration)
    {
        if(actDuration == null)
        {
            return false;
        }

        uint tf = 0;
        uint tt = 0;
        _GetTimeFromAndTo(actDuration, ref tf, ref tt);
        return tf <= GlobalSetting.UServerTime;
    }


    /// <summary>
    /// A missing record or an empty duration list counts as expired. Otherwise only the first
    /// duration is judged: isForever never expires, and any other duration goes through the uint
    /// window test in _IsTimeExpired(ActDuration).
    /// </summary>
    private bool _IsTimeExpired(ActivitiesWnd.ActivitiesWndStatus type)
    {
        if (IsActiveExists(type) == false)
        {
            return true;
        }

        List<DBActivitiesBaseData.ActDuration> actDurations = DBActivitiesBaseData.Instance().GetActInfoByActType(type).actDuration;
        if(actDurations.Count == 0)
        {
            return true;
        }
        DBActivitiesBaseData.ActDuration actDuration =  actDurations[0];
        if(actDuration.isForever == true)
        {
            return false;
        }
        return _IsTimeExpired(actDuration);
    }

    /// <summary>
    /// A type counts as closed when no record exists or its actOrder is 0; any other actOrder
    /// leaves it open.
    /// </summary>
    private bool _IsActClosed(ActivitiesWnd.ActivitiesWndStatus type)
    {
        if (IsActiveExists(type) == false)
        {
            return true;
        }

        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(type);

        //GMClose
        if (actInfo == null)
        {
            return true;
        }

        if (actInfo.actOrder == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The closed test runs first and short-circuits, so the time lookup only runs for records that
    /// exist and have a non-zero actOrder.
    /// </summary>
    private bool _IsActClosedOrTimeExpired(ActivitiesWnd.ActivitiesWndStatus type)
    {
        bool isActClosed = _IsActClosed(type);
        if(isActClosed == true)
        {
            return true;
        }

        bool isTimeExpired = _IsTimeExpired(type);
        return isTimeExpired;
    }

    /// <summary>
    /// Same closed rule as the type overload, but the record is looked up by the int id passed in.
    /// The multi-record checks below pass each record's actID here.
    /// </summary>
    private bool _IsActClosed(int actID)
    {
        if (IsActiveExists(actID) == false)
        {
            return true;
        }

        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(actID);

        //GMClose
        if (actInfo == null)
        {
            return true;
        }

        if (actInfo.actOrder == 0)
        {
            return true;
        }
        return false;
    }

    private bool _IsActClosedOrTimeExpired(int actID)
    {
        bool isActClosed = _IsActClosed(actID);
        if (isActClosed == true)
        {
            return true;
        }

        bool isTimeExpired = _IsTimeExpired(actID);
        return isTimeExpired;
    }

    /// <summary>
    /// Id-based counterpart of _IsTimeExpired(type) with the same rules: a missing record or an
    /// empty duration list means expired, and only the first duration is judged.
    /// </summary>
    private bool _IsTimeExpired(int actID)
    {
        if (IsActiveExists(actID) == false)
        {
            return true;
        }

        List<DBActivitiesBaseData.ActDuration> actDurations = DBActivitiesBaseData.Instance().GetActInfoByActType(actID).actDuration;
        if (actDurations.Count == 0)
        {
            return true;
        }
        DBActivitiesBaseData.ActDuration actDuration = actDurations[0];
        if (actDuration.isForever == true)
        {
            return false;
        }
        return _IsTimeExpired(actDuration);
    }

    /// <summary>
    /// True whenever DBActivitiesBaseData returns a record for this id.
    /// </summary>
    public bool IsActiveExists(int actID)
    {
        DBActivitiesBaseData.ActInfo actInfo =
                DBActivitiesBaseData.Instance().GetActInfoByActType(actID);

        if (actInfo == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A null duration is not expired. Otherwise it is expired once the computed end is at or
    /// before server time, so the end second itself already counts as over: end 4600 with server
    /// time 4600 gives true.
    /// </summary>
    private bool _IsTimeExpired(DBActivitiesBaseData.ActDuration actDuration)
    {
        if (actDuration == null)
        {
            return false;
        }
        uint tf = 0;
        uint tt = 0;
        _GetTimeFromAndTo(actDuration, ref tf, ref tt);
        return tt <= GlobalSetting.UServerTime;
    }

    public bool GetTimeFromAndTo(DBActivitiesBaseData.ActDuration actDuration, ref uint fromTime, ref uint toTime)
    {
        return _GetTimeFromAndTo(actDuration, ref fromTime, ref toTime);
    }

    /// <summary>
    /// Turns a duration into absolute start and end seconds on the same scale as
    /// GlobalSetting.UServerTime. Returns false only for a null duration, with both outputs zeroed.
    /// </summary>
    private bool _GetTimeFromAndTo(DBActivitiesBaseData.ActDuration actDuration, ref uint fromTime, ref uint toTime)
    {
        //时间为Null
        if (actDuration == null)
        {
            fromTime = 0;
            toTime = 0;
            return false;
        }

        // DAILY uses UTimeFrom as is, OPENSERVER adds UDayStart, OPENSERVER_DAILY adds
        // UOpenServerTime and ROLECREATE_DAILY adds URoleCreateTime. Each end is start plus
        // UHoldTime. Example: ROLECREATE_DAILY with role creation 500000, UTimeFrom 86400 and
        // UHoldTime 3600 gives 586400 to 590000.
        switch (actDuration.TimeType)
        {
            // ABSOLUTE, like an unknown type, yields a window of 0 to 0 rather than bounds taken
            // from the duration.
            case ActivitiesWnd.ETiemType.ABSOLUTE:
                fromTime = 0;
                toTime = 0;
                break;
            case ActivitiesWnd.ETiemType.DAILY:
                fromTime = actDuration.UTimeFrom;
                toTime = actDuration.UTimeFrom + actDuration.UHoldTime;
                break;
            case ActivitiesWnd.ETiemType.OPENSERVER:
                fromTime = actDuration.UTimeFrom + GlobalSetting.UDayStart;
                toTime = actDuration.UTimeFrom + GlobalSetting.UDayStart + actDuration.UHoldTime;
                break;
            case ActivitiesWnd.ETiemType.OPENSERVER_DAILY:
                fromTime = actDuration.UTimeFrom + GlobalSetting.UOpenServerTime;
                toTime = actDuration.UTimeFrom + GlobalSetting.UOpenServerTime + actDuration.UHoldTime;
                break;
            case ActivitiesWnd.ETiemType.ROLECREATE_DAILY:
                fromTime = GlobalSetting.URoleCreateTime + actDuration.UTimeFrom;
                toTime = GlobalSetting.URoleCreateTime + actDuration.UTimeFrom + actDuration.UHoldTime;
                break;
            default:
                fromTime = 0;
                toTime = 0;
                break;
        }
        return true;
    }

    /// <summary>
    /// Inclusive: a start equal to the current server time already counts as started.
    /// </summary>
    private bool _IsTimeStart(DateTime dtFrom)
    {
        DateTime cur = GlobalSetting.ServerTime;
        return dtFrom <= cur;
    }

    /// <summary>
    /// Strictly earlier: an end equal to the current server time still counts as running, unlike
    /// the inclusive uint test in _IsTimeExpired(ActDuration).
    /// </summary>
    private bool _IsTimeExpired(DateTime dtTo)
    {
        DateTime cur = GlobalSetting.ServerTime;
        return dtTo < cur;
    }

    /// <summary>
    /// Scans durations in list order and stops at the first open window, so index gets the lowest
    /// matching position and is left untouched when none matches. It expects a record for the type
    /// to exist.
    /// </summary>
    private bool _IsTimeEnable(ActivitiesWnd.ActivitiesWndStatus type, ref int index)
    {
        List<DBActivitiesBaseData.ActDuration> actDurations = DBActivitiesBaseData.Instance().GetActInfoByActType(type).actDuration;
        for (int iter = 0; iter < actDurations.Count; ++iter)
        {
            if (IsTimeEnable(type, iter))
            {
                index = iter;
                return true;
            }
        }
        return false;
    }

    private bool _IsTimeEnable(DateTime dtFrom, DateTime dtTo, DateTime dt)
    {
        if (dtFrom <= dt && dt <= dtTo)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both bounds are inclusive: a window of 1000 to 4600 passes for server times 1000 through
    /// 4600.
    /// </summary>
    private bool _IsTimeEnable(uint dtFrom, uint dtTo)
    {
        if (dtFrom <= GlobalSetting.UServerTime
            && GlobalSetting.UServerTime <= dtTo)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// An index past the end of the list gives false instead of throwing. A null duration makes
    /// _GetTimeFromAndTo return false, which also gives false.
    /// </summary>
    public bool IsTimeEnable(ActivitiesWnd.ActivitiesWndStatus type, int index)
    {
        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(type);
        List<DBActivitiesBaseData.ActDuration> actDurations = actInfo.actDuration;
        if (actDurations.Count <= index)
        {
            return false;
        }
        uint fromTime = 0;
        uint toTime = 0;

        if (_GetTimeFromAndTo(actDurations[index], ref fromTime, ref toTime))
        {
            return _IsTimeEnable(fromTime, toTime);
        }

        return false;
    }

    private bool _tryGetTabIndex(ActivitiesWnd.ActivitiesWndStatus type, ref int index)
    {
        for (int i = 0; i < DBActivitiesBaseData.Instance().CurrentActs.Count; i++)
        {
            if (DBActivitiesBaseData.Instance().CurrentActs[i].actType == (int)type)
            {
                index = i;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Type-based existence check that most per-activity methods run before asking feature data.
    /// </summary>
    public bool IsActiveExists(ActivitiesWnd.ActivitiesWndStatus type)
    {
        DBActivitiesBaseData.ActInfo actInfo =
                DBActivitiesBaseData.Instance().GetActInfoByActType(type);
        
        if (actInfo == null)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region Private activity

    #region 体力回复
    /// <summary>
    /// When no peach record exists, this returns false before calling SetActNotifyState, so the
    /// notify state is not written in that case. Otherwise RoleApRecoverData decides, and its
    /// answer is stored and returned.
    /// </summary>
    public bool IsEnablePeach()
    {
        if (IsActiveExists(ActivitiesWnd.ActivitiesWndStatus.eAWS_PEACH_MEETING) == false)
        {
            return false;
        }

        bool enable = RoleApRecoverData.Instance().GetIsEnable();
        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_PEACH_MEETING, enable);
        return enable;
    }

    private bool _IsGotPeach(int index)
    {
        uint dt = RoleApRecoverData.Instance().DoTime;
        if (dt == 0)
        {
            return false;
        }
        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_PEACH_MEETING);
        DateTime dtLocal = SocialData.SecondsToLocalTime(dt);
        if (actInfo.actDuration[index].timeFrom <= dtLocal && dtLocal <= actInfo.actDuration[index].timeTo)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region 每日签到
    private bool _IsEnableDailySignIn()
    {
        bool isClsed = _IsActClosedOrTimeExpired(ActivitiesWnd.ActivitiesWndStatus.eAWS_DAILY_SIGN_IN);

        bool enable = false;
        if (isClsed == false)
        {
            enable = RoleDailySignInData.Instance().IsEnableGot();
        }

        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_DAILY_SIGN_IN, enable);
        return enable;
    }
    #endregion

    #region 首冲

    /// <summary>
    /// Pattern shared with MonthCard and SuperWeek: a closed or expired record forces false without
    /// asking the feature data. The result is written to the notify state either way.
    /// </summary>
    private bool _IsEnableFirstcharge()
    {
        bool isClsed = _IsActClosedOrTimeExpired(ActivitiesWnd.ActivitiesWndStatus.eAWS_FirstCharge);

        bool enable = false;
        if (isClsed == false)
        {
            // RoleFirstCharge reports enabled only while its status byte is 1.
            enable = RoleFirstCharge.Instance().IsEnable();
        }

        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_FirstCharge, enable);
        return enable;
    }
    #endregion

    #region 超值礼包
    private bool _IsEnableLimitedPackage()
    {
        bool enable = DBLimitPackageConfManager.Instance().IsEnable();
        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_LIMIT_PACKAGE, enable);
        return enable;
    }
    #endregion

    #region 月卡
    private bool _IsEnableMonthCard()
    {
        bool isClsed = _IsActClosedOrTimeExpired(ActivitiesWnd.ActivitiesWndStatus.eAWS_MonthCard);

        bool enable = false;
        if (isClsed == false)
        {
            enable = MonthCardManager.IsEnable();
        }

        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_MonthCard, enable);
        return enable;
    }

    /// <summary>
    /// 是否可以购买超级周卡
    /// </summary>
    /// <returns></returns>
    private bool _IsEnableSuperWeek()
    {

        bool isClsed = _IsActClosedOrTimeExpired(ActivitiesWnd.ActivitiesWndStatus.eAWS_WeekCard);

        bool enable = false;
        if (isClsed == false)
        {
            enable = MonthCardManager.IsEnableSuperWeek();
        }

        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_WeekCard, enable);
        return enable;
    }

    /// <summary>
    /// Asks the feature directly, with no existence, closed or expiry check here. The same holds
    /// for GrowUp, Weekend, ChongJi, the two DontStop checks and RechargeSumDay below.
    /// </summary>
    private bool _IsEnableMoonLightBox()
    {
        bool enable = MoonLightTreasureManager.IsEnable();
        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_MoonLightTreasure, enable);
        return enable;
    }
    #endregion

    #region 7日签到
    /// <summary>
    /// Only existence gates this check; actOrder and time windows are not consulted.
    /// </summary>
    private bool _IsEnableSevenDay()
    {
        bool exits = IsActiveExists(ActivitiesWnd.ActivitiesWndStatus.eAWS_SevenDay);
        bool enable = false;
        if (exits == true)
        {
            enable = RoleSevenDayLogin.Instance().IsEnable();
        }
        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_SevenDay, enable);
        return enable;
    }
    #endregion

    #region 成长基金
    private bool _IsEnableGrowUp()
    {
        bool enable = GrowUpComponent._Eable();
        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_GrowUp, enable);
        return enable;
    }
    #endregion

    #region 周末充值
    private bool _IsEnableWeekendReCharge()
    {
        bool enable = WeekendRechargeComponent._isEnable();
        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_Weekend, enable);
        return enable;
    }
    #endregion

    #region 累计充值
    private bool _IsEnableChongJi()
    {
        bool enable = ChongJiComponent._isEnable();
        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_ChongJi, enable);
        return enable;
    }
    #endregion
    #region 充值至尊
    private bool _IsEnableChongZhiPerfect()
    {
        bool enable = ChongZhiDontStopComponent._isEnable();
        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_ChongZhiDontStop, enable);
        return enable;
    }
    #endregion

    #region 消费至尊
    private bool _IsEnableXiaoFeiPerfect()
    {
        bool enable = XiaoFeiDontStopComponent._isEnable();
        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_XiaoFeiDontStop, enable);
        return enable;
    }
    #endregion

    #region 双倍钻石
    private bool _IsEnableDoubleDiamond()
    {
        if (IsActiveExists(ActivitiesWnd.ActivitiesWndStatus.eAWS_RechargeDouble) == false)
        {
            return false;
        }

        // Enabled while GotCount is below RechargeCount: GotCount 1 with RechargeCount 3 gives
        // true. As with the peach check, a missing record returns before the notify state is
        // written.
        bool enable = DoubleDiamond.Instance.GotCount < DoubleDiamond.Instance.RechargeCount;

        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_RechargeDouble, enable);
        return enable;
    }
    #endregion


    #region 多次充值
    private bool _IsEnableRepeatedlyRecharge()
    {
        if (IsActiveExists(ActivitiesWnd.ActivitiesWndStatus.eAWS_RepeatedlyRecharge) == false)
        {
            return false;
        }
        // Only a GotState of 2 counts as enabled; every other value gives false.
        bool enable = RepeatedlyRecharge.Instance.GotState == 2;


        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_RepeatedlyRecharge, enable);
        return enable;
    }
    #endregion

    #region 当日累充
    private bool _IsEnableRechargeSumDayPerfect()
    {
        bool enable = RechargeSumDayComponent._isEnable();
        DBActivitiesBaseData.Instance().SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_RechargeSumDay, enable);
        return enable;
    }
    #endregion

    #region 单笔返利
    /// <summary>
    /// Each single-recharge record is gated and notified under its own actID, and
    /// SingleRechargeManager is asked about that id.
    /// </summary>
    private bool _IsEnableSingleRecharge(int actID)
    {
        bool isClsed = _IsActClosedOrTimeExpired(actID);
        bool enable = false;

        if (isClsed == false)
        {
            enable = SingleRechargeManager.IsEnable(actID);
        }

        DBActivitiesBaseData.Instance().SetActNotifyState(actID, enable);
        return enable;
    }

    private bool _IsEnableSingleRecharge()
    {
        //存在多个时间段，
        bool enable = false;
        List<DBActivitiesBaseData.ActInfo> actInfos = new List<DBActivitiesBaseData.ActInfo>();
        if (DBActivitiesBaseData.Instance().TryGetActsOfType(ActivitiesWnd.ActivitiesWndStatus.eAWS_SingleRecharge, ref actInfos))
        {
            // Several records of this type can exist at once. The loop does not break on the first
            // hit, so every record gets its own notify state. The type as a whole gets no notify
            // call, and the result is false when TryGetActsOfType finds nothing.
            for (int i = 0; i < actInfos.Count; ++i)
            {
                if (_IsEnableSingleRecharge(actInfos[i].actID))
                {
                    //有一个可能就是可以领取的
                    enable = true;
                }
            }
        }

        return enable;
    }
    #endregion


    #region 累积充值
    /// <summary>
    /// Same per-id gating, but CumulativeRewardManager is asked without the id, so every open
    /// record gets the same answer.
    /// </summary>
    private bool _IsEnableCumulative(int actID)
    {
        bool isClsed = _IsActClosedOrTimeExpired(actID);

        bool enable = false;
        if (isClsed == false)
        {
            enable = CumulativeRewardManager.IsEnable();
        }

        DBActivitiesBaseData.Instance().SetActNotifyState(actID, enable);
        return enable;
    }

    private bool _IsEnableCumulative()
    {
        bool enable = false;
        List<DBActivitiesBaseData.ActInfo> actInfos = new List<DBActivitiesBaseData.ActInfo>();
        if (DBActivitiesBaseData.Instance().TryGetActsOfType(ActivitiesWnd.ActivitiesWndStatus.eAWS_Cumulative, ref actInfos))
        {
            // Visits every record without breaking early, so each record's notify state is
            // written.
            for (int i = 0; i < actInfos.Count; ++i)
            {
                if (_IsEnableCumulative(actInfos[i].actID))
                {
                    //有一个可能就是可以领取的
                    enable = true;
                }
            }
        }

        return enable;
    }
    #endregion

    #region 累积消费
    /// <summary>
    /// Gated per actID, and the id is also passed to CumulativeConsumeManager, so open records can
    /// differ in result.
    /// </summary>
    private bool _IsEnableCumulativeConsume(int actID)
    {
        bool isClsed = _IsActClosedOrTimeExpired(actID);

        bool enable = false;
        if (isClsed == false)
        {
            enable = CumulativeConsumeManager.IsEnable(actID);
        }

        DBActivitiesBaseData.Instance().SetActNotifyState(actID, enable);
        return enable;
    }

    private bool _IsEnableCumulativeConsume()
    {
        bool enable = false;
        List<DBActivitiesBaseData.ActInfo> actInfos = new List<DBActivitiesBaseData.ActInfo>();
        if (DBActivitiesBaseData.Instance().TryGetActsOfType(ActivitiesWnd.ActivitiesWndStatus.eAWS_CumulativeConsume, ref actInfos))
        {
            // No early break, so every consume record is gated and notified on each call.
            for (int i = 0; i < actInfos.Count; ++i)
            {
                if (_IsEnableCumulativeConsume(actInfos[i].actID))
                {
                    //有一个可能就是可以领取的
                    enable = true;
                }
            }
        }
        return enable;
    }
    #endregion

    #endregion
}
