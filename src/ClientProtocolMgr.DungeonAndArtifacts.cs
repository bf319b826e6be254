/*
 * Decodes server replies and notifications for card degree and equip, ornaments, dungeon
 * configuration and daily fight counts, gate rewards, monthly and cumulative sign-in, artifact
 * (ShenQi) and chip data, and a shop. Each handler casts the fixed-size header with
 * cmd.BytesToStruct and checks msgNote.uMsgErrno. It then walks any trailing variable-length
 * records with a byte cursor that starts at Marshal.SizeOf(header), and _HasRecvBytes guards most
 * of those reads. Results go into shared stores such as DBdungeon, the QianDaoWnd lists,
 * ShenQiData, DBPackage and ShenQiShopWnd, and open windows are told to refresh. The dungeon
 * config handler seeds each dungeon's remaining count with 0, and the daily status handler later
 * overwrites those counts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

using cmd = CLIENT_PROTOCOL_DEFINE;

public partial class ClientProtocolMgr
{
	/// <summary>
	/// Handles the reply to a card degree increase. Error 370 shows text key "344" and returns at
	/// once, so any waiting window stays open on that path. Other errors close the waiting window
	/// and show a fixed failure text. On success the CardZhuanJingWnd refreshes only if it exists
	/// and is open.
	/// </summary>
	public void HandleGSTAckIncreaseCardDegree(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSTAckIncreaseCardDegree msg = new GSTAckIncreaseCardDegree ();
		GSTAckIncreaseCardDegree ackmsg = (GSTAckIncreaseCardDegree)cmd.BytesToStruct (recvbuf, msg.GetType ());
		if(ackmsg.msgNote.uMsgErrno != 0)
		{
			if(ackmsg.msgNote.uMsgErrno == 370)
			{
				GameApp.GetUIManager().PopNotifyMessageWnd("344",true);
				return;
			}
			WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if(waitWnd.IsOpen())
			{
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}
			GameApp.GetUIManager().PopNotifyMessageWnd("IncreaseCardDegree Failure",true);
			return;
		}else
		{
			//成功。
			CardZhuanJingWnd wnd = GameApp.GetUIManager().GetWnd("CardZhuanJingWnd") as CardZhuanJingWnd;
			if(wnd!=null&&wnd.IsOpen())
			{
				wnd.UpdateSuccessDegree();
			}
		}

	}

	/// <summary>
	/// 中转线装配饰
	/// </summary>
	public void HandleGSTAckEquipCard(byte[] recvbuf, int indent, NetSocket socket)
	{
		// The header struct is the whole message here, so no trailing data is read.
		GSTAckEquipCard msg = new GSTAckEquipCard ();
		GSTAckEquipCard ackmsg = (GSTAckEquipCard)cmd.BytesToStruct (recvbuf, msg.GetType ());
		// On failure the waiting window is closed before the localized error text is shown.
		// Success shows its own text and then lets an open CardZhuanJingWnd refresh.
		if(ackmsg.msgNote.uMsgErrno != 0)
		{
			WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if(waitWnd.IsOpen())
			{
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}
			string tipText = GameApp.GetLocalization().GetText("UILocal","60530");
			GameApp.GetUIManager().PopNotifyMessageWnd(tipText,true);
			
			return;
		}else
		{
			string tipText = GameApp.GetLocalization().GetText("UILocal","60514");
			GameApp.GetUIManager().PopNotifyMessageWnd(tipText,true);

			CardZhuanJingWnd wnd = GameApp.GetUIManager().GetWnd("CardZhuanJingWnd") as CardZhuanJingWnd;
			if(wnd!=null&&wnd.IsOpen())
			{
				wnd.UpdateSuccessEquip();
			}
		}
	}

	/// <summary>
	/// 接受装扮信息。
	/// </summary>
	public void HandleGSTOrnamentInfo(byte[] recvbuf, int indent, NetSocket socket)
	{
		// opt above zero adds an ornament built from uuid and dbid. Zero removes by uuid, so a
		// removal needs only the uuid field.
		GSNtyOrnamentInfo msg = new GSNtyOrnamentInfo ();
		GSNtyOrnamentInfo ackmsg = (GSNtyOrnamentInfo)cmd.BytesToStruct (recvbuf, msg.GetType ());

		if(ackmsg.opt>0)
		{
			OrnamentProperty newOrnement = new OrnamentProperty();
			newOrnement.UUID = ackmsg.uuid;
			newOrnement.DBID = ackmsg.dbid;
			CardDegreeData.Instance().AddOrnamentProperty(newOrnement);
		}else
		{
			CardDegreeData.Instance().RemoveOrnamentProperty(ackmsg.uuid);
		}
	}




	/// <summary>
	/// 获得副本列表(有没有在每天开启中等级不够的情况下 显示锁)
	/// </summary>
	/// <param name="recvbuf">Recvbuf.</param>
	/// <param name="indent">Indent.</param>
	/// <param name="socket">Socket.</param>
	public void HandleAckGetDungenCof(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Reads the full dungeon configuration in this order: the header, then RowlistCount
		// big-dungeon blocks, then a uint group count, then that many groups of small dungeons.
		// Each big block is a DungenCofBigUint followed by BigAwwardLiCount TAward records. If any
		// read would run past the buffer, the method returns, and whatever was parsed before that
		// point stays in the stores.
		AckDungenCof msg = new AckDungenCof ();
		AckDungenCof ackmsg = (AckDungenCof)cmd.BytesToStruct (recvbuf, msg.GetType ());

		// The trailing records begin right after the fixed header, so the cursor starts at the
		// header's marshalled size.
		int tempOffset = Marshal.SizeOf (ackmsg);

		int dungeonCofSize = Marshal.SizeOf (typeof(DungenCofBigUint));
		// The scratch buffers are reused for every record of their kind, because BytesToStruct
		// here needs an array that holds exactly one struct.
		byte[] dungeonTemp = new byte[dungeonCofSize];

		int rewardCofSize = Marshal.SizeOf (typeof(TAward));
		byte[] rewardTemp = new byte[rewardCofSize];

		int unitDungeonSize = Marshal.SizeOf (typeof(FuBenRowAttrConf));
		byte[] unitDungeonTemp = new byte[unitDungeonSize];

		//大副本配置的版本(如果以后发现版本不一致 转发包过来)
		DBdungeon.MyDungeonVersion = ackmsg.Version;
		//之前大副本信息清空
		DBdungeon.BigDungeonData.Clear ();
		// Both config maps are rebuilt from scratch, but everyDungeonRemain is not cleared. Counts
		// already known for a dungeon survive a config resend.
		DBdungeon.SmallDungeonData.Clear ();
		//读取大副本数量
		for (int i = 0; i<ackmsg.RowlistCount; i++) 
		{
			FuBenListRow thisDungeon = new FuBenListRow ();
			DungenCofBigUint dungeonConfigSizeMax;
			dungeonConfigSizeMax = new DungenCofBigUint ();
			// The bounds check runs before each copy so that Array.Copy never reads past recvbuf.
			if (!_HasRecvBytes(recvbuf, tempOffset, dungeonCofSize)) return;
			Array.Copy (recvbuf, tempOffset, dungeonTemp, 0, dungeonCofSize);
			dungeonConfigSizeMax = (DungenCofBigUint)cmd.BytesToStruct (dungeonTemp, dungeonConfigSizeMax.GetType());
			tempOffset += dungeonCofSize;
			//复制UInt32
			thisDungeon.FubenID = dungeonConfigSizeMax.FubenID;
			thisDungeon.order = dungeonConfigSizeMax.order;
			thisDungeon.timetype = dungeonConfigSizeMax.timetype;
			thisDungeon.holdtime = dungeonConfigSizeMax.holdtime;
			thisDungeon.openday = dungeonConfigSizeMax.openday;
			thisDungeon.times = dungeonConfigSizeMax.times;
			thisDungeon.pic = dungeonConfigSizeMax.pic;
			thisDungeon.fighttype = dungeonConfigSizeMax.fighttype;
			thisDungeon.title = dungeonConfigSizeMax.title;
			thisDungeon.Note = dungeonConfigSizeMax.Note;
			thisDungeon.opentime = dungeonConfigSizeMax.opentime;

			// Reward records for this big dungeon follow its struct directly, one TAward each. A
			// count of 0 adds none.
			for (int j = 0; j < dungeonConfigSizeMax.BigAwwardLiCount; j++) 
			{
				TAward oneReward;
				oneReward = new TAward ();
				if (!_HasRecvBytes(recvbuf, tempOffset, rewardCofSize)) return;
				Array.Copy (recvbuf, tempOffset, rewardTemp, 0, rewardCofSize);
				oneReward = (TAward)cmd.BytesToStruct (rewardTemp, oneReward.GetType());
				thisDungeon.sumRewardLi.Add (this._tAwardToDBRewardRuleItemData (oneReward));
				tempOffset += rewardCofSize;
			}

			// A new dungeon gets a remaining count of 0 until HandleAckDayFightEveryDayStatus
			// supplies the real value. An existing entry is left as is.
			if(!DBdungeon.everyDungeonRemain.ContainsKey(thisDungeon.FubenID))
			{
				DBdungeon.everyDungeonRemain.Add(thisDungeon.FubenID, 0);
			}
			// If a FubenID appears twice, the first block is kept and later ones are dropped.
			if (!DBdungeon.BigDungeonData.ContainsKey (thisDungeon.FubenID)) 
			{
				DBdungeon.BigDungeonData.Add(thisDungeon.FubenID, thisDungeon);	
			}


		}

		// After the big dungeons comes a 4-byte count of small-dungeon groups.
		if (!_HasRecvBytes(recvbuf, tempOffset, 4)) return;
		uint SmallDungeonCount = BitConverter.ToUInt32(recvbuf, tempOffset);
		tempOffset += 4;
		// Each group starts with 8 bytes, the owning big dungeon id and then the number of small
		// dungeons in the group. Both are checked together before either is read.
		for (int i = 0; i < SmallDungeonCount; i++) 
		{
			//读某个大副本开始的小副本的个数
			if (!_HasRecvBytes(recvbuf, tempOffset, 8)) return;
			uint bigDungeonId = BitConverter.ToUInt32(recvbuf, tempOffset);
			tempOffset += 4;

			uint littleCount = BitConverter.ToUInt32(recvbuf, tempOffset);

			tempOffset += 4;

			//循环读取读取小副本数据
			for (int j = 0; j < littleCount; j++) 
			{
				// One small dungeon entry is laid out as a FuBenRowAttrConf, SmallAwardCount
				// rewards of TAward plus 4 bytes each, 4 skipped bytes, 12 card ids, 12 card
				// levels, three ratio values and 4 more skipped bytes.
				FuBenRowAttrConfInfo newSmallDungeon = new FuBenRowAttrConfInfo();
				newSmallDungeon.BigFubenID = bigDungeonId;
				FuBenRowAttrConf eachSmallDungeonCof;
				eachSmallDungeonCof = new FuBenRowAttrConf ();
				if (!_HasRecvBytes(recvbuf, tempOffset, unitDungeonSize)) return;
				Array.Copy (recvbuf, tempOffset, unitDungeonTemp, 0, unitDungeonSize);
				eachSmallDungeonCof = (FuBenRowAttrConf)cmd.BytesToStruct (unitDungeonTemp, eachSmallDungeonCof.GetType());
				newSmallDungeon.SmallThisId = eachSmallDungeonCof.SmallThisId;
				newSmallDungeon.SmallTitle = eachSmallDungeonCof.SmallTitle;
				newSmallDungeon.playerlevel = eachSmallDungeonCof.playerlevel;
				newSmallDungeon.VIP = eachSmallDungeonCof.VIP;
				newSmallDungeon.score = eachSmallDungeonCof.score;
				// The icon shown for a small dungeon is taken from the record's CardID field.
				newSmallDungeon.IconID = eachSmallDungeonCof.CardID;
				tempOffset += unitDungeonSize;

				// 循环读小副本奖励
				for (int k = 0; k < eachSmallDungeonCof.SmallAwardCount; k++)
				{
					TAward oneReward;
					oneReward = new TAward ();
					if (!_HasRecvBytes(recvbuf, tempOffset, rewardCofSize)) return;
					Array.Copy(recvbuf, tempOffset, rewardTemp, 0, rewardCofSize);
					oneReward = (TAward)cmd.BytesToStruct (rewardTemp, oneReward.GetType() );
					newSmallDungeon.SmallRewardLi.Add(this._tAwardToDBRewardRuleItemData (oneReward));
					tempOffset += rewardCofSize;

					// Each reward record is followed by 4 extra bytes that are skipped and not
					// stored.
					tempOffset += 4;
				}

				//card列表
				tempOffset += 4;
				// This check covers 108 bytes: 12 ids × 4 bytes, plus 12 levels × 4 bytes, plus 3
				// ratio values × 4 bytes. Example: with unitDungeonSize already consumed and 100
				// bytes left, the check fails and parsing stops before any card is read.
				if (!_HasRecvBytes(recvbuf, tempOffset, 12 * 4 * 2 + 3 * 4)) return;
				for (int n = 0; n < 12; n++)
				{
					uint theCard = BitConverter.ToUInt32(recvbuf, tempOffset);
					newSmallDungeon.cardID.Add(theCard);
					tempOffset += 4;
				}
				for (int n = 0; n < 12; n++)
				{
					uint cardLevel = BitConverter.ToUInt32(recvbuf, tempOffset);
					newSmallDungeon.cardLevels.Add(cardLevel);
					tempOffset += 4;
				}
				//对于一个小副本结构
				

				uint fackDegree = BitConverter.ToUInt32(recvbuf, tempOffset);
				newSmallDungeon.FackDegree = fackDegree;
				tempOffset += 4;
				uint fackAttrRatio = BitConverter.ToUInt32(recvbuf, tempOffset);
				newSmallDungeon.FackAttRate = fackAttrRatio;
				tempOffset += 4;
				uint fackHpRatio = BitConverter.ToUInt32(recvbuf, tempOffset);
				newSmallDungeon.FackHpRate = fackHpRatio;
				tempOffset += 4;
				//加一个未知的array
				tempOffset += 4;
				

				



				// Small dungeons are grouped into a list per BigFubenID. The first entry for an id
				// creates the list, and later entries append in wire order.
				if( ! DBdungeon.SmallDungeonData.ContainsKey(newSmallDungeon.BigFubenID))
				{
					List<FuBenRowAttrConfInfo> rowAttrInfoLi = new List<FuBenRowAttrConfInfo>();
					rowAttrInfoLi.Add(newSmallDungeon);
					DBdungeon.SmallDungeonData.Add(newSmallDungeon.BigFubenID, rowAttrInfoLi);
				}
				else
				{
					DBdungeon.SmallDungeonData[newSmallDungeon.BigFubenID].Add(newSmallDungeon);
				}

			}
		}
		
	}

	/// <summary>
	/// 返吧进入某个大副本信息(小副本数量，每天剩余次数清空)
	/// </summary>
	public void HandleAckDayFightEveryDayStatus(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Stores the per-dungeon fight count for each row. It overwrites values that already exist
		// and adds entries for dungeons not seen yet. The incoming indent argument is ignored and
		// reused as the read cursor.
		NtyDayFightCountMsg msg = new NtyDayFightCountMsg ();
		msg = (NtyDayFightCountMsg)cmd.BytesToStruct (recvbuf, msg.GetType ());
		if (msg.msgNote.uMsgErrno != 0)
		{
			Debuger.Log("HandleAckDayFightEveryDayStatus Error Code" + msg.msgNote.uMsgErrno);
			return;
		}

		indent = Marshal.SizeOf(msg);
		
		int dayFightCofSize = Marshal.SizeOf (typeof(DayFightCountRow));
		
		byte[] dayFightTemp = new byte[dayFightCofSize];

		for (int l = 0; l < msg.rowCount; l++)
		{
			DayFightCountRow everyConf;
			everyConf = new DayFightCountRow();
			// A truncated buffer ends the loop, keeping the rows already applied.
			if (!_HasRecvBytes(recvbuf, indent, dayFightCofSize)) break;
			Array.Copy (recvbuf, indent, dayFightTemp, 0, dayFightCofSize);
			everyConf = (DayFightCountRow)cmd.BytesToStruct (dayFightTemp, everyConf.GetType());
			indent += dayFightCofSize;

			if(DBdungeon.everyDungeonRemain.ContainsKey(everyConf.fuBenID))
			{
				DBdungeon.everyDungeonRemain[everyConf.fuBenID] = (int)everyConf.fightCount;
			}else
			{
				DBdungeon.everyDungeonRemain.Add(everyConf.fuBenID, (int)everyConf.fightCount);
			}
		}
	}



  public void HandleAckPickPassedGateReward(byte[] recvbuf, int indent, NetSocket socket)
  {
     // Handles the reply to picking a gate reward. On error the waiting window is closed and the
     // text key shown is 29000 plus the error code. Example: error 12 gives key "29012".
     AckPickPassedGateRewardMsg msg = new AckPickPassedGateRewardMsg ();
     msg = (AckPickPassedGateRewardMsg)cmd.BytesToStruct (recvbuf, msg.GetType ());
     if (msg.msgNote.uMsgErrno != 0)
     {
        Debuger.LogWarning("HandleAckPickPassedGateReward Error Code" + msg.msgNote.uMsgErrno);
				_CloseWaitingWnd();
        GameApp.GetUIManager().PopNotifyMessageWnd((29000 + msg.msgNote.uMsgErrno).ToString ());
        return;
     }
    
    
    
    // On success the granted reward id is passed to the ZhandouWnd.
    ZhandouWnd mapController = ((ZhandouWnd)GameApp.GetUIManager().GetWnd("ZhandouWnd"));
    mapController.ResponeMapReward((int)msg.rewardID);
 }


  public void HandleAckPassedGateReward(byte[] recvbuf, int indent, NetSocket socket)
  {
     // Replaces the whole set of map ids whose reward has already been taken. The set is cleared
     // first, so ids dropped by the server disappear. The cursor then reads msg.count 4-byte ids.
     NtyPassedGateRewardMsg msg = new NtyPassedGateRewardMsg ();
     msg = (NtyPassedGateRewardMsg)cmd.BytesToStruct (recvbuf, msg.GetType ());
     if (msg.msgNote.uMsgErrno != 0)
     {
        Debuger.LogWarning("HandleAckPassedGateReward Error Code" + msg.msgNote.uMsgErrno);
        return;
     }
     DBMapRewardData.mapRewardAlreadyGetDic.Clear();
    indent = Marshal.SizeOf(msg);
    for (int i=0; i<msg.count ; i++)
    {
      if (!_HasRecvBytes(recvbuf, indent, 4)) break;
      uint mapId = BitConverter.ToUInt32(recvbuf, indent);
      DBMapRewardData.mapRewardAlreadyGetDic.Add((int)mapId);
      indent += 4;
    }
  }	

	/// <summary>
	/// 发一次战斗消息返回(成功进入战斗)
	/// </summary>
	public void HandleAckDayFightMsg(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Handles the result of a dungeon fight. On error it only logs and closes an open waiting
		// window. On success it records the win flag and passes the rewards on to the DungeonWnd.
		AckDayFightMsg msg = new AckDayFightMsg ();
		msg = (AckDayFightMsg)cmd.BytesToStruct (recvbuf, msg.GetType ());
		if (msg.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("HandleAckDayFightMsg Error Code" + msg.msgNote.uMsgErrno);
			if(GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
			{
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}

			return;
		}

		//副本战斗是否胜利
		if(DBdungeon.everyDungeonRemain.ContainsKey(msg.fuBenID))
		{
			DungeonWnd.thisTimeDungeonIsWin = msg.result;
		}

		indent = Marshal.SizeOf(msg);

		int rewardCofSize = Marshal.SizeOf (typeof(TAward));
		byte[] rewardTemp = new byte[rewardCofSize];
		List<DBRewardRuleItemData> SumReward = new List<DBRewardRuleItemData>();

			// RewardCount TAward records follow the header. A short buffer stops the loop, and the
			// rewards read so far are still passed to the window.
			for (int i = 0; i < msg.RewardCount; i++)
			{
				TAward oneReward;
				oneReward = new TAward ();
				if (!_HasRecvBytes(recvbuf, indent, rewardCofSize)) break;
				Array.Copy(recvbuf, indent, rewardTemp, 0, rewardCofSize);
				oneReward = (TAward)cmd.BytesToStruct (rewardTemp, oneReward.GetType() );
				SumReward.Add (this._tAwardToDBRewardRuleItemData (oneReward));
				indent += rewardCofSize;
			}

			DungeonWnd wnd = ((DungeonWnd)GameApp.GetUIManager().GetWnd("DungeonWnd"));
			wnd.responeDungeonAward (SumReward);

	}






	/// <summary>
	/// 服务器签到Config
	/// </summary>
	public void HandleAckLoginSignConfMsg(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Rebuilds the sign-in configuration. First come BigRewardCount monthly entries of 8 bytes
		// plus one TAward each. Then come SmallRewardCount cumulative entries of 12 bytes plus
		// three TAward records each. Both lists are cleared before parsing, and monthID is stored
		// as the current month.
		AckLoginSignConfMsg msg = new AckLoginSignConfMsg ();
		msg = (AckLoginSignConfMsg)cmd.BytesToStruct (recvbuf, msg.GetType ());
		if (msg.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("HandleAckLoginSignConfMsg Error Code" + msg.msgNote.uMsgErrno);
			return;
		}
		
		indent = Marshal.SizeOf(msg);
		
		int rewardCofSize = Marshal.SizeOf (typeof(TAward));
		byte[] rewardTemp = new byte[rewardCofSize];

		//之前月签到Data清空
		QianDaoWnd.myMonthQianDaoDataLi.Clear ();
		QianDaoWnd.myLeiJiQianDaoDataLi.Clear ();

		QianDaoWnd.thisMonth = msg.monthID;

		for (int i = 0; i<msg.BigRewardCount; i++) 
		{
			// The whole entry, id, vip and reward, is checked before any of it is read. That keeps
			// the unchecked Array.Copy below in bounds.
			if (!_HasRecvBytes(recvbuf, indent, 8 + rewardCofSize)) break;
			MonthQianDaoData newSignConfig = new MonthQianDaoData();
			//当天奖励。
			newSignConfig.ID = BitConverter.ToUInt32(recvbuf, indent);
			indent += 4;
			newSignConfig.vip = BitConverter.ToUInt32(recvbuf, indent);
			indent += 4;
			TAward unitReward;
			unitReward = new TAward ();
			Array.Copy (recvbuf, indent, rewardTemp, 0, rewardCofSize);
			unitReward = (TAward)cmd.BytesToStruct (rewardTemp, unitReward.GetType ());
			newSignConfig.AwardData = this._tAwardToDBRewardRuleItemData (unitReward);
			indent += rewardCofSize;
			QianDaoWnd.myMonthQianDaoDataLi.Add(newSignConfig);
		}
		
		for (int j = 0; j<msg.SmallRewardCount; j++) 
		{
			// A cumulative entry is id, vip and day (12 bytes) followed by exactly three rewards.
			// All of it is checked at once.
			if (!_HasRecvBytes(recvbuf, indent, 12 + 3 * rewardCofSize)) break;
			LeiJiQianDaoData newSignConfig = new LeiJiQianDaoData();
			newSignConfig.ID = BitConverter.ToUInt32(recvbuf, indent);
			indent += 4;

			newSignConfig.vip = BitConverter.ToUInt32(recvbuf, indent);
			indent += 4;
			newSignConfig.day = BitConverter.ToUInt32(recvbuf, indent);
			indent += 4;

			for (int l = 0; l < 3; l++)
			{
				TAward unitReward;
				unitReward = new TAward ();
				Array.Copy (recvbuf, indent, rewardTemp, 0, rewardCofSize);
				unitReward = (TAward)cmd.BytesToStruct (rewardTemp, unitReward.GetType ());
				newSignConfig.LeiAward.Add (this._tAwardToDBRewardRuleItemData (unitReward));
				indent += rewardCofSize;
			}
			QianDaoWnd.myLeiJiQianDaoDataLi.Add(newSignConfig);
		}

		// The window is opened with the new data only when it is currently closed and
		// AlreadySignDay, set by HandleAckLoginSignInfoMsg, is above zero.
		if(GameApp.GetUIManager().GetWnd("QianDaoWnd").IsClose())
		{
			//正在打开的话，数据发送过来就重刷视图比较流畅
			if(QianDaoWnd.AlreadySignDay > 0)
			{
				QianDaoWnd jishiWnd = ((QianDaoWnd)GameApp.GetUIManager().GetWnd("QianDaoWnd"));
				jishiWnd.OpenMyWnd();
			}
		}
		


	}

	/// <summary>
	/// 服务器签到显示信息。
	/// </summary>
	public void HandleAckLoginSignInfoMsg(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Stores the signed-day counts, then the month and lifetime ids already picked. Each id is
		// a 4-byte value, and the Contains checks keep out duplicates. These lists are not cleared
		// here, so ids from earlier messages stay.
		AckLoginSignInfoMsg msgmsg = new AckLoginSignInfoMsg();
		msgmsg = (AckLoginSignInfoMsg)cmd.BytesToStruct(recvbuf, msgmsg.GetType());
		if (msgmsg.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("HandleAckLoginSignInfoMsg Error Code" + msgmsg.msgNote.uMsgErrno);
			return;
		}

		indent = Marshal.SizeOf(msgmsg);
		QianDaoWnd.AlreadySignDay = msgmsg.monthDays;
		QianDaoWnd.AlreadyLeiJi = msgmsg.lifeDays;

		for (int i = 0; i < msgmsg.monthPickCount; i++)
		{
			if (!_HasRecvBytes(recvbuf, indent, 4)) break;
			if(!QianDaoWnd.monthAlreadyGetLi.Contains(BitConverter.ToUInt32(recvbuf, indent)))
			{
				QianDaoWnd.monthAlreadyGetLi.Add(BitConverter.ToUInt32(recvbuf, indent));
			}
			
			indent += 4;
		}

		for (int i = 0; i < msgmsg.lifePickCount; i++)
		{
			if (!_HasRecvBytes(recvbuf, indent, 4)) break;
			if(!QianDaoWnd.LeiAlreadyGetLi.Contains(BitConverter.ToUInt32(recvbuf, indent)))
			{
				QianDaoWnd.LeiAlreadyGetLi.Add(BitConverter.ToUInt32(recvbuf, indent));
			}

			indent += 4;
		}

		// A closed sign-in window is opened after the info arrives. An open one is left alone.
		if(GameApp.GetUIManager().GetWnd("QianDaoWnd").IsClose())
		{
			QianDaoWnd jishiWnd = ((QianDaoWnd)GameApp.GetUIManager().GetWnd("QianDaoWnd"));
			jishiWnd.OpenMyWnd();
		}
	}


	/// <summary>
	/// 领取签到奖励返回。
	/// </summary>
	public void HandleAckPickLoginSignRewardMsg(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Handles the reply to claiming a sign-in reward. Errors 390, 391 and 392 each show their
		// own text key. Any error closes the waiting window and returns.
		AckPickLoginSignRewardMsg msgmsg = new AckPickLoginSignRewardMsg();
		msgmsg = (AckPickLoginSignRewardMsg)cmd.BytesToStruct(recvbuf, msgmsg.GetType());
		if (msgmsg.msgNote.uMsgErrno != 0)
		{
			if(msgmsg.msgNote.uMsgErrno == 390)
			{
				GameApp.GetUIManager().PopNotifyMessageWnd("29344");
			}
			if(msgmsg.msgNote.uMsgErrno == 391)
			{
				GameApp.GetUIManager().PopNotifyMessageWnd("29345");
			}
			if(msgmsg.msgNote.uMsgErrno == 392)
			{
				GameApp.GetUIManager().PopNotifyMessageWnd("29346");
			}
			_CloseWaitingWnd();
			return;
		}
		indent = Marshal.SizeOf(msgmsg);

		int rewardCofSize = Marshal.SizeOf (typeof(TAward));
		byte[] rewardTemp = new byte[rewardCofSize];

		List<DBRewardRuleItemData> SumReward = new List<DBRewardRuleItemData>();
		// The reply always carries three reward slots. Slots whose m_nType is 0 are skipped, so
		// the window can receive from zero to three rewards.
		for (int k = 0; k < 3; k++)
		{
			TAward oneReward;
			oneReward = new TAward ();
			Array.Copy(recvbuf, indent, rewardTemp, 0, rewardCofSize);
			oneReward = (TAward)cmd.BytesToStruct (rewardTemp, oneReward.GetType() );
			if(oneReward.m_nType != 0)
			{
				SumReward.Add (this._tAwardToDBRewardRuleItemData (oneReward));
			}
			indent += rewardCofSize;
		}

		_CloseWaitingWnd();

		QianDaoWnd wnd = ((QianDaoWnd)GameApp.GetUIManager().GetWnd("QianDaoWnd"));
		// The claim type and day are passed with the rewards so the window can mark the claimed
		// entry.
		wnd.OnResponeAward(msgmsg.type, msgmsg.day, SumReward);

	}

	/// <summary>
	/// 返回合成
	/// </summary>
	public void HandleAckShenQiMakeMsg(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Handles the reply to an artifact make or upgrade. The simple waiting state is cleared
		// first, whatever the result. Errors 420–423, 425 and 426 return after a log. 424 shows
		// key "175" and 427 shows key "128". Any other code, including 0, goes on to parse one
		// AckShenQiInfo after the header.
		AckShenQiMakeMsg msgmsg = new AckShenQiMakeMsg();
		msgmsg = (AckShenQiMakeMsg)cmd.BytesToStruct(recvbuf, msgmsg.GetType());
		CommonFunc.SimplyWaiting (false);

		if (msgmsg.msgNote.uMsgErrno == 420||
		    msgmsg.msgNote.uMsgErrno == 421||
		    msgmsg.msgNote.uMsgErrno == 422||
		    msgmsg.msgNote.uMsgErrno == 423||
		    msgmsg.msgNote.uMsgErrno == 425||
		    msgmsg.msgNote.uMsgErrno == 426)
		{
			Debuger.Log("HandleNtyAllCardShenQiInfo_GS Error Code" + msgmsg.msgNote.uMsgErrno);
			return;
		}
		else
		{
			if(msgmsg.msgNote.uMsgErrno == 424 )
			{
				GameApp.GetUIManager().PopNotifyMessageWnd("175");
				return;
			}
			if(msgmsg.msgNote.uMsgErrno == 427 )
			{
				GameApp.GetUIManager().PopNotifyMessageWnd("128");
				return;
			}
		}
		
		indent = Marshal.SizeOf(msgmsg);
		int cofstructSize = Marshal.SizeOf (typeof(AckShenQiInfo));
		byte[] configStruct = new byte[cofstructSize];

		AckShenQiInfo shenQiInfo;
		shenQiInfo = new AckShenQiInfo ();
		if (!_HasRecvBytes(recvbuf, indent, cofstructSize)) return;
		Array.Copy (recvbuf, indent, configStruct, 0, cofstructSize);
		shenQiInfo = (AckShenQiInfo)cmd.BytesToStruct (configStruct, shenQiInfo.GetType ());
		//已经添加数据
		ShenQiData.Instance().UpdateShenQiData(msgmsg.CardDBID, shenQiInfo, false);

		// OperType 1 also shows text key "186". The same OperType is passed on to an open
		// CardZhuanJingWnd.
		if(msgmsg.OperType == 1)
			GameApp.GetUIManager().PopNotifyMessageWnd("186");

		CardZhuanJingWnd wnd = ((CardZhuanJingWnd)GameApp.GetUIManager().GetWnd("CardZhuanJingWnd"));
		if(wnd.IsOpen())
			wnd.UpDateCurShenQiData((int)msgmsg.OperType);
	}


	/// <summary>
	/// gs主动发来，有开宠物给宠物神器数据。前提需要是登录的时候开宠物。或者 宠物没开登录进主界面，打开宠物的时候！收到。
	/// </summary>
	public void HandleNtyAllCardShenQiInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Bulk artifact data sent by the server. It returns on any error code from 420 to 427.
		// Otherwise it reads Count entries, each a 4-byte card dbid followed by exactly three
		// AckShenQiInfo records. A short buffer returns mid-entry, keeping the records already
		// stored.
		NtyAllCardShenQiInfoMsg msgmsg = new NtyAllCardShenQiInfoMsg();
		msgmsg = (NtyAllCardShenQiInfoMsg)cmd.BytesToStruct(recvbuf, msgmsg.GetType());

		if (msgmsg.msgNote.uMsgErrno == 420||
		    msgmsg.msgNote.uMsgErrno == 421||
		    msgmsg.msgNote.uMsgErrno == 422||
		    msgmsg.msgNote.uMsgErrno == 423||
		    msgmsg.msgNote.uMsgErrno == 424||
		    msgmsg.msgNote.uMsgErrno == 425||
		    msgmsg.msgNote.uMsgErrno == 426 ||
		    msgmsg.msgNote.uMsgErrno == 427)
		{
			Debuger.Log("HandleNtyAllCardShenQiInfo_GS Error Code" + msgmsg.msgNote.uMsgErrno);
			return;
		}

		indent = Marshal.SizeOf(msgmsg);
		for (int i = 0; i < msgmsg.Count; i++)
		{
			if (!_HasRecvBytes(recvbuf, indent, 4)) return;
			uint dbid = BitConverter.ToUInt32(recvbuf, indent);
			indent += 4;
			//一只宠物的三个技能数据。
			for (int j = 0; j < 3;j++ )
			{
				int cofstructSize = Marshal.SizeOf (typeof(AckShenQiInfo));
				byte[] configStruct = new byte[cofstructSize];

				AckShenQiInfo shenQiInfo;
				shenQiInfo = new AckShenQiInfo ();
				if (!_HasRecvBytes(recvbuf, indent, cofstructSize)) return;
				Array.Copy (recvbuf, indent, configStruct, 0, cofstructSize);
				shenQiInfo = (AckShenQiInfo)cmd.BytesToStruct (configStruct, shenQiInfo.GetType ());
				indent += cofstructSize;
				//已经添加数据
				ShenQiData.Instance().UpdateShenQiData(dbid, shenQiInfo, true);
			}
		}
	}
	/// <summary>
	/// 神器碎片信息
	/// </summary>
	/// <param name="recvbuf">Recvbuf.</param>
	/// <param name="indent">Indent.</param>
	/// <param name="socket">Socket.</param>
	public void HandleNtyAllShenQiChipInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Reads Count AckShenQiChipInfo records and sets each chip amount by artifact id. A
		// truncated buffer stops after the last whole record.
		NtyAllShenQiChipInfoMsg msgmsg = new NtyAllShenQiChipInfoMsg();
		msgmsg = (NtyAllShenQiChipInfoMsg)cmd.BytesToStruct(recvbuf, msgmsg.GetType());
		
		if (msgmsg.msgNote.uMsgErrno != 0)
		{
			Debuger.Log("HandleNtyAllShenQiChipInfo_GS Error Code" + msgmsg.msgNote.uMsgErrno);
			return;
		}
		
		indent = Marshal.SizeOf(msgmsg);

		int cofstructSize = Marshal.SizeOf (typeof(AckShenQiChipInfo));
		byte[] configStruct = new byte[cofstructSize];
		for (int i = 0; i < msgmsg.Count; i++)
		{
			AckShenQiChipInfo chipInfo;
			chipInfo = new AckShenQiChipInfo ();
			if (!_HasRecvBytes(recvbuf, indent, cofstructSize)) break;
			Array.Copy (recvbuf, indent, configStruct, 0, cofstructSize);
			chipInfo = (AckShenQiChipInfo)cmd.BytesToStruct (configStruct, chipInfo.GetType ());
			indent += cofstructSize;
			//已经添加数据
			ShenQiData.Instance().UpdateShenQiChipData(chipInfo.ShenQiID, chipInfo.ChipAmount);
		}
	}
	/// <summary>
	/// 单个神器碎片
	/// </summary>
	/// <param name="recvbuf">Recvbuf.</param>
	/// <param name="indent">Indent.</param>
	/// <param name="socket">Socket.</param>
	public void HandleNtyOneShenQiChipInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Single-chip update with the same record layout as the bulk message. One record is read
		// directly after the header.
		NtyOneShenQiChipInfoMsg msgmsg = new NtyOneShenQiChipInfoMsg();
		msgmsg = (NtyOneShenQiChipInfoMsg)cmd.BytesToStruct(recvbuf, msgmsg.GetType());
		
		if (msgmsg.msgNote.uMsgErrno != 0)
		{
			Debuger.Log("HandleNtyAllShenQiChipInfo_GS Error Code" + msgmsg.msgNote.uMsgErrno);
			return;
		}
		
		indent = Marshal.SizeOf(msgmsg);

		int cofstructSize = Marshal.SizeOf (typeof(AckShenQiChipInfo));
		byte[] configStruct = new byte[cofstructSize];

		AckShenQiChipInfo chipInfo;
		chipInfo = new AckShenQiChipInfo ();
		Array.Copy (recvbuf, indent, configStruct, 0, cofstructSize);
		chipInfo = (AckShenQiChipInfo)cmd.BytesToStruct (configStruct, chipInfo.GetType ());

		//已经添加数据
		ShenQiData.Instance().UpdateShenQiChipData(chipInfo.ShenQiID, chipInfo.ChipAmount);
	}
	
		/// <summary>
		/// 服务器幻境商店Config
		/// </summary>
		public void HandleAckDreamlandShopConfMsg(byte[] recvbuf, int indent, NetSocket socket)
		{
			// Rebuilds the shop. The product map and time steps are cleared, the refresh cost is
			// stored, and then four 4-byte time steps are read. The first step is kept as
			// TheFirtTime.
			AckDreamlandShopConfMsg msg = new AckDreamlandShopConfMsg ();
			msg = (AckDreamlandShopConfMsg)cmd.BytesToStruct (recvbuf, msg.GetType ());
			if (msg.msgNote.uMsgErrno != 0)
			{
				Debuger.LogWarning("HandleAckLoginSignConfMsg Error Code" + msg.msgNote.uMsgErrno);
				return;
			}
			indent = Marshal.SizeOf(msg);

			int rewardCofSize = Marshal.SizeOf (typeof(TAward));
			byte[] rewardTemp = new byte[rewardCofSize];
			//清空商店
			DBPackage.HuanJingProductDic.Clear ();
			//清空时间轴
			ShenQiShopWnd.TimeStepLi.Clear ();
			ShenQiShopWnd.ShuaXingCost = msg.RefreshCost;
			for (int i = 0; i < 4; i++)
			{
				if (!_HasRecvBytes(recvbuf, indent, 4)) return;
				ShenQiShopWnd.TimeStepLi.Add(BitConverter.ToUInt32(recvbuf, indent));
				indent += 4;
			}
			// Runs only after all four steps were read, because a short buffer returns from the
			// loop above. That makes index 0 present here.
			ShenQiShopWnd.TheFirtTime = ShenQiShopWnd.TimeStepLi[0];
			//循环里面放商店道具数量
			for (int i = 0; i < msg.rowCount; i++)
			{
				// One product is a 4-byte GoodID, a reward TAward, a cost TAward, a 4-byte rare
				// flag and 4 skipped bytes. The whole entry is checked before reading it.
				if (!_HasRecvBytes(recvbuf, indent, 4 + 2 * rewardCofSize + 8)) break;
				DBHuanJingProduct newShenmiyiwu = new DBHuanJingProduct();
				newShenmiyiwu.GoodID = (int)BitConverter.ToUInt32(recvbuf, indent);
				indent += 4;
				TAward unitReward;
				unitReward = new TAward ();
				Array.Copy (recvbuf, indent, rewardTemp, 0, rewardCofSize);
				unitReward = (TAward)cmd.BytesToStruct (rewardTemp, unitReward.GetType ());
				newShenmiyiwu.myReward = this._tAwardToDBRewardRuleItemData (unitReward);
				indent += rewardCofSize;
				TAward unitCost;
				unitCost = new TAward ();
				Array.Copy (recvbuf, indent, rewardTemp, 0, rewardCofSize);
				unitCost = (TAward)cmd.BytesToStruct (rewardTemp, unitReward.GetType ());
				// Only the type and first parameter of the cost record are kept, as the cost
				// currency and amount.
				newShenmiyiwu.CostType = (int)unitCost.m_nType;
				newShenmiyiwu.Cost = (int)unitCost.m_nParam1;
				indent += rewardCofSize;
				newShenmiyiwu.RareGoods = (int)BitConverter.ToUInt32(recvbuf, indent);
				indent += 4;
				//有点觉着无聊，但又觉着能起到作用的东西未知。
				indent += 4;

				// Dictionary.Add throws on a repeated GoodID. Each GoodID must therefore be unique
				// within one message.
				DBPackage.HuanJingProductDic.Add(newShenmiyiwu.GoodID, newShenmiyiwu);
			}
		}

		/// <summary>
		/// 接收刷新幻境商店消息
		/// </summary>
		public void HandleAckFreshDreamlandShopMsg(byte[] recvbuf, int indent, NetSocket socket)
		{
			// Handles a shop refresh. The waiting window is closed before the error check, so it
			// closes on failure too. The list of ids to show is then rebuilt from msg.count 4-byte
			// ids, and the shop window reloads its display.
			AckFreshDreamlandShopMsg msg = new AckFreshDreamlandShopMsg ();
			msg = (AckFreshDreamlandShopMsg)cmd.BytesToStruct (recvbuf, msg.GetType ());

			Debuger.LogWarning("HandleAckFreshDreamlandShopMsg:::::::::::::::::::::::::");

			if(GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
			{
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}
			if (msg.msgNote.uMsgErrno != 0)
			{
				Debuger.LogWarning("HandleAckFreshDreamlandShopMsg Error Code" + msg.msgNote.uMsgErrno);
				return;
			}
			//读count 读list
			ShenQiShopWnd.willShowIDLi.Clear ();
			indent = Marshal.SizeOf(msg);
			Debuger.Log(msg.count);
			for (int i = 0; i < msg.count; i++)
			{
				if (!_HasRecvBytes(recvbuf, indent, 4)) break;
				ShenQiShopWnd.willShowIDLi.Add(BitConverter.ToUInt32(recvbuf, indent));
				indent += 4;
			}
			//通知刷新道具的显示位置
			ShenQiShopWnd wnd = ((ShenQiShopWnd)GameApp.GetUIManager().GetWnd("ShenQiShopWnd"));
			wnd.GetDataWillOpen();
		}

		/// <summary>
		/// 接收进行兑换幻境商店消息返回
		/// </summary>
		public void HandleAckBuyDreamlandShopMsg(byte[] recvbuf, int indent, NetSocket socket)
		{
			// Handles a shop purchase reply. The waiting window is closed first. On success, one
			// TAward after the header is converted and shown as the gained item.
			AckBuyDreamlandShopMsg msg = new AckBuyDreamlandShopMsg ();
			msg = (AckBuyDreamlandShopMsg)cmd.BytesToStruct (recvbuf, msg.GetType ());

			Debuger.Log("HandleAckBuyDreamlandShopMsg:::::::::::::::::::::::::");

			if(GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
			{
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}
			if (msg.msgNote.uMsgErrno != 0)
			{
				Debuger.LogWarning("HandleAckBuyDreamlandShopMsg Error Code" + msg.msgNote.uMsgErrno);
				return;
			}
			indent = Marshal.SizeOf(msg);

			int rewardCofSize = Marshal.SizeOf (typeof(TAward));
			byte[] rewardTemp = new byte[rewardCofSize];
			TAward getReward;
			getReward = new TAward ();
			Array.Copy (recvbuf, indent, rewardTemp, 0, rewardCofSize);
			getReward = (TAward)cmd.BytesToStruct (rewardTemp, getReward.GetType ());
			Debuger.Log(getReward.m_nType + "##" + getReward.m_nParam1 + "##" + getReward.m_nParam2 + "##" +getReward.m_nParam3 );
			indent += rewardCofSize;
			ShenQiShopWnd wnd = ((ShenQiShopWnd)GameApp.GetUIManager().GetWnd("ShenQiShopWnd"));
			wnd.ShowAward(this._tAwardToDBRewardRuleItemData(getReward));
		}

		/// <summary>
		/// Returns true when size bytes starting at offset lie inside buf. Null buffers, negative
		/// offsets and negative sizes all fail. Comparing against Length minus size avoids
		/// overflowing offset plus size. Example: for a length of 100 and size 4, offset 96 passes
		/// and offset 97 fails.
		/// </summary>
		private static bool _HasRecvBytes(byte[] buf, int offset, int size)
		{
			return buf != null && offset >= 0 && size >= 0 && offset <= buf.Length - size;
		}
}
