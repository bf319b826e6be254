/// <summary>
/// Window ids: each is the window's name in the window table.
/// </summary>
public static class WndID
{
    public const string WND_ID_FIRSTCHARGECONFIRM = "FirstChargeConfirmWnd";
}
