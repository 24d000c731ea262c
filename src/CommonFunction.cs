/*
 * Static helpers for a Unity game. They clone a GameObject under a parent and reset its local
 * transform, and look up a constant string by id in a Chinese or default config table. They also
 * add a language suffix to sprite names and open an app's store page on Android, falling back to a
 * browser. The methods share no state and can be called in any order.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class CommonFunction
{

    #region 实例化
    /// <summary>
    /// 实例化对象-如果原对象是隐藏状态则无法实例化
    /// </summary>
    public static T InstantiateObject<T>(GameObject source, Transform parent) where T : Component
    {
        // The clone is created at the scene root, and SetParent keeps its world pose, so the three
        // resets below are what place it at the parent's origin with no rotation and unit scale.
        GameObject obj = GameObject.Instantiate(source);

        if (parent != null)
        {
            obj.transform.SetParent(parent);
        }

        // These resets also run when parent is null; the local values are then world values.
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;

        // If the clone has no T, one is added, so a prefab that lacks the component still gives
        // the caller an instance of it.
        T t = obj.GetComponent<T>();

        if (t == null)
        {
            t = obj.AddComponent<T>();
        }

        return t;
    }

    /// <summary>
    /// 实例化GameObject-使用后需要手动销毁
    /// </summary>
    public static GameObject InstantiateGameObject(GameObject prefab, Transform parent)
    {

        if (prefab == null)
        {
            return null;
        }

        GameObject gameObject = GameObject.Instantiate(prefab);

        // The clone takes the parent's layer and is placed only when a parent is given; with a
        // null parent it keeps the prefab's layer and pose. Scale is copied from the prefab here,
        // unlike InstantiateObject, which forces unit scale.
        if (gameObject != null && parent != null)
        {
            gameObject.layer = parent.gameObject.layer;
            gameObject.transform.SetParent(parent);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localRotation = Quaternion.identity;
            gameObject.transform.localScale = prefab.transform.localScale;
        }

        return gameObject;
    }
    #endregion


    /// <summary>
    /// 读取指定语言和id的字符串
    /// </summary>
    public static string GetConstString(uint id, EAppLanguage language = EAppLanguage.English)
    {
        string constStr = string.Empty;

        // Only Chinese reads the CN table; English and every other language value fall through to
        // the default table. An unknown id gives an empty string, not null.
        switch (language)
        {
            case EAppLanguage.Chinese:
                ConstStringDataCN data = ConfigManager.Instance.ConstStringDataCN.GetData(id);
                if (data != null)
                {
                    constStr = data.Content;
                }
                break;
            default:
                ConstStringData data1 = ConfigManager.Instance.ConstStringData.GetData(id);
                if (data1 != null)
                {
                    constStr = data1.Content;
                }
                break;
        }

        return constStr;
    }

    /// <summary>
    /// 获取带语言类型的图片名称
    /// </summary>
    public static string GetSpriteNameByType(string name, EAppLanguage language = EAppLanguage.English)
    {
        string spriteName = string.Empty;

        // Chinese appends "_CN", so "btn_start" becomes "btn_start_CN"; English and every other
        // value return the name unchanged.
        switch (language)
        {
            case EAppLanguage.Chinese:
                spriteName = name + "_CN";
                break;
            case EAppLanguage.English:
                spriteName = name;
                break;
            default:
                spriteName = name;
                break;
        }

        return spriteName;
    }

    public static void OpenAPPinMarket(string appid)
    {
        // Uses Unity's Java bridge to get the current Android activity and build an ACTION_VIEW
        // intent for a market: URI carrying the app id.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        //这个是要跳转到的网址  
        AndroidJavaObject jo = new AndroidJavaObject("java.lang.String", "market://details?id=" + appid);
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<AndroidJavaObject>("ACTION_VIEW"), uriClass.CallStatic<AndroidJavaObject>("parse", jo));
        // Only startActivity is inside the try. If it throws, for example because no app handles
        // market links, the Google Play web page for the same id is opened instead.
        try
        {
            currentActivity.Call("startActivity", intentObject);
        }
        catch
        {
            string url = "https://play.google.com/store/apps/details?id=" + appid;
            Application.OpenURL(url);
        }
    }
}
