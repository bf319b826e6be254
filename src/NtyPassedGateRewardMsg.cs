/*
 * Passed gate reward notification: message header and a uint count field.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NtyPassedGateRewardMsg
{
    public TMsgNote msgNote;
    public  uint    count;
};
