/// <summary>
/// Result codes (msgNote.uMsgErrno) of the game-server login reply: 0 logged in, NEW a new account
/// that must create its role, the others refuse the login.
/// </summary>
public enum ENUM_ERR_CODE_5
{
    EERC_USER_LOGIN_OK = 0,
    EERC_USER_LOGIN_NEW = 1,
    EERC_USER_LOGIN_KICK = 2,
    EERC_USER_LOGIN_BAN_ACCOUNT = 3,
    EERC_USER_LOGIN_BAN_IP = 4,
    EERC_USER_LOGIN_BAN_MAC = 5,
    EERC_USER_LOGIN_CLOSE_SERVER = 6,
}
