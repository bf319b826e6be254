/*
 * Decodes game-server replies and notices for guild boss purchases and rank rewards, the Dreamland
 * exploration mode, starting-card selection, achievements, illustrations, fame rewards and action
 * prizes, then pushes the results into shared singletons and open windows. Each handler turns the
 * front of recvbuf into a fixed header struct with CLIENT_PROTOCOL_DEFINE.BytesToStruct, checks
 * msgNote.uMsgErrno, and maps known error codes to notify or tip keys. On success, any
 * variable-length tail is read from the offset equal to the marshalled size of that header, with a
 * cursor advanced by each record's size. _CountInBuffer limits the counts sent by the server to
 * what the buffer actually holds. State lands in DreamLandData, GuildData, CollectionData,
 * PrizeData and BattleResultData, where the windows read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ClientProtocolMgr
{
    #region 公会

    /// <summary>
    /// Handles the reply to buying extra guild boss attack counts. Each listed error code has its
    /// own notify key, and USER_ERROR_DB and any unlisted nonzero code share key 148. Only
    /// USER_ERROR_NOERROR reaches the success branch.
    /// </summary>
    public void HandleBuyGuildATKBossCount_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckBuyGuildATKBossCountMsg msg = (GSAckBuyGuildATKBossCountMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckBuyGuildATKBossCountMsg));
        Debuger.Log("HandleBuyGuildATKBossCount_GS" + msg.msgNote.uMsgErrno + " Buy num:" + msg.m_num);
        // Clears the waiting indicator before branching, so it is dismissed on every outcome,
        // error or success.
        CommonFunc.SimplyWaiting(false);
        if (msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DB)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else if (msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_BUY_ATKGUILDBOSS_MAX)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("268", true, null);
        }
        else if (msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERRORE_ATKGUILDBOSS_POUNDAGEMONEY_INSUFFICIENT)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true, null);
        }
        else if (msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_BUY_ATKGUILDBOSS_NOT_ENOUGH_DIAMOND)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("315", true, null);
        }
        else if (msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERRORE_UNKNOWN)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("138", true, null);
        }
        else if (msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_NOT_IN_GUILD)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("316", true, null);
        }
        else if (msg.msgNote.uMsgErrno != (uint)USER_ERRORE_INFO.USER_ERROR_NOERROR)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("140", true, null);
            // The server's m_num is added to the local purchased count rather than replacing it.
            // For example, a local 2 plus an m_num of 3 gives 5.
            GuildData.Instance().BuyAtkGuildBossCount += msg.m_num;
        }
    }

    /// <summary>
    /// Handles the reply to claiming last week's guild boss rank reward. Two error codes are only
    /// logged, with no popup. The success path does nothing unless GuildBossRankWnd exists and is
    /// open.
    /// </summary>
    public void HandleAckGetLastWeekGuildATKBossRankReward_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        GSAckGetLastWeekGuildATKBossRankRewardMsg msg = (GSAckGetLastWeekGuildATKBossRankRewardMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(GSAckGetLastWeekGuildATKBossRankRewardMsg));
        Debuger.Log("HandleAckGetLastWeekGuildATKBossRankReward_GS" + msg.msgNote.uMsgErrno);
        CommonFunc.SimplyWaiting(false);
        // The keys for DB, purchase-limit and fee errors are the same as in the purchase handler.
        // USER_ERROR_ASSETS_SAVE and unlisted codes also show 148.
        if (msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DB)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if ( msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_BUY_ATKGUILDBOSS_MAX )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("268", true, null);
        } else if ( msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERRORE_ATKGUILDBOSS_POUNDAGEMONEY_INSUFFICIENT )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("256", true, null);
        } else if ( msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_NO_LAST_WEEK_ATKBOSS_RANK )
        {
            // No popup for this code; beyond the cleared waiting indicator, the player gets no
            // feedback.
            Debuger.Log("Error: USER_ERROR_NO_LAST_WEEK_ATKBOSS_RANK");
        }
        else if (msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_HAD_GOT_LAST_WEEK_ATKBOSS_RANK_REWARD )
        {
            Debuger.Log("Error: USER_ERROR_HAD_GOT_LAST_WEEK_ATKBOSS_RANK_REWARD");
        }
        else if (msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_NO_BOSS_KILL )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("333", true, null);
        }
        else if (msg.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_ASSETS_SAVE)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else if (msg.msgNote.uMsgErrno != (uint)USER_ERRORE_INFO.USER_ERROR_NOERROR)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else
        {
            // With the rank window closed, the reward is not shown and the local fetch status is
            // left unchanged.
            if ((GuildBossRankWnd.Instance != null) && GuildBossRankWnd.Instance.IsOpen())
            {
                // shopID from the reply is the key into the guild table's rank awards. A missing
                // row falls to the else branch, which shows 148 and logs the miss.
                GuildBossRankAwardData awardData = DBManager.GetDBGuild().GetBossRankAwardById((int)msg.shopID);
                if (awardData != null)
                {
                    // ActiveRewardWnd is opened here before its Instance is used on the next
                    // lines, so Show is called on the window just opened.
                    GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
                    String title = GameApp.GetLocalization().GetText("UILocal", "10413");
                    ActiveRewardWnd.Instance.Show(title, awardData.RewardsList, ActiveRewardWnd.WinStyle.Blue);
                    // Records the claim locally, so anything reading
                    // LastWeekGuildBossRankAwardFetchStatus from GuildData now sees Fetched.
                    GuildData.Instance().LastWeekGuildBossRankAwardFetchStatus = (uint)GuildData.eFetchStatus.Fetched;
                }
                else
                {              
                    GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
                    Debuger.Log("Can not find award by server award id !!!");
                }
            }
        }
    }

    #endregion

    #region Dreamland
    /// <summary>
    /// Handles the reply to one exploration step. It updates the current dreamland id and box-open
    /// count, then reads a tail that depends on the event: eighteen boss records for a boss group,
    /// a reward list for a box, nothing for a blank step. Finally it asks the open explore window
    /// to play the step.
    /// </summary>
    public void HandleAckDreamlandExploreMsg_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        AckDreamlandExploreMsg ack = (AckDreamlandExploreMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(AckDreamlandExploreMsg));
        Debuger.Log("HandleAckDreamlandExploreMsg_GS:" + ack.msgNote.uMsgErrno + " Id : " + ack.dreamlandID
            + " Event:" + ack.eventID + " Open box count : " + ack.openBoxCount );
        // The window is looked up once and reused, both for the scene notice before the error
        // checks and for the Explore call at the end.
        ExploreWnd exploreWnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
        if( ( exploreWnd != null ) && exploreWnd.IsOpen() )
        {
            if(exploreWnd.GetExploreSceneMgr() != null)
            {
                // Runs before the errno is checked, so the scene manager is told about the reply
                // even when the server rejected the step.
                exploreWnd.GetExploreSceneMgr().HandleDreamLandExplore();
            }
        }

        if (ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DB)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_ASSETS_SAVE )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_REQUIRE_UPDATE_STATUS )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_ERR_ACTION )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DREAMLAND_OPEN_BOX_COUNT_LIMIT )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("354", true, null);
        } else if (ack.msgNote.uMsgErrno != (uint)USER_ERRORE_INFO.USER_ERROR_NOERROR)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else
        {
            // The tail starts directly after the marshalled header. For example, a 40-byte header
            // puts the first boss or award record at byte 40.
            int offset = System.Runtime.InteropServices.Marshal.SizeOf(ack);
            DreamLandData.Instance().DreamlandInfo.m_dreamlandID = ack.dreamlandID;
            DreamLandData.Instance().DreamlandInfo.m_openBoxCount = ack.openBoxCount;
            switch( ack.eventID )
            {
                case ( (uint)ackDreamlandExploreType_eDreamlandExploreType.kDreamlandExploreTypeBossGroup ):
                    // A boss-group event marks the group live and resets its type to 0 before the
                    // boss records are stored.
                    DreamLandData.Instance().DreamlandInfo.m_bossGroupIsLive = 1;
                    DreamLandData.Instance().DreamlandInfo.m_bossGroupType = 0;

                    int bossSize = System.Runtime.InteropServices.Marshal.SizeOf( typeof( GSAckDreamlandBoss ) );
                    Byte[] byte_Boss = new Byte[bossSize];
                    // Records arrive board by board, six per board across three boards, so record
                    // k goes to board k / 6 and slot k % 6. With a 20-byte boss record, board 1
                    // slot 2 is read from the header size plus 8 * 20.
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 6; j++) 
                        {
                            // The fresh instance only supplies the type for BytesToStruct; the
                            // decoded struct replaces it two lines down.
                            GSAckDreamlandBoss boss = new GSAckDreamlandBoss();                          
                            // byte_Boss is reused for every record because each copy overwrites
                            // all bossSize bytes of it.
                            Array.Copy(recvbuf, offset, byte_Boss, 0, bossSize);
                            boss = (GSAckDreamlandBoss)CLIENT_PROTOCOL_DEFINE.BytesToStruct(byte_Boss, boss.GetType());
                            DreamLandData.Instance().SetBossInfo(i, j, boss);
                            offset += bossSize;
                        }
                    }
                    break;
                case ( (uint)ackDreamlandExploreType_eDreamlandExploreType.kDreamlandExploreTypeBlank ):
                    break;
                case ( (uint)ackDreamlandExploreType_eDreamlandExploreType.kDreamlandExploreTypeBox):                    
                    // The list is cleared even when awardCount is zero. A box with no rewards
                    // therefore leaves it empty instead of holding the previous box's items.
                    DreamLandData.Instance().BoxRewardList.Clear();
                    if( ack.awardCount != 0 )
                    {
                        int awardStructSize = System.Runtime.InteropServices.Marshal.SizeOf( typeof( TAward ) );
                        Byte[] byte_Rewards = new Byte[awardStructSize];
                        // Limits the server's count to the whole TAward records left in recvbuf
                        // after offset.
                        int awardCount = _CountInBuffer(recvbuf, offset, awardStructSize, ack.awardCount);
                        for (int i = 0; i < awardCount; i++)
                        {
                            TAward award = new TAward();
                            Array.Copy( recvbuf, offset, byte_Rewards, 0, awardStructSize );
                            award = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct( byte_Rewards, award.GetType() );
                            DreamLandData.Instance().BoxRewardList.Add( _tAwardToDBRewardRuleItemData( award ) );

                            offset += awardStructSize;                      
                        }                       
                    }
                    break;
            }

            // The step is played through the generic explore path with event id 104 and zero base
            // experience, gold and diamonds. The dreamland event type is passed separately through
            // mEventData_DreamLand below.
            ExploreMsgData exploreGoalsData = new ExploreMsgData();
            exploreGoalsData.mEventID = 104;
            exploreGoalsData.mBaseExp = 0;
            exploreGoalsData.mBaseGold = 0;
            exploreGoalsData.mBaseDiamond = 0;

            // Only done when the explore window is open. Otherwise the data stored above stays in
            // DreamLandData and nothing is played.
            if ((exploreWnd != null) && exploreWnd.IsOpen())
            {
                // The event type is set on the scene manager's dreamland event data before Explore
                // is called.
                exploreWnd.GetExploreSceneMgr().mEventData_DreamLand.SetEventType(ack.eventID);
                exploreWnd.Explore(exploreGoalsData);
            }
        }

    }


    /// <summary>
    /// Handles the result of attacking a dreamland boss group. DANGER_STATUS_GONE also changes
    /// state, clearing m_bossGroupIsLive. On success it parses six 8-byte dead member ids, six
    /// 4-byte enemy flags and a limited reward list, then hands them to BattleResultData.
    /// </summary>
    public void HandleAckDreamlandATKBoss_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        AckDreamlandATKBossMsg ack = (AckDreamlandATKBossMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(AckDreamlandATKBossMsg));
        Debuger.Log("HandleAckDreamlandATKBoss_GS " + ack.msgNote.uMsgErrno + ", DlCoin" + ack.DLCoin + "Gold:" + ack.gold + ", reward count " + ack.awardCount);
        CommonFunc.SimplyWaiting(false);
        if (ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DB)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_ASSETS_SAVE )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DREAMLAND_REVIVING )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("345", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DREAMLAND_DANGER_STATUS_GONE )
        {
            // The local live flag is cleared to match the server before the notice is shown.
            DreamLandData.Instance().DreamlandInfo.m_bossGroupIsLive = 0;
            GameApp.GetUIManager().PopNotifyMessageWnd("346", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DREAMLAND_NO_BOSS )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("347", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DREAMLAND_ALL_MEMBER_DEAD )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("348", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_REQUIRE_UPDATE_STATUS )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if (ack.msgNote.uMsgErrno != (uint)USER_ERRORE_INFO.USER_ERROR_NOERROR)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else
        {
            // Layout after a header of H bytes: H to H+47 hold six ulong member ids, H+48 to H+71
            // hold six uint enemy flags, and awards start at H+72.
            int offset = System.Runtime.InteropServices.Marshal.SizeOf( ack );

            int awardSize = System.Runtime.InteropServices.Marshal.SizeOf( typeof( TAward ) );
            Byte[] byte_Award = new Byte[awardSize];

            // All six slots are filled in arrival order and the whole array is passed to
            // BattleResultData.
            ulong[] deadList = new ulong[6];
            

            for (int i = 0; i < 6; ++i)
            {
                // Each id takes 8 bytes, hence the offset step of 8 below.
                ulong cardID = BitConverter.ToUInt64( recvbuf, offset );
                Debuger.Log("Dead member " + (i+1) + " ID : " + cardID);
                deadList[i] = cardID;
                offset += 8;
            }

            for( int i = 0; i < 6; ++i )
            {
                // Only the exact value 1 counts as dead; 0 or any other value is treated as alive.
                bool isDead = ( BitConverter.ToUInt32( recvbuf, offset ) == 1 ) ? true : false;
                Debuger.Log("Enemy " + (i + 1) + " Dead ? " + isDead);
                // The board index is m_bossGroupType minus one, so group type 1 updates board 0
                // and type 3 updates board 2. Those are the boards 0 to 2 that SetBossInfo fills
                // in the other handlers.
                DreamLandData.Instance().SetBossDead( (int)DreamLandData.Instance().DreamlandInfo.m_bossGroupType - 1, i, isDead );
                offset += 4;
            }
            
            // The list is created even without awards, so BattleResultData always gets a list,
            // empty when awardCount is 0.
            List<DBRewardRuleItemData> battleRewardItemDataList = new List<DBRewardRuleItemData>();
            if( ack.awardCount != 0 )
            {
                // Limits awardCount to the whole TAward records remaining after the fixed 72 bytes
                // of ids and flags.
                int awardCount = _CountInBuffer( recvbuf, offset, awardSize, ack.awardCount );
                for( int i = 0; i < awardCount; ++i )
                {
                    TAward award = new TAward();
                    Array.Copy( recvbuf, offset, byte_Award, 0, awardSize );
                    award = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct( byte_Award, award.GetType() );
                    battleRewardItemDataList.Add( _tAwardToDBRewardRuleItemData( award ) );
                    offset += awardSize;
                }
            }
                      
            // A fightResult of 2 ends the boss group locally: the live flag is cleared and the
            // type reset to 0.
            if (ack.fightResult == 2)
            {
                DreamLandData.Instance().DreamlandInfo.m_bossGroupIsLive = 0;
                DreamLandData.Instance().DreamlandInfo.m_bossGroupType = 0;
            }

            // By the time this runs, DreamLandData already holds the updated enemy dead flags and
            // group fields from above.
            BattleResultData.Instance().SetDreamlandBattleResult( ack, deadList, battleRewardItemDataList );                
        }


    }

    /// <summary>
    /// Handles the reply to a revive request in dreamland. On success it shows notify 352 and lets
    /// an open DreamlandReviveWnd react. This handler changes no DreamLandData state itself.
    /// </summary>
    public void HandleDreamlandRevive_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        AckDreamlandReviveMsg ack = (AckDreamlandReviveMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(AckDreamlandReviveMsg));
        Debuger.Log("HandleDreamlandRevive_GS" + ack.msgNote.uMsgErrno);
        CommonFunc.SimplyWaiting(false);
        if (ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DB)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DREAMLAND_REVIVE_CARD_COUNT_LIMIT )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("350", true, null);
        } else if ( ack.msgNote.uMsgErrno != (uint)USER_ERRORE_INFO.USER_ERROR_NOERROR )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else
        {
            // The popup is shown whether or not DreamlandReviveWnd is open; only the window
            // callback depends on it.
            GameApp.GetUIManager().PopNotifyMessageWnd("352", true, null);

            if( ( DreamlandReviveWnd.Instance != null ) && DreamlandReviveWnd.Instance.IsOpen() )
            {
                DreamlandReviveWnd.Instance.HandleReviveSuccess();
            }
        }
    }

    /// <summary>
    /// Handles opening a dreamland box. On success it replaces BoxRewardList with the limited
    /// reward tail and increments the local open count.
    /// </summary>
    public void HandleDreamlandOpenBox_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        AckDreamlandOpenBoxMsg ack = (AckDreamlandOpenBoxMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(AckDreamlandOpenBoxMsg));
        Debuger.Log("HandleDreamlandOpenBox_GS" + ack.msgNote.uMsgErrno + " Reward count : " + ack.count);
        CommonFunc.SimplyWaiting(false);
        if (ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DB)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_ASSETS_SAVE )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_NOT_CORRECT_ARGUMENT )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("362", true, null);
        } else if ( ack.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_CANT_OPEN_DL_BOX )
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("361", true, null);
        } else if (ack.msgNote.uMsgErrno != (uint)USER_ERRORE_INFO.USER_ERROR_NOERROR)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else
        {
            // Cleared before parsing, so a reply with count 0 leaves an empty list for the box
            // window.
            DreamLandData.Instance().BoxRewardList.Clear();
            int offset = System.Runtime.InteropServices.Marshal.SizeOf( ack );
            if( ack.count > 0 )
            {
                int awardStructSize = System.Runtime.InteropServices.Marshal.SizeOf( typeof( TAward ) );
                Byte[] byte_Reward = new Byte[awardStructSize];
                                
                // A count larger than the records present is cut down. For example, a count of 5
                // with room for only 3 records reads 3.
                int rewardCount = _CountInBuffer( recvbuf, offset, awardStructSize, ack.count );
                for( int i = 0; i < rewardCount; ++i )
                {
                    TAward award = new TAward();
                    Array.Copy( recvbuf, offset, byte_Reward, 0, awardStructSize );
                    award = (TAward)CLIENT_PROTOCOL_DEFINE.BytesToStruct( byte_Reward, award.GetType() );
                    DreamLandData.Instance().BoxRewardList.Add( _tAwardToDBRewardRuleItemData( award ) );
                    offset += awardStructSize;
                }
            }

            // The count is raised locally by one instead of being read from the reply. The explore
            // reply and the info notice later set it from server values.
            DreamLandData.Instance().DreamlandInfo.m_openBoxCount++;

            // The window reacts only if open; BoxRewardList is already filled by then.
            if( ( DreamlandBoxWnd.Instance != null ) && DreamlandBoxWnd.Instance.IsOpen() )
            {
                DreamlandBoxWnd.Instance.HandleOpenBoxSuccess();
            }
        }
    }

    /// <summary>
    /// Handles the full dreamland state notice. It replaces DreamlandInfo with the received struct,
    /// then reloads all eighteen boss records in the same three-by-six order as the explore reply.
    /// </summary>
    public void HandleNtyDreamlandInfoMsg_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        NtyDreamlandInfoMsg ntf = (NtyDreamlandInfoMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(NtyDreamlandInfoMsg));
        Debuger.Log("HandleNtyDreamlandInfoMsg_GS:" + ntf.msgNote.uMsgErrno 
            + " Boss state : " + ntf.info.m_bossGroupIsLive
            + " Group type:" + ntf.info.m_bossGroupType
            + " Dreamland ID : " + ntf.info.m_dreamlandID);
        CommonFunc.SimplyWaiting(false);
        if (ntf.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DB)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if (ntf.msgNote.uMsgErrno != (uint)USER_ERRORE_INFO.USER_ERROR_NOERROR)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else
        {
            // The whole info is replaced, so local changes such as the open count raised by box
            // openings are overwritten with the server's values.
            DreamLandData.Instance().DreamlandInfo = ntf.info;

            int offset = System.Runtime.InteropServices.Marshal.SizeOf( ntf );
            int bossSize = System.Runtime.InteropServices.Marshal.SizeOf( typeof( GSAckDreamlandBoss ) );
            Byte[] byte_Boss = new Byte[bossSize];
            // Board-major order: boards 0 to 2, six records each, written through SetBossInfo just
            // as in the explore handler.
            for( int boardIndex = 0; boardIndex < 3; ++boardIndex )
            {
                for( int heroIndex = 0; heroIndex < 6; ++heroIndex )
                {
                    GSAckDreamlandBoss boss = new GSAckDreamlandBoss();
                    Array.Copy( recvbuf, offset, byte_Boss, 0, bossSize );
                    boss = (GSAckDreamlandBoss)CLIENT_PROTOCOL_DEFINE.BytesToStruct( byte_Boss, boss.GetType() );
                    DreamLandData.Instance().SetBossInfo( boardIndex, heroIndex, boss );
                    offset += bossSize;
                }
            }
        }
    }

    /// <summary>
    /// Handles a notice listing which team cards are dead. It reads a limited list of 4-byte ids
    /// and passes the whole array to SetTeamMemberDead.
    /// </summary>
    public void HandleNtyDreamlandDeadUserCardMsg_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        NtyDreamlandDeadUserCardMsg ntf = (NtyDreamlandDeadUserCardMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(NtyDreamlandDeadUserCardMsg));
        // No SimplyWaiting call here; this notice arrives on its own and does not end a waiting
        // state.
        Debuger.Log("HandleNtyDreamlandDeadUserCardMsg_GS:" + ntf.msgNote.uMsgErrno + " Dead count : " + ntf.count);

        if (ntf.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DB)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if (ntf.msgNote.uMsgErrno != (uint)USER_ERRORE_INFO.USER_ERROR_NOERROR)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else
        {
            int offset = System.Runtime.InteropServices.Marshal.SizeOf( ntf );

            // sizeof(uint) is 4, the same as the offset step below, so the limit counts whole ids.
            int deadCount = _CountInBuffer( recvbuf, offset, sizeof(uint), ntf.count );
            uint[] deadList = new uint[deadCount];

            for (int i = 0; i < deadCount; ++i)
            {
                uint memberID = BitConverter.ToUInt32( recvbuf, offset );
                Debuger.Log("Dead member " + (i + 1) + " ID : " + memberID);
                deadList[i] = memberID;
                offset += 4;
            }

            // Called even when the count is zero, passing an empty array.
            DreamLandData.Instance().SetTeamMemberDead( deadList );
        }
    }

    /// <summary>
    /// Handles the notice of revived cards. It clears the stored revive info and stores each
    /// AckDreamlandReviveCardInfo record in turn.
    /// </summary>
    public void HandleNtyDreamlandDeadUserRevivedCardMsg_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        NtyDreamlandDeadUserRevivedCardMsg ntf = (NtyDreamlandDeadUserRevivedCardMsg)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, typeof(NtyDreamlandDeadUserRevivedCardMsg));
        Debuger.Log("HandleNtyDreamlandDeadUserRevivedCardMsg_GS:" + ntf.msgNote.uMsgErrno + " Revive info count : " + ntf.count);
        if (ntf.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_DB)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        } else if (ntf.msgNote.uMsgErrno != (uint)USER_ERRORE_INFO.USER_ERROR_NOERROR)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
        }
        else
        {
            int offset = System.Runtime.InteropServices.Marshal.SizeOf( ntf );
            int reviveInfoSize = System.Runtime.InteropServices.Marshal.SizeOf( typeof( AckDreamlandReviveCardInfo ) );
            Byte[] byte_ReviveInfo = new Byte[ reviveInfoSize ];

            // Clearing first means the stored info reflects only this notice; a count of 0 leaves
            // it empty.
            DreamLandData.Instance().ClearReviveInfo();
            int reviveCount = _CountInBuffer( recvbuf, offset, reviveInfoSize, ntf.count );
            for ( int i = 0; i  < reviveCount; ++i)
            {
                AckDreamlandReviveCardInfo reviveInfo = new AckDreamlandReviveCardInfo();
                Array.Copy( recvbuf, offset, byte_ReviveInfo, 0, reviveInfoSize );
                reviveInfo = (AckDreamlandReviveCardInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct( byte_ReviveInfo, reviveInfo.GetType() );

                DreamLandData.Instance().SetReviveInfo( reviveInfo );

                offset += reviveInfoSize;
            }

        }
    }
    #endregion


    /// <summary>
    /// Handles the list of starting cards offered at character creation. After the errno and user
    /// id checks, it reads four uint ids after the header and passes them to SelectCharWnd.
    /// </summary>
    public void HandleBasicCardsInfo_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleBasicCardsInfo");
        TAckMsgBasicCardsInfo tag;
        tag = new TAckMsgBasicCardsInfo();
        tag = (TAckMsgBasicCardsInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tag.GetType());
        // Any nonzero errno is dropped without a popup or log entry.
        if (tag.msgNote.uMsgErrno != 0)
        {
            return;
        }

        // A reply whose uUserId differs from the logged-in m_UserID is logged as an error and
        // discarded.
        if (GameApp.GetNetManager().m_UserID != tag.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }
        uint[] cardIds;
        cardIds = new uint[4];
        // sizeTag starts at the header size and serves as the read cursor; the four 4-byte ids
        // occupy the header size through 15 bytes past it.
        int sizeTag = System.Runtime.InteropServices.Marshal.SizeOf(tag);
        for (int iLoop = 0; iLoop < 4; iLoop++)
        {
            cardIds[iLoop] = System.BitConverter.ToUInt32(recvbuf, sizeTag);
            Debuger.Log("HandleBasicCardsInfo" + cardIds[iLoop]);
            sizeTag += sizeof(uint);
        }

        SelectCharWnd.Instance.LoadBasicCardsInfo(cardIds);
    }

    /// <summary>
    /// Handles the reply to choosing starting cards and a name. Each of five name errors puts its
    /// localization key both on the name component's warning and in a tip popup. Other errors are
    /// only logged.
    /// </summary>
    public void HandleSelectBasicCards_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgSelectBasicCards tag;
        tag = new TAckMsgSelectBasicCards();
        tag = (TAckMsgSelectBasicCards)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tag.GetType());
        Debuger.Log("HandleSelectBasicCards_GS, errno:" + tag.msgNote.uMsgErrno);
        if (tag.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_NAME_SHORT)
        {
           SelectCharWnd.Instance.changNameWndComp.SetWarning("10206"); 
           GameApp.GetUIManager().PopTouchTipsWnd( null, GameApp.GetLocalization().GetText("UILocal", "10206"), string.Empty, "3" );
        }
        else if (tag.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_NAME_CONTAIN_UNKNOWN)
        {
            SelectCharWnd.Instance.changNameWndComp.SetWarning("10203");
            GameApp.GetUIManager().PopTouchTipsWnd( null, GameApp.GetLocalization().GetText("UILocal", "10203"), string.Empty, "3" );
        }
        else if (tag.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_NAME_DUPLICATE)
        {
            SelectCharWnd.Instance.changNameWndComp.SetWarning("10204");
            GameApp.GetUIManager().PopTouchTipsWnd( null, GameApp.GetLocalization().GetText("UILocal", "10204"), string.Empty, "3" );
        }
        else if (tag.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_ERR_SENSITIVEWORD)
        {
            SelectCharWnd.Instance.changNameWndComp.SetWarning("10199");
            GameApp.GetUIManager().PopTouchTipsWnd( null, GameApp.GetLocalization().GetText("UILocal", "10199"), string.Empty, "3" );
        }
        else if (tag.msgNote.uMsgErrno == (uint)USER_ERRORE_INFO.USER_ERROR_ERR_FALSESENSITIVEWORD)
        {
            SelectCharWnd.Instance.changNameWndComp.SetWarning("10200");
            GameApp.GetUIManager().PopTouchTipsWnd( null, GameApp.GetLocalization().GetText("UILocal", "10200"), string.Empty, "3" );
        }
        else
        {
            // Generic errors are checked before the user id, so an error reply is logged and
            // dropped regardless of which user it names.
            if (tag.msgNote.uMsgErrno != (uint)USER_ERRORE_INFO.USER_ERROR_NOERROR)
            {
                Debuger.Log("HandleSelectBasicCards_GS Error!" + tag.msgNote.uMsgErrno);
                return;
            }
            if (GameApp.GetNetManager().m_UserID != tag.uUserId)
            {
                Debuger.LogError("Wrong package!");
                return;
            }
            // Only an error-free reply for this user opens the main window.
            SelectCharWnd.Instance.OpenMainWnd();
        }
    }

    /// <summary>
    /// Handles the basic achievement counters. After the errno and user id checks, each server
    /// counter is written into CollectionData under its achievement key, and the total fame goes to
    /// CollectionWnd.
    /// </summary>
    public void HandleAckBaseAchieveInfo_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckBaseAchieveInfo_GS");
        TAckBaseAchieveInfo tag;
        tag = new TAckBaseAchieveInfo();
        tag = (TAckBaseAchieveInfo)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tag.GetType());
        if (tag.msgNote.uMsgErrno != 0)
        {
            return;
        }

        if (GameApp.GetNetManager().m_UserID != tag.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }
		
        // Values arrive unsigned and are cast to int unchecked; for example, 3000000000 would
        // become a negative number.
        CollectionData.Instance.SetAchievementNum("PlayerLevel", (int)tag.uPlayerLevel);
        CollectionData.Instance.SetAchievementNum("TeamRank", (int)tag.uTeamRank);
        CollectionData.Instance.SetAchievementNum("FriendNum", (int)tag.uFriendNum);
        // The PushMap key takes uPassPve, and the other keys follow their field names.
        CollectionData.Instance.SetAchievementNum("PushMap", (int)tag.uPassPve);
        CollectionData.Instance.SetAchievementNum("CopperBox", (int)tag.uCopperBoxNum);
        CollectionData.Instance.SetAchievementNum("SilverBox", (int)tag.uSilverBoxNum);
        CollectionData.Instance.SetAchievementNum("GoldBox", (int)tag.uGoldBoxNum);
        CollectionData.Instance.SetAchievementNum("MonsterKill", (int)tag.uMonsterKill);
        CollectionData.Instance.SetAchievementNum("AdvancedMonsterKill", (int)tag.uAdvMonsterKill);
        CollectionData.Instance.SetAchievementNum("CopperEgg", (int)tag.uCopperEggNum);
        CollectionData.Instance.SetAchievementNum("SilverEgg", (int)tag.uSilverEggNum);
        CollectionData.Instance.SetAchievementNum("GoldEgg", (int)tag.uGoldEggNum);
        CollectionData.Instance.SetAchievementNum("VIPLevel", (int)tag.uVipLevel);

        // Unlike the illustration handler, glory is set whenever the window exists, open or not.
        CollectionWnd wnd = GameApp.GetUIManager().GetWnd("CollectionWnd") as CollectionWnd;
        if (wnd != null)
        {
            wnd.SetCurrentGlory((int)tag.uTotalFame);
        }
    }

    public void HandleAckAllAchievements_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
    }

    /// <summary>
    /// Handles the full illustration list. Each uint id is stored in CollectionData, with ids of
    /// 10000 and above shifted down by 10000 and given a different second value. Then the open
    /// collection and card windows refresh.
    /// </summary>
    public void HandleAckAllIllustrations_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckAllIllustrations_GS");
        TAckAllIllustrations tag;
        tag = new TAckAllIllustrations();
        tag = (TAckAllIllustrations)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tag.GetType());
        if (tag.msgNote.uMsgErrno != 0)
        {
            return;
        }

        if (GameApp.GetNetManager().m_UserID != tag.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }

        if (tag.uIllustrationNum != 0)
        {
            uint[] illustrationIds;
            int sizeTag = System.Runtime.InteropServices.Marshal.SizeOf(tag);
            // Limits uIllustrationNum to the whole 4-byte ids present after the header.
            int illustrationCount = _CountInBuffer(recvbuf, sizeTag, sizeof(uint), tag.uIllustrationNum);
            illustrationIds = new uint[illustrationCount];
            for (int iLoop = 0; iLoop < illustrationCount; iLoop++)
            {
                illustrationIds[iLoop] = System.BitConverter.ToUInt32(recvbuf, sizeTag);
                // Ids below 10000 are stored unchanged with 1. For example, 25 is stored as card
                // 25 with 1, and 10025 as card 25 with 100.
                if (illustrationIds[iLoop] < 10000u)
                {
                    CollectionData.Instance.SetPlayerCard(illustrationIds[iLoop], 1);
                }
                else
                    CollectionData.Instance.SetPlayerCard(illustrationIds[iLoop] - 10000u, 100);

                sizeTag += sizeof(uint);
            }
        }

        // Both windows are updated only when they exist and are open.
        CollectionWnd wnd = GameApp.GetUIManager().GetWnd("CollectionWnd") as CollectionWnd;
        if (wnd != null && wnd.IsOpen())
        {
            wnd.SetCurrentGlory((int)tag.uTotalFame);
        }

        CardZhuanJingWnd cardWnd = GameApp.GetUIManager().GetWnd("CardZhuanJingWnd") as CardZhuanJingWnd;
        if (cardWnd != null && cardWnd.IsOpen())
        {
            cardWnd.UpdateOwnCardState();
        }
    }

    /// <summary>
    /// Handles the list of fame rewards already opened. The ids are passed to CollectionWnd along
    /// with the total fame.
    /// </summary>
    public void HandleAckAllFameRewards_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckAllFameRewards_GS");
        TAckAllFameRewards tag;
        tag = new TAckAllFameRewards();
        tag = (TAckAllFameRewards)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tag.GetType());
        if (tag.msgNote.uMsgErrno != 0)
        {
            return;
        }

        if (GameApp.GetNetManager().m_UserID != tag.uUserId)
        {
            Debuger.LogError("Wrong package!");
            return;
        }

        // The array is sized from the limited count before the zero check. A count of 0 therefore
        // yields an empty array, which is still passed on below.
        int fameCount = _CountInBuffer(recvbuf, System.Runtime.InteropServices.Marshal.SizeOf(tag), sizeof(uint), tag.uFameRewardNum);
        uint[] fameList = new uint[fameCount];
        if (tag.uFameRewardNum != 0)
        {
            int sizeTag = System.Runtime.InteropServices.Marshal.SizeOf(tag);
            for (int iLoop = 0; iLoop < fameCount; iLoop++)
            {
                fameList[iLoop] = System.BitConverter.ToUInt32(recvbuf, sizeTag);
                sizeTag += sizeof(uint);
            }
        }

        CollectionWnd wnd = GameApp.GetUIManager().GetWnd("CollectionWnd") as CollectionWnd;
        // If CollectionWnd does not exist, the parsed list is dropped; nothing else keeps it.
        if (wnd != null)
        {
            wnd.SetCurrentGlory((int)tag.uTotalFame);
            wnd.SetOpenGloryRewards(fameList);
        }
    }

    /// <summary>
    /// Handles the list of action prizes. It reserves each prize in PrizeData, sorts them, then
    /// requests details for up to ten.
    /// </summary>
    public void HandleMsgAckActionPrizeList_GS(Byte[] recvbuf, int indent, NetSocket socket)
    {
        // The waiting window is closed first, before the errno check, so the wait ends whatever
        // the outcome.
        _CloseWaitingWnd();

        TMsgAckActionPrizeList tag;
        tag = new TMsgAckActionPrizeList();
        tag = (TMsgAckActionPrizeList)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, tag.GetType());
        if (tag.msgNote.uMsgErrno != 0)
        {
            return;
        }

        if (tag.uCount != 0)
        {
            int sizeTag = System.Runtime.InteropServices.Marshal.SizeOf(tag);
            int singleSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(SActionPrizeListItem));
            Byte[] itemBytes = new Byte[singleSize];

            // Limits uCount to the whole SActionPrizeListItem records present after the header.
            int prizeCount = _CountInBuffer(recvbuf, sizeTag, singleSize, tag.uCount);
            for (int iLoop = 0; iLoop < prizeCount; iLoop++)
            {
                SActionPrizeListItem prizeItem = new SActionPrizeListItem();
                Array.Copy(recvbuf, sizeTag, itemBytes, 0, singleSize);
                prizeItem = (SActionPrizeListItem)CLIENT_PROTOCOL_DEFINE.BytesToStruct(itemBytes, prizeItem.GetType());

                PrizeData.Instance.ReservePrize(prizeItem.uActionPrizeID, prizeItem.usCreateTime);
                
                Debuger.Log("ZlUI------>Received prize : " + prizeItem.uActionPrizeID + " at " + SocialData.SecondsToLocalTime(prizeItem.usCreateTime));
                sizeTag += singleSize;
            }

            // After sorting, the first min(count, 10) entries of PrizeList are requested. For
            // example, 25 stored prizes send 10 ids, and 4 send 4. PrizeList is not cleared here,
            // so entries already held in PrizeData are included.
            PrizeData.Instance.Sort(false);
            int requestCount = PrizeData.Instance.PrizeList.Count < 10 ? PrizeData.Instance.PrizeList.Count : 10;
            ulong[] prizeList = new ulong[requestCount];
            for (int iLoop = 0; iLoop < prizeList.Length; ++iLoop)
                prizeList[iLoop] = PrizeData.Instance.PrizeList[iLoop].prizeId;

            // The request is sent only when WaitingWnd is not already open, and the window is
            // opened before sending.
            if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
                GameApp.GetNetManager().SendReqActionPrizeInfo(prizeList);
            }
        }
    }

    /// <summary>
    /// Closes WaitingWnd if it is open; the prize handler calls it before any error check.
    /// </summary>
    private void _CloseWaitingWnd(){
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen()){
            wnd.CloseWnd();
        }
    }

    /// <summary>
    /// Returns how many whole records of itemSize fit between offset and the end of buffer, capped
    /// at count and never negative. For a 100-byte buffer, offset 40, size 16 and count 5,
    /// available is 60 / 16 = 3, so 3 is returned. An offset at or past the end gives 0. count is a
    /// long, so any uint count is compared without overflow.
    /// </summary>
    private static int _CountInBuffer(Byte[] buffer, int offset, int itemSize, long count)
    {
        long available = (offset < buffer.Length) ? (buffer.Length - offset) / itemSize : 0;
        return (int)Math.Max(0L, Math.Min(count, available));
    }

};
