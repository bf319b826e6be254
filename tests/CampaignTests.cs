using Xunit;

// The campaign and the PvE battles: the chapter map (ZhandouWnd) and the stage window (LevelWnd),
// its talk (LevelTalkWnd) and monster view, the elite trials (ShiLianPreviewWnd, SaoDangWnd): sweep, buying runs, the team screen, the mop-up fight's report.
public class CampaignTests
{
    [Fact]
    public void MapShowsTheChapterAndItsSpotAndTheStageItsFirstDifficultyRefusesASweepWithoutApAndFights()
    {
        string run = GameRun.Play(GameRun.Job("campaign-map.txt"));

        string map = run.Substring(run.IndexOf("> show ZhandouWnd"));
        Assert.Contains("1 label=\"3/15\"", map);
        Assert.Contains("105black sprite=jinSuo", map);
        Assert.Contains("Label_feiyong_ label=\"[ffffff]50/130\"", map);
        string stage = run.Substring(run.IndexOf("> show LevelWnd"));
        Assert.Contains("TaskTypeLbl label=\"Easy\"", stage);
        Assert.Contains("ConditionLbl label=\"Win the fight\"", stage);
        Assert.Contains("ExpLbl label=\"X20\"", stage);
        Assert.Contains("GoldLbl label=\"X100\"", stage);
        Assert.Contains("Message label=\"Not enough AP: a sweep of ten needs 60.\"", stage);
        Assert.DoesNotContain("typeGAME_FIGHT_TYPE_TEN", run);
        // The monster view: the stage's monsters with the chosen (hard) difficulty's health and
        // attack; back shows the difficulties again.
        string monsters = run.Substring(run.IndexOf("> show LevelWnd(Clone)_XIYOUWNDNAME/MonstersDetailWnd"));
        Assert.Contains("lblHp label=\"450\"", monsters);
        Assert.Contains("lblATK label=\"105\"", monsters);
        string back = run.Substring(run.IndexOf("> show LevelWnd(Clone)_XIYOUWNDNAME/LevelWnd/TemplateContainer101"));
        Assert.StartsWith("> show LevelWnd(Clone)_XIYOUWNDNAME/LevelWnd/TemplateContainer101\nTemplateContainer101", back.Replace("\r", ""));
        // The challenge: the stage's fight is asked for, its report read, the battle scene loaded.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(run, "<- MSG_GS_REQ_PVE"));
        Assert.Contains("typeGAME_FIGHT_TYPE_PVE", run);
        Assert.Contains("LoadLevel nantianmen", run);
    }

    [Fact]
    public void StageSweepOfTenShowsItsRewardsAndTheLevelUp()
    {
        // With 60 AP or more the sweep of ten goes out; its result shows the rewards and the
        // level-up that came with it.
        GameRun.ChangeServer = server => server.Data.Values["ap"] = "100";
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/PlayerInfoWnd(Clone)/extraButtons0",
            "wait 3",
            "click ZhandouWnd(Clone)_XIYOUWNDNAME/Anchor-Center/ZhanDouWndPanel/MapPanel/101",
            "wait 3",
            "click LevelWnd(Clone)_XIYOUWNDNAME/ButtonGroup(Clone)/goButtonsSet/Button1",
            "wait 2",
            "show UIRoot/Anchor/ActiveRewardWnd(Clone)_XIYOUWNDNAME",
            "show UIRoot/Anchor/LevelUpWnd(Clone)_XIYOUWNDNAME/UpPanel");

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 3, run);
        Assert.Contains("typeGAME_FIGHT_TYPE_TEN", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[1]);
        Assert.Contains("LblLevel label=", shows[2]);
    }

    [Fact]
    public void TrialSweepsBuysRunsRefusesAFullBuyOpensTheTeamItsHelpAndCardPickerAndFightsToTheBattleScene()
    {
        string run = GameRun.Play(GameRun.Job("campaign-trial.txt"));

        Assert.Contains("lblShiLianCiShu label=\"Runs left: 2/3\"", run);
        string trial = run.Substring(run.IndexOf("> show SaoDangWnd"));
        Assert.Contains("TextLabel label=\"Goldx100\"", trial);
        Assert.Contains("TextLabel label=\"Diamondsx10\"", trial);
        Assert.Contains("RemainSaodangNum label=\"2/3\"", trial);
        // The sweep's rewards, then the purchase asked and done; the second is refused.
        Assert.Contains("<- MSG_GS_REQ_XIAODANG_MOPUP", run);
        Assert.Contains("NameLabel label=\"Sweep rewards\"", trial);
        Assert.Contains("NormalIcon sprite=jinbi70", trial.Substring(trial.IndexOf("> show ActiveRewardWnd")));
        Assert.Contains("Label label=\"Buy a full set of runs for 20 diamonds? (3 purchases left today)\"", trial);
        Assert.Contains("<- MSG_REQ_BUY_SHILIAN", run);
        Assert.Contains("RemainSaodangNum label=\"Runs left: 3/3\"", trial);
        Assert.Contains("Message label=\"All runs of this trial are left: there is nothing to buy.\"", trial);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(run, "<- MSG_REQ_BUY_SHILIAN"));
        // The team from the trial: its buttons; back with nothing changed sends nothing and the trial shows again.
        string team = run.Substring(run.IndexOf("> show ButtonGroup(Clone)#2"));
        Assert.Contains("lblText label=\"Captain\"", team);
        Assert.Contains("RemainSaodangNum label=\"Runs left: 3/3\"", team);
        // Its help: the captain's topic (DB/Help.xml row 4); back shows the team again.
        Assert.Contains("Label label=\"Tap Captain, then a card of the team", team);
        Assert.Contains("> show ZuDuiWnd(Clone)_XIYOUWNDNAME/PanelTitle\nPanelTitle", team.Replace("\r", ""));
        // The card picker from the team: the team's first card (level 10); its back returns to the team.
        string picker = run.Replace("\r", "");
        picker = picker.Substring(picker.IndexOf("> show SelectZuDuiWnd"));
        Assert.Contains("CardTemplate(Clone)\n    lV label=\"10\"", picker);
        picker = picker.Substring(picker.IndexOf("goBackButton"));
        Assert.Contains("> show ZuDuiWnd(Clone)_XIYOUWNDNAME/PanelTitle\nPanelTitle", picker);
        // OK with the team unchanged closes it and the trial shows again.
        string ok = team.Replace("\r", "");
        ok = ok.Substring(ok.IndexOf("> show ZuDuiWnd(Clone)_XIYOUWNDNAME\n"));
        Assert.Contains("! nothing at ZuDuiWnd", ok);
        Assert.Contains("RemainSaodangNum label=\"Runs left: 3/3\"", ok);
        Assert.DoesNotContain("<- MSG_GS_CONFIG_CARD_POS", run);
        Assert.DoesNotContain("<- MSG_GS_CONFIG_CAPATIN", run);
        // The fight: the report is read (one match of three rounds) and the battle scene loads.
        Assert.Contains("-> Protocol.ACK_FIGHT_REPORT_GS errno 0", run);
        Assert.Contains("typeGAME_FIGHT_TYPE_PVE_MOP_UP", run);
        Assert.Contains("TotalRound3match.iWin2", run);
        Assert.Contains("LoadLevel nantianmen", run);
    }

    // A second refusal while the first notice still shows: the new notice stays its own time.
    [Fact]
    public void ASecondNoticeIsNotFoldedByTheFirstOnesStay()
    {
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/PlayerInfoWnd(Clone)/extraButtons0", "wait 3",
            "click ZhandouWnd(Clone)_XIYOUWNDNAME/Anchor-Center/ZhanDouWndPanel/MapPanel/101", "wait 3",
            "click LevelWnd(Clone)_XIYOUWNDNAME/ButtonGroup(Clone)/goButtonsSet/Button1", "wait 1.2",
            "click APRegainWnd(Clone)_XIYOUWNDNAME/Anchor-Right/Buttons/ButtonQuit",
            "click LevelWnd(Clone)_XIYOUWNDNAME/ButtonGroup(Clone)/goButtonsSet/Button1", "wait 1.3",
            "show NotifyMessageWnd(Clone)_XIYOUWNDNAME");

        Assert.Contains("Message label=\"Not enough AP: a sweep of ten needs 60.\"", run.Substring(run.LastIndexOf("> show NotifyMessageWnd")));
    }

    [Fact]
    public void AStageNotYetWonOpensItsTalkLineByLine()
    {
        // Stage 1 with no star yet: its spot opens LevelWnd and the stage's talk (LevelTalkWnd,
        // DB/LevelStoryTalk.xml) over it; each tap shows the next line, the tap after the last closes it.
        GameRun.ChangeServer = server => server.Data.Items["levels"][0] = new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 };
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/PlayerInfoWnd(Clone)/extraButtons0",
            "wait 3",
            "click ZhandouWnd(Clone)_XIYOUWNDNAME/Anchor-Center/ZhanDouWndPanel/MapPanel/101",
            "wait 3",
            "show LevelTalkWnd(Clone)_XIYOUWNDNAME",
            "click LevelTalkWnd(Clone)_XIYOUWNDNAME/TextBack1",
            "wait 1",
            "show LevelTalkWnd(Clone)_XIYOUWNDNAME",
            "click LevelTalkWnd(Clone)_XIYOUWNDNAME/TextBack2",
            "wait 1",
            "show LevelTalkWnd(Clone)_XIYOUWNDNAME/TextBack2",
            "click LevelTalkWnd(Clone)_XIYOUWNDNAME/TextBack2",
            "wait 1",
            "show LevelTalkWnd(Clone)_XIYOUWNDNAME",
            "show LevelWnd(Clone)_XIYOUWNDNAME/LevelWnd/Top/Star01");

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 6, run);
        // The talk: its first line's two speakers, then its second; still open after the last
        // line, closed by the next tap.
        Assert.Contains("ModlePosition1\n    Pet_1001(Clone)", shows[1].Replace("\r", ""));
        Assert.Contains("ModlePosition2\n    Pet_1002(Clone)", shows[1].Replace("\r", ""));
        Assert.Contains("Pet_1002(Clone)", shows[2]);
        Assert.DoesNotContain("! ", shows[3]);
        Assert.StartsWith("LevelTalkWnd(Clone)_XIYOUWNDNAME\n! nothing", shows[4].Replace("\r", ""));
        // The stage not won: no star lit.
        Assert.Contains("Star01 sprite=icon_star02", shows[5]);
    }
}
