/*
 * Parses server replies for a level-rush activity, user indicator rankings, yesterday's rank
 * reward and an ornament synthesis activity, then fills static client collections or drives
 * windows. Each handler first converts the fixed header at the start of the buffer with
 * BytesToStruct and returns early on a nonzero error code. It then resets indent to the header's
 * marshaled size and reads variable rows after it, checking bounds with _isWithinRecvBuf before
 * each read. Several handlers reuse the AckRushUserLevelConf header layout for unrelated messages.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

/// <summary>
/// 解析协议具体内容
/// </summary>
public partial class ClientProtocolMgr
{
	/// <summary>
	/// Handler signature: the received buffer, a read offset and the socket; the handlers below
	/// overwrite the offset argument rather than using it.
	/// </summary>
	public delegate void QuickHandle(byte[] recvbuf, int indent, NetSocket socket);

    /// <summary>
    /// True only when the span from offset to offset + length fits in the buffer. Comparing against
    /// Length - offset avoids an addition that could overflow, and length is a long so callers'
    /// count * size products cannot wrap. Example: with a 100-byte buffer and offset 80, length 20
    /// passes but 21 fails.
    /// </summary>
    private static bool _isWithinRecvBuf(byte[] recvbuf, int offset, long length)
    {
        return recvbuf != null && offset >= 0 && length >= 0 && offset <= recvbuf.Length && length <= recvbuf.Length - offset;
    }

    /// <summary>
    /// 礼包活动（冲级活动）
    /// </summary>
    public void HandleAckRushUserLevelConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The fresh instance only supplies the type; the real header is converted from the
        // beginning of recvbuf.
        AckRushUserLevelConf msgData = new AckRushUserLevelConf();
        msgData = (AckRushUserLevelConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgData.GetType());
        if (msgData.msgNote.uMsgErrno != 0u)
        {
            Debuger.LogWarning("AckRushUserLevelConf Error Code" + msgData.msgNote.uMsgErrno);
            return;
        }

        // Rows start immediately after the marshaled header, whatever indent was passed in.
        indent = Marshal.SizeOf(msgData);
        // The dictionary is cleared before any bounds check, so rows parsed before a length
        // failure remain in it.
        ChongJiComponent.myChongJiDataDic.Clear();

        // Collects one reward entry per rush row; it is stored only if every row parses.
        DBMonthCardItemData tableData = new DBMonthCardItemData();
        for (int i = 0; i < msgData.rowCount; ++i)
        {
            // Each row starts with five fixed uints (id, level, time, num, award count), so 20
            // bytes. This check runs per row because the award block that follows varies in
            // length.
            if (!_isWithinRecvBuf(recvbuf, indent, 5L * sizeof(uint)))
            {
                Debuger.LogWarning("AckRushUserLevelConf length mismatch");
                return;
            }
            ChongJiBaseData chongJiData = new ChongJiBaseData();
            chongJiData.id = BitConverter.ToUInt32(recvbuf, indent);
            indent += sizeof(uint);
            chongJiData.level = BitConverter.ToUInt32(recvbuf, indent);
            indent += sizeof(uint);
            chongJiData.time = BitConverter.ToUInt32(recvbuf, indent);
            indent += sizeof(uint);
            chongJiData.num = BitConverter.ToUInt32(recvbuf, indent);
            indent += sizeof(uint);

            int awardCount = (int)BitConverter.ToUInt32(recvbuf, indent);
            indent += sizeof(uint);
            // Each award takes four uints, 16 bytes; three awards need 48 bytes. A count above
            // int.MaxValue becomes negative after the cast and fails the length >= 0 test.
            if (!_isWithinRecvBuf(recvbuf, indent, (long)awardCount * 4L * sizeof(uint)))
            {
                Debuger.LogWarning("AckRushUserLevelConf length mismatch");
                return;
            }
            DBMonthCardRewardItemData rewardData = new DBMonthCardRewardItemData();
            // The rush row id doubles as the reward entry's Day key.
            rewardData.Day = chongJiData.id;
            for (int j = 0; j < awardCount; j++)
            {
                TAward awardData = new TAward();
                awardData.m_nType = BitConverter.ToUInt32(recvbuf, indent);
                indent += sizeof(uint);
                awardData.m_nParam1 = BitConverter.ToUInt32(recvbuf, indent);
                indent += sizeof(uint);
                awardData.m_nParam2 = BitConverter.ToUInt32(recvbuf, indent);
                indent += sizeof(uint);
                awardData.m_nParam3 = BitConverter.ToUInt32(recvbuf, indent);
                indent += sizeof(uint);
                
                // The same converted object goes into both lists, so they share one instance per
                // award.
                DBRewardRuleItemData itemData = _tAwardToDBRewardRuleItemData(awardData);

                rewardData.AwardList.Add(itemData);
                chongJiData.AwardList.Add(itemData);
            }
            // Dictionary.Add throws if the server sends the same id twice.
            ChongJiComponent.myChongJiDataDic.Add(chongJiData.id, chongJiData);
            tableData.AwardList.Add(rewardData);
        }

        // The table is saved under fixed ID 7, replacing it only after the whole message has
        // parsed.
        tableData.ID = 7;
        DBMonthCard.Instance().SetData(tableData);
    }

    /// <summary>
    /// 冲级活动
    /// </summary>
    public void HandleAckNtyRushUserLevelInfoMsg(byte[] recvbuf, int indent, NetSocket socket)
    {
        AckRushUserLevelConf msgData = new AckRushUserLevelConf();
        msgData = (AckRushUserLevelConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgData.GetType());
        if (msgData.msgNote.uMsgErrno != 0u)
        {
            Debuger.LogWarning("AckRushUserLevelConf Error Code" + msgData.msgNote.uMsgErrno);
            return;
        }

        indent = Marshal.SizeOf(msgData);
        // Status rows are a fixed three uints (12 bytes), so one check covers them all up front;
        // rowCount 4 needs 48 bytes.
        ChongJiComponent.myChongJiStatusDic.Clear();
        if (!_isWithinRecvBuf(recvbuf, indent, (long)msgData.rowCount * 3L * sizeof(uint)))
        {
            Debuger.LogWarning("AckRushUserLevelConf length mismatch");
            return;
        }

        for (int i = 0; i < msgData.rowCount; ++i)
        {
            ChongJiDataStatus chongJiData = new ChongJiDataStatus();
            chongJiData.id = BitConverter.ToUInt32(recvbuf, indent);
            indent += sizeof(uint);
            chongJiData.ZhuangTai = BitConverter.ToUInt32(recvbuf, indent);
            indent += sizeof(uint);
            chongJiData.Num = BitConverter.ToUInt32(recvbuf, indent);
            indent += sizeof(uint);
            // A duplicate id throws here, leaving earlier rows in the dictionary.
            ChongJiComponent.myChongJiStatusDic.Add(chongJiData.id, chongJiData);
        }
    }

    /// <summary>
    /// 领取冲级奖励
    /// </summary>
    public void HandleAckGetRushUserLevelReward(byte[] recvbuf, int indent, NetSocket socket)
    {
        AckGetRushUserLevelReward msgData = new AckGetRushUserLevelReward();
        msgData = (AckGetRushUserLevelReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgData.GetType());
        if (msgData.msgNote.uMsgErrno != 0u)
        {
            Debuger.LogWarning("HandleAckGetRushUserLevelReward Error Code" + msgData.msgNote.uMsgErrno);
            // On error the waiting window is closed if open; on success this handler leaves it
            // alone.
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }
            return;
        }
        // The rewarded row id is forwarded only when a ChongJiComponent instance exists.
        if (ChongJiComponent.Instance)
        {
            ChongJiComponent.Instance.ReciveGetThisDay(msgData.rowID);
        }
    }

    public void HandleAckGetUserIndicatorRankMsg(byte[] recvbuf, int indent, NetSocket socket)
    {
        AckGetUserIndicatorRankMsg msgData = new AckGetUserIndicatorRankMsg();
        msgData = (AckGetUserIndicatorRankMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgData.GetType());
        // The waiting indicator is cleared before the error check, so failed replies also release
        // it.
        CommonFunc.SimplyWaiting(false);

        if (msgData.msgNote.uMsgErrno != 0u)
        {
            Debuger.LogWarning("HandleAckGetUserIndicatorRankMsg Error Code" + msgData.msgNote.uMsgErrno);
            return;
        }

        indent = Marshal.SizeOf(msgData);
        List<AckGetUserIndicatorRankMsgRow> rankList = new List<AckGetUserIndicatorRankMsgRow>();
        // Rows are fixed-size marshaled structs, so the whole block is checked once; count 10 with
        // a 40-byte row needs 400 bytes.
        if (!_isWithinRecvBuf(recvbuf, indent, (long)msgData.count * Marshal.SizeOf(typeof(AckGetUserIndicatorRankMsgRow))))
        {
            Debuger.LogWarning("HandleAckGetUserIndicatorRankMsg length mismatch");
            return;
        }
        for (int i = 0; i < msgData.count; ++i)
        {
            int size = Marshal.SizeOf(typeof(AckGetUserIndicatorRankMsgRow));
            byte[] bytes = new byte[size];
            AckGetUserIndicatorRankMsgRow rankUserInfo = new AckGetUserIndicatorRankMsgRow();
            // BytesToStruct takes no offset, so each row is copied into its own array starting at
            // zero before conversion.
            System.Array.Copy(recvbuf, indent, bytes, 0, size);
            rankUserInfo = (AckGetUserIndicatorRankMsgRow)CLIENT_PROTOCOL_DEFINE.BytesToStruct(bytes, rankUserInfo.GetType());
            indent = indent + size;
            rankList.Add(rankUserInfo);
        }

        // 梦境之地的排行榜
        // 解析活动排行榜时要区别对待
        if (msgData.type == 4u)
        {
            if (DreamlandRankWnd.Instance == null || DreamlandRankWnd.Instance.IsClose())
            {
                GameApp.GetUIManager().OpenWnd("DreamlandRankWnd", true, true, eUILayer.MaxLayer);
            }

            DreamlandRankWnd.Instance.CreateRankList(msgData, rankList);
        }

        else
        {
            RankListWnd wnd = GameApp.GetUIManager().GetWnd("RankListWnd") as RankListWnd;
            if (wnd.IsClose())
            {
                GameApp.GetUIManager().OpenWnd("RankListWnd", true, true, eUILayer.MaxLayer);
            }

            wnd.CreateRankList(msgData, rankList);
        }
    }

    /// <summary>
    /// 领取昨日活动排行榜排名奖励
    /// </summary>
    public void HandleAckGetYesterdayIndicatorRankRewardMsg( byte[] recvbuf, int indent, NetSocket socket )
    {
        AckGetYesterdayIndicatorRankRewardMsg msgData = new AckGetYesterdayIndicatorRankRewardMsg();
        msgData = (AckGetYesterdayIndicatorRankRewardMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct( recvbuf, msgData.GetType() );
        CommonFunc.SimplyWaiting( false );

        // Logs the header fields before any error branch, so failed replies are logged too.
        Debuger.Log( "HandleAckGetYesterdayIndicatorRankRewardMsg, type : " + msgData.type + "#" + msgData.count + "#" + msgData.count );


        // 已领取的特殊处理
        if ( msgData.msgNote.uMsgErrno == 412u ) {
            GameApp.GetUIManager().PopNotifyMessageWnd( "363", true, null );

            if ( msgData.type == 4u ) {
                DreamLandData.Instance().DreamlandInfo.m_getYesterdayRankStatus = 0;
            }

            return;
        }

        // 目标不存在的情况（来自后台的提示）
        if ( msgData.msgNote.uMsgErrno == 413u ) {
            if ( msgData.type == 4u ) {
                DreamLandData.Instance().DreamlandInfo.m_getYesterdayRankStatus = 2;
            }

            return;
        }

        if ( msgData.msgNote.uMsgErrno != 0u ) {
            Debuger.LogWarning( "HandleAckGetUserIndicatorRankMsg Error Code" + msgData.msgNote.uMsgErrno );
            return;
        }

        indent = Marshal.SizeOf( msgData );
        List<DBRewardRuleItemData> rankList = new List<DBRewardRuleItemData>();
        // Reward entries are marshaled TAward structs; each is copied out and converted like the
        // ranking rows above.
        if ( !_isWithinRecvBuf( recvbuf, indent, (long)msgData.count * Marshal.SizeOf( typeof(TAward) ) ) ) {
            Debuger.LogWarning( "HandleAckGetYesterdayIndicatorRankRewardMsg length mismatch" );
            return;
        }
        for ( int i = 0; i < msgData.count; ++i ) {
            int size = Marshal.SizeOf( typeof(TAward) );
            byte[] bytes = new byte[size];
            TAward rankUserInfo = new TAward();
            System.Array.Copy( recvbuf, indent, bytes, 0, size );
            rankUserInfo = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct( bytes, rankUserInfo.GetType() );
            indent = indent + size;
            rankList.Add( _tAwardToDBRewardRuleItemData( rankUserInfo ) );
        }

        // 解析活动排行榜时要区别对待
        //
        // 由于梦境之地不需要选择不同的排行榜（只有伤害排行榜），所以自动处理
        if ( msgData.type == 4u && rankList.Count > 0 ) {
            DreamLandData.Instance().DreamlandInfo.m_getYesterdayRankStatus = 2;

            GameApp.GetUIManager().OpenWnd( "ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer );
            string message = GameApp.GetLocalization().GetText( "UILocal", "10497" );
            ActiveRewardWnd.Instance.Show( message, rankList, ActiveRewardWnd.WinStyle.Blue );
        }
    }

    //钻石兑换随机饰品活动
    public void HandleID_AckGSTOrnamentDirectionalSynthesisConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        AckRushUserLevelConf msgData = new AckRushUserLevelConf();
        msgData = (AckRushUserLevelConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgData.GetType());
        if (msgData.msgNote.uMsgErrno != 0u)
        {
            Debuger.LogWarning("AckRushUserLevelConf Error Code" + msgData.msgNote.uMsgErrno);
            return;
        }

        indent = Marshal.SizeOf(msgData);
        // Each row is two uints, 8 bytes; rowCount 2 needs 16 bytes and reads values at header + 4
        // and header + 12.
        ShiPinLianHuaWnd.DirectPrise.Clear();
        if (!_isWithinRecvBuf(recvbuf, indent, (long)msgData.rowCount * 2L * sizeof(uint)))
        {
            Debuger.LogWarning("AckRushUserLevelConf length mismatch");
            return;
        }

        for (int i = 0; i < msgData.rowCount; ++i)
        {
            // The first uint of each pair is skipped, and only the second is added to DirectPrise.
            indent += sizeof(uint);
            ShiPinLianHuaWnd.DirectPrise.Add((int)BitConverter.ToUInt32(recvbuf, indent));
            indent += sizeof(uint);
        }
    }

    //钻石兑换随机饰品活动 客户端向服务端请求饰品的反馈
    public void HandleID_AckOrnamentDirectionalSynthesis(byte[] recvbuf, int indent, NetSocket socket)
    {
        // No rows are read after the header; rowCount is used directly as a value for the reward
        // item.
        AckRushUserLevelConf msgData = new AckRushUserLevelConf();
        msgData = (AckRushUserLevelConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgData.GetType());
        if (msgData.msgNote.uMsgErrno != 0u)
        {
            Debuger.LogWarning("AckRushUserLevelConf Error Code" + msgData.msgNote.uMsgErrno);
            return;
        }

        ShiPinLianHuaWnd shiPinWnd = GameApp.GetUIManager().GetWnd("ShiPinLianHuaWnd") as ShiPinLianHuaWnd;
        DBRewardRuleItemData dBRewardRuleItemData = new DBRewardRuleItemData();
        // Builds one reward item of type 41 with parameters [rowCount, 1], passed to the window as
        // a single-element list.
        dBRewardRuleItemData.type = 41;
        dBRewardRuleItemData.paramList.Add((int)msgData.rowCount);
        dBRewardRuleItemData.paramList.Add(1);

        List<DBRewardRuleItemData> dataList = new List<DBRewardRuleItemData>();
        dataList.Add(dBRewardRuleItemData);

        shiPinWnd.responeLianHua(dataList);
    }
}
