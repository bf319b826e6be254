/*
 * Dreamland revived-card notification, holding only the header and a uint count.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NtyDreamlandDeadUserRevivedCardMsg
{
    public TMsgNote msgNote;
    public uint count; //我在最近一次战斗中被复活的卡牌数量，之后是CardDBData结构体
};
