/*
 * A header, a user ID and a one-byte total count, so at most 255.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct TAckMsgGetFriendMonsterList
{
    public TMsgNote msgNote;
    public uint unUserID;      //玩家 ID
    public byte uTotalCount;  //好友请求列表长度
}
