/*
 * Card strengthening request with header, user ID, card UUID and eaten-card total, plus a bag card
 * array.
 */
using System.Runtime.InteropServices;

//! 卡牌增幅请求消息
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqMsgStrongCard
{
    public TMsgNote msgNote;                //消息信息

    public uint unUserID;				//玩家ID
    public ulong unCardUUID;             //增幅卡UUID
    public uint unTotalEatedCardNum;//总数
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqMsgStrongCard_Array
{
    /// <summary>
    /// 1024 ulong entries marshal inline as 8192 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
    public ulong[] BagCardInfo;
};
