/*
 * Decodes server replies and notifications for goods exchange, collection config, double diamond,
 * week and month cards, recharge and consume ranks, level awards, continuous recharge and the
 * turntable, and writes the results into singleton data stores or open windows. Each handler maps
 * the start of recvbuf onto a header struct with CLIENT_PROTOCOL_DEFINE.BytesToStruct, and most
 * handlers stop early when msgNote.uMsgErrno is not success. Variable-length tails begin at
 * Marshal.SizeOf(header). They are walked with a running offset that is passed by ref through the
 * _TryCopy overloads and _TryCopyAwardArray. Reads must follow the byte order the server writes,
 * because one misplaced read shifts every later field.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using UnityEngine;
using uint64 = System.UInt64;
using BYTE = System.Byte;
using System.Collections.Generic;


public partial class ClientProtocolMgr
{


    /// <summary>
    /// Handles the reply to a goods exchange request. On failure it maps known error codes to
    /// localized text and shows a popup; on success it reports the row to CollectionActivityData.
    /// In both cases it then closes the waiting window.
    /// </summary>
    public void HandleGSTAckDoGoodsExchange(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckDoGoodsExchange ack = new GSTAckDoGoodsExchange();
        // The instance created on the previous line only supplies the target type; BytesToStruct
        // builds the struct from the leading bytes of recvbuf.
        ack = (GSTAckDoGoodsExchange)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            // An error code outside the five checked below leaves errorText as string.Empty, and
            // that empty text is still passed to the popup.
            string errorText = string.Empty;
            if (ack.msgNote.uMsgErrno == (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_GOODS_NOT_ENOUGH)
            {
                errorText = GameApp.GetLocalization().GetText("UILocal", 60537);
            }
            else if (ack.msgNote.uMsgErrno == (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_EXCHANGENUM_NOT_ONCE)
            {
                errorText = GameApp.GetLocalization().GetText("UILocal", 60538);
            }
            else if (ack.msgNote.uMsgErrno == (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_EXCHANGENUM_NOT_EVERYDAY)
            {
                errorText = GameApp.GetLocalization().GetText("UILocal", 60539);
            }
            else if (ack.msgNote.uMsgErrno == (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_EXCHANGENUM_NOT_FOREVER)
            {
                errorText = GameApp.GetLocalization().GetText("UILocal", 60540);
            }
            else if (ack.msgNote.uMsgErrno == (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_ADD_ERROR)
            {
                errorText = GameApp.GetLocalization().GetText("UILocal", 60541);
            }

            GameApp.GetUIManager().PopNotifyMessageWnd(errorText, true, null);
        }
        else
        {
            CollectionActivityData.Instance.UpdateSuccess((uint)ack.rowID);
        }

        // This runs after both branches, so the waiting window closes whether the exchange
        // succeeded or failed. The cast result is dereferenced directly, so the UI manager must
        // return a WaitingWnd for this name.
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        { 
                wnd.CloseWnd();
        }
    }


    /// <summary>
    /// Per-row exchange counts follow the fixed header as rowCount pairs of uint32 (rowId, exchangeCount).
    /// Each pair takes 8 bytes, so 3 rows take 24 bytes past the header.
    /// </summary>
    public void HandleAckGoodsExchange( byte[] recvbuf, int indent, NetSocket socket)
    {
        NtyGoodsExchange ack = new NtyGoodsExchange();
        ack = (NtyGoodsExchange)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            // Returning here means no exchange state is updated from an error reply.
            Debuger.LogWarning("HandleAckGoodsExchange Not Right");
            return;
        }

        // Marshal.SizeOf returns the marshaled size of the header struct, padding included, so the
        // pair list is read starting immediately after it.
        int offset = Marshal.SizeOf(ack);
        for(int i = 0; i < ack.rowCount; i++)
        {
            // BitConverter reads in the host's byte order.
            uint rowId = System.BitConverter.ToUInt32(recvbuf, offset);
            offset += 4;

            uint exchangeCount = System.BitConverter.ToUInt32(recvbuf, offset);
            offset += 4;

            // Each pair is forwarded separately. A rowCount of zero makes no calls.
            CollectionActivityData.Instance.AddExchangeState(rowId, exchangeCount);
        }

    }

    /// <summary>
    /// Reads rowCount exchange configs. Each one is four uint32 values (rowId, type, count, goods
    /// award count), then that many awards, then a uint32 exchange award count, then that many
    /// awards. Each award here is four uint32 values, 16 bytes. Example: a row with 2 goods awards
    /// and 1 exchange award takes 16 + 32 + 4 + 16 = 68 bytes, so the next row starts 68 bytes
    /// later.
    /// </summary>
    public void HandleAckCollectionConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckGoodsExchangeConf ack = new GSTAckGoodsExchangeConf();
        ack = (GSTAckGoodsExchangeConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            Debuger.LogWarning("HandleAckCollectionConf Not Right");
            return;
        }

        // The rows follow the marshaled header directly, so the offset starts at its size.
        int offset = Marshal.SizeOf(ack);
        
        for(int i = 0; i < ack.rowCount; i++)
        {
            GoodsExchangeConf config = new GoodsExchangeConf();
            uint rowId = System.BitConverter.ToUInt32(recvbuf, offset);
            offset += 4;
            uint type = System.BitConverter.ToUInt32(recvbuf, offset);
            offset += 4;
            uint count = System.BitConverter.ToUInt32(recvbuf, offset);
            offset += 4;
            // BodySize is the only length marker for the GoodItem awards, so it must be read
            // before them.
            uint BodySize = System.BitConverter.ToUInt32(recvbuf, offset);
            offset += 4;
            
            config.rowID = rowId;
            config.type = type;
            config.count = count;

            for (int j = 0; j < BodySize; j++)
            {
                TAward award = new TAward();
                // Each award is read by hand as m_nType and then m_nParam1 to m_nParam3, in the
                // same order as the wire layout. It is then converted with
                // _tAwardToDBRewardRuleItemData.
                award.m_nType = System.BitConverter.ToUInt32(recvbuf, offset);
                offset += 4;
                award.m_nParam1 = System.BitConverter.ToUInt32(recvbuf, offset);
                offset += 4;
                award.m_nParam2 = System.BitConverter.ToUInt32(recvbuf, offset);
                offset += 4;
                award.m_nParam3 = System.BitConverter.ToUInt32(recvbuf, offset);
                offset += 4;
                DBRewardRuleItemData newdata = _tAwardToDBRewardRuleItemData(award);
                config.GoodItem.Add(newdata);
            }

            // The offset reaches this count only after every GoodItem award has been consumed. A
            // wrong BodySize therefore makes this value come from the middle of an award.
            uint head = System.BitConverter.ToUInt32(recvbuf, offset);
            offset += 4;

            for (int j = 0; j < head; j++)
            {
                TAward award = new TAward();
                award.m_nType = System.BitConverter.ToUInt32(recvbuf, offset);
                offset += 4;
                award.m_nParam1 = System.BitConverter.ToUInt32(recvbuf, offset);
                offset += 4;
                award.m_nParam2 = System.BitConverter.ToUInt32(recvbuf, offset);
                offset += 4;
                award.m_nParam3 = System.BitConverter.ToUInt32(recvbuf, offset);
                offset += 4;
                DBRewardRuleItemData newdata = _tAwardToDBRewardRuleItemData(award);
                config.ExchangeItem.Add(newdata);
            }

            // The filled config is handed to the store keyed by its rowID, after both award lists
            // are complete.
            CollectionActivityData.Instance.AddCollectionConf(config.rowID, config);
        }
    }

    /// <summary>
    /// Copies the eight reply fields into the DoubleDiamond singleton's DoubleDiamondConf in place,
    /// so each successful reply overwrites the previous values. An error reply leaves them
    /// untouched.
    /// </summary>
    public void HandleAckDoubleDiamondConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckDoubleDiamondConf ack = new GSTAckDoubleDiamondConf();
        ack = (GSTAckDoubleDiamondConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            Debuger.LogWarning("HandleAckDoubleDiamondConf Not Right");
            return;
        }

        DoubleDiamond.Instance.DoubleDiamondConf.vip = ack.vip;
        DoubleDiamond.Instance.DoubleDiamondConf.weekvip = ack.weekvip;
        DoubleDiamond.Instance.DoubleDiamondConf.show = ack.show;
        DoubleDiamond.Instance.DoubleDiamondConf.playerlevel = ack.playerlevel;
        DoubleDiamond.Instance.DoubleDiamondConf.monthvip = ack.monthvip;
        DoubleDiamond.Instance.DoubleDiamondConf.diamond = ack.diamond;
        DoubleDiamond.Instance.DoubleDiamondConf.day = ack.day;
        DoubleDiamond.Instance.DoubleDiamondConf.buyID = ack.buyID;
    }

    /// <summary>
    /// Reads two card configs back to back after the header. The first is stored as the Week card
    /// and the second as the Month card. Both calls share one offset, so the order of the calls
    /// decides which bytes become which card.
    /// </summary>
    public void HandleGSTAckWeekMonthVipConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckWeekMonthVipConf ack = new GSTAckWeekMonthVipConf();
        ack = (GSTAckWeekMonthVipConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right");
            return;
        }

        int offset = System.Runtime.InteropServices.Marshal.SizeOf(ack);

        DBMonthCardItemData buy2Data = new DBMonthCardItemData();
        // This overload consumes the whole variable-length card block, including three award
        // arrays. On return, offset points at the second card.
        _TryCopy(recvbuf,ref offset, ref buy2Data);
        // The ID is set after parsing and is not read from the buffer. Only the call order links a
        // block to the Week or Month card.
        buy2Data.ID = (int)MonthCardTypeEnum.Week;
        DBMonthCard.Instance().SetData(buy2Data);

        DBMonthCardItemData buy4Data = new DBMonthCardItemData();
        _TryCopy(recvbuf, ref offset, ref buy4Data);
        buy4Data.ID = (int)MonthCardTypeEnum.Month;
        DBMonthCard.Instance().SetData(buy4Data);
    }

    /// <summary>
    /// Builds a new RoleMonthCardData from the nine status fields in the reply (everyday, now and
    /// someday, three of each). It replaces RoleMonthCard's data with that object.
    /// </summary>
    public void HandleGSTNtyWeekMonthVip(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTNtyWeekMonthVip ack = new GSTNtyWeekMonthVip();
        ack = (GSTNtyWeekMonthVip)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right");
            return;
        }

        RoleMonthCardData data = new RoleMonthCardData();
        data.everydayStatus1= ack.everydayStatus1;
        data.everydayStatus2 = ack.everydayStatus2;
        data.everydayStatus3 = ack.everydayStatus3;
        data.nowStatus1 = ack.nowStatus1;
        data.nowStatus2 = ack.nowStatus2;
        data.nowStatus3 = ack.nowStatus3;
        data.somedayStatus1 = ack.somedayStatus1;
        data.somedayStatus2 = ack.somedayStatus2;
        data.somedayStatus3 = ack.somedayStatus3;

        RoleMonthCard.Instance().SetData(data);
    }

    /// <summary>
    /// Reads ack.count OpenCardRank records after the header and turns them into recharge rank
    /// entries. Rank comes from position: the first record becomes rank 1, the second rank 2, and
    /// so on.
    /// </summary>
    public void HandleGSTNtyTotalChargeRank(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTNtyLimitActiRank ack = new GSTNtyLimitActiRank();
        ack = (GSTNtyLimitActiRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            Debuger.LogWarning("HandleGSTNtyTotalChargeRank Not Right");
            return;
        }

        int offset = System.Runtime.InteropServices.Marshal.SizeOf(ack);

        List<DBCumulativeRechargeRankData> ranks = new List<DBCumulativeRechargeRankData>();
        for(int i = 0;i<ack.count;i++)
        {
            OpenCardRank rank = new OpenCardRank();
            _TryCopy(recvbuf, ref offset, ref rank);

            DBCumulativeRechargeRankData data = new DBCumulativeRechargeRankData();
            // The record's openCardNum field is stored as the entry's Money.
            data.Money = rank.openCardNum;
            data.Name = rank.userName;
            data.Rank = (uint)(i + 1);
            Debuger.Log("ack._TryCopy:"+ data.Money+","+ data.Name+","+data.Rank);
            ranks.Add(data);
        }

        // The list is stored under the actID from the reply. The consume rank handler below uses a
        // fixed activity type instead.
        RoleCumulativeRechargeRank.Instance().SetRankData(ack.actID, ranks);
    }

    /// <summary>
    /// Uses the same GSTNtyLimitActiRank layout as the recharge rank handler: ack.count
    /// OpenCardRank records ranked by position.
    /// </summary>
    public void HandleGSTNtyTotalConsumeRank(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTNtyLimitActiRank ack = new GSTNtyLimitActiRank();
        ack = (GSTNtyLimitActiRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            Debuger.LogWarning("HandleGSTNtyTotalConsumeRank Not Right");
            return;
        }

        int offset = System.Runtime.InteropServices.Marshal.SizeOf(ack);

        List<DBCumulativeConsumeRankData> ranks = new List<DBCumulativeConsumeRankData>();
        for (int i = 0; i < ack.count; i++)
        {
            OpenCardRank rank = new OpenCardRank();
            _TryCopy(recvbuf, ref offset, ref rank);

            DBCumulativeConsumeRankData data = new DBCumulativeConsumeRankData();
            data.Money = rank.openCardNum;
            data.Name = rank.userName;
            data.Rank = (uint)(i + 1);
            ranks.Add(data);
        }

        // The key is the fixed ActType_ConsumeRank value, not ack.actID, so every consume rank
        // reply replaces the same entry.
        RoleCumulativeConsumRank.Instance().SetRankData((int)ActivityPeriodType.ActType_ConsumeRank, ranks);
    }

    /// <summary>
    /// Reads ack.count single status bytes after the header. Entry i is reported to SetLeveAward at
    /// index i, and only a status of 0 passes true.
    /// </summary>
    public void HandleGSNtyActLevelAward(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSNtyActLevelAward ack = new GSNtyActLevelAward();
        ack = (GSNtyActLevelAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint) MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            Debuger.LogWarning("GSNtyActLevelAward Not Right");
            return;
        }

        int offset = System.Runtime.InteropServices.Marshal.SizeOf(ack);

        for (int i = 0; i < ack.count; i++)
        {
            byte status = 0;
            // The BYTE overload advances the offset by exactly one byte per entry, so entries are
            // packed with no padding between them.
            _TryCopy(recvbuf, ref offset, ref status);
            RoleLevelUpReward.Instance().SetLeveAward(i, status == 0);
            // SetData runs once per entry with that entry's raw status. With several entries, the
            // last call carries the last status.
            RoleLevelUpReward.Instance().SetData(status, LEVELUP_REWARD_TYPE.LEVELUP_REWARD_TYPE_REWARD);
        }
    }

    /// <summary>
    /// Copies the eligibility fields into RepeatedlyRechargeConf. It then reads a count-prefixed
    /// award array located right after the header.
    /// </summary>
    public void HandleGSTAckContinuousChargeConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckContinuousChargeConf ack = new GSTAckContinuousChargeConf();
        ack = (GSTAckContinuousChargeConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            Debuger.LogWarning("HandleGSTAckContinuousChargeStatus Not Right");
            return;
        }

        RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.buyID = ack.buy;
        RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.day = ack.day;
        RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.monthvip = ack.monthvip;
        RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.playerlevel = ack.playerlevel;
        RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.vip = ack.vip;
        RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.weekvip = ack.weekvip;

        int offset = Marshal.SizeOf(ack);
        List<TAward> rewards = new List<TAward>();
        _TryCopyAwardArray(recvbuf, ref offset, ref rewards);
        // _TryCopyAwardArray appends rather than replaces. Clearing the stored list first keeps a
        // repeated config reply from doubling the rewards.
        RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.rewards.Clear();
        for(int i = 0; i < rewards.Count; i++)
        {
            DBRewardRuleItemData reward = _tAwardToDBRewardRuleItemData(rewards[i]);
            RepeatedlyRecharge.Instance.RepeatedlyRechargeConf.rewards.Add(reward);
        }
    }

    public void HandleGSTAckContinuousChargeStatus(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetContinuousChargeStatus ack = new GSAckGetContinuousChargeStatus();
        ack = (GSAckGetContinuousChargeStatus)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            Debuger.LogWarning("HandleGSTAckContinuousChargeStatus Not Right");
            return;
        }

        // Stores the number of completed days, the claim state and the day's recharge value on the
        // singleton before any UI refresh, so the refresh reads the new values.
        RepeatedlyRecharge.Instance.ComplateDays = ack.continuousChargeCnt;

        RepeatedlyRecharge.Instance.GotState = ack.m_state;

        RepeatedlyRecharge.Instance.DayRechargeCount = ack.continuousChargeValue;

        ActivitiesWnd wnd = GameApp.GetUIManager().GetWnd("ActivitiesWnd") as ActivitiesWnd;

        // The component is refreshed only when the activities window exists, is open and has the
        // recharge component. Otherwise only the stored values change.
        if(wnd != null && wnd.IsOpen() && wnd._repeatedlyRechargeComponent!=null)
        {
            wnd._repeatedlyRechargeComponent.UpdateGotState();
        }
    }

    public void HandleGSAckTReqGetThisDayContinuousCharge(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The waiting window is closed before the error check, so it also closes when the reply
        // carries an error. The cast result is dereferenced without a null check.
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if(wnd.IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }

        GSAckGetThisDayContinuousCharge ack = new GSAckGetThisDayContinuousCharge();
        ack = (GSAckGetThisDayContinuousCharge)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            Debuger.LogWarning("HandleGSTAckContinuousChargeStatus Not Right" + ack.msgNote.uMsgErrno);
            return;
        }

        /*
         *0是请求成功,1是奖励领取成功,2是领取次数已经到达上线
         */
        if (ack.IsSuccess == (uint)EmResultCode.emResultCode_Succeed)
        {
            // A successful claim shows the reward only if the activities window and its recharge
            // component are open. A result code other than the two checked here produces no
            // visible reaction.
            ActivitiesWnd activitiesWnd = GameApp.GetUIManager().GetWnd("ActivitiesWnd") as ActivitiesWnd;
            if (activitiesWnd != null && activitiesWnd.IsOpen() && activitiesWnd._repeatedlyRechargeComponent != null)
            {
                activitiesWnd._repeatedlyRechargeComponent.ShowReward();
            }
        }
        else if(ack.IsSuccess == (uint)EmResultCode.emResultCode_Fault1)
        {
            string message = GameApp.GetLocalization().GetText("UILocal", "50192");
            GameApp.GetUIManager().PopNotifyMessageWnd(message, true, null);
        }

    }

    /// <summary>
    /// Reads one card block in this fixed order: a WeekMonthVipBody, the everyday award array, the
    /// one-time award array, a uint day count, and the first-days award array. All five parts are
    /// always consumed, so the offset ends at the next block. AwardList gets the EveryDay and Once
    /// entries, plus a FisrtDays entry only when the day count is above zero.
    /// </summary>
    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref DBMonthCardItemData confData)
    {
        WeekMonthVipBody data = new WeekMonthVipBody();
        _TryCopy(sourceBuf, ref sourceStart, ref data);
        // The body's buy field becomes Cost and its day field becomes Day. The award arrays follow
        // the body directly.
        confData.Cost = data.buy;
        confData.Day = data.day;
        List<TAward> rewards = new List<TAward>();
        _TryCopyAwardArray(sourceBuf, ref sourceStart, ref rewards);

        DBMonthCardRewardItemData reward = new DBMonthCardRewardItemData();

        for (int i = 0; i < rewards.Count; i++)
        {
            TAward src = rewards[i];

            DBRewardRuleItemData dest = _tAwardToDBRewardRuleItemData(src);
            reward.AwardList.Add(dest);
        }

        // The everyday entry is added even when its array is empty, so AwardList always holds at
        // least two entries after this method.
        reward.rewardType = (int)MonthCardRewardTypeEnum.EveryDay;
        confData.AwardList.Add(reward);

        List<TAward> nowawards = new List<TAward>();
        _TryCopyAwardArray(sourceBuf, ref sourceStart, ref nowawards);

        DBMonthCardRewardItemData nowreward = new DBMonthCardRewardItemData();

        for (int i = 0; i < nowawards.Count; i++)
        {
            TAward src = nowawards[i];

            DBRewardRuleItemData dest = _tAwardToDBRewardRuleItemData(src);
            nowreward.AwardList.Add(dest);
        }

        nowreward.rewardType = (int)MonthCardRewardTypeEnum.Once;
        confData.AwardList.Add(nowreward);

        // Example: a day count of 0 followed by an empty array consumes 4 + 4 bytes and adds
        // nothing to AwardList. The bytes are still read so the offset stays aligned.
        uint dayscount = 0;
        _TryCopy(sourceBuf, ref sourceStart, ref dayscount);
        confData.FisrtDays = dayscount;
        List<TAward> firstaward = new List<TAward>();
        _TryCopyAwardArray(sourceBuf, ref sourceStart, ref firstaward);
        DBMonthCardRewardItemData daycounts = new DBMonthCardRewardItemData();

        for (int i = 0; i < firstaward.Count; i++)
        {
            TAward src = firstaward[i];

            DBRewardRuleItemData dest = _tAwardToDBRewardRuleItemData(src);
            daycounts.AwardList.Add(dest);
        }

        daycounts.rewardType = (int)MonthCardRewardTypeEnum.FisrtDays;
        // The day count is also copied onto the first-days entry itself, besides FisrtDays on the
        // card.
        daycounts.Day = dayscount;
        if(dayscount > 0)
            confData.AwardList.Add(daycounts);
    }

    /// <summary>
    /// Reads a uint count followed by that many TAward records, appending them to data without
    /// clearing it. Example: a count of 3 consumes 4 + 3 × Marshal.SizeOf(TAward) bytes; a count of
    /// 0 consumes only the 4-byte count.
    /// </summary>
    void _TryCopyAwardArray(byte[] sourceBuf, ref int sourceStart, ref List<TAward> data)
    {
        uint arrycount = 0;
        _TryCopy(sourceBuf, ref sourceStart, ref arrycount);

        for (int i = 0; i < arrycount; i++)
        {
            TAward award = new TAward();
            _TryCopy(sourceBuf, ref sourceStart, ref award);
            data.Add(award);
        }
    }

    /// <summary>
    /// Each _TryCopy overload for a struct works the same way. It copies exactly Marshal.SizeOf of
    /// its type from sourceStart into a new buffer, converts that buffer with BytesToStruct, then
    /// advances sourceStart by the same size. If fewer bytes remain, Array.Copy throws before
    /// sourceStart moves, and the calling handler stops.
    /// </summary>
    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref WeekMonthVipBody award)
    {
        int structSize = Marshal.SizeOf(typeof(WeekMonthVipBody));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (WeekMonthVipBody)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }

    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref TotalAmountConf award)
    {
        int structSize = Marshal.SizeOf(typeof(TotalAmountConf));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (TotalAmountConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }

    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref TotalAmountRow award)
    {
        int structSize = Marshal.SizeOf(typeof(TotalAmountRow));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (TotalAmountRow)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }


    /// <summary>
    /// Used by both rank handlers. Each OpenCardRank record is a fixed size, so the records are
    /// read end to end with no count of their own.
    /// </summary>
    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref OpenCardRank award)
    {
        int structSize = Marshal.SizeOf(typeof(OpenCardRank));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (OpenCardRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }


    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref LatestOpenCard award)
    {
        int structSize = Marshal.SizeOf(typeof(LatestOpenCard));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (LatestOpenCard)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }


    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref SpecialPackageSingleRankRow award)
    {
        int structSize = Marshal.SizeOf(typeof(SpecialPackageSingleRankRow));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (SpecialPackageSingleRankRow)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }


    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref SpecialPackageSingleRank award)
    {
        int structSize = Marshal.SizeOf(typeof(SpecialPackageSingleRank));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (SpecialPackageSingleRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }

    /// <summary>
    /// Used by _TryCopyAwardArray for each award. The TAward size here comes from Marshal.SizeOf,
    /// while HandleAckCollectionConf reads awards by hand as four uint32 values.
    /// </summary>
    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref TAward award)
    {
        int structSize = Marshal.SizeOf(typeof(TAward));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }

    /// <summary>
    /// Reads a 4-byte unsigned value. It is used for the array counts and the card day count.
    /// </summary>
    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref uint award)
    {
        int structSize = Marshal.SizeOf(typeof(uint));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (uint)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }

    /// <summary>
    /// Reads one byte and advances by one. It is used for the level award status entries.
    /// </summary>
    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref BYTE award)
    {
        int structSize = Marshal.SizeOf(typeof(BYTE));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (BYTE)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }

    /// <summary>
    /// Reads a signed 4-byte value by the same copy, convert and advance steps.
    /// </summary>
    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref int award)
    {
        int structSize = Marshal.SizeOf(typeof(int));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (int)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }


    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref PropsBoxConf award)
    {
        int structSize = Marshal.SizeOf(typeof(PropsBoxConf));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (PropsBoxConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }


    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref PropsBoxCostConf award)
    {
        int structSize = Marshal.SizeOf(typeof(PropsBoxCostConf));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (PropsBoxCostConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }


    void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref PropsVipNumConf award)
    {
        int structSize = Marshal.SizeOf(typeof(PropsVipNumConf));
        byte[] newBuf = new byte[structSize];
        Array.Copy(sourceBuf, sourceStart, newBuf, 0, structSize);
        award = (PropsVipNumConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(newBuf, award.GetType());
        sourceStart += structSize;
    }

    /// <summary>
    /// Handles turntable config without checking msgNote. It feeds the header's requirement,
    /// refresh and purchase parts to TurntableData keyed by actType. It then reads mLeftCount rank
    /// rows, each followed by its own row.mLeftCount awards.
    /// </summary>
    public void HandleGSAckTurnTableConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckTurnTableConf ack = new GSTAckTurnTableConf();
        ack = (GSTAckTurnTableConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        TurntableData.Instance.AddTurntableNeed(ack.actType,ack.mTurntableConfBody.mVip,ack.mTurntableConfBody.mWeekVip,
            ack.mTurntableConfBody.mMonthVip,ack.mTurntableConfBody.mPlayerLevel,ack.mTurntableConfBody.mShow);

        TurntableData.Instance.AddTurntableFresh(ack.actType,ack.mTurntableConfFresh.mBuyCost,
            ack.mTurntableConfFresh.mType,ack.mTurntableConfFresh.mFreeTimes,ack.mTurntableConfFresh.mCdTime);

        TurntableData.Instance.AddTurntableBuy(ack.actType,ack.mTurntableConfBuy.mType,ack.mTurntableConfBuy.mNum);

        // The rank rows start immediately after the marshaled header.
        Int32 offset = Marshal.SizeOf(ack);
        List<DBDrawCardData> turntables = new List<DBDrawCardData>();
        for (int i = 0; i < ack.mLeftCount; ++i)
        {
            DBDrawCardData draw = new DBDrawCardData();
            TurnTableConfRankRow row = new TurnTableConfRankRow();
            Int32 rowSize = Marshal.SizeOf(row);
            byte[] rowBuf = new byte[rowSize];
            Array.Copy(recvbuf, offset, rowBuf, 0, rowSize);
            row = (TurnTableConfRankRow)CLIENT_PROTOCOL_DEFINE.BytesToStruct(rowBuf, row.GetType());
            draw.top = row.mTop;
            draw.bottom = row.mBottom;
            offset += rowSize;
            // off walks this row's awards. Writing it back to offset after the inner loop puts
            // offset at the next row header. Example: with row size R, award size A and 3 awards,
            // the next row starts at offset + R + 3A.
            int off = offset;
            for (int j = 0; j < row.mLeftCount; ++j)
            {
                TAward award = new TAward();
                Int32 awardSize = Marshal.SizeOf(award);
                byte[] awardBuf = new byte[awardSize];
                Array.Copy(recvbuf, off, awardBuf, 0, awardSize);
                award = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(awardBuf, award.GetType());
                off += awardSize;

                draw.AwardLlist.Add(_tAwardToDBRewardRuleItemData(award));
            }
            offset = off;

            turntables.Add(draw);
        }

        // Any mShow value above zero counts as shown. Zero hides the rank.
        bool isShow = ack.mTurntableConfRank.mShow > 0 ? true : false;
        TurntableData.Instance.SetRankShow(ack.actType, isShow);

        // The parsed rows are passed together with the rank scope and reset time from the header,
        // all under the same actType.
        TurntableData.Instance.AddRankReward(ack.actType, ack.mTurntableConfRank.mScope,
            ack.mTurntableConfRank.mResetTime,
            turntables);


    }

    /// <summary>
    /// Reads exactly 8 awards after the header, whatever the header contains, and does not check
    /// msgNote. recvbuf must therefore hold the header plus eight awards, or Array.Copy throws. The
    /// list is stored under the reply's seqID.
    /// </summary>
    public void HandleGSAckTurnTabelBox(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckTurnTableAward ack = new GSTAckTurnTableAward();

        ack = (GSTAckTurnTableAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        Int32 offset = Marshal.SizeOf(ack);

        List<DBRewardRuleItemData> awards = new List<DBRewardRuleItemData>();
        for (int i = 0; i < 8; ++i)
        {
            TAward award = new TAward();
            Int32 awardSize = Marshal.SizeOf(award);
            byte[] awardBuf = new byte[awardSize];
            Array.Copy(recvbuf, offset, awardBuf, 0, awardSize);
            award = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(awardBuf, award.GetType());
            offset += awardSize;
            awards.Add(_tAwardToDBRewardRuleItemData(award));
        }

        TurntableData.Instance.AddAward((int)ack.seqID, awards);
    }

    /// <summary>
    /// Dispatches on the error code alone. The two shortage codes show popups, MESSAGE_ERRNO_REQ
    /// refreshes the free status, and success updates the usage count and free time. Any other code
    /// does nothing.
    /// </summary>
    public void HandleGSAckFreshTurnTable(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckFreshTurnTable ack = new GSAckFreshTurnTable();
        ack = (GSAckFreshTurnTable)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        if (ack.msgNote.uMsgErrno == (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_GOODS_NOT_ENOUGH)
        {
            String message = GameApp.GetLocalization().GetText("UILocal", "50200");
            GameApp.GetUIManager().PopNotifyMessageWnd(message, true, null);
        }
        else if (ack.msgNote.uMsgErrno == (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_REQ)
        {
            TurntableData.Instance.FreshFreeStatus();
        }

        else if(ack.msgNote.uMsgErrno == (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_NOTENOUGH_DIAMSON)
        {
            String message = GameApp.GetLocalization().GetText("UILocal", "60013");
            GameApp.GetUIManager().PopNotifyMessageWnd(message, true, null);
        }
        else if (ack.msgNote.uMsgErrno == (uint)MESSAGE_ERRNO.MESSAGE_ERRNO_SUCCESS)
        {
            //刷新成功
            TurntableData.Instance.IncFreshUseTime((int)ack.actID);
            TurntableData.Instance.FreshFreeTime();
        }
    }

    /// <summary>
    /// Clears the stored rank data for actID before reading, so each notification replaces the list
    /// instead of adding to it. An mRankNum of zero leaves the list empty.
    /// </summary>
    public void HandleGSTNtyTurnTableRank(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTNtyTurnTableRank ack = new GSTNtyTurnTableRank();

        ack = (GSTNtyTurnTableRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        TurntableData.Instance.ClearRankData((int)ack.actID);

        Int32 offset = Marshal.SizeOf(ack);

        for (int i = 0; i < ack.mRankNum; ++i)
        {
            TurnTableRank rank = new TurnTableRank();
            Int32 rankSize = Marshal.SizeOf(rank);
            byte[] rankBuf = new byte[rankSize];
            Array.Copy(recvbuf, offset, rankBuf, 0, rankSize);
            rank = (TurnTableRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(rankBuf, rank.GetType());
            // Rank records have a fixed size and no per-record length, so the offset advances by
            // one record size each time.
            offset += rankSize;

            DBTurnRank turnrank = new DBTurnRank();
            turnrank.mUserId = rank.mUserId;
            turnrank.mUserName = rank.mUserName;
            turnrank.mTurnTime = rank.mTurnTime;
            // Entries are added one by one in buffer order under the reply's actID.
            TurntableData.Instance.SetRankData((int)ack.actID,turnrank);
        }
    }
}
