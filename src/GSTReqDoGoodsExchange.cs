/*
 * Goods exchange request: message header followed by a uint row ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqDoGoodsExchange
{
   public TMsgNote msgNote;
   public uint rowID;
};
