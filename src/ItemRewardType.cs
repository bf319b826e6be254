/// <summary>
/// Month-card reward kind that XiaoFeiDontStopComponent forces on its reward record; the same 27
/// that ChongZhiDontStopComponent writes and that GrowUpCardTemplate treats apart.
/// </summary>
public enum ItemRewardType
{
    IRT_SIGIN = 27,
}
