/// <summary>
/// Ids of replies handled by ClientProtocolMgr, keyed in its tables next to the Protocol ids; each
/// has the number of the same message in CLIENT_LOBBY_MSGID or CLIENT_GAMESERVER_MSGID (named in
/// the comment).
/// </summary>
public static class ProtoKeyND
{
    public const int ACK_DREAMLAND_EXPLORE = 38453;    // CLIENT_GAMESERVER_MSGID.GS_TAckDreamlandExploreMsg
    public const int ACK_DREAMLAND_ATK_BOSS = 38455;    // CLIENT_GAMESERVER_MSGID.GS_TAckDreamlandATKBossMsg
    public const int ACK_DREAMLAND_REVIVE = 38459;    // CLIENT_GAMESERVER_MSGID.GS_TAckDreamlandReviveMsg
    public const int ACK_DREAMLAND_OPEN_BOX = 38457;    // CLIENT_GAMESERVER_MSGID.GS_TAckDreamlandOpenBoxMsg
    public const int NTY_DREAMLAND_INFO = 38466;    // CLIENT_GAMESERVER_MSGID.GS_TNtyDreamlandInfoMsg
    public const int NTY_DREAMLAND_DEAD_USER_CARDS = 38467;    // CLIENT_GAMESERVER_MSGID.GS_TNtyDreamlandDeadUserCardMsg
    public const int NTY_DREAMLAND_DEAD_USER_REVIVED_CARDS = 38468;    // CLIENT_GAMESERVER_MSGID.GS_TNtyDreamlandDeadUserRevivedCardMsg
}
