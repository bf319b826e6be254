/*
 * Declares packed structs that mirror a fixed binary message layout, so a byte buffer can be
 * marshalled straight into a managed value and back. Each struct uses sequential layout with Pack
 * = 1. Fields sit in declaration order with no alignment padding, so every byte offset depends
 * only on field order and field widths. Most structs open with an inline TMsgNote header. The row
 * structs and the sale-star array have no header and begin directly with data. Strings and arrays
 * are fixed-length inline buffers whose SizeConst sets their width, whatever the actual content.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 游戏服务器消息
/// </summary>
//CODE START
[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct	GSNtyActLevelAward
{
	/// <summary>
	/// TMsgNote is embedded by value, so every following field's offset is shifted by that header's
	/// marshalled size. The struct has no public modifier, so it is internal to its assembly.
	/// </summary>
	public	TMsgNote	msgNote;
	public	UInt32	    count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyAppActive
{
	public	TMsgNote	msgNote;
    /// <summary>
    /// ByValTStr with SizeConst 65 stores the string inline in a fixed 65-character slot. Under the
    /// default Ansi character set that is 65 bytes regardless of string length, so strIDFA always
    /// begins 65 bytes after strMac.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public	string	    strMac;						// MAC地址
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public	string	    strIDFA;						//IOS IDFA
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyBoughtPropInfo
{
	public	TMsgNote	msgNote;
	public	UInt32	    count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct	GSNtyBoughtVipBox
{
	public	TMsgNote	msgNote;
    /// <summary>
    /// This count is a two-byte UInt16, limited to 0–65535, unlike the four-byte UInt32 counts in
    /// the neighbouring messages.
    /// </summary>
    public	UInt16	    count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyFailGuide
{
	public	TMsgNote	msgNote;
	public	UInt32	    uFailGuideID;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct	GSNtyFeatRankRewardYesterday
{
	public	TMsgNote	msgNote;
	public	UInt32	    rank;
    /// <summary>
    /// Two single-byte fields follow rank back to back, at 4 and 5 bytes past rank's start. The
    /// struct ends there with nothing padded after them.
    /// </summary>
    public	byte	    GotFeatRankRewardFlag;
    public	byte	    YesterdayCharID;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyFirstLoginSign
{
	/// <summary>
	/// Carries only the header, so the struct's whole marshalled size equals TMsgNote's.
	/// </summary>
	public	TMsgNote	msgNote;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyGuildDamageRewardMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyGuildDonateMsg
{
	public	TMsgNote	msgNote;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyGuildUserInfoMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_guildID;
	public	UInt32	    m_damage;
	public	UInt32	    m_atkBossRank;
	public	UInt32	    m_guildCoin;
	public	UInt32	    m_lastWeekATKBossRank;
	public	UInt32	    m_lastWeekATKBossRankRewardGetStatus;
	public	UInt32	    m_dayMaxATKBossCount;
    /// <summary>
    /// With Pack = 1 this byte is followed immediately by m_contribution, with no three-byte
    /// alignment gap. The fields after msgNote total 42 bytes: seven UInt32 (28), a byte (1), a
    /// UInt32 (4), a byte (1) and two UInt32 (8).
    /// </summary>
    public	byte	    m_curApplyGuildCount;
	public	UInt32	    m_contribution;
    public	byte	    m_title;
	public	UInt32	    m_joinTime;
	public	UInt32	    m_dayBuyATKBossCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyMoonBoxInfo
{
	public	TMsgNote	msgNote;
	public	UInt32	    buyGoldCount;
	public	UInt32	    buySilverCount;
	public	UInt32      goldMoonBoxNum;
	public	UInt32	    silverMoonBoxNum;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyOpenShopItems
{
	public	TMsgNote	msgNote;
	public	UInt32	    count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyOrnament
{
	public	TMsgNote	msgNote;
	public	UInt32	    size;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyOrnamentInfo
{
	public	TMsgNote	msgNote;
	/// <summary>
	/// The UInt64 follows the header with no eight-byte alignment, which Pack = 1 permits. With
	/// dbid and the trailing opt byte, 13 bytes follow msgNote.
	/// </summary>
	public	UInt64	    uuid;
	public	UInt32	    dbid;
	public	byte	    opt;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct	GSNtyPickedFeatReward
{
	public	TMsgNote	msgNote;
    public	UInt16	    unRewardCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyResetTowerInfo
{
	public	TMsgNote	msgNote;
	public	UInt32	    unUserID;
	public	UInt32	    unReliveCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtySevenDay
{
	public	TMsgNote	msgNote;
	public	UInt32	    dayCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyUserTurnTableCommInfo
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_seqID;
	public	UInt32	    m_freshBoxMinute;
    /// <summary>
    /// m_freshTimes is a single byte, so m_drawTimes starts one byte later rather than at the next
    /// four-byte boundary.
    /// </summary>
    public	byte	    m_freshTimes;
	public	UInt32	    m_drawTimes;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyWeekendChargeMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    chargeMoney;
    public	UInt32	    count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSPerfectChargeConsumeConf
{
	public	TMsgNote	msgNote;
	public	UInt32	    type;
	public	UInt32	    times;
	public	UInt32	    num;
	public	UInt32	    vip;
    public	UInt32	    weekvip;
    public	UInt32	    monthvip;
	public	UInt32	    playerLevel;
	public	UInt32	    RewardNum;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSPerfectChargeConsumeStatus
{
	public	TMsgNote	msgNote;
	public	UInt32	    currentTime;
	public	UInt32	    currentValue;
	public	UInt32	    currentstate;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSRegSevenDay
{
	public	TMsgNote	msgNote;
    public	byte	    day;
}
//GameSvrProtocolGroup: GGGame_Guild
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGetGuildDamageRewardMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_rewardID;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGetGuildDetailMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	            m_ID;
	/// <summary>
	/// The 25-character name buffer has the same width as m_name in the create-guild and name-check
	/// requests, so the layouts agree on name length.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
	public	string	            m_name;
	public	byte    	        m_status;
	public	byte    	        m_badge;
	public	byte    	        m_pattern;
	public	byte    	        m_level;
	public	UInt32	            m_chairmanID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public	string	            m_chairmanName;
	public	UInt16   	        m_currentMemberCount;
	public	UInt16   	        m_maxMemberCount;
	public	UInt16   	        m_currentApplyUserCount;
	public	UInt16   	        m_maxApplyUserCount;
	public	UInt32	            m_exp;
	public	UInt32	            m_upExp;
	public	UInt32	            m_createTime;
	public	UInt32	            m_progress;
	public	UInt32	            m_qq;
	/// <summary>
	/// Under the Ansi default, the fields after msgNote add up to 357 bytes: 4 + 25 + four single
	/// bytes (4) + 4 + 64 + four UInt16 (8) + five UInt32 (20) + 211 + 1 + four UInt32 (16).
	/// Reordering any field changes every later offset.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 211)]
	public	string	            m_notice;
	public	byte    	        m_chairmanLevel;
	public	UInt32	            m_teamScore;
	public	UInt32	            m_contribution;
	public	UInt32	            m_joinTime;
	public	UInt32	            m_captainCardDBID;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGetGuildListMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_totalPageNum;
	public	UInt32	    m_pageNum;
	public	UInt32	    m_count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGetGuildMemberListMsg
{
	public	TMsgNote	msgNote;
	public	byte    	m_type;
	public	UInt32	    m_count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGetGuildRankMsg
{
	public	TMsgNote	msgNote;
	public	byte    	m_rankFlag;
	public	byte    	m_count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGetLastWeekGuildATKBossRankRewardMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    shopID;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGetLevelReward
{
	public	TMsgNote	msgNote;
	public	byte    	level;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGetNewhandGuideUnline
{
	public	TMsgNote	msgNote;
	public	UInt16   	uGuideCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct	GSAckGetThisDayContinuousCharge
{
	public	TMsgNote	msgNote;
	public	byte    	IsSuccess;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGuildDropQueueRowMsg
{
	/// <summary>
	/// Row struct with no TMsgNote header, so m_userID sits at offset zero of each row.
	/// </summary>
	public	UInt32	            m_userID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public	string	            m_userName;
	public	byte    	        m_level;
	public	UInt32	            m_teamScore;
	public	byte    	        m_title;
	public	UInt32	            m_guildContribution;
	public	UInt32	            m_queueTime;
	/// <summary>
	/// Card is embedded inline at the end, so this row's total size includes Card's marshalled
	/// size.
	/// </summary>
	public	Card	            m_card;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGuildMonster
{
	/// <summary>
	/// Another header-less row. Its single-byte m_status pushes m_HP to offset 5 with no padding.
	/// </summary>
	public	UInt32	    m_cardDBID;
	public	byte    	m_status;
	public	UInt32	    m_HP;
	public	UInt32	    m_maxHP;
	public	UInt32	    m_ATK;
	public	byte    	m_level;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckGuildRankRowMsg
{
	public	UInt32	    m_userID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public	string	    m_userName;
	public	UInt32	    m_rank;
	public	byte    	m_level;
	public	UInt32	    m_damage;
	public	UInt32	    m_weekATKCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckManagerGuildMemberMsg
{
	public	TMsgNote	msgNote;
	public	byte    	m_type;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckMgrGuildDropQueueMsg
{
	public	TMsgNote	msgNote;
	public	byte    	m_operType;
	public	UInt32	    m_itemID;
	public	UInt32	    m_queueNum;
	public	UInt32	    m_myQueuePos;
	public	UInt32	    m_dropTime;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckMsgKeepAlive
{
	public	TMsgNote	msgNote;
	public	UInt32	    unUserID;
	public	UInt32	    unNowTime;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckMsgSaleStar
{
	public	TMsgNote	msgNote;
	public	UInt32	    unUserID;
	/// <summary>
	/// nGold is a signed Int32, unlike its unsigned neighbours, so it can carry values below zero.
	/// </summary>
	public Int32	    nGold;
	public	UInt32	    unSaleNum;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckMsgSaleStar_Array
{
	/// <summary>
	/// ByValArray with SizeConst 1024 inlines exactly 1024 UInt64 values, which is 8192 bytes. When
	/// marshalling, the array length must match that declared length or the marshaller throws.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
	public UInt64[]	SaleCardArray;			//数组为Card NO列表
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckMsgStarBreakThrough
{
	public	TMsgNote	msgNote;
	public	UInt32	    unUserID;
	/// <summary>
	/// The UInt64 card identifier is placed right after the four-byte unUserID with no padding, at
	/// offset 4 past msgNote.
	/// </summary>
	public	UInt64  	unCardUUID;
	public	UInt32	    unCardCurrentExp;
	public	UInt32	    unCardLevel;
	public Int32	    nGold;
	public	byte    	unBreakThroughNum;
	public	byte    	uEatedNum;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckNewhandEventInfo
{
	public	TMsgNote	msgNote;
	public	UInt32	    eventID;
	public	byte    	flag;
	public	UInt32	    ifShow;
	public	UInt32	    awardCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckOpenMoonBox
{
	public	TMsgNote	msgNote;
	public	UInt32	    type;
	/// <summary>
	/// TAward is embedded by value, so the struct's total size depends on TAward's marshalled size.
	/// </summary>
	public	TAward	    award;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckProcessApplyJoinGuildMsg
{
	public	TMsgNote	msgNote;
	public	byte    	type;
	public	UInt32	    m_dayAddMemberRemainCount;
	public	UInt32	    m_dayAddMemberCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckSearchGuildMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckSevenDay
{
	public	TMsgNote	msgNote;
	public	byte    	day;
	public	byte    	Status;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckShilianMopup
{
	public	TMsgNote	msgNote;
	/// <summary>
	/// ShilianInfo is embedded inline before mopupCount, so mopupCount's offset depends on
	/// ShilianInfo's size.
	/// </summary>
	public	ShilianInfo	info;
	public	UInt32	    mopupCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckShilianReward
{
	public	TMsgNote	msgNote;
	public	ShilianInfo	info;
	public	UInt32	    awardCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckShilianinfoList
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_MaxCostTimes;
	/// <summary>
	/// m_uSize is a two-byte UInt16, so the struct ends six bytes past msgNote.
	/// </summary>
	public	UInt16   	m_uSize;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckSwitchGroup
{
	/// <summary>
	/// Header only: the whole struct is the size of TMsgNote.
	/// </summary>
	public	TMsgNote	msgNote;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckUserShare
{
	public	TMsgNote	msgNote;
	public	UInt32	    mType;
	public	UInt32	    mCount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckViewGuildBossWeekDropListMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckViewGuildBossWeekDropRowMsg
{
	/// <summary>
	/// Header-less row whose four fields match the first four of GSAckViewGuildDropRowMsg. That
	/// struct appends the queue, coin and time fields after them.
	/// </summary>
	public	UInt32	    m_itemID;
	public	TAward	    m_award;
	public	UInt32	    m_demonID;
	public	UInt32	    m_amount;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckViewGuildDropListMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_dropCountDownTime;
	public	UInt32	    m_count;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckViewGuildDropQueueMsg
{
	public	TMsgNote	msgNote;
	/// <summary>
	/// Uses the same queue fields as GSAckMgrGuildDropQueueMsg, but inserts an embedded TAward
	/// after the item ID and has no operation byte.
	/// </summary>
	public	UInt32	    m_itemID;
	public	TAward	    m_award;
	public	UInt32	    m_queueNum;
	public	UInt32	    m_myQueuePos;
	public	UInt32	    m_dropTime;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSAckViewGuildDropRowMsg
{
	public	UInt32	    m_itemID;
	public	TAward	    m_award;
	public	UInt32	    m_demonID;
	public	UInt32	    m_amount;
	public	UInt32	    m_queueNum;
	public	UInt32	    m_guildCoin;
	public	UInt32	    m_myQueuePos;
	public	UInt32	    m_dropTime;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtfFirstChargeState
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_firstChargeState;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtfUserWindow
{
	public	TMsgNote	msgNote;
	public	UInt32	    mType;
	public	UInt32	    m_para1;
	public	UInt32	    m_para2;
	/// <summary>
	/// The 256-character fixed buffer is 256 bytes under the Ansi default and follows the three
	/// UInt32 values.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	public	string	    m_para3;
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct	GSNtyAPRecoverStatusMsg
{
	public	TMsgNote	msgNote;
	/// <summary>
	/// Two single-byte statuses, so the struct ends two bytes past msgNote.
	/// </summary>
	public	byte    	status0;
	public	byte    	status1;
}

//CODE END
