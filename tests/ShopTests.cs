/*
 * Drives the shop window and the paid and unpaid purchase callbacks end to end. Buttons are
 * clicked, or IapManager is called through Buy, and frames are run. The tests then read
 * PlayerData, PlayerPrefs, the billing client's owned list, the visible texts and the log. They
 * also cover how the paid callback resumes flows begun elsewhere, which are flagged on PlayerData
 * before buying.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void Shop_fills_its_tiles_from_the_config()
    {
        Frames();
        // The key count is set before opening, so the key tile shows 2 and hides its get text.
        Player.unlockMotorKey = 2;
        Open("IapWindowPanel");
        Assert.Equal("$ 1.99", Text("IapWindowPanel/pack1/txtPrice"));
        Assert.Equal("240000", Text("IapWindowPanel/pack3/txtGet"));
        // Pack 3 gives 240000 gold with a 20 percent bonus and a hot badge, while pack 1 shows no
        // bonus badge.
        Assert.Equal("+ 20 %", Text("IapWindowPanel/pack3/txtAddPercent"));
        Assert.True(Active("IapWindowPanel/pack3/hotImg"));
        Assert.False(Active("IapWindowPanel/pack1/addprecentImg"));
        Assert.True(Active("IapWindowPanel/pack5/valueImg") && Active("IapWindowPanel/pack5/noadsImg"));
        Assert.Equal("55", Text("IapWindowPanel/pack7/txtGet"));
        Assert.Equal("$ 0.99", Text("IapWindowPanel/promotionNode/txtPrice"));
        Assert.Equal("2", Text("IapWindowPanel/keyNode/txtTotalNum"));
        Assert.False(Active("IapWindowPanel/keyNode/txtGet"));
        Assert.Equal("0", Text("IapWindowPanel/lifeNode/txtTotalNum"));
    }

    [Fact]
    public void Unpaid_buy_closes_the_shop_shows_the_failure_and_offers_the_special_package_after_the_first_cancel()
    {
        Frames();
        Open("IapWindowPanel");
        Part<UnityEngine.UI.Button>("IapWindowPanel/pack3/buyBtn").onClick.Invoke();
        Frames(3);
        // An unpaid buy hides the shop and logs the failure. Closing the popup then opens the
        // special package, valid until a future time.
        Assert.False(Active("IapWindowPanel"));
        Assert.Equal("Payment failed", Text("PayBackWindowPanel/txtContent"));
        Assert.Contains("Event PayState Result=Failed IapID=3 Count=1", output.ToString());
        ClosePayBack();
        Assert.True(Active("SpecialIapPanel"));
        Assert.True(Player.haveSpecailPackage && Player.showSpecailPackage);
        Assert.True(Player.specailPackageTime > DateTime.Now);

        // The second cancel brings the cancel count to 2 but no longer opens the special panel.
        Part<UISpeciaIapPanel>("SpecialIapPanel").OnSetActiveFalse();
        Buy(1, false);
        Assert.Contains("Event PayState Result=Failed IapID=1 Count=1", output.ToString());
        ClosePayBack();
        Assert.Equal(2, Player.totalCancelPayKey);
        Assert.False(Active("SpecialIapPanel"));
    }

    [Fact]
    public void Paid_buy_credits_the_item_and_shows_success()
    {
        Frames();
        Open("IapWindowPanel");
        AndroidInAppPurchaseManager.Client.pays = true;
        Part<UnityEngine.UI.Button>("IapWindowPanel/pack8/buyBtn").onClick.Invoke();
        Frames(3);
        // Item 8 credits 240 diamonds to both the balance and the lifetime total and adds its
        // 19.99 price to totalConsume. It leaves nothing owned in the billing client.
        Assert.Equal(240, Player.diamond);
        Assert.Equal(240, Player.totalDiamond);
        Assert.Equal(19.99f, Player.totalConsume);
        Assert.Empty(AndroidInAppPurchaseManager.Client.owned);
        Assert.Contains("Event PayState Result=Success IapID=8 Count=1", output.ToString());
        Assert.Equal("Payment succeeded", Text("PayBackWindowPanel/txtContent"));
        Assert.True(Active("IapWindowPanel"));
    }

    [Fact]
    public void Buying_an_item_already_owned_restores_and_credits_it()
    {
        Frames();
        // Marking item 1 as owned sends the buy down the retrieve path even with pays false. It
        // still credits 20000 gold and clears the ownership.
        AndroidInAppPurchaseManager.Client.owned.Add(IapManager.instance.GetProductNameWithID(1));
        Buy(1, false);
        Assert.Contains("Retrieve SKU:com.racing.motorcycle.rider.coin199", output.ToString());
        Assert.Equal(20000, Player.gold);
        Assert.Empty(AndroidInAppPurchaseManager.Client.owned);
    }

    [Fact]
    public void Bike_items_buy_the_bike_save_it_and_show_it()
    {
        Frames();
        Buy(31, true);
        Assert.NotNull(Player.GetBoughtVehicle(2));
        // The bike is written into the saved PlayerData JSON at once, not only in memory.
        Assert.Contains("\"id\":2", PlayerPrefs.GetString("PlayerData"));
        ClosePayBack();
        Assert.Equal("Bike 2", Text("ShowBike/txtName"));

        // The novice item gives bike 3 and no ads, ends the novice offer and hides its panel.
        Buy(IapManager.noviceID, true);
        Assert.False(Player.noviceIap);
        Assert.NotNull(Player.GetBoughtVehicle(3));
        Assert.True(Player.noAds);
        Assert.False(Active("NoviceIapPanel"));
    }

    [Fact]
    public void Item_rules_of_the_paid_callback()
    {
        Frames();
        Open("IapWindowPanel");
        // Double coin hides its own shop tile once bought.
        Buy(IapManager.doubleCoinID, true);
        Assert.True(Player.haveBuyDoubleCoin);
        Assert.False(Active("IapWindowPanel/doubleCoinNode"));

        Buy(IapManager.addKeyID, true);
        Buy(IapManager.addLifeId, true);
        Assert.Equal(1, Player.unlockMotorKey);
        Assert.Equal(1, Player.addMotorLife);

        // Buying 12 takes 11 and 12 off sale while gold stays on sale. Buying 13 ends gold sales,
        // and the promotion tile then shows 30.
        Buy(12, true);
        Assert.False(Player.canBuyGold11 || Player.canBuyGold12);
        Assert.True(Player.canBuyGold);
        Buy(13, true);
        Assert.False(Player.canBuyGold);
        Assert.Equal("30", Text("IapWindowPanel/promotionNode/txtGet"));
        // Buying 16 ends every diamond tier, leaving nothing to promote, so that tile hides.
        Buy(16, true);
        Assert.False(Player.canBuyDiamond || Player.canBuyDiamond14 || Player.canBuyDiamond15);
        Assert.False(Active("IapWindowPanel/promotionNode"));

        // Item 26 ends the special package and moves its next time to between 23 and 61 hours
        // ahead.
        Buy(26, true);
        Assert.False(Player.haveSpecailPackage);
        Assert.InRange(Player.specailPackageTime, DateTime.Now.AddHours(23), DateTime.Now.AddHours(61));

        // Item 28 is recorded under a PlayerPrefs key ending in the current year.
        Buy(28, true);
        Assert.Equal(1, PlayerPrefs.GetInt("MarryChristmasYear" + DateTime.Now.Year));
    }

    [Fact]
    public void Paid_callback_continues_what_the_garage_glove_level_mode_and_hud_started()
    {
        Frames();
        UIController.controlState = UIControlState.Garage;
        GaragePanel.instance.Refresh(2);
        Player.garageIapGetKey = true;
        // The garage flag makes the callback buy bike 2 with the new gold: item 2's 55000 less the
        // bike's 20000, as the assertion spells out.
        Buy(2, true);
        Assert.NotNull(Player.GetBoughtVehicle(2));
        Assert.Equal(55000 - 20000, Player.gold);
        Assert.True(Active("GaragePanel/boughtObj"));
        Assert.False(Player.garageIapGetKey);

        Player.garageBuyGloveKey = true;
        Player.garageBuyGloveId = 1;
        // Glove flow: the 35000 left, plus item 1's 20000, less 5000 for glove 1, which is also
        // put on.
        Buy(1, true);
        Assert.Equal(1, Player.curUseGlove);
        Assert.Equal(35000 + 20000 - 5000, Player.gold);
        Assert.Equal("Leather Gloves", Text("GarageInfos/txtGlove"));

        ShowSpecailLevelModel.instance._unLockInfo = new SpecialLevelModelInfo { mark = 4, gold = 10000, level = 1 };
        Player.lvModelIapGetkey = true;
        // With the level mode flag, the bought gold unlocks the pending special level, mark 4.
        Buy(1, true);
        Assert.Contains(4, Player.specialMarks);
        Assert.False(Active("ShowSpecailLevelModel/lockObj"));

        Buy(IapManager.addLifeId, true);
        Assert.Equal("1", Text("GaragePanel/txtMotorLife"));

        Player.hudIsBuyingDiamond = true;
        Buy(6, true);
        ClosePayBack();
        // The HUD shows the 20 diamonds of item 6 once the popup is closed.
        Assert.Equal("20", Text("HUD/txtDiamond"));
    }

    [Fact]
    public void Failed_payment_clears_the_continuation_flags()
    {
        Frames();
        Player.garageIapGetKey = Player.garageBuyGloveKey = Player.lvModelIapGetkey = Player.hudIsBuyingDiamond = true;
        Buy(2, false);
        // A failed payment clears all four flags and credits no gold.
        Assert.False(Player.garageIapGetKey || Player.garageBuyGloveKey || Player.lvModelIapGetkey || Player.hudIsBuyingDiamond);
        Assert.Equal(0, Player.gold);
    }
}
