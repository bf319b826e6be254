/// <summary>
/// Ids of replies handled by ClientProtocolMgr, keyed in its tables next to the Protocol ids; each
/// has the number of the same message in CLIENT_LOBBY_MSGID or CLIENT_GAMESERVER_MSGID (named in
/// the comment).
/// </summary>
public enum PROTOCAL_LOGIN
{
    MSG_ACK_LOGIN_LOBBY = 0x7500,    // CLIENT_LOBBY_MSGID.ID_TAckMsgLoginLobby
    MSG_ACK_REGISTER_ACCOUNT_LOBBY = 0x7501,    // CLIENT_LOBBY_MSGID.ID_TAckMsgRegisterAccount
    MSG_ACK_ACCOUNT_BIND_EMAIL_LOBBY = 0x7502,    // CLIENT_LOBBY_MSGID.ID_TAckMsgAccountBindEmail
    MSG_ACK_ACCOUNT_CHANGE_PWD_LOBBY = 0x7503,    // CLIENT_LOBBY_MSGID.ID_TAckMsgAccountChangePwd
    MSG_ACK_ACCOUNT_FIND_PWD_LOBBY = 0x7504,    // CLIENT_LOBBY_MSGID.ID_TAckMsgAccountFindPwd
    MSG_ACK_CHECK_ACCOUNT_LOBBY = 0x7505,    // CLIENT_LOBBY_MSGID.ID_TAckMsgCheckAccount
}
