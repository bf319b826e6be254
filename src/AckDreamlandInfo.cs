using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AckDreamlandInfo
{
    /// <summary>
    /// The player's dreamland state, carried in NtyDreamlandInfoMsg after its header and kept in
    /// DreamLandData.DreamlandInfo.
    /// </summary>
    public uint m_dreamlandID;
    public uint m_bossGroupIsLive;          // 1 = a boss group is waiting
    public uint m_bossGroupType;            // 1-based group of the boss grid, 0 = none
    public uint m_openBoxCount;
    public uint m_DLCoin;
    public uint m_score;
    public uint m_star;
    public uint m_yesterdayRank;
    public byte m_getYesterdayRankStatus;   // DreamlandPlayerRankingGetStatus
};
