/*
 * An ID and three unsigned 32-bit counts, packed into 16 bytes without padding.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct ShilianInfo
{
    public uint m_uShilianID;
    public uint m_uTimes;
    public uint m_uCostTimes;
    public uint m_uRemainBuyTimes;
}
