/*
 * Request for the ActDiamondRand action, consisting solely of the message header.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqDoActDiamondRand
{
    public TMsgNote msgNote;
}
