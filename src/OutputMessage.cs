/*
 * Declares fixed-layout value types that mirror binary message records, so the interop marshaller
 * can turn them into raw byte buffers and back. Most open with a TMsgNote field and then list
 * their payload in byte order; TPVPRankStruct and the two _Array types carry no TMsgNote and hold
 * only payload. The byte image depends on three things: field order, the one-byte packing that
 * removes alignment gaps, and the SizeConst values that fix the width of each string and array.
 * Reordering, retyping or resizing any field moves every later offset.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Pack = 1 places fields back to back. uSex is one byte, so unPlayerPicID starts right after it
/// with no three-byte gap, and the same holds after uLevel, uRaceID, nGuideID and the later byte
/// fields. With default packing, each following uint would move to a four-byte boundary and shift
/// every offset after it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TNtyLoginInitInfor
{
	public TMsgNote msgNote;

	public uint uUserId;

	public ushort uChannelId;

	public ushort uTableId;

	public ushort uChairId;

	public uint unPlayerID;

	/// <summary>
	/// ByValTStr embeds a fixed 64-character buffer. A longer name is cut to 63 characters plus a
	/// terminating null when marshalled out, and on the way in the text ends at the first null.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strPlayerName;

	public byte uSex;

	public uint unPlayerPicID;

	public byte uLevel;

	public uint uExp;

	public uint unCostCurrent;

	public uint unCostMax;

	public int iGold;

	public uint unMagicCard;

	public uint Diamond;

	public byte uRaceID;

	public uint unStarTotalNum;

	public uint unVIPLevel;

	public uint unFriendNum;

	public uint unFriendNumMax;

	public uint unApCurrent;

	public uint unApMax;

	public uint unGoldEgg;

	public uint unSilverEgg;

	public uint unCopperEgg;

	public uint unAPRestorePotion;

	public uint unPotionLimit;

	public uint unPotionUsedNum;

	public uint uModifyPlayerNameNum;

	public uint unRemainPaidDiamond;

	public uint unNeedDiamondForNextVIPLevel;

	public short nGuideID;

	public uint unCoolingTime;

	public uint nSignNum;

	public uint uPushMask;

	public uint m_uRankPVPCDEndTime;

	public uint m_uRankPVPTodayCount;

	public uint m_uRankPVPBuyCount;

	/// <summary>
	/// The greeting takes a fixed 121-character slot, so at most 120 characters survive
	/// marshalling. Its width sets the offset of every field from m_nCreateTime onward.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 121)]
	public string szGreetingWords;

	public uint m_nCreateTime;

	public uint m_nOpenServerTime;

	public uint m_nCurServerTime;

	public uint m_uFeatReward;

	public int m_iPrestige;

	public uint m_equipDistillate;

	public uint m_cardSoul;

	public uint m_misticalFreshToken;

	public uint m_misticalFreshCount;

	public uint m_uKillMonsForge;

	public uint m_openHighStarGoldEgg;

	public uint m_openHighStarSilverEgg;

	public uint m_scrollCount;

	public uint m_mopUpCount;

	public uint m_buyEnergy;

	public uint m_equipChipsCount;

	public uint m_stoneGeneral;

	public uint m_stoneAdvanced;

	public uint m_stoneSuper;

	public uint m_crystalGreen;

	public uint m_crystalBlue;

	public uint m_crystalPurple;

	public uint m_crystalGold;

	public byte m_superWeekVip;

	public byte m_monthVip;

	public uint m_superWeekVipTime;

	public uint m_monthVipTime;

	public byte m_doneTimePrize;

	public uint m_firstChargeState;

	public uint m_buyMopUPCount;

	public uint m_weekVipTime;

	public uint m_uEggPoint;

	public uint m_ExplorePoint;

	public uint m_drawCardTicketGold;

	public uint m_goldDrawCardCount;
}

/// <summary>
/// This struct has no StructLayout attribute, so the C# default applies: sequential layout with
/// natural alignment. The three uint fields have no access modifier, so they are private and cannot
/// be read or set from outside, but marshalling still includes them in the layout.
/// </summary>
public struct TNtyMsgChatText
{
    public TMsgNote msgNote;
    uint uUserId;
    uint uType;
    uint uParam;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TNtyMsgLogoutGame
{
	public TMsgNote msgNote;
}

/// <summary>
/// Many names match TNtyLoginInitInfor, but this record omits the three ushort fields after uUserId
/// and also unMagicCard, and it adds unCaptainID. Same-named fields therefore sit at different
/// offsets, and one layout cannot read both records.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TNtyMsgPlayerBaseInfo
{
	public TMsgNote msgNote;

	public uint uUserId;

	public uint unPlayerID;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strPlayerName;

	public byte uSex;

	public uint unPlayerPicID;

	public byte uLevel;

	public uint uExp;

	public uint unCostCurrent;

	public uint unCostMax;

	public int iGold;

	public uint Diamond;

	public byte uRaceID;

	public uint unStarTotalNum;

	public uint unVIPLevel;

	public uint unFriendNum;

	public uint unFriendNumMax;

	public uint unApCurrent;

	public uint unApMax;

	public uint unGoldEgg;

	public uint unSilverEgg;

	public uint unCopperEgg;

	public uint unAPRestorePotion;

	public uint unPotionLimit;

	public uint unPotionUsedNum;

	public uint unCaptainID;

	public uint uPushMask;

	public uint m_uRankPVPCDEndTime;

	public uint m_uRankPVPTodayCount;

	public uint m_uRankPVPBuyCount;
}

/// <summary>
/// Holds only fixed-length arrays and no TMsgNote. Marshalled, it takes 9×4 + 12×4 + 12×8 + 12×4 =
/// 228 bytes. Each array must have exactly its SizeConst length when converted to bytes, or the
/// marshaller throws ArgumentException.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TNtyMsgPlayerBaseInfo_Array
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
	public uint[] MagicCardChip;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public uint[] LocationCard;

	/// <summary>
	/// LocationCardUUID uses eight-byte ulong slots, while the other three arrays use four-byte
	/// uint slots.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public ulong[] LocationCardUUID;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public uint[] LocationCardLv;
}

/// <summary>
/// Without StructLayout, default alignment applies. Under marshalling, the one-byte uType is
/// followed by three padding bytes before uParam; under Pack = 1, uParam would begin right after
/// it.
/// </summary>
public struct TNtyMsgToWorld
{
    public TMsgNote msgNote;
    uint uUserId;
    byte uType;
    uint uParam;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TNtyNewAchievement
{
	public TMsgNote msgNote;

	public uint uUserId;

	public uint uAchievementID;

	public uint uFamePoint;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TNtyNewFameReward
{
	public TMsgNote msgNote;

	public uint uUserId;

	public uint uFameRewardId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TNtyNewIllustration
{
	public TMsgNote msgNote;

	public uint uUserId;

	public uint uCardId;

	public uint uCardLv;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TNtyPVPPlayerInfo
{
	public TMsgNote msgNote;

	public uint unUserID;

	public byte uMsgTyPe;

	public byte uCaptainPos;

	public uint unMatchPVPUserID;

	public uint unFristCardDBID;

	public uint unSecondCardDBID;

	public uint unThirdCardDBID;

	public byte uFriendUserLevel;

	/// <summary>
	/// Name and greeting use the same 64- and 121-character widths as strPlayerName and
	/// szGreetingWords in TNtyLoginInitInfor, so values copied between them keep the same length
	/// limit.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string szPvpUserName;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 121)]
	public string szGreetingWords;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TNtyServerRecordDitchInfo
{
	public TMsgNote msgNote;

	public uint unUserID;

	public byte unDitchID;

	/// <summary>
	/// Despite the un prefix, this field is a 64-character text slot, not a number.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string unDitchUserID;
}

/// <summary>
/// After msgNote the payload is 4 + 2 + 8 = 14 bytes. Packing keeps nValue directly after the
/// two-byte nType instead of moving it to an eight-byte boundary.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TNtyUpdateRoleInfo
{
	public TMsgNote msgNote;

	public uint uUsrID;

	public short nType;

	public long nValue;
}

/// <summary>
/// TNtyUserLevelUP2 starts with these same three fields in the same order. The first five payload
/// bytes therefore read the same under either layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TNtyUserLevelUP
{
	public TMsgNote msgNote;

	public uint unUserID;

	public byte uTotalCount;
}

/// <summary>
/// The payload after msgNote is 15 bytes: unUserID at offsets 0–3, four single bytes at 4–7,
/// unUserCost at 8–9, three single bytes at 10–12 and unUserCost2 at 13–14. The odd offset of
/// unUserCost2 is possible only because of Pack = 1.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TNtyUserLevelUP2
{
	public TMsgNote msgNote;

	public uint unUserID;

	public byte uTotalCount;

	public byte uUserLevel;

	public byte unFriendNum;

	public byte unCampCount;

	public ushort unUserCost;

	public byte uUserLevel2;

	public byte unFriendNum2;

	public byte unCampCount2;

	public ushort unUserCost2;
}

/// <summary>
/// Carries no TMsgNote field. With the default ANSI character set it marshals to 117 bytes: 13 for
/// the first four fields, 8 for the two counts, 8 for uCaptainCardID, 12 for the location cards, 64
/// for the name, then 4 each for uLastRank, bIsCanGet and uTeanScore.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TPVPRankStruct
{
	public int uRank;

	public uint uPlayerId;

	public uint uPlayLevel;

	public byte uTeamRank;

	public uint uBattleCount;

	public uint uSuccessCount;

	public ulong uCaptainCardID;

	public uint LocationCard1;

	public uint LocationCard2;

	public uint LocationCard3;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string kPlayerName;

	public uint uLastRank;

	/// <summary>
	/// By default a bool marshals as a four-byte Win32 BOOL, so this field occupies four bytes, not
	/// one, and any nonzero value reads back as true.
	/// </summary>
	public bool bIsCanGet;

	public uint uTeanScore;
}

/// <summary>
/// TReqAllAchievements, TReqAllFameRewards, TReqAllIllustrations and TReqBaseAchieveInfo share one
/// layout, a TMsgNote followed by a single uint, and differ only in type name.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqAllAchievements
{
	public TMsgNote msgNote;

	public uint uUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqAllFameRewards
{
	public TMsgNote msgNote;

	public uint uUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqAllIllustrations
{
	public TMsgNote msgNote;

	public uint uUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqBaseAchieveInfo
{
	public TMsgNote msgNote;

	public uint uUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqBuyBattleLessionCard
{
	public TMsgNote msgNote;

	public uint unUserID;

	public uint unCardID;

	/// <summary>
	/// A single byte, so only chapter values 0–255 fit.
	/// </summary>
	public byte uChapterID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqBuyMysticalShopItem
{
	public TMsgNote msgNote;

	public int ID;
}

/// <summary>
/// Carries nothing beyond msgNote; TNtyMsgLogoutGame and TReqMsgRecommendFriend have the same
/// shape.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqBuyRankPVPCount
{
	public TMsgNote msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqCommonPvP
{
	public TMsgNote msgNote;

	public uint iPlayerID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqCreateUserGS
{
	public TMsgNote msgNote;

	public uint m_selectNum;

	/// <summary>
	/// This slot is 65 characters wide, while szNewUserName in TReqModifyPlayerName is 64. A name
	/// here can hold 64 characters, one more than that record can carry.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string strUserName;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqDeleteMail
{
	public TMsgNote msgNote;

	public uint mailId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqGetBattleLessionRecordList
{
	public TMsgNote msgNote;

	public uint unUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqGetExploreStepReward
{
	public TMsgNote msgNote;

	public uint ui32ExploreID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqGetExploreStepState
{
	public TMsgNote msgNote;

	public uint ui32ExploreID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqGetMonsterAttactedList
{
	public TMsgNote msgNote;

	public uint unUserID;

	public ulong unMonsterUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqLoginGameGS
{
	public TMsgNote msgNote;

	public uint m_userID;

	public uint m_sessionID;

	public uint m_accountKey;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMailContent
{
	public TMsgNote msgNote;

	public uint mailId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMailTitle
{
	public TMsgNote msgNote;

	public ushort fromId;

	public ushort toId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqModifyPlayerName
{
	public TMsgNote msgNote;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string szNewUserName;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMsgAcceptPVP
{
	public TMsgNote msgNote;

	/// <summary>
	/// Although private, this field is marshalled in its place between msgNote and unUserID. Its
	/// width follows the underlying type of enGameFightType and decides where unUserID and
	/// unPVPUserID start.
	/// </summary>
	private enGameFightType type;

	public uint unUserID;

	public uint unPVPUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgAccountBindEmail
{
	public TMsgNote msgNote;

	/// <summary>
	/// Account, password and email slots are 65, 49 and 65 characters wide, leaving at most 64, 48
	/// and 64 characters of text.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string strAccount;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
	public string strPassword;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string strEmail;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgAccountChangePwd
{
	public TMsgNote msgNote;

	/// <summary>
	/// Uses the same 65-character account and 49-character password widths as TReqMsgCheckAccount
	/// for both the old and the new password.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string strAccount;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
	public string strOldPassword;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
	public string strNewPassword;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgAccountFindPwd
{
	public TMsgNote msgNote;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string strAccount;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgAddAp
{
	public TMsgNote msgNote;

	public uint uUserId;

	public byte uType;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgAgreeAddFriend
{
	public TMsgNote msgNote;

	public uint unUserID;

	public uint unAgreedUserID;
}

/// <summary>
/// No StructLayout attribute, so default alignment applies: under marshalling, the one-byte channel
/// is followed by three padding bytes before roleNameSize. Each 181-character buffer holds up to
/// 180 characters. roleNameSize and contentSize are separate fields, and nothing here ties them to
/// the string lengths.
/// </summary>
public struct TReqMsgChatText
{
    public TMsgNote msgNote;
    public byte channel;
    public uint roleNameSize;
    public uint contentSize;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 181)]
    public string roleName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 181)]
    public string content;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgCheckAccount
{
	public TMsgNote msgNote;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string strAccount;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
	public string strPassword;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgConfigCardPos
{
	public TMsgNote msgNote;

	public byte nowTeam;

	public uint unUserID;

	/// <summary>
	/// A single byte, so counts above 255 do not fit.
	/// </summary>
	public byte uCardNum;

	public ulong unCaptainUUID;
}

/// <summary>
/// Carries no TMsgNote. ConfigCard marshals as 12 eight-byte values, 96 bytes, and needs an array
/// of exactly 12 elements or marshalling fails.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgConfigCardPos_Array
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public ulong[] ConfigCard;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgDelFriend
{
	public TMsgNote msgNote;

	public uint unUserID;

	public uint unDelUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMsgDelOneMonsterRecord
{
	public TMsgNote msgNote;

	public uint unUserID;

	public ulong unMonsterUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMsgDelTheBoxInfo
{
	public TMsgNote msgNote;

	public uint unUserID;

	public ulong unBoxUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgExplore
{
	public TMsgNote msgNote;

	public uint unUserID;

	public uint unExploreID;

	public byte unFlag;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgExploreReward
{
	public TMsgNote msgNote;

	/// <summary>
	/// uMsgType is one byte, so with Pack = 1 unUserID starts at payload offset 1 and
	/// unBoxOrMonsterUUID at offset 5, 13 payload bytes in all.
	/// </summary>
	public byte uMsgType;

	public uint unUserID;

	public ulong unBoxOrMonsterUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgFight
{
	public TMsgNote msgNote;

	/// <summary>
	/// Marshalled as the underlying integer of enGameFightType. That width decides where uUserId,
	/// map_id and check_point_id begin.
	/// </summary>
	public enGameFightType type;

	public uint uUserId;

	public uint map_id;

	public uint check_point_id;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMsgGetAllBoxCountdown
{
	public TMsgNote msgNote;

	public uint unUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgGetBasicCardsInfo
{
	public TMsgNote msgNote;

	public uint uUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMsgGetBoxHelpedUserList
{
	public TMsgNote msgNote;

	public uint unUserID;

	public ulong unBoxUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgGetBoxOrMonsterInfo
{
	public TMsgNote msgNote;

	public uint unUserID;

	public ulong unBoxOrMonsterUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMsgGetFriendBoxList
{
	public TMsgNote msgNote;

	public uint unUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgGetFriendInfo
{
	public TMsgNote msgNote;

	public uint unUserID;

	public uint unFriendUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgGetFriendList
{
	public TMsgNote msgNote;

	public uint unUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMsgGetFriendMonsterList
{
	public TMsgNote msgNote;

	public uint unUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgGetHelperBoxList
{
	public TMsgNote msgNote;

	public uint unUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgGetMonsterInfo
{
	public TMsgNote msgNote;

	public uint unUserID;

	public ulong unMonsterUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgGetMonsterRecordList
{
	public TMsgNote msgNote;

	public uint unUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMsgGetRoleInfoByUID
{
	public TMsgNote msgNote;

	public uint unUserID;

	public uint unFriendUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgGetStarExchangedRecod
{
	public TMsgNote msgNote;

	public uint unUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgInviteFriend
{
	public TMsgNote msgNote;

	public uint unUserID;

	public uint unInvitedUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMsgJoinHelperList
{
	public TMsgNote msgNote;

	public uint unUserID;

	public byte uMsgType;

	public ulong unBoxOrMonsterUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgKeepAlive
{
	public TMsgNote msgNote;

	public uint unUserId;
}

/// <summary>
/// The payload after msgNote is two uints, four ushorts and one uint: 4 + 4 + 8 + 4 = 20 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgLoginGame
{
	public TMsgNote msgNote;

	public uint uMyId;

	public uint uNetMode;

	public ushort uGameType;

	public ushort uGameId;

	public ushort uGameChannel;

	public ushort uUnknow;

	public uint uLoginToken;
}

/// <summary>
/// The six text slots take 65 + 49 + 512 + 128 + 256 + 64 = 1074 characters, and unPlatform follows
/// them. Changing any one SizeConst moves unPlatform.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgLoginLobby
{
	public TMsgNote msgNote;

	public uint m_gameServerType;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string strAccount;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
	public string strPassword;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
	public string strToken;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public string strPhoneModel;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	public string strMacAddress;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strAdId;

	public uint unPlatform;
}

/// <summary>
/// This record uses 64- and 48-character widths rather than the 65 and 49 of the account records,
/// so at most 63 and 47 characters are carried.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgLoginServer
{
	public TMsgNote msgNote;

	public byte uLoginType;

	public byte uNetType;

	public ushort uUnknow;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strName;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
	public string strPasswd;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgLogoutServer
{
	public TMsgNote msgNote;

	public uint uUserId;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgOperMultiFriend
{
	public TMsgNote msgNote;

	public byte OperType;

	public uint UserNumber;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct TReqMsgPVM
{
	public TMsgNote msgNote;

	/// <summary>
	/// As in TReqMsgFight, the enum's underlying width sets the offsets of unUserID and the
	/// eight-byte unMonsterUUID.
	/// </summary>
	public enGameFightType type;

	public uint unUserID;

	public ulong unMonsterUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgPve
{
	public TMsgNote msgNote;

	/// <summary>
	/// The enum width sets where unUserID, unID and taskType start.
	/// </summary>
	public enGameFightType type;

	public uint unUserID;

	public uint unID;

	public uint taskType;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgRecommendFriend
{
	public TMsgNote msgNote;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgRegisterAccount
{
	public TMsgNote msgNote;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string strAccount;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
	public string strPassword;

	/// <summary>
	/// A 17-character slot, so at most 16 characters. The guest id and guest password reuse the 65
	/// and 49 widths of the account fields above.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
	public string strInviteNumber;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string strGuestUniqueID;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 49)]
	public string strGuestPassword;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgRejectFriend
{
	public TMsgNote msgNote;

	public uint unUserID;

	public uint unRejectUserID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgSearchFriendByName
{
	public TMsgNote msgNote;

	public uint unUserID;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string szFriendName;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgSelectBasicCards
{
	public TMsgNote msgNote;

	public uint uUserId;

	public uint uSelectId;

	/// <summary>
	/// Same 64-character width as the player name in TNtyLoginInitInfor, so a name of up to 63
	/// characters fits in both.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strPlayerName;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgSetCaptain
{
	public TMsgNote msgNote;

	/// <summary>
	/// With Pack = 1, the one-byte uMsgType puts unUserID at payload offset 1 and unCardUUID at
	/// offset 5, 13 payload bytes in all.
	/// </summary>
	public byte uMsgType;

	public uint unUserID;

	public ulong unCardUUID;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgUserBindEmail
{
	public TMsgNote msgNote;

	/// <summary>
	/// Uses the 64- and 48-character widths of TReqMsgLoginServer, not the 65 and 49 of
	/// TReqMsgAccountBindEmail, so the two bind requests have different byte images.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strUserName;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
	public string strPasswd;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strEmail;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TReqMsgUserChangePwd
{
	public TMsgNote msgNote;

	/// <summary>
	/// Old and new passwords each take 48 characters, carrying at most 47 characters of text; the
	/// user name carries at most 63.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
	public string strUserName;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
	public string strOldPasswd;

	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 48)]
	public string strNewPasswd;
}
