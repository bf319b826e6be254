/*
 * Fifty TUserStarCardRecord entries marshaled inline, by value.
 */
using UnityEngine;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgGetStarExchangedRecod_Array
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
    public TUserStarCardRecord[] UserHadChangeRecod;
}
