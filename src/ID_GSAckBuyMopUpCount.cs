/*
 * Mop-up count purchase acknowledgment: purchase count and diamonds spent, both uint.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ID_GSAckBuyMopUpCount
{
    public TMsgNote msgNote;
    public uint m_count; //购买次数
    public uint m_diamondCount; //花费钻石数
};
