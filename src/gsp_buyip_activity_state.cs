/// <summary>
/// Reward state of the repeated-recharge activity (RepeatedlyRecharge.GotState): 0 not reached,
/// 1 already received, 2 receivable (DBActivitiesManager reads 2 as receivable).
/// </summary>
public enum gsp_buyip_activity_state
{
    ACT_STATE_FALSE = 0,
    ACT_STATE_NORECEIVED = 1,
    ACT_STATE_UNREWARDED = 2,
}
