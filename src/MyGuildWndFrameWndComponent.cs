/*
 * Drives the frame around the guild views. Its three tabs call GoToWnd, its info labels are
 * rewritten every frame from GuildData, and its buy button asks for confirmation and then requests
 * one more guild boss challenge.
 */
using UnityEngine;

public class MyGuildWndFrameWndComponent : MonoBehaviour
{
    public InfoTab myGuildInfoTab;
    public InfoTab memberListInfoTab;
    public InfoTab guildBossInfoTab;

    public GameObject goChallengeGuildBossNumInfo;
    public GameObject goAddChallengeGuildBossNumButton;
    public UILabel lblMaxChallengeGuildBossNum;
    public UILabel lblCurrentChallengeGuildBossNum;

    public GameObject goGuildCoinInfo;
    public UILabel lblGuildCoinNum;

    public GameObject goGuildMemberNumInfo;
    public UILabel lblGuildMemberMaxNum;
    public UILabel lblGuildMemberCurrentNum;

    public NotifyLabelCtrl guildMissionNotifyCtrl;

    /// <summary>
    /// The handlers are wired in Start, so tab changes before the frame's first Start do not reach
    /// GoToWnd.
    /// </summary>
    void Start()
    {
        this.myGuildInfoTab.onTabStateChange = OnMyGuildWndTabStateChange;
        this.memberListInfoTab.onTabStateChange = OnMyGuildWndTabStateChange;
        this.guildBossInfoTab.onTabStateChange = OnMyGuildWndTabStateChange;

        UIEventListener.Get(this.goAddChallengeGuildBossNumButton).onClick = OnBtnBuyChallengeGuildBossNumClicked;
    }

    /// <summary>
    /// Rewrites every label each frame, even those in hidden blocks, so changes in GuildData appear
    /// without any explicit refresh call.
    /// </summary>
    void Update()
    {
        this.lblGuildCoinNum.text = GuildData.Instance().GuildCoin.ToString();
        this.lblGuildMemberMaxNum.text = GuildData.Instance().MyGuildInfo.m_maxMemberCount.ToString();
        this.lblGuildMemberCurrentNum.text = GuildData.Instance().MyGuildInfo.m_currentMemberCount.ToString();

        this.lblMaxChallengeGuildBossNum.text = "3";
        this.lblCurrentChallengeGuildBossNum.text = GuildData.Instance().CurrentRemainAtkBossCount.ToString();
    }

    private void OnMyGuildWndTabStateChange(GameObject go, bool state, int tabIndex)
    {
        // Acts only when a tab turns on and ignores tabs turning off. The tabIndex is cast
        // straight to MyGuildWndStatus. Then only the tab whose object is go shows its arrow, and
        // the null checks skip any tab without an arrow.
        if (state)
        {
            MyGuildWnd.Instance.GoToWnd((MyGuildWnd.MyGuildWndStatus)tabIndex);

            if (this.myGuildInfoTab && this.myGuildInfoTab.sprtArrow)
            {
                this.myGuildInfoTab.sprtArrow.enabled = (go == this.myGuildInfoTab.gameObject);
            }
            if (this.memberListInfoTab && this.memberListInfoTab.sprtArrow)
            {
                this.memberListInfoTab.sprtArrow.enabled = (go == this.memberListInfoTab.gameObject);
            }
            if (this.guildBossInfoTab && this.guildBossInfoTab.sprtArrow)
            {
                this.guildBossInfoTab.sprtArrow.enabled = (go == this.guildBossInfoTab.gameObject);
            }
        }
    }

    private void OnBtnBuyChallengeGuildBossNumClicked(GameObject go)
    {
        // Formats the localized text with the boss attack purchase price from the guild database.
        // Only the first delegate is set, so ConfirmBuyChallengeGuildBossNum is the only action
        // the box can trigger.
        string msg = string.Format(GameApp.GetLocalization().GetText("UILocal", "10383"), DBManager.GetDBGuild().GetBuyAtkGuildBossPrice());
        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(new OkCancelMsgBoxWnd.VoidDelegate(ConfirmBuyChallengeGuildBossNum), null, msg, string.Empty, "1", "2");
    }

    private void ConfirmBuyChallengeGuildBossNum()
    {
        // Buys one challenge, turning on the waiting indicator before the request is sent.
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqBuyGuildATKBossCount_GS(1);
    }
}
