/*
 * Plays inline command scripts through GameRun.PlayLoggedIn for the mystery shop, chip exchange,
 * VIP gifts, mall and draw window, and checks the transcript each one returns. Each test splits
 * the transcript on "> show " so that shows[i] is the i-th show's output, and checks the part
 * count first. It then asserts labels inside given shows and request names across the whole run. A
 * DoesNotContain on a request name proves that the request was never sent. The VIP-one test sets
 * GameRun.ChangeServer before playing so the run's profile starts at vip 1.
 */
using Xunit;

// Gacha, shops, recharge and VIP, from the main screen (replies/shops.xml).
public class ShopsTests
{
    [Fact]
    public void MysteryShopOpensFromTheHudRefreshesAndSellsItsGoods()
    {
        // The refresh is ShopBtn under FeatInfo and the buy is Button0 of the frame's button
        // group. Each action is followed by a wait before the next show.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Left/MysteryShopBtn",
            "wait 1",
            "show UIRoot/Anchor/LevelRewardWnd(Clone)_XIYOUWNDNAME/Shop/Panel",
            "click LevelRewardWnd(Clone)_XIYOUWNDNAME/Shop/FeatInfo/ShopBtn",
            "wait 2",
            "show UIRoot/Anchor/LevelRewardWnd(Clone)_XIYOUWNDNAME/Shop/Panel",
            "click LevelRewardWnd(Clone)_XIYOUWNDNAME/FrameWnd/ButtonGroup(Clone)/Button0",
            "wait 3",
            "show UIRoot/Anchor/ActiveRewardWnd(Clone)_XIYOUWNDNAME");

        string[] shows = run.Split("> show ");
        // Three show commands give four parts: shows[1] is the panel before the refresh, shows[2]
        // the panel after it.
        Assert.True(shows.Length == 4, run);
        // GoldX5000 is absent before the refresh and present after it, so the refresh reply
        // changed the goods on sale.
        Assert.DoesNotContain("GoldX5000", shows[1]);
        Assert.Contains("NameLabel label=\"GoldX5000\"", shows[2]);
        Assert.Contains("PriceLabel label=\"20\"", shows[2]);
        Assert.Contains("NameLabel label=\"DiamondsX50\"", shows[2]);
        Assert.Contains("<- MSG_GS_MYSTICAL_SHOP_REFRESH", run);
        Assert.Contains("<- MSG_GS_BUY_PRESTIGE_SHOP_ITEM", run);
        // The reward window titles the purchase "Bought" and shows the gold icon.
        Assert.Contains("NameLabel label=\"Bought\"", shows[3]);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[3]);
    }

    [Fact]
    public void ChipExchangeAsksFirstThenTradesTheChipsForTheCard()
    {
        // The exchange asks through OkCancelMsgBoxWnd first; only BtnOK sends it, and the panel is
        // shown again afterwards.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Top/StarRewardBtn",
            "wait 1",
            "show UIRoot/Anchor/LevelRewardWnd(Clone)_XIYOUWNDNAME/ChipRewardWnd/Anchor-Center/rewardPanelWnd",
            "click LevelRewardWnd(Clone)_XIYOUWNDNAME/FrameWnd/ButtonGroup(Clone)/Button0",
            "wait 0.5",
            "show UIRoot/Anchor/OkCancelMsgBoxWnd(Clone)_XIYOUWNDNAME",
            "click OkCancelMsgBoxWnd(Clone)_XIYOUWNDNAME/BtnOK",
            "wait 3",
            "show UIRoot/Anchor/LevelRewardWnd(Clone)_XIYOUWNDNAME/ChipRewardWnd/Anchor-Center/rewardPanelWnd",
            "show UIRoot/Anchor/PreviewWnd(Clone)_XIYOUWNDNAME");

        string[] shows = run.Split("> show ");
        // Five parts come from four shows: the panel before the exchange, the prompt, the panel
        // after, and the card's preview.
        Assert.True(shows.Length == 5, run);
        Assert.Contains("NameLable label=\"Stone Monkey\"", shows[1]);
        // 12 chips are held against 10 required, so the exchange is offered.
        Assert.Contains("ProcessLabel label=\"12/\"", shows[1]);
        Assert.Contains("RequireNum label=\"10\"", shows[1]);
        Assert.Contains("<- MSG_GS_GET_FRAAGMENT_LIST", run);
        Assert.Contains("Label label=\"Exchange 10 chips for Stone Monkey?\"", shows[2]);
        Assert.Contains("<- MSG_GS_USEFRAGMENT_CHANGE_CARD", run);
        // 12 chips less the 10 spent leaves 2.
        Assert.Contains("ProcessLabel label=\"2/\"", shows[3]);
        // The preview of the gained card opens after the exchange, with Race1 as its race sprite.
        Assert.Contains("RaceSpr sprite=Race1", shows[4]);
    }

    [Fact]
    public void VipGiftNeedsTheVipLevelAndRechargeOpensFromVip()
    {
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/PlayerInfoWnd(Clone)/Anchor-Top/MenuButton",
            "wait 0.5",
            "click MenuWnd(Clone)_XIYOUWNDNAME/MenuBtn/VIP",
            "wait 1",
            "show UIRoot/Anchor/VIPWnd(Clone)_XIYOUWNDNAME/MainView/VIPWelfare/VIPWelfare/VIPWelfareTemp(Clone)/RightFrame",
            "click VIPWnd(Clone)_XIYOUWNDNAME/MainView/VIPWelfare/VIPWelfare/VIPWelfareTemp(Clone)/RightFrame/PurchaseBtn",
            "wait 0.5",
            "show UIRoot/Anchor/TouchTipsWnd(Clone)_XIYOUWNDNAME/Anchor_Center",
            "click TouchTipsWnd(Clone)_XIYOUWNDNAME/Anchor_Center",
            "wait 0.5",
            "click VIPWnd(Clone)_XIYOUWNDNAME/Anchor_Right/RechargeBtn",
            "wait 1",
            "show UIRoot/Anchor/IOSRechargeWnd(Clone)_XIYOUWNDNAME/Anchor_Top");

        string[] shows = run.Split("> show ");
        // Three shows: the VIP panel, the tip, and the recharge window's top bar.
        Assert.True(shows.Length == 4, run);
        Assert.Contains("RightLabel label=\"VIP1\"", shows[1]);
        Assert.Contains("Label label=\"Your VIP level is too low for this gift pack.\"", shows[2]);
        // The recharge window opened from VIPWnd shows a value of 100 in its top bar.
        Assert.Contains("Value label=\"100\"", shows[3]);
        // Searched over the whole run, so the too-low tip was not followed by a buy request at any
        // point.
        Assert.DoesNotContain("MSG_GS_BUY_VIPBOX", run);
    }

    [Fact]
    public void MallShowsVipPacksAndSellsMoonlightBoxesThroughTheQuantityDialog()
    {
        // The mall's first tab holds the VIP packs. The checkBox of goTabTemplate1 switches to the
        // moonlight boxes, whose OK opens ShopWnd's quantity dialog, and BuyButton there confirms
        // the purchase.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Top/Box",
            "wait 1",
            "show UIRoot/Anchor/ShoppingMallWnd(Clone)_XIYOUWNDNAME/VipGiftComp/Anchor-Center/Panel/Grid/01",
            "click ShoppingMallWnd(Clone)_XIYOUWNDNAME/VipGiftComp/Anchor-Center/Panel/Grid/01/StartButton",
            "wait 0.5",
            "show UIRoot/Anchor/TouchTipsWnd(Clone)_XIYOUWNDNAME/Anchor_Center",
            "click TouchTipsWnd(Clone)_XIYOUWNDNAME/Anchor_Center",
            "wait 0.5",
            "click ShoppingMallWnd(Clone)_XIYOUWNDNAME/FrameWnd/goTabRoot/goTabTemplate1/checkBox",
            "wait 0.5",
            "show UIRoot/Anchor/ShoppingMallWnd(Clone)_XIYOUWNDNAME/MoonLightTreasureComp/Anchor-Center/Mainview/Panel/Gold",
            "click ShoppingMallWnd(Clone)_XIYOUWNDNAME/MoonLightTreasureComp/Anchor-Center/Mainview/Panel/Gold/Buttons/OKButton",
            "wait 0.5",
            "show UIRoot/Anchor/ShopWnd(Clone)_XIYOUWNDNAME/ShopWnd/BuyNumSelection",
            "click ShopWnd(Clone)_XIYOUWNDNAME/ShopWnd/BuyButton",
            "wait 1",
            "show UIRoot/Anchor/ShoppingMallWnd(Clone)_XIYOUWNDNAME/MoonLightTreasureComp/Anchor-Center/Mainview/Panel/Gold");

        string[] shows = run.Split("> show ");
        // Six parts from five shows: the pack, the tip, the boxes before the buy, the quantity
        // dialog, and the boxes after it.
        Assert.True(shows.Length == 6, run);
        Assert.Contains("NameLabel label=\"VIP1 gift pack\"", shows[1]);
        // \s+ lets the newline and indent of the show output sit between the DiscountPrice node
        // and its PriceLabel.
        Assert.Matches(@"DiscountPrice\s+PriceLabel label=""20""", shows[1]);
        Assert.Contains("Label label=\"Your VIP level is too low for this gift pack.\"", shows[2]);
        Assert.DoesNotContain("MSG_GS_BUY_VIPBOX", run);
        // This is the Caption count before the buy; the last show checks it again after one box is
        // bought.
        Assert.Matches(@"Caption\s+NumLabel label=""5""", shows[3]);
        Assert.Contains("PrizeLabel label=\"50\"", shows[4]);
        Assert.Contains("PrizeLabel label=\"1000\"", shows[4]);
        Assert.Contains("<- MSG_GS_BUY_MOON_BOX", run);
        // One box bought: the owned count goes to 1 and the boxes left to buy today to 4.
        Assert.Matches(@"Caption\s+NumLabel label=""4""", shows[5]);
        Assert.Matches(@"OwnNum\s+NumLabel label=""1""", shows[5]);
    }

    [Fact]
    public void DrawWindowDrawsForGoldAndSendsShortDiamondsToTheFirstPurchase()
    {
        // The script tries ten gold draws, then one gold draw, then one diamond draw, and shows
        // the result of each.
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/PlayerInfoWnd(Clone)/standardButtonRoot/StdButton02",
            "wait 2",
            "show UIRoot/Anchor/ChouJiangWnd(Clone)_XIYOUWNDNAME",
            "click ChouJiangWnd(Clone)_XIYOUWNDNAME/JinBiTenButton",
            "wait 0.5",
            "show UIRoot/Anchor/NotifyMessageWnd(Clone)_XIYOUWNDNAME",
            "wait 3",
            "click ChouJiangWnd(Clone)_XIYOUWNDNAME/JingBiOneButton",
            "wait 1",
            "show UIRoot/Anchor/ActiveRewardWnd(Clone)_XIYOUWNDNAME",
            "click ChouJiangWnd(Clone)_XIYOUWNDNAME/buyOneButton",
            "wait 1",
            "show UIRoot/Anchor/FirstChargeConfirmWnd(Clone)_XIYOUWNDNAME",
            "click FirstChargeConfirmWnd(Clone)_XIYOUWNDNAME/BtnOK",
            "wait 1",
            "show UIRoot/Anchor/IOSRechargeWnd(Clone)_XIYOUWNDNAME/Anchor_Top");

        string[] shows = run.Split("> show ");
        // Five shows: the draw window, the gold notice, the reward, the first-purchase prompt, and
        // the recharge top bar.
        Assert.True(shows.Length == 6, run);
        // One draw costs 200 diamonds and ten gold draws cost 20000 gold, with 10000 gold held.
        Assert.Contains("buyOnePriceLabel label=\"X200\"", shows[1]);
        Assert.Contains("ShowTenJinBiCost_ label=\"X20000\"", shows[1]);
        Assert.Contains("JinBiNumLabel_ label=\"10000\"", shows[1]);
        // Ten gold draws cost 20000 gold, the player has 10000: the game's own notice, no request.
        Assert.Contains("Message label=\"Not enough gold.\"", shows[2]);
        Assert.Contains("=SendTReqMyDrawCard4", run);
        Assert.DoesNotContain("SendTReqMyDrawCard5", run);
        Assert.Contains("<- MSG_GS_REQ_DRAW_CARD", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[3]);
        // 100 diamonds for a 200-diamond draw: the first-purchase prompt with its two rewards.
        Assert.Contains("NameLabel label=\"Diamonds\"", shows[4]);
        // The prompt's second reward shows 5000.
        Assert.Contains("NumLabel label=\"5000\"", shows[4]);
        // The recharge window opened from the prompt's OK shows the 100 diamonds held.
        Assert.Matches(@"YuanBao\s+Value label=""100""", shows[5]);
        // 100 diamonds is 100 short of the 200 price, and the run must not log
        // SendTReqMyDrawCard1.
        Assert.DoesNotContain("SendTReqMyDrawCard1", run);
    }

    [Fact]
    public void AtVipOneTheVipGiftPackIsBoughtAndItsRewardsShow()
    {
        // A player at VIP 1 (the profile's vip): the VIP 1 pack (DB/VIP rewardid, DB/RewardRule
        // 101: 500 gold) may be bought; the buy (ReqBuyVipBox) is answered with success and the
        // window shows what the pack gave.
        GameRun.ChangeServer = server => server.Data.Values["vip"] = "1";
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/PlayerInfoWnd(Clone)/Anchor-Top/MenuButton",
            "wait 0.5",
            "click MenuWnd(Clone)_XIYOUWNDNAME/MenuBtn/VIP",
            "wait 1",
            "show UIRoot/Anchor/VIPWnd(Clone)_XIYOUWNDNAME/MainView/VIPWelfare/VIPWelfare/VIPWelfareTemp(Clone)/RightFrame",
            "click VIPWnd(Clone)_XIYOUWNDNAME/MainView/VIPWelfare/VIPWelfare/VIPWelfareTemp(Clone)/RightFrame/PurchaseBtn",
            "wait 1",
            "show UIRoot/Anchor/ActiveRewardWnd(Clone)_XIYOUWNDNAME/Blue/Panel/Grid");

        string[] shows = run.Split("> show ");
        // Two shows give three parts: the VIP panel and the reward grid.
        Assert.True(shows.Length == 3, run);
        Assert.Contains("RightLabel label=\"VIP1\"", shows[1]);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[1]);
        Assert.Contains("<- MSG_GS_BUY_VIPBOX", run);
        // errno 0 marks the buy's ack as a success.
        Assert.Contains("-> Protocol.ACK_BUY_VIP_BOX errno 0", run);
        Assert.Contains("NormalIcon sprite=jinbi70", shows[2]);
        // The too-low tip that the other VIP tests expect never appears in this run.
        Assert.DoesNotContain("too low for this gift pack", run);
    }
}
