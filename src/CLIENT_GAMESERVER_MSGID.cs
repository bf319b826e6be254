/*
 * Gives each kind of message exchanged with the game server a fixed integer code, so sending and
 * handling code can name a message while the number is what identifies it. Every member states its
 * value explicitly, so the order of declaration changes no value, and the section headings and
 * feature groups carry no meaning for the numbers. Requests sit mostly in 4688–4850, acknowledges
 * mostly from 12288 upward, and notifies mostly from 25088 upward. Feature blocks at 16641–16737,
 * 38184–38499, 49152–49739 and 50790–50822 mix all three kinds. GS_TReqMsgAdminToolsLogin and
 * GS_TReqMsgAdminLogin share 56798.
 */
using System;
using UnityEngine;


#region Protocol Message Enumeration



/// <summary>
/// Host 与 GameServer 通讯的 Protocol Message 对象列表
/// </summary>
[SerializableAttribute]
public enum CLIENT_GAMESERVER_MSGID
{
    /// <summary>
    /// Opens a run where each request's same-named acknowledge is exactly 7600 higher, and for the
    /// first fifteen the notify is a further 12800 higher: 4688 → GS_TAckMsgLoginGame 12288 →
    /// GS_TNtyMsgLoginGame 25088. The same steps hold through GS_TReqMsgGetXXGameLevel, 4702 →
    /// 12302 → 25102. The enum only records the numbers and does not enforce these steps.
    /// </summary>
    GS_TReqMsgLoginGame                     = 4688, ///TReqMsgLoginGame ：	登录游戏

    GS_TReqMsgLogoutGame                    = 4689, ///TReqMsgLogoutGame

    GS_TReqMsgJoinGame                      = 4690, ///TReqMsgJoinGame

    GS_TReqMsgPayGame                       = 4691, ///TReqMsgPayGame

    GS_TReqMsgPayContinue                   = 4692, ///TReqMsgPayContinue

    GS_TReqMsgChatText                      = 4693, ///TReqMsgChatText

    GS_TReqMsgBeginRound                    = 4694, ///TReqMsgBeginRound

    GS_TReqMsgEndRound                      = 4695, ///TReqMsgEndRound

    GS_TReqMsgHGSeRecord                    = 4696, ///TReqMsgHGSeRecord

    GS_TReqMsgGetChannelData                = 4697, ///TReqMsgGetChannelData

    GS_TReqMsgChangeAnimalPool              = 4698, ///TReqMsgChangeAnimalPool

    GS_TReqMsgChangeAnimalResult            = 4699, ///TReqMsgChangeAnimalResult

    GS_TReqMsgChangeChannelTax              = 4700, ///TReqMsgChangeChannelTax

    GS_TReqMsgKickoutGameUser               = 4701, ///TReqMsgKickoutGameUser

    GS_TReqMsgGetXXGameLevel                = 4702, ///TReqMsgGetXXGameLevel

    /// <summary>
    /// The notify step ends here: GetUserList still answers at 12303, but 25103 is
    /// GS_TNtyMsgUpdateUser rather than a GetUserList notify.
    /// </summary>
    GS_TReqMsgGetUserList                   = 4703,///TReqMsgGetUserList

    /// <summary>
    /// The acknowledge keeps the 7600 step at 12304. GS_TNtyInitPlayerInfo lands on 25105 because
    /// 25104 is already GS_TNtyMsgCardBagChangeInfo.
    /// </summary>
    GS_TReqMsgInitPlayerInfo                = 4704,

    GS_TReqMsgStrongCard                    = 4705,///TReqMsgStrongCard卡牌强化

    GS_TReqMsgCardBagInfo                   = 4706,///TReqMsgCardBagInfo卡包

    GS_TReqMsgStarBreakThrough              = 4707,///TReqMsgStarBreakThrough 星级突破
    
    GS_TReqMsgSaleStar                      = 4708,///TReqMsgSaleStar 放生至星空

    /// <summary>
    /// Request and reply still differ by 7600 (4709 and 12309). The reply is named
    /// GS_GSAckMsgKeepAlive rather than GS_TAck…, so pairing by one fixed name prefix would not
    /// find it.
    /// </summary>
    GS_TReqMsgKeepAlive                     = 4709,///TReqMsgKeepAlive 保证客户端保持连接，每个一段时间将发一次这样的消息过来，以免服务器踢断

    GS_GSTReqMsgPve                         = 4710,/// 世界地图 - 副本请求

    /// <summary>
    /// The ID_ prefix does not change the numbering: ID_GSTAckMapTest is 4711 + 7600 = 12311, like
    /// its GS_ neighbours.
    /// </summary>
    ID_GSTReqMapTest                        = 4711,///请求世界地图测试

    GS_GSTReqStarExchangeCard               = 4712, ///兑换卡牌

    GS_GSTReqMsgConfigCardPos               = 4713,///阵容编辑

    GS_GSTReqMsgSetCaptain                  = 4714,///设置队长

    GS_GSTReqMsgGetStarExchangedRecod       = 4715,  ///获取兑换记录

    GS_GSTreqMsgExplore                     = 4716,  ///探索请求

    GS_GSTReqMsgGetFragment                 = 4717,  ///卡牌碎片


    /// <summary>
    /// Its reply GS_GSTAckMsgGetFriendList is 12318. Every request from 4688 through 4734 that has
    /// a same-named acknowledge sits exactly 7600 below it.
    /// </summary>
    GS_GSTReqMsgGetFriendList               = 4718,  ///获取好友列表


    /// <summary>
    /// Declared between 4718 and 4719 but valued 4760. Because every value is written out, this
    /// placement has no effect on any number, and the 4761 between it and 4762 is
    /// ID_GSTReqGMCommand, declared further down.
    /// </summary>
    GS_GSTReqRecommendFriend                = 4760,/// 推荐好友

    /// <summary>
    /// Answered by GS_GSTAckOperMultiFriend at 12359, which is 7597 above this value rather than
    /// 7600, so the friend block's step does not hold for this pair.
    /// </summary>
    GS_GSTReqOperMultiFriend                = 4762,///批量处理多个好友操作


    /// <summary>
    /// Numbering resumes at 4719 after the two out-of-order members above, and the 7600 step is
    /// back: GS_GSTAckMsgSearchFriendByName is 12319.
    /// </summary>
    GS_GSTReqMsgSearchFriendByName          = 4719,  ///通过uname查找一个玩家uid

    GS_GSTReqMsgInviteFriend                = 4720,  ///邀请好友

    GS_GSTReqMsgAgreeAddFriend              = 4721,  ///同意 好友申请

    GS_GSTReqMsgRejectFriend                = 4722,  ///拒绝好友申请

    GS_GSTReqMsgDelFriend                   = 4723,  ///删除好友

    GS_GSTReqMsgGetFriendInfo               = 4724,  ///获取 好友的信息

    GS_GSTReqMsgExploreReward               = 4725,  ///探索奖励

    GS_GSTReqMsgJoinHelperList              = 4726,  ///申请助战

    GS_GSTReqMsgGetBoxOrMonsterInfo         = 4727,  ///点击盒子/点击怪

    GS_GSTReqMsgGetBoxInfoList              = 4728,  ///查看当前所有盒子/怪列表

    GS_GSTReqMsgGetHelperBoxList            = 4729,  ///查看当前助手盒子/怪列表
    
    GS_GSTReqMsgGetRoleInfoByUID            = 4730,  ///根据uid再向games获取通用信息

    GS_GSTReqMsgDelTheBoxInfo               = 4731,  ///删除盒子信息

    GS_GSTReqMsgGetFriendBoxList            = 4732,  ///获取助手宝箱信息
    
    GS_GSTReqMsgGetBoxHelpedUserList        = 4733,  ///获取盒子的帮助过的用户列表

    /// <summary>
    /// This is the last request of the unbroken 7600 run: 4734 + 7600 = 12334,
    /// GS_GSTAckMsgGetAllBoxCountdown.
    /// </summary>
    GS_GSTReqMsgGetAllBoxCountdown          = 4734,  ///获取所有盒子的倒计时

    /// <summary>
    /// Breaks the 7600 step. 4735 + 7600 would be 12335, which is GS_GSTAckMsgPullMapList, so
    /// GS_GSTAckMsgAcceptPVP takes 12336, a step of 7601.
    /// </summary>
    GS_GSTReqMsgAcceptPVP                   = 4735,  ///接受邀请并进入等待对战列表
    
    /// <summary>
    /// Starts a block near 56789, well away from the 47xx requests. GS_TReqMsgBroadCast 56790 has a
    /// same-named notify GS_TNtyMsgBroadCast at 56792, declared in the notify part, and
    /// GS_TReqMsgFightReport takes 56793.
    /// </summary>
    GS_TReqMsgReloadCfg                     = 56789,  ///重新加载策划数据

    GS_TReqMsgBroadCast                     = 56790,  ///後臺公告

    /// <summary>
    /// Between 56790 and 56797 only 56792 and 56793 have names. Casting another number in that gap,
    /// such as 56794, to this enum gives a value with no member, and Enum.IsDefined reports false
    /// for it.
    /// </summary>
    GS_TReqMsgKickTheUser                   = 56797,  ///踢玩家下线
        
    GS_TReqMsgAdminToolsLogin               = 56798,  ///管理工具登录

    /// <summary>
    /// 956788 is the only value here above 65535, so unlike every other member it does not fit in
    /// 16 bits. The enum's underlying type is int, so it compiles and casts to int unchanged.
    /// </summary>
    GS_TReqMsgAdminView                     = 956788, ///adminTool backstage management

    /// <summary>
    /// Has the same value, 56798, as GS_TReqMsgAdminToolsLogin, so the two names are aliases. ==
    /// treats them as equal, a switch cannot list both as case labels, and formatting 56798 as text
    /// gives only one of the two names.
    /// </summary>
    GS_TReqMsgAdminLogin                    = 56798,  ///管理工具登录

    /// <summary>
    /// Is one above the shared 56798. Because both admin login names equal 56798, a received value
    /// matches either of them.
    /// </summary>
    GS_TAckMsgAdminLogin                    = 56799,  ///管理工具登录回应


    /// <summary>
    /// Comes after 4735, with 4736 left without a name. Its reply GS_GSTAckGetBasicCardsInfo is
    /// 12338, 7601 higher, because the 7600 slot 12337 is GS_GSTAckMsgDelInviteInfo; 4738 → 12339
    /// follows the same step.
    /// </summary>
    GS_GSTReqGetBasicCardsInfo              = 4737,  ///请求基础卡牌信息

    GS_GSTReqSelectBasicCards               = 4738,  ///选择基础卡牌

    GS_GSTReqMsgGetMonsterRecordList        = 4739, ///获取怪物记录列表

    GS_GSTReqMsgGetMonsterInfo              = 4740,  ///获取怪物/宝箱信息

    /// <summary>
    /// Pairs with GS_GSTAckMGSsgModifyPlayerName at 12342, again 7601 above. That reply name is
    /// spelled as shown, so a lookup by string must match it exactly.
    /// </summary>
    GS_GSTReqMsgModifyPlayerName            = 4741,  ///修改用户名

    /// <summary>
    /// Its value, 4808, belongs to the 4797–4820 run of ID_ requests declared further down, not to
    /// the 474x numbers around it.
    /// </summary>
    ID_GSReqDoActiOneCharge                 = 4808,  ///领取单笔充值礼

    /// <summary>
    /// 4752 answers at GS_GSTAckMsgGetFriendMonsterList 12353, 7601 above.
    /// </summary>
    GS_GSTReqMsgGetFriendMonsterList        = 4752,  ///查看好友的区域替身怪

    /// <summary>
    /// Its reply GS_GSTAckUpgradeVIPLevel is 12358, 7605 above, so steps vary inside this group. By
    /// contrast, 4756–4759 answer at 12354–12357, 7598 above each.
    /// </summary>
    GS_GSTReqUpgradeVIPLevel                = 4753,  ///提升vip等级

    GS_GSTReqSaveNewhandGuideID             = 4754,  ///保存新手引导ID

    /// <summary>
    /// Its number, 4755, continues the request range after 4754, even though its name reads as an
    /// acknowledge. The enum holds only the number and no direction.
    /// </summary>
    GS_GSTAckSaveNewhandGuideID             = 4755,  ///保存新手引导进度

    GS_GSTReqGetMonsterAttactedList         = 4756,  ///获取怪物被攻击记录

    GS_GSTReqMsgDelOneMonsterRecord         = 4757,  ///删除一个怪物记录

    GS_GSTReqSaveGreetingWords              = 4758, ///保存招呼语

    GS_GSTReqMsgPVM                         = 4759,  ///PVM玩法请求

    ID_GSTReqGMCommand                      = 4761,    ///后台模拟请求

    /// <summary>
    /// 4763, and GS_GSTReqRelogindGame at 4764, answer at 12360 and 12361, 7597 above each.
    /// </summary>
    GS_GSTReqReduceMonsterCoolingTime       = 4763,  ///弃(缩)短怪物冷却时间

    GS_GSTReqRelogindGame                   = 4764,  ///断线重连GameServer

    /// <summary>
    /// In the 4769–4780 run, every same-named pair answers at exactly request plus 7596: here 4772
    /// → 12368, and the create-user request 4773 → 12369.
    /// </summary>
    GS_GSTReqMsgLoginGameGS                 = 4772,///正式登录game server

    GS_GSTReqMsgCreateUserGS                = 4773,///创建用户request

    /// <summary>
    /// 4769 + 7596 = 12365, which is ID_GSTAcktGetFragmentLst, declared far below, and 4770 → 12366
    /// likewise.
    /// </summary>
    ID_GSTReqtGetFragmentLst                = 4769,  ///获取碎片列表

    ID_GSTReqUseFragmentChangeCard          = 4770,  ///使用碎片兑换卡片

    /// <summary>
    /// Pairs with ID_GSAckGetNewhandGuideUnline at 12367, the same 7596 step.
    /// </summary>
    ID_GSReqGetNewhandGuideUnline           = 4771,  ///后台修改玩家新手引导

    /// <summary>
    /// 4780 + 7596 = 12376, ID_GSTAckSkillLevelUp, which is the top of the 7596 run.
    /// </summary>
    ID_GSTReqSkillLevelUp                   = 4780,  ///技能升级

    ID_GSReqDrawFirstChargeReward           = 4798,  ///领取首次充值金币奖励

    /// <summary>
    /// The battle lesson trio 4765–4767 answers at 12362–12364, 7597 above each. Numerically it
    /// sits between 4764 and 4769, although it is declared after both.
    /// </summary>
    GS_GSTReqSaveBattleLession              = 4765, ///保存战斗教学状态
    GS_GSTReqBuyBattleLessionCard           = 4766, ///购买教学卡
    GS_GSTReqGetBattleLessionRecordList     = 4767,  ///获取战斗教学状态

    /// <summary>
    /// 4781–4784 follow 4780 directly. After 12376, the next acknowledge value any member uses is
    /// 12393.
    /// </summary>
    GS_GSTReqPutOnEquip                     = 4781, ///穿上装备
    GS_GSTReqIdentifyEquip                  = 4782, ///鉴定卡牌
    GS_GSTReqEquipLevelUp                   = 4783, ///装备升级
    GS_GSTReqEquipBreakDown                 = 4784, ///拆解装备

    /// <summary>
    /// 4806, 4807, 4810 and 4811 answer at 12403, 12404, 12407 and 12408, 7597 above each.
    /// </summary>
    ID_GSReqNewhandEventInfo                = 4806,  ///获取新手活动状态

    ID_GSReqDoTimePrize                     = 4807, //领取定时礼卡

    ID_GSReqDoActiTotalConsume              = 4809, ///领取消费礼

    ID_GSReqBuyMoonBox                      = 4810,///购买月光宝盒
  
    ID_GSReqOpenMoonBox                     = 4811,///开启月光宝盒

    /// <summary>
    /// This and ID_GSTReqBuyMopUpCount 4818 answer at 12409 and 12411, 7593 above each, the same
    /// step the guild block uses.
    /// </summary>
    ID_GSReqCanBuyWeekMonthVip              = 4816,///降低VIP礼包购买

    ID_GSTReqBuyMopUpCount                  = 4818,///请求增加多次无限探索的次数

    ID_GSReqBuyProp                         = 4819,///购买道具

    ID_GSReqDoSpecialPackage                = 4820,///请求翻特价礼包

    /// <summary>
    /// 4848–4850 are declared before the guild requests but are valued above them.
    /// ID_GSReqGetAllFeatReward 4850 answers at ID_GSAckGetAllFeatReward 12675.
    /// </summary>
    ID_GSReqGetDoubleDiamondMsg             = 4848, ///双倍钻石信息

    ID_GSReqDoWeekendChargeMsg              = 4849, ///周末充值领取奖励


    ID_GSReqGetAllFeatReward                = 4850, ///领取额外奖励

    /// <summary>
    /// The guild requests run contiguously from 4821 to 4842, 22 members. Each one's same-named
    /// acknowledge is 7593 higher, 12414–12435, also 22 members.
    /// </summary>
    GS_GSReqGetGuildListMsg                 = 4821, ///获取军团列表

    GS_GSReqGetGuildDetailMsg               = 4822, ///获取军团详情

    GS_GSReqCreateGuildMsg                  = 4823, ///建立军团

    GS_GSReqCheckRepeatedGuildNameMsg       = 4824, ///检查军团名

    GS_GSReqSearchGuildMsg                  = 4825, ///搜索军团

    GS_GSReqApplyJoinGuildMsg               = 4826, ///申请加入军团

    GS_GSReqProcessApplyJoinGuildMsg        = 4827, ///处理军团申请

    GS_GSReqManagerGuildMemberMsg           = 4828, ///管理军团成员

    GS_GSReqEditGuildInfoMsg                = 4829, ///修改军团宣言

    GS_GSReqDonateGuildMsg                  = 4830, ///捐赠军团

    GS_GSReqATKGuildBossMsg                 = 4831, ///进攻军团BOSS

    GS_GSReqGetGuildMemberListMsg           = 4832, ///获取军团成员列表

    GS_GSReqGetGuildBossTeamMsg             = 4833, ///获取军团队伍(1个或多个)用来进攻boss列表

    GS_GSReqGetGuildDamageRewardMsg         = 4834, ///捡起累计伤害奖励请求

    GS_GSReqGetGuildRankMsg                 = 4835, ///获取排行榜

    GS_GSReqBuyGuildShopItemMsg             = 4836, ///购买军团商店物品

    GS_GSReqViewGuildDropListMsg            = 4837, ///查看军团掉落列表

    GS_GSReqMgrGuildDropQueueMsg            = 4838, ///管理军团掉落队列

    GS_GSReqViewGuildDropQueueMsg           = 4839, ///查看军团掉落队列

    GS_GSReqBuyGuildATKBossCountMsg         = 4840, ///购买军团BOSS攻击次数

    GS_GSReqGetLastWeekGuildATKBossRankRewardMsg = 4841, ///获取上周军团伤害排行奖励

    /// <summary>
    /// 4842 + 7593 = 12435, GS_GSAckViewGuildBossWeekDropListMsg, the last guild reply.
    /// </summary>
    GS_GSReqViewGuildBossWeekDropListMsg         = 4842, ///查看军团boss周常掉落

    /// <summary>
    /// Charge and login blocks here start 16 apart (49664, 49680, 49696, 49712, 49728). In the
    /// continuous-charge, LoopLogin7, PerfectCharge and XiaoFei blocks, configuration is base+0,
    /// status base+1, request base+4 and reply base+5. For example, 49696 → 49697 → 49700 → 49701.
    /// </summary>
    ID_GSTAckContinuousChargeConf               = 49696, ///连续充值领礼配置

    ID_GSTAckContinuousChargeStatus             = 49697, ///连续充值领礼状态

    ID_GSTReqGetThisDayContinuousCharge         = 49700, ///获取今日连续充值礼奖励

    ID_GSAckTReqGetThisDayContinuousCharge      = 49701, ///获取今日连续充值礼奖励

    /// <summary>
    /// The activity block starts at 49536. Configuration is requested at 49538 and answered at
    /// 49539, and the base info pair is 49540/49541.
    /// </summary>
    ID_GSTAckActDatas                           = 49536,///下发活动信息

    ID_GSTNtyUpdateActData                      = 49537,///更新活动信息

    ID_GSTReqActConfigs                         = 49538,///请求活动配置信息
    ID_GSTAckActConfigs                         = 49539,///通知活动配置信息
    
    ID_GSTReqActBaseInfo                        = 49540,///请求活动通用信息
    ID_GSTAckActBaseInfo                        = 49541,///通知活动通用信息
    
    /// <summary>
    /// From 49542 to 49559 the activity members come in six triples of body request, body
    /// acknowledge and do-request: 49542/49543/49544 here, up to 49557/49558/49559.
    /// </summary>
    ID_GSTReqActBodyDiamondRand                 = 49542,///请求获取活动主体钻石翻牌
    ID_GSTAckActBodyDiamondRand                 = 49543,///返回获取活动主体钻石翻牌
    ID_GSTReqDoActDiamondRand                   = 49544,///请求领取活动翻牌奖励
    
    ID_GSTReqActBodyWorship                     = 49545,///请求获取每日参拜的返回信息
    ID_GSTAckActBodyWorship                     = 49546,///返回获取每日参拜的返回信息
    ID_GSTReqDoActWorship                       = 49547,///请求参拜
    
    ID_GSTReqActBodyApRecover                   = 49548,///请求获取AP回复的返回信息
    ID_GSTAckActBodyApRecover                   = 49549,///返回获取AP回复的返回信息
    ID_GSTReqDoActApRecover                     = 49550,///请求AP回复
    
    ID_GSTReqActBodyLevelAward                  = 49551,///请求获取玩家等级奖励
    ID_GSTAckActBodyLevelAward                  = 49552,///返回获取玩家等级奖励
    ID_GSTReqDoActLevelAward                    = 49553,///请求领取等级奖励
    
    ID_GSTReqActBodyLoginAward                  = 49554,///请求获取后台活动-累计登录奖励的返回信息
    ID_GSTAckActBodyLoginAward                  = 49555,///返回获取后台活动-累计登录奖励的返回信息
    ID_GSTReqDoActLoginAward                    = 49556,///请求后台活动-累计登录奖励
    
    ID_GSTReqActBodyGateAward                   = 49557,///请求获取活动过关斩将奖励的返回信息
    ID_GSTAckActBodyGateAward                   = 49558,///返回获取活动过关斩将奖励的返回信息
    ID_GSTReqDoActGateAward                     = 49559,///请求领取活动过关斩将奖励

    /**
     * 成长计划的活动信息
     */
    ID_GSTAckGrowPlanConf                       = 49664,///下发成长计划配置

    /// <summary>
    /// The grow plan block uses base 49664 with an extra pair for buying at +2/+3 (49666/49667).
    /// Its daily request and reply land on +4/+5, 49668/49669, like the other 16-spaced blocks.
    /// </summary>
    ID_GSTAckGrowPlanStatus                     = 49665,///下发成长计划配成长计划状态

    ID_GSTReqDoActGrowPlan                      = 49666,///购买成长计划

    ID_GSTAckDoActGrowPlan                      = 49667,///购买成长计划

    ID_GSTReqGetThisDayGrowPlan                 = 49668,///领取成长计划一天中的礼包

    ID_GSAckTReqGetThisDayGrowPlan              = 49669,///领取成长计划一天中的礼包




    /* ============================================ */
    // Message Acknowledge From The GameServer //
    /* ============================================ */

    GS_TAckMsgLoginGame                     = 12288, ///TAckMsgLoginGame
    
    /// <summary>
    /// Acknowledges for the first sixteen requests continue at request + 7600. Several members
    /// declared in this part carry notify-range values, such as 25121 and 25156.
    /// </summary>
    GS_TAckMsgLogoutGame                    = 12289, ///TAckMsgLogoutGame
    
    GS_TAckMsgJoinGame                      = 12290, ///TAckMsgJoinGame
    
    GS_TAckMsgPayGame                       = 12291, ///TAckMsgPayGame
    
    GS_TAckMsgPayContinue                   = 12292, ///TAckMsgPayContinue
    
    GS_TAckMsgChatText                      = 12293, ///TAckMsgChatText
    
    GS_TAckMsgBeginRound                    = 12294, ///TAckMsgBeginRound
    
    GS_TAckMsgEndRound                      = 12295, ///TAckMsgEndRound
    
    GS_TAckMsgHGSeRecord                    = 12296, ///TAckMsgHGSeRecord
    
    GS_TAckMsgGetChannelData                = 12297, ///TAckMsgGetChannelData
    
    GS_TAckMsgChangeAnimalPool              = 12298, ///TAckMsgChangeAnimalPool
    
    GS_TAckMsgChangeAnimalResult            = 12299, ///TAckMsgChangeAnimalResult
    
    GS_TAckMsgChangeChannelTax              = 12300, ///TAckMsgChangeChannelTax
    
    GS_TAckMsgKickoutGameUser               = 12301, ///TAckMsgKickoutGameUser
    
    GS_TAckMsgGetXXGameLevel                = 12302, ///TAckMsgGetXXGameLevel

    GS_TAckMsgGetUserList                   = 12303, ///TAckMsgGetUserList

    GS_TAckMsgInitPlayerInfo                = 12304,

    GS_TAckMsgStrongCard                    = 12305, /// 卡牌强化回复

    GS_TAckMsgCardBagInfo                   = 12306, ///卡包回复
    
    /// <summary>
    /// Keeps the 7600 step (4707 → 12307), though the prefix switches from GS_TAck to GS_GSAck.
    /// </summary>
    GS_GSAckMsgStarBreakThrough             = 12307, ///TReqMsgStarBreakThrough  星级突破消息回复
    
    GS_GSAckMsgSaleStar                     = 12308, ///TReqMsgSaleStar 放生至星空的回复
    
    GS_GSAckMsgKeepAlive                    = 12309, ///TReqMsgKeepAlive 保证客户端保持连接，每个一段时间将发一次这样的消息过来，以免服务器踢断

    GS_GSTAckMsgPve                         = 12310, /// 世界地图 - 副本关卡返回
    
    ID_GSTAckMapTest                        = 12311,///接收世界地图测试

    GS_GSTAckStarExchangeCard               = 12312,///兑换卡牌

    GS_GSTAckMsgConfigCardPos               = 12313,///阵容编辑

    GS_GSTAckMsgSetCaptain                  = 12314,///队长设置返回

    GS_GSTAckMsgGetStarExchangedRecod       = 12315, ///获取兑换记录返回

    GS_GSTAckMsgExplore                     = 12316, ///探索返回

    GS_GSTAckMsgGetFragment                 = 12317,  ///卡牌碎片
    
    GS_GSTAckMsgGetFriendList               = 12318, ///获取好友列表返回

    GS_GSTAckMsgSearchFriendByName          = 12319,  ///通过名字查找玩家返回

    GS_GSTAckMsgInviteFriend                = 12320, ///邀请好友返回

    GS_GSTAckMsgAgreeAddFriend              = 12321, ///同意好友返回
    
    GS_GSTAckMsgRejectFriend                = 12322,  ///拒绝好友返回

    GS_GSTAckMsgDelFriend                   = 12323, ///删除好友返回

    GS_GSTAckMsgGetFriendInfo               = 12324, ///获取好友信息

    /// <summary>
    /// Is declared between 12324 and 12325 but valued 12359, next to GS_GSTAckUpgradeVIPLevel 12358
    /// and GS_GSTAckReduceMonsterCoolingTime 12360.
    /// </summary>
    GS_GSTAckOperMultiFriend                = 12359,///批量处理多个好友操作

    GS_GSTAckMsgExploreReward               = 12325,///探索奖励

    GS_GSTAckMsgJoinHelperList              = 12326,///申请助战

    GS_GSTAckMsgGetBoxOrMonsterInfo         = 12327, ///点击盒子/怪物回包

    GS_GSTAckMsgGetBoxInfoList              = 12328, ///点击查看当前所有盒子列表回包

    GS_GSTAckMsgGetHelperBoxList            = 12329, ///点击查看助手盒子列表回包
    
    GS_GSTAckMsgGetRoleInfoByUID            = 12330, ///通过uid 获取用户的通用信息回包

    GS_GSTAckMsgDelTheBoxInfo               = 12331, ///删除盒子信息回包

    GS_GSTAckMsgGetFriendBoxList            = 12332, ///获取好友给自己打开的盒子回包
    
    GS_GSTAckMsgGetBoxHelpedUserList        = 12333, ///获取盒子的帮助过的用户列表回包

    GS_GSTAckMsgGetAllBoxCountdown          = 12334,  ///获取所有盒子的倒计时 --回包

    /// <summary>
    /// Occupies 12335, the slot the 7600 step would give request 4735. That is why the accept reply
    /// moves to 12336.
    /// </summary>
    GS_GSTAckMsgPullMapList                 = 12335,  ///手动拉取地图信息

    GS_GSTAckMsgAcceptPVP                   = 12336,  ///接受邀请的回复

    GS_GSTAckMsgDelInviteInfo               = 12337,  ///删除邀请信息

    /// <summary>
    /// Carries a notify-range value, 25121, inside the acknowledge section. Headings do not affect
    /// values.
    /// </summary>
    GS_GSNtyLoginInitInfor                  = 25121,

    GS_GSTAckGetBasicCardsInfo              = 12338,  ///获取基础卡牌信息回复

    GS_GSTAckSelectBasicCards               = 12339,  ///选择基础卡牌回复

    GS_GSTAckMsgGetMonsterRecordList        = 12340, ///获取怪物记录列表回包

    GS_GSTAckMsgGetMonsterInfo              = 12341, // 获取怪物/宝箱信息回复

    GS_GSTAckMGSsgModifyPlayerName          = 12342,///修改昵称

    GS_GSTAckMsgGetFriendMonsterList        = 12353, ///查看好友的区域替身怪返回
    
    GS_GSTAckGetMonsterAttactedList         = 12354,  ///获取怪物被攻击记录 --回包

    GS_GSTAckMsgDelOneMonsterRecord         = 12355, ///删除怪物记录 --回包  

    GS_GSTAckSaveGreetingWords              = 12356, ///保存招呼语回包

    GS_GSTAckMsgPVM                         = 12357, ///PVM玩法请求返回

    GS_GSTAckUpgradeVIPLevel                = 12358,  ///VIP升级返回

    GS_GSTAckReduceMonsterCoolingTime       = 12360,  ///弃(缩)短怪物冷却时间返回

    GS_GSTAckRelogindGame                   = 12361,  ///断线重连GameServer回包

    GS_GSTAckMsgLoginGameGS                 = 12368,///应答登录game server

    GS_GSTAckMsgCreateUserGS                = 12369,///应答创建用户

    GS_GSTAckSaveBattleLession              = 12362, ///保存战斗教学完成的返回
    GS_GSTAckBuyBattleLessionCard           = 12363, ///购买教学卡的返回
    GS_GSTAckGetBattleLessionRecordList     = 12364, ///获取战斗教学状态的返回
    ID_GSAckGetNewhandGuideUnline           = 12367,  ///后台修改玩家新手引导 
    
    /// <summary>
    /// The configuration and activity replies here cover 12393–12413 but are declared out of order,
    /// starting with 12405 and 12406. 12410 has no member.
    /// </summary>
    ID_GSTAckOneChargeConf                  = 12405, ///单笔领取礼配置
    ID_GSTAckTotalConsumeConf               = 12406,///消费领取礼配置
    ID_GSTAckLimitPackageConf               = 12394, ///限时礼包活动配置
    ID_GSTAckFirstChargeConf                = 12395,  ///首次充值信息
    ID_GSAckDoActivity                      = 12393, ///领取后台活动
    ID_GSAckNewhandEventInfo                = 12403,  ///获取新手活动状态返回
    ID_GSAckDoTimePrize                     = 12404,  ///领取定时礼卡
    ID_GSAckBuyMoonBox                      = 12407,///购买月光宝盒
    ID_GSAckOpenMoonBox                     = 12408,///开启月光宝盒
    ID_GSAckCanBuyWeekMonthVip              = 12409,///降低vip礼包购买
    ID_GSAckBuyMopUpCount                   = 12411,///增加多次无限探索的返回
    ID_GSAckPropsConf                       = 12412,///道具配置表
    ID_GSTAckSpecialPackageDeltaConf        = 12413,///特价礼包匹配信息
    /// <summary>
    /// Opens a second run, 12672–12678, continued by ID_GSTAckGoodsExchangeConf 12676 and its
    /// exchange pair 12677/12678 further down.
    /// </summary>
    ID_GSTAckSuperWeekVipConf               = 12672,///超级周卡活动配置
    ID_GSTAckDoubleDiamondConf              = 12673, ///双倍钻石信息

    ID_GSTAckWeekendChargeConf              = 12674, ///周末充值配置

    ID_GSAckGetAllFeatReward               = 12675,

    GS_GSAckGetGuildListMsg                 = 12414, ///获取军团列表回包

    GS_GSAckGetGuildDetailMsg               = 12415, ///获取军团详情回包

    GS_GSAckCreateGuildMsg                  = 12416, ///建立军团回包

    GS_GSAckCheckRepeatedGuildNameMsg       = 12417, ///检查军团名回包

    GS_GSAckSearchGuildMsg                  = 12418, ///搜索军团回包

    GS_GSAckApplyJoinGuildMsg               = 12419, ///申请加入军团回包

    GS_GSAckProcessApplyJoinGuildMsg        = 12420, ///处理军团申请回包

    GS_GSAckManagerGuildMemberMsg           = 12421, ///管理军团成员回包

    GS_GSAckEditGuildInfoMsg                = 12422, ///修改军团宣言回包

    GS_GSAckDonateGuildMsg                  = 12423, ///捐赠军团回包

    GS_GSAckATKGuildBossMsg                 = 12424, ///进攻军团BOSS回包

    GS_GSAckGetGuildMemberListMsg           = 12425, ///获取军团成员列表回包

    GS_GSAckGetGuildBossTeamMsg             = 12426, ///获取军团队伍(1个或多个)用来进攻boss列表回包

    GS_GSAckGetGuildDamageRewardMsg         = 12427, ///捡起累计伤害奖励请求回包

    GS_GSAckGetGuildRankMsg                 = 12428, ///获取排行榜回包

    GS_GSAckBuyGuildShopItemMsg             = 12429, ///购买军团商店物品回包

    GS_GSAckViewGuildDropListMsg            = 12430, ///查看军团掉落列表回包

    GS_GSAckMgrGuildDropQueueMsg            = 12431, ///管理军团掉落队列回包

    GS_GSAckViewGuildDropQueueMsg           = 12432, ///查看军团掉落队列回包

    GS_GSAckBuyGuildATKBossCountMsg         = 12433, ///购买军团BOSS攻击次数回包

    GS_GSAckGetLastWeekGuildATKBossRankRewardMsg = 12434, ///获取上周军团伤害排行奖励回包

    GS_GSAckViewGuildBossWeekDropListMsg         = 12435, ///查看军团boss周常掉落回包

    /// <summary>
    /// The guild notifies take 25156, 25158 and 25160. The odd values between them are
    /// ID_GSNtyAPRecoverStatusMsg 25157 and ID_GSNtyWeekendChargeMsg 25159, declared elsewhere.
    /// </summary>
    GS_GSNtyGuildDonateMsg                      = 25156, ///军团捐助消息

    GS_GSNtyGuildUserInfoMsg                    = 25158, ///军团成员信息消息

    GS_GSNtyGuildDamageRewardMsg                = 25160, ///捡起累计伤害奖励数通知

    /* ============================================ */
    // Message Notify From The GameServer  //
    /* ============================================ */

    GS_TNtyMsgLoginGame                     = 25088, ///TNtyMsgLoginGame    
    
    /// <summary>
    /// Each of the first fifteen notifies is its acknowledge plus 12800, for example 12289 + 12800
    /// = 25089 for logout.
    /// </summary>
    GS_TNtyMsgLogoutGame                    = 25089, ///TNtyMsgLogoutGame
    
    GS_TNtyMsgJoinGame                      = 25090, ///TNtyMsgJoinGame
    
    GS_TNtyMsgPayGame                       = 25091, ///TNtyMsgPayGame
    
    GS_TNtyMsgPayContinue                   = 25092, ///TNtyMsgPayContinue
    
    GS_TNtyMsgChatText                      = 25093, ///TNtyMsgChatText
    
    GS_TNtyMsgBeginRound                    = 25094, ///TNtyMsgBeginRound
    
    GS_TNtyMsgEndRound                      = 25095, ///TNtyMsgEndRound
    
    GS_TNtyMsgHGSeRecord                    = 25096, ///TNtyMsgHGSeRecord
    
    GS_TNtyMsgGetChannelData                = 25097, ///TNtyMsgGetChannelData
    
    GS_TNtyMsgChangeAnimalPool              = 25098, ///TNtyMsgChangeAnimalPool
    
    GS_TNtyMsgChangeAnimalResult            = 25099, ///TNtyMsgChangeAnimalResult
    
    GS_TNtyMsgChangeChannelTax              = 25100, ///TNtyMsgChangeChannelTax
    
    GS_TNtyMsgKickoutGameUser               = 25101, ///TNtyMsgKickoutGameUser
    
    GS_TNtyMsgGetXXGameLevel                = 25102, ///TNtyMsgGetXXGameLevel

    /// <summary>
    /// 25103 breaks the notify step: the 12303 acknowledge for GetUserList has no 25103
    /// counterpart, and this value goes to a user update notify.
    /// </summary>
    GS_TNtyMsgUpdateUser                    = 25103, ///TNtyMsgUpdateUser

    GS_TNtyMsgCardBagChangeInfo             = 25104, /// 卡包信息更新

    GS_TNtyInitPlayerInfo                   = 25105,
    
    GS_GSNtyComm                            = 25106,///通用信息

    GS_GSNtyCardInfo                        = 25107,///卡牌

    GS_GSTGoldNty                           = 25108,///初始化玩家钻石和金币

    GS_GSTFriendSysCommNotify               = 25109,///通用通知

    GS_GSTExploreCommNotify                 = 25110,///探索通用通知

    GS_GSTNtyFriendEventMatchUserCommNotify = 25111,///通知助战玩家，探索宝箱再开启

    /// <summary>
    /// Has a request-style name but sits in the notify range at 25112, with its GS_GSTAckMsgAddAp
    /// directly above it at 25113.
    /// </summary>
    GS_GSTReqMsgAddAp                       = 25112,///清楚冷却时间，获取体力

    GS_GSTAckMsgAddAp                       = 25113,

    GS_GSTNtyPlayerBaseInfo                 = 25114,///玩家基本信息角色升级信息返回

    GS_GSNtyFirstLoginSign                  = 25119,///是否第一次登陆签名

    GS_GSNtyFailGuide                       = 25120,//新手引导被跳过


    ID_GSNtyPickedFeatReward                = 25122,

    /// <summary>
    /// A reply value, 12371, declared among notifies. It equals ID_GSReqGetFeatReward 4775 + 7596,
    /// matching the 4769–4780 step.
    /// </summary>
    ID_GSAckGetFeatReward                   = 12371, ///完成成就

    GS_GSNtyGainCardChip                    = 25124,///获取卡片碎片数量信息


    /// <summary>
    /// 25131 is one of the notifies scattered through 25122–25160, and they are declared in no
    /// particular numeric order.
    /// </summary>
    ID_GSTNtyLimitPackage                   = 25131, ///限时礼包回包

    ID_GSTNtyOneCharge                      = 25140, ///单笔领取礼

    ID_GSTNtyTotalConsume                   = 25141, ///消费领取礼

    ID_GSAckGetLevelReward                  = 25151,  ///返回成功领取等级奖励

    ID_GSNtyBoughtPropInfo                  = 25152,///获得购买道具信息

    ID_GSTNtySpecPackDeltaOpenCardRank      = 25153,///返回特价礼包匹配抽卡玩家信息

    ID_GSTNtySpecPackDeltaTopOpenCard       = 25154,///匹配到特价礼包一星卡牌

    ID_GSNtyWeekendChargeMsg                = 25159, ///周末充值数据通知

    /// <summary>
    /// The ornament configuration values 25360–25362 continue with ID_GSTOrnamentSynthesisConf
    /// 25363, which is declared further down.
    /// </summary>
    ID_GSTOrnamentConf                      = 25360,

    ID_GSTOrnamentSuitConf                  = 25361,

    ID_GSTCardDegreeConf                    = 25362,///卡牌品阶数据结构


    ID_GSNtyOrnament                        = 25366,///通知玩家卡牌神器
    
    ID_GSTDegreeCostConf                    = 25382, // 新手引导颜色品阶费用
    
    /// <summary>
    /// Its value, 25383, is declared before the lower 25367–25377 members. It lies between 25382
    /// and the directional synthesis values 25384–25386.
    /// </summary>
    GS_NtyCardHistoryHighestLevel           =25383,   ///卡牌历史最高提升的星级消息

    ID_GSTReqIncreaseCardDegree             = 25367, ///请求提升卡牌品阶

    ID_GSTAckIncreaseCardDegree             = 25368, ///返回卡牌提升品阶

    ID_GSTReqEquipCard                      = 25369, ///请求卡牌神器
   
    /// <summary>
    /// The reply to 25369 is 25376, not 25370, while the degree pair just above answers one higher
    /// (25367 → 25368).
    /// </summary>
    ID_GSTAckEquipCard                      = 25376, ///回复卡牌神器


    /// <summary>
    /// Is a request at 12677, declared among notifies. Its configuration is 12676 and its
    /// acknowledge 12678, both declared further down.
    /// </summary>
    ID_GSTReqDoGoodsExchange                = 12677, ///神秘商店兑换物品


    ID_GSTOrnamentInfo                      = 25377,//神器信息
    /* ============================================ */
    // Message From The Server To The GameServer  //
    /* ============================================ */

    GS_GSTNtyPVPPlayerInfo                  = 32768,///角色的基本信息，企业员工人数，军队等级，开始时间戳

    /// <summary>
    /// Follows GS_GSTNtyPVPPlayerInfo at 32768, and these two are the only values in the 327xx
    /// range.
    /// </summary>
    ID_GSTNtyUserLevelUp                    = 32769, ///通知服务器玩家等级改变

    /// <summary>
    /// The gashapon members run without gaps from 49152 to 49176.
    /// </summary>
    GS_TReqGetGashaponInfo                  = 49152, ///请求玩家扭蛋数据
    GS_TAckUserGashaponInfo                 = 49153, ///玩家扭蛋数据回复
    /// <summary>
    /// One request value, 49154, is followed by three separate acknowledge values, 49155–49157, one
    /// per named egg type. The reply number itself distinguishes the outcome.
    /// </summary>
    GS_TReqOpenEgg                          = 49154, ///开某种类型蛋的请求
    GS_TAckOpenGoldEgg                      = 49155, ///开金蛋的回复
    GS_TAckOpenSilverEgg                    = 49156, ///开银蛋的回复
    GS_TAckOpenCopperEgg                    = 49157, ///开铜蛋的回复
    /// <summary>
    /// 49158 likewise has four following acknowledges, 49159–49162, one of them for the eleven gold
    /// egg.
    /// </summary>
    GS_TReqGetEgg                           = 49158, ///获得某种蛋奖励的请求
    GS_TAckGetGoldEgg                       = 49159, ///获得金蛋的回复
    GS_TAckGetElevenGoldEgg                 = 49160, ///获得11金蛋的回复
    GS_TAckGetSilverEgg                     = 49161, ///获得银蛋的回复
    GS_TAckGetCopperEgg                     = 49162, ///获得铜蛋的回复

    GS_TReqSilverElemsInfo                  = 49163, ///获得银蛋界面数据
    GS_TAckSilverElemsInfo                  = 49164, ///银蛋界面数据回复
    GS_TReqRobSilverElem                    = 49165, ///抢一个银卡
    GS_TAckRobTargets                       = 49166, ///返回银卡抢到的结果和抢到后剩余银卡列表

    GS_TReqPointCardsInfo                   = 49167, ///假日卡界面数据
    GS_TAckPointCardsInfo                   = 49168, ///假日卡界面数据回复

    GS_TReqPointExchange                    = 49169, ///假日卡积分兑换银卡请求
    GS_TAckPointExchange                    = 49170, ///假日卡积分兑换银卡回复
    GS_TReqGoldEggPrizeInfo                 = 49171, ///请求金蛋界面获得金卡的记录
    GS_TAckGoldEggPrizeInfo                 = 49172, ///返回金卡记录
    ID_TNtyPointExchangeRate                = 49173, ///宝贝在线时间媒介兑换概率通知 1代表1分钟  0代表在线时间为0

    /// <summary>
    /// 49174 and 49175 are consecutive requests, and 49176 is the acknowledge named for the gold
    /// prize.
    /// </summary>
    GS_TReqFreshSilverTargets               = 49174, ///刷新可以捡的银卡
    GS_TReqGetGoldPrize                     = 49175, ///获得金卡 
    GS_TAckGetGoldPrize                     = 49176, ///获得金卡回复

    /// <summary>
    /// Is the notify partner of GS_TReqMsgBroadCast 56790, two higher.
    /// </summary>
    GS_TNtyMsgBroadCast                     = 56792, /// 滚动播出	
    // Message From The Client To The GameServer
    GS_TReqMsgFightReport                   = 56793,  ///请求战报

    ///begin 后台成就相关消息
    GS_TReqBaseAchieveInfo                  = 49408, ///获取基本成就信息
    /// <summary>
    /// From 49408 to 49418 the achievement members form request/acknowledge pairs, followed by a
    /// notify: 49408/49409 and 49410/49411 → 49412, 49413/49414 → 49415, and 49416/49417 → 49418.
    /// </summary>
    GS_TAckBaseAchieveInfo                  = 49409, ///获取基本成就信息回复
    GS_TReqAllAchievements                  = 49410, ///获取所有成就
    GS_TAckAllAchievements                  = 49411, ///获取所有成就回复
    GS_TNtyNewAchievement                   = 49412, ///新达成成就

    GS_TReqAllIllustrations                 = 49413, ///获取所有神态
    GS_TAckAllIllustrations                 = 49414, ///获取所有神态回复
    GS_TNtyNewIllustration                  = 49415, ///新获得神态

    GS_TReqAllFameRewards                   = 49416, ///获取所有名望阅历
    GS_TAckAllFameRewards                   = 49417, ///获取所有名望阅历回复
    GS_TNtyNewFameReward                    = 49418, ///新增名望阅历
    ///end 后台成就相关消息

    //获取活动列表信息消息
    GS_GSTReqMsgActionPrizeList             = 4742, ///获取活动列表信息消息
    /// <summary>
    /// 4742, 4743 and 4744 answer at 12343, 12344 and 12345, 7601 above each, but 4745 answers at
    /// 12352, 7607 above.
    /// </summary>
    GS_GSTReqMsgActionPrizeInfor            = 4743, ///获取单个活动信息消息。已经包含再列表里面，可以屏蔽

    GS_GSTReqMsgReceiveActionPrize          = 4744, ///领取单个活动奖励消息
    GS_GSTReqMsgReceiveAllActionPrize       = 4745, ///领取全部活动奖励消息

    /// <summary>
    /// 4799 and ID_GSReqDoSpecialPackageSingle1102 4805 are each 7597 below their configuration
    /// replies 12396 and 12402.
    /// </summary>
    ID_GSReqDoSpecialPackageSingle          = 4799,///请求翻单张特价礼包

    ID_GSReqDoSpecialPackageSingle1102      = 4805,///请求翻单张特价礼包

    GS_GSTAckMsgActionPrizeList             = 12343,///返回活动奖励列表
    GS_GSTAckMsgActionPrizeInfor            = 12344,///返回单个活动信息 

    GS_GSTAckMsgReceiveActionPrize          = 12345,///返回领取文字信息
    GS_GSTAckMsgReceiveAllActionPrize       = 12352,///返回领取文字信息

    GS_GSTNtfMsgActionPrizeDeadline         = 25115,///活动奖励截止通知

    GS_TNtfMsgNewActionPrize                = 25117,///新活动通知

    GS_GSNtyUpdateRoleInfo                  = 25118,

    ID_GSAckTurnTableConf                   = 12399,///转盘配置

    ID_GSNtyTurnTableBox                    = 25134, ///更新转盘宝箱状态及气氛
    
    ID_GSReqDoActiTurnTable                 = 4802,///领取转盘奖品
    
    ID_GSReqFreshTurnTable                  = 4803,///刷新大转盘

    /// <summary>
    /// 4803 + 7597 = 12400, matching the turntable's fresh request and reply.
    /// </summary>
    ID_GSAckFreshTurnTable                  = 12400,///刷新大转盘返回

    ID_GSTNtyTurnTableRank                  = 25135, ///今日大转盘转中玩家信息
    
    ID_GSTNtyLatestDrawTurnTable            = 25136, ///最近大转盘转中的玩家信息
    /// <summary>
    /// In the mail block, each CG member is odd and its GC partner even, from 16641/16642 through
    /// 16649/16650.
    /// </summary>
    ID_CG_REQ_SendMail                      = 16641,///原请求，游戏->时空服
    ID_GC_TNTY_SendMail                     = 16642,///原通知，时空服->游戏

    ID_CG_REQ_MailTitle                     = 16643,///废弃，改用客户端传参方案
    ID_GC_TNTY_MailTitle                    = 16644,///废弃，改用客户端传参方案

    ID_CG_REQ_MailContent                   = 16645,///废弃，改用客户端传参方案
    ID_GC_TNTY_MailContent                  = 16646,///废弃，改用客户端传参方案

    ID_CG_REQ_DelMail                       = 16647,///原请求，游戏->时空服
    ID_GC_TNTY_DelMail                      = 16648,///原通知，时空服->游戏

    ID_CG_REQ_TEST                          = 16649,///废弃，改用客户端传参方案
    ID_GC_REQ_TEST                          = 16650,///废弃，改用客户端传参方案

    /// <summary>
    /// The parity flips here: the CG request is even (16656) and the GC result odd (16657).
    /// 16651–16655 have no members.
    /// </summary>
    ID_CG_REQ_IAPVERIFY                     =16656, ///验证充值
    ID_GC_RESPOND_IAPVERIFY                 =16657, ///验证充值结果

    ID_CG_REGIST_PUSHID                     = 16658,///注册PUSHID

    ID_CG_REQ_SETPUSHMASK                   = 16659,///设置推送项

    /// <summary>
    /// The PVP block's parity is not uniform. 16720–16723 have CG even and GC odd, and 16725–16734
    /// have CG odd and GC even.
    /// </summary>
    ID_CG_REQ_PVPRANK                       = 16704, ///请求获取PVP排名
    ID_CG_REQ_PVPRANK_TOP                   = 16705, ///请求获取竞技场曾经排名

    ID_CG_REQ_PVP                           = 16706, ///从天空之城请求和玩家进行一次PVP战斗
    ID_GC_RESPOND_PVPRANK                   = 16707, ///CLIENT返回pvp排名(所有数据)

    ID_GC_RESPOND_PVP_RESULT                = 16708, ///天空之城返回pvp战斗结果(只是计算后的扣多少分，而非战斗模拟结果)

    ID_CG_REQ_SHOW_CARD                     = 16720, ///请求从天空之城请求对手数据
    ID_GC_RESPOND_SHOW_CARD                 = 16721, ///返回对手玩家的数据

    ID_CG_REQ_BUY_RANKPVP_COUNT             = 16722, ///向天空之城请求购买挑战次数
    ID_GC_RESPOND_BUY_RANKPVP_COUNT         = 16723, ///返回购买挑战次数的结果

    ID_CG_REQ_COMMON_PVP                    = 16724, ///发送普通pvp战报存储

    ID_CG_REQ_GET_PVPREWARD                 = 16725, ///请求领取PVP排名奖励
    ID_GC_RESPOND_GET_PVPREWARD             = 16726, ///返回领取PVP排名奖励

    //请求购买声望商城物品
    ID_CG_REQ_BUY_PRESTIGEITEM              = 16727, ///向天空之城请求购买声望商店物品
    ID_GC_RESPOND_BUY_PRESTIGEITEM          = 16728, ///返回购买声望商店物品的结果

    ID_CG_UPDATE_PVPREWARD_STATE            = 16729,///客户端读取战报时, 请求服务器修改PVP Reward表(通知天空你该结算了)
    ID_GC_NOTICE_PVP_RESULT                 = 16730,///服务器通知客户端玩家pvp战报

    //神秘商店协议
    ID_CG_REQ_MYSTICAL_SHOP_ITEMS           = 16731, ///请求神秘商店物品列表
    ID_GC_ACK_MYSTICAL_SHOP_ITEMS           = 16732, ///应答神秘商店物品列表
    ID_CG_REQ_BUY_MYSTICAL_SHOP_ITEM        = 16733, ///请求购买神秘商店物品
    ID_GC_ACK_BUY_MYSTICAL_SHOP_ITEM        = 16734, ///应答购买神秘商店物品

    ///请求商店物品
    ID_CG_REQ_FRESH_MYSTICAL_SHOP           = 16736, ///请求刷新神秘商店
    /// <summary>
    /// The refresh pair is 16736/16737, skipping 16735, so here CG is even again.
    /// </summary>
    ID_GC_ACK_RESH_MYSTICAL_SHOP            = 16737, ///应答刷新神秘商店

    /// <summary>
    /// Is the 12365 reply to ID_GSTReqtGetFragmentLst 4769 (4769 + 7596).
    /// </summary>
    ID_GSTAcktGetFragmentLst                = 12365,  ///获取碎片列表

    ID_GSTAckUseFragmentChangeCard          = 12366,  ///使用碎片兑换卡片

    ID_GSTReqUserMonsterList                = 4774,   ///获取用户图鉴数据

    /// <summary>
    /// 4775 + 7596 = 12371, ID_GSAckGetFeatReward, declared in the notify part.
    /// </summary>
    ID_GSReqGetFeatReward                   = 4775,///完成成就

    ID_GSTAckUserMonsterList                = 12370,  ///回复用户图鉴数据

    /// <summary>
    /// 4776 and 4777 answer at 12372 and 12373, and 4778 and 4779 at 12374 and 12375, all at the
    /// 7596 step.
    /// </summary>
    ID_GSReqGetFeatRank                     = 4776,///请求成就排行

    ID_GSReqDrawFeatRankRewardYesterday     = 4777,///领取成就积分昨日排行奖励

    ID_GSAckGetFeatRank                     = 12372,///回复成就排行

    ID_GSAckDrawFeatRankRewardYesterday     = 12373,///回复领取昨日成就排行奖励

    ID_GSNtyFeatRankRewardYesterday         = 25123,///告知昨日排行奖励

    /// <summary>
    /// The week/month card group spans three ranges: configuration 12398, the do-request 4801 and
    /// the notify 25133. ID_CGReqWeekMonthVip uses yet another value, 49734.
    /// </summary>
    ID_GSTAckWeekMonthVipConf               = 12398,///周月卡配置

    ID_GSReqDoActiWeekMonthVip              = 4801,///领取周卡月卡

    ID_GSTNtyWeekMonthVip                   = 25133, ///周月卡回包
    
    ID_GSReqBuyFeatShopGoods                = 4778,///购买成就商店物品

    ID_GSReqDoActiTotalAmount               = 4800,///领取累计消费钻石奖励

    ID_GSAckBuyFeatShopGoods                = 12374,///回包购买成就商店物品

    ID_GSTNtyTotalCharge                    = 25132, ///单笔充值数量

    ID_GSNtyBoughtVipBox                    = 25125,    ///通知玩家已经购买过VIP备补给--vip礼包

    ID_GSNtyMopUpResult                     = 25126,    ///通知玩家无限探索结果

    ID_GSReqBuyVipBox                       = 4779,    ///请求购买vip礼包

    ID_GSReqBuyLimitPacket                  = 4797,///购买限时礼包（从砸蛋转移过来的）

    /// <summary>
    /// 4804 + 7597 = 12401, ID_GSTAckExchangeGiftCode.
    /// </summary>
    ID_GSReqExchangeGiftCode                = 4804,///换取礼包码

    ID_GSAckBuyVipBox                       = 12375,    ///回包--vip礼包

    ID_GSTAckSkillLevelUp                   = 12376,    ///技能升级回包
    
    ID_GSTAckSpecialPackageSingleConf       = 12396,///单张特价礼包配置表
    ID_GSTAckSpecialPackageSingle1102Conf   = 12402,///单张特价礼包配置表
  

    ID_GSTAckTotalAmountConf                = 12397,///累计消费配置

    ID_GSTAckExchangeGiftCode               = 12401, ///领取礼包码通知

    /// <summary>
    /// The special package notifies pair up but not in one order: 25129 rank/25130 top, 25138
    /// top/25139 rank for 1102, and 25153 rank/25154 top for the delta variant.
    /// </summary>
    ID_GSTNtySpecPack1102TopOpenCard        = 25138,///匹配到特价礼包一星卡牌

    ID_GSTNtySpecPackTopOpenCard            = 25130,///匹配到特价礼包一星卡牌

    ID_GSTNtySpecPackOpenCardRank           = 25129,///返回特价礼包匹配抽卡玩家信息

    ID_GSTNtySpecPack1102OpenCardRank       = 25139,///返回特价礼包匹配抽卡玩家信息

    ID_GSNtyMoonBoxInfo                     = 25142,///月光宝盒信息
    
    /// <summary>
    /// 38184 starts the 381xx range, continued by 38185–38195 further down.
    /// </summary>
    ID_GSTNtyServerRecordDitchInfo          = 38184, // 推广服务器记录分流信息

    ID_GSTAckLoopLogin7Conf                 = 49680,///罗马古城活动配置

    ID_GSTAckLoopLogin7Status               = 49681,///罗马古城活动状态

    ID_GSTReqGetThisDayLoopLogin7           = 49684,///领取罗马古城礼包内容

    ID_GSAckTReqGetThisDayLoopLogin7        = 49685,///领取罗马古城礼包内容回复

    ID_GSNtyAppActive                       = 25143,///应用被激活的时候通知客户端显示神谕面板

    ID_GSReqUserShare                       = 4813,///主动请求分享给好友的信息列表

    /// <summary>
    /// Is the acknowledge for ID_GSReqUserShare 4813, but it takes a notify-range value, 25144.
    /// </summary>
    ID_GSAckUserShare                       = 25144,

    /// <summary>
    /// Has a request name with a notify-range value, 25145, between other 2514x notifies.
    /// </summary>
    ID_GSReqUserPhone                       = 25145,///登录游戏的时候请求玩家手机号

    ID_GSNtfUserWindow                      = 25146,///主动提供显示用户窗口

    ID_GSNtfFirstChargeState                = 25147,///首冲状态提供

    ID_GSTNtyTotalChargeRank                = 25148,///充值排行

    ID_GSTNtyTotalConsumeRank               = 25149,///消费排行

    ID_GSNtyActLevelAward                   = 25150,///等级活动

    ID_GSNtyUserTurnTableCommInfo           = 25155,///大转盘通用信息

    ID_GSNtyAPRecoverStatusMsg              = 25157,///AP回复状态

    //爬塔
    GS_GSTReqClimbTower                     = 50790,///请求爬塔
    /// <summary>
    /// Tower requests are even and replies odd from 50790 to 50797. GS_GSTNtyTowerReward at 50798
    /// shifts this, so the sweep pair is 50799/50800.
    /// </summary>
    GS_GSTAckClimbTower                     = 50791,///爬塔返回
    GS_GSTReqGetBestRecord                  = 50792,///请求最佳记录
    GS_GSTAckGetBestRecord                  = 50793,///最佳记录返回
    GS_GSTReqRelive                         = 50794,///请求复活
    GS_GSTAckRelive                         = 50795,///复活返回
    GS_GSTReqMonsterIndexList               = 50796,///请求怪物序号列表
    GS_GSTAckMonsterIndexList               = 50797,///怪物序号列表返回
    GS_GSTNtyTowerReward                    = 50798,///爬塔奖励通知
    GS_GSTReqSweepTower                     = 50799,///请求扫荡爬塔
    GS_GSTAckSweepTower                     = 50800,///扫荡爬塔返回
    GS_GSNtyResetTowerInfo                  = 50801,///重置爬塔信息通知

    /// <summary>
    /// 49920–49923 are two request/reply pairs. 49924 is a list reply with no request of its own in
    /// this block.
    /// </summary>
    GS_GSTReqGetExploreStepState            = 49920,///请求探索阶段状态
    GS_GSTAckReqGetExploreStepState         = 49921,///探索阶段状态返回
    GS_GSTReqGetExploreStepReward           = 49922,///请求领取探索阶段奖励
    GS_GSTAckReqGetExploreStepReward        = 49923,///领取探索阶段奖励返回
    GS_GSTAckReqGetExploreStepStateList     = 49924,///探索阶段状态列表返回

    GS_GSTReqPHONE_GIFT                     = 49936,///请求手机礼包
    GS_GSTAckPHONE_GIFT                     = 49937,///手机礼包返回

    /// <summary>
    /// From 50802 to 50821 each request is even and its reply the next odd number, and 50822 ends
    /// the range as a notify.
    /// </summary>
    ID_GSTReqCardSplit                      = 50802,///请求卡牌分解
    ID_GSTAckCardSplit                      = 50803,///卡牌分解返回
    ID_GSTReqCardRelive                     = 50804,///请求卡牌重生
    ID_GSTAckCardRelive                     = 50805,///卡牌重生返回
    ID_GSTReqGetTowerRankList               = 50806,///请求爬塔排行
    ID_GSTAckGetTowerRankList               = 50807,///爬塔排行返回
    ID_GSTReqGetTowerRankReward             = 50808,///请求领取爬塔排行奖励
    ID_GSTAckGetTowerRankReward             = 50809,///领取爬塔排行奖励返回
    ID_GSTReqMajorBreak                     = 50810,
    ID_GSTAckMajorBreak                     = 50811,
    ID_GSTReqMajorEveryDayTaskReward        = 50812,
    ID_GSTAckMajorEveryDayTaskReward        = 50813,
    ID_GSTReqMajorTaskInfo                  = 50814,
    ID_GSTAckMajorTaskInfo                  = 50815,
    ID_GSTReqMajorMissionSate               = 50816,
    ID_GSTAckMajorMissionSate               = 50817,
    ID_GSTReqMajorProtoss                   = 50818,
    ID_GSTAckMajorProtoss                   = 50819,
    ID_GSTReqDelMajorCard                   = 50820,
    ID_GSTAckDelMajorCard                   = 50821,
    ID_GSTNtfTowerRank                      = 50822,///爬塔排行通知

    ID_GSReqSaveClientDiffUpdateVersion     = 38185,///保存客户端差异更新版本

    GS_NtyOpenShopItems                     = 38186,///开启商店物品通知

    /// <summary>
    /// Together with ID_GSTReqDoGoodsExchange 12677 and ID_GSTAckDoGoodsExchange 12678, this forms
    /// a consecutive configuration/request/reply trio.
    /// </summary>
    ID_GSTAckGoodsExchangeConf              = 12676,///神秘商店配置表

    ID_NtyGoodsExchange                     = 38191,///神秘商店兑换通知
    
    ID_GSTAckDoGoodsExchange                = 12678,///神秘商店兑换物品

    ID_GSTAckPerfectChargeConsumeConf       = 49712, ///单笔充值领取礼配置

    ID_GSTAckPerfectChargeConsumeStatus     = 49713, ///单笔充值领取礼状态

    ID_GSTReqGetThisDayPerfectChargeConsume = 49716, ///获取今日单笔充值领取礼状态

    ID_GSAckTReqGetThisDayPerfectChargeConsume = 49717, ///获取今日单笔充值领取礼状态

    ID_GSTAckPerfectXiaoFeiConsumeConf      = 49728, ///单笔消费领取礼配置

    ID_GSTAckPerfectXiaoFeiConsumeStatus    = 49729, ///单笔消费领取礼状态

    ID_GSTReqGetThisDayPerfectXiaoFeiConsume = 49732,

    ID_GSAckTReqGetThisDayPerfectXiaoFeiConsume = 49733, ///获取单笔消费状态回复

    /// <summary>
    /// The card synthesis trio is consecutive: configuration 25344, request 25345, reply 25346.
    /// </summary>
    ID_GSAckTCardSynthesisConfig            = 25344, ///天空之城转发卡牌融合下发消息
    ID_GSTReqCardSynthesis                  = 25345, ///请求卡牌融合
    ID_GSTAckCardSynthesis                  = 25346, ///返回卡牌融合
    ID_GSTOrnamentDirectionalSynthesisConf  = 25386, ///定向合成定配表

    /// <summary>
    /// 49734 sits between the XiaoFei block (49728–49733) and the rush level block (49736–49739).
    /// </summary>
    ID_CGReqWeekMonthVip                    = 49734, //周月卡

    /// <summary>
    /// The card group values 25168–25172 go notify, then request 25169/reply 25170, then request
    /// 25171/reply 25172.
    /// </summary>
    ID_GSNtyCardGroups                      = 25168, //收到获取卡组信息消息

    ID_TReqEditCardGroupName                = 25169, //编辑卡组名称

    ID_TAckReqEditCardGroupName             = 25170, //编辑卡组名称返回

    ID_TReqSwitchCardGroup                  = 25171,

    ID_TAckReqSwitchCardGroup               = 25172, //卡组切换返回

	/// <summary>
	/// The ornament synthesis uses 25363–25365 for configuration, request and reply. Its
	/// directional variant uses 25384/25385, with configuration at 25386, declared above.
	/// </summary>
	ID_GSTOrnamentSynthesisConf             = 25363,
    ID_GSTReqOrnamentSynthesis              = 25364,///卡牌神器融合请求
    ID_GSTReqOrnamentDirectionalSynthesis   = 25384, ///定向合成
    ID_GSTAckOrnamentSynthesis              = 25365,///卡牌神器融合回复
    ID_GSTAckOrnamentDirectionalSynthesis   = 25385, ///定向合成回复
	
    ///连续充值领礼
    ID_AckTotalChargeDayConf                = 38189, ///连续充值领礼相关
    /// <summary>
    /// In this block the configuration 38189 is declared first but is numerically between the
    /// request 38188 and the reply 38190.
    /// </summary>
    ID_NtyTotalChargeDay                    = 38187, ///连续充值领礼相关
    ID_ReqDoTotalChargeDay                  = 38188, ///连续充值领礼相关
    ID_AckDoTotalChargeDay                  = 38190, ///连续充值领礼相关

     ///道具箱
    ID_NtyItemBoxConf                       = 38195, ///通知客户端 道具箱可以罗列的物品，异步的
    /// <summary>
    /// The item box values are 38192–38195, and the configuration, 38195, is the highest even
    /// though it is declared first.
    /// </summary>
    ID_NtyItemBox                           = 38192, ///通知客户端 客户背包道具箱中的道具数量清单
    ID_ReqUseItemBox                        = 38193, ///客户端请求使用 道具箱道具
    ID_AckUseItemBox                        = 38194, ///服务器返回 使用道具箱道具的结果
	
	//魔法卡系统模块
    ID_TReqMyDrawCardData                   =12544, //请求魔法卡系统中玩家自己的数据列表
    /// <summary>
    /// Magic card requests are even and replies odd: 12544/12545 and 12546/12547.
    /// </summary>
    ID_TAckMyDrawCardData                   =12545,//返回魔法卡系统中玩家自己的数据列表
    ID_TReqDrawCard                         =12546,//请求捡牌
    ID_TAckDrawCard                         =12547,//返回捡牌结果

    //试炼之塔模块
    GS_ReqShilianInfo                       =12548, //请求开启试炼的信息
    GS_AckShilianinfoList                   =12549, //返回试炼信息
    GS_AckShilianReward                     =12550, //返回试炼领取奖励信息
    GS_TReqBuyShilian                       =12551,///购买更多次数请求
    GS_AckBuyShilian                        =12552,//购买更多次数返回
    GS_TReqShilianMopup                     =12553,//扫荡开始
    /// <summary>
    /// Jumps from 12553 to 12560 for the mop-up reply, and the buy-point pair continues at
    /// 12561/12562.
    /// </summary>
    GS_AckShilianMopup                      =12560,//扫荡结束
    GS_GSReqBuyExporePoint                  =12561,//购买试炼的次数【该协议和之前的区分开】
    GS_GSAckBuyExporePoint                  =12562,//购买试炼的次数返回





    //每日必胜活动
    ID_ReqDayFightConfMsg                   = 38400,///每日必胜配置信息
    /// <summary>
    /// Day fight members run 38400–38404 as two request/reply pairs and a count notify.
    /// </summary>
    ID_AckDayFightConfMsg                   = 38401,///每日必胜配置信息
    ID_ReqDayFightMsg                       = 38402,///玩家每日必胜信息请求
    ID_AckDayFightMsg                       = 38403,///玩家每日必胜信息返回
    ID_NtyDayFightCountMsg                  = 38404,///玩家每日必胜信息返回

    ///累计登录领取奖励
    ID_AckPickPassedGateRewardMsg           = 38416, ///返回领取成功。错误id写到传回结构里面
    ID_NtyPassedGateRewardMsg               = 38417, ///更新累计登录的可以领取次数

    //每日登录领取
    ID_AckLoginSignConfMsg                  = 38405, ///每日登录领取配置信息
    /// <summary>
    /// Login sign members fill 38405–38409. Here the configuration request 38409 is numerically
    /// above its reply 38405, so a reply is not always the higher number.
    /// </summary>
    ID_AckLoginSignInfoMsg                  = 38406, ///每日登录领取信息返回
    ID_ReqPickLoginSignRewardMsg            = 38407, ///领取登录签到奖励
    ID_AckPickLoginSignRewardMsg            = 38408, ///返回签到奖励领取结果.错误id写到传回结构里面
    ID_ReqLoginSignConfMsg                  = 38409, ///玩家请求获取每日签到的奖励配置

    //梦境探秘活动
    GS_TReqDreamlandExploreMsg              = 38452,///梦境探秘
    /// <summary>
    /// Dreamland requests are even and replies odd from 38452 to 38459, and its notifies follow at
    /// 38466–38468.
    /// </summary>
    GS_TAckDreamlandExploreMsg              = 38453,///梦境探秘返回
    GS_TReqDreamlandATKBossMsg              = 38454,///梦境探秘攻击boss
    GS_TAckDreamlandATKBossMsg              = 38455,///梦境探秘攻击boss返回
    GS_TReqDreamlandOpenBoxMsg              = 38456,///梦境探秘打开宝箱
    GS_TAckDreamlandOpenBoxMsg              = 38457,///梦境探秘打开宝箱返回
    GS_TReqDreamlandReviveMsg               = 38458,///梦境探秘复活
    GS_TAckDreamlandReviveMsg               = 38459,///梦境探秘复活返回
    GS_TNtyDreamlandInfoMsg                 = 38466,///梦境探秘boss的信息
    GS_TNtyDreamlandDeadUserCardMsg         = 38467,///梦境探秘阵亡卡牌信息
    GS_TNtyDreamlandDeadUserRevivedCardMsg  = 38468,///梦境探秘复活卡牌信息

    //背包神器活动
    ID_ReqShenQiMakeMsg                     = 38480,///神器碎片合成请求
    /// <summary>
    /// 38480/38481 is the make request and reply, and 38482–38484 are notifies.
    /// </summary>
    ID_AckShenQiMakeMsg                     = 38481,///神器碎片合成返回
    ID_NtyAllCardShenQiInfoMsg              = 38482,///神器个数信息通知
    ID_NtyAllShenQiChipInfoMsg              = 38483,///神器碎片个数信息通知
    ID_NtyOneShenQiChipInfoMsg              = 38484,///新增1个碎片或者1个神器通知

    //梦境探秘商店
    ID_ReqDreamlandShopConfMsg              = 38450,///商店配置信息请求
    /// <summary>
    /// The dreamland shop pairs fit around the dreamland values: 38450/38451 come just below 38452,
    /// and 38462–38465 fill the gap between 38459 and 38466.
    /// </summary>
    ID_AckDreamlandShopConfMsg              = 38451,///商店配置信息回复
    ID_ReqFreshDreamlandShopMsg             = 38464,///刷新梦境探秘商店请求
    ID_AckFreshDreamlandShopMsg             = 38465,///刷新梦境探秘商店回复
    ID_ReqBuyDreamlandShopMsg               = 38462,///梦境探秘商店购买请求
    ID_AckBuyDreamlandShopMsg               = 38463,///购买梦境探秘商店回复

    ///成长计划本服配置表
    ID_AckRushUserLevelConf                 = 49736,///本服成长计划配置
    /// <summary>
    /// The rush level block uses configuration 49736, request 49737, reply 49738 and notify 49739,
    /// even though the notify is declared second.
    /// </summary>
    ID_NtyRushUserLevelInfoMsg              = 49739,///成长计划状态通知
    ID_ReqGetRushUserLevelReward            = 49737,///请求领取本服成长计划
    ID_AckGetRushUserLevelReward            = 49738,///回复请求领取本服成长计划
    // ENDLESS PVP
    ID_ReqGetUserIndicatorRankMsg           = 38496,///请求玩家竞技场排行榜信息(初始传0，以后传上一次回调的结果即可)
    ID_AckGetUserIndicatorRankMsg           = 38497,///返回玩家竞技场排行榜信息
    GS_ReqGetYesterdayIndicatorRankRewardMsg= 38498,///请求领取昨日竞技场排名前50奖励
    /// <summary>
    /// Is the last member. A member added after it without an explicit value would take 38499 + 1 =
    /// 38500, so new members need their number written out to avoid colliding with a value taken
    /// elsewhere.
    /// </summary>
    GS_AckGetYesterdayIndicatorRankRewardMsg= 38499,///返回领取昨日竞技场排名前50奖励结果
}
#endregion Protocol Message Enumeration
