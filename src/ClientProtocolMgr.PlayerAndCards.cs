/*
 * Decodes game-server acknowledgements for login, character creation, the card bag, card upgrades,
 * battle results, keep-alive, recharge and chat, and applies them to client state and windows.
 * Each handler marshals a fixed struct from the start of recvbuf with BytesToStruct. Where the
 * message carries a variable tail, the handler reads it from the offset given by Marshal.SizeOf of
 * that struct, so the struct layouts must agree with the byte layout the server sends. Results go
 * into shared singletons such as the net manager, main role, CardData, BattleResultData and
 * LevelData, and into windows looked up by name from the UI manager. Most handlers check
 * msgNote.uMsgErrno first and return after showing a tip for known failures, and successful login
 * and character creation send further requests.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class ClientProtocolMgr
{
    //GS_CSACK_LOGIN_GAMEGS
    public void HandleAckMsgLoginGameGS_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The new instance exists only so its runtime type can be passed to BytesToStruct; the
        // struct marshalled from the front of recvbuf then replaces it.
        TAckLoginGameGS ack = new TAckLoginGameGS();
        ack = (TAckLoginGameGS)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        // The flag is reset on every login ack so that a true left from an earlier ack cannot
        // reach the success branch below, which reads it to decide on the scene change.
        GameApp.GetNetManager().IsFirstTimeLogin = false;
        // For a new user, four uint32 card ids follow the marshalled header back to back. If
        // Marshal.SizeOf reports 20 bytes, the ids are read at offsets 20, 24, 28 and 32.
        if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_CODE_5.EERC_USER_LOGIN_NEW)
        {
            GameApp.GetNetManager().IsFirstTimeLogin = true;
            // A fresh array replaces any earlier one, so only the ids from this ack remain
            // selectable.
            GameApp.GetNetManager().selectableCardsId = new uint[4];
            int header = Marshal.SizeOf(ack);
            for (int i = 0; i < GameApp.GetNetManager().selectableCardsId.Length; i++)
            {
                GameApp.GetNetManager().selectableCardsId[i] = BitConverter.ToUInt32(recvbuf, header);
                header += 4;
            }
        }
        else
        {
            // Every code other than the new-user code sends the channel-info and version-number
            // requests, and that includes the kick, ban and unhandled error codes handled further
            // down.
            GameApp.GetNetManager().SendReqRecordChannelInfo_GS();
            GameApp.GetNetManager().SendReqRecordVersionNum_GS();
        }

        // This chain is independent of the one above. Each failure branch shows a tip and clears
        // the forbidden-operation state on the login component, if the login window still exists.
        if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_CODE_5.EERC_USER_LOGIN_KICK)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "51", string.Empty, "3");
            if (LoginWnd.Instance != null)
            {
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
            }
        }
        else if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_CODE_5.EERC_USER_LOGIN_BAN_ACCOUNT)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");
            if (LoginWnd.Instance != null)
            {
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
            }
        }
        else if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_CODE_5.EERC_USER_LOGIN_BAN_IP)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");
            if (LoginWnd.Instance != null)
            {
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
            }
        }
        else if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_CODE_5.EERC_USER_LOGIN_BAN_MAC)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");
            if (LoginWnd.Instance != null)
            {
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
            }
        }
        else if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_CODE_5.EERC_USER_LOGIN_CLOSE_SERVER)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");
            if (LoginWnd.Instance != null)
            {
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
            }
        }
        else if (ack.msgNote.uMsgErrno != (uint)ENUM_ERR_CODE_5.EERC_USER_LOGIN_OK &&
                 ack.msgNote.uMsgErrno != (uint)ENUM_ERR_CODE_5.EERC_USER_LOGIN_NEW)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, string.Empty, string.Empty, "3");
            if (LoginWnd.Instance != null)
            {
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
            }
            Debuger.LogError("Unhandled error, error code : " + ack.msgNote.uMsgErrno);
        }
        else
        {
            // Only the OK and NEW codes reach this branch. GS login is marked successful and the
            // server id is saved before any scene work.
            GameApp.GetNetManager().m_LoginGSSuccess = true;

            LoginWnd.Instance.SaveServerId();

            // Only a new user is sent to the login scene from here. A returning user gets no scene
            // change in this handler, only the two requests sent earlier.
            if (GameApp.GetNetManager().IsFirstTimeLogin)
            {
                if (LoginWnd.Instance != null)
                {
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);
                }

                GameApp.GetUIManager().CloseWnd("LoginWnd");
                // The login scene object is registered under the name "LoginScene" before
                // ChangeScene is asked for that same name.
                GameApp.GetScenesManager().Re_Register(GameApp.GetScenesManager().GetLoginScene(), "LoginScene");
                GameApp.GetScenesManager().ChangeScene("LoginScene", PreviousSceneEnum.eLogin3D);
            }
        }
    }

    //GS_CSACK_CREATE_USER
    public void HandleAckCreateUserGS_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckCreateUserGS ack = new TAckCreateUserGS();
        ack = (TAckCreateUserGS)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        // The waiting window is closed first, if still open, whatever the result code, so every
        // branch below runs with it dismissed.
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (!waitingWnd.IsClose())
        {
            waitingWnd.CloseWnd();
        }

        // Each known failure writes the same localization key into the name-change warning and,
        // through GetText, into the tip. Unknown non-success codes reuse key 10186 and are also
        // logged.
        if (ack.msgNote.uMsgErrno == (uint)ENUM_CREATE_USER_ERROR.eCreateUserUser)
        {
            SelectCharWnd.Instance.changNameWndComp.SetWarning("10203");
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", "10203"), string.Empty, "3");
        }
        else if (ack.msgNote.uMsgErrno == (uint)ENUM_CREATE_USER_ERROR.eCreateUserName)
        {
            SelectCharWnd.Instance.changNameWndComp.SetWarning("10204");
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", "10204"), string.Empty, "3");
        }
        else if (ack.msgNote.uMsgErrno == (uint)ENUM_CREATE_USER_ERROR.eCreateUserUserName)
        {
            SelectCharWnd.Instance.changNameWndComp.SetWarning("10188");
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", "10188"), string.Empty, "3");
        }
        else if (ack.msgNote.uMsgErrno == (uint)ENUM_CREATE_USER_ERROR.eCreateUserExist)
        {
            SelectCharWnd.Instance.changNameWndComp.SetWarning("10187");
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", "10187"), string.Empty, "3");
        }
        else if (ack.msgNote.uMsgErrno == (uint)ENUM_CREATE_USER_ERROR.eCreateStatusError)
        {
            SelectCharWnd.Instance.changNameWndComp.SetWarning("10186");
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", "10186"), string.Empty, "3");
        }
        else if (ack.msgNote.uMsgErrno != (uint)ENUM_CREATE_USER_ERROR.eCreateUserSucceed)
        {
            SelectCharWnd.Instance.changNameWndComp.SetWarning("10186");
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", "10186"), string.Empty, "3");
            Debuger.LogError("Unhandled error, error code : " + ack.msgNote.uMsgErrno);
        }
        else
        {
            // On success the character window closes, and the version-number and channel-info
            // requests go out. These are the same two requests the login ack sends for returning
            // users.
            SelectCharWnd.Instance.CloseWnd();
            GameApp.GetNetManager().SendReqRecordVersionNum_GS();
            GameApp.GetNetManager().SendReqRecordChannelInfo_GS();
        }
    }

    //GS_CSACK_INITPLAYER_INFO_2
    public void HandleAckMsgInitPlayerInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The fixed header carries nCaptainLocation, and twelve uint64 card UUIDs follow it. With
        // a header of H bytes, the UUIDs are read at H, H+8 … H+88, so the buffer needs H+96
        // bytes.
        GSTAckMsgUserCardBattledInfo ack = new GSTAckMsgUserCardBattledInfo();
        ack = (GSTAckMsgUserCardBattledInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        GSTAckMsgUserCardBattledInfo_Array ack_array = new GSTAckMsgUserCardBattledInfo_Array();
        int htPos = Marshal.SizeOf(ack);
        int i = 0;
        ack_array.unBattledCardUUID = new UInt64[12];
        for (i = 0; i < 12; i++)
        {
            ack_array.unBattledCardUUID[i] = BitConverter.ToUInt64(recvbuf, htPos);
            htPos += sizeof(UInt64);
        }

        // The twelve UUIDs and the captain slot are handed to the main role together.
        GameApp.GetMainRole().InitBattledCard(ack_array, ack.nCaptainLocation);

        // After the battled cards are set up, this handler fires four requests in turn: prize
        // list, friend list, and the Shilian info request. The prize list is emptied before its
        // request is sent.
        PrizeData.Instance.PrizeList.Clear();
        GameApp.GetNetManager().SendReqActionPrizeList();

        // The social data is flagged as fetching and cleared before the friend-list request goes
        // out.
        SocialData.Instance.IsFetchingSocialData = true;
        SocialData.Instance.ClearAll(false);
        GameApp.GetNetManager().SendReqGetFriendList_GS();

        GameApp.GetNetManager().SendReqShilianInfo();
    }

    //GS_CSACK_CARDBAG_INFO_2
    public void HandleAckMsgCardBagInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // ack.unTotalCardNum TCardInfo records follow the header.
        GSTAckMsgCardBagInfo ack = new GSTAckMsgCardBagInfo();
        ack = (GSTAckMsgCardBagInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        int htPos = Marshal.SizeOf(ack);

        for (int i = 0; i < ack.unTotalCardNum; i++)
        {
            TCardInfo tCard = new TCardInfo();
            int dataSize = Marshal.SizeOf(tCard);
            // The loop stops early when the next record would not fit, so a short packet adds only
            // its complete records. With a 16-byte header, 40-byte records and a 100-byte buffer,
            // records at 16 and 56 are read, and the one at 96 would end at 136, so the loop
            // breaks with two cards added.
            if (htPos + dataSize > recvbuf.Length)
            {
                break;
            }
            // Each record is copied into its own buffer because BytesToStruct takes no offset and
            // marshals from the start of the array.
            byte[] tByte = new byte[dataSize];
            Array.Copy(recvbuf, htPos, tByte, 0, dataSize);
            tCard = (TCardInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tByte, tCard.GetType());

            // Every card from this message goes into the normal camp array type.
            CardData.Instance().AddCard((byte)eCardCampArrType.CARD_CAMP_ARRAY_TYPE_NORMAL, tCard);

            htPos += dataSize;
        }

    }

    //GS_CSACK_STRONGCARD
    public void HandleAckMsgStrongCard_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgStrongCard_GS");
        GSTAckMsgStrongCard ack = new GSTAckMsgStrongCard();
        ack = (GSTAckMsgStrongCard ) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        // Each listed error code shows its enum name as the tip text and returns before any state
        // changes. Codes not in this list fall through to the update below.
        if (ack.msgNote.uMsgErrno == (uint)EUserStrongCardError.USER_STRONG_ERROR_GOLD)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "USER_STRONG_ERROR_GOLD", string.Empty, "3");
            return;
        }
        if (ack.msgNote.uMsgErrno == (uint)EUserStrongCardError.USER_STRONG_ERROR_LIST_CARD_INVALID)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "USER_STRONG_ERROR_LIST_CARD_INVALID", string.Empty, "3");
            return;
        }
        if (ack.msgNote.uMsgErrno == (uint)EUserStrongCardError.USER_STRONG_ERROR_LIST_CAMP_CARD)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "USER_STRONG_ERROR_LIST_CAMP_CARD", string.Empty, "3");
            return;
        }
        if (ack.msgNote.uMsgErrno == (uint)EUserStrongCardError.USER_STRONG_ERROR_LIST_STRONG_CARD)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "USER_STRONG_ERROR_LIST_STRONG_CARD", string.Empty, "3");
            return;
        }
        if (ack.msgNote.uMsgErrno == (uint)EUserStrongCardError.USER_STRONG_ERROR_STRONG_CARD_INVALID)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "USER_STRONG_ERROR_STRONG_CARD_INVALID", string.Empty, "3");
            return;
        }
        if (ack.msgNote.uMsgErrno == (uint)EUserStrongCardError.USER_STRONG_ERROR_SERVER)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "USER_STRONG_ERROR_SERVER", string.Empty, "3");
            return;
        }

        // Gold is updated first. Then the card found by UUID gets its new level and exp, and the
        // upgrade window is told to refresh that card.
        GameApp.GetMainRole().UpdateGoldNum(ack.nGold);
        Pet pet = CardData.Instance().GetCardByUniqueID(ack.unCardUUID);
        pet.Level = ack.unCardLevel;
        pet.CurExp = ack.unCardCurrentExp;
        QiangHuaWnd tempWnd = GameApp.GetUIManager().GetWnd("QiangHuaWnd") as QiangHuaWnd;
        tempWnd.QiangHuaRefreah(ack.unCardUUID);
    }

    //GS_CSACK_BREAKTHROUGHCARD
    public void HandleAckMsgBreakThrough_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgBreakThrough_GS");
        GSAckMsgStarBreakThrough ack = new GSAckMsgStarBreakThrough();
        ack = (GSAckMsgStarBreakThrough)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        // Code 15 is compared as a raw number and only logs a warning, with no tip shown.
        if (ack.msgNote.uMsgErrno == 15)
        {
            Debuger.LogWarning("no same card");
            return;
        }
        if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_BreakHT_CODE.USER__BREAKTHROUGH_ERROR_MAX)
        {
            Debuger.Log("NewuMsgErrnouMsgErrnouMsgErrnouMsgErrnouMsgErrnouMsgErrnouMsgErrno" + ack.msgNote.uMsgErrno);

            GameApp.GetUIManager().PopTouchTipsWnd(null, "351", string.Empty, "3");
            return;
        }
        // Any remaining code other than success shows tip "148" and stops, so the card updates
        // below run only on success.
        if (ack.msgNote.uMsgErrno != (uint)ENUM_ERR_BreakHT_CODE.USER_BREAKTHROUGH_ERROR_SUCCESS)
        {
            Debuger.Log("NewuMsgErrnouMsgErrnouMsgErrnouMsgErrnouMsgErrnouMsgErrnouMsgErrno" + ack.msgNote.uMsgErrno);

            GameApp.GetUIManager().PopTouchTipsWnd(null, "148", string.Empty, "3");
            return;
        }

        Debuger.Log("ack.unEatedCardUUID  " + ack.uEatedNum);
        // The upgraded card's level, exp and break-through count are written before the gold
        // update and before the consumed cards are removed.
        Pet pet = CardData.Instance().GetCardByUniqueID(ack.unCardUUID);
        pet.Level = ack.unCardLevel;
        pet.CurExp = ack.unCardCurrentExp;
        pet.BreakThroughNum = ack.unBreakThroughNum;

        GameApp.GetMainRole().UpdateGoldNum(ack.nGold);


        // The indent parameter is reused as the read cursor, and its incoming value is discarded.
        // uEatedNum uint64 UUIDs of consumed cards follow the header.
        indent = Marshal.SizeOf(ack);

        for (int i = 0; i < ack.uEatedNum; i++)
        {
            // A buffer too short for the next id ends the loop, so only the ids that are fully
            // present get deleted.
            if (indent + sizeof(UInt64) > recvbuf.Length)
            {
                break;
            }
            UInt64 id = BitConverter.ToUInt64(recvbuf, indent);
            CardData.Instance().DelPetByUniqueID(id);
            // This advances by 8 bytes, the size of one UInt64 id.
            indent += 8;

            Debuger.Log("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%" + id);
        }

        // The window is notified only after every consumed card read has been removed from
        // CardData.
        TuPoWnd tuPoWnd = GameApp.GetUIManager().GetWnd("TuPoWnd") as TuPoWnd;
        tuPoWnd.TupoRespone();
    }

    //GS_CSACK_SALECARD
    public void HandleAckMsgSaleCard_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgSaleCard_GS");
        GSAckMsgSaleStar ack = new GSAckMsgSaleStar();
        ack = (GSAckMsgSaleStar)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        // Three sale error codes each show their enum name and return. Any other code proceeds to
        // remove the sold cards.
        if (ack.msgNote.uMsgErrno == (uint)EUserSaleCardError.USER_SALE_ERROR_LIST_CARD_INVALID)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "USER_SALE_ERROR_LIST_CARD_INVALID", string.Empty, "3");
            return;
        }
        if (ack.msgNote.uMsgErrno == (uint)EUserSaleCardError.USER_SALE_ERROR_LIST_CAMP_CARD)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "USER_SALE_ERROR_LIST_CAMP_CARD", string.Empty, "3");
            return;
        }
        if (ack.msgNote.uMsgErrno == (uint)EUserSaleCardError.USER_SALE_ERROR_SERVER)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "USER_SALE_ERROR_SERVER", string.Empty, "3");
            return;
        }

        // unSaleNum uint64 UUIDs follow the header, and each one is deleted from CardData as it is
        // read. A short buffer ends the loop early.
        int htPos = Marshal.SizeOf(ack);
        int i = 0;
        for (i = 0; i < ack.unSaleNum; i++)
        {
            if (htPos + sizeof(UInt64) > recvbuf.Length)
            {
                break;
            }
            CardData.Instance().DelPetByUniqueID(BitConverter.ToUInt64(recvbuf, htPos));
            htPos += sizeof(UInt64);
        }
        // Gold is updated after the loop, even when the loop stopped early on a short buffer.
        GameApp.GetMainRole().UpdateGoldNum(ack.nGold);
    }

    //GS_CSACK_KeepAlive
    public void HandleAckKeepAlive_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckMsgKeepAlive ack = new GSAckMsgKeepAlive();
        ack = (GSAckMsgKeepAlive)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        // The server time is kept twice: once converted to local time through SecondsToLocalTime,
        // and once as the raw seconds value.
        GlobalSetting.ServerTime = SocialData.SecondsToLocalTime(ack.unNowTime);
        GlobalSetting.UServerTime = ack.unNowTime;
        // NoHeartbeatNum is decremented once per keep-alive ack.
        GameApp.GetNetManager().NoHeartbeatNum--;
    }

    //GS_CSACK_PVE_2
    public void HandleAckPVE_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgPve ack = new TAckMsgPve();
        ack = (TAckMsgPve)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        // On server-busy, the waiting window is told the reply arrived. If the window is still
        // open, opening APRegainWnd is handed to it as a callback; otherwise APRegainWnd opens at
        // once.
        if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_CODE_8.ERRC_SERVER_BUSY)
        {
            WaitingWnd ww = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            ww.OnReceiveClose();
            if (ww.IsOpen())
            {
                WaitingWnd.WaitingCallback openApRegainWnd = new WaitingWnd.WaitingCallback
                  (
                    () =>
                    {
                        GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
                    }
                  );
                ww.SetCallback(openApRegainWnd);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
            }
            return;
        }
        // On the not-enough code, the waiting window is closed through OnReceiveClose and tip "85"
        // is shown; no award or result data is stored.
        if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_CODE_7.ERRC_AP_NOT_ENOUGH)
        {
            WaitingWnd ww = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            ww.OnReceiveClose();
            GameApp.GetUIManager().PopTouchTipsWnd(null, "85", string.Empty, "3");
            return;
        }

        // The indent parameter becomes the read cursor. ack.Mcount TAward records follow the
        // header.
        indent = Marshal.SizeOf(ack);
        int byteSize = Marshal.SizeOf(typeof(TAward));
        // One buffer serves every record because each record is exactly byteSize bytes and is
        // fully overwritten by Array.Copy before marshalling.
        byte[] tByte = new byte[byteSize];
        List<DBRewardRuleItemData> listAward = new List<DBRewardRuleItemData>();
        for (int i = 0; i < ack.Mcount; i++)
        {
            // Records that would run past the buffer end the loop, so a short packet yields a
            // shorter award list.
            if (indent + byteSize > recvbuf.Length)
            {
                break;
            }
            TAward stAward = new TAward();
            Array.Copy(recvbuf, indent, tByte, 0, byteSize);
            stAward = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tByte, stAward.GetType());
            Debuger.Log(stAward.m_nType + "##" + stAward.m_nParam1 + "##" + stAward.m_nParam2 + "##" + stAward.m_nParam3);
            listAward.Add(_tAwardToDBRewardRuleItemData(stAward));
            indent += byteSize;
        }
        // The award list is stored before the switch, so it is set for every fight type, even the
        // types whose cases do nothing.
        BattleResultData.Instance().SetPveAwardList(listAward);

        switch ((enGameFightType)ack.type)
        {
            case enGameFightType.GAME_FIGHT_TYPE_PVE:
                // For PVE the level row is looked up by unID. A row with nonzero IsNormalFake and
                // Condition 1 gets ResponeFakeLevel. A row with zero IsNormalFake shows notice
                // "148" unless LevelWnd already has the battle result. A nonzero row with any
                // other Condition triggers neither.
                LevelData.Instance().SetLevelData(ack.unID, ack.Condition);
                if (DBManager.GetDBLevel().GetLevelDBDataByID((int)ack.unID).IsNormalFake != 0 && ack.Condition == 1u)
                {
                    LevelWnd levelWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
                    levelWnd.ResponeFakeLevel();
                }
                if (DBManager.GetDBLevel().GetLevelDBDataByID((int)ack.unID).IsNormalFake == 0)//only for realistic level
                {
                    LevelWnd tempWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
                    if (!tempWnd.IsGotBattlePVEResult)
                    {
                        GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
                    }
                }
                // Only the PVE case stores the exp scale in BattleResultData.
                BattleResultData.Instance().SetPveExpScale(ack.iExpScale);
                break;
            case enGameFightType.GAME_FIGHT_TYPE_TEN:
                // For the ten-times type, the exp scale, condition and award list go straight to
                // LevelWnd, and only when that window is open.
                LevelWnd tempLevelWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
                if (tempLevelWnd.IsOpen())
                    tempLevelWnd.ResponeSaodangTen(ack.iExpScale, ack.Condition, listAward);
                break;
            case enGameFightType.GAME_FIGHT_TYPE_PVP:
                // The win flag is Condition equal to e_FightWin, and the same flag goes to both
                // BattleResultData and the explore scene.
                BattleResultData.Instance().SetBattleResult(enGameFightType.GAME_FIGHT_TYPE_PVP , ack.Condition == (uint)ENUM_FightResult.e_FightWin);
                ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                exploreScene.SetContestResult(ack.Condition == (uint)ENUM_FightResult.e_FightWin);
                Debuger.Log("======================================================= PVP Result: " + ack.Condition);
                break;
            case enGameFightType.GAME_FIGHT_TYPE_WORLDBOSS:
                LevelWnd levelWnd2 = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
                // The level id comes from the level data held by LevelWnd, not from ack.unID, and
                // the third argument is false.
                LevelData.Instance().SetLevelData((uint)levelWnd2.levelDBData.ID, ack.Condition == (uint)ENUM_FightResult.e_FightWin, false);
                Debuger.Log("======================================================= PVM Result: " + ack.Condition);
                break;
            // The offline and friend types, and any type with no case, change nothing beyond the
            // shared award list.
            case enGameFightType.GAME_FIGHT_TYPE_OFFLINE:
                break;
            case enGameFightType.GAME_FIGHT_TYPE_FRIEND:
                break;
            case enGameFightType.GAME_FIGHT_TYPE_RANK:
                // IsSelfWin is set on every rank result, but IsFightButFail is only ever set to
                // true here and is never cleared by this handler.
                PVPData.Instance().IsSelfWin = (ack.Condition == (uint)ENUM_FightResult.e_FightWin);
                if (ack.Condition != (uint)ENUM_FightResult.e_FightWin)
                {
                    PVPData.Instance().IsFightButFail = true;
                }

                break;
        }
    }

    //GS_CSACK_PVM
    public void HandleAckPVM_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgPVM ack = new TAckMsgPVM();
        ack = (TAckMsgPVM)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        Debuger.Log("HandleAckPVM_GS unID " + ack.unMonsterUUID + " Condition  " + ack.uRetResult);
        // While auto-hunting, no error code is checked here. The waiting state is turned off and
        // the whole ack is passed to AutoHuntWnd, if that window exists and is open.
        if (AutoHuntData.Instance().IsAutoHunting)
        {
            CommonFunc.SimplyWaiting(false);

            if (AutoHuntWnd.Instance != null && AutoHuntWnd.Instance.IsOpen())
                AutoHuntWnd.Instance.HandleHuntingResult(ack);
        }
        else
        {
            // Outside auto-hunting, server-busy is handled the same way as in the PVE handler:
            // APRegainWnd opens now or through the waiting-window callback.
            if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_CODE_8.ERRC_SERVER_BUSY)
            {
                WaitingWnd ww = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
                ww.OnReceiveClose();
                if (ww.IsOpen())
                {
                    WaitingWnd.WaitingCallback openApRegainWnd = new WaitingWnd.WaitingCallback
                      (
                        () =>
                        {
                            GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
                        }
                      );
                    ww.SetCallback(openApRegainWnd);
                }
                else
                {
                    GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
                }
                return;
            }
            else if (ack.msgNote.uMsgErrno == (uint)ENUM_ERR_CODE_7.ERRC_AP_NOT_ENOUGH)
            {
                GameApp.GetUIManager().PopTouchTipsWnd(null, "85", string.Empty, "3");
                GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
                return;
            }
            else if (ack.msgNote.uMsgErrno == (uint)ENUM_GetMonsterListPVM.GET_MONSTERLIST_DEAD)
            {
                GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
                string expStr = GameApp.GetLocalization().GetText("UILocal", "30620");
                GameApp.GetUIManager().PopNotifyMessageWnd(expStr, true);
                return;
            }
            else if (ack.msgNote.uMsgErrno == (uint)ENUM_GetMonsterListPVM.GET_MONSTERLIST_ALIVE)
            {
                GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
                string expStr = GameApp.GetLocalization().GetText("UILocal", "30718");
                GameApp.GetUIManager().PopNotifyMessageWnd(expStr, true);
                return;
            }
            // The win flag compares uRetResult with e_FightWin. Attacker rewards, kill rewards and
            // the VIP feat are stored together with it.
            BattleResultData.Instance().SetPVMResult(((int)ENUM_FightResult.e_FightWin == ack.uRetResult) ? true : false,
                ack.unATKRewardGold,
                ack.unATKRewardExp,
                ack.unRewardExploit,
                ack.unKilledRewardGold,
                ack.unKilledRewardExp,
                ack.unKilledExploit,
                ack.unVipFeat);

            // On any result other than a win, the last alive monster is reactivated with the
            // current HP from the ack, if the explore scene exists.
            if (ack.uRetResult != (int)ENUM_FightResult.e_FightWin)
            {
                ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                if (exploreScene != null)
                {
                    exploreScene.GetExtraDataInfo().ReactiveLastAliveMonster(ack.unCurHP);
                    Debuger.Log("========================================================================== Monster Relive with HP: " + ack.unCurHP);
                }
            }
            // This call runs for every PVM result that reaches this point, whether a win or a
            // loss.
            MonsterEvent.ApplyAtkMonster();
        }
    }

    //GS_CSACK_VIP_RECHARGE_COMPLETE
    public void HandleOnRechargeComplate_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckUpgradeVIPLevel ack = new GSTAckUpgradeVIPLevel();
        ack = (GSTAckUpgradeVIPLevel)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        Debuger.Log("HandleOnRechargeComplate_GS +++++++++++++++++++++++++++++++++++++ " +
            "NeedDiamondForNextVIPLevel=" + ack.NeedDiamondForNextVIPLevel +
            " RemainPaidDiamond=" + ack.RemainPaidDiamond +
            " NewVIPLevel=" + ack.NewVIPLevel);

        // The new level is stored as a uint and is also passed to UpdateVIP as a byte, which keeps
        // only the low 8 bits. For example, 300 becomes 44.
        GameApp.GetMainRole().VIPLevel = (uint)ack.NewVIPLevel;
        GameApp.GetMainRole().UpdateVIP((byte)ack.NewVIPLevel);
        GameApp.GetMainRole().RemainPaidDiamond = ack.RemainPaidDiamond;
        GameApp.GetMainRole().UpdateNeedDiamondForNextVIffPLevel(ack.NeedDiamondForNextVIPLevel);
        // Each window is looked up by name, and VIPWnd gets the new values only if it is open.
        VIPWnd vipWnd = GameApp.GetUIManager().GetWnd("VIPWnd") as VIPWnd;
        if (vipWnd.IsOpen())
        {
            vipWnd.OnVIPChange(ack.NewVIPLevel, ack.RemainPaidDiamond, ack.NeedDiamondForNextVIPLevel);
        }

        IOSRechargeWnd rechargeWnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
        // SetType runs whether or not the recharge window is open, while the progress bar is
        // refreshed only for an open window.
        rechargeWnd.SetType(IOSRechargeWnd.RechargeType.SDKRecharge);
        if (rechargeWnd.IsOpen())
            rechargeWnd.UpdateVIPProgressBar();
        HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        if(hudWnd.IsOpen())
        {
            hudWnd.ResetRechargeIcon();
        }
    }

    public void HandleMsgNtfDailyFirstLogin_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSNtyFirstLoginSign ack = new GSNtyFirstLoginSign();
        ack = (GSNtyFirstLoginSign)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
    }

    //GS_CSACK_CHAT
    public void HandleChatRespond(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckChat ack = new TAckChat();
        ack = (TAckChat)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        string result = string.Empty;
        // byteChat stays true for every error text and for the default text. Only the success case
        // sets it to false, so AddChat gets false only for text decoded from the message body.
        bool byteChat = true;
        ChatWnd wnd = GameApp.GetUIManager().GetWnd("ChatWnd") as ChatWnd;

        // Non-success codes map to localized texts, and that text still flows to the chat window
        // below. Only code 67 also pops a notice and asks the chat window to restore the unsent
        // message.
        switch (ack.msgNote.uMsgErrno)
        {
            case 65:
                result = GameApp.GetLocalization().GetText("UILocal",40122);
                break;
            case 66:
                result = GameApp.GetLocalization().GetText("UILocal", 40123);
                break;
            case 67:
                result = GameApp.GetLocalization().GetText("UILocal", 40124);
                GameApp.GetUIManager().PopNotifyMessageWnd(result, true);
                if (null != wnd)
                {
                    wnd.RecoverUnsentMsg();
                }
                else
                {
                    Debuger.Log("Chat Wnd is null!!!!");
                }
                break;
            case 68:
                result = GameApp.GetLocalization().GetText("UILocal", 40125);
                break;
            case 214:
                result = GameApp.GetLocalization().GetText("UILocal", "10386");
                break;
            case (uint)ENUM_ERR_CODE.ERRC_SUCCESS_OK:
                // The message body starts right after the marshalled header.
                int htPos = Marshal.SizeOf(ack);
                // contentSize is clamped to the bytes actually present. With a 40-byte header, a
                // 60-byte buffer and contentSize 100, available is 20, so only 20 bytes are
                // copied.
                int available = Math.Max(0, recvbuf.Length - htPos);
                long contentSize = (long)ack.contentSize;
                if (contentSize < 0)
                {
                    contentSize = 0;
                }
                if (contentSize > available)
                {
                    contentSize = available;
                }
                byte[] tByte = new byte[(int)contentSize];

                Array.Copy(recvbuf, htPos, tByte, 0, (int)contentSize);
                // The body is decoded as UTF-8. A multi-byte character cut by the clamp becomes a
                // replacement character, not an exception.
                result = System.Text.Encoding.UTF8.GetString(tByte);

                byteChat = false;
                break;
            default:
                // An unknown code still reaches AddChat, with the fixed text "Not Right".
                result = "Not Right";
                Debuger.LogWarning("Not Right");
                break;
        }
        string xlsString = result;
        // For any subtype other than NULL, the result text is split on commas into fields.
        if (ack.subtype != (uint)ChatSubtype.CHAT_SUBTYPE_NULL)
        {
            string[] contents = result.Split(',');
            // For draw and wish notices, a message whose first field equals the player's own name
            // is dropped entirely, and nothing is added to the chat.
            if (ack.subtype==(uint)ChatSubtype.CHAT_SUBTYPE_DRAW)
            {
                if (contents[0] == GameApp.GetMainRole().PlayerName)
                {
                    return;
                }
            }
            else if (ack.subtype == (uint)ChatSubtype.CHAT_SUBTYPE_WISH)
            {               
                if (contents[0] == GameApp.GetMainRole().PlayerName)
                {
                    return;
                }               
            }           
            // The text shown is then a template from the "Publicradiolocal" table, indexed by
            // subtype. GetNoticeContent fills it in place from the comma-separated fields.
            xlsString = GameApp.GetLocalization().GetText("Publicradiolocal", (int)ack.subtype);
            ChatNoticeAnalysis.Instance.GetNoticeContent(ref xlsString, contents);
        }
        if (null != wnd)
        {
            // The final text is added with the channel, sender id and sender name, only when the
            // chat window exists.
            wnd.AddChat(ack.channel, xlsString, ack.SendRoleId, ack.senderRoleName, byteChat);
        }
        else
        {
            Debuger.Log("Chat Wnd is null!!!!");
        }
    }
}
