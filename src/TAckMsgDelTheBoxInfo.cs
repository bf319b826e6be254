/*
 * A header, a 32-bit user ID and a 64-bit box UUID, packed with no padding between them.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct TAckMsgDelTheBoxInfo
{
    public TMsgNote msgNote;
    public uint unUserID;      //用户ID                                   
    public ulong unBoxUUID;    //两个玩家获取的箱子UUID相等
}
