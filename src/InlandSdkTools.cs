/*
 * Bridges C# to the Android activity through Unity's JNI helpers. Every outgoing method first
 * calls IniAnroid, which caches the current activity, then invokes a Java method on it by name and
 * returns that method's result where there is one. The calls cover analytics events, payments, ad
 * display and availability, native ads, market, sharing and clipboard actions. Incoming calls
 * arrive on the public callback methods, which pass the message on to PurchaserManager or
 * GameADManager. The component is a singleton that is found in the scene or created on first use
 * under the Main object.
 */
using System;
using UnityEngine;

public class InlandSdkTools :  MonoBehaviour
{
    public static InlandSdkTools instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Prefers an existing component anywhere in the loaded scenes before creating a
                // new one.
                m_Instance = FindObjectOfType(typeof(InlandSdkTools)) as InlandSdkTools;

                // 如果场景上还没有,则生成一个新对象.
                if (m_Instance == null && GameObject.Find("Main") != null)
                {
                    // A new object is made only when Main exists; it is parented under Main and
                    // given the fixed name InlandSdk. With no Main object and no existing
                    // component, the getter returns null.
                    m_Instance = new GameObject(typeof(InlandSdkTools).ToString(), typeof(InlandSdkTools)).GetComponent<InlandSdkTools>();
                    m_Instance.transform.parent = GameObject.Find("Main").transform;
                    m_Instance.gameObject.name = "InlandSdk";
                }
            }
            return m_Instance;
        }
    }
    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }
    private AndroidJavaClass jc = null;
    private AndroidJavaObject jo=null;
    /// <summary>
    /// Holds the last time fetched by GetStandardTime; it keeps its default value until that method
    /// runs.
    /// </summary>
    private DateTime  curdateTime;
    public bool IsGotoMarket;
    private void IniAnroid()
    {
        // Only jo is checked, so once the activity object is fetched, every later call on this
        // component reuses it without another Java lookup.
        if (jo == null)
        {
            // UnityPlayer.currentActivity is Unity's standard handle to the running Android
            // activity.
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
    #region 统计接口

    //服务器 上报关卡开始
    public void LevelStart(string modelname)
    {
        // Start, fail and finish all prefix the name the same way; for example, 3 becomes level_3.
        string levelname = string.Format("level_{0}" , modelname);
        IniAnroid();
        jo.Call("startLevel", levelname);
    }
    //服务器 上报关卡失败
    public void LevelFail(string modelname)
    {
        string levelname = string.Format("level_{0}" , modelname);
        IniAnroid();
        jo.Call("failLevel", levelname);
    }
    //服务器 上报关卡通过
    public void LevelFinish(string modelname)
    {
        string levelname = string.Format("level_{0}" , modelname);
        IniAnroid();
        jo.Call("finishLevel", levelname);
    }
    /// <summary>
    /// 根据类型解锁新物品的通知。
    /// </summary>
    /// <param name="segment">物品类型</param>
    /// <param name="stageId">id</param>
    public void OnUnlockStage(string segment, int stageId)
    {
        IniAnroid();
        jo.Call("onUnlockStage", segment, stageId);
    }
    /// <summary>
    /// 打开APP时调用，更新玩家等级和vip等级
    /// </summary>
    /// <param name="level"></param>
    /// <param name="vip"></param>
    public void SavePlayerInfo(int level, int vip)
    {
        IniAnroid();
        jo.Call("savePlayerInfo", level, vip);
    }
    //支付 
    public void Pay(double money, string productId,int num,double coin)
    {
        IniAnroid();
        // Four values cross to the native pay3 method in this order; the Java method's signature
        // must match the argument types double, string, int and double for the call to resolve.
        jo.Call("pay3", money, productId, num, coin);
    }
    /// <summary>
    /// 统计事件
    /// </summary>
    /// <param name="eventid"></param>
    public void CustomEvent(string eventid)
    {
        IniAnroid();
        jo.Call("CustomEvent", eventid);
    }
    /// <summary>
    /// 统计事件
    /// </summary>
    /// <param name="eventid">eventid</param>
    /// <param name="key">key</param>
    /// <param name="val">val</param>
    public void CustomEventMap(string eventid, string key, string val)
    {
        IniAnroid();
        // Sends one key-value pair; for several pairs, CustomEventMapString takes them packed into
        // one string.
        jo.Call("CustomEventMap", eventid, key, val);
    }
    /// <summary>
    /// 统计事件
    /// </summary>
    /// <param name="eventid">eventid</param>
    /// <param name="val_str">类似 k1=v1|k2=v2 </param>
    public void CustomEventMapString(string eventid, string val_str)
    {
        IniAnroid();
        jo.Call("CustomEventMapString", eventid, val_str);
    }
    /// <summary>
    /// 统计事件 如果为空白可以设置为""
    /// </summary>
    /// <param name="eventid">eventid</param>
    /// <param name="val_str">类似 k1=v1|k2=v2 还可参考CustomEventMap(object...,string/int/long/float/double/short)</param>
    /// <param name="val_int">类似 k1=v1|k2=v2 还可参考CustomEventMap(object...,string/int/long/float/double/short)</param>
    /// <param name="val_long">类似 k1=v1|k2=v2 还可参考CustomEventMap(object...,string/int/long/float/double/short)</param>
    /// <param name="val_float">类似 k1=v1|k2=v2 还可参考CustomEventMap(object...,string/int/long/float/double/short)</param>
    /// <param name="val_double">类似 k1=v1|k2=v2 还可参考CustomEventMap(object...,string/int/long/float/double/short)</param>
    /// <param name="val_short">类似 k1=v1|k2=v2 还可参考CustomEventMap(object...,string/int/long/float/double/short)</param>
    public void CustomEventObject(string eventid, string val_str="", string val_int="", string val_long="", string val_float="", string val_double="", string val_short="")
    {
        IniAnroid();
        // All seven values go across as strings, and any left unset are the default empty string.
        jo.Call("CustomEventObject", eventid, val_str, val_int, val_long, val_float, val_double, val_short);
    }

    public void sendGamingInfo(int type,long value)
    {
        IniAnroid();
        jo.Call("sendGamingInfo", type, value);
    }
    public void GetStandardTime()
    {
        IniAnroid();
         // The native side returns milliseconds since the Unix epoch, which are converted below
         // and stored in curdateTime.
         long time= jo.Call<long>("getStandardTime");
        curdateTime=MillisecondsToDateTime(time);
    }
    public DateTime NowTime
    {
        get
        {
            return DateTime.Now;
        }
    }
    ulong GetSecondsSince1970(DateTime dt)
    {
        // The ulong cast drops fractional seconds, and any exception leaves the result at 0.
        ulong key = 0;
        try
        {
            DateTime dtStart = new DateTime(1970, 1, 1);
            TimeSpan toNow = new TimeSpan(dt.Ticks - dtStart.Ticks);
            key = (ulong)toNow.TotalSeconds;
        }
        catch (Exception)
        {
        }
        return key;
    }
    DateTime MillisecondsToDateTime(long dtVal)
    {
        // The result has an unspecified DateTimeKind; for example, 86,400,000 ms gives exactly one
        // day after the epoch start.
        DateTime dt = new DateTime(1970, 1, 1);
        dt= dt.AddMilliseconds(dtVal);
        return dt;
    }

    /// <summary>
    /// 获取总支付金额
    /// </summary>
    public float GetPayAmount()
    {
        IniAnroid();
        // The total arrives as a Java float, so the native method must return a float for
        // Call<float> to resolve.
        return jo.Call<float>("getPayAmount");
    }
    // 获取无广告成功支付金额
    public float GetNoAdAmount()
    {
        IniAnroid();
        return jo.Call<float>("getNoAdAmount");
    }
    #endregion
    public void ExitSDK()
    {
        IniAnroid();
        jo.Call("exit");
    }
    public void GotoMarket()
    {
        // The flag is set before the native call and cleared only by GotoMarketCallBack, so it
        // stays true until the native side reports back.
        IsGotoMarket = true;
        IniAnroid();
        jo.Call("gotoMarket");
    }
    public void GameFourum()
    {
        IniAnroid();
        jo.Call("gameForum");
    }
    public void Share(string appname)
    {
        IniAnroid();
        jo.Call("share", appname);
    }
    public void CallPhone(string phonenumber)
    {
        IniAnroid();
        jo.Call("callPhone", phonenumber);
    }
    public bool CopyContent(string content)
    {
        IniAnroid();
       return jo.Call<bool>("copyContent", content);
    }
    public bool skipQQChat(string number)
    {
        IniAnroid();
        return jo.Call<bool>("skipQQChat", number);
    }
    public bool joinQQGroup(string qqgroup)
    {
        IniAnroid();
        jo.Call("joinQQGroup", qqgroup);
        return false;
    }
    public string GetSDKVersion()
    {
        IniAnroid();
        return jo.Call<string>("GetSDKVersion");
    }
    ///是否已经开启广告
    public bool IncludeAD()
    {
        IniAnroid();
        // GameADManager reads this on every ad request, so each check is a fresh native call with
        // no caching.
        return jo.Call<bool>("includeAD");
    }
    public int HasAwardVideoAD(string eventtype)
    {
        IniAnroid();
        // Returns the raw native state code; GameADManager maps it to a bool.
        return jo.Call<int>("hasAwardVideoAD", eventtype);
    }
    public bool ShowState(string key)
    {
        IniAnroid();
        // The key names a native switch, such as incentive_ad_2 asked by GameADManager; the answer
        // is read fresh on each call.
        return jo.Call<bool>("showState", key);
    }
    public bool ShowLogin()
    {
        IniAnroid();
        return jo.Call<bool>("showLogin");
    }
    public bool ShowBuy()
    {
        IniAnroid();
        return jo.Call<bool>("showBuy");
    }
    /// <summary>
    /// 切换市场审查
    /// </summary>
    public bool ShowMarket()
    {
        IniAnroid();
        return jo.Call<bool>("showMarket");
    }
    public bool ShowAdTip()
    {
        IniAnroid();
        return jo.Call<bool>("showADTip");
    }
    public void UseCDKEY(string code)
    {
        IniAnroid();
        jo.Call("useCDKEY", code);
    }
    public void BuyProduct(Product product)
    {
        IniAnroid();
        // The price is cast to int before the call, so if it is fractional the fraction is
        // dropped; for example, 6.5 becomes 6.
        jo.Call("pay", (int)product.price, product.productId, product.productName, product.productDesc);
    }
    public void CheckPay()
    {
        IniAnroid();
        jo.Call("checkPay");
    }
    /// <summary>
    /// 显示banner广告
    /// </summary>
    /// <param name="isbottom">true bannder广告显示在底部，false  bannder广告显示在顶部</param>
    public void ShowBannerAd(string eventtype="main", bool isbottom = true)
    {
        IniAnroid();
        // isbottom chooses between two separate native methods for the top and bottom positions.
        if (isbottom)
            jo.Call("openBannerADBottom");
        else
            jo.Call("openBannerADTop");
     }
    /// <summary>
    /// 管理Banner 广告隐藏
    /// </summary>
    public void HideBannerAd()
    {
        IniAnroid();
        jo.Call("closeBannerAD");
    }
    public bool ShowAwardVideo(string eventtype)
    {
        IniAnroid();
        // The bool is the native answer to the open request, and GameADManager passes it back to
        // its own caller.
        return jo.Call<bool>("openAwardVideoAD", eventtype);
    }
    public void ShowInterstitial(string eventtype)
    {
        IniAnroid();
        jo.Call("openInterstitialAD", eventtype);
    }
    public void ShowInterstitialVideoAd(string eventtype)
    {
        IniAnroid();
        jo.Call("showInterstitialVideoAd", eventtype);
    }
    /// <summary>
    /// 判断Native广告是否加载成功
    /// </summary>
    /// <param name="eventtype">广告的placeid</param>
    public bool HasNative(string eventtype)
    {
        IniAnroid();
        return jo.Call<bool>("hasNative", eventtype);
    }
    /// <summary>
    /// 从sdk显示native广告
    /// </summary>
    /// <param name="eventType">广告的placeid</param>
    /// <param name="x">展示的坐标</param>
    /// <param name="y">展示的坐标</param>
    public void ShowNativeAd(string eventType, int x, int y, int w, int h)
    {
        IniAnroid();
        // Position and size go across as four ints in the order x, y, w, h.
        jo.Call("showNativeAd", eventType, x, y, w, h);
    }
    public void HideNativeAd()
    {
        IniAnroid();
        jo.Call("hideNativeAd");
    }
    public void CloseNativeAd()
    {
        IniAnroid();
        jo.Call("closeNativeAd");
    }
    public void SetNativeAdSize(int width, int height)
    {
        IniAnroid();
        jo.Call("setNativeAdSize", width, height);
    }
    #region  回调函数
    private static InlandSdkTools m_Instance = null;
    /// <summary>
    /// 支付结果校验
    /// </summary>
    /// <param name="productId"></param>
    public void CheckPayCallBack(string productId)
    {
        // Callbacks in this region forward their string to the matching manager singleton; the
        // only state they touch is IsGotoMarket.
        PurchaserManager.instance.CheckPayCallBack(productId);
    }
    /// <summary>
    /// 支付完成调用
    /// </summary>
    /// <param name="productId"></param>
    public void OnPurchaseSuccess(string productId)
    {
        PurchaserManager.instance.OnPurchaseSuccess(productId);
    }
    public void OnPurchaseFailed(string msg)
    {
        // Failure messages are forwarded as received, and PurchaserManager interprets them.
        PurchaserManager.instance.OnPurchaseFailed(msg);
    }

    /// <summary>
    /// 看完奖励视频后返回.
    /// </summary>
    public void ShowAwardVideoCallBack(string msg)
    {
        // GameADManager.instance may add that component to Main if it does not exist yet, so a
        // reward callback can create it.
        GameADManager.instance.ShowAwardVideoCallBack(msg);
    }
    public void ShowAwardVideoFailedCallBack(string msg)
    {
        GameADManager.instance.ShowAwardVideoFailedCallBack(msg);
    }


    [Obsolete]
    public void AwardVideoClose(string msg)
    {
     

    }
    /// <summary>
    /// 兑换得到物品返回
    /// </summary>
    /// <param name="productId"></param>
    public void UseRedemptionSuccess(string productId)
    {
        PurchaserManager.instance.UseRedemptionSuccess(productId);
    }
    /// <summary>
    /// 兑换失败返回
    /// </summary>
    /// <param name="msg"></param>
    public void UseRedemptionFailed(string msg)
    {
        PurchaserManager.instance.UseRedemptionFailed(msg);
    }

    /// <summary>
    /// 点击五星好评前往
    /// </summary>
    public void GotoMarketCallBack(string productId)
    {
        // Clears the flag set in GotoMarket.
        IsGotoMarket = false;
    }
    /// <summary>
    /// 关闭banner广告时调用
    /// </summary>
    /// <param name="msg"></param>
    public void ADClose(string msg)
    {
        // The banner close message is passed on unparsed; GameADManager splits it and applies the
        // back-off.
        GameADManager.instance.ADClose(msg);
    }
    #endregion
}
