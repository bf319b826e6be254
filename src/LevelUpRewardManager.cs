/*
 * Decides whether a level-up reward is claimable by walking the configured reward entries in list
 * order, comparing each against the main role's level and the claimed flags that RoleLevelUpReward
 * holds.
 */
using System.Collections.Generic;
/// <summary>
/// 等级礼包
/// </summary>
public class LevelUpRewardManager
{
    public LevelUpRewardManager()
    { 
    
    }

    public static bool IsEnable()
    {
        int lv = GameApp.GetMainRole().Level;

        List<DBLevelRewardData> rewardList = new List<DBLevelRewardData>();
        if (DBManager.GetDBLevelReward().TryGetList(ref rewardList))
        {
            // The first entry above the role's level ends the search with false, and the first
            // reachable unclaimed entry gives true; for example, level 15 with entries 10
            // (claimed) then 20 returns false.
            for (int i = 0; i < rewardList.Count; i++)
            {
                //低于需要的等级
                if (lv < rewardList[i].Level) return false;


                bool ret = RoleLevelUpReward.Instance().IsGot(rewardList[i].Level);
                if (!ret)
                {
                    return true;
                }
            }
        }

        return false;

       
    }

}
