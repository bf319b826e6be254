/// <summary>
/// Ids of the replay flow events that the Replay*Ins instances send to ReplayManager.OnEvent
/// (MLEvent.m_iEventID). They start at 1000, clear of the pet event ids (100 and up).
/// </summary>
public enum BattleEvents
{
    ON_PLAYER_BATTLE_MATCH_END = 1000,
    ON_PLAYER_BATTLE_GROUP_END,
    ON_PLAYER_BATTLE_DEBUT_START,
    ON_PLAYER_BATTLE_DEBUT_GROUP_END,
    ON_PLAYER_BATTLE_DEBUT_END,
    ON_PLAYER_BATTLE_DEBUT_RUNE_END,
    ON_PLAYER_BATTLE_ATTACK_PRE_ACTION_END,
    ON_PLAYER_BATTLE_ATTACK_IN_ACTION_END,
    ON_PLAYER_BATTLE_ATTACK_POST_ACTION_END
}
