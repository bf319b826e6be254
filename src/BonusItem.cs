/*
 * Fills one bonus list entry's labels and icon. SetBonus stores the id first, then either shows
 * placeholder text while the data is not loaded, or writes the title, the content, the achieve
 * time and the expiry time (achieve time plus existHours), and sets up the icon from the reward
 * data.
 */
using System;
using UnityEngine;

public class BonusItem : MonoBehaviour {

	public UILabel lblAchieveTime;
    public UILabel lblExpireTime;
    public UILabel lblTitle;
    public UILabel lblContent;

    public CommIconControl Icon;

    private ulong bonusId;

    public ulong BonusId
    {
        get { return bonusId; }
    }

    public void SetBonus(ulong id, string title, DateTime achieveTime, int existHours, string content, DBRewardRuleItemData data, bool isLoaded, int bonusTargetParam1 = 0, int bonusTargetParam2 = 0)
    {
        bonusId = id;
        // In the loading branch the icon is left as it was; it is only initialized once loaded
        // data arrives.
        if (!isLoaded)
        {
            SetLabelContent(lblTitle, "Loading");
            SetLabelContent(lblAchieveTime, string.Empty);
            SetLabelContent(lblExpireTime, string.Empty);
            SetLabelContent(lblContent, "Loading");
        }
        else
        {
            SetLabelContent(lblTitle, title);
            SetLabelContent(lblAchieveTime, achieveTime.ToString(GameApp.GetLocalization().GetText("UILocal", "10035")));
            // Expiry example: achieved at 10:00 with existHours 24 shows 10:00 the next day,
            // formatted with a localized pattern and prefixed with the yellow color tag.
            SetLabelContent(lblExpireTime, FontMgr.FontColor_Yellow + achieveTime.AddHours(existHours).ToString(GameApp.GetLocalization().GetText("UILocal", "10036")));
            SetLabelContent(lblContent, content);

            Icon.Init();
            Icon.SetData(data);
        }

    }

    /// <summary>
    /// Unassigned labels are skipped, so an entry prefab may omit any of the four labels.
    /// </summary>
    private void SetLabelContent(UILabel label, string content)
    {
        if (null != label)
        {
            label.text = content;
        }
    }
}
