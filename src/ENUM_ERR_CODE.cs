/// <summary>
/// Result code of a chat reply; 0 is success.
/// </summary>
public enum ENUM_ERR_CODE
{
    ERRC_SUCCESS_OK = 0,
}
