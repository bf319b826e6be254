/*
 * Dreamland dead-card notification, holding only the header and a uint count.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NtyDreamlandDeadUserCardMsg
{
    public TMsgNote msgNote;
    public uint count; //我死亡的卡牌数量，之后是CardDBData结构体
};
