using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AckCumulativeConsumeData
{
    /// <summary>
    /// One entry of GSTNtyCumulativeConsume: a consume amount and how many times its reward was
    /// received (RoleCumulativeConsumeData).
    /// </summary>
    public uint Moeny;
    public uint GotTime;
};
