/// <summary>
/// Key under which the consume ranking of a GSTNtyLimitActiRank notice is stored.
/// </summary>
public enum ActivityPeriodType
{
    ActType_ConsumeRank = 1,
}
