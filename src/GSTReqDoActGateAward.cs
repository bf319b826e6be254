/*
 * Gate award request: header, user ID and a one-byte award ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqDoActGateAward
{
    public TMsgNote msgNote;
    public uint uUserId;
    public byte uAwardId;//1,2
};
