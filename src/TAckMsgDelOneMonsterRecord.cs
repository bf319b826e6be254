/*
 * A header, a 32-bit user ID and a 64-bit monster UUID, packed with no padding between them.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct TAckMsgDelOneMonsterRecord
{
    public TMsgNote msgNote;
    public uint unUserID;      //用户ID                                   
    public ulong unMonsterUUID;    //两个玩家的召唤的同一怪物的UUID相等
}
