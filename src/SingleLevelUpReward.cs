/*
 * Shows one level-up reward: picks the icon sprite and its size from the reward type, writes the
 * count label, and keeps the type and count for read-back through the properties.
 */
using UnityEngine;

public class SingleLevelUpReward : MonoBehaviour {
	public UISprite sprtRewardIcon;
	public UILabel lblRewardNum;

	private RewardType rewardType;
	private int rewardNum;
	
	public RewardType RewardType {
		get{return rewardType;}
	}
	
	public int RewardNum {
		get{return rewardNum;}
	}

	public void SetReward(RewardType type, int num) {
		// Most types force a 32x32 scale, diamond uses the sprite's native size, and leader uses
		// 30x33. A type not listed keeps the previous sprite and scale, but its type and count are
		// still stored and shown.
		switch (type) {
		case RewardType.AT_AP_ITEM_NUM:
			sprtRewardIcon.spriteName = "iconPotion";
			sprtRewardIcon.transform.localScale = new Vector3(32.0f, 32.0f, 1.0f);
			break;
		case RewardType.AT_GOLD_EGG:
			sprtRewardIcon.spriteName = "NiuDan0";
			sprtRewardIcon.transform.localScale = new Vector3(32.0f, 32.0f, 1.0f);
			break;
		case RewardType.AT_SILVER_EGG:
			sprtRewardIcon.spriteName = "NiuDan1";
			sprtRewardIcon.transform.localScale = new Vector3(32.0f, 32.0f, 1.0f);
			break;
		case RewardType.AT_COPPER_EGG:
			sprtRewardIcon.spriteName = "NiuDan2";
			sprtRewardIcon.transform.localScale = new Vector3(32.0f, 32.0f, 1.0f);
			break;
		case RewardType.AT_GOLD:
			sprtRewardIcon.spriteName = "gold";
			sprtRewardIcon.transform.localScale = new Vector3(32.0f, 32.0f, 1.0f);
			break;
		case RewardType.AT_DIAMOND:
			sprtRewardIcon.spriteName = "yuanbao";
			sprtRewardIcon.MakePixelPerfect();
			break;
		case RewardType.AT_Leader:
			sprtRewardIcon.spriteName = "XuanZeDuiZhang";
			sprtRewardIcon.transform.localScale = new Vector3(30.0f, 33.0f, 1.0f);
			break;
		}
		rewardType = type;
		rewardNum = num;
		lblRewardNum.text = num.ToString();
	}
}
