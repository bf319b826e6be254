/*
 * Dreamland shop purchase request naming the goods by a uint ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqBuyDreamlandShopMsg
{
    public TMsgNote msgNote;					//消息信息
    public uint	goodsID;						// 商品ID
};
