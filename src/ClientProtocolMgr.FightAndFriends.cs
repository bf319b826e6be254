/*
 * Handles server replies for fight reports, team card placement, captain changes and the friend
 * features. Each handler first decodes the raw receive buffer into a fixed header, either field by
 * field or by marshalling it into a struct. It then checks the error code and, for most replies,
 * that the reply belongs to the current user, before updating shared singletons such as
 * SocialData, CardData and the replay manager and driving windows. Variable-length replies carry a
 * count followed by fixed-size records, which are copied out and marshalled one at a time. Several
 * handlers defer their UI work through WaitingWnd: if the waiting window is still open, the work
 * becomes its callback; otherwise it runs at once.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.IO;
using ProtoBuf;
using battle;
using com.elvodor;

public partial class ClientProtocolMgr {
	/// <summary>
	/// Reads the header by hand, in the byte order BitConverter uses, because the payload after it
	/// is variable-length protobuf rather than a marshalled struct. The common note takes
	/// 4+4+2+2+4+4+4 = 24 bytes, then type, user id and check point id take 4 bytes each, so offset
	/// ends at 36. uMsgSize counts the whole message including the header.
	/// </summary>
	public void HandleFightReportProtocol_GS(byte[] recvbuf, int indent, NetSocket socket) {
		TAckMsgFightReport msg = new TAckMsgFightReport();
		int offset = 0;
		msg.msgNote.uMsgSize = BitConverter.ToUInt32(recvbuf, offset);
		offset += sizeof(UInt32);
		msg.msgNote.uMsgMagic = BitConverter.ToUInt32(recvbuf, offset);
		offset += sizeof(UInt32);
		msg.msgNote.uMsgType = BitConverter.ToUInt16(recvbuf, offset);
		offset += sizeof(UInt16);
		msg.msgNote.uMsgCmd = BitConverter.ToUInt16(recvbuf, offset);
		offset += sizeof(UInt16);
		msg.msgNote.uMsgErrno = BitConverter.ToUInt32(recvbuf, offset);
		offset += sizeof(UInt32);
		msg.msgNote.uMsgParams1 = BitConverter.ToUInt32(recvbuf, offset);
		offset += sizeof(UInt32);
		msg.msgNote.uMsgParams2 = BitConverter.ToUInt32(recvbuf, offset);
		offset += sizeof(UInt32);
		// The fight type is read as a signed Int32, but it occupies the same 4 bytes, so the
		// offset still advances by sizeof(UInt32).
		msg.type = (enGameFightType)BitConverter.ToInt32(recvbuf, offset);
		offset += sizeof(UInt32);
        msg.uUserId = BitConverter.ToUInt32(recvbuf, offset);
        offset += sizeof(UInt32);
		msg.check_point_id = BitConverter.ToUInt32(recvbuf, offset);
        offset += sizeof(UInt32);

		Debuger.Log("uMsgSize" + msg.msgNote.uMsgSize + "\n");
		Debuger.Log("uMsgCmd" + msg.msgNote.uMsgCmd + "\n");
		Debuger.Log("type" + msg.type + "\n");
        Debuger.Log("check_point_id" + msg.check_point_id + "\n");

		// Guarantees that uMsgSize - offset is neither negative nor past the end of the buffer
		// before that value is used as a length. For example, with uMsgSize 536 and offset 36 the
		// chunk is 500 bytes. With uMsgSize equal to 36 the chunk is empty.
		if (msg.msgNote.uMsgSize < offset || msg.msgNote.uMsgSize > recvbuf.Length) {
			Debuger.LogError("Invalid fight report size: " + msg.msgNote.uMsgSize);
			return;
		}

		// The subtraction is done in uint and only then cast to int. The size check above keeps it
		// in range.
		byte[] reportChunk = new byte[(int)(msg.msgNote.uMsgSize - offset)];
		Array.Copy(recvbuf, offset, reportChunk, 0, (int)(msg.msgNote.uMsgSize - offset));

		// In offline PVE mode the raw protobuf payload is also written to a fixed file.
		// FileMode.Create overwrites it on every report.
		if (GameApp.Instance().OffLinePVE) {
			FileStream fs = new FileStream("D:\\FightReport.bin", FileMode.Create);
			fs.Write(reportChunk, 0, reportChunk.Length);
			fs.Flush();
			fs.Close();
		}

		MemoryStream ms = new MemoryStream(reportChunk);
		ProtobufSerializer ps = new ProtobufSerializer();
		// The payload is decoded as a GameFightReport using the protobuf serializer. Each entry in
		// matchFightReport describes one match to replay.
		GameFightReport report = ps.Deserialize(ms, null, typeof(GameFightReport)) as GameFightReport;
		// Clears the previous replay data before loading this report's matches, so the replay
		// manager holds only the current report. The later branches read the last entry of
		// ReplayMatchData.MatchResultList, which is filled by these InitReplayMatch calls.
		GameApp.GetReplayManager().Release();
        Debuger.Log("ReportPtotocol.matchFightReport.Count" + report.matchFightReport.Count);
		for (int i = 0; i < report.matchFightReport.Count; ++i)
		{
			GameApp.GetReplayManager().InitReplayMatch(report.matchFightReport[i]);
		}
		ms.Close();
        // A report with no matches has nothing to replay. The waiting window is closed and none of
        // the type-specific handling below runs.
        if (report.matchFightReport.Count == 0)
        {
            {
                WaitingWnd tmp = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
                if (tmp.IsOpen())
                {
                    tmp.CloseWnd();
                }
                return;
            }
        }

        GameApp.GetWorldManager().PushLogText("HandleFightReportProtocol_GS with enGameFightType: " + msg.type);
		// Offline PVE jumps straight to a fixed sub scene. It skips the dispatch by fight type and
		// does not set CurGameFightType.
		if (GameApp.Instance().OffLinePVE) {
			GameApp.GetWorldManager().PushLogText("OfflinePVE GoSubScene");
			BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
			bs.GoSubScene("nantianmen");
		} else {
            // The fight type is stored on the replay manager before any window reacts, so code
            // that runs later in the battle can read it.
            GameApp.GetReplayManager().CurGameFightType = msg.type;

            // For world boss reports the waiting window is closed first. Reports that arrive
            // during auto-hunting are then dropped. The chain below has no world boss branch, so a
            // world boss report that is not dropped reaches the final else branch.
            if (msg.type == enGameFightType.GAME_FIGHT_TYPE_WORLDBOSS)
            {
                {
                    WaitingWnd tmp = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
                    tmp.OnReceiveClose();
                    Debuger.Log("Fight world boss waiting wnd is closed!!!");
                }



				if(AutoHuntData.Instance().IsAutoHunting){
					Debuger.Log("Auto hunting …… Fight report ignored!");
					return;
				}
            }

            // PVE passes the check point id to the level window and marks that the PVE result has
            // arrived.
            if (msg.type == enGameFightType.GAME_FIGHT_TYPE_PVE)
            {
                LevelWnd levelWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
				levelWnd.OnFightReportReceive((int)msg.check_point_id);
				levelWnd.IsGotBattlePVEResult = true;
            }
			else if (msg.type == enGameFightType.GAME_FIGHT_TYPE_FRIEND)
			{
				//过招
				if (GameApp.GetReplayManager().ReplayMatchData.MatchResultList == null || GameApp.GetReplayManager().ReplayMatchData.MatchResultList.Count == 0) {
					Debuger.LogError("No battle result!");
					return;
				}

				// With several matches, only the final entry decides: the fight counts as a win
				// exactly when it equals Self_Win.
				SocialWnd.Instance.OnFightReportReceive(
                    MatchResult.Self_Win == GameApp.GetReplayManager().ReplayMatchData.MatchResultList[GameApp.GetReplayManager().ReplayMatchData.MatchResultList.Count - 1]);

				// The battle type is set only if a battle scene exists; otherwise only a warning
				// is logged.
				BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
				if (bs != null) {
					bs.SetBattleType(BattleType.eFightFriend);
					Debuger.Log("friend fight type set.");
				} else {
					Debuger.LogWarning("Battle scene is null!");
				}
			}
			else if (msg.type == enGameFightType.GAME_FIGHT_TYPE_RANK)
			{
				//打斗pk战报
				PVPWnd wnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
				// Rank fights pass false to the PVP window, unlike the friend and chat branches,
				// which pass the win flag.
				wnd.OnFightReportReceive(false);

				BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
				if (bs != null) {
					bs.SetBattleType(BattleType.eFightRank);
				}
			}
            else if (msg.type == enGameFightType.GAME_FIGHT_TYPE_FREE_PVP)
            {
                Debuger.Log("********** ********** free pvp result");
                ChatWnd wnd = GameApp.GetUIManager().GetWnd("ChatWnd") as ChatWnd;
                // The chat window receives a win flag taken from the last match result, the same
                // way as for friend fights.
                wnd.OnFightReportReceive(
                    MatchResult.Self_Win == GameApp.GetReplayManager().ReplayMatchData.MatchResultList[GameApp.GetReplayManager().ReplayMatchData.MatchResultList.Count - 1]);

                BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                if (bs != null)
                {
                    bs.SetBattleType(BattleType.eFightChat);
                }
            }
			else if (msg.type == enGameFightType.GAME_FIGHT_TYPE_PVE_MOP_UP)
			{
				//扫荡战报
				SaoDangWnd wnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
				wnd.OnFightReportReceive((int)msg.check_point_id);
				// The mop-up window gets the check point id first and then the win flag taken from
				// the last match result.
				wnd.SetSaoDangIsWin(GameApp.GetReplayManager().ReplayMatchData.MatchResultList[GameApp.GetReplayManager().ReplayMatchData.MatchResultList.Count - 1] == MatchResult.Self_Win);

				BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
				if(null != bs)
				{
					bs.SetBattleType(BattleType.eMop);
				}
			}
			else if (msg.type == enGameFightType.GAME_FIGHT_TYPE_Dungeon)
			{
				//打bossdungeon战报
				DungeonWnd dungeonwnd = GameApp.GetUIManager().GetWnd("DungeonWnd") as DungeonWnd;
				// Dungeon reports only notify the dungeon window; no battle type is set and no
				// scene change is made here.
				dungeonwnd.ReciveFight();
			}
			else if(msg.type == enGameFightType.GAME_FIGHT_TYPE_OFFLINE)
			{
				BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
				if(null != bs)
				{
					bs.SetBattleType(BattleType.eFightOffline);
				}
			}
            else if (msg.type == enGameFightType.GAME_FIGHT_TYPE_PVTOWER)
		    {
		        // The scene comes from the explore record of the next tower level. If no record is
		        // found, the report changes neither the battle type nor the scene.
		        ExploreDBData data = DBManager.GetDBExplore().GetExploreDBDataByID(TowerData.Instance().NextTowerLevelRecord.ExploreID);
		        if (data != null)
		        {
		            BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                    bs.SetBattleType(BattleType.eClimbTower);
                    bs.GoSubScene(data.SceneName);
		        }
		    }
            else if (msg.type == enGameFightType.GAME_FIGHT_TYPE_DREAMLANDBOSS)
            {
                BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                bs.SetBattleType(BattleType.eDreamlandBoss);
                // The dreamland boss always uses the single scene name held by the dreamland
                // table.
                bs.GoSubScene(DBManager.GetDbDreamLand().DreamLandSceneName);
            }
            else if (msg.type == enGameFightType.GAME_FIGHT_TYPE_GUILDBOSS)
            {
                // UnityEngine.Random.Range with ints excludes the upper bound, so map ids run from
                // 1 to GetMaxMapID() - 1. For example, a maximum of 10 gives maps 1 to 9.
                LevelDBData data = DBManager.GetDBLevel().GetLevelDBDataBymapID(UnityEngine.Random.Range(1, LevelData.Instance().GetMaxMapID()));
                if (data != null)
                {
                    BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                    bs.SetBattleType(BattleType.eGuildBoss);
                    bs.GoSubScene(data.SceneName);
                }
            }            
			else {
				// Every remaining fight type ends up here, including world boss reports that were
				// not dropped. The waiting window is closed before the explore handling.
				WaitingWnd tmp = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
				if (tmp.IsOpen()) {
					tmp.CloseWnd();
				}

				//探索
				ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
                // Nothing further happens if the explore window cannot be found.
                if (wnd != null)
                {
                    //探索连续战报挂机
                    if (AutoExploreData.Instance().UnhandledFightReportCount > 0)
                    {
                        // While reports are counted as unhandled, each arriving report decrements
                        // the counter and is dropped. A count of 2 drops the next two reports, and
                        // the third one loads a scene.
                        --AutoExploreData.Instance().UnhandledFightReportCount;
                        Debuger.Log("Current unhandled fight report: " + AutoExploreData.Instance().UnhandledFightReportCount);
                        //暂时忽略
                        return;
                    }

                    // The scene to load comes from the level index currently selected in the
                    // explore window.
                    LevelDBData data = DBManager.GetDBLevel().GetLevelDBDataByID(wnd.GetLevelIndex());
                    if (data != null)
                    {
                        BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                        bs.GoSubScene(data.SceneName);
                    }
                }
			}
		}
	}

	/// <summary>
	/// Only ERR_ERROR stops this handler. Any other error code, success or not, still reaches the
	/// team panel.
	/// </summary>
	public void HandlegConfigCardPos_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckMsgConfigCardPos msgTemp = new TAckMsgConfigCardPos();
		msgTemp = (TAckMsgConfigCardPos)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgTemp.GetType());

        Debuger.Log("HandlegConfigCardPos_GS" + (COMMON_ERROR_CODE)msgTemp.msgNote.uMsgErrno);
        if (msgTemp.msgNote.uMsgErrno == (uint)COMMON_ERROR_CODE.ERR_ERROR)
        {
            return;
        }

        // The team panel is notified only when its instance exists.
        if (TeamWndPanel.Instance)
        TeamWndPanel.Instance.TeamChangeRespone();    
	}

	/// <summary>
	/// This reply has no error-code check. Its uMsgType decides whether the card gains or loses the
	/// captain flag. Any other value changes no card, but the team panel is still notified.
	/// </summary>
	public void HandleSetCaptain_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		Debuger.Log("HandleSetCaptain_GS");
		TAckMsgSetCaptain msgTemp = new TAckMsgSetCaptain();
		msgTemp = (TAckMsgSetCaptain)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgTemp.GetType());

		if (msgTemp.uMsgType == (uint)TSetCaptainMsgType.TSETCAPTAIN_MSG_TYPE_CANCEL)
		{
			// The card is looked up by the unique id in the reply, and its captain flag is updated
			// in place in CardData.
			CardData.Instance().GetCardByUniqueID(msgTemp.unCardUUID).IsCaptain = false;
		}
		else if (msgTemp.uMsgType == (uint)TSetCaptainMsgType.TSETCAPTAIN_MSG_TYPE_SET)
		{
            CardData.Instance().GetCardByUniqueID(msgTemp.unCardUUID).IsCaptain = true;
        }
		if (TeamWndPanel.Instance)
			TeamWndPanel.Instance.CapChangeRespon();
	}

	/// <summary>
	/// 社交的好友列表
	/// </summary>
	/// <param name="recvbuf">Recvbuf.</param>
	/// <param name="indent">Indent.</param>
	/// <param name="socket">Socket.</param>
    public void HandleAckMsgGetFriendList_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The header is marshalled straight from the start of the buffer. The friend records
        // follow it back to back.
        TAckMsgGetFriendList msgTemp = new TAckMsgGetFriendList();
        msgTemp = (TAckMsgGetFriendList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgTemp.GetType());

		// The fetching flag is read and then cleared before any early return, so it is reset even
		// when the reply carries an error. While it was set, the records are still stored, but the
		// callback that opens the window at the end is not run.
		bool isFetchingSocialData = SocialData.Instance.IsFetchingSocialData;
		SocialData.Instance.IsFetchingSocialData = false;

		// Close waiting wnd;
		WaitingWnd waiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		// The waiting window is closed before the error and user checks, so it closes on any
		// reply.
		if (waiting != null && waiting.IsOpen())
		{
			waiting.CloseWnd();
		}

        if (msgTemp.msgNote.uMsgErrno != (int)COMMON_ERROR_CODE.SUCC_RETURN)
        {
            return;
        }

        // A reply addressed to a different user id is discarded without storing anything.
        if (GameApp.GetNetManager().m_UserID != msgTemp.unUserID)
        {
            Debuger.LogError("Wrong package!");
            return;
        }

        // The records start right after the marshalled header. With header size H and record size
        // R, record i starts at H + i*R.
        int nOffSet = Marshal.SizeOf(msgTemp);

        int nSizeFriendRecord = Marshal.SizeOf(typeof(TUserFriendRecord));
        // A single scratch array is reused for every record. BytesToStruct builds a new struct
        // from it on each pass.
        byte[] recordtemp = new byte[nSizeFriendRecord];
        for (int i = 0; i < msgTemp.uTotalCount; i++)
        {
            // If the buffer holds fewer than R bytes past the current offset, the loop stops
            // early. A count larger than the buffer allows therefore yields only the records that
            // fit.
            if (recvbuf.Length - nOffSet < nSizeFriendRecord)
            {
                Debuger.LogError("Friend list record count exceeds package size!");
                break;
            }
            TUserFriendRecord recordTemp = new TUserFriendRecord();
            Array.Copy(recvbuf, nOffSet, recordtemp, 0, nSizeFriendRecord);
            //记录的字节数组转换成结构体
            recordTemp = (TUserFriendRecord)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recordtemp, recordTemp.GetType());

            // Analyse player type by friend state.
		    if (recordTemp.uFriendState == (uint)eFriendState.ePendingApprove)
            {
                // Records waiting for approval go into the application list, and the online flag
                // is true only for the value 1.
                SocialData.Instance.AddApplicationRecord(recordTemp.unUserID, recordTemp.unUserLevel, recordTemp.unCampCaptainID, recordTemp.unVIPLevle,recordTemp.unLastLoginTime, recordTemp.uCaptainLv, recordTemp.uFriendNum, recordTemp.uFriendNumMax, recordTemp.szPlayerName, 1 == recordTemp.uOnlineFlag, true);

            } // Confirmed friend
            else if (recordTemp.uFriendState == (uint)eFriendState.eFriend)
            {
                // Confirmed friends go into the friend list with the same fields.
                SocialData.Instance.AddFriendRecord(recordTemp.unUserID, recordTemp.unUserLevel, recordTemp.unCampCaptainID, recordTemp.unVIPLevle, recordTemp.unLastLoginTime, recordTemp.uCaptainLv, recordTemp.uFriendNum, recordTemp.uFriendNumMax, recordTemp.szPlayerName, 1 == recordTemp.uOnlineFlag, true);

            } else if (recordTemp.uFriendState == (uint)eFriendState.eIrremovableFriend) {
				// Irremovable friends are stored as recommended friends. They are also shown as
				// search results when the social window exists. Records in any other state are
				// skipped, but the offset still advances past them.
				if (SocialWnd.Instance != null) {
					SocialWnd.Instance.AddSearchResult (recordTemp.unUserID, recordTemp.unCampCaptainID, recordTemp.szPlayerName, recordTemp.unVIPLevle, recordTemp.unUserLevel, recordTemp.unLastLoginTime, recordTemp.uCaptainLv, recordTemp.uFriendNum, recordTemp.uFriendNumMax, 1 == recordTemp.uOnlineFlag);
				}
				SocialData.Instance.AddRecommendFriend (recordTemp.unUserID, recordTemp.unUserLevel, recordTemp.unCampCaptainID, recordTemp.unVIPLevle, recordTemp.unLastLoginTime, recordTemp.uCaptainLv, recordTemp.uFriendNum, recordTemp.uFriendNumMax, recordTemp.szPlayerName, 1 == recordTemp.uOnlineFlag, true);
			}
            // The offset advances one record per pass, whichever branch handled the record.
            nOffSet += nSizeFriendRecord;
        }

        // The callback opens the social window only when it is absent or closed. Sorting by name
        // comes before LoadFriendsListOneByOne, so the list loads in name order.
        WaitingWnd.WaitingCallback callback = new WaitingWnd.WaitingCallback(delegate()
        {
            if (SocialWnd.Instance == null || SocialWnd.Instance.IsClose())
            {
                //If not loaded and to be opened.
				GameApp.GetUIManager().OpenWnd("SocialWnd", true, true, eUILayer.MaxLayer);
				SocialWnd.Instance.ChangeStatus(SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST);

				SocialWnd.Instance.SetFriendMaxNum((int)GameApp.GetMainRole().MaxFriendNum);
				SocialWnd.Instance.IsFriendListLoaded = true;
				SocialData.Instance.SortFriendListByName();
				SocialWnd.Instance.LoadFriendsListOneByOne();
            }
        });

        // When no social data fetch was in progress, the callback runs at once rather than through
        // the waiting window.
        if (!isFetchingSocialData) {
            callback();
        }
	}

	/// <summary>
	/// 接收批量操作结果。
	/// </summary>
	public void HandleAckMsgOperMultiFriend_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		Debuger.Log("HandleAckMsgOperMultiFriend_GS");
		TAckOperMultiFriend msgTemp = new TAckOperMultiFriend();
		msgTemp = (TAckOperMultiFriend)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgTemp.GetType());

		// Close waiting wnd;
		WaitingWnd waiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		// OnReceiveClose is called before the error check. Whether the callback is deferred is
		// decided by IsOpen at the end.
		waiting.OnReceiveClose();

		if (msgTemp.msgNote.uMsgErrno != (int)COMMON_ERROR_CODE.SUCC_RETURN)
		{
			return;
		}

		WaitingWnd.WaitingCallback callback = null;

		// OperType chooses the batch action. 1 is apply-to-all, 2 is confirm-all and 3 is
		// refuse-all, and each builds its own callback.
		switch (msgTemp.OperType) {

		// Oneclick Apply.
		case 1:
		{
			callback = new WaitingWnd.WaitingCallback (delegate() {
				// If SocialWnd exist.
				if(SocialWnd.Instance != null) {
					// The apply-to-all confirmation is shown only while the window is in its
					// search list state.
					if(SocialWnd.Instance.CurrentState == SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST) {
						SocialWnd.Instance.ConfirmApplyForAllSearchResults();
					}
				}
			});
			break;
		}
		// Oneclick Confirm
		case 2:
		{
            // Only the confirm-all reply carries per-user results. They are laid out like the
            // friend records: after the header and R bytes each, bounded by the buffer length.
            if (msgTemp.UserNumber != 0) {

				int nOffset = Marshal.SizeOf (msgTemp);
				int nSizeContent = Marshal.SizeOf (typeof(OperMultiFriendContent));
				byte[] contentByte = new byte[nSizeContent];

                for (int i = 0; i < msgTemp.UserNumber; i++)
                {
                    if (recvbuf.Length - nOffset < nSizeContent)
                    {
                        Debuger.LogError("Multi friend content count exceeds package size!");
                        break;
                    }
                    OperMultiFriendContent contentTemp = new OperMultiFriendContent();
                    Array.Copy(recvbuf, nOffset, contentByte, 0, nSizeContent);
					//记录的字节数组转换成结构体
					contentTemp = (OperMultiFriendContent)CLIENT_PROTOCOL_DEFINE.BytesToStruct(contentByte, contentTemp.GetType());
                    // The applicant is looked up before MakeFriend runs. If no application record
                    // exists, codes 0 and 1 show no tip.
                    SocialData.PlayerInfo playerInfo = SocialData.Instance.GetApplicationRecord(contentTemp.UserID);

                    Debuger.Log("Apply player " + contentTemp.UserID + " reuslt: " + contentTemp.ErrorCode);
                    Debuger.Log("Exsit in social data ? answer: " + (playerInfo != null) + " Player name : " + (playerInfo == null ? "Null" : playerInfo.userName));

                    // Code 0 turns the applicant into a friend, code 1 shows a named tip, and code
                    // 2 shows a fixed tip. Any other code only logs.
                    if (contentTemp.ErrorCode == 0)//被添加的人同意你的申请
                    {
                        SocialData.Instance.MakeFriend(contentTemp.UserID);

                        if (playerInfo != null)
                        {
                            // The localized text carries the literal placeholder param1, which is
                            // replaced with the applicant's name.
                            string content = GameApp.GetLocalization().GetText("TipsLocal", "14").Replace("param1", playerInfo.userName);
                            GameApp.GetUIManager().PopNotifyMessageWnd(content, true);
                        }
                    }
                    else if (contentTemp.ErrorCode == 1)
                    {
                        if (playerInfo != null)
                        {
                            string content = GameApp.GetLocalization().GetText("TipsLocal", "120").Replace("param1", playerInfo.userName);
                            GameApp.GetUIManager().PopNotifyMessageWnd(content, true);
                        }
                    }
                    else if (contentTemp.ErrorCode == 2)
                    {
						Debuger.Log("Before pop 121!");
                        GameApp.GetUIManager().PopNotifyMessageWnd("121", true);
						Debuger.Log("After pop 121!");
                    }

					nOffset += nSizeContent;
				}
            }

			// The confirm-all callback finishes the batch only when the window is still in its
			// application state.
			callback = new WaitingWnd.WaitingCallback (delegate() {
				// If SocialWnd exist.
				if(SocialWnd.Instance != null) {
					if(SocialWnd.Instance.CurrentState == SocialWnd.SocialWndStatus.sSWS_APPLICATION) {
						SocialWnd.Instance.FinishAgreeAllApplications();
					}
				}
			});
			break;
		}
		// Oneclick Refuse
		case 3:
		{
			// Refuse-all shows a tip and clears the applications, but only while the window is in
			// its application state.
			callback = new WaitingWnd.WaitingCallback (delegate() {
				// If SocialWnd exist.
				if(SocialWnd.Instance != null) {
					if(SocialWnd.Instance.CurrentState == SocialWnd.SocialWndStatus.sSWS_APPLICATION) {
						GameApp.GetUIManager().PopNotifyMessageWnd("123", true);
						SocialWnd.Instance.FinishDeleteAllApplications();
					}
				}
			});
			break;
		}
		// Any other OperType only logs an error, and no callback is built for it.
		default:
		{
			Debuger.LogError("Multi Operation type error.");
			break;
		}
		}

		// If the waiting window is still open, the callback waits for it; otherwise it runs at
		// once.
		if (waiting.IsOpen ()) {
			waiting.SetCallback (callback);
		} else {
			callback.Invoke ();
		}
	}

	/// <summary>
	/// 社交的搜索状态
	/// </summary>
	/// <param name="recvbuf">Recvbuf.</param>
	/// <param name="indent">Indent.</param>
	/// <param name="socket">Socket.</param>
	public void HandleAckMsgSearchFriendByName_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Every reply to a search clears the searching flag before the error code is examined.
		Debuger.Log("HandleAckMsgSearchFriendByName_GS");
		TAckMsgSearchFriendByName msgTemp = new TAckMsgSearchFriendByName();
		msgTemp = (TAckMsgSearchFriendByName)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgTemp.GetType());

		SocialWnd.Instance.IsSearching = false;

		// Each error path shows a tip and refreshes the window's buttons, so they become usable
		// again after the search ends.
		if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_SOCIAT_REFUSE_SECRET) {
			//对方不允许陌生人搜索
			GameApp.GetUIManager().PopTouchTipsWnd(null, "11", string.Empty, "3");
			if (SocialWnd.Instance != null)
			{
				SocialWnd.Instance.RefreshButtonsState();
			}
			return;
		}
		if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_SOCIAT_SEARCH_SELF_NOT_ALLOW) {
			//玩家不能查找自己
			GameApp.GetUIManager().PopTouchTipsWnd(null, "38", string.Empty, "3");
			if(SocialWnd.Instance != null) {
				SocialWnd.Instance.RefreshButtonsState ();
			}
			return;
		}
		if (msgTemp.msgNote.uMsgErrno != (int)COMMON_ERROR_CODE.SUCC_RETURN)
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "11", string.Empty, "3");
			if (SocialWnd.Instance != null)
			{
				SocialWnd.Instance.RefreshButtonsState();
			}
			return;
		}

		// A reply for another user id is ignored after the buttons are refreshed.
		if (GameApp.GetNetManager().m_UserID != msgTemp.unUserID)
		{
			Debuger.LogError("Wrong package!");
			if (SocialWnd.Instance != null)
			{
				SocialWnd.Instance.RefreshButtonsState();
			}
			return;
		}

		// Search results use the same record layout as the friend list: after the header,
		// fixed-size records, bounded by the buffer length.
		int nOffset = Marshal.SizeOf (msgTemp);
		int nSizeContent = Marshal.SizeOf (typeof(TUserFriendRecord));
		byte[] contentByte = new byte[nSizeContent];
		
        for (int i = 0; i < msgTemp.uTotalCount; i++)
        {
            if (recvbuf.Length - nOffset < nSizeContent)
            {
                Debuger.LogError("Search result count exceeds package size!");
                break;
            }
            TUserFriendRecord contentTemp = new TUserFriendRecord();
            Array.Copy(recvbuf, nOffset, contentByte, 0, nSizeContent);
			//记录的字节数组转换成结构体
			contentTemp = (TUserFriendRecord)CLIENT_PROTOCOL_DEFINE.BytesToStruct(contentByte, contentTemp.GetType());
            Debuger.Log("Searched user: " + contentTemp.szPlayerName + " captain id = " + contentTemp.unCampCaptainID);
            // Each result is appended to the search list in the order it arrives. The online flag
            // is true only for the value 1.
            SocialWnd.Instance.AddSearchResult(contentTemp.unUserID, contentTemp.unCampCaptainID, contentTemp.szPlayerName, contentTemp.unVIPLevle, contentTemp.unUserLevel, contentTemp.unLastLoginTime, contentTemp.uCaptainLv, contentTemp.uFriendNum, contentTemp.uFriendNumMax, 1 == contentTemp.uOnlineFlag);
			nOffset += nSizeContent;
		}
	}

	/// <summary>
	/// The inviting flag is read and then cleared first, so it is reset on every reply. Its
	/// captured value later picks which window gets the success handling.
	/// </summary>
	public void HandleAckMsgInviteFriend_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckMsgInviteFriend msgTemp = new TAckMsgInviteFriend();
		msgTemp = (TAckMsgInviteFriend)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgTemp.GetType());

		Debuger.Log("=======HandleAckMsgInviteFriend_GS， Errno : " + msgTemp.msgNote.uMsgErrno);

		// Set flag not inviting.
        bool isSocialWndInvite = false;
		if (SocialWnd.Instance != null) {
            isSocialWndInvite = SocialWnd.Instance.IsInviting;
            SocialWnd.Instance.IsInviting = false;
        }

        BoxMonHelperWnd boxMonHelperWnd = GameApp.GetUIManager().GetWnd("BoxMonHelperWnd") as BoxMonHelperWnd;
        // While the helper window is open and requesting all helpers, the reply is dropped before
        // any tip is shown and before the waiting window is touched.
        if (boxMonHelperWnd.IsOpen() && UIBoxMonHelper.Instance != null && UIBoxMonHelper.Instance.IsRequestAllHelper) {
            return;
        }

		// Each known error code shows its own tip, closes the waiting window and stops here.
		if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_SOCIAT_IS_ALREADY_YOUR_FRIEND)
        {
			// Target is already friend.
			GameApp.GetUIManager().PopTouchTipsWnd(null, "11", string.Empty, "3");
			GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
            return;
        }
		if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_SOCIAT_ALREADY_INVITED) {
			// Already invited.
			GameApp.GetUIManager().PopTouchTipsWnd(null, "39", string.Empty, "3");
			GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
            return;
		}
        if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_SOCIAT_TARGET_INVITE_LIST_FULL)
        {
            // Target inviting list is full.
            GameApp.GetUIManager().PopTouchTipsWnd(null, "117", string.Empty, "3");
            GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
            return;
        }
        if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_SOCIAT_ME_FRIEND_MAX)
        {
			GameApp.GetUIManager().PopTouchTipsWnd(null, "124", string.Empty, "3");
			GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
            return;
        }
        if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_SOCIAT_HIS_FRIEND_MAX)
        {
			GameApp.GetUIManager().PopTouchTipsWnd(null, "125", string.Empty, "3");
			GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
			return;
        }
        if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_FRIEND_FIRBEN_UNFINISHED_SEVEN_STEP)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "246", string.Empty, "3");
            GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
            return;
        }
        if(msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_SOCIAL_SERVER_BUSY)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "253", string.Empty, "3");
            GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
            return;
        }

		// Unlisted error codes close the waiting window and only log the code.
		if (msgTemp.msgNote.uMsgErrno != (int)COMMON_ERROR_CODE.SUCC_RETURN)
		{
			GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
			Debuger.Log("Invite friend error : " + msgTemp.msgNote.uMsgErrno);
			return;
		}

		if (GameApp.GetNetManager().m_UserID != msgTemp.unUserID)
		{
			Debuger.LogError("Wrong package!");
			GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
			return;
		}

        {
            // Close waiting wnd;
            WaitingWnd waiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            // OnReceiveClose is called first. The IsOpen check further down then decides whether
            // the callback waits for the window.
            waiting.OnReceiveClose();
        }

		
		WaitingWnd.WaitingCallback callback = null;

		callback = delegate() {
			// When the invite came from the social window, returning here skips the success
			// message below.
			if (isSocialWndInvite) {
				SocialWnd.Instance.FinishInviteFriend();
				return;
			} else{
				ExploreWnd levelWnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
				// Each getter in the chain is checked before the next one is called. The friend
				// effect plays only on event 0, and only when the events manager reports a friend.
				if (levelWnd != null && levelWnd.IsOpen() && levelWnd.GetExploreSceneMgr() != null && 
					levelWnd.GetExploreSceneMgr().GetEventsMgr() != null &&
					levelWnd.GetExploreSceneMgr().GetEventsMgr().HasFriend() &&
					levelWnd.GetExploreSceneMgr().GetEventsMgr().GetEvent(0) != null){
					levelWnd.GetExploreSceneMgr().GetEventsMgr().GetEvent(0).ShowFriendAddEffect();
				}
			}
			// 发送邀请成功
			string content = GameApp.GetLocalization().GetText("TipsLocal", "103");
			GameApp.GetUIManager().PopNotifyMessageWnd(content, true);
		};

        {
            // Close waiting wnd;
            WaitingWnd waiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (waiting.IsOpen())
            {
                waiting.SetCallback(callback);
            }
            else
            {
                callback();
            }
        }
	}

	/// <summary>
	/// The processing flag is cleared and the waiting window closed before the error checks, so
	/// both happen on every reply.
	/// </summary>
	public void HandleAckMsgAgreeAddFriend_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		Debuger.Log("HandleAckMsgAgreeAddFriend_GS");
        TAckMsgAgreeAddFriend msgTemp = new TAckMsgAgreeAddFriend();
        msgTemp = (TAckMsgAgreeAddFriend)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgTemp.GetType());

		SocialWnd.Instance.IsProcessingApplication = false;

		// Close waiting wnd;
		WaitingWnd waiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (waiting.IsOpen()) {
			waiting.CloseWnd();
		}

		// The two friend-limit errors show tips; any other failure only logs.
		if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_SOCIAT_ME_FRIEND_MAX) {
			//"好友已满，请删除部分好友后再进行操作"
			GameApp.GetUIManager().PopTouchTipsWnd(null, "124", string.Empty, "3");
			return;
		} else if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_SOCIAT_HIS_FRIEND_MAX) {
			//"对方的好友已满"
			GameApp.GetUIManager().PopTouchTipsWnd(null, "125", string.Empty, "3");
			return;
		} else if (msgTemp.msgNote.uMsgErrno != (int)COMMON_ERROR_CODE.SUCC_RETURN) {
			Debuger.Log("HandleAckMsgAgreeAddFriend_GS ERROR , ERRNO : " + msgTemp.msgNote.uMsgErrno);
			return;
		}

		if (GameApp.GetNetManager().m_UserID != msgTemp.unUserID) {
			Debuger.LogError("Wrong package!");
			return;
		}

        // The current application is marked as accepted only after the error and user checks pass.
        SocialWnd.Instance.FinishAgreeCurrentApplication();
    }

    /// <summary>
    /// Follows the same order as accepting an application: clear the flag, close the waiting
    /// window, check the error code, check the user id, then finish.
    /// </summary>
    public void HandleAckMsgRejectFriend_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgRejectFriend_GS");
        TAckMsgRejectFriend msgTemp = new TAckMsgRejectFriend();
        msgTemp = (TAckMsgRejectFriend)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgTemp.GetType());

        SocialWnd.Instance.IsProcessingApplication = false;


		// Close waiting wnd;
		WaitingWnd waiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (waiting.IsOpen()) {
			waiting.CloseWnd();
		}
     
        if (msgTemp.msgNote.uMsgErrno != (int)COMMON_ERROR_CODE.SUCC_RETURN)
        {
            Debuger.Log("Reject Friend error!" + msgTemp.msgNote.uMsgErrno);
            return;
        }

        if (GameApp.GetNetManager().m_UserID != msgTemp.unUserID)
        {
            Debuger.LogError("Wrong package!");
            return;
        }

        // On success, the current application is removed from the social window.
        SocialWnd.Instance.FinishDeleteCurrentApplication();
    }

    /// <summary>
    /// The deleting flag is read and then cleared first. Its captured value decides how a
    /// successful delete is shown.
    /// </summary>
    public void HandleAckMsgDelFriend_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgDelFriend_GS");
        TAckMsgDelFriend msgTemp = new TAckMsgDelFriend();
        msgTemp = (TAckMsgDelFriend)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgTemp.GetType());

        bool isSocialWndInvite = false;
        if (SocialWnd.Instance != null) {
            isSocialWndInvite = SocialWnd.Instance.IsDeletingFriend;
            SocialWnd.Instance.IsDeletingFriend = false;
        }

		// Irremovable friends and other failures each show their own tip and stop.
		if (msgTemp.msgNote.uMsgErrno == (int)COMMON_ERROR_CODE.ERR_FRIEND_IS_IRREMOVABLE_FRIEND)
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "134", string.Empty, "3");
			return;
		}
        if (msgTemp.msgNote.uMsgErrno != (int)COMMON_ERROR_CODE.SUCC_RETURN)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "65", string.Empty, "3");
            return;
        }

        // Success changes state only when the social window exists. A delete started from the
        // window is finished there; otherwise the record for the reply's unUserID is removed from
        // SocialData.
        if (SocialWnd.Instance != null) {
            if (isSocialWndInvite) {
                SocialWnd.Instance.FinishDeleteFriend();
            }
			else
            {
                SocialData.Instance.RemoveFriendRecord(msgTemp.unUserID);
            }
        }
    }
}
