/*
 * Packs into five bytes: the remaining diamond total, then a one-byte rate.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckGetGoldEgg
{
    public uint uLeftDiamond; //玩家剩余的总钻石数
    public byte byRate;		//暴击倍数(2,3,4...自己考虑)
}
