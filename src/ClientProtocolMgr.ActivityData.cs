/*
 * Decodes server activity messages from raw byte buffers and hands the results to client-side
 * singletons and any open activity windows. Every handler first maps the start of recvbuf onto a
 * fixed header struct with BytesToStruct, and returns after a warning when msgNote.uMsgErrno is
 * nonzero. Most handlers then walk trailing variable-length data with a byte offset. The offset
 * starts at the header's marshalled size and grows by the marshalled size of each record read.
 * Records must be read in exactly the order and sizes the server writes them, because one wrong
 * size shifts every later field. Award records from two handlers share the same conversion into
 * reward rule items.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using UnityEngine;
using ProtoBuf;

public partial class ClientProtocolMgr
{
	// 更新活动类数据
    public void HandleGSTNtyUpdateActData(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTNtyUpdateActData message = new GSTNtyUpdateActData();
        // The header is decoded straight from recvbuf; anything after Marshal.SizeOf(message)
        // bytes is the type-specific body read by the switch below.
        message = (GSTNtyUpdateActData)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, message.GetType());

        if (message.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("GSTNtyUpdateActData Not Right");
            return;
        }
        // nType selects the layout of the body that follows the header. Cases that only break
        // ignore the body entirely.
        switch (message.nType)
        {
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_DIAMOND_RAND:
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_WORSHIP:
                // Despite its name, WorshipNum is the byte offset where the worship body begins,
                // right after the marshalled header.
                int WorshipNum = Marshal.SizeOf(message);
                TWorshipData newWorShipData = new TWorshipData();
                int WorSize = Marshal.SizeOf(typeof(TWorshipData));
                byte[] worBytes = new byte[WorSize];
                Array.Copy(recvbuf, WorshipNum, worBytes, 0, WorSize);
                newWorShipData = (TWorshipData)CLIENT_PROTOCOL_DEFINE.BytesToStruct(worBytes, newWorShipData.GetType());
				// The stored worship data is replaced before the window reloads, so
				// ReloadWorshipInfo sees the new values.
				DBActivitiesBaseData.Instance().WorshipData = newWorShipData;
                if (ActivitiesWnd.Instance != null && ActivitiesWnd.Instance.IsOpen())
                {
                    ActivitiesWnd.Instance.guanyinWndComp.ReloadWorshipInfo();
                    // The result string passed to the prayer window depends only on whether DoNum
                    // equals 9.
                    if (newWorShipData.DoNum == 9)
                        ActivitiesWnd.Instance.guanyinWndComp.ReturnPrayResult("207");
                    else
                        ActivitiesWnd.Instance.guanyinWndComp.ReturnPrayResult("182");
                }
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_DAILY_SIGN_IN:
				// The sign-in body is a tagLoginAwardData struct followed by Count one-byte flags.
				int SignNum = Marshal.SizeOf(message);
				tagLoginAwardData newLoginData = new tagLoginAwardData();
				int SignSize = Marshal.SizeOf(typeof(tagLoginAwardData));
				byte[] SignBytes = new byte[SignSize];
				Array.Copy(recvbuf, SignNum, SignBytes, 0, SignSize);
				newLoginData = (tagLoginAwardData)CLIENT_PROTOCOL_DEFINE.BytesToStruct(SignBytes, newLoginData.GetType());
				// SignNum is moved past the struct so the per-day flags are read from the bytes
				// right after it.
				SignNum += SignSize;

				for (int i = 0; i < newLoginData.Count; i++)
                {
					byte doFlag = 0;
					// The offset is passed by ref, so each iteration reads from wherever the
					// previous _TryCopy left SignNum; flag i is stored for day index i.
					_TryCopy(recvbuf, ref SignNum, ref doFlag);
                    RoleDailySignInData.Instance().SetData((ushort)i, doFlag, newLoginData.LoginTime);
                }
                // Time data is set once after all day flags, with IsClose treated as a boolean
                // (any nonzero value closes).
                RoleDailySignInData.Instance().SetTimeData(newLoginData.IsClose > 0, newLoginData.LoginTime);
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_AP_RECOVER:
                int ApNum = Marshal.SizeOf(message);
                tagApRecoverData newApRecoverData = new tagApRecoverData();
                int ApSize = Marshal.SizeOf(typeof(tagApRecoverData));
                byte[] ApBytes = new byte[ApSize];
                Array.Copy(recvbuf, ApNum, ApBytes, 0, ApSize);
                newApRecoverData = (tagApRecoverData)CLIENT_PROTOCOL_DEFINE.BytesToStruct(ApBytes, newApRecoverData.GetType());
                // Only DoTime from the recovery struct is forwarded; the advanced ApNum is not
                // read again.
                ApNum += ApSize;
                RoleApRecoverData.Instance().SetData(newApRecoverData.DoTime);
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_FEIGNIT:
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_LOGIN_AWARD:
                int LoginNum = Marshal.SizeOf(message);
                // Steps over a fixed block of 42 one-byte flags. With a byte size of 1, LoginNum
                // ends at the header size plus 42, and no values are stored.
                for (int i = 0; i < 42; i++)
                {
                    byte doFlags = 0;
                    int doSize = Marshal.SizeOf(typeof(byte));
                    byte[] doBytes = new byte[doSize];
                    Array.Copy(recvbuf, LoginNum, doBytes, 0, doSize);
                    doFlags = (byte)CLIENT_PROTOCOL_DEFINE.BytesToStruct(doBytes, doFlags.GetType());
                    LoginNum += doSize;
                }
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_LIMITPACKAGE:
                int LimitNum = Marshal.SizeOf(message);
                uint Limitcount = 0;
                int LimitSize = Marshal.SizeOf(typeof(uint));
                byte[] LimitBytes = new byte[LimitSize];
                Array.Copy(recvbuf, LimitNum, LimitBytes, 0, LimitSize);
                // The body begins with a uint count of (ID, buyNum) pairs. For example, a count of
                // 2 means 4 + 2 × 8 = 20 body bytes.
                Limitcount = (uint)CLIENT_PROTOCOL_DEFINE.BytesToStruct(LimitBytes, Limitcount.GetType());
                LimitNum += LimitSize;
                // Clearing before the loop ensures packages absent from this message do not keep
                // old purchase counts; a count of 0 leaves the manager empty.
                RoleLimitPackageConfManager.Instance().Clear();
                for (int i = 0; i < Limitcount; i++)
                {
                    uint ID = 0;
                    int IDSize = Marshal.SizeOf(typeof(uint));
                    byte[] IDBytes = new byte[IDSize];
                    Array.Copy(recvbuf, LimitNum, IDBytes, 0, IDSize);
                    // Each pair is read in order: a 4-byte ID, then a 4-byte purchase count, each
                    // advancing LimitNum.
                    ID = (uint)CLIENT_PROTOCOL_DEFINE.BytesToStruct(IDBytes, ID.GetType());
                    LimitNum += IDSize;

                    uint buyNum = 0;
                    int numSize = Marshal.SizeOf(typeof(uint));
                    byte[] numBytes = new byte[numSize];
                    Array.Copy(recvbuf, LimitNum, numBytes, 0, numSize);
                    buyNum = (uint)CLIENT_PROTOCOL_DEFINE.BytesToStruct(numBytes, buyNum.GetType());
                    LimitNum += numSize;

                    RoleLimitPackageConfManager.Instance().SetData(ID, buyNum);
                }
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_FIRST_CHARGE:
                int FirstNum = Marshal.SizeOf(message);
                byte Flags = 0;
                int FirstSize = Marshal.SizeOf(typeof(byte));
                byte[] FirstBytes = new byte[FirstSize];
                Array.Copy(recvbuf, FirstNum, FirstBytes, 0, FirstSize);
                // The first-charge body is a single byte flag, passed through unchanged.
                Flags = (byte)CLIENT_PROTOCOL_DEFINE.BytesToStruct(FirstBytes, Flags.GetType());
                RoleFirstCharge.Instance().SetData(Flags);
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_DRAW_CARD:
                int CardNum = Marshal.SizeOf(message);
                uint Time1 = 0;
				// Two uints are read back to back; the first _TryCopy call works on CardNum so
				// that the second reads from the position it leaves.
				_TryCopy(recvbuf, ref CardNum, ref Time1);
				uint Time2 = 0;
				_TryCopy(recvbuf, ref CardNum, ref Time2);
                RoleDrawCardData.Instance().SetTime(Time1, Time2);
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_LUCKY_STAR_CARD_NEW:
                int LuckyNum = Marshal.SizeOf(message);
                uint UseTime = 0;
				_TryCopy(recvbuf, ref LuckyNum, ref UseTime);
				// Unlike the two-time draw card case, this call passes the activity type value
				// itself as the first argument, with the single use time.
				RoleDrawCardData.Instance().SetTime((uint)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_LUCKY_STAR_CARD_NEW, UseTime);
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_PROGRESS_DRAW_CARD:
                int ProNum = Marshal.SizeOf(message);
                uint FreeTime = 0;
				_TryCopy(recvbuf, ref ProNum, ref FreeTime);
				uint ProPoint = 0;
				// FreeTime comes before ProPoint in the buffer; swapping these reads would swap
				// the two values.
				_TryCopy(recvbuf, ref ProNum, ref ProPoint);
                RoleProgressiveDrawCardData.Instance().SetTime(FreeTime, ProPoint);
				break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_RESETACT:
                break;
            case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_DOUBLEDIAMOND:
                int infoNum = Marshal.SizeOf(message);

                DoubleDiamondInfo info = new DoubleDiamondInfo();
                int infoSize = Marshal.SizeOf(typeof(DoubleDiamondInfo));
                byte[] infoBytes = new byte[infoSize];
                Array.Copy(recvbuf, infoNum, infoBytes, 0, infoSize);
                info = (DoubleDiamondInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(infoBytes, info.GetType());

                // Both counters are set before the window refresh, so InitData reads the updated
                // values.
                DoubleDiamond.Instance.GotCount = info.gotCount;
                DoubleDiamond.Instance.RechargeCount = info.chargeCount;

                // The window is fetched from the UI manager by name; the refresh runs only if it
                // exists, is open and has its double-recharge component.
                ActivitiesWnd wnd = GameApp.GetUIManager().GetWnd("ActivitiesWnd") as ActivitiesWnd;
                if (wnd != null && wnd.IsOpen() && wnd._rechargeDoubleComponent != null)
                {
                    wnd._rechargeDoubleComponent.InitData();
                }
                break;
			case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_AH_RECOVER:
				break;
			case (byte)GST_ACTDATALIST_TYPE.E_ACTDATALIST_TYPE_MAX:
                break;
            default:
                break;
        }
    }

    // 活动-签到
    public void HandleGSTAckActBodyLoginAward(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckActBodyLoginAward info = new GSTAckActBodyLoginAward();
        // The reply header carries Count, the number of TLoginAward records that follow.
        info = (GSTAckActBodyLoginAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());

		//处理加载中为关闭
		WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		// The waiting window is closed before the error check, so it also closes when the server
		// reports an error.
		if (wnd.IsOpen())
		{
			wnd.CloseWnd();
		}

        if (info.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("GSTAckActBodyLoginAward Not Right");
            return;
        }

        int indexNum = Marshal.SizeOf(info);
        List<DBLoginAwardData> dataList = new List<DBLoginAwardData>();
        // Each TLoginAward record is followed immediately by its own message.count TAward records.
        // With Count 2, where the first has count 3 and the second count 1, the body spans 2 ×
        // sizeof(TLoginAward) + 4 × sizeof(TAward) bytes.
        for (int i = 0; i < info.Count; i++)
        {
            TLoginAward message = new TLoginAward();
            int messageSize = Marshal.SizeOf(typeof(TLoginAward));
            byte[] messageBytes = new byte[messageSize];
            Array.Copy(recvbuf, indexNum, messageBytes, 0, messageSize);
            message = (TLoginAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(messageBytes, message.GetType());

            DBLoginAwardData LoginAwardData = new DBLoginAwardData();
            LoginAwardData.id = (uint)message.id;
            LoginAwardData.day = (uint)message.day;
            LoginAwardData.vip = message.vip;
            // indexNum moves past the login record before its awards are read, because the awards
            // sit directly after it.
            indexNum += messageSize;

            for (int j = 0; j < message.count; j++)
            {
                TAward messageAward = new TAward();
                int messageAwardSize = Marshal.SizeOf(typeof(TAward));
                byte[] messageAwardBytes = new byte[messageAwardSize];
                Array.Copy(recvbuf, indexNum, messageAwardBytes, 0, messageAwardSize);
                messageAward = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(messageAwardBytes, messageAward.GetType());

                DBRewardRuleItemData itemData = _tAwardToDBRewardRuleItemData(messageAward);
                // Awards with type 0 are left out of ruleList, but indexNum still advances past
                // them so later records stay aligned.
                if (itemData.type > 0)
                    LoginAwardData.ruleList.Add(itemData);

                indexNum += messageAwardSize;
            }
            dataList.Add(LoginAwardData);
        }
        // The full list replaces the login award data in one call after every record is parsed.
        DBLoginAward.Instance().SetDataList(dataList);
    }

    /// <summary>
    /// Converts one TAward into a reward rule item. The type is truncated to a byte. Each parameter
    /// is added only when it is greater than zero, so the list holds 0 to 3 values and positions
    /// shift. For example, Param1 = 0, Param2 = 5 and Param3 = 7 gives [5, 7].
    /// </summary>
    private DBRewardRuleItemData _tAwardToDBRewardRuleItemData(TAward data)
    {
        DBRewardRuleItemData rewardData = new DBRewardRuleItemData();
        rewardData.type = (byte)data.m_nType;
        if (data.m_nParam1 > 0)
            rewardData.paramList.Add((int)data.m_nParam1);
        if (data.m_nParam2 > 0)
            rewardData.paramList.Add((int)data.m_nParam2);
        if (data.m_nParam3 > 0)
            rewardData.paramList.Add((int)data.m_nParam3);

        return rewardData;
    }

    // 活动数据列表
    public void HandleGSTAckActDatas(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckActDatas info = new GSTAckActDatas();
        // This header embeds the worship data directly as m_oWorshipData, so unlike the update
        // notification it needs no separate copy.
        info = (GSTAckActDatas)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());

        if (info.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTAckActDatas Not Right");
            return;
        }

        int indexNum = Marshal.SizeOf(info);

        DBActivitiesBaseData.Instance().WorshipData = info.m_oWorshipData;   //祈福

        if (ActivitiesWnd.Instance != null && ActivitiesWnd.Instance.IsOpen())
        {
            // Refreshing only when the window is open keeps a closed window from being touched; it
            // reads the data stored just above.
            ActivitiesWnd.Instance.guanyinWndComp.ReloadWorshipInfo();   //重新修改信息
        }

        //签到
        for (int i = 0; i < 42; i++)
        {
            byte doFlags = 0;
            int doSize = Marshal.SizeOf(typeof(byte));
            byte[] doBytes = new byte[doSize];
            Array.Copy(recvbuf, indexNum, doBytes, 0, doSize);
            doFlags = (byte)CLIENT_PROTOCOL_DEFINE.BytesToStruct(doBytes, doFlags.GetType());
            indexNum += doSize;
        }

        LoginAwardData LoginData = new LoginAwardData();
        int LoginDataSize = Marshal.SizeOf(typeof(LoginAwardData));
        byte[] LoginDataBytes = new byte[LoginDataSize];
        Array.Copy(recvbuf, indexNum, LoginDataBytes, 0, LoginDataSize);
        LoginData = (LoginAwardData)CLIENT_PROTOCOL_DEFINE.BytesToStruct(LoginDataBytes, LoginData.GetType());
        // After this, indexNum points at the first of LoginData.Count per-day flag bytes.
        indexNum += LoginDataSize;

		//更新签到数据
		List<bool> signDatas = new List<bool>();
		for (int i = 0; i < LoginData.Count; i++)
        {
			byte doFlag = 0;
			int flagSize = Marshal.SizeOf(typeof(byte));
			byte[] flagBytes = new byte[flagSize];
			Array.Copy(recvbuf, indexNum, flagBytes, 0, flagSize);
			doFlag = (byte)CLIENT_PROTOCOL_DEFINE.BytesToStruct(flagBytes, doFlag.GetType());
			indexNum += flagSize;
            // Each flag is stored under its day index together with the shared LoginTime from the
            // struct.
            RoleDailySignInData.Instance().SetData((ushort)i, doFlag, LoginData.LoginTime);
        }
        // Called after the loop so the closed state and time are applied once all day flags are
        // set.
        RoleDailySignInData.Instance().SetTimeData(LoginData.IsClose > 0, LoginData.LoginTime);
    }

    // 随机钻石礼包
    public void HandleGSTAckActBodyDiamondRand(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckActBodyDiamondRand info = new GSTAckActBodyDiamondRand();
        info = (GSTAckActBodyDiamondRand)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());
        if (info.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTAckActBodyDiamondRand Not Right");
            return;
        }
        int indexNum = Marshal.SizeOf(info);
        // Each entry is a 4-byte int id followed by a TDiamondRand struct, and both advance
        // indexNum. The decoded values are not stored anywhere.
        for (int i = 0; i < info.Count; i++)
        {
            int id = 0;
            int idNum = Marshal.SizeOf(typeof(int));
            byte[] idBytes = new byte[idNum];
            Array.Copy(recvbuf, indexNum, idBytes, 0, idNum);
            id = (int)CLIENT_PROTOCOL_DEFINE.BytesToStruct(idBytes, id.GetType());
            indexNum += idNum;

			TDiamondRand message = new TDiamondRand();
            int messageSize = Marshal.SizeOf(typeof(TDiamondRand));
            byte[] messageBytes = new byte[messageSize];
            Array.Copy(recvbuf, indexNum, messageBytes, 0, messageSize);
            message = (TDiamondRand)CLIENT_PROTOCOL_DEFINE.BytesToStruct(messageBytes, message.GetType());
            indexNum += messageSize;
		}
    }

    //返回体力恢复
    public void HandleGSTAckActBodyApRecover(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckActBodyApRecover info = new GSTAckActBodyApRecover();
        info = (GSTAckActBodyApRecover)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());
        if (info.msgNote.uMsgErrno != 0)
        {
            Debuger.LogWarning("HandleGSTAckActBodyApRecover Not Right");
            return;
        }

        List<TApRecover> apRecovers = new List<TApRecover>();
        int indexNum = Marshal.SizeOf(info);
        // Records are collected in buffer order; a Count of 0 passes an empty list to SetData.
        for (int i = 0; i < info.Count; i++)
        {
            TApRecover message = new TApRecover();
            int messageSize = Marshal.SizeOf(typeof(TApRecover));
            byte[] messageBytes = new byte[messageSize];
            Array.Copy(recvbuf, indexNum, messageBytes, 0, messageSize);
            message = (TApRecover)CLIENT_PROTOCOL_DEFINE.BytesToStruct(messageBytes, message.GetType());
            indexNum += messageSize;
            apRecovers.Add(message);
        }
        // The recovery list is handed over in a single call after parsing completes.
        DBAPRecoverData.Instance().SetData(apRecovers);
    }

    // 首冲数据
    public void HandleGSTAckFirstChargeConf(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckFirstChargeConf info = new GSTAckFirstChargeConf();
        info = (GSTAckFirstChargeConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, info.GetType());
        if (info.msgNote.uMsgErrno != 0)
        {
            // The warning text names the stamina recovery handler even though this handler
            // processes first-charge data.
            Debuger.LogWarning("HandleGSTAckActBodyApRecover Not Right");
            return;
        }
        int indexNum = Marshal.SizeOf(info);
        DBRewardRuleData rewardData = new DBRewardRuleData();
        // The first-charge rewards are stored as a single rule under ID 0.
        rewardData.ID = 0;
        List<TAward> list = new List<TAward>();
        for (int i = 0; i < info.count; i++)
        {
            TAward message = new TAward();
            int messageSize = Marshal.SizeOf(typeof(TAward));
            byte[] messageBytes = new byte[messageSize];
            Array.Copy(recvbuf, indexNum, messageBytes, 0, messageSize);
            message = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(messageBytes, message.GetType());
            indexNum += messageSize;
            list.Add(message);

            DBRewardRuleItemData itemData = _tAwardToDBRewardRuleItemData(message);
            // Only awards with a nonzero type become rule items, while every raw TAward is still
            // added to the local list.
            if (itemData.type > 0)
                rewardData.ruleList.Add(itemData);
        }

        // The rule is registered before the first-charge flag is set from the header's
        // firstChargeFlag field.
        DBRewrdClass.Instance().SetData(rewardData.ID, rewardData);
        RoleFirstCharge.Instance().SetData(info.firstChargeFlag);
    }
}
