using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AckDreamlandATKBossMsg
{
    /// <summary>
    /// Reply to ReqDreamlandATKBossMsg. Six u64 dead card ids, six u32 enemy dead flags and
    /// awardCount TAward records follow.
    /// </summary>
    public TMsgNote msgNote;
    public uint fightResult;    // 2 = win
    public uint gold;
    public uint DLCoin;
    public uint awardCount;
};
