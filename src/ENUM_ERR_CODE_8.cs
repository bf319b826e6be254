/// <summary>
/// Failure code of a PVE/PVM reply: the server is busy. Its number differs from the other failures
/// those replies are checked against (ENUM_ERR_CODE_7, ENUM_GetMonsterListPVM).
/// </summary>
public enum ENUM_ERR_CODE_8
{
    ERRC_SERVER_BUSY = 1,
}
