using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AckDreamlandExploreMsg
{
    /// <summary>
    /// Reply to ReqDreamlandExploreMsg. With eventID kDreamlandExploreTypeBossGroup the 3 x 6
    /// GSAckDreamlandBoss records follow; with kDreamlandExploreTypeBox awardCount TAward records follow.
    /// </summary>
    public TMsgNote msgNote;
    public uint dreamlandID;
    public uint eventID;    // ackDreamlandExploreType_eDreamlandExploreType
    public uint openBoxCount;
    public uint awardCount;
};
