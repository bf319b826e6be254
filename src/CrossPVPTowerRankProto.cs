/*
 * Holds the result codes, state enums and fixed-layout reply records used to read game-server
 * messages and game data. Each struct marked Pack = 1 is laid out field after field with no
 * padding. Its marshalled size is therefore the plain sum of its fields, and it must match the
 * incoming bytes exactly. Every GSAck reply struct except GSAckDreamlandBoss opens with a TMsgNote
 * header, followed by its own fields. ExploreStepStateData, FeatRankInfo and FuBenRowAttrConf have
 * no such header. Enum numbers, not names, are what a raw value is matched against, so changing a
 * number changes meaning.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Backed by int, so a four-byte result can be cast straight to this enum. The numbering has gaps,
/// so casting a number that no member carries still succeeds and gives an unnamed value rather than
/// an error.
/// </summary>
public enum ERROR_CODE : int
{
    /// <summary>
    /// Zero is the default of any ERROR_CODE field, so a zero-filled or unset result reads as this
    /// success code.
    /// </summary>
    USER_ERROR_SUCCESS = 0,
    USER_ERROR_UNKNOW = 1,
    USER_ERROR_NOSUPPORT = 2,
    USER_ERROR_BUSY = 3,
    USER_ERROR_TIMEOUT = 4,
    USER_ERROR_RELOGIN = 5,
    USER_ERROR_KICKOUT = 6,
    USER_ERROR_NETWORK = 7,
    USER_ERROR_NOUSER = 8,
    USER_ERROR_NOSQL = 9,
    USER_ERROR_NOGOLD = 10,
    USER_ERROR_NOMONEY = 11,
    USER_ERROR_NOREWARD = 12,
    USER_ERROR_NOSERVER = 13,
    USER_ERROR_BEBANNED = 14,	// 被封停
    USER_ERROR_NOSAMECARD = 15,
    USER_ERROR_STAR_EXCHANGE_CARD_NOT_EXIST = 16,	// 换卡的card id 不存在
    USER_ERROR_STAR_NUM_NOT_ENGOUH = 17,		// 换卡时的星数不够
    USER_ERROR_CARD_FULL      = 18,		// 卡片满
    USER_ERROR_CARD_NOTEXIST  = 19,		// 卡不存在
    USER_ERROR_CARD_REPEAT_EXC = 20,			// 重复兑换
    USER_ERROR_FRAGMENT_HAD_EXIST = 21,		// 碎片已经存在
    USER_ERROR_SERARCH_USER_NOT_EXIST = 22,
    USER_ERROR_INVITED_NOT_EXIST = 23,
    USER_ERROR_GET_FRIENT_NOT_EXIST = 24,
    USER_ERROR_JOIN_HELPER_LIST_NOT_EXIST = 25,
    USER_ERROR_BOXUUID_NOT_EXIST = 26,
    USER_ERROR_BOX_HELPED_LIST_ISZERO = 27,
    USER_ERROR_FORBIDDEN_SEARCH_SELF = 28,
    USER_ERROR_FORBD_INVITE_YOURSELF = 29,
    USER_ERROR_NOT_MATCH_FRIEND=30,			// 该玩家不是你的好友,你不能申请对方协助
    USER_ERROR_NOT_MATCH_PVPOBJ = 31,			// 挑战的对象不存在
    USER_ERROR_AP_NOT_ENOUGH = 32,			// ap不足
    USER_ERROR_NOT_OPEN=33,				// 暂未开放
    USER_ERROR_EXPLORE_ID_INVALID = 34,		// 探索ID无效
    USER_ERROR_SESSION_INVALID = 35,			// session无效
    USER_ERROR_NOT_EXIST = 36,			// 玩家不存在,查询返回,此处没有宏
    USER_ERROR_PWD_ERROR = 37,			// 密码错误,查询返回,此处没有宏
    USER_ERROR_INVALID_PLAYER_NAME	= 38,	//无效的角色名
    USER_ERROR_EXIST_THIS_PLAYER_NAME	= 39,   //角色名已存在
    USER_ERROR_CHAT_TARGET_USER_OFFLINE = 40,   //聊天对象不在线
    USER_ERROR_THE_SAME_AS_MY_PLAYER_NAME	= 41,   //角色名跟玩家角色名相同
    USER_ERROR_CARD_BREAK_THROUGH_INVALID = 42,   //无效的卡牌突破操作
    USER_ERROR_COOLING_TIME_INVALID = 43,   //冷却时间无效或者不够
    USER_ERROR_MONSTER_TO_RUN_AWAY = 44,   //怪物已经逃跑掉
    USER_ERROR_MY_FRIEND_NUM_REACH_MAX = 45,   //我方好友已达到上限,不能添加
    USER_ERROR_COUNTERPART_FRIEND_NUM_REACH_MAX = 46,   //对方友已达到上限,不能添加
    USER_ERROR_INVALID_GUIDE_ID = 47,   // 无效的引导ID
    USER_ERROR_CLIENT_LOGOUT = 48,   // 玩家退出,取消战斗
    USER_ERROR_DEL_MONSTER_RECORD_FAILED = 49,   // 删除怪物记录失败
    USER_ERROR_GREETING_WORDS_IS_NULL	= 50,	//问候语为空
    USER_ERROR_GREETING_WORDS_TOO_LONG  = 51,   //问候语太长
    USER_ERROR_PVE_NOT_POINT		= 52,	//开启pve不能打点或者开启pvp不能打点
    USER_ERROR_CPTAINID_INVALID		= 53,	//卡牌队长无效
    USER_ERROR_HAS_INVALID_WORD = 54,   // 包含非法字符

    /// <summary>
    /// No member is named 55, 56 or 58 to 61, so a code in those gaps converts to an unnamed value.
    /// </summary>
    USER_ERROR_MONSTER_HAD_DEAD = 57,   // 怪物已死亡

    USER_ERROR_FRIEND_ALREADY = 62,   //玩家执行请求添加命令时,要添	加的好友已经存在

    USER_ERROR_NOT_EXIST_INVITATION_OF_THIS_FRIEND = 63,   //查询不到这条好友邀请,可能过期或已经被处理

    USER_ERROR_PARAM_INVALID = 64,   //参数无效	
    USER_ERROR_CHAT_CONTENT_LENGTH = 65,   //聊天内容长度过长
    USER_ERROR_CHAT_NOT_EXIST = 66,   //聊天内容不存在
    USER_ERROR_CHAT_CD = 67,   //聊天有时间间隔
    USER_ERROR_CHAT_FORBIDEN = 68,   //对方不允许聊天
    USER_ERROR_RENAME_CANNOT_EMPTY = 70,   //改名时空字符串
    USER_ERROR_RENAME_OLDKEY_NOT_EXIST= 71,   //改名时旧key不存在

    USER_ERROR_GUEST_PT_NOT_EXIST=72,   //访问7点到18点 且 19点到第二天的6点 探索返回
    USER_ERROR_DIAMOND_NOT_ENOUGH = 73,   //魔条石不足
    USER_ERROR_REDUCE_COOLINGTIME_FAILED=74,   //减少冷却时间失败
    USER_ERROR_DEL_FRIEND_NUM_REACH_MAX=75,   //删好友次数超过限度
    USER_ERROR_BUY_EXPLORE_POINT_NOT_ENOUGHT_MONEY=77,   //购买探索次数时不够钱

    USER_ERROR_CHIP_NUM_NOT_ENOUGH = 83,   // 碎片不够
    USER_ERROR_FEAT_REWARD_HAS_PICKED=84,   // 已经领过功勋奖励

    USER_ERROR_FEAT_REWARD_CANNOT_PICK=85,   // 还不能领功勋奖励(通过后告知玩家)

    USER_ERROR_FEAT_REWARD_INVALID=86,   // 配置有误导致的不能领取功勋奖励

    USER_ERROR_FEAT_REWARD_RULEID_INVALID=87,   // 功勋宝箱ruleID无效
    USER_ERROR_COOLING_POINT_IS_FULL=88,		//冷却点已经满了

    USER_ERROR_FEAT_RANK_REWARD_HAS_GOT=91,		// 功勋排行奖励已经领取
    USER_ERROR_FEAT_RANK_REWARD_NOT_EXIST=92,		// 没有昨日功勋排行
    USER_ERROR_FEAT_RANK_REWARD_RULEID_INVALID=93,	// 功勋排行奖励ruleID无效
    USER_ERROR_FEAT_RANK_REWARD_CONF_INVALID=94,	// 功勋排行奖励配置无效

    USER_ERR_BUY_FEAT_SHOP_GOODS_ITEM_NOT_EXIT=95,	  //功勋商店购买的物品不存在
    USER_ERR_BUY_FEAT_SHOP_GOODS_RANK_INVALID=96,	  //功勋商店购买物品的名次无效
    USER_ERR_BUY_FEAT_SHOP_GOODS_FORGE_NOT_ENOUGH=97,       //功勋商店购买物品时玩家功勋不足
    USER_ERROR_REWARD_RULEID_INVALID=98,	//发放奖励时规则ID无效


    USER_ERROR_VIP_LEVEL_LESS_REQUIRE = 100,   //玩家vip级别不足需求,不能购买物品

    USER_ERROR_VIP_BUY_BOXID_INVALID = 101,   //vip商店要购买的奖励盒子ID无效
    USER_ERROR_CANNOT_REBUY_VIP_BOX = 102,   //vip宝箱只能购买一次
    USER_ERROR_LIMIT_PACKAGE_TYPE_INVALID = 107,  // 限时礼包 type无效
    USER_ERROR_LIMIT_PACKAGE_REACH_MAX_LIMIT = 108,  // 限时礼包类型 已经达到最大限制 例如美女礼包一个活动只能买30次
    USER_ERROR_ACTIVITY_NOT_OPEN = 109,  // 活动暂时没有开发
    USER_ERROR_NO_LIMIT_PACKAGE_CONF = 110,  // 没有这个限时礼包配置
    USER_ERROR_NEED_WEEK_VIP = 111,  // 需要购买周卡才能进行改操作
    USER_ERROR_NEED_MONTH_VIP = 112, // 需要购买月卡才能进行改操作
    USER_ERROR_NOT_REACH_VIP_LEVEL = 113, // 没有达到vip等级
    USER_ERROR_NO_FIRST_CHARGE_CONF = 114, // 没有找到首冲奖励配置
    USER_ERROR_CANNOT_DRAW_FIRST_CHARGE_REWARD = 115, // 还没有领取首冲奖励
    USER_ERROR_NO_SPECIAL_PACKAGE_SINGLE_CONF = 116, // 没有找到限购礼包的单个元素信息
    USER_ERROR_LEVEL_FORBIDDEN = 117, // 重练转生时,新的等级与原来的等级相同
    USER_ERROR_INVALID_SPECIAL_PACK_OPEN_CARD_CONF = 118, // 无效的活动礼包 开服卡牌配置信息
    USER_ERROR_ADD_OPEN_CARD_FAIL = 119, // 领取限时礼包开服卡牌失败
    USER_ERROR_NO_TOTAL_CHARGE_CONF = 120, // 没有找到当前等级的累充配置信息
    USER_ERROR_CHARGE_COUNT_REACH_MAX = 121, // 已经达到累充最大次数或宝石不够
    USER_ERROR_NOT_ENOUGH_TOTAL_CHARGE = 122, // 累充金额不够
    USER_ERROR_NO_WEEKMONTH_VIP_CONF = 123, // 没有找到周卡或者月卡的配置信息
    USER_ERROR_HAD_DREW_WEEKMONTH_VIP = 124, // 已经领取周卡或者月卡的奖励
    USER_ERROR_NOT_WEEK_VIP = 125, // 不是周卡
    USER_ERROR_NOT_MONTH_VIP = 126, // 不是月卡
    USER_ERROR_WEEKMONTH_VIP_EXPIRATION = 127, // 周卡或者月卡已过期
    USER_ERROR_FRESH_TURN_TABLE_FAIL = 130, // 刷新大转盘出错
    USER_ERROR_TOWER_NO_BEST_RECORD = 131, // 没有最佳通关记录
    USER_ERROR_TOWER_NO_RELIVE_COUNT = 132, // 没有复活次数
    USER_ERROR_TOWER_ISINVALID = 133, //爬塔上下楼层无效
    USER_ERROR_TOWER_REPEAK_FIGHT = 134, // 重复爬塔
    USER_ERROR_TOWER_UPRELIVE_FAILED = 135, //爬塔复活失败
    USER_ERROR_TOWER_SWEEP_FAILED = 136, //爬塔扫荡失败
    USER_ERROR_TOWER_SWEEP_NOT_ALLOWD = 137, //爬塔扫荡不允许的操作
    USER_ERROR_GIFT_CODE_HAD_USED = 138, // 礼包码已经使用过
    USER_ERROR_GIFT_CODE_NOT_EXIST = 139, // 礼包码不存在
    USER_ERROR_GIFT_CODE_EXPIRED = 140, // 礼包码已经过期
    USER_ERROR_GIFT_CODE_USETYPE_NOT_MATCH = 141, // 礼包码使用类型不匹配
    USER_ERROR_BUY_FEAT_SHOP_GOODS_LEVELID_NOT_REACH=147,	//功勋商店购买物品时玩家沙场不足

    USER_ERROR_HAD_REWARD_TOWER_RANK=148,		//已经领取过试炼奖励

    USER_ERROR_TOWER_RANK_REWARD_NOT_OPEN=149,		// 爬塔排行奖励还没有开放

    USER_ERROR_NO_ONE_CHARGE_CONF=150,		// 没有单笔充值配置

    USER_ERROR_NO_VIP_MATCH_NUM=161,			// 没有找到该VIP等级月匹配次数

    USER_ERROR_BUY_MOON_NUM_REACH_MAX=162,         // 之前累计造成伤害
    USER_ERROR_MOON_BOX_NUM_EQ0=163,	           // 开封印不满足最低条件

    USER_ERROR_GIFT_CODE_CANNOT_USE_MULTI_TIMES_IN_THIS_BATCH = 166, // 礼包码一次一用一个人
    USER_ERROR_TOWER_OUTOFDATE = 167, // 爬塔过期,需要重新进入

    USER_ERROR_MYSTICAL_COST_NOT_ENOUGH=168, // 神秘商店兑换花费不足
    USER_ERROR_MYSTICAL_HAD_BUY = 169, // 该神秘商品已被兑换
    USER_ERROR_MYSTICAL_ITEM_NOT_EXIT = 170, // 商品不存在
    USER_ERROR_MYSTICAL_COST_NOT_ENOUGH1=171, // 神秘商店兑换花费不足
    USER_ERROR_MYSTICAL_COST_NOT_ENOUGH2=172, // 神秘商店兑换花费不足
    USER_ERROR_MYSTICAL_COST_NOT_ENOUGH3=173, // 神秘商店兑换花费不足
    USER_ERROR_MYSTICAL_COST_NOT_ENOUGH4=174, // 神秘商店兑换花费不足
    USER_ERROR_MYSTICAL_COST_NOT_ENOUGH5=175, // 神秘商店兑换花费不足
    USER_ERROR_MYSTICAL_COST_NOT_ENOUGH6=176, // 神秘商店兑换花费不足
    USER_ERROR_MYSTICAL_COST_NOT_ENOUGH7=177, // 神秘商店兑换花费不足
    USER_ERROR_MYSTICAL_COST_NOT_ENOUGH8=178, // 神秘商店兑换花费不足
    USER_ERROR_MYSTICAL_COST_NOT_ENOUGH9=179, // 神秘商店兑换花费不足

    USER_ERROR_CANNOT_BUY_WEEKMONTH_VIP = 180, // 不能购买周卡或月卡

    USER_ERROR_MY_FRIEND_REQUEST_NUM_MAX = 181, // 你好司的请求达到上限

    USER_ERROR_NOT_FAST_EXPLORE = 182, // 卡牌超过40级,不能使用快速探索

    USER_ERROR_TOO_FAST_EXPLORE = 183, // 快速探索时间过短

    USER_ERROR_NO_LEVEL_REWARD_CONF = 184, // 无副本目标级别奖励配置
    USER_ERROR_HAD_GOT_THIS_LEVEL_REWARD = 185, // 已经领取部分副本目标级别奖励

    USER_ERROR_CORRECTED_GUIDE_ID = 187, // 无效的复本引导ID

    USER_ERROR_NO_PROP_CONF = 188, // 没有找到限制游戏币兑换特权的配置
    USER_ERROR_INVALID_PROP_BOXID = 189, // 无效的局部道具宝箱ID
    USER_ERROR_NO_PROP_VIP_NUM_CONF = 190, // 没有找到该vip等级购买游戏币兑换特权的配置
    USER_ERROR_BUY_PROP_COUNT_REACH_MAX = 191, // 兑换次数已经达到最大次数
    USER_ERROR_INVALID_BUY_PROP_COST_CONF = 192, // 购买游戏币兑换特权的消耗配置无效

    USER_ERROR_INVALID_REWARD_PARAM_TYPE = 193, // 无效领取类型
    USER_ERROR_AP_ALREADY_MAX = 195, // ap已满

    USER_ERROR_COUNTERPART_FRIEND_REQ_NUM_REACH_MAX = 196, // 对方的请求数已经达到最大次数

    USER_ERROR_NO_DOUBLE_DIAMOND_CONF = 197, // 没有双倍送钻石配置
    USER_ERROR_HAD_GOT_DOUBLE_DIAMOND_REWARD = 198, // 已经领取双倍钻石奖励


    USER_ERROR_INVALID_MSG_SIZE = 200, // 无效的消息包大小
    USER_ERROR_NO_GUILD = 201, // 没有这个公会
    USER_ERROR_NO_GUILD_CHAIRMAN = 202, // 该公会没有会长
    USER_ERROR_INVALID_GUILD_BASIC_CONF = 203, // 无效的公会配置
    USER_ERROR_GUILD_NAME_EXIST = 204, // 公会名称已存在
    USER_ERROR_USER_ALREADY_IN_GUILD = 205, // 玩家已经加入了公会
    USER_ERROR_APPLY_JOIN_USER_COUNT_REACH_MAX = 206, // 入会申请列表中的用户数已经达到最大值
    USER_ERROR_ONLY_CHAIRMAN_CAN_PROCESS_APPLY = 207, // 只有会长可以处理申请
    USER_ERROR_NOT_IN_APPLY_GUILD_LIST = 208, // 你不在这个公会的申请列表中
    USER_ERROR_NO_PRIVILEGE_UP_TITLE = 209, // 没有权力升级
    USER_ERROR_NO_PRIVILEGE_DOWN_TITLE = 210, // 没有权力降职
    USER_ERROR_NO_PRIVILEGE_KICK_OUT_FROM_GUILD = 211, // 没有权力把某个公会成员踢出公会
    USER_ERROR_NO_PRIVILEGE_EDIT_GUILD_INFO = 212, // 没有权力编辑公会信息
    USER_ERROR_CHAIRMAN_CANNOT_QUIT_GUILD = 213, // 会长不能退出公会
    USER_ERROR_USER_NOT_IN_GUILD = 214, // 玩家不在公会中
    USER_ERROR_MGR_GUILD_TYPE_INVALID = 215, // 管理公会类型不合法
    USER_ERROR_CANNOT_REJOIN_GUILD_FOR_TOO_SHORT_INTERVAL = 216, // 玩家距离上次离开同一公会时间太短（少于1天）,不能重新加入该公会
    USER_ERROR_NO_AVAILABLE_DONATE_TIMES = 217, // 没有可用的捐赠次数
    USER_ERROR_GUILD_BOSS_DEAD = 218, // 公会boss已死亡
    USER_ERROR_NO_ATK_GUILD_BOSS_NUM = 219, // 没有进攻公会boss的次数
    USER_ERROR_INIT_GUILD_BOSS_TEAM_FAIL = 220, // 创建公会boss的队伍失败
    USER_ERROR_MEMBER_CANNOT_SEE_APPLY_LIST = 221, // 成员不能查看公会申请列表
    USER_ERROR_FIGHT_ERROR = 222, // 战斗出现错误
    USER_ERROR_GUILD_DROP_LOOT_CONF_ERROR = 223, // 公会打宝配置不合法
    USER_ERROR_CREATE_GUILD_BOSS_FAIL = 224, // 创建公会boss失败
    USER_ERROR_ATK_GUILD_BOSS_USER_CAMP_TEAM_INVALID = 225, // 玩家攻击公会boss时的阵型无效
    USER_ERROR_CANNOT_KICK_OUT_SELF_FROM_GUILD = 226, // 不能把自己从公会中T出来
    USER_ERROR_INVALID_GUILD_BOSS_DAMAGE_REWARD_CONF = 227, // 无效的公会战奖励配置，暂时用于奖励被趴时的反馈
    USER_ERROR_INVALID_GUILD_BOSS_CONF = 228, // 无效的公会怪物配置
    USER_ERROR_GUILD_BOSS_DAMAGE_NOT_ENOUGH = 229, // 公会怪物累计伤害量不足
    USER_ERROR_GUILD_LEVEL_NOT_ENOUGH = 230, // 玩家公会等级不足
    USER_ERROR_GUILD_BOSS_DAMAGE_REWARD_HAD_GOT = 231, // 公会怪物伤害量奖励已经领取
    USER_ERROR_GUILD_SHOP_CONF = 232, // 无效的公会商品配置
    USER_ERROR_NO_GUILD_COIN = 233, // 公会币不足
    USER_ERROR_NO_GUILD_DROP = 234, // 公会未开启打宝接口
    USER_ERROR_NOT_IN_GUILD_DROP_QUEUE = 235, // 没有排做做会打宝队列中
    USER_ERROR_GUILD_DROP_AMOUNT_ZERO = 236, // 没有公会打宝的次数
    USER_ERROR_ALREADY_IN_GUILD_DROP_QUEUE = 237, // 已经在公会打宝队列中
    USER_ERROR_GUILD_MEMBER_NUM_REACH_MAX = 238, // 公会成员人数已达到最大
    USER_ERROR_ONLY_CHAIRMAN_HAS_PRIVILEGE = 239, // 只有会长具有该权限
    USER_ERROR_BUY_ATKBOSS_COUNT_REACH_MAX = 240, // 购买攻击boss的次数已达到上限
    USER_ERROR_NO_LAST_WEEK_ATKBOSS_RANK = 241, // 没有上周攻击boss伤害排名
    USER_ERROR_HAD_GOT_LAST_WEEK_ATKBOSS_RANK_REWARD = 242, // 已经领取上周攻击boss伤害排名奖励
    USER_ERROR_INVALID_LAST_WEEK_ATKBOSS_RANK_REWARD_CONF = 243, // 无效的上周攻击boss伤害排名奖励配置
    USER_ERROR_ATKBOSS_COUNT_IS_FULL = 244, // 攻击boss次数已满
    USER_ERROR_ALREADY_APPLY_JOIN_SAME_GUILD = 245, // 已经申请了本公会
    USER_ERROR_GUILD_VICECHAIRMAN_REACH_MAX_NUM = 246,		//公会副会长数量已达限制
    USER_ERROR_GUILD_DAY_ADD_MEMBER_NUM_REACH_MAX=247,		// 公会今日添加成员数量已达限制
    USER_ERROR_NOT_REACH_GUILD_OPEN_LEVEL = 248, // 没有达到公会开启等级
    USER_ERROR_NEED_NORMAL_WEEK_VIP = 251, // 需要购买周卡才能进行改操作
    /// <summary>
    /// Declared out of numeric order; its place in the list does not change its value, and no other
    /// member here is 199, so nothing collides.
    /// </summary>
    USER_ERROR_NO_WEEKEND_CHARGE_CONF = 199,
    USER_ERROR_HAD_GOT_WEEKEND_CHARGE_REWARD = 252,
    USER_ERROR_NOT_REACH_TIME_GET_WEEKEND_CHARGE_REWARD_ = 253,
    USER_ERROR_WEEKEND_CHARGE_CONF_INVALID = 254,	     //无效的周末充值配置
    /// <summary>
    /// Has no explicit value, so it is the previous member plus one: 254 + 1 = 255. The eight
    /// members after it follow on as 256 to 263, ending at USER_ERROR_MAX_EXPLORE_POINT = 263
    /// before the explicit 270. Inserting or reordering a line in this run renumbers everything
    /// below it up to that 270.
    /// </summary>
    USER_ERROR_WEEK_MONTH_NOT_FULL_CHARGE_1,		// vip已过期，没充够值
    USER_ERROR_WEEK_MONTH_NOT_FULL_CHARGE_2,		// vip未过期，没充够值
    USER_ERROR_WEEK_MONTH_NOT_FULL_CHARGE_3,		// 精英VIP100过期，没充够值
    USER_ERROR_NOT_ENOUGH_STAR,				// 玩家星数不够
    USER_ERROR_NOT_ENOUGH_SHILIANTIMES,			// 玩家试炼次数不够
    USER_ERROR_NOT_ENOUGH_AP,			            // 玩家探索点不够
    USER_ERROR_NOT_SHILIANMOPUP,				//玩家关卡失败 不能扫荡
    USER_ERROR_NOT_BUY_EXPLORE_POINT,				// 不能购买探索点
    USER_ERROR_MAX_EXPLORE_POINT,				// 购买的探索点大于上限
    USER_ERROR_ACTIVATE_GIFT_CODE_FAIL = 270, // 升级礼包码失败
    USER_ERROR_QUERY_ACTIV_ITEM_FAIL = 271, // 领取全服奖励失败
    USER_ERROR_NO_GOODS_EXCHANGE_CONF = 355, // 没有找到兑换配置
    USER_ERROR_NO_REMAIN_GOODS_EXCHANGE_COUNT = 356, // 剩余可兑换次数不足
    USER_ERROR_RES_NOT_ENOUGH = 357, // 兑换资源不足
    USER_ERROR_NOT_ENOUGH_ITEM_BOX_AMOUNT = 358, // 宝箱数量不足
    USER_ERROR_INVALID_ITEM_BOX_CONF = 359, // 无效的宝箱配置

    USER_ERROR_INCREASE_CARD_DEGREE_LEVEL_NOT_ENOUGH = 370,
    USER_ERROR_EXPLORE_POINT_NOT_ENOUGH = 378,
    USER_ERROR_REACH_MAX_BUY_SHILIAN_COUNT = 379,
    USER_ERROR_LOGIN_SIGN_DAY_ERROR = 390, // 签到天数不合法
    USER_ERROR_LOGIN_SIGN_REPICK_DAY_REWARD = 391, // 今天已经领取过非补签奖励
    USER_ERROR_LOGIN_SIGN_CONF_ERROR = 392, // 不存在的每月签到配置
    USER_ERROR_DREAMLAND_BASIC_CONF_ERROR = 400,
    USER_ERROR_DREAMLAND_TEAM_CONF_ERROR = 401,
    USER_ERROR_DREAMLAND_BOSS_IS_LIVE = 402,
    USER_ERROR_DREAMLAND_BOSSGROUP_NOT_SAME = 403,
    USER_ERROR_DREAMLAND_BOSS_NOT_LIVE = 404,
    USER_ERROR_DREAMLAND_INIT_BOSS_TEAM = 405,
    USER_ERROR_DREAMLAND_CANNOT_OPEN_BOX = 406,
    USER_ERROR_DREAMLAND_NOT_ENOUGH_STAR = 407,
    USER_ERROR_DREAMLAND_SHOP_CONF_ERROR = 408,
    USER_ERROR_CANNOT_FRESH_SHOP = 409,
    USER_ERROR_DREAMLAND_EXPLORE_END = 410,
    USER_ERROR_NO_DREAMLAND_RANK = 412, // 梦境排行
    USER_ERROR_HAD_GOT_DREAMLAND_RANK_REWARD = 413, // 已经领取梦境奖励
    USER_ERROR_SHENQI_BASIC_CONF_ERROR = 420,
    USER_ERROR_SHENQI_HAD_ENABLE = 421,
    USER_ERROR_SHENQI_NOT_ENABLE = 422,
    USER_ERROR_SHENQI_CHIP_NOT_ENOUGH = 423,
    USER_ERROR_SHENQI_TUPO_REACH_MAX = 424,
    USER_ERROR_SHENQI_LEVELUP_CONF_ERROR = 425,
    USER_ERROR_SHOULD_HAD_THIS_CARD_BEFORE = 426,
    USER_ERROR_SHENQI_LEVEL_REACH_MAX = 427,
    // Codes read by the cool-down, chip, feat and VIP-box replies (ClientProtocolMgr.FeatsAndFragments.cs); numbers
    // from 500 up, which no code above uses. The guild and shop pushes there treat SUCCESS apart from 0.
    SUCCESS = 516,
    /// <summary>
    /// Every code from here to 515 is set by hand, so listing them after SUCCESS does not shift
    /// their numbers.
    /// </summary>
    USER_ERROR_NO_ENOUTH_DIAMOND = 500,
    USER_ERROR_ALREADY_COOLDOWN = 501,
    USER_ERROR_CHIPNUM_NEXTLVL = 502,
    USER_ERROR_FEAT_NOT_ENOUGH = 503,
    USER_ERROR_FEAT_BAG_FULL = 504,
    USER_ERROR_FEAT_REWARD_GOT = 505,
    USER_ERROR_FEAT_CFG_WRONG = 506,
    USER_ERROR_FEAT_PLAYER_NOT_EXIST = 507,
    USER_ERROR_FEAT_REWARD_TODAY = 508,
    USER_ERROR_FEAT_PLAYER_NOT_IN_RANK = 509,
    USER_ERROR_FEAT_SHOP_LACK = 510,
    USER_ERROR_NOHORNOR = 511,
    USER_ERROR_VIP_NOT_ENOUGH = 512,
    USER_ERROR_VIP_GOT = 513,
    USER_ERROR_VIP_BOX_FULL = 514,
    USER_ERROR_VIP_HAVE_BOUGHT_ONE_SESSION = 515,
};
    

/// <summary>
/// A separate numbering from ERROR_CODE, so the same integer means different things in each: 2 is
/// USER_ERROR_NOSUPPORT there and a camp-card failure here.
/// </summary>
public enum EUserSaleCardError
{
    USER_SALE_SUCCESS           = 0,    // 操作成功
    USER_SALE_ERROR_LIST_CARD_INVALID = 1,    // 传入的卡牌列表为空
    USER_SALE_ERROR_LIST_CAMP_CARD = 2,    // 原子卡为空
    USER_SALE_ERROR_SERVER      = 3     // 服务器出错
}

/// <summary>
/// Codes 0 to 2 carry the same meanings as in EUserSaleCardError, but 3 differs: a server error
/// there, a missing evolve card here. A raw value must be read against the right enum.
/// </summary>
public enum EUserStrongCardError
{
    USER_STRONG_SUCCESS = 0,	// 成功
    USER_STRONG_ERROR_LIST_CARD_INVALID = 1,	// 传入的卡牌列表为空
    USER_STRONG_ERROR_LIST_CAMP_CARD = 2,	// 原子卡为空
    USER_STRONG_ERROR_LIST_STRONG_CARD = 3,	// 进化卡为空
    USER_STRONG_ERROR_STRONG_CARD_INVALID = 4,	// 进化卡ID与传入的卡牌ID不匹配
    USER_STRONG_ERROR_SERVER = 5,	// 服务器出错
    USER_STRONG_ERROR_GOLD = 6, // 钱币不够
};


/// <summary>
/// Values run 0 to 5 in the order declared; a stored currency number maps back only through these
/// exact values.
/// </summary>
public enum EnumGameCurrencyType
{
    Gold = 0,	// 金币
    YuanBao = 1,	// 元宝
    XiangMoLing = 2,	// 降妖令
    IPrestige = 3,	// 声望值
    JiangHun = 4,	// 将魂值
    FaBaoJinHua = 5,	// 法宝进化令
}
/// <summary>
/// Only eNoHelp is set explicitly; the rest count up to give eHelped = 1, eRewarded = 2 and
/// eNoReward = 3.
/// </summary>
public enum EventBoxHelpState
{
    eNoHelp = 0,
    eHelped,
    eRewarded,
    eNoReward
}

/// <summary>
/// No explicit values, so eRecord = 0, eToHelp = 1 and eToGet = 2; reordering the names changes
/// their numbers.
/// </summary>
public enum EventBoxOpState
{
    eRecord,  eToHelp, eToGet
}
public enum EventBoxState
{
    eClosed = 0,
    eOpened
};

/// <summary>
/// Starts at 1, so eSilver = 2 and eGold = 3, the same numbering GSAckBuyMoonBox.type describes.
/// The default value 0 is not a member.
/// </summary>
public enum EventBoxType
{
    eCopper = 1,
    eSilver,
    eGold,
};

/// <summary>
/// All four values are explicit, so reordering the lines leaves the numbers unchanged.
/// </summary>
public enum EventMonsterState
{
    eUnDefeated = 0,
    eDefeated   = 1,
    eEscaped    = 2,
    eAttacked   = 3 //已被攻击
};
/// <summary>
/// eNull = 0 and eExplore = 1, so a default-initialised field reads as eNull.
/// </summary>
public enum EventProcMsgResult
{
    eNull,
    eExplore,
};

/// <summary>
/// Starts at 1, so the last member, eCWS_Yao, is 4. These values share the eCWS_ prefix with
/// ExchangeWndStatus but are a distinct type, so eCWS_Ren and eCWS_CHIP are both 1 without
/// conflict.
/// </summary>
public enum ExchangeCHIPStatus
{
    eCWS_Ren = 1,
    eCWS_Xian = 2,
    eCWS_Fo = 3,
    eCWS_Yao,
};

public enum ExchangeWndStatus
{
    eCWS_HANDSTAR = 0,
    eCWS_CHIP = 1,
    eCWS_SHOP = 2,
};
/// <summary>
/// Numbers follow declaration order from 0 to 11: eEnd is 2, the pre-op stages 3 to 5, eCheckOp 6,
/// the post-op stages 7 to 9, eOvering 10 and eOver 11. Any numeric range check over stages must
/// allow for eEnd sitting at 2.
/// </summary>
public enum ExploreEventStage
{
    eNull = 0,
    eExploring,//探索中
    eEnd,
    eBeginPreOp, //开始探索前，给玩家显示需要的信息,eExploreEventStageBeginPreOp
    ePreOpIng,   //探索前操作ing,eExploreEventStagePreOpIng
    eEndPreOp,    //待探索  //eExploreEventStagePreOpEnd
    eCheckOp,  //待该事件进行的决定(是否进行/开箱子等)
    eBeginPostOp, //eExploreEventStageBeginPostOp
    ePostOpIng, //eExploreEventStagePostOpIng
    eEndPostOp,  //eExploreEventStagePostOpEnd
    eOvering, //进度条增加到下一段中
    eOver,  //事件结束。eExploreEventStageOver
};

/// <summary>
/// Numbering runs 1 to 15, then resumes at 100; 102 has no member. A raw value of 0 or 102 casts to
/// an unnamed value.
/// </summary>
public enum ExploreEventType
{
	eNormal = 1,
	eDebris = 2,
	eFriend = 3,
	eContest = 4,
	eCopperBox = 5,
	eMonster  = 6,
	eSilverBox = 7,
	eGoldBox = 8,
	eMonsterEx = 9,
	eExplore = 10,
	eShow = 11,
    eContestPost = 12,
    eMonsterNormal = 13,    // 偶遇普通怪
    eMonsterEncounter = 14,   //遇到怪物
    eMonsterEncounter_FromPanel = 15, // 从面板点击怪物，
    eClimbTower = 100,  // 爬塔
    eAutoExplore = 101, // 扫荡？
    eAccessory = 103, // 装备材料 
    eDreamLand = 104, // 副本，偷钱
    eFriendDreamLand = 105, // a friend's dream land: no buttons of its own
};

/// <summary>
/// eNull is 7 rather than 0, so a default-initialised ExploreParam reads as eNormal, not eNull.
/// </summary>
public enum ExploreParam
{
    eNormal = 0,
    eSilverToGold = 1,
    eContestReturn = 2,
    eMonsterReturn = 3,
    eEncounterMonster_FromExplore = 4,
    eEncounterMonster_FromInfoPanel = 5,
    eMonster_FromInfoPanel_BackToExplore = 6,
    eNull = 7,
}

/// <summary>
/// eRun is 0, eIdle 1 and eNull 2, so the default value is eRun.
/// </summary>
public enum ExplorePetAnim
{
	eRun = 0,
	eIdle,
    eNull
};

/// <summary>
/// eCenter = 0, eLeft = 1, eRight = 2; the default is eCenter.
/// </summary>
public enum ExploreSpawnType
{
	eCenter = 0,
	eLeft,  
	eRight
};
    
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ExploreStepStateData
{
/// <summary>
/// With Pack = 1 the record is 9 bytes: two UInt32 fields (8) plus the one-byte state. A state
/// outside 0 to 2 still fits the byte but has no meaning listed.
/// </summary>
public uint		ui32ExploreID;
public uint		ui32Step;
public byte		state;		// 0:已探索，1:等待探索，2:需要阻塞等待用户点击决定去留
};


public enum FeatEnum
{
    /// <summary>
    /// Values 0 to 3 in order: Feat, Rank, Reward, Shop.
    /// </summary>
    Feat = 0,
    Rank,
    Reward,
    Shop
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct FeatRankInfo
{
    /// <summary>
    /// Pack = 1 and the default Ansi character set make this record 81 bytes: userID 4, name buffer
    /// 64, featRank 4, level 1, teamLevel 4, feat 4.
    /// </summary>
    public UInt32 userID;
    /// <summary>
    /// ByValTStr reserves a fixed 64-character buffer. When marshalling out, a longer name is cut
    /// to 63 characters plus a terminating null, and a shorter one is padded.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string userName;
    public UInt32 featRank;
    public byte level;
    public UInt32 teamLevel;
    public UInt32 feat;
}

/// <summary>
/// The failures carry the same names as ERROR_CODE members 91 to 94 but are numbered 1 to 4, so
/// converting between the two needs an explicit mapping, not a cast.
/// </summary>
public enum FeatRankRewardEnum
{
    GOT_SUCCESS = 0,			// 成功
    FEAT_RANK_REWARD_HAS_GOT = 1,   // 功勋排行奖励已经领取
    FEAT_RANK_REWARD_NOT_EXIST = 2, // 没有昨日功勋排行01
    FEAT_RANK_REWARD_RULEID_INVALID = 3, // 功勋排行奖励ruleID无效
    RANK_REWARD_CONF_INVALID = 4     // 功勋排行奖励配置无效
}

/// <summary>
/// Its members share names with ERROR_CODE 95 to 98 but are numbered 1 to 4, so the same offset
/// rule applies as for FeatRankRewardEnum.
/// </summary>
public enum FeatShopBuyGoodsEnum
{
    USER_ERROR_SUCCESS = 0,			// 成功
    FEAT_SHOP_GOODS_ITEM_NOT_EXIT = 1,	           // 功勋商店购买的物品不存在
    FEAT_SHOP_GOODS_RANK_INVALID = 2,	// 功勋商店购买物品的名次无效
    FEAT_SHOP_GOODS_FORGE_NOT_ENOUGH = 3,  // 功勋商店购买物品时玩家功勋不足
    ERROR_REWARD_RULEID_INVALID = 4 // 功勋排行奖励ruleID无效
}

/// <summary>
/// Values count from FNS_ERROR = 0 up to FNS_DONE = 4, so a zero-filled state reads as an error.
/// </summary>
public enum FlowNodeState
{
	FNS_ERROR=0, //错误
	FNS_SLEEP, //休眠
	FNS_BlOCK, //阻塞
	FNS_ACTIVE, //激活
	FNS_DONE  //完成
};

/// <summary>
/// FNT_LOGIC = 0 through FNT_TASK = 3 in declaration order.
/// </summary>
public enum FlowNodeType
{
	FNT_LOGIC=0, //内部逻辑提供的检测结果
	FNT_TRIGGER, //玩家触发的
	FNT_UI, //UI触发的
	FNT_TASK //任务
};

/// <summary>
/// Pairs a pass/fail flag with an integer result. It has no StructLayout Pack = 1 attribute, so its
/// layout uses default packing unlike the message records here.
/// </summary>
public struct FlowNodeResult
{
	public bool m_bResult;

	public int m_iVarResult;

};

/***********************************************************/
//! 功能:试炼界面试炼任务条配置

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct FuBenRowAttrConf
{
    /// <summary>
    /// With Pack = 1 the record is 152 bytes: two UInt32 fields (8), the 128-character title (128)
    /// and four UInt32 fields (16).
    /// </summary>
    public UInt32 SmallThisId;            // 副本挑战编号
    public UInt32 CardID; // 卡片ID（控制限制需要打败的卡牌） 
    /// <summary>
    /// A fixed 128-character buffer; a longer title is cut to 127 characters plus a null when
    /// marshalled.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    public string SmallTitle;		// 任务描述
    public UInt32 playerlevel;	// 玩家等级（必须控制）
    public UInt32 VIP;			// VIP等级（必须控制）
    public UInt32 score;					// 必须达成的活跃度
    public UInt32 SmallAwardCount;        // 奖励阶段要领取的奖励
};


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckATKGuildBossMsg
{
    /// <summary>
    /// With no padding, the one-byte flag is followed directly by three UInt32 fields, so the body
    /// after the header is 13 bytes.
    /// </summary>
    public TMsgNote msgNote;
    public byte m_winFlag; // 战斗结果，1 攻击方赢，0 攻击方输
    public UInt32 m_GuildCoin; // 攻击方公会贡献
    public UInt32 m_GuildContribution; // 攻击方玩家公会贡献
    public UInt32 m_Gold; // 攻击方金币
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckApplyJoinGuildMsg
{
    /// <summary>
    /// Two UInt32 fields give 8 bytes after the header.
    /// </summary>
    public TMsgNote msgNote;
    public UInt32 m_guildID; // 公会ID
    public UInt32 m_needGateID; // 需要过的关卡
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckBuyExporePoint
{
    public TMsgNote msgNote;
    /// <summary>
    /// A single UInt32, so the body after the header is 4 bytes.
    /// </summary>
    public UInt32 uExploreTimes;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct GSAckBuyFeatShopGoods
{
    /// <summary>
    /// Carries nothing beyond the header, so any result this reply reports is read from TMsgNote
    /// alone.
    /// </summary>
    public TMsgNote msgNote;
}


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckBuyGuildATKBossCountMsg
{
    public TMsgNote msgNote;
    /// <summary>
    /// One UInt32 after the header, 4 bytes in all.
    /// </summary>
    public UInt32 m_num; // 购买次数
}

// 购买公会商品成功消息
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckBuyGuildShopItemMsg
{
    public TMsgNote msgNote;
    /// <summary>
    /// Only the item identifier follows the header, as a 4-byte UInt32.
    /// </summary>
    public UInt32 m_itemID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckBuyMoonBox
{
    public TMsgNote msgNote;
    /// <summary>
    /// Stored as a four-byte UInt32 even though only 1 to 3 are described, so it cannot be read as
    /// a one-byte field.
    /// </summary>
    public UInt32 type; // 宝箱类型1铜宝箱,2银宝箱,3金宝箱
    public UInt32 num; // 宝箱数量
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct GSAckBuyVipBox
{
    /// <summary>
    /// Header only; the outcome is carried entirely by TMsgNote.
    /// </summary>
    public TMsgNote msgNote;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct GSAckCanBuyWeekMonthVip
{
    public TMsgNote msgNote;
    /// <summary>
    /// vipType and servTime are each 4 bytes, so 8 bytes follow the header.
    /// </summary>
    public UInt32 vipType;
    public UInt32 servTime;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckCardGroups
{
    public TMsgNote msgNote;
    /// <summary>
    /// A single byte follows the header, so team indices are limited to 0 to 255.
    /// </summary>
    public byte NowChoseTeam;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckCheckRepeatedGuildNameMsg
{
    /// <summary>
    /// Header only; whether the name is repeated can only be read from TMsgNote.
    /// </summary>
    public TMsgNote msgNote;
}


// 创建公会成功消息
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckCreateGuildMsg
{
    public TMsgNote msgNote;
    /// <summary>
    /// A single 4-byte guild ID follows the header.
    /// </summary>
    public UInt32 m_guildID; // 公会ID
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct GSAckDoActivity
{
    public TMsgNote msgNote;
    /// <summary>
    /// Two UInt32 fields, 8 bytes after the header.
    /// </summary>
    public UInt32 actiType;				//活动类型
    public UInt32 seqID;					//活动ID
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct GSAckDoTimePrize
{
    public TMsgNote msgNote; 			// 通用消息头										
    /// <summary>
    /// With Pack = 1 the four-byte awardCount starts immediately after this byte, with no alignment
    /// gap.
    /// </summary>
    public byte prizeID; // 操作类型,目前只有 DOUBLE_REWARD 一种类型
    public UInt32 awardCount; // 是否领取奖励成功
};

// 捐赠公会成功消息
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckDonateGuildMsg
{
    /// <summary>
    /// Header only; nothing beyond TMsgNote is read for a donation reply.
    /// </summary>
    public TMsgNote msgNote;
}


[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct GSAckDrawFeatRankRewardYesterday
{
    /// <summary>
    /// Header only; nothing beyond TMsgNote is read for this reward reply.
    /// </summary>
    public TMsgNote msgNote;
}

//梦幻之地卡牌试炼怪属性
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckDreamlandBoss
{
	/// <summary>
	/// No TMsgNote header opens this record; it is seven UInt32 fields, 28 bytes with Pack = 1.
	/// m_isLive is a full four-byte value rather than a byte flag.
	/// </summary>
	public UInt32 m_cardDBID;//卡牌DBID
	public UInt32 m_isLive;//卡牌是否存活
	public UInt32 m_HP;//卡牌HP
	public UInt32 m_maxHP;//卡牌HP上限
	public UInt32 m_ATK;//卡牌攻击
	public UInt32 m_level;//卡牌等级
	public UInt32 m_fightScore; // 战力
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckEditGuildInfoMsg
{
    /// <summary>
    /// Header only; nothing beyond TMsgNote is read for an edit reply.
    /// </summary>
    public TMsgNote msgNote;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckFreshTurnTable
{
    public TMsgNote msgNote;
    /// <summary>
    /// With Pack = 1 the body is 5 bytes: the 4-byte activity ID, then the one-byte free-times
    /// counter.
    /// </summary>
    public UInt32       actID;           // 大字转换活动ID
    /// <summary>
    /// A byte, so the remaining free refreshes can range from 0 to 255 only.
    /// </summary>
    public byte 	    mFreeTimes;		// 刷新大转盘剩余的免费次数,ByteNum
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct GSAckGetContinuousChargeStatus
{
    /// <summary>
    /// Three UInt32 fields give 12 bytes after the header. m_state uses the 0 to 2 meanings listed
    /// beside it.
    /// </summary>
    public TMsgNote msgNote;
    public UInt32 continuousChargeCnt; // 当前可领取的连续充值天数
    public UInt32 m_state; // 0 今日充值 1 今日充值未领取 2 今日充值已领取 
    public UInt32 continuousChargeValue; // 连续充值的累充值
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct GSAckGetFeatRank
{
    public TMsgNote msgNote;
    /// <summary>
    /// Three single bytes follow the header, so the rank count is limited to 0 to 255 players.
    /// </summary>
    public byte charID; // 请求用户
    public byte rankFlag; // 区分今日还是昨日，1昨日，0今日
    public byte count; // 排名榜上的玩家总数
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct GSAckGetFeatReward
{
    public TMsgNote msgNote;
    /// <summary>
    /// A UInt16, so the box count ranges from 0 to 65535 and takes 2 bytes.
    /// </summary>
    public UInt16 usShortNum; // 功勋宝箱数量
}


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSAckGetGuildBossTeamMsg
{
    public TMsgNote msgNote;
    /// <summary>
    /// The 4-byte boss ID is followed directly by a one-byte status, 5 bytes after the header.
    /// </summary>
    public UInt32 m_bossID;
    public byte m_bossStatus;
}
