/*
 * Decodes server replies for charge-day rewards, card draws, the Shilian trials, seven-day login,
 * ornaments and card degree data, then hands the results to data singletons and windows. Each
 * handler first maps the fixed header at the start of recvbuf with BytesToStruct, and most then
 * check msgNote.uMsgErrno and stop on a non-zero code. Any variable part follows the header, so a
 * running offset starts at Marshal.SizeOf of the header. That offset moves by 4 for each uint
 * count or by a record's marshalled size. Reads must follow the server's field order exactly,
 * because one wrong step shifts every later record.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using ProtoBuf;

public partial class ClientProtocolMgr
{
    /// <summary>
    /// Reads the charge-day reward table: the header holds money, day and rowCount, and rowCount
    /// rows follow it. Each row is a uint rule count and then that many awards of four uints (16
    /// bytes), read with BitConverter in the platform's byte order. Example: with rowCount 2 and
    /// one rule in the first row, the count is at H, the award spans H+4 to H+19, and the second
    /// row's count is at H+20. The assembled data goes to DBMonthCard through SetData.
    /// </summary>
    public void HandleAckTotalChargeDayConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        AckTotalChargeDayConf info = new AckTotalChargeDayConf();
        info = (AckTotalChargeDayConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());

        // A non-zero error code only logs a warning; nothing is stored.
        if (0 != info.msgNote.uMsgErrno)
        {
            Debuger.LogWarning("HandleAckTotalChargeDayConf Not Right" + info.msgNote.uMsgErrno);
            return;
        }

        DBMonthCardItemData data = new DBMonthCardItemData();
        data.Cost = info.money;
        // The day field is narrowed to byte, so a value above 255 keeps only its low eight bits.
        data.Day = (byte)info.day;
        // Rows start right after the fixed header, so its marshalled size is the first read
        // offset.
        int len = Marshal.SizeOf(info);
        for (int i = 0; i < info.rowCount; ++i )
        {
            // If rowCount or a rule count points past the end of recvbuf, BitConverter throws and
            // nothing reaches DBMonthCard.
            uint ruleCount = System.BitConverter.ToUInt32(recvbuf, len);
            len += 4;

            DBMonthCardRewardItemData awardItemData = new DBMonthCardRewardItemData();
            // Row indexes are stored zero-based here, unlike the seven-day table, which keys from
            // 1.
            awardItemData.Day = (uint)i;
            for (int j = 0; j < ruleCount; ++j)
            {
                TAward pbAward = new TAward();
                pbAward.m_nType = System.BitConverter.ToUInt32(recvbuf, len);
                len += 4;
                pbAward.m_nParam1 = System.BitConverter.ToUInt32(recvbuf, len);
                len += 4;
                pbAward.m_nParam2 = System.BitConverter.ToUInt32(recvbuf, len);
                len += 4;
                pbAward.m_nParam3 = System.BitConverter.ToUInt32(recvbuf, len);
                len += 4;

                // Each raw award goes through the same _tAwardToDBRewardRuleItemData conversion
                // that the other award readers in this class use.
                DBRewardRuleItemData itemData = _tAwardToDBRewardRuleItemData(pbAward);
                awardItemData.AwardList.Add(itemData);
            }
            data.AwardList.Add(awardItemData);
        }
        data.ID = 6;
        DBMonthCard.Instance().SetData(data);
    }  

    /// <summary>
    /// Rebuilds the static weekendReChargeStatusCount list from count uints that follow the header,
    /// keeping their arrival order and casting each to int.
    /// </summary>
    public void  HandleAckNtyTotalChargeDay(byte[] recvbuf, int indent, NetSocket socket)
    {
        NtyTotalChargeDay info = new NtyTotalChargeDay();
        info = (NtyTotalChargeDay)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());
        if (0 != info.msgNote.uMsgErrno)
        {
            Debuger.LogWarning("HandleAckNtyTotalChargeDay Not Right" + info.msgNote.uMsgErrno);
            return;
        }

        int len = Marshal.SizeOf(info);
        // The list is cleared before the loop so that it holds only this reply's values; a count
        // of 0 leaves it empty.
        RechargeSumDayComponent.weekendReChargeStatusCount.Clear();
        for (int i = 0; i < info.count; ++i )
        {
            RechargeSumDayComponent.weekendReChargeStatusCount.Add((int)System.BitConverter.ToUInt32(recvbuf, len));
            len += 4;
        }
    }

    /// <summary>
    /// Decodes draw-card base data. Three uint id lists follow the header back to back, sized by
    /// NormalOneDBCount, NormalTenDBCount and VipDBCount in that order. Example: counts 2, 1 and 0
    /// put the one-draw ids at H and H+4, the ten-draw id at H+8, and no VIP ids.
    /// </summary>
    public void HandleAckDrawCardDataBack(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckMyDrawCardData data;
        data = new GSTAckMyDrawCardData();
        data = (GSTAckMyDrawCardData)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, data.GetType());

        if (0 != data.msgNote.uMsgErrno)
        {
            Debuger.LogWarning("HandleAckDrawCardDataBack Not Right" + data.msgNote.uMsgErrno);
            return;
        }
       
        int nOffSet = Marshal.SizeOf(data);
        List<uint> MyNormalOneCardDBID = new List<uint>();
        List<uint> MyNormalTenCardDBID = new List<uint>();
        List<uint> MyVipCardDBID = new List<uint>();

        for (int i = 0; i < data.NormalOneDBCount; ++i)
        {
            MyNormalOneCardDBID.Add(BitConverter.ToUInt32(recvbuf, nOffSet));
            nOffSet += 4;
        }

        for (int i = 0; i < data.NormalTenDBCount; ++i)
        {
            MyNormalTenCardDBID.Add(BitConverter.ToUInt32(recvbuf, nOffSet));
            nOffSet += 4;
        }

        for (int i = 0; i < data.VipDBCount; ++i)
        {
            MyVipCardDBID.Add(BitConverter.ToUInt32(recvbuf, nOffSet));
            nOffSet += 4;
        }

        // The window found here is used without a null check, so ChouJiangWnd must be obtainable
        // when this reply arrives. GetBaseDate receives the values before getBaseData is called on
        // the window.
        ChouJiangWnd wnd = GameApp.GetUIManager().GetWnd("ChouJiangWnd") as ChouJiangWnd;
        ChouJiangNormal.GetBaseDate(data.costNormal, data.costNormalTen, data.costVip, data.cdtime, data.remainTimes, data.NormalTxt, data.VipTxt, MyNormalOneCardDBID,
            MyNormalTenCardDBID, MyVipCardDBID, data.playerLevel, data.vipLevel, data.oneGoldCost, data.tenGoldCost);
        wnd.getBaseData();
    }

    /// <summary>
    /// Decodes a draw result. AwardCount TAward records follow the header; each is copied into a
    /// scratch buffer of Marshal.SizeOf(TAward) bytes, decoded, and converted for the window.
    /// </summary>
    public void HandleAckDrawCardBack(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckMyDrawCard data;
        data = new GSTAckMyDrawCard();
        data = (GSTAckMyDrawCard)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, data.GetType());

        if (0 != data.msgNote.uMsgErrno)
        {
            Debuger.LogWarning("GSTAckMyDrawCard Not Right" + data.msgNote.uMsgErrno);
            return;
        }

        // The incoming indent value is not read; the parameter is overwritten and serves as the
        // read offset from here on.
        indent = Marshal.SizeOf(data);

        int nTAwardSize = Marshal.SizeOf(typeof(TAward));
        byte[] strTAward = new byte[nTAwardSize];
        List<DBRewardRuleItemData> award = new List<DBRewardRuleItemData>();
        for(int i = 0; i < data.AwardCount; ++i)
        {
            TAward awardItem = new TAward();
            // Array.Copy throws if fewer than nTAwardSize bytes remain at the offset, which ends
            // the handler before the window is told.
            Array.Copy(recvbuf, indent, strTAward, 0, nTAwardSize);
            awardItem = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strTAward, awardItem.GetType());
            Debuger.Log((awardItem.m_nType + "##" + awardItem.m_nParam1 + "##" + awardItem.m_nParam2 + "##" + awardItem.m_nParam3));
            award.Add(_tAwardToDBRewardRuleItemData(awardItem));

            indent += nTAwardSize;
        }
        Debuger.Log(data.remainTimes + "ack.remainTimes" + data.myType);
        ChouJiangWnd wnd = GameApp.GetUIManager().GetWnd("ChouJiangWnd") as ChouJiangWnd;
        // As in the base-data handler, ChouJiangWnd must exist, because the cast result is used
        // directly.
        wnd.ResponeAward(award, data.cdTime, data.remainTimes,data.myType);
    }

    //recive shilianinfo from server
    public void HandleAckShilianinfoList_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Both error code 200 and any other non-zero code show notice 148 and return before the
        // stored Shilian data is touched.
        GSAckShilianinfoList data = (GSAckShilianinfoList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckShilianinfoList));
        if (data.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            return;
        }

        // Clearing runs before the size check, so a reply with m_uSize 0 still clears the data and
        // still sets MaxBuyShiLianCount.
        MiscData.Instance().ClearShiLianInfo();

        MiscData.Instance().MaxBuyShiLianCount = data.m_MaxCostTimes;

        if (data.m_uSize != 0)
        {
            int nOffSet = Marshal.SizeOf(data);

            int nShilianInfoSize = Marshal.SizeOf(typeof(ShilianInfo));
            byte[] strShilianInfo = new byte[nShilianInfoSize];
            // Records sit back to back after the header, one Marshal.SizeOf(ShilianInfo) apart,
            // and each is passed to SetShiLianInfo in turn.
            for (int i = 0; i < data.m_uSize; i++)
            {
                ShilianInfo info = new ShilianInfo();

                Array.Copy(recvbuf, nOffSet, strShilianInfo, 0, nShilianInfoSize);
                info = (ShilianInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strShilianInfo, info.GetType());

                MiscData.Instance().SetShiLianInfo(info);
                nOffSet += nShilianInfoSize;
            }
           
        }
    }

    /// <summary>
    /// Handles a Shilian reward reply. LoadingCallBack on SaoDangWnd runs before the error check,
    /// so it fires on failures too. The window must exist, or the call throws on null.
    /// </summary>
    public void HandleAckShilianReward_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckShilianReward data = (GSAckShilianReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckShilianReward));
        SaoDangWnd wnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
        wnd.LoadingCallBack();
        // Each known code maps to its own notice, and code 260 instead opens APRegainWnd. Every
        // error branch calls SimplyWaiting(false) before it returns, and unknown non-zero codes
        // fall back to notice 148.
        if (data.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            CommonFunc.SimplyWaiting(false);
            return;
        }
        else if (data.msgNote.uMsgErrno == 258)//MiscError.SHILIAN_ISCLEARANCEED
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("334", true, null);
            CommonFunc.SimplyWaiting(false);
            return;
        }
        else if (data.msgNote.uMsgErrno == 259)//MiscError.SHILIAN_TIMESEXHAUSTED
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("335", true, null);
            CommonFunc.SimplyWaiting(false);
            return;
        }
        else if (data.msgNote.uMsgErrno == 260)//MiscError.SHILAIN_NOTENOUGHAP
        {
            CommonFunc.SimplyWaiting(false);
            GameApp.GetUIManager().OpenWnd("APRegainWnd",true,true,eUILayer.MaxLayer);
            return;
        }
        else if (data.msgNote.uMsgErrno == 261)//MiscError.SHILIAN_THREESTARCANNOTUSETIMES
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("337", true, null);
            CommonFunc.SimplyWaiting(false);
            return;
        }
        else if (data.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            CommonFunc.SimplyWaiting(false);
            return;
        }

        // On success the record carried in the header is stored first. The award list is then
        // cleared and refilled from awardCount TAward records that follow the header.
        MiscData.Instance().SetShiLianInfo(data.info);

        MiscData.Instance().ClearShiLianAward();
        if (data.awardCount != 0)
        {
            int nOffSet = Marshal.SizeOf(data);

            int nTAwardSize = Marshal.SizeOf(typeof(TAward));
            byte[] strTAward = new byte[nTAwardSize];

            for (int i = 0; i < data.awardCount; ++i )
            {
                TAward info = new TAward();

                Array.Copy(recvbuf, nOffSet, strTAward, 0, nTAwardSize);
                info = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strTAward, info.GetType());

                MiscData.Instance().AddShiLianAward(_tAwardToDBRewardRuleItemData(info));
               
                nOffSet += nTAwardSize;
            }
            
        }
        
    }

    /// <summary>
    /// SimplyWaiting(false) runs before any branch, so every outcome ends the wait.
    /// </summary>
    public void HandleAckBuyShilian_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckBuyShilian data = (GSTAckBuyShilian)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSTAckBuyShilian));
        CommonFunc.SimplyWaiting(false);
        if (data.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno == 379)////MiscError.SHILIAN_BUYTIMESEXHASUTED
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("343", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            return;
        }
        // No record is read from the reply; the local copy for the window's current Shilian is
        // adjusted and stored back. Example: m_uCostTimes 2 and m_uRemainBuyTimes 3 become 3 and
        // 2, and m_uTimes becomes 0. The window must exist for its shiLianDbData.ID to be read.
        SaoDangWnd wnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
        ShilianInfo info = MiscData.Instance().GetShiLianInfo(wnd.shiLianDbData.ID);
        info.m_uTimes = 0;
        info.m_uCostTimes += 1;
        info.m_uRemainBuyTimes -= 1;
        MiscData.Instance().SetShiLianInfo(info);
        wnd.ReciveBuy();
    }

    /// <summary>
    /// Uses the same error mapping as the reward handler, but the wait is ended once up front
    /// instead of in each branch.
    /// </summary>
    public void HandleAckShilianMopup_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckShilianMopup data = (GSAckShilianMopup)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckShilianMopup));
        CommonFunc.SimplyWaiting(false);
        if (data.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno == 258)//MiscError.SHILIAN_ISCLEARANCEED
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("334", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno == 259)//MiscError.SHILIAN_TIMESEXHAUSTED
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("335", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno == 260)//MiscError.SHILAIN_NOTENOUGHAP
        {
            GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
            return;
        }
        else if (data.msgNote.uMsgErrno == 261)//MiscError.SHILIAN_THREESTARCANNOTUSETIMES
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("337", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null); 
            return;
        }

        // Only after a success does the header's record replace the stored one.
        MiscData.Instance().SetShiLianInfo(data.info);

        List<DBRewardRuleItemData> award_list = new List<DBRewardRuleItemData>();
        // The tail holds mopupCount groups; each group is a uint rule count followed by that many
        // TAward records, and all groups are flattened into one list. Example with record size S:
        // counts 2 and 1 give 3 awards and move the offset by 4+2S+4+S.
        if (data.mopupCount != 0)
        {
            int nOffSet = Marshal.SizeOf(data);

            int nTAwardSize = Marshal.SizeOf(typeof(TAward));
            byte[] strTAward = new byte[nTAwardSize];

            for (int i = 0; i < data.mopupCount; ++i)
            {
                uint ruleCount = BitConverter.ToUInt32(recvbuf, nOffSet);
                nOffSet += 4;
                for (int j = 0; j < ruleCount; ++j )
                {
                     TAward info = new TAward();
                    Array.Copy(recvbuf, nOffSet, strTAward, 0, nTAwardSize);
                    info = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strTAward, info.GetType());
                    award_list.Add(_tAwardToDBRewardRuleItemData(info));

                    nOffSet += nTAwardSize;
                }
            }
        }

        // ActiveRewardWnd.Instance is used right after OpenWnd, so the open call must make that
        // instance available. The localized UILocal text 10422 and the flattened awards go to Show
        // with the Blue style.
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd",true,true, eUILayer.MaxLayer);
        string tmpStr = GameApp.GetLocalization().GetText("UILocal", "10422");
        ActiveRewardWnd.Instance.Show(tmpStr, award_list, ActiveRewardWnd.WinStyle.Blue);

        // ReciveBuy on SaoDangWnd is reused here after a successful mopup, as it is after a
        // purchase.
        SaoDangWnd wnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
        wnd.ReciveBuy();
    }

    /// <summary>
    /// Logs the raw error code and explore count before any check, then ends the wait. Codes 262,
    /// 263 and 77 each have their own notice, and other non-zero codes show 148.
    /// </summary>
    public void HandleAckBuyExporePoint_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckBuyExporePoint data = (GSAckBuyExporePoint)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckBuyExporePoint));
        Debuger.Log("HandleAckBuyExporePoint_GS:" + data.msgNote.uMsgErrno + " explore point : " + data.uExploreTimes);
        CommonFunc.SimplyWaiting(false);
        if (data.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno == 262)//MiscError.SHILIAN_EXPLORETIMESEXHAUSTED
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("339", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno == 263)//MiscError.SHILIAN_THREESTARCANNOTBUYEXPLORE
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("342", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno == 77)//MiscError.SYSTEM_NOTENOUGHCASH
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("340", true, null);
            return;
        }
        else if (data.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            return;
        }
        // ExplorePoint takes the server's value as it is rather than being incremented, and notice
        // 341 follows.
        GameApp.GetMainRole().ExplorePoint = data.uExploreTimes;
        GameApp.GetUIManager().PopNotifyMessageWnd("341", true, null);
    }

    /// <summary>
    /// On error, a notice is built from the raw code text and WaitingWnd is closed if it is open.
    /// GetWnd's result is used directly, so WaitingWnd must be obtainable. Only a success reaches
    /// ReciveGetThisDay.
    /// </summary>
    public void HandleAckDoTotalChargeDay(byte[] recvbuf, int indent, NetSocket socket)
    {
        AckDoTotalChargeDay info = new AckDoTotalChargeDay();
        info = (AckDoTotalChargeDay)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());
        if (0 != info.msgNote.uMsgErrno)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("HandleAckDoTotalChargeDay ErrorCode" + info.msgNote.uMsgErrno.ToString(), true, null);
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }
            
            return;
        }
        RechargeSumDayComponent.Instance.ReciveGetThisDay();
    }

    /// <summary>
    /// Builds the seven-day login table. After the header come awardCount day entries, each a uint
    /// rule count followed by that many TAward records. All of them are read through _TryCopy with
    /// len passed by ref, so the offset can carry from one call to the next.
    /// </summary>
    public void HandleAckSevenDayConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckSenvenDayConf info;
        info = new GSTAckSenvenDayConf();
        info = (GSTAckSenvenDayConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());
        if (0 != info.msgNote.uMsgErrno)
        {
            Debuger.LogWarning("HandleAckSevenDayConf Not Right");
            return;
        }

        int len = Marshal.SizeOf(info);

        DB7DayLoginData pbSevenDayData = new DB7DayLoginData();
        uint awardCount = 0;
        _TryCopy(recvbuf, ref len, ref awardCount);

        for(int i = 0; i < awardCount; ++i)
        {
            DB7DayLoginItemData pbDayData = new DB7DayLoginItemData();
            // Days are keyed from 1, so i = 0 gives day 1. The byte cast wraps past 255, so a
            // 256th entry would land on key 0.
            byte day = (byte)(i + 1);
            pbDayData.Day = day;
            uint ruleCount = 0;
            _TryCopy(recvbuf, ref len, ref ruleCount);

            for (int j = 0; j < ruleCount; ++j)
            {
                TAward awardItem = new TAward();
                _TryCopy(recvbuf, ref len, ref awardItem);

                DBRewardRuleItemData awardData = _tAwardToDBRewardRuleItemData(awardItem);
                pbDayData.Awards.Add(awardData); 
            }
            pbSevenDayData.Dic[day] = (pbDayData);
        }
        DBSenveDaynew.Instance().SetData(pbSevenDayData);
    }

    /// <summary>
    /// 处理饰品配置
    /// </summary>
    public void HandleGSTOrnamentConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        // info.size OrnamentMsg records follow the header back to back. Every field of each record
        // is copied into an OrnamentData and added to CardDegreeData in arrival order.
        GSTOrnamentConf info = new GSTOrnamentConf();
        info = (GSTOrnamentConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());

        int len = Marshal.SizeOf(info);
        for (int i = 0; i < info.size; ++i)
        {
            OrnamentMsg msg = new OrnamentMsg();
            int msgLen = Marshal.SizeOf(msg);
            byte[] strMsg = new byte[msgLen];

            Array.Copy(recvbuf, len, strMsg, 0, msgLen);
            msg = (OrnamentMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strMsg, msg.GetType());
            len += msgLen;

            OrnamentData data = new OrnamentData();
            data.ID = msg.ID;
            data.LocalID = msg.LocalID;
            data.Rank = msg.Rank;
            data.HPAdd = msg.HPAdd;
            data.ATKAdd = msg.ATKAdd;
            data.IconName = msg.IconName;
            data.RimName = msg.RimName;

            CardDegreeData.Instance().AddOrnameentData(data);
        }

    }
    /// <summary>
    /// 处理饰品套装配置
    /// </summary>
    public void HandleGSTOrnamentSuitConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Uses the same layout as the ornament list. Each OrnamentSuitMsg maps to OrnamentSuitData
        // with its six ornament ids and six open levels.
        GSTOrnamentSuitConf info = new GSTOrnamentSuitConf();
        info = (GSTOrnamentSuitConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());

        int len = Marshal.SizeOf(info);
        for (int i = 0; i < info.size; ++i)
        {
            OrnamentSuitMsg msg = new OrnamentSuitMsg();
            int msgLen = Marshal.SizeOf(msg);
            byte[] strMsg = new byte[msgLen];

            Array.Copy(recvbuf, len, strMsg, 0, msgLen);
            msg = (OrnamentSuitMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strMsg, msg.GetType());
            len += msgLen;

            OrnamentSuitData data = new OrnamentSuitData();
            data.ID = msg.ID;
            data.OrnID1 = msg.OrnID1;
            data.OrnID2 = msg.OrnID2;
            data.OrnID3 = msg.OrnID3;
            data.OrnID4 = msg.OrnID4;
            data.OrnID5 = msg.OrnID5;
            data.OrnID6 = msg.OrnID6;
            data.OpenLevel1 = msg.OpenLevel1;
            data.OpenLevel2 = msg.OpenLevel2;
            data.OpenLevel3 = msg.OpenLevel3;
            data.OpenLevel4 = msg.OpenLevel4;
            data.OpenLevel5 = msg.OpenLevel5;
            data.OpenLevel6 = msg.OpenLevel6;

            CardDegreeData.Instance().AddOrnamentSuitData(data);
        }
    }
    /// <summary>
    /// 处理升阶消耗
    /// </summary>
    public void HandleDegreeCostConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        // info.size DegreeCostConf records follow the header. Their lower-case fields level,
        // money, rank and cardLevel map onto the capitalized DegreeCostData properties.
        GSTDegreeCostMsg info = new GSTDegreeCostMsg();
        info = (GSTDegreeCostMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());

        int len = Marshal.SizeOf(info);
        for (int i = 0; i < info.size; ++i)
        {
            DegreeCostConf msg = new DegreeCostConf();
            int msgLen = Marshal.SizeOf(msg);
            byte[] strMsg = new byte[msgLen];

            Array.Copy(recvbuf, len, strMsg, 0, msgLen);
            msg = (DegreeCostConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strMsg, msg.GetType());
            len += msgLen;

            DegreeCostData data = new DegreeCostData();
            data.Level = msg.level;
            data.Money = msg.money;
            data.Rank = msg.rank;
            data.CardLevel = msg.cardLevel;

            CardDegreeData.Instance().AddDegreeCostData(data);
        }
    }
    /// <summary>
    /// 处理卡牌配置
    /// </summary>
    public void HandleCardDegreeConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        // info.size CardDegreeLevelMsg records follow the header. Each holds ten HP and ten ATK
        // additions, ten degree triples of level, type and value, and suit ids 0 to 9, all copied
        // field by field.
        GSTCardDegreeConf info = new GSTCardDegreeConf();
        info = (GSTCardDegreeConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());

        int len = Marshal.SizeOf(info);
        for (int i = 0; i < info.size; ++i)
        {
            CardDegreeLevelMsg msg = new CardDegreeLevelMsg();
            int msgLen = Marshal.SizeOf(msg);
            byte[] strMsg = new byte[msgLen];

            Array.Copy(recvbuf, len, strMsg, 0, msgLen);
            msg = (CardDegreeLevelMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strMsg, msg.GetType());
            len += msgLen;

            CardDegreeLevelData data = new CardDegreeLevelData();
            data.CardID = msg.CardID;
            data.HPAdd1 = msg.HPAdd1;
            data.HPAdd2 = msg.HPAdd2;
            data.HPAdd3 = msg.HPAdd3;
            data.HPAdd4 = msg.HPAdd4;
            data.HPAdd5 = msg.HPAdd5;
            data.HPAdd6 = msg.HPAdd6;
            data.HPAdd7 = msg.HPAdd7;
            data.HPAdd8 = msg.HPAdd8;
            data.HPAdd9 = msg.HPAdd9;
            data.HPAdd10 = msg.HPAdd10;
            data.ATKAdd1 = msg.ATKAdd1;
            data.ATKAdd2 = msg.ATKAdd2;
            data.ATKAdd3 = msg.ATKAdd3;
            data.ATKAdd4 = msg.ATKAdd4;
            data.ATKAdd5 = msg.ATKAdd5;
            data.ATKAdd6 = msg.ATKAdd6;
            data.ATKAdd7 = msg.ATKAdd7;
            data.ATKAdd8 = msg.ATKAdd8;
            data.ATKAdd9 = msg.ATKAdd9;
            data.ATKAdd10 = msg.ATKAdd10;
            data.DegLv1 = msg.DegLv1;
            data.DegType1 = msg.DegType1;
            data.DegValue1 = msg.DegValue1;
            data.DegLv2 = msg.DegLv2;
            data.DegType2 = msg.DegType2;
            data.DegValue2 = msg.DegValue2;
            data.DegLv3 = msg.DegLv3;
            data.DegType3 = msg.DegType3;
            data.DegValue3 = msg.DegValue3;
            data.DegLv4 = msg.DegLv4;
            data.DegType4 = msg.DegType4;
            data.DegValue4 = msg.DegValue4;
            data.DegLv5 = msg.DegLv5;
            data.DegType5 = msg.DegType5;
            data.DegValue5 = msg.DegValue5;
            data.DegLv6 = msg.DegLv6;
            data.DegType6 = msg.DegType6;
            data.DegValue6 = msg.DegValue6;
            data.DegLv7 = msg.DegLv7;
            data.DegType7 = msg.DegType7;
            data.DegValue7 = msg.DegValue7;
            data.DegLv8 = msg.DegLv8;
            data.DegType8 = msg.DegType8;
            data.DegValue8 = msg.DegValue8;
            data.DegLv9 = msg.DegLv9;
            data.DegType9 = msg.DegType9;
            data.DegValue9 = msg.DegValue9;
            data.DegLv10 = msg.DegLv10;
            data.DegType10 = msg.DegType10;
            data.DegValue10 = msg.DegValue10;
            data.SuitID0 = msg.SuitID0;
            data.SuitID1 = msg.SuitID1;
            data.SuitID2 = msg.SuitID2;
            data.SuitID3 = msg.SuitID3;
            data.SuitID4 = msg.SuitID4;
            data.SuitID5 = msg.SuitID5;
            data.SuitID6 = msg.SuitID6;
            data.SuitID7 = msg.SuitID7;
            data.SuitID8 = msg.SuitID8;
            data.SuitID9 = msg.SuitID9;

            CardDegreeData.Instance().AddCardDegreeLevelData(data);
        }
    }
    /// <summary>
    /// 处理饰品属性
    /// </summary>
    public void HandleGSNtyOrnament(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Reads three sections in a fixed order, each right after the previous one. The first is
        // info.size OrnamentPropertyMsg records; the second is a uint count and that many
        // CardOrnamentPropertyMsg records. The third is another uint count and that many
        // CardOrnamentItemMsg records, each followed at once by its own msg.size
        // OrnamentPropertyMsg records.
        GSNtyOrnament info = new GSNtyOrnament();
        info = (GSNtyOrnament)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());

        int len = Marshal.SizeOf(info);
        for (int i = 0; i < info.size; ++i)
        {
            OrnamentPropertyMsg msg = new OrnamentPropertyMsg();
            int msgLen = Marshal.SizeOf(msg);
            byte[] strMsg = new byte[msgLen];

            Array.Copy(recvbuf, len, strMsg, 0, msgLen);
            msg = (OrnamentPropertyMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strMsg, msg.GetType());
            len += msgLen;

            OrnamentProperty data = new OrnamentProperty();
            data.UUID = msg.UUID;
            data.DBID = msg.DBID;
            data.POS = msg.POS;

            CardDegreeData.Instance().AddOrnamentProperty(data);
        }

        // The second section's count is not in the header; it is the 4 bytes right after the first
        // section, decoded through BytesToStruct as a uint.
        uint afterCount = 0;
        int afterLen = Marshal.SizeOf(typeof(uint));
        byte[] strafter = new byte[afterLen];

        Array.Copy(recvbuf, len, strafter, 0, afterLen);
        afterCount = (uint)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strafter, afterCount.GetType());
        len += afterLen;
        for (int i = 0; i < afterCount; ++i)
        {
            CardOrnamentPropertyMsg msg = new CardOrnamentPropertyMsg();
            int msgLen = Marshal.SizeOf(msg);
            byte[] strMsg = new byte[msgLen];

            Array.Copy(recvbuf, len, strMsg, 0, msgLen);
            msg = (CardOrnamentPropertyMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strMsg, msg.GetType());
            len += msgLen;

            CardOrnamentProperty data = new CardOrnamentProperty();
            data.cardDBID = msg.cardDBID;
            data.CardDegree = msg.CardDegree;

            CardDegreeData.Instance().AddCardOrnamentProperty(data);
        }

        // The third count sits right after the card-degree records, so the two loops above must
        // consume exactly their own records first.
        uint beforeCount = 0;
        int beforeLen = Marshal.SizeOf(typeof(uint));
        byte[] strbefore = new byte[beforeLen];

        Array.Copy(recvbuf, len, strbefore, 0, beforeLen);
        beforeCount = (uint)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strbefore, beforeCount.GetType());
        len += beforeLen;
        for (int i = 0; i < beforeCount; ++i)
        {
            CardOrnamentItemMsg msg = new CardOrnamentItemMsg();
            int msgLen = Marshal.SizeOf(msg);
            byte[] strMsg = new byte[msgLen];

            Array.Copy(recvbuf, len, strMsg, 0, msgLen);
            msg = (CardOrnamentItemMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strMsg, msg.GetType());
            len += msgLen;

            CardOrnamentItem data = new CardOrnamentItem();
            data.cardDBID = msg.cardDBID;

            for (int j = 0; j < msg.size; ++j)
            {
                OrnamentPropertyMsg mMsg = new OrnamentPropertyMsg();
                int mMsgLen = Marshal.SizeOf(mMsg);
                byte[] strmMsg = new byte[mMsgLen];

                Array.Copy(recvbuf, len, strmMsg, 0, mMsgLen);
                mMsg = (OrnamentPropertyMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strmMsg, mMsg.GetType());
                len += mMsgLen;

                OrnamentProperty mdata = new OrnamentProperty();
                mdata.UUID = mMsg.UUID;
                mdata.DBID = mMsg.DBID;
                mdata.POS = mMsg.POS;

                data.cardItems.Add(mdata);
            }

            CardDegreeData.Instance().AddmCardOrnamentItem(data);
        }
    }

    /// <summary>
    /// 处理卡牌等级
    /// </summary>
    public void HandleNtyCardHistoryHighestLevel(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Code 200 and any other non-zero code both show notice 148, without touching the stored
        // levels.
        NtyCardHistoryHighestLevel info = (NtyCardHistoryHighestLevel)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(NtyCardHistoryHighestLevel));
        if (info.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            return;
        }

        if (info.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
            return;
        }

        // Clearing runs before the count check, so even a reply with count 0 clears the stored
        // levels.
        CardData.Instance().ClearCardHighestLevel();
        if (info.count != 0)
        {
            int nOffSet = Marshal.SizeOf(info);

            int nCHHLSize = Marshal.SizeOf(typeof(CardHistoryHighestLevel));
            byte[] strCHHLData = new byte[nCHHLSize];

            // Each CardHistoryHighestLevel record is Marshal.SizeOf of that type long; only its
            // cardDBID and level reach CardData.
            for (int i = 0; i < info.count; ++i)
            {
                CardHistoryHighestLevel data = new CardHistoryHighestLevel();

                Array.Copy(recvbuf, nOffSet, strCHHLData, 0, nCHHLSize);
                data = (CardHistoryHighestLevel)CLIENT_PROTOCOL_DEFINE.BytesToStruct(strCHHLData, data.GetType());

                CardData.Instance().SetCardHighestLevel(data.cardDBID, data.level);

                nOffSet += nCHHLSize;
            }
        }
    }
} //class
