/*
 * Decodes server replies and notices about activities and purchasable packages from raw byte
 * buffers, then hands the results to client data managers and windows. Each handler maps the
 * fixed-size header at the start of the buffer with CLIENT_PROTOCOL_DEFINE.BytesToStruct and
 * checks its error number. It then walks any variable-length tail from Marshal.SizeOf of that
 * header, moving one offset forward through _TryCopy or manual Array.Copy slices. Reads must
 * follow the order the server wrote the fields, because each read position depends on the sizes of
 * all earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public partial class ClientProtocolMgr
{
	/// <summary>
	/// 处理GSAckDoActivity
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleGSAckDoActivity(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSAckDoActivity gsacDoActivity = new GSAckDoActivity();
		// The header struct sits at offset 0 of recvbuf, so BytesToStruct maps it straight from
		// the buffer; its marshalled size is reused below as the start of any payload that follows
		// it.
		gsacDoActivity = (GSAckDoActivity)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, gsacDoActivity.GetType());
        Debuger.Log("HandleGSAckDoActivity============================================a=====start:" + gsacDoActivity.msgNote.uMsgErrno + "," + gsacDoActivity.actiType);
		// Error number 0 means success: the switch reads whatever payload follows the header for
		// this activity type. Any nonzero value skips the payload entirely and falls into the
		// chain of error checks after the switch.
		if (gsacDoActivity.msgNote.uMsgErrno == 0)
		{
			switch (gsacDoActivity.actiType)
			{
				// Recovery success carries no extra payload; only the data singleton is told.
				case (uint)GSActivitySpecificID.eAWS_RECOVER:
					RoleApRecoverData.Instance().ExecSuccess();
					break;

				case (uint)GSActivitySpecificID.eAWS_LIMITPACKAGE:
					// The limit-package reply carries one uint right after the header, the key of
					// the bought package, which is handed to the success callback.
					int indexLIMITPACKAGE = Marshal.SizeOf(gsacDoActivity);
					uint keyIDlimitPackage = 0;
					_TryCopy(recvbuf, ref indexLIMITPACKAGE, ref keyIDlimitPackage);
					RoleLimitPackageConfManager.Instance().ExecSuccessCallBack(keyIDlimitPackage);
					break;

				case (uint)GSActivitySpecificID.eAWS_FIRSTPACKAGE:
					// The first-charge callback takes a status code: 0 is passed here on success,
					// while the INVALID_STATE and INVALID_SERVER branches further down pass 1 and
					// 2 to the same method.
					RoleFirstCharge.Instance().ExecCallBack(0);
					break;

				case (uint)GSActivitySpecificID.eAWS_DrawCard:
					int indexDrawCard = Marshal.SizeOf(gsacDoActivity);
					uint keyIDDrawCard = 0;
					// Only one uint follows the header for this draw type, and that same value is
					// passed as both arguments of ExecGotMSG.
					_TryCopy(recvbuf, ref indexDrawCard, ref keyIDDrawCard);
					RoleDrawCardData.Instance().ExecGotMSG(keyIDDrawCard, keyIDDrawCard);

					break;

				case (uint)GSActivitySpecificID.eAWS_DrawCard1:
					int indexDrawCard1 = Marshal.SizeOf(gsacDoActivity);
					uint keyIDDrawCard1 = 0;
					uint resultDrawCard1 = 0;
					// Two uints follow the header, key first and result second; both reads share
					// indexDrawCard1, which relies on _TryCopy moving the offset past each value,
					// so swapping the calls would swap the values.
					_TryCopy(recvbuf, ref indexDrawCard1, ref keyIDDrawCard1);
					_TryCopy(recvbuf, ref indexDrawCard1, ref resultDrawCard1);

					RoleDrawCardData.Instance().ExecGotMSG(keyIDDrawCard1, resultDrawCard1);
					break;

				case (uint)GSActivitySpecificID.eAWS_CumulativeReward:
					uint result = 0;
					int index = Marshal.SizeOf(gsacDoActivity);
					// One uint after the header is the value handed to IncValue.
					_TryCopy(recvbuf, ref index, ref result);
					// The claim is counted under the panel's type, where its row reads it.
					RoleCumulativeReward.Instance().IncValue((int)ActivitiesWnd.ActivitiesWndStatus.eAWS_Cumulative, result);

					break;
				case (uint)GSActivitySpecificID.eAWS_MONTHCARD:
					int indexMONTHCARD = Marshal.SizeOf(gsacDoActivity);
					byte taskID = 0;
					// Month-card replies carry two single bytes after the header, task ID first
					// and day ID second, read in that order from the same offset.
					_TryCopy(recvbuf, ref indexMONTHCARD, ref taskID);
					byte dayID = 0;
					_TryCopy(recvbuf, ref indexMONTHCARD, ref dayID);
					RoleMonthCard.Instance().SetData(taskID, dayID);
					break;

                case (uint)GSActivitySpecificID.eAWS_MONTHCARD2:
                    // Same two-byte layout and same SetData target as the MONTHCARD case above.
                    int indexMonthCard2 = Marshal.SizeOf(gsacDoActivity);
                    byte _taskID = 0;
                    _TryCopy(recvbuf, ref indexMonthCard2, ref _taskID);
                    byte _dayID = 0;
                    _TryCopy(recvbuf, ref indexMonthCard2, ref _dayID);
                    RoleMonthCard.Instance().SetData(_taskID, _dayID);
                    break;

				case (uint)GSActivitySpecificID.eAWS_TURNABLE:
					int indexTURNCARD = Marshal.SizeOf(gsacDoActivity);
					byte resultCount = 0;
					// Turntable results are a one-byte count N followed by N one-byte entries; for
					// example a count of 3 consumes 4 bytes after the header and yields a
					// 3-element array. A count of 0 gives an empty array and no further reads.
					_TryCopy(recvbuf, ref indexTURNCARD, ref resultCount);
					byte[] arrayDBID = new byte[resultCount];
					for (int i = 0; i < resultCount; ++i)
					{
						_TryCopy(recvbuf, ref indexTURNCARD, ref arrayDBID[i]);
					}
                    // The header's seqID selects which turntable is updated; the draw counter is
                    // raised by the number of results before the results themselves are stored.
                    TurntableData.Instance.IncTurnCardTime((int)gsacDoActivity.seqID, resultCount);
                    TurntableData.Instance.SetCardResult((int)gsacDoActivity.seqID, resultCount, arrayDBID);
					break;

				case (uint)GSActivitySpecificID.eAWS_RECHARGE:
					//充值（非无数）
					int index2 = Marshal.SizeOf(gsacDoActivity);
					uint result2 = 0;
					// Single-recharge success: one uint after the header, added under the panel
					// status used by the single-recharge view.
					_TryCopy(recvbuf, ref index2, ref result2);
					RoleSingleRecharge.Instance().IncValue((int)ActivitiesWnd.ActivitiesWndStatus.eAWS_SingleRecharge, result2);

					break;

				case (uint)GSActivitySpecificID.eAWS_ALLCONSUME:
					//累计消费（非无数）
					int index3 = Marshal.SizeOf(gsacDoActivity);
					uint result3 = 0;
					// Cumulative-consume success uses the same one-uint layout, added under its
					// own panel status.
					_TryCopy(recvbuf, ref index3, ref result3);
					RoleCumulativeConsume.Instance().IncValue((int)ActivitiesWnd.ActivitiesWndStatus.eAWS_CumulativeConsume, result3);

					break;

				case (uint)GSActivitySpecificID.eAWS_PROPSTORE:
					//道具商店（非无数）
					int index4 = Marshal.SizeOf(gsacDoActivity);
					uint result4 = 0;
					// The prop store callback is keyed by the activity ID itself rather than by a
					// panel status.
					_TryCopy(recvbuf, ref index4, ref result4);
					RolePropStore.Instance().ExecSuccessCallBack((int)GSActivitySpecificID.eAWS_PROPSTORE, result4);

					break;

				case (uint)GSActivitySpecificID.eAWS_ProgressiveDrawCard:

					int index5 = Marshal.SizeOf(gsacDoActivity);
					uint keyIDProgressiveDrawCard = 0;
					// The header's seqID picks the progressive draw activity and one uint key
					// follows the header; both are logged as a warning before dispatch.
					_TryCopy(recvbuf, ref index5, ref keyIDProgressiveDrawCard);
					Debuger.LogWarning("eAWS_ProgressiveDrawCard type:type" + gsacDoActivity.seqID + ",key:" + keyIDProgressiveDrawCard);
					RoleProgressiveDrawCardData.Instance().ExecGotMSG((int)gsacDoActivity.seqID, keyIDProgressiveDrawCard);

					break;
				case (uint)GSActivitySpecificID.eAWS_Recharge2:

					// No payload is read here: the waiting window is closed first, then the
					// double-recharge component shows its reward only when both the activities
					// window and that component exist.
					WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
					if (waitingWnd.IsOpen())
					{
						GameApp.GetUIManager().CloseWnd("WaitingWnd");
					}
					ActivitiesWnd wnd = GameApp.GetUIManager().GetWnd("ActivitiesWnd") as ActivitiesWnd;
					if (wnd != null)
					{
						if (wnd._rechargeDoubleComponent != null)
						{
							wnd._rechargeDoubleComponent.ShowReward();
						}
					}
					break;
				case (uint)GSActivitySpecificID.eAWS_Recharge1:

					// The static instance is checked so the reply does nothing when no weekend
					// recharge component is present.
					if (WeekendRechargeComponent.Instance != null)
					{
						WeekendRechargeComponent.Instance.ReciveGetThisDay();
					}
					break;
				// Activity types not listed above are accepted on success without any action.
				default:

					break;
			}
		}
		else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_FIRSTPACKAGEHaveGot)
		{
			// These errno branches are tested before any actiType branch, so each of these codes
			// is handled the same way for every activity type, and the per-activity callbacks
			// further down only receive codes not matched here. The first-package branches close
			// the waiting window and then pass a message key string directly to
			// PopNotifyMessageWnd.
			if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
			{
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}
			GameApp.GetUIManager().PopNotifyMessageWnd("29268", true, null);
		}
		else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_FIRSTPACKAGEBuyTimeLimit)
		{
			if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
			{
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}
			GameApp.GetUIManager().PopNotifyMessageWnd("29269", true, null);
		}
		else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_FIRSTPACKAGENOTORDER)
		{
			if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
			{
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}
			GameApp.GetUIManager().PopNotifyMessageWnd("29270", true, null);
		}
		else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.INVALID_STATE)
		{
			// INVALID_STATE and INVALID_SERVER become status 1 and 2 for the first-charge
			// callback, the one that gets 0 on success.
			RoleFirstCharge.Instance().ExecCallBack(1);
		}
		else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.INVALID_SERVER)
		{
			RoleFirstCharge.Instance().ExecCallBack(2);
		}
		else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.MONEY_NOT_ENOUGH)
		{
			// From here the general codes only show a message; no data manager is called and the
			// waiting window is not touched.
			GameApp.GetUIManager().PopNotifyMessageWnd("29199", true, null);
		}
		else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.TICKET_NOT_ENOUGH)
		{
			//召唤符不足
			GameApp.GetUIManager().PopNotifyMessageWnd("29252", true, null);
		}
		else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.RECEIVED_ALREADY)
		{
			//奖励已经领取过
			GameApp.GetUIManager().PopNotifyMessageWnd("29253", true, null);
		}
		else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.TICKET_NOT_ENOUGH2)
		{
			// 道具不足
			GameApp.GetUIManager().PopNotifyMessageWnd("29254", true, null);
		}
		else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.InValidTransforID)
		{
			// This is the last code-based branch; every later branch selects by activity type
			// instead.
			GameApp.GetUIManager().PopNotifyMessageWnd("29255", true, null);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_LIMITPACKAGE)
		{
			// Any remaining error code for a limit package is forwarded unchanged to the manager's
			// failure callback.
			RoleLimitPackageConfManager.Instance().ExecCallBack(gsacDoActivity.msgNote.uMsgErrno);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_DrawCard)
		{
			Debuger.Log("eAWS_DrawCard:" + gsacDoActivity.msgNote.uMsgErrno);
			// Both draw-card types report failures through the same RoleDrawCardData callback.
			RoleDrawCardData.Instance().ExecCallBack(gsacDoActivity.msgNote.uMsgErrno);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_DrawCard1)
		{
			Debuger.Log("eAWS_DrawCard:" + gsacDoActivity.msgNote.uMsgErrno);
			RoleDrawCardData.Instance().ExecCallBack(gsacDoActivity.msgNote.uMsgErrno);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_CumulativeReward)
		{
			Debuger.Log("eAWS_DrawCard:" + gsacDoActivity.msgNote.uMsgErrno);
			// The cumulative reward callback receives the activity type along with the error
			// number.
			RoleCumulativeReward.Instance().ExecCallBack((int)gsacDoActivity.actiType, gsacDoActivity.msgNote.uMsgErrno);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_MONTHCARD)
		{
			Debuger.Log("eAWS_DrawCard:" + gsacDoActivity.msgNote.uMsgErrno);
			// Month-card failures pass the raw error number to its callback.
			RoleMonthCard.Instance().ExecCallBack(gsacDoActivity.msgNote.uMsgErrno);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_TURNABLE)
		{
			// For turntable failures, known codes fetch their text from the UILocal localization
			// table before display; an unmatched code shows no message.
			if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_DRAWCARDNotOpen)
			{
				string content = GameApp.GetLocalization().GetText("UILocal", "50200");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.ERROR_CODE_ADD_VALUE_FAILED)
			{
				///添加道具失败
				string content = GameApp.GetLocalization().GetText("UILocal", "30716");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);

			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNABLEChangeTaskFailure)
			{
				///任务失败
				string content = GameApp.GetLocalization().GetText("UILocal", "50226");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);

			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNTABLENotFirstDraw)
			{
				///第一次一键抽卡

				string content = GameApp.GetLocalization().GetText("UILocal", "50209");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);

			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNTABLENoCardTime)
			{
				///是否有剩余次数

				string content = GameApp.GetLocalization().GetText("UILocal", "50210");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);

			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNTABLENoEnough)
			{
				///召唤符数量不足
				string content = GameApp.GetLocalization().GetText("UILocal", "50211");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
			}

			// Runs for every turntable failure, matched code or not, storing a result with count 0
			// and a null array for that seqID.
			TurntableData.Instance.SetCardResult((int)gsacDoActivity.seqID, 0, null);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_RECHARGE)
		{
			//充值（非无数） 
			Debuger.Log("eAWS_SingleRecharge:" + gsacDoActivity.msgNote.uMsgErrno);
			// Single recharge, cumulative consume, prop store, progressive draw and recovery
			// failures each pass the raw error number to their own callback, after a log line.
			RoleSingleRecharge.Instance().ExecCallBack(gsacDoActivity.msgNote.uMsgErrno);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_ALLCONSUME)
		{
			//累计消费（非无数）
			Debuger.Log("eAWS_SingleRecharge:" + gsacDoActivity.msgNote.uMsgErrno);
			RoleCumulativeConsume.Instance().ExecCallBack(gsacDoActivity.msgNote.uMsgErrno);
		}

		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_PROPSTORE)
		{
			//道具商店（非无数）

			Debuger.Log("eAWS_SingleRecharge:" + gsacDoActivity.msgNote.uMsgErrno);
			// As in the success path, the prop store is keyed by the activity ID itself.
			RolePropStore.Instance().ExecCallBack((int)GSActivitySpecificID.eAWS_PROPSTORE, gsacDoActivity.msgNote.uMsgErrno);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_ProgressiveDrawCard)
		{
			Debuger.Log("eAWS_DrawCard:" + gsacDoActivity.msgNote.uMsgErrno);
			RoleProgressiveDrawCardData.Instance().ExecCallBack(gsacDoActivity.msgNote.uMsgErrno);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_RECOVER)
		{
			Debuger.Log("eAWS_DrawCard:" + gsacDoActivity.msgNote.uMsgErrno);
			RoleApRecoverData.Instance().ExecCallBack(gsacDoActivity.msgNote.uMsgErrno);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_MONTHCARD2)
		{
			// Second month-card failures ignore the specific code: the waiting window is closed
			// and one fixed message key is shown.
			WaitingWnd waitingWnd2 = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if (waitingWnd2.IsOpen())
			{
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}
			GameApp.GetUIManager().PopNotifyMessageWnd("28129", true, null);
		}
		else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_Recharge2)
		{
            // Recharge2 failures show a localized message for known codes first and close the
            // waiting window afterwards.
            if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_DRAWCARDNotOpen)
			{
				string content = GameApp.GetLocalization().GetText("UILocal", "50200");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_Recharge2IsNotRecharge)
			{
				//未充值
				string content = GameApp.GetLocalization().GetText("UILocal", "60031");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_Recharge2HasGot)
			{
				//已领取
				string content = GameApp.GetLocalization().GetText("UILocal", "60030");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNABLEChangeTaskFailure)
			{
				///任务失败
				string content = GameApp.GetLocalization().GetText("UILocal", "50226");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNTABLENotFirstDraw)
			{
				///第一次一键抽卡
				string content = GameApp.GetLocalization().GetText("UILocal", "50209");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNTABLENoCardTime)
			{
				///是否有剩余次数
				string content = GameApp.GetLocalization().GetText("UILocal", "50210");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
			}
			else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNTABLENoEnough)
			{
				///召唤符数量不足
				string content = GameApp.GetLocalization().GetText("UILocal", "50211");
				GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
			}
			// The waiting window is closed for every Recharge2 failure, whether or not a message
			// was shown.
			WaitingWnd waitingWnd1 = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if (waitingWnd1.IsOpen())
			{
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}
        }
        else if (gsacDoActivity.actiType == (uint)GSActivitySpecificID.eAWS_TurntableSpecial)
        {
            // The special turntable uses the same code-to-message table as the Recharge2 branch
            // above.
            if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_DRAWCARDNotOpen)
            {
                string content = GameApp.GetLocalization().GetText("UILocal", "50200");
                GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            }
            else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_Recharge2IsNotRecharge)
            {
                //未充值
                string content = GameApp.GetLocalization().GetText("UILocal", "60031");
                GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            }
            else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_Recharge2HasGot)
            {
                //已领取
                string content = GameApp.GetLocalization().GetText("UILocal", "60030");
                GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            }
            else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNABLEChangeTaskFailure)
            {
                ///任务失败
                string content = GameApp.GetLocalization().GetText("UILocal", "50226");
                GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            }
            else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNTABLENotFirstDraw)
            {
                ///第一次一键抽卡
                string content = GameApp.GetLocalization().GetText("UILocal", "50209");
                GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            }
            else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNTABLENoCardTime)
            {
                ///是否有剩余次数
                string content = GameApp.GetLocalization().GetText("UILocal", "50210");
                GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            }
            else if (gsacDoActivity.msgNote.uMsgErrno == (uint)GSErrorCode.errCodeDocknta_TURNTABLENoEnough)
            {
                ///召唤符数量不足
                string content = GameApp.GetLocalization().GetText("UILocal", "50211");
                GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            }
            // As for Recharge2, the waiting window closes after any message, for every code.
            WaitingWnd waitingWnd1 = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (waitingWnd1.IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }
        }
	}

	/// <summary>
	/// 处理GSTAckLimitPackageConf
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleGSTAckLimitPackageConf(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSTAckLimitPackageConf gstalimitPackageConf = new GSTAckLimitPackageConf();
		// The configuration header is mapped from offset 0; its count field gives the number of
		// package bodies that follow.
		gstalimitPackageConf = (GSTAckLimitPackageConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, gstalimitPackageConf.GetType());
		// A nonzero error only logs a warning; no configuration is stored in that case.
		if (gstalimitPackageConf.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("HandleGSTAckLimitPackageConf Not Right");
		}
		else
		{
			int index = Marshal.SizeOf(gstalimitPackageConf);
			List<DBLimitPackageBodyConf> limitPackageConfList = new List<DBLimitPackageBodyConf>();
			// Each body is a fixed LimitPackageBodyConf, then size TAward records, then a one-byte
			// VIP count and that many pairs of uints. For example, with two bodies the second
			// begins at header + sizeof(body) + size1 × sizeof(TAward) + 1 + 8 × vipCount1.
			for (int i = 0; i < gstalimitPackageConf.count; ++i)
			{
				///升级礼包具体内容
				DBLimitPackageBodyConf limitPackageBodyConfData = new DBLimitPackageBodyConf();
				LimitPackageBodyConf limitPackageBodyConf = new LimitPackageBodyConf();

				// The fixed body is sliced into its own buffer so BytesToStruct can map it from
				// offset 0.
				int indexBody = Marshal.SizeOf(typeof(LimitPackageBodyConf));
				byte[] recvbufBody = new byte[indexBody];
				// Array.Copy throws if recvbuf is shorter than the layout needs, so a truncated
				// message aborts before SetDataList and nothing from it is stored.
				Array.Copy(recvbuf, index, recvbufBody, 0, indexBody);
				limitPackageBodyConf = (LimitPackageBodyConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbufBody, limitPackageBodyConf.GetType());
				limitPackageBodyConfData.id = limitPackageBodyConf.id;
				limitPackageBodyConfData.Name = limitPackageBodyConf.Name;
				limitPackageBodyConfData.originalCost = limitPackageBodyConf.originalCost;
				limitPackageBodyConfData.discountCost = limitPackageBodyConf.discountCost;
				DBLimitBodyAttrConf dbConf = new DBLimitBodyAttrConf();
				dbConf.monthvip = limitPackageBodyConf.bodyConf.monthvip;
				dbConf.playerlevel = limitPackageBodyConf.bodyConf.playerlevel;
				dbConf.show = limitPackageBodyConf.bodyConf.show;
				dbConf.vip = limitPackageBodyConf.bodyConf.vip;
				dbConf.weekvip = limitPackageBodyConf.bodyConf.weekvip;
				dbConf.lowWeekVIP = limitPackageBodyConf.bodyConf.lowWeekVIP;
				// Eligibility fields are copied one by one into a fresh DBLimitBodyAttrConf before
				// being attached to the body.
				limitPackageBodyConfData.conf = dbConf;
				limitPackageBodyConfData.limitNum = limitPackageBodyConf.limitNum;
				limitPackageBodyConfData.resetTime = limitPackageBodyConf.resetTime;
				// The offset must move past the fixed body before the award records are read.
				index += indexBody;
				// Each award record is always consumed, but awards whose converted type is not
				// above 0 are not added to the list.
				for (int j = 0; j < limitPackageBodyConf.size; ++j)
				{
					TAward rule = new TAward();
					_TryCopy(recvbuf, ref index, ref rule);
					DBRewardRuleItemData one = _tAwardToDBRewardRuleItemData(rule);
					if (one.type > 0)
					{
						limitPackageBodyConfData.AwardList.Add(one);
					}
				}
				limitPackageConfList.Add(limitPackageBodyConfData);

				//更新VIP购买信息
				byte vipUpdateNum = 0;
				// After the awards comes a one-byte count of VIP entries, each a uint ID followed
				// by a uint count; a count of 2 consumes 1 + 2 × 8 bytes.
				_TryCopy(recvbuf, ref index, ref vipUpdateNum);
				for (int v = 0; v < vipUpdateNum; v++)
				{
					//VIPID
					uint vipID = 0;
					_TryCopy(recvbuf, ref index, ref vipID);
					uint vipNum = 0;
					_TryCopy(recvbuf, ref index, ref vipNum);
					// A later pair with the same VIP ID replaces the earlier value.
					limitPackageBodyConfData.VIPENum[vipID] = vipNum;
				}

			}

			// The complete list is handed over in one call only after every body has been decoded.
			DBLimitPackageConfManager.Instance().SetDataList(limitPackageConfList);
		}

	}

	/// <summary>
	/// 处理GSTNtyLimitPackage
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleGSTNtyLimitPackage(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSTNtyLimitPackage gstanotLimitPackage = new GSTNtyLimitPackage();
		gstanotLimitPackage = (GSTNtyLimitPackage)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, gstanotLimitPackage.GetType());
		// A nonzero error logs a warning and nothing is updated.
		if (gstanotLimitPackage.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("HandleGSTAckActBodyApRecover Not Right");
		}
		else
		{
			// The tail is count pairs of uints, begin level then config ID; with count 2 the reads
			// start at header + 0, + 4, + 8 and + 12.
			int index = Marshal.SizeOf(gstanotLimitPackage);
			for (int i = 0; i < gstanotLimitPackage.count; ++i)
			{
				uint BeginLevel = 0;
				int indexBeginLevel = Marshal.SizeOf(typeof(uint));
				// Each uint is sliced into its own 4-byte buffer and mapped with BytesToStruct,
				// then the offset moves by that size.
				byte[] recvbufBeginLevel = new byte[indexBeginLevel];
				Array.Copy(recvbuf, index, recvbufBeginLevel, 0, indexBeginLevel);
				BeginLevel = (uint)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbufBeginLevel, BeginLevel.GetType());
				index += indexBeginLevel;

				uint ConfId = 0;
				int indexConfId = Marshal.SizeOf(typeof(uint));
				byte[] recvbufConfId = new byte[indexConfId];
				Array.Copy(recvbuf, index, recvbufConfId, 0, indexConfId);
				ConfId = (uint)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbufConfId, ConfId.GetType());
                index += indexConfId;
                // Each pair is pushed as soon as it is decoded, so if Array.Copy throws on a
                // truncated buffer, the pairs before it are already stored.
                RoleLimitPackageConfManager.Instance().SetData(BeginLevel, ConfId);
			}
		}
	}

	/// <summary>
	/// 处理GSTAckSpecialPackageSingleConf
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleGSTAckSpecialPackageSingleConf(byte[] recvbuf, int indent, NetSocket socket)
	{
		SpecialPackageSingleConf specialPackageSingleConf = new SpecialPackageSingleConf();
		specialPackageSingleConf = (SpecialPackageSingleConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, specialPackageSingleConf.GetType());
		// A nonzero error only logs a warning and stores nothing.
		if (specialPackageSingleConf.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("HandleGSTAckSpecialPackageSingleConf Not Right");
		}
		else
		{
			DBSpecialPackageSingleConf specialPackageSingleConfData = new DBSpecialPackageSingleConf();
			// Price, earnings and eligibility fields are copied straight from the fixed header.
			specialPackageSingleConfData.buycost = specialPackageSingleConf.buycost;
			specialPackageSingleConfData.earncion = specialPackageSingleConf.earncion;
			specialPackageSingleConfData.conf.vip = specialPackageSingleConf.Conf.vip;
			specialPackageSingleConfData.conf.weekvip = specialPackageSingleConf.Conf.weekvip;
			specialPackageSingleConfData.conf.monthvip = specialPackageSingleConf.Conf.monthvip;
			specialPackageSingleConfData.conf.playerlevel = specialPackageSingleConf.Conf.playerlevel;
			specialPackageSingleConfData.conf.show = specialPackageSingleConf.Conf.show;
			// The tail holds count uint card IDs, then one SpecialPackageSingleRank block, then
			// Count rank rows, each followed by its own awards.
			int index = Marshal.SizeOf(specialPackageSingleConf);
			for (int i = 0; i < specialPackageSingleConf.count; ++i)
			{
				uint showCardId = 0;
				_TryCopy(recvbuf, ref index, ref showCardId);
				specialPackageSingleConfData.ShowCardList.Add(showCardId);
			}

			DBSpecialPackageSingleRank RankTemp = new DBSpecialPackageSingleRank();
			SpecialPackageSingleRank specialPackageSingleRank = new SpecialPackageSingleRank();
			// The rank block is read only after all card IDs, since its position depends on how
			// many there were.
			_TryCopy(recvbuf, ref index, ref specialPackageSingleRank);
			RankTemp.resetTime = specialPackageSingleRank.Resettime;
			RankTemp.scope = specialPackageSingleRank.Scope;
			RankTemp.Show = specialPackageSingleRank.Show;
			for (int j = 0; j < specialPackageSingleRank.Count; ++j)
			{
				DBDrawCardData RankTempSon = new DBDrawCardData();
				SpecialPackageSingleRankRow specialPackageSingleRankRowNow = new SpecialPackageSingleRankRow();
				// Each row gives its top and bottom bounds and the number of award records that
				// follow it.
				_TryCopy(recvbuf, ref index, ref specialPackageSingleRankRowNow);
				RankTempSon.top = specialPackageSingleRankRowNow.top;
				RankTempSon.bottom = specialPackageSingleRankRowNow.bottom;

				for (int l = 0; l < specialPackageSingleRankRowNow.count; ++l)
				{
					TAward rule = new TAward();
					_TryCopy(recvbuf, ref index, ref rule);
					DBRewardRuleItemData oneAwardTmp = _tAwardToDBRewardRuleItemData(rule);
					// Awards whose converted type is not above 0 are consumed but not kept.
					if (oneAwardTmp.type > 0)
					{
						RankTempSon.AwardLlist.Add(oneAwardTmp);
					}

				}
				RankTemp.RankList.Add(RankTempSon);
			}

			specialPackageSingleConfData.RewardsRule = RankTemp;
			// The finished configuration is stored under the activity ID taken from the header.
			DBDrawCardDataManager.Instance().SetData((uint)specialPackageSingleConf.actID, specialPackageSingleConfData);
		}
	}

	/// <summary>
	/// 处理GSTAckSpecialPackageSingle1102Conf
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleGSTAckSpecialPackageSingle1102Conf(byte[] recvbuf, int indent, NetSocket socket)
	{
		SpecialPackageSingleConf specialPackageSingleConf = new SpecialPackageSingleConf();
		// Same message layout and decoding as HandleGSTAckSpecialPackageSingleConf.
		specialPackageSingleConf = (SpecialPackageSingleConf)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, specialPackageSingleConf.GetType());
		if (specialPackageSingleConf.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("HandleGSTAckSpecialPackageSingle1102Conf Not Right");
		}
		else
		{
			DBSpecialPackageSingleConf specialPackageSingleConfData = new DBSpecialPackageSingleConf();
			specialPackageSingleConfData.buycost = specialPackageSingleConf.buycost;
			specialPackageSingleConfData.earncion = specialPackageSingleConf.earncion;
			specialPackageSingleConfData.conf.vip = specialPackageSingleConf.Conf.vip;
			specialPackageSingleConfData.conf.weekvip = specialPackageSingleConf.Conf.weekvip;
			specialPackageSingleConfData.conf.monthvip = specialPackageSingleConf.Conf.monthvip;
			specialPackageSingleConfData.conf.playerlevel = specialPackageSingleConf.Conf.playerlevel;
			specialPackageSingleConfData.conf.show = specialPackageSingleConf.Conf.show;
			int index = Marshal.SizeOf(specialPackageSingleConf);
			for (int i = 0; i < specialPackageSingleConf.count; ++i)
			{
				uint showCardId = 0;
				_TryCopy(recvbuf, ref index, ref showCardId);
				specialPackageSingleConfData.ShowCardList.Add(showCardId);
			}

			DBSpecialPackageSingleRank RankTemp = new DBSpecialPackageSingleRank();
			SpecialPackageSingleRank specialPackageSingleRank = new SpecialPackageSingleRank();
			_TryCopy(recvbuf, ref index, ref specialPackageSingleRank);
			RankTemp.resetTime = specialPackageSingleRank.Resettime;
			RankTemp.scope = specialPackageSingleRank.Scope;
			RankTemp.Show = specialPackageSingleRank.Show;
			for (int j = 0; j < specialPackageSingleRank.Count; ++j)
			{
				DBDrawCardData RankTempSon = new DBDrawCardData();
				SpecialPackageSingleRankRow specialPackageSingleRankRowNow = new SpecialPackageSingleRankRow();
				_TryCopy(recvbuf, ref index, ref specialPackageSingleRankRowNow);
				RankTempSon.top = specialPackageSingleRankRowNow.top;
				RankTempSon.bottom = specialPackageSingleRankRowNow.bottom;

				for (int l = 0; l < specialPackageSingleRankRowNow.count; ++l)
				{
					TAward rule = new TAward();
					_TryCopy(recvbuf, ref index, ref rule);
					DBRewardRuleItemData oneAwardTmp = _tAwardToDBRewardRuleItemData(rule);
					// Unlike the handler above, every decoded award is added here, including those
					// with a type of 0 or less.
					RankTempSon.AwardLlist.Add(oneAwardTmp);

				}
				RankTemp.RankList.Add(RankTempSon);
			}

			specialPackageSingleConfData.RewardsRule = RankTemp;
			// Stored under the fixed key 15 instead of the header's actID.
			DBDrawCardDataManager.Instance().SetData(15u, specialPackageSingleConfData);
		}
	}

	/// <summary>
	/// 处理GSTNtySpecPackTopOpenCard
	/// </summary>
	/// <param name="recvbuf"></param>
	/// <param name="indent"></param>
	/// <param name="socket"></param>
	public void HandleGSTNtySpecPackTopOpenCard(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSTNtySpecPackTopOpenCard gstntTopOpensp = new GSTNtySpecPackTopOpenCard();
		gstntTopOpensp = (GSTNtySpecPackTopOpenCard)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, gstntTopOpensp.GetType());
		// A nonzero error only logs a warning.
		if (gstntTopOpensp.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("HandleGSTNtySpecPackTopOpenCard Not Right");
		}
		else
		{
			int index = Marshal.SizeOf(gstntTopOpensp);
			// actiType is compared as a byte; any type other than the three cases below is ignored
			// without reading the tail.
			switch (gstntTopOpensp.actiType)
			{
				case (byte)GSActivitySpecificID.eAWS_DrawCard:
					List<RoleDrawCardRewardData> recentOpen = new List<RoleDrawCardRewardData>();
					for (int i = 0; i < gstntTopOpensp.count; ++i)
					{
						LatestOpenCard openCard = new LatestOpenCard();
						// Each LatestOpenCard record supplies a card DB ID and a user name, read
						// back to back from the shared offset.
						_TryCopy(recvbuf, ref index, ref openCard);
						RoleDrawCardRewardData oneTemp = new RoleDrawCardRewardData();
						oneTemp.CardID = openCard.cardDBID;
						oneTemp.Name = openCard.userName;
						recentOpen.Add(oneTemp);
					}
					// The list goes to RoleDrawCardData keyed by the header's actID.
					RoleDrawCardData.Instance().SetRecentDrawed(gstntTopOpensp.actID, recentOpen);
					break;
				case (byte)GSActivitySpecificID.eAWS_ProgressiveDrawCard:
					List<RoleProgressiveDrawCardRewardData> recentOpen1 = new List<RoleProgressiveDrawCardRewardData>();
					for (int i = 0; i < gstntTopOpensp.count; ++i)
					{
						LatestOpenCard openCard = new LatestOpenCard();
						_TryCopy(recvbuf, ref index, ref openCard);
						RoleProgressiveDrawCardRewardData oneTemp = new RoleProgressiveDrawCardRewardData();
						oneTemp.CardID = openCard.cardDBID;
						oneTemp.Name = openCard.userName;
						recentOpen1.Add(oneTemp);
					}
					// Progressive draws use the same record layout but a separate data singleton
					// and row type.
					RoleProgressiveDrawCardData.Instance().SetRecentDrawed(gstntTopOpensp.actID, recentOpen1);
					break;
				case (byte)GSActivitySpecificID.eAWS_TURNABLE:
					// The pop list for this actID is cleared first, so afterwards it holds only
					// this notice's entries.
					TurntableData.Instance.ClearPopMsgList((int)gstntTopOpensp.actID);
					for (int i = 0; i < gstntTopOpensp.count; ++i)
					{
						TurntablePopMsg popMsg = new TurntablePopMsg();
						// Each pop record is fixed-size, sliced into its own buffer and mapped
						// from offset 0, and the offset then moves by that size.
						int indexOne = Marshal.SizeOf(popMsg);
						byte[] recvbufOne = new byte[indexOne];
						Array.Copy(recvbuf, index, recvbufOne, 0, indexOne);
						popMsg = (TurntablePopMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbufOne, popMsg.GetType());
						index += indexOne;

						// The localized text is used as a format string with the user name as {0}
						// and the item name as {1}; if it comes back empty, records are still
						// consumed but no message is added.
						string strFormat = GameApp.GetLocalization().GetText("UILocal", "60017");
						if (!string.IsNullOrEmpty(strFormat))
						{
							string strMsg = string.Format(strFormat, popMsg.mUserName, popMsg.mItemName);
							TurntableData.Instance.AddPopMsgItem((int)gstntTopOpensp.actID, strMsg);
						}
					}
					// Listeners are told once, after all entries have been added.
					TurntableData.Instance.DelegateUpdatePopMsg((int)gstntTopOpensp.actID);
					break;
			}
		}
	}

	/// <summary>
	/// Same LatestOpenCard layout as the draw-card case above, but the header's actiType and actID
	/// are not consulted.
	/// </summary>
	public void HandleGSTNtySpecPack1102TopOpenCard(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSTNtySpecPackTopOpenCard gstntTopOpensp = new GSTNtySpecPackTopOpenCard();
		gstntTopOpensp = (GSTNtySpecPackTopOpenCard)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, gstntTopOpensp.GetType());
		if (gstntTopOpensp.msgNote.uMsgErrno != 0)
		{
			Debuger.LogWarning("HandleGSTNtySpecPack1102TopOpenCard Not Right");
		}
		else
		{
			int index = Marshal.SizeOf(gstntTopOpensp);
			List<RoleDrawCardRewardData> recentOpen = new List<RoleDrawCardRewardData>();
			for (int i = 0; i < gstntTopOpensp.count; ++i)
			{
				LatestOpenCard openCard = new LatestOpenCard();
				_TryCopy(recvbuf, ref index, ref openCard);
				RoleDrawCardRewardData oneTemp = new RoleDrawCardRewardData();
				oneTemp.CardID = openCard.cardDBID;
				oneTemp.Name = openCard.userName;
				recentOpen.Add(oneTemp);
			}
			// The recent-draw list is always stored under the fixed key 15.
			RoleDrawCardData.Instance().SetRecentDrawed(15u, recentOpen);
		}
	}
}
