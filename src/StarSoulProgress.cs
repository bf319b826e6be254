/*
 * Drives the star soul progress bar for the BreachBoundaries missions. Init, called by
 * DailyMissionWnd on each protoss change, matches the mission table against the server states,
 * picks one tier and sets the icon, text, slider and claim button from it. A claim adds the tier's
 * reward to DailyMissionWnd.rewardList and sends the reward request, so the reward is shown when
 * that window next rebuilds its list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class StarSoulProgress : MonoBehaviour 
{
    public IconTemplate iconControl;
    public UILabel lblStarSoulTips;
    public UILabel lblNumerator;
    public UILabel lblDenominator;
    public UISlider sldProgress;
    public GameObject goFetchButton;
    public UISprite sprtButtonBG;
    public GameObject effectButton;
    public UISprite sprtFinished;

    private DBDailyMission selectedMission;
    private DailyMission missionState = null;
    /// <summary>
    /// Set after a request is sent and cleared by Init, which blocks a second request in between.
    /// </summary>
    private bool isClicked;
    private bool isButtonEnabled;

	// Use this for initialization
	void Start () 
    {
        UIEventListener.Get(goFetchButton).onClick = OnClickGet;
	}

    public void Init()
    {
        List<DailyMission> tempTotalDailyMissionList = MissionData.Instance().GetDailyListByType((int)MissionData.Type.BreachBoundaries);
        List<DBDailyMission> tempDailyMissionList = DBManager.GetDBMission().GetDailyMissionByType((int)MissionData.Type.BreachBoundaries);

        if (tempDailyMissionList == null || tempTotalDailyMissionList == null)
        {
            Debuger.LogWarning("Daily mission data error!!!!");
            return;
        }

        selectedMission = null;
        DailyMission serverMission = null;
        // Tiers are walked from the smallest requirement Num upward.
        tempDailyMissionList.Sort((DBDailyMission a, DBDailyMission b) => { return a.Num.CompareTo(b.Num); });
        for (int i = 0; i < tempDailyMissionList.Count; i++)
        {
            // Tiers without a server entry are skipped.
            DailyMission tempDaily = tempTotalDailyMissionList.Find((DailyMission item) => { return item.mMissionIndex == tempDailyMissionList[i].mID; });
            if (tempDaily != null)
            {
                serverMission = tempDaily;
            }
            else
            {
                continue;
            }

            if (serverMission == null)
            {
                Debuger.LogWarning("Missing server data."+ tempDailyMissionList[i].mID);
                foreach (DailyMission item in tempTotalDailyMissionList)
                {
                    Debuger.Log("Item : " + item.mMissionIndex + "Type " + item.mTypeIndex);
                }
                continue;
            }

            // Selects the first unreached tier, or the first reached but unclaimed one, and passes
            // over tiers that are reached and claimed. With Num 10/20/30, progress 25 and tier 10
            // claimed, tier 20 is chosen and is claimable; if 20 were also claimed, tier 30 would
            // be shown at 25/30.
            if (serverMission.mPassNum < tempDailyMissionList[i].Num)
            {
                if (serverMission.mIsGot > 0)
                {
                    Debuger.LogWarning("Server data error!!!");
                }
                selectedMission = tempDailyMissionList[i];
                break;
            }
            else
            {
                if (serverMission.mIsGot > 0)
                {
                    continue;
                }
                else
                {
                    selectedMission = tempDailyMissionList[i];
                    break;
                }
            }
        }

        if (serverMission == null)
        {
            Debuger.LogWarning("Daily mission data error!!!!");
            return;
        }

        bool isAllFinished = false;
        // No tier chosen means every matched tier is claimed, so the tier of the last server entry
        // seen is shown with the finished mark and text 10250.
        if (selectedMission == null)
        {
            selectedMission = tempDailyMissionList.Find((DBDailyMission item) => { return item.mID == serverMission.mMissionIndex; });
            isAllFinished = true;
            Debuger.Log("All star soul rewards is got.");
        }

        missionState = serverMission;

        iconControl.Init();
        iconControl.SetData(selectedMission.rewardData, string.Empty);
        iconControl.OnClick = OnClickIcon;
        lblStarSoulTips.text = isAllFinished ? GameApp.GetLocalization().GetText("UILocal", "10250") : GameApp.GetLocalization().GetText("UILocal", selectedMission.mNote);
        lblNumerator.text = serverMission.mPassNum.ToString();
        lblDenominator.text = selectedMission.Num.ToString();
        // Float division; 25 of 30 gives about 0.83.
        sldProgress.sliderValue = (float)serverMission.mPassNum / (float)selectedMission.Num;

        // The button is usable only for an unclaimed tier whose progress has reached its Num.
        if (serverMission.mIsGot > 0 || serverMission.mPassNum < selectedMission.Num)
        {
            sprtButtonBG.spriteName = "QuSeFangAnNiu";
            isButtonEnabled = false;
        }
        else
        {
            sprtButtonBG.spriteName = "FangAnNiu";
            isButtonEnabled = true;
        }

        OpenEffect(isButtonEnabled);

        // Turns off both the collider and the UIButton, so a greyed button takes no clicks.
        goFetchButton.collider.enabled = isButtonEnabled;
        goFetchButton.GetComponent<UIButton>().enabled = isButtonEnabled;
        sprtButtonBG.color = Color.white;
        sprtFinished.enabled = isAllFinished;
        isClicked = false;
    }

    private void OpenEffect(bool isOpen )
    {
        if(effectButton != null)
        {
            NGUITools.SetActive(effectButton, isOpen);
        }
    }

    /// <summary>
    /// Rechecks the state Init saw, plus isClicked, before a request is sent.
    /// </summary>
    private bool isCanGot()
    {
        return selectedMission != null &&
                            missionState != null &&
                            missionState.mPassNum >= selectedMission.Num &&
                            missionState.mIsGot <= 0 &&
                            isButtonEnabled &&
                            !isClicked;
    }

    private void OnClickGet(GameObject go)
    {
        if(isCanGot())
        {
            DBDailyMission dailyMission = selectedMission;
            if (dailyMission != null)
            {

                DBRewardRuleItemData reward = new DBRewardRuleItemData();
                if (dailyMission.mGold > 0)
                {
                    reward.type = (byte)RewardType.AT_GOLD;
                    reward.paramList.Add(dailyMission.mGold);
                }
                else if (dailyMission.mProtoss > 0)
                {
                    reward.type = (byte)RewardType.AT_Protoss;
                    reward.paramList.Add(dailyMission.mProtoss);
                }
                else if (dailyMission.mCardNum > 0)
                {
                    reward.type = (byte)RewardType.AT_CARD;
                    reward.paramList.Add(dailyMission.mCardID);
                    reward.paramList.Add(dailyMission.mCardNum);
                }
                DailyMissionWnd wnd = GameApp.GetUIManager().GetWnd("DailyMissionWnd") as DailyMissionWnd;

                // Queued in DailyMissionWnd so that its CreateTaskTable shows the reward after the
                // refresh.
                wnd.rewardList.Add(dailyMission.rewardData);

                GameApp.GetNetManager().SendGSTReqMajorEveryDayTaskReward((uint)dailyMission.mID, (uint)dailyMission.mType);
                isClicked = true;
            }
        }
    }

    private void OnClickIcon(uint id)
    {
        // Icon clicks open PreviewWnd with the card id, with all return targets set to
        // DailyMissionWnd.
        ClickPreview(id);
    }

    private void ClickPreview(uint cardID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd preview = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
        preview.PreviewDBInit((int)cardID, false);
        preview.InitWndStr("DailyMissionWnd", "DailyMissionWnd", "DailyMissionWnd");
    }

}
