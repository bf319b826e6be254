using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AckDreamlandOpenBoxMsg
{
    /// <summary>
    /// Reply to ReqDreamlandOpenBoxMsg; count TAward records follow.
    /// </summary>
    public TMsgNote msgNote;
    public uint count;
};
