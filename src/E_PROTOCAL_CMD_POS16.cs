/// <summary>
/// Ids of replies handled by ClientProtocolMgr, keyed in its tables next to the Protocol ids; each
/// has the number of the same message in CLIENT_LOBBY_MSGID or CLIENT_GAMESERVER_MSGID (named in
/// the comment).
/// </summary>
public enum E_PROTOCAL_CMD_POS16
{
    F_GS_C_TMsgMailContent = 16646,    // CLIENT_GAMESERVER_MSGID.ID_GC_TNTY_MailContent
}
