/// <summary>
/// What a set-captain request/reply does (uMsgType): TeamWndPanel sends 1 to set the captain.
/// </summary>
public enum TSetCaptainMsgType
{
    TSETCAPTAIN_MSG_TYPE_CANCEL = 0,
    TSETCAPTAIN_MSG_TYPE_SET = 1,
}
