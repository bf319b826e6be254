/*
 * Fills one skill row of a preview: icon, quality frame, localized name, level and condition text.
 * GetSkill is the single entry point. Ids below 1000 hide the row's frame and click object and
 * stop there. Otherwise it reads the skill record from DBManager, places the level label just
 * after the name text and the condition label after the level. It then picks greyed or active
 * styling from JingJieLevel.
 */
using System;

using UnityEngine;

/// <summary>
/// 预览技能描述类
/// </summary>
public class PreviewSkill : MonoBehaviour {

    public UISprite skillSpr;	// 技能图片
    public UISprite skillBak;	// 技能图片背景图（品阶图）
    public UILabel skillName;	// 技能名字
    public UILabel skillCase;	// 技能条件
    public UILabel skillInfo;	// 技能信息
    public UILabel skillLevel;	// 技能等级
    public UISprite backSpr;	// 技能背景（因技能条件未满足而变灰）
    public UnityEngine.GameObject ShenJiClickObj;
    public UnityEngine.GameObject aoYiPre;
	// 四个技能进阶反花
    public UISprite[] LapSpr = new UISprite[4];

    /// <summary>
    /// 获取技能
    /// </summary>
    /// <param name="skillId">技能Id</param>
    /// <param name="skillCases">技能进阶条件</param>
    /// <param name="skillInfos">技能信息</param>
    /// <param name="NowLevel">技能当前等级</param>
    /// <param name="WillLevel">能习得的下一级技能的等级</param>
    /// <param name="index">编号</param>
    /// <param name="JingJieLevel">进阶等级</param>
    public void GetSkill(int skillId, string skillCases, string skillInfos, 
        int NowLevel, int WillLevel, int index, int JingJieLevel = 0) {
        // Ids under 1000 count as no skill: only the click object and frame are hidden, and the
        // labels keep their previous content.
        if (skillId < 1000) {
            ShenJiClickObj.SetActive(false);
            skillBak.gameObject.SetActive(false);
            return;
        }

        DBPetSkillData tempData = DBManager.GetDBPetSkill().GetPetData(skillId);
        // This type shows aoYiPre and shifts the name label, which also moves the level label,
        // since its x is computed from the name's position.
        if (tempData.Type == "In_Round_Skill_Ex" && aoYiPre != null) {
            aoYiPre.SetActive(true);
            skillName.transform.localPosition = new Vector3(-148f, -18f, -2f);
        }
        skillInfo.text = skillInfos;
        skillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", skillId);
        // Level x assumes about 12 units per name character; for example, a 4-character name at x
        // -148 puts the level at 4*12 - 148 + 4 = -96.
        skillLevel.transform.localPosition = new Vector3(skillName.text.Length * 12 + skillName.transform.localPosition.x + 4, -20, -2);

        string skillStr = skillId.ToString();
        // The id's last two digits give the base level, and NowLevel is added; for example, id
        // 10203 with NowLevel 2 gives 3 + 2 = 5. Ids here are at least 1000, so two digits always
        // exist.
        int ilevel = int.Parse(skillStr.Substring(skillStr.Length - 2, 2)) + NowLevel;
        // Only JingJieLevel 1 adds one to the displayed level; other non-zero values show ilevel
        // unchanged.
        if (JingJieLevel == 1) {
            skillLevel.text = (ilevel+JingJieLevel).ToString();
        } else {
            skillLevel.text = ilevel.ToString();
        }

        skillSpr.atlas = DBManager.GetDBPetSkill().SkillAtlas.GetComponent<UIAtlas>();
        skillSpr.spriteName = DBManager.GetDBPetSkill().GetPetData(skillId).Icon;
        skillBak.enabled = true;
        // The frame sprite name is the fixed prefix followed by the record's Colour value.
        skillBak.spriteName = "skillBakColor" + DBManager.GetDBPetSkill().GetPetData(skillId).Colour;
        skillCase.transform.localPosition = skillLevel.transform.localPosition + new Vector3(14, 0, 0);

        ShenJiClickObj.SetActive(false);
		// JingJieLevel 0 gives the greyed look: the back sprite is shown and aoYiPre is tinted
		// grey. Index 1 or 2 then selects a localized condition text; any other index keeps the
		// previous skillCase text.
		if (JingJieLevel == 0) {
            if (backSpr != null)
            {
                backSpr.gameObject.SetActive(true);
            }

            if (aoYiPre != null)
            {
                aoYiPre.GetComponent<UISprite>().color = new Color(0.376f, 0.376f, 0.376f, 1f);
            }
            if (index == 1)
            {
                skillCase.text = "(" + GameApp.GetLocalization().GetText("UILocal", "60544") + ")";
            }
            else if (index == 2)
            {
                skillCase.text = "(" + GameApp.GetLocalization().GetText("UILocal", "60545") + ")";
            }
        } else {
            // Any non-zero JingJieLevel hides the grey back and shows the caller's condition
            // string in parentheses.
            if (backSpr != null) {
                backSpr.gameObject.SetActive(false);
            }
            skillCase.text = "("+skillCases+")";
        }
    }

    private void OnDestory() {
        skillSpr = null;
        skillBak = null;
        skillName = null;
        skillCase = null;
        skillInfo = null;
        skillLevel = null;
        backSpr = null;
        LapSpr = null;
        ShenJiClickObj = null;
        aoYiPre = null;
    }
}
