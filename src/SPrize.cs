/*
 * A prize type code paired with its count, as two unsigned 32-bit fields.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct SPrize
{
    public uint prizeType;
    public uint prizeNumber;
}
