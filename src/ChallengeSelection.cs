/*
 * Fills one difficulty entry of a dreamland boss challenge panel and passes the player's choice to
 * the team window. Start applies the serialized difficulty through SetDifficulty. SetDifficulty
 * reads the score and star values for the current dreamland id from the database table and sets
 * the difficulty icons. It then spawns a pet display for the boss card and hides that display's
 * extra widgets. Clicking the challenge button opens DreamlandChallengeTeamWnd if it is not
 * already open and hands the difficulty over, shifted up by one.
 */
using UnityEngine;

public class ChallengeSelection : MonoBehaviour
{
	public UISprite sprtDfctTag;
	public UISprite sprtDfctTextImg;
	public UILabel lblGroupScore;
	public UILabel lblScore;
	public UILabel lblStarMul;
	public GameObject goPetRoot;
	public GameObject goBtnChallenge;
	public int difficulty;

	private void Start()
	{
		SetDifficulty(difficulty);
		UIEventListener.Get(goBtnChallenge).onClick = OnBtnChallengeClicked;
	}

	public void SetDifficulty(int dfct)
	{
		// dbData may be null; each score and star label then shows "0" instead of throwing.
		DreamLandDbData dbData = DBManager.GetDbDreamLand().GetDreamlandDbDataById((int)DreamLandData.Instance().DreamlandInfo.m_dreamlandID);
		switch (dfct)
		{
		case 0:
			sprtDfctTag.spriteName = "JianDanIcon";
			sprtDfctTextImg.spriteName = "JianDan";
			lblScore.text = dbData == null ? "0" : dbData.EasyScore.ToString();
			lblStarMul.text = dbData == null ? "0" : dbData.EasyStar.ToString();
			break;
		case 1:
			sprtDfctTag.spriteName = "PuTongIcon";
			sprtDfctTextImg.spriteName = "PuTong";
			lblScore.text = dbData == null ? "0" : dbData.NormalScore.ToString();
			lblStarMul.text = dbData == null ? "0" : dbData.NormalStar.ToString();
			break;
		case 2:
			sprtDfctTag.spriteName = "KunNanIcon";
			sprtDfctTextImg.spriteName = "KunNan";
			lblScore.text = dbData == null ? "0" : dbData.HardScore.ToString();
			lblStarMul.text = dbData == null ? "0" : dbData.HardStar.ToString();
			break;
		default:
			break;
		}
		// The group score and the boss pet below read the difficulty field, not the dfct argument,
		// so a call with a different dfct changes only the icons and the score labels.
		lblGroupScore.text = DreamLandData.Instance().GetBossGroupScore(difficulty).ToString();

		GameObject goResPet = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle") as GameObject;
		ZuDuiGetPet petController = NGUITools.AddChild(goPetRoot, goResPet).GetComponent<ZuDuiGetPet>();
		Debuger.Log("Difficulty : " + difficulty + " Dbid : " + DreamLandData.Instance().GetBossInfo(difficulty)[1].m_cardDBID);
		// Takes element [1] of the boss info for this difficulty, so that list must hold at least
		// two entries.
		petController.GetPetByDBID((int)DreamLandData.Instance().GetBossInfo(difficulty)[1].m_cardDBID, 225f, 380f, 170f);
		petController.target.transform.localScale = new Vector3(petController.target.transform.localScale.x, petController.target.transform.localScale.y, 10f);
		petController.LvObject.SetActive(false);
		petController.bakLong.gameObject.SetActive(false);
		petController.choseStar_Button.SetActive(false);
		petController.SetHuaWenHide();
		for (int i = 0; i < petController.dibanSpr.Length; i++)
		{
			petController.dibanSpr[i].enabled = false;
		}
		petController.ClickObj.SetActive(false);
	}

	private void OnBtnChallengeClicked(GameObject go)
	{
		Debuger.Log("Challenge btn clicked , dfct :  " + difficulty);
		if (DreamlandChallengeTeamWnd.Instance == null || !DreamlandChallengeTeamWnd.Instance.IsOpen())
		{
			GameApp.GetUIManager().OpenWnd("DreamlandChallengeTeamWnd", true, true, eUILayer.MaxLayer);
			// SelectedDifficulty is one-based: difficulty 0 becomes 1 and 2 becomes 3. Instance is
			// read right after OpenWnd, so opening the window must already have set it.
			DreamlandChallengeTeamWnd.Instance.SelectedDifficulty = difficulty + 1;
		}
	}
}
