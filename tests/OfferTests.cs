/*
 * Checks which offer IapManager picks for a given player state, and how the offer windows show,
 * buy and close. Each case first runs one frame to start the scene. It then sets PlayerData fields
 * directly and reads the chosen item ids or the window texts. The billing client refuses payment
 * unless pays is set.
 */
using Xunit;

public class OfferTests : GameTest
{
    static int Promotion()
    {
        IapInfo info = IapManager.instance.GetPromotionIapInfo();
        // No offer maps to 0, which the last assertion of the first case relies on.
        return info == null ? 0 : info.id;
    }

    [Fact]
    public void Promotion_follows_gold_diamonds_level_and_the_tiers_on_sale()
    {
        Frames();
        // At exp 0, with gold and diamonds on sale, gold tier 11 is chosen; exp 1000 and 3000 move
        // the choice to 12 and 13.
        Assert.Equal(11, Promotion());
        Player.exp = 1000;
        Assert.Equal(12, Promotion());
        Player.exp = 3000;
        Assert.Equal(13, Promotion());
        // Low gold switches to the diamond tiers 14 to 16, again picked by exp. With diamonds also
        // low, gold is offered again, as 12 once 11 is off sale.
        Player.gold = IapManager.LowGold;
        Assert.Equal(16, Promotion());
        Player.exp = 0;
        Assert.Equal(14, Promotion());
        Player.canBuyDiamond14 = false;
        Assert.Equal(15, Promotion());
        Player.diamond = IapManager.Lowdiamond;
        Player.canBuyGold11 = false;
        Assert.Equal(12, Promotion());
        // With gold off sale, diamond tier 15 is left; with nothing on sale, the result is 0.
        Player.canBuyGold = false;
        Assert.Equal(15, Promotion());
        Player.canBuyDiamond = false;
        Assert.Equal(0, Promotion());
    }

    [Fact]
    public void Gold_package_is_sized_to_the_next_bike_or_to_the_top_bikes_next_level()
    {
        Frames();
        // Owning bike 3 with no gold picks package 18, and with 100000 gold the choice drops to
        // 17.
        Player.Buy(VehicleManager.instance.GetVehicleInfo(3));
        Assert.Equal(18, IapManager.instance.GetGoldPackageIapInfo().id);
        Player.gold = 100000;
        Assert.Equal(17, IapManager.instance.GetGoldPackageIapInfo().id);

        Player.gold = 0;
        // After bike 12, the choice follows that bike's first attribute level: 19 at level 0, 20
        // at level 1, and back to 17 at level 2.
        Player.Buy(VehicleManager.instance.GetVehicleInfo(12));
        Assert.Equal(19, IapManager.instance.GetGoldPackageIapInfo().id);
        Player.GetBoughtVehicle(12).attrLevel[0] = 1;
        Assert.Equal(20, IapManager.instance.GetGoldPackageIapInfo().id);
        Player.GetBoughtVehicle(12).attrLevel[0] = 2;
        Assert.Equal(17, IapManager.instance.GetGoldPackageIapInfo().id);
    }

    [Fact]
    public void Special_christmas_and_pack_offers()
    {
        Frames();
        // The special offer steps with totalConsume: 25 at 0, 26 at 5 and 27 at 10.
        Assert.Equal(25, IapManager.instance.GetSpecailIapInfo().id);
        Player.totalConsume = 5f;
        Assert.Equal(26, IapManager.instance.GetSpecailIapInfo().id);
        Player.totalConsume = 10f;
        Assert.Equal(27, IapManager.instance.GetSpecailIapInfo().id);
        Assert.Equal(28, IapManager.instance.GetChristmasIapInfo().id);

        // Item 1 covers exactly 20000 gold, so one coin more needs item 2. A need of 5000000 still
        // maps to item 5, and diamond needs of 100 and 5000 give 8 and 10.
        Assert.Equal(1, IapManager.instance.GetIapInfoWithNeedGold(20000).id);
        Assert.Equal(2, IapManager.instance.GetIapInfoWithNeedGold(20001).id);
        Assert.Equal(5, IapManager.instance.GetIapInfoWithNeedGold(5000000).id);
        Assert.Equal(8, IapManager.instance.GetIapInfoWithNeedDiamond(100).id);
        Assert.Equal(10, IapManager.instance.GetIapInfoWithNeedDiamond(5000).id);
    }

    [Fact]
    public void Recommended_offer_shows_the_promotion_buys_it_and_records_its_close()
    {
        Frames();
        Open("RecommenIapPanel");
        Assert.Equal("$ 1.99", Text("RecommenIapPanel/txtOldPrice"));
        Assert.Equal("$ 0.99", Text("RecommenIapPanel/txtPrice"));
        Assert.Equal("30000", Text("RecommenIapPanel/txtGetGold"));
        Assert.True(Active("RecommenIapPanel/goldObj"));
        Assert.False(Active("RecommenIapPanel/diamondObj"));

        // Within three frames, item 11 credits its 30000 gold, takes itself and the recommended
        // offer off sale, and hides the panel.
        AndroidInAppPurchaseManager.Client.pays = true;
        Part<IapRecommend>("RecommenIapPanel").OnEnterIap();
        Frames(3);
        Assert.Equal(30000, Player.gold);
        Assert.False(Player.canBuyGold11 || Player.isRecommontBuy);
        Assert.False(Active("RecommenIapPanel"));

        // Showing the panel again and closing it logs a Close event for package 11.
        Window<IapRecommend>("RecommenIapPanel").OnClose();
        Assert.Contains("Event Package PackageID=11 OpenORClose=Close Type=Player Count=1", output.ToString());
        Assert.False(Active("RecommenIapPanel"));
    }

    [Fact]
    public void Recommended_offer_closes_when_nothing_is_on_sale()
    {
        Frames();
        // With neither gold nor diamonds on sale there is no promotion, so the panel hides itself
        // on its first frame.
        Player.canBuyGold = Player.canBuyDiamond = false;
        Open("RecommenIapPanel");
        Assert.False(Active("RecommenIapPanel"));
    }

    [Fact]
    public void Offer_windows_show_their_item_and_close_when_its_payment_fails()
    {
        Frames();
        foreach (var (window, price) in new[] { ("GoldPackageIapPanel", "$ 2.99"), ("SpecialIapPanel", "$ 4.99"), ("NoviceIapPanel", "$ 6.99"), ("ChristmasPanellIapPanel", "$ 0.99") })
        {
            Open(window);
            Assert.Equal(price, Text(window + "/txtPrice"));
            Part<IapOfferWnd>(window).OnEnterIap();
            Frames(3);
            Assert.False(Active(window));
            Assert.False(Player.isGoldPackageBuy);
            // Closing the failure popup after a cancel can open SpecialIapPanel, so it is turned
            // off before the next window.
            ClosePayBack();
            Part<UISpeciaIapPanel>("SpecialIapPanel").OnSetActiveFalse();
        }
        Assert.Contains("Event PayState Result=Failed IapID=17 Count=1", output.ToString());
    }

    [Fact]
    public void Try_free_bike_buys_that_bike_and_is_offered_again_when_payment_fails()
    {
        Frames();
        var free = VehicleManager.instance.GetFreeVehicleInfo();
        Window<UITryBikeFreeWnd>("TryBikeFreeWindowPanel").ShowCar("a", "b", "c", free.id, TryFreeBkeState.Buy);
        Part<UITryBikeFreeWnd>("TryBikeFreeWindowPanel").OnEnterIap();
        Frames(3);
        Assert.False(Active("TryBikeFreeWindowPanel"));
        ClosePayBack();
        // A failed payment does not end the free bike offer. Closing the popup reopens the window
        // with bike 6, and the cancel counter stays at 0.
        Assert.True(Active("TryBikeFreeWindowPanel"));
        Assert.Equal("Free bike", Text("TryBikeFreeWindowPanel/txtTitle"));
        Assert.Equal("Bike 6", Text("TryBikeFreeWindowPanel/txtBike"));
        Assert.Equal(0, Player.totalCancelPayKey);

        AndroidInAppPurchaseManager.Client.pays = true;
        Part<UITryBikeFreeWnd>("TryBikeFreeWindowPanel").OnEnterIap();
        // Once paid, two frames suffice: bike 6 becomes current and the free bike flag is cleared.
        Frames(2);
        Assert.Equal(6, Player.curUseVehicle);
        Assert.False(Player.BuyFreeBike);
        Assert.False(Active("TryBikeFreeWindowPanel"));
    }
}
