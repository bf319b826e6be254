using Xunit;

// Mail, chat and friends, from the main screen (replies/social.xml).
public class SocialTests
{
    // social-mail.txt: the list, its tabs, read the reward mail and go back, delete it, delete all.
    [Fact]
    public void MailListsItsTabsReadsAndDeletesAMailThenAll()
    {
        string run = GameRun.Play(GameRun.Job("social-mail.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 11, run);
        // It opens on the system tab, since a system mail is held, and lists the system mail.
        Assert.DoesNotContain("Rank 5 reward", shows[1]);
        Assert.Contains("TitleLabel label=\"Welcome\"", shows[1]);
        // The tabs: personal mail, then system mail.
        Assert.Contains("Rank 5 reward", shows[2]);
        Assert.DoesNotContain("Welcome", shows[2]);
        Assert.Contains("Welcome", shows[3]);
        Assert.DoesNotContain("Rank 5 reward", shows[3]);
        Assert.Contains("ContentLabel label=\"You ended the arena season at rank 5. Your reward, added to your bag: Diamonds*50 Gold*10000 Prestige*300\"", shows[4]);
        Assert.Contains("TitleLable label=\"Rank 5 reward\"", shows[4]);
        // Back: the list again.
        Assert.Contains("Rank 5 reward", shows[5]);
        Assert.Contains("Welcome", shows[5]);
        // Deleted: one mail left, and the notice.
        Assert.DoesNotContain("Rank 5 reward", shows[6]);
        Assert.Contains("TitleLabel label=\"Welcome\"", shows[6]);
        Assert.Contains("Message label=\"The mail was deleted.\"", shows[7]);
        // Delete all: asked, then the list is empty.
        Assert.Contains("Label label=\"Delete all\"", shows[8]);
        Assert.DoesNotContain("Welcome", shows[9]);
        Assert.Contains("NumLabel label=\"0\"", shows[10]);
        Assert.Contains("<- MSG_GS_REQ_MAIL_CONTENT", run);
        Assert.Contains("<- MSG_GS_REQ_DELTETE_MAIL", run);
    }
    [Fact]
    public void ChatShowsAMessageAnotherPlayerSentAndTheActionsOfHisLink()
    {
        string run = GameRun.Play(GameRun.Job("social-chat.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 6, run);
        Assert.Contains("Channel1 checked=True", shows[1]);
        Assert.Contains("Text label=\"World\"", shows[1]);
        Assert.Contains("Content label=\"[FFFFFF]【World】Bravo: Hello there[-]\"", shows[1]);
        Assert.Contains("pram=Bravo$20002", run);
        // Add friend: the request and the game's notice.
        Assert.Contains("<- MSG_GS_INVITE_FRIEND", run);
        Assert.Contains("Message label=\"Your friend request was sent.\"", shows[3]);
        // Private chat: the private channel to Bravo.
        Assert.Contains("Channel3 checked=True", shows[4]);
        Assert.Contains("targetNameLabel label=\"Bravo\"", shows[5]);
        Assert.Contains("target0Label label=\"To\"", shows[5]);
        // Fight: the free PvP report arrives and the battle scene loads.
        Assert.Contains("<- MSG_COMMON_REQ_PVP", run);
        Assert.Contains("free pvp result", run);
        Assert.Contains("Log: LoadLevel ", run);
    }

    [Fact]
    public void SocialDeletesAFriendAnswersApplicationsAndFindsPlayers()
    {
        string run = GameRun.Play(GameRun.Job("social-friends.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 16, run);
        Assert.Contains("Label_Nums label=\"3\"", shows[1]);
        Assert.Contains("Content label=\"Alpha\"", shows[2]);
        // Delete: asked, then told.
        Assert.Contains("Label label=\"Remove Alpha from your friends?\"", shows[3]);
        Assert.Contains("<- MSG_GS_DEL_FRIEND", run);
        Assert.Contains("Label label=\"Alpha is no longer your friend.\"", shows[4]);
        // Applications: reject one, agree to one, reject the rest.
        Assert.Contains("Content label=\"Golf\"", shows[5]);
        Assert.Contains("Content label=\"25/12/13 00:00\"", shows[5]);
        Assert.Contains("Label label=\"The application was rejected.\"", shows[6]);
        Assert.Contains("Message label=\"Foxtrot is now your friend.\"", shows[7]);
        Assert.DoesNotContain("Golf", shows[8]);
        Assert.Contains("Message label=\"All applications were rejected.\"", shows[9]);
        Assert.Contains("Content label=\"Foxtrot\"", shows[10]);
        Assert.DoesNotContain("Alpha", shows[10]);
        // Recommended players: apply to one, then to all.
        Assert.Contains("Content label=\"Charlie\"", shows[11]);
        Assert.Contains("Content label=\"Delta\"", shows[11]);
        Assert.Contains("Message label=\"Friend request sent to Charlie.\"", shows[12]);
        Assert.Contains("Message label=\"Friend requests sent to everyone in the list.\"", shows[13]);
        // Search: the empty field's tip, then the player found by name.
        Assert.Contains("Label label=\"Please enter a player name.\"", shows[14]);
        Assert.Contains("Content label=\"Echo\"", shows[15]);
        Assert.DoesNotContain("Content label=\"Delta\"", shows[15]);
        // Refresh asked for the recommended players again.
        Assert.Equal(2, run.Split("<- MSG_GS_REQ_RECOMMEND").Length - 1);
        // Fight Foxtrot: the friend fight's report comes and the battle scene loads.
        string fight = run.Substring(run.LastIndexOf("> click SocialWnd(Clone)_XIYOUWNDNAME/ButtonGroup/goButtonsSet/Button3"));
        Assert.Contains("<- MSG_GS_REQ_PVE", fight);
        Assert.Contains("check_point_id20007", fight);
        Assert.Contains("friend fight type set.", fight);
        Assert.Contains("Log: LoadLevel ", fight);
        foreach (string request in new[] { "MSG_GS_REJECT_FRIEND", "MSG_GS_AGREE_ADD_FRIEND", "MSG_GS_OPER_MULTI_FRIEND",
                                           "MSG_GS_REQ_RECOMMEND", "MSG_GS_INVITE_FRIEND", "MSG_GS_REQ_SEK_FRIEND" })
            Assert.Contains("<- " + request, run);
    }

    // Refresh tapped while a friend request is still unanswered: the answer names the invited player.
    [Fact]
    public void RefreshWaitsForTheFriendRequestsAnswer()
    {
        string run = GameRun.PlayLoggedIn(
            "click PlayerInfoWnd/standardButtonRoot/StdButton04", "wait 1",
            "click SocialEntry/Button", "wait 2",
            "click SocialWnd(Clone)_XIYOUWNDNAME/ButtonGroup/Button0", "wait 2.5",
            "click PlayersList/Charlie",
            "click SocialWnd(Clone)_XIYOUWNDNAME/ButtonGroup/goButtonsSet/Button1",
            "click SocialWnd(Clone)_XIYOUWNDNAME/ButtonGroup/goButtonsSet/Button2", "wait 2.5",
            "show NotifyMessageWnd(Clone)_XIYOUWNDNAME",
            "show SocialWnd(Clone)_XIYOUWNDNAME/Anchor-Center/PlayersPanel");

        Assert.Contains("Message label=\"Friend request sent to Charlie.\"", run);
        string players = run.Substring(run.LastIndexOf("> show SocialWnd"));
        Assert.DoesNotContain("Charlie", players);
        Assert.Contains("Content label=\"Delta\"", players);
    }
}
