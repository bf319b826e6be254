/// <summary>
/// Ids of replies handled by ClientProtocolMgr, keyed in its tables next to the Protocol ids; each
/// has the number of the same message in CLIENT_LOBBY_MSGID or CLIENT_GAMESERVER_MSGID (named in
/// the comment).
/// </summary>
public static class ProtoKeyDefine
{
    public const int ACK_KEY_ACT_BASE_INFO = 49541;    // CLIENT_GAMESERVER_MSGID.ID_GSTAckActBaseInfo
    public const int ACK_KEY_ACT_CONFIGS = 49539;    // CLIENT_GAMESERVER_MSGID.ID_GSTAckActConfigs
    public const int ACK_KEY_ACT_BODY_LEVEL_AWARD = 49552;    // CLIENT_GAMESERVER_MSGID.ID_GSTAckActBodyLevelAward
    public const int ACK_KEY_ACT_BODY_GATE_AWARD = 49558;    // CLIENT_GAMESERVER_MSGID.ID_GSTAckActBodyGateAward
    public const int ACK_KEY_ACT_BODY_WORSHIP = 49546;    // CLIENT_GAMESERVER_MSGID.ID_GSTAckActBodyWorship
    public const int ACK_GET_EXPLORE_STEP_STATE = 49921;    // CLIENT_GAMESERVER_MSGID.GS_GSTAckReqGetExploreStepState
    public const int ACK_GET_EXPLORE_STEP_REWARD = 49923;    // CLIENT_GAMESERVER_MSGID.GS_GSTAckReqGetExploreStepReward
    public const int ACK_GET_EXPLORE_STEP_STATE_LIST = 49924;    // CLIENT_GAMESERVER_MSGID.GS_GSTAckReqGetExploreStepStateList
    public const int ACK_KEY_BASE_ACHIEVE_INFO = 49409;    // CLIENT_GAMESERVER_MSGID.GS_TAckBaseAchieveInfo
    public const int ACK_KEY_ALL_ACHIEVEMENTS = 49411;    // CLIENT_GAMESERVER_MSGID.GS_TAckAllAchievements
    public const int ACK_KEY_ALL_ILLUSTRATIONS = 49414;    // CLIENT_GAMESERVER_MSGID.GS_TAckAllIllustrations
    public const int ACK_KEY_ALL_FAMEREWARDS = 49417;    // CLIENT_GAMESERVER_MSGID.GS_TAckAllFameRewards
    public const int NTY_KEY_NEW_ACHIEVEMENT = 49412;    // CLIENT_GAMESERVER_MSGID.GS_TNtyNewAchievement
    public const int NTY_KEY_NEW_ILLUSTRATION = 49415;    // CLIENT_GAMESERVER_MSGID.GS_TNtyNewIllustration
    public const int NTY_KEY_NEW_FAMEREWARD = 49418;    // CLIENT_GAMESERVER_MSGID.GS_TNtyNewFameReward
}
