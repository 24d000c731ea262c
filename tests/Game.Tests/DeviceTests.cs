using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Config;
using Assets.Config.Sample;
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class DeviceTests
{
    /// <summary>
    /// Covers the game's links to the device and its data: ad timing and SDK callbacks, vibration,
    /// config tables and their parsers, CommonFunction helpers, and purchases. Each test builds a
    /// fresh world through Game.Start or Game.Empty and advances time with Wait or typed commands.
    /// It then checks the console lines printed by the SDK, the vibrator and logging, read
    /// piecewise through Since so that each assertion sees only the output of its own step. Device
    /// callbacks are simulated by sending messages to the InlandSdk object, as the native side
    /// would. Tests run one at a time, since the harness swaps the process-wide console and clears
    /// static state.
    /// </summary>
    static string FromSdk(Game g, string method, string msg)
    {
        UnityPlayer.UnitySendMessage("InlandSdk", method, msg);
        g.Wait(0.05f);
        return g.Since();
    }

    /// <summary>
    /// Advances the given game time and returns only what was printed meanwhile, so a test can ask
    /// whether something happened inside that window.
    /// </summary>
    static string After(Game g, float seconds)
    {
        g.Wait(seconds);
        return g.Since();
    }

    // Ads through the SDK stand-in

    [Fact]
    public void BannerShows40sHides10sAndIdleShowsInterstitial()
    {
        using var g = Game.Start();
        Assert.Contains("SDK openBannerADBottom", g.Since());
        // Start has already run half a second of frames, so the banner's 40 s hide must land
        // between 39 and 40 s after this point, not in the first 39.
        Assert.DoesNotContain("SDK closeBannerAD", After(g, 39));
        var hidden = After(g, 1);
        Assert.Contains("SDK closeBannerAD", hidden);
        Assert.DoesNotContain("openInterstitialAD", hidden);
        // Five quiet seconds after the hide bring an interstitial tagged noaction while no banner
        // is open; five more bring the banner back.
        var idle = After(g, 5);
        Assert.Contains("SDK openInterstitialAD noaction", idle);
        Assert.DoesNotContain("openBannerAD", idle);
        Assert.Contains("SDK openBannerADBottom", After(g, 5));
    }

    [Fact]
    public void InputPostponesTheIdleInterstitial()
    {
        using var g = Game.Start();
        // A tap 30 s in restarts the idle wait: no interstitial in the 44 s after it, one within
        // the next 2, so the idle interval counts from the last input.
        g.Wait(30);
        g.Run("tap");
        Assert.DoesNotContain("openInterstitialAD", After(g, 44));
        Assert.Contains("SDK openInterstitialAD noaction", After(g, 2));
    }

    [Fact]
    public void BannerCloseBacksOff60Then120ThenStops()
    {
        using var g = Game.Start();
        // A bare BANNER message and a close of another ad type are both expected to leave the 40 s
        // cycle alone, so the banner still closes on schedule.
        FromSdk(g, "ADClose", "BANNER");
        FromSdk(g, "ADClose", "VIDEO,x");
        Assert.Contains("SDK closeBannerAD", After(g, 40));

        // Each BANNER close with a reason after the comma delays the reopen, 60 s the first time
        // and 120 s the second; each delay is bracketed by a window from one second before to one
        // second after.
        FromSdk(g, "ADClose", "BANNER,x");
        Assert.DoesNotContain("openBannerAD", After(g, 59));
        Assert.Contains("SDK openBannerADBottom", After(g, 2));

        FromSdk(g, "ADClose", "BANNER,x");
        // Matching the bare BannerAD text also rules out a close message during the 120 s
        // back-off.
        Assert.DoesNotContain("BannerAD", After(g, 119));
        Assert.Contains("SDK openBannerADBottom", After(g, 2));

        // A third close stops the banner for good: nothing reopens it within 200 s.
        FromSdk(g, "ADClose", "BANNER,x");
        Assert.DoesNotContain("openBannerAD", After(g, 200));
    }

    [Fact]
    public void NoAdsPlayerGetsNoBannerBackAndNoInterstitial()
    {
        using var g = Game.Start();
        // Paying the no-ads price makes the player ad-free; UpdateBannerState is called directly
        // to apply it, which closes the banner at once.
        UnityPlayerActivity.PaidTotal = UnityPlayerActivity.NoAdPrice;
        GameADManager.instance.UpdateBannerState();
        Assert.Contains("SDK closeBannerAD", g.Since());
        var later = After(g, 100);
        Assert.DoesNotContain("openBannerAD", later);
        Assert.DoesNotContain("openInterstitialAD", later);
    }

    [Fact]
    public void RewardedVideoCallbacksReachTheirListeners()
    {
        using var g = Game.Start();
        string failed = null;
        // The listener only records the message, so the failure callback below can be checked by
        // value.
        GameADManager.instance.eventAwardVideoClose += m => failed = m;
        GameADManager.instance.PlayAwardVideo("free");
        // The video completes within 0.1 s; the free reward is expected to log its finish event
        // and credit 300 coins, also shown on the main gold label.
        var o = After(g, 0.1f);
        Assert.Contains("SDK openAwardVideoAD free", o);
        Assert.Contains("SDK CustomEvent AD_Finish_free", o);
        Assert.Equal(300, PlayerData.Instance.GetCoin());
        Assert.Contains("MainUI/Gold/Text: 300", g.Run("screen"));

        // A failure callback hands its message to eventAwardVideoClose and credits nothing.
        FromSdk(g, "ShowAwardVideoFailedCallBack", "cut");
        Assert.Equal("cut", failed);
        Assert.Equal(300, PlayerData.Instance.GetCoin());
    }

    [Fact]
    public void BridgeCallsReachTheSdkAndReturnItsAnswers()
    {
        using var g = Game.Start();
        // Drops startup output so the exact comparison below sees only these bridge calls.
        g.Since();
        var sdk = InlandSdkTools.instance;
        // Queries return fixed answers here, with only copyContent succeeding; the calls that
        // return nothing are each expected to log one SDK line, in call order.
        Assert.Equal("1.0.0", sdk.GetSDKVersion());
        Assert.False(sdk.ShowState("incentive_ad_2"));
        Assert.False(sdk.ShowMarket());
        Assert.False(sdk.HasNative("main"));
        Assert.True(sdk.CopyContent("code1"));
        sdk.Share("Tower");
        sdk.SetNativeAdSize(300, 200);
        sdk.ShowNativeAd("main", 1, 2, 300, 200);
        sdk.HideNativeAd();
        sdk.CloseNativeAd();
        Assert.Equal("SDK copyContent code1\nSDK share Tower\nSDK setNativeAdSize 300 200\nSDK showNativeAd main 1 2 300 200\nSDK hideNativeAd\nSDK closeNativeAd\n", g.Since());

        sdk.GetStandardTime();
        // curdateTime is private, so reflection reads it; the check only requires it to lie within
        // five seconds of the current UTC time.
        var time = (DateTime)typeof(InlandSdkTools).GetField("curdateTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sdk);
        Assert.InRange((DateTime.UtcNow - time).TotalSeconds, 0, 5);

        // IsGotoMarket stays set from the call until the GotoMarketCallBack message arrives, which
        // clears it.
        sdk.GotoMarket();
        Assert.True(sdk.IsGotoMarket);
        Assert.Contains("SDK gotoMarket", FromSdk(g, "GotoMarketCallBack", ""));
        Assert.False(sdk.IsGotoMarket);
    }

    // Vibration through the vibrator plugin stand-in

    const string SwitchTo3 = "type MainUI/Debug/levelid 3", SwitchLevel = "click MainUI/Debug/SwitchLevel";

    [Fact]
    public void ReleaseAndHitsVibrate()
    {
        using var g = Game.Start();
        // The two debug commands type 3 into the level field and switch to that level; releasing a
        // 150 drag gives the lightest pulse, 50 ms at amplitude 50.
        Assert.Contains("Vibrate 50 ms, amplitude 50", g.Run(SwitchTo3, SwitchLevel, "drag 150"));
        // A tap 0.7 s later is expected to give a hit sound with a 100 ms, amplitude 100 pulse.
        var stone = g.Run("wait 0.7", "tap");
        Assert.Contains("Sound: hit\n", stone);
        Assert.Contains("Vibrate 100 ms, amplitude 100", stone);

        // Restart keeps the saves, so the run below starts from a fresh scene with the same player
        // data.
        g.Restart();
        // In level 2 the same kind of steps end the run: the failLevel report comes with the
        // strongest pulse, 150 ms at amplitude 150.
        var dead = g.Run("type MainUI/Debug/levelid 2", SwitchLevel, "drag 300", "wait 0.35", "tap");
        Assert.Contains("SDK failLevel level_2", dead);
        Assert.Contains("Vibrate 150 ms, amplitude 150", dead);
    }

    [Fact]
    public void NoVibrationWhenTurnedOff()
    {
        using var g = Game.Start();
        // Vibration is switched off through the settings screen and stored in PlayerData before
        // any level is played.
        g.Run("click MainUI/SettingButton", "click SettingUI/Vibrate/Button", "click SettingUI/Back");
        Assert.Equal(VibrateState.VibrateOff, PlayerData.Instance.GetVibrate());
        // Release and hit sounds still play; only the vibration lines are gone.
        var o = g.Run(SwitchTo3, SwitchLevel, "drag 150", "wait 0.7", "tap");
        Assert.Contains("Sound: release", o);
        Assert.Contains("Sound: hit\n", o);
        Assert.DoesNotContain("Vibrate", o);
    }

    // Config tables

    [Fact]
    public void ConfigTablesLoadFromResources()
    {
        using var g = Game.Empty();
        // Loads the level index table from resources and checks the Gold column of every row, in
        // order.
        var levels = ConfigLoadTool.LoadConfig<LevelIndexDataConfig, LevelIndexData>();
        Assert.Equal(new uint[] { 5, 8, 10, 12, 20 }, levels.GetDataList().Select(d => d.Gold));
        Assert.Equal("5", levels.GetData(5).Path);
        Assert.Equal(2u, levels.GetData(5).Type);
        // Clears earlier output so that the missing-row error is the first thing read.
        g.Since();
        // A missing id gives null and logs an error instead of throwing.
        Assert.Null(levels.GetData(6));
        Assert.StartsWith("Error: can't find", g.Since());
    }

    [Fact]
    public void ConfigTableLoadsFromAStreamWithNewLinesTurned()
    {
        using var g = Game.Empty();
        var bytes = Resources.Load<TextAsset>("Config/TestConfigData").bytes;
        // The same bytes read through a stream give the same rows, with the escaped line break in
        // row 2 turned into a real newline; a null stream gives a null table.
        var table = ConfigLoadTool.LoadConfig<TestConfigDataConfig, TestConfigData>(new MemoryStream(bytes));
        Assert.Equal("Line one\nLine two", table.GetData(2).Content);
        Assert.Equal(new[] { "first", "second", "third" }, table.GetDataList().Select(d => d.Name));
        Assert.Null(ConfigLoadTool.LoadConfig<TestConfigDataConfig, TestConfigData>(null));
    }

    [Fact]
    public void ConfigUseSampleLogsTheTestRows()
    {
        using var g = Game.Empty();
        new GameObject("Sample").AddComponent<ConfigUseSample>();
        // The sample component logs every test row and then one looked-up row; 0.02 s of frames
        // gives it time to run.
        Assert.Equal("1 Hello config  first\n2 Line one | Line two  second\n3 0  third\n1 Hello config first\n", After(g, 0.02f));
    }

    /// <summary>
    /// Takes the five parse functions as delegates so one set of expectations checks both
    /// ConfigParse copies.
    /// </summary>
    static void CheckParse(Func<string, string> newLines, Func<string, bool> isNull, Func<string, char, List<string>> strings,
        Func<string, char, List<int>> ints, Func<string, char, List<uint>> uints)
    {
        // Both the backslash-n escape and /n become newlines; only "0" and the empty string count
        // as null, "00" does not.
        Assert.Equal("a\nb\nc", newLines("a\\nb/nc"));
        Assert.True(isNull("0"));
        Assert.True(isNull(""));
        Assert.False(isNull("00"));
        Assert.Null(strings("0", ','));
        // Empty pieces between separators stay in string lists but are skipped in number lists, a
        // trailing separator adds no piece, null gives an empty list, and a negative value in a
        // uint list throws OverflowException.
        Assert.Equal(new[] { "a", "", "b" }, strings("a,,b,", ','));
        Assert.Equal(new[] { 1, -2, 3 }, ints("1|-2||3|", '|'));
        Assert.Empty(ints(null, ','));
        Assert.Equal(new uint[] { 4, 5 }, uints("4,5,", ','));
        Assert.Empty(uints("0", ','));
        Assert.Throws<OverflowException>(() => uints("-1", ','));
    }

    [Fact]
    public void BothConfigParseCopiesAgree()
    {
        using var g = Game.Empty();
        // Runs the same checks on the unqualified ConfigParse and on Assets.Config.ConfigParse.
        CheckParse(ConfigParse.ReplaceNewLineSymbol, ConfigParse.StringIsNull, ConfigParse.ToStringList, ConfigParse.ToIntList, ConfigParse.ToUintList);
        CheckParse(Assets.Config.ConfigParse.ReplaceNewLineSymbol, Assets.Config.ConfigParse.StringIsNull, Assets.Config.ConfigParse.ToStringList,
            Assets.Config.ConfigParse.ToIntList, Assets.Config.ConfigParse.ToUintList);
    }

    // CommonFunction helpers

    [Fact]
    public void ConstStringsAndSpriteNamesFollowTheLanguage()
    {
        using var g = Game.Empty();
        // The const string table must be loaded before any lookup.
        ConfigManager.Instance.LoadConfig();
        // Chinese gets its own text and every other language the English one, while an unknown id
        // gives an empty string either way; only Chinese adds the _CN suffix to sprite names.
        Assert.Equal("关卡", CommonFunction.GetConstString(2, EAppLanguage.Chinese));
        Assert.Equal("Level", CommonFunction.GetConstString(2));
        Assert.Equal("Level", CommonFunction.GetConstString(2, EAppLanguage.DE));
        Assert.Equal("", CommonFunction.GetConstString(99, EAppLanguage.Chinese));
        Assert.Equal("", CommonFunction.GetConstString(99));
        Assert.Equal("btn_CN", CommonFunction.GetSpriteNameByType("btn", EAppLanguage.Chinese));
        Assert.Equal("btn", CommonFunction.GetSpriteNameByType("btn", EAppLanguage.English));
        Assert.Equal("btn", CommonFunction.GetSpriteNameByType("btn", EAppLanguage.DE));
    }

    [Fact]
    public void InstantiateHelpersPlaceCopiesUnderTheParent()
    {
        using var g = Game.Empty();
        var parent = new GameObject("Parent") { layer = 5 };
        parent.transform.position = new Vector3(1, 2, 3);
        var prefab = Resources.Load<GameObject>("Items/Gold");
        // A null prefab gives null instead of throwing.
        Assert.Null(CommonFunction.InstantiateGameObject(null, parent.transform));

        // The copy is parented to Parent, takes its layer 5 and its world position, and keeps the
        // prefab's local scale.
        var copy = CommonFunction.InstantiateGameObject(prefab, parent.transform);
        Assert.Same(parent.transform, copy.transform.parent);
        Assert.Equal(5, copy.layer);
        Assert.Equal(new Vector3(1, 2, 3), copy.transform.position);
        Assert.Equal(prefab.transform.localScale, copy.transform.localScale);

        var hidden = new GameObject("Hidden");
        hidden.transform.localScale = new Vector3(2, 2, 2);
        hidden.SetActive(false);
        // An inactive source gives an inactive copy.
        Assert.False(CommonFunction.InstantiateGameObject(hidden, parent.transform).activeSelf);

        // InstantiateObject is expected to return a BoxCollider although the source has none, and
        // unlike InstantiateGameObject it leaves the scale at one rather than the source's 2.
        var box = CommonFunction.InstantiateObject<BoxCollider>(hidden, parent.transform);
        Assert.NotNull(box);
        Assert.False(box.gameObject.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), box.transform.position);
        Assert.Equal(Vector3.one, box.transform.localScale);
    }

    [Fact]
    public void MarketOpensThroughTheDeviceElseTheWebPage()
    {
        using var g = Game.Empty();
        // With the market app present the store link goes to startActivity; with HasMarketApp
        // false the web page for the same id opens, and the pattern leaves its host open.
        CommonFunction.OpenAPPinMarket("com.demo.tower");
        Assert.Equal("SDK startActivity market://details?id=com.demo.tower\n", g.Since());
        UnityPlayerActivity.HasMarketApp = false;
        CommonFunction.OpenAPPinMarket("com.demo.tower");
        Assert.Matches(new Regex(@"^OpenURL https://\S+/details\?id=com\.demo\.tower\n$"), g.Since());
    }

    // Purchases and redemption

    [Fact]
    public void UnpaidPlayerAndFailedBuys()
    {
        using var g = Game.Start();
        g.Since();
        var shop = PurchaserManager.instance;
        // A fresh player has paid nothing and so still gets ads.
        Assert.Equal(0f, shop.GetAllMonetary());
        Assert.False(GameADManager.instance.NoAds());
        // Buying before the store is initialized fails with its own log line; the second attempt
        // fails with differently worded text, which only its prefix checks.
        Assert.False(shop.BuyProductID("coins"));
        Assert.Equal("BuyProductID FAIL. Not initialized.\n", g.Since());
        Assert.Empty(shop.GetAllProduct());
        g.Since();
        Assert.False(shop.BuyProductID("coins"));
        Assert.StartsWith("BuyProductID: FAIL.", g.Since());
    }

    [Fact]
    public void PurchaseAndRedemptionFailuresArriveAndAreLogged()
    {
        using var g = Game.Start();
        g.Since();
        // The payment is logged with the price as a whole 6 and is reported as failed, as is the
        // redemption code; 0.05 s of frames lets both callbacks arrive.
        InlandSdkTools.instance.BuyProduct(new Product { productId = "coins", productName = "Coins", productDesc = "300", price = 6.99f });
        PurchaserManager.instance.UseRedemptionCode("ABC");
        var o = After(g, 0.05f);
        Assert.Contains("SDK pay 6 coins Coins 300", o);
        Assert.Contains("购买失败回调coins", o);
        Assert.Contains("SDK useCDKEY ABC", o);
        Assert.Contains("CDKEY兑换失败:ABC", o);
    }
}
