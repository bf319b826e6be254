/*
 * Gives each role attribute a numeric code. Every member sets its value explicitly, so the numbers
 * stay fixed even if members are reordered. The codes are not contiguous: 79, 92, 93, 99, 101 and
 * 102, among others, have no member.
 */
using UnityEngine;

//角色属性枚举
internal enum RoleAttrType
{
    RA_NONE = 0,
    RA_ROLEID = 1,
    RA_PICID = 2,
    RA_DIAMOND = 3,
    RA_GOLD = 4,
    RA_SEX = 5,
    RA_EXP = 6,
    RA_LEVEL = 7,
    RA_LOGOUT_TIME = 8,
    RA_VIP_EXP = 9,
    RA_VIP_LEVEL = 10,
    RA_AP = 11,
    RA_AP_ITEM_NUM = 12,
    RA_AP_BUY_NUM = 13,
    RA_COST_CURRENT = 14,
    RA_COST_MAX = 15,
    RA_GOLD_EGG = 16,
    RA_SILVER_EGG = 17,
    RA_COPPER_EGG = 18,
    RA_EGG_POINT = 19,
    RA_SILVER_ROB_TIMES = 20,
    RA_CAPTAIN_CARD_ID = 21,
    /// <summary>
    /// BEGIN = 22 and END = 34 only mark the ends of a span. The 11 codes from 23 to 33 between
    /// them have no members of their own.
    /// </summary>
    RA_LOCATION_CARD_ID_BEGIN = 22,
    RA_LOCATION_CARD_ID_END = 34,
    RA_SILVER_ELEMS = 35,
    RA_HASOPENED_GOLDEGG_NUM = 36,
    RA_HASOPENED_SILVEREGG_NUM = 37,
    RA_HASOPENED_COPPEREGG_NUM = 38,
    RA_TOTAL_FAME_POINT = 39,
    RA_MODIFY_PLAYER_NAME_NUM = 40,
    RA_REMAIN_PAID_DIAMOND = 41,
    RA_GUIDE_ID = 42,
    RA_COOLING_TIME = 43,
    RA_OPEN_COPPER_BOX_NUM = 44,
    RA_OPEN_SILVER_BOX_NUM = 45,
    RA_OPEN_GOLD_BOX_NUM = 46,
    RA_MONSTER_KILL_NUM = 47,
    RA_ADVMONSTER_KILL_NUM = 48,
    RA_HASGOT_FRIENDNUM_FAME = 49,
    RA_HASGOT_COSTMAX_FAME = 50,
    RA_LAST_SIGN_DATE = 51,
    RA_SIGN_NUM = 52,
    RA_STAR_COUNT = 53,
    RA_VIP_COST_MAX = 54,
    RA_FAME_COST_MAX = 55,
    RA_GM_LEVEL = 56,
    RA_FRIEND_NUM = 57,
    RA_FRIEND_NUM_MAX = 58,
    RA_COOLING_FLAG = 59,
    RA_COOLING_STARTTIME = 60,
    RA_EGG_BADLUCK_TIMES = 61,
    RA_CREATE_TIME = 62,
    RA_LAST_DEL_FRIEND_DATE = 63,
    RA_DEL_FRIEND_NUM = 64,
    RA_PUSH_MASK = 65,
    RA_STAR_TOTAL = 66,
    RA_OFFLINE_MAILID = 67,
    RA_PVE_FAIL_COUNT = 68,
    RA_RANKPVP_CDEND_TIME = 69,
    RA_RANKPVP_BUY_COUNT = 70,
    RA_RANKPVP_TODAY_COUNT = 71,
    RA_LAST_FEAT_REWARD_TIME = 72,
    RA_FEAT_REWARD = 73,
    RA_PRESTIGE = 74,
    RA_KILL_MONS_FORGE = 75,
    RA_SCROLL_COUNT = 76,
    RA_MOP_UP_COUNT = 77,
    RA_BUY_ENERGY = 78,
    /// <summary>
    /// The numbering jumps from 78 to 80 here. Any new member needs an explicit unused value,
    /// because an implicit one is the previous value plus one and can collide with a later explicit
    /// value.
    /// </summary>
    RA_EQUIP_CHIPS_COUNT = 80,
    RA_STONE_GENERAL = 81,
    RA_STONE_ADVANCED = 82,
    RA_STONE_SUPER = 83,
    RA_CRYSTAL_GREEN = 84,
    RA_CRYSTAL_BLUE = 85,
    RA_CRYSTAL_PURPLE = 86,
    RA_CRYSTAL_GOLD = 87,
    RA_WEEK_VIP = 88,
    RA_MONTH_VIP = 89,
    RA_WEEKVIPTIME = 90,
    RA_MONTHVIPTIME = 91,
    RA_EQUIP_DISTILLATE = 94,
    RA_CARD_SOUL = 95,
    RA_MYSTICAL_SHOP_TOKEN = 96,
    RA_MYSTICAL_FRESH_COUNT = 97,
    RA_BUY_MOPUP_COUNT = 98,
    RA_EACHDAY_EXPORE_CNT = 100,
    /// <summary>
    /// RA_WEEK_VIP_TIME = 103 is a separate code from RA_WEEKVIPTIME = 90, despite the similar
    /// names.
    /// </summary>
    RA_WEEK_VIP_TIME = 103,
    RA_PHONE_GIFT = 108,
    RA_TeamChose_Index = 112,
    RA_EXPLORE_POINT = 119,
    RA_DRAW_CARD_TICKET_GOLD = 123,  // 点金手卷兑换券
    RA_GOLD_DRAW_CARD_COUNT = 124 //point count
};
