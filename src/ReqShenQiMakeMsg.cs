using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqShenQiMakeMsg
{
    /// <summary>
    /// Three uints follow the header; OperType is 0 for auto-fill and 1 for deduct-only.
    /// </summary>
    public TMsgNote msgNote;					//消息信息
    public uint CardDBID;						// 卡牌数据库ID
    public uint	ShenQiID;						// 要制作的神器ID
    public uint OperType;						// 操作碎片的方式 0 自动补全 1 只减不补
};
