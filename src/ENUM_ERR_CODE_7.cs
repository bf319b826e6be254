/// <summary>
/// Failure code of a PVE/PVM reply: not enough AP. Its number differs from the other failures
/// those replies are checked against (ENUM_ERR_CODE_8, ENUM_GetMonsterListPVM).
/// </summary>
public enum ENUM_ERR_CODE_7
{
    ERRC_AP_NOT_ENOUGH = 2,
}
