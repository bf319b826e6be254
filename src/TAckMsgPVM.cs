/*
 * Monster fight reply: result and type bytes, a UUID and the current HP, then reward fields and a
 * VIP value.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgPVM
{
    public TMsgNote msgNote;
    public uint unUserID;			//用户ID
    public byte uRetResult;           // PVP结果 PVM_RET_TYPE 
    public byte uMsgType;	            //消息类型
    public ulong unMonsterUUID;        //怪物UUID
    /// <summary>
    /// The attack rewards come before the kill rewards, each as gold, experience and exploit; this
    /// field order is the wire order.
    /// </summary>
    public uint unCurHP;			//怪物当前血量
    public uint unATKRewardGold;	//玩家攻击怪物获取的金钱奖励
    public uint unATKRewardExp;	    //玩家攻击怪物获取的经验奖励
    public uint unRewardExploit;    //玩家攻击/救助怪物获取的功勋(战功)
    public uint unKilledRewardGold;//玩家击杀怪物获取的金钱奖励
    public uint unKilledRewardExp;	//玩家击杀怪物获取的经验奖励
    public uint unKilledExploit;    //玩家击杀获取的功勋/战功
    public uint unVipFeat;          //玩家VIP战功
}
