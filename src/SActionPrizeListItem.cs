/*
 * A 64-bit prize ID paired with a 32-bit time, packed into 12 bytes without padding.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct SActionPrizeListItem
{
    public ulong uActionPrizeID;			//活动奖励ID
    public uint usCreateTime;				//领取时间
}
