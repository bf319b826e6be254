using Xunit;

// The start job: GameStart -> version step -> tables behind the loading bar -> server list -> LoginWnd.
public class StartTests
{
    [Fact]
    public void StartOpensLoginWndWithTheServerList()
    {
        string run = GameRun.Play("wait 12", "show", "quit");

        Assert.Contains("ServerList.xml", run);
        Assert.True(run.Contains("LoginWnd"), run);
        Assert.Contains("127.0.0.1", run.Substring(run.IndexOf("> show")));
    }
}
