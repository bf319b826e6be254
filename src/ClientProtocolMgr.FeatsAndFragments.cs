/*
 * Decodes game-server replies and notices about PVP opponents, card chips and fragments, player
 * renaming, monster cooldowns, mop-up rewards, guild donations and the guild boss, the mystery
 * shop, feat rewards and ranks, and VIP boxes. Each handler then writes the results into client
 * singletons or open windows. Every handler maps the fixed head of recvbuf onto a struct with
 * CLIENT_PROTOCOL_DEFINE.BytesToStruct. Most then read msgNote.uMsgErrno to choose between an
 * error path and the normal path. Handlers that carry a list find its entries right after the
 * fixed struct, starting at Marshal.SizeOf of that struct, and step forward by each entry's size
 * for the count given in the header. The handlers keep no state of their own; shared state lives
 * in the singletons they write to, such as GuildData, ChipCardData, SFeatRankInfoManager and
 * RoleVIPGifts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public partial class ClientProtocolMgr
{  
    /// <summary>
    /// Gives the matched PVP opponent to the friend event and the contest event of the explore
    /// scene, and to the auto-explore event when its current event ID is 3 or 4.
    /// </summary>
    public void HandleNtyPVPPlayerInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TNtyPVPPlayerInfo msg = new TNtyPVPPlayerInfo();

        // The new instance only supplies the type for BytesToStruct; the decoded struct replaces
        // it.
        msg = (TNtyPVPPlayerInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        // Any nonzero error drops the message with no feedback, so no event data changes.
        if (msg.msgNote.uMsgErrno != 0)
        {
            return;
        }

        {
            // The window is looked up by name, and when it is null the whole block is skipped.
            ExploreWnd wnd = (ExploreWnd)GameApp.GetUIManager().GetWnd("ExploreWnd");

            if (null != wnd)
            {
                // Every SetCharID call in this method gets the same eight fields, with the
                // opponent's user ID narrowed to int.
                wnd.GetExploreSceneMgr().mEventData_Friend.SetCharID((int)msg.unMatchPVPUserID, msg.szPvpUserName, msg.uCaptainPos, msg.unFristCardDBID, msg.unSecondCardDBID, msg.unThirdCardDBID, msg.szGreetingWords, msg.uFriendUserLevel);
                wnd.GetExploreSceneMgr().GetEventsMgr().SetFriendUserInfo(msg);

                // singleExploreData is null-checked before its event ID is read; in this block
                // only event ID 3 takes the opponent.
                if (wnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData != null)
                {
                    if (wnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData.mEventID == 3)
                    {
                        wnd.GetExploreSceneMgr().mEventData_Auto.SetCharID((int)msg.unMatchPVPUserID, msg.szPvpUserName, msg.uCaptainPos, msg.unFristCardDBID, msg.unSecondCardDBID, msg.unThirdCardDBID, msg.szGreetingWords, msg.uFriendUserLevel);
                    }
                }
            }
        }

        {
            // The second block repeats the lookup for the contest event and calls
            // SetFriendUserInfo again with the same message.
            ExploreWnd wnd = (ExploreWnd)GameApp.GetUIManager().GetWnd("ExploreWnd");

            if (null != wnd)
            {
                wnd.GetExploreSceneMgr().mEventData_Contest.SetCharID((int)msg.unMatchPVPUserID, msg.szPvpUserName, msg.uCaptainPos, msg.unFristCardDBID, msg.unSecondCardDBID, msg.unThirdCardDBID, msg.szGreetingWords, msg.uFriendUserLevel);
                wnd.GetExploreSceneMgr().GetEventsMgr().SetFriendUserInfo(msg);

                if (wnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData != null)
                {
                    // Only auto-explore event ID 4 is handled here, and it is the only case that
                    // also starts a fight.
                    if (wnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData.mEventID == 4)
                    {
                        wnd.GetExploreSceneMgr().mEventData_Auto.SetCharID((int)msg.unMatchPVPUserID, msg.szPvpUserName, msg.uCaptainPos, msg.unFristCardDBID, msg.unSecondCardDBID, msg.unThirdCardDBID, msg.szGreetingWords, msg.uFriendUserLevel);

                        // For that event the client at once requests a PVP fight against the
                        // matched user as a contest battle.
                        GameApp.GetNetManager().SendReqMsgPVE_GS(0, 0, enGameFightType.GAME_FIGHT_TYPE_PVP, msg.unMatchPVPUserID, BattleType.eContest);

                        // Each fight started this way raises the unhandled report counter by one.
                        AutoExploreData.Instance().UnhandledFightReportCount++;
                    }
                }
            }
        }
    }

    // CHIP
    public void HandleNtfGainCardChip_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // A source of 1 may first update the per-card chip store; after that the chip count in
        // ChipCardData is always updated.
        TNtfGainCardChip msg = new TNtfGainCardChip();

        msg = (TNtfGainCardChip)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        Debuger.Log("HandleNtfGainCardChip_GS" + msg.m_cardDBID + "m_from" + msg.m_from + "m_count" + msg.m_count);

        {
            //from 1:fragment
            if (msg.m_from == 1)
            {
                // While climbing the tower, chips skip CardData.AddChip. They go to the sweep
                // award window if it is open, and otherwise into BattleResultData.ChipList by card
                // ID alone, without the count.
                if (TowerData.Instance().IsClimbingTower)
                {
                    if (SweepAwardWnd.Instance != null && SweepAwardWnd.Instance.IsOpen())
                    {
                        SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_Chip, (int)msg.m_count, (int)msg.m_cardDBID);
                    }
                    else
                    {
                        BattleResultData.Instance().ChipList.Add((int)msg.m_cardDBID);
                    }
                }
                else
                {
                    CardData.Instance().AddChip(msg.m_starType, msg.m_cardDBID, msg.m_count);
                }
                
            }
        }

        {
            // For source 1 the card ID is mapped to its chip ID through the chip table; for any
            // other source m_cardDBID is used as the chip ID directly.
            uint commonChipID = 0;
            if (msg.m_from == 1)
            {
                commonChipID = DBManager.GetDBCardChip().GetChipIDByCardID(msg.m_cardDBID);
            }
            else
            {
                commonChipID = msg.m_cardDBID;
            }

            // A card ID of 0 sets the common chip count for m_starType outright. Any other ID adds
            // m_count, narrowed to ushort, to the stored number for commonChipID.
            if (msg.m_cardDBID == 0)
            {
                ChipCardData.Instance().SetCommChipCardNum(msg.m_starType, msg.m_count);
            }
            else
            {
                ChipCardData.Instance().IncChipCardNum(commonChipID, (ushort)msg.m_count);
            }
        }
    }

    // TMsgAckMGSsgModifyPlayName
    public void HandleTMsgAckMGSsgModifyPlayerName_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The reply is decoded with the TReqModifyPlayerName layout.
        TReqModifyPlayerName msg = new TReqModifyPlayerName();
        msg = (TReqModifyPlayerName)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        string returnTipsStr = string.Empty;
        if (msg.msgNote.uMsgErrno != 0)
        {
            // Known errors map to localization keys. Any other nonzero error leaves returnTipsStr
            // empty, so the check below handles it the same way as errno 0.
            switch ((ERROR_CODE)msg.msgNote.uMsgErrno)
            {
                case ERROR_CODE.USER_ERROR_NOMONEY:
                    returnTipsStr = "19";
                    break;

                case ERROR_CODE.USER_ERROR_INVALID_PLAYER_NAME:
                    returnTipsStr = "69";
                    break;

                case ERROR_CODE.USER_ERROR_EXIST_THIS_PLAYER_NAME:
                    returnTipsStr = "70";
                    break;

				case ERROR_CODE.USER_ERROR_HAS_INVALID_WORD:
					returnTipsStr = "86";
					break;

                default:
                    break;
            }
        }

        // Both windows are cast with as and used without null checks, so both must already exist
        // when this reply arrives.
        ChangeNameWnd wnd = GameApp.GetUIManager().GetWnd("ChangeNameWnd") as ChangeNameWnd;
        WaitingWnd waitwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;

        // bChangeNameFail tells ChangeNameWnd which outcome the sTips key describes.
        if (string.IsNullOrEmpty(returnTipsStr))
        {
            returnTipsStr = "72";
            //需要用到等待页面，延迟关闭当前页面
            wnd.bChangeNameFail = false;
        }
        else
        {
            wnd.bChangeNameFail = true;
        }

        wnd.sTips = returnTipsStr;

        // SetPlayerName is not called here. It is registered as the waiting window's callback, so
        // the name window updates only when WaitingWnd runs it.
        waitwnd.OnReceiveClose();
        // 如果ret==0，需要用到等待页面，延迟关闭当前页面 
        waitwnd.SetCallback(wnd.SetPlayerName);
    }

    public void HandleReduceMonsterCoolingTime_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckReduceMonsterCoolingTime msg = new TAckReduceMonsterCoolingTime();

        msg = (TAckReduceMonsterCoolingTime)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        // The waiting window is closed before the error checks, so it is closed on every outcome,
        // the early returns included.
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
        
        // Not enough diamonds goes to MiscData.ExecError, an already finished cooldown shows
        // localized text 30717, and any other nonzero error is only logged. All three return
        // before any state changes.
        if (msg.msgNote.uMsgErrno == (int)ERROR_CODE.USER_ERROR_NO_ENOUTH_DIAMOND)
        {
            MiscData.Instance().ExecError();                        
            return;
        }
        else if (msg.msgNote.uMsgErrno == (int)ERROR_CODE.USER_ERROR_ALREADY_COOLDOWN)
        {
            string content = GameApp.GetLocalization().GetText("UILocal", "30717");
            GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            return;
        }
        else if (msg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogError("Unhanled Error!");
            return;
        }

        // On success, text 30715 is shown and then the server's cooling time and diamond balance
        // are stored, the balance narrowed to int.
        string str = GameApp.GetLocalization().GetText("UILocal", "30715");
        GameApp.GetUIManager().PopNotifyMessageWnd(str, true, null);

        // Update Unlock State.
        GameApp.GetMainRole().UpdateCoolingTime(msg.unCoolingTime);
        GameApp.GetMainRole().UpdateDiamond((int)msg.unDiamond);
    }

    public void HandleGSNtyFailGuide(byte[] recvbuf, int indent, NetSocket socket)
    {
    }    

    public void HandleTNtfMopUpReward(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Only the error field decides the outcome: errno 1 pops touch tip 216, and every other
        // value, 0 included, pops tip 148.
        TNtfMopUpReward msg = new TNtfMopUpReward();
        msg = (TNtfMopUpReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        SaoDangWnd wnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
        if(msg.msgNote.uMsgErrno == 1)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "216", string.Empty, "3");
        }
        else
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "148", string.Empty, "3");
        }
                
    }

    /// <summary>
    /// 捐献成功后回复
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleNtyGuildDonate_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The struct type is given with typeof, so no throwaway instance is built.
        GSNtyGuildDonateMsg msg = (GSNtyGuildDonateMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSNtyGuildDonateMsg));
        // Both branches below pop message 148 and return, so the donation counts are parsed only
        // when neither check returns.
        if (msg.msgNote.uMsgErrno == (int)ERROR_CODE.SUCCESS)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148",  true);
            return;
        }
        else
        {
            if (msg.msgNote.uMsgErrno != 0)
            {
                //代表有错误
                GameApp.GetUIManager().PopNotifyMessageWnd("148",  true);
                return;
            }            
        }

        //解析捐献次数信息:[prize(gold),guild(硬币),honor(荣誉)]
        int offset = Marshal.SizeOf(msg);
        // Three single-byte counts follow the fixed struct, one for each donation kind in the
        // order noted above. With a 20-byte struct they are recvbuf[20], [21] and [22]. A buffer
        // shorter than SizeOf plus 3 makes the indexing throw.
        for (int i = 0; i < 3; ++i)
        {
            GuildData.Instance().DonateCount[i] = recvbuf[offset + i];
        }

        // The donate window is refreshed only while it is open; GuildData already holds the new
        // counts either way.
        if (GuildDonateWnd.Instance != null && GuildDonateWnd.Instance.IsOpen())
        {
            GuildDonateWnd.Instance.UpdateDonateState();
        }
    }
    /// <summary>
    /// 公会boss捐献信息同步
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleNtyGuildUserInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Copies the member's guild state into GuildData field by field, then reads the same three
        // donation count bytes as the donate handler.
        GSNtyGuildUserInfoMsg msg = (GSNtyGuildUserInfoMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSNtyGuildUserInfoMsg));
        // Same two early returns with message 148 as the donate handler; the fields below are
        // copied only when neither returns.
        if (msg.msgNote.uMsgErrno == (int)ERROR_CODE.SUCCESS)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        else
        {
            if (msg.msgNote.uMsgErrno != 0)
            {
                //代表有错误
                GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
                return;
            }
        }

        GuildData.Instance().MyGuildId = msg.m_guildID;
        GuildData.Instance().DamageToGuildBoss = msg.m_damage;       
        GuildData.Instance().GuildBossAtkRank = msg.m_atkBossRank;
        GuildData.Instance().GuildCoin = msg.m_guildCoin;
        GuildData.Instance().LastWeekGuildBossRank = msg.m_lastWeekATKBossRank;
        GuildData.Instance().LastWeekGuildBossRankAwardFetchStatus = msg.m_lastWeekATKBossRankRewardGetStatus;
        // The value stored as the current remaining boss attack count is taken from
        // m_dayMaxATKBossCount.
        GuildData.Instance().CurrentRemainAtkBossCount = msg.m_dayMaxATKBossCount;
        GuildData.Instance().CurrentApplyGuildCount = msg.m_curApplyGuildCount;
        GuildData.Instance().MyGuildContribution = msg.m_contribution;
        GuildData.Instance().MyGuildTitle = msg.m_title;
        GuildData.Instance().JoinTime = msg.m_joinTime;  
        GuildData.Instance().BuyAtkGuildBossCount = msg.m_dayBuyATKBossCount;

        //解析捐献次数信息:[prize(gold),guild(硬币),honor(荣誉)]
        int offset = Marshal.SizeOf(msg);
        // Same layout as the donate reply: three count bytes at Marshal.SizeOf(msg) and the next
        // two offsets.
        for (int i = 0; i < 3; ++i)
        {
            GuildData.Instance().DonateCount[i] = recvbuf[offset + i];
        }
    }
    /// <summary>
    /// 领取公会boss伤害奖励通知，节点ID列表
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleNtyGuildDamageReward_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Replaces the list of fetched guild boss damage reward node IDs with the IDs listed after
        // the header.
        GSNtyGuildDamageRewardMsg msg = (GSNtyGuildDamageRewardMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSNtyGuildDamageRewardMsg));
        if (msg.msgNote.uMsgErrno == (int)ERROR_CODE.SUCCESS)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        else
        {
            if (msg.msgNote.uMsgErrno != 0)
            {
                //代表有错误
                GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
                return;
            }
        }


        // The fetched list is cleared and a recount of available rewards is flagged before
        // refilling. With m_count 0 the list stays empty.
        GuildData.Instance().FetchedGuildBossReward.Clear();
        GuildData.Instance().SetRecalculateAvailableBossRewardCount();

        if (msg.m_count != 0)
        {
            int offset = Marshal.SizeOf(msg);
            // Each ID is a 4-byte uint in the machine's byte order. For m_count 2 they are read at
            // SizeOf(msg) and SizeOf(msg)+4.
            for (int i = 0; i < msg.m_count; ++i)
            {
                GuildData.Instance().FetchedGuildBossReward.Add(System.BitConverter.ToUInt32(recvbuf, offset));
                offset += 4;
            }
        }
    }

    /// <summary>
    /// 打开神秘商店通知，神秘商品ID列表
    /// </summary>
    public void HandleNtyOpenShopItems_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Replaces the available mystery shop item IDs with the list that follows the header,
        // using the same early returns as the guild handlers.
        GSNtyOpenShopItems msg = (GSNtyOpenShopItems)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSNtyOpenShopItems));
        if (msg.msgNote.uMsgErrno == (int)ERROR_CODE.SUCCESS)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        else
        {
            if (msg.msgNote.uMsgErrno != 0)
            {
                //代表有错误
                GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
                return;
            }
        }
        // Items are cleared before refilling, so a count of 0 leaves the shop with no available
        // items.
        MiscData.Instance().ClearAvailableShopItems();
        if (msg.count != 0)
        {
            int offset = Marshal.SizeOf(msg);
            for (int i = 0; i < msg.count; ++i)
            {
                MiscData.Instance().AddAvailableShopItem(System.BitConverter.ToUInt32(recvbuf, offset));
                offset += 4;
            }
        }
    }

    /// <summary>
    /// Reads the fragment list: special fragment types are collected for ChipCardData.OnInitList,
    /// and every other type sets a common chip count.
    /// </summary>
    public void HandleTAckFragment(byte[] recvbuf, int indent, NetSocket socket)
    {
        TReqtGetFragmentLst msg = new TReqtGetFragmentLst();
        msg = (TReqtGetFragmentLst)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        //存储列表 
        {
            // Types 4, 5 and 6 are listed. Any other type is a common chip count whose star type
            // is uType minus 10, so uType 13 sets star type 3.
            List<RoleChipData> lst = new List<RoleChipData>();

            //偏移信息
            int offset = Marshal.SizeOf(msg);

            for (int i = 0; i < msg.usTotalCount; ++i)
            {
                TAckFragment msg2 = new TAckFragment();

                // Each record is copied into its own buffer of the struct's marshaled size so
                // BytesToStruct can read it from index 0.
                int size = Marshal.SizeOf(typeof(TAckFragment));

                byte[] buff = new byte[size];

                Array.Copy(recvbuf, offset, buff, 0, size);

                msg2 = (TAckFragment)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buff, msg2.GetType());

                RoleChipData data = new RoleChipData();

                data.unFragmentID = msg2.unFragmengID;
                data.usShortNum = msg2.usShortNum;
                data.uType = (UInt32)msg2.uType;

                if(data.uType == 4 || data.uType ==5 || data.uType == 6)
                {
                    lst.Add(data);
                }
                else
                {
                    ChipCardData.Instance().SetCommChipCardNum((byte)(data.uType - 10), (ushort)data.usShortNum);
                }

                // Records are packed back to back after the header, so offset moves by exactly one
                // record size.
                offset += size;
            }

            // OnInitList runs once after the loop, even with an empty list, after all common
            // counts have been set.
            ChipCardData.Instance().OnInitList(lst);
        }      
    }

    // TACK 升级碎片转换
    public void HandleTAckFragmentExchange(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckUseFragmentChangeCard msg = new TAckUseFragmentChangeCard();
        msg = (TAckUseFragmentChangeCard)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        Debuger.Log("HandleTAckFragmentExchange start：" + msg.uIsCommFrag + ',' + msg.uType + ',' + msg.usFragNum);

        Debuger.Log(msg.msgNote.uMsgErrno);

        // Only errno 0 and USER_ERROR_CHIPNUM_NEXTLVL are handled. For any other error nothing
        // happens here, and the waiting window is not closed.
        if(msg.msgNote.uMsgErrno == 0 )
        {
            bool isCommCard = false;
            // uIsCommFrag 1 marks a common fragment; OnExchange gets the card ID, the fragment
            // count and the common fragment count.
            if(msg.uIsCommFrag == 1)
            {
                isCommCard = true;
            }        

            ChipCardData.Instance().OnExchange(msg.unCardID, msg.usFragNum, isCommCard, msg.uCommFragNum);
        }
        else if( msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_CHIPNUM_NEXTLVL )
        {
            //结束
            GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();

            //弹框提示：碎片无法转换卡牌，碎片数量不足
            string strMsg = GameApp.GetLocalization().GetText("UILocal", "50078");
            GameApp.GetUIManager().PopNotifyMessageWnd(strMsg, true);
        }
    }

    public void HandleTNtyFeatReward(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Collects the picked feat reward IDs that follow the header and passes them to
        // RoleFeatRewardData. There is no error check.
        GSNtyPickedFeatReward msg = new GSNtyPickedFeatReward();
        msg = (GSNtyPickedFeatReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        //存储列表
        {
            List<UInt16> lst = new List<UInt16>();

            //偏移信息
            int offset = Marshal.SizeOf(msg);
            // Each ID is one UInt16 of 2 bytes decoded through BytesToStruct with the boxed UInt16
            // type. An unRewardCount of 3 reads at SizeOf(msg), +2 and +4.
            for (int i = 0; i < msg.unRewardCount; ++i)
            {
                UInt16 msg2 = 0;

                int size = Marshal.SizeOf(typeof(UInt16));

                byte[] buff = new byte[size];

                Array.Copy(recvbuf, offset, buff, 0, size);

                msg2 = (UInt16)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buff, msg2.GetType());

                lst.Add(msg2);

                offset += size;
            }

            // The list is handed over once, after every entry has been read.
            RoleFeatRewardData.Instance().OnInitList(lst);

        }


    }

    /// <summary>
    /// 自己获取功勋奖励
    /// </summary>
    public void HandleTAckGetFeatReward(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetFeatReward msg = new GSAckGetFeatReward();
        msg = (GSAckGetFeatReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        Debuger.Log("HandleTAckGetFeatReward=================================================start" + msg.msgNote.uMsgErrno);

        // Four feat errors map to OnError codes 1 to 4. Every other errno, including unlisted
        // errors, goes to OnObtain with usShortNum.
        if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_FEAT_NOT_ENOUGH)//功勋不够
        {
            RoleFeatRewardData.Instance().OnError(1);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_FEAT_BAG_FULL)//背包满
        {
            RoleFeatRewardData.Instance().OnError(2);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_FEAT_REWARD_GOT)//已经领取了服务器
        {
            RoleFeatRewardData.Instance().OnError(3);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_FEAT_CFG_WRONG)//表里配置有问题
        {
            RoleFeatRewardData.Instance().OnError(4);
        }
        else
        {
            RoleFeatRewardData.Instance().OnObtain(msg.usShortNum);
        }
    }
    /// <summary>
    /// 获取别人或者自己的排行榜详细信息
    /// </summary>
    public void HandleGSAckGetFeatRank(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetFeatRank msg = new GSAckGetFeatRank();
        msg = (GSAckGetFeatRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        Debuger.Log("HandleGSAckGetFeatRankstart:count" + msg.count + ",charID:" + msg.charID + ",rankFlag:" + msg.rankFlag);

        // Any error drops the rank reply before any list is built.
        if (msg.msgNote.uMsgErrno != 0)
        {
            return;
        }

        //存储列表
        {
            List<SFeatRankInfo> lstSFeatRankInfo = new List<SFeatRankInfo>();

            //偏移信息
            int offset = Marshal.SizeOf(msg);
            // Each entry is a FeatRankInfo, then exactly three Card structs, then firstPassGateID
            // read by _TryCopy. _TryCopy takes offset by ref, so the next entry starts where it
            // leaves offset.
            for (int i = 0; i < msg.count; ++i)
            {
                FeatRankInfo msg2 = new FeatRankInfo();

                
                int size = Marshal.SizeOf(typeof(FeatRankInfo));

                byte[] buff = new byte[size];

                Array.Copy(recvbuf, offset, buff, 0, size);

                msg2 = (FeatRankInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buff, msg2.GetType());
                SFeatRankInfo sFeatRankInfo = new SFeatRankInfo();
                sFeatRankInfo.feat = msg2.feat;
                sFeatRankInfo.featRank = msg2.featRank;
                sFeatRankInfo.level = msg2.level;
                sFeatRankInfo.teamLevel = msg2.teamLevel;
                sFeatRankInfo.userName = msg2.userName;
                sFeatRankInfo.userID = msg2.userID;

                offset += size;
                // The three cards are added to locationCard, which must already exist on a new
                // SFeatRankInfo because it is never created here.
                for (int j = 0; j < 3; j++)
                {
                    Card msg3 = new Card();
                    size = Marshal.SizeOf(typeof(Card));

                    buff = new byte[size];

                    Array.Copy(recvbuf, offset, buff, 0, size);

                    msg3 = (Card)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buff, msg3.GetType());
                    sFeatRankInfo.locationCard.Add(msg3);
                    offset += size;
                }
                _TryCopy(recvbuf, ref offset, ref sFeatRankInfo.firstPassGateID);
                lstSFeatRankInfo.Add(sFeatRankInfo);
            }
            // charID and rankFlag from the header are passed along with the finished list.
            SFeatRankInfoManager.Instance().OnList(msg.charID, msg.rankFlag, lstSFeatRankInfo);
        }
    }
    /// <summary>
    /// 领取昨日功勋排行榜返回，排行
    /// </summary>
    public void HandleSAckDrawFeatRankRewardYesterday(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckDrawFeatRankRewardYesterday msg = new GSAckDrawFeatRankRewardYesterday();
        msg = (GSAckDrawFeatRankRewardYesterday)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        Debuger.Log("HandleSAckDrawFeatRankRewardYesterday=================================================start" + msg.msgNote.uMsgErrno + ",");

        // Errors map to OnError codes 1 to 4, with errno 92 compared as a raw number for code 2.
        // Any other value, success included, gives 0.
        if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_FEAT_PLAYER_NOT_EXIST)
        {
            SFeatRankInfoManager.Instance().OnError(1);
        }
        else if (msg.msgNote.uMsgErrno == 92)
        {
            SFeatRankInfoManager.Instance().OnError(2);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_FEAT_REWARD_TODAY)
        {
            SFeatRankInfoManager.Instance().OnError(3);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_FEAT_PLAYER_NOT_IN_RANK)
        {
            SFeatRankInfoManager.Instance().OnError(4);
        }
        else
        {
            SFeatRankInfoManager.Instance().OnError(0);
        }
    }
    /// <summary>
    /// 昨日排行推送，排行
    /// </summary>
    public void HandleGSNtyFeatRankRewardYesterday(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSNtyFeatRankRewardYesterday msg = new GSNtyFeatRankRewardYesterday();
        msg = (GSNtyFeatRankRewardYesterday)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());
        // Passes the three header fields straight to the manager without an error check.
        SFeatRankInfoManager.Instance().NtyFeatRankRewardYesterday(msg.YesterdayCharID, msg.rank, msg.GotFeatRankRewardFlag);
    }



    public void HandleGSAckBuyFeatShopGoods(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckBuyFeatShopGoods msg = new GSAckBuyFeatShopGoods();
        msg = (GSAckBuyFeatShopGoods)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        // Errnos 95, 96 and 98 are compared as raw numbers and become statuses 1, 2 and 4.
        // USER_ERROR_FEAT_SHOP_LACK becomes 3. USER_ERROR_NOHORNOR passes its own errno value as
        // the status. Anything else is 0.
        if (msg.msgNote.uMsgErrno == 95)
        {
            SFeatRankInfoManager.Instance().SetBuyStatus(1);
        }
        else if (msg.msgNote.uMsgErrno == 96)
        {
            SFeatRankInfoManager.Instance().SetBuyStatus(2);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_FEAT_SHOP_LACK)
        {
            SFeatRankInfoManager.Instance().SetBuyStatus(3);
        }
        else if (msg.msgNote.uMsgErrno == 98)
        {
            SFeatRankInfoManager.Instance().SetBuyStatus(4);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_NOHORNOR)
        {
            SFeatRankInfoManager.Instance().SetBuyStatus(msg.msgNote.uMsgErrno);
        }
        else
        {
            SFeatRankInfoManager.Instance().SetBuyStatus(0);
        }
    }

    /// <summary>
    /// 领取VIP礼包成功、失败信息
    /// </summary>
    public void HandleGSAckBuyVipBox(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckBuyVipBox msg = new GSAckBuyVipBox();
        msg = (GSAckBuyVipBox)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        // Five errors map to buy statuses 1 to 5; any other errno, success included, sets status
        // 0.
        if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_VIP_NOT_ENOUGH)//充值的金额不够
        {
            RoleVIPGifts.Instance().SetDataBuyStatus(1);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_VIP_GOT)
        {
            RoleVIPGifts.Instance().SetDataBuyStatus(2);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_VIP_BOX_FULL)
        {
            RoleVIPGifts.Instance().SetDataBuyStatus(3);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_VIP_HAVE_BOUGHT_ONE_SESSION)
        {
            RoleVIPGifts.Instance().SetDataBuyStatus(4);
        }
        else if (msg.msgNote.uMsgErrno == (uint)ERROR_CODE.USER_ERROR_NOMONEY)//充值金
        {
            RoleVIPGifts.Instance().SetDataBuyStatus(5);
        }
        else
        {
            RoleVIPGifts.Instance().SetDataBuyStatus(0);
        }
    }

    /// <summary>
    /// 已经购买VIP产品列表（开机下发）
    /// </summary>
    public void HandleGSNtyBoughtVipBox(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSNtyBoughtVipBox msg = new GSNtyBoughtVipBox();
        msg = (GSNtyBoughtVipBox)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

        // On any error nothing is updated and the list is not read.
        if (msg.msgNote.uMsgErrno != 0)
        {
            return;
        }

        //存储列表
        {
            List<UInt16> lstSFeatRankInfo = new List<UInt16>();

            //偏移信息
            int offset = Marshal.SizeOf(msg);
            // Same UInt16 layout as the feat reward list. A count of 2 reads bought box IDs at
            // SizeOf(msg) and SizeOf(msg)+2.
            for (int i = 0; i < msg.count; ++i)
            {
                UInt16 msg2 = 0;


                int size = Marshal.SizeOf(typeof(UInt16));

                byte[] buff = new byte[size];

                Array.Copy(recvbuf, offset, buff, 0, size);

                msg2 = (UInt16)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buff, msg2.GetType());

                offset += size;
                lstSFeatRankInfo.Add(msg2);
            }
            // The bought box IDs are passed once as a whole list after the loop.
            RoleVIPGifts.Instance().SetDataList(lstSFeatRankInfo);
        }
    }
}
