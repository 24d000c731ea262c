/*
 * Keeps coins, level, best score, chosen skin, vibrate setting and the two coin timers under fixed
 * PlayerPrefs keys and saves after every write, so reads always go straight to PlayerPrefs. Only
 * the skin collect map is held in memory: GetCollectStatus loads it lazily, and LoadData drops it
 * and loads it again. Spending coins notifies the coin labels through MessageCenter, while adding
 * coins does not.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's progress. Everything but the language is kept in PlayerPrefs, so it survives a
/// restart; the collect status goes through Serialization and JsonUtility.
/// </summary>
public class PlayerData : MonoSingleton<PlayerData>
{
    private const string KEY_COIN = "Coin";
    private const string KEY_LEVEL = "CurrentEnterLv";
    private const string KEY_BEST_SCORE = "BestScore";
    private const string KEY_SKIN = "CurrentSkinIndex";
    private const string KEY_COLLECT = "CollectStatus";
    private const string KEY_VIBRATE = "Vibrate";
    private const string KEY_FREE_COIN_TIME = "LastFreeCoinTime";
    private const string KEY_COIN_AD_TIME = "CoinAdNeedTime";

    // skin id -> status, 0 locked, above 0 collected.
    private Dictionary<int, int> collectStatus;

    public EAppLanguage CurrentLanguage { get; set; }

    public void LoadData()
    {
        // Clearing the cache forces a fresh read, and that read also makes sure skin 0 is recorded
        // as owned.
        collectStatus = null;
        GetCollectStatus();
    }

    #region coin
    public int GetCoin()
    {
        return PlayerPrefs.GetInt(KEY_COIN, 0);
    }

    public void AddCoin(int num)
    {
        // num may be negative, and unlike UseCoin this sends no UIRefreshCoin.
        SetInt(KEY_COIN, GetCoin() + num);
    }

    /// <summary>
    /// Pays price when the balance covers it, then tells the coin labels; false when short.
    /// </summary>
    public bool UseCoin(int price)
    {
        // A price equal to the balance is allowed: a balance of 50 and a price of 50 leave 0.
        if (price > GetCoin())
        {
            return false;
        }
        SetInt(KEY_COIN, GetCoin() - price);
        // The content is the negated price, so spending 50 sends -50.
        Singleton<MessageCenter>.Instance.SendNotification(UINotificationDefine.UIRefreshCoin, -price);
        return true;
    }

    /// <summary>
    /// Seconds left before the coin video is offered again; UpdateNeedTime counts it down.
    /// </summary>
    public int GetCoinAdNeedTime
    {
        get { return PlayerPrefs.GetInt(KEY_COIN_AD_TIME, 0); }
    }

    public void UpdateNeedTime()
    {
        // Takes one off per call and stops at 0.
        if (GetCoinAdNeedTime > 0)
        {
            SetInt(KEY_COIN_AD_TIME, GetCoinAdNeedTime - 1);
        }
    }

    public DateTime GetLastFreeCoinTime()
    {
        long ticks;
        // The time is stored as a string of DateTime ticks; a missing or unparsable value falls
        // through to MinValue.
        if (long.TryParse(PlayerPrefs.GetString(KEY_FREE_COIN_TIME, string.Empty), out ticks))
        {
            return new DateTime(ticks);
        }
        // Never stamped: long ago, so a new player can take free coins.
        return DateTime.MinValue;
    }

    public void UpdateLastFreeCoinTime()
    {
        // Stamps local time from DateTime.Now, not UTC.
        PlayerPrefs.SetString(KEY_FREE_COIN_TIME, DateTime.Now.Ticks.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region level & score
    public int CurrentEnterLv
    {
        // A new player starts at level 1.
        get { return PlayerPrefs.GetInt(KEY_LEVEL, 1); }
    }

    public void NextLevel()
    {
        SetInt(KEY_LEVEL, CurrentEnterLv + 1);
    }

    public void DebugSwithLevel(int level)
    {
        // Levels below 1 are raised to 1, so 0 and -3 both store 1.
        SetInt(KEY_LEVEL, Mathf.Max(1, level));
    }

    public int GetBestScore()
    {
        return PlayerPrefs.GetInt(KEY_BEST_SCORE, 0);
    }

    public void SetBestScore(int score)
    {
        // Only raises the stored best; an equal or lower score changes nothing.
        if (score > GetBestScore())
        {
            SetInt(KEY_BEST_SCORE, score);
        }
    }
    #endregion

    #region skin
    public int GetCurrentSkinIndex()
    {
        return PlayerPrefs.GetInt(KEY_SKIN, 0);
    }

    public void SetCurrentSkinIndex(int index)
    {
        SetInt(KEY_SKIN, index);
    }

    public int GetCollectStatus(uint id)
    {
        int status;
        // An id with no entry reads as 0, which means locked.
        return GetCollectStatus().TryGetValue((int)id, out status) ? status : 0;
    }

    public Dictionary<int, int> GetCollectStatus()
    {
        if (collectStatus == null)
        {
            string json = PlayerPrefs.GetString(KEY_COLLECT, string.Empty);
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    // Goes through the Serialization wrapper because JsonUtility cannot serialize
                    // a Dictionary directly.
                    collectStatus = JsonUtility.FromJson<Serialization<int, int>>(json).ToDictionary();
                }
                catch (Exception e)
                {
                    // After a parse failure the empty map below replaces the bad value, and
                    // because it lacks skin 0 it is saved over the stored string at once.
                    Debug.LogError("bad collect status " + e.Message);
                }
            }
            if (collectStatus == null)
            {
                collectStatus = new Dictionary<int, int>();
            }
            // The first skin is owned from the start.
            if (!collectStatus.ContainsKey(0))
            {
                // The first read for a new player writes {0: 1} to PlayerPrefs straight away.
                collectStatus[0] = 1;
                SaveCollectStatus();
            }
        }
        return collectStatus;
    }

    public void ChangeCollectStatus(int id, int status)
    {
        // Goes through GetCollectStatus so the cache is loaded before it is changed; the whole map
        // is saved again on each change.
        GetCollectStatus()[id] = status;
        SaveCollectStatus();
    }

    private void SaveCollectStatus()
    {
        PlayerPrefs.SetString(KEY_COLLECT, JsonUtility.ToJson(new Serialization<int, int>(collectStatus)));
        PlayerPrefs.Save();
    }
    #endregion

    public VibrateState GetVibrate()
    {
        // Vibration counts as on until the player sets it.
        return (VibrateState)PlayerPrefs.GetInt(KEY_VIBRATE, (int)VibrateState.VibrateOn);
    }

    public void SetVibrateValue(VibrateState state)
    {
        SetInt(KEY_VIBRATE, (int)state);
    }

    private static void SetInt(string key, int value)
    {
        // Saves at once rather than waiting for PlayerPrefs to save when the application quits.
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
