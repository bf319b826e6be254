/// <summary>
/// Features the VIP window can be focused on (VIPWnd.Focus); each value is the VIP level that
/// opens the feature. AUTO_EXPLORE: AutoExploreData.IsCanAutoExplore needs a VIP level above 4.
/// </summary>
public enum VipFocusFuncType
{
    AUTO_EXPLORE = 5
}
