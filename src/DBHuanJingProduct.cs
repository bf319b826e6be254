/*
 * One product entry: good ID, reward, cost, cost type and rarity flag.
 */
using UnityEngine;

public class DBHuanJingProduct
{
	public int GoodID;
    public DBRewardRuleItemData myReward;
	public int Cost;
	public int CostType;
	public int RareGoods;
}
