/*
 * Sets one reward cell's icon sprite and amount label from a reward type and count, and renames
 * the GameObject after the type's number.
 */
using UnityEngine;

public class SingleReward : MonoBehaviour 
{
	public enum SingleRewardType
	{
		eSRT_GOLD = 0,      //金币
		eSRT_GOLD_EGG = 1,  //金蛋
		eSRT_SILVER_EGG = 2,//银蛋
		eSRT_COPPER_EGG = 3,//铜蛋
		eSRT_AP_POTION = 4, //体力药水
		eSRT_GOLD_INGOT = 5,//金锭
	}

	public UILabel lblRewardNum;
	public UISprite sprtRewardImg;

	/// <summary>
	/// A type value outside the enum matches no case and sets an empty sprite name. Both widgets
	/// are optional and are skipped when unassigned.
	/// </summary>
	public void SetRewardInfo(SingleRewardType type, int num)
	{
		string sprtName = string.Empty;
		switch (type)
		{
			case SingleRewardType.eSRT_GOLD:
				sprtName = "gold";
				break;
			case SingleRewardType.eSRT_GOLD_EGG:
				sprtName = "NiuDan0";
				break;
			case SingleRewardType.eSRT_SILVER_EGG:
				sprtName = "NiuDan1";
				break;
			case SingleRewardType.eSRT_COPPER_EGG:
				sprtName = "NiuDan2";
				break;
			case SingleRewardType.eSRT_AP_POTION:
				sprtName = "iconPotion";
				break;
			case SingleRewardType.eSRT_GOLD_INGOT:
				sprtName = "yuanbao";
				break;
		}
		if (null != sprtRewardImg)
		{
			sprtRewardImg.spriteName = sprtName;
		}
		if (null != lblRewardNum)
		{
			lblRewardNum.text = num.ToString();
		}
		// Padded to two digits, e.g. eSRT_AP_POTION becomes 04, so names sort in enum order.
		this.transform.name = ((int)type).ToString("d2");
	}
}
