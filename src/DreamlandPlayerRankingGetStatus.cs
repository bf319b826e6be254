/// <summary>
/// Yesterday's dreamland ranking reward state (DreamlandInfo.m_getYesterdayRankStatus): 1 can be
/// received, as DreamlandRankWnd and PlayerInfoControl read it.
/// </summary>
public enum DreamlandPlayerRankingGetStatus
{
    DPRGS_CAN_RECEIVE = 1,
}
