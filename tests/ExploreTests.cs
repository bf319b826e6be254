using Xunit;

// Exploring from the HUD: the treasure-box, monster and dreamland-shop lists the login
// asks for, and the explore button that loads the explore scene under ExploreWnd.
public class ExploreTests
{
    [Fact]
    public void LoginAnswersTheBoxListsAndTheExploreButtonLoadsTheExploreScene()
    {
        string run = GameRun.Play(GameRun.Job("explore-scene.txt"));

        // The lists PlayerInfoControl and LoginScene ask for at login are answered; the player's
        // box, opened and not yet rewarded, waits on the HUD once its detail comes.
        Assert.Contains("-> Protocol.ACK_GET_HELPER_BOX_LIST errno 0", run);
        Assert.Contains("-> Protocol.ACK_GET_FRIEND_BOX_LIST errno 0", run);
        Assert.Contains("-> Protocol.ACK_GET_ALL_BOX_COUNTDOWN errno 0", run);
        Assert.Contains("-> Protocol.ACK_GET_BOXMONSTER_INFO errno 0", run);
        Assert.Contains("-> Protocol.ACK_GET_USER_MONSTER_LIST errno 0", run);
        Assert.Contains("-> PROTOCAL_DREAMLAND.ACK_DREAMLAND_SHOP_CONF errno 0", run);
        Assert.Contains("lblBoxInfo label=\"1\"", run);

        // Map 1 has three stars, enough for its explore point: its explore scene loads under
        // ExploreWnd and the player info.
        Assert.Contains("Log: LoadLevel huaguoshan_tansuo", run);
        string shown = run.Substring(run.IndexOf("> show ExploreWnd"));
        Assert.Contains("sprtTitle sprite=DuiWuPeiZhi", shown);
    }
}
