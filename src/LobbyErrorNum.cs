/// <summary>
/// Lobby result codes: 0 and 1 are success variants, 2 to 10 login failures, then 100 and 1411 for
/// a frozen user.
/// </summary>
public enum LobbyErrorNum
{
    ERROR_LOGIN_RESID_SUCCESS = 0,
    ERROR_LOGIN_RESID_SUCCESS_KICKOTHER = 1,
    ERROR_LOGIN_RESID_USER_EXIST = 2,
    ERROR_LOGIN_RESID_USER_NOTEXIST = 3,
    ERROR_LOGIN_RESID_PWD_ERROR = 4,
    ERROR_LOGIN_RESID_SYSTEM = 5,
    ERROR_LOGIN_RESID_VERSION = 6,
    ERROR_LOGIN_RESID_GAME_SERVER_STOP = 7,
    ERROR_LOGIN_RESID_ACCOUT_FORBID = 8,
    ERROR_LOGIN_RESID_ACCOUT_BINDIP = 9,
    ERROR_LOGIN_RESID_LOGINING = 10,
    ERROR_ERATING = 100,
    ERROR_USER_STATE_FREEZED = 1411, // 玩家被冻结
}
