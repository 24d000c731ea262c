/*
 * Checks the screens around a round: the fail panel's continue countdown, settings toggles, two
 * skin shops, free coins and the debug panel. Each test starts a fresh game, sends command strings
 * through Game, and inspects UI objects found under /UIRoot/Bottom together with the saved player
 * data. Restart reloads the game so the tests can show which choices are kept. Skin indexes map to
 * shop items or to StoreUI panels numbered one above the index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Under this container, each page of the skin shop is a GroupItem(Clone), and that page's
    /// Items child holds Item(Clone) entries.
    /// </summary>
    const string Items = "SkinUI/Group/GroupBG/PlayerGroup/Content/ScrollView/Viewport/ContentItemParent";

    static Transform UI(string path) => GameObject.Find("/UIRoot/Bottom").transform.Find(path);
    static bool Shown(string path) => UI(path) != null && UI(path).gameObject.activeInHierarchy;
    static PlayerData Data => MonoSingleton<PlayerData>.Instance;
    /// <summary>
    /// Joins the sprite names of a toggle's button and of its left and right images into one
    /// comma-separated string. On and off states each show a different triple.
    /// </summary>
    static string Sprites(string toggle) =>
        string.Join(",", new[] { "", "/left", "/right" }.Select(p => UI(toggle + "/Button" + p).GetComponent<Image>().sprite.name));
    static Transform Item(int page, int n) => UI(Items).Cast<Transform>().Where(t => t.name == "GroupItem(Clone)").ElementAt(page)
        .Find("Items").Cast<Transform>().Where(t => t.name == "Item(Clone)").ElementAt(n);
    /// <summary>
    /// Striped skins are recognised by a child transform named Stripe somewhere under the ball.
    /// </summary>
    static bool Striped(PlayerControll ball) => ball.GetComponentsInChildren<Transform>().Any(t => t.name == "Stripe");

    static void WaitForFail(Game g)
    {
        // Steps one 60 Hz frame at a time for up to 900 frames (15 seconds) until the fail panel
        // shows, then asserts that it appeared.
        for (int i = 0; i < 900 && !Shown("FailUI"); i++) g.Wait(1 / 60f);
        Assert.True(Shown("FailUI"));
    }

    [Fact]
    public void FailAfterNewBestOffersContinueThatCountsDownAndReplaysTheLevel()
    {
        using var g = Game.Start();
        // The stab scores 5, a new best over 0. The relaunch with no stab then falls, so this fail
        // offers Continue.
        g.Run("drag 300", "wait 1", "tap", "drag 300");
        WaitForFail(g);
        Assert.True(Shown("FailUI/Continue"));
        var fill = UI("FailUI/Continue").GetComponent<Image>();
        // The continue fill drains about 0.2 per second, from 1 to about 0.8 after one second and
        // about 0.6 after two. That puts its end near five seconds.
        g.Wait(1);
        Assert.InRange(fill.fillAmount, 0.75f, 0.85f);
        g.Wait(1);
        Assert.InRange(fill.fillAmount, 0.55f, 0.65f);

        var replay = g.Run("click FailUI/Continue", "wait 0.2", "screen");
        // Continue plays a rewarded ad and then restarts the same level from the start.
        Assert.Contains("SDK openAwardVideoAD cut", replay);
        Assert.Contains("SDK startLevel level_1", replay);
        Assert.Contains("Ball: BallState_Start, height 2.00", replay);
        Assert.False(Shown("FailUI"));
    }

    [Fact]
    public void ContinueIsHiddenWithoutNewBestAndWhenItsTimeRunsOut()
    {
        using var g = Game.Start();
        // A launch with no stab scores nothing, which is not a new best, so Continue stays hidden.
        g.Run("drag 300");
        WaitForFail(g);
        Assert.False(Shown("FailUI/Continue"));

        g.Run("click FailUI/Restart", "drag 300", "wait 1", "tap", "drag 300");
        WaitForFail(g);
        Assert.True(Shown("FailUI/Continue"));
        // After 5.2 seconds the countdown is over and Continue disappears, so a click finds no
        // active button.
        g.Wait(5.2f);
        Assert.False(Shown("FailUI/Continue"));
        Assert.Contains("Cannot click: no active Button", g.Run("click FailUI/Continue"));
    }

    [Fact]
    public void SettingsToggleSoundAndVibrationKeptAfterRestart()
    {
        using var g = Game.Start();
        var sound = MonoSingleton<SoundManager>.Instance;
        g.Run("click MainUI/SettingButton");
        Assert.True(Shown("SettingUI"));
        Assert.False(Shown("MainUI"));
        Assert.Equal("08,05,04", Sprites("SettingUI/Sound"));
        Assert.Equal("08,05,04", Sprites("SettingUI/Vibrate"));

        // One click on each toggle mutes both sound and music and turns vibration off.
        g.Run("click SettingUI/Sound/Button", "click SettingUI/Vibrate/Button");
        Assert.True(sound.IsMute());
        Assert.True(sound.IsMusicMute());
        Assert.Equal(VibrateState.VibrateOff, Data.GetVibrate());
        Assert.Equal("07,04,06", Sprites("SettingUI/Sound"));
        Assert.Equal("07,04,06", Sprites("SettingUI/Vibrate"));

        g.Restart();
        // The mute was saved, so opening settings after the restart plays no sound.
        Assert.DoesNotContain("Sound:", g.Run("click MainUI/SettingButton"));
        Assert.Equal("07,04,06", Sprites("SettingUI/Sound"));
        Assert.Equal("07,04,06", Sprites("SettingUI/Vibrate"));

        Assert.Contains("Sound: Bgm", g.Run("click SettingUI/Sound/Button", "click SettingUI/Vibrate/Button"));
        // The singleton is looked up again because the restart can replace the SoundManager
        // instance.
        sound = MonoSingleton<SoundManager>.Instance;
        Assert.False(sound.IsMute() || sound.IsMusicMute());
        Assert.Equal(VibrateState.VibrateOn, Data.GetVibrate());
        Assert.Equal("08,05,04", Sprites("SettingUI/Sound"));
        Assert.Equal("08,05,04", Sprites("SettingUI/Vibrate"));

        g.Run("click SettingUI/Back");
        Assert.True(Shown("MainUI"));
        Assert.False(Shown("SettingUI"));
    }

    [Fact]
    public void SkinShopBuysARandomLockedSkinOfThePageAndDoublesThePrice()
    {
        using var g = Game.Start();
        Data.AddCoin(250);
        var shop = g.Run("click MainUI/StoreButton", "screen");
        // The shop opens with 250 gold and a buy price of 100. It has two pages, the first holding
        // 6 items and the second 3, once one non-item child is left out of each count.
        Assert.Contains("SkinUI/Group/GroupBG/PlayerGroup/DescribePlayer: 小球：选择你的小球外观。", shop);
        Assert.Contains("SkinUI/Gold/Text: 250", shop);
        Assert.Contains("SkinUI/Btns/BtnCoinBuy/Num: 100", shop);
        Assert.Equal(2, UI("SkinUI/Group/GroupBG/PlayerGroup/Content/PageParent").childCount);
        Assert.Equal(6, Item(0, 0).parent.childCount - 1);
        Assert.Equal(3, Item(1, 0).parent.childCount - 1);

        var ball = Game.Find<PlayerControll>();
        // Partway through the buy roll, one item is highlighted and five still show locks. That
        // leaves skin 0 as the one already owned.
        g.Run("click SkinUI/Btns/BtnCoinBuy", "wait 0.45");
        Assert.Equal(1, Enumerable.Range(0, 6).Count(n => Item(0, n).Find("Choose").gameObject.activeSelf));
        Assert.Equal(5, Enumerable.Range(0, 6).Count(n => Item(0, n).Find("Lock").gameObject.activeSelf));

        var bought = g.Run("wait 0.6", "screen");
        // The roll unlocks a random locked skin from 1 to 5 and selects it. Gold drops from 250 to
        // 150, and the next price doubles from 100 to 200.
        int skin = Data.GetCurrentSkinIndex();
        Assert.InRange(skin, 1, 5);
        Assert.Equal(2, MonoSingleton<SkinManager>.Instance.GetUnLockSkinNum());
        Assert.False(Item(0, skin).Find("Lock").gameObject.activeSelf);
        Assert.True(Item(0, skin).Find("Choose").gameObject.activeSelf);
        Assert.Contains("SkinUI/Gold/Text: 150", bought);
        Assert.Contains("SkinUI/Btns/BtnCoinBuy/Num: 200", bought);
        // Changing skin replaces the ball object. Odd skin indexes are the striped ones.
        Assert.True(ball == null);
        Assert.Equal(skin % 2 == 1, Striped(Game.Find<PlayerControll>()));

        // With 150 gold against a price of 200, the buy button is disabled and clicking it changes
        // nothing.
        Assert.False(UI("SkinUI/Btns/BtnCoinBuy").GetComponent<Button>().interactable);
        Assert.Contains("not clickable", g.Run("click SkinUI/Btns/BtnCoinBuy"));
        Assert.Equal(150, Data.GetCoin());

        g.Run("click SkinUI/Close");
        Assert.True(Shown("MainUI"));
        Assert.False(Shown("SkinUI"));
    }

    [Fact]
    public void SkinShopChoosesOnlyUnlockedSkinsAndKeepsTheChoice()
    {
        using var g = Game.Start();
        // Skin 3 is unlocked in advance, and skin 1 stays locked.
        Data.ChangeCollectStatus(3, 1);
        g.Run("click MainUI/StoreButton");
        var ball = Game.Find<PlayerControll>();

        // Clicking the locked skin 1 keeps skin 0 selected and the ball unchanged. Clicking the
        // unlocked skin 3 selects it and rebuilds the ball with stripes.
        g.Run("click " + Path(Item(0, 1)));
        Assert.Equal(0, Data.GetCurrentSkinIndex());
        Assert.True(Item(0, 0).Find("Choose").gameObject.activeSelf);
        Assert.False(ball == null);

        g.Run("click " + Path(Item(0, 3)));
        Assert.Equal(3, Data.GetCurrentSkinIndex());
        Assert.True(Item(0, 3).Find("Choose").gameObject.activeSelf);
        Assert.False(Item(0, 0).Find("Choose").gameObject.activeSelf);
        Assert.True(ball == null);
        Assert.True(Striped(Game.Find<PlayerControll>()));

        g.Restart();
        Assert.Equal(3, Data.GetCurrentSkinIndex());
        Assert.True(Striped(Game.Find<PlayerControll>()));
    }

    /// <summary>
    /// Builds a click path up to the Bottom root. Every step except the first carries a 1-based
    /// index among siblings of the same name, so the second Item(Clone) becomes "Item(Clone)#2".
    /// </summary>
    static string Path(Transform t) => t.parent.name == "Bottom" ? t.name
        : Path(t.parent) + "/" + t.name + "#" + (t.parent.Cast<Transform>().Where(c => c.name == t.name).ToList().IndexOf(t) + 1);

    [Fact]
    public void FreeCoinsTenTimesADayAndTheCountRestartsAfterAFullDay()
    {
        using var g = Game.Start();
        g.Run("click MainUI/StoreButton");
        // Each free-coin ad pays 300, so ten of them reach 3000. After the tenth the button hides
        // for the day.
        for (int i = 0; i < 10; i++)
            Assert.Contains("SDK openAwardVideoAD free", g.Run("click SkinUI/Btns/BtnFreeCoin", "wait 0.1"));
        Assert.Equal(3000, Data.GetCoin());
        Assert.Contains("SkinUI/Gold/Text: 3000", g.Run("screen"));
        Assert.False(Shown("SkinUI/Btns/BtnFreeCoin"));

        // Moving the last free-coin time back to more than one day ago resets the daily count.
        // Reopening the shop shows the button again, and each ad pays 300 once more.
        PlayerPrefs.SetString("LastFreeCoinTime", DateTime.Now.AddDays(-1).AddMinutes(-1).Ticks.ToString());
        g.Run("click SkinUI/Close", "click MainUI/StoreButton", "click SkinUI/Btns/BtnFreeCoin", "wait 0.1");
        Assert.Equal(3300, Data.GetCoin());
        Assert.True(Shown("SkinUI/Btns/BtnFreeCoin"));
        g.Run("click SkinUI/Btns/BtnFreeCoin", "wait 0.1");
        Assert.Equal(3600, Data.GetCoin());
    }

    [Fact]
    public void StoreBuyPulsesEachLockedSkinEveryPointFourSecondsThenUnlocksTheLast()
    {
        using var g = Game.Start();
        // StoreUI is opened directly and is not reached through a main menu button.
        Singleton<UIManager>.Instance.ShowGameUI("StoreUI");
        g.Run("click StoreUI/Buy", "wait 0.2", "click StoreUI/Buy");
        var pulsed = new Dictionary<int, int>();
        // Samples 240 frames (four seconds at 60 Hz) and records the first frame on which each
        // locked skin's panel grows past its normal scale.
        for (int f = 0; f < 240; f++)
        {
            g.Wait(1 / 60f);
            for (int i = 1; i < 9; i++)
                if (UI("StoreUI/Panel/" + (i + 1)).localScale.x > 1.001f) pulsed.TryAdd(i, f);
        }
        Assert.Equal(8, pulsed.Count);
        var frames = pulsed.Values.OrderBy(f => f).ToList();
        // All eight locked skins pulse in turn, about 24 frames (0.4 seconds) apart.
        for (int i = 1; i < 8; i++) Assert.InRange(frames[i] - frames[i - 1], 23, 25);
        int last = pulsed.OrderBy(p => p.Value).Last().Key;
        // Only the free skin 0 and the last skin to pulse end up unlocked, and that panel switches
        // to its store sprite.
        Assert.Equal(new[] { 0, last }.OrderBy(i => i), Enumerable.Range(0, 9).Where(i => Data.GetCollectStatus((uint)i) > 0));
        Assert.Equal("store" + last, UI("StoreUI/Panel/" + (last + 1)).GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void StoreSelectsOnlyUnlockedSkinsAndBackReturnsToMain()
    {
        using var g = Game.Start();
        Data.ChangeCollectStatus(3, 1);
        var ui = Singleton<UIManager>.Instance;
        ui.CloseGameUI("MainUI");
        ui.ShowGameUI("StoreUI");
        // The selection border starts on panel 1, which is skin 0. Its parent shows which panel
        // holds the selection.
        var border = UI("StoreUI/Panel/1/Border");
        var ball = Game.Find<PlayerControll>();

        // Panel 5 is the locked skin 4, so clicking it changes nothing. Panel 4 is the unlocked
        // skin 3, so clicking it moves the border there and replaces the ball.
        g.Run("click StoreUI/Panel/5");
        Assert.Equal(0, Data.GetCurrentSkinIndex());
        Assert.Equal("1", border.parent.name);
        Assert.False(ball == null);

        g.Run("click StoreUI/Panel/4");
        Assert.Equal(3, Data.GetCurrentSkinIndex());
        Assert.Equal("4", border.parent.name);
        Assert.True(ball == null);
        Assert.True(Striped(Game.Find<PlayerControll>()));

        g.Run("click StoreUI/Back");
        Assert.True(Shown("MainUI"));
        Assert.False(Shown("StoreUI"));
    }

    [Fact]
    public void DebugPanelSwitchesLevelAndRebuildsTheCurrentOneOnBadText()
    {
        using var g = Game.Start();
        var s = g.Run("type MainUI/Debug/levelid 3", "click MainUI/Debug/SwitchLevel", "screen");
        Assert.Contains("SDK startLevel level_3", s);
        Assert.Contains("MainUI/Progress/left/Text: 03", s);
        Assert.Contains("MainUI/Progress/right/Text: 04", s);
        // Level 3 is a type-2 level.
        Assert.Equal(2, LevelMaker.Instance.GetCurrentLevelInfo().LevelType);

        // Text that is not a number throws a FormatException, which is logged. The current level 3
        // is then rebuilt and stays the entered level.
        s = g.Run("type MainUI/Debug/levelid abc", "click MainUI/Debug/SwitchLevel");
        Assert.Contains("Error: fatal error System.FormatException", s);
        Assert.Contains("SDK startLevel level_3", s);
        Assert.Equal(3, Data.CurrentEnterLv);

        g.Run("type MainUI/Debug/levelid 5", "click MainUI/Debug/SwitchLevel");
        var info = LevelMaker.Instance.GetCurrentLevelInfo();
        // Level 5 is 36 units high with type 0, and the maker reports the same height.
        Assert.Equal((36f, 0, 36), (info.LevelHeight, info.LevelType, LevelMaker.Instance.GetLevelHeight()));
        LevelMaker.Instance.MakeLevelByConfig("9");
        // Asking for a config that does not exist logs an error naming the missing path.
        Assert.Contains("Error: No level Find ,NewLevels/Config/9", g.Since());
    }

    [Fact]
    public void DebugPanelSwapsTheBackgroundAndIgnoresAnIdOutOfRange()
    {
        using var g = Game.Start();
        var bg = MonoSingleton<GameData>.Instance.BGRoot.transform;
        // Ids 1 and 0 each leave exactly one background child, a clone named after its id.
        foreach (var id in new[] { 1, 0 })
        {
            g.Run("type MainUI/Debug/bgid " + id, "click MainUI/Debug/SwitchBG");
            Assert.Equal(id + "(Clone)", Assert.Single(bg.Cast<Transform>()).name);
        }
        var kept = bg.GetChild(0);
        // Id 2 is out of range, so the current background child is kept as it is.
        g.Run("type MainUI/Debug/bgid 2", "click MainUI/Debug/SwitchBG");
        Assert.Same(kept, Assert.Single(bg.Cast<Transform>()));
    }

    [Fact]
    public void EscapeAsksTheSdkToExitAndEndsTheProgram()
    {
        using var g = Game.Start();
        // Commands.Execute returns false here, since the Escape key asks the SDK to exit and
        // requests that the program quit.
        Assert.False(Commands.Execute("key Escape"));
        Assert.True(EngineHost.QuitRequested);
        Assert.Contains("SDK exit", g.Since());
    }
}
