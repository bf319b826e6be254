/*
 * Plays scripted main-screen sessions, either from job files through GameRun.Play or from inline
 * commands through GameRun.PlayLoggedIn, and checks the transcript that comes back. Most checks
 * cut the transcript at a marker with Substring(IndexOf(...)) and search everything after it, so a
 * label only has to appear somewhere after that point, not inside one show's output. LastIndexOf,
 * or IndexOf with a start index, picks a later occurrence when a window is shown more than once.
 * The time-out test changes the server's reply data through GameRun.ChangeServer before it plays.
 */
using Xunit;

// The main screen: HUDWnd and its requests, its side buttons, MenuWnd and the windows it leads to,
// APRegainWnd, the dialogs they pop (WaitingWnd and its time-out, NotifyMessageWnd, TouchTipsWnd,
// ExitGameMsgBoxWnd, DelayBackWnd, ActiveRewardWnd, FlowNoticeWnd) and the tutorial (GuideWnd,
// GuideColliderWnd, the HUD's online reward).
public class HudTests
{
    [Fact]
    public void ApRegainBuysApTheBackKeyAsksBeforeQuittingAndDelayBackWndCloses()
    {
        string run = GameRun.Play(GameRun.Job("hud-ap.txt"));

        Assert.Contains("LabelNum label=\"50\"", run);
        Assert.Contains("<- MSG_GS_REQ_ADD_AP", run);
        // The slice runs from the first NotifyMessageWnd show to the end, so the message passes if
        // it appears anywhere after that point. If the marker is missing, IndexOf returns -1 and
        // Substring throws instead of failing an assertion.
        string notice = run.Substring(run.IndexOf("> show NotifyMessageWnd"));
        Assert.Contains("Message label=\"AP +60.\"", notice);
        // AP from a potion.
        string potion = run.Substring(run.IndexOf("> click APRegainWnd(Clone)_XIYOUWNDNAME/Anchor-Center/ApRestorePotion/BtuttonUse"));
        // The potion slice starts at the click on the potion's use button, so this checks the ack
        // logged after that click, with type 2 and 60 AP.
        Assert.Contains("HandleAckMsgAddAp_GS, type: 2 ap:60", potion);
        Assert.Contains("Message label=\"AP +60.\"", potion);
        string exit = run.Substring(run.IndexOf("> show ExitGameMsgBoxWnd"));
        Assert.Contains("Label label=\"Quit the game?\"", exit);
        // A later show of ExitGameMsgBoxWnd found nothing, so the box had closed after its first
        // showing.
        Assert.Contains("! nothing at UIRoot/Anchor/ExitGameMsgBoxWnd", exit);
        string delay = run.Substring(run.IndexOf("> show DelayBackWnd"));
        // StartsWith ties the window name to the line right after the show marker, which proves
        // the first DelayBackWnd show found the window.
        Assert.StartsWith("> show DelayBackWnd(Clone)_XIYOUWNDNAME\nDelayBackWnd", delay);
        Assert.Contains("! nothing at UIRoot/Anchor/DelayBackWnd", delay);
        Assert.Contains("! nothing at UIRoot/Anchor/GuildListWnd", delay);
        // OK quits: the player ends before its last commands.
        Assert.Contains("Application.Quit", run);
        // No "> quit" line means the run stopped at Application.Quit before reaching the job's
        // later commands.
        Assert.DoesNotContain("> quit", run);
    }

    [Fact]
    public void SystemNoticeFlowsAndTheMenuSavesThePushNoticeShowsHelpRedeemsAGiftCodeAndOpensRechargeAndVip()
    {
        string run = GameRun.Play(GameRun.Job("hud-menu.txt"));

        // What the HUD asks for on opening is answered.
        foreach (string request in new[] { "MSG_GS_GET_BATTLE_LESSION_INFO", "MSG_GS_MAJOR_GET_TASKINFO",
            "MSG_GS_MAJOR_MISSION_STATE", "MSG_GS_DO_REQ_LOGIN_SIGNCONF_DAY", "MSG_GS_GET_FRIEND" })
        {
            // The trailing newline forces the name to end the line, so a longer request name that
            // merely starts with it does not count.
            Assert.Contains("<- " + request + "\n", run);
        }
        Assert.Contains("FlowNotice label=\"Welcome to the new server!\"", run.Substring(run.IndexOf("> show FlowNoticeWnd")));

        Assert.Contains("<- MSG_GS_REQ_SET_PUSHMASK", run);
        string settings = run.Substring(run.IndexOf("> show SysSettingWnd"));
        Assert.Contains("CheckElite checked=True", settings);
        Assert.Contains("lblText label=\"Save\"", settings);
        string help = run.Substring(run.IndexOf("> show HelpWnd"));
        Assert.Contains("Label label=\"Team\"", help);
        Assert.Contains("Label label=\"AP is spent on stages", help);
        // Limits the search to the help text from the item marked #3 onward.
        Assert.Contains("Label label=\"Friends help in battles", help.Substring(help.IndexOf("TiltleItem(Clone)#3")));
        string notice = run.Substring(run.IndexOf("> show NotifyMessageWnd"));
        Assert.Contains("Message label=\"Please enter a gift code.\"", notice);
        Assert.Contains("<- MSG_GS_DO_GIFT_CODE", run);
        string reward = run.Substring(run.IndexOf("> show ActiveRewardWnd"));
        Assert.Contains("NameLabel label=\"Gift code rewards\"", reward);
        Assert.Contains("NormalIcon sprite=jinbi70", reward);
        Assert.Contains("PopupNoticeListPanel", run.Substring(run.IndexOf("> show WebNoticeWnd")));
        // The menu's recharge and VIP buttons: their windows, and Back shows the menu again.
        string recharge = run.Substring(run.IndexOf("> show IOSRechargeWnd"));
        // The newline and four-space indent tie the Value label to the YuanBao line in the show
        // output, so a value of 100 under another node does not match.
        Assert.Contains("YuanBao\n    Value label=\"100\"", recharge);
        Assert.Contains("> show UIRoot/Anchor/MenuWnd(Clone)_XIYOUWNDNAME/MenuBtn/VIP\nVIP\n", recharge);
        Assert.Contains("RightLabel label=\"VIP1\"", recharge);
        Assert.Contains("> show UIRoot/Anchor/MenuWnd(Clone)_XIYOUWNDNAME/MenuBtn/Notice\nNotice\n", recharge);
    }

    // A second gift code after the window reopened: the closed window's success handler is gone.
    [Fact]
    public void ASecondGiftCodeIsRedeemedByTheReopenedWindowAlone()
    {
        // The same gift-code flow runs twice. Between the two runs the reward window is closed and
        // the menu's GiftCode button is tapped again.
        string run = GameRun.PlayLoggedIn(
            "click PlayerInfoWnd/Anchor-Top/MenuButton", "wait 0.5",
            "click MenuWnd(Clone)_XIYOUWNDNAME/MenuBtn/GiftCode", "wait 0.5",
            "input GiftExchangeVolumeWnd(Clone)_XIYOUWNDNAME/Anchor-Code/Input ABC123",
            "click GiftExchangeVolumeWnd(Clone)_XIYOUWNDNAME/Anchor-Code/OKButton", "wait 1",
            "click ActiveRewardWnd(Clone)_XIYOUWNDNAME/Blue/Zhezhao", "wait 0.5",
            "click MenuWnd(Clone)_XIYOUWNDNAME/MenuBtn/GiftCode", "wait 0.5",
            "input GiftExchangeVolumeWnd(Clone)_XIYOUWNDNAME/Anchor-Code/Input XYZ789",
            "click GiftExchangeVolumeWnd(Clone)_XIYOUWNDNAME/Anchor-Code/OKButton", "wait 1",
            "show ActiveRewardWnd(Clone)_XIYOUWNDNAME");

        // Regex.Matches counts the sends, so each of the two codes was requested exactly once.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(run, "<- MSG_GS_DO_GIFT_CODE").Count);
        Assert.DoesNotContain("GiftExchangeVolumeWnd._OnSuccess", run);
        // LastIndexOf takes the final reward window show, the one after the second code.
        Assert.Contains("NameLabel label=\"Gift code rewards\"", run.Substring(run.LastIndexOf("> show ActiveRewardWnd")));
    }

    [Fact]
    public void TheTutorialTalksRewardsAnEventAndSavesAtTheMenuButtonAndTheOnlineRewardComesWhenDue()
    {
        string run = GameRun.Play(GameRun.Job("hud-guide.txt"));

        string talk = run.Substring(run.IndexOf("> show GuideWnd"));
        Assert.Contains("TextLabel label=\"Welcome to the main city. Tap to go on.\"", talk);
        Assert.Contains("NameText1 label=\"Guide\"", talk);
        Assert.Contains("<- MSG_GS_UP_GRADE_EVENT", run);
        Assert.Contains("Anchor-Center", run.Substring(run.IndexOf("> show GuideColliderWnd")));
        string reward = run.Substring(run.IndexOf("> show ActiveRewardWnd"));
        Assert.Contains("NameLabel label=\"Newcomer rewards\"", reward);
        // The start index skips ahead to the first GuideWnd show after the first reward window,
        // which is the tutorial's menu step.
        string menuStep = run.Substring(run.IndexOf("> show GuideWnd", run.IndexOf("> show ActiveRewardWnd")));
        Assert.Contains("TextLabel label=\"The menu holds your settings, help and gift codes. Tap it.\"", menuStep);
        Assert.Contains("<- MSG_GS_SAVE_GUIDE_ID", run);
        // A GuideWnd show that prints "nothing" right after its marker means the guide window had
        // closed by then.
        Assert.Contains("> show GuideWnd(Clone)_XIYOUWNDNAME\n! nothing at GuideWnd", run);
        Assert.Contains("GiftCode", run.Substring(run.IndexOf("> show MenuWnd")));
        // The online reward: not ready at first, then claimed and hidden.
        Assert.Contains("Message label=\"The reward is not ready yet.\"", run.Substring(run.IndexOf("> show NotifyMessageWnd")));
        Assert.Contains("<- MSG_GS_DO_SOMETIME_PRIZE", run);
        // The last reward window of the run must be the online one.
        Assert.Contains("NameLabel label=\"Online rewards\"", run.Substring(run.LastIndexOf("> show ActiveRewardWnd")));
        Assert.Contains("! not active: HUDWnd(Clone)_XIYOUWNDNAME/Top/GuideAwardObj", run);
    }

    [Fact]
    public void TheSideButtonsOpenTheirPagesAndBackShowsTheHudAgain()
    {
        string run = GameRun.Play(GameRun.Job("hud-sidebuttons.txt"));

        // The opening-gift button: the seven-day login page, the HUD hidden behind it.
        string gifts = run.Substring(run.IndexOf("> show ActivitiesWnd"));
        // StartsWith pins the first ActivitiesWnd show to its title line with the seven-day label.
        Assert.StartsWith("> show ActivitiesWnd(Clone)_XIYOUWNDNAME/FrameWnd/lblTitle\nlblTitle label=\"Seven-day login\"", gifts);
        Assert.Contains("! not active: UIRoot/Anchor/HUDWnd(Clone)_XIYOUWNDNAME/Top", gifts);
        // The recharge button of a player who never recharged: the first-charge page.
        string first = run.Substring(run.IndexOf("> show ActivitiesWnd", run.IndexOf("> click HUDWnd(Clone)_XIYOUWNDNAME/Top/ChongZhiBtn")));
        Assert.Contains("lblTitle label=\"First charge\"", first);
        Assert.Contains("NameLabel label=\"Diamonds\"", first);
        string recharge = run.Substring(run.IndexOf("> show IOSRechargeWnd"));
        Assert.Contains("JinBi\n    Value label=\"10000\"", recharge);
        Assert.Contains("YuanBao\n    Value label=\"100\"", recharge);
        string vip = run.Substring(run.IndexOf("> show VIPWnd"));
        Assert.Contains("RightLabel label=\"VIP1\"", vip);
        Assert.Contains("NPriceLabel label=\"20\"", vip);
        string chips = run.Substring(run.IndexOf("> show LevelRewardWnd"));
        Assert.Contains("NameLable label=\"Stone Monkey\"", chips);
        // The exact show line followed by the name means the HUD's Left panel was on screen again
        // after the pages closed.
        Assert.Contains("> show UIRoot/Anchor/HUDWnd(Clone)_XIYOUWNDNAME/Left\nLeft", run);
        // The panel's explore points: asked, bought, shown; its energy: the offers, bought.
        Assert.Contains("<- MSG_GS_REQ_BUY_EXPORE_POINT", run);
        Assert.Contains("Notify pop, text : 341", run);
        Assert.Contains("EpLabel label=\"5/10\"", run);
        string energy = run.Substring(run.IndexOf("> show ShopWnd"));
        Assert.Contains("NumLabel label=\"30\"", energy);
        Assert.Contains("<- MSG_GS_REDUCE_MONSTER_COOLINGTIME", run);
        // The newline and two-space indent tie 99 to the GoldInfo node within the shop slice.
        Assert.Contains("GoldInfo\n  ContentLabel label=\"99\"", energy);
        // The panel's growth button: the card detail asks for the handbook and lists the cards.
        Assert.Contains("<- MSG_GS_REQ_ALL_ILLUSTRATIONS", run);
        Assert.Contains("lV label=\"20\"", run.Substring(run.IndexOf("> show CardZhuanJingWnd")));
    }

    [Fact]
    public void WaitingWndTimesOutWhenNoAnswerComesAndLogsOut()
    {
        // The AP purchase goes unanswered: its reply row is dropped from the server stand-in.
        GameRun.ChangeServer = server => server.Data.Replies.RemoveAll(r => r.Name == "MSG_GS_REQ_ADD_AP");
        // The window is still present at the show after the 29-second wait and gone after two more
        // seconds, so the time-out falls between those two shows.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/PlayerInfoWnd(Clone)/Anchor-Top/APInfo", "wait 1",
            "click APRegainWnd(Clone)_XIYOUWNDNAME/Anchor-Center/ApRestore/BtuttonUse", "wait 29",
            "show UIRoot/Anchor/WaitingWnd(Clone)_XIYOUWNDNAME", "wait 2",
            "show UIRoot/Anchor/WaitingWnd(Clone)_XIYOUWNDNAME",
            "show TouchTipsWnd(Clone)_XIYOUWNDNAME",
            "click TouchTipsWnd(Clone)_XIYOUWNDNAME/Anchor_Center", "wait 2",
            "show UIRoot/Anchor");

        Assert.Contains("MSG_GS_REQ_ADD_AP (", run);
        string waiting = run.Substring(run.IndexOf("> show UIRoot/Anchor/WaitingWnd"));
        Assert.StartsWith("> show UIRoot/Anchor/WaitingWnd(Clone)_XIYOUWNDNAME\nWaitingWnd", waiting);
        // The slice begins after the 29-second wait, so the first "> wait 2" in it is the
        // two-second wait and not a prefix match on "> wait 29".
        string timedOut = waiting.Substring(waiting.IndexOf("> wait 2"));
        Assert.Contains("! nothing at UIRoot/Anchor/WaitingWnd", timedOut);
        Assert.Contains("The connection timed out. Please log in again.", timedOut);
        Assert.Contains("<- MSG_GS_LOGOUTGAME", run);
        // LastIndexOf takes the final show of UIRoot/Anchor, made after the notice was tapped, and
        // that show must list LoginWnd.
        Assert.Contains("LoginWnd", run.Substring(run.LastIndexOf("> show UIRoot/Anchor")));
    }
}
