using Xunit;

// Cards and items, from the main screen (replies/cards.xml).
public class CardsTests
{
    [Fact]
    public void PackageListsCardsAndItemsOpensABoxAndUsesAnApPotion()
    {
        // StdButton03 opens the package; the second card template shows one card, and after
        // QieHuanItemObj the list shows item stacks. The second and third item rows are used in
        // turn.
        string run = GameRun.PlayLoggedIn(
            "click PlayerInfoWnd(Clone)/standardButtonRoot/StdButton03",
            "wait 1",
            "show PackageWnd(Clone)_XIYOUWNDNAME/NowShuliang_",
            "click PackageWnd(Clone)_XIYOUWNDNAME/ListParent/CardTemplate(Clone)#2",
            "wait 0.5",
            "show PackageWnd(Clone)_XIYOUWNDNAME/ShowSingle",
            "click PackageWnd(Clone)_XIYOUWNDNAME/QieHuanItemObj",
            "wait 1",
            "show PackageWnd(Clone)_XIYOUWNDNAME/ListParent",
            "click PackageWnd(Clone)_XIYOUWNDNAME/ListParent/prefabRole(Clone)#2",
            "click PackageWnd(Clone)_XIYOUWNDNAME/ClickUseItem",
            "wait 1",
            "show ActiveRewardWnd(Clone)_XIYOUWNDNAME/Blue/Panel/Grid",
            "click PackageWnd(Clone)_XIYOUWNDNAME/ListParent/prefabRole(Clone)#3",
            "click PackageWnd(Clone)_XIYOUWNDNAME/ClickUseItem",
            "wait 1");

        string[] shows = run.Split("> show ");
        // Four shows give five segments; if the count is off, the whole run is printed as the
        // failure message.
        Assert.True(shows.Length == 5, run);
        Assert.Contains("NowShuliang_ label=\"5\"", shows[1]);
        // The second card of the bag chosen: card 1003 at level 10.
        Assert.Contains("StarName label=\"Pig Warrior\"", shows[2]);
        Assert.Contains("LV label=\"10/100\"", shows[2]);
        // The item list prints each stack's count, here x1, x3 and x2.
        Assert.Contains("NumLabel label=\"x1\"", shows[3]);
        Assert.Contains("NumLabel label=\"x3\"", shows[3]);
        Assert.Contains("NumLabel label=\"x2\"", shows[3]);
        // Using the second item opens the reward window, whose grid holds this icon.
        Assert.Contains("NormalIcon sprite=jinbi70", shows[4]);
        // The third item's notice comes after the last show, so it is searched in the whole run.
        Assert.Contains("Notify pop, text : AP +60.", run);
        Assert.Contains("game server <- MSG_GS_USE_ITEM_BOX", run);
        Assert.Contains("game server <- MSG_GS_REQ_ADD_AP", run);
    }

    [Fact]
    public void RefineWindowsRefuseAnEmptyChoiceAndRefineWhatTheAutoButtonsChoose()
    {
        // Six more rank-1 ornaments (one is loose already) and six gold level-1 refine cards (1006),
        // out of the team.
        GameRun.ChangeServer = server =>
        {
            // Adds five ornament rows, UUIDs 9002 to 9006, all DBID 301, and six level-1 cards of
            // DBID 1006 with UUIDs 11 to 16. Each row is stored as the bytes of its struct.
            for (uint i = 0; i < 5; i++)
                server.Data.Items["ornaments"].Add(CLIENT_PROTOCOL_DEFINE.StructToBytes(new OrnamentPropertyMsg { UUID = 9002 + i, DBID = 301 }));
            for (uint i = 0; i < 6; i++)
                server.Data.Items["cards"].Add(CLIENT_PROTOCOL_DEFINE.StructToBytes(new TCardInfo { unCardDBID = 1006, unCardUUID = 11 + i, unLevel = 1 }));
        };
        // Path prefix of the ornament refine window, so each command below names one of its
        // children.
        const string ShiPin = "ShiPinLianHuaWnd(Clone)_XIYOUWNDNAME/";
        // Presses the refine buttons with nothing chosen, sends the direct refine empty and then
        // with an ornament chosen, and leaves. It then reopens the window, lets the buttons
        // choose, starts the refine, and does the same in LianHuaWnd.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Left/LianHua",
            "wait 1",
            "show " + ShiPin + "Anchor-Center/LianHuaPanel/jinbi_",
            "click " + ShiPin + "ButtonGroup(Clone)/Button0",
            "wait 0.5",
            "click " + ShiPin + "ButtonGroup(Clone)/goButtonsSet/Button2",
            "wait 0.5",
            "click " + ShiPin + "ButtonGroup(Clone)/goButtonsSet/Button1",
            "click " + ShiPin + "ButtonGroup(Clone)/goButtonsSet/Button2",
            "wait 0.5",
            "show " + ShiPin + "Anchor-Center/LianHuaPanel/myDirectpanel",
            "click " + ShiPin + "Anchor-Center/LianHuaPanel/directSendButton",
            "wait 0.5",
            "click " + ShiPin + "Anchor-Center/LianHuaPanel/myDirectpanel/prefabe(Clone)",
            "click " + ShiPin + "Anchor-Center/LianHuaPanel/directSendButton",
            "wait 1",
            "click " + ShiPin + "ButtonGroup(Clone)/goButtonsSet/Button4",
            "wait 0.5",
            "click HUDWnd(Clone)_XIYOUWNDNAME/Left/LianHua",
            "wait 1",
            "click " + ShiPin + "ButtonGroup(Clone)/goButtonsSet/Button1",
            "click " + ShiPin + "ButtonGroup(Clone)/Button0",
            "wait 1",
            "click " + ShiPin + "Anchor-Center/LianHuaPanel/starLianHua",
            "wait 1",
            "show LianHuaWnd(Clone)_XIYOUWNDNAME/Anchor-Center/LianHuaPanel/Rate_",
            "click LianHuaWnd(Clone)_XIYOUWNDNAME/ButtonGroup(Clone)/Button0",
            "wait 0.5",
            "click LianHuaWnd(Clone)_XIYOUWNDNAME/ButtonGroup(Clone)/goButtonsSet/Button1",
            "show LianHuaWnd(Clone)_XIYOUWNDNAME/Anchor-Center/LianHuaPanel",
            "click LianHuaWnd(Clone)_XIYOUWNDNAME/ButtonGroup(Clone)/Button0",
            "wait 1");

        string[] shows = run.Split("> show ");
        // Four shows give five segments.
        Assert.True(shows.Length == 5, run);
        Assert.Contains("jinbi_ label=\"10000\"", shows[1]);
        // These two notices come from the button presses between the first and second show, so
        // they fall in the first show's segment; the test checks them only by the numbers printed.
        Assert.Contains("Notify pop, text : 29267", shows[1]);
        Assert.Contains("Notify pop, text : 40027", shows[1]);
        // The direct refine offers the rank-2 ornament (303) for the rank's price; sending with
        // none chosen gets 40028.
        Assert.Contains("prise_ label=\"50\"", shows[2]);
        Assert.Contains("IconSpr sprite=ShiPin303", shows[2]);
        Assert.Contains("Notify pop, text : 40028", shows[2]);
        // With the buttons' choice in place the refine rate shows 100%, and the notice after it is
        // checked by number.
        Assert.Contains("Rate_ label=\"100%\"", shows[3]);
        Assert.Contains("Notify pop, text : 29259", shows[3]);
        // The auto button puts the six level-1 cards on the window.
        Assert.Matches("CardTemplate\\(Clone\\)\\s+lV label=\"1\"", shows[4]);
        // The card refine window's intro text appears in the last segment together with the
        // auto-chosen cards.
        Assert.Contains("IntroLabel_ label=\"Refine six cards into a new one.\"", shows[4]);
        // Each refine sends one request and gets one reply, for the direct ornament refine, the
        // ornament refine and the card refine, in that order.
        Assert.Contains("game server <- MSG_GS_Ornament_Direct_Synthesis", run);
        Assert.Contains("game server -> PROTOCAL_ORNAMENT_DIRECTIONAL_CONF.ACK_GS__ORNAMENT_DIRECTIONAL_SYNTHESIS", run);
        Assert.Contains("game server <- MSG_GS_ORNAMENT_SYNTHEIS", run);
        Assert.Contains("game server -> Protocol.GSTACK_ACK_ORNAMENT_SYNTHESIS_CARDORCHIP", run);
        Assert.Contains("game server <- MSG_GS_CARD_SYNTHESIS", run);
        Assert.Contains("game server -> Protocol.GSTACK_ACK_CARD_SYNTHESIS_CARDORCHIP", run);
    }

    [Fact]
    public void CardSplitSendsTheChosenCardAndShowsWhatItGave()
    {
        // GoFengJieButton opens the card picker; Button0 confirms the choice, choseStar_Button
        // opens the chosen card's preview, CardSplitWnd's Button0 splits it, and the reward panel
        // is shown.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Left/LianHua",
            "wait 1",
            "click ShiPinLianHuaWnd(Clone)_XIYOUWNDNAME/Anchor-Center/LianHuaPanel/GoFengJieButton",
            "wait 1",
            "show SelectCardWnd(Clone)_XIYOUWNDNAME/Anchor-Center/SelectCardWndPanel/ListParent",
            "click SelectCardWnd(Clone)_XIYOUWNDNAME/Anchor-Center/ButtonGroup(Clone)/Button0",
            "wait 1",
            "click RenWuWnd(Clone)_XIYOUWNDNAME/choseStar_Button",
            "wait 1",
            "show PreviewWnd(Clone)_XIYOUWNDNAME",
            "click CardSplitWnd(Clone)_XIYOUWNDNAME/ButtonGroup(Clone)/Button0",
            "wait 1",
            "show RecylingRewardWnd(Clone)_XIYOUWNDNAME/CardRewardTemplate/RewardPanel");

        string[] shows = run.Split("> show ");
        // Three shows give four segments.
        Assert.True(shows.Length == 4, run);
        // The picker's list holds the level-20 card that the preview then names.
        Assert.Contains("lV label=\"20\"", shows[1]);
        Assert.Contains("StarName label=\"Golden Hermit\"", shows[2]);
        Assert.Contains("LV label=\"20/100\"", shows[2]);
        // 1740 of its level and the 50 of the ornament it wears (profile: wornOrnaments).
        Assert.Contains("HP label=\"1790\"", shows[2]);
        // The split's rewards are checked only by their icon sprites and a count of 10.
        Assert.Contains("SpriteIcon sprite=suipian14", shows[3]);
        Assert.Contains("SpriteIcon sprite=jianghun", shows[3]);
        Assert.Contains("LabelNum label=\"10\"", shows[3]);
        Assert.Contains("game server <- MSG_GS_CARD_SPLIT", run);
    }

    [Fact]
    public void CardDetailRaisesTheDegreePicksStrengthenMaterialAndEquipsTheNextSuit()
    {
        // Opens the card list, sorts it, raises one card's mastery after a confirm box, and tries
        // again. It then opens a card not owned, then the strengthen window with its material
        // picker, and finally quick-equips the items.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Top/ZhuanJingBtn",
            "wait 2",
            "show CardZhuanJingWnd(Clone)_XIYOUWNDNAME/CardListParent",
            "click CardZhuanJingWnd(Clone)_XIYOUWNDNAME/RankSort",
            "wait 1",
            "show SortWnd(Clone)_XIYOUWNDNAME",
            "click SortWnd(Clone)_XIYOUWNDNAME/BackGround",
            "wait 0.5",
            "click CardZhuanJingWnd(Clone)_XIYOUWNDNAME/SendEqiupButton",
            "wait 0.5",
            "show OkCancelMsgBoxWnd(Clone)_XIYOUWNDNAME/Label",
            "click OkCancelMsgBoxWnd(Clone)_XIYOUWNDNAME/BtnOK",
            "wait 1",
            "show CardZhuanJingWnd(Clone)_XIYOUWNDNAME/CardListParent/01600001005/JingJieUpon",
            "click CardZhuanJingWnd(Clone)_XIYOUWNDNAME/SendEqiupButton",
            "wait 0.5",
            "click CardZhuanJingWnd(Clone)_XIYOUWNDNAME/CardListParent/11500101407",
            "wait 1",
            "show ZhuanJingRenWuWnd(Clone)_XIYOUWNDNAME",
            "click CardZhuanJingWnd(Clone)_XIYOUWNDNAME/CardListParent/01600001005",
            "wait 0.5",
            "click CardZhuanJingWnd(Clone)_XIYOUWNDNAME/RightButtonList/QiangHua",
            "wait 2",
            "show QiangHuaWnd(Clone)_XIYOUWNDNAME/Lable_jinbi_",
            "click QiangHuaWnd(Clone)_XIYOUWNDNAME/selectButton",
            "wait 2",
            "show SelectRoleWnd(Clone)_XIYOUWNDNAME/ListParent",
            "click SelectRoleWnd(Clone)_XIYOUWNDNAME/ListParent/CardTempalte0",
            "wait 0.5",
            "show SelectRoleWnd(Clone)_XIYOUWNDNAME/ExpLabel",
            "click UIRoot(Clone)/Anchor/ButtonGroup(Clone)/Button0",
            "wait 1",
            "click CardZhuanJingWnd(Clone)_XIYOUWNDNAME/QuickEquipButton",
            "wait 0.5",
            "click CardZhuanJingWnd(Clone)_XIYOUWNDNAME/ClickButton",
            "wait 1");

        string[] shows = run.Split("> show ");
        // Eight shows give nine segments.
        Assert.True(shows.Length == 9, run);
        // Owned card 1005 (4 stars, level 20) first, then the unowned 101407 (5 stars).
        Assert.Matches("01600001005\\s+lV label=\"20\"[\\s\\S]*11500101407", shows[1]);
        // The sort button opens SortWnd with its rank choices.
        Assert.Contains("RankParent", shows[2]);
        Assert.Contains("Label label=\"Raise the mastery for 5000 gold?\"", shows[3]);
        // After the confirmed raise, the card's mark shows +1. The second raise is refused with a
        // notice, which lands in the same segment because it comes after this show.
        Assert.Contains("JingJieUpon sprite=+1", shows[4]);
        Assert.Contains("Notify pop, text : Equip all six items before raising the mastery.", shows[4]);
        // A card not owned (101407) opens the card panel with its table values at level 1.
        Assert.Contains("StarName label=\"Heavenly General\"", shows[5]);
        Assert.Contains("LV label=\"1/100\"", shows[5]);
        Assert.Contains("HP label=\"600+[ffc600]0\"", shows[5]);
        Assert.Contains("ATK label=\"120+[ffc600]0\"", shows[5]);
        // The strengthen window shows the player's 10000 gold.
        Assert.Contains("Lable_jinbi_ label=\"10000\"", shows[6]);
        // The strengthen material offered: card 1004 (level 5), the only one not in the team.
        Assert.Matches("CardTempalte0\\s+lV label=\"5\"", shows[7]);
        // Picking the material raises the card's shown experience to 1100 of 2100. The equip
        // notice from QuickEquipButton and ClickButton comes after this last show.
        Assert.Contains("ExpLabel label=\"1100/2100\"", shows[8]);
        Assert.Contains("Notify pop, text : The items are on.", shows[8]);
        // The card list's data, the mastery raise and the equip each send a request of their own.
        Assert.Contains("game server <- MSG_GS_REQ_ALL_ILLUSTRATIONS", run);
        Assert.Contains("game server <- MSG_GS_INCREASE_CARD_DEGREE", run);
        Assert.Contains("game server <- MSG_GS_EQUIP_CARD", run);
    }

    [Fact]
    public void TeamSetBonusesGreyWhatTheTeamDoesNotMeet()
    {
        // StdButton00 opens the team window, taoZhuangButton opens its set bonuses, and ButtonRace
        // switches the list to bonuses by race.
        string run = GameRun.PlayLoggedIn(
            "click PlayerInfoWnd(Clone)/standardButtonRoot/StdButton00",
            "wait 2",
            "click ZuDuiWnd(Clone)_XIYOUWNDNAME/taoZhuangButton",
            "wait 1",
            "show DuiWuTaoZhuangWnd(Clone)_XIYOUWNDNAME/ListPanel/List",
            "click DuiWuTaoZhuangWnd(Clone)_XIYOUWNDNAME/SwitchBtn/ButtonRace",
            "wait 1",
            "show DuiWuTaoZhuangWnd(Clone)_XIYOUWNDNAME/ListPanel/List");

        string[] shows = run.Split("> show ");
        // Two shows give three segments.
        Assert.True(shows.Length == 3, run);
        Assert.Contains("Name1Lbl label=\"3 cards of 3 stars\"", shows[1]);
        // A [8E8E8E] colour prefix marks a bonus the team does not meet; the met one above has no
        // prefix.
        Assert.Contains("Name2Lbl label=\"[8E8E8E]3 cards of 4 stars\"", shows[1]);
        Assert.Contains("icon sprite=Ren", shows[2]);
        Assert.Contains("Name1Lbl label=\"1 human card\"", shows[2]);
        // In the race list the human bonus is met and the demon bonus is greyed.
        Assert.Contains("Name1Lbl label=\"[8E8E8E]2 demon cards\"", shows[2]);
    }
}
