// Stand-in for the game's Android activity (the SDK side): analytics, ads, billing and device calls print or answer plainly.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayerActivity
    {
        const string Sdk = "InlandSdk";

        // Test-settable device state, back to defaults on EngineHost.Reset().
        public static float PaidTotal { get; set; }
        public static bool HasMarketApp { get; set; } = true;
        public static float NoAdPrice => 6f;

        static UnityPlayerActivity() => EngineHost.Resetting += () => { PaidTotal = 0; HasMarketApp = true; };

        static void Log(string name, params object[] args) =>
            Console.WriteLine(string.Join(" ", new[] { "SDK", name }.Concat(args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)))).TrimEnd());

        // Analytics
        public void startLevel(string level) => Log("startLevel", level);
        public void failLevel(string level) => Log("failLevel", level);
        public void finishLevel(string level) => Log("finishLevel", level);
        public void onUnlockStage(string segment, int stageId) => Log("onUnlockStage", segment, stageId);
        public void savePlayerInfo(int level, int vip) => Log("savePlayerInfo", level, vip);
        public void CustomEvent(string eventId) => Log("CustomEvent", eventId);
        public void CustomEventMap(string eventId, string key, string value) => Log("CustomEventMap", eventId, key, value);
        public void CustomEventMapString(string eventId, string values) => Log("CustomEventMapString", eventId, values);
        public void CustomEventObject(string eventId, string s, string i, string l, string f, string d, string sh) => Log("CustomEventObject", eventId, s, i, l, f, d, sh);
        public void sendGamingInfo(int type, long value) => Log("sendGamingInfo", type, value);
        public long getStandardTime() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        // Billing: nothing is ever paid here
        public float getPayAmount() => PaidTotal;
        public float getNoAdAmount() => NoAdPrice;
        public void pay(int price, string productId, string name, string desc)
        {
            Log("pay", price, productId, name, desc);
            UnityPlayer.UnitySendMessage(Sdk, "OnPurchaseFailed", productId);
        }
        public void pay3(double money, string productId, int num, double coin)
        {
            Log("pay3", money, productId, num, coin);
        }
        public void checkPay() => Log("checkPay");
        public void useCDKEY(string code)
        {
            Log("useCDKEY", code);
            UnityPlayer.UnitySendMessage(Sdk, "UseRedemptionFailed", code);
        }

        // App and device
        public void exit()
        {
            Log("exit");
            Application.Quit();
        }
        public void gotoMarket() => Log("gotoMarket");
        public void gameForum() => Log("gameForum");
        public void share(string appName) => Log("share", appName);
        public void callPhone(string number) => Log("callPhone", number);
        public bool copyContent(string content) { Log("copyContent", content); return true; }
        public bool skipQQChat(string number) { Log("skipQQChat", number); return true; }
        public void joinQQGroup(string group) => Log("joinQQGroup", group);
        public string GetSDKVersion() => "1.0.0";
        public bool showState(string key) => false;
        public bool showLogin() => false;
        public bool showBuy() => false;
        public bool showMarket() => false;
        public bool showADTip() => false;
        public void startActivity(android.content.Intent intent)
        {
            // Android's startActivity throws ActivityNotFoundException when no activity can handle
            // the intent; here the failure is an InvalidOperationException, and whether it happens
            // depends only on HasMarketApp, never on the intent.
            if (!HasMarketApp) throw new InvalidOperationException("No Activity found to handle " + intent.Data);
            Log("startActivity", intent.Data);
        }

        // Ads: a rewarded video is always ready and always watched to the end
        public bool includeAD() => true;
        public int hasAwardVideoAD(string adType) => 3;
        public bool openAwardVideoAD(string adType)
        {
            Log("openAwardVideoAD", adType);
            UnityPlayer.UnitySendMessage(Sdk, "ShowAwardVideoCallBack", adType);
            return true;
        }
        public void openBannerADBottom() => Log("openBannerADBottom");
        public void openBannerADTop() => Log("openBannerADTop");
        public void closeBannerAD() => Log("closeBannerAD");
        public void openInterstitialAD(string adType) => Log("openInterstitialAD", adType);
        public void showInterstitialVideoAd(string adType) => Log("showInterstitialVideoAd", adType);
        public bool hasNative(string adType) => false;
        public void showNativeAd(string adType, int x, int y, int w, int h) => Log("showNativeAd", adType, x, y, w, h);
        public void hideNativeAd() => Log("hideNativeAd");
        public void closeNativeAd() => Log("closeNativeAd");
        public void setNativeAdSize(int width, int height) => Log("setNativeAdSize", width, height);
    }
}
