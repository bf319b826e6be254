using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AckDayFightMsg
{
    /// <summary>
    /// Reply to ReqDayFightMsg; RewardCount TAward records follow.
    /// </summary>
    public TMsgNote msgNote;
    public uint fuBenID;
    public uint result;    // 2 = win (DungeonWnd.thisTimeDungeonIsWin)
    public uint RewardCount;
};
