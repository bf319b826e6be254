/// <summary>
/// Status stored for a level-up reward (RoleLevelUpReward.SetData); 1 is received, as in
/// RoleLevelUpReward.ExecSuccess.
/// </summary>
public static class LEVELUP_REWARD_TYPE
{
    public const byte LEVELUP_REWARD_TYPE_REWARD = 1;
}
