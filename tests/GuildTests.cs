using Xunit;

// Issue 13: the guild windows, from the main screen (replies/guild.xml).
public class GuildTests
{
    [Fact]
    public void GuildListAppliesSearchesAndFoundingAGuildOpensMyGuild()
    {
        string run = GameRun.PlayLoggedIn(
            "click PlayerInfoWnd/standardButtonRoot/StdButton04",
            "wait 0.5",
            "click GuildEntry/Button",
            "wait 1",
            "show GuildListWnd(Clone)_XIYOUWNDNAME/Anchor-Center/ApplyPanel",
            "click ApplyList/000000001",
            "click GuildListWnd(Clone)_XIYOUWNDNAME/ButtonGroup/Button0",
            "wait 0.5",
            "click GuildListWnd(Clone)_XIYOUWNDNAME/Anchor-Center/InputBar/ButtonSearch",
            "wait 0.5",
            "input GuildListWnd(Clone)_XIYOUWNDNAME/Anchor-Center/InputBar/InputField Dusk",
            "click GuildListWnd(Clone)_XIYOUWNDNAME/Anchor-Center/InputBar/ButtonSearch",
            "wait 1",
            "show GuildListWnd(Clone)_XIYOUWNDNAME/Anchor-Center/ApplyPanel",
            "click GuildListWnd(Clone)_XIYOUWNDNAME/ButtonGroup/goButtonsSet/Button2",
            "wait 1",
            "input GuildFoundWnd(Clone)_XIYOUWNDNAME/Anchor-Center/InputBar/InputField Sunrise",
            "click GuildFoundWnd(Clone)_XIYOUWNDNAME/Anchor-Center/InputBar/ButtonCheckName",
            "wait 0.5",
            "click GuildFoundWnd(Clone)_XIYOUWNDNAME/ButtonGroup/Button0",
            "wait 0.5",
            "show GuildFoundWnd(Clone)_XIYOUWNDNAME/Anchor-Center/GuildFoundConfirm",
            "click GuildFoundConfirm/goConfirmButton",
            "wait 1",
            "show MyGuildWnd(Clone)_XIYOUWNDNAME/MyGuildWnd/guildDetailPanel");

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 5, run);
        Assert.Contains("lblGuildName label=\"Dawn\"", shows[1]);
        Assert.Contains("lblGuildName label=\"Dusk\"", shows[1]);
        Assert.Contains("lblGuildMemberInfo label=\"18/30\"", shows[1]);
        Assert.Contains("<- MSG_GS_REQ_APPLY_JOIN_GUILD", run);
        Assert.Contains("Notify pop, text : 267", run);
        Assert.Contains("Notify pop, text : 318", run);
        Assert.DoesNotContain("Dawn", shows[2]);
        Assert.Contains("lblGuildName label=\"Dusk\"", shows[2]);
        Assert.Contains("Notify pop, text : 263", run);
        Assert.Contains("lblPriceTips label=\"Founding a guild costs 50 diamonds.\"", shows[3]);
        Assert.Contains("lblGuildName label=\"Sunrise\"", shows[4]);
        Assert.Contains("lblGuildChieftain label=\"Tester\"", shows[4]);
        Assert.Contains("<- MSG_GS_REQ_SEARCH_GUILD", run);
        Assert.Contains("<- MSG_GS_REQ_CREATE_GUILD", run);
        Assert.Contains("-> Protocol.ACK_GET_GUILD_DETAIL", run);
    }
}
