/*
 * Exercises the UI components frame by frame: the daily reward panel, energy bar, floating
 * numbers, image fade, menu mover, dim background, and the adapter that routes a level skip
 * through the shop. Frame counts stand for animation lengths. The assertions read positions,
 * colours and slider values partway through and after those lengths.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : GameTest
{
    [Fact]
    public void Daily_panel_opens_at_start_with_each_day_and_closes_through_the_main_panel()
    {
        // After two frames the daily panel has opened on its own, filled from the config, with the
        // main panel's background dimmed.
        Frames(2);
        Assert.True(Active("DailyPanel"));
        Assert.Equal("Day 1", Text("DailyPanel/itemsPanel/day1/txtDay"));
        Assert.Equal("1000", Text("DailyPanel/itemsPanel/day1/txtGold"));
        Assert.Equal("20", Text("DailyPanel/itemsPanel/day7/txtDiamond"));
        Assert.True(MainPanel.instance.background.isActive);

        Player.Save();
        Engine.Press(KeyCode.A);
        Frames();
        Assert.True(PlayerPrefs.HasKey("PlayerData"));

        // Closing plays the click sound and takes the background down with the panel.
        Part<UIDailyPanel>("DailyPanel").OnClose();
        Assert.Contains("play clickSound", output.ToString());
        Assert.False(MainPanel.instance.background.isActive);
        Assert.False(Active("DailyPanel"));
    }

    [Fact]
    public void Daily_panel_fills_nothing_when_its_items_and_the_config_differ()
    {
        // The extra item goes under the prefab's items panel before any frame runs, so the panel
        // built from it has one item more than the config.
        var extra = new GameObject("day8");
        extra.AddComponent<UIDailyItem>();
        extra.transform.SetParent(Resources.Load<GameObject>("UI/DailyPanel").GetComponent<UIDailyPanel>().itemsPanel.transform);
        Frames(2);
        Assert.Contains("Cfg Error!", output.ToString());
        // On that mismatch the panel logs Cfg Error! and fills no item.
        Assert.Equal("", Text("DailyPanel/itemsPanel/day1/txtDay"));
    }

    [Fact]
    public void Energy_bar_scales_to_the_largest_value_of_all_bikes_and_pulses_when_up()
    {
        Frames();
        var bar = Part<UIEnergyBar>("UIEnergyBar");
        // Sliders are divided by 220, the largest value over all bikes: gray holds 50/220 and
        // green the shown 30/220.
        bar.Show(2, 10, 50, 4, 0, true);
        Assert.Equal("30", bar.txtCurVal.text);
        Assert.Equal("50", bar.txtDesc.text);
        Assert.Equal(50 / 220f, bar.graySlider.value);
        Assert.Equal(30 / 220f, bar.greenSlider.value);
        Assert.Equal(1, bar.txtCurVal.color.g);
        // With the pulse on, the text is scaled up after five frames and back to 1 after eleven,
        // with its colour settled.
        Frames(5);
        Assert.True(bar.txtCurVal.transform.localScale.x > 1);
        Frames(6);
        Assert.Equal(1, bar.txtCurVal.transform.localScale.x);
        Assert.Equal(254f / 255f, bar.txtCurVal.color.r);

        // Without the pulse and with 1 as the fifth argument, the text turns a duller green; with
        // first argument 4 the green slider is read against 224.
        bar.Show(4, 10, 50, 4, 1);
        Assert.Equal(50 / 224f, bar.greenSlider.value);
        Assert.Equal(178f / 255f, bar.txtCurVal.color.g);
    }

    [Fact]
    public void Floating_numbers_rise_fade_and_go_back_to_a_pool_that_grows_past_five()
    {
        Frames();
        var manager = Part<UIFloatNumberManager>("UIFloatNumberManager");
        // Six numbers are shown at once, one past five, so the pool makes a sixth.
        for (int i = 0; i < 6; i++) manager.ShowDamage(new Vector3(0, 10, 0), "-" + i);
        var numbers = manager.gameObject.GetComponentsInChildren<UIFloatNumber>();
        Assert.Equal(6, numbers.Length);
        Assert.Equal(new[] { "-0", "-1", "-2", "-3", "-4", "-5" }, numbers.Select(n => n.txtContent.text).OrderBy(t => t));
        Frames(15);
        // Halfway through, each has risen to between 11 and 109 and is partly faded. After 31
        // frames all are inactive at 110 with alpha 0.
        Assert.All(numbers, n => Assert.InRange(n.transform.localPosition.y, 11, 109));
        Assert.All(numbers, n => Assert.InRange(n.txtContent.color.a, 0.01f, 0.99f));
        Frames(16);
        Assert.All(numbers, n => Assert.False(n.gameObject.activeSelf));
        Assert.All(numbers, n => Assert.Equal(110, n.transform.localPosition.y));
        Assert.All(numbers, n => Assert.Equal(0, n.txtContent.color.a));

        // A new number reuses a pooled one: the count stays six and exactly one is active at full
        // alpha.
        manager.ShowDamage(Vector3.zero, "-9");
        Assert.Equal(6, manager.gameObject.GetComponentsInChildren<UIFloatNumber>().Length);
        Assert.Equal(1, numbers.Count(n => n.gameObject.activeSelf && n.txtContent.color.a == 1));
    }

    [Fact]
    public void Image_fade_hides_then_deactivates_and_shows_only_when_inactive()
    {
        Frames();
        var fade = Part<UIImageFade>("UIImageFade");
        // Hide fades the alpha out within 11 frames, then deactivates the object.
        fade.Hide(0);
        Frames(5);
        Assert.InRange(fade.image.color.a, 0.01f, 0.99f);
        Frames(6);
        Assert.False(fade.gameObject.activeSelf);
        Assert.Equal(0, fade.image.color.a);

        fade.Show(0);
        Assert.True(fade.gameObject.activeSelf);
        Frames(10);
        Assert.Equal(1, fade.image.color.a);
        // Show on an already active object does nothing, so the alpha set by hand stays at 0.5.
        fade.image.color.a = 0.5f;
        fade.Show(0);
        Frames(10);
        Assert.Equal(0.5f, fade.image.color.a);
    }

    [Fact]
    public void Image_fade_can_start_invisible()
    {
        // Set before the first frame, so the start sees it: the image begins at alpha 0 but stays
        // active.
        Part<UIImageFade>("UIImageFade").startInvisible = true;
        Frames(2);
        Assert.Equal(0, Part<Image>("UIImageFade").color.a);
        Assert.True(Active("UIImageFade"));
    }

    /// <summary>
    /// Each side has its own offset: 500 to the left or right, 200 up or down.
    /// </summary>
    [Theory]
    [InlineData(ScreenOrientation.Left, -500, 0)]
    [InlineData(ScreenOrientation.Right, 500, 0)]
    [InlineData(ScreenOrientation.Top, 0, 200)]
    [InlineData(ScreenOrientation.Bottom, 0, -200)]
    public void Menu_mover_starts_outside_slides_in_and_out(ScreenOrientation orientation, float dx, float dy)
    {
        var mover = Part<UIMover>("UIMover");
        mover.screenOrientation = orientation;
        mover.startOutside = true;
        mover.transform.localPosition = new Vector3(10, 20, 0);
        // startOutside moves it out on start, so after one frame it is moving back and lies
        // between the two ends.
        Frames();
        Assert.Equal(MenuItemMoveState.Moving, mover.state);
        Assert.InRange(mover.transform.localPosition.x, 10 - System.Math.Abs(dx), 10 + System.Math.Abs(dx));
        Assert.NotEqual(new Vector3(10, 20, 0), mover.transform.localPosition);
        Frames(15);
        Assert.Equal(MenuItemMoveState.Inside, mover.state);
        Assert.Equal(new Vector3(10, 20, 0), mover.transform.localPosition);

        // Clearing isInside sends it out again, and after 16 frames it rests at the start plus the
        // offset.
        mover.isInside = false;
        Frames(16);
        Assert.Equal(MenuItemMoveState.Outside, mover.state);
        Assert.Equal(new Vector3(10 + dx, 20 + dy, 0), mover.transform.localPosition);
    }

    [Fact]
    public void Menu_mover_snaps_inside_on_its_first_frame()
    {
        var mover = Part<UIMover>("UIMover");
        mover.transform.localPosition = new Vector3(10, 20, 0);
        Frames();
        Assert.Equal(MenuItemMoveState.Inside, mover.state);
        Assert.Equal(new Vector3(10, 20, 0), mover.transform.localPosition);
    }

    [Fact]
    public void Dim_background_rises_to_its_target_and_falls_to_zero_disabling_its_image()
    {
        Frames();
        var image = Part<Image>("UIBackground");
        // The alpha reaches 0.8 within 15 frames and holds there with the image on.
        Frames(14);
        Assert.Equal(0.8f, image.color.a);
        Assert.True(image.enabled);
        // While falling, the image stays enabled; it is turned off only once alpha reaches 0.
        Part<UIBackground>("UIBackground").isActive = false;
        Frames(5);
        Assert.InRange(image.color.a, 0.01f, 0.79f);
        Assert.True(image.enabled);
        Frames(10);
        Assert.Equal(0, image.color.a);
        Assert.False(image.enabled);
    }

    [Fact]
    public void Ui_adapter_hands_its_hud_on_so_a_skip_after_buying_diamonds_reaches_the_settlement()
    {
        Frames();
        // Init hands its HUD on, so the settlement's skip sets skipBuyingDiamond and opens the
        // shop.
        Part<UIAdapater>("UIAdapater").Init();
        HUD.instance.settlement.SkipLevel();
        Assert.True(Player.skipBuyingDiamond);
        Assert.True(Active("IapWindowPanel"));

        // Buying item 6 and closing the popup completes the skip: 20 diamonds less the 5 it costs,
        // and the level moves to 2.
        Buy(6, true);
        ClosePayBack();
        Assert.Equal(20 - 5, Player.diamond);
        Assert.Equal(2, Player.curLevel);
        Assert.False(Player.skipBuyingDiamond);
    }
}
