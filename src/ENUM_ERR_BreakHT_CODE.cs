/// <summary>
/// Result codes (msgNote.uMsgErrno) of the card break-through reply; 0 is success.
/// </summary>
public enum ENUM_ERR_BreakHT_CODE
{
    USER_BREAKTHROUGH_ERROR_SUCCESS = 0,
    USER__BREAKTHROUGH_ERROR_MAX = 1,
}
