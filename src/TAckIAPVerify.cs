/*
 * A header, a 16-bit result code and a signed 32-bit amount, packed.
 */
using UnityEngine;
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct TAckIAPVerify
{
    public TMsgNote msgNote;
    public ushort uRet;
    public int iYuanbao;
}
