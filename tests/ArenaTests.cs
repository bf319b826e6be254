using Xunit;

// The arena, the leaderboards and merit: PVPWnd (opponents, fight, rewards, buy fights),
// PrestigeShopWnd, RankListWnd, and the merit windows (FeatRankWnd, FeatRewardWnd, FeatShopWnd).
public class ArenaTests
{
    [Fact]
    public void RankListShowsThePowerLevelAndStarsRankingsACardPreviewAndCloses()
    {
        string run = GameRun.Play(GameRun.Job("arena-ranklist.txt"));

        string shown = run.Substring(run.IndexOf("> show RankListWnd"));
        Assert.Contains("LblMyRankValue label=\"My power: 9000\"", shown);
        Assert.Contains("LblName label=\"[fffed3]Alpha[-][ffd800]Lv.40\"", shown);
        Assert.Contains("LblMyRankValue label=\"My level: 10\"", shown);
        Assert.Contains("-> Protocol.ACK_GET_INTEGRATED_RANKING errno 0", run);
        Assert.Contains("LblMyRankValue label=\"My stars: 3\"", shown);
        // The first row's card, Alpha's at level 40, in PreviewWnd.
        string preview = run.Substring(run.IndexOf("> show PreviewWnd"));
        Assert.Contains("LV label=\"40\"", preview);
        Assert.Contains("HP label=\"2940\"", preview);
        // Back closes the leaderboards.
        Assert.Contains("! nothing at RankListWnd", run.Substring(run.LastIndexOf("> show RankListWnd")));
    }

}
