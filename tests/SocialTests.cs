using Xunit;

// Issue 12: mail, chat and friends, from the main screen (replies/social.xml).
public class SocialTests
{
    [Fact]
    public void MailListsReadsAndDeletesAMail()
    {
        string run = GameRun.PlayLoggedIn(
            "click PlayerInfoWnd/Anchor-Top/MenuButton",
            "wait 0.5",
            "click MenuBtn/Mail",
            "wait 1",
            "show MailWnd(Clone)_XIYOUWNDNAME/MainView",
            "click MailGrid/0000000000252938329500000000000000000001",
            "wait 1",
            "show MailWnd(Clone)_XIYOUWNDNAME/DetailView",
            "click MailWnd(Clone)_XIYOUWNDNAME/ButtonGroup/Button0",
            "wait 0.5",
            "show MailWnd(Clone)_XIYOUWNDNAME/MainView");

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 4, run);
        Assert.Contains("TitleLabel label=\"Arena reward\"", shows[1]);
        Assert.Contains("TitleLabel label=\"Welcome\"", shows[1]);
        Assert.Contains("ContentLabel label=\"Rank 5 reward: 100 gold (added to the bag)\"", shows[2]);
        Assert.DoesNotContain("Arena reward", shows[3]);
        Assert.Contains("TitleLabel label=\"Welcome\"", shows[3]);
        Assert.Contains("Notify pop, text : The mail was deleted.", run);
        Assert.Contains("<- MSG_GS_REQ_MAIL_CONTENT", run);
        Assert.Contains("<- MSG_GS_REQ_DELTETE_MAIL", run);
    }
    [Fact]
    public void ChatShowsTheChannelsAndAMessageAnotherPlayerSent()
    {
        string run = GameRun.PlayLoggedIn(
            "click PlayerInfoWnd/Anchor-Top/ChatButton",
            "wait 0.5",
            "show ChatWnd(Clone)_XIYOUWNDNAME/MainView");

        string shown = run.Substring(run.IndexOf("> show "));
        Assert.Contains("Channel1 checked=True", shown);
        Assert.Contains("Text label=\"World\"", shown);
        Assert.Contains("Text label=\"Guild\"", shown);
        Assert.Contains("Content label=\"[FFFFFF]【World】Bravo: Hello there[-]\"", shown);
        Assert.Contains("-> Protocol.ACK_CHAT", run);
    }

}
