/*
 * Fills one sign-in calendar cell: a days label, a reward icon with its text, and a background and
 * stamp chosen by status. Type 5 is a card reward, whose icon and name come from the pet table.
 * Types 1 to 4 index the two parallel arrays of sprite names and text IDs.
 */
using UnityEngine;

public class SignInRewardItem : MonoBehaviour
{
	//背景
	public UISprite sprtBackground;
	//已累积天数
	public UILabel lblDays;
	//奖励图标
	public UISprite sprtRewardIcon;
	//奖励卡片
	public UISprite sprtCardRewardIcon;
	//奖励信息
	public UILabel lblRewardInfo;
	//完成标记
	public UISprite sprtFinishStamp;

	public enum SignInRewardStatus{
		SIS_RECEIVED = 0,
		SIS_TODAY,
		SIS_UNRECEIVED
	}
	private SignInRewardStatus currentState;
	private Vector3 finishStampOriginPos;

	public string selectedBGSpriteName = "xuanzhongdiban";
	public string unselectedBGSpriteName = "gongyongdiban";
	public string[] normalRewardSpriteName= new string[]{"gold","iconPotion","yuanbao","NiuDan1"};
	public string[] normalRewardNameTextId=new string[]{"110","111","112","113"};

	public void SetRewardInfo(int days, int type, int numOrCardId, SignInRewardStatus state)
	{
		// Set the number of consecutive days
		SetLabelContent( lblDays, GameApp.GetLocalization().GetText("UILocal", "10019").Replace("param1", days.ToString()) );
		// Names the object with the day zero-padded to two digits, e.g. day 7 becomes "07".
		transform.name = days.ToString("d2");

		// Set the reward type
		bool isNormal = (5 != type);
		sprtCardRewardIcon.enabled = !isNormal;
		sprtRewardIcon.enabled = isNormal;
		string rewardInfo = GameApp.GetLocalization().GetText("UILocal","10020");
		if (isNormal) {
			sprtRewardIcon.spriteName = normalRewardSpriteName[type-1];
			string rewardName = GameApp.GetLocalization().GetText("LqUILocal", normalRewardNameTextId[type-1]);
			rewardInfo = rewardInfo.Replace("param1", rewardName).Replace("param2", numOrCardId.ToString());
		} else {
			// If no pet is found, the card icon keeps its previous sprite and the name is empty.
			// The card quantity shown is always "1".
			DBPetData cardInfo = DBManager.GetDBPet().GetPetData(numOrCardId);
			if (cardInfo != null){
				sprtCardRewardIcon.spriteName = cardInfo.Icon;
			}
			string rewardName = cardInfo != null ? GameApp.GetLocalization().GetText("CardNameLocal", cardInfo.NameID) : string.Empty;
			rewardInfo = rewardInfo.Replace("param1", rewardName).Replace("param2","1");
		}
		SetLabelContent(lblRewardInfo, rewardInfo);

		// RECEIVED and TODAY look the same: the stamp is shown on the selected background. Only
		// UNRECEIVED hides the stamp and uses the unselected background.
		switch (state) {
		case SignInRewardStatus.SIS_RECEIVED:
			sprtFinishStamp.enabled = true;
			sprtBackground.spriteName = selectedBGSpriteName;
			break;
		case SignInRewardStatus.SIS_TODAY:
			sprtFinishStamp.enabled = true;
			sprtBackground.spriteName = selectedBGSpriteName;
			break;
		case SignInRewardStatus.SIS_UNRECEIVED:
			sprtFinishStamp.enabled = false;
			sprtBackground.spriteName = unselectedBGSpriteName;
			break;
		}
		// The state is stored here and nowhere else in this class.
		currentState = state;
	}

	private void SetLabelContent(UILabel label, string content) {
		if (null != label) {
			label.text = content;
		}
	}
}
