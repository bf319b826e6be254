/*
 * Sets up one activity list entry. SetActivity chooses a background sprite and a localized button
 * caption by activity type, shows the given detail text, and stores the type for the apply-button
 * click handler.
 */
using UnityEngine;

public class ActivityItem : MonoBehaviour
{
	public UISprite sprtBackground;
	public UILabel lblIntro;
	public GameObject goBtnApply;
	public UILabel lblBtnTag;
	ActivityType activityType;

	public enum ActivityType
	{
		eAT_RECHARGE = 0,
		eAT_SPECIAL_CARD = 1,
		eAT_CHALLENGE = 2,
		eAT_INFOMATION = 3,
	}

	void AddEventListener()
	{
		if (null != goBtnApply)
		{
			UIEventListener.Get(goBtnApply).onClick += OnApplyButtonClicked;
		}
	}

	public void SetActivity(ActivityType type, string detail)
	{
		string sprtName = string.Empty;
		string labelId = string.Empty;
		// Each type maps to one sprite and one text id in the LqUILocal table. An unlisted type
		// falls to default, so both names stay empty and are still applied below.
		switch (type)
		{
			case ActivityType.eAT_RECHARGE:
				sprtName = "bj_1team";
				labelId = "90";
				break;
			case ActivityType.eAT_SPECIAL_CARD:
				sprtName = "bj_2team";
				labelId = "91";
				break;
			case ActivityType.eAT_CHALLENGE:
				sprtName = "bj_3team";
				labelId = "92";
				break;
			case ActivityType.eAT_INFOMATION:
				sprtName = "bj_4team";
				labelId = "93";
				break;
			default:
				break;
		}
		sprtBackground.spriteName = sprtName;
		lblBtnTag.text = GameApp.GetLocalization().GetText("LqUILocal", labelId);
		lblIntro.text = detail;
		activityType = type;
	}

	void OnApplyButtonClicked(GameObject go)
	{
		switch (activityType)
		{
			case ActivityType.eAT_RECHARGE:
				break;
			case ActivityType.eAT_SPECIAL_CARD:
				break;
			case ActivityType.eAT_CHALLENGE:
				break;
			case ActivityType.eAT_INFOMATION:
				break;
			default:
				break;
		}
	}
}
