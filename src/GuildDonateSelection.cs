/*
 * Shows one guild donation tier from the guild config: its coin, DKP and exp rewards, a price in
 * either gold or diamonds, and a donate button. The button sends a request unless GuildData
 * reports that this tier was already donated, and UpdateDonateState switches the button sprite to
 * match that flag.
 */
using UnityEngine;
using System;

public class GuildDonateSelection : MonoBehaviour
{
    public UILabel lblGuildCoinReward;
    public UILabel lblGuildDkpReward;
    public UILabel lblGuildExpReward;
    public UILabel lblGuildDonateAmount;
    public UISprite sprtDonateMoneyTypeIcon;
    public GameObject goDonateButton;
    public UISprite sprtDonateButtonBackground;
    /// <summary>
    /// Tier number set on the component. Start only accepts values above 0, so the default -1 and 0
    /// just log an error.
    /// </summary>
    public int type = -1;

    void Start()
    {
        if (type > 0)
        {
            SetDonateInfo(type);
        }
        else
        {
            Debuger.LogError("Type invalid!!!");
        }
    }

    public void SetDonateInfo(int type)
    {
        GuildDonatesData tempDonateInfo = DBManager.GetDBGuild().GetGuildDonateInfo(type);
        if (tempDonateInfo == null)
        {
            Debuger.LogWarning("Guild donate config file incorrect.");
            return;
        }
        lblGuildCoinReward.text = tempDonateInfo.GuildCoin.ToString();
        lblGuildDkpReward.text = tempDonateInfo.GuildDKP.ToString();
        lblGuildExpReward.text = tempDonateInfo.GuildEXP.ToString();
        Vector3 tempVec = sprtDonateMoneyTypeIcon.transform.localScale;
        // A tier with a gold price uses the gold icon at 32x32 and shows Gold. Any other tier
        // shows Diamond with a 40x26 icon.
        if (tempDonateInfo.Gold > 0)
        {
            sprtDonateMoneyTypeIcon.spriteName = "jinbidaoju";
            tempVec.x = 32;
            tempVec.y = 32;
            lblGuildDonateAmount.text = tempDonateInfo.Gold.ToString();
        }
        else
        {
            sprtDonateMoneyTypeIcon.spriteName = "YuanBao";
            tempVec.x = 40;
            tempVec.y = 26;
            lblGuildDonateAmount.text = tempDonateInfo.Diamond.ToString();
        }
        sprtDonateMoneyTypeIcon.transform.localScale = tempVec;
        UpdateDonateState();
        UIEventListener.Get(goDonateButton).onClick = OnDonateButtonClicked;
    }

    public void UpdateDonateState()
    {
        if(GuildData.Instance().IsDonated(type))
        {
            sprtDonateButtonBackground.spriteName = "FangAnNiuQuSe";
        }
        else
        {
            sprtDonateButtonBackground.spriteName = "FangAnNiu";
        }
    }

    void OnDonateButtonClicked(GameObject go)
    {
        if (GuildData.Instance().IsDonated(type))
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("287", true);
            return;
        }
        CommonFunc.SimplyWaiting(true);
        // The request index is type minus one, so tier 1 is sent as 0 and tier 3 as 2.
        GameApp.GetNetManager().SendReqDonateGuild_GS((byte)(type - 1));
    }
}
