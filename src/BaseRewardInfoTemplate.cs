/*
 * Shows one reward icon with a base count and optional extra and VIP extra counts, then rolls
 * those counts up from zero. InitData must run before StartAnim, because both animation callbacks
 * read the target counts it stores. Lines whose count is not positive are hidden, and the VIP line
 * moves up when the extra line is hidden.
 */
using UnityEngine;

public class BaseRewardInfoTemplate : MonoBehaviour
{
    public UISprite sprtRewardIcon;

    public UILabel lblRewardNum;

    public GameObject goExtraReward;

    public UILabel lblExtraRewadNum;

    public GameObject goVipExtraReward;

    public UILabel lblVipExtraReward;

    /// <summary>
    /// Targets set by InitData and read by both animation callbacks.
    /// </summary>
    private int targetBaseNum;

    private int targetExtraNum;

    private int targetVipExtraNum;

    /// <summary>
    /// Unknown reward types keep the gold icon.
    /// </summary>
    public void InitData(RewardType type, int baseAwardNum, int extraAwardNum, int vipExtraAwardNum)
    {
        string spriteName = "JinBi";
        switch (type)
        {
            case RewardType.AT_GOLD:
                spriteName = "JinBi";
                break;
            case RewardType.AT_EXP:
                spriteName = "EXP";
                break;
            case RewardType.AT_Feat:    //功勋
                spriteName = "gongxun";
                break;
            case RewardType.AT_DLCOIN: spriteName = "HuanJingBi"; break;    // 幻境币
        }
        sprtRewardIcon.spriteName = spriteName;

        targetBaseNum = baseAwardNum;
        targetExtraNum = extraAwardNum;
        targetVipExtraNum = vipExtraAwardNum;

        // A count of zero or less hides its line.
        goExtraReward.SetActive(targetExtraNum > 0);
        goVipExtraReward.SetActive(targetVipExtraNum > 0);

        Vector3 vec3LocalPos = goVipExtraReward.transform.localPosition;
        // With no extra reward shown, the VIP line moves up into its slot.
        vec3LocalPos.y = goExtraReward.activeSelf ? -28 : 4;
        goVipExtraReward.transform.localPosition = vec3LocalPos;
    }

    /// <summary>
    /// Counters roll from 0 to their targets with easeOutCubic. The finish callback then writes the
    /// exact values, since the int cast in each update truncates.
    /// </summary>
    public void StartAnim(float animDuration)
    {
        lblRewardNum.text = "0";
        lblExtraRewadNum.text = "0";
        lblVipExtraReward.text = "0";

        // iTween finds OnAnimUpdating and OnAnimFinished by their names on this gameObject, so
        // renaming either method stops the counters updating.
        iTween.ValueTo(gameObject, iTween.Hash(
                "from", (float)0,
                "to", (float)1,
                "time", animDuration,
                "easetype", iTween.EaseType.easeOutCubic,
                "onupdatetarget", gameObject,
                "onupdate", "OnAnimUpdating",
                "oncompletetarget", gameObject,
                "oncomplete", "OnAnimFinished",
                "ignoretimescale", false
            )
        );
    }

    void OnAnimUpdating(float value)
    {
        // For example, a target of 250 shows 125 at value 0.5 and 249 at 0.999.
        lblRewardNum.text = ((int)(targetBaseNum * value)).ToString();
        lblExtraRewadNum.text = ((int)(targetExtraNum * value)).ToString();
        lblVipExtraReward.text = ((int)(targetVipExtraNum * value)).ToString();
    }

    void OnAnimFinished()
    {
        lblRewardNum.text = targetBaseNum.ToString();
        lblExtraRewadNum.text = targetExtraNum.ToString();
        lblVipExtraReward.text = targetVipExtraNum.ToString();
    }
}
