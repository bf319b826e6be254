/*
 * Decodes server acknowledgement and notification packets for egg opening, point-card exchange,
 * monster lists, greeting saves, tutorial progress, skill upgrades and login setup, and pushes the
 * decoded values into the main role, static data holders and any open UI windows. Each handler
 * first maps the fixed-size head of the byte buffer onto a struct with
 * CLIENT_PROTOCOL_DEFINE.BytesToStruct, then reads any variable tail that starts at Marshal.SizeOf
 * of that struct. Most handlers stop with a warning when msgNote.uMsgErrno is nonzero. Handlers
 * whose tail length comes from a count in the head call RecordsFitInBuffer first, so a count
 * larger than the remaining bytes is rejected before any copy. Where the indent parameter is used,
 * it is overwritten and serves as a local read cursor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


public partial class ClientProtocolMgr
{

	/// <summary>
	/// (收到)开金蛋返回信息
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleTMsgAckGetGoldEggs_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TMsgAckGetGoldEgg ack = new TMsgAckGetGoldEgg();
		// BytesToStruct reads the head from the start of recvbuf; the fresh instance on the line
		// above only supplies the target type.
		ack = (TMsgAckGetGoldEgg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
		if (ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		List<int> monsterIDlist = new List<int>();
		List<int> monsterStarlist = new List<int>();
		// The tail begins right after the marshalled head and holds three one-byte star values
		// followed by three four-byte IDs, 15 bytes in all. For example, with a 20-byte head the
		// stars are at offsets 20..22 and the IDs at 23, 27 and 31.
		int size = Marshal.SizeOf(ack);
		for(int i =0 ;i< 3; i++)
		{
			// Each star byte is stored minus one, so a byte of 5 becomes 4 and a byte of 0 becomes
			// -1. Reading past the end of recvbuf throws from the indexer or from BitConverter.
			monsterStarlist.Add(recvbuf[size] - 1);
			++size;
		}
		for (int i = 0; i < 3; i++)
		{
			// BitConverter reads in the platform's byte order, and the uint is cast to int before
			// it is stored.
			monsterIDlist.Add((int)(BitConverter.ToUInt32(recvbuf, size)));
			size += 4;
		}
	}

	/// <summary>
	/// (收到)摇积分返回信息
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleTMsgAckGoldEggPrize_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TMsgAckGoldEggPrize ack = new TMsgAckGoldEggPrize();
		ack = (TMsgAckGoldEggPrize)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
		if (ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		// The server value replaces the role's diamond count outright; it is not added to it.
		GameApp.GetMainRole().DiamondNum = (int)ack.uDiamondNum;
	}


	/// <summary>
	/// (收到)银蛋信息
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleTMsgAckSilverElemInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
	{	
		return;
	}
	/// <summary>
	/// (收到)积分和兑换信息
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleTMsgAckPointCardsInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TMsgAckPointCardsInfo ack = new TMsgAckPointCardsInfo();
		ack = (TMsgAckPointCardsInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
		if (ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		// Each of these arrays has three slots, filled in index order 0..2 from either the head
		// (names) or the tail blocks below.
		int[] uDBID = new int[3];
		int[] uUserID = new int[3];
		int[] uCardDBID = new int[3];
		int[] uPoints = new int[3];
		string[] PlayerName = new string[3];
		int[] uCardNum = new int[3];
		PlayerName[0] = ack.szPlayerName1;
		PlayerName[1] = ack.szPlayerName2;
		PlayerName[2] = ack.szPlayerName3;

		// The tail is five blocks of three uint32 values, 60 bytes in all, in this order: DB IDs,
		// user IDs, card DB IDs, points, card counts. Reordering the loops would assign bytes to
		// the wrong field. With a 100-byte head, uDBID is read at 100/104/108 and uCardNum at
		// 148/152/156.
		int size = Marshal.SizeOf(ack);
		int sizeOfElem = Marshal.SizeOf(typeof(TMsgAckPointCardsInfo_array));
		for (int i = 0; i < 3; i++)
		{
			uDBID[i] = (int)(BitConverter.ToUInt32(recvbuf, size));
			size += 4;
		}	
		for (int i = 0; i < 3; i++)
		{
			uUserID[i] = (int)(BitConverter.ToUInt32(recvbuf, size));
			size += 4;
		}
		for (int i = 0; i < 3; i++)
		{
			uCardDBID[i] = (int)(BitConverter.ToUInt32(recvbuf, size));
			size += 4;
		}
		for (int i = 0; i < 3; i++)
		{
			uPoints[i] = (int)(BitConverter.ToUInt32(recvbuf, size));
			size += 4;
		}
		for (int i = 0; i < 3;i++)
		{
			uCardNum[i] = (int)(BitConverter.ToUInt32(recvbuf, size));
			size += 4;
		}
		// The panel receives data only when an instance exists; otherwise the decoded values are
		// dropped. Note that DataIn takes uCardNum before uCardDBID, which is the reverse of their
		// order on the wire.
		if (JiFengChangePanel.Instance)
		{
			JiFengChangePanel.Instance.DataIn((int)ack.uCheapRate, (int)ack.uMaxWeekPoints, (int)ack.uTotalWeekPoints, uDBID, uUserID, uPoints, PlayerName,uCardNum,uCardDBID);
		
		}
	}

	/// <summary>
	/// (收到)积分兑换返回信息
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleTMsgAckPointExchange_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TMsgAckPointExchange ack = new TMsgAckPointExchange();
		ack = (TMsgAckPointExchange)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
		if (ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		// The remaining points are written to the role before uErrCode is examined and whether or
		// not the panel exists, so the score updates even for an exchange the panel reports as
		// refused.
		GameApp.GetMainRole().EggExchangeScore = ack.uLeftPoints;
		if (JiFengChangePanel.Instance) 
		{
			Debuger.Log(ack.uErrCode + "ack.uErrCode ack.uErrCode ack.uErrCode ack.uErrCode ack.uErrCode ack.uErrCode ");
			// uErrCode 0 forwards the exchanged card's DB ID and uErrCode 4 calls AlreadyChange.
			// Any other code is only logged.
			if (ack.uErrCode == 0)
			{
				JiFengChangePanel.Instance.exchangeRespone((int)ack.unCardDBID);
			}
			if (ack.uErrCode == 4)
			{
				JiFengChangePanel.Instance.AlreadyChange();
			}
		}
	}


	/// <summary>
	/// (收到)银蛋使用者信息
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleTMsgAckSilverElemUsers_GS(byte[] recvbuf, int indent, NetSocket socket)
	{ 
		return;
	}
	public void HandleAckGetSilverEgg_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		return;
	}
	/// <summary>
	/// (收到)铜蛋信息
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleTMsgAckGetCopperEgg_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		return;
	}

	/// <summary>
	/// (收到)十一一键开蛋
	/// </summary>
	public void HandleGS_TMsgAckElevenGetGoldEgg_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TMsgAckElevenGetGoldEgg ack = new TMsgAckElevenGetGoldEgg();
		ack = (TMsgAckElevenGetGoldEgg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
		if (ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		// The cursor starts after the head; the next line then skips the count field.
		indent = Marshal.SizeOf(ack);
		
		indent += 4;//uCount字段
		// Each of the 11 entries is one TAckGetGoldEgg struct followed by the same 15-byte star/ID
		// tail as a single egg, so the stride is ackEggSize + 15. For example, with ackEggSize 12,
		// entry 0 starts at head+4 and entry 1 at head+31. The loop count is fixed at 11 rather
		// than read from the count field.
		int ackEggSize = Marshal.SizeOf(typeof(TAckGetGoldEgg));
		int arraySize = Marshal.SizeOf(typeof(TMsgAckGetGoldEgg_array));
		// This buffer is reused for every entry; Array.Copy overwrites all ackEggSize bytes each
		// time, so no bytes from the previous entry remain.
		byte[] eachAckEggBuf=new byte[ackEggSize];
		byte[] arrayByte = new byte[arraySize];

		List<List<int>> monsterIDlist_eleven = new List<List<int>>();
		List<List<int>> monsterStarlist_eleven = new List<List<int>>();
		int leftD = 0;//最后一个uLeftDiamond，即剩余钻石
		for (int i = 0; i < 11; i++)
		{
			TAckGetGoldEgg ack1 = new TAckGetGoldEgg();
			Array.Copy(recvbuf, indent, eachAckEggBuf, 0, ackEggSize);
			// The entry is copied into its own buffer first because BytesToStruct is given no
			// offset and reads from index 0.
			ack1 = (TAckGetGoldEgg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(eachAckEggBuf, ack1.GetType());
			// Overwritten on each pass, so after the loop it holds the eleventh entry's remaining
			// diamonds.
			leftD = (int)ack1.uLeftDiamond;
			indent += ackEggSize;
			List<int> monsterIDlist = new List<int>();
			List<int> monsterStarlist = new List<int>();
			for (int i1 = 0; i1 < 3; i1++)
			{
				// Star bytes get the same minus-one adjustment as in the single-egg handler.
				monsterStarlist.Add(recvbuf[indent] - 1);
				++indent;
			}
			for (int i1 = 0; i1 < 3; i1++)
			{
				monsterIDlist.Add((int)(BitConverter.ToUInt32(recvbuf, indent)));
				indent += 4;
			}
			monsterIDlist_eleven.Add(monsterIDlist);
			monsterStarlist_eleven.Add(monsterStarlist);
		}
	}

	/// <summary>
	/// 获得怪兽记录列表
	/// </summary>
	public void HandleGetMonsterRecordList_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckMsgGetMonsterRecordList Ack = new TAckMsgGetMonsterRecordList();
		Ack = (TAckMsgGetMonsterRecordList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Ack.GetType());
		if (Ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		Debuger.Log("=================================================HandleGetMonsterRecordList_GS: " + Ack.uTotalCount);

		// The records follow the head back to back, each the marshalled size of TMonsterRecord.
		int index = Marshal.SizeOf(Ack);
		if (!RecordsFitInBuffer(recvbuf, index, Ack.uTotalCount, Marshal.SizeOf(typeof(TMonsterRecord))))
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		if (UIPanelMon.Instance != null)
		{
		}
		for (uint i = 0; i < Ack.uTotalCount;++i)
		{
			TMonsterRecord rcd = new TMonsterRecord();
			// This size equals the elemSize passed to RecordsFitInBuffer, so the guard covers
			// every Array.Copy in the loop.
			int size = Marshal.SizeOf(rcd);
			byte[] buff = new byte[size];
			// Each record is copied into a separate buffer because BytesToStruct reads from offset
			// 0.
			Array.Copy(recvbuf, index, buff, 0, size);
			rcd = (TMonsterRecord)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buff, rcd.GetType());

			if (UIPanelMon.Instance != null)
			{
			}
			index += size;
		}
	}

	/// <summary>
	/// 获得队友怪兽列表
	/// </summary>
	public void HandleGetFriendMonsterList_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckMsgGetFriendMonsterList Ack = new TAckMsgGetFriendMonsterList();
		Ack = (TAckMsgGetFriendMonsterList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Ack.GetType());
		if (Ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		Debuger.Log("=================================================HandleGetFriendMonsterList_GS: " + Ack.uTotalCount);

		int index = Marshal.SizeOf(Ack);
		// The same guard-then-stride pattern as the record list, using TFriendMonsterATKRecord as
		// the element size.
		if (!RecordsFitInBuffer(recvbuf, index, Ack.uTotalCount, Marshal.SizeOf(typeof(TFriendMonsterATKRecord))))
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		if (UIPanelMon.Instance != null)
		{
		}
		for (uint i = 0; i < Ack.uTotalCount; ++i)
		{
			TFriendMonsterATKRecord rcd = new TFriendMonsterATKRecord();
			int size = Marshal.SizeOf(rcd);
			byte[] buff = new byte[size];
			Array.Copy(recvbuf, index, buff, 0, size);
			rcd = (TFriendMonsterATKRecord)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buff, rcd.GetType());
			Debuger.Log("====================================================== Monster Reward state: " + rcd.IsGetReward);

			if (UIPanelMon.Instance != null)
			{
			}
			index += size;
		}
	}

	/// <summary>
	/// 个人仇恨列表
	/// </summary>
	public void HandleGetUserMonsterList_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckUserMonsterList Ack = new TAckUserMonsterList();
		Ack = (TAckUserMonsterList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Ack.GetType());
		// The waiting window is closed before the error check, so it closes on a failed reply as
		// well as a successful one.
		WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (wnd.IsOpen())
		{
			wnd.CloseWnd();
		}
		if (Ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		
		int index = Marshal.SizeOf(Ack);
		// Rejecting here happens after the waiting window has already closed, so a malformed
		// packet still dismisses it.
		if (!RecordsFitInBuffer(recvbuf, index, Ack.uTotalCount, Marshal.SizeOf(typeof(TUserMonsterInfoList))))
		{
			Debuger.LogWarning("Not Right");
			return;
		}

		if (UIPanelMon.Instance != null)
		{
			// The panel's monster count is raised by the whole record count before any record is
			// parsed or filtered.
			UIPanelMon.Instance.IncSelfMonNums(Ack.uTotalCount);
		}
		// There is one slot per record; slots for removable events are set to null so the counting
		// loop below skips them.
		EventMonsterItem[] events = new EventMonsterItem[Ack.uTotalCount];

		
		for (uint i = 0; i < Ack.uTotalCount; ++i)
		{
			TUserMonsterInfoList mon = new TUserMonsterInfoList();
			int size = Marshal.SizeOf(mon);
			byte[] buff = new byte[size];
			Array.Copy(recvbuf, index, buff, 0, size);
			mon = (TUserMonsterInfoList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buff, mon.GetType());



			Debuger.Log("Mon max hp :" + mon.unMaxHP);
			if (UIPanelMon.Instance != null)
			{
				// uSelfData == 1 is the flag passed to the panel, the info window and each
				// EventMonsterItem alike.
				UIPanelMon.Instance.AddMonster(mon, Ack.uSelfData == 1);
			}

			// A record is added to the info window only when an instance exists, it is showing the
			// monsters-info status, and the UI manager does not report it as closed.
			if (MonstersInfoWnd.Instance != null && 
				MonstersInfoWnd.Instance.CurrentWnd == MonstersInfoWnd.MonstersInfoWndStatus.eMIWS_MONSTERS_INFO&&(!GameApp.GetUIManager().GetWnd("MonstersInfoWnd").IsClose()))
			{
				Debuger.Log("Adding a monster!! monster found by " + mon.szFindUserName + " from " + mon.uMapID+" Count down : "+mon.unCountdown);
				MonstersInfoWnd.Instance.AddMonster(mon, Ack.uSelfData == 1);

			}
			events[i] = new EventMonsterItem();
			// Every record is wrapped in an event. IsCanRemove discards it; otherwise
			// SetUpStateForNotify prepares the state that GetStateForNotify returns in the
			// counting loop.
			events[i].Init(mon, null, null, Ack.uSelfData == 1,null);

			if (events[i].IsCanRemove())
			{
				events[i] = null;
			}
			else
			{
				events[i].SetUpStateForNotify();
			}
			index += size;
		}


		// total counts kept events whose notify state is eAttack, and total2 counts kept events
		// whose monster has a nonzero mCardDBID. Example: with three records, one removed, one
		// eAttack with card 0 and one other with card 7, the result is total 1 and total2 1.
		int total = 0;
		int total2 = 0;
		for (int i = 0; i < events.Length; ++i)
		{
			if (events[i] != null)
			{
				if (events[i].GetStateForNotify() == MonsterOpState.eAttack)
				{
					total++;

				}
				if (events[i].GetMon().mCardDBID != 0)
				{
					total2++;
				}
			}
			
		}
		// When no kept event carries a card DB ID and the info window is open, it starts a check
		// countdown with argument 0.5.
		if (
			total2 == 0 &&
			MonstersInfoWnd.Instance != null &&
			MonstersInfoWnd.Instance.IsOpen())
		{
			MonstersInfoWnd.Instance.StartCountDownForCheckNoMonsterState(0.5f);
		}


		// Called on every successful pass, including with total 0, so the notification state is
		// reset when nothing is attackable.
		PlayerInfoControl.SetMonNofity(total, Ack.uSelfData == 1);
	}

	/// <summary>
	/// 获得记录中自己的怪兽攻击信息列表
	/// </summary>
	public void HandleGetMonsterAttactedList_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckGetMonsterAttactedList Ack = new TAckGetMonsterAttactedList();
		Ack = (TAckGetMonsterAttactedList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Ack.GetType());
		if (Ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		int index = Marshal.SizeOf(Ack);
		// Each attacker record is the marshalled size of TMonsterATKEDList; the guard runs before
		// any copy.
		if (!RecordsFitInBuffer(recvbuf, index, Ack.uTotalCount, Marshal.SizeOf(typeof(TMonsterATKEDList))))
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		for (uint i = 0; i < Ack.uTotalCount; ++i)
		{
			TMonsterATKEDList mon = new TMonsterATKEDList();
			int size = Marshal.SizeOf(mon);
			byte[] buff = new byte[size];
			Array.Copy(recvbuf, index, buff, 0, size);
			mon = (TMonsterATKEDList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buff, mon.GetType());
			Debuger.Log("=============================================== Attack Info: "
				+ mon.unUserID + ", "
				+ mon.szPlayerName + ", "
				+ mon.unDamage + ", "
				+ mon.unTeamLevel + ", "
				+ mon.uUserLevel + ", "
				+ mon.uVipLevel + ", "
				+ mon.unCaptainDBID
				);

			if (UIBoxMonHelper.Instance != null)
			{
				// Attackers are added in wire order, and only when the helper instance exists.
				UIBoxMonHelper.Instance.AddAttacker(mon);
			}
			index += size;
		}
	}

	/// <summary>
	/// 删除怪兽记录
	/// </summary>
	public void HandleDelOneMonsterRecord_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckMsgDelOneMonsterRecord Ack = new TAckMsgDelOneMonsterRecord();
		// The reply is only decoded and checked; a successful delete changes no client state here.
		Ack = (TAckMsgDelOneMonsterRecord)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Ack.GetType());
		if (Ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			return;
		}
	}

	/// <summary>
	/// 发送联盟祝福留言返回
	/// </summary>
	public void HandleSaveGreetingWords_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckSaveGreetingWords Ack = new TAckSaveGreetingWords();
		Ack = (TAckSaveGreetingWords)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Ack.GetType());
		// Error codes 50, 51 and 54 each pop the localized TipsLocal text 200, 201 and 203
		// respectively and return. Any other nonzero code returns silently. Only errno 0 reaches
		// ApplySaving.
		if (Ack.msgNote.uMsgErrno == 50)
		{
			string strRecvTitle = GameApp.GetLocalization().GetText("TipsLocal", "200");
			GameApp.GetUIManager().PopNotifyMessageWnd(strRecvTitle, true);
			return;
		}
		else if (Ack.msgNote.uMsgErrno == 51)
		{
			string strRecvTitle = GameApp.GetLocalization().GetText("TipsLocal", "201");
			GameApp.GetUIManager().PopNotifyMessageWnd(strRecvTitle, true);
			return;
		}
		else if (Ack.msgNote.uMsgErrno == 54)
		{
			string strRecvTitle = GameApp.GetLocalization().GetText("TipsLocal", "203");
			GameApp.GetUIManager().PopNotifyMessageWnd(strRecvTitle, true);
			return;
		}
		else if (Ack.msgNote.uMsgErrno != 0)
		{
			return;
		}

		if (UIGreetEdit.Instance != null)
		{
			UIGreetEdit.Instance.ApplySaving();
		}
	}

	public void HandleGetAckSaveNewhandGuideID_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSTAckSaveNewhandGuideID Ack = new GSTAckSaveNewhandGuideID();
		Ack = (GSTAckSaveNewhandGuideID)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Ack.GetType());
		// On success, a next-guide ID listed in otherLineDic is started directly, without changing
		// GameNowGuideStep. Any other ID becomes the current step and is passed to GuideBigSave.
		if (Ack.msgNote.uMsgErrno == 0)
		{
			GuideWnd _guidewnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
			if (!DBGuide.otherLineDic.Contains(Ack.NextGuideID))
			{
				DBGuide.GameNowGuideStep = Ack.NextGuideID;
				_guidewnd.GuideBigSave(Ack.NextGuideID);
			}
			else
			{
				_guidewnd.GuideStart(Ack.NextGuideID); 
			}

		}
		if (Ack.msgNote.uMsgErrno == 187)
		{
			//最后一步了保存就行了不要发消息新手引导结束了
			DBGuide.GameNowGuideStep = Ack.NextGuideID;
			
		}
		// This warning also fires for error 187, after the step has already been stored above.
		if (Ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right +HandleGetAckSaveNewhandGuideID_" + Ack.NextGuideID);
			return;
		}
	}


	/// <summary>
	/// 返回单挑探险中遇到的怪兽的详细信息
	/// </summary>
	public void HandleGetMonsterInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		TAckMsgGetMonsterInfo Ack = new TAckMsgGetMonsterInfo();
		Ack = (TAckMsgGetMonsterInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Ack.GetType());
		if (Ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("Not Right");
			// A failed lookup still advances the panel's filtered-item count.
			if (UIPanelMon.Instance != null)
			{
				UIPanelMon.Instance.IncFiltedItems();
			}
			return;
		}

		// The as-cast yields null outside an ExploreScene, in which case the monster info is
		// discarded and HandleMonsterExploreMsg is not called. Otherwise that call runs only after
		// UpdateMonsterInfo has stored the new data.
		ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		if (scene != null)
		{
			scene.GetExtraDataInfo().UpdateMonsterInfo(Ack);
			HandleMonsterExploreMsg();
		}

		if (UIPanelMon.Instance != null)
		{
		}
	}

	//战斗课回放记录
	public void HandleSaveBattleLession(byte[] recvbuf, int indent, NetSocket socket)
	{
	}
	
	//兑换战斗课回访门票返回
	public void HandleBuyBattleLessionCard(byte[] recvbuf, int indent, NetSocket socket)
	{
	}
	
	//战斗课回放列表返回
	public void HandleGetBattleLessionRecordList(byte[] recvbuf, int indent, NetSocket socket)
	{
	}

	public void HandleAckSkillLevelUp(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSTAckSkillLevelUp Ack = new GSTAckSkillLevelUp();
		Ack = (GSTAckSkillLevelUp)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Ack.GetType());

		// The window is fetched before the error check because both the failure path and the
		// success path notify it when it is open.
		JiNengWnd jiNengWnd = GameApp.GetUIManager().GetWnd("JiNengWnd") as JiNengWnd;
		Debuger.Log(Ack.msgNote.uMsgErrno);
		if (Ack.msgNote.uMsgErrno != 0)
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "148");
			if (jiNengWnd.IsOpen())
			{
				jiNengWnd.ResponeWarning();
			}
			return;
		}


		//update card
		Pet card = CardData.Instance().GetCardByUniqueID(Ack.unCardUUID);
		// The skill ID is compared as a string with each of the card's three skill slots. The
		// checks are independent, so every matching slot gets the new level, and no slot changes
		// if none match.
		if (card.DBData.Skill1ID == Ack.unSkillID.ToString())
		{
			card.uFirstSkillUpCount = Ack.uSkillLevel;
		}
		if (card.DBData.Skill2ID == Ack.unSkillID.ToString())
		{
			card.uSecondSkillUpCount = Ack.uSkillLevel;
		}
		if (card.DBData.Skill3ID == Ack.unSkillID.ToString())
		{
			card.uThirdSkillUpCount = Ack.uSkillLevel;
		}

		//update Lvupscrollnum
		GameApp.GetMainRole().m_scrollCount = Ack.unScrollCount;


		// update gold
		GameApp.GetMainRole().Gold = (int)Ack.unNowGold;

		if (jiNengWnd.IsOpen())
		{
			jiNengWnd.JiNengRespone();
		}

	}



	public void HandleAckGetNewhandGuideUnline(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSAckGetNewhandGuideUnline Ack = new GSAckGetNewhandGuideUnline();
		Ack = (GSAckGetNewhandGuideUnline)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Ack.GetType());
		if (Ack.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("HandleMailTitle Not Right");
			GameApp.GetUIManager().PopTouchTipsWnd(null, "148");
			return;
		}

		// The tail holds uGuideCount two-byte guide IDs. For example, with a 16-byte head and a
		// count of 3, IDs are read at 16, 18 and 20, and the buffer must be at least 22 bytes
		// long.
		indent = Marshal.SizeOf(Ack);
		if (!RecordsFitInBuffer(recvbuf, indent, Ack.uGuideCount, 2))
		{
			Debuger.LogWarning("HandleMailTitle Not Right");
			return;
		}
		// The list is cleared only after the guard passes, so a rejected packet leaves the
		// previously known completed guides in place.
		DBGuide.otherLineHasDone.Clear();
		for (int i = 0; i < Ack.uGuideCount; ++i)
		{
			DBGuide.otherLineHasDone.Add(BitConverter.ToUInt16(recvbuf, indent));
			indent += 2;
		}
	}

	//非战斗场景游戏开始请求信息返回
	public void HandleNtyMsgLoginInitInfor_GS(byte[] recvbuf, int indent, NetSocket socket)
	{

		TNtyLoginInitInfor Nty = new TNtyLoginInitInfor();
		Nty = (TNtyLoginInitInfor)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Nty.GetType());
		// The report string joins server ID, server name, user ID, player name and level with '|'.
		string serverid = LoginWnd.Instance.selectedServer.ToString();
		string	sedrvername = DBManager.GetDBServer().GetServerNameByServerType((uint)LoginWnd.Instance.selectedServer);
		string reportstr = serverid + "|" + sedrvername + "|" + Nty.uUserId.ToString() + "|" + Nty.strPlayerName + "|" + Nty.uLevel.ToString();
		GameApp.GetMobAndroidMgr().RoleReport(reportstr);
		GameApp.GetNetManager().SendReqMsgInitPlayerInfo_GS();
		// Every later GetMainRole call in this handler comes after this CreateMainRole(Nty) call.
		GameApp.GetWorldManager().CreateMainRole(Nty);
		// The tutorial step the server keeps for this player (-1: none); HUDWnd.DetectGuide starts it.
		DBGuide.GameNowGuideStep = Nty.nGuideID;


		// Each server timestamp is stored twice: converted to local time through
		// SecondsToLocalTime, and as the raw seconds value.
		GlobalSetting.RoleCreateTime = SocialData.SecondsToLocalTime(Nty.m_nCreateTime);
		GlobalSetting.URoleCreateTime = Nty.m_nCreateTime;

		GlobalSetting.OpenServerTime = SocialData.SecondsToLocalTime(Nty.m_nOpenServerTime);
		GlobalSetting.UOpenServerTime = Nty.m_nOpenServerTime;

		GlobalSetting.ServerTime = SocialData.SecondsToLocalTime(Nty.m_nCurServerTime);
		GlobalSetting.UServerTime = Nty.m_nCurServerTime;

		GS_TAckMsgLoginGame_Array playerGameDataArray = new GS_TAckMsgLoginGame_Array();
		// The tail is exactly nine uint32 card-chip values (36 bytes) with no count field and no
		// length guard. For example, with a 300-byte head the values are read at offsets 300
		// through 332.
		int index = Marshal.SizeOf(Nty);
		
		int i = 0;
		playerGameDataArray.MagicCardChip = new uint[9];
		for (i = 0; i < 9; i++)
		{
			playerGameDataArray.MagicCardChip[i] = BitConverter.ToUInt32(recvbuf, index);
			index += 4;
		}
		// The chip array is handed to the role only after all nine values are filled.
		GameApp.GetMainRole().InitRoleDataArray(playerGameDataArray);
		RoleFeatRewardData.Instance().SetFeatReward(Nty.m_uFeatReward);
		GameApp.GetMainRole().UpdatePrestige(Nty.m_iPrestige);

		GameApp.GetMainRole().UPdateKILL_MONS_FORGE(Nty.m_uKillMonsForge);

		GameApp.GetMainRole().Set_m_openHighStarGoldEgg(Nty.m_openHighStarGoldEgg);
		GameApp.GetMainRole().Set_m_openHighStarSilverEgg(Nty.m_openHighStarSilverEgg);
		GameApp.GetMainRole().m_scrollCount = Nty.m_scrollCount;
		GameApp.GetMainRole().m_mopUpCount = Nty.m_mopUpCount;
		GameApp.GetMainRole().m_equipChipsCount = Nty.m_equipChipsCount;
		GameApp.GetMainRole().m_stoneGeneral = Nty.m_stoneGeneral;
		GameApp.GetMainRole().m_stoneAdvanced = Nty.m_stoneAdvanced;
		GameApp.GetMainRole().m_stoneSuper = Nty.m_stoneSuper;
		GameApp.GetMainRole().m_crystalGreen = Nty.m_crystalGreen;
		GameApp.GetMainRole().m_crystalBlue = Nty.m_crystalBlue;
		GameApp.GetMainRole().m_crystalPurple = Nty.m_crystalPurple;
		GameApp.GetMainRole().m_crystalGold = Nty.m_crystalGold;
		GameApp.GetMainRole().m_superWeekVip = Nty.m_superWeekVip;
		GameApp.GetMainRole().m_superWeekVipTime = Nty.m_superWeekVipTime;
		GameApp.GetMainRole().m_monthVip = Nty.m_monthVip;
		GameApp.GetMainRole().m_monthVipTime = Nty.m_monthVipTime;

		GameApp.GetMainRole().Updatem_donePrize(Nty.m_doneTimePrize);
		GameApp.GetMainRole().GoldEgg = Nty.unGoldEgg;
		GameApp.GetMainRole().SilverEgg = Nty.unSilverEgg;
		GameApp.GetMainRole().CopperEgg = Nty.unCopperEgg;
		GameApp.GetMainRole().SetFirstRecharge(Nty.m_firstChargeState);
		GameApp.GetMainRole().Update_CARD_SOUL(Nty.m_cardSoul);
		GameApp.GetMainRole().Update_MYSTICAL_SHOP_TOKEN(Nty.m_misticalFreshToken);
		GameApp.GetMainRole().Update_EQUIP_DISTILLATE(Nty.m_equipDistillate);
		GameApp.GetMainRole().Buy_mopup_count = Nty.m_buyMopUPCount;
		GameApp.GetMainRole().m_weekVipTime = Nty.m_weekVipTime;
		GameApp.GetMainRole().EggExchangeScore = Nty.m_uEggPoint;

		GameApp.GetMainRole().ExplorePoint = Nty.m_ExplorePoint;
		RoleMystericalShop.Instance().SetRefleshedTimes(Nty.m_misticalFreshCount);
		GameApp.GetMainRole().m_drawCardTicketGold = Nty.m_drawCardTicketGold;
		GameApp.GetMainRole().m_goldDrawCardCount = Nty.m_goldDrawCardCount;

	}



	public void HandleNtyMsgCardBagChangeInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
	{

		GSTNtyMsgCardBagChangeInfo Nty = new GSTNtyMsgCardBagChangeInfo();
		Nty = (GSTNtyMsgCardBagChangeInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, Nty.GetType());
		int size = Marshal.SizeOf(Nty);
		// The tail is unTotalEatedCardNum eight-byte unique card IDs, each removed from CardData
		// in order. For example, with a 12-byte head and a count of 2, IDs are read at 12 and 20,
		// so the buffer needs at least 28 bytes.
		if (!RecordsFitInBuffer(recvbuf, size, Nty.unTotalEatedCardNum, 8))
		{
			Debuger.LogWarning("Not Right");
			return;
		}
		for (uint i = 0; i < Nty.unTotalEatedCardNum; i++)
		{
			CardData.Instance().DelPetByUniqueID(BitConverter.ToUInt64(recvbuf, size));
			size += 8;
		}
	}

	/// <summary>
	/// Returns true only when count whole records of elemSize fit between offset and the end of
	/// buf. The division avoids overflowing count * elemSize and rounds down. For example, with
	/// Length 100, offset 20 and elemSize 24, 80 / 24 = 3, so a count of 3 passes and 4 fails. A
	/// count of 0 passes whenever offset lies within the buffer.
	/// </summary>
	private static bool RecordsFitInBuffer(byte[] buf, int offset, long count, int elemSize)
	{
		return buf != null && offset >= 0 && offset <= buf.Length && elemSize > 0
			&& count >= 0 && count <= (buf.Length - offset) / elemSize;
	}

}
