/*
 * Decodes server packets for sharing, window flags, tower rank, charge and level rewards, prop-box
 * shops, progressive packages, seven-day login, card and ornament synthesis, card groups and item
 * boxes, and pushes the results into singleton stores or open windows. Each handler maps the fixed
 * header from recvbuf with BytesToStruct and usually checks msgNote.uMsgErrno first.
 * Variable-length payloads are read with a byte cursor that starts at Marshal.SizeOf of the header
 * and grows by each record's marshalled size, so the read order must match the packet layout
 * exactly. Several failure paths close WaitingWnd if it is open, and several handlers clear their
 * target store before refilling it, so a packet replaces the old data rather than merging with it.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;




public partial class ClientProtocolMgr
{

    /// <summary>
    /// Routes on two values. mType 0 also forwards the raw errno and count to SetWechatData. Then
    /// errno 0, 1 or 2 goes to SetShareData as its third argument, 3 turns SetWeiXinOpen on, and
    /// any other errno turns it off and closes an open WaitingWnd. Example: mType 0 with errno 3
    /// calls SetWechatData(3, count) and then SetWeiXinOpen(true).
    /// </summary>
    public void HandleGSAckUserShare(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckUserShare cmdGSAckUserShare = new GSAckUserShare();
        // The new instance only supplies GetType() for BytesToStruct; the decoded struct then
        // replaces it. Every handler below uses the same pattern.
        cmdGSAckUserShare = (GSAckUserShare)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdGSAckUserShare.GetType());
        if (cmdGSAckUserShare.mType == 0)
        {
            SDKData.Instance().SetWechatData(cmdGSAckUserShare.msgNote.uMsgErrno, cmdGSAckUserShare.mCount);
        }
        // Here uMsgErrno acts as a status selector. Values 0 to 2 are not treated as failures;
        // they are forwarded unchanged as a share state.
        if (cmdGSAckUserShare.msgNote.uMsgErrno == 0)
        {
            SDKData.Instance().SetShareData(cmdGSAckUserShare.mType, cmdGSAckUserShare.mCount, 0);
        }
        else if (cmdGSAckUserShare.msgNote.uMsgErrno == 1)
        {
            SDKData.Instance().SetShareData(cmdGSAckUserShare.mType, cmdGSAckUserShare.mCount, 1);
        }
        else if (cmdGSAckUserShare.msgNote.uMsgErrno == 2)
        {
            SDKData.Instance().SetShareData(cmdGSAckUserShare.mType, cmdGSAckUserShare.mCount, 2);
        }
        else if (cmdGSAckUserShare.msgNote.uMsgErrno == 3)
        {
            SDKData.Instance().SetWeiXinOpen(true);
        }
        else
        {
            SDKData.Instance().SetWeiXinOpen(false);
            // The as cast yields null when the window is absent or of another type, which the null
            // check below guards against.
            WaitingWnd waitingwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (waitingwnd != null && waitingwnd.IsOpen())
            {

                waitingwnd.CloseWnd();
            }
        }

    }


    /// <summary>
    /// Nothing is changed unless errno is 0. Each known mType sets its own flag; m_para3 is only
    /// read for type 0, and m_para1 only for types 2 and 3.
    /// </summary>
    public void HandleGSNtfUserWindow(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSNtfUserWindow cmdGSNtfUserWindow = new GSNtfUserWindow();
        cmdGSNtfUserWindow = (GSNtfUserWindow)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdGSNtfUserWindow.GetType());

        if (cmdGSNtfUserWindow.msgNote.uMsgErrno == 0)
        {
            if (cmdGSNtfUserWindow.mType == 0)
            {
                SDKData.Instance().IsCommentWnd = true;
                SDKData.Instance().WebLink = cmdGSNtfUserWindow.m_para3;

            }
            else if (cmdGSNtfUserWindow.mType == 1)
            {
                SDKData.Instance().IsPhoneWnd = true;
            }
            else if (cmdGSNtfUserWindow.mType == 2)
            {
                // Any non-zero m_para1 enables the feature; 0 disables it. The same rule applies
                // to type 3 below.
                SDKData.Instance().IsOpenMix = (cmdGSNtfUserWindow.m_para1 != 0);
            }
            else if (cmdGSNtfUserWindow.mType == 3)
            {
                SDKData.Instance().SetWeiXinOpen(cmdGSNtfUserWindow.m_para1 != 0 );
            }
            else if (cmdGSNtfUserWindow.mType == 5)
            {
                SDKData.Instance().IsGiftOpen = true;
            }
            // Stored for every mType once errno is 0, including values such as 4 that set no flag
            // above.
            SDKData.Instance().OpenWndType = cmdGSNtfUserWindow.mType;
        }

    }
    public void HandleGSTNtfTowerRank(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTNtfTowerRank cmdResult;
        cmdResult = new GSTNtfTowerRank();
        cmdResult = (GSTNtfTowerRank)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());
        // On error the stored rank and reward status keep their previous values.
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTNtfTowerRank Not Right");
            return;
        }
        RoleTowerReward.Instance().SetMyRank(cmdResult.unRank);
        //是否领取奖励
        bool isCanGot =  cmdResult.unReward == 1 ? false : true;
        // isCanGot is the inverse of unReward == 1. For example, unReward 1 gives false, and 0 or
        // 2 gives true. The value is passed with first argument 1.
        RoleTowerReward.Instance().SetGotStatus(1, isCanGot);
    }

    public void HandleGSNtfFirstChargeState(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSNtfFirstChargeState cmdResult;
        cmdResult = new GSNtfFirstChargeState();
        cmdResult = (GSNtfFirstChargeState)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSNtfFirstChargeState Not Right");
            return;
        }
        // m_firstChargeState is handed over as is; how it is read is left to SetMarkData.
        RoleRecharge.Instance().SetMarkData(cmdResult.m_firstChargeState); 

    }

    public void HandleGSAckCanBuyWeekMonthVip(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckCanBuyWeekMonthVip cmdResult;
        cmdResult = new GSAckCanBuyWeekMonthVip();
        cmdResult = (GSAckCanBuyWeekMonthVip)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());
        // The cast keeps only the low 8 bits of vipType; for example, 257 becomes 1.
        byte type = (byte)cmdResult.vipType;

        // ExecOnTimeCheck receives the errno in both branches, so success and failure are told
        // apart inside it rather than here.
        if(cmdResult.msgNote.uMsgErrno != 0){
            RoleMonthCard.Instance().ExecOnTimeCheck(type,cmdResult.msgNote.uMsgErrno);
        }
        else {
            
            RoleMonthCard.Instance().ExecOnTimeCheck(type,cmdResult.msgNote.uMsgErrno);
        }

    }

    public void HandleGSAckGetLevelReward(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetLevelReward cmdResult;
        cmdResult = new GSAckGetLevelReward();
        cmdResult = (GSAckGetLevelReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());
        ushort level = cmdResult.level;
        // The level is passed to both paths, so the reward store can tell which level's claim
        // succeeded or failed.
        if (cmdResult.msgNote.uMsgErrno != 0){
            RoleLevelUpReward.Instance().ExecError(level,cmdResult.msgNote.uMsgErrno);
        }else{
            RoleLevelUpReward.Instance().ExecSuccess(level);
        }
    }

    public void HandleGSAckBuyMopUpCount(byte[] recvbuf,int indent,NetSocket socket){
	
		ID_GSAckBuyMopUpCount cmdResult;
		cmdResult = new ID_GSAckBuyMopUpCount();
		cmdResult = (ID_GSAckBuyMopUpCount)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType ());
		SaoDangWnd saodang = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;	
		// Both windows receive the same errno, in this order. The handler does not inspect the
		// errno itself.
		saodang.buyMopCountRespone( cmdResult.msgNote.uMsgErrno);
		
		ShiLianPreviewWnd shilian = GameApp.GetUIManager().GetWnd("ShiLianPreviewWnd") as ShiLianPreviewWnd;	
		shilian.buyMopCountRespone(cmdResult.msgNote.uMsgErrno);
	
	}

    /// <summary>
    /// The packet layout is a header carrying Count, then for each box: one PropsBoxConf, a uint
    /// cost count with that many PropsBoxCostConf, a uint VIP count with that many PropsVipNumConf,
    /// and one TAward. Every _TryCopy moves sourceStart by reference, so reordering any read shifts
    /// all later fields.
    /// </summary>
    public void HandleGSTAckPropsBoxConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        PropsConf cmdResult;
        cmdResult = new PropsConf();
        cmdResult = (PropsConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());
       
        // The cursor starts just past the marshalled header, where the first box record begins.
        int sourceStart = Marshal.SizeOf(cmdResult);

        // 错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleGSTAckPropsBoxConf Not Right"));
            return;
        }

        List<DBDBPropStoreConf> datalist = new List<DBDBPropStoreConf>();
        // With Count 0 no bytes are read, and SetDataList still receives an empty list.
        for (int i = 0; i < cmdResult.Count; i++)
        {

            DBDBPropStoreConf dBDBPropStoreConf = new DBDBPropStoreConf();

            PropsBoxConf boxconf = new PropsBoxConf();
            _TryCopy(recvbuf, ref sourceStart, ref boxconf);

            dBDBPropStoreConf.id = boxconf.boxID;
            dBDBPropStoreConf.Name = boxconf.name;
            dBDBPropStoreConf.costType = (byte)boxconf.costType;
            dBDBPropStoreConf.conf.monthvip = boxconf.Conf.monthvip;
            dBDBPropStoreConf.conf.weekvip = boxconf.Conf.weekvip;
            dBDBPropStoreConf.conf.vip = boxconf.Conf.vip;
            dBDBPropStoreConf.conf.show = boxconf.Conf.show;
            dBDBPropStoreConf.conf.playerlevel = boxconf.Conf.playerlevel;

            uint boxCostsize = 0;
            // This uint is a record count, not a byte length. It controls how many
            // PropsBoxCostConf records follow.
            _TryCopy(recvbuf, ref sourceStart, ref boxCostsize);

            for (int CostCount = 0; CostCount < boxCostsize; CostCount++)
            {
                PropsBoxCostConf boxCostconf = new PropsBoxCostConf();
                _TryCopy(recvbuf, ref sourceStart, ref boxCostconf);
                DBPropsBoxCostConf dBProps = new DBPropsBoxCostConf();
                dBProps.cost = boxCostconf.cost;
                dBProps.num = boxCostconf.num;
                // Entries are keyed by num, so a repeated num overwrites the earlier entry.
                // Example: rows (cost 50, num 10) then (cost 80, num 10) leave only cost 80 under
                // key 10.
                dBDBPropStoreConf.boxCostMap[dBProps.num] = dBProps;
            }

            uint vipNumCost = 0;
            _TryCopy(recvbuf, ref sourceStart, ref vipNumCost);
            for (int NumCount = 0; NumCount < vipNumCost; NumCount++)
            {
                PropsVipNumConf boxCostconf = new PropsVipNumConf();
                _TryCopy(recvbuf, ref sourceStart, ref boxCostconf);
                DBPropsVipNumConf dBProps = new DBPropsVipNumConf();
                dBProps.num = boxCostconf.num;
                dBProps.vip = boxCostconf.vip;
                // Keyed by vip, so duplicate VIP levels keep the last row read.
                dBDBPropStoreConf.vipNumMap[dBProps.vip] = dBProps;
            }


            TAward award = new TAward();
            // The single TAward closes each box record and must be read before the next box's
            // PropsBoxConf.
            _TryCopy(recvbuf, ref sourceStart, ref award);
            dBDBPropStoreConf.Award = _tAwardToDBRewardRuleItemData(award);

            datalist.Add(dBDBPropStoreConf);
        }

        // Uses the same first argument, 18, that HandleGSNtyBoughtPropInfo passes to
        // RolePropStore.SetData.
        DBPropStore.Instance().SetDataList(18, datalist);
    }

    //请求获取玩家购买过道具信息
    public void HandleGSNtyBoughtPropInfo(byte[] recvbuf, int indent, NetSocket socket){
        // The clear runs before decoding, so even a packet with count 0 empties the bought-prop
        // records.
        RolePropStore.Instance().Clear();
        GSNtyBoughtPropInfo cmdResult;
        cmdResult = new GSNtyBoughtPropInfo();
        cmdResult = (GSNtyBoughtPropInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());
        int sourceStart = Marshal.SizeOf(cmdResult);

        // Each record is one fixed-size CliActiPropsInfo, read back to back after the header and
        // stored by boxID with its buyCount.
        for (int i = 0; i < (int)cmdResult.count; i++)
        {
            CliActiPropsInfo boxconf = new CliActiPropsInfo();
            _TryCopy(recvbuf, ref sourceStart, ref boxconf);
            //存在道具购买
            RolePropStore.Instance().SetData(18, boxconf.boxID, boxconf.buyCount);
        }
    }
    //请求获取玩家购买过道具信息 ==============

    /// <summary>
    /// 从 byte数组 中 读取信息 复制到 awad
    /// </summary>
    /// <param name="sourceBuf"></param>
    /// <param name="sourceStart"></param>
    /// <param name="award"></param>
    private void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref CliActiPropsInfo award)
    {
        // 获取 描述 Award 的所占用的 字节数
        int awardSize = Marshal.SizeOf(typeof(CliActiPropsInfo));
        // 新建byte数组用于 复制数据
        byte[] tempBuf = new byte[awardSize];
        // 开始截取 字节数
        Array.Copy(sourceBuf, sourceStart, tempBuf, 0, awardSize);
        // byte数组转成 object
        award = (CliActiPropsInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tempBuf, award.GetType());
        //游标 偏移 已经截取的大小
        sourceStart += awardSize;
    }

    #region  根据消息来源来拼数据 && 获取 SpecialPackageDeltaConf && SpecCardDeltaCostConf
    /// <summary>
    /// The layout is a header with Count and actID, then Count SpecCardDeltaCostConf stage records,
    /// a uint card count with that many uint card ids, and one SpecialPackageSingleRank. That rank
    /// block carries Count rows, and each row is followed by its own count of TAward records. The
    /// result is stored under actID.
    /// </summary>
    public void HandleGSTAckSpecialPackageDeltaConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        SpecialPackageDeltaConf cmdResult;
        cmdResult = new SpecialPackageDeltaConf();
        cmdResult = (SpecialPackageDeltaConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());
        
        // 错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleGSTAckPropsBoxConf Not Right"));
            return;
        }

        /*获取基础信息 && 显示卡牌 && 排行榜基础信息*/
        // 构造成 DB的数据类型 && 方便后续通过 actID 存储数据
        DBProgressiveSpecialPackageSingleConf tempConf = new DBProgressiveSpecialPackageSingleConf();
        tempConf.conf.vip = cmdResult.Conf.vip;
        tempConf.conf.weekvip = cmdResult.Conf.weekvip;
        tempConf.conf.monthvip = cmdResult.Conf.monthvip;
        tempConf.conf.playerlevel = cmdResult.Conf.playerlevel;
        tempConf.conf.show = cmdResult.Conf.show;
        tempConf.costType = cmdResult.costType;

        // 游标累加参数
        int sourceStart = Marshal.SizeOf(cmdResult);

        /*获取不同阶段的 花费和抽卡数量 && 拼成合法的数据格式*/
        for (int i = 0; i < (int)cmdResult.Count; i++)
        {
            // 临时数据
            SpecCardDeltaCostConf boxconf = new SpecCardDeltaCostConf();
            // 游标偏移 && 数据放入 临时数据 当中
            _TryCopy(recvbuf, ref sourceStart, ref boxconf);
            // DB数据
            DBProgressiveCostData dBProps = new DBProgressiveCostData();
            // Stages are keyed from 1, not 0. For example, the first record read goes under key 1
            // and the third under key 3.
            dBProps.earn = boxconf.earnPoint;
            dBProps.num = boxconf.costNum;
            dBProps.nexttext = boxconf.nexttext;
            dBProps.text = boxconf.text;            
            // 这里的 i 就是 不同阶段的索引 value 是 花费和抽卡数量
            tempConf.Dic[((uint)i + 1)] = dBProps;
        }

        // 获取对应数量的卡牌信息到 tempConf.ShowCardList
        uint showCardLen = 0;
        //获取 显示卡牌信息的 长度
        _TryCopy(recvbuf, ref sourceStart, ref showCardLen);
        //获取对应数量的显示卡牌信息的 ID
        for (int index = 0; index < (int)showCardLen; index++)
        {
            uint cardId = 0;
            // Each card id is read as a 4-byte uint through the same cursor, right after the
            // count.
            _TryCopy(recvbuf, ref sourceStart, ref cardId);
            tempConf.ShowCardList.Add(cardId);
        }

        #region 解析 RewardsRule[] 数组 永远只有一个
        DBProgressiveSpecialPackageSingleRank tempData = new DBProgressiveSpecialPackageSingleRank();

        //开始解析数据
        SpecialPackageSingleRank dataCmd = new SpecialPackageSingleRank();
        // This read must come after all card ids, because the rank block follows them directly.
        _TryCopy(recvbuf, ref sourceStart, ref dataCmd);
        tempData.resetTime = dataCmd.Resettime;
        tempData.scope = dataCmd.Scope;
        tempData.Show = dataCmd.Show;

        // 不同的阶段
        for (int i = 0; i < (int)dataCmd.Count; i++)
        {

            // 开始获取真正 不同阶段的 单项数据
            DBProgressiveDrawCardData dBItemData = new DBProgressiveDrawCardData();

            SpecialPackageSingleRankRow dataCmdRow = new SpecialPackageSingleRankRow();
            // Each row header gives the top and bottom bounds and the number of TAward records
            // that immediately follow it.
            _TryCopy(recvbuf, ref sourceStart, ref dataCmdRow);
            dBItemData.top = dataCmdRow.top;
            dBItemData.bottom = dataCmdRow.bottom;

            for (int awardIndex = 0; awardIndex < (int)dataCmdRow.count; awardIndex++)
            {
                TAward tAward = new TAward();
                _TryCopy(recvbuf, ref sourceStart, ref tAward);
                DBRewardRuleItemData rewardItem = _tAwardToDBRewardRuleItemData(tAward);
                // Awards with type 0 are still read, which keeps the cursor aligned, but they are
                // not added to the row's list.
                if (rewardItem.type > 0)
                {
                    dBItemData.AwardLlist.Add(rewardItem);
                }
            }
            
            // A row is added even when every one of its awards was filtered out, so RankList keeps
            // one entry per row read.
            tempData.RankList.Add(dBItemData);
        }


        tempConf.RewardsRule = tempData;
        //将数据保存在本地
        DBProgressiveDrawCardManager.Instance().SetData((uint)cmdResult.actID, tempConf);
        #endregion
    }

    /// <summary>
    /// 从 byte数组 中 读取信息 复制到 awad
    /// </summary>
    /// <param name="sourceBuf"></param>
    /// <param name="sourceStart"></param>
    /// <param name="award"></param>
    private void _TryCopy(byte[] sourceBuf, ref int sourceStart, ref SpecCardDeltaCostConf award)
    {
        // 获取 描述 Award 的所占用的 字节数
        int awardSize = Marshal.SizeOf(typeof(SpecCardDeltaCostConf));
        // 新建byte数组用于 复制数据
        byte[] tempBuf = new byte[awardSize];
        // 开始截取 字节数
        Array.Copy(sourceBuf, sourceStart, tempBuf, 0, awardSize);
        // byte数组转成 object
        award = (SpecCardDeltaCostConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tempBuf, award.GetType());
        //游标 偏移 已经截取的大小
        sourceStart += awardSize;

    }
    #endregion

    // 用户转盘基础数据刷新
    public void HandleNtyUserTurnTableCommInfo(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSNtyUserTurnTableCommInfo cmdResult;
        cmdResult = new GSNtyUserTurnTableCommInfo();
        cmdResult = (GSNtyUserTurnTableCommInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        // No errno check is made here; m_seqID selects the entry for both updates. m_drawTimes
        // keeps only its low 8 bits when cast to byte.
        TurntableData.Instance.SetFreshUserTime((int)cmdResult.m_seqID, cmdResult.m_freshTimes);
        TurntableData.Instance.SetTurnCardTime((int)cmdResult.m_seqID, (byte)cmdResult.m_drawTimes);
    }
    #region 请求获取 petAP && cardAP
    public void HandleNtyAPRecoverStatusMsg(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSNtyAPRecoverStatusMsg GSdataCmd;
        GSdataCmd = new GSNtyAPRecoverStatusMsg();
        GSdataCmd = (GSNtyAPRecoverStatusMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, GSdataCmd.GetType());
        
            // status0 and status1 are stored under indices 0 and 1, in that order, with no errno
            // check.
            RoleApRecoverData.Instance().SetStuats(0, GSdataCmd.status0);
            RoleApRecoverData.Instance().SetStuats(1, GSdataCmd.status1);
        
    }
    #endregion

    #region 获取玩家每天签到 && 获取玩家每天当前的签到状态

    public void HandleTAckLoopLogin7Status(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckSevenDay cmdResult;
        cmdResult = new GSAckSevenDay();
        cmdResult = (GSAckSevenDay)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        if (cmdResult.msgNote.uMsgErrno != 0)
        {

            Debuger.LogWarning(string.Format("HandleTAckLoopLogin7Status Not Right"));
            // The error path both logs and notifies the login store; only the success path passes
            // day and Status.
            RoleSevenDayLogin.Instance().ExecError(cmdResult.msgNote.uMsgErrno);
            return;
        }
        RoleSevenDayLogin.Instance().ExecSuccess(cmdResult.day, cmdResult.Status);
    }
    public void HandleTAckThisDayLoopLogin7(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Cleared before decoding, so the day list always reflects only this packet.
        RoleSevenDayLogin.Instance().Clear();

        GSNtySevenDay cmdResult;
        cmdResult = new GSNtySevenDay();
        cmdResult = (GSNtySevenDay)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());
        int souceStart = Marshal.SizeOf(cmdResult);

        for (int i = 0; i < (int)cmdResult.dayCount; i++)
        {
            byte singleHandle = 0;
            _TryCopy(recvbuf, ref souceStart, ref singleHandle);
            // One byte is read per day, and days are numbered from 1. Example: dayCount 7 reads 7
            // bytes after the header, stored as days 1 to 7.
            RoleSevenDayLogin.Instance().SetData((byte)((i + 1)), singleHandle);
        }
    }
    #endregion

    #region 针对玩家充值系统的基础方法
    public void HandleAckGetAllFeatReward(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSReqGetThisDayContinuousCharge cmdResult;
        cmdResult = new GSReqGetThisDayContinuousCharge();
        // Only msgNote is read from the decoded struct; success carries no payload and just
        // triggers OnKeyGotBack.
        cmdResult = (GSReqGetThisDayContinuousCharge)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            // The GetWnd result is used directly here, without a null check or type cast.
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }
            return;
        }
        RoleFeatRewardData.Instance().OnKeyGotBack();
    }
    #endregion

    #region 针对抽卡炼化的操作
    //抽卡炼化界面数据填充
    public void HandleAckGSTAckCardSynthesisConfig(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckCardSynthesisConfig cmdResult;
        cmdResult = new GSTAckCardSynthesisConfig();
        cmdResult = (GSTAckCardSynthesisConfig)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        //错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleAckGSTAckCardSynthesisConfig Not Right"));
            return;
        }
        // The incoming indent argument is overwritten and reused as the read cursor, so its passed
        // value is never used.
        indent = Marshal.SizeOf(cmdResult);
        int cardConfsize = Marshal.SizeOf(typeof(CardSynthesisConf));
        //新建byte数组用于 复制数据
        byte[] tempBuf = new byte[cardConfsize];
        //存储数据的List
        List<CardSynthesisConf> cardConfList = new List<CardSynthesisConf>();
        // cnt fixed-size CardSynthesisConf records follow the header. tempBuf is reused because
        // Array.Copy overwrites all cardConfsize bytes on every pass. Array.Copy throws if recvbuf
        // holds fewer bytes than cnt records need.
        for (int confIndex = 0; confIndex < (int)cmdResult.cnt; confIndex++)
        {
            CardSynthesisConf cardSynthesisConf = new CardSynthesisConf();
            //开始拷贝
            Array.Copy(recvbuf, indent, tempBuf, 0, cardConfsize);
            cardSynthesisConf = (CardSynthesisConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tempBuf, cardSynthesisConf.GetType());
            cardConfList.Add(cardSynthesisConf);
            indent += cardConfsize;
        }
        LianHuaWnd lianhuaw = GameApp.GetUIManager().GetWnd("LianHuaWnd") as LianHuaWnd;
        // The whole list goes to the window together with LianHuaSwitch and introText from the
        // header.
        lianhuaw.setcardSynthesisconf(cardConfList,cmdResult.LianHuaSwitch,cmdResult.introText);
    }

    //请求抽卡炼化
    public void HandleAckGSTAckCardSynthesisCardOrChip(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTReqCardSynthesis cmdResult;
        cmdResult = new GSTReqCardSynthesis();
        cmdResult = (GSTReqCardSynthesis)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        //错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleAckGSTAckCardSynthesisCardOrChip Not Right"));
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }
            return;
        }
        indent = Marshal.SizeOf(cmdResult);
        int cardConfsize = Marshal.SizeOf(typeof(TAward));
        //新建byte数组用于 复制数据
        byte[] tempBuf = new byte[cardConfsize];

        List<DBRewardRuleItemData> dBRewardRuleItemDataList = new List<DBRewardRuleItemData>();
        // The number of TAward records is taken from LianHuaType. Example: LianHuaType 3 reads
        // three awards, starting at Marshal.SizeOf(header) and stepping by Marshal.SizeOf(TAward).
        // Unlike the rank parser above, awards are not filtered by type.
        for (int confIndex = 0; confIndex < (int)cmdResult.LianHuaType; confIndex++)
        {
            TAward tAward = new TAward();
            //开始拷贝
            Array.Copy(recvbuf, indent, tempBuf, 0, cardConfsize);

            tAward = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tempBuf, tAward.GetType());
            dBRewardRuleItemDataList.Add(_tAwardToDBRewardRuleItemData(tAward));
            indent += cardConfsize;
        }
        LianHuaWnd lianhuaw = GameApp.GetUIManager().GetWnd("LianHuaWnd") as LianHuaWnd;
        lianhuaw.responeLianHua(dBRewardRuleItemDataList);
    }

    #endregion
    #region 针对装备炼化的操作
    //装备炼化界面数据填充
    public void HandleAckGSTAckOrnamentSynthesisConfig(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTOrnamentSynthesisConf cmdResult;
        cmdResult = new GSTOrnamentSynthesisConf();
        cmdResult = (GSTOrnamentSynthesisConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        //错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleAckGSTAckOrnamentSynthesisConfig Error Code" + cmdResult.msgNote.uMsgErrno));
            return;
        }
        // As in the card synthesis handler, the cursor starts after the header and cnt
        // OrnamentConf records are read in sequence.
        indent = Marshal.SizeOf(cmdResult);
        int cardConfsize = Marshal.SizeOf(typeof(OrnamentConf));
        //新建byte数组用于 复制数据
        byte[] tempBuf = new byte[cardConfsize];
        //存储数据的List
        List<OrnamentConf> cardConfList = new List<OrnamentConf>();
        for (int confIndex = 0; confIndex < (int)cmdResult.cnt; confIndex++)
        {
            OrnamentConf cardSynthesisConf = new OrnamentConf();
            //开始拷贝
            Array.Copy(recvbuf, indent, tempBuf, 0, cardConfsize);
            cardSynthesisConf = (OrnamentConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tempBuf, cardSynthesisConf.GetType());
            cardConfList.Add(cardSynthesisConf);
            indent += cardConfsize;
        }
        ShiPinLianHuaWnd shipinlianhuaw = GameApp.GetUIManager().GetWnd("ShiPinLianHuaWnd") as ShiPinLianHuaWnd;
        // Unlike the card version, no switch flag is passed; the window receives only the list and
        // introText.
        shipinlianhuaw.setcardSynthesisconf(cardConfList, cmdResult.introText);
    }

    //请求装备炼化
    public void HandleAckGSTAckOrnamentSynthesisCardOrChip(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckOrnamentSynthesis cmdResult;
        cmdResult = new GSTAckOrnamentSynthesis();
        cmdResult = (GSTAckOrnamentSynthesis)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        //错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleAckGSTAckOrnamentSynthesisCardOrChip Error Code" + cmdResult.msgNote.uMsgErrno));
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }
            return;
        }
        indent = Marshal.SizeOf(cmdResult);
        int cardConfsize = Marshal.SizeOf(typeof(TAward));
        //新建byte数组用于 复制数据
        byte[] tempBuf = new byte[cardConfsize];

        List<DBRewardRuleItemData> dBRewardRuleItemDataList = new List<DBRewardRuleItemData>();
        // TAwardNum sets how many consecutive TAward records are converted for the window.
        for (int confIndex = 0; confIndex < (int)cmdResult.TAwardNum; confIndex++)
        {
            TAward tAward = new TAward();
            //开始拷贝
            Array.Copy(recvbuf, indent, tempBuf, 0, cardConfsize);

            tAward = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tempBuf, tAward.GetType());
            dBRewardRuleItemDataList.Add(_tAwardToDBRewardRuleItemData(tAward));
            indent += cardConfsize;
        }
        ShiPinLianHuaWnd shipinlianhuaw = GameApp.GetUIManager().GetWnd("ShiPinLianHuaWnd") as ShiPinLianHuaWnd;
        shipinlianhuaw.responeLianHua(dBRewardRuleItemDataList);
    }

    #endregion


    #region 小队系统相关的请求

    /// <summary>
    /// The layout after the header is always seven groups. Each group has one CardGroups record,
    /// then 12 pet ids and 12 more ids of 8 bytes each, so a group spans cardConfsize plus 192
    /// bytes. Example: if CardGroups marshals to 40 bytes, group 2 starts at header size plus 464.
    /// </summary>
    public void HandleGsAckCardGroupInfo(byte[] recvbuf, int indent, NetSocket socket)
    {

        GSAckCardGroups cmdResult;
        cmdResult = new GSAckCardGroups();
        cmdResult = (GSAckCardGroups)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());
        Debuger.Log("HandleGsAckCardGroupInfo:::::::::::::::::::::::::");
        //错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleGsAckCardGroupInfo Error Code" + cmdResult.msgNote.uMsgErrno));
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }
            return;
        }
        indent = Marshal.SizeOf(cmdResult);
        int cardConfsize = Marshal.SizeOf(typeof(CardGroups));
        //新建byte数组用于 复制数据
        byte[] tempBuf = new byte[cardConfsize];
        //存储数据
        Debuger.Log(cmdResult.NowChoseTeam + "NowChoseTeam");


        // A fresh dictionary replaces the old one, so code still holding the previous instance
        // does not see the new groups.
        GroupData.myGroupData = new Dictionary<int, SingleGroup>();
        // The count of 7 is fixed rather than read from the header, so the packet must always
        // carry all seven groups.
        for (int confIndex = 0; confIndex < 7; confIndex++)
        {

            SingleGroup tempGroup = new SingleGroup();
            CardGroups captainCardUUID = new CardGroups();

            //开始拷贝CardGroups
            Array.Copy(recvbuf, indent, tempBuf, 0, cardConfsize);
            captainCardUUID = (CardGroups)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tempBuf, captainCardUUID.GetType());

            //游标
            indent += cardConfsize;
            Debuger.Log(confIndex + "nowTeam" + captainCardUUID.CaptainCardUUID+"CaptainCardUUID"+ captainCardUUID.groupName+"groupName");
            tempGroup.CaptainCardUUID = captainCardUUID.CaptainCardUUID;
            tempGroup.groupName = captainCardUUID.groupName;
            tempGroup.thisTeamPetLi.Clear();
            tempGroup.thisTeamFaBaoLi.Clear();
            //数据的存储
            for (int ConfIndex = 0; ConfIndex < 12; ConfIndex++)
            {
                // Each id is read straight from recvbuf in the platform's byte order, and the
                // cursor then moves 8 bytes.
                ulong cardsId = BitConverter.ToUInt64(recvbuf, indent);
                //游标
                indent += 8;
                tempGroup.thisTeamPetLi.Add(cardsId);
                Debuger.Log(cardsId+"card");
            }

            for (int ConfIndex = 0; ConfIndex < 12; ConfIndex++)
            {
                ulong cardsId = BitConverter.ToUInt64(recvbuf, indent);
                //游标
                indent += 8;
                tempGroup.thisTeamFaBaoLi.Add(cardsId);
            }            
            // Keys are the group indices 0 to 6, so Add cannot hit a duplicate within one packet.
            GroupData.myGroupData.Add(confIndex, tempGroup);

        }

    }

    //切换小队该数据
    public void HandleAckSwitchCardGroup(byte[] recvbuf, int indent, NetSocket socket)
    {

        GSAckSwitchGroup cmdResult;
        cmdResult = new GSAckSwitchGroup();
        // Only the errno is used; on success the panel is told the switch was accepted.
        cmdResult = (GSAckSwitchGroup)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        //错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleAckSwitchCardGroup Not Right"));
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }
            return;
        }
        TeamWndPanel.Instance.ResponeTeamChange();
    }
    //修改小队名称
    public void HandleAckEditCardGroupName(byte[] recvbuf, int indent, NetSocket socket)
    {

        GSAckSwitchGroup cmdResult;
        cmdResult = new GSAckSwitchGroup();
        // Decoded with the same GSAckSwitchGroup type as the switch ack; again only the errno is
        // read.
        cmdResult = (GSAckSwitchGroup)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        //错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }
            return;
        }
        TeamWndPanel.Instance.ResponeNameEdit();
    }
    #endregion
    //获取道具列表
    public void HandleAckNtyItemBoxConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        NtyItemBoxConf cmdResult;
        cmdResult = new NtyItemBoxConf();
        cmdResult = (NtyItemBoxConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        //错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleAckNtyItemBoxConf Error Code" + cmdResult.msgNote.uMsgErrno));
            return;
        }
        indent = Marshal.SizeOf(cmdResult);
        int cardConfsize = Marshal.SizeOf(typeof(ItemBoxRowConf));
        //新建byte数组用于 复制数据
        byte[] tempBuf = new byte[cardConfsize];

        // The box configuration store is emptied before parsing, so boxes absent from this packet
        // are dropped.
        BoxData.Instance().BoxDBData.Clear();
        for (int confIndex = 0; confIndex < (int)cmdResult.count; confIndex++)
        {
            ItemBoxRowConf tempconf = new ItemBoxRowConf();
            //开始拷贝
            Array.Copy(recvbuf, indent, tempBuf, 0, cardConfsize);
            tempconf = (ItemBoxRowConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tempBuf, tempconf.GetType());
            //游标
            indent += cardConfsize;

            // If two rows share an id, the first one read is kept and later ones are ignored.
            if (!BoxData.Instance().BoxDBData.ContainsKey(tempconf.id))
            {
                BoxData.Instance().BoxDBData.Add(tempconf.id, tempconf);
            }

        }

    }
    //获取道具列表实例
    public void HandleAckNtyItemBoxInstance(byte[] recvbuf, int indent, NetSocket socket)
    {
        NtyItemBox cmdResult;
        cmdResult = new NtyItemBox();
        cmdResult = (NtyItemBox)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        //错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleAckNtyItemBoxInstance Error Code" + cmdResult.msgNote.uMsgErrno));
            return;
        }
        indent = Marshal.SizeOf(cmdResult);
        int cardConfsize = Marshal.SizeOf(typeof(NtyItemBoxRow));
        //新建byte数组用于 复制数据
        byte[] tempBuf = new byte[cardConfsize];

        // The owned-box store is rebuilt from this packet alone.
        BoxData.Instance().BoxDataDic.Clear();
        for (int confIndex = 0; confIndex < (int)cmdResult.rowCount; confIndex++)
        {
            NtyItemBoxRow tempconf = new NtyItemBoxRow();
            //开始拷贝
            Array.Copy(recvbuf, indent, tempBuf, 0, cardConfsize);
            tempconf = (NtyItemBoxRow)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tempBuf, tempconf.GetType());
            //游标
            indent += cardConfsize;
            var temdata = new BoxSingleData();
            temdata.BoxID = tempconf.m_boxID;
            temdata.BoxNum = tempconf.m_count;
            // Rows with count 0 and repeated box ids are skipped. Example: rows (5, 2), (5, 3),
            // (7, 0) leave only box 5 with count 2.
            if (!BoxData.Instance().BoxDataDic.ContainsKey(tempconf.m_boxID) && tempconf.m_count != 0)
            {
                BoxData.Instance().BoxDataDic.Add(tempconf.m_boxID, temdata);
            }

        }
    }
    //请求使用道具
    public void HandleAckUseItemBox(byte[] recvbuf, int indent, NetSocket socket)
    {
        AckUseItemBox cmdResult;
        cmdResult = new AckUseItemBox();
        cmdResult = (AckUseItemBox)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, cmdResult.GetType());

        //错误处理
        if (cmdResult.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning(string.Format("HandleAckUseItemBox Error Code" + cmdResult.msgNote.uMsgErrno));
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }
            // Besides closing WaitingWnd, failure shows a notice whose text includes the numeric
            // errno.
            GameApp.GetUIManager().PopNotifyMessageWnd("HandleAckUseItemBox Error Code" + cmdResult.msgNote.uMsgErrno.ToString(), true, null);
            return;
        }
        indent = Marshal.SizeOf(cmdResult);
        int cardConfsize = Marshal.SizeOf(typeof(TAward));
        //新建byte数组用于 复制数据
        byte[] tempBuf = new byte[cardConfsize];

        List<DBRewardRuleItemData> dBRewardRuleItemDataList = new List<DBRewardRuleItemData>();
        // count TAward records follow the header, and each is converted without filtering by type.
        for (int confIndex = 0; confIndex < (int)cmdResult.count; confIndex++)
        {
            TAward tAward = new TAward();
            //开始拷贝
            Array.Copy(recvbuf, indent, tempBuf, 0, cardConfsize);

            tAward = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(tempBuf, tAward.GetType());
            dBRewardRuleItemDataList.Add(_tAwardToDBRewardRuleItemData(tAward));
            // After the loop, the rewards reach packageItemComponent only when its Instance
            // evaluates true. Otherwise the decoded list is dropped.
            indent += cardConfsize;
        }
        //刷新道具界面
        if (packageItemComponent.Instance)
        {
            //刷新道具数据
            packageItemComponent.Instance.ResponeGetBoxReWard(dBRewardRuleItemDataList);
        }
    }

}
