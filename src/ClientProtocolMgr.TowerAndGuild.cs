/*
 * Decodes game-server replies about tower climbing, explore step states and guilds, and turns them
 * into client state and window updates. Each handler maps the byte buffer onto a fixed-layout
 * header struct with BytesToStruct and checks msgNote.uMsgErrno. Tower handlers also drop replies
 * whose unUserID differs from the logged-in user. Results are written into singletons such as
 * TowerData, GuildData and ExploreExtraData, or pushed into whichever windows are open. List
 * replies carry a variable number of fixed-size records right after the header, and CountThatFits
 * caps the declared count at what the buffer holds before the loop walks them. Most handlers first
 * dismiss the waiting indicator, and HandleAckCreateGuild_GS raises it again for a follow-up
 * detail request.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public partial class ClientProtocolMgr
{
    /// <summary>
    /// 获取缓存的所有怪物
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckMonsterIndexList_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMonsterIndexList_GS");
        GSTAckMonsterIndexList ack = new GSTAckMonsterIndexList();

        // The header struct covers only the fixed fields. The monster team ids follow it in the
        // same buffer, starting at Marshal.SizeOf(ack).
        ack = (GSTAckMonsterIndexList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        // Any nonzero error ends the handler without touching tower state. Only error 146 also
        // pops notification "502".
        if (ack.msgNote.uMsgErrno != 0)
        {
            Debuger.Log("Error:" + ack.msgNote.uMsgErrno);
            if (ack.msgNote.uMsgErrno == 146)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("502", true, null);
            }
            return;
        }

        // A reply for another user id is logged and dropped, so no team data is built from it.
        if (GameApp.GetNetManager().m_UserID != ack.unUserID)
        {
            Debuger.LogError("Wrong package!");
            return;
        }

        // Each id is a 4-byte uint, so the declared unTotalNum is capped by the bytes left after
        // the header. For example, a 10-byte tail with unTotalNum 5 yields 2 ids. A reply with no
        // tail yields 0 and skips the whole battle setup below.
        int totalNum = CountThatFits(recvbuf, Marshal.SizeOf(ack), 4, ack.unTotalNum);
        if (totalNum > 0)
        {
            uint[] enemyIndexs = new uint[totalNum];
            int index = Marshal.SizeOf(ack);
            for(int i = 0; i < enemyIndexs.Length; i++)
            {
                // BitConverter reads in the machine's byte order. index advances by 4 per id, so
                // every read stays inside the bytes CountThatFits allowed.
                enemyIndexs[i] = BitConverter.ToUInt32(recvbuf, index);
                Debuger.Log("Monster team id" + enemyIndexs[i]);
                index += 4;
            }

            // This message is used only by wnd.Explore at the end of the method, and it is
            // discarded when the explore window or its scene manager is unavailable.
            ExploreMsgData msg = new ExploreMsgData();
            msg.mEventID = 100;
            msg.mBaseExp = 0;
            msg.mBaseGold = 0;
            msg.mBaseDiamond = 0;


            // Ids 1 to 3 fill enemy card slots 4-6, 7-9 and 10-12 in order. A missing id (a list
            // shorter than four) or an id absent from the tower table leaves those slots at their
            // defaults.
            LevelDBData lv = new LevelDBData();
            TowerTeamData towerTeamData;
            if (enemyIndexs.Length > 1)
            {
                // The ids arrive as uint and are cast to int for the tower table lookup.
                towerTeamData = DBManager.GetDBTower().GetTowerTeamDataByID((int)enemyIndexs[1]);

                if (towerTeamData != null)
                {
                    lv.Card4ID = towerTeamData.Card1;
                    lv.Card5ID = towerTeamData.Card2;
                    lv.Card6ID = towerTeamData.Card3;

                    Debuger.Log(String.Format("Group 1 {0}, {1}, {2}", towerTeamData.Card1, towerTeamData.Card2, towerTeamData.Card3));
                }
            }
            if (enemyIndexs.Length > 2)
            {
                towerTeamData = DBManager.GetDBTower().GetTowerTeamDataByID((int)enemyIndexs[2]);

                if (towerTeamData != null)
                {
                    lv.Card7ID = towerTeamData.Card1;
                    lv.Card8ID = towerTeamData.Card2;
                    lv.Card9ID = towerTeamData.Card3;

                    Debuger.Log(String.Format("Group 2 {0}, {1}, {2}", towerTeamData.Card1, towerTeamData.Card2, towerTeamData.Card3));
                }
            }
            if (enemyIndexs.Length > 3)
            {
                towerTeamData = DBManager.GetDBTower().GetTowerTeamDataByID((int)enemyIndexs[3]);

                if (towerTeamData != null)
                {
                    lv.Card10ID = towerTeamData.Card1;
                    lv.Card11ID = towerTeamData.Card2;
                    lv.Card12ID = towerTeamData.Card3;

                    Debuger.Log(String.Format("Group 3 {0}, {1}, {2}", towerTeamData.Card1, towerTeamData.Card2, towerTeamData.Card3));
                }
            }
            // Id 0 is read last, so towerTeamData ends up holding the first team. That team's
            // three cards fill slots 1-3 and are also passed to SetCharID below. totalNum > 0
            // guarantees index 0 exists.
            towerTeamData = DBManager.GetDBTower().GetTowerTeamDataByID((int)enemyIndexs[0]);
            // 设置战斗
            if(towerTeamData!=null)
            {
                lv.Card1ID = towerTeamData.Card1;
                lv.Card2ID = towerTeamData.Card2;
                lv.Card3ID = towerTeamData.Card3;

                Debuger.Log(String.Format("Group 0 {0}, {1}, {2}", towerTeamData.Card1, towerTeamData.Card2, towerTeamData.Card3));
            }

            // The assembled LevelDBData replaces TowerData's current team even when the explore
            // window is closed and no battle starts.
            TowerData.Instance().CurrentTowerTeamData = lv;

            ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
            // 处理爬塔进入探索战斗
            if (wnd != null && wnd.IsOpen() && wnd.GetExploreSceneMgr() != null)
            {
                // HandleClimbTower is called in its own block before the event setup and Explore
                // call below, which repeat the same window checks.
                wnd.GetExploreSceneMgr().HandleClimbTower();
            }
            // 设置战斗
            if (wnd != null && wnd.IsOpen() && wnd.GetExploreSceneMgr() != null)
            {
                // The character set on the tower event uses the first team's three cards, taken
                // from enemyIndexs[0] above. If that team was not in the table, only Explore runs.
                TowerEventData ev = wnd.GetExploreSceneMgr().mEventData_Tower as TowerEventData;

                if (towerTeamData != null)
                {
                    ev.SetCharID(0, "Big Boss", 1, (uint)towerTeamData.Card1, (uint)towerTeamData.Card2, (uint)towerTeamData.Card3, "Bite me!!!", 1);
                }

                wnd.Explore(msg);
            }

        }

    }
    /// <summary>
    /// 探索塔精灵
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckClimbTower_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckClimbTower_GS");
        GSTAckClimbTower ack = new GSTAckClimbTower();

        ack = (GSTAckClimbTower)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        // The waiting window is closed before any error check, so it is dismissed whatever the
        // reply says.
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
        // Errors 132, 133, 134 and 167 each get their own reaction. Any other nonzero code returns
        // silently with no message, and all of them return before the user-id check.
        if (ack.msgNote.uMsgErrno == 132)
        {
            // 重生道具不足的处理
            ExploreWnd EWnd = ExploreWnd.Instance;
            if (EWnd != null && EWnd.IsOpen())
            {
                EWnd.OpenBuyReliveWndComponent();
            }
            return;
        }
        if (ack.msgNote.uMsgErrno == 133)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("220", true);
            return;
        }
        if (ack.msgNote.uMsgErrno == 134)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("221", true);
            return;
        }
        if (ack.msgNote.uMsgErrno == 167)
        {
            // Error 167 acts only while a tower climb is in progress in an open explore window. It
            // clears IsReadyForBattle and re-runs the explore button handler with no sender.
            if (ExploreWnd.Instance != null && ExploreWnd.Instance.IsOpen() && TowerData.Instance().IsClimbingTower)
            {
                TowerData.Instance().IsReadyForBattle = false;
                ExploreWnd.Instance.OnExploreBtnClicked(null);
            }
            return;
        }
        if (ack.msgNote.uMsgErrno != 0)
        {
            return;
        }

        if (GameApp.GetNetManager().m_UserID != ack.unUserID)
        {
            Debuger.LogError("Wrong package!");
            return;
        }

        Debuger.Log("Tower " + ack.unID
            + "climb type "+ack.unMsgType
            + " result " + ack.unResult
            + " Best : " + ack.unBestRecord
            + " remain relive :" + ack.unRelive);

        // unResult equal to 2 counts as a win. Any other value records a loss for the tower fight
        // type.
        BattleResultData.Instance().SetBattleResult(enGameFightType.GAME_FIGHT_TYPE_PVTOWER, ack.unResult == 2);

        // Records move only on a win, so after a loss TowerData keeps its previous current and
        // best records, while the relive count below is still refreshed.
        if(BattleResultData.Instance().IsLastBattleWin())
        {
            // 赢得条件下将最大层数设成当前层数
            TowerData.Instance().SetCurrentRecord(ack.unID);
            TowerData.Instance().SetBestRecord(ack.unBestRecord);
        }

        // 设置塔剩余传送数
        TowerData.Instance().ReliveCount = ack.unRelive;

    }
    /// <summary>
    /// 获取爬塔信息
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckGetBestTower_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckGetBestTower_GS");
        GSTAckGetBestTower ack = new GSTAckGetBestTower();

        ack = (GSTAckGetBestTower)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
        // Error 131 is handled like success and still applies the records below. Other nonzero
        // codes return once the waiting window is closed.
        if (ack.msgNote.uMsgErrno != 0 && ack.msgNote.uMsgErrno != 131)
        {
            return;
        }

        if (GameApp.GetNetManager().m_UserID != ack.unUserID)
        {
            Debuger.LogError("Wrong package!");
            return;
        }

        Debuger.Log("Got tower record , Best : " + ack.unTowerBestRecord + ", Current:" + ack.unCurrentTower + ", Relive remain : " + ack.unReliveCount);
        // All four values are stored first, and the explore target below is then read from
        // TowerData's record objects.
        TowerData.Instance().SetBestRecord(ack.unTowerBestRecord);
        TowerData.Instance().SetCurrentRecord(ack.unCurrentTower);
        TowerData.Instance().ReliveCount = ack.unReliveCount;
        TowerData.Instance().ReliveBuyCount = ack.unBuyReliveCount;
        // With no next level record, the scene explores the current record's explore id. Otherwise
        // it explores the next level's explore id. Both calls pass true as the second argument.
        if (TowerData.Instance().NextTowerLevelRecord == null)
        {
            ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
            exploreScene.Explore(TowerData.Instance().CurrentTowerRecord.ExploreID, true);
        }
        else
        {
            ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
            exploreScene.Explore(TowerData.Instance().NextTowerLevelRecord.ExploreID, true);
        }
    }
    /// <summary>
    /// 购买本层复活
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckRelive_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSTAckRelive ack = new GSTAckRelive();

        ack = (GSTAckRelive)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());
        // Unlike the other tower handlers, this one logs the error code itself in its entry
        // message.
        Debuger.Log("HandleAckRelive_GS, Errno : " + ack.msgNote.uMsgErrno);
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }

        // Error 11 defers to MiscData.ExecError. Error 135 and every other nonzero code show the
        // same tip "217".
        if (ack.msgNote.uMsgErrno == 11)
        {
            MiscData.Instance().ExecError();
            return;
        }

        if (ack.msgNote.uMsgErrno == 135)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("217", true);
            return;
        }

        if (ack.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("217", true);
            return;
        }


        // The user check comes after the error checks, so a failed reply addressed to another user
        // still shows a tip.
        if (GameApp.GetNetManager().m_UserID != ack.unUserID)
        {
            Debuger.LogError("Wrong package!");
            return;
        }

        // Both the remaining and the bought relive counts are replaced with the server's values
        // rather than adjusted locally, then tip "218" confirms.
        TowerData.Instance().ReliveCount = ack.unReliveCount;
        TowerData.Instance().ReliveBuyCount = ack.unBuyReliveCount;

        GameApp.GetUIManager().PopNotifyMessageWnd("218", true);
    }
    /// <summary>
    /// 扫荡探索传送精灵塔
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckSweepTower_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckSweepTower_GS");
        GSTAckSweepTower ack = new GSTAckSweepTower();

        ack = (GSTAckSweepTower)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, ack.GetType());

        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        // OnReceiveClose is called on every reply, where the other tower handlers use an IsOpen
        // check followed by CloseWnd.
        wnd.OnReceiveClose();

        // Every failure path, including a user-id mismatch, closes an open SweepAwardWnd. Only 136
        // and 137 also show a tip ("220" and "221").
        if (ack.msgNote.uMsgErrno == 136)
        {
            if (SweepAwardWnd.Instance != null && SweepAwardWnd.Instance.IsOpen())
            {
                SweepAwardWnd.Instance.CloseWnd();
            }
            GameApp.GetUIManager().PopNotifyMessageWnd("220", true);
            return;
        }
        if (ack.msgNote.uMsgErrno == 137)
        {
            if (SweepAwardWnd.Instance != null && SweepAwardWnd.Instance.IsOpen())
            {
                SweepAwardWnd.Instance.CloseWnd();
            }
            GameApp.GetUIManager().PopNotifyMessageWnd("221", true);
            return;
        }
        if (ack.msgNote.uMsgErrno != 0)
        {
            if (SweepAwardWnd.Instance != null && SweepAwardWnd.Instance.IsOpen())
            {
                SweepAwardWnd.Instance.CloseWnd();
            }
            return;
        }

        if (GameApp.GetNetManager().m_UserID != ack.unUserID)
        {
            if (SweepAwardWnd.Instance != null && SweepAwardWnd.Instance.IsOpen())
            {
                SweepAwardWnd.Instance.CloseWnd();
            }

            Debuger.LogError("Wrong package!");
            return;
        }

        Debuger.Log("Received reward form sweep tower , Gold : " + ack.nGold + " etc...");
        // Rewards are shown only if the award window is still open. The anonymous delegate
        // captures ack, so the reward values stay available until it runs.
        if (SweepAwardWnd.Instance != null && SweepAwardWnd.Instance.IsOpen())
        {
            // The window is made visible before the eleven reward kinds are added. The unsigned
            // counts are cast to int for AddAwardItem.
            WaitingWnd.WaitingCallback cb = delegate()
            {
                SweepAwardWnd.Instance.SetVisible(true);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_GOLD, ack.nGold);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_EXP, (int)ack.nExp);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_CanJuan, (int)ack.unScroll);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_EquipChip, (int)ack.unEquipChip);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_EquipLv1, (int)ack.unEquipFirstTypeNum);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_EquipLv2, (int)ack.unEquipSecondTypeNum);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_EquipLv3, (int)ack.unEquipThirdTypeNum);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_CrystalLv1, (int)ack.unCrystalFirstTypeNum);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_CrystalLv2, (int)ack.unCrystalSecondTypeNum);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_CrystalLv3, (int)ack.unCrystalThirdTypeNum);
                SweepAwardWnd.Instance.AddAwardItem(RewardType.AT_CrystalLv4, (int)ack.unCrystalFourTypeNum);
            };
            // While the waiting window is still open, the award filling is handed to it through
            // SetCallback instead of running now. Otherwise it runs immediately.
            if(wnd.IsOpen())
            {
                wnd.SetCallback(cb);
            }
            else
            {
                cb();
            }
        }

        // The current record is set from PositionAfterSweep on every successful reply, whether or
        // not the award window was open.
        TowerData.Instance().SetCurrentRecord((uint)TowerData.Instance().PositionAfterSweep.ID);
    }

    /// <summary>
    /// 探索一场战斗获取通关状态
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckGetExploreStepState_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // No user-id check is made here, so any zero-error reply updates the stored step state.
        TAckReqGetExploreStepState request = (TAckReqGetExploreStepState)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(TAckReqGetExploreStepState));
        Debuger.Log("HandleAckGetExploreStepState_GS");
        if (request.msgNote.uMsgErrno != 0)
        {
            // 失败tips
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        // Only the three fields are copied into a fresh record, which is stored under its explore
        // id cast to int.
        ExploreStepStateData data = new ExploreStepStateData();
        data.ui32ExploreID = request.ui32ExploreID;
        data.ui32Step = request.ui32Step;
        data.state = request.state;
        ExploreExtraData.Instance().UpdateExploreStepState((int)data.ui32ExploreID, data);

    }

    /// <summary>
    /// Drops the busy indicator before any check. A nonzero error shows tip "148". IsSuccess equal
    /// to 1 shows the explore window's reward message when that window is open, and any other value
    /// shows tip "28129".
    /// </summary>
    public void HandleAckGetExploreStepReward_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckReqGetExploreStepReward request = (TAckReqGetExploreStepReward)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(TAckReqGetExploreStepReward));
        Debuger.Log("HandleAckGetExploreStepReward_GS");
        CommonFunc.SimplyWaiting(false);
        if (request.msgNote.uMsgErrno != 0)
        {
            // 失败tips
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (request.IsSuccess == 1)
        {
            if (ExploreWnd.Instance != null && ExploreWnd.Instance.IsOpen())
            {
                ExploreWnd.Instance.ShowGotRewardsMessage();
            }
        }
        else
        {
            // 领取错误
            GameApp.GetUIManager().PopNotifyMessageWnd("28129", true);
        }
    }

    /// <summary>
    /// Decodes the list of ExploreStepStateData records that follows the header and passes each to
    /// ExploreExtraData in buffer order. A nonzero error shows tip "148", and a zero cnt does
    /// nothing.
    /// </summary>
    public void HandleAckGetExploreStepStateList_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckReqGetExploreStepStateList request = (TAckReqGetExploreStepStateList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(TAckReqGetExploreStepStateList));

        if (request.msgNote.uMsgErrno != 0)
        {
            // 失败tips
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (request.cnt != 0)
        {
            // Records start right after the header's marshalled size.
            int index = Marshal.SizeOf(request);
            int ExploreStepStateDataSize = Marshal.SizeOf(typeof(ExploreStepStateData));

            // One scratch buffer of exactly one record's size is reused. Each record is copied to
            // its start because BytesToStruct takes no offset. For example, with 12-byte records
            // and cnt 3, bytes at header, header+12 and header+24 are copied in turn.
            byte[] buffer = new byte[ExploreStepStateDataSize];
            int count = CountThatFits(recvbuf, index, ExploreStepStateDataSize, request.cnt);

            for (int i = 0; i < count; i++)
            {
                ExploreStepStateData data = new ExploreStepStateData();
                Array.Copy(recvbuf, index, buffer, 0, ExploreStepStateDataSize);
                data = (ExploreStepStateData)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buffer, data.GetType());
                ExploreExtraData.Instance().UpdateExploreStepState((int)data.ui32ExploreID, data);

                index += ExploreStepStateDataSize;
            }
        }
    }

    /// <summary>
    /// 获得公会列表
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckGetGuildList_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetGuildListMsg msgAck = (GSAckGetGuildListMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckGetGuildListMsg));

        CommonFunc.SimplyWaiting(false);

        // Error 200 and any other nonzero code show the same tip "148".
        if (msgAck.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        // If the list window is not showing, it is opened and given the page numbers. When it is
        // already open, the page numbers are updated only if the reply has entries.
        if ((GuildListWnd.Instance == null) || (!GuildListWnd.Instance.IsOpen()))
        {
            GameApp.GetUIManager().OpenWnd("GuildListWnd", true, true);

            GuildListWnd.Instance.SetPageNum(msgAck.m_pageNum, msgAck.m_totalPageNum);
        }

        // With a count of zero, an already open list keeps its old cards. Otherwise it is cleared
        // before the new page is added.
        if (msgAck.m_count != 0)
        {
            if ((GuildListWnd.Instance != null) && (GuildListWnd.Instance.IsOpen()))
            {
                GuildListWnd.Instance.SetPageNum(msgAck.m_pageNum, msgAck.m_totalPageNum);
                GuildListWnd.Instance.ClearGuildList();
            }

            // Entries begin right after the header's marshalled size and are decoded one at a time
            // through the reused buffer, as in the step-state list.
            int index = Marshal.SizeOf(msgAck);
            int GuildSimpleInfoSize = Marshal.SizeOf(typeof(GuildSimpleInfoMsg));
            byte[] buffer = new byte[GuildSimpleInfoSize];
            int count = CountThatFits(recvbuf, index, GuildSimpleInfoSize, msgAck.m_count);

            for (int i = 0; i < count; i++)
            {
                GuildSimpleInfoMsg data = new GuildSimpleInfoMsg();

                Array.Copy(recvbuf, index, buffer, 0, GuildSimpleInfoSize);
                data = (GuildSimpleInfoMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buffer, data.GetType());
                
                if ((GuildListWnd.Instance != null) && (GuildListWnd.Instance.IsOpen()))
                {
                    // i is the position within this page, so the window receives 0 to count-1 for
                    // every page.
                    GuildListWnd.Instance.AddGuildNameCard(i, data);
                }
                index += GuildSimpleInfoSize;
            }
        }
    }

    /// <summary>
    /// 获得公会概况
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckGetGuildDetail_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetGuildDetailMsg msgAck = (GSAckGetGuildDetailMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckGetGuildDetailMsg));

        CommonFunc.SimplyWaiting(false);

        // Errors 200, 201 and 202 map to tips "148", "256" and "257". Other nonzero codes fall
        // back to "148".
        if (msgAck.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 201)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 202)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("257", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        // Only a reply for the stored MyGuildId updates the cached MyGuildInfo. Details for other
        // guilds are just displayed.
        if (msgAck.m_ID == GuildData.Instance().MyGuildId)
        {            
            GuildData.Instance().MyGuildInfo = msgAck;            
        }

        // A guild member without the guild list showing gets the details in MyGuildWnd, which is
        // opened on the my-guild tab if needed. Otherwise, including while a member browses the
        // list, the details go to GuildDetailWnd, which is opened if closed.
        if ((GuildData.Instance().IsGuildMember == true) && ((GuildListWnd.Instance == null) || (!GuildListWnd.Instance.IsOpen())))
        {
            if ((MyGuildWnd.Instance != null) && (MyGuildWnd.Instance.IsOpen()))
            {
                MyGuildWnd.Instance.InitMyGuildInfo(msgAck);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd("MyGuildWnd", true, true);
                MyGuildWnd.Instance.SwitchTab(MyGuildWnd.MyGuildWndStatus.eMGWS_MY_GUILD);
                MyGuildWnd.Instance.InitMyGuildInfo(msgAck);
            }
        }
        else
        {
            if ((GuildDetailWnd.Instance == null) || (GuildDetailWnd.Instance.IsClose()))
            {
                GameApp.GetUIManager().OpenWnd("GuildDetailWnd", true, true);                
            }
            GuildDetailWnd.Instance.InitGuildDetail(msgAck);
        }
    }

    /// <summary>
    /// 创建公会
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckCreateGuild_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckCreateGuildMsg msgAck = (GSAckCreateGuildMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckCreateGuildMsg));

        CommonFunc.SimplyWaiting(false);

        // Each listed error code returns after its own tip. 200, 203 and unlisted codes share
        // "148".
        if (msgAck.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 203)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 204)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("258", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 205)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("259", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 117)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("260", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 11)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("261", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }
        
        // On success, the new guild id becomes MyGuildId before the detail request below uses it.
        GameApp.GetUIManager().PopNotifyMessageWnd("262", true);
        GuildData.Instance().MyGuildId = msgAck.m_guildID;

        // The founding and list windows are closed so that the detail reply opens the guild view
        // on its own.
        if ((GuildFoundWnd.Instance != null) && (GuildFoundWnd.Instance.IsOpen()))
        {
            GuildFoundWnd.Instance.CloseWnd();
        }

        if ((GuildListWnd.Instance != null) && (GuildListWnd.Instance.IsOpen()))
        {
            GuildListWnd.Instance.CloseWnd();
        }
        // The waiting indicator turned off at the top is raised again for the follow-up detail
        // request. HandleAckGetGuildDetail_GS in this class lowers it when it runs.
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqGetGuildDetail_GS(GuildData.Instance().MyGuildId);
    }
    
    /// <summary>
    /// 检查是否重名
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckCheckRepeatedGuildNameMsg_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckCheckRepeatedGuildNameMsg msgAck = (GSAckCheckRepeatedGuildNameMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckCheckRepeatedGuildNameMsg));
        
        CommonFunc.SimplyWaiting(false);
        
        // Error 204 and every other nonzero code show tip "264". Only a zero error shows "263", so
        // there are just two visible outcomes.
        if (msgAck.msgNote.uMsgErrno == 204)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("264", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("264", true);
            return;
        }

        GameApp.GetUIManager().PopNotifyMessageWnd("263", true);
    }

    /// <summary>
    /// 搜索公会
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckSearchGuild_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckSearchGuildMsg msgAck = (GSAckSearchGuildMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckSearchGuildMsg));

        CommonFunc.SimplyWaiting(false);

        if (msgAck.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        // The open list is cleared and switched to search-result mode before entries are added, so
        // a search with no matches leaves an empty list.
        if ((GuildListWnd.Instance != null) && (GuildListWnd.Instance.IsOpen()))
        {
            GuildListWnd.Instance.ClearGuildList();
            GuildListWnd.Instance.SetSearchResultMode();
        }
        
        // When the list window is not open, entries are still decoded but discarded.
        if (msgAck.m_count != 0)
        {
            int index = Marshal.SizeOf(msgAck);
            int GuildSimpleInfoSize = Marshal.SizeOf(typeof(GuildSimpleInfoMsg));
            byte[] buffer = new byte[GuildSimpleInfoSize];
            int count = CountThatFits(recvbuf, index, GuildSimpleInfoSize, msgAck.m_count);

            for (int i = 0; i < count; i++)
            {
                GuildSimpleInfoMsg data = new GuildSimpleInfoMsg();

                Array.Copy(recvbuf, index, buffer, 0, GuildSimpleInfoSize);
                data = (GuildSimpleInfoMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buffer, data.GetType());
                                
                if ((GuildListWnd.Instance != null) && (GuildListWnd.Instance.IsOpen()))
                {
                    GuildListWnd.Instance.AddGuildNameCard(i, data);
                }
                index += GuildSimpleInfoSize;
            }
        }
    }
    
    /// <summary>
    /// 申请入会
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckApplyJoinGuild_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckApplyJoinGuildMsg msgAck = (GSAckApplyJoinGuildMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckApplyJoinGuildMsg));
        
        CommonFunc.SimplyWaiting(false);
        if (msgAck.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 205)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("259", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 201)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 206)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("265", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 238)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("297", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 216)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("266", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 245)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("317", true);
            return;
        }

        // For 248, the required level's localized name is inserted into tip text "326". An unknown
        // level id leaves the name empty in the formatted tip.
        if (msgAck.msgNote.uMsgErrno == 248)
        {
            LevelDBData GateData = DBManager.GetDBLevel().GetLevelDBDataByID((int)msgAck.m_needGateID);
            string GateName = string.Empty;

            if (GateData != null)
            {
                GateName = GameApp.GetLocalization().GetText("LevelNameLocal", GateData.NameID);
            }

            GameApp.GetUIManager().PopNotifyMessageWnd(string.Format(GameApp.GetLocalization().GetText("TipsLocal", "326"), GateName), true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        // On success, the open list window's apply counter is bumped before the confirmation tip
        // "267".
        if ((GuildListWnd.Instance != null) && (GuildListWnd.Instance.IsOpen()))
        {
            GuildListWnd.Instance.AddApplyNum();
        }

        GameApp.GetUIManager().PopNotifyMessageWnd("267", true);
    }

    /// <summary>
    /// 会员概况
    /// </summary>
    /// <param name="recvbuf"></param>
    /// <param name="indent"></param>
    /// <param name="socket"></param>
    public void HandleAckGetGuildMemberList_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetGuildMemberListMsg msgAck = (GSAckGetGuildMemberListMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckGetGuildMemberListMsg));

        CommonFunc.SimplyWaiting(false);
        
        if (msgAck.msgNote.uMsgErrno == 200)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 214)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("268", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 201)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno == 221)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("275", true);
            return;
        }

        if (msgAck.msgNote.uMsgErrno != 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true);
            return;
        }

        // The reply type decides where entries go. eMemberInfo feeds the manage and member-list
        // tabs, eMemberApply feeds the apply tab, and eMemberBattle feeds GuildBossDamageWnd.
        if (msgAck.m_type == AckGuildMemberMsg.AckType.eMemberInfo)
        {
            // The member count is stored and the list cleared only when MyGuildWnd shows its
            // member-list tab. In any other state, GuildData keeps its previous count.
            if ((MyGuildWnd.Instance != null) && (!MyGuildWnd.Instance.IsClose()) && (MyGuildWnd.Instance.CurrentWnd == MyGuildWnd.MyGuildWndStatus.eMGWS_MEMBER_LIST))
            {
                GuildData.Instance().SetGuildMemberCount((ushort)msgAck.m_count);
                MyGuildWnd.Instance.ClearMemberList();
            }
        }
        
        if (msgAck.m_type == AckGuildMemberMsg.AckType.eMemberBattle)
        {
            // For battle replies, the damage window is opened and cleared before the count is
            // checked, so a zero count shows an empty window.
            GameApp.GetUIManager().OpenWnd("GuildBossDamageWnd", true, true);
            GuildBossDamageWnd.Instance.ClearAttackerList();
        }

        if (msgAck.m_count != 0)
        {
            int index = Marshal.SizeOf(msgAck);
            int AckGuildMemberSize = Marshal.SizeOf(typeof(AckGuildMemberMsg));
            byte[] buffer = new byte[AckGuildMemberSize];
            int count = CountThatFits(recvbuf, index, AckGuildMemberSize, msgAck.m_count);

            for (int i = 0; i < count; i++)
            {
                AckGuildMemberMsg data = new AckGuildMemberMsg();

                Array.Copy(recvbuf, index, buffer, 0, AckGuildMemberSize);
                data = (AckGuildMemberMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buffer, data.GetType());

                if (msgAck.m_type == AckGuildMemberMsg.AckType.eMemberInfo)
                {
                    // One eMemberInfo entry can go to both GuildManageWnd and MyGuildWnd when each
                    // shows its member tab.
                    if ((GuildManageWnd.Instance != null) && (!GuildManageWnd.Instance.IsClose()) && (GuildManageWnd.Instance.CurrentWnd == GuildManageWnd.GuildManageWndStatus.eGMWS_MEMBER_MANAGE))
                    {
                        GuildManageWnd.Instance.AddMemberItem(i, data);
                    }
                    if ((MyGuildWnd.Instance != null) && (!MyGuildWnd.Instance.IsClose()) && (MyGuildWnd.Instance.CurrentWnd == MyGuildWnd.MyGuildWndStatus.eMGWS_MEMBER_LIST))
                    {
                        MyGuildWnd.Instance.AddMemberItem(i, data);
                    }
                }
                
                if (msgAck.m_type == AckGuildMemberMsg.AckType.eMemberApply)
                {
                    if ((GuildManageWnd.Instance != null) && (!GuildManageWnd.Instance.IsClose()) && (GuildManageWnd.Instance.CurrentWnd == GuildManageWnd.GuildManageWndStatus.eGMWS_APPLY_LIST))
                    {
                        GuildManageWnd.Instance.AddApplyItem(i, data);
                    }
                }
                
                if (msgAck.m_type == AckGuildMemberMsg.AckType.eMemberBattle)
                {
                    // Members with no boss attacks this week are skipped, but i still counts them,
                    // so the indices passed to AddDAttacker can have gaps.
                    if ((GuildBossDamageWnd.Instance != null) && (!GuildBossDamageWnd.Instance.IsClose()) && (data.m_weekATKBossCount > 0))
                    {
                        GuildBossDamageWnd.Instance.AddDAttacker(i, data);
                    }
                }

                // index advances for every record, whichever window took it, which keeps later
                // records aligned.
                index += AckGuildMemberSize;
            }
        }
    }

    /// <summary>
    /// Returns how many whole items of itemSize bytes, starting at offset, fit in buffer, capped at
    /// count. A null buffer, a non-positive size or count, or an offset outside the buffer gives 0.
    /// For example, length 100, offset 20, itemSize 16 and count 10 give (100 - 20) / 16 = 5, so 5;
    /// the same call with count 3 gives 3.
    /// </summary>
    private static int CountThatFits(byte[] buffer, int offset, int itemSize, long count)
    {
        if (buffer == null || itemSize <= 0 || offset < 0 || offset >= buffer.Length || count <= 0)
        {
            return 0;
        }
        // Integer division drops a trailing partial item. The cast back to int stays in range
        // because the result never exceeds fits, which is at most buffer.Length.
        long fits = (buffer.Length - offset) / itemSize;
        return (int)Math.Min(count, fits);
    }
}
