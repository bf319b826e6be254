using Xunit;

// The reward window that a claimed daily mission opens (ActiveRewardWnd).
public class RewardWindowTests
{
    // ActiveRewardComponent._ClickPreview(uint): a card in the reward window opens PreviewWnd on it
    // (the daily mission's second reward is card 1001, DB/DailyMission.xml). The preview stops at
    // PreviewGetPet.setSkill (PreviewGetPet.cs:548): its skill slots are children of the prefab (art).
    [Fact]
    public void ACardInTheRewardWindowOpensItsPreview()
    {
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Top/ButtonDailyMission",
            "wait 1",
            "click DailyMissionWnd(Clone)_XIYOUWNDNAME/ButtonGroup(Clone)/Button1",
            "wait 2",
            "show UIRoot/Anchor/ActiveRewardWnd(Clone)_XIYOUWNDNAME/Blue/Panel/Grid",
            "click ActiveRewardWnd(Clone)_XIYOUWNDNAME/Blue/Panel/Grid/000214748264617",
            "wait 1",
            "show UIRoot/Anchor/PreviewWnd(Clone)_XIYOUWNDNAME");

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 3, run);
        Assert.Contains("<- MSG_GS_MAJOR_EVERYDAYTASK_GET", run);
        Assert.Contains("CardIcon sprite=Icon_1001", shows[1]);
        Assert.Contains("RaceSpr sprite=Race1", shows[2]);
        Assert.Contains("HP label=\"600\"", shows[2]);
        Assert.Contains("ATK label=\"120\"", shows[2]);
    }
}
