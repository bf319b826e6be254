/// <summary>
/// Result of a repeated-recharge claim (IsSuccess): 0 request accepted, 1 reward received,
/// 2 claim limit reached.
/// </summary>
public enum EmResultCode
{
    emResultCode_Succeed = 1,
    emResultCode_Fault1 = 2,
}
