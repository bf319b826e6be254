/// <summary>
/// Activity a GSAckDoActivity reply is for (GSAckDoActivity.actiType).
/// </summary>
public enum GSActivitySpecificID
{
    /// <summary>
    /// The sixteen activity codes run from 1 to 16 without gaps, so an actiType of 0 or above 16
    /// matches none of them.
    /// </summary>
    eAWS_RECOVER = 1,
    eAWS_LIMITPACKAGE = 2,
    eAWS_FIRSTPACKAGE = 3,
    eAWS_DrawCard = 4,
    eAWS_DrawCard1 = 5,
    eAWS_CumulativeReward = 6,
    eAWS_MONTHCARD = 7,
    eAWS_MONTHCARD2 = 8,
    eAWS_TURNABLE = 9,
    eAWS_RECHARGE = 10,
    eAWS_ALLCONSUME = 11,
    eAWS_PROPSTORE = 12,
    eAWS_ProgressiveDrawCard = 13,
    eAWS_Recharge2 = 14,
    eAWS_Recharge1 = 15,
    eAWS_TurntableSpecial = 16,
}
