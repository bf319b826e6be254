/// <summary>
/// Result codes (msgNote.uMsgErrno) of the create-role reply; 0 is success.
/// </summary>
public enum ENUM_CREATE_USER_ERROR
{
    eCreateUserSucceed = 0,
    eCreateUserUser = 1,
    eCreateUserName = 2,
    eCreateUserUserName = 3,
    eCreateUserExist = 4,
    eCreateStatusError = 5,
}
