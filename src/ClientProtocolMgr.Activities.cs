/*
 * Decodes fixed-layout binary replies from the game server and applies them to client state and
 * UI. Each handler reads a header struct from the start of the receive buffer with BytesToStruct.
 * It drops the reply if the header's error number is nonzero or its user id does not match the net
 * manager's m_UserID. It then walks repeated records packed back to back after the header, using
 * Marshal.SizeOf for the sizes, checking bounds with _HasBytes and advancing a running offset.
 * Decoded data goes into singletons such as SocialData, DBActivitiesBaseData, DBLevelUPReward and
 * DBMapRewardData. The activity base-info handler rebuilds the current activity list, carries
 * config versions over from the previous list, and appends locally built activities.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;


using ProtoBuf;

public partial class ClientProtocolMgr
{
    /// <summary>
    /// 获取好友账号
    /// </summary>
    public void HandleAckMsgGetFriendInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgGetFriendInfo_GS");
        // The reply is a TAckMsgGetFriendInfo header followed by uTotalCount TUserFriendRecord
        // blocks of equal size; only the header is decoded here, from the front of recvbuf.
        TAckMsgGetFriendInfo fromServer = new TAckMsgGetFriendInfo();

        fromServer = (TAckMsgGetFriendInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, fromServer.GetType());

        // A nonzero error number ends handling with no log and no change to SocialData.
        if (fromServer.msgNote.uMsgErrno != 0)
        {
            return;
        }
        // A reply addressed to another user id is logged and ignored before any record is read.
        if (GameApp.GetNetManager().m_UserID != fromServer.unUserID)
        {
            Debuger.LogError("Wrong package!");
            return;
        }
        // Records begin right after the header, so the first record's offset equals the header's
        // marshaled size.
        int offset = Marshal.SizeOf(fromServer);        // Get pointer to touch the TAckMsgGetFriendInfo struct in recvbuf
        int singleLength = Marshal.SizeOf(typeof(TUserFriendRecord));       // Get col num
        byte[] cache = new byte[singleLength];
        // Record i starts at H + i*R, where H is the header size and R is the record size. With
        // uTotalCount 3 the records sit at H, H+R and H+2R, so the buffer must hold at least H+3R
        // bytes.
        for (int i = 0; i < fromServer.uTotalCount; ++i)
        {
            // Parsing stops at the first record that would run past the buffer; records already
            // applied to SocialData stay applied.
            if (!_HasBytes(recvbuf, offset, singleLength))
            {
                Debuger.LogError("Truncated package!");
                return;
            }
            TUserFriendRecord aim = new TUserFriendRecord();
            // The cache buffer is shared by all iterations; exactly singleLength bytes are copied
            // each time, so each decode sees only the current record.
            Array.Copy(recvbuf, offset, cache, 0, singleLength);        // Get column
            aim = (TUserFriendRecord)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cache, aim.GetType());        // Get info
            Debuger.Log("---------------------Load Friend " + aim.szPlayerName + "State:" + aim.uFriendState);
            // The friend state picks the update. Applying-to-you goes to the application list and
            // friend goes to the friend list. None completes the record in both lists. Any other
            // state changes nothing, but the offset still advances.
            if (aim.uFriendState == (int)CLIENT_PROTOCOL_DEFINE.UserFriendState.USER_FRIEND_STATE_APPLING_TO_YOU)
            {
                // The online flag is turned into a bool by comparing with 1, so any other value, 2
                // included, counts as offline.
                SocialData.Instance.AddApplicationRecord(aim.unUserID, aim.unUserLevel, aim.unCampCaptainID, aim.unVIPLevle, 
                    aim.unLastLoginTime, aim.uCaptainLv, aim.uFriendNum, aim.uFriendNumMax, aim.szPlayerName, 1 == aim.uOnlineFlag, true);
            }
            else if (aim.uFriendState == (int)CLIENT_PROTOCOL_DEFINE.UserFriendState.USER_FRIEND_STATE_FRIND)
            {
                SocialData.Instance.AddFriendRecord(aim.unUserID, aim.unUserLevel, aim.unCampCaptainID, aim.unVIPLevle,
                    aim.unLastLoginTime, aim.uCaptainLv, aim.uFriendNum, aim.uFriendNumMax, aim.szPlayerName, 1 == aim.uOnlineFlag, true);
            }
            else if (aim.uFriendState == (int)CLIENT_PROTOCOL_DEFINE.UserFriendState.USER_FRIEND_STATE_NONE)
            {
                // For the none state, the same data is passed to both the application and friend
                // completion calls, so the user is settled in both lists.
                SocialData.Instance.CompleteApplicationRecord(aim.unUserID, aim.unUserLevel, aim.unCampCaptainID, aim.unVIPLevle,
                    aim.unLastLoginTime, aim.uCaptainLv, aim.uFriendNum, aim.uFriendNumMax, aim.szPlayerName, 1 == aim.uOnlineFlag);
                SocialData.Instance.CompleteFriendRecord(aim.unUserID, aim.unUserLevel, aim.unCampCaptainID, aim.unVIPLevle,
                    aim.unLastLoginTime, aim.uCaptainLv, aim.uFriendNum, aim.uFriendNumMax, aim.szPlayerName, 1 == aim.uOnlineFlag);
            }
            // The advance runs for every record whatever its state, which keeps later records
            // aligned.
            offset += singleLength;     // Next package
        }
    }

    /// <summary>
    /// Handles an AP reply that carries no trailing records. uType selects one of three paths: buy,
    /// restore through the waiting window, or a level-up gain. Any other type does nothing.
    /// </summary>
    public void HandleAckMsgAddAp_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgAddAp ack = new TAckMsgAddAp();
        ack = (TAckMsgAddAp)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        Debuger.Log("HandleAckMsgAddAp_GS, type: " + ack.uType + " ap:" + ack.nData);

        // Errors and replies for another user are dropped before any branch is taken. Only the
        // user-id mismatch is logged.
        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }
        if (GameApp.GetNetManager().m_UserID != ack.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }

        if (ack.uType == (int)CLIENT_PROTOCOL_DEFINE.ActAPType.ACT_AP_BUY)      // 购买体力
        {
            // On failure, nData selects which notice key is shown: 0 and 1 each map to their own
            // key, and any other value shows nothing.
            if (ack.bSuccess == 0)
            {
                if (ack.nData == 0)
                {
                    GameApp.GetUIManager().PopNotifyMessageWnd("16", true, null);
                }
                else if (ack.nData == 1)
                {
                    GameApp.GetUIManager().PopNotifyMessageWnd("40", true, null);
                }
            }
            else if (ack.bSuccess == 1)
            {
                // The "18" text from the TipsLocal table has its "param1" placeholder replaced by
                // the amount. For example, nData 60 turns "param1" into "60".
                string tipText = GameApp.GetLocalization().GetText("TipsLocal", "18").Replace("param1", ack.nData.ToString());
                GameApp.GetUIManager().PopNotifyMessageWnd(tipText, true, null);
                // Only one view is refreshed: the package item component if an instance exists,
                // otherwise APRegainWnd.
                if (packageItemComponent.Instance != null)
                {
                    packageItemComponent.Instance.ResponeApGet();
                }
                else
                {
                    APRegainWnd.Instance.ResetInfo();
                }
            }
        }

        else if (ack.uType == (int)CLIENT_PROTOCOL_DEFINE.ActAPType.ACT_AP_BACK)      // 回复体力
        {
            // The waiting window is fetched and cast, then told the reply arrived, before the
            // result is handled.
            WaitingWnd wnd = GameApp.GetUIManager().GetWnd(typeof(WaitingWnd).Name) as WaitingWnd;
            wnd.OnReceiveClose();

            // The result handling is wrapped in a closure over ack so it can run either now or
            // when the waiting window finishes.
            WaitingWnd.WaitingCallback cb = () =>
            {
                // On failure, nData 0 and 2 show different notices, and nData 1 closes APRegainWnd
                // and runs MiscData's error handling. Other values do nothing.
                if (ack.bSuccess == 0)
                {
                    if (ack.nData == 0)
                    {
                        GameApp.GetUIManager().PopNotifyMessageWnd("17", true, null);
                    }
                    else if (ack.nData == 1)
                    {
                        GameApp.GetUIManager().CloseWnd("APRegainWnd");
                        MiscData.Instance().ExecError();
                    }
                    else if (ack.nData == 2)
                    {
                        GameApp.GetUIManager().PopNotifyMessageWnd("41", true, null);
                    }
                }
                else if (ack.bSuccess == 1)
                {
                    // The level window's AP display is refreshed only when that window is open;
                    // the tip and APRegainWnd reset happen either way.
                    if (GameApp.GetUIManager().GetWnd(typeof(LevelWnd).Name).IsOpen())
                    {
                        (GameApp.GetUIManager().GetWnd(typeof(LevelWnd).Name) as LevelWnd).RefreshAp();
                    }
                    string tipText = GameApp.GetLocalization().GetText("TipsLocal", "18").Replace("param1", ack.nData.ToString());
                    GameApp.GetUIManager().PopNotifyMessageWnd(tipText, true, null);
                    APRegainWnd.Instance.ResetInfo();
                }
            };
            // If the waiting window is still open, the result is deferred through SetCallback;
            // otherwise it runs at once.
            if (wnd.IsOpen())
            {
                wnd.SetCallback(cb);
            }
            else
            {
                cb();
            }
        }
        else if (ack.uType == (int)CLIENT_PROTOCOL_DEFINE.ActAPType.ACT_AP_UP)      // 升级体力
        {
            Debuger.LogWarning("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^SSSSSSSSSSS" + ack.nData);
            // Only a successful reply with a positive amount is applied. Zero or negative amounts
            // are logged and ignored.
            if (ack.bSuccess == 1 && ack.nData > 0)
            {
                // The gain is added to lvUpGainAP before the fight-type check, so it is kept even
                // when the follow-up step below is skipped.
                GameApp.GetMainRole().lvUpGainAP += ack.nData;
                // If the level window is open in the TEN fight type, the method returns here and
                // CheckLevelUpApChange is not called.
                if ((GameApp.GetUIManager().GetWnd(typeof(LevelWnd).Name).IsOpen() && (GameApp.GetUIManager().GetWnd(typeof(LevelWnd).Name) as LevelWnd).fightTypeNow == enGameFightType.GAME_FIGHT_TYPE_TEN))
                {
                    return;
                }
                GameApp.GetMainRole().CheckLevelUpApChange();//避免在连斗时升级，连续消耗体力，不增加副本血量
            }
        }
    }

    /// <summary>
    /// Always opens the recharge window with the IOSRecharge type.
    /// </summary>
    private void GotoRechargeWnd()
    {
        // As Apple's demand, we can not use RMB to buy item, so make changes.
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }
    /// <summary>
    /// Brings up the recharge window at the top UI layer and sets its type.
    /// </summary>
    private void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        Debuger.Log("_OpenRechargeWnd:");
        // If the window is already open it is only reactivated, and its type is left as it was.
        if (GameApp.GetUIManager().GetWnd(typeof(IOSRechargeWnd).Name).IsOpen())
        {
            GameApp.GetUIManager().GetWnd(typeof(IOSRechargeWnd).Name).SetActive(true);
        }
        else
        {
            // Opening first and then fetching the window lets SetType act on the newly opened
            // instance.
            GameApp.GetUIManager().OpenWnd(typeof(IOSRechargeWnd).Name, true, true, eUILayer.MaxLayer);
            IOSRechargeWnd rechargeWnd = GameApp.GetUIManager().GetWnd(typeof(IOSRechargeWnd).Name) as IOSRechargeWnd;
            rechargeWnd.SetType(type);
        }
    }

    /// <summary>
    /// 判断新活动中的某个活动是否已经存在：如果在数据库版本库中已存在，则活动版本号取数据库版本库中的版本号；活动数据和DB版本库的对比请参看ClientProtocol.Instance().SendGSMsgGetActBaseInfo()上的注释。
    /// </summary>
    /// <param name="actList">原活动列表</param>
    /// <param name="info">新的活动列表</param>
    /// <returns></returns>
    private static bool _HasBytes(byte[] buf, int offset, int length)
    {
        // Returns true only when buf is not null and the range of length bytes starting at offset
        // lies fully inside it. Writing the test as offset <= Length - length avoids an int
        // overflow in offset + length. Example: with Length 100 and offset 90, a length of 10
        // passes (90 <= 90) and a length of 11 fails.
        return buf != null && offset >= 0 && length >= 0 && offset <= buf.Length - length;
    }

    /// <summary>
    /// Searches the list linearly for an entry matching both actID and actType. The first match
    /// writes its ActConfigVersion into the ref argument and returns true. With no match the ref
    /// value is left unchanged, so the caller's preset default survives.
    /// </summary>
    private bool _IsActExists(List<DBActivitiesBaseData.ActInfo> actList, DBActivitiesBaseData.ActInfo info, ref uint ActConfigVersion)
    {
        for (int i = 0; i < actList.Count; i++)
        {
            if (actList[i].actID == info.actID && actList[i].actType == info.actType)
            {
                ActConfigVersion = actList[i].ActConfigVersion;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 远拷贝一个新列表 从src 到decs
    /// </summary>
    /// <param name="list"></param>
    /// <param name="tempList"></param>
    private void _TryCopyActivitis(List<DBActivitiesBaseData.ActInfo> list, ref List<DBActivitiesBaseData.ActInfo> tempList)
    {
        // Appends to tempList without clearing it first. Only actID, actType and ActConfigVersion
        // are copied, which is all the version lookup needs.
        for (int i = 0; i < list.Count; ++i)
        {
            // Each entry gets a fresh ActInfo, so the snapshot keeps its values after the source
            // list is cleared.
            DBActivitiesBaseData.ActInfo actInfo = new DBActivitiesBaseData.ActInfo();
            actInfo.actID = list[i].actID;
            actInfo.actType = list[i].actType;
            actInfo.ActConfigVersion = list[i].ActConfigVersion;
            tempList.Add(actInfo);
        }
    }

    /// <summary>
    /// 活动基本信息
    /// </summary>
    public void HandleAckActBaseInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The reply is a GSTAckActBaseInfo header followed by uActNum activities. Each activity is
        // a TActBaseInfo block followed immediately by its nCount TActTime blocks.
        GSTAckActBaseInfo tAckActBaseInfo = new GSTAckActBaseInfo();
        tAckActBaseInfo = (GSTAckActBaseInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckActBaseInfo.GetType());

        if (tAckActBaseInfo.msgNote.uMsgErrno != 0)
        {
            Debuger.LogError("HandleAckActBaseInfo_GS Unhandled error!");
            return;
        }
        // A user-id mismatch returns before CurrentActs is touched, so the previous list stays in
        // place.
        if (GameApp.GetNetManager().m_UserID != tAckActBaseInfo.uUserId)
        {
            Debuger.LogError("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%Wrong package!");
            return;
        }

        // The current list is copied before it is cleared; reversing these steps would lose the
        // versions that surviving activities inherit.
        List<DBActivitiesBaseData.ActInfo> tempList = new List<DBActivitiesBaseData.ActInfo>();
        _TryCopyActivitis(DBActivitiesBaseData.Instance().CurrentActs, ref tempList);
        // The clear runs even when uActNum is 0, so an empty reply leaves CurrentActs empty and
        // none of the local activities are appended.
        DBActivitiesBaseData.Instance().CurrentActs.Clear();

        if (tAckActBaseInfo.uActNum != 0)
        {
            // 这里的基本活动信息要和DB版本库中的做对比，只有当活动数据与DB版本库中的活动数据不想吐时，才需要向服务器发送协议申请活动配置。因为在服务器中有存储任意功能类型的活动数据，活动数据与DB版本库活动数据的对比，需要考虑活动的功能类型。
            // 活动的版本话，如果DB版本库中已有该活动，则该活动号号读取DB版本库即可。
            DBActivitiesBaseData.ActInfo actInfo;

            // Example layout: with header size H, base size B and time size T, an activity with
            // nCount 2 spans B+2T bytes, so the next activity starts at H+B+2T.
            int offset = Marshal.SizeOf(tAckActBaseInfo);        // Get pointer to touch the GSTAckActBaseInfo struct in recvbuf
            int singleLength = Marshal.SizeOf(typeof(TActBaseInfo));       // Get col num
            byte[] cache = new byte[singleLength];

            // Despite its name, offsetDuration holds the size of one TActTime block, not a
            // position.
            int offsetDuration = Marshal.SizeOf(typeof(TActTime));      // Get col num
            byte[] cacheDuration = new byte[offsetDuration];

            for (int i = 0; i < tAckActBaseInfo.uActNum; ++i)
            {
                // A truncated buffer returns mid-list. CurrentActs then holds only the activities
                // parsed so far, and the local activities and tempList clear are skipped.
                if (!_HasBytes(recvbuf, offset, singleLength))
                {
                    Debuger.LogError("Truncated package!");
                    return;
                }
                TActBaseInfo aim = new TActBaseInfo();
                Array.Copy(recvbuf, offset, cache, 0, singleLength);        // Get column
                aim = (TActBaseInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cache, aim.GetType());        // Get info

                actInfo = new DBActivitiesBaseData.ActInfo();
                actInfo.actType = aim.m_nActType;
                actInfo.actID = aim.m_ActID;
                actInfo.actOrder = aim.m_nActOrder;
                actInfo.actIssue = aim.m_nActIssue;
                actInfo.actName = aim.strActName;
                actInfo.actDesc = aim.strAbout;
                actInfo.actWinTitle = aim.strWinTitle;
                actInfo.actDuration = new List<DBActivitiesBaseData.ActDuration>();

                // The offset moves past the base block first, so the time blocks are read from
                // right after it.
                offset += singleLength;     // Next package
                for (int j = 0; j < aim.nCount; ++j)
                {
                    if (!_HasBytes(recvbuf, offset, offsetDuration))
                    {
                        Debuger.LogError("Truncated package!");
                        return;
                    }
                    TActTime aimDuration = new TActTime();
                    Array.Copy(recvbuf, offset, cacheDuration, 0, offsetDuration);        // Get column
                    aimDuration = (TActTime)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cacheDuration, aimDuration.GetType());        // Get info

                    DBActivitiesBaseData.ActDuration newActDuration = new DBActivitiesBaseData.ActDuration();
                    newActDuration.TimeType = aimDuration.m_nTimeType;
                    newActDuration.UTimeFrom = aimDuration.m_nOpenTime;
                    newActDuration.UHoldTime = aimDuration.m_nHoldTime;

                    // Each time type sets timeFrom and timeTo in its own way. IsTimeLimit is
                    // reassigned for every duration, so the last duration's type decides the
                    // activity's flag.
                    switch (aimDuration.m_nTimeType)
                    {
                        // A forever duration has no real bounds; both ends are set to the current
                        // local time only to fill the fields.
                        case (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_FOREVER:
                            actInfo.IsTimeLimit = false;

                            newActDuration.isForever = true;
                            newActDuration.timeFrom = DateTime.Now;
                            newActDuration.timeTo = DateTime.Now;
                            break;
                        case (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_SPECIFY:
                            actInfo.IsTimeLimit = true;

                            newActDuration.isForever = false;
                            // The open time is absolute seconds converted by
                            // SocialData.SecondsToLocalTime. The end is inclusive, hence the minus
                            // one: a hold of 3600 ends 3599 seconds after the start.
                            newActDuration.timeFrom = SocialData.SecondsToLocalTime(aimDuration.m_nOpenTime);
                            newActDuration.timeTo = newActDuration.timeFrom.AddSeconds(aimDuration.m_nHoldTime - 1);
                            break;
                        case (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_DAY:

                            actInfo.IsTimeLimit = false;
                            newActDuration.isForever = false;
                            // A daily window is anchored at midnight of the server's current date,
                            // not the device date. For example, an open time of 36000 with a hold
                            // of 7200 gives 10:00:00 to 11:59:59.
                            DateTime timeNow = new DateTime(GlobalSetting.ServerTime.Year,
                                                    GlobalSetting.ServerTime.Month,
                                                    GlobalSetting.ServerTime.Day,
                                                    0, 0, 0);
                            newActDuration.timeFrom = timeNow.AddSeconds(aimDuration.m_nOpenTime);
                            newActDuration.timeTo = newActDuration.timeFrom.AddSeconds(aimDuration.m_nHoldTime - 1);
                            break;
                        case (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_OPENSERVER:
                            actInfo.IsTimeLimit = false;

                            // The window is relative to the server open time and uses the same
                            // inclusive end. isForever is not assigned in this case or the
                            // role-creation case.
                            newActDuration.timeFrom = GlobalSetting.OpenServerTime.AddSeconds(aimDuration.m_nOpenTime);
                            newActDuration.timeTo = newActDuration.timeFrom.AddSeconds(aimDuration.m_nHoldTime - 1);
                            break;
                        case (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_CREATEROLE:
                            actInfo.IsTimeLimit = false;

                            // Same arithmetic as the server-open case, but anchored at the role
                            // creation time.
                            newActDuration.timeFrom = GlobalSetting.RoleCreateTime.AddSeconds(aimDuration.m_nOpenTime);
                            newActDuration.timeTo = newActDuration.timeFrom.AddSeconds(aimDuration.m_nHoldTime - 1);
                            break;
                        // An unknown type is only logged; the duration is still added with just
                        // TimeType, UTimeFrom and UHoldTime set.
                        default:
                            Debuger.LogWarning("Illegal time type!");
                            break;
                    }

                    // The duration is added after the switch, so every TActTime block read yields
                    // one entry.
                    actInfo.actDuration.Add(newActDuration);
                    offset += offsetDuration;     // Next package
                }

                // The current global config version is the default. An activity that was in the
                // previous list takes its recorded version instead.
                uint ver = DBActivitiesBaseData.Instance().ActConfigVersion;
                // The return value is not used. ver stays at the global config version for new
                // activities, and takes the previous list's version for activities already known.
                _IsActExists(tempList, actInfo, ref ver);
                actInfo.ActConfigVersion = ver;

                // Each activity is added only after all its durations are parsed, so a truncation
                // inside its time blocks drops that activity entirely.
                DBActivitiesBaseData.Instance().CurrentActs.Add(actInfo);
            }

            // 增加VIP礼包分享活动
            DBActivitiesBaseData.Instance().CurrentActs.Add(_CreateVIPGifttShareAct());

            // 增加月下秘宝
            DBActivitiesBaseData.Instance().CurrentActs.Add(_CreateMoonLightTreasureAct());

            // 增加直购抽卡写死活动  只是用来显示图片
            DBActivitiesBaseData.Instance().CurrentActs.Add(_DirectBuyCard());
            tempList.Clear();
        }
        else
        {
            // With no activities the list stays empty after the clear above.
            Debuger.LogWarning("No activity now!");
        }
    }
    /// <summary>
    /// 写死配置七日登陆
    /// </summary>
    /// <returns></returns>
    private DBActivitiesBaseData.ActInfo _CreateSevenDayAct()
    {
        // Builds a fixed activity with one ACT_TIME_DAY duration that covers the server's current
        // date.
        DBActivitiesBaseData.ActInfo actInfo = new DBActivitiesBaseData.ActInfo();
        actInfo.actType = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_SEVENDAY_CONTINUE;
        actInfo.actOrder = 25;
        actInfo.actID = (int)CLIENT_PROTOCOL_DEFINE.GAME_FUNCTION_TYPE.GAME_ACTIVITY_TYPE_SEVEN_DAYS;
        actInfo.actIssue = 1;
        actInfo.actName = GameApp.GetLocalization().GetText("UILocal", "50524");
        actInfo.actDesc = string.Empty;
        actInfo.actWinTitle = GameApp.GetLocalization().GetText("UILocal", "50524");
        actInfo.actDuration = new List<DBActivitiesBaseData.ActDuration>();
        actInfo.IsTimeLimit = false;
        
        DBActivitiesBaseData.ActDuration actDuration = new DBActivitiesBaseData.ActDuration();
        actDuration.TimeType = (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_DAY;
        actDuration.isForever = false;

        // 这里与服务器生命周期不对齐，所以不用增加服务器对齐功能
        DateTime timeNow = new DateTime(GlobalSetting.ServerTime.Year,
                                                    GlobalSetting.ServerTime.Month,
                                                    GlobalSetting.ServerTime.Day,
                                                    0, 0, 0);
        // The window runs from midnight to the next midnight, a full 86400 seconds, with no
        // minus-one. For example, 00:00:00 on the server date to 00:00:00 on the next day.
        actDuration.timeFrom = timeNow.AddSeconds(0f);
        actDuration.timeTo = actDuration.timeFrom.AddSeconds(24 * 60 * 60);

        // UTimeFrom and UHoldTime come from CommonFunc's day begin and day end for UServerTime.
        // Here UHoldTime holds the day-end result rather than a length read from the server.
        actDuration.UTimeFrom = CommonFunc.GetDayBegin(GlobalSetting.UServerTime);
        actDuration.UHoldTime = CommonFunc.GetDayEnd(GlobalSetting.UServerTime);
        uint ver = DBActivitiesBaseData.Instance().ActConfigVersion;

        // The config version is fixed at 0 rather than taken from the global version.
        actInfo.ActConfigVersion = 0;

        actInfo.actDuration.Add(actDuration);
        return actInfo;
    }

    /// <summary>
    /// Same one-day window as the other local builders, with sort order 255 and config version 0.
    /// </summary>
    private DBActivitiesBaseData.ActInfo _CreateWeChatShareAct()
    {
        DBActivitiesBaseData.ActInfo actInfo = new DBActivitiesBaseData.ActInfo();
        actInfo.actType = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_WECHAT_SHARE;
        actInfo.actOrder = 255;
        actInfo.actID = (int)CLIENT_PROTOCOL_DEFINE.GAME_FUNCTION_TYPE.GAME_ACTIVITY_TYPE_FOR_WECHAT_SHARE;
        actInfo.actIssue = 1;
        actInfo.actName = GameApp.GetLocalization().GetText("UILocal", "50390");
        actInfo.actDesc = string.Empty;
        actInfo.actWinTitle = GameApp.GetLocalization().GetText("UILocal", "50390");
        actInfo.actDuration = new List<DBActivitiesBaseData.ActDuration>();
        actInfo.IsTimeLimit = false;

        DBActivitiesBaseData.ActDuration actDuration = new DBActivitiesBaseData.ActDuration();
        actDuration.TimeType = (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_DAY;
        actDuration.isForever = false;

        // 这里与服务器生命周期不对齐，所以不用增加服务器对齐功能
        DateTime timeNow = new DateTime(GlobalSetting.ServerTime.Year,
                                                    GlobalSetting.ServerTime.Month,
                                                    GlobalSetting.ServerTime.Day,
                                                    0, 0, 0);
        actDuration.timeFrom = timeNow.AddSeconds(0f);
        actDuration.timeTo = actDuration.timeFrom.AddSeconds(24 * 60 * 60);

        actDuration.UTimeFrom = CommonFunc.GetDayBegin(GlobalSetting.UServerTime);
        actDuration.UHoldTime = CommonFunc.GetDayEnd(GlobalSetting.UServerTime);
        uint ver = 0;
        actInfo.ActConfigVersion = ver;

        actInfo.actDuration.Add(actDuration);
        return actInfo;
    }

    /// <summary>
    /// The sort order reuses the ActType value. ActConfigVersion is not assigned, so it keeps
    /// whatever default a new ActInfo has.
    /// </summary>
    private DBActivitiesBaseData.ActInfo _CreateWeekCardAct()
    {
        DBActivitiesBaseData.ActInfo actInfo = new DBActivitiesBaseData.ActInfo();
        actInfo.actType = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_WEEKCARD;
        actInfo.actOrder = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_WEEKCARD;
        actInfo.actID = (int)CLIENT_PROTOCOL_DEFINE.GAME_FUNCTION_TYPE.GAME_ACTIVITY_TYPE_FOR_WEEK_CARD;
        actInfo.actIssue = 1;
        actInfo.actName = GameApp.GetLocalization().GetText("UILocal", "50390");
        actInfo.actDesc = string.Empty;
        actInfo.actWinTitle = GameApp.GetLocalization().GetText("UILocal", "50390");
        actInfo.actDuration = new List<DBActivitiesBaseData.ActDuration>();
        actInfo.IsTimeLimit = false;

        DBActivitiesBaseData.ActDuration actDuration = new DBActivitiesBaseData.ActDuration();
        actDuration.TimeType = (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_DAY;
        actDuration.isForever = false;

        // 这里与服务器生命周期不对齐，所以不用增加服务器对齐功能
        DateTime timeNow = new DateTime(GlobalSetting.ServerTime.Year,
                                                    GlobalSetting.ServerTime.Month,
                                                    GlobalSetting.ServerTime.Day,
                                                    0, 0, 0);
        actDuration.timeFrom = timeNow.AddSeconds(0f);
        actDuration.timeTo = actDuration.timeFrom.AddSeconds(24 * 60 * 60);

        actDuration.UTimeFrom = CommonFunc.GetDayBegin(GlobalSetting.UServerTime);
        actDuration.UHoldTime = CommonFunc.GetDayEnd(GlobalSetting.UServerTime);

        actInfo.actDuration.Add(actDuration);
        return actInfo;
    }

    //VIP礼包分享写死活动
    private DBActivitiesBaseData.ActInfo _CreateVIPGifttShareAct()
    {
        // Unlike the seven-day and WeChat builders, actID reuses the ActType value. The sort order
        // is 5 and the version is 0. HandleAckActBaseInfo_GS appends this after the server
        // activities.
        DBActivitiesBaseData.ActInfo actInfo = new DBActivitiesBaseData.ActInfo();
        actInfo.actType = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_VIP_GIFTTSHARE;
        actInfo.actID = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_VIP_GIFTTSHARE;
        actInfo.actOrder = 5;
        actInfo.actIssue = 1;
        actInfo.actName = GameApp.GetLocalization().GetText("UILocal", "50460");
        actInfo.actDesc = string.Empty;
        actInfo.actWinTitle = GameApp.GetLocalization().GetText("UILocal", "50460");
        actInfo.actDuration = new List<DBActivitiesBaseData.ActDuration>();
        actInfo.IsTimeLimit = false;

        DBActivitiesBaseData.ActDuration actDuration = new DBActivitiesBaseData.ActDuration();
        actDuration.TimeType = (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_DAY;
        actDuration.isForever = false;

        // 这里与服务器生命周期不对齐，所以不用增加服务器对齐功能
        DateTime timeNow = new DateTime(GlobalSetting.ServerTime.Year,
                                                    GlobalSetting.ServerTime.Month,
                                                    GlobalSetting.ServerTime.Day,
                                                    0, 0, 0);
        actDuration.timeFrom = timeNow.AddSeconds(0f);
        actDuration.timeTo = actDuration.timeFrom.AddSeconds(24 * 60 * 60);

        actDuration.UTimeFrom = CommonFunc.GetDayBegin(GlobalSetting.UServerTime);
        actDuration.UHoldTime = CommonFunc.GetDayEnd(GlobalSetting.UServerTime);
        uint ver = DBActivitiesBaseData.Instance().ActConfigVersion;

        actInfo.ActConfigVersion = 0;

        actInfo.actDuration.Add(actDuration);
        return actInfo;
    }

    private DBActivitiesBaseData.ActInfo _CreateMoonLightTreasureAct()
    {
        // The ActType value serves as type, id and sort order alike. The duration is the server's
        // current day and the version is 0.
        DBActivitiesBaseData.ActInfo actInfo = new DBActivitiesBaseData.ActInfo();
        actInfo.actType = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_MOONLIGHT_TREASURE;
        actInfo.actID = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_MOONLIGHT_TREASURE;

        actInfo.actOrder = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_MOONLIGHT_TREASURE;
        actInfo.actIssue = 1;
        actInfo.actName = GameApp.GetLocalization().GetText("UILocal", "81");
        actInfo.actDesc = string.Empty;
        actInfo.actWinTitle = GameApp.GetLocalization().GetText("UILocal", "81");
        actInfo.actDuration = new List<DBActivitiesBaseData.ActDuration>();
        actInfo.IsTimeLimit = false;

        DBActivitiesBaseData.ActDuration actDuration = new DBActivitiesBaseData.ActDuration();
        actDuration.TimeType = (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_DAY;
        actDuration.isForever = false;

        DateTime timeNow = new DateTime(GlobalSetting.ServerTime.Year,
                                                    GlobalSetting.ServerTime.Month,
                                                    GlobalSetting.ServerTime.Day,
                                                    0, 0, 0);
        actDuration.timeFrom = timeNow.AddSeconds(0f);
        actDuration.timeTo = actDuration.timeFrom.AddSeconds(24 * 60 * 60);

        actDuration.UTimeFrom = CommonFunc.GetDayBegin(GlobalSetting.UServerTime);
        actDuration.UHoldTime = CommonFunc.GetDayEnd(GlobalSetting.UServerTime);

        uint ver = DBActivitiesBaseData.Instance().ActConfigVersion;

        actInfo.ActConfigVersion = 0;

        actInfo.actDuration.Add(actDuration);
        return actInfo;
    }

    /// <summary>
    /// actID is not assigned here, so it keeps the ActInfo default. The sort order is 5 and the
    /// window is the server's current day.
    /// </summary>
    private DBActivitiesBaseData.ActInfo _CreatePropStoreGifttShareAct()
    {
        DBActivitiesBaseData.ActInfo actInfo = new DBActivitiesBaseData.ActInfo();
        actInfo.actType = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_PROPSTORE_GIFTTSHARE;
        actInfo.actOrder = 5;
        actInfo.actIssue = 1;
        actInfo.actName = GameApp.GetLocalization().GetText("UILocal", "50460");
        actInfo.actDesc = string.Empty;
        actInfo.actWinTitle = GameApp.GetLocalization().GetText("UILocal", "50460");
        actInfo.actDuration = new List<DBActivitiesBaseData.ActDuration>();
        actInfo.IsTimeLimit = false;

        DBActivitiesBaseData.ActDuration actDuration = new DBActivitiesBaseData.ActDuration();
        actDuration.TimeType = (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_DAY;
        actDuration.isForever = false;

        // 这里与服务器生命周期不对齐，所以不用增加服务器对齐功能
        DateTime timeNow = new DateTime(GlobalSetting.ServerTime.Year,
                                                    GlobalSetting.ServerTime.Month,
                                                    GlobalSetting.ServerTime.Day,
                                                    0, 0, 0);
        actDuration.timeFrom = timeNow.AddSeconds(0f);
        actDuration.timeTo = actDuration.timeFrom.AddSeconds(24 * 60 * 60);

        actDuration.UTimeFrom = CommonFunc.GetDayBegin(GlobalSetting.UServerTime);
        actDuration.UHoldTime = CommonFunc.GetDayEnd(GlobalSetting.UServerTime);

        actInfo.actDuration.Add(actDuration);
        return actInfo;
    }

    private DBActivitiesBaseData.ActInfo _DirectBuyCard()
    {
        // Marked forever, with no timeFrom, timeTo, UTimeFrom or UHoldTime assigned, and no actID.
        // The sort order is the ActType value and the version is 0.
        DBActivitiesBaseData.ActInfo actInfo = new DBActivitiesBaseData.ActInfo();
        actInfo.actType = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_DIRECTBUYCARD;
        actInfo.actOrder = (int)CLIENT_PROTOCOL_DEFINE.ActType.GAME_ACTIVE_DIRECTBUYCARD;
        actInfo.actIssue = 1;
        actInfo.actName = GameApp.GetLocalization().GetText("UILocal", "10065");
        actInfo.actDesc = string.Empty;
        actInfo.actWinTitle = GameApp.GetLocalization().GetText("UILocal","10065");
        actInfo.actDuration = new List<DBActivitiesBaseData.ActDuration>();
        actInfo.IsTimeLimit = false;

        DBActivitiesBaseData.ActDuration actDuration = new DBActivitiesBaseData.ActDuration();
        actDuration.TimeType = (int)CLIENT_PROTOCOL_DEFINE.ActTimeType.ACT_TIME_DAY;
        actDuration.isForever = true;

        uint ver = DBActivitiesBaseData.Instance().ActConfigVersion;
        actInfo.ActConfigVersion = 0;
        actInfo.actDuration.Add(actDuration);
        return actInfo;
    }

    /// <summary>
    /// 活动配置
    /// </summary>
    public void HandleAckActConfigs_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The reply carries only a header with no trailing records; its uConfigVersion is handed
        // to DBActivitiesBaseData.SetData.
        GSTAckActConfigs tAckActConfig = new GSTAckActConfigs();
        tAckActConfig = (GSTAckActConfigs)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckActConfig.GetType());
        if (tAckActConfig.msgNote.uMsgErrno != 0)
        {
            return;
        }
        // Errors and replies for another user leave the stored config version unchanged.
        if (GameApp.GetNetManager().m_UserID != tAckActConfig.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }
        // 处理活动配置
        DBActivitiesBaseData.Instance().SetData(tAckActConfig.uConfigVersion);
    }

    /// <summary>
    /// 等级联动奖信息
    /// </summary>
    public void HandleAckActBodyLevelAward_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The reply is a header followed by uActNum TLevelAward blocks, and each block is followed
        // by its uNum TAward blocks.
        GSTAckActBodyLevelAward tAckActBodyLevelAward = new GSTAckActBodyLevelAward();
        tAckActBodyLevelAward = (GSTAckActBodyLevelAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckActBodyLevelAward.GetType());
        Debuger.Log("HandleAckActBodyLevelAward_GS");
        if (tAckActBodyLevelAward.msgNote.uMsgErrno != 0)
        {
            return;
        }
        if (GameApp.GetNetManager().m_UserID != tAckActBodyLevelAward.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }
        if (tAckActBodyLevelAward.uActNum != 0)
        {
            int offset = Marshal.SizeOf(tAckActBodyLevelAward);        // Get pointer to touch the GSTAckActBodyLevelAward struct in recvbuf
            int singleLength = Marshal.SizeOf(typeof(TLevelAward));       // Get col num
            byte[] cache = new byte[singleLength];

            TAward tittemp = new TAward();
            int offsetTitemp = Marshal.SizeOf(typeof(TAward));       // Get col num
            byte[] cacheTitemp = new byte[offsetTitemp];
            // This up-front check covers only the level blocks, not their awards. The long
            // arithmetic keeps the multiply from overflowing. Example: uActNum 10 with 8-byte
            // blocks needs 80 bytes after the header.
            if ((long)tAckActBodyLevelAward.uActNum * singleLength > (long)recvbuf.Length - offset)
            {
                Debuger.LogError("Truncated package!");
                return;
            }
            // 赋值给数据层
            RoleLevelUpReward.Instance().SetContainerSize(tAckActBodyLevelAward.uActNum);
            // SetContainerSize runs before the loop, so indexed SetData calls up to uActNum-1 have
            // room.
            for (int i = 0; i < tAckActBodyLevelAward.uActNum; ++i)
            {
                if (!_HasBytes(recvbuf, offset, singleLength))
                {
                    Debuger.LogError("Truncated package!");
                    return;
                }
                TLevelAward aim = new TLevelAward();
                Array.Copy(recvbuf, offset, cache, 0, singleLength);        // Get column
                aim = (TLevelAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cache, aim.GetType());        // Get info
                // The level is stored under the loop index i, so the position in the reply decides
                // the slot.
                DBLevelUPReward.Instance().SetData((UInt32)i, aim.level);
                offset += singleLength;     // Next package
                TAward[] tResult = null;
                if (aim.uNum > 0)
                {
                    // The whole award run of this record is checked at once, again in long to
                    // avoid overflow, before any award is copied.
                    if ((long)aim.uNum * offsetTitemp > (long)recvbuf.Length - offset)
                    {
                        Debuger.LogError("Truncated package!");
                        return;
                    }
                    tResult = new TAward[aim.uNum];
                    // The awards are decoded in place, which moves the offset past them so the
                    // next TLevelAward is read from the right spot.
                    for (int j = 0; j < tResult.Length; j++)
                    {
                        Array.Copy(recvbuf, offset, cacheTitemp, 0, offsetTitemp);        // Get column
                        tittemp = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cacheTitemp, tittemp.GetType());        // Get info
                        tResult[j] = tittemp;
                        offset += offsetTitemp;     // Next package
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// 闯关联动奖信息
    /// </summary>
    public void HandleAckActBodyGateAward_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The reply is a header followed by uActNum TGateAward blocks, and each block is followed
        // by its uNum TAward blocks.
        GSTAckActBodyGateAward tAckActBodyGateAward = new GSTAckActBodyGateAward();
        tAckActBodyGateAward = (GSTAckActBodyGateAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckActBodyGateAward.GetType());
        Debuger.Log("HandleAckActBodyGateAward_GS");
        if (tAckActBodyGateAward.msgNote.uMsgErrno != 0)
        {
            return;
        }
        if (GameApp.GetNetManager().m_UserID != tAckActBodyGateAward.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }
        // The dictionary is cleared before the count check, so an empty reply empties it. A
        // truncated reply leaves only the entries added before the cut.
        DBMapRewardData.newGateRewardDic.Clear();
        if (tAckActBodyGateAward.uActNum != 0)
        {
            int offset = Marshal.SizeOf(tAckActBodyGateAward);        // Get pointer to touch the GSTAckActBodyGateAward struct in recvbuf
            int singleLength = Marshal.SizeOf(typeof(TGateAward));       // Get col num
            byte[] cache = new byte[singleLength];

            TAward tittemp = new TAward();
            int offsetTitemp = Marshal.SizeOf(typeof(TAward));       // Get col num
            byte[] cacheTitemp = new byte[offsetTitemp];
            for (int i = 0; i < tAckActBodyGateAward.uActNum; ++i)
            {
                if (!_HasBytes(recvbuf, offset, singleLength))
                {
                    Debuger.LogError("Truncated package!");
                    return;
                }
                TGateAward aim = new TGateAward();
                Array.Copy(recvbuf, offset, cache, 0, singleLength);        // Get column
                aim = (TGateAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cache, aim.GetType());        // Get info
                offset += singleLength;     // Next package
                DBGateAwardData newaim = new DBGateAwardData();

                // The stored gate id is the raw id minus 500000, divided by 100 with integer
                // division. For example, 501203 gives 1203 / 100 = 12.
                newaim.gateid =(aim.gateid - 500000) / 100;
                newaim.id = aim.id;
                newaim.starNum = aim.starNum;
                newaim.type = aim.type;

                if (aim.uNum > 0)
                {
                    DBRewardRuleItemData item = new DBRewardRuleItemData();
                    for (int j = 0; j < aim.uNum; ++j)
                    {
                        // Unlike the level-award handler, bounds are checked per award rather than
                        // once for the whole run.
                        if (!_HasBytes(recvbuf, offset, offsetTitemp))
                        {
                            Debuger.LogError("Truncated package!");
                            return;
                        }
                        Array.Copy(recvbuf, offset, cacheTitemp, 0, offsetTitemp);        // Get column
                        tittemp = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cacheTitemp, tittemp.GetType());        // Get info
                        // Each TAward is turned into a DBRewardRuleItemData by
                        // _tAwardToDBRewardRuleItemData; the item from the previous iteration is
                        // replaced.
                        item = _tAwardToDBRewardRuleItemData(tittemp);
                        offset += offsetTitemp;     // Next package
                        newaim.awardList.Add(item);
                    }
                }
                // Entries are keyed by id, not by the derived gateid. Dictionary.Add throws on a
                // duplicate id, which would stop parsing the rest of the reply.
                DBMapRewardData.newGateRewardDic.Add((int)newaim.id, newaim);
            }
        }
    }

    /// <summary>
    /// 膜拜活动奖励
    /// </summary>
    public void HandleAckActBodyWorship_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The reply is a header whose worshipData holds a count and a day limit, followed by
        // m_nNum TWorship blocks.
        Debuger.Log("HandleAckActBodyWorship_GS");
        GSTAckActBodyWorship tAckActBodyWorship = new GSTAckActBodyWorship();
        tAckActBodyWorship = (GSTAckActBodyWorship)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tAckActBodyWorship.GetType());
        if (tAckActBodyWorship.msgNote.uMsgErrno != 0)
        {
            return;
        }
        if (GameApp.GetNetManager().m_UserID != tAckActBodyWorship.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }
        // A zero count skips the whole branch, including the clear, so earlier worship data and
        // its time limit stay as they were.
        if (tAckActBodyWorship.worshipData.m_nNum != 0)
        {
            // Worship records start right after the header, so the first record's offset equals
            // the header's marshaled size.
            int offset = Marshal.SizeOf(tAckActBodyWorship);        // Get pointer to touch the GSTAckActBodyWorship struct in recvbuf
            int singleLength = Marshal.SizeOf(typeof(TWorship));       // Get col num
            byte[] cache = new byte[singleLength];

            // 设置之前清除膜拜数据
            DBActivitiesBaseData.Instance().ClearWorshipInfo();

            // 记录失效时间
            DBActivitiesBaseData.Instance().WorshipTimeLimit = tAckActBodyWorship.worshipData.m_nDayNum;

            // 设置膜拜数据
            for (int i = 0; i < tAckActBodyWorship.worshipData.m_nNum; ++i)
            {
                // A truncated buffer stops the loop early. The old data was already cleared, so
                // only the records added so far remain.
                if (!_HasBytes(recvbuf, offset, singleLength))
                {
                    Debuger.LogError("Truncated package!");
                    return;
                }
                TWorship aim = new TWorship();
                Array.Copy(recvbuf, offset, cache, 0, singleLength);        // Get column
                aim = (TWorship)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cache, aim.GetType());        // Get info

                // 设置数据
                DBActivitiesBaseData.Instance().AddWorshipInfo(aim);
                // The offset moves forward by one record each pass, so record i is read at header
                // size plus i times the record size.
                offset += singleLength;     // Next package
            }
        }
    }
}
