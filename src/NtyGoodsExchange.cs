/*
 * Goods exchange notification: message header and a signed int row count.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NtyGoodsExchange
{
    public TMsgNote msgNote;
    public int rowCount;
};
