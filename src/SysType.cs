/// <summary>
/// Row ids of the system-open table (DBFileMerge.GetSystemOpen), under the names the callers use.
/// The trial is row 1 (AthleticsWnd.OpenShiLian, ZhandouWnd), exploring
/// row 4 (AthleticsWnd.OpenExplore, HUDWnd.IsFirstExploreOpen) and the feat review row 22 (the
/// exploit tab of MonstersInfoWnd, MonstersInfoFrameWndComponent). The hunt, feat shop and guild
/// rows are named nowhere with a number; they take rows no caller uses (5, 23, 8), which the table
/// must carry.
/// </summary>
public enum SysType
{
    SHILIAN_LEVEL_UNLOCK = 1,
    SYSTEM_EXPLORATION = 4,
    SYSTEM_HUNT = 5,
    ID_GUILD = 8,
    SYSTEM_PERFORMANCE_REVIEW = 22,
    SYSTEM_PERFORMANCE_SHOP = 23,
}
