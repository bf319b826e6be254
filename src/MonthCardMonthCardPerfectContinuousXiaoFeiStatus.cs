/// <summary>
/// Reward state the server sends for the continuous-spending activity; 2 is the state
/// ChongZhiDontStopComponent also reads as receivable.
/// </summary>
public enum MonthCardMonthCardPerfectContinuousXiaoFeiStatus
{
    MCPCXS_RECEIVABLE = 2,
}
