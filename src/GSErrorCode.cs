/// <summary>
/// Failure codes (msgNote.uMsgErrno) of a GSAckDoActivity reply; 0, its success, has no name here.
/// </summary>
public enum GSErrorCode
{
    errCodeDocknta_FIRSTPACKAGEHaveGot = 1,
    errCodeDocknta_FIRSTPACKAGEBuyTimeLimit = 2,
    errCodeDocknta_FIRSTPACKAGENOTORDER = 3,
    INVALID_STATE = 4,
    INVALID_SERVER = 5,
    MONEY_NOT_ENOUGH = 6,
    TICKET_NOT_ENOUGH = 7,
    RECEIVED_ALREADY = 8,
    TICKET_NOT_ENOUGH2 = 9,
    InValidTransforID = 10,
    errCodeDocknta_DRAWCARDNotOpen = 11,
    ERROR_CODE_ADD_VALUE_FAILED = 12,
    errCodeDocknta_TURNABLEChangeTaskFailure = 13,
    errCodeDocknta_TURNTABLENotFirstDraw = 14,
    errCodeDocknta_TURNTABLENoCardTime = 15,
    errCodeDocknta_TURNTABLENoEnough = 16,
    errCodeDocknta_Recharge2IsNotRecharge = 17,
    errCodeDocknta_Recharge2HasGot = 18,
}
