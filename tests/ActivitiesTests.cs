/*
 * Each test plays a scripted session through GameRun, either an inline list of click, wait and
 * show steps (PlayLoggedIn) or a named job file (Play with Job), and gets back the whole run as
 * one transcript string. The transcript is split on the "> show " marker, so piece 0 is everything
 * before the first show and piece i holds the i-th show's output plus whatever follows it up to
 * the next show. Assertions look for label texts, sprite names and clone names in particular
 * pieces, and for message lines anywhere in the run when only their presence matters.
 */
using Xunit;

// Activities and daily rewards, from the main screen (replies/activities.xml).
public class ActivitiesTests
{
    /// <summary>
    /// One session visits three tabs in turn: tab 1 with PeachMeetingComp, tab 2 with
    /// GuanYinWndComp, and tab 0 with GodOfWealthWndComp.
    /// </summary>
    [Fact]
    public void ActivitiesShowTheServersTabsAndFreeStaminaAndWorshipAreClaimed()
    {
        // Five show steps are listed, so the split below must give six pieces. The last click, on
        // goBtnStart, is followed only by a wait and no show, so nothing it produces lands in a
        // counted piece, and no assertion here covers it.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Top/ButtonActivities",
            "wait 1",
            "show UIRoot/Anchor/ActivitiesWnd(Clone)_XIYOUWNDNAME/FrameWnd/goTabRoot",
            "click ActivitiesWnd(Clone)_XIYOUWNDNAME/FrameWnd/goTabRoot/goTabTemplate1/checkBox",
            "wait 0.5",
            "show UIRoot/Anchor/ActivitiesWnd(Clone)_XIYOUWNDNAME/PeachMeetingComp",
            "click ActivitiesWnd(Clone)_XIYOUWNDNAME/PeachMeetingComp/StartButton",
            "wait 1",
            "show UIRoot/Anchor/NotifyMessageWnd(Clone)_XIYOUWNDNAME",
            "wait 3",
            "click ActivitiesWnd(Clone)_XIYOUWNDNAME/FrameWnd/goTabRoot/goTabTemplate2/checkBox",
            "wait 1",
            "click ActivitiesWnd(Clone)_XIYOUWNDNAME/GuanYinWndComp/goPrayButton",
            "wait 1",
            "show UIRoot/Anchor/ActivitiesWnd(Clone)_XIYOUWNDNAME/GuanYinWndComp",
            "show UIRoot/Anchor/NotifyMessageWnd(Clone)_XIYOUWNDNAME",
            "click ActivitiesWnd(Clone)_XIYOUWNDNAME/FrameWnd/goTabRoot/goTabTemplate0/checkBox",
            "wait 0.5",
            "click ActivitiesWnd(Clone)_XIYOUWNDNAME/GodOfWealthWndComp/goBtnStart",
            "wait 0.5");

        // Splitting puts one more piece in the array than there are show markers: five shows give
        // Length 6.
        string[] shows = run.Split("> show ");
        // Passing the transcript as the message prints the whole run when the count is off. That
        // output is the first thing to read when a window path changes.
        Assert.True(shows.Length == 6, run);
        // Piece 1 is the tab root. Both tab names must appear, so at least those two tabs must
        // have been built from the activity data.
        Assert.Contains("lblTabName label=\"God of wealth\"", shows[1]);
        Assert.Contains("lblTabName label=\"Free stamina\"", shows[1]);
        // Piece 2 is the PeachMeetingComp show taken after clicking tab 1. Its two time labels
        // split the day at noon.
        Assert.Contains("TimeLLabel label=\"0:00-11:59\"", shows[2]);
        Assert.Contains("TimeRLabel label=\"12:00-23:59\"", shows[2]);
        // Piece 3 is the notice shown after StartButton. The message line is searched in the whole
        // run, because it can come before or after that show.
        Assert.Contains("Message label=\"Free stamina claimed: +60\"", shows[3]);
        Assert.Contains("<- MSG_GS_DO_ACT_AP", run);
        // Piece 4 is the GuanYinWndComp show taken after one click on goPrayButton. The button
        // already reads one of three, and the gold label reads 100.
        Assert.Contains("lblButtonText label=\"Worship (1/3)\"", shows[4]);
        Assert.Contains("lblGoldNum label=\"100\"", shows[4]);
        // Piece 5 is the second NotifyMessageWnd show. It is taken right after the GuanYinWndComp
        // show, with no wait between them.
        Assert.Contains("Message label=\"The goddess blesses you.\"", shows[5]);
        Assert.Contains("<- MSG_GS_DO_ACT_DIAMOND_RAND", run);
    }

    [Fact]
    public void ADoubleRewardTabShowsItsOwnPanel()
    {
        // The worship activity comes as a double-reward one (its type is the record's first field).
        GameRun.ChangeServer = server => server.Data.Items["act2"][0][0] = (byte)ActivitiesWnd.ActivitiesWndStatus.eAWS_DoubleReward;
        // The run opens tab 2 and shows both the double-reward panel and the worship panel, so the
        // two pieces can be compared.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Top/ButtonActivities",
            "wait 1",
            "click ActivitiesWnd(Clone)_XIYOUWNDNAME/FrameWnd/goTabRoot/goTabTemplate2/checkBox",
            "wait 1",
            "show UIRoot/Anchor/ActivitiesWnd(Clone)_XIYOUWNDNAME/DoubouRewardComp",
            "show UIRoot/Anchor/ActivitiesWnd(Clone)_XIYOUWNDNAME/GuanYinWndComp");

        string[] shows = run.Split("> show ");
        // Two shows give three pieces.
        Assert.True(shows.Length == 3, run);
        Assert.Contains("lblDrscContent label=\"Worship the goddess for rewards.\"", shows[1]);
        // The "! not active" text in the GuanYinWndComp piece is what checks that the worship
        // panel stays hidden once the record's type is double reward.
        Assert.Contains("! not active", shows[2]);
    }

    [Fact]
    public void LevelRewardsAreListedAndClaimedIntoTheRewardWindow()
    {
        // Grid child 005 is one level-reward row. The first show reads its labels, and clicking
        // its StartButton leads to the ActiveRewardWnd grid read by the second show.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Top/LevelUpRewardBtn",
            "wait 1",
            "show UIRoot/Anchor/LevelUpRewardWnd(Clone)_XIYOUWNDNAME/Root/Panel/Grid/005",
            "click LevelUpRewardWnd(Clone)_XIYOUWNDNAME/Root/Panel/Grid/005/StartButton",
            "wait 1",
            "show UIRoot/Anchor/ActiveRewardWnd(Clone)_XIYOUWNDNAME/Blue/Panel/Grid");

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 3, run);
        // The row lists 1000 of one reward, and names both Gold and Diamonds among its rewards.
        Assert.Contains("NumLabel label=\"1000\"", shows[1]);
        Assert.Contains("NameLabel label=\"Gold\"", shows[1]);
        Assert.Contains("NameLabel label=\"Diamonds\"", shows[1]);
        Assert.Contains("<- MSG_GS_DO_ACT_LEVEL_AWARD", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[2]);
        // Splitting on "CardIcon" gives one piece more than there are occurrences. For example,
        // "aCardIconbCardIconcCardIcond" splits into four pieces, so Length - 1 equal to 3 means
        // exactly three CardIcon entries in the reward grid.
        Assert.Equal(3, shows[2].Split("CardIcon").Length - 1);
    }

    [Fact]
    public void DailyMissionsAreListedAndClaimedIntoTheRewardWindow()
    {
        // Button1 of the cloned ButtonGroup is the claim button for the listed mission. The wait
        // of 2 comes before the reward window is shown.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Top/ButtonDailyMission",
            "wait 1",
            "show UIRoot/Anchor/DailyMissionWnd(Clone)_XIYOUWNDNAME/MissionWnd/Anchor-Center/Mission/Panel/MainGrid",
            "click DailyMissionWnd(Clone)_XIYOUWNDNAME/ButtonGroup(Clone)/Button1",
            "wait 2",
            "show UIRoot/Anchor/ActiveRewardWnd(Clone)_XIYOUWNDNAME/Blue/Panel/Grid",
            "show UIRoot/Anchor/DailyMissionWnd(Clone)_XIYOUWNDNAME/MissionWnd/Anchor-TopRight/XiangMoLing");

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 4, run);
        Assert.Contains("conditionLabel label=\"Win 3 battles\"", shows[1]);
        // The process label reads 3/3, matching the condition "Win 3 battles", so the row is ready
        // to claim when it is shown.
        Assert.Contains("processLabel label=\"3/3\"", shows[1]);
        Assert.Contains("rewardLabel label=\"500Gold,10 EXP\"", shows[1]);
        Assert.Contains("<- MSG_GS_MAJOR_EVERYDAYTASK_GET", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[2]);
        // The third show reads the XiangMoLing value taken after the claim. The expected 120 is
        // checked only there, not before the claim.
        Assert.Contains("Value label=\"120\"", shows[3]);
    }

    [Fact]
    public void TheMonthlySignInShowsAtLoginAndFromTheHudAndADayIsPicked()
    {
        // Every step of this run lives in the job file. The expected piece count and piece indexes
        // below follow that file's show steps and must change with it.
        string run = GameRun.Play(GameRun.Job("activities-signin.txt"));

        string[] shows = run.Split("> show ");
        // Five pieces means four shows in the sign-in job.
        Assert.True(shows.Length == 5, run);
        Assert.Contains("BitTitle_ label=\"Jan. sign-in rewards\"", shows[1]);
        Assert.Contains("NumLabel label=\"500\"", shows[2]);
        // The CirleEffect object appears in piece 2, before the day is picked. Piece 4 must no
        // longer contain it, after the pick message has appeared in the run.
        Assert.Contains("CirleEffect", shows[2]);
        Assert.Contains("<- MSG_GS_DO_PICK_LOGIN_SIGNCONF_DAYDict", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[3]);
        Assert.DoesNotContain("CirleEffect", shows[4]);
    }

    [Fact]
    public void PendingBonusesAreShownFromTheHudAndReceivedTogether()
    {
        string run = GameRun.Play(GameRun.Job("activities-bonus.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 3, run);
        // Piece 1 counts one pending bonus. Piece 2 shows the text that follows receiving them all
        // at once.
        Assert.Contains("BonusNum label=\"1\"", shows[1]);
        Assert.Contains("<- MSG_GS_REQ_RECEIVE_ALL_ACTION_PRIZE", run);
        Assert.Contains("Label label=\"All bonuses received.\"", shows[2]);
    }

    [Fact]
    public void ALevelRushRowIsClaimedIntoTheRewardWindow()
    {
        string run = GameRun.Play(GameRun.Job("activities-levelrush.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 4, run);
        // The level-rush row's condition and its remaining count (100 of 100 left) are read before
        // the claim.
        Assert.Contains("LevelConditionLabel label=\"Reach level 5\"", shows[1]);
        Assert.Contains("RemainNumLabel label=\"Left: 100/100\"", shows[1]);
        Assert.Contains("<- MSG_GS_DO_CHONGJI_REQ", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[2]);
        Assert.Contains("Label label=\"Claimed\"", shows[3]);
    }

    [Fact]
    public void TheGrowthPlanIsBoughtAndADayClaimed()
    {
        string run = GameRun.Play(GameRun.Job("activities-growthplan.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 4, run);
        Assert.Contains("MoneyLabel label=\"50\"", shows[1]);
        // Before the plan is bought, the day row reads "Not yet". After MSG_REQ_BUY_GROW_PLAN,
        // piece 2 reads "Claim", and the day claim then fills piece 3.
        Assert.Contains("Label label=\"Not yet\"", shows[1]);
        Assert.Contains("<- MSG_REQ_BUY_GROW_PLAN", run);
        Assert.Contains("Label label=\"Claim\"", shows[2]);
        Assert.Contains("<- MSG_REQ_GET_GOLW_UP_DAY", run);
        Assert.Contains("NormalIcon", shows[3]);
    }

    [Fact]
    public void ADoubleRechargeIsTaken()
    {
        string run = GameRun.Play(GameRun.Job("activities-doublerecharge.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 3, run);
        Assert.Contains("RechargeTips label=\"can\"", shows[1]);
        Assert.Contains("<- MSG_REQ_DOUBLE_DIAMOND", run);
        // This test also checks an incoming "-> " line, the activity reply, not only the request.
        Assert.Contains("-> Protocol.GSACK_DO_ACTIVITY", run);
        Assert.Contains("ActiveRewardWnd(Clone)_XIYOUWNDNAME", shows[2]);
    }

    [Fact]
    public void AWeekendRechargeDayIsClaimed()
    {
        string run = GameRun.Play(GameRun.Job("activities-weekendrecharge.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 3, run);
        // The expected text keeps the label's inline color tag as it is. Any change to how that
        // label is formatted breaks this match.
        Assert.Contains("MoneyLabels label=\"[00ff06]100[-]/100\"", shows[1]);
        Assert.Contains("Label label=\"Claim\"", shows[1]);
        Assert.Contains("<- MSG_GS_DO_WEEKEND_CHARGE", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[2]);
    }

    [Fact]
    public void ARechargeDayIsClaimed()
    {
        string run = GameRun.Play(GameRun.Job("activities-rechargedays.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 4, run);
        // Piece 1 offers the claim, piece 2 shows the reward, and piece 3 shows the same row
        // turned to "Claimed".
        Assert.Contains("Label label=\"Claim\"", shows[1]);
        Assert.Contains("<- MSG_GS_DO_TOTAL_CHARGE_DAY", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[2]);
        Assert.Contains("Label label=\"Claimed\"", shows[3]);
    }

    [Fact]
    public void ARepeatedRechargeRewardIsTaken()
    {
        string run = GameRun.Play(GameRun.Job("activities-repeatedrecharge.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 3, run);
        // The repeated-recharge panel shows 6 as the price and 800 as the reward, before the box
        // is opened.
        Assert.Contains("MoneyLabel label=\"6\"", shows[1]);
        Assert.Contains("NumLabel label=\"800\"", shows[1]);
        Assert.Contains("<- MSG_TOPUP_REPEAT_REQ_OPEN_BOX", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[2]);
    }

    [Fact]
    public void CumulativeRechargeShowsItsRowAndRankRewards()
    {
        string run = GameRun.Play(GameRun.Job("activities-cumulative.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 5, run);
        // Both the row's threshold (6) and its reward (1000) are in piece 1. The rank rewards are
        // read later, in piece 4.
        Assert.Contains("NumLabel label=\"6\"", shows[1]);
        Assert.Contains("NumLabel label=\"1000\"", shows[1]);
        // The 600 recharged (kept under the panel's type) reaches the row's 6: its claim is open.
        Assert.Contains("BG sprite=LanSeAnNiu1", shows[1]);
        // Claiming it: the server answers with the row, ActiveRewardWnd shows its gold and the
        // row, claimed its one time, no longer offers the claim.
        Assert.Contains("<- MSG_GS_DO_ACTI_TOTAL_CHARGE", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[2]);
        Assert.DoesNotContain("BG sprite=LanSeAnNiu1", shows[3]);
        // Piece 4 is the rank-reward list: ranks 1 to 10 earn 2000.
        Assert.Contains("NOLabel label=\"1-10\"", shows[4]);
        Assert.Contains("NumLabel label=\"2000\"", shows[4]);
    }

    [Fact]
    public void TheTurntableShowsItsCellsRefreshesAndSpins()
    {
        string run = GameRun.Play(GameRun.Job("activities-turntable.txt"));

        string[] shows = run.Split("> show ");
        // Four pieces: the turntable tab, the panel after the refresh, and the reward window after
        // the spin.
        Assert.True(shows.Length == 4, run);
        // Its config and cells, pushed at login, open its tab: eight cells, a spin costs 100 gold,
        // one free refresh left.
        Assert.Contains("NumLabel label=\"800\"", shows[1]);
        Assert.Contains("LabelGoldOne label=\"100\"", shows[1]);
        Assert.Contains("LabelFreeTime label=\"1\"", shows[1]);
        Assert.Contains("Label label=\"Spin once\"", shows[1]);
        // The free refresh used: the next costs 10 diamonds.
        Assert.Contains("<- MSG_GS_FRESH_TURNTABLE", run);
        Assert.Contains("LabelFreeTime label=\"10\"", shows[2]);
        Assert.Contains("SpriteDiamond sprite=yuanbao70", shows[2]);
        // The spin lands on its cell and ActiveRewardWnd shows the gold won.
        Assert.Contains("<- MSG_GS_DO_ACTI_TURNTABLE", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[3]);
    }

    [Fact]
    public void TheCardPoolShowsItsStageAndADrawShowsTheCard()
    {
        string run = GameRun.Play(GameRun.Job("activities-cardpool.txt"));

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 3, run);
        // Its config, pushed at login: its card, a draw's cost in gold and the points it earns.
        Assert.Contains("CardTemplate(Clone)", shows[1]);
        Assert.Contains("NumLabel label=\"100\"", shows[1]);
        Assert.Contains("MoneySprite sprite=jinbi70", shows[1]);
        // Piece 1 holds both 100 (the draw's cost, next to the gold sprite) and 10 (the points a
        // draw earns).
        Assert.Contains("NumLabel label=\"10\"", shows[1]);
        // Drawing: the card drawn shows over the panel.
        Assert.Contains("<- MSG_GS_BUY_SPECIAL_PACKAGE_CODE", run);
        // Exactly two CardTemplate(Clone) entries must be in the piece taken after the draw, since
        // the split gives one piece more than there are occurrences.
        Assert.Equal(2, shows[2].Split("CardTemplate(Clone)").Length - 1);
    }

    [Fact]
    public void ACardPackageDrawShowsTheCard()
    {
        string run = GameRun.Play(GameRun.Job("activities-cardpackage.txt"));

        string[] shows = run.Split("> show ");
        // A single show gives two pieces.
        Assert.True(shows.Length == 2, run);
        Assert.Contains("<- MSG_GS_DO_SPECIAL_PACKAGE_SINGLE", run);
        Assert.Contains("CardTemplate(Clone)", shows[1]);
    }

    [Fact]
    public void ASevenDayLoginDayIsClaimedTheFirstChargeShowsItsPetAndTheCardsAskToBuy()
    {
        string run = GameRun.Play(GameRun.Job("activities-giftsandcards.txt"));

        string[] shows = run.Split("> show ");
        // Seven pieces means six shows, across three pages: seven-day login, first charge, and the
        // month and week cards.
        Assert.True(shows.Length == 7, run);
        // The seven days pushed at login: day 1 claimed, day 2 to claim, the rest later.
        Assert.Contains("NumLabel label=\"Day 7 login gift\"", shows[1]);
        Assert.Contains("Label label=\"Claimed\"", shows[1]);
        Assert.Contains("Label label=\"Claim\"", shows[1]);
        Assert.Contains("Label label=\"Not yet\"", shows[1]);
        // Claiming day 2: its reward shows and its row turns claimed.
        Assert.Contains("<- MSG_REQ_SEVEN_DAY", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[2]);
        Assert.Contains("Label label=\"Claimed\"", shows[3]);
        // The first-charge page: its rewards and the model of its pet (DB/CardBasic 101401).
        Assert.Contains("Pet_101401(Clone)", shows[4]);
        Assert.Contains("NameLabel label=\"Diamonds\"", shows[4]);
        // The pet model must be built without the error text appearing anywhere in the run.
        Assert.DoesNotContain("<CreatePet Error>", run);
        // The month and week cards: their prices and rewards pushed at login; each buy button's
        // check is answered, and RequestBuy then sends nothing.
        Assert.Contains("MoneyLabel label=\"100\"", shows[5]);
        Assert.Contains("NumLabel label=\"120\"", shows[5]);
        Assert.Contains("MoneyLabel label=\"60\"", shows[6]);
        Assert.Contains("<- MSG_GS_DO_CG_WEEKMONTHVIP", run);
        Assert.Contains("<- MSG_GS_CAN_BUY_WEEK_MOON_VIP", run);
        // Three pieces means the acknowledgement line occurs exactly twice in the run.
        Assert.Equal(3, run.Split("-> Protocol.ACK_CANBUYWEEKMONTHVIP").Length);
    }

    [Fact]
    public void ConsumeAndSingleRechargeRowsAreClaimedAndSpendMoreIsTaken()
    {
        string run = GameRun.Play(GameRun.Job("activities-consume.txt"));

        string[] shows = run.Split("> show ");
        // Ten pieces means nine shows, three for each of the three panels visited in this run.
        Assert.True(shows.Length == 10, run);
        // Cumulative consume: the 300 spent (pushed at login) opens its row's claim; the claim's
        // answer shows its gold and the row turns claimed.
        Assert.Contains("MoneyLabel label=\"300\"", shows[1]);
        Assert.Contains("Label label=\"Claim\"", shows[1]);
        Assert.Contains("<- MSG_GS_DO_ACTI_TOTAL_CONSUME", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[2]);
        Assert.Contains("Label label=\"Claimed\"", shows[3]);
        // Single recharge: the 60 recharged once is claimed the same way.
        Assert.Contains("NumLabel label=\"0.60\"", shows[4]);
        Assert.Contains("Label label=\"Claim\"", shows[4]);
        // The single-recharge row follows the same pattern as the consume row: claim offered,
        // reward window, row claimed.
        Assert.Contains("<- MSG_GS_DO_ACTI_ONE_CHARGE", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[5]);
        Assert.Contains("Label label=\"Claimed\"", shows[6]);
        // Spend more: today's 100 of 100, none of three days taken, 300 gold; taking it shows it.
        Assert.Contains("MiddleNums label=\"100\"", shows[7]);
        // Down2Nums reads 3, the number of days, and NumLabel reads the 300 gold offered.
        Assert.Contains("Down2Nums label=\"3\"", shows[7]);
        Assert.Contains("NumLabel label=\"300\"", shows[7]);
        Assert.Contains("<- MSG_GS_DO_GET_ACTI_PERFOR_XIAOFEI", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[8]);
        // Recharge more: its 60 of 60 shows (its take button is hooked by the prefab only).
        Assert.Contains("MiddleNums label=\"0.60\"", shows[9]);
    }
}
