using Xunit;

// Issue 10: gacha, shops, recharge and VIP, from the main screen (replies/shops.xml).
public class ShopsTests
{
    [Fact]
    public void MysteryShopOpensFromTheHudAndRefreshesItsGoods()
    {
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Left/MysteryShopBtn",
            "wait 1",
            "show UIRoot/Anchor/LevelRewardWnd(Clone)_XIYOUWNDNAME/Shop/Panel",
            "click LevelRewardWnd(Clone)_XIYOUWNDNAME/Shop/FeatInfo/ShopBtn",
            "wait 2",
            "show UIRoot/Anchor/LevelRewardWnd(Clone)_XIYOUWNDNAME/Shop/Panel");

        string[] shows = run.Split("> show ");
        Assert.True(shows.Length == 3, run);
        Assert.DoesNotContain("GoldX5000", shows[1]);
        Assert.Contains("NameLabel label=\"GoldX5000\"", shows[2]);
        Assert.Contains("PriceLabel label=\"20\"", shows[2]);
        Assert.Contains("NameLabel label=\"DiamondsX50\"", shows[2]);
        Assert.Contains("<- MSG_GS_MYSTICAL_SHOP_REFRESH", run);
    }

    [Fact]
    public void ChipExchangeListsTheChipsOfTheFirstRace()
    {
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Top/StarRewardBtn",
            "wait 1",
            "show UIRoot/Anchor/LevelRewardWnd(Clone)_XIYOUWNDNAME/ChipRewardWnd/Anchor-Center/rewardPanelWnd");

        string shown = run.Substring(run.IndexOf("> show "));
        Assert.Contains("NameLable label=\"Stone Monkey\"", shown);
        Assert.Contains("RequireNum label=\"10\"", shown);
        Assert.Contains("<- MSG_GS_GET_FRAAGMENT_LIST", run);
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
        Assert.True(shows.Length == 4, run);
        Assert.Contains("RightLabel label=\"VIP1\"", shows[1]);
        Assert.Contains("Label label=\"Your VIP level is too low for this gift pack.\"", shows[2]);
        Assert.Contains("Value label=\"100\"", shows[3]);
        Assert.DoesNotContain("MSG_GS_BUY_VIPBOX", run);
    }

    [Fact]
    public void MoonlightTreasureBoxIsBoughtThroughTheQuantityDialog()
    {
        string run = GameRun.PlayLoggedIn(
            "click HUDWnd(Clone)_XIYOUWNDNAME/Top/Box",
            "wait 1",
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
        Assert.True(shows.Length == 4, run);
        Assert.Matches(@"Caption\s+NumLabel label=""5""", shows[1]);
        Assert.Contains("PrizeLabel label=\"50\"", shows[2]);
        Assert.Contains("PrizeLabel label=\"1000\"", shows[2]);
        Assert.Contains("<- MSG_GS_BUY_MOON_BOX", run);
        // One box bought: the owned count goes to 1 and the boxes left to buy today to 4.
        Assert.Matches(@"Caption\s+NumLabel label=""4""", shows[3]);
        Assert.Matches(@"OwnNum\s+NumLabel label=""1""", shows[3]);
    }
}
