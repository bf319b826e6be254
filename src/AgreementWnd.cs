/*
 * Defines fixed-layout records for network messages and for configuration and state rows. With
 * LayoutKind.Sequential and Pack=1, fields keep their declaration order with no padding, so each
 * struct's marshaled bytes follow its field list exactly. Structs that begin with a TMsgNote are
 * message bodies: the header comes first and scalar parameters follow. The others are plain data
 * rows with no header. The types do not call each other; the only pieces they share are the
 * TMsgNote field type and the nested constant class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Packed, this struct is 8 bytes: m_cardDBID at offset 0 and m_reviveCount at offset 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckDreamlandReviveCardInfo
{
    public uint m_cardDBID;
    public uint m_reviveCount;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckDreamlandReviveMsg
{
    /// <summary>
    /// Carries only the TMsgNote header with no payload, so its size equals TMsgNote's.
    /// </summary>
    public TMsgNote msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckDreamlandShopConfMsg
{
    public TMsgNote msgNote;
    public uint RefreshCost;
    public uint rowCount;
}

/// <summary>
/// Version sits directly after the header, in the same position as in CGReqDungeonCof.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckDungenCof
{
    public TMsgNote msgNote;
    public uint Version;
    public uint RowlistCount;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckFreshDreamlandShopMsg
{
    public TMsgNote msgNote;
    public uint count;
}

/// <summary>
/// Declared internal, so only code in the same assembly can use it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
internal struct AckGetRushUserLevelReward
{
    public TMsgNote msgNote;
    public uint rowID;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckGetUserIndicatorRankMsg
{
    public TMsgNote msgNote;
    public uint type;
    public uint count;
    public uint selfRank;
    public uint selfLevel;
    public uint selfFightScore;
    public uint selfStar;
}

/// <summary>
/// Without an explicit Pack, marshaling uses default alignment, but no gaps appear. With the
/// default one-byte ANSI characters, the 64-unit name runs from offset 4 to 67, so mRank starts on
/// the 4-byte boundary at 68.
/// </summary>
public struct AckGetUserIndicatorRankMsgRow
{
    public uint mUserID;
    /// <summary>
    /// ByValTStr stores the name inline in a fixed 64-unit slot instead of as a pointer, so every
    /// later field keeps a fixed offset; longer names are cut when marshaled.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)]
    public string mUserName;
    public uint mRank;
    public uint mRoleLevel;
    public uint mRankValue;
    public uint mCardDBIDLeft;
    public uint mCardLevelLeft;
    public uint mCardDBIDMiddle;
    public uint mCardLevelMiddle;
    public uint mCardDBIDRight;
    public uint mCardLevelRight;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckGetYesterdayIndicatorRankRewardMsg
{
    public TMsgNote msgNote;
    public uint type;
    public uint count;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckGuildMemberMsg
{
    public uint m_guildID;
    public uint m_userID;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)]
    public string m_name;
    /// <summary>
    /// Pack=1 leaves byte fields unpadded. Assuming one-byte ANSI characters, m_name fills offsets
    /// 8 to 71, m_title sits at 72 and m_contribution starts at 73. The whole record ends at 103
    /// bytes.
    /// </summary>
    public byte m_title;
    public uint m_contribution;
    public uint m_joinTime;
    public byte m_level;
    public uint m_teamScore;
    public uint m_captainCardDBID;
    public byte m_vipLevel;
    public uint m_lastOnlineTime;
    public uint m_weekSumDamage;
    public uint m_weekATKBossCount;

    // List a GSAckGetGuildMemberListMsg carries (its byte m_type), as asked by
    // SendReqGetGuildMemberList_GS: 0 members, 1 applicants, 2 boss attackers.
    public static class AckType
    {
        public const byte eMemberInfo = 0;
        public const byte eMemberApply = 1;
        public const byte eMemberBattle = 2;
    }
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckLoginSignConfMsg
{
    public TMsgNote msgNote;
    public uint monthID;
    public uint BigRewardCount;
    public uint SmallRewardCount;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckLoginSignInfoMsg
{
    public TMsgNote msgNote;
    public uint monthDays;
    public uint lifeDays;
    public uint monthPickCount;
    public uint lifePickCount;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckPickLoginSignRewardMsg
{
    public TMsgNote msgNote;
    public uint type;
    public uint day;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckPickPassedGateRewardMsg
{
    public TMsgNote msgNote;
    public uint rewardID;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckRushUserLevelConf
{
    public TMsgNote msgNote;
    public uint rowCount;
}

/// <summary>
/// ShenQiID leads here and in AckShenQiInfo, so both kinds of row share the same first field at
/// offset 0.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckShenQiChipInfo
{
    public uint ShenQiID;
    public uint ChipAmount;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckShenQiInfo
{
    public uint ShenQiID;
    public uint Level;
    public uint TupoNum;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckShenQiMakeMsg
{
    public TMsgNote msgNote;
    public uint CardDBID;
    public uint OperType;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckTotalChargeDayConf
{
    public TMsgNote msgNote;
    public uint money;
    public uint day;
    public uint rowCount;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckUseItemBox
{
    public TMsgNote msgNote;
    public uint boxID;
    public uint count;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckWeekMonthVip
{
    public TMsgNote msgNote;
    public uint Type;
    public uint nResult;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct AckingleChargeData
{
    public uint Moeny;
    public uint GotTime;
    public uint Times;
}

/// <summary>
/// Five single-byte fields, 5 bytes in all with no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct ActiBodyAttrConf
{
    public byte vip;
    public byte weekvip;
    public byte monthvip;
    public byte playerlevel;
    public byte show;
}

/// <summary>
/// The first five fields match ActiBodyAttrConf in order and offset; lowWeekVIP adds a sixth byte
/// at offset 5.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct ActiLimitBodyAttrConf
{
    public byte vip;
    public byte weekvip;
    public byte monthvip;
    public byte playerlevel;
    public byte show;
    public byte lowWeekVIP;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
internal struct ActiPropsInfo
{
    public uint boxID;
    public uint buyCount;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct CActApRecover
{
    public uint m_nParam1;
    public uint m_nParam2;
    public uint m_nParam3;
    public uint m_nParam4;
}

/// <summary>
/// A single byte, so the packed struct is exactly 1 byte long.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct CActDiamondRand
{
    public byte nCount;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct ApRecoverData
{
    public uint DoTime;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct CActWorship
{
    public byte m_nDayNum;
    public byte m_nNum;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
internal struct CActLoginAward
{
    public List<TLoginAward> m_vtData;
}

/// <summary>
/// Version follows the header at the same offset as in AckDungenCof.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct CGReqDungeonCof
{
    public TMsgNote msgNote;
    public uint Version;
}

/// <summary>
/// Has the same shape as AckWeekMonthVip up to its first uint, a header then SendType, but lacks
/// the trailing nResult.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct CGReqWeekMonthVip
{
    public TMsgNote msgNote;
    public uint SendType;
}
