/*
 * A TMsgNote header followed by fifteen unsigned 32-bit fields for one user: an ID, then levels, a
 * rank and counts.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckBaseAchieveInfo
{
    public TMsgNote msgNote;
    public uint uUserId;
    public uint uPlayerLevel;
    public uint uTeamRank;
    public uint uFriendNum;
    public uint uPassPve;
    /// <summary>
    /// Box counts, and the egg counts below them, run copper, silver, gold; the field order is the
    /// wire order.
    /// </summary>
    public uint uCopperBoxNum;
    public uint uSilverBoxNum;
    public uint uGoldBoxNum;
    public uint uMonsterKill;
    public uint uAdvMonsterKill;
    public uint uCopperEggNum;
    public uint uSilverEggNum;
    public uint uGoldEggNum;
    public uint uVipLevel;
    public uint uTotalFame;
}
