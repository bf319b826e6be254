/*
 * Packs into seven bytes: a type byte, a 32-bit fragment ID and a 16-bit count.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct TAckFragment
{
    public byte uType;      //碎片类型             
    public uint unFragmengID;     //碎片ID            
    public ushort usShortNum;   //碎片数量  
}
