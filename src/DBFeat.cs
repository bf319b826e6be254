/*
 * Two field-only records: an ID with two uint level bounds, and an ID with a ushort placing range
 * and a reward rule ID.
 */
using UnityEngine;

public class DBFeatConditionData
{
    public ushort ID;
    public uint OpenLevel;
    public uint CloseLevel;
}

public class DBFeatChartRewardData
{
    public ushort ID;
    public ushort Placing;
    public ushort bottom;
    public ushort RewardRuleID;
}
