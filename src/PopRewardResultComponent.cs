/*
 * Shows the battle result banner, the mission banner and the stars, then animates one of three
 * endings. SetResult records the outcome, sets the star sprites and picks an AnimStatus. StartAnim
 * runs that state's chain, whose steps follow one another through iTween completion callbacks or
 * an NGUI onFinished delegate. Each chain ends in AnimFinalStep, which raises OnAnimEnd. Scales
 * saved in SetResult are the targets later steps grow back to, so SetResult must run before
 * StartAnim.
 */
using UnityEngine;

/// <summary>
/// core components of BattleResult panel
/// </summary>

public class PopRewardResultComponent : MonoBehaviour
{
    public delegate void VoidDelegate();

    enum AnimStatus
    {
        eAS_BATTLE_FAILED = 0,
        eAS_MISSION_FAILED,
        eAS_MISSION_COMPLETED,
    }

    /// <summary>
    /// Slot 0 is the flying star used by the completion animation; the later slots form the row lit
    /// up to the mission level.
    /// </summary>
    public UISprite[] sprtStars = new UISprite[4];
    public UISprite sprtResult;
    public UISprite sprtMissionResult;
    public GameObject goShakeGroup;
    public GameObject goBtnReplay;

    public string winBattleSprtName;
    public string loseBattleSprtName;
    public string missionCompleteSprtName;
    public string missionFailedSprtName;
    public string encourageSprtName;
    public string grayStarSprtName;
    public string lightStarSprtName;

    /// <summary>
    /// -1 means no mission level. Otherwise the completion animation lands its star on slot
    /// completedMission + 1.
    /// </summary>
    int completedMission = -1;
    bool isBattleWin;
    Vector3 originBattleResultScale;
    Vector3 originMissionResultScale;
    Vector3 originShakeGroupPos;

    AnimStatus animState;
    public VoidDelegate OnAnimEnd;

    public void SetResult(bool battleWin, int missionLevel, bool isDisplayMissionResult)
    {
        isBattleWin = battleWin;
        completedMission = missionLevel;

        sprtStars[0].enabled = false;
        // For level 2, stars 1 and 2 are lit and star 3 is gray; for -1 every row star is hidden.
        for (int i = 1; i < sprtStars.Length; i++)
        {
            sprtStars[i].enabled = (-1 == missionLevel) ? false : true;

            if (i < missionLevel + 1)
                sprtStars[i].spriteName = lightStarSprtName;
            else
                sprtStars[i].spriteName = grayStarSprtName;
        }

        if (battleWin)
        {
            if (missionLevel == -1)
            {
                //贪婪失败，挑战成功
                sprtResult.spriteName = winBattleSprtName;

                sprtMissionResult.enabled = true;
                sprtMissionResult.spriteName = missionFailedSprtName;
                animState = AnimStatus.eAS_MISSION_FAILED;
                sprtMissionResult.MakePixelPerfect();
                // The pixel-perfect scale is saved and the banner shrunk to zero, so the first
                // step can grow it back.
                originMissionResultScale = sprtMissionResult.transform.localScale;
                sprtMissionResult.transform.localScale = Vector3.zero;
            }
            else
            {
                //贪婪成功，挑战成功
                sprtResult.spriteName = missionCompleteSprtName;
                sprtMissionResult.enabled = false;
                animState = AnimStatus.eAS_MISSION_COMPLETED;
                // Measures the mission-complete sprite's pixel-perfect scale for step 2, then
                // shows the win sprite at its own size.
                sprtResult.MakePixelPerfect();
                originBattleResultScale = sprtResult.transform.localScale;

                sprtResult.spriteName = winBattleSprtName;
                sprtResult.MakePixelPerfect();
            }
        }
        else
        {
            //贪婪成功（没有），挑战失败
            sprtResult.spriteName = loseBattleSprtName;

            sprtMissionResult.enabled = true;
            sprtMissionResult.spriteName = encourageSprtName;
            animState = AnimStatus.eAS_BATTLE_FAILED;
            sprtMissionResult.MakePixelPerfect();
            originMissionResultScale = sprtMissionResult.transform.localScale;
            sprtMissionResult.transform.localScale = Vector3.zero;
        }

        // Only hides the banner; animState is unchanged, so StartAnim runs the same chain.
        if (!isDisplayMissionResult)
            sprtMissionResult.enabled = false;
    }

    public void StartAnim()
    {
        switch (animState)
        {
            case AnimStatus.eAS_BATTLE_FAILED:
                BattleFailedAnimStep1();
                break;
            case AnimStatus.eAS_MISSION_FAILED:
                MissionFailedAnimStep1();
                break;
            case AnimStatus.eAS_MISSION_COMPLETED:
                MissionCompleteAnimStep1();
                break;
            default:
                break;
        }
    }

    void BattleFailedAnimStep1()
    {
        // After 0.5 s, grows the banner from zero to its saved scale over 0.3 s, overshooting
        // slightly with easeOutBack.
        iTween.ScaleTo(sprtMissionResult.gameObject, iTween.Hash("scale", originMissionResultScale,
                                "time", 0.3f,
                                "delay", 0.5f,
                                "islocal", true,
                                "easetype", iTween.EaseType.easeOutBack,
                                 "onCompleteTarget", this.gameObject,
                                 "onComplete", "BattleFailedAnimStep2",
                                "ignoretimescale", true));
    }

    void BattleFailedAnimStep2()
    {
        AnimFinalStep();
    }

    void MissionFailedAnimStep1()
    {
        iTween.ScaleTo(sprtMissionResult.gameObject, iTween.Hash("scale", originMissionResultScale,
                                "time", 0.3f,
                                "delay", 0.5f,
                                "islocal", true,
                                "easetype", iTween.EaseType.easeOutBack,
                                 "onCompleteTarget", this.gameObject,
                                 "onComplete", "MissionFailedAnimStep2",
                                "ignoretimescale", true));
    }

    void MissionFailedAnimStep2()
    {
        AnimFinalStep();
    }

    void MissionCompleteAnimStep1()
    {
        // After 0.5 s, shrinks the win banner to nothing; step 2 then swaps in the
        // mission-complete sprite.
        TweenScale tweenScale = TweenScale.Begin(sprtResult.gameObject, 0.2f, Vector3.zero);
        tweenScale.delay = 0.5f;
        tweenScale.onFinished += MissionCompleteAnimStep2;
        tweenScale.ignoreTimeScale = true;
    }

    void MissionCompleteAnimStep2(UITweener tween)
    {
        sprtResult.spriteName = missionCompleteSprtName;
        sprtResult.alpha = 0f;

        // Starts invisible at three times the saved scale and shrinks back. For a saved x of 100,
        // it shows once x falls below 200.
        Vector3 sourceSize = originBattleResultScale * 3f;

        sprtResult.transform.localScale = sourceSize;
        iTween.ScaleTo(
            sprtResult.gameObject,
            iTween.Hash("scale", originBattleResultScale,
                        "time", 0.5f,
                        "easetype", iTween.EaseType.easeInCirc,
                        "oncompletetarget", this.gameObject,
                        "oncomplete", "MissionCompleteAnimStep3",
                        "onupdatetarget", this.gameObject,
                        "onupdate", "MissionCompleteAnimStep2to3",
                        "ignoretimescale", true));
    }

    void MissionCompleteAnimStep2to3()
    {
        if (sprtResult.transform.localScale.x < 2 * originBattleResultScale.x)
        {
            sprtResult.alpha = 1f;
        }
    }

    void MissionCompleteAnimStep3()
    {
        sprtResult.alpha = 1f;
        // Slot 0 becomes a lit star on slot completedMission + 1 at 15 times that slot's scale,
        // and shrinks onto it; for level 1 it lands on star 2.
        sprtStars[0].enabled = true;
        sprtStars[0].alpha = 0f;
        sprtStars[0].spriteName = lightStarSprtName;
        sprtStars[0].transform.localPosition = sprtStars[completedMission + 1].transform.localPosition;
        sprtStars[0].transform.localScale = sprtStars[completedMission + 1].transform.localScale * 15;

        iTween.ScaleTo(
            sprtStars[0].gameObject,
            iTween.Hash("scale", sprtStars[completedMission + 1].transform.localScale,
                        "time", 0.5f,
                        "easetype", iTween.EaseType.easeInCirc,
                        "oncompletetarget", this.gameObject,
                        "oncomplete", "MissionCompleteAnimStep4",
                        "onupdatetarget", this.gameObject,
                        "onupdate", "MissionCompleteAnimStep3To4",
                        "ignoretimescale", true));
    }

    void MissionCompleteAnimStep3To4()
    {
        // The flying star turns opaque once its x scale drops below 800.
        if (sprtStars[0].transform.localScale.x < 800)
        {
            sprtStars[0].alpha = 1f;
        }
    }

    void MissionCompleteAnimStep4()
    {
        // Swaps the flying star for the slot's own lit sprite, then shakes the group 10 units in x
        // and y for 0.2 s.
        sprtStars[0].enabled = false;
        sprtStars[completedMission + 1].spriteName = lightStarSprtName;

        // Step 5 restores this position, since the shake can leave the group offset.
        originShakeGroupPos = goShakeGroup.transform.localPosition;
        iTween.ShakePosition(goShakeGroup,
            iTween.Hash("x", 10f,
                        "y", 10f,
                        "islocal", true,
                        "time", 0.2f,
                        "ignoretimescale", true,
                        "oncompletetarget", this.gameObject,
                        "oncomplete", "MissionCompleteAnimStep5"));
    }

    void MissionCompleteAnimStep5()
    {
        goShakeGroup.transform.localPosition = originShakeGroupPos;
        AnimFinalStep();
    }

    void AnimFinalStep()
    {
        if (null != OnAnimEnd)
            OnAnimEnd();
    }

}
