/*
 * Decodes the game server's notice packets and applies them to client state. Each handler maps the
 * start of the receive buffer onto a fixed-layout struct with
 * CLIENT_PROTOCOL_DEFINE.BytesToStruct. When a packet carries variable data after that struct, the
 * handler walks the buffer with a seek offset that starts at Marshal.SizeOf of the struct. Decoded
 * values go to the main role, to singleton stores such as CardData, GuildData and
 * BattleResultData, or to open windows. Most handlers stop early when msgNote.uMsgErrno is
 * nonzero, and some also drop packets whose user id differs from the NetManager's m_UserID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public partial class ClientProtocolMgr
{
    /// <summary>
    /// Applies a generic one-value notice. TCommNty carries a message type that selects which
    /// client value changes, plus a single unsigned unResult holding the new value or amount.
    /// Nothing is applied while no main role exists. Type codes without a case, and the listed
    /// cases with an empty body, are decoded and logged but leave state unchanged.
    /// </summary>
    public void HandleNtyMsgCommon_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TCommNty result = new TCommNty();
        // BytesToStruct maps the buffer onto TCommNty; the instance created on the line above only
        // supplies its type.
        result = (TCommNty)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        Debuger.Log("HandleNtyMsgCommon_GS" + result.uMsgType);
        // The main role is checked once here so the cases below can call GameApp.GetMainRole()
        // directly. Cases that do not touch the role, such as guild or arena values, are skipped
        // as well when it is null.
        if (GameApp.GetMainRole() == null)
        {
            return;
        }
        switch ((uint)result.uMsgType)
        {
            case 1u:
                break;
            case 2u:
                break;
            case 3u:
                break;
            case 4u:
                GameApp.GetMainRole().UpdateStarNum(result.unResult);
                break;
            case 7u:
                break;
            case 8u:
                GameApp.GetMainRole().UpdateMaxFriendNum(result.unResult);
                break;
            case 9u:
                GameApp.GetMainRole().UpdateCardSlot(result.unResult);
                break;
            case 11u:
                // Debris state is updated only when the explore window is open and unResult lies
                // in 1..9. The UpdateFragment call after this block runs in every case.
                ExploreWnd exploreWnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
                // The 1..9 bound keeps the index unResult - 1 used for MagicCardChip below within
                // 0..8.
                if (exploreWnd.IsOpen() && result.unResult >= 1u && result.unResult <= 9u)
                {
                    exploreWnd.GetExploreSceneMgr().mEventData_Debris.mDebrisID = (int)result.unResult;
                    if (exploreWnd.GetExploreSceneMgr().mEventData_Debris.mDebrisID > 0)
                    {
                        // mDebrisOp becomes 1 only when the role's chip entry for that slot equals
                        // 1, and 0 otherwise. For example, unResult 3 with MagicCardChip[2] == 1
                        // gives op 1, and any other value in MagicCardChip[2] gives 0.
                        exploreWnd.GetExploreSceneMgr().mEventData_Debris.mDebrisOp = ((GameApp.GetMainRole().MagicCardChip[result.unResult - 1u] != 1u) ? 0 : 1);
                    }
                    else
                    {
                        exploreWnd.GetExploreSceneMgr().mEventData_Debris.mDebrisOp = 1;
                    }
                    // The contest event data takes only the id, with no op.
                    exploreWnd.GetExploreSceneMgr().mEventData_Contest.mDebrisID = (int)result.unResult;
                    // The auto-explore data is updated only when its current single event has id 2
                    // or 4. A null singleExploreData skips this part.
                    if (null != exploreWnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData &&
                        (2 == exploreWnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData.mEventID
                        || 4 == exploreWnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData.mEventID))
                    {
                        exploreWnd.GetExploreSceneMgr().mEventData_Auto.mDebrisID = (int)result.unResult;
                        if (exploreWnd.GetExploreSceneMgr().mEventData_Auto.mDebrisID > 0)
                        {
                            exploreWnd.GetExploreSceneMgr().mEventData_Auto.mDebrisOp = ((GameApp.GetMainRole().MagicCardChip[result.unResult - 1u] != 1u) ? 0 : 1);
                        }
                        else
                        {
                            exploreWnd.GetExploreSceneMgr().mEventData_Auto.mDebrisOp = 1;
                        }
                    }
                }

                // Runs for any unResult, including values outside 1..9 and while the explore
                // window is closed.
                GameApp.GetMainRole().UpdateFragment(result.unResult);
                break;
            case 12u:
                GameApp.GetMainRole().UpdateFragmentFull(result.unResult);
                break;
            case 13u:
                break;
            case 14u:
                break;
            case 15u:
                break;
            case 16u:
                break;
            case 17u:
                break;
            case 19u:
                break;
            case 22u:
                GameApp.GetMainRole().UpdateCoolingTime(result.unResult);
                break;
            case 25u:
                RoleFeatRewardData.Instance().SetFeatReward(result.unResult);
                break;
            case 26u:
                // AP is stored as one less than unResult, so unResult 5 stores AP 4. One friend AP
                // gain of 1 is then counted.
                GameApp.GetMainRole().UpdateAP(result.unResult - 1u);
                CardData.Instance().GainAP_Friend(1u);
                break;
            case 27u:
                // Performs the same cooling-time update as type 22, and also counts one friend VP
                // gain.
                GameApp.GetMainRole().UpdateCoolingTime(result.unResult);
                CardData.Instance().GainVP_Friend(1u);
                break;
            // Three codes share the exp path and three share the gold path; each passes unResult
            // as the amount gained.
            case 29u:
            case 31u:
            case 33u:
                CardData.Instance().GainExp(result.unResult);
                break;
            case 28u:
            case 30u:
            case 32u:
                CardData.Instance().GainGold(result.unResult);
                break;
            case 34u:
                SFeatRankInfoManager.Instance().SetCurrentRank(result.unResult);
                break;
            case 36u:
                RoleCumulativeReward.Instance().SetRechargeAmount(12, result.unResult);
                break;
            case 40u:
                SFeatRankInfoManager.Instance().SetChartID(result.unResult);
                break;
            case 41u:
                RoleCumulativeConsume.Instance().SetCumulativeNum(17, result.unResult);
                break;
            case 42u:
                // Written to a static, so the value is shared across the whole client rather than
                // held per role.
                GlobalSetting.UDayStart = result.unResult;
                break;
            case 43u:
                GuildData.Instance().MyGuildId = result.unResult;
                break;

            case 44u:
                // The flag is true only when unResult is 0; any nonzero value clears it.
                GameApp.GetMainRole().IsCanPrayGuanYin = ((result.unResult != 0u) ? false : true);
                break;

            case 45u:
                GuildData.Instance().DamageToGuildBoss = result.unResult;
                break;

            case 46u:
                GuildData.Instance().GuildBossAtkRank = result.unResult;
                break;

            case 47u:
                GuildData.Instance().GuildCoin = result.unResult;
                break;

            case 48u://周末礼包
                // The case number is stored statically first so a WeekendRechargeComponent created
                // later can read it. An instance that already exists is told to refresh at once.
                WeekendRechargeComponent.thisMyCaseNum = (int)result.unResult;
                if (null != WeekendRechargeComponent.Instance)
                {
                    WeekendRechargeComponent.Instance.changeNowCase();
                }
                break;
            case 49u://军团当前等级经验
                GuildData.Instance().SetGuildExp( result.unResult );
                break;
            case 50u://军团剩余挑战boss次数
                GuildData.Instance().CurrentRemainAtkBossCount = result.unResult;
                break;
            case 51u://军团申请中的军团个数
                // This byte cast, and those for guild level and title below, keep only the low 8
                // bits of unResult in an unchecked context, so values above 255 wrap.
                GuildData.Instance().CurrentApplyGuildCount = (byte)result.unResult;
                break;
            case 52u://军团贡献度
                GuildData.Instance().MyGuildContribution = result.unResult;
                break;
            case 53u://军团等级
                GuildData.Instance().SetGuildLevel( (byte)result.unResult );
                break;
            case 54u://军团可申请个数
                GuildData.Instance().SetGuildMaxApplyCount( result.unResult );
                break;
            case 55u://军团可容纳人数
                GuildData.Instance().SetGuildMaxMemberCount( result.unResult );
                break;
            case 56u://军团职位
                GuildData.Instance().MyGuildTitle = (byte)result.unResult;
                break;
            case 57u:
                GuildData.Instance().SetGuildLevelUpNeedExp(result.unResult);
                break;
            case 59u://建立军团等级限制
                GuildData.Instance().FoundGuildLevelLimitFromServer = result.unResult;
                break;
            case 61u://剩余购买斥候数
                MiscData.Instance().RemainBuyExplorePointCount = result.unResult;
                break;
            case 62u://竞技场币
                DreamLandData.Instance().DreamlandInfo.m_DLCoin = result.unResult;
                break;
            case 63u://竞技场积分
                DreamLandData.Instance().DreamlandInfo.m_score = result.unResult;
                break;
            case 64u://竞技场星星
                DreamLandData.Instance().DreamlandInfo.m_star = result.unResult;
                break;
            case 66u:
                GameApp.GetMainRole().ExplorePoint = result.unResult;
                // Sets explore points directly, then counts one friend EP gain.
                CardData.Instance().GainEP_Friend(1u);
                break;
            case 112u:
                // Uses the same byte truncation as the guild casts; RA_TeamChose_Index in the
                // role-info handler writes the same field.
                GameApp.GetMainRole().NowChoseTeam = (byte)result.unResult;
                break;
        }
    }

    /// <summary>
    /// Applies one role attribute change: nType chooses the attribute and nValue carries its new
    /// value. The value is cast to uint for most setters and to int for diamond, gold and prestige.
    /// Packets for another user id are logged and dropped, and attribute types without a case are
    /// ignored.
    /// </summary>
    public void HandleNtyUpdateRoleInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TNtyUpdateRoleInfo result = new TNtyUpdateRoleInfo();
        result = (TNtyUpdateRoleInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        if (GameApp.GetMainRole() == null)
        {
            return;
        }
        // A uUsrID that differs from NetManager.m_UserID is logged as a wrong package and nothing
        // is applied.
        if (GameApp.GetNetManager().m_UserID != result.uUsrID)
        {
            Debuger.LogError("Wrong package!");
            return;
        }
        switch ((RoleAttrType)result.nType)
        {
            case RoleAttrType.RA_AP:
                GameApp.GetMainRole().UpdateAP((uint)result.nValue);
                break;
            case RoleAttrType.RA_EXP:
                GameApp.GetMainRole().UpdateCurExp((uint)result.nValue);
                break;
            case RoleAttrType.RA_LEVEL:
                GameApp.GetMainRole().UpdateLevel((uint)result.nValue);
                break;
            case RoleAttrType.RA_COST_CURRENT:
                GameApp.GetMainRole().UpdateCurCost((uint)result.nValue);
                break;
            case RoleAttrType.RA_COST_MAX:
                GameApp.GetMainRole().UpdateCostMax((uint)result.nValue);
                break;
            case RoleAttrType.RA_SILVER_EGG:
                GameApp.GetMainRole().UpdateSilverEgg((uint)result.nValue);
                break;
            case RoleAttrType.RA_AP_ITEM_NUM:
                GameApp.GetMainRole().UpdateApRestorePotionNum((uint)result.nValue);
                break;
            case RoleAttrType.RA_AP_BUY_NUM:
                GameApp.GetMainRole().UpdateApPaidNum((uint)result.nValue);
                break;
            case RoleAttrType.RA_DIAMOND:
                GameApp.GetMainRole().UpdateDiamond((int)result.nValue);

                // After a diamond change, an open IOSRechargeWnd and an open CharInfoWnd are
                // refreshed to show the new amount; closed windows are left alone.
                if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
                {
                    IOSRechargeWnd wnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
                    wnd.UpdateYuanBao();
                }

                if (GameApp.GetUIManager().GetWnd("CharInfoWnd").IsOpen())
                {
                    UICharInfo.Instance.SetTreasureInfo(true);
                }
                break;
            case RoleAttrType.RA_GOLD:
                GameApp.GetMainRole().UpdateGoldNum((int)result.nValue);
                break;
            case RoleAttrType.RA_COOLING_TIME:
                GameApp.GetMainRole().UpdateCoolingTime((uint)result.nValue);
                break;
            case RoleAttrType.RA_PUSH_MASK:
                GameApp.GetMainRole().UpdatePushMask((uint)result.nValue);
                break;
            case RoleAttrType.RA_RANKPVP_CDEND_TIME:
                GameApp.GetMainRole().UpdateRankPVPCDEndTime((uint)result.nValue);
                break;
            case RoleAttrType.RA_RANKPVP_BUY_COUNT:
                // After the buy count is stored, PVPWnd is looked up on every such packet and
                // receives its buy-success callback only if it is open.
                GameApp.GetMainRole().UpdateRankPVPBuyCount((uint)result.nValue);

                PVPWnd wnd2 = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
                if (wnd2.IsOpen())
                {
                    wnd2.OnBuyFightNumSuccess();
                }
                break;
            case RoleAttrType.RA_RANKPVP_TODAY_COUNT:
                GameApp.GetMainRole().UpdateRankPVPTodayCount((uint)result.nValue);

                break;
            case RoleAttrType.RA_PRESTIGE:
                GameApp.GetMainRole().UpdatePrestige((int)result.nValue);
                break;
            case RoleAttrType.RA_KILL_MONS_FORGE:
                GameApp.GetMainRole().UPdateKILL_MONS_FORGE((uint)result.nValue);
                break;
            case RoleAttrType.RA_SCROLL_COUNT:
                GameApp.GetMainRole().m_scrollCount = (uint)result.nValue;
                break;
            case RoleAttrType.RA_MOP_UP_COUNT:
                GameApp.GetMainRole().m_mopUpCount = (uint)result.nValue;
                break;
            case RoleAttrType.RA_BUY_ENERGY:
                GameApp.GetMainRole().UpdateEnergyBuyNum((uint)result.nValue);
                break;
            case RoleAttrType.RA_EQUIP_CHIPS_COUNT:                          //装备碎片
                GameApp.GetMainRole().UpdateequipChipsCount((uint)result.nValue);
                break;
            case RoleAttrType.RA_STONE_GENERAL:                                   //普通强化石
                GameApp.GetMainRole().Updatem_stoneGeneral((uint)result.nValue);
                break;
            case RoleAttrType.RA_STONE_ADVANCED:                                 //高级强化石
                GameApp.GetMainRole().Updatem_stoneAdvanced((uint)result.nValue);
                break;
            case RoleAttrType.RA_STONE_SUPER:                                   //超级强化石
                GameApp.GetMainRole().Updatm_stoneSuper((uint)result.nValue);
                break;
            case RoleAttrType.RA_CRYSTAL_GREEN://初级合成石
                GameApp.GetMainRole().Updatem_crystalGreen((uint)result.nValue);
                break;
            case RoleAttrType.RA_CRYSTAL_BLUE://中级合成石
                GameApp.GetMainRole().Updatem_crystalBlue((uint)result.nValue);
                break;
            case RoleAttrType.RA_CRYSTAL_GOLD://高级合成石
                GameApp.GetMainRole().Updatem_crystalGold((uint)result.nValue);
                break;
            case RoleAttrType.RA_CRYSTAL_PURPLE://超级合成石
                GameApp.GetMainRole().Updatem_crystalPurple((uint)result.nValue);
                break;
            case RoleAttrType.RA_WEEK_VIP:
                GameApp.GetMainRole().Updatem_SuperWeekVip((uint)result.nValue);
                break;
            case RoleAttrType.RA_MONTH_VIP:
                GameApp.GetMainRole().Updatemm_monthVip((uint)result.nValue);
                break;
            case RoleAttrType.RA_WEEKVIPTIME:
                GameApp.GetMainRole().Updatem_SuperWeekVipTime((uint)result.nValue);
                break;
            case RoleAttrType.RA_MONTHVIPTIME:
                GameApp.GetMainRole().Updatem_monthVipTime((uint)result.nValue);
                break;
            case RoleAttrType.RA_WEEK_VIP_TIME:////周卡VIP剩余天数
                GameApp.GetMainRole().Updatem_weekVipTime((uint)result.nValue);
                break;
            case RoleAttrType.RA_EQUIP_DISTILLATE://装备精华
                GameApp.GetMainRole().Update_EQUIP_DISTILLATE((uint)result.nValue);
                break;
            case RoleAttrType.RA_CARD_SOUL://卡魂
                GameApp.GetMainRole().Update_CARD_SOUL((uint)result.nValue);
                break;
            case RoleAttrType.RA_MYSTICAL_SHOP_TOKEN://神秘商店代币
                GameApp.GetMainRole().Update_MYSTICAL_SHOP_TOKEN((uint)result.nValue);
                break;
            case RoleAttrType.RA_MYSTICAL_FRESH_COUNT://神秘商店刷新次数
                RoleMystericalShop.Instance().SetRefleshedTimes((uint)result.nValue);
                break;
            case RoleAttrType.RA_GOLD_EGG:
                GameApp.GetMainRole().GoldEgg = (uint)result.nValue;
                break;
            case RoleAttrType.RA_COPPER_EGG:
                GameApp.GetMainRole().CopperEgg = (uint)result.nValue;
                break;
            case RoleAttrType.RA_BUY_MOPUP_COUNT:
                GameApp.GetMainRole().Buy_mopup_count = (uint)result.nValue;
                break;
            case RoleAttrType.RA_EACHDAY_EXPORE_CNT:
                // The bonus count stored is 10 minus nValue, floored at zero. For example, nValue
                // 3 stores 7, while nValue 12 gives -2 and stores 0.
                long bonusExploreCount = 10 - result.nValue;
                if (bonusExploreCount < 0)
                {
                    bonusExploreCount = 0;
                }
                GameApp.GetMainRole().BonusExploreCount = (uint)bonusExploreCount;
                break;
            case RoleAttrType.RA_PHONE_GIFT:
                GameApp.GetMainRole().PhoneGiftState = (uint)result.nValue;
                break;
            case RoleAttrType.RA_TeamChose_Index:
                GameApp.GetMainRole().NowChoseTeam = (byte)result.nValue;
                break;
            case RoleAttrType.RA_EXPLORE_POINT:
                GameApp.GetMainRole().ExplorePoint = (uint)result.nValue;
                break;
            case RoleAttrType.RA_DRAW_CARD_TICKET_GOLD:
                GameApp.GetMainRole().m_drawCardTicketGold = (uint)result.nValue;
                break;
            case RoleAttrType.RA_GOLD_DRAW_CARD_COUNT:
                GameApp.GetMainRole().m_goldDrawCardCount = (uint)result.nValue;
                break;
        }
    }

    /// <summary>
    /// Reacts to a logout notice by its errno. Codes 4 and 6 pop a touch tip with different text
    /// ids, and the tip's callback exits through MenuWnd.OnConfirmExit. Code 48 only logs, 0 does
    /// nothing, and any other code is logged as an error.
    /// </summary>
    public void HandleNtyMsgLogoutGame_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TNtyMsgLogoutGame result = new TNtyMsgLogoutGame();
        result = (TNtyMsgLogoutGame)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        Debuger.Log("HandleNtyMsgLogoutGame_GS, result:" + result.msgNote.uMsgErrno);
        // The exit callback is built up front but runs only when the tip window invokes it;
        // MenuWnd is looked up at that moment, not here.
        TouchTipsWnd.VoidDelegate exitCallback = delegate
        {
            MenuWnd menuWnd = GameApp.GetUIManager().GetWnd("MenuWnd") as MenuWnd;
            Debuger.Log("Exiting...");
            menuWnd.OnConfirmExit();
        };
        if (result.msgNote.uMsgErrno == 4u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(exitCallback, "136", string.Empty, "3");
        }
        else if (result.msgNote.uMsgErrno == 6u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(exitCallback, "151", string.Empty, "3");
        }
        else if (result.msgNote.uMsgErrno == 48u)
        {
            Debuger.Log("User log out success !");

        }
        else
        {


            if (result.msgNote.uMsgErrno != 0u)
            {
                Debuger.LogError("Unhandled error:" + result.msgNote.uMsgErrno);
                return;
            }
        } 
    }

    /// <summary>
    /// Reads the player's base info, which is a fixed struct followed by four raw arrays. The
    /// arrays are read by hand with BitConverter after the struct, and struct and arrays are passed
    /// together to UpdateBasicInfo.
    /// </summary>
    public void HandleNtyMsgPlayerBaseInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TNtyMsgPlayerBaseInfo result = new TNtyMsgPlayerBaseInfo();
        result = (TNtyMsgPlayerBaseInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());


        TNtyMsgPlayerBaseInfo_Array arrayResult = new TNtyMsgPlayerBaseInfo_Array();
        // seek starts right after the fixed part. The arrays follow in exactly this order: 9 uint
        // chips (36 bytes), 12 uint cards (48), 12 ulong UUIDs (96) and 12 uint levels (48), 228
        // bytes in all. Reordering any loop misreads every later value. A buffer shorter than
        // SizeOf plus 228 makes BitConverter throw.
        int seek = System.Runtime.InteropServices.Marshal.SizeOf(result);

        int index = 0;
        arrayResult.MagicCardChip = new uint[9];
        for (index = 0; index < 9; ++index)
        {
            // BitConverter reads each value in the host's byte order.
            arrayResult.MagicCardChip[index] = BitConverter.ToUInt32(recvbuf, seek);
            seek = seek + 4;
        }

        arrayResult.LocationCard = new uint[12];
        for (index = 0; index < 12; ++index)
        {
            arrayResult.LocationCard[index] = BitConverter.ToUInt32(recvbuf, seek);
            seek = seek + 4;
        }

        // UUIDs are 8 bytes each, so seek advances by 8 here and by 4 in the other loops.
        arrayResult.LocationCardUUID = new ulong[12];
        for (index = 0; index < 12; ++index)
        {
            arrayResult.LocationCardUUID[index] = BitConverter.ToUInt64(recvbuf, seek);
            seek = seek + 8;
        }

        arrayResult.LocationCardLv = new uint[12];
        for (index = 0; index < 12; ++index)
        {
            arrayResult.LocationCardLv[index] = BitConverter.ToUInt32(recvbuf, seek);
            seek = seek + 4;
        }

        GameApp.GetMainRole().UpdateBasicInfo(result,arrayResult);
    }

    public void HandleNtyNewAchievement_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
    }

    /// <summary>
    /// Checks only the errno and that the user id matches; a mismatch is logged, and no client
    /// state is updated from this notice.
    /// </summary>
    public void HandleNtyNewIllustration_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TNtyNewIllustration result = new TNtyNewIllustration();
        result = (TNtyNewIllustration)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        if (result.msgNote.uMsgErrno != 0u)
        {
            return;
        }
        if (GameApp.GetNetManager().m_UserID != result.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }
    }

    /// <summary>
    /// Performs the same two checks as the illustration notice and does nothing further with the
    /// decoded values.
    /// </summary>
    public void HandleNtyNewFameReward_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TNtyNewFameReward result = new TNtyNewFameReward();
        result = (TNtyNewFameReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        if (result.msgNote.uMsgErrno != 0u)
        {
            return;
        }
        if (GameApp.GetNetManager().m_UserID != result.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }
    }

    /// <summary>
    /// Removes expired action prizes. After the struct come uCount 8-byte prize ids, collected into
    /// one list so PrizeData removes them in a single call. For example, uCount 3 reads ids at
    /// offsets S, S+8 and S+16, where S is the struct size. A zero count makes no call at all.
    /// </summary>
    public void HandleMsgNtfActionPrizeDeadline_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TMsgNtfActionPrizeDeadline result = new TMsgNtfActionPrizeDeadline();
        result = (TMsgNtfActionPrizeDeadline)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        if (result.msgNote.uMsgErrno != 0u)
        {
            return;
        }
        if (result.uCount != 0u)
        {
            int seek = Marshal.SizeOf(result);
            int index = 0;
            List<ulong> expiredPrizeIds = new List<ulong>();
            for (index = 0; index < result.uCount; ++index)
            {
                expiredPrizeIds.Add(BitConverter.ToUInt64(recvbuf, seek));
                seek = seek + 8;
            }
            PrizeData.Instance.RemovePrize(expiredPrizeIds);
        }

    }

    /// <summary>
    /// Registers one new action prize using only the fixed struct: its id and creation time.
    /// </summary>
    public void HandleMsgNtfNewActionPrize_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TMsgNtfNewActionPrize result = new TMsgNtfNewActionPrize();
        result = (TMsgNtfNewActionPrize)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        if (result.msgNote.uMsgErrno != 0u)
        {
            return;
        }
        PrizeData.Instance.ReservePrize(result.uActionPrizeID, result.usCreateTime);

    }

    /// <summary>
    /// Fills the battle result store from a tower reward. Totals are set on its Gold, Exp and
    /// Exploit fields. Display entries are appended to BaseRewardList only for amounts above zero,
    /// in the order gold, exp, scroll, equip chip. The lists are appended to and not cleared here,
    /// so earlier entries stay.
    /// </summary>
    public void HandleNtyTowerReward_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTNtyTowerReward result = new GSTNtyTowerReward();
        result = (GSTNtyTowerReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        if (result.msgNote.uMsgErrno != 0u)
        {
            return;
        }
        // nGold is signed and is cast to uint for the total, but only a positive value adds a gold
        // reward entry.
        BattleResultData.Instance().Gold = (uint)result.nGold;
        BattleResultData.Instance().Exp = result.unCrystalNum;
        BattleResultData.Instance().Exploit = result.unScroll;
        if (result.nGold > 0)
        {
            BattleResultData.Instance().BaseRewardList.Add(new BattleResultData.RewardItem
            {
                type = RewardType.AT_GOLD,
                num = result.nGold
            });
        }
        if (result.nExp > 0u)
        {
            BattleResultData.Instance().BaseRewardList.Add(new BattleResultData.RewardItem
            {
                type = RewardType.AT_EXP,
                num = (int)result.nExp
            });
        }
        if (result.unScroll > 0u)
        {
            BattleResultData.Instance().BaseRewardList.Add(new BattleResultData.RewardItem
            {
                type = RewardType.AT_CanJuan,
                num = (int)result.unScroll
            });
        }

        if( result.unEquipChip > 0u)
        {
            BattleResultData.Instance().BaseRewardList.Add(new BattleResultData.RewardItem
            {
                type = RewardType.AT_EquipChip,
                num = (int)result.unEquipChip
            });
        }

        // CardList receives item ids, not counts. The equip id is added when unEquipNum is nonzero
        // and the crystal id when unCrystalNum is nonzero, each at most once whatever the count.
        if (result.unEquipNum > 0u)
        {
            BattleResultData.Instance().CardList.Add((int)result.unEquip);
        }
        if (result.unCrystalNum > 0u)
        {
            BattleResultData.Instance().CardList.Add((int)result.unCrystal);
        }
    }

    /// <summary>
    /// Resets the tower state: the relive count comes from the server, while purchased relives and
    /// the current record go back to zero.
    /// </summary>
    public void HandleNtyResetTowerInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSNtyResetTowerInfo result = new GSNtyResetTowerInfo();
        result = (GSNtyResetTowerInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        if (result.msgNote.uMsgErrno != 0u)
        {
            return;
        }
        TowerData.Instance().ReliveCount = result.unReliveCount;
        TowerData.Instance().ReliveBuyCount = 0u;
        TowerData.Instance().SetCurrentRecord(0u);
    }

    /// <summary>
    /// Applies a batch of card changes. After the header come unGetCardTotalNum TCardInfo records
    /// laid end to end. Type 2 deletes each listed card by its UUID; any other type adds each card
    /// and passes the type on to AddCard.
    /// </summary>
    public void HandleNtyMsgCardChangeInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TCommNtyCardInfo result = new TCommNtyCardInfo();

        result = (TCommNtyCardInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());

        int seek = Marshal.SizeOf(result);
        int index = 0;

        if (result.uMsgType == 2u)//出售
        {
            for (index = 0; index < result.unGetCardTotalNum; ++index)
            {
                TCardInfo cardInfo = new TCardInfo();
                // Each record is copied into its own array of exactly the struct size so
                // BytesToStruct reads it from offset 0. Record k starts at SizeOf(header) + k *
                // SizeOf(TCardInfo).
                int structSize = Marshal.SizeOf(cardInfo);
                byte[] cardData = new byte[structSize];
                Array.Copy(recvbuf, seek, cardData, 0, structSize);
                cardInfo = (TCardInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cardData, cardInfo.GetType());

                CardData.Instance().DelPetByUniqueID(cardInfo.unCardUUID);

                // seek must grow by the full record size on every pass, or every following record
                // is read misaligned.
                seek = seek + structSize;
            }
        }
        else
        {
            for (index = 0; index < result.unGetCardTotalNum; ++index)
            {
                TCardInfo cardInfo = new TCardInfo();
                int structSize = Marshal.SizeOf(cardInfo);

                byte[] cardData = new byte[structSize];
                Array.Copy(recvbuf, seek, cardData, 0, structSize);

                cardInfo = (TCardInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cardData, cardInfo.GetType());
                CardData.Instance().AddCard(result.uMsgType, cardInfo);

                seek = seek + structSize;
            }

        }

    }

    /// <summary>
    /// Passes nGold straight to UpdateGoldNum; no other field of the packet is used.
    /// </summary>
    public void HandleNtyGoldChange_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TGoldNty result = new TGoldNty();
        result = (TGoldNty)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        GameApp.GetMainRole().UpdateGoldNum(result.nGold);
    }

    /// <summary>
    /// Handles friend system notices by type. Type 1 requests the sender's info and records an
    /// application from them. Type 6 requests their info, moves them from applications to friends
    /// and pops a message with their name. Type 10 pops one of two messages for result 2 or 3.
    /// Other types and results do nothing.
    /// </summary>
    public void HandleNtyFriendSysCommNotify_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TFriendSysCommNotify result = new TFriendSysCommNotify();
        result = (TFriendSysCommNotify)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        if (result.msgNote.uMsgErrno != 0u)
        {
            return;
        }
        if (result.uMsgType == 1u)
        {
            GameApp.GetNetManager().SendReqGetFriendInfo_GS(result.unFromUserID);
            SocialData.Instance.ReserveApplicationRecord(result.unFromUserID);
        }
        else if (result.uMsgType == 6u)
        {
            GameApp.GetNetManager().SendReqGetFriendInfo_GS(result.unFromUserID);
            SocialData.Instance.ReserveFriendRecord(result.unFromUserID);
            SocialData.Instance.RemoveApplicationRecord(result.unFromUserID);
            // Text 10100 is filled with string.Format, while the type 10 texts below replace the
            // literal token param1, so the two kinds of template use different placeholders.
            GameApp.GetUIManager().PopNotifyMessageWnd(string.Format(GameApp.GetLocalization().GetText("UILocal", "10100"), result.szFromUserName), true, null);
        }
        else if (result.uMsgType == 10u)
        {
            if (result.unResult == 2u)
            {
                string content = GameApp.GetLocalization().GetText("UILocal", "10208").Replace("param1", result.szFromUserName);
                GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            }
            else if (result.unResult == 3u)
            {
                string content2 = GameApp.GetLocalization().GetText("UILocal", "10207").Replace("param1", result.szFromUserName);
                GameApp.GetUIManager().PopNotifyMessageWnd(content2, true, null);
            }
        }
    }

    /// <summary>
    /// Hands the whole decoded struct to the explore events manager, but only when the explore
    /// window exists; otherwise the notice is dropped.
    /// </summary>
    public void HandleNtyFriendEventMatchUserCommNotify_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TNtyFriendEventMatchUserCommNotify result = new TNtyFriendEventMatchUserCommNotify();
        result = (TNtyFriendEventMatchUserCommNotify)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        if (result.msgNote.uMsgErrno != 0u)
        {
            return;
        }
        if (GameApp.GetUIManager().GetWnd("ExploreWnd") != null)
        {
            ExploreWnd exploreWnd = (ExploreWnd)GameApp.GetUIManager().GetWnd("ExploreWnd");
            exploreWnd.GetExploreSceneMgr().GetEventsMgr().SetFriendUserInfo(result);
        }

    }

    /// <summary>
    /// Branches on whether unUserID equals unFindUserID. When they differ, a localized tip for
    /// types 1 to 4 is popped and notify counters are raised. When they are equal, type 2 records a
    /// gold box if BoxInfoWnd is open, and types 3 and 4 request monster info and then tell the
    /// explore scene about a new monster.
    /// </summary>
    public void HandleNtyExploreCommNotify_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TExploreCommNotify result = new TExploreCommNotify();
        result = (TExploreCommNotify)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, result.GetType());
        if (result.msgNote.uMsgErrno != 0u)
        {
            return;
        }
        // Types 1 and 2 raise both box counters, and types 3 and 4 raise the monster counter.
        if (result.unUserID != result.unFindUserID)
        {
            string content = string.Empty;
            switch (result.uMsgType)
            {
                case 1:
                    content = GameApp.GetLocalization().GetText("TipsLocal", "301");
                    PlayerInfoControl.IncBoxNofity(false);
                    PlayerInfoControl.IncHelpAbleBoxNotify();
                    break;

                case 2:
                    content = GameApp.GetLocalization().GetText("TipsLocal", "302"); 
                    PlayerInfoControl.IncBoxNofity(false);
                    PlayerInfoControl.IncHelpAbleBoxNotify();
                    break;

                case 3:
                    content = GameApp.GetLocalization().GetText("TipsLocal", "303");
                    PlayerInfoControl.IncMonNofity(false); 
                    break;

                case 4:
                    content = GameApp.GetLocalization().GetText("TipsLocal", "304");
                    PlayerInfoControl.IncMonNofity(false);
                    break;
                default:
                    break;
            }

            GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
        }
        else
        {
            switch (result.uMsgType)
            {
                case 1:
                    break;

                case 2:
                    if (BoxInfoWnd.Instance != null && BoxInfoWnd.Instance.IsOpen())
                    {


                        // The recorded box state takes only its UUID from the notice; its other
                        // fields are constants set here before it is appended to GainedGoldBox.
                        TUserHelperBoxState userHelperBoxState = new TUserHelperBoxState();
                        userHelperBoxState.IsGetReward = 0;
                        userHelperBoxState.uHelpState = 2;
                        userHelperBoxState.uItemType = 3;
                        userHelperBoxState.unBoxUUID = result.unBoxOrMonsterUUID;
                        CardData.Instance().GainedGoldBox.Add(userHelperBoxState);

                    }

                    break;

                case 3:
                    GameApp.GetNetManager().SendReqGetMonsterInfo(result.unBoxOrMonsterUUID);
                    break;

                case 4:
                    GameApp.GetNetManager().SendReqGetMonsterInfo(result.unBoxOrMonsterUUID);
                    break;
                default:
                    break;
            }
        }
        // Runs after the block above under the same condition, so for types 3 and 4 the monster
        // info request is sent before the scene is notified. Without an explore scene, only the
        // request happens.
        if (result.unUserID == result.unFindUserID)
        {
            switch (result.uMsgType)
            {
                case 1:
                    break;

                case 2:
                    break;

                case 3:
                    ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                    if (exploreScene != null)
                    {
                        exploreScene.GetExtraDataInfo().NotifyNewMonster();
                    }
                    break;

                case 4:
                    ExploreScene exploreScene2 = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                    if (exploreScene2 != null)
                    {
                        exploreScene2.GetExtraDataInfo().NotifyNewMonster();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
