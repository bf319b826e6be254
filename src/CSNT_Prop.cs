/*
 * Declares fixed-layout records and enumerations for game data handled as raw bytes: card state,
 * card groups, dungeon, charge, shop and upgrade configuration rows, and the result and error
 * codes of equipment, identify, PVP and prestige operations. Every struct uses sequential layout
 * with Pack = 1, so fields sit back to back with no padding and a struct's size is the plain sum
 * of its field sizes. That lets a byte buffer map onto a struct field by field, in declaration
 * order. Strings are fixed inline ByValTStr buffers, so they take a constant number of bytes
 * whatever their text. Enums with explicit values keep those numbers even if members are
 * reordered.
 */
using System;
using System.Runtime.InteropServices;

//------------------Card.tab字段的结构体------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Card
{
	/// <summary>
	/// With Pack = 1 the record is 29 bytes: 8 for this ID, 4 for the original ID, 1 for the level
	/// byte, then four 4-byte counters. Default packing would add padding after m_uLv and move
	/// every later field's offset.
	/// </summary>
	public UInt64 m_uCardID;            //唯一的ID卡片编号
	public UInt32 m_uOriginalID;        //是哪张卡片的ID
	public byte m_uLv;                  //等级
    public UInt32 m_uThroughNum;        //洗练次数
    public UInt32 m_uFirstSkillUpCount;   //第一个技能提升的次数--------统计技能引发的超级伤害
    public UInt32 m_uSecondSkillUpCount;  //第二个技能提升的次数
    public UInt32 m_uThirdSkillUpCount;   //第三个技能提升的次数
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CardGroups
{
    public UInt64 CaptainCardUUID;                //队长的ID
    /// <summary>
    /// The name is marshaled as a fixed inline buffer of 24 characters, ANSI by default for a
    /// struct, so the struct is 32 bytes. At most 23 characters survive marshaling because the last
    /// slot holds the terminator, and longer names are cut off.
    /// </summary>
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 24)]
    public string groupName;

};

// 卡片的进化信息
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CardOpenInfo
{
	/// <summary>
	/// Two UInt32 fields make an 8-byte row with no padding.
	/// </summary>
	public UInt32 seqID;
	public UInt32 openNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CliActiPropsInfo
{
    public UInt32 boxID;
    public UInt32 buyCount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CardHistoryHighestLevel
{
    public UInt32 cardDBID;
    public UInt32 level;
}
//====================================================================
//                           卡牌合成系统(TD客户端中的列表中数据格式)
//====================================================================
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CardSynthesisConf
{
    public UInt32   ID;             //ID
    public UInt32   ReactantType;   //合成类型
    public UInt32   NeedCardNum;    //需要的卡牌数
    public UInt32   NeedGoldNum;    //需要的金币数
    public UInt32   LootsID;        //产出掉落ID
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ChargeRowConf
{
    /// <summary>
    /// The five UInt32 fields give a 20-byte row.
    /// </summary>
    public UInt32   costparam1;   
    public UInt32   costparam2;
    public UInt32    costparam3;    
    public UInt32   times;
    public UInt32    Count;

};


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct DungenCofBigUint //副本 大的 정수형
{   
    public uint FubenID;
    public uint order;
    public uint timetype;
    public uint holdtime;
    public uint openday;
    public uint times;
    public uint pic;

    public uint fighttype;
    /// <summary>
    /// title and Note each take a fixed 128-byte slot, so the row is 296 bytes: eight uints (32),
    /// two strings (256) and two trailing uints (8). Each string keeps at most 127 characters after
    /// marshaling.
    /// </summary>
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 128)]
    public string title;
    [MarshalAsAttribute(UnmanagedType.ByValTStr, SizeConst = 128)]
    public string Note;
    public uint opentime;
    public uint BigAwwardLiCount;
}

//--------------每关卡的挑战次数

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct DayFightCountRow
{
    public uint fuBenID;//副本ID
    public uint fightCount;//挑战次数
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct DegreeCostConf
{
    public UInt32 rank;
    public UInt32 level;
    public UInt32 money;
    public UInt32 cardLevel;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CardDegreeLevelMsg
{
	/// <summary>
	/// The row is 62 consecutive UInt32 values, 248 bytes: two IDs, ten HP additions, ten ATK
	/// additions, ten Lv/Type/Value triples and ten suit IDs. The fields are matched by position,
	/// so inserting or reordering one shifts every later offset.
	/// </summary>
	public UInt32 ID;
	public UInt32 CardID;
	public UInt32 HPAdd1;
	public UInt32 HPAdd2;
	public UInt32 HPAdd3;
	public UInt32 HPAdd4;
	public UInt32 HPAdd5;
	public UInt32 HPAdd6;
	public UInt32 HPAdd7;
	public UInt32 HPAdd8;
	public UInt32 HPAdd9;
	public UInt32 HPAdd10;
	public UInt32 ATKAdd1;
	public UInt32 ATKAdd2;
	public UInt32 ATKAdd3;
	public UInt32 ATKAdd4;
	public UInt32 ATKAdd5;
	public UInt32 ATKAdd6;
	public UInt32 ATKAdd7;
	public UInt32 ATKAdd8;
	public UInt32 ATKAdd9;
	public UInt32 ATKAdd10;
	/// <summary>
	/// Each degree step is a Lv, Type, Value triple, and the ten triples follow one another in
	/// order 1 to 10.
	/// </summary>
	public UInt32 DegLv1;
	public UInt32 DegType1;
	public UInt32 DegValue1;
	public UInt32 DegLv2;
	public UInt32 DegType2;
	public UInt32 DegValue2;
	public UInt32 DegLv3;
	public UInt32 DegType3;
	public UInt32 DegValue3;
	public UInt32 DegLv4;
	public UInt32 DegType4;
	public UInt32 DegValue4;
	public UInt32 DegLv5;
	public UInt32 DegType5;
	public UInt32 DegValue5;
	public UInt32 DegLv6;
	public UInt32 DegType6;
	public UInt32 DegValue6;
	public UInt32 DegLv7;
	public UInt32 DegType7;
	public UInt32 DegValue7;
	public UInt32 DegLv8;
	public UInt32 DegType8;
	public UInt32 DegValue8;
	public UInt32 DegLv9;
	public UInt32 DegType9;
	public UInt32 DegValue9;
	public UInt32 DegLv10;
	public UInt32 DegType10;
	public UInt32 DegValue10;
	/// <summary>
	/// Suit IDs count from 0 to 9, while the groups above count from 1 to 10. Both still hold ten
	/// fields.
	/// </summary>
	public UInt32 SuitID0;
	public UInt32 SuitID1;
	public UInt32 SuitID2;
	public UInt32 SuitID3;
	public UInt32 SuitID4;
	public UInt32 SuitID5;
	public UInt32 SuitID6;
	public UInt32 SuitID7;
	public UInt32 SuitID8;
	public UInt32 SuitID9;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CardOrnamentPropertyMsg
{
	public UInt32	cardDBID;
	public UInt32	CardDegree;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct CardOrnamentItemMsg
{
	public UInt32 cardDBID;
    public UInt32 size;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct DreamlandShopRowConf
{
    public UInt32 ID;
}

/// <summary>
/// Members take the implicit values ALL = 0 through TOTAL = 5, so TOTAL equals the number of
/// channels listed before it. A new channel placed before TOTAL keeps that true.
/// </summary>
public enum ChatChannel
{
    ALL,
    WORLD,
    GUILD,
    SECRET,
    SYSTEM,
    TOTAL
}

public enum ChatSubtype
{
        //0..9 Reserved    //0-9小类型为聊天系统预留
    CHAT_SUBTYPE_NULL = 0,    //保留的为空的定义，系统的一般聊天都为这个值
    CHAT_SUBTYPE_GET_EGG = 1,    //挖到晶核
    CHAT_SUBTYPE_LOOT_MONSTER = 2,    //通过掉落表掉落的物品
    CHAT_SUBTYPE_RESERVED1 = 3,    //0.9小类型为聊天系统预留
    CHAT_SUBTYPE_RESERVED2 = 4,    //0.9小类型为聊天系统预留
    CHAT_SUBTYPE_RESERVED3 = 5,    //0.9小类型为聊天系统预留
    CHAT_SUBTYPE_RESERVED4 = 6,    //0.9小类型为聊天系统预留
    CHAT_SUBTYPE_RESERVED5 = 7,    //0.9小类型为聊天系统预留
    CHAT_SUBTYPE_RESERVED6 = 8,    //0.9小类型为聊天系统预留
    CHAT_SUBTYPE_RESERVED7 = 9,    //0.9小类型为聊天系统预留
        //其他系统预定义的小类型，只要大于10即可，无需在此预定义
    CHAT_SUBTYPE_DRAW = 11,  // draw notice (ClientProtocolMgr.HandleChatRespond)
    CHAT_SUBTYPE_WISH = 12,  // wish notice (ClientProtocolMgr.HandleChatRespond)
    CHAT_SUBTYPE_PVP_RANK_CHANGE = 100,  //排位赛排名变化
    CHAT_SUBTYPE_PVP_RANK_REWARD = 101,  //排位赛奖励
    CHAT_SUBTYPE_PVP_RANK_TOP1_ONLINE = 102, //排位赛排名镇第一
    /// <summary>
    /// Takes the implicit value 103, one past CHAT_SUBTYPE_PVP_RANK_TOP1_ONLINE.
    /// </summary>
    CHAT_SUBTYPE_MAX,
}

public enum ContestEventOp
{
    /// <summary>
    /// The values are implicit: eNormal = 0, ePost = 1.
    /// </summary>
    eNormal, //正常状态，但已报名
    ePost,  //报名成功，等待scene server分配
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct DrawCardLimitRowConf
{
    public UInt32 ID;
    public UInt32 DrawCountLimit;
    public UInt32 DrawCountLast;
}

public enum DrawFirstChargeFlag
{
    DRAW_FIRST_CHARGE_FLAG_CANNOT = 0,
    DRAW_FIRST_CHARGE_FLAG_CAN = 1,
    DRAW_FIRST_CHARGE_FLAG_HAVE_DREW = 2
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct DoubleDiamondInfo
{
    /// <summary>
    /// Both counters are single bytes, so each holds 0 to 255 and the struct is 2 bytes wide.
    /// </summary>
    public byte chargeCount;   //充值次数
    public byte gotCount;   //领取次数
}
/// <summary>
/// Declared internal, so this enum is visible only inside its own assembly. EPRIZETYPE_MAX equals
/// the count of prize types before it.
/// </summary>
internal enum EPrizeType
{
    EPRIZETYPE_DIAMOND=0,
    EPRIZETYPE_GOLD=1,
    EPRIZETYPE_EXP=2,
    EPRIZETYPE_MAX=3
}

public enum EGSTAckEquipBreakDownResType
{
    EEQUIP_BREAKDOWN_RESTYPE_OK = 0,
    EEQUIP_BREAKDOWN_RESTYPE_GOLD = 1,
    EEQUIP_BREAKDOWN_RESTYPE_DIAMOND = 2,
    EEQUIP_BREAKDOWN_RESTYPE_PUTON = 3,
    EEQUIP_BREAKDOWN_RESTYPE_NOTEXIST = 4,
    EEQUIP_BREAKDOWN_RESTYPE_ERROR = 5
};

public enum EGSTAckEquipLevelUpResType
{
    EEQUIP_LEVLEUP_RESTYPE_OK = 0,
    EEQUIP_LEVLEUP_RESTYPE_GOLD = 1,
    EEQUIP_LEVLEUP_RESTYPE_CHIP = 2,
    EEQUIP_LEVLEUP_RESTYPE_FULL = 3,
    EEQUIP_LEVLEUP_RESTYPE_NOTEXIST = 4,
    EEQUIP_LEVLEUP_RESTYPE_ERROR = 5
};

public enum EGSTAckIdentifyEquipResType
{
    EIDENTIFY_EQUIP_RESTYPE_OK = 0,             //重铸成功
    EIDENTIFY_EQUIP_RESTYPE_FAIL = 1,           //重铸失败
    EIDENTIFY_EQUIP_RESTYPE_STONE = 2,          //重铸石不足
    EIDENTIFY_EQUIP_RESTYPE_RESOURCE = 3,       //重铸材料不足
    EIDENTIFY_EQUIP_RESTYPE_ERROR = 4           //其他错误
}

public enum EPVPErr
{
    /// <summary>
    /// Codes run from 0 to 14 with explicit values and no gaps.
    /// </summary>
    ERR_RANKPVP_NULL = 0,
    ERR_RANKPVP_SELF = 1,
    ERR_RANKPVP_NO_RIGHT = 2,
    ERR_RANKPVP_NO_RANK = 3,
    ERR_RANKPVP_COUNTTIME = 4,
    ERR_RANKPVP_CD = 5,
    ERR_RANKPVP_NO_FREE_TIME = 6,
    ERR_RANKPVP_NO_YUANBAO = 7,
    ERR_RANKVP_REWARD_HAD_GET = 8,
    ERR_RANKVP_REWARD_NOT_EXIST = 9,
    ERR_RANKVP_REWARD_FAILED = 10,
    ERR_RANKVP_NOT_OPEN = 11,
    ERR_RANKVP_REWARD_LASTRANK = 12,
    ERR_RANKVP_MAX_BUY_COUNT = 13,		//购买次数达到上限
    ERR_RANKVP_REWARD_OUTRANK = 14,
}

public enum EBuyPrestigeItemErr 
{
    ERR_BUYPRESTIGE_ITEM_NULL = 0,
    ERR_BUYPRESTIGE_ITEM_NOT_EXIT = 1,
    ERR_BUYPRESTIGE_ITEM_RANK = 2,
    ERR_BUYPRESTIGE_ITEM_PRESTIGE = 3
}
