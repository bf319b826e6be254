/// <summary>
/// 月光宝盒
/// </summary>
public class MoonLightTreasureManager
{
    public MoonLightTreasureManager()
    {
    
    }


    /// <summary>
    /// 还能得到的数量
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static uint GetRemainEnableNum(DBMoonLightTreasureData data)
    {
        uint enableNum = GetEnableNum(data);
        uint gotNum = GetGotNum(data.type);

        // This is the VIP allowance minus recorded purchases, clamped at zero because uint
        // subtraction would wrap; an allowance of 5 with 7 bought gives 0, not a huge value.
        if (enableNum > gotNum) return enableNum - gotNum;
        return 0;
    }




    /// <summary>
    /// 得到总共可能得到的数目
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static uint GetEnableNum(DBMoonLightTreasureData data)
    {
        uint vipLv = GameApp.GetMainRole().VIPLevel;
        // The table maps a VIP level to an allowance, and a VIP level with no entry yields 0
        // instead of throwing.
        if (data.Dic.ContainsKey(vipLv)) return data.Dic[vipLv];

        return 0;
    }

    public static uint GetEnable(uint type)
    {
        DBMoonLightTreasureData data = new DBMoonLightTreasureData();

        // The config row is looked up by the type narrowed to ushort; with no row the allowance is
        // 0.
        if (DBManager.GeDBMoonLightTreasure().TryGetData((ushort)type, ref data))
        {
            return GetEnableNum(data);
        }

        return 0;
    }

    public static uint GetGotNum(uint type)
    {
        RoleMoonLightTreasureData data = new RoleMoonLightTreasureData();

        // A type with no record counts as nothing bought.
        if (RoleMoonLightTreasure.Instance().TryGetData(type, ref data))
        {
            return data.buyNum;
        }

        return 0;
    }

    public static bool IsEnable()
    {
        //黄金宝箱数大于0，或白银宝箱数大于0
        bool hasGoldBox = GameApp.GetMainRole().GetMoonLightBoxNum(MoonLightTreasureTypeEnum.Gold) > 0;
        bool hasSilverBox = GameApp.GetMainRole().GetMoonLightBoxNum(MoonLightTreasureTypeEnum.Silver) > 0;

        // Box counts are read from the main role, not from the purchase records kept in
        // RoleMoonLightTreasure.
        if (hasGoldBox || hasSilverBox) return true;
        return false;
    }
}
