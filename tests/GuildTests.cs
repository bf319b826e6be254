/*
 * Runs two scripted guild sessions through GameRun.Play and checks the transcript each returns.
 * Each test splits the transcript on "> show " markers, so shows[i] holds the output of the i-th
 * show command and shows[0] the text before the first one. The part count is asserted before any
 * index is read. Screen checks then look for widget labels and notice codes inside one show's
 * slice, while request and reply names are searched for in the whole transcript.
 */
using Xunit;

// The guild windows, from the main screen (replies/guild.xml).
public class GuildTests
{
    // social-guildlist.txt: GuildListWnd's pages, apply and withdraw, detail, search; GuildFoundWnd
    // founds a guild, which opens MyGuildWnd.
    [Fact]
    public void GuildListAppliesWithdrawsSearchesAndFoundingAGuildOpensMyGuild()
    {
        string run = GameRun.Play(GameRun.Job("social-guildlist.txt"));

        string[] shows = run.Split("> show ");
        // Split yields one more part than there are show commands, so 8 means exactly seven shows
        // ran. Asserting it first keeps shows[7] in range and prints the whole run if the count is
        // wrong.
        Assert.True(shows.Length == 8, run);
        Assert.Contains("lblGuildName label=\"Dawn\"", shows[1]);
        Assert.Contains("lblGuildMemberInfo label=\"18/30\"", shows[1]);
        Assert.Contains("ApplyNum label=\"5\"", shows[1]);
        // Notices 254 and 255 are searched for in the whole run rather than in one show, so they
        // may come at any point of the script.
        Assert.Contains("Notify pop, text : 254", run);
        Assert.Contains("Notify pop, text : 255", run);
        // Apply, then the same button withdraws.
        Assert.Contains("Notify pop, text : 267", shows[1]);
        Assert.Contains("lblText label=\"Withdraw\"", shows[2]);
        Assert.Contains("Notify pop, text : 323", shows[2]);
        Assert.Contains("lblText label=\"Apply\"", shows[3]);
        Assert.Contains("lblGuildNameCardOpButtonText label=\"View leader\"", shows[4]);
        Assert.Contains("Notify pop, text : 318", shows[4]);
        Assert.DoesNotContain("Dawn", shows[5]);
        Assert.Contains("lblGuildName label=\"Dusk\"", shows[5]);
        Assert.Contains("Notify pop, text : 252", shows[5]);
        Assert.Contains("Notify pop, text : 327", shows[5]);
        Assert.Contains("Notify pop, text : 263", shows[5]);
        // Both texts were just asserted present, so neither IndexOf is -1; the comparison only
        // checks that notice 327 came before 263 within the fifth show.
        Assert.True(shows[5].IndexOf("text : 327") < shows[5].IndexOf("text : 263"), run);
        Assert.Contains("lblPriceTips label=\"Founding a guild costs 50 diamonds.\"", shows[6]);
        Assert.Contains("Notify pop, text : 262", shows[6]);
        Assert.Contains("lblGuildName label=\"Sunrise\"", shows[7]);
        Assert.Contains("lblGuildId label=\"601\"", shows[7]);
        Assert.Contains("lblGuildNameCardOpButtonText label=\"Leave guild\"", shows[7]);
        // Fails if the card's join time reads as the Unix epoch day.
        Assert.DoesNotContain("lblNameCardJoinTime label=\"1970/01/01\"", shows[7]);
        Assert.Contains("-> Protocol.NTY_GUILD_USERINFO", run);
        Assert.Contains("<- MSG_GS_REQ_APPLY_JOIN_GUILD", run);
        Assert.Contains("-> Protocol.ACK_PROCESS_APPLY_JOIN_GUILD", run);
        Assert.Contains("<- MSG_GS_REQ_SEARCH_GUILD", run);
        Assert.Contains("<- MSG_GS_REQ_CHK_REPEATED_GUILD_NAME", run);
        Assert.Contains("<- MSG_GS_REQ_CREATE_GUILD", run);
        Assert.Contains("-> Protocol.ACK_GET_GUILD_DETAIL", run);
    }

    // guild-myguild.txt: MyGuildWnd buys a guild boss attack (the next costs more), the guild boss
    // panel's attack list opens GuildBossDamageWnd (the boss, the attackers, add friend),
    // and leaving the guild closes MyGuildWnd.
    [Fact]
    public void MyGuildBuysABossAttackListsTheAttackersAndLeavesTheGuild()
    {
        string run = GameRun.Play(GameRun.Job("guild-myguild.txt"));

        string[] shows = run.Split("> show ");
        // Nine parts means eight show commands.
        Assert.True(shows.Length == 9, run);
        Assert.Contains("lblGuildMemberMaxNum label=\"20\"", shows[1]);
        Assert.Contains("lblCurrentChallengeGuildBossNum label=\"3\"", shows[1]);
        Assert.Contains("Label label=\"Buy one more guild boss attack for 20 diamonds?\"", shows[2]);
        Assert.Contains("Notify pop, text : 140", shows[2]);
        // The second offer is 40 against the first offer's 20, so buying one attack raised the
        // price of the next.
        Assert.Contains("Label label=\"Buy one more guild boss attack for 40 diamonds?\"", shows[3]);
        // GuildBossDamageWnd: the current boss, then the attackers.
        Assert.Contains("Title label=\"Stone Golem\"", shows[4]);
        Assert.Contains("BloodCurMax label=\"0/0\"", shows[4]);
        // A card's name ranks it in the grid: uint.MaxValue less its week's damage.
        Assert.Contains("4294955295", shows[5]);
        Assert.Contains("lblMemberName label=\"Alpha\"", shows[5]);
        Assert.Contains("lblMemberName label=\"Tester\"", shows[5]);
        Assert.Contains("lblGuildTitle label=\"Member\"", shows[5]);
        Assert.Contains("lblGuildTitle label=\"Chairman\"", shows[5]);
        Assert.Contains("Message label=\"Your friend request was sent.\"", shows[6]);
        Assert.Contains("Label label=\"Leave the guild? You cannot join another guild for 24 hours.\"", shows[7]);
        Assert.Contains("Notify pop, text : 188", shows[7]);
        // After leaving, the eighth show finds the guild entry and no MyGuildWnd clone.
        Assert.Contains("GuildEntry", shows[8]);
        Assert.DoesNotContain("MyGuildWnd(Clone)", shows[8]);
        Assert.Contains("-> Protocol.ACK_BUY_GUILD_ATK_BOSS_COUNT", run);
        Assert.Contains("-> Protocol.ACK_GET_GUILD_MEMBER_LIST", run);
        Assert.Contains("-> Protocol.ACK_MSG_INVITE_FRIEND", run);
        Assert.Contains("-> Protocol.ACK_MANAGER_GUILD_MEMBER", run);
    }
}
