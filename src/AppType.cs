/*
 * Small enums naming skin kinds, gold purchase kinds, ad formats and ad placements, and custom
 * event names, with a struct that describes one skin's ID, icon, type and prefab.
 */
using UnityEngine;

public enum SkinBuyType {
    None,
}

public enum SkinType {
    Ball = 1,
    Tail = 2,
}

public struct SkinData
{
    public uint ID;
    public string Icon;
    public SkinType SkinType;
    public string Prefab;
}

public enum GoldBuyType
{
    Free = 1,
}

public enum AdType
{
    NONE,
    SPLASH,
    BANNER,
    INTERSTITIAL,//插屏
    NATIVE, 
    VIDEO,
}

public enum AwardAdType {
    free,
    cut,
}

public enum NativeAdType {
    achievement,
    end,
    shop,
    setting,
}

public enum InterstitialAdType {
    noaction,
}

public enum InterstitialVideoAdType {
    success,
    failed,
}

public enum BannerAdType {
    main,
}

public enum CustomEventType {
    restart,//重开
    go_setting,//设置
    get_skin,//皮肤
}
