/*
 * Exploration reply. The three base rewards are 16-bit, so each tops out at 65535, while the event
 * and the flag are single bytes.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgExplore
{
    public TMsgNote msgNote;
    public uint unUserID;
    public uint unExploreID;        // 探索ID
    public byte uEventID;          // 事件类型
    public ushort uBaseExp;          // 基准经验
    public ushort uBaseGold;         // 基准金钱
    public ushort uBaseDiamond;      // 基础钻石
    public byte unFlag;            // 状态标志, enCardFindType
}
