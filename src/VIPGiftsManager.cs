/// <summary>
/// Reports whether any configured VIP level reward can still be bought: the player's VIP level must
/// be at least that level, level 0 never counts, and RoleVIPGifts must not already list the level
/// as bought.
/// </summary>
public class VIPGiftsManager
{
    /// <summary>
    /// 判断是否能购买VIP礼包
    /// </summary>
    public static bool IsEnableBuy()
    {
        System.Collections.Generic.Dictionary<int, VIPLevelRewardData> vipReward = DBManager.GetDBVIP().GetVIPLevelRewardDBData();
        foreach (System.Collections.Generic.KeyValuePair<int, VIPLevelRewardData> item in vipReward)
        {
            if (_IsEnable(item.Value.VIPLevel))
            {
                return true;
            }
        }
        return false;
    }

    private static bool _IsEnable(int vipLevel)
    {
        if (vipLevel == 0)
        {
            return false;
        }
        if (GameApp.GetMainRole().VIPLevel >= vipLevel && !RoleVIPGifts.Instance().HaveGift((ushort)vipLevel))
        {
            return true;
        }
        return false;
    }
}
