using Xunit;

// The main screen: HUDWnd and its requests, its side buttons, MenuWnd and the windows it leads to,
// APRegainWnd, and the dialogs they pop (WaitingWnd, NotifyMessageWnd, ExitGameMsgBoxWnd).
public class HudTests
{
    [Fact]
    public void ApRegainBuysApAndTheBackKeyAsksBeforeQuitting()
    {
        string run = GameRun.Play(GameRun.Job("hud-ap.txt"));

        Assert.Contains("LabelNum label=\"50\"", run);
        Assert.Contains("<- MSG_GS_REQ_ADD_AP", run);
        string notice = run.Substring(run.IndexOf("> show NotifyMessageWnd"));
        Assert.Contains("Message label=\"AP +60.\"", notice);
        string exit = run.Substring(run.IndexOf("> show ExitGameMsgBoxWnd"));
        Assert.Contains("Label label=\"Quit the game?\"", exit);
        Assert.Contains("! nothing at UIRoot/Anchor/ExitGameMsgBoxWnd", exit);
    }

    [Fact]
    public void MenuSavesThePushNoticeShowsHelpAndRedeemsAGiftCode()
    {
        string run = GameRun.Play(GameRun.Job("hud-menu.txt"));

        Assert.Contains("<- MSG_GS_REQ_SET_PUSHMASK", run);
        string settings = run.Substring(run.IndexOf("> show SysSettingWnd"));
        Assert.Contains("CheckElite checked=True", settings);
        Assert.Contains("lblText label=\"Save\"", settings);
        string help = run.Substring(run.IndexOf("> show HelpWnd"));
        Assert.Contains("Label label=\"Team\"", help);
        Assert.Contains("Label label=\"AP is spent on stages", help);
        string notice = run.Substring(run.IndexOf("> show NotifyMessageWnd"));
        Assert.Contains("Message label=\"Please enter a gift code.\"", notice);
        Assert.Contains("<- MSG_GS_DO_GIFT_CODE", run);
        string reward = run.Substring(run.IndexOf("> show ActiveRewardWnd"));
        Assert.Contains("NameLabel label=\"Gift code rewards\"", reward);
        Assert.Contains("NormalIcon sprite=jinbi70", reward);
        Assert.Contains("PopupNoticeListPanel", run.Substring(run.IndexOf("> show WebNoticeWnd")));
    }
}
