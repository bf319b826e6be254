/// <summary>
/// Window names, as registered in the window table, for GetWnd and OpenWnd.
/// </summary>
public static class UIWndName
{
    public const string GuideWnd = "GuideWnd";
    public const string LevelWnd = "LevelWnd";
    public const string SaoDangWnd = "SaoDangWnd";
    public const string PrologueWnd = "PrologueWnd";
    public const string DungeonWnd = "DungeonWnd";
}
