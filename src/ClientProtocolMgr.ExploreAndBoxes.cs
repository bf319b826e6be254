/*
 * Decodes game-server replies for timed prizes, star-card exchange records, exploring, level maps,
 * event boxes, role info and the egg gashapon, and pushes the results into singleton data stores
 * and whichever UI windows currently exist. Most handlers turn the front of recvbuf into a fixed
 * header struct with CLIENT_PROTOCOL_DEFINE.BytesToStruct and stop when msgNote.uMsgErrno is
 * nonzero. They then read same-sized records packed right after the header, starting at
 * Marshal.SizeOf of the header. Record loops are bounded either by _CountWholeRecords or by a
 * per-record length check, so a declared count larger than the buffer is cut to the whole records
 * present. Explore replies with event 6 are held in AutoExploreData and later replayed by
 * HandleMonsterExploreMsg through the same HandleRightExploreMsg path. The box list handlers
 * register EventBoxItem entries in PlayerInfoControl.DicNotifyBoxes, and
 * HandleGetBoxOrMonsterInfo_GS later updates and recounts them for notifications.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using ProtoBuf;

public partial class ClientProtocolMgr
{
  	
	/// <summary>
	/// Reads the list of timed action prizes. It fills PrizeData one record at a time and then
	/// refreshes the bonus list if that window is open.
	/// </summary>
	public void HandleMsgAckActionPrizeInfor_GS(byte[] recvbuf, int indent,NetSocket socket)
	{
		_CloseWaitingWnd();
		Debuger.Log("HandleMsgAckActionPrizeInfor_GS");
		
		TMsgAckActionPrizeInfor ack = new TMsgAckActionPrizeInfor();
		// Only the header is decoded here. The prize records follow it in the buffer and are read
		// in the loop below.
		ack = (TMsgAckActionPrizeInfor)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
		// Preloading is finished before the error check. A failed reply therefore still ends the
		// preload state instead of leaving PrizeData waiting.
		if (PrizeData.Instance.IsPreLoading)
        {
            PrizeData.Instance.FinishPreLoad();
        }
		
		if(ack.msgNote.uMsgErrno != 0)
		{
            return;
		}
		
		// msgSize is both the header length and the read offset of the next record. Each iteration
		// advances it by prizeSize.
		int msgSize = Marshal.SizeOf(ack);
		if (ack.uCount != 0)
		{
			int prizeSize = Marshal.SizeOf(typeof(SMsgActionPrizeInfor));
			// The scratch buffer is allocated once and overwritten for every record, because all
			// records have the same marshalled size.
			byte[] prizebuff = new byte[prizeSize];
			
			// This clamps uCount to the records that fit. For example, a declared count of 5 with
			// room for only 3 whole records gives 3 iterations.
			int prizeCount = _CountWholeRecords(ack.uCount, recvbuf, msgSize, prizeSize);
			for (int i = 0; i < prizeCount; i++)
			{
				SMsgActionPrizeInfor prize = new SMsgActionPrizeInfor();
				Array.Copy(recvbuf, msgSize, prizebuff, 0, prizeSize);
				prize = (SMsgActionPrizeInfor)CLIENT_PROTOCOL_DEFINE.BytesToStruct(prizebuff, prize.GetType());
				Debuger.Log("ZlUI------>Fill prize data: " + prize.uActionPrizeID);
				Debuger.Log("ZlUI------>Creation Time: " + SocialData.SecondsToLocalTime(prize.uCreationTime) + "Second:" + prize.uCreationTime);
				Debuger.Log("ZlUI------>DeadLine: " + SocialData.SecondsToLocalTime(prize.uDeadline) + "Second:" + prize.uDeadline);
				Debuger.Log("ZlUI------>data: " + prize.uRewardType + "," + prize.uActionIconNumber + "," + prize.uActionIconParameter);
				// The creation time is passed as converted local time, but the deadline is passed
				// as the raw uDeadline seconds value. CompletePrizeData gets the two in different
				// forms.
				PrizeData.Instance.CompletePrizeData(
					prize.uActionPrizeID, prize.uActionIconParameter, 
					prize.uActionIconNumber, SocialData.SecondsToLocalTime(prize.uCreationTime), 
					prize.uDeadline, prize.strTitle, prize.strDescription, prize.uRewardType);
				msgSize += prizeSize;
			}

            // The refresh happens only after all records are stored, and only when the reply
            // carried at least one record.
            if (BonusWnd.Instance != null && BonusWnd.Instance.IsOpen())
            {
                BonusWnd.Instance.FillBonusList();
            }
		}
		return;
	}
	
	/// <summary>
	/// Decodes the reply to claiming a single action prize. The loop walks the SPrize records after
	/// the header, decoding each and stepping msgSize past it. No UI or data store is updated.
	/// </summary>
	public void HandleMsgAckReceiveActionPrize_GS(byte[] recvbuf, int indent,NetSocket socket)
	{
		Debuger.Log("HandleMsgAckReceiveActionPrize_GS");
		
		TMsgAckReceiveActionPrize ack = new TMsgAckReceiveActionPrize();
		ack = (TMsgAckReceiveActionPrize)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
		if(ack.msgNote.uMsgErrno != 0)
		{
            return;
        }
		int msgSize = Marshal.SizeOf(ack);
		if (ack.uCount != 0)
        {
			int prizeSize = Marshal.SizeOf(typeof(SPrize));
			byte[] prizebuff = new byte[prizeSize];
			
			// Same clamping as in the prize info handler, so a short buffer yields fewer decoded
			// records rather than a read past its end.
			int prizeCount = _CountWholeRecords(ack.uCount, recvbuf, msgSize, prizeSize);
			for (int i = 0; i < prizeCount; i++)
			{
				SPrize prize = new SPrize();
				Array.Copy(recvbuf, msgSize, prizebuff, 0, prizeSize);
				prize = (SPrize)CLIENT_PROTOCOL_DEFINE.BytesToStruct(prizebuff, prize.GetType());
				msgSize += prizeSize;
			}
		}
		return;
	}
	
	/// <summary>
	/// Handles the reply to claiming every action prize at once. It closes the waiting window
	/// first, so the window is closed even when the reply is an error.
	/// </summary>
	public void HandleMsgAckReceiveAllActionPrize_GS(byte[] recvbuf, int indent,NetSocket socket)
	{
		_CloseWaitingWnd();
		
		TMsgAckReceiveAllActionPrize ack = new TMsgAckReceiveAllActionPrize();
		ack = (TMsgAckReceiveAllActionPrize)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
		// The count is logged before the error check, so failed replies also show their declared
		// count.
		Debuger.Log("HandleMsgAckReceiveAllActionPrize_GS, prize count: " + ack.uCount);
		if(ack.msgNote.uMsgErrno != 0)
		{
			Debuger.Log("Receive prize failed. errno:" + ack.msgNote.uMsgErrno);
            return;
        }
		int msgSize = Marshal.SizeOf(ack);
		if (ack.uCount != 0)
        {
			int prizeSize = Marshal.SizeOf(typeof(SPrize));
			byte[] prizebuff = new byte[prizeSize];
			
			int prizeCount = _CountWholeRecords(ack.uCount, recvbuf, msgSize, prizeSize);
			for (int i = 0; i < prizeCount; i++)
			{
				SPrize prize = new SPrize();
				Array.Copy(recvbuf, msgSize, prizebuff, 0, prizeSize);
				prize = (SPrize)CLIENT_PROTOCOL_DEFINE.BytesToStruct(prizebuff, prize.GetType());
				msgSize += prizeSize;
			}

			// FinishObtainAllPrize is reached only when uCount is nonzero and no error was
			// returned. An empty successful reply leaves BonusWnd untouched.
			if (BonusWnd.Instance != null)
			{
				Debuger.Log ("All prize received!");
				BonusWnd.Instance.FinishObtainAllPrize();
			}
			else
			{
				Debuger.Log ("Bonus wnd is null!!!");
			}


        }
		return;
	}

    /// <summary>
    /// Loads the star-card exchange records. Each record marks one card on one map as exchanged in
    /// CardRewardData.
    /// </summary>
    public void HandleGetStarExchangedRecod_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleGetStarExchangedRecod_GS");
		
		TAckMsgGetStarExchangedRecod ack = new TAckMsgGetStarExchangedRecod();
		ack = (TAckMsgGetStarExchangedRecod)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
		if(ack.msgNote.uMsgErrno != 0)
		{
            return;
        }
        int msgSize = Marshal.SizeOf(ack);

        // The loop runs to the declared unTotalCount. The length check inside it ends the loop at
        // the first record that would extend past recvbuf.
        for (int i = 0; i < ack.unTotalCount; i++)
        {
            TUserStarCardRecord record = new TUserStarCardRecord();
            int recordSize = Marshal.SizeOf(record);        
            byte[] recordbuff = new byte[recordSize];
            // Example: with a 40-byte header, a 12-byte record and a 60-byte buffer, the first
            // record fits (40+12=52), but the second would need 64 bytes, so the loop breaks.
            if (msgSize + recordSize > recvbuf.Length)
            {
                break;
            }
            Array.Copy(recvbuf, msgSize, recordbuff, 0, recordSize);
            record = (TUserStarCardRecord)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recordbuff, record.GetType());
            
            CardRewardData.Instance().SetExchangedCard(record.unMapID, record.unCardID);
            msgSize += recordSize;
        }
		return;
    }

    /// <summary>
    /// Entry point for an explore reply. It buffers monster events, handles error codes, and sends
    /// successful results to HandleRightExploreMsg.
    /// </summary>
    public void HandleExplore_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgExplore ack = new TAckMsgExplore();
        ack = (TAckMsgExplore)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

		Debuger.Log("========================HandleExplore_GS, explore flag : " + ack.unFlag + " explore event id : " + ack.uEventID);
		// A successful reply with event id 6 is only stored and returns here. The scene manager's
		// HandleExplore is not called until HandleMonsterExploreMsg replays it.
		if(ack.msgNote.uMsgErrno == 0 && ack.uEventID == 6)
        {
            AutoExploreData.Instance().BufferedMonsterMsg = ack;
            Debuger.Log("Monster event been buffered and waiting for detailed ……");
            return;
        }
		// The scene manager is notified before the error check, so it sees both failed and
		// successful replies.
		ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;	
		if(wnd != null && wnd.IsOpen() && wnd.GetExploreSceneMgr() != null)
		{
			wnd.GetExploreSceneMgr().HandleExplore();
		}
		if(ack.msgNote.uMsgErrno != 0)
		{
			// An error while auto-exploring calls the auto-explore button handler. This runs
			// before the error-specific window below is shown.
			if(wnd.IsOpen() && AutoExploreData.Instance().IsAutoExploring)
			{
				wnd.OnAutoExploreBtnClicked(null);
			}
            // Each listed error code opens its own window: 32 opens APRegainWnd on the top layer,
            // 182 and 183 pop notify messages "247" and "248", and 378 triggers the
            // buy-explore-point action. Any other code is only logged.
            if (ack.msgNote.uMsgErrno == 32)
            {
                GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
            }
            else if(ack.msgNote.uMsgErrno == 182)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("247", true, null);
            }
            else if (ack.msgNote.uMsgErrno == 183)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("248", true, null);
            }
			else if (ack.msgNote.uMsgErrno == 378)
			{

				if(wnd.IsOpen())
				{
					wnd.GetPlayerInfoCtrl().OnBuyExplorePointClicked(null);
				}

			}
            else
            {
                Debuger.Log("Error when explor : " + ack.msgNote.uMsgErrno);
            }
            return;
        }
        // Only replies with no error reach the shared display path.
        HandleRightExploreMsg(ack);
    }

    /// <summary>
    /// Turns a successful explore reply into ExploreMsgData for ExploreWnd, branching on unFlag.
    /// Flag 0 plays the result directly, flag 1 may queue the result behind a placeholder, and any
    /// other flag pops notify message "148".
    /// </summary>
    private void HandleRightExploreMsg(TAckMsgExplore ack)
    {
        ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;	

        if (ack.unFlag == 0)
        {
			// Clearing singleExploreData drops any result queued by an earlier flag-1 reply, so it
			// cannot be played after this direct result.
			if (wnd.GetExploreSceneMgr() != null)
			{
				wnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData = null;
			}
			ExploreMsgData data1 = new ExploreMsgData();
			
             data1.mEventID = (int)ack.uEventID;
             data1.mBaseExp = ack.uBaseExp;
             data1.mBaseGold = ack.uBaseGold;
             data1.mBaseDiamond = ack.uBaseDiamond;
            Debuger.Log("Explore got diamond num:" + ack.uBaseDiamond);
			// If auto-explore is running, it is toggled through its button handler before Explore
			// is called. The direct result is then shown with auto-explore stopped.
			if(wnd.IsOpen())
			{	
				{
					if(AutoExploreData.Instance().IsAutoExploring)
					{
						wnd.OnAutoExploreBtnClicked(null);
					}
					wnd.Explore(data1);
				}
			}
			if (data1.mEventID == 7)
			{
				Debuger.Log("AHHHHHHHHHHHHHHHHHHHHH,A Copper Box Change To A Silver Box!!!!");
			}
		}

        else if (ack.unFlag == 1)
        {
			// With flag 1 and event 7, nothing new is shown. The queued result is only marked with
			// isChangeToSilverBox, and only if the queued result exists and has event id 5.
			if (ack.uEventID == 7)
			{
				if(wnd.GetExploreSceneMgr() != null && wnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData != null && wnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData.mEventID == 5)
				{
					wnd.GetExploreSceneMgr().mEventData_Auto.isChangeToSilverBox = true;
				}
			
			}
			else
			{
				// For any other event under flag 1, two entries are built. data1 is a placeholder
				// with event id 101 and zero rewards, and data2 carries the real event and rewards
				// from the reply.
				ExploreMsgData data1 = new ExploreMsgData();
				data1.mEventID = 101;
				data1.mBaseExp = 0;
				data1.mBaseGold = 0;
				data1.mBaseDiamond = 0;

                ExploreMsgData data2 = new ExploreMsgData();
                data2.mEventID = (int)ack.uEventID;
                data2.mBaseExp = ack.uBaseExp;
                data2.mBaseGold = ack.uBaseGold;
                data2.mBaseDiamond = ack.uBaseDiamond;
				if(wnd.IsOpen() && wnd.GetExploreSceneMgr() != null)
				{
					// Order matters here: the silver-box flag is reset and data2 is stored as
					// singleExploreData before Explore(data1) plays the placeholder. The queued
					// data2 must already be in place when the placeholder is handled.
					wnd.GetExploreSceneMgr().mEventData_Auto.isChangeToSilverBox = false;
					// Fixed character values are set on the auto event data alongside the queued
					// result. These literals do not come from the reply.
					wnd.GetExploreSceneMgr().mEventData_Auto.SetCharID(0,"Big Boss",1,0,0,0,"Bite me!!!",1);
					wnd.GetExploreSceneMgr().mEventData_Auto.singleExploreData = data2;
					wnd.Explore(data1);
				}
				return;
			
			}

        }
        else
        {
			GameApp.GetUIManager().PopNotifyMessageWnd("148",true,null);
            Debuger.LogWarning("Wrong explore flag");
        }
    }

    /// <summary>
    /// Adapt for monster event, cos the msg are delay send by a heart beat
    /// </summary>
    private void HandleMonsterExploreMsg()
    {
        // The buffered reply is stored by HandleExplore_GS for event id 6. Replaying it calls the
        // scene manager's HandleExplore first and then HandleRightExploreMsg, the same order a
        // direct successful reply follows.
        if(AutoExploreData.Instance().HasMonsterMsgBuffered)
        {
            ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
            if (wnd != null && wnd.IsOpen() && wnd.GetExploreSceneMgr() != null)
            {
                wnd.GetExploreSceneMgr().HandleExplore();
            }
            HandleRightExploreMsg(AutoExploreData.Instance().BufferedMonsterMsg);
        }
        else
        {
            Debuger.Log("================<No monster explore msg need be handle>================");
        }
    }

    //Level map info handler
    public void HandleLevelMapInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
		// Loads the level map list after login. It rebuilds LevelData, totals the stars earned,
		// and moves from the login scene to the lobby.
		TAckMsgPullMapList ack = new TAckMsgPullMapList();
		ack = (TAckMsgPullMapList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }
		
        // LevelData is cleared before any record is added, so the reply replaces the stored list
        // instead of adding to it.
        LevelData.Instance().ClearAll();
        int msgSize = Marshal.SizeOf(ack);
        // The sum of uStarNum over the records read. For example, records with 3, 2 and 0 stars
        // give 5, which is passed to UpdateStarNum.
        uint totalStarNumGot = 0;
        // The loop is bounded by uSize and by the buffer length check. Stars from records past the
        // end of the buffer are not counted.
        for (int i = 0; i < ack.uSize; i++)
        {
            LevelInfo levelInfo = new LevelInfo();
            int recordSize = Marshal.SizeOf(levelInfo);
            byte[] recordbuff = new byte[recordSize];
            if (msgSize + recordSize > recvbuf.Length)
            {
                break;
            }
            Array.Copy(recvbuf, msgSize, recordbuff, 0, recordSize);
            levelInfo = (LevelInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recordbuff, levelInfo.GetType());

            totalStarNumGot += levelInfo.uStarNum;
            LevelData.Instance().InitLevelData(levelInfo);
            msgSize += recordSize;
        }
      
        GameApp.GetMainRole().UpdateStarNum(totalStarNumGot);
        // The first-login flag is cleared on every successful reply, before the UI moves on.
        GameApp.GetNetManager().IsFirstTimeLogin = false;
        // If the login window is open, its operations are unblocked. Otherwise the waiting window
        // is closed if it is not already closed.
        if (LoginWnd.Instance != null && LoginWnd.Instance.IsOpen())
        {
            LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }
        else
        {
            WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if(!waitingWnd.IsClose())
            {
                waitingWnd.CloseWnd();
            }
        }

        // The login window is closed and the lobby scene is entered whether or not any level
        // records were present.
        GameApp.GetUIManager().CloseWnd("LoginWnd");
        LoginScene _LoginScene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
        if (null != _LoginScene)
        {
            _LoginScene.GoSubScene("LobbyScene", PreviousSceneEnum.eLogin3D);
        }
         return;
    }

    /// <summary>
    /// Loads the player's own helper boxes into the box panels. Boxes that still need attention are
    /// registered for notifications and asked for their details.
    /// </summary>
    public void HandleGetHelperBoxList_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgGetHelperBoxList ack = new TAckMsgGetHelperBoxList();
        ack = (TAckMsgGetHelperBoxList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }

        int msgSize = Marshal.SizeOf(ack);

        if (UIPanelBox.Instance != null)
        {
            // The panels get the declared uTotalCount, not the clamped record count used by the
            // loop below.
            UIPanelBox.Instance.SetSelfBoxNums(ack.uTotalCount);
        }
		if(BoxInfoWnd.Instance != null)
		{
			BoxInfoWnd.Instance.SetSelfBoxNums(ack.uTotalCount);
		}

        // The record array is sized to the clamped count, so each slot matches one record actually
        // present in the buffer.
        int recordCount = _CountWholeRecords(ack.uTotalCount, recvbuf, msgSize, Marshal.SizeOf(typeof(TUserHelperBoxState)));
        EventBoxItem[] boxItems = new EventBoxItem[recordCount];
        for (int i = 0; i < recordCount; i++)
        {
            TUserHelperBoxState record = new TUserHelperBoxState();
            int recordSize = Marshal.SizeOf(record);
            byte[] recordbuff = new byte[recordSize];
            Array.Copy(recvbuf, msgSize, recordbuff, 0, recordSize);
            record = (TUserHelperBoxState)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recordbuff, record.GetType());
            Debuger.Log("========== Helper Box: " + record.unBoxUUID + ", " + record.IsGetReward + "record.uHelpState" + record.uHelpState + "record.uItemType" + record.uItemType);
            Debuger.Log(string.Format("Box id:{0} , isopen : {1}, is gold : {2}, help state: {3}", record.unBoxUUID, record.IsGetReward == 1, record.uItemType == 3, record.uHelpState));
            if (UIPanelBox.Instance != null)
            {
                // The final argument false marks these as the player's own boxes; the friend list
                // handler passes true.
                UIPanelBox.Instance.AddBox(record.unBoxUUID, record.IsGetReward, record.uHelpState, record.uItemType, false);
            }
			if(BoxInfoWnd.Instance != null)
			{
				BoxInfoWnd.Instance.AddBox(record.unBoxUUID, record.IsGetReward, record.uHelpState, record.uItemType, false);
			}

			boxItems[i] = new EventBoxItem();
			boxItems[i].Init(record.unBoxUUID, record.IsGetReward, record.uHelpState, record.uItemType, false, null);
			// Removable boxes leave a null slot and are not registered, so the counting loop below
			// skips them.
			if(boxItems[i].IsCanRemove())
			{
				boxItems[i] = null;
			}
			else
			{
				boxItems[i].SetupStateForNotify();
				// Assignment by key replaces any existing entry with the same box UUID rather than
				// adding a duplicate. AskData then requests the box details, which arrive in
				// HandleGetBoxOrMonsterInfo_GS.
				PlayerInfoControl.DicNotifyBoxes[record.unBoxUUID] = boxItems[i];
				boxItems[i].AskData();
			}
            msgSize += recordSize;
        }

		int selfcount = 0;
		int helpcount = 0;
		// helpcount ends as the number of kept, non-null items. When it is zero and BoxInfoWnd is
		// open, the no-box state check is started.
		for (int i = 0; i < boxItems.Length; i++)
		{
			if (boxItems[i] != null)
			{
				if (boxItems[i].GetOpStateForNotify() == EventBoxOpState.eToGet || boxItems[i].GetOpStateForNotify() == EventBoxOpState.eToHelp)
				{
					++selfcount;
				}
				helpcount++;
			}
		}
		if (helpcount == 0 && BoxInfoWnd.Instance != null && BoxInfoWnd.Instance.IsOpen())
		{
			BoxInfoWnd.Instance.StartCheckNoBoxState(true);
		}

	}

    /// <summary>
    /// Applies details for one box or monster to the panels. It then recomputes the notification
    /// counts if that UUID was registered by a box list handler.
    /// </summary>
    public void HandleGetBoxOrMonsterInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("====HandleGetBoxOrMonsterInfo_GS");
        TAckMsgGetBoxOrMonsterInfo ack = new TAckMsgGetBoxOrMonsterInfo();
        ack = (TAckMsgGetBoxOrMonsterInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != 0)
        {
            Debuger.Log("Errno : " + ack.msgNote.uMsgErrno);
            // On an error, each panel still increments its filtered-item count, so a failed detail
            // request is still counted there.
            if (UIPanelBox.Instance != null)
            {
                UIPanelBox.Instance.IncFiltedItems();
            }
			if(BoxInfoWnd.Instance != null)
			{
				BoxInfoWnd.Instance.IncFiltedItems();
			}
            return;
        }

        Debuger.Log("Box map id : " + ack.uMapID + "ack.unFindTime" + ack.unFindTime + "&&&&ack.unCountdown" + ack.unCountdown+ "ack.unBoxOrMonsterUUID" + ack.unBoxOrMonsterUUID + "ack.unHelperCount" + ack.unHelperCount);
        if (UIPanelBox.Instance != null)
        {
            UIPanelBox.Instance.UpdateItemBasicInfo(ack);
        }
		if(BoxInfoWnd.Instance != null)
		{
			BoxInfoWnd.Instance.UpdateItemBasicInfo(ack);
		}

        // Only UUIDs already registered in DicNotifyBoxes update the notification counts. Other
        // replies refresh the panels only.
        if (PlayerInfoControl.DicNotifyBoxes.ContainsKey(ack.unBoxOrMonsterUUID))
        {
            EventBoxItem item = PlayerInfoControl.DicNotifyBoxes[ack.unBoxOrMonsterUUID];
            item.UpdateBasicInfo(ack);
            item.SetupStateForNotify();
            int selfcount = 0;
            int helpcount = 0;
            int helpablecount = 0;
            // The recount covers every registered box, not only the updated one. Boxes in eToGet
            // or eToHelp state count as help when from a friend, and as self otherwise.
            foreach (KeyValuePair<ulong, EventBoxItem> boxEntry in PlayerInfoControl.DicNotifyBoxes)
            {
                if (boxEntry.Value.GetOpStateForNotify() == EventBoxOpState.eToGet || boxEntry.Value.GetOpStateForNotify() == EventBoxOpState.eToHelp)
                {
                    if (boxEntry.Value.GetIsFromFriendForNotify())
                    {
                        helpcount++;
                        // The helpable count is a subset of the friend count. It uses OpState,
                        // while the outer test uses GetOpStateForNotify.
                        if (boxEntry.Value.OpState == EventBoxOpState.eToHelp)
                        {
                            helpablecount++;
                        }
                    }
                    else
                    {
                        ++selfcount;
                    }
                }
            }
            // The second argument selects which count is set: true for the player's own boxes,
            // false for friends' boxes.
            PlayerInfoControl.SetBoxNofity(selfcount, true);
            PlayerInfoControl.SetBoxNofity(helpcount, false);
            PlayerInfoControl.SetHelpAbleBoxNotify(helpablecount);
        }
    }

    /// <summary>
    /// Routes an explore reward by uMsgType. Types 1 and 2 go to the box panels and types 3 and 4
    /// to the monster panels, and any other type is ignored.
    /// </summary>
    public void HandleGetExploreReward_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("=================================================HandleGetExploreReward_GS");
        TAckMsgExploreReward ack = new TAckMsgExploreReward();
        ack = (TAckMsgExploreReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }

        switch (ack.uMsgType)
        {
            case 1:
            case 2:
                if (UIPanelBox.Instance != null)
                {
                    UIPanelBox.Instance.BoxReward(ack);
                }
			if(BoxInfoWnd.Instance != null)
			{
				BoxInfoWnd.Instance.BoxReward(ack);
			}
                break;
            case 3:
            case 4:
                if (UIPanelMon.Instance != null)
                {
                    UIPanelMon.Instance.MonReward(ack);
                }
                // MonstersInfoWnd receives the reward only when its singleton exists and the UI
                // manager does not report the window as closed.
                if (MonstersInfoWnd.Instance != null && !GameApp.GetUIManager().GetWnd("MonstersInfoWnd").IsClose())
                {
                    MonstersInfoWnd.Instance.MonReward(ack);
                }
                break;
        }
    }
    /// <summary>
    /// 通过玩家ID获得玩家信息
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleGetRoleInfoByUID_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgGetRoleInfoByUID ack = new TAckMsgGetRoleInfoByUID();
        ack = (TAckMsgGetRoleInfoByUID)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }
        // The main role's total star count is updated only when the reply is about the player's
        // own user id. The character info panel gets every successful reply.
        if (ack.unUserID == GameApp.GetMainRole().UserID)
        {
            GameApp.GetMainRole().UpdateTotalStarNum(ack.usTotalStar);
        }
        if (UICharInfo.Instance != null)
        {
            UICharInfo.Instance.UpdateCharInfo(ack);
        }
        
    }

    /// <summary>
    /// 删除一个宝箱
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleDelTheBoxInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("=================================================HandleDelTheBoxInfo_GS");
        // The reply is decoded and its error code checked. No data store or window is changed in
        // either case.
        TAckMsgDelTheBoxInfo ack = new TAckMsgDelTheBoxInfo();
        ack = (TAckMsgDelTheBoxInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }      
    }

    /// <summary>
    /// 获得好友帮助别人打开的宝箱信息
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleGetFriendBoxList_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Same flow as the own helper box list, but every box is added with the friend flag true.
        // Removable boxes are skipped, and the rest are registered for notifications.
        TAckMsgGetFriendBoxList ack = new TAckMsgGetFriendBoxList();
        ack = (TAckMsgGetFriendBoxList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }

        int msgSize = Marshal.SizeOf(ack);

        if (UIPanelBox.Instance != null)
        {
            UIPanelBox.Instance.SetFriendBoxNums(ack.uTotalCount);
        }
		if(BoxInfoWnd.Instance != null)
		{
			BoxInfoWnd.Instance.SetFriendBoxNums(ack.uTotalCount);
		}
        // Clamped like the own box list, so a declared count larger than the buffer builds fewer
        // EventBoxItem entries.
        int recordCount = _CountWholeRecords(ack.uTotalCount, recvbuf, msgSize, Marshal.SizeOf(typeof(TUserHelperBoxState)));
        EventBoxItem[] boxItems = new EventBoxItem[recordCount];
        for (int i = 0; i < recordCount; i++)
        {
            TUserHelperBoxState record = new TUserHelperBoxState();
            int recordSize = Marshal.SizeOf(record);
            byte[] recordbuff = new byte[recordSize];
            Array.Copy(recvbuf, msgSize, recordbuff, 0, recordSize);
            record = (TUserHelperBoxState)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recordbuff, record.GetType());
            if (UIPanelBox.Instance != null)
            {
                UIPanelBox.Instance.AddBox(record.unBoxUUID, record.IsGetReward, record.uHelpState, record.uItemType, true);
            }
			if(BoxInfoWnd.Instance != null)
			{
				Debuger.Log("record.IsGetReward" + record.IsGetReward + "record.uHelpState" + record.uHelpState + "record.unBoxUUID" + record.unBoxUUID);
				BoxInfoWnd.Instance.AddBox(record.unBoxUUID, record.IsGetReward, record.uHelpState, record.uItemType, true);
			}
			boxItems[i] = new EventBoxItem();
			boxItems[i].Init(record.unBoxUUID, record.IsGetReward, record.uHelpState, record.uItemType, true, null);
			if(boxItems[i].IsCanRemove())
			{
				boxItems[i] = null;
			}
			else
			{
				boxItems[i].SetupStateForNotify();
				// Shares DicNotifyBoxes with the own box list. A UUID present in both lists keeps
				// whichever entry was written last.
				PlayerInfoControl.DicNotifyBoxes[record.unBoxUUID] = boxItems[i];
				boxItems[i].AskData();
			}
            msgSize += recordSize;
        }
		int selfcount = 0;
		int helpcount = 0;
		for (int i = 0; i < boxItems.Length; i++)
		{
			if (boxItems[i] != null)
			{
				if (boxItems[i].GetOpStateForNotify() == EventBoxOpState.eToGet || boxItems[i].GetOpStateForNotify() == EventBoxOpState.eToHelp)
				{
					++selfcount;
				}
				helpcount++;
			}
		}
		// The no-box check uses the same rule as the own list: it starts only when no friend box
		// was kept and BoxInfoWnd is open.
		if (helpcount == 0 && BoxInfoWnd.Instance != null && BoxInfoWnd.Instance.IsOpen())
		{
			BoxInfoWnd.Instance.StartCheckNoBoxState(true);
		}
    }

    /// <summary>
    /// Adds each user who helped with a box to the helper panel, when that panel exists.
    /// </summary>
    public void HandleGetBoxHelpedUserList_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgGetBoxHelpedUserList ack = new TAckMsgGetBoxHelpedUserList();
        ack = (TAckMsgGetBoxHelpedUserList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }

        int msgSize = Marshal.SizeOf(ack);
        // Bounded by the declared count and by the per-record buffer check. A truncated reply adds
        // only the helpers that fit.
        for (int i = 0; i < ack.uTotalCount; i++)
        {
            TBoxHelpedUserList record = new TBoxHelpedUserList();
            int recordSize = Marshal.SizeOf(record);
            byte[] recordbuff = new byte[recordSize];
            if (msgSize + recordSize > recvbuf.Length)
            {
                break;
            }
            Array.Copy(recvbuf, msgSize, recordbuff, 0, recordSize);
            record = (TBoxHelpedUserList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recordbuff, record.GetType());

            if (UIBoxMonHelper.Instance != null)
            {
                Debuger.Log("================================================ Add helper: " + record.unUserID + ", " + record.szPlayerName);
                UIBoxMonHelper.Instance.AddHelper(record);
            }
            msgSize += recordSize;
        }
    }

    /// <summary>
    /// Refreshes the countdown of every box listed, on both box panels where they exist. Records
    /// are read until the declared count or the end of the buffer.
    /// </summary>
    public void HandleGetAllBoxCountdown_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgGetAllBoxCountdown ack = new TAckMsgGetAllBoxCountdown();
        ack = (TAckMsgGetAllBoxCountdown)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }

        int msgSize = Marshal.SizeOf(ack);

        for (int i = 0; i < ack.unTotalCount; i++)
        {
            TBoxCountdown record = new TBoxCountdown();
            int recordSize = Marshal.SizeOf(record);
            byte[] recordbuff = new byte[recordSize];
            if (msgSize + recordSize > recvbuf.Length)
            {
                break;
            }
            Array.Copy(recvbuf, msgSize, recordbuff, 0, recordSize);
            record = (TBoxCountdown)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recordbuff, record.GetType());
            if (UIPanelBox.Instance != null)
            {
                UIPanelBox.Instance.RefreshBoxCountdown(record);
            }
			if(BoxInfoWnd.Instance != null)
			{
				BoxInfoWnd.Instance.RefreshBoxCountdown(record);
			}
            msgSize += recordSize;
        }
    }

    /// <summary>
    /// Passes a successful join-helper reply to both box panels so each can mark the helped box.
    /// </summary>
    public void HandleJoinHelperList_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("=================================================HandleJoinHelperList_GS");
        TAckMsgJoinHelperList ack = new TAckMsgJoinHelperList();
        ack = (TAckMsgJoinHelperList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        Debuger.Log(ack.msgNote.uMsgErrno + " ack.msgNote.uMsgErrno ack.msgNote.uMsgErrno ack.msgNote.uMsgErrno ack.msgNote.uMsgErrno ack.msgNote.uMsgErrno");
        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }

        if (UIPanelBox.Instance != null)
        {
            Debuger.Log("================================================= Try to makr the helped box...");
            UIPanelBox.Instance.BoxHelp(ack);
        }
		if(BoxInfoWnd.Instance != null)
		{
			Debuger.Log("================================================= Try to makr the helped box...BoxInfoWndBoxInfoWndBoxInfoWndBoxInfoWndBoxInfoWnd");
			BoxInfoWnd.Instance.BoxHelp(ack);
		}
    }

    /// <summary>
    /// Loads the egg counts and gashapon points into the main role, then hands 15 card slots to the
    /// lottery window.
    /// </summary>
    public void HandleUserGetAckGashaponInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("=================================================HandleUserGetAckGashaponInfo_GS");
        TMsgAckGashaponInfo ack = new TMsgAckGashaponInfo();
        ack = (TMsgAckGashaponInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        if (ack.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("Not Right");
            return;
        }
        // These counts and points are assigned outright here. The open-egg handler adds to
        // EggExchangeScore instead.
        GameApp.GetMainRole().GoldEgg = ack.uGoldEggsNum;
        GameApp.GetMainRole().SilverEgg = ack.uSilverEggsNum;
        GameApp.GetMainRole().CopperEgg = ack.uCopperEggsNum;
        GameApp.GetMainRole().EggExchangeScore = ack.uGashaponPoints;
        //开始解析卡牌           
        int msgsize = Marshal.SizeOf(ack);

        // The tail after the header has a fixed layout: 15 one-byte types, then 15 four-byte card
        // ids. With an H-byte header, the types are at H to H+14 and the ids at H+15 to H+74.
        int[] type = new int[15];
        uint[] carduuid = new uint[15];
        for (int i = 0; i < 15; i++)
        {
            type[i] = recvbuf[msgsize];
            msgsize++;
        }

        for (int j = 0; j < 15; j++)
        {
            // BitConverter reads the four bytes in the machine's byte order. The ids start right
            // after the 15 type bytes with no padding.
            carduuid[j] = Convert.ToUInt32(BitConverter.ToUInt32(recvbuf, msgsize));

            msgsize += 4;
        }
        GuideWnd guidewnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
        ChouJiangWnd choujiang = GameApp.GetUIManager().GetWnd("ChouJiangWnd") as ChouJiangWnd;

        // The lottery window is fetched from the UI manager and given both arrays in slot order,
        // so type[i] belongs to carduuid[i].
        choujiang.ChoujiangDataIn(type, carduuid);
    }

    /// <summary>
    /// Applies the result of opening one egg. It updates the count for that egg type, adds the
    /// points gained, and forwards the card to the lottery panel if its window is open.
    /// </summary>
    public void HandleTMsgAckOpenGoldEgg_GS(byte[] recvbuf, int indent, NetSocket socket)//TMsgAckOpenEgg
    {
        Debuger.Log("=================================================HandleTMsgAckOpenGoldEgg_GS");
        TMsgAckOpenEgg ack = new TMsgAckOpenEgg();
        ack = (TMsgAckOpenEgg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        if (ack.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("Not Right");
            return;
        }
		// Egg type 0 and type 1 also store uOpenHighStar in their own setters, while type 2
		// updates only the count. Any other type leaves all counts unchanged.
		if(ack.uEggType == 0)
		{
			GameApp.GetMainRole().GoldEgg = ack.uEggNumber;
            GameApp.GetMainRole().Set_m_openHighStarGoldEgg(ack.uOpenHighStar);
		}
		if (ack.uEggType == 1)
		{
            GameApp.GetMainRole().SilverEgg = ack.uEggNumber;
            GameApp.GetMainRole().Set_m_openHighStarSilverEgg(ack.uOpenHighStar);
		}
		if (ack.uEggType == 2)
		{
			GameApp.GetMainRole().CopperEgg = ack.uEggNumber;
		}

		// Points are added to the stored score, so each open reply raises it by uPointGet.
		GameApp.GetMainRole().EggExchangeScore += ack.uPointGet;
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }

        // The waiting window is closed before this check, so it closes even when the lottery
        // window is not open and the card is not forwarded.
        if (!GameApp.GetUIManager().GetWnd("ChouJiangWnd").IsOpen())
        {
            return;
        }


        // Uses Unity's object-to-bool conversion, which is false for a null or destroyed instance.
        if (ChouJiangWndPanel.Instance)
        {
            ChouJiangWndPanel.Instance.ClickNiuDanRespone(ack.unCardUUID, (int)ack.uPointGet);
        }
    }

    /// <summary>
    /// Returns how many whole records of recordSize bytes fit after offset, capped at
    /// declaredCount. It returns 0 for a non-positive count or size, a null buffer, or an offset at
    /// or past the end.
    /// </summary>
    private static int _CountWholeRecords(long declaredCount, byte[] recvbuf, int offset, int recordSize)
    {
        if (declaredCount <= 0 || recordSize <= 0 || recvbuf == null || offset >= recvbuf.Length)
        {
            return 0;
        }
        // Integer division drops a trailing partial record. Example: a 100-byte buffer, offset 20
        // and 16-byte records give 80/16 = 5, so a declared 7 returns 5 and a declared 3 returns
        // 3.
        long available = (recvbuf.Length - offset) / recordSize;
        return (int)Math.Min(declaredCount, available);
    }

    public void HandleTMsgAckBuyGoldEgg_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        
    }
}
