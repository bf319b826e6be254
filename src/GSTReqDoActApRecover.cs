/*
 * Request for the ActApRecover action; its body is just the message header.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqDoActApRecover
{
    public TMsgNote msgNote;
}
