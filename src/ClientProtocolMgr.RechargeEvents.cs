/*
 * Decodes server packets for draw-card and turntable ranking boards, cumulative recharge
 * configuration and totals, week/month card, grow plan and weekend recharge configs, and the
 * charge and consume streak activities. Each handler maps the fixed header struct at the front of
 * recvbuf with BytesToStruct and stops when msgNote.uMsgErrno is nonzero. Handlers with a variable
 * part then read records from a byte cursor that starts at Marshal.SizeOf of the header and moves
 * forward with each read, so field order must match the server's layout. Results go into singleton
 * stores or static component fields, and some handlers then refresh a live component instance or
 * close the waiting window.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public partial class ClientProtocolMgr
{
    //处理个人开牌榜消息
    public void HandleGSTNtySpecPackOpenCardRank(byte[] recvbuf, int indent, NetSocket socket)
    {
        // BytesToStruct maps only the fixed header. Its count, actID and actiType fields then
        // decide how many trailing records are read and where they are stored.
        GSTNtySpecPackOpenCardRank retData = new GSTNtySpecPackOpenCardRank();
        retData = (GSTNtySpecPackOpenCardRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        // A nonzero error code abandons the packet before any store is called.
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right");
            return;
        }
        // sz is the read cursor, and the first record starts right after the header. For example,
        // with a 12-byte header and records of r bytes, reads begin at 12, 12+r, 12+2r and so on.
        int sz = Marshal.SizeOf(retData);
        // actiType picks which board this record stream belongs to. An unknown type falls to
        // default, and its records are left unread.
        switch (retData.actiType)
        {
            case (int)WNT_CARD.Cumulative_Draw_Card:
                {
                    List<DBDrawCardRankData> datas = new List<DBDrawCardRankData>();
                    // Rank is the 1-based position in arrival order, so the server's order is the
                    // ranking: the third record read gets Rank 3.
                    for (int i = 0; i < retData.count; ++i)
                    {
                        OpenCardRank data = new OpenCardRank();
                        // sz is passed by reference, so each OpenCardRank is read at the running
                        // offset and the next read picks up from the updated position.
                        _TryCopy(recvbuf, ref sz, ref data);

                        DBDrawCardRankData info = new DBDrawCardRankData();
                        info.Times = data.openCardNum;
                        info.Name = data.userName;
                        info.Rank = (uint)i + 1;
                        datas.Add(info);
                    }
                    // SetData is still called when count is zero, with an empty list, under the
                    // header's actID.
                    RoleDrawCardData.Instance().SetData(retData.actID, datas);
                }
                break;
            case (int)WNT_CARD.ProgressiveDrawCardType:
                {
                    List<DBProgressiveDrawCardRankData> datas = new List<DBProgressiveDrawCardRankData>();
                    for (int i = 0; i < retData.count; ++i)
                    {
                        OpenCardRank data = new OpenCardRank();
                        _TryCopy(recvbuf, ref sz, ref data);

                        DBProgressiveDrawCardRankData info = new DBProgressiveDrawCardRankData();
                        info.Times = data.openCardNum;
                        info.Name = data.userName;
                        info.Rank = (uint)i + 1;
                        datas.Add(info);
                    }
                    RoleProgressiveDrawCardData.Instance().SetData(retData.actID, datas);
                }
                break;
            //新转盘排行榜
            case (int)WNT_CARD.Turntable:
                {
                    // Rows below are handed over one at a time through SetRankData, so the
                    // activity's earlier rank data is cleared before the loop starts.
                    TurntableData.Instance.ClearRankData((int)retData.actID);
                    for (int i = 0; i < retData.count; ++i)
                    {
                        TurnTableRank data = new TurnTableRank();
                        // TurnTableRank is read by hand. Its marshalled size s is copied into a
                        // scratch buffer, converted, and the cursor is advanced by s.
                        int s = Marshal.SizeOf(data);
                        byte[] tmpbuf = new byte[s];
                        // If recvbuf holds fewer than sz + s bytes, Array.Copy throws instead of
                        // producing a partial row.
                        Array.Copy(recvbuf, sz, tmpbuf, 0, s);
                        data = (TurnTableRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tmpbuf, data.GetType());
                        sz += s;

                        // No rank number is stored for turntable rows; the order of the
                        // SetRankData calls is the only ordering kept.
                        DBTurnRank info = new DBTurnRank();
                        info.mUserId = data.mUserId;
                        info.mUserName = data.mUserName;
                        info.mTurnTime = data.mTurnTime;
                        TurntableData.Instance.SetRankData((int)retData.actID, info);
                    }
                }
                break;
            case (int)WNT_CARD.CumulativeReCharge:
                {
                    List<DBCumulativeRechargeRankData> datas = new List<DBCumulativeRechargeRankData>();
                    for (int i = 0; i < retData.count; ++i)
                    {
                        OpenCardRank data = new OpenCardRank();
                        _TryCopy(recvbuf, ref sz, ref data);

                        DBCumulativeRechargeRankData info = new DBCumulativeRechargeRankData();
                        // The recharge and consumption boards reuse the OpenCardRank record and
                        // read its openCardNum field as Money instead of a draw count.
                        info.Money = data.openCardNum;
                        info.Name = data.userName;
                        info.Rank = (uint)i + 1;
                        datas.Add(info);
                    }
                    RoleCumulativeRechargeRank.Instance().SetRankData((int)retData.actID, datas);
                }
                break;
            //累积消费排行榜
            case (int) WNT_CARD.Cumulative_Consumption:
                {
                    List<DBCumulativeConsumeRankData> datas =
                        new List<DBCumulativeConsumeRankData>();
                    for (int i = 0; i < retData.count; ++i)
                    {
                        OpenCardRank data = new OpenCardRank();
                        _TryCopy(recvbuf, ref sz, ref data);

                        DBCumulativeConsumeRankData info = new DBCumulativeConsumeRankData();
                        info.Money = data.openCardNum;
                        info.Name = data.userName;
                        info.Rank = (uint)i + 1;
                        datas.Add(info);
                    }
                    // The consumption list goes to a different store from the recharge list, keyed
                    // by actID cast to int.
                    RoleCumulativeConsumRank.Instance().SetRankData((int)retData.actID, datas);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Performs the same record walk as the Cumulative_Draw_Card case, but ignores the header's
    /// actiType and actID and stores the list under the fixed key 15.
    /// </summary>
    public void HandleGSTNtySpecPack1102OpenCardRank(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleGSTNtySpecPackOpenCardRank~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~start");
        GSTNtySpecPackOpenCardRank retData = new GSTNtySpecPackOpenCardRank();
        retData = (GSTNtySpecPackOpenCardRank) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        Debuger.Log("HandleGSTNtySpecPackOpenCardRank=================================================start:" + retData.count);


        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right");
            return;
        }
        int sz = Marshal.SizeOf(retData);
        List<DBDrawCardRankData> datas = new List<DBDrawCardRankData>();
        for (int i = 0; i < retData.count; ++i)
        {
            OpenCardRank data = new OpenCardRank();
            _TryCopy(recvbuf, ref sz, ref data);

            DBDrawCardRankData info = new DBDrawCardRankData();
            info.Times = data.openCardNum;
            info.Name = data.userName;
            info.Rank = (uint) i + 1;
            datas.Add(info);
        }
        RoleDrawCardData.Instance().SetData(15, datas);
    }


    /// <summary>
    /// Reads the latest draws rather than a ranking. Each LatestOpenCard supplies a card DB id and
    /// a user name, no rank is assigned, and the list is stored under the ProgressiveDrawCardType
    /// value cast to uint.
    /// </summary>
    public void HandleGSTNtyProgressiveDrawCardTopOpenCard(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleGSTNtyProgressiveDrawCardTopOpenCard~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~start");
        // This handler maps GSTNtySpecPackTopOpenCard, a different header struct from the rank
        // handlers, so sz starts at that struct's size.
        GSTNtySpecPackTopOpenCard retData = new GSTNtySpecPackTopOpenCard();
        retData = (GSTNtySpecPackTopOpenCard)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        Debuger.Log("HandleGSTNtyProgressiveDrawCardTopOpenCard=================================================start:" + retData.count);
        
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right");
            return;
        }
        int sz = Marshal.SizeOf(retData);
        List<RoleProgressiveDrawCardRewardData> datas = new List<RoleProgressiveDrawCardRewardData>();
        for (int i = 0; i < retData.count; ++i)
        {
            LatestOpenCard data = new LatestOpenCard();
            _TryCopy(recvbuf, ref sz, ref data);

            RoleProgressiveDrawCardRewardData info = new RoleProgressiveDrawCardRewardData();
            info.CardID = data.cardDBID;
            info.Name = data.userName;
            datas.Add(info);
        }
        RoleProgressiveDrawCardData.Instance().SetRecentDrawed((uint)WNT_CARD.ProgressiveDrawCardType, datas);
    }

    /// <summary>
    /// Behaves like the ProgressiveDrawCardType case above: the list is stored by the header's
    /// actID, and actiType is not checked.
    /// </summary>
    public void HandleGSTNtyProgressiveDrawCardOpenCardRank(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleGSTNtySpecPackOpenCardRankb~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~start");
        GSTNtySpecPackOpenCardRank retData = new GSTNtySpecPackOpenCardRank();
        retData = (GSTNtySpecPackOpenCardRank) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        Debuger.Log("HandleGSTNtySpecPackOpenCardRankb=================================================start:" + retData.count);

        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right");
            return;
        }
        int sz = Marshal.SizeOf(retData);
        List<DBProgressiveDrawCardRankData> datas = new List<DBProgressiveDrawCardRankData>();
        for (int i = 0; i < retData.count; ++i)
        {
            OpenCardRank data = new OpenCardRank();
            _TryCopy(recvbuf, ref sz, ref data);

            DBProgressiveDrawCardRankData info = new DBProgressiveDrawCardRankData();
            info.Times = data.openCardNum;
            info.Name = data.userName;
            info.Rank = (uint) i + 1;
            datas.Add(info);
        }
        RoleProgressiveDrawCardData.Instance().SetData(retData.actID, datas);
    }


    /// <summary>
    /// Builds one DBTotalAmountConfData from a nested stream. The stream holds a TotalAmountConf
    /// block, then tad.Count amount rows, each followed by its own awards. Next come one
    /// RechargeRewardRow and td.Count rank rows, each also followed by its awards. Every read moves
    /// the shared cursor sz, so the step order here is the wire layout.
    /// </summary>
    public void HandleGSTAckTotalAmountConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleGSTAckTotalAmountConf start");
        
        GSTAckTotalAmountConf retData = new GSTAckTotalAmountConf();
        retData = (GSTAckTotalAmountConf) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTAckTotalAmountConf Not Right");
            return;
        }

        DBTotalAmountConfData data = new DBTotalAmountConfData();
        int sz = Marshal.SizeOf(retData);

        TotalAmountConf tad = new TotalAmountConf();
        _TryCopy(recvbuf, ref sz, ref tad);
        Debuger.Log("UUUUUUUUUUUUUUUUUUUUUUUUUUTotalAmountConff:ifdeduct:" + data.ifdeduct + "show:" + tad.Conf.show + "," + tad.Conf.playerlevel + ", " + tad.Conf.weekvip + ",vip:" + tad.Conf.vip + ",monthvip:" + tad.Conf.monthvip + ",show:" + tad.Conf.show);
        // The conf fields are copied one by one into the store's own object; tad itself is not
        // kept.
        data.getdatatype = tad.getdatatype;
        data.ifdeduct = tad.ifdeduct;
        data.Conf.monthvip = tad.Conf.monthvip;
        data.Conf.playerlevel = tad.Conf.playerlevel;
        data.Conf.show = tad.Conf.show;
        data.Conf.vip = tad.Conf.vip;
        data.Conf.weekvip = tad.Conf.weekvip;
        // For example, with tad.Count 2 and award counts 3 and 1, the stream reads row, three
        // awards, row, one award, and sz ends after all six records.
        for (int i = 0; i < tad.Count; ++i)
        {
            DBTotalAmountRowData row = new DBTotalAmountRowData();
            TotalAmountRow adr = new TotalAmountRow();
            _TryCopy(recvbuf, ref sz, ref adr);

            row.costparam1 = adr.costparam1;
            row.costparam2 = adr.costparam2;
            row.costparam3 = adr.costparam3;
            row.times = adr.times;
            for (int jj = 0; jj < adr.Count; ++jj)
            {
                TAward award = new TAward();
                // Every TAward is read so the cursor stays aligned. An award whose converted type
                // is not above 0 is still consumed but left out of AwardList.
                _TryCopy(recvbuf, ref sz, ref award);
                DBRewardRuleItemData dbItemData = _tAwardToDBRewardRuleItemData(award);
                if (dbItemData.type > 0)
                {
                    row.AwardList.Add(dbItemData);
                }
            }
            data.AList.Add(row);
        }

        DBCumulativeRechargeRewardConf reward = new DBCumulativeRechargeRewardConf();
        RechargeRewardRow td = new RechargeRewardRow();
        // The RechargeRewardRow follows straight after the last amount row's awards. Its scope,
        // resetTime and Show settings go onto the reward conf.
        _TryCopy(recvbuf, ref sz, ref td);
        reward.scope = td.scope;
        reward.resetTime = td.resetTime;
        reward.Show = td.Show;

        for (int i = 0; i < td.Count; ++i)
        {
            DBDrawCardData drawCardData = new DBDrawCardData();
            SpecialPackageSingleRankRow dr = new SpecialPackageSingleRankRow();
            _TryCopy(recvbuf, ref sz, ref dr);
            drawCardData.top = dr.top;
            drawCardData.bottom = dr.bottom;

            // This row type names its award count with a lowercase count field. The same type
            // filter applies as for the amount rows.
            for (int jj = 0; jj < dr.count; ++jj)
            {
                TAward award = new TAward();
                _TryCopy(recvbuf, ref sz, ref award);
                DBRewardRuleItemData dbItemData = _tAwardToDBRewardRuleItemData(award);
                if (dbItemData.type > 0)
                {
                    drawCardData.AwardLlist.Add(dbItemData);
                }
            }
            reward.RankList.Add(drawCardData);
        }
        data.RewardData = reward;
        // Kept under the cumulative-recharge panel's type, the key its amount and open condition use.
        data.actID = (int) ActivitiesWnd.ActivitiesWndStatus.eAWS_Cumulative;
        DBCumulativeReward.Instance().SetData(data);
    }

    /// <summary>
    /// Reads retData.count pairs of uint values, a conf key followed by its total, into a
    /// dictionary.
    /// </summary>
    public void HandleGSTNtyTotalCharge(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTNtyTotalCharge retData = new GSTNtyTotalCharge();
        retData = (GSTNtyTotalCharge)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right");
            return;
        }
        int sz = Marshal.SizeOf(retData);
        Dictionary<uint, uint> amounts = new Dictionary<uint, uint>();
        for (int i = 0; i < retData.count; ++i)
        {
            uint conf = 0;
            _TryCopy(recvbuf, ref sz, ref conf);
            uint total = 0;
            _TryCopy(recvbuf, ref sz, ref total);
            // The indexer overwrites existing entries, so if a conf key appears twice, the later
            // total wins.
            amounts[conf] = total;
        }
        RoleCumulativeReward.Instance().SetData((int)ActivitiesWnd.ActivitiesWndStatus.eAWS_Cumulative, amounts);
    }
    //周、月卡
    public void HandleAckSuperWeekVipConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The header is GSTAckWeekMonthVipConf, and the whole DBMonthCardItemData is read in one
        // _TryCopy from the position right after it.
        GSTAckWeekMonthVipConf retData = new GSTAckWeekMonthVipConf();
        retData = (GSTAckWeekMonthVipConf) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        Debuger.Log("HandleAckSuperWeekVipConf=================================================start:");


        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right");
            return;
        }
        int sz = Marshal.SizeOf(retData);

        DBMonthCardItemData data = new DBMonthCardItemData();
        _TryCopy(recvbuf, ref sz, ref data);


        
        
        // The item is tagged with ID 3 before it is handed to DBMonthCard; the other card handlers
        // use 4 and 5.
        data.ID = 3;
        DBMonthCard.Instance().SetData(data);
    }

    /// <summary>
    /// Uses the same header struct as the week card handler but parses the body field by field with
    /// BitConverter. The layout is a 4-byte Cost, a 1-byte Day, a 4-byte UnBuyDay, a 4-byte vip
    /// limit, 20 skipped bytes, a 4-byte plan count, then per plan a 4-byte award count and 16
    /// bytes per award.
    /// </summary>
    public void HandleAckGrowUpConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckWeekMonthVipConf retData = new GSTAckWeekMonthVipConf();
        retData = (GSTAckWeekMonthVipConf) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());

        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right");
            return;
        }
        int sz = Marshal.SizeOf(retData);

        DBMonthCardItemData data = new DBMonthCardItemData();
        data.Cost = BitConverter.ToUInt32(recvbuf, sz);
        sz += 4;
        // Day takes a single byte, so the cursor moves by 1 and later uint fields start at odd
        // offsets. BitConverter.ToUInt32 reads at any offset.
        data.Day = (byte)recvbuf[sz];

        sz += 1;

        // UnBuyDay and vipLimit are written to static fields of GrowUpComponent, not to the stored
        // item.
        GrowUpComponent.UnBuyDay = (int) BitConverter.ToUInt32(recvbuf, sz);
        sz += 4;
        // The field is 4 bytes on the wire, but the byte cast keeps only its low byte; 300 would
        // become 44.
        GrowUpComponent.vipLimit = (byte) BitConverter.ToUInt32(recvbuf, sz);
        sz += 4;
        // Five 4-byte fields, 20 bytes in total, are skipped unread before the plan count.
        sz += 4;
        sz += 4;
        sz += 4;
        sz += 4;
        uint planCount = BitConverter.ToUInt32(recvbuf, sz);
        sz += 4;


        // Plan index i becomes itemData.Day, so plans are numbered from 0 in arrival order. For
        // example, planCount 2 with 1 and 2 awards consumes 4 + (4+16) + (4+32) = 60 bytes.
        for (int i = 0; i < planCount; ++i)
        {
            uint dayCount = BitConverter.ToUInt32(recvbuf, sz);
            sz += 4;
            DBMonthCardRewardItemData itemData = new DBMonthCardRewardItemData();
            itemData.Day = (uint) i;

            for (int j = 0; j < dayCount; ++j)
            {
                TAward award = new TAward();
                // Each TAward is four consecutive uints: the type followed by three params. Unlike
                // the total-amount config, no award is filtered out by type here.
                award.m_nType = BitConverter.ToUInt32(recvbuf, sz);
                sz += 4;
                award.m_nParam1 = BitConverter.ToUInt32(recvbuf, sz);
                sz += 4;
                award.m_nParam2 = BitConverter.ToUInt32(recvbuf, sz);
                sz += 4;
                award.m_nParam3 = BitConverter.ToUInt32(recvbuf, sz);

                sz += 4;


                DBRewardRuleItemData dbItemData = _tAwardToDBRewardRuleItemData(award);
                itemData.AwardList.Add(dbItemData);
            }

            data.AwardList.Add(itemData);
        }

        // The item is tagged with ID 4 before being stored.
        data.ID = 4;
        DBMonthCard.Instance().SetData(data);
    }

    /// <summary>
    /// Rebuilds the static GrowUpPlanStatus list from a 4-byte count followed by that many 1-byte
    /// statuses, then refreshes the component if one is live.
    /// </summary>
    public void HandleAckGrowUpStatus(byte[] recvbuf, int indent, NetSocket socket)
    {
        TMsgAckGetGrowPlasnStatus retData = new TMsgAckGetGrowPlasnStatus();
        retData = (TMsgAckGetGrowPlasnStatus) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        Debuger.Log("HandleAckGrowUpStatus=================================================start:" +"HandleAckGrowUpStatusHandleAckGrowUpStatusHandleAckGrowUpStatus");


        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right+HandleAckGrowUpStatus");
            return;
        }
        // The list is cleared before reading, so it ends holding exactly this packet's count
        // entries.
        GrowUpComponent.GrowUpPlanStatus.Clear();
        int sz = Marshal.SizeOf(retData);
        
        uint count = BitConverter.ToUInt32(recvbuf, sz);
        sz += 4;
        for (int i = 0; i < count; ++i)
        {
            GrowUpComponent.GrowUpPlanStatus.Add(recvbuf[sz]);
            sz += 1;
        }
        // When no component instance exists, only the static list is updated.
        if(GrowUpComponent.Instance != null)
            GrowUpComponent.Instance.ChangeStatus();
        else
        {
            Debuger.Log("FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF");
        }
    }

    /// <summary>
    /// On an error code, closes the waiting window if it is open. On a success flag of 1, tells the
    /// grow component the day's reward was taken; any other flag pops notify message 28129.
    /// </summary>
    public void HandleAckGetThisDayGrowPlan(byte[] recvbuf, int indent, NetSocket socket)
    {
        
        TMsgAckGetThisDayGrowPlan retData = new TMsgAckGetThisDayGrowPlan();
        retData = (TMsgAckGetThisDayGrowPlan) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());

        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right+HandleAckGrowUpStatus");
            if (GameApp.GetUIManager().GetWnd(WindowsType.WaitingWnd.ToString()).IsOpen())
            {
                GameApp.GetUIManager().CloseWnd(WindowsType.WaitingWnd.ToString());
            }
            return;
        }
        if (retData.IsSuccess == 1)
        {
            // On the success path, the waiting window is left for other code to close.
            GrowUpComponent.Instance.ReciveGetThisDay();
        }
        else
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28129", true);
        }
    }

    /// <summary>
    /// Has no payload to read. On an error it logs the code and closes the waiting window; on
    /// success it calls ReciveGrowUp, provided a component instance exists.
    /// </summary>
    public void HandleMsgAckDoActGrowPlan(byte[] recvbuf, int indent, NetSocket socket)
    {
        MsgAckDoActGrowPlan retData = new MsgAckDoActGrowPlan();
        retData = (MsgAckDoActGrowPlan) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());

        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.Log(retData.msgNote.uMsgErrno+" ack.msgNote.uMsgErrno ack.msgNote.uMsgErrno ack.msgNote.uMsgErrno ack.msgNote.uMsgErrno ack.msgNote.uMsgErrno");
            if (GameApp.GetUIManager().GetWnd(WindowsType.WaitingWnd.ToString()).IsOpen())
            {
                GameApp.GetUIManager().CloseWnd(WindowsType.WaitingWnd.ToString());
            }
            return;
        }
        if (GrowUpComponent.Instance != null)
        {
            Debuger.Log("HandleGSTNtySpecPackTopOpenCard Not Right+HandleAckGrowUpStatus##################################");
            GrowUpComponent.Instance.ReciveGrowUp();
        }
    }

    /// <summary>
    /// Reads allDayLong days of rewards into one month-card item tagged 5. Each day is a skipped
    /// 4-byte field, a 4-byte award count, and 16 bytes per award.
    /// </summary>
    public void HandleMsgAckWeekendRecharge(byte[] recvbuf, int indent, NetSocket socket)
    {
        WeekendChargeConf retData = new WeekendChargeConf();
        retData = (WeekendChargeConf) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleMsgAckWeekendRecharge Not Right + HandleMsgAckWeekendRecharge");
            return;
        }

        int sz = Marshal.SizeOf(retData);


        DBMonthCardItemData data = new DBMonthCardItemData();
        data.Day = (byte) retData.allDayLong;


        // A status list shorter than allDayLong is emptied and refilled with zeros in the loop, so
        // 2 entries with allDayLong 7 become 7 zeros. A list already long enough keeps its values,
        // including any extra entries.
        if (WeekendRechargeComponent.weekendReChargeStatusCount.Count < retData.allDayLong)
        {
            WeekendRechargeComponent.weekendReChargeStatusCount.Clear();
        }

        for (int i = 0; i < retData.allDayLong; ++i)
        {
            if (WeekendRechargeComponent.weekendReChargeStatusCount.Count < retData.allDayLong)
            {
                WeekendRechargeComponent.weekendReChargeStatusCount.Add(0);
            }

            // The 4 bytes before each day's award count are skipped unread. For example, a day
            // with 2 awards moves sz by 4 + 4 + 32 = 40.
            sz += 4;
            uint dayCount = BitConverter.ToUInt32(recvbuf, sz);
            sz += 4;
            DBMonthCardRewardItemData itemData = new DBMonthCardRewardItemData();
            itemData.Day = (uint) i;

            for (int j = 0; j < dayCount; ++j)
            {
                TAward award = new TAward();
                award.m_nType = BitConverter.ToUInt32(recvbuf, sz);
                sz += 4;
                award.m_nParam1 = BitConverter.ToUInt32(recvbuf, sz);
                sz += 4;
                award.m_nParam2 = BitConverter.ToUInt32(recvbuf, sz);
                sz += 4;
                award.m_nParam3 = BitConverter.ToUInt32(recvbuf, sz);

                sz += 4;


                DBRewardRuleItemData dbItemData = _tAwardToDBRewardRuleItemData(award);
                itemData.AwardList.Add(dbItemData);
            }

            data.AwardList.Add(itemData);
        }


        // buy and unBuyDay from the header go to the weekend component, separate from the stored
        // reward item.
        WeekendRechargeComponent.GetUnBuyDay((int) retData.buy, (int) retData.unBuyDay);

        data.ID = 5;
        DBMonthCard.Instance().SetData(data);
    }


    /// <summary>
    /// Updates the current charge amount, then reads count uint indices. Each index marks that slot
    /// of the weekend status list as 1, so the list filled by HandleMsgAckWeekendRecharge must
    /// already have that index; the List indexer throws for an index past its end.
    /// </summary>
    public void HandleAckMsgWeekendChargeMsg(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSNtyWeekendChargeMsg retData = new GSNtyWeekendChargeMsg();
        retData = (GSNtyWeekendChargeMsg) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleAckMsgWeekendChargeMsg Not Right + HandleMsgAckWeekendRecharge");
            return;
        }

        int sz = Marshal.SizeOf(retData);

        WeekendRechargeComponent.GetNowStatus((int) retData.chargeMoney);

        for (int i = 0; i < retData.count; ++i)
        {
            WeekendRechargeComponent.weekendReChargeStatusCount[(int) BitConverter.ToUInt32(recvbuf, sz)] = 1;
            sz += 4;
        }
    }

    /// <summary>
    /// Copies the charge streak limits into static fields and replaces MyReWard with a new object,
    /// so awards from an earlier packet are not kept. It then reads RewardNum awards of 16 bytes
    /// each after the header.
    /// </summary>
    public void HandleAckGSPerfectChargeConsumeConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSPerfectChargeConsumeConf retData = new GSPerfectChargeConsumeConf();
        retData = (GSPerfectChargeConsumeConf) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleAckGSPerfectChargeConsumeConf Not Right + HandleAckGSPerfectChargeConsumeConf");
            return;
        }
        int sz = Marshal.SizeOf(retData);
        ChongZhiDontStopComponent.MaxChongZhiNum = (int) retData.num;
        ChongZhiDontStopComponent.MaxUseTimeNum = (int) retData.times;
        ChongZhiDontStopComponent.MyReWard = new DBMonthCardRewardItemData();
        for (int j = 0; j < retData.RewardNum; ++j)
        {
            TAward award = new TAward();
            award.m_nType = BitConverter.ToUInt32(recvbuf, sz);
            sz += 4;
            award.m_nParam1 = BitConverter.ToUInt32(recvbuf, sz);
            sz += 4;
            award.m_nParam2 = BitConverter.ToUInt32(recvbuf, sz);
            sz += 4;
            award.m_nParam3 = BitConverter.ToUInt32(recvbuf, sz);

            sz += 4;


            DBRewardRuleItemData dbItemData = _tAwardToDBRewardRuleItemData(award);
            ChongZhiDontStopComponent.MyReWard.AwardList.Add(dbItemData);
        }
    }

    /// <summary>
    /// Uses the same header struct and layout as the charge version, but fills
    /// XiaoFeiDontStopComponent instead.
    /// </summary>
    public void HandleAckGSPerfectXiaoFeiConsumeConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSPerfectChargeConsumeConf retData = new GSPerfectChargeConsumeConf();
        retData = (GSPerfectChargeConsumeConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleAckGSPerfectXiaoFeiConsumeConf Not Right + HandleAckGSPerfectXiaoFeiConsumeConf");
            return;
        }
        int sz = Marshal.SizeOf(retData);
        XiaoFeiDontStopComponent.MaxChongZhiNum = (int)retData.num;
        XiaoFeiDontStopComponent.MaxUseTimeNum = (int)retData.times;
        XiaoFeiDontStopComponent.MyReWard = new DBMonthCardRewardItemData();
        for (int j = 0; j < retData.RewardNum; ++j)
        {
            TAward award = new TAward();
            award.m_nType = BitConverter.ToUInt32(recvbuf, sz);
            sz += 4;
            award.m_nParam1 = BitConverter.ToUInt32(recvbuf, sz);
            sz += 4;
            award.m_nParam2 = BitConverter.ToUInt32(recvbuf, sz);
            sz += 4;
            award.m_nParam3 = BitConverter.ToUInt32(recvbuf, sz);

            sz += 4;


            DBRewardRuleItemData dbItemData = _tAwardToDBRewardRuleItemData(award);
            XiaoFeiDontStopComponent.MyReWard.AwardList.Add(dbItemData);
        }
    }


    /// <summary>
    /// Has no trailing records. The three status values go into static fields, and the text is
    /// refreshed only when a component instance is live.
    /// </summary>
    public void HandleAckGSPerfectChargeConsumeStatus(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSPerfectChargeConsumeStatus retData = new GSPerfectChargeConsumeStatus();
        retData = (GSPerfectChargeConsumeStatus) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("GSPerfectChargeConsumeStatus Not Right + GSPerfectChargeConsumeStatus");
            return;
        }


        ChongZhiDontStopComponent.NowUseTimeNum = (int) retData.currentTime;
        ChongZhiDontStopComponent.NowChongZhiNum = (int) retData.currentValue;
        ChongZhiDontStopComponent.NowStates = (int) retData.currentstate;
        if (ChongZhiDontStopComponent.Instance != null)
        {
            ChongZhiDontStopComponent.Instance.SetText();
        }
    }

    /// <summary>
    /// Performs the same status copy as the charge version, for XiaoFeiDontStopComponent.
    /// </summary>
    public void HandleAckGSPerfectXiaoFeiConsumeStatus(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSPerfectChargeConsumeStatus retData = new GSPerfectChargeConsumeStatus();
        retData = (GSPerfectChargeConsumeStatus) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("GSPerfectChargeConsumeStatus Not Right + GSPerfectChargeConsumeStatus");
            return;
        }


        XiaoFeiDontStopComponent.NowUseTimeNum = (int)retData.currentTime;
        XiaoFeiDontStopComponent.NowChongZhiNum = (int)retData.currentValue;
        XiaoFeiDontStopComponent.NowStates = (int)retData.currentstate;
        if (XiaoFeiDontStopComponent.Instance != null)
        {
            XiaoFeiDontStopComponent.Instance.SetText();
        }
    }

    public void HandleAckGetThisDayPerfectChargeConsume(byte[] recvbuf, int indent, NetSocket socket)
    {
        TMsgAckGetThisDayGrowPlan retData = new TMsgAckGetThisDayGrowPlan();
        retData = (TMsgAckGetThisDayGrowPlan) CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());

        // The waiting window is closed before the error check, so it closes on every path,
        // including errors.
        if (GameApp.GetUIManager().GetWnd(WindowsType.WaitingWnd.ToString()).IsOpen())
        {
            GameApp.GetUIManager().CloseWnd(WindowsType.WaitingWnd.ToString());
        }
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleAckGetThisDayPerfectChargeConsume Not Right+ HandleAckGetThisDayPerfectChargeConsume");
            return;
        }
        // A flag of 1 tells the charge component the day's reward was taken; any other value pops
        // notify message 28129.
        if (retData.IsSuccess == 1)
        {
            ChongZhiDontStopComponent.Instance.ReciveGetThisDay();
        }
        else
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28129", true);
        }
    }

    /// <summary>
    /// Mirrors the charge version for XiaoFeiDontStopComponent, with the same order: close the
    /// waiting window, then check the error code, then check the success flag.
    /// </summary>
    public void HandleAckGetThisDayPerfectXiaoFeiConsume(byte[] recvbuf, int indent, NetSocket socket)
    {
        TMsgAckGetThisDayGrowPlan retData = new TMsgAckGetThisDayGrowPlan();
        retData = (TMsgAckGetThisDayGrowPlan)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, retData.GetType());

        if (GameApp.GetUIManager().GetWnd(WindowsType.WaitingWnd.ToString()).IsOpen())
        {
            GameApp.GetUIManager().CloseWnd(WindowsType.WaitingWnd.ToString());
        }
        if (retData.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleAckGetThisDayPerfectChargeConsume Not Right+ HandleAckGetThisDayPerfectChargeConsume");
            return;
        }
        if (retData.IsSuccess == 1)
        {
            XiaoFeiDontStopComponent.Instance.ReciveGetThisDay();
        }
        else
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28129", true);
        }
    }
}
