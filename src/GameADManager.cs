/*
 * Wraps the native ad bridge with game rules: ads run only when the SDK reports them enabled and
 * the player's spend is below the no-ads threshold. Initialize queries every reward-ad type and
 * starts a once-per-second countdown coroutine. Reward videos are requested through
 * ShowAwardVideo, and their results come back as callbacks that raise C# events. Banners cycle on
 * timers, with ShowBanner scheduling HideBanner and HideBanner scheduling ShowBanner, while
 * ADClose backs off after each user close and stops the cycle at the close limit.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class GameADManager : MonoBehaviour
{
    public static GameADManager instance
    {
        get
        {
            // When no instance exists yet, the component is added to the scene object named Main;
            // with no Main object this returns null, so callers must tolerate null.
            if (m_Instance == null)
            {
                GameObject obj = GameObject.Find("Main");
                if (obj != null)
                    m_Instance = obj.AddComponent<GameADManager>();
            }
            return m_Instance;
        }
    }
    private void Awake()
    {
        // Only the first awakened component claims the static slot; a later one stays unregistered
        // but is not destroyed.
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    public bool IncludeAD
    {
        get { return InlandSdkTools.instance.IncludeAD(); }
    }

    public bool IncentiveAd
    {
        get { return InlandSdkTools.instance.ShowState("incentive_ad_2"); }
    }

    public bool HasAwardVideoAD(string eventtype)
    {
        int state = InlandSdkTools.instance.HasAwardVideoAD(eventtype);
        // Only native state codes 3 and 5 count as available; every other code, including 0,
        // returns false.
        return state == 3 || state == 5;
    }

    /// <summary>
    /// 是否正在激励广告中
    /// </summary>
    [SerializeField]
    bool _isopenad = false;
    public bool isOpenAd
    {
        get
        {
            return _isopenad;
        }
        set
        {
            _isopenad = value;
        }
    }
    /// <summary>
    /// 激励广告倒计时
    /// </summary>
    public int AwardADWaitTime
    {
        get
        {
            return MonoSingleton<PlayerData>.Instance.GetCoinAdNeedTime;
        }
    }

    public static event Action eventAwardADCountDown;
    /// <summary>
    /// Waits in real-time seconds, so the tick ignores Time.timeScale; it loops for the component's
    /// lifetime and only decrements and raises the event while the remaining wait is above zero.
    /// </summary>
    IEnumerator AwardADCountDown()
    {
        for (; ; )
        {
            yield return new WaitForSecondsRealtime(1);
            if (AwardADWaitTime > 0)
            {
                MonoSingleton<PlayerData>.Instance.UpdateNeedTime();
                if (eventAwardADCountDown != null)
                    eventAwardADCountDown();
            }
        }
    }



    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
        else
        {
        }
    }

    public bool NoAds()
    {
        // Ads are suppressed once the player's total spend from PurchaserManager reaches
        // NOAD_MONETARY; a total exactly equal to the threshold already counts.
        return PurchaserManager.instance.GetAllMonetary() >= PurchaserManager.NOAD_MONETARY;
    }
    private void OnDisable()
    {
        PurchaserManager.eventUpdateAllMonetary -= Purchaser_eventUpdateBanner;
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable lets any change in total spend re-run
        // UpdateBannerState, hiding the banner as soon as the threshold is crossed.
        PurchaserManager.eventUpdateAllMonetary += Purchaser_eventUpdateBanner;
    }
    private void Purchaser_eventUpdateBanner()
    {
        UpdateBannerState();
    }

    public void Initialize()
    {
        IniAds(true);
        // Each Initialize call starts one more countdown loop alongside any already running.
        StartCoroutine(AwardADCountDown());
    }
    public void IniAds(bool isgdpr)
    {
        if ((Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.IPhonePlayer))
        {
            return;
        }
        isOpenAd = false;
        var types = Enum.GetValues(typeof(AwardAdType));
        // The availability results are discarded; only the native calls made for each AwardAdType
        // name matter here.
        foreach (var type in types)
        {
            HasAwardVideoAD(type.ToString());
        }
    }

    public bool ShowAwardVideo(string eventtype)
    {
        if (!IncludeAD)
            return false;
        getaward = false;
        return InlandSdkTools.instance.ShowAwardVideo(eventtype);
    }

    public event Action<string> eventAwardVideoCallBack;
    public event Action<string> eventAwardVideoClose;
    bool getaward = false;
    public void ShowAwardVideoCallBack(string msg)
    {
        // Reports a native custom event named after the reward type before the subscribers run;
        // for example, msg X gives AD_Finish_X.
        InlandSdkTools.instance.CustomEvent("AD_Finish_" + msg);
        getaward = true;
        if (eventAwardVideoCallBack != null)
        {
            eventAwardVideoCallBack(msg);
        }
    }
    public void ShowAwardVideoFailedCallBack(string msg)
    {
        if (eventAwardVideoClose != null)
        {
            eventAwardVideoClose(msg);
        }
    }
    public bool IsAwardType(string msg)
    {
        return Enum.IsDefined(typeof(AwardAdType), msg);
    }
    public void ShowInterstitial(string eventtype)
    {
        if (!IncludeAD)
            return;
        bool noAds = NoAds();
        if (noAds)
            return;
        InlandSdkTools.instance.ShowInterstitial(eventtype);
    }
    public void ShowInterstitialVideoAd(string eventtype)
    {
        if (!IncludeAD)
            return;
        bool noAds = NoAds();
        if (noAds)
            return;
        Debug.LogError("ShowInterstitialVideoAd");
        InlandSdkTools.instance.ShowInterstitialVideoAd(eventtype);
    }
    public void UpdateBannerState()
    {
        bool noAds = NoAds();
        if (noAds)
            HideBanner();
        else
            ShowBanner();
    }

    public void PlayAwardVideo(string eventtype)
    {
        // In the Windows editor the reward callback fires at once with no ad shown, so reward
        // flows run without the SDK.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            ShowAwardVideoCallBack(eventtype);
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.LogError("这里提示没有网络");
        }

        if (HasAwardVideoAD(eventtype))
        {
            ShowAwardVideo(eventtype);
        }
        else
        {
        }
    }

    public void ADClose(string msg)
    {
        Debug.Log("关闭banner回调");
        // Expects exactly two comma-separated parts, such as BANNER,x; any other count is ignored,
        // and only a first part containing BANNER counts as a banner close.
        string[] para = msg.Split(new char[] { ',' });
        if (para.Length != 2)
            return;
        if (para[0].Contains("BANNER"))
        {
            _bannerCloseCount++;
            Scheduler.Instance.RemoveTimer(ShowBanner);
            Scheduler.Instance.RemoveTimer(HideBanner);

            if (_bannerCloseCount < GameADParammeter.BannerMaxCloseCount)
            {
                // The reopen delay grows with the close count: if the interval were 30 seconds,
                // the second close would wait 60 seconds. At the max count no reopen is scheduled,
                // so the cycle stops.
                Scheduler.Instance.AddTimer(_bannerCloseCount * GameADParammeter.BannerCloseIntervalTime, false, ShowBanner);
                closeAdTime = Time.time;
            }
        }
    }

    #region banner广告方式
    int _bannerCloseCount = 0;
    public int BannerCloseCount
    {
        get { return _bannerCloseCount; }
    }

    float closeAdTime = 0f;
    public void ShowBanner()
    {
        if (!IncludeAD || NoAds())
            return;
        if (_bannerCloseCount >= GameADParammeter.BannerMaxCloseCount)
            return;
        // Blocks shows until the back-off set in ADClose has elapsed; with zero closes the
        // required gap is zero, so this check never blocks.
        if (Time.time - closeAdTime < _bannerCloseCount * GameADParammeter.BannerCloseIntervalTime)
            return;
        InlandSdkTools.instance.ShowBannerAd("main");
        // Each successful show schedules its own hide after BannerShowTime, and that hide
        // schedules the next show.
        Scheduler.Instance.AddTimer(GameADParammeter.BannerShowTime, false, HideBanner);
    }
    /// <summary>
    /// The hide step always schedules the next show; for a no-ads player that ShowBanner call does
    /// nothing, because ShowBanner checks NoAds.
    /// </summary>
    public void HideBanner()
    {
        InlandSdkTools.instance.HideBannerAd();
        Scheduler.Instance.AddTimer(GameADParammeter.BannerIntervalTime, false, ShowBanner);
    }
    #endregion

    private static GameADManager m_Instance = null;
}
