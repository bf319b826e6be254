/*
 * Fills one glory reward row with the description text, icon, amount and open-state text. Sprites
 * and texts are chosen by the reward type code.
 */
using UnityEngine;

public class GloryRewardItem : MonoBehaviour
{
    public UISprite sprtBackground = null ;
    public UILabel lblOpenState = null ;
    public UISprite sprtRewardIcon = null ;
    public UILabel lblRewardNum = null ;
    public UILabel lblRewardDesc = null ;
    /// <summary> rewardType
    ///         eFRT_GOLD                   = 1         /// </summary> 
    ///         eFRT_CAPSULE                = 2         /// </summary> 
    ///         eFRT_MEDAL                  = 3         /// </summary> 
    ///         eFRT_SILVER_EGG             = 4         /// </summary> 
    ///         eFRT_GOLD_EGG               = 5         /// </summary> 
    ///         eFRT_ADD_FRIEND             = 11        /// </summary> 
    ///         eFRT_LEADER_ABILITY         = 12        /// </summary> 
    public void SetRewardInfo(int rewardType, int rewardNum, int condition, bool enable)
    {
        // A type code outside these cases leaves the description and icon as they were, while the
        // amount and state below are still updated.
        switch (rewardType)
        { 
            case 1:
                lblRewardDesc.text = GameApp.GetLocalization().GetText("UILocal", "40058");
                sprtRewardIcon.spriteName = "jinbidaoju";
                break;
            case 2:
                lblRewardDesc.text = GameApp.GetLocalization().GetText("UILocal", "40057");
                sprtRewardIcon.spriteName = "yuanbaodaoju";
                break;
            case 3:
                lblRewardDesc.text = GameApp.GetLocalization().GetText("UILocal", "40056");
                sprtRewardIcon.spriteName = "tongniudan70";
                break;
            case 4:
                lblRewardDesc.text = GameApp.GetLocalization().GetText("UILocal", "40055");
                sprtRewardIcon.spriteName = "yinniudan70";
                break;
            case 5:
                lblRewardDesc.text = GameApp.GetLocalization().GetText("UILocal", "40054");
                sprtRewardIcon.spriteName = "jinniudan70";
                break;
            case 11:
                lblRewardDesc.text = GameApp.GetLocalization().GetText("UILocal", "40053");
                sprtRewardIcon.spriteName = "TianJiaHaoYou";
                break;
            case 12:
                lblRewardDesc.text = GameApp.GetLocalization().GetText("UILocal", "40044");
                sprtRewardIcon.spriteName = "LeaderAbility";
                break;
        }

        // Resizes the icon to the native size of the sprite just chosen, so icons of different
        // sizes keep their own dimensions.
        sprtRewardIcon.MakePixelPerfect();
        // Example: rewardNum 5 shows "+5".
        lblRewardNum.text = "+" + rewardNum.ToString();
        // The enable flag picks between two localized texts. Only the enabled text has its
        // "param1" placeholder replaced with the condition, so a condition of 50 puts "50" there.
        lblOpenState.text = (enable == false) ? GameApp.GetLocalization().GetText("UILocal", "40045") : GameApp.GetLocalization().GetText("UILocal", "40046").Replace("param1", condition.ToString());
    }

    /// <summary>
    /// Hides only the description, icon and amount. The background and open-state label stay as
    /// they are.
    /// </summary>
    public void SetEmptyReward()
    {
        lblRewardDesc.enabled = false;
        sprtRewardIcon.enabled = false;
        lblRewardNum.enabled = false;
    }

}
