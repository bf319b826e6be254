/*
 * Dreamland shop refresh request carrying a uint refresh type after the header.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqFreshDreamlandShopMsg
{
    public TMsgNote msgNote;					//消息信息
    public uint type;//1：正常刷新；2：自动刷新
};
