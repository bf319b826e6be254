/*
 * A header, a user ID and a single-byte total count, capped at 255.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgGetHelperBoxList
{
    public TMsgNote msgNote;
    public uint unUserID;      //玩家 ID
    public byte uTotalCount;   //MsgHead 长度
} 
