/*
 * Dreamland box opening request carrying a uint box type after the header.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqDreamlandOpenBoxMsg
{
    public TMsgNote msgNote;
    public uint type;
};
