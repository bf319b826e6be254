/*
 * Fills one skill row from a skill ID, the pet's current level and the level limit. IDs below 1000
 * only hide the LapSpr sprites and leave the rest untouched. Otherwise the row shows the name, the
 * current and next level, the next level's note, the icon and colour background, and the upgrade
 * state. The gold and scroll costs of the next level's record are stored in costGold and
 * costScoll, where the window reads them before sending an upgrade.
 */
using UnityEngine;

public class JiNengUnit : MonoBehaviour
{
	public UISprite skillSpr;

	public UISprite skillBak;

	public UILabel skillName;

	public UILabel skillNowName;

	public UILabel skillNextName;

	public UILabel skillCase;

	public UILabel skillInfo;

	public UILabel skillNextInfo;

	public UILabel skillLevel;

	public UILabel skillNowLevel;

	public UILabel skillNextLevel;

	public UILabel SkillCostJinBi;

	public UILabel SkillCostCanJuan;

	public UISprite backSpr;

	public GameObject ShenJiClickObj;

	public UISprite ShenJiSpr;

	public int costGold;

	public int costScoll;

	public UISprite[] LapSpr = new UISprite[3];

	public void GetSkill(int skillId, string skillCases, string skillInfos, int NowLevel, int WillLevel)
	{
		if (skillId < 1000)
		{
			foreach (UISprite pip in LapSpr)
			{
				pip.gameObject.SetActive(value: false);
			}
			return;
		}
		Debuger.Log(NowLevel + "(((" + WillLevel);
		// skillCases text with an underscore loses its last two characters, and all LapSpr sprites
		// are shown empty. Any other text loses one character and gets filled sprites for the
		// current level.
		if (skillCases.Contains("_"))
		{
			skillCases = skillCases.Remove(skillCases.Length - 2, 2);
			foreach (UISprite pip in LapSpr)
			{
				pip.spriteName = "gouyukong";
			}
			if (backSpr != null)
			{
				backSpr.gameObject.SetActive(value: true);
			}
		}
		else
		{
			skillCases = skillCases.Remove(skillCases.Length - 1, 1);
			Debuger.Log("#W##########################################################################");
			foreach (UISprite pip in LapSpr)
			{
				pip.spriteName = "gouyukong";
			}
			// Fills NowLevel + 1 sprites, for example sprites 0 and 1 at level 1, so NowLevel must
			// stay below the length of LapSpr.
			for (int k = 0; k < NowLevel + 1; k++)
			{
				LapSpr[k].spriteName = "gouyu";
			}
			if (backSpr != null)
			{
				backSpr.gameObject.SetActive(value: false);
			}
		}
		skillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", skillId);
		skillNowName.text = GameApp.GetLocalization().GetText("SkillNameLocal", skillId);
		skillNextName.text = GameApp.GetLocalization().GetText("SkillNameLocal", skillId);
		// The level label sits right of the name at 22 units per name character. A four-character
		// name puts it at x = -110.
		skillLevel.transform.localPosition = new Vector3((float)(skillName.text.Length * 22 - 198), -26f, -2f);
		string skillIdText = skillId.ToString();
		int displayLevel = int.Parse(skillIdText.Substring(skillIdText.Length - 2, 2)) + NowLevel;
		skillLevel.text = displayLevel.ToString();
		skillNowLevel.text = displayLevel.ToString();
		skillNextLevel.text = (displayLevel + 1).ToString();
		skillInfo.text = skillInfos;
		skillNextInfo.text = GameApp.GetLocalization().GetText("SkillNoteLocal", skillId + NowLevel + 1);
		skillSpr.atlas = DBManager.GetDBPetSkill().SkillAtlas.GetComponent<UIAtlas>();
		skillSpr.spriteName = DBManager.GetDBPetSkill().GetPetData(skillId).Icon;
		skillBak.enabled = true;
		skillBak.spriteName = "skillBakColor" + DBManager.GetDBPetSkill().GetPetData(skillId).Colour;
		if (NowLevel == 2)
		{
			ShenJiSpr.spriteName = "2";
		}
		// A level below the limit overrides the sprite set for level 2 and replaces the skillCases
		// text with a fixed localized string.
		if (NowLevel < WillLevel)
		{
			ShenJiSpr.spriteName = "3";
			skillCase.text = GameApp.GetLocalization().GetText("UILocal", 20473);
		}
		else
		{
			skillCase.text = skillCases;
		}
		// Level records sit at consecutive IDs after the base skill ID, so skillId + NowLevel + 1
		// is the next level's record, and the upgrade costs are read from it.
		costGold = DBManager.GetDBPetSkill().GetPetData(skillId + NowLevel + 1).LevelUpGold;
		costScoll = DBManager.GetDBPetSkill().GetPetData(skillId + NowLevel + 1).LevelUpScroll;
		SkillCostJinBi.text = costGold.ToString();
		SkillCostCanJuan.text = costScoll.ToString();
	}
}
