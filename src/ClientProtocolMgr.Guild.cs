/*
 * Handles the game server's replies to guild requests: join applications, member management, guild
 * info edits, donations, the guild boss team and attacks, damage rewards, rankings, the guild
 * shop, and the boss drop lists and queue. Each handler converts the received bytes into a fixed
 * header struct with CLIENT_PROTOCOL_DEFINE.BytesToStruct and clears the waiting indicator with
 * CommonFunc.SimplyWaiting(false). It then checks msgNote.uMsgErrno against a chain of specific
 * codes, each mapped to a localization key for a notice, and any other nonzero code falls back to
 * key 148 and returns. Only a zero errno reaches the success path, which updates the shared
 * GuildData singleton or refreshes a guild window after testing its Instance and IsOpen or
 * IsClose. Replies that carry a list place fixed-size rows right after the header, and the handler
 * reads them by advancing a byte offset that starts at the header's marshalled size.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Runtime.InteropServices;

public partial class ClientProtocolMgr
{
    /// <summary>
    /// Reply to processing a join application. Each listed errno shows its own key and returns
    /// before any client state changes.
    /// </summary>
    public void HandleAckProcessApplyJoinGuild_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckProcessApplyJoinGuildMsg kAckGS = (GSAckProcessApplyJoinGuildMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckProcessApplyJoinGuildMsg));
        // Called before the errno checks, so every early return below also ends the waiting state.
        CommonFunc.SimplyWaiting(false);
        if (kAckGS.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 207)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("269", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 208)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("270", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 205)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("271", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 201)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 238)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("297", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 247)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("325", true);
            return;
        }
        // Any nonzero errno not listed above falls back to key 148, the same key used for 200.
        if (kAckGS.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

		// Runs only while the manage window is open on its apply-list page. Type 1 shows the key
		// 324 text formatted with m_dayAddMemberCount and m_dayAddMemberRemainCount and raises the
		// cached member count by one, for example from 30 to 31. Any other type shows key 273.
		// Both paths remove the current entry from the window.
		if (GuildManageWnd.Instance != null && GuildManageWnd.Instance.IsClose() == false  && GuildManageWnd.Instance.CurrentWnd == GuildManageWnd.GuildManageWndStatus.eGMWS_APPLY_LIST)
        {
            if (kAckGS.type == 1)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd(string.Format(GameApp.GetLocalization().GetText("TipsLocal", "324"), kAckGS.m_dayAddMemberCount, kAckGS.m_dayAddMemberRemainCount), true);

                // The sum is cast back to ushort, which keeps only its low 16 bits.
                GuildData.Instance().SetGuildMemberCount((ushort)(GuildData.Instance().MyGuildInfo.m_currentMemberCount + 1));
            }
            else
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("273", true);
            }
            GuildManageWnd.Instance.DeleteCurrentApply();
        }
		// This block is independent of the one above. When type is 3 and both windows are open,
		// both blocks run, so key 273 shows first and then key 323.
		if (GuildListWnd.Instance != null && GuildListWnd.Instance.IsClose() == false  && kAckGS.type == 3)
        {
            GuildListWnd.Instance.ReduceApplyNum();
            GameApp.GetUIManager().PopNotifyMessageWnd("323", true);
        }
        
    }
    /// <summary>
    /// Reply to a member-management action identified by m_type. Only errno 0 continues past the
    /// chain below.
    /// </summary>
    public void HandleAckManagerGuildMember_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckManagerGuildMemberMsg kAckGS = (GSAckManagerGuildMemberMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckManagerGuildMemberMsg));
        CommonFunc.SimplyWaiting(false);
        if (kAckGS.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 209)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("276", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 210)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("277", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 211)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("278", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 226)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("279", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 213)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("280", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 214)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 246)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("320", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

		// The manage window is notified before the switch. It therefore receives every m_type,
		// including values that the switch ignores.
		if (GuildManageWnd.Instance != null && GuildManageWnd.Instance.IsOpen() == true)
        {
			GuildManageWnd.Instance.ProcessAfterSuccessManageGuildMember(kAckGS.m_type);
        }

        // Each listed type from 1 to 5 shows key 188. Unlisted types change nothing further.
        switch (kAckGS.m_type)
        {
            case 1:
                GameApp.GetUIManager().PopNotifyMessageWnd("188", true);
                break;
            case 2:
                GameApp.GetUIManager().PopNotifyMessageWnd("188", true);
                break;
            case 3: // 踢出工会
                GameApp.GetUIManager().PopNotifyMessageWnd("188", true);
                // Lowers the cached member count by one. The cast back to ushort keeps only the
                // low 16 bits of the result.
                GuildData.Instance().SetGuildMemberCount((ushort)(GuildData.Instance().MyGuildInfo.m_currentMemberCount - 1));
                break;
            case 4:
                GameApp.GetUIManager().PopNotifyMessageWnd("188", true);
                break;
            case 5: // 退出工会
                
                GameApp.GetUIManager().PopNotifyMessageWnd("188", true);
				// The guild window is closed only if it is currently open.
				if (MyGuildWnd.Instance != null && MyGuildWnd.Instance.IsOpen() == true)
                {
					MyGuildWnd.Instance.CloseWnd();
                }
                // The guild id is reset whether or not the guild window was open.
                GuildData.Instance().MyGuildId = 0;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Reply to a guild info edit. On success nothing changes when the manage window is not open.
    /// </summary>
    public void HandleAckEditGuildInfo_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckEditGuildInfoMsg kAckGS = (GSAckEditGuildInfoMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckEditGuildInfoMsg));
        CommonFunc.SimplyWaiting(false);
        if (kAckGS.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 212)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("281", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 201)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

		// The manage window applies the new info and closes. MyGuildWnd is then shown on its
		// my-guild tab if it was not already open.
		if (GuildManageWnd.Instance != null && GuildManageWnd.Instance.IsOpen() == true)
        {
            GuildManageWnd.Instance.UpdateNewGuildInfo();
            GuildManageWnd.Instance.CloseWnd();

            if (MyGuildWnd.Instance != null && MyGuildWnd.Instance.IsOpen() == true)
            {
                // 无需操作
            }
            else
            {
                GameApp.GetUIManager().OpenWnd("MyGuildWnd", true, true, eUILayer.MaxLayer);
                MyGuildWnd.Instance.SwitchTab(MyGuildWnd.MyGuildWndStatus.eMGWS_MY_GUILD);
            }

            // Runs in both branches. It reads MyGuildWnd.Instance again after any OpenWnd call, so
            // it depends on that call having set the instance.
            MyGuildWnd.Instance.InitMyGuildInfo(GuildData.Instance().MyGuildInfo);
        }
    }

    /// <summary>
    /// Reply to a donation. Success only shows key 288 and stores nothing.
    /// </summary>
    public void HandleAckDonateGuild_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckDonateGuildMsg kAckGS = (GSAckDonateGuildMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckDonateGuildMsg));
        CommonFunc.SimplyWaiting(false);
        if (kAckGS.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 214)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 201)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
            return;
        }

        // Errno 64 shares key 148 with 200 and the fallback, while errnos 10 and 11 below have
        // their own keys.
        if (kAckGS.msgNote.uMsgErrno == 64)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 217)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("287", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 10)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("210", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 11)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("211", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        GameApp.GetUIManager().PopNotifyMessageWnd("288", true);
    }

    /// <summary>
    /// Reply carrying the guild boss id followed by a fixed block of twelve monster records.
    /// </summary>
    public void HandleAckGetGuildBossTeam_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetGuildBossTeamMsg kAckGS = (GSAckGetGuildBossTeamMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckGetGuildBossTeamMsg));
        CommonFunc.SimplyWaiting(false);
        if (kAckGS.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 201)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 228)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        // The boss id is stored before the records are parsed, so it is kept even if a record copy
        // below throws.
        GuildData.Instance().CurrentGuildBossId = kAckGS.m_bossID;

        // Records start right after the marshalled header. For example, with a 40-byte header and
        // 24-byte records, record i is read at offset 40 + 24*i and the last record ends at byte
        // 328. Array.Copy throws if recvbuf is shorter than that.
        int nLength = Marshal.SizeOf(kAckGS);
        int nLength2 = Marshal.SizeOf(typeof(GSAckGuildMonster));
        byte[] monsterBytes = new byte[nLength2];
        // The count of 12 is fixed and is not read from the message. GuildBossInfo must accept
        // indexes 0 through 11.
        for (int i = 0; i < 12; ++i)
        {

            // The new struct only supplies the type for BytesToStruct, and the parse replaces its
            // value.
            GSAckGuildMonster bossMonster = new GSAckGuildMonster();
            Array.Copy(recvbuf, nLength, monsterBytes, 0, nLength2);
            bossMonster = (GSAckGuildMonster)CLIENT_PROTOCOL_DEFINE.BytesToStruct(monsterBytes, bossMonster.GetType());
            GuildData.Instance().GuildBossInfo[i] = bossMonster;
            nLength += nLength2;
        }

		// The window reloads only after all twelve GuildBossInfo slots have been written.
		if(MyGuildWnd.Instance != null && MyGuildWnd.Instance.IsOpen() == true)
			MyGuildWnd.Instance.LoadGuildBossBaseInfo();
    }

    /// <summary>
    /// Reply to a guild boss attack. Errnos 220, 222, 223 and 224 explicitly reuse key 148, and
    /// only errno 0 reaches the battle result.
    /// </summary>
    public void HandleAckATKGuildBoss_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckATKGuildBossMsg kAckGS = (GSAckATKGuildBossMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckATKGuildBossMsg));
        CommonFunc.SimplyWaiting(false);
        if (kAckGS.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 214)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 201)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 218)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("284", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 219)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("285", true);
            return;
        }
        
        if (kAckGS.msgNote.uMsgErrno == 223)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 225)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("286", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 220)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 222)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 224)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        // The whole reply struct goes to BattleResultData. This handler opens no window itself.
        BattleResultData.Instance().SetGuildBossBattleResult(kAckGS);
    }

    /// <summary>
    /// Reply to claiming a guild boss damage reward, identified by m_rewardID.
    /// </summary>
    public void HandleAckGetGuildDamageReward_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetGuildDamageRewardMsg kAckGS = (GSAckGetGuildDamageRewardMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckGetGuildDamageRewardMsg));

        Debuger.Log("HandleAckGetGuildDamageReward_GS" + kAckGS.msgNote.uMsgErrno + " Reward id : " + kAckGS.m_rewardID);

        CommonFunc.SimplyWaiting(false);
        if (kAckGS.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 214)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 201)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
            return;
        }
        
        if (kAckGS.msgNote.uMsgErrno == 227)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 229)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("289", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 230)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("290", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 231)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("291", true);
            return;
        }
        if (kAckGS.msgNote.uMsgErrno == 193)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        //需要把已经领取过的存起来
        GuildData.Instance().FetchedGuildBossReward.Add(kAckGS.m_rewardID);
        // The recalculation follows the Add, so it sees the newly fetched reward id.
        GuildData.Instance().SetRecalculateAvailableBossRewardCount();

        // The window first refreshes mission states, then shows the reward popup, then moves
        // focus. When the window is closed, only GuildData changes.
        if (GuildBossMissionWnd.Instance != null && GuildBossMissionWnd.Instance.IsOpen() == true)
        {
            GuildBossMissionWnd.Instance.RefreshMissionState();

            GuildBossMissionWnd.Instance.PopMissionRewardWnd();

            GuildBossMissionWnd.Instance.MoveFocusToNextMission();
        }
    }

    /// <summary>
    /// Reply with a rank list: a header and then m_count rows, each row followed by three Card
    /// records.
    /// </summary>
    public void HandleAckGetGuildRank_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetGuildRankMsg kAckGS = (GSAckGetGuildRankMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckGetGuildRankMsg));

        Debuger.Log("HandleAckGetGuildRank_GS:"+kAckGS.m_rankFlag+"Count : "+kAckGS.m_count);

        CommonFunc.SimplyWaiting(false);
        if (kAckGS.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 214)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno == 201)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
            return;
        }

        if (kAckGS.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if(GuildBossRankWnd.Instance != null && GuildBossRankWnd.Instance.IsOpen() == true)
        {
            // The rank type is set and the old list cleared before any rows arrive, so the window
            // shows only this reply's rows.
            GuildBossRankWnd.Instance.SetRankType(kAckGS.m_rankFlag);

            // 刷新排行榜信息之前要把之前的清除掉
            GuildBossRankWnd.Instance.ClearRankList();
        }

        // Rows are parsed whether or not the window is open; only the AddRankItem call depends on
        // it. A count of 0 skips parsing entirely.
        if (kAckGS.m_count != 0)
        {
            // Each row occupies one row struct plus three Card structs. For example, with a
            // 32-byte header, 20-byte rows and 12-byte cards, the stride is 20 + 3*12 = 56, so row
            // 0 starts at 32 and row 1 at 88.
            int nLength1 = Marshal.SizeOf(kAckGS);
            int nLength2 = Marshal.SizeOf(typeof(GSAckGuildRankRowMsg));
            byte[] rowBytes = new byte[nLength2];
            int nLength3 = Marshal.SizeOf(typeof(Card));
            byte[] cardBytes = new byte[nLength3];
            // The card array is allocated once and refilled for every row, so each AddRankItem
            // call receives the same array object.
            Card[] arrCards = new Card[3];
            for (int i = 0; i < kAckGS.m_count; ++i)
            {

                GSAckGuildRankRowMsg rankRow = new GSAckGuildRankRowMsg();
                Array.Copy(recvbuf, nLength1, rowBytes, 0, nLength2);
                rankRow = (GSAckGuildRankRowMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(rowBytes, rankRow.GetType());
                nLength1 += nLength2;

                // Each card is read in order right after its row, advancing the shared offset.
                for (int j = 0; j < arrCards.Length; ++j)
                {
                    Array.Copy(recvbuf, nLength1, cardBytes, 0, nLength3);
                    arrCards[j] = (Card)CLIENT_PROTOCOL_DEFINE.BytesToStruct(cardBytes, arrCards[j].GetType());
                    nLength1 += nLength3;
                }

            
                if (GuildBossRankWnd.Instance != null && GuildBossRankWnd.Instance.IsOpen() == true)
                {
                    GuildBossRankWnd.Instance.AddRankItem(rankRow, arrCards);
                }
            }
        }
        //到工会排行带那个界面的时候才请求上周工会会长奖励，不然发错时间了
        if (GuildBossRankWnd.Instance != null 
            && GuildBossRankWnd.Instance.IsOpen() == true 
            && GuildData.Instance().IsLastGuildBossRankAwardFetched == false 
            && GuildData.Instance().LastWeekGuildBossRank > 0)
        {
            // Requested only when the rank window is open, the last-week award is not yet fetched
            // and LastWeekGuildBossRank is above 0. The waiting state is set just before the send,
            // matching the SimplyWaiting(false) that each reply handler here calls first.
            CommonFunc.SimplyWaiting(true);
            GameApp.GetNetManager().SendReqGetLastWeekGuildATKBossRankReward_GS();
            return;
        }
    }

	/// <summary>
	/// Reply to buying a guild shop item identified by m_itemID.
	/// </summary>
	public void HandleAckBuyGuildShopItem_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSAckBuyGuildShopItemMsg kAckGS = (GSAckBuyGuildShopItemMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckBuyGuildShopItemMsg));

		Debuger.Log("HandleAckBuyGuildShopItem_GS" + kAckGS.msgNote.uMsgErrno + " Item id : " + kAckGS.m_itemID);

		CommonFunc.SimplyWaiting(false);
		if (kAckGS.msgNote.uMsgErrno == 200)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno == 214)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno == 201)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno == 232)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}
		if (kAckGS.msgNote.uMsgErrno == 230)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("290", true);
			return;
		}
		if (kAckGS.msgNote.uMsgErrno == 233)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("292", true);
			return;
		}
		if (kAckGS.msgNote.uMsgErrno == 193)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno != 0)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}
		
		// m_itemID is cast to int for the lookup in the local guild database.
		GuildShopItemData itemData = DBManager.GetDBGuild().GetGuildShopItemById((int)kAckGS.m_itemID);

		//  显示物品
		GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
		
		// ActiveRewardWnd is opened before Show is called on its Instance. The window receives the
		// item's name and a one-element list holding its reward rule.
		string itemName = DBRewardRuleManager.GetName(itemData.itemData);
		List<DBRewardRuleItemData> rewardRuleItemList = new List<DBRewardRuleItemData>();
		rewardRuleItemList.Add(itemData.itemData);
		
		ActiveRewardWnd.Instance.Show(
						itemName,
						rewardRuleItemList,
						ActiveRewardWnd.WinStyle.Blue);
	}

    /// <summary>
    /// Reply with the boss drop list for the guild shop: a header with a countdown and m_count
    /// rows.
    /// </summary>
    public void HandleAckViewGuildDropList_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSAckViewGuildDropListMsg kAckGS = (GSAckViewGuildDropListMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckViewGuildDropListMsg));

		Debuger.Log("HandleAckViewGuildDropRow_GS:"+kAckGS.msgNote.uMsgErrno+"Count : "+kAckGS.m_count);

		CommonFunc.SimplyWaiting(false);
		if (kAckGS.msgNote.uMsgErrno == 200)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno == 214)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno == 201)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
			return;
		}
		
		if (kAckGS.msgNote.uMsgErrno != 0)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}
		
		if(GuildShopWnd.Instance != null && GuildShopWnd.Instance.IsOpen() == true)
		{
			// The countdown is set before any rows are added.
			GuildShopWnd.Instance.SetBossDropCountDownHours(kAckGS.m_dropCountDownTime);
		}
		
		if (kAckGS.m_count != 0)
		{
			int nLength1 = Marshal.SizeOf(kAckGS);
			int nLength2 = Marshal.SizeOf(typeof(GSAckViewGuildDropRowMsg));
			byte[] rowBytes = new byte[nLength2];
			// The count is widened to long for the comparison. Each row is passed with its item
			// id, and rows are still parsed when the shop window is closed.
			for (int i = 0; i < (long)kAckGS.m_count; ++i)
			{

				GSAckViewGuildDropRowMsg dropRow = new GSAckViewGuildDropRowMsg();
				Array.Copy(recvbuf, nLength1, rowBytes, 0, nLength2);
				dropRow = (GSAckViewGuildDropRowMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(rowBytes, dropRow.GetType());
				
				if (GuildShopWnd.Instance != null && GuildShopWnd.Instance.IsOpen() == true)
				{
					GuildShopWnd.Instance.AddBossShopItem((int)dropRow.m_itemID, dropRow);
				}
				nLength1 += nLength2;
			}
		}
		
		// Runs after all rows from this reply have been added, including when m_count is 0.
		if (GuildShopWnd.Instance != null && GuildShopWnd.Instance.IsOpen() == true)
		{
			GuildShopWnd.Instance.AddUngotBossShopItems();
		}
	}

	

	/// <summary>
	/// Reply to a drop-queue operation whose kind is given by m_operType.
	/// </summary>
	public void HandleAckMgrGuildDropQueue_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSAckMgrGuildDropQueueMsg kAckGS = (GSAckMgrGuildDropQueueMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckMgrGuildDropQueueMsg));

		Debuger.Log("HandleAckMgrGuildDropQueue_GS" + kAckGS.msgNote.uMsgErrno + " Oper type:" + kAckGS.m_operType + " Item id : " + kAckGS.m_itemID);

		CommonFunc.SimplyWaiting(false);
		if (kAckGS.msgNote.uMsgErrno == 200)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno == 214)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno == 201)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
			return;
		}
		
		if (kAckGS.msgNote.uMsgErrno == 234)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("293", true);
			return;
		}
		if (kAckGS.msgNote.uMsgErrno == 235)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("294", true);
			return;
		}
		if (kAckGS.msgNote.uMsgErrno == 237)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("295", true);
			return;
		}
		if (kAckGS.msgNote.uMsgErrno == 233)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("292", true);
			return;
		}
		if (kAckGS.msgNote.uMsgErrno == 236)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("296", true);
			return;
		}
		if (kAckGS.msgNote.uMsgErrno == 232)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}
		if (kAckGS.msgNote.uMsgErrno == 236)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("296", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno != 0)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}

		// Operation types 0 to 3 each show their own success key. Other types show nothing but
		// still reach the update below.
		if(kAckGS.m_operType == 0)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("298", true);
		}
		else if(kAckGS.m_operType == 1)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("299", true);
		}
		else if(kAckGS.m_operType == 2)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("311", true);
		}
		else if(kAckGS.m_operType == 3)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("319", true);
		}
		// The shop window receives the whole reply for any operation type.
		GuildShopWnd.Instance.UpdateBossShopItemByQueueOpResult(kAckGS);
	}

    /// <summary>
    /// Reply listing the drop queue, with m_queueNum rows after the header.
    /// </summary>
    public void HandleAckViewGuildDropQueue_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		GSAckViewGuildDropQueueMsg kAckGS = (GSAckViewGuildDropQueueMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckViewGuildDropQueueMsg));

        Debuger.Log("HandleAckViewGuildDropQueue_GS:"+kAckGS.msgNote.uMsgErrno+"Queue length : "+kAckGS.m_queueNum);
		
		CommonFunc.SimplyWaiting(false);
		if (kAckGS.msgNote.uMsgErrno == 200)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}
		
		if (kAckGS.msgNote.uMsgErrno == 214)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
			return;
		}
		
		if (kAckGS.msgNote.uMsgErrno == 201)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno == 234)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("293", true);
			return;
		}
		
		if (kAckGS.msgNote.uMsgErrno != 0)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}
		
		if (kAckGS.m_queueNum != 0)
		{
			int nLength1 = Marshal.SizeOf(kAckGS);
			int nLength2 = Marshal.SizeOf(typeof(GSAckGuildDropQueueRowMsg));
			byte[] rowBytes = new byte[nLength2];
			// Each row is passed with its index i, starting at 0. Nothing is cleared here before
			// the rows are added.
			for (int i = 0; i < (long)kAckGS.m_queueNum; ++i)
			{
				
				GSAckGuildDropQueueRowMsg queueRow = new GSAckGuildDropQueueRowMsg();
				Array.Copy(recvbuf, nLength1, rowBytes, 0, nLength2);
				queueRow = (GSAckGuildDropQueueRowMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(rowBytes, queueRow.GetType());
				
				
				if (GuildBossDropQueueWnd.Instance != null && GuildBossDropQueueWnd.Instance.IsOpen() == true)
				{
					GuildBossDropQueueWnd.Instance.AddMemberInQueue(i, queueRow);
				}
				nLength1 += nLength2;
			}
		}
		
	}

	// 查看工会每周掉落
	public void HandleAckViewGuildBossWeekDropList_GS(byte[] recvbuf, int indent, NetSocket socket)
	{
		// Reply with the weekly boss drop list. Its error keys match those of the drop-queue view
		// handler above.
		GSAckViewGuildBossWeekDropListMsg kAckGS = (GSAckViewGuildBossWeekDropListMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckViewGuildBossWeekDropListMsg));

		Debuger.Log("HandleAckViewGuildBossWeekDropList_GS:"+kAckGS.msgNote.uMsgErrno + " count : "+kAckGS.m_count);

		CommonFunc.SimplyWaiting(false);
		if (kAckGS.msgNote.uMsgErrno == 200)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}
		
		if (kAckGS.msgNote.uMsgErrno == 214)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
			return;
		}
		
		if (kAckGS.msgNote.uMsgErrno == 201)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
			return;
		}

		if (kAckGS.msgNote.uMsgErrno == 234)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("293", true);
			return;
		}
		
		if (kAckGS.msgNote.uMsgErrno != 0)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
			return;
		}
		
		// The shared list is cleared only once errno is 0, so a failed reply keeps the previous
		// rows. A zero count leaves the list empty.
		GuildData.Instance().BossWeeklyDropList.Clear();
		
		if (kAckGS.m_count != 0)
		{
			int nLength1 = Marshal.SizeOf(kAckGS);
			int nLength2 = Marshal.SizeOf(typeof(GSAckViewGuildBossWeekDropRowMsg));
			byte[] rowBytes = new byte[nLength2];
			for (int i = 0; i < (long)kAckGS.m_count; ++i)
			{
				
				GSAckViewGuildBossWeekDropRowMsg weekDropRow = new GSAckViewGuildBossWeekDropRowMsg();
				Array.Copy(recvbuf, nLength1, rowBytes, 0, nLength2);
				weekDropRow = (GSAckViewGuildBossWeekDropRowMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(rowBytes, weekDropRow.GetType());
				
				// Rows are stored in GuildData instead of being pushed to a window.
				GuildData.Instance().BossWeeklyDropList.Add(weekDropRow);
				nLength1 += nLength2;
			}
		}
		
		// The window is opened only when it has no instance or is closed. An already open window
		// is left as it is.
		if(GuildBossWeeklyDropWnd.Instance == null || GuildBossWeeklyDropWnd.Instance.IsClose() == true)
		{
			GameApp.GetUIManager().OpenWnd("GuildBossWeeklyDropWnd", true, true, eUILayer.MaxLayer);
		}
	}
}
