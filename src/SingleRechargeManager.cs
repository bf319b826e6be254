/// <summary>
/// Decides whether a single-recharge activity has a reward to claim by matching each configured
/// reward entry against the player's purchase record, looked up by activity id and the entry's
/// costparam1. An entry counts when it has been bought at least once and is not yet fully claimed;
/// a group counts when any of its entries does, and the parameterless overload checks every
/// configured group. When no player record exists, the entry is neither active nor claimed, so it
/// does not count.
/// </summary>
public class SingleRechargeManager
{
    /// <summary>
    /// 活动是否可用
    /// </summary>
    public static bool IsEnable()
    {
        foreach (DBSingleRechargeGroupData data in DBSingleRecharge.Instance().Dic.Values)
        {
            if (_IsEnable(data) )
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsEnable(int actID)
    {
        DBSingleRechargeGroupData data = new DBSingleRechargeGroupData();
        if (DBSingleRecharge.Instance().TryGetData(actID, ref data))
        {
           return _IsEnable(data);
        }
        return false;
    }

    private static bool _IsEnable(DBSingleRechargeGroupData groupData)
    {
        // An empty entry list makes the group unavailable.
        for (int i = 0; i < groupData.AList.Count; i++)
        {
            if (IsEnable(groupData.actID, groupData.AList[i]))
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsEnable(int actID, DBSingleRechargeData data)
    {
        bool isActived = IsRechargeActived(actID, data);
        bool isGot = IsGot(actID, data);
        return isActived && !isGot;
    }

    public static bool IsRechargeActived(int actID, DBSingleRechargeData data)
    {
        RoleSingleRechargeData roleSingleRechargeData = new RoleSingleRechargeData();
        if (RoleSingleRecharge.Instance().TryGetData(actID, data.costparam1, ref roleSingleRechargeData))
        {
            return roleSingleRechargeData.TotalBuyTimes != 0;
        }
        return false;
    }

    public static bool IsGot(int actID, DBSingleRechargeData data)
    {
        RoleSingleRechargeData roleSingleRechargeData = new RoleSingleRechargeData();
        if (RoleSingleRecharge.Instance().TryGetData(actID, data.costparam1, ref roleSingleRechargeData))
        {
            // Claimed when the claimed count reaches the configured limit, or when every purchase
            // so far has been claimed; for example with Times 3 and TotalBuyTimes 2, GotTime 2
            // counts as claimed, while GotTime 1 leaves one reward open.
            if (roleSingleRechargeData.GotTime >= data.Times)
            {
                return true;
            }
            else if ((roleSingleRechargeData.GotTime == roleSingleRechargeData.TotalBuyTimes) && roleSingleRechargeData.TotalBuyTimes > 0)
            {
                return true;
            }
            return false;  
        }
        return false;
    }
}
