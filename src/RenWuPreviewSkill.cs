/*
 * Fills one skill entry with its icon, name and level, and swaps the icon atlas to show the skill
 * as open or greyed out.
 */
using UnityEngine;

public class RenWuPreviewSkill : MonoBehaviour
{
    public UISprite skillSpr;
    public UILabel skillName;
    public UILabel skillCase;

    public UIAtlas greyAtlas;


    // 设置技能信息
    public void GetSkill(int skillId, bool isSkillOpen = false)
    {
        // IDs below 1000 are ignored. The level comes from the last two digits: 1203 shows Lv.3
        // because the tens digit is 0, and 1215 shows Lv.15.
        if (skillId < 1000)
        {
            return;
        }

        string skillIdText = skillId.ToString();

        //设置技能名称和等级
        if (skillIdText.Substring(skillIdText.Length - 2, 1) == "0")
        {
            skillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", skillId);
            skillCase.text = "Lv." + skillIdText.Substring(skillIdText.Length - 1, 1);
        }
        else
        {
            skillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", skillId);
            skillCase.text = "Lv." + skillIdText.Substring(skillIdText.Length - 2, 2);
        }

        //设置技能图片
        skillSpr.spriteName = DBManager.GetDBPetSkill().GetPetData(skillId).Icon;
    }

    public void SetSkillOpen(bool bIsSkillOpen)
    {
        if (bIsSkillOpen == false)
        {
            // Only the atlas changes here; the sprite name set by GetSkill is kept.
            skillSpr.atlas = greyAtlas;
        }
        else
        {
            skillSpr.atlas = DBManager.GetDBPetSkill().SkillAtlas.GetComponent<UIAtlas>();
        }
    }
}
