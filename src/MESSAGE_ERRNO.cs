/// <summary>
/// Result codes (msgNote.uMsgErrno) of the goods-exchange and activity-config replies; 0 is success.
/// </summary>
public enum MESSAGE_ERRNO
{
    MESSAGE_ERRNO_SUCCESS = 0,
    MESSAGE_ERRNO_GOODS_NOT_ENOUGH = 1,
    MESSAGE_ERRNO_EXCHANGENUM_NOT_ONCE = 2,
    MESSAGE_ERRNO_EXCHANGENUM_NOT_EVERYDAY = 3,
    MESSAGE_ERRNO_EXCHANGENUM_NOT_FOREVER = 4,
    MESSAGE_ERRNO_ADD_ERROR = 5,
    MESSAGE_ERRNO_REQ = 6,
    MESSAGE_ERRNO_NOTENOUGH_DIAMSON = 7,
}
