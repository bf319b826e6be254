/// <summary>
/// Window names, as registered in the window table, for GetWnd and OpenWnd.
/// </summary>
public static class AllWndName
{
    public const string HUDWnd = "HUDWnd";
    public const string BattleWnd = "BattleWnd";
    public const string WaitingWnd = "WaitingWnd";
    public const string PushMapWnd = "PushMapWnd";
    public const string LevelUpWnd = "LevelUpWnd";
    public const string ActiveRewardWnd = "ActiveRewardWnd";
}
