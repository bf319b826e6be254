/*
 * Friend profile reply with mixed widths. The levels and rank rate are bytes, several counts are
 * 16-bit and the rest are 32-bit, and it ends in three fixed ANSI text fields.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgGetRoleInfoByUID
{
    public TMsgNote msgNote;
    public uint unUserID;
    public uint unFriendUserID;
    public uint unFriendUserCapatinID;
    /// <summary>
    /// A byte here, so the friend level ranges from 0 to 255.
    /// </summary>
    public byte uFriendUserLevel;
    public uint unFriendTeamBattlePower;
    public uint unPublicRoomID;
    public uint unVipLevel;
    public uint unLightValue;
    public uint unWSlevel;
    public uint unSingleBattleCount;
    public uint unMultiBattleCount;
    public uint unStrongCount;
    public uint unUniqCount;
    public uint unNextLevelNeedExp;
    public uint unTeamLevel;
    public byte uCaptainCardLevel;
    public uint uServerType;
    public uint unCurrentExp;
    public uint unRanking;
    public byte unRankRate;
    public ushort usAchivement;
    public ushort usTotalStar;
    public ushort usCurrentFriendNum;
    public ushort usCampCost;

    /// <summary>
    /// Both name fields take 64 bytes each, keeping up to 63 characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szSocietyName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string szFriendName;
    /// <summary>
    /// 121 bytes, so up to 120 characters of greeting survive marshaling.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 121)]
    public string szGreetingWords;
}
