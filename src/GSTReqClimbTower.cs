using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqClimbTower
{
    /// <summary>
    /// Field order must not change; the server reads these uints in sequence.
    /// </summary>
    public TMsgNote msgNote;
    public uint unUserID;               // 玩家ID
    public uint unMsgType;              // 协议类型
    public uint unID;                   // 塔层 或 者 翻牌选择ID
}
