/*
 * Declares packed request structs that mirror a fixed binary layout, each with sequential layout
 * and Pack = 1, so fields follow declaration order without padding. Every struct opens with a
 * TMsgNote header except GSReqMsgSaleStar_Array, which holds only the fixed card array. Several
 * requests are header-only, so their marshalled size equals the header's. String and array fields
 * are inline buffers sized by SizeConst, and several widths match fields in the GSAck structs.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 游戏服务器消息
/// </summary>
//CODE START

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqATKGuildBossMsg
{
	public	TMsgNote	msgNote;
	public	UInt32  	m_guildBossID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqApplyJoinGuildMsg
{
	public	TMsgNote	msgNote;
	public	UInt32  	m_guildID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqBuyExporePoint
{
	public	TMsgNote	msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqBuyFeatShopGoods
{
	/// <summary>
	/// Lacks the public modifier, so it is internal to its assembly. goodsID and count follow as
	/// two consecutive four-byte values.
	/// </summary>
	public	TMsgNote	msgNote;
	public	UInt32  	goodsID;
	public	UInt32  	count;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqBuyGuildATKBossCountMsg
{
	public	TMsgNote	msgNote;
	public	UInt32  	m_num;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqBuyGuildShopItemMsg
{
	public	TMsgNote	msgNote;
	public	UInt32  	m_itemID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqBuyLimitPackage
{
	public	TMsgNote	msgNote;
	public	UInt32  	packageType;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqBuyMoonBox
{
	public	TMsgNote	msgNote;
	public	UInt32  	type;
	public	UInt32  	num;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqBuyMopUpCount
{
	public	TMsgNote	msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqBuyProp
{
	public	TMsgNote	msgNote;
	public	UInt32  	boxID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqBuyVipBox
{
	public	TMsgNote	msgNote;
	/// <summary>
	/// boxID is a UInt16 here but a UInt32 in GSReqBuyProp, so the two requests differ in layout
	/// even though the field names match.
	/// </summary>
	public	UInt16  	boxID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqCanBuyWeekMonthVip
{
	public	TMsgNote	msgNote;
	public	UInt32  	vipType;		//0---包周, 1---初级月卡, 2---高级月卡
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqCheckRepeatedGuildNameMsg
{
	public	TMsgNote	msgNote;
	/// <summary>
	/// The 25-character name buffer has the same width as m_name in GSReqCreateGuildMsg and
	/// GSAckGetGuildDetailMsg.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
	public	string	    m_name;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqCreateGuildMsg
{
	public	TMsgNote	msgNote;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
	public	string	    m_name;
	/// <summary>
	/// Under the Ansi default, badge and pattern sit at offsets 25 and 26 past msgNote, right after
	/// the fixed name buffer.
	/// </summary>
	public	byte    	m_badge;
	public	byte    	m_pattern;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqDoActiOneCharge
{
    public TMsgNote msgNote;
    public UInt32 chargeRMB;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqDoActiTotalCharge
{
    public TMsgNote msgNote;
    public UInt32 chargeRMB;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqDoActiTurnTable
{
    public TMsgNote msgNote;
    /// <summary>
    /// A four-byte seqID followed by a one-byte mType, giving 5 bytes after the header with no
    /// trailing padding.
    /// </summary>
    public UInt32 seqID;
    public byte mType;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqDoActiWeekMonthVip
{
    public TMsgNote msgNote;
    /// <summary>
    /// Two single-byte flags, so the request is just two bytes past msgNote.
    /// </summary>
    public byte weekMonthFlag;
    public byte rewardType;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqDoSpecialPackage
{
    public TMsgNote msgNote;
    public UInt32 actiType;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqDoSpecialPackageSingle
{
    public TMsgNote msgNote;
    public UInt32 seqID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqDoTimePrize
{
    public TMsgNote msgNote;
    public byte prizeID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqDoWeekendChargeMsg
{
	public	TMsgNote	msgNote;
	public	UInt32  	day;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqDonateGuildMsg
{
	public	TMsgNote	msgNote;
	public	byte    	m_type;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqDoubleDiamond
{
	public	TMsgNote	msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqDrawFeatRankRewardYesterday
{
	public	TMsgNote	msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqDrawFirstChargeReward
{
	public	TMsgNote	msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqEditCardGroupsName
{
	public	TMsgNote	msgNote;
	public	byte    	NowChoseTeam;
	/// <summary>
	/// NowChoseTeam is a single byte, so the 24-character EditName buffer begins one byte after
	/// msgNote.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
	public	string	    EditName;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqEditGuildInfoMsg
{
	public	TMsgNote	msgNote;
	public	byte    	m_badge;
	public	byte    	m_pattern;
	public	UInt32	    m_qq;
	/// <summary>
	/// The 211-character notice has the same width as m_notice in GSAckGetGuildDetailMsg. It
	/// follows 6 bytes of badge, pattern and m_qq after the header.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 211)]
	public	string	    m_notice;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqFreshTurnTable
{
	public	TMsgNote	msgNote;
	public	UInt32  	seqID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqGetFeatRank
{
	public	TMsgNote	msgNote;
	public	byte    	rankFlag;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqGetFeatReward
{
	public	TMsgNote	msgNote;
	public	UInt16  	rewardID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqGetGuildBossTeamMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_guildID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqGetGuildDamageRewardMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_rewardID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqGetGuildDetailMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_ID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqGetGuildListMsg
{
	public	TMsgNote	msgNote;
	public	UInt32	    m_pageNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqGetGuildMemberListMsg
{
	public	TMsgNote	msgNote;
	public	byte    	m_type;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqGetGuildRankMsg
{
	public	TMsgNote	msgNote;
	public	byte    	m_rankFlag;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqGetLastWeekGuildATKBossRankRewardMsg
{
	public	TMsgNote	msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqGetNewhandGuideUnline
{
	public	TMsgNote	msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqGetThisDayContinuousCharge
{
	public	TMsgNote	msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqGiftCode
{
	public	TMsgNote	msgNote;
	public	byte    	Channel;
	/// <summary>
	/// The gift code buffer is fixed at 15 characters and follows the one-byte Channel.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
	public	string	    Code;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqIAPVerify
{
	public	TMsgNote	msgNote;
	/// <summary>
	/// currency and iCount are signed four-byte ints. Under the Ansi default the body after msgNote
	/// is 4 + 4 + 2 + 4000 = 4010 bytes.
	/// </summary>
	public	int 	    currency;
	public	int 	    iCount;
	/// <summary>
	/// msgSize is a UInt16 and can express 0–65535, while strReceipt's inline buffer is fixed at
	/// 4000 characters.
	/// </summary>
	public	UInt16  	msgSize;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4000)]
	public	string	    strReceipt;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqManagerGuildMemberMsg
{
	public	TMsgNote	msgNote;
	public	byte    	m_type;
	/// <summary>
	/// m_type is one byte, so m_memberID sits at offset 1 past msgNote, unaligned.
	/// </summary>
	public	UInt32	    m_memberID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqMgrGuildDropQueueMsg
{
	public	TMsgNote	msgNote;
	/// <summary>
	/// The operation byte precedes three UInt32 identifiers, giving 13 bytes after the header.
	/// </summary>
	public	byte    	m_operType;
	public	UInt32	    m_guildID;
	public	UInt32	    m_itemID;
	public	UInt32	    m_queueUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqMsgKeepAlive
{
	public	TMsgNote	msgNote;
	public	UInt32  	unUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSReqMsgLogoutGame
{
	public	TMsgNote	msgNote;
	/// <summary>
	/// Lacks the public modifier, so it is internal to its assembly.
	/// </summary>
	public	UInt32  	uMyId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqMsgSaleStar
{
	public	TMsgNote	msgNote;
	public	UInt32  	unUserID;
	public	UInt32  	unSaleNum;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqMsgSaleStar_Array
{
	/// <summary>
	/// Same layout as GSAckMsgSaleStar_Array: 1024 inline UInt64 values, 8192 bytes. Marshalling
	/// requires the array to have exactly 1024 elements.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
	public UInt64[]	SaleCardArray;			//数组为Card NO列表
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqMsgStarBreakThrough
{
	public	TMsgNote	msgNote;
	public	UInt32  	unUserID;
	/// <summary>
	/// The 64-bit card UUID sits at offset 4 past msgNote, with no eight-byte alignment.
	/// </summary>
	public	UInt64  	unCardUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqNewhandEventInfo
{
	public	TMsgNote	msgNote;
	public	UInt32  	eventID;
	/// <summary>
	/// m_BoxID is 64-bit, making the request body 12 bytes after the header.
	/// </summary>
	public	UInt64  	m_BoxID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSReqOpenMoonBox
{
	public	TMsgNote	msgNote;
	/// <summary>
	/// The request carries a single four-byte type after the header, the same width as the type
	/// field in GSAckOpenMoonBox.
	/// </summary>
	public	UInt32  	type;
}

//CODE END
