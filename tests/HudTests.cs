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
}
