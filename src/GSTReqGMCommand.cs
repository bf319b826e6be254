/*
 * GM command request: a ushort size, then command text in a fixed 64-character buffer.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqGMCommand
{
    public TMsgNote msgNote;
    public ushort msgSize;              // 消息大小

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string strCommand;
};
