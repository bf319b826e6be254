using Xunit;

// The start jobs: GameStart -> version step -> tables -> server list -> LoginWnd; an account's login to
// the HUD; a guest's; logging out; and the login window's own messages.
public class StartTests
{
    static string After(string run, string command)
    {
        return run.Substring(run.LastIndexOf("> " + command));
    }

    [Fact]
    public void StartOpensLoginWndWithTheServerList()
    {
        string run = GameRun.Play("wait 10", "show UIRoot/Anchor", "quit");

        string shown = After(run, "show");
        Assert.True(shown.Contains("LoginWnd"), run);
        Assert.Contains("Server: 127.0.0.1", shown);
        Assert.Contains("/serverlist/ServerList.xml", run);
    }

    [Fact]
    public void AccountLogsInToTheHudWithItsNameAndLevel()
    {
        string run = GameRun.PlayLoggedIn("show UIRoot/Anchor/HUDWnd(Clone)_XIYOUWNDNAME/PlayerInfoWnd/Anchor-Top/CharInfo");

        string hud = After(run, "show");
        Assert.True(hud.Contains("NameLabel label=\"Tester\""), run);
        Assert.Contains("LevelLabel label=\"[f6e616]10\"", hud);
        Assert.Contains("MSG_CHECK_ACCOUNT", run);
        Assert.Contains("MSG_GS_INIT_PLAYER_INFO", run);
    }

    [Fact]
    public void ARefusedLobbyConnectClosesItsSocket()
    {
        // The server list stays on port 80 but the lobby listens on 7002, so the connect to 7000 is refused.
        GameServerStandIn moved = new GameServerStandIn(7002);
        GameRun.ChangeServer = server => { server.Stop(); moved.Start(); };
        string run;
        try
        {
            run = GameRun.Play("wait 10",
                "click LoginWnd/goBtnSwitchAccount", "wait 0.1",
                "input AccountLoginWnd/userNameInput test",
                "input AccountLoginWnd/passwordInput 123456",
                "click AccountLoginWnd/goSubmitButton", "wait 0.5",
                "click AccountLoginWnd/goSubmitButton", "wait 0.5", "quit");
        }
        finally
        {
            moved.Stop();
        }

        // The second try finds no socket left over from the refused one.
        Assert.True(After(run, "click").Contains("Lobby socket state : is null(True)"), run);
    }

    [Fact]
    public void GuestRegistersThenLogsIn()
    {
        GameServerStandIn guestServer = null;
        GameRun.ChangeServer = server => guestServer = server;
        string run = GameRun.Play("wait 10",
            "click LoginWnd/goBtnEnterGame", "wait 0.1",
            "click AccountLoginWnd/goReturnButton",
            "click LoginWnd/goBtnEnterGame", "wait 4", "quit");

        Assert.True(run.Contains("MSG_REGISTER_ACCOUNT"), run);
        Assert.True(run.IndexOf("MSG_REGISTER_ACCOUNT") < run.IndexOf("MSG_LOGINGAMEGS"), run);
        // The new guest has no character: the game-server login answers NEW and the prologue starts.
        Assert.Contains("LoadLevel huaguoshan", run);
        // Its password is random, not one that anybody could work out from the account.
        ServerAccount guest = guestServer.Data.Accounts[guestServer.Data.Accounts.Count - 1];
        Assert.NotEqual(LoginWnd.GeneratePasswordByAccount(guest.Account, 8), guest.Password);
    }

    [Fact]
    public void LogoutReturnsToLoginWndAndItsMessagesShow()
    {
        string run = GameRun.PlayLoggedIn(
            "click PlayerInfoWnd/Anchor-Top/MenuButton", "wait 0.1",
            "click MenuWnd(Clone)_XIYOUWNDNAME/MenuBtn/Exit", "wait 0.1",
            "click OkCancelMsgBoxWnd(Clone)_XIYOUWNDNAME/BtnOK", "wait 2",
            "show UIRoot/Anchor",
            "click LoginWnd/goBtnSwitchAccount", "wait 0.1",
            "input AccountLoginWnd/userNameInput",
            "click AccountLoginWnd/goSubmitButton", "wait 0.6",
            "show TouchTipsWnd(Clone)_XIYOUWNDNAME",
            "click TouchTipsWnd(Clone)_XIYOUWNDNAME/Anchor_Center", "wait 0.1",
            "input AccountLoginWnd/userNameInput test",
            "input AccountLoginWnd/passwordInput wrong",
            "click AccountLoginWnd/goSubmitButton", "wait 0.5",
            "show TouchTipsWnd(Clone)_XIYOUWNDNAME");

        Assert.True(run.Contains("MSG_GS_LOGOUTGAME"), run);
        string afterLogout = run.Substring(run.IndexOf("> show UIRoot/Anchor\n"));
        Assert.Contains("LoginWnd", afterLogout.Substring(0, afterLogout.IndexOf("> click")));
        int wrong = run.IndexOf("> input AccountLoginWnd/passwordInput wrong");
        Assert.Contains("Please enter your account and password.", run.Substring(0, wrong));
        Assert.Contains("Wrong password.", run.Substring(wrong));
    }
}
