/// <summary>
/// Window names, as registered in the window table, for GetWnd and OpenWnd.
/// </summary>
public static class UIWndNameType
{
    public const string BattleWnd = "BattleWnd";
    public const string SelectCharWnd = "SelectCharWnd";
}
