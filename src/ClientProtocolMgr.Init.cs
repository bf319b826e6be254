public partial class ClientProtocolMgr
{
    /// <summary>
    /// 初始化协议表嘻
    /// </summary>
    public void Init()
    {
        // Both tables are emptied before anything is added. Init can therefore run more than once
        // and still end with exactly the entries listed below. Without these Clear calls, a second
        // Init would issue every Add again against keys that are already present. Every Add in
        // this method must come after both Clear calls.
        quickHandle.Clear();
        // quickLobbyHandle is rebuilt from only the thirteen account and login entries that
        // follow. quickHandle receives every other registration in this method. The two tables are
        // filled independently, so a code placed in the wrong one is simply absent from the other.
        quickLobbyHandle.Clear();

        // Each entry pairs a protocol code, converted to ushort, with a QuickHandle delegate made
        // from a handler method group. Every handler named here must match the QuickHandle
        // signature or the file will not compile. The ushort cast limits keys to 0 to 65535.
        // Unless overflow checking is turned on for the build, an enum value of 65536 would wrap
        // to 0 and become the key of a different code.
        quickLobbyHandle.Add((ushort)Protocol.ACK_MSG_USER_REGISTER, new QuickHandle(HandleAckMsgUserRegister));
        quickLobbyHandle.Add((ushort)Protocol.ACK_MSG_USER_BIND_EMAIL, new QuickHandle(HandleAckMsgUserBindEmail));
        quickLobbyHandle.Add((ushort)Protocol.ACK_MSG_USER_CHANGE_PWD, new QuickHandle(HandleAckMsgUserChangePwd));
        // The find-password reply is keyed by ACK_MSG_USER_GET_PWD but handled by
        // HandleAckMsgUserFindPwd. The key, not the handler name, decides which incoming code
        // reaches the method.
        quickLobbyHandle.Add((ushort)Protocol.ACK_MSG_USER_GET_PWD, new QuickHandle(HandleAckMsgUserFindPwd));
        quickLobbyHandle.Add((ushort)Protocol.ACK_MSG_LOGIN_SRV, new QuickHandle(HandleAckMsgLoginServer));
        quickLobbyHandle.Add((ushort)Protocol.ACK_MSG_LOGOUT_SRV, new QuickHandle(HandleAckMsgLogoutServer));
        // ACK_LOGIN_GAME is registered in the lobby table, while ACK_LOGIN_GAME_GS further down
        // goes into quickHandle. The two similarly named codes reach different handlers through
        // different tables.
        quickLobbyHandle.Add((ushort)Protocol.ACK_LOGIN_GAME, new QuickHandle(HandleAckMsgLoginGame));
        // From here the lobby keys come from PROTOCAL_LOGIN rather than Protocol. After the cast
        // only the number counts. A PROTOCAL_LOGIN value equal to one of the Protocol values above
        // would be a second registration of the same lobby key.
        quickLobbyHandle.Add((ushort)PROTOCAL_LOGIN.MSG_ACK_LOGIN_LOBBY, new QuickHandle(HandleAckMsgLoginLobby));
        quickLobbyHandle.Add((ushort)PROTOCAL_LOGIN.MSG_ACK_REGISTER_ACCOUNT_LOBBY, new QuickHandle(HandleAckMsgRegisterAccount_Lobby));
        quickLobbyHandle.Add((ushort)PROTOCAL_LOGIN.MSG_ACK_ACCOUNT_BIND_EMAIL_LOBBY, new QuickHandle(HandleAckMsgAccountBindEmail_Lobby));
        quickLobbyHandle.Add((ushort)PROTOCAL_LOGIN.MSG_ACK_ACCOUNT_CHANGE_PWD_LOBBY, new QuickHandle(HandleAckMsgAccountChangePwd_Lobby));
        quickLobbyHandle.Add((ushort)PROTOCAL_LOGIN.MSG_ACK_ACCOUNT_FIND_PWD_LOBBY, new QuickHandle(HandleAckMsgAccountFindPwd_Lobby));
        // This is the last lobby entry; every Add from here to the end of Init targets
        // quickHandle.
        quickLobbyHandle.Add((ushort)PROTOCAL_LOGIN.MSG_ACK_CHECK_ACCOUNT_LOBBY, new QuickHandle(HandleAckMsgCheckAccount_Lobby));

        // quickHandle holds game-server replies and server pushes together. The _GS suffix on many
        // handler names is only a naming habit. Handlers registered later without it, such as
        // HandleChatRespond, go into the same table.
        quickHandle.Add((ushort)Protocol.ACK_RELOGIND_GAME_GS, new QuickHandle(HandleAckMsgRelogindGame_GS));
        quickHandle.Add((ushort)Protocol.ACK_LOGIN_GAME_GS, new QuickHandle(HandleAckMsgLoginGameGS_GS));
        quickHandle.Add((ushort)Protocol.ACK_CREATE_USER_GS, new QuickHandle(HandleAckCreateUserGS_GS));
        quickHandle.Add((ushort)Protocol.ACK_INIT_PLAYER_INFO, new QuickHandle(HandleAckMsgInitPlayerInfo_GS));
        quickHandle.Add((ushort)Protocol.ACK_MSG_STRONG_CARD_GS, new QuickHandle(HandleAckMsgStrongCard_GS));
        quickHandle.Add((ushort)Protocol.ACK_CARD_LIST_BAG_INFO_GS, new QuickHandle(HandleAckMsgCardBagInfo_GS));
        quickHandle.Add((ushort)Protocol.ACK_BREAKTHROUGH_GS, new QuickHandle(HandleAckMsgBreakThrough_GS));
        quickHandle.Add((ushort)Protocol.ACK_SALE_CARD_GS, new QuickHandle(HandleAckMsgSaleCard_GS));
        // The keep-alive reply is dispatched through the same table as gameplay replies, so it can
        // only reach HandleAckKeepAlive_GS once Init has run.
        quickHandle.Add((ushort)Protocol.ACK_KEEP_ALIVE, new QuickHandle(HandleAckKeepAlive_GS));
        quickHandle.Add((ushort)Protocol.ACK_PVE_INFO_GS, new QuickHandle(HandleAckPVE_GS));
        quickHandle.Add((ushort)Protocol.ACK_TEST_PROTOCOL_GS, new QuickHandle(HandleTestProtocol_GS));
        quickHandle.Add((ushort)Protocol.ACK_FIGHT_REPORT_GS, new QuickHandle(HandleFightReportProtocol_GS));
        quickHandle.Add((ushort)Protocol.TACK_START_EXCHANGE_CARD, new QuickHandle(HandleStarExchangeCard_GS));
        quickHandle.Add((ushort)Protocol.ACK_CARD_POS_CONFIG, new QuickHandle(HandlegConfigCardPos_GS));
        quickHandle.Add((ushort)Protocol.TACK_SET_CAPTAIN, new QuickHandle(HandleSetCaptain_GS));
        quickHandle.Add((ushort)Protocol.ACK_MSG_FRIEND_GET_FRIEND_LIST, new QuickHandle(HandleAckMsgGetFriendList_GS));
        /*--12359--*/
        quickHandle.Add((ushort)Protocol.ACK_MSG_MULTI_OPER, new QuickHandle(HandleAckMsgOperMultiFriend_GS));
        quickHandle.Add((ushort)Protocol.ACK_MSG_FRIEND_SEARCH_BY_NAME, new QuickHandle(HandleAckMsgSearchFriendByName_GS));
        quickHandle.Add((ushort)Protocol.ACK_MSG_INVITE_FRIEND, new QuickHandle(HandleAckMsgInviteFriend_GS));
        quickHandle.Add((ushort)Protocol.ACK_MSG_AGREE_ADD_FRIEND_GS, new QuickHandle(HandleAckMsgAgreeAddFriend_GS));
        quickHandle.Add((ushort)Protocol.ACK_MSG_FRIEND_REJECT_FRIEND_GS, new QuickHandle(HandleAckMsgRejectFriend_GS));
        quickHandle.Add((ushort)Protocol.ACK_MSG_FRIEND_DEL_FRIEND_GS, new QuickHandle(HandleAckMsgDelFriend_GS));
        quickHandle.Add((ushort)Protocol.ACK_MSG_FRIEND_GET_INFO_GS, new QuickHandle(HandleAckMsgGetFriendInfo_GS));
        // After this line the keys switch to ProtoKeyDefine constants passed without a cast. The
        // compiler accepts that only if each constant is already a ushort, or is a constant
        // expression whose value fits in 0 to 65535. Such a constant therefore cannot silently
        // wrap the way a cast enum value can.
        quickHandle.Add((ushort)Protocol.ACK_ADD_AP_GS, new QuickHandle(HandleAckMsgAddAp_GS));

        /*--活动类型信息--*/
        quickHandle.Add(ProtoKeyDefine.ACK_KEY_ACT_BASE_INFO, new QuickHandle(HandleAckActBaseInfo_GS));
        /*--活动数据信息--*/
        quickHandle.Add(ProtoKeyDefine.ACK_KEY_ACT_CONFIGS, new QuickHandle(HandleAckActConfigs_GS));
        /*--等级达标活动请求领奖返回--*/
        quickHandle.Add(ProtoKeyDefine.ACK_KEY_ACT_BODY_LEVEL_AWARD, new QuickHandle(HandleAckActBodyLevelAward_GS));
        /*--卡关福利请求领奖返回--*/
        quickHandle.Add(ProtoKeyDefine.ACK_KEY_ACT_BODY_GATE_AWARD, new QuickHandle(HandleAckActBodyGateAward_GS));
        /*--膜拜请求返回--*/
        quickHandle.Add(ProtoKeyDefine.ACK_KEY_ACT_BODY_WORSHIP, new QuickHandle(HandleAckActBodyWorship_GS));

        //////////////////////////////////////////爬塔活动////////////////////////////////////
        quickHandle.Add((ushort)Protocol.ACK_MONSTER_INDEX_LIST, new QuickHandle(HandleAckMonsterIndexList_GS));
        // Tower entries are split across several places. ACK_MONSTER_INDEX_LIST, ACK_CLIMB_TOWER,
        // ACK_GET_BEST_TOWER, ACK_RELIVE and ACK_SWEEP_TOWER are here. The tower rank list and
        // rank reward are registered further down, and the tower reward and reset pushes sit in
        // the notification block. A change to tower handling has to look at all three places.
        quickHandle.Add((ushort)Protocol.ACK_CLIMB_TOWER, new QuickHandle(HandleAckClimbTower_GS));

        quickHandle.Add((ushort)Protocol.ACK_GET_BEST_TOWER, new QuickHandle(HandleAckGetBestTower_GS));

        //12. 请求复活
        quickHandle.Add((ushort)Protocol.ACK_RELIVE, new QuickHandle(HandleAckRelive_GS));
        //13. 爬塔——扫荡
        quickHandle.Add((ushort)Protocol.ACK_SWEEP_TOWER, new QuickHandle(HandleAckSweepTower_GS));


        /***************************************副本探索*************************************/
        //请求单步信息返回
        quickHandle.Add(ProtoKeyDefine.ACK_GET_EXPLORE_STEP_STATE, new QuickHandle(HandleAckGetExploreStepState_GS));
        //请求领取单步任务
        quickHandle.Add(ProtoKeyDefine.ACK_GET_EXPLORE_STEP_REWARD, new QuickHandle(HandleAckGetExploreStepReward_GS));
        //请求所有单步状态
        quickHandle.Add(ProtoKeyDefine.ACK_GET_EXPLORE_STEP_STATE_LIST, new QuickHandle(HandleAckGetExploreStepStateList_GS));
        /******************************副本探索End********************************/

        //////////////////////////////////////////12414////公会模块start////////////////////////////////////
        quickHandle.Add((ushort)Protocol.ACK_GET_GUILD_LIST, new QuickHandle(HandleAckGetGuildList_GS));
        // The guild block registers twenty-two reply codes, from the guild list to the last-week
        // boss rank reward, all as Protocol values cast to ushort. The handlers for guild pushes
        // such as donations and member info are registered separately near the end of Init.
        quickHandle.Add((ushort)Protocol.ACK_GET_GUILD_DETAIL, new QuickHandle(HandleAckGetGuildDetail_GS));
        quickHandle.Add((ushort)Protocol.ACK_CREATE_GUILD, new QuickHandle(HandleAckCreateGuild_GS));
        quickHandle.Add((ushort)Protocol.ACK_CHECK_REPEATED_GUILD_NAME, new QuickHandle(HandleAckCheckRepeatedGuildNameMsg_GS));
        quickHandle.Add((ushort)Protocol.ACK_SEARCH_GUILD, new QuickHandle(HandleAckSearchGuild_GS));
        quickHandle.Add((ushort)Protocol.ACK_APPLY_JOIN_GUILD, new QuickHandle(HandleAckApplyJoinGuild_GS));
        quickHandle.Add((ushort)Protocol.ACK_PROCESS_APPLY_JOIN_GUILD, new QuickHandle(HandleAckProcessApplyJoinGuild_GS));
        quickHandle.Add((ushort)Protocol.ACK_MANAGER_GUILD_MEMBER, new QuickHandle(HandleAckManagerGuildMember_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_GUILD_MEMBER_LIST, new QuickHandle(HandleAckGetGuildMemberList_GS));
        quickHandle.Add((ushort)Protocol.ACK_EDIT_GUILD_INFO, new QuickHandle(HandleAckEditGuildInfo_GS));
        quickHandle.Add((ushort)Protocol.ACK_DONATE_GUILD, new QuickHandle(HandleAckDonateGuild_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_GUILD_BOSS_TEAM, new QuickHandle(HandleAckGetGuildBossTeam_GS));
        quickHandle.Add((ushort)Protocol.ACK_ATK_GUILD_BOSS, new QuickHandle(HandleAckATKGuildBoss_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_GUILD_DAMAGE_REWARD, new QuickHandle(HandleAckGetGuildDamageReward_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_GUILD_RANK, new QuickHandle(HandleAckGetGuildRank_GS));
        quickHandle.Add((ushort)Protocol.ACK_BUY_GUILD_SHOP_ITEM, new QuickHandle(HandleAckBuyGuildShopItem_GS));
        quickHandle.Add((ushort)Protocol.ACK_MGR_GUILD_DROP_QUEUE, new QuickHandle(HandleAckMgrGuildDropQueue_GS));
        quickHandle.Add((ushort)Protocol.ACK_VIEW_GUILD_DROP_LIST, new QuickHandle(HandleAckViewGuildDropList_GS));
        quickHandle.Add((ushort)Protocol.ACK_VIEW_GUILD_DROP_Queue, new QuickHandle(HandleAckViewGuildDropQueue_GS));
        quickHandle.Add((ushort)Protocol.ACK_VIEW_GUILD_BOSS_WEEKDROPLIST, new QuickHandle(HandleAckViewGuildBossWeekDropList_GS));
        quickHandle.Add((ushort)Protocol.ACK_BUY_GUILD_ATK_BOSS_COUNT, new QuickHandle(HandleBuyGuildATKBossCount_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_LASTWEEK_GUILD_ATK_BOSS_RANK_REWARD, new QuickHandle(HandleAckGetLastWeekGuildATKBossRankReward_GS));
        //////////////////////////////////////////12414////公会模块end////////////////////////////////////

        //梦魇探索返回消息
        quickHandle.Add(ProtoKeyND.ACK_DREAMLAND_EXPLORE, new QuickHandle(HandleAckDreamlandExploreMsg_GS));
        //攻击梦魇的Boss返回消息
        quickHandle.Add(ProtoKeyND.ACK_DREAMLAND_ATK_BOSS, new QuickHandle(HandleAckDreamlandATKBoss_GS));
        //梦魇卡牌复活返回消息
        quickHandle.Add(ProtoKeyND.ACK_DREAMLAND_REVIVE, new QuickHandle(HandleDreamlandRevive_GS));

        //梦境开箱子返回
        quickHandle.Add(ProtoKeyND.ACK_DREAMLAND_OPEN_BOX, new QuickHandle(HandleDreamlandOpenBox_GS));
        /***********************梦境*********************/
        //通知玩家梦魇探索详细信息
        quickHandle.Add(ProtoKeyND.NTY_DREAMLAND_INFO, new QuickHandle(HandleNtyDreamlandInfoMsg_GS));
        //通知玩家梦魇卡牌的死亡信息
        quickHandle.Add(ProtoKeyND.NTY_DREAMLAND_DEAD_USER_CARDS, new QuickHandle(HandleNtyDreamlandDeadUserCardMsg_GS));
        //通知玩家卡牌复活信息
        quickHandle.Add(ProtoKeyND.NTY_DREAMLAND_DEAD_USER_REVIVED_CARDS, new QuickHandle(HandleNtyDreamlandDeadUserRevivedCardMsg_GS));
        /***********************梦境*********************/

        //12338 返回基础卡牌信息
        quickHandle.Add((ushort)Protocol.ACK_BASIC_CARD_INFO, new QuickHandle(HandleBasicCardsInfo_GS));
        //12339  返回选择的基础卡牌
        quickHandle.Add((ushort)Protocol.ACK_SELECT_BASIC_CARD, new QuickHandle(HandleSelectBasicCards_GS));
        /**********************通告出活消息***********************/
        //活动详情
        quickHandle.Add(ProtoKeyDefine.ACK_KEY_BASE_ACHIEVE_INFO, new QuickHandle(HandleAckBaseAchieveInfo_GS));
        //本服成就
        quickHandle.Add(ProtoKeyDefine.ACK_KEY_ALL_ACHIEVEMENTS, new QuickHandle(HandleAckAllAchievements_GS));
        //本服图鉴
        quickHandle.Add(ProtoKeyDefine.ACK_KEY_ALL_ILLUSTRATIONS, new QuickHandle(HandleAckAllIllustrations_GS));
        //名望奖励
        quickHandle.Add(ProtoKeyDefine.ACK_KEY_ALL_FAMEREWARDS, new QuickHandle(HandleAckAllFameRewards_GS));

        /*****通知玩家活动列表-返回**/
        quickHandle.Add((ushort)Protocol.MSG_ACK_ACTIONPRIZELIST, new QuickHandle(HandleMsgAckActionPrizeList_GS));
        /*****通知玩家活动详情-返回**/
        quickHandle.Add((ushort)Protocol.MSG_ACK_ACTIONPRIZEINFOR, new QuickHandle(HandleMsgAckActionPrizeInfor_GS));
        /****请求领取活动奖励-返回***/
        quickHandle.Add((ushort)Protocol.MSG_ACK_RECEIVE_ACTIONPRIZE, new QuickHandle(HandleMsgAckReceiveActionPrize_GS));
        /****请求领取全部活动奖励-返回**/
        quickHandle.Add((ushort)Protocol.MSG_ACK_RECEIVEALL_ACTIONPRIZE, new QuickHandle(HandleMsgAckReceiveAllActionPrize_GS));
        //6.查询抽取奖券记录
        quickHandle.Add((ushort)Protocol.ACK_GET_STAR_EXCHANGED_RECOD, new QuickHandle(HandleGetStarExchangedRecod_GS));
        //4.抽卡
        quickHandle.Add((ushort)Protocol.ACK_EXPLORE, new QuickHandle(HandleExplore_GS));
        //2.请求获取关卡信息
        quickHandle.Add((ushort)Protocol.ACK_LEVEL_INFO, new QuickHandle(HandleLevelMapInfo_GS));
        // 8.请求助力宝箱列表
        quickHandle.Add((ushort)Protocol.ACK_GET_HELPER_BOX_LIST, new QuickHandle(HandleGetHelperBoxList_GS));
        //13.请求开启炸弹宝箱的过程中产生的怪信息
        quickHandle.Add((ushort)Protocol.ACK_GET_BOXMONSTER_INFO, new QuickHandle(HandleGetBoxOrMonsterInfo_GS));
        // 12.请求探索奖励
        quickHandle.Add((ushort)Protocol.ACK_GET_EXPLORE_REWARD, new QuickHandle(HandleGetExploreReward_GS));
        // 12.请求通过sid 得到角色的详细信息
        quickHandle.Add((ushort)Protocol.ACK_GET_ROLE_INFO_BY_UID, new QuickHandle(HandleGetRoleInfoByUID_GS));
        //10.刪除一个炸彈箱子
        quickHandle.Add((ushort)Protocol.ACK_DEL_THE_BOX_INFO, new QuickHandle(HandleDelTheBoxInfo_GS));
        //22请求好友帮开炸彈宝箱
        quickHandle.Add((ushort)Protocol.ACK_GET_FRIEND_BOX_LIST, new QuickHandle(HandleGetFriendBoxList_GS));
        //18.请求我的箱子帮开的后援列表
        quickHandle.Add((ushort)Protocol.ACK_GET_BOX_HELPED_USER_LIST, new QuickHandle(HandleGetBoxHelpedUserList_GS));
        // 19请求所有箱子的倒计时
        quickHandle.Add((ushort)Protocol.ACK_GET_ALL_BOX_COUNTDOWN, new QuickHandle(HandleGetAllBoxCountdown_GS));
        //========================3.18扭蛋========================
        /******3.1扭蛋信息********/
        quickHandle.Add((ushort)Protocol.ACK_GET_GASHAPON_INFO, new QuickHandle(HandleUserGetAckGashaponInfo_GS));
        // ACK_OPEN_GOLD_EGG, ACK_ONE_KEY_OPEN_GOLD_EGG and ACK_ONE_KEY_OPEN_GOLD_EGG_OPEN_ONE_EGG
        // all map to HandleTMsgAckOpenGoldEgg_GS. One handler method may sit under several keys,
        // but each key holds only one handler. Any change to that method affects all three
        // replies.
        quickHandle.Add((ushort)Protocol.ACK_OPEN_GOLD_EGG, new QuickHandle(HandleTMsgAckOpenGoldEgg_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_GOLD_EGGS, new QuickHandle(HandleTMsgAckGetGoldEggs_GS));
        quickHandle.Add((ushort)Protocol.ACK_BUY_GOLD_EGG, new QuickHandle(HandleTMsgAckBuyGoldEgg_GS));
        quickHandle.Add((ushort)Protocol.ACK_GOLD_EGG_PRIZE, new QuickHandle(HandleTMsgAckGoldEggPrize_GS));
        quickHandle.Add((ushort)Protocol.ACK_ONE_KEY_OPEN_GOLD_EGG, new QuickHandle(HandleTMsgAckOpenGoldEgg_GS));
        quickHandle.Add((ushort)Protocol.ACK_ONE_KEY_OPEN_GOLD_EGG_OPEN_ONE_EGG, new QuickHandle(HandleTMsgAckOpenGoldEgg_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_SILVER_ELEM_INFO, new QuickHandle(HandleTMsgAckSilverElemInfo_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_POINT_CARDS_INFO, new QuickHandle(HandleTMsgAckPointCardsInfo_GS));
        quickHandle.Add((ushort)Protocol.ACK_POINT_EXCHANGE, new QuickHandle(HandleTMsgAckPointExchange_GS));
        // ACK_JOIN_HELPER_LIST sits among the gold-egg entries, but its handler is
        // HandleJoinHelperList_GS. Grouping in this method is only visual and does not tie the
        // entry to the egg handlers.
        quickHandle.Add((ushort)Protocol.ACK_JOIN_HELPER_LIST, new QuickHandle(HandleJoinHelperList_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_SILVER_ELEM_USERS, new QuickHandle(HandleTMsgAckSilverElemUsers_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_SILVER_EGG, new QuickHandle(HandleAckGetSilverEgg_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_COPPER_EGG, new QuickHandle(HandleTMsgAckGetCopperEgg_GS));
        // This key uses the Protocol member F_Client_GS_TMsgAckElevenGetGoldEgg, whose naming
        // differs from the ACK_ members around it. Like them, it is cast to ushort and shares
        // their key space.
        quickHandle.Add((ushort)Protocol.F_Client_GS_TMsgAckElevenGetGoldEgg, new QuickHandle(HandleGS_TMsgAckElevenGetGoldEgg_GS));
        //========================3.19精灵手册========================
        quickHandle.Add((ushort)Protocol.ACK_GET_MONSTER_RECORD_LIST, new QuickHandle(HandleGetMonsterRecordList_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_USER_MONSTER_LIST, new QuickHandle(HandleGetUserMonsterList_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_FRIEND_MONSTER_LIST, new QuickHandle(HandleGetFriendMonsterList_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_MONSTERINFO, new QuickHandle(HandleGetMonsterInfo_GS));
        // ACK_MODIFY_PLAYER_NAME is registered among the monster-record entries. Where a line sits
        // in Init has no bearing on which table it joins; only the field named in the Add decides
        // that.
        quickHandle.Add((ushort)Protocol.ACK_MODIFY_PLAYER_NAME, new QuickHandle(HandleTMsgAckMGSsgModifyPlayerName_GS));
        /*-----新手引导返回----*/
        quickHandle.Add((ushort)Protocol.ACK_SAVE_NEWHAND_GUID_ID, new QuickHandle(HandleGetAckSaveNewhandGuideID_GS));
        quickHandle.Add((ushort)Protocol.ACK_GET_MONSTER_ATTACTED_LIST, new QuickHandle(HandleGetMonsterAttactedList_GS));
        quickHandle.Add((ushort)Protocol.ACK_DEL_ONE_MONSTER_RECORD, new QuickHandle(HandleDelOneMonsterRecord_GS));
        quickHandle.Add((ushort)Protocol.ACK_SAVE_GREETING_WORDS, new QuickHandle(HandleSaveGreetingWords_GS));
        /*---12357--PVM--切磋*/
        quickHandle.Add((ushort)Protocol.ACK_PVM, new QuickHandle(HandleAckPVM_GS));
        // The PVM and PVP replies here come from Protocol. The ranked PVP result, rank list and
        // reward codes come from EProtocal further down and reach different handlers. Both sets go
        // into quickHandle, so they must keep distinct numeric values.
        quickHandle.Add((ushort)Protocol.ACK_PVP, new QuickHandle(HandleAckPVP_GS));
        /****充值成功,返回**/
        quickHandle.Add((ushort)Protocol.ACK_ONRECHARGECOMPLATE, new QuickHandle(HandleOnRechargeComplate_GS));

        // From here the handlers mostly drop the _GS suffix. Keys also start to come from further
        // enums: PROTOCAL_CMD_POS16, E_PROTOCAL_CMD_POS16 and then EProtocal. All of them share
        // quickHandle's single ushort key space with the Protocol values.
        quickHandle.Add((ushort)Protocol.ACK_CHAT, new QuickHandle(HandleChatRespond));
        // Mail titles and mail content are keyed from two different enums, PROTOCAL_CMD_POS16 and
        // E_PROTOCAL_CMD_POS16. Both end up side by side as plain ushort keys.
        quickHandle.Add((ushort)PROTOCAL_CMD_POS16.TMsgNtyMailTitles, new QuickHandle(HandleMailTitle));
        quickHandle.Add((ushort)E_PROTOCAL_CMD_POS16.F_GS_C_TMsgMailContent, new QuickHandle(HandleMailContent));
        quickHandle.Add((ushort)Protocol.ACK_LEVEL_UP, new QuickHandle(HandleLevelUp));
        //pvp 
        quickHandle.Add((ushort)EProtocal.E_SC_PVP_RANK, new QuickHandle(HandPvpRankList));
        quickHandle.Add((ushort)EProtocal.E_SC_PVP_RESULT, new QuickHandle(HandlePvpResult));

        quickHandle.Add((ushort)EProtocal.E_SC_GS_SHOW_CARD, new QuickHandle(HandleShowCard));
        quickHandle.Add((ushort)EProtocal.F_GS_C_TMsgVerify, new QuickHandle(HandleIAPVerifyResult));
        quickHandle.Add((ushort)EProtocal.E_S_C_BUY_PVP_COUNT, new QuickHandle(HandleBuyPvpCountResult));
        quickHandle.Add((ushort)EProtocal.F_S_C_ACK_GET_PVP_REWARD, new QuickHandle(HandleRespondGetPvPReward));

        quickHandle.Add((ushort)EProtocal.F_S_C_ACK_BUY_PVP_ITEM, new QuickHandle(HandleRespondBuyPrestigeItem));

        // F_S_C_GIVE_PRUSTIGE_BOX goes to HandleUpdatePvPRewardState, a different handler from the
        // HandleRespondGetPvPReward registered for F_S_C_ACK_GET_PVP_REWARD. PvP reward state is
        // therefore touched through two separate codes.
        quickHandle.Add((ushort)EProtocal.F_S_C_GIVE_PRUSTIGE_BOX, new QuickHandle(HandleUpdatePvPRewardState));
        quickHandle.Add((ushort)EProtocal.E_SC_PVP_RESULT_NOTICE, new QuickHandle(HandleNoticePvPResult));

        //////////////////////////////神秘商店  ////////////////////////////////////
        quickHandle.Add((ushort)EProtocal.F_S_C_GET_MYSTICALSHOP_INFO, new QuickHandle(HandleMysticalItem));
        quickHandle.Add((ushort)EProtocal.F_S_C_BUY_MYSTICAL_ITEM, new QuickHandle(HandleBuyMysticalItem));
        quickHandle.Add((ushort)EProtocal.F_S_C_MYSTICAL_SHOP_FRESH, new QuickHandle(HandleFreshMysticalItem));

        /*--12360 reduct Monster cold down time*/
        quickHandle.Add((ushort)Protocol.ACK_REDUCE_MONSTER_CD, new QuickHandle(HandleReduceMonsterCoolingTime_GS));

        quickHandle.Add((ushort)Protocol.F_Client_GS_ACK_SAVE_BATTLE_LESSION, new QuickHandle(HandleSaveBattleLession));
        quickHandle.Add((ushort)Protocol.F_Client_GS_ACK_BUY_BATTLE_LESSION_CARD, new QuickHandle(HandleBuyBattleLessionCard));
        quickHandle.Add((ushort)Protocol.F_Client_GS_ACK_GET_BATTLE_LESSION_RECORDLIST, new QuickHandle(HandleGetBattleLessionRecordList));

        // TACK_F_EXCHANGE_FRAGMENT and TACK_F_F_EXCHANGE_FRAGMENT differ only by one extra F_ and
        // lead to different handlers. Swapping them here would send each reply to the other
        // handler with no compile error, because both handlers share the QuickHandle signature.
        quickHandle.Add((ushort)Protocol.TACK_F_EXCHANGE_FRAGMENT, new QuickHandle(HandleTAckFragment));
        quickHandle.Add((ushort)Protocol.TACK_F_F_EXCHANGE_FRAGMENT, new QuickHandle(HandleTAckFragmentExchange));
        /*-----(剧情、功勋)-----*/
        quickHandle.Add((ushort)Protocol.ACK_GET_FEAT_REWARD, new QuickHandle(HandleTAckGetFeatReward));
        /*-----(newapp功勋修改)-----*/
        quickHandle.Add((ushort)Protocol.ACK_DRAW_FEATRANKREWARD_YESTERDAY, new QuickHandle(HandleSAckDrawFeatRankRewardYesterday));
        // Feat entries are spread across three places. The feat reward and rank replies are here.
        // The yesterday rank and feat reward pushes are in the notification block.
        // NTY_ALL_FEAD_REWARD sits under the accumulated reward heading.
        quickHandle.Add((ushort)Protocol.ACK_NEW_GET_FEAT_RANK, new QuickHandle(HandleGSAckGetFeatRank));

        quickHandle.Add((ushort)Protocol.ACK_BUY_FEAT_SHOPGOODS, new QuickHandle(HandleGSAckBuyFeatShopGoods));
        quickHandle.Add((ushort)Protocol.ACK_BUY_VIP_BOX, new QuickHandle(HandleGSAckBuyVipBox));
        /*剧情战斗扫荡*/
        quickHandle.Add((ushort)Protocol.NTF_MOP_UP_REWARD, new QuickHandle(HandleTNtfMopUpReward));
        /*-------(卡牌等级提升)----reduce-----***/
        quickHandle.Add((ushort)Protocol.TACK_SKILL_LEVEL_UP, new QuickHandle(HandleAckSkillLevelUp));
        //新手引导
        quickHandle.Add((ushort)Protocol.ACK_GET_NEWHAND_GUIDE_UNLINE, new QuickHandle(HandleAckGetNewhandGuideUnline));

        /*****(特惠礼包)*******/
        quickHandle.Add((ushort)Protocol.Gsck_TackSpecialPackageSingleConf, new QuickHandle(HandleGSTAckSpecialPackageSingleConf));
        // The 1102 form of the special package config has its own key and handler, separate from
        // the plain form above it.
        quickHandle.Add((ushort)Protocol.Gsck_TackSpecialPackageSingle1102Conf, new QuickHandle(HandleGSTAckSpecialPackageSingle1102Conf));

        /******(转盘活动)*******/
        quickHandle.Add((ushort)Protocol.ACK_TURN_TABLE_CONF, new QuickHandle(HandleGSAckTurnTableConf));
        // ACK_TURN_TABLE_DRAW is handled by HandleGSAckTurnTabelBox. The per-user turntable push
        // NTY_USER_TURNTABLE_INFO belongs to the same feature but is registered separately much
        // further down.
        quickHandle.Add((ushort)Protocol.ACK_TURN_TABLE_DRAW, new QuickHandle(HandleGSAckTurnTabelBox));
        quickHandle.Add((ushort)Protocol.ACK_TURN_TABLE_FRESH, new QuickHandle(HandleGSAckFreshTurnTable));
        quickHandle.Add((ushort)Protocol.NTY_TURNTABLE_RANK, new QuickHandle(HandleGSTNtyTurnTableRank));
        quickHandle.Add((ushort)Protocol.NTY_LATEST_DRAWTURNTABLE, new QuickHandle(HandleGSTNtyLatestDrawTurnTable));

        /*---(领取礼包码)---*/
        {
            // The braces around this Add form a plain block. Nothing is declared inside it, so it
            // has no effect on scope, and the entry is registered like any other.
            quickHandle.Add((ushort)Protocol.Tack_GiftCode, new QuickHandle(HandleTAckGiftCode));
        }

        /***********拆卡**************/
        quickHandle.Add((ushort)Protocol.ACK_PACKET_OVER, new QuickHandle(HandleGSTAckCardSplit));
        // The key names ACK_PACKET_OVER and ACK_PACKET_SINGLE_REPAIR do not match the split and
        // relive handler names. The pairing written here is the only place that ties each code to
        // its handler.
        quickHandle.Add((ushort)Protocol.ACK_PACKET_SINGLE_REPAIR, new QuickHandle(HandleGSTAckCardRelive));


        /******(每日签到)*******/
        quickHandle.Add((ushort)Protocol.TACK_EVENT_INFO, new QuickHandle(HandleAckNewhandEventInfo));
        quickHandle.Add((ushort)Protocol.GSACK_DO_TIMEPRIZE, new QuickHandle(HandleGSAckDoTimePrize));

        /*********爬塔排行离******/
        quickHandle.Add((ushort)Protocol.ACK_GET_TOWER_RANK_LIST, new QuickHandle(HandleGSTAckGetTowerRankList));
        quickHandle.Add((ushort)Protocol.ACK_GET_TOWER_RANK_REWARDED, new QuickHandle(HandleGSTAckGetTowerRankReward));

        /***********(单笔活动)*******************/
        quickHandle.Add((ushort)Protocol.GSCK_TackSingleRechargeConf, new QuickHandle(HandleGSTAckSingleRechargeConf));
        quickHandle.Add((ushort)Protocol.GSNTY_SingleCharge, new QuickHandle(HandleGSTNtySingleCharge));

        /***********(爬塔主界面TowerPanelUIView)*******************/
        quickHandle.Add((ushort)Protocol.ACK_TOWER_RANK, new QuickHandle(HandleGSTNtfTowerRank));

        /********新手活动***********/
        // 领取卡牌
        quickHandle.Add((ushort)Protocol.Gsct_ACT_MAJORDAILYREWARD, new QuickHandle(HandleGSTActMojorEveryDayReward));
        // 12406 and 25141 are passed as plain integer literals with no enum name. Being constants
        // in range, they convert to ushort without a cast. A search by protocol name will not find
        // them, and nothing here stops an enum member from carrying the same value.
        quickHandle.Add(12406, new QuickHandle(HandleGSTAckCumulativeConsumeConf));
        quickHandle.Add(25141, new QuickHandle(HandleGSTNtyCumulativeConsume));
        quickHandle.Add((ushort)Protocol.Gsct_ACK_MAJORBREAK, new QuickHandle(HandleGSTAckMajorBreak));
        quickHandle.Add((ushort)Protocol.GSCT_ACT_MAJORTASKINFO, new QuickHandle(HandleGSTActMajorTaskInfo));
        quickHandle.Add((ushort)Protocol.GSCT_ACT_MAJORMISSIONSTATE, new QuickHandle(HandleGSTActMajorMissionState));
        quickHandle.Add((ushort)Protocol.GSCT_ACT_MAJORPROTOSS, new QuickHandle(HandleGSTActMajorProtoss));
        quickHandle.Add((ushort)Protocol.GSCT_ACT_DELMAJORCARD, new QuickHandle(HandleGSTActDelMajorCard));

        /********月卡***********/
        // 领取每日钻石
        quickHandle.Add((ushort)Protocol.ACK_BUYMOONBOX, new QuickHandle(HandleGSAckBuyMoonBox));
        quickHandle.Add((ushort)Protocol.ACK_OPENMOONBOX, new QuickHandle(HandleGSAckOpenMoonBox));
        quickHandle.Add((ushort)Protocol.NTY_MOONBOXINFO, new QuickHandle(HandleGSNtyMoonBoxInfo));

        /********(分羊哟功能开发---)*******/
        quickHandle.Add((ushort)Protocol.ACK_USER_SHARE, new QuickHandle(HandleGSAckUserShare));
        quickHandle.Add((ushort)Protocol.ACK_NTF_USER_WINDOW, new QuickHandle(HandleGSNtfUserWindow));
        quickHandle.Add((ushort)Protocol.ACK_NTF_USER_FIRSTCHARGE, new QuickHandle(HandleGSNtfFirstChargeState));


        /******(等级达标奖励)*******/
        quickHandle.Add((ushort)Protocol.NTY_GETUSERLEVELAWARD, new QuickHandle(HandleGSNtyActLevelAward));

        /********月周卡***********/
        quickHandle.Add((ushort)Protocol.ACK_CANBUYWEEKMONTHVIP, new QuickHandle(HandleGSAckCanBuyWeekMonthVip));

        /**********等级基金***********/
        quickHandle.Add((ushort)Protocol.ACK_GETLEVELREWARD, new QuickHandle(HandleGSAckGetLevelReward));

        /********(扫荡次数购买)***********/
        quickHandle.Add((ushort)Protocol.CACK_BUY_MOPUP_COUNT, new QuickHandle(HandleGSAckBuyMopUpCount));

        /********(道具宝箱)***********/
        quickHandle.Add((ushort)Protocol.GSTACK_CS_PROPS_BOX_CONF, new QuickHandle(HandleGSTAckPropsBoxConf));

        /**********累积奖励**************/
        quickHandle.Add((ushort)Protocol.NTY_ALL_FEAD_REWARD, new QuickHandle(HandleAckGetAllFeatReward));

        /********饰品*******************/
        //走配置读取两个表
        quickHandle.Add((ushort)Protocol.GSTCL_ACK_ORNAMENT_CONF, new QuickHandle(HandleGSTOrnamentConf));
        quickHandle.Add((ushort)Protocol.GSTACK_ACK_ORNAMENTSUIT_CONF, new QuickHandle(HandleGSTOrnamentSuitConf));
        quickHandle.Add((ushort)Protocol.GSTACK_ACK_CARD_DEGREE, new QuickHandle(HandleCardDegreeConf));
        quickHandle.Add((ushort)Protocol.GSTACK_ACK_DEGREE_CONF, new QuickHandle(HandleDegreeCostConf));
        //同步饰品数据
        quickHandle.Add((ushort)Protocol.GSACK_ORNAMENT_PACKAGE, new QuickHandle(HandleGSNtyOrnament));
        //卡牌的最高进阶等级
        quickHandle.Add((ushort)Protocol.GSNTY_CARD_HISTORY_HIGHEST_LEVEL, new QuickHandle(HandleNtyCardHistoryHighestLevel));
        //进阶
        quickHandle.Add((ushort)Protocol.GSACK_INCREASE_CARD_DEGREE, new QuickHandle(HandleGSTAckIncreaseCardDegree));
        quickHandle.Add((ushort)Protocol.GSACK_EQUIP_CARD, new QuickHandle(HandleGSTAckEquipCard));
        quickHandle.Add((ushort)Protocol.GSNTY_ORNAMENT_INFO, new QuickHandle(HandleGSTOrnamentInfo));
        /****梦境******/

        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_GET_DREAMLAND_COF, new QuickHandle(HandleAckGetDungenCof));
        // Dreamland keys come from two sources. ProtoKeyND constants appear earlier for exploring,
        // boss attacks, revive, box opening and the dreamland pushes. PROTOCAL_DREAMLAND values
        // appear here and further down for config, daily fights, gate rewards, login sign-in and
        // the shop. Both sets land in quickHandle, so their numbers must not overlap.
        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_DAY_FIGHT, new QuickHandle(HandleAckDayFightMsg));
        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_DAY_FIGHT_EVERY_DAY_STATUS, new QuickHandle(HandleAckDayFightEveryDayStatus));
        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_PICK_PASSED_GATE_REWARD, new QuickHandle(HandleAckPickPassedGateReward));
        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_PASSED_GATE_REWARD_MAX, new QuickHandle(HandleAckPassedGateReward));

        /***********每日登陆奖励******/
        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_LOGIN_SIGN_CONF, new QuickHandle(HandleAckLoginSignConfMsg));
        // The daily login sign-in codes are members of PROTOCAL_DREAMLAND even though they sit
        // under their own heading. The enum a code comes from does not limit which feature its
        // handler serves.
        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_LOGIN_SIGN_INFO, new QuickHandle(HandleAckLoginSignInfoMsg));
        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_PICK_LOGIN_SIGN_REWARD, new QuickHandle(HandleAckPickLoginSignRewardMsg));

        /****神器****/
        quickHandle.Add((ushort)Protocol.ACK_SHENQI_MAKE, new QuickHandle(HandleAckShenQiMakeMsg));
        //神器定向合成
        quickHandle.Add((ushort)PROTOCAL_ORNAMENT_DIRECTIONAL_CONF.ACK_GS__ORNAMENT_DIRECTIONAL_CONF, new QuickHandle(HandleID_AckGSTOrnamentDirectionalSynthesisConf));
        quickHandle.Add((ushort)PROTOCAL_ORNAMENT_DIRECTIONAL_CONF.ACK_GS__ORNAMENT_DIRECTIONAL_SYNTHESIS, new QuickHandle(HandleID_AckOrnamentDirectionalSynthesis));
        /**----------通关消息-----------**/
        quickHandle.Add((ushort)Protocol.NTY_MSG_LOGIN_INIT_INFO, new QuickHandle(HandleNtyMsgLoginInitInfor_GS));
        // This block registers server pushes, the NTY_ and NTF_ codes, in the same table as the
        // replies above. quickHandle makes no distinction between a reply to a request and an
        // unsolicited push; only the key decides the handler.
        quickHandle.Add((ushort)Protocol.NTY_MSG_CARDBAG_CHANGE_INFO, new QuickHandle(HandleNtyMsgCardBagChangeInfo_GS));
        quickHandle.Add((ushort)Protocol.NTY_MSG_COMMON_INFO, new QuickHandle(HandleNtyMsgCommon_GS));
        quickHandle.Add((ushort)Protocol.NTY_UPDATE_ROLE_INFO, new QuickHandle(HandleNtyUpdateRoleInfo_GS));
        quickHandle.Add((ushort)Protocol.NTY_MSG_CARD_CHANGE_INFO, new QuickHandle(HandleNtyMsgCardChangeInfo_GS));
        quickHandle.Add((ushort)Protocol.NTY_GOLD_CHANGE_INFO, new QuickHandle(HandleNtyGoldChange_GS));
        quickHandle.Add((ushort)Protocol.NTY_FRIEND_SYS_COMMNOTIFY, new QuickHandle(HandleNtyFriendSysCommNotify_GS));
        quickHandle.Add((ushort)Protocol.NTY_FRIEND_EVENT_MATCH_USER_COMMNOTIFY, new QuickHandle(HandleNtyFriendEventMatchUserCommNotify_GS));
        quickHandle.Add((ushort)Protocol.NTY_EXPLORE_COMMNOTIFY, new QuickHandle(HandleNtyExploreCommNotify_GS));
        quickHandle.Add((ushort)Protocol.NTY_PVPPLAYER_INFO, new QuickHandle(HandleNtyPVPPlayerInfo_GS));
        quickHandle.Add((ushort)Protocol.NTF_GAIN_CARDCHIP, new QuickHandle(HandleNtfGainCardChip_GS));
        // NTY_MSG_LOGOUT_GAME is handled through quickHandle like any other push. It does not use
        // the lobby table that holds ACK_MSG_LOGOUT_SRV.
        quickHandle.Add((ushort)Protocol.NTY_MSG_LOGOUT_GAME, new QuickHandle(HandleNtyMsgLogoutGame_GS));
        quickHandle.Add((ushort)Protocol.NTY_MSG_PLAYER_BASE_INFO_TIP, new QuickHandle(HandleNtyMsgPlayerBaseInfo_GS));
        //新成就，图鉴，名望_dl159版新增
        quickHandle.Add(ProtoKeyDefine.NTY_KEY_NEW_ACHIEVEMENT, new QuickHandle(HandleNtyNewAchievement_GS));//成就通知
        // These ProtoKeyDefine notification keys sit beside the ACK_KEY_ALL_ACHIEVEMENTS,
        // ACK_KEY_ALL_ILLUSTRATIONS and ACK_KEY_ALL_FAMEREWARDS replies registered earlier. Each
        // of the six codes has its own handler.
        quickHandle.Add(ProtoKeyDefine.NTY_KEY_NEW_ILLUSTRATION, new QuickHandle(HandleNtyNewIllustration_GS));//图鉴通知
        quickHandle.Add(ProtoKeyDefine.NTY_KEY_NEW_FAMEREWARD, new QuickHandle(HandleNtyNewFameReward_GS));//名望通知
        //身上没新的活动
        quickHandle.Add((ushort)Protocol.NTF_MERGE_MSG_ACTIONPRIZE_DEADLINE, new QuickHandle(HandleMsgNtfActionPrizeDeadline_GS));
        // 通知身上有新的活动
        quickHandle.Add((ushort)Protocol.NTF_MERGE_MSG_NEWACTIONPRIZE, new QuickHandle(HandleMsgNtfNewActionPrize_GS));
        //通知爬塔奖励
        quickHandle.Add((ushort)Protocol.NTF_MERGE_TOWER_REWARD, new QuickHandle(HandleNtyTowerReward_GS));
        // 宝箱五次消失，reset爬塔信息
        quickHandle.Add((ushort)Protocol.NTY_RESET_TOWER_INFO, new QuickHandle(HandleNtyResetTowerInfo_GS));
        //每日第一次登陆，刷新活动活动列表
        quickHandle.Add((ushort)Protocol.NTFMERGE_MSG_DAILYFIRSTLOGIN, new QuickHandle(HandleMsgNtfDailyFirstLogin_GS));
        //助力，引导遇到高精灵
        quickHandle.Add((ushort)Protocol.NTY_FAIL_GUIDE, new QuickHandle(HandleGSNtyFailGuide));
        //冲击功勋奖励领取
        quickHandle.Add((ushort)Protocol.NTY_FEATREWARD, new QuickHandle(HandleTNtyFeatReward));
        //昨日功发排行领取更新
        quickHandle.Add((ushort)Protocol.NTY_FEATRANKREWARD_YESTERDAY, new QuickHandle(HandleGSNtyFeatRankRewardYesterday));
        //通知 购买Vip宝箱
        quickHandle.Add((ushort)Protocol.NTY_BOUGHT_VIPBOX, new QuickHandle(HandleGSNtyBoughtVipBox));



        /******(连续充值活动)*******/
        quickHandle.Add((ushort)Protocol.GSTCL_ACK_CONTINUOUS_CHARGE_CONF, new QuickHandle(HandleGSTAckContinuousChargeConf));
        quickHandle.Add((ushort)Protocol.GSTCL_ACK_CONTINUOUS_CHARGE_STATUS, new QuickHandle(HandleGSTAckContinuousChargeStatus));
        quickHandle.Add((ushort)Protocol.ACK_REQ_GET_THIS_DAY_CONTINUOUS_CHARGE, new QuickHandle(HandleGSAckTReqGetThisDayContinuousCharge));

        /******(登录活动)*******/
        quickHandle.Add((ushort)Protocol.GSTACK_ACT_BODY, new QuickHandle(HandleGSTNtyUpdateActData));
        quickHandle.Add((ushort)Protocol.GSTACK_ACT_BODY_LOGIN_AWARD, new QuickHandle(HandleGSTAckActBodyLoginAward));
        // GSTACK_ACT_CONFIGS here and ProtoKeyDefine.ACK_KEY_ACT_CONFIGS near the top both carry
        // an activity-data label. They lead to different handlers, HandleGSTAckActDatas and
        // HandleAckActConfigs_GS. They stay separate only as long as their numeric values differ.
        quickHandle.Add((ushort)Protocol.GSTACK_ACT_CONFIGS, new QuickHandle(HandleGSTAckActDatas)); /*-----活动数据信息--*/
        quickHandle.Add((ushort)Protocol.GSTACK_ACT_BODY_DIAMOND_RAND, new QuickHandle(HandleGSTAckActBodyDiamondRand));
        quickHandle.Add((ushort)Protocol.GSTACK_ACT_BODY_APRECOVER, new QuickHandle(HandleGSTAckActBodyApRecover));

        /******(特惠礼包)*******/
        quickHandle.Add((ushort)Protocol.GSACK_FIRST_CHARGE_CONF, new QuickHandle(HandleGSTAckFirstChargeConf));

        /******(聚宝盆活动)*******/
        quickHandle.Add((ushort)Protocol.GSACK_DO_ACTIVITY, new QuickHandle(HandleGSAckDoActivity));

        /******(限时礼包活动)*******/
        quickHandle.Add((ushort)Protocol.GSCT_ACK_LIMIT_PACKAGE_CONF, new QuickHandle(HandleGSTAckLimitPackageConf));
        quickHandle.Add((ushort)Protocol.GSCT_NTY_LIMIT_PACKAGE, new QuickHandle(HandleGSTNtyLimitPackage));

        /******(超值礼包活动)*******/
        quickHandle.Add((ushort)Protocol.GSTNTY_SpecPackage_TopOpenCard, new QuickHandle(HandleGSTNtySpecPackTopOpenCard));
        // The special package pushes come in a plain and an 1102 form, four entries in all, each
        // with a handler of its own. A further variant would need its own key and handler added
        // alongside these.
        quickHandle.Add((ushort)Protocol.GSTNTY_SpecPackage1102_TopOpenCard, new QuickHandle(HandleGSTNtySpecPack1102TopOpenCard));
        quickHandle.Add((ushort)Protocol.GSTNTY_SpecPackage_OpenCardRank, new QuickHandle(HandleGSTNtySpecPackOpenCardRank));
        quickHandle.Add((ushort)Protocol.GSTNTY_SpecPackage1102_OpenCardRank, new QuickHandle(HandleGSTNtySpecPack1102OpenCardRank));

        /******(累计充值)*******/
        quickHandle.Add((ushort)Protocol.GSTAck_TotalAmountConf, new QuickHandle(HandleGSTAckTotalAmountConf));
        // GSTNTY_WEEKMONTHVIP is registered under the accumulated recharge heading, while the week
        // and month VIP config reply follows under its own heading. The headings are reading aids
        // and do not affect registration.
        quickHandle.Add((ushort)Protocol.GSTNTY_TOTAL_CHARGE, new QuickHandle(HandleGSTNtyTotalCharge));
        quickHandle.Add((ushort)Protocol.GSTNTY_WEEKMONTHVIP, new QuickHandle(HandleGSTNtyWeekMonthVip));

        /******(周月VIP)*******/
        quickHandle.Add((ushort)Protocol.GSACK_WEEK_MONTH_VIP_CONF, new QuickHandle(HandleGSTAckWeekMonthVipConf));

        /******(超值周卡月卡活动)*******/
        quickHandle.Add((ushort)Protocol.ACK_SUPERWEEK_VIP_CONF, new QuickHandle(HandleAckSuperWeekVipConf));

        /******(双倍充值钻石活动)*******/
        quickHandle.Add((ushort)Protocol.ACK_DOUBLE_DIAMOND_CONF, new QuickHandle(HandleAckDoubleDiamondConf));

        //成长基金
        quickHandle.Add((ushort)Protocol.ACK_GROW_UP_CONF, new QuickHandle(HandleAckGrowUpConf));
        // The growth fund has config, status and daily-claim replies here. Its do-activity reply,
        // ACK_MSG_DOACT_GROW_PLAN, is registered a few lines below among the weekend entries, so
        // all four lines belong to the same feature.
        quickHandle.Add((ushort)Protocol.ACK_GROW_UP_STATUS, new QuickHandle(HandleAckGrowUpStatus));
        quickHandle.Add((ushort)Protocol.ACK_REQ_GET_THIS_DAY_GROW_PLAN, new QuickHandle(HandleAckGetThisDayGrowPlan));
        //周末活动—充值
        quickHandle.Add((ushort)Protocol.ACK_MSG_WEEKEND_RECHARGE, new QuickHandle(HandleMsgAckWeekendRecharge));
        quickHandle.Add((ushort)Protocol.NTY_WEEKEND_CHARGE_MSG, new QuickHandle(HandleAckMsgWeekendChargeMsg));
        quickHandle.Add((ushort)Protocol.ACK_MSG_DOACT_GROW_PLAN, new QuickHandle(HandleMsgAckDoActGrowPlan));

        //巅峰充值
        quickHandle.Add((ushort)Protocol.ACK_PERFECT_CONF, new QuickHandle(HandleAckGSPerfectChargeConsumeConf));
        quickHandle.Add((ushort)Protocol.ACK_PERFECT_STATUS, new QuickHandle(HandleAckGSPerfectChargeConsumeStatus));
        quickHandle.Add((ushort)Protocol.ACK_REQ_GET_THIS_DAY_PERFECT_CHARGECONSUME, new QuickHandle(HandleAckGetThisDayPerfectChargeConsume));
        //巅峰消费
        quickHandle.Add((ushort)Protocol.ACK_PERFECT_XF_CONF, new QuickHandle(HandleAckGSPerfectXiaoFeiConsumeConf));
        // Peak consumption mirrors the peak recharge block above it: config, status and daily
        // claim, each under its own key and handler.
        quickHandle.Add((ushort)Protocol.ACK_PERFECT_XF_STATUS, new QuickHandle(HandleAckGSPerfectXiaoFeiConsumeStatus));
        quickHandle.Add((ushort)Protocol.ACK_REQ_GET_THIS_DAY_PERFECT_XIAOFEICONSUME, new QuickHandle(HandleAckGetThisDayPerfectXiaoFeiConsume));

        // The total charge and total consume rank pushes follow the peak blocks. The charge total
        // itself arrives through GSTNTY_TOTAL_CHARGE under the accumulated recharge heading.
        quickHandle.Add((ushort)Protocol.NTY_TOTAL_CHARGE_RANK, new QuickHandle(HandleGSTNtyTotalChargeRank));
        quickHandle.Add((ushort)Protocol.NTY_TOTAL_CONSUME_RANK, new QuickHandle(HandleGSTNtyTotalConsumeRank));

        //特惠道具
        quickHandle.Add((ushort)Protocol.NTY_BOUGHT_PROP, new QuickHandle(HandleGSNtyBoughtPropInfo));

        //限时固定礼包活动
        quickHandle.Add((ushort)Protocol.Gsck_TackSpecialPackageDeltaConf, new QuickHandle(HandleGSTAckSpecialPackageDeltaConf));

        /******(渐进式卡牌活动)*******/
        quickHandle.Add((ushort)Protocol.GSTNTY_ProgressiveDrawCard_OpenCardRank, new QuickHandle(HandleGSTNtyProgressiveDrawCardOpenCardRank));
        quickHandle.Add((ushort)Protocol.GSTNTY_ProgressiveDrawCard_TopOpenCard, new QuickHandle(HandleGSTNtyProgressiveDrawCardTopOpenCard));


        /******(转盘活动)*******/
        quickHandle.Add((ushort)Protocol.NTY_USER_TURNTABLE_INFO, new QuickHandle(HandleNtyUserTurnTableCommInfo));



        /******(消息推送)*******/
        quickHandle.Add((ushort)Protocol.NTY_APRECOVER_STATUS, new QuickHandle(HandleNtyAPRecoverStatusMsg));

        /******(七日登陆)*******/
        quickHandle.Add((ushort)Protocol.ACK_CS_LOOP_GET_ONEDAY_AWARD, new QuickHandle(HandleTAckThisDayLoopLogin7));
        quickHandle.Add((ushort)Protocol.ACK_LOOP_LOGIN7STATUS, new QuickHandle(HandleTAckLoopLogin7Status));
        quickHandle.Add((ushort)Protocol.ACK_SEVEN_DAY_CONF, new QuickHandle(HandleAckSevenDayConf));

        /******(卡牌图鉴)*******/
        quickHandle.Add((ushort)Protocol.ACK_COLLECTION_CONF, new QuickHandle(HandleAckCollectionConf));

        /******(物品兑换)*******/
        quickHandle.Add((ushort)Protocol.ACK_NTY_GET_GOODS_EXCHANGE, new QuickHandle(HandleAckGoodsExchange));
        // Goods exchange uses one Protocol key prefixed ACK_NTY_ and one prefixed GSCT_ACK_.
        // Prefixes vary throughout this method and carry no meaning for registration.
        quickHandle.Add((ushort)Protocol.GSCT_ACK_DO_GOODSEXCHANGE, new QuickHandle(HandleGSTAckDoGoodsExchange));
        /******(公会捐献)*******/
        quickHandle.Add((ushort)Protocol.NTY_GUILD_DONATE, new QuickHandle(HandleNtyGuildDonate_GS));
        // Guild pushes for donations, user info and damage rewards are registered here, apart from
        // the guild reply block further up.
        quickHandle.Add((ushort)Protocol.NTY_GUILD_USERINFO, new QuickHandle(HandleNtyGuildUserInfo_GS));
        quickHandle.Add((ushort)Protocol.NTY_GUILD_DAMAGEREWARD, new QuickHandle(HandleNtyGuildDamageReward_GS));
        /****商店物品更新通知*****/
        quickHandle.Add((ushort)Protocol.NTY_OPEN_SHOPITEMS, new QuickHandle(HandleNtyOpenShopItems_GS));

        /*****卡牌合成3*****/
        quickHandle.Add((ushort)Protocol.GSTACK_ACK_CARD_SYNTHESIS_CONFIG, new QuickHandle(HandleAckGSTAckCardSynthesisConfig));
        quickHandle.Add((ushort)Protocol.GSTACK_ACK_CARD_SYNTHESIS_CARDORCHIP, new QuickHandle(HandleAckGSTAckCardSynthesisCardOrChip));
        //儿童节玩法
        quickHandle.Add((ushort)Protocol.ACK_GET_CARD_GROUP_INFO, new QuickHandle(HandleGsAckCardGroupInfo));
        quickHandle.Add((ushort)Protocol.ACK_SWITCH_CARD_GROUP, new QuickHandle(HandleAckSwitchCardGroup));
        quickHandle.Add((ushort)Protocol.ACK_EDIT_CARD_GROUP_NAME, new QuickHandle(HandleAckEditCardGroupName));
        /***饰品合成***/
        quickHandle.Add((ushort)Protocol.GSTACK_ACK_ORNAMENT_SYNTHESIS_CONFIG, new QuickHandle(HandleAckGSTAckOrnamentSynthesisConfig));
        quickHandle.Add((ushort)Protocol.GSTACK_ACK_ORNAMENT_SYNTHESIS_CARDORCHIP, new QuickHandle(HandleAckGSTAckOrnamentSynthesisCardOrChip));
        /***道具箱子**/
        quickHandle.Add((ushort)Protocol.ACK_NTY_ITEM_BOX_CONF, new QuickHandle(HandleAckNtyItemBoxConf));
        quickHandle.Add((ushort)Protocol.ACK_NTY_ITEM_BOX_INSTANCE, new QuickHandle(HandleAckNtyItemBoxInstance));
        quickHandle.Add((ushort)Protocol.ACK_USER_ITEM_BOX, new QuickHandle(HandleAckUseItemBox));
        //七日活动每日领取
        quickHandle.Add((ushort)Protocol.ACK_TOTAL_CHARGE_DAY_CONF, new QuickHandle(HandleAckTotalChargeDayConf));
        quickHandle.Add((ushort)Protocol.NTY_TOTAL_CHARGE_DAY, new QuickHandle(HandleAckNtyTotalChargeDay));
        quickHandle.Add((ushort)Protocol.ACK_DO_TOTAL_CHARGE_DAY, new QuickHandle(HandleAckDoTotalChargeDay));

        /*****抽卡3*****/
        quickHandle.Add((ushort)Protocol.ACK_DRAWCARD_DATA_BACK, new QuickHandle(HandleAckDrawCardDataBack));
        // The draw-card data and draw-card result codes each have their own handler. They are
        // distinct from the earlier ACK_EXPLORE entry, which goes to HandleExplore_GS.
        quickHandle.Add((ushort)Protocol.ACK_DRAWCARD_BACK, new QuickHandle(HandleAckDrawCardBack));
        /*****试炼*****/
        quickHandle.Add((ushort)Protocol.ACK_SHILIANINFO_LIST, new QuickHandle(HandleAckShilianinfoList_GS));  //获得列表
        quickHandle.Add((ushort)Protocol.ACK_SHILIAN_REWARD, new QuickHandle(HandleAckShilianReward_GS));      //领取关卡奖励
        quickHandle.Add((ushort)Protocol.ACK_BUY_SHILIAN, new QuickHandle(HandleAckBuyShilian_GS));            //购买试炼队列
        quickHandle.Add((ushort)Protocol.ACK_SHILIAN_MOPUP, new QuickHandle(HandleAckShilianMopup_GS));        //扫荡
        quickHandle.Add((ushort)Protocol.ACK_BUYEXPOREPOINT, new QuickHandle(HandleAckBuyExporePoint_GS));      //购买探索点

        /*****骑宠相关协议*****/
        quickHandle.Add((ushort)Protocol.NTY_ALL_CARD_SHENQI_INFO, new QuickHandle(HandleNtyAllCardShenQiInfo_GS));
        // These three pushes share the ShenQi naming with ACK_SHENQI_MAKE above, which is also a
        // Protocol key. All-card, all-chip and one-chip updates each get a separate handler.
        quickHandle.Add((ushort)Protocol.NTY_ALL_SHENQI_CHIP_INFO, new QuickHandle(HandleNtyAllShenQiChipInfo_GS));
        quickHandle.Add((ushort)Protocol.NTY_ONE_SHENQI_CHIP_INFO, new QuickHandle(HandleNtyOneShenQiChipInfo_GS));

        /**********梦境***********/
        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_DREAMLAND_SHOP_CONF, new QuickHandle(HandleAckDreamlandShopConfMsg));
        // The dreamland shop adds three more PROTOCAL_DREAMLAND keys, so that enum supplies
        // entries in three separate places in Init.
        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_FRESH_DREAMLAND_SHOP, new QuickHandle(HandleAckFreshDreamlandShopMsg));
        quickHandle.Add((ushort)PROTOCAL_DREAMLAND.ACK_BUY_DREAMLAND_SHOP, new QuickHandle(HandleAckBuyDreamlandShopMsg));
        /*********加速的处理***************/

        quickHandle.Add((ushort)Protocol.ACK_RUSHUSER_LEVEL_CONF, new QuickHandle(HandleAckRushUserLevelConf));
        // NTY_PUSH_RUSHUSER_LEVEL_INFO is a push registered between two replies of the same
        // feature. It reaches HandleAckNtyRushUserLevelInfoMsg through the same table as those
        // replies.
        quickHandle.Add((ushort)Protocol.NTY_PUSH_RUSHUSER_LEVEL_INFO, new QuickHandle(HandleAckNtyRushUserLevelInfoMsg));
        quickHandle.Add((ushort)Protocol.ACK_GET_RUSHUSER_LEVEL_REWARD, new QuickHandle(HandleAckGetRushUserLevelReward));

        /***7月2新活动-指标排行活动返回消息*******/
        quickHandle.Add((ushort)Protocol.ACK_GET_INTEGRATED_RANKING, new QuickHandle(HandleAckGetUserIndicatorRankMsg));
        // This is the last registration. Both tables were cleared at the start, so after Init
        // returns they hold exactly the entries added in this method.
        quickHandle.Add((ushort)Protocol.ACK_GET_YESTERDAY_STATICS_REWARD, new QuickHandle(HandleAckGetYesterdayIndicatorRankRewardMsg));
    }
}
