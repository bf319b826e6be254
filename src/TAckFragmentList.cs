/*
 * A header, a user ID and a 16-bit total count, then one fragment's type, ID and count inline.
 */
using UnityEngine;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct TAckFragmentList
{
    public TMsgNote msgNote;
    public uint unUserID;      //用户ID
    public ushort usTotalCount;  //总碎片数量

    /// <summary>
    /// These three fields repeat the layout of TAckFragment inline.
    /// </summary>
    public byte uType;      //碎片类型             
    public uint unFragmengID;     //碎片ID            
    public ushort usShortNum;   //碎片数量  
}
