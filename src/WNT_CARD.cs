/// <summary>
/// Activity a draw-card/turntable/cumulative ranking notice is for (actiType), also the key its
/// data is stored under.
/// </summary>
public enum WNT_CARD
{
    Cumulative_Draw_Card = 1,
    ProgressiveDrawCardType = 2,
    Turntable = 3,
    CumulativeReCharge = 4,
    Cumulative_Consumption = 5,
}
