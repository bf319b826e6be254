/*
 * Declares enums and byte-packed structs, most request structs starting with a TMsgNote field and
 * the rest being plain data records. Every struct uses sequential layout with Pack = 1, so field
 * order and field types alone fix each byte offset, with no alignment padding. Inline strings
 * marshal as fixed-size ANSI character arrays whose SizeConst counts the terminating null. Several
 * enums pin or skip values, so their numbers, not their declaration order, are what a stored or
 * compared value means.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#region 常量定义
/// <summary>
/// A single uint, 4 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tagApRecoverData
{
	public uint DoTime;
}

/// <summary>
/// Nine bytes: the one-byte IsClose puts LoginTime at offset 1 and Count at offset 5.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tagLoginAwardData
{
	public byte IsClose;
	public uint LoginTime;
	public uint Count;
}

public enum enFightCardAttrType
{
	FIGHT_CARD_ATTR_HP,
	FIGHT_CARD_ATTR_HPMAX,
	FIGHT_CARD_ATTR_ATK,
	FIGHT_CARD_ATTR_HINJURE,
	FIGHT_CARD_ATTR_LEVEL
}

/// <summary>
/// Members take implicit values 0 through 12, with GAME_FIGHT_TYPE_Dungeon at 12. DREAMLANDBOSS is
/// pinned to 14, so 13 names no member, and inserting a member before Dungeon would shift every
/// implicit value after it.
/// </summary>
public enum enGameFightType
{
	GAME_FIGHT_TYPE_INVALID,
	GAME_FIGHT_TYPE_PVE,
	GAME_FIGHT_TYPE_PVP,
	GAME_FIGHT_TYPE_WORLDBOSS,
	GAME_FIGHT_TYPE_OFFLINE,
	GAME_FIGHT_TYPE_FRIEND,
	GAME_FIGHT_TYPE_RANK,
	GAME_FIGHT_TYPE_FREE_PVP,
	GAME_FIGHT_TYPE_PVE_MOP_UP,
	GAME_FIGHT_TYPE_PVTOWER,
	GAME_FIGHT_TYPE_GUILDBOSS,
	GAME_FIGHT_TYPE_TEN,
	GAME_FIGHT_TYPE_Dungeon,
    GAME_FIGHT_TYPE_DREAMLANDBOSS = 14,
}

/// <summary>
/// OFFLINE_FIGHT_TYPE_INVALID is 0, the default value of a field of this type.
/// </summary>
public enum enOfflineFightType
{
	OFFLINE_FIGHT_TYPE_INVALID,
	OFFLINE_FIGHT_TYPE_PROLOGUE,
	OFFLINE_FIGHT_TYPE_LESSON,
	OFFLINE_FIGHT_TYPE_LEVEL
}

/// <summary>
/// All three values are negative, so none equals zero or any positive number.
/// </summary>
internal enum eSelfDefSocketError
{
	RECV_OVERFLOW = -3,
	SEND_OVERFLOW = -2,
	PACKET_ERROR = -1
}

/// <summary>
/// Implicit values 0 to 7: the four _GS events repeat the first four in the same order, so each _GS
/// value is its counterpart plus 4, for example EVENT_RECV 1 and EVENT_RECV_GS 5.
/// </summary>
public enum eNetEvent
{
	EVENT_CONNECT,
	EVENT_RECV,
	EVENT_CLOSE,
	EVENT_ERROR,
	EVENT_CONNECT_GS,
	EVENT_RECV_GS,
	EVENT_CLOSE_GS,
	EVENT_ERROR_GS
}

internal enum eMsgType
{
	NETMSG_KEEPALIVE,
	NETMSG_CHECKTIME,
	NETMSG_NETBUSY,
	NETMSG_TOOOLD,
	NETMSG_COMMON
}

/// <summary>
/// Numbering starts at 1, so default(eTaskResult), which is 0, matches no named member.
/// </summary>
public enum eTaskResult
{
	GAME_EASY_TASK = 1,
	GAME_NORMAL_TASK = 2,
	GAME_HARD_TASK = 3,
	GAME_LOSE_TASK = 4
}

/// <summary>
/// NORMAL_CAMERA is 0, the default, and FLY_CAMERA is 6.
/// </summary>
public enum eCAMERAMode
{
	NORMAL_CAMERA,
	CUSTOM_CAMERA,
	ROTATE_CAMERA,
	FOLLOW_CAMERA,
	RESET_CAMERA,
	CUSTOM_CAMERA_PE,
	FLY_CAMERA
}
#endregion

#region Login & Register
/// <summary>
/// After the TMsgNote the five inline strings take 64 + 48 + 16 + 64 + 48 = 240 bytes. Each
/// SizeConst includes the null, so strUserName holds at most 63 characters, and longer values are
/// cut when marshaled.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgUserRegister
{
	public TMsgNote msgNote;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strUserName;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
	public string strPasswd;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
	public string strInviteNum;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strGuestUniqueID;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
	public string strGuestPasswd;
}

// 通用请求提示消息
public enum eLoginResult
{
	/// <summary>
	/// Success is 0, and the error cases run 1 to 4.
	/// </summary>
	ERROR_ID_SUCCESS,
	ERROR_ID_USER_EXIST,
	ERROR_ID_USER_NOTEXIST,
	ERROR_ID_PWD_ERROR,
	ERROR_ID_SYSTEM
}

/// <summary>
/// A 64-byte inline name after the TMsgNote, at most 63 characters.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgUserFindPwd
{
	public TMsgNote msgNote;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strUserName;
}
#endregion

#region Mail
// 邮件类型
public enum eMailType
{
	MAIL_TYPE_SELF = 0,
	MAIL_TYPE_PASS_MAP,
	MAIL_TYPE_SilverLost,
	MAIL_TYPE_SilveWin,
	MAIL_TYPE_Battle,
	MAIL_TYPE_PVPRank,
    MAIL_TYPE_FeatRank,
    MAIL_TYPE_PVPLost,
    MAIL_TYPE_PVPWin,
    /// <summary>
    /// MAIL_TYPE_SELF through MAIL_TYPE_PVPWin run 0 to 8. Pinning GM to 100 leaves 9 to 99 unnamed
    /// and makes MAIL_TYPE_MAX 101, not a member count.
    /// </summary>
    MAIL_TYPE_GM = 100,
	MAIL_TYPE_MAX
}

/// <summary>
/// After the TMsgNote come a 2-byte contentSize and 64 + 61 + 1501 bytes of strings, 1628 bytes in
/// all, so content carries at most 1500 characters.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqSendMail
{
	public TMsgNote msgNote;
	public ushort contentSize;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string targetname;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 61)]
	public string title;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1501)]
	public string content;
}
#endregion

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqTest
{
	public TMsgNote msgNote;
	public ushort uCount;
}

/// <summary>
/// 客户端向服务器请求是否可以重登游戏
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqRelogindGame
{
	public TMsgNote msgNote;
	/// <summary>
	/// Three uints follow the TMsgNote, 12 bytes with no padding.
	/// </summary>
	public uint unUserID;
	public uint uSessionID;
	public uint uSessionKey;
}

/// <summary>
/// 72 bytes: four ushorts take 8 bytes, then the 64-byte inline name.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TRobedInfo
{
	public ushort uYear;
	public ushort uMonth;
	public ushort uDay;
	public ushort uElemIndex;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string szRoberName;
}

/// <summary>
/// A uint then one byte, five bytes after the TMsgNote.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqSaveBattleLession
{
	public TMsgNote msgNote;
	public uint unUserID;
	public byte uChapterID;
}

/// <summary>
/// A uint then two single bytes, six bytes after the TMsgNote.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqStarExchangeCard
{
	public TMsgNote msgNote;
	public uint unUserID;
	public byte unMapID;
	public byte unID;
}

/// <summary>
/// The 8-byte card id, 4-byte player id and 1-byte channel give 13 bytes after the TMsgNote.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TRequestShowCard
{
	public TMsgNote msgNote;
	public ulong uCardID;
	public uint uToPlayerId;
	public byte uChannel;
}

/// <summary>
/// The byte before uNeedDiamond leaves that ushort at an odd offset, which Pack = 1 permits; the
/// fields after the TMsgNote total 7 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqReduceMonsterCoolingTime
{
	public TMsgNote msgNote;
	public uint unUserID;
	public byte uBuyEnergyCount;
	public ushort uNeedDiamond;
};

/// <summary>
/// 124 bytes: unMonsterUUID sits at offset 5 right after the one-byte uMonsterType, szFindUserName
/// fills offsets 56 to 119, and unMaxHP sits at 120. Reordering fields or dropping Pack = 1 moves
/// every later offset.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TUserMonsterInfoList
{
	public uint unUserID;
	public byte uMonsterType;
	public ulong unMonsterUUID;
	public uint unDamage;
	public uint unATKCount;
	public byte IsGetReward;
	public uint unCardDBID;
	public uint unCardLevel;
	public uint unFindTime;
	public uint unFindUserID;
	public uint unCurrentHP;
	public uint unCountdown;
	public byte uISATK;
	public uint unDeadTime;
	public uint unRewardTime;
	public byte uMapID;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string szFindUserName;
	public uint unMaxHP;
};

/// <summary>
/// Eleven bytes: the 8-byte UUID, then three single bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TUserHelperBoxState
{
	public ulong unBoxUUID;
	public byte IsGetReward;
	public byte uItemType;
	public byte uHelpState;
};

/// <summary>
/// Five bytes, with unCardID starting at offset 1 right after the one-byte map id.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TUserStarCardRecord
{
	public byte unMapID;
	public uint unCardID;

}

/// <summary>
/// Three signed 4-byte ints, 12 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TWorship
{
	public int id;
	public int cd;
	public int gold;
}

/// <summary>
/// Six bytes: two single bytes, then DoTime at offset 2.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TWorshipData
{
    public byte Issue;
    public byte DoNum;
    public uint DoTime;
}

/// <summary>
/// 96 bytes: one-byte fields break uint alignment, putting unUserID at offset 1. The name fills
/// offsets 31 to 94, and uOnlineFlag is the last byte at 95.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TUserFriendRecord
{
	public byte uFriendState;
	public uint unUserID;
	public uint unUserLevel;
	public uint unCampCaptainID;
	public byte unVIPLevle;
	public uint unLastLoginTime;
	public byte uCaptainLv;
	public uint uFriendNum;
	public uint uFriendNumMax;
	public uint uPushMask;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string szPlayerName;
    public byte uOnlineFlag;
};

/// <summary>
/// 97 bytes: five uints, the one-byte unCaptainPos at offset 20, three uints from 21, and the
/// 64-byte UserName from 33.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TTowerRankList
{
	public uint unUserID;
	public uint unRankID;
	public uint unLayerCount;
	public uint unBestTowerRecord;
	public uint unUserLevel;
	public byte unCaptainPos;
	public uint unCaptainFirstCard;
	public uint unCaptainSecondCard;
	public uint unCaptainThirdCard;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string UserName;
};

/// <summary>
/// 藏宝仙境
/// </summary>
/// 查看仙境地图
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMysticalShopItem
{
	public TMsgNote msgNote;
}
/// 刷新仙境地图
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqRefreshMysticalShopItem
{
	/// <summary>
	/// Same layout as the struct above; only the type distinguishes the two requests.
	/// </summary>
	public TMsgNote msgNote;
}

/// <summary>
/// Five bytes: three byte fields, then the ushort unUserCost at offset 3.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TUserLevelUPInfo
{
	public byte uUserLevel;
	public byte unFriendNum;
	public byte unCampCount;
	public ushort unUserCost;
}

/// <summary>
/// A uint and a ushort, six bytes after the TMsgNote.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqtGetFragmentLst
{
	public TMsgNote msgNote;
	public uint unUserID;
	public ushort usTotalCount;
}

/// <summary>
/// A uint, a byte and a uint, so unCardID starts 5 bytes after the TMsgNote.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqUseFragmentChangeCard
{
	public TMsgNote msgNote;
	public uint unUserID;
	public byte uType;
	public uint unCardID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqPvP
{
	public TMsgNote msgNote;
	public int iRank;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqPvPRank
{
	public TMsgNote msgNote;
	/// <summary>
	/// A C# bool in a marshaled struct defaults to a 4-byte Win32 BOOL, so bTop adds four bytes,
	/// not one.
	/// </summary>
	public bool bTop;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqProtocolTest
{
	public TMsgNote msgNote;
	public uint unUserID;
}

/// <summary>
/// Five one-byte fields, five bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TurnTableConfBody
{
	public byte mVip;//VIP 等级
	public byte mWeekVip;//周卡VIP 等级
	public byte mMonthVip;//月卡VIP 等级
	public byte mPlayerLevel;//玩家等级
	public byte mShow;
}

/// <summary>
/// Five bytes: the uint buy, then the one-byte day.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct WeekMonthVipBody
{
	public uint	buy;	// 是否購买
	public byte day;  // 剩余天数
}

/// <summary>
/// Five bytes: mType, then mNum at offset 1.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TurnTableConfBuy
{
	public byte mType;//0 次,1 天,2 周,3 月
	public uint mNum;//購买次数
}

/// <summary>
/// Ten bytes: mBuyCost at 0, mType at 4, mFreeTimes at 5 and mCdTime at 6.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TurnTableConfFresh
{
	public uint mBuyCost;
	public byte mType;//0 次,1 天,2 周,3 月
	public byte mFreeTimes;//免費时間
	public uint mCdTime;//CD 时间
}

/// <summary>
/// After the TMsgNote come six one-byte fields, then buy, unBuyDay and allDayLong as uints, 18
/// bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct WeekendChargeConf
{
	public TMsgNote msgNote;

	//充值（Vip）
	public byte vip;//Vip等级
	public byte weekvip;//周卡vip等级
	public byte monthvip;//月卡Vip等级
	public byte playerlevel;//角色等级
	public byte show;
	public byte lowweekvip;//低级vip id
	public uint buy;  // 是否購买

	public uint unBuyDay; // 剩余天数
	public uint allDayLong;// 可领取总天数
}

/// <summary>
/// The embedded ActiBodyAttrConf is laid out inline between ifdeduct and Count, so Count's offset
/// depends on that struct's size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TotalAmountConf
{
	public uint getdatatype;//领取類型
	public byte ifdeduct;//不領取是否扣除 0 否 1 不扣除      是
	public ActiBodyAttrConf Conf;
	public uint Count;//進入游戏时間
}

/// <summary>
/// Five uints, 20 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TotalAmountRow
{
	public uint costparam1;//活动子项参数1
	public uint costparam2;//活动子项参数2
	public uint costparam3;//活动子项参数3
	public uint times;//领取限制类型
   public uint Count;
}

/// <summary>
/// Nine bytes: two uints, then mShow.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TurnTableConfRank
{//伤害计算排名
	public uint mScope;//活动结束后统计距离开始活动时间范围（ms）
	public uint mResetTime;//每天重置排行榜时间（Float）
	public byte mShow;
}

/// <summary>
/// Three uints, 12 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TurnTableConfRankRow
{
	//奖励前十名奖励表 客户端计算
	public uint mTop;//排名最低值
	public uint mBottom;//排名最大值
	public uint mLeftCount;//赠送抽奖次数
}

/// <summary>
/// 72 bytes: mUserId, the 64-byte name at offset 4, and mTurnTime at 68.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TurnTableRank
{//伤害计算排名
	public uint mUserId;//玩家id
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string mUserName;//玩家名称
	public uint mTurnTime;//伤害
}

/// <summary>
/// 132 bytes: mUserId, then two 64-byte inline strings at offsets 4 and 68.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TurntablePopMsg
{
	public uint mUserId;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string mUserName;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string mItemName;
}

/// <summary>
/// eNormal is 0, the default value.
/// </summary>
public enum UIBoxMonReturnTo
{
	eNormal,
	eExplore
}
#region UI框架定义
/// <summary>
/// Layers number 0 to 9, so MaxLayer is 10, equal to the count of layers before it.
/// </summary>
public enum eUILayer
{
	UILayer0,
	UILayer1,
	UILayer2,
	UILayer3,
	UILayer4,
	UILayer5,
	UILayer6,
	UILayer7,
	UILayer8,
	UILayer9,
	MaxLayer
}
#endregion

/// <summary>
/// Values are explicit and listed out of numeric order. Together they cover 28 through 53 with no
/// gap, plus 101 through 105. Reordering lines changes no value, but a new member given an existing
/// number would alias that member.
/// </summary>
public enum eReportEventID
{
	Empty = 47,
	Block = 31,
	Dodge = 29,
	Stun = 101,
	SelfRestore = 102,
	SuckBlood = 103,
	Toxic = 104,
	Burned = 105,
	Beheaded = 28,
	Visitation = 30,
	CrucialPoint = 32,
	Bloody = 34,
	Stab = 33,
	Weaken = 40,
	DamageReflect = 43,
	Oppress_A = 35,
	Oppress_B = 36,
	Oppress_C = 37,
	Oppress_D = 38,
	HeavyInjury = 39,
	WeakPoint = 44,
	Resistance = 45,
	Counter = 46,
	ATKAdd6 = 48,
	HealSelf = 49,
	Cure = 50,
	Death = 51,
	LifeGlyphArise = 52,
	AttackGlyphArise = 53,
	Curse = 41,
	Persevere = 42,
}

#region End

/// <summary>
/// Default is 0 and Dodge is 1.
/// </summary>
public enum ePopBloodType
{
	Default,
	Dodge
}

public enum UICtrlMode
{
	eNull,
	eMoving
}

/// <summary>
/// IOS, pinned to 10, is the only member, so the default value 0 names nothing.
/// </summary>
public enum YouMengPlatFormEnum
{
	IOS = 10
}

#endregion
