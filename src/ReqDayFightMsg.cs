/*
 * Day fight request: header, fuBenID and difficulty ID, both uint fields.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqDayFightMsg
{
    public TMsgNote msgNote;
    public uint fuBenID;
    public uint difficultID;
};
