/// <summary>
/// Ids of replies handled by ClientProtocolMgr, keyed in its tables next to the Protocol ids; each
/// has the number of the same message in CLIENT_LOBBY_MSGID or CLIENT_GAMESERVER_MSGID (named in
/// the comment).
/// </summary>
public enum PROTOCAL_CMD_POS16
{
    TMsgNtyMailTitles = 16644,    // CLIENT_GAMESERVER_MSGID.ID_GC_TNTY_MailTitle
}
