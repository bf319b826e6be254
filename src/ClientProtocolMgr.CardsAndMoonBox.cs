/*
 * Handles server replies and pushes for turntable draws, gift codes, newbie events, timed prizes,
 * card splitting and restoring, tower rankings, single-recharge and cumulative-consume activities,
 * daily and main missions, and moon boxes. Every handler first turns the received bytes into a
 * fixed-layout header struct with CLIENT_PROTOCOL_DEFINE.BytesToStruct, and most then check
 * msgNote.uMsgErrno, treating 0 as success. Variable-length data follows the header: a running
 * offset starts at Marshal.SizeOf of the header and grows by the marshalled size of each record
 * read. Records must therefore be read in exactly the order the server wrote them. Results go to
 * singleton data stores, UI windows or the main role.
 */
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Cryptography;
using UnityEngine;

public partial class ClientProtocolMgr
{
    /// <summary>
    /// 最新抽取 推送包
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleGSTNtyLatestDrawTurnTable(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        // Rebuilds the pop-up message list of one turntable activity from a push that holds
        // mMsgNum TurntablePopMsg records after the header. The first instance only supplies the
        // runtime type; BytesToStruct returns a new boxed struct, which replaces it.
        GSTNtyLatestDrawTurnTable pkg = new GSTNtyLatestDrawTurnTable();
        pkg = (GSTNtyLatestDrawTurnTable)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());

        // The list is cleared before refilling, so each push replaces the previous messages for
        // this actID instead of adding to them.
        TurntableData.Instance.ClearPopMsgList((int)pkg.actID);
        // The records start right after the header's marshalled size. For example, with a 12-byte
        // header and 40-byte records, record i starts at byte 12 + 40 * i.
        int tempAlreadyRLen = Marshal.SizeOf(pkg);
        for (int i = 0; i < pkg.mMsgNum; ++i)
        {
            TurntablePopMsg popMsg = new TurntablePopMsg();
            int pkgt2Len = Marshal.SizeOf(popMsg);
            Byte[] resultbuf2 = new Byte[pkgt2Len];
            Array.Copy(recvbuf, tempAlreadyRLen, resultbuf2, 0, pkgt2Len);
            popMsg = (TurntablePopMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(resultbuf2, popMsg.GetType());
            // The offset moves on before the text check below, so a record whose message is
            // skipped still keeps the later records aligned.
            tempAlreadyRLen += pkgt2Len;
            // If the localized format is missing or empty, no message is added for this record,
            // but the loop still consumes it.
            string popFormat = GameApp.GetLocalization().GetText("UILocal", "60017");
            if (!string.IsNullOrEmpty(popFormat))
            {
                // The user name and item name fill the first two placeholders of the localized
                // format.
                string strResult = string.Format(popFormat, popMsg.mUserName,popMsg.mItemName);
                TurntableData.Instance.AddPopMsgItem((int)pkg.actID, strResult);
            }
        }

        //刷新弹框
        TurntableData.Instance.DelegateUpdatePopMsg((int)pkg.actID);
    }

    /// <summary>
    /// Gift-code reply: on success, the Count TAward records after the header become reward items
    /// for RoleGiftCode's success callback; otherwise, the error code goes to its error callback.
    /// </summary>
    public void HandleTAckGiftCode(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSTAckGiftCode pkg = new GSTAckGiftCode();
        pkg = (GSTAckGiftCode)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());

        // Offset of the first award record, which sits immediately after the header.
        int tempAlreadyRLen = Marshal.SizeOf(pkg);

        if (0 == pkg.msgNote.uMsgErrno)
        {
            List<DBRewardRuleItemData> itemList = new List<DBRewardRuleItemData>();
            for (int i = 0; i < pkg.Count; i++)
            {
                TAward award = new TAward();
                _TryCopy(recvbuf, ref tempAlreadyRLen, ref award);
                DBRewardRuleItemData item = _tAwardToDBRewardRuleItemData(award);
                // Awards with a type of 0 or less are dropped. They are still read, so the offset
                // stays correct. The success callback can therefore receive an empty list.
                if(item.type>0)
                {
                    itemList.Add(item);
                }
            }
            RoleGiftCode.Instance().ExecSuccessCall(itemList);
        }
        else
        {
            RoleGiftCode.Instance().ExecErrorCall(pkg.msgNote.uMsgErrno);
        }
    }


    //新手事件信息结果
    public void HandleAckNewhandEventInfo(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        // Newbie-event reply. It always returns the guide window from its event state, then
        // chooses one of three paths: second character choice, a reward pop-up, or an error tip.
        GSAckNewhandEventInfo pkg = new GSAckNewhandEventInfo();
        pkg = (GSAckNewhandEventInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        int tempAlreadyRLen = Marshal.SizeOf(pkg);

        // GoBackEventHandle runs before the error code is looked at, so it happens for failed
        // replies too.
        GuideWnd guideWnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
        guideWnd.GoBackEventHandle();

        if (0 == pkg.msgNote.uMsgErrno)
        {
            // The path depends on the decimal digit count of eventID. For example, 10001 has five
            // digits and goes to the character-selection window, while 9999 has four and goes to
            // the reward path.
            if (pkg.eventID.ToString().Length >= 5)
            {
                SelectCharWnd wnd = GameApp.GetUIManager().GetWnd("SelectCharWnd") as SelectCharWnd;
                wnd.ResponeSecondChose();
            }
            else
            {
                //如果是据邮件事件或路上无怪事件，服务器返回不用显示
                if (0 == pkg.ifShow)
                {
                    // Only the reward path reads ifShow and flag. When either one stops the
                    // handler, the award records are left unread and nothing is shown.
                    return;
                }

                //如果是不能领取无奖励返回
                if (1 == pkg.flag)
                {
                    return;
                }

                List<DBRewardRuleItemData> itemList = new List<DBRewardRuleItemData>();
                // awardCount TAward records follow the header. Entries with type 0 or less are
                // skipped, as in the other reward readers.
                for (int i = 0; i < pkg.awardCount; i++)
                {
                    TAward award = new TAward();
                    _TryCopy(recvbuf, ref tempAlreadyRLen, ref award);
                    DBRewardRuleItemData item = _tAwardToDBRewardRuleItemData(award);
                    if (item.type > 0)
                    {
                        itemList.Add(item);
                    }
                }

                //弹出奖励
                guideWnd.GuideAward(itemList, 0);

            }

        }
        else if (148 == pkg.msgNote.uMsgErrno)
        {
            // Error code 148 is the only failure that shows a tip to the player. Any other nonzero
            // code is only logged.
            GameApp.GetUIManager().PopTouchTipsWnd(null, "29347", string.Empty, "3");

        }
        else
        {
            Debuger.Log("Not Right");
        }

    }




    /// <summary>
    /// Timed-prize reply. On success, it parses awardCount awards after the header and hands them,
    /// with the prize ID, to the HUD window. Error 149 and all other failures each show a fixed
    /// tip.
    /// </summary>
    public void HandleGSAckDoTimePrize(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSAckDoTimePrize pkg = new GSAckDoTimePrize();
        pkg = (GSAckDoTimePrize)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        int tempAlreadyRLen = Marshal.SizeOf(pkg);

        if (0 == pkg.msgNote.uMsgErrno)
        {
            List<DBRewardRuleItemData> itemList = new List<DBRewardRuleItemData>();
            for (int i = 0; i < pkg.awardCount; i++)
            {
                TAward award = new TAward();
                _TryCopy(recvbuf, ref tempAlreadyRLen, ref award);
                DBRewardRuleItemData item = _tAwardToDBRewardRuleItemData(award);
                if (item.type > 0)
                {
                    itemList.Add(item);
                }
            }
            // The HUD window is fetched by name and cast with as. The award list passed on
            // contains only entries with a positive type.
            HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
            hudWnd.ResponeAwardTime(pkg.prizeID, itemList);


        }
        else if (149 == pkg.msgNote.uMsgErrno)
        {

            GameApp.GetUIManager().PopTouchTipsWnd(null, "this TimePrizeID is Not On List", string.Empty, "3");

        }
        else
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "Not Right", string.Empty, "3");
        }

    }


    /// <summary>
    /// 回收副将(拆解卡片)
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleGSTAckCardSplit(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        // Card-split reply. On success, it opens the recycling reward window if needed, fills it
        // with the scroll, chip, reward-card and soul results, and removes the split card from
        // local card data. The waiting window is closed whatever the outcome.
        Debuger.Log("HandleGSTAckCardSplit=====================================================================Good");
        GSTAckCardSplit pkg = new GSTAckCardSplit();
        pkg = (GSTAckCardSplit)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());

        if (pkg.msgNote.uMsgErrno == 0)
        {
            //成功


            if (GameApp.GetUIManager().GetWnd("RecylingRewardWnd").IsClose())
            {
                // The window must be open before it is fetched and filled below. If it is already
                // open, it is reused, and the new title and contents replace the old ones.
                GameApp.GetUIManager().OpenWnd("RecylingRewardWnd", true, true, eUILayer.MaxLayer);
            }
            RecylingRewardWnd wnd = GameApp.GetUIManager().GetWnd("RecylingRewardWnd") as RecylingRewardWnd;
            if (wnd != null)
            {
                string title = GameApp.GetLocalization().GetText("UILocal", "60112");
                wnd.SetTitle(title);
                wnd.SetCardSplit(pkg.nScrollType, pkg.uScrollNum, pkg.nChipsNum, (int)pkg.unRewardCardID, pkg.nRewardCardNo, (int)pkg.unCardSoul);
            }

            // The card is deleted only if the local store still has it under this UUID.
            Pet petItem = CardData.Instance().GetCardByUniqueID(pkg.unCardUUID);
            if (petItem != null)
            {
                CardData.Instance().DelPetByUniqueID(pkg.unCardUUID);
            }
        }
        else
        {
            // A failed split is only logged; no window is opened and no card is removed.
            Debuger.LogWarning("++++++++++++++++++++++++++++++++++++" + pkg.msgNote.uMsgErrno);
        }


        //关闭等待页面
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }

    }



    /// <summary>
    /// 恢复副将（注意只有资质末端的恢复）
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleGSTAckCardRelive(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        // Card-restore reply. It closes the waiting window first, then, on success, collects up to
        // three returned card types with their counts, deletes the restored card, and shows the
        // results with the skill-scroll count.
        Debuger.Log("HandleGSTAckCardRelive=====================================================================Good");
        GSTAckCardRestore pkg = new GSTAckCardRestore();
        pkg = (GSTAckCardRestore)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsOpen())
        {
            waitingWnd.CloseWnd();
        }

        if (pkg.msgNote.uMsgErrno == 0)
        {
            List<uint> cardID = new List<uint>();
            List<uint> cardCount = new List<uint>();
            Debuger.Log(pkg.unCardUUID + "dddd" + pkg.unFirstCardNum + "ccc" + pkg.unSecondCardNum + "hhh" + pkg.unThirdCardNum);
            // cardID and cardCount are parallel lists that share an index. Entries are added in
            // the order third, second, first, and entries with a count of 0 are left out. For
            // example, first=2, second=0, third=1 gives cardID [third, first] and counts [1, 2].
            if (pkg.unThirdCardNum > 0)
            {
                cardID.Add(pkg.unThirdCardType);
                cardCount.Add(pkg.unThirdCardNum);
            }
            if (pkg.unSecondCardNum > 0)
            {
                cardID.Add(pkg.unSecondCardType);
                cardCount.Add(pkg.unSecondCardNum);
            }
            if (pkg.unFirstCardNum > 0)
            {
                cardID.Add(pkg.unFirstCardType);
                cardCount.Add(pkg.unFirstCardNum);
            }

            if (GameApp.GetUIManager().GetWnd("RecylingRewardWnd").IsClose())
            {
                GameApp.GetUIManager().OpenWnd("RecylingRewardWnd", true, true, eUILayer.MaxLayer);
            }
            // The card is removed by UUID before the reward window is filled. Nothing here first
            // checks that it is present.
            CardData.Instance().DelPetByUniqueID(pkg.unCardUUID);
            RecylingRewardWnd wnd = GameApp.GetUIManager().GetWnd("RecylingRewardWnd") as RecylingRewardWnd;
            if (wnd != null)
            {
                string title = GameApp.GetLocalization().GetText("UILocal", "60113");
                wnd.SetTitle(title);
                wnd.SetCardRestore(pkg.unSkillScrollNum, cardID, cardCount);
            }
        }

    }


    #region 爬塔功能
    /// <summary>
    /// Tower ranking reply. It reads unTotalNum TTowerRankList records after the header into one
    /// RoleTowerRewardGroupData of type 1, tagged with the reply's message type. It also finds the
    /// main role's own rank.
    /// </summary>
    public void HandleGSTAckGetTowerRankList(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        Debuger.Log("HandleGSTAckGetTowerRankList=====================================================================Good");
        GSTAckGetTowerRankList pkg = new GSTAckGetTowerRankList();
        pkg = (GSTAckGetTowerRankList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        Debuger.Log("uMsgType:" + pkg.uMsgType + ",count:" + pkg.unTotalNum + ",userID:" + pkg.unUserID);
        if (pkg.msgNote.uMsgErrno == 0)
        {

            // mainRank stays 0 when the main role is not among the returned rows, and 0 is what
            // SetRankData then receives.
            uint mainRank = 0;
            RoleTowerRewardGroupData GroupData = new RoleTowerRewardGroupData();
            GroupData.type = 1;
            GroupData.Tag = pkg.uMsgType;
            int tempAlreadyRLen = Marshal.SizeOf(pkg);
            for (int i = 0; i < pkg.unTotalNum; ++i)
            {
                TTowerRankList msgrankitem = new TTowerRankList();
                int pkgt2Len = Marshal.SizeOf(typeof(TTowerRankList));
                Byte[] resultbuf2 = new Byte[pkgt2Len];
                Array.Copy(recvbuf, tempAlreadyRLen, resultbuf2, 0, pkgt2Len);
                msgrankitem = (TTowerRankList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(resultbuf2, msgrankitem.GetType());
                tempAlreadyRLen += pkgt2Len;
                Debuger.Log("UserName:" + msgrankitem.UserName + ",unRankID:" + msgrankitem.unRankID + ",userID:" + msgrankitem.unUserID
                    + "unCaptainPos:" + msgrankitem.unCaptainPos + ",unLayerCount:" + msgrankitem.unLayerCount + ",unUserLevel:" + msgrankitem.unUserLevel);
                RoleTowerRewardData data = new RoleTowerRewardData();
                data.userID = msgrankitem.unUserID;
                if (msgrankitem.unUserID == GameApp.GetMainRole().UserID)
                {
                    mainRank = msgrankitem.unRankID;
                }
                data.userName = msgrankitem.UserName;
                // The displayed level comes from the best tower record, not from the player level,
                // which is stored separately in UserLevel.
                data.level = msgrankitem.unBestTowerRecord;
                data.Rank = msgrankitem.unRankID;
                data.UserLevel = msgrankitem.unUserLevel;
                data.LayerCount = msgrankitem.unLayerCount;
                data.unCaptainPos = msgrankitem.unCaptainPos;
                data.unCaptainFirstCard = msgrankitem.unCaptainFirstCard;
                data.unCaptainSecondCard = msgrankitem.unCaptainSecondCard;
                data.unCaptainThirdCard = msgrankitem.unCaptainThirdCard;
                GroupData.RankList.Add(data);
                // When the main role's row is found, its rank is pushed to RoleTowerReward as a
                // type-1 RankInfo at once, before the full list is stored at the end.
                if (data.userID == GameApp.GetMainRole().UserID)
                {
                    RankInfo info = new RankInfo();
                    info.Rank = data.Rank;
                    info.Type = 1;
                    RoleTowerReward.Instance().SetData(info);
                }
            }
            RoleTowerReward.Instance().SetRankData(GroupData, mainRank);
        }
        else
        {
            Debuger.LogWarning("HandleGSTAckGetTowerRankList Not Right");
        }

    }


    /// <summary>
    /// Tower rank reward claim. Failures pass the error code to RoleTowerReward's error callback.
    /// On success, the whole header struct goes to the success callback, and reward status 1 is
    /// marked as claimed.
    /// </summary>
    public void HandleGSTAckGetTowerRankReward(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        Debuger.Log("HandleGSTAckGetTowerRankReward=====================================================================Good");
        GSTAckGetTowerRankReward pkg = new GSTAckGetTowerRankReward();
        pkg = (GSTAckGetTowerRankReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        Debuger.Log("GSTAckGetTowerRankReward:" +
        pkg.msgNote.uMsgErrno + "," + pkg.unFirstAwardID + "," + pkg.unFirstAwardNum + "," + pkg.unSecondAwardID + ","
        + pkg.unSecondAwardNum + "," + pkg.unAwardGold + ","
        );

        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTAckGetTowerRankList Not Right");
            RoleTowerReward.Instance().ExecErrorCall(pkg.msgNote.uMsgErrno);
        }
        else
        {
            RoleTowerReward.Instance().ExecSuccessCall(pkg);
            RoleTowerReward.Instance().SetGotStatus(1, true);
        }
    }

    #endregion

    #region 充值

    /// <summary>
    /// Reads one RechargeRewardRow at sourceStart and moves sourceStart past it. Array.Copy throws
    /// if the buffer has fewer bytes left than the struct's marshalled size. The ChargeRowConf and
    /// AckingleChargeData overloads below follow the same steps.
    /// </summary>
    private void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref RechargeRewardRow award)
    {
        int pkgt2Len = Marshal.SizeOf(typeof(RechargeRewardRow));
        Byte[] resultbuf2 = new Byte[pkgt2Len];
        Array.Copy(sourceBuf, sourceStart, resultbuf2, 0, pkgt2Len);
        award = (RechargeRewardRow)CLIENT_PROTOCOL_DEFINE.BytesToStruct(resultbuf2, award.GetType());
        sourceStart += pkgt2Len;
    }

    private void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref ChargeRowConf award)
    {
        int pkgt2Len = Marshal.SizeOf(typeof(ChargeRowConf));
        Byte[] resultbuf2 = new Byte[pkgt2Len];
        Array.Copy(sourceBuf, sourceStart, resultbuf2, 0, pkgt2Len);
        award = (ChargeRowConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(resultbuf2, award.GetType());
        sourceStart += pkgt2Len;
    }

    private void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref AckingleChargeData award)
    {
        int pkgt2Len = Marshal.SizeOf(typeof(AckingleChargeData));
        Byte[] resultbuf2 = new Byte[pkgt2Len];
        Array.Copy(sourceBuf, sourceStart, resultbuf2, 0, pkgt2Len);
        award = (AckingleChargeData)CLIENT_PROTOCOL_DEFINE.BytesToStruct(resultbuf2, award.GetType());
        sourceStart += pkgt2Len;
    }

    /// <summary>
    /// Maps a single-charge record onto role data; the record's Times becomes TotalBuyTimes.
    /// </summary>
    private void _ConvertAckingleChargeDataToRoleSingleRechargeData(AckingleChargeData sourceData, ref RoleSingleRechargeData data)
    {
        data.GotTime = sourceData.GotTime;
        data.Moeny = sourceData.Moeny;
        data.TotalBuyTimes = sourceData.Times;
    }

    /// <summary>
    /// Single-recharge activity config. Its layout is a GSTAckTotalChargeConf header, then rowCount
    /// blocks, each a ChargeRowConf followed by that row's own Count TAward records. For example,
    /// rows with Count 3 and 1 lie as row, award, award, award, row, award. The rows and awards
    /// must be read interleaved, in this order.
    /// </summary>
    public void HandleGSTAckSingleRechargeConf(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSTAckTotalChargeConf pkg = new GSTAckTotalChargeConf();
        pkg = (GSTAckTotalChargeConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTAckTotalAmountConf Not Right");
            return;
        }
        DBSingleRechargeGroupData groupData = new DBSingleRechargeGroupData();
        int tempAlreadyRLen = Marshal.SizeOf(pkg);

        // The eligibility settings (VIP, month and week VIP, player level, show flag) are copied
        // field by field from the header's Conf.
        groupData.Conf.monthvip = pkg.Conf.monthvip;
        groupData.Conf.playerlevel = pkg.Conf.playerlevel;
        groupData.Conf.show = pkg.Conf.show;
        groupData.Conf.vip = pkg.Conf.vip;
        groupData.Conf.weekvip = pkg.Conf.weekvip;
        groupData.getdatatype = pkg.getdatatype;
        groupData.ifdeduct = pkg.ifdeduct;

        for (int i = 0; i < pkg.rowCount; ++i)
        {
            DBSingleRechargeData item = new DBSingleRechargeData();
            ChargeRowConf msg = new ChargeRowConf();
            _TryCopy(recvbuf, ref tempAlreadyRLen, ref msg);

            item.costparam1 = msg.costparam1;
            item.costparam2 = msg.costparam2;
            item.costparam3 = msg.costparam3;
            item.Times = msg.times;

            // The inner loop takes the award count from the row just read, so the offset lands on
            // the next row only after all of this row's awards are consumed.
            for (int j = 0; j < msg.Count; j++)
            {
                TAward itemAward = new TAward();
                _TryCopy(recvbuf, ref tempAlreadyRLen, ref itemAward);
                DBRewardRuleItemData award = _tAwardToDBRewardRuleItemData(itemAward);
                if (award.type > 0)
                {
                    item.AwardList.Add(award);
                }
            }
            groupData.AList.Add(item);
        }

        //充值
        groupData.actID = 16;
        // The group is stored under the fixed activity ID 16, which the single-charge push below
        // also uses.
        DBSingleRecharge.Instance().SetData(groupData);
    }

    /// <summary>
    /// Single-charge progress push: count AckingleChargeData records follow the header, and each
    /// one is converted and stored under activity 16 in turn.
    /// </summary>
    public void HandleGSTNtySingleCharge(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSTNtySinglelCharge pkg = new GSTNtySinglelCharge();
        pkg = (GSTNtySinglelCharge)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySingleCharge Not Right");
            return;
        }
        int tempAlreadyRLen = Marshal.SizeOf(pkg);

        for (int i = 0; i < pkg.count; i++)
        {
            AckingleChargeData itemAward = new AckingleChargeData();
            _TryCopy(recvbuf, ref tempAlreadyRLen, ref itemAward);

            //充值
            RoleSingleRechargeData data = new RoleSingleRechargeData();
            _ConvertAckingleChargeDataToRoleSingleRechargeData(itemAward, ref data);
            RoleSingleRecharge.Instance().SetData(16, data);

        }

    }

    /// <summary>
    /// Daily task reward claim. On failure, it clears the daily mission window's pending reward
    /// list, if the window exists.
    /// </summary>
    public void HandleGSTActMojorEveryDayReward(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSTAckMajorEveryDayTaskReward pkg = new GSTAckMajorEveryDayTaskReward();
        pkg = (GSTAckMajorEveryDayTaskReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());

        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTActMojorEveryDayReward Not Right" + pkg.msgNote.uMsgErrno);
            DailyMissionWnd wnd = GameApp.GetUIManager().GetWnd("DailyMissionWnd") as DailyMissionWnd;
            if (wnd != null)
            {
                wnd.rewardList.Clear();
            }
            return;
        }

        // On success, mission unMissionID is set to state 1. A new world-progress request is then
        // sent, and its reply reaches HandleGSTActMajorProtoss.
        MissionData.Instance().SetDailyMisstion((int)pkg.unMissionID, 1);

        //每次领取完 获取 世界进度的值
        GameApp.GetNetManager().SendGSTReqMajorProtoss();
    }

    /// <summary>
    /// Main-card breakthrough reply. It updates the card's breakthrough count and records the
    /// result in MissionData, together with extra rewards when unEvolution is 2.
    /// </summary>
    public void HandleGSTAckMajorBreak(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {

        GSTAckMajorBreak pkg = new GSTAckMajorBreak();
        pkg = (GSTAckMajorBreak)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());

        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTAckMajorBreak Not Right" + pkg.msgNote.uMsgErrno);
            return;
        }
        Pet pet = CardData.Instance().GetCardByUniqueID(pkg.unMajorCardUUID);
        // A reported count of 3 is stored as 4. The cap of 6 applies only when the card is found
        // locally, and the card's count is only ever raised. For example, 3 becomes 4 but leaves a
        // card at 5 unchanged, and 7 becomes 6 for a found card. When the card is not found,
        // MissionData receives the uncapped value.
        if (pkg.uReverseBreakNum == 3)
        {
            pkg.uReverseBreakNum = 4;
        }
        if (pet != null)
        {
            if (pkg.uReverseBreakNum > 6)
            {
                pkg.uReverseBreakNum = 6;
            }
            if (pkg.uReverseBreakNum > pet.BreakThroughNum)
            {
                pet.BreakThroughNum = pkg.uReverseBreakNum;
            }
        }
        MissionData.Instance().breakNum = pkg.uReverseBreakNum;
        // The skill-chip reward is reset on every success, so it only holds a nonzero value after
        // an evolution result of 2. RewardGold is left as it was in all other cases.
        MissionData.Instance().RewardSkillChipNum = 0;
        if (2 == pkg.unEvolution)
        {
            MissionData.Instance().RewardSkillChipNum = (int)pkg.unSkillChip;
            MissionData.Instance().RewardGold = (int)pkg.unGold;

            CardOrnamentProperty cardOrnamentProperty = new CardOrnamentProperty();
            // For an evolution result of 2, an ornament property with a fixed card ID and degree
            // is added to CardDegreeData.
            cardOrnamentProperty.cardDBID = 101501;
            cardOrnamentProperty.CardDegree = 8;
            CardDegreeData.Instance().AddCardOrnamentProperty(cardOrnamentProperty);
        }
    }

    /// <summary>
    /// Main mission state reply: unTotalNum TMissionState records follow the header. Each one is
    /// added to MissionData, and completion is refreshed once after all are read.
    /// </summary>
    public void HandleGSTActMajorMissionState(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSTAckMajorMissionSate pkg = new GSTAckMajorMissionSate();
        pkg = (GSTAckMajorMissionSate)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());

        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTActMajorMissionState Not Right");
            return;
        }
        int tempAlreadyRLen = Marshal.SizeOf(pkg);
        for (int i = 0; i < pkg.unTotalNum; ++i)
        {
            TMissionState missionState = new TMissionState();
            int pkgt2Len = Marshal.SizeOf(typeof(TMissionState));
            Byte[] resultbuf2 = new Byte[pkgt2Len];
            Array.Copy(recvbuf, tempAlreadyRLen, resultbuf2, 0, pkgt2Len);
            missionState = (TMissionState)CLIENT_PROTOCOL_DEFINE.BytesToStruct(resultbuf2, missionState.GetType());
            tempAlreadyRLen += pkgt2Len;

            MissionData.Instance().AddMainMission(missionState.unMissionID, missionState.unMissionSate);
        }

        MissionData.Instance().FreshMainComplate();
    }

    /// <summary>
    /// Stores the world progress value from the reply to the request sent after a daily reward
    /// claim.
    /// </summary>
    public void HandleGSTActMajorProtoss(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSTAckMajorProtoss pkg = new GSTAckMajorProtoss();
        pkg = (GSTAckMajorProtoss)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());

        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTActMajorProtoss Not Right" + pkg.msgNote.uMsgErrno);
            return;
        }

        MissionData.Instance().SetProtoss((int)pkg.unProtoss);

    }

    /// <summary>
    /// Removes a main card from local card data when the server confirms the deletion; errors are
    /// only logged.
    /// </summary>
    public void HandleGSTActDelMajorCard(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSTAckDelMajorCard pkg = new GSTAckDelMajorCard();
        pkg = (GSTAckDelMajorCard)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());

        if (pkg.msgNote.uMsgErrno == 0)
        {
            CardData.Instance().DelPetByUniqueID(pkg.unCardUUID);
        }
        else
        {
            Debuger.LogWarning("HandleGSTActDelMajorCard Not Right" + pkg.msgNote.uMsgErrno);
        }
    }

    /// <summary>
    /// Daily task list reply. MissionData's daily missions are cleared and then rebuilt from
    /// unTotalNum TMajorTaskInfo records, so the local list holds exactly what the server sent.
    /// </summary>
    public void HandleGSTActMajorTaskInfo(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSTAckMajorTaskInfo pkg = new GSTAckMajorTaskInfo();
        pkg = (GSTAckMajorTaskInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        if (pkg.msgNote.uMsgErrno == 0)
        {
            int tempAlreadyRLen = Marshal.SizeOf(pkg);
            MissionData.Instance().ClearAllDailyMission();
            for (int i = 0; i < pkg.unTotalNum; ++i)
            {
                TMajorTaskInfo taskInfo = new TMajorTaskInfo();
                int pkgt2Len = Marshal.SizeOf(typeof(TMajorTaskInfo));
                Byte[] resultbuf2 = new Byte[pkgt2Len];
                Array.Copy(recvbuf, tempAlreadyRLen, resultbuf2, 0, pkgt2Len);
                taskInfo = (TMajorTaskInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(resultbuf2, taskInfo.GetType());
                tempAlreadyRLen += pkgt2Len;
                DailyMission missionData = new DailyMission();
                missionData.mMissionIndex = taskInfo.unMajorMissionID;
                missionData.mIsGot = taskInfo.uMajorMissionSate;
                missionData.mPassNum = taskInfo.unMajorMissionNum;
                missionData.mTypeIndex = taskInfo.uMajorMissionType;
                MissionData.Instance().AddDailyMission(missionData.mMissionIndex, missionData);

            }

            // Sorting and refresh run once, after every task is added.
            MissionData.Instance().CopySortAndFresh();
        }
        else
        {
            Debuger.LogWarning("HandleGSTActMajorTaskInfo Not Right" + pkg.msgNote.uMsgErrno);
        }
    }

    #endregion

    #region 累计消费

    /// <summary>
    /// Reads one AckCumulativeConsumeData at sourceStart and moves sourceStart past it, with the
    /// same copy-then-advance steps as the recharge overloads.
    /// </summary>
    private void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref AckCumulativeConsumeData award)
    {
        int pkgt2Len = Marshal.SizeOf(typeof(AckCumulativeConsumeData));
        Byte[] resultbuf2 = new Byte[pkgt2Len];
        Array.Copy(sourceBuf, sourceStart, resultbuf2, 0, pkgt2Len);
        award = (AckCumulativeConsumeData)CLIENT_PROTOCOL_DEFINE.BytesToStruct(resultbuf2, award.GetType());
        sourceStart += pkgt2Len;
    }

    /// <summary>
    /// Cumulative-consume config, stored under activity 17. After the header come rowCount blocks,
    /// each a ChargeRowConf plus its awards, as in the single-recharge config. Then comes a single
    /// RechargeRewardRow, followed by its Count rank blocks. Each rank block is a
    /// SpecialPackageSingleRankRow with its own count of TAward records.
    /// </summary>
    public void HandleGSTAckCumulativeConsumeConf(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSTAckCumulativeConsumeConf pkg = new GSTAckCumulativeConsumeConf();
        pkg = (GSTAckCumulativeConsumeConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTAckCumulativeConsumeConf Not Right");
            return;
        }
        DBCumulativeConsumeGroupData groupData = new DBCumulativeConsumeGroupData();
        int tempAlreadyRLen = Marshal.SizeOf(pkg);

        groupData.getdatatype = pkg.getdatatype;
        groupData.actID = 17;
        groupData.ifdeduct = pkg.ifdeduct;

        groupData.Conf.monthvip = pkg.conf.monthvip;
        groupData.Conf.playerlevel = pkg.conf.playerlevel;
        groupData.Conf.show = pkg.conf.show;
        groupData.Conf.vip = pkg.conf.vip;
        groupData.Conf.weekvip = pkg.conf.weekvip;

        for (int i = 0; i < pkg.rowCount; ++i)
        {
            DBCumulativeConsumeData item = new DBCumulativeConsumeData();
            ChargeRowConf msg = new ChargeRowConf();
            _TryCopy(recvbuf, ref tempAlreadyRLen, ref msg);

            item.costparam1 = msg.costparam1;
            item.costparam2 = msg.costparam2;
            item.costparam3 = msg.costparam3;
            item.Times = msg.times;

            for (int j = 0; j < msg.Count; j++)
            {
                TAward itemAward = new TAward();
                _TryCopy(recvbuf, ref tempAlreadyRLen, ref itemAward);
                DBRewardRuleItemData award = _tAwardToDBRewardRuleItemData(itemAward);
                if (award.type > 0)
                {
                    item.AwardList.Add(award);
                }
            }
            groupData.AList.Add(item);
        }

        DBCumulativeComsumeRewardConf rewardData = new DBCumulativeComsumeRewardConf();
        RechargeRewardRow rewardmsg = new RechargeRewardRow();
        // This rank-reward section begins only where the last row's awards end. Any change to the
        // row loop above moves this read.
        _TryCopy(recvbuf, ref tempAlreadyRLen, ref rewardmsg);
        rewardData.scope = rewardmsg.scope;
        rewardData.resetTime = rewardmsg.resetTime;
        rewardData.Show = rewardmsg.Show;
        for (int j = 0; j < rewardmsg.Count; j++)
        {
            DBDrawCardData itemRank = new DBDrawCardData();
            SpecialPackageSingleRankRow singleRank = new SpecialPackageSingleRankRow();
            _TryCopy(recvbuf, ref tempAlreadyRLen, ref singleRank);
            // top and bottom hold the rank range that this block's awards belong to.
            itemRank.top = singleRank.top;
            itemRank.bottom = singleRank.bottom;

            for (int z = 0; z < singleRank.count; z++)
            {
                TAward itemAward = new TAward();
                _TryCopy(recvbuf, ref tempAlreadyRLen, ref itemAward);
                DBRewardRuleItemData award = _tAwardToDBRewardRuleItemData(itemAward);
                if (award.type > 0)
                {
                    itemRank.AwardLlist.Add(award);
                }
            }
            rewardData.RankList.Add(itemRank);
        }
        groupData.RewardData = rewardData;

        DBCumulativeConsume.Instance().SetData(groupData);
    }

    /// <summary>
    /// Cumulative-consume progress push: count records follow the header, and each record's amount
    /// and claim time is stored under activity 17.
    /// </summary>
    public void HandleGSTNtyCumulativeConsume(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSTNtyCumulativeConsume pkg = new GSTNtyCumulativeConsume();
        pkg = (GSTNtyCumulativeConsume)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySingleCharge Not Right");
            return;
        }
        int tempAlreadyRLen = Marshal.SizeOf(pkg);

        for (int i = 0; i < pkg.count; i++)
        {
            AckCumulativeConsumeData itemAward = new AckCumulativeConsumeData();
            _TryCopy(recvbuf, ref tempAlreadyRLen, ref itemAward);
            RoleCumulativeConsumeData data = new RoleCumulativeConsumeData();
            data.Moeny = itemAward.Moeny;
            data.GotTime = itemAward.GotTime;
            RoleCumulativeConsume.Instance().SetData(17, data);
        }
    }
    #endregion

    #region 充值_月_累计_领取
    //GSAckBuyMoonBox
    //GSAckOpenMoonBox
    //GSNtyMoonBoxInfo
    public void HandleGSAckBuyMoonBox(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        // Moon box purchase reply. The server's type is shifted by one for RoleMoonLightTreasure,
        // so type 0 becomes the client type 1 that HandleGSNtyMoonBoxInfo uses for gold. On
        // success, the stored value for that type grows by num.
        GSAckBuyMoonBox pkg = new GSAckBuyMoonBox();
        pkg = (GSAckBuyMoonBox)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        Debuger.Log("HandleGSAckBuyMoonBox1!!!!!!!!!!!!!!!!!!!!!!!start:" + pkg.msgNote.uMsgErrno + "," + pkg.type + "," + pkg.num);
        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySingleCharge Not Right");
            RoleMoonLightTreasure.Instance().ExecError(pkg.type + 1, pkg.msgNote.uMsgErrno);
            return;
        }
        RoleMoonLightTreasure.Instance().IncValue(pkg.type + 1, pkg.num);
    }

    /// <summary>
    /// Moon box opening reply. On success, the single award in the header is wrapped in a one-item
    /// list, and the box count for the type is reduced before the success callback runs. This award
    /// is not filtered by type.
    /// </summary>
    public void HandleGSAckOpenMoonBox(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSAckOpenMoonBox pkg = new GSAckOpenMoonBox();
        pkg = (GSAckOpenMoonBox)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySingleCharge Not Right");
            RoleMoonLightTreasure.Instance().ExecError(pkg.type + 1, pkg.msgNote.uMsgErrno);
            return;
        }
        DBRewardRuleItemData item = new DBRewardRuleItemData();
        item = _tAwardToDBRewardRuleItemData(pkg.award);
        List<DBRewardRuleItemData> items = new List<DBRewardRuleItemData>();
        items.Add(item);
        RoleMoonLightTreasure.Instance().DecValue(pkg.type + 1);
        RoleMoonLightTreasure.Instance().ExecSuccess(items);
    }

    /// <summary>
    /// Moon box status push. It stores the gold purchase count as type 1 and the silver count as
    /// type 2, and updates both box counts on the main role only when a main role exists.
    /// </summary>
    public void HandleGSNtyMoonBoxInfo(Byte[] recvbuf, Int32 indent, NetSocket socket)
    {
        GSNtyMoonBoxInfo pkg = new GSNtyMoonBoxInfo();
        pkg = (GSNtyMoonBoxInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pkg.GetType());
        if (pkg.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtySingleCharge Not Right");
            return;
        }

        RoleMoonLightTreasureData gdata = new RoleMoonLightTreasureData();
        gdata.type = 1;
        gdata.buyNum = pkg.buyGoldCount;

        RoleMoonLightTreasure.Instance().SetData(gdata);

        RoleMoonLightTreasureData sdata = new RoleMoonLightTreasureData();
        sdata.type = 2;
        sdata.buyNum = pkg.buySilverCount;

        RoleMoonLightTreasure.Instance().SetData(sdata);

        if (GameApp.GetMainRole() != null)
        {
            GameApp.GetMainRole().UpdateGoldBox(pkg.goldMoonBoxNum);
            GameApp.GetMainRole().UpdateSilverBox(pkg.silverMoonBoxNum);
        }
    }
    #endregion
}
