/*
 * Sets up the competitive-modes menu once, when Start runs. It decides whether the trial entry is
 * shown, turns the rank, dream-land and monster badges on or off from the current data, gives each
 * mode its background sprite, and writes current and maximum stamina. This class has no update
 * path, so the panel keeps the state it read at start. A click on the stamina area opens the
 * stamina-regain window.
 */
using System;
using UnityEngine;

/// <summary>
/// Competitive-modes menu: mode backgrounds, notification badges and the player's current and
/// maximum stamina.
/// </summary>
public class AthleticsPanelInfo : MonoBehaviour
{
    public UISprite[] buttonSprt = new UISprite[4];
    public GameObject rankButton;
    public GameObject dreamLandButton;
    public GameObject robFragmentButton;

    public GameObject ShiLianButton;
    public UILabel ShiLianText;

    public GameObject goPvpButton;
    public UILabel lblPvpText;

    public GameObject goTowerButton;
    public UILabel lblTowerText;

    public UISprite rankBackSprt;
    public GameObject goRankNotify;

    public UISprite ShiLianBackSprt;
    public UISprite ShiLianSpr;

    public UISprite towerBackSprt;

    public UISprite sprtDreamlandBack;
    public GameObject goMonsterNotify;
    public GameObject goDreamLandNotify;

    public UISprite RobSilverEggPanel;
    public UILabel RobSilverTip;

    public UILabel lblCurrentAp;

    public UILabel lblMaxAp;

    public GameObject goApInfo;

    void Start()
    {
        // For a new player below the unlock level, the trial entry is hidden.
        if(GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.SHILIAN_LEVEL_UNLOCK).PlayerLevel)
        {
            ((ShiLianSpr).transform.parent).gameObject.SetActive(false);
        }
        else
        {
            bool isCanShiLian = false;
            // The lambda runs once per trial level record. A record counts only when its base
            // level exists in LevelData, has at least LevelStar stars, still has tries left (Times
            // minus the used m_uTimes) and the role is below level 21. For example, Times 3 with 3
            // used leaves 0, so that record does not count.
            DBManager.GetDBShiLian().EnumerateShiLianLevelData((id, lData) =>
            {
                if (LevelData.Instance().GetDataByID(lData.LevelBasicID) != null && LevelData.Instance().GetDataByID(lData.LevelBasicID).GetStarNum() >= lData.LevelStar)
                {
                    if (lData.Times - MiscData.Instance().GetShiLianInfo(lData.ID).m_uTimes > 0 && GameApp.GetMainRole().Level < 21)
                    {
                        isCanShiLian = true;
                    }
                }
            });
            // This overwrites the result of the scan above, so the trial badge is always hidden.
            isCanShiLian = false;
            ((ShiLianSpr).transform.parent).gameObject.SetActive(isCanShiLian);
        }
        // The rank badge follows only whether a PVP reward can be collected right now.
        if (PVPData.Instance().IsCanGetReward)
        {
            goRankNotify.SetActive(true);
        }
        else
        {
            goRankNotify.SetActive(false);
        }

        // Sprite names are set here in code, so renaming these sprites in the atlas means changing
        // these strings as well.
        ShiLianBackSprt.spriteName = "JingYingShiLian";
        RobSilverEggPanel.spriteName = "MeiRiTiaoZhan";
        rankBackSprt.spriteName = "JingJiChang";
        towerBackSprt.spriteName = "TaoFaGuaiGu";
        sprtDreamlandBack.spriteName = "HuanJing";

        SetDreamLandTag();
        SetMonsterTag();

        // Stamina above the maximum is shown in blue.
        if (GameApp.GetMainRole().AP > GameApp.GetMainRole().MaxAP)
        {
            // Only a strictly greater value gets the colour prefix. For example, 120 of 120 shows
            // plain, while 121 of 120 shows blue.
            lblCurrentAp.text = FontMgr.FontColor_Blue + GameApp.GetMainRole().AP.ToString();
        }
        else
        {
            lblCurrentAp.text = GameApp.GetMainRole().AP.ToString();
        }
        lblMaxAp.text = GameApp.GetMainRole().MaxAP.ToString();
        // Assigning with = replaces any handler already set on goApInfo instead of adding a second
        // one.
        UIEventListener.Get(goApInfo).onClick = OnAPAreaClicked;
    }

    private void SetMonsterTag()
    {
        // The badge shows when there are feats to claim, or when unchecked monster notifications
        // exist.
        if (PlayerInfoControl.mEnableFeatGot > 0 || (!PlayerInfoControl.isMonNotifyChecked && PlayerInfoControl.mMonsterNotifyNums > 0))
        {
            goMonsterNotify.SetActive(true);
        }
        else
            goMonsterNotify.SetActive(false);
    }

    private void SetDreamLandTag()
    {
        // Any status byte other than can-receive, including an unset one, hides the badge.
        if (DreamLandData.Instance().DreamlandInfo.m_getYesterdayRankStatus == (Byte)DreamlandPlayerRankingGetStatus.DPRGS_CAN_RECEIVE)
        {
            goDreamLandNotify.SetActive(true);
        }
        else
            goDreamLandNotify.SetActive(false);
    }

    /// <summary>
    /// The clicked object is ignored. The regain window opens on the top layer so that it covers
    /// this menu.
    /// </summary>
    void OnAPAreaClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
    }
}
