/*
 * Runs the game's session-wide flow. On start it picks a quality level from the device's CPU and
 * memory, loads saved data and config, and initializes UI, messaging, sound, ads and purchases. It
 * then spawns the player's skin and a random background. Each frame it runs the scheduler, ends
 * the collect combo after a second without pickups, shows an interstitial after an idle spell, and
 * forwards pointer positions to the UI. Level pass and fail callbacks count towards ads and move
 * levels on, and the award-video callback grants capped daily coins or re-prepares the level.
 */
using UnityEngine;

public class MyGameManager : MonoSingleton<MyGameManager> {
  /// <summary>
  /// Combo counter for coin pickups, clamped to GameData's maximum; after a reset to 1 the next
  /// pickup makes it 2, so the sound played is "CollectItem2".
  /// </summary>
  private int continousCollectNum;
  private float lastCollectTime;
  private bool isBestScore;

  private const string CollectSoundPathPre = "CollectItem";
  private GameObject currentSkinGo;
  private const string SkinPrefabFolderPath = "balls/";

  //game ad data
  private int passLevelCount;
  private int failLevelCount;
  private int freeCoinCount;
  /// <summary>
  /// Rewards taken in the current day; it lives only in this field, so a restart starts it from
  /// zero.
  /// </summary>
  private int freeCoinCountInDay;
  private const int MaxFreeCoinTimesOneDay = 10;

  private int currentBGID;

  //no action data
  private float lastActionTime;

  private void Awake() {
    DontDestroyOnLoad(gameObject);
    // UIRoot is looked up at the scene root and kept across scene loads together with the manager.
    DontDestroyOnLoad(GameObject.Find("/UIRoot"));
  }

  private void Start() {
    Application.targetFrameRate = 60;
    // Only devices rated 1 (CPU under 1200 MHz) get quality level 0; all others get level 1.
    if(CheckAndroidDeviceLevel() == 1) {
      QualitySettings.SetQualityLevel(0, true);
    } else {
      QualitySettings.SetQualityLevel(1, true);
    }

    // CreatePlayerGO reads the skin index from PlayerData, so data and config must be loaded
    // before it runs.
    MonoSingleton<PlayerData>.Instance.LoadData();
    Singleton<ConfigManager>.Instance.LoadConfig();
    Singleton<UIManager>.Instance.Initialize();
    Singleton<MessageCenter>.Instance.Initialize();
    MonoSingleton<SoundManager>.Instance.Initialize();

    lastCollectTime = Time.time;
    CreatePlayerGO();
    MonoSingleton<PlayerData>.Instance.CurrentLanguage = EAppLanguage.Chinese;
    Singleton<UIManager>.Instance.ShowGameUI("MainUI");

    GameADManager.instance.Initialize();
    PurchaserManager.instance.Initialize();
    GameADManager.instance.UpdateBannerState();

    // Subscribed after the ad manager is initialized; free-coin and level-cut rewards arrive
    // through this handler.
    GameADManager.instance.eventAwardVideoCallBack += GameADManager_eventAwardVideoCallBack;
    lastActionTime = Time.time;
    // The integer Random.Range excludes its upper bound, so the index runs from 0 to Length - 1.
    currentBGID = Random.Range(0, MonoSingleton<GameData>.Instance.BGPrefabs.Length);
    SwitchBG(currentBGID);
  }

  private void Update() {
    Scheduler.Instance.Update();
    if (Input.GetKeyUp(KeyCode.Escape)) {
      InlandSdkTools.instance.ExitSDK();
    }
    if (Time.time - lastCollectTime > 1f) {
      continousCollectNum = 1;
    }

    //no action
    if (Time.time - lastActionTime > GameADParammeter.NoActionTime) {
      lastActionTime = Time.time;
      GameADManager.instance.ShowInterstitial(InterstitialAdType.noaction.ToString());
    }

    // On the press frame both GetMouseButtonDown and GetMouseButton are true, so the tip is sent
    // twice; a release sends mode 0 with fixed coordinates.
    if (Input.GetMouseButtonDown(0)) {
      lastActionTime = Time.time;
      Singleton<MessageCenter>.Instance.SendNotification(UINotificationDefine.UICommonOpertionTip, 1, Input.mousePosition.x, Input.mousePosition.y);
    }
    if (Input.GetMouseButton(0)) {
      lastActionTime = Time.time;
      Singleton<MessageCenter>.Instance.SendNotification(UINotificationDefine.UICommonOpertionTip, 1, Input.mousePosition.x, Input.mousePosition.y);
    }
    if (Input.GetMouseButtonUp(0)) {
      lastActionTime = Time.time;
      Singleton<MessageCenter>.Instance.SendNotification(UINotificationDefine.UICommonOpertionTip, 0, 1f, 1f);
    }
  }

  public void ReloadGameSkin() {
    if (currentSkinGo != null) {
      // The old skin is destroyed first so only one skin instance exists.
      Destroy(currentSkinGo);
    }

    CreatePlayerGO();
  }

  private void CreatePlayerGO() {
    var currentIndex = MonoSingleton<PlayerData>.Instance.GetCurrentSkinIndex();
    var rawSkinName = MonoSingleton<SkinManager>.Instance.GetSkiPrefabPath((uint)currentIndex);
    if (rawSkinName != null) {
      try {
        // A missing prefab makes the cast yield null and Instantiate throw, which is caught and
        // logged, leaving no skin.
        var asset = Resources.Load(SkinPrefabFolderPath + rawSkinName) as GameObject;
        currentSkinGo = GameObject.Instantiate(asset);
      } catch (System.Exception exce) {
        Debug.LogError("Load Skin Prefab Failed . " + exce);
      }
    }
  }

  //Game Ad Callback
  public void OnLevelPassed() {
    InlandSdkTools.instance.LevelFinish(MonoSingleton<PlayerData>.Instance.CurrentEnterLv.ToString());
    continousCollectNum = 1;
    passLevelCount++;

    // The pass ad and the background change are gated by the level number, not by passLevelCount.
    // They fire on levels 10, 20, 30 and so on.
    if (MonoSingleton<PlayerData>.Instance.CurrentEnterLv % GameADParammeter.PassLevelADCount == 0) {

      Debug.Log("Show PAss Ad now");
      passLevelCount = 0;
      GameADManager.instance.ShowInterstitialVideoAd(InterstitialVideoAdType.success.ToString());

      //switch bg
      var bgNum = MonoSingleton<GameData>.Instance.BGPrefabs.Length;
      // Adding 1 to bgNum - 1 before the modulo always lands on a different background when
      // several exist; for example, with 4 backgrounds, current 3 plus 2 gives 1.
      currentBGID = (currentBGID + Random.Range(1, bgNum)) % bgNum;
      SwitchBG(currentBGID);
    }
    // The SDK report and the ad check use the level just finished, and PrepareLevel gets the new
    // level after NextLevel.
    MonoSingleton<PlayerData>.Instance.NextLevel();
    MonoSingleton<PlayerControll>.Instance.PrepareLevel(MonoSingleton<PlayerData>.Instance.CurrentEnterLv);
  }

  public void OnLevelFailed() {
    InlandSdkTools.instance.LevelFail(MonoSingleton<PlayerData>.Instance.CurrentEnterLv.ToString());
    continousCollectNum = 1;
    failLevelCount++;
    // A failure ad plays once every FailLevelADCount failures, and the counter restarts after each
    // one.
    if (failLevelCount >= GameADParammeter.FailLevelADCount) {
      failLevelCount = 0;
      //interstitial ad failed
      GameADManager.instance.ShowInterstitialVideoAd(InterstitialVideoAdType.failed.ToString());
    }
    MonoSingleton<SoundManager>.Instance.PlaySound("defeat");
    Singleton<UIManager>.Instance.ShowGameUI("FailUI");
  }

  public void GameADManager_eventAwardVideoCallBack(string msg) {
    if (msg == AwardAdType.free.ToString()) {
      //Handle the free coin logic
      if (CanGetFreeCoin()) {
        // The last free coin time is read before it is stamped, so a full day since the last
        // reward restarts the day's count at 1.
        var now = System.DateTime.Now;
        var last = MonoSingleton<PlayerData>.Instance.GetLastFreeCoinTime();
        MonoSingleton<PlayerData>.Instance.UpdateLastFreeCoinTime();
        var sub = now.Subtract(last);
        Debug.Log(" sub is " + sub);
        // Days counts whole 24-hour spans, so a reward 23 hours after the last still adds to the
        // same day's count.
        if (sub.Days > 0) {
          freeCoinCountInDay = 1;
        } else {
          freeCoinCountInDay++;
        }
        var freeNum = GetBonusFreeNum();
        MonoSingleton<PlayerData>.Instance.AddCoin(freeNum);
        Singleton<MessageCenter>.Instance.SendNotification(UINotificationDefine.UIRefreshCoin, freeNum);
      }
    } else if (msg == AwardAdType.cut.ToString()) {
      // A "cut" reward re-prepares the current level without advancing it.
      MonoSingleton<PlayerControll>.Instance.PrepareLevel(MonoSingleton<PlayerData>.Instance.CurrentEnterLv);
    }
  }

  /// <summary>
  /// True when a full day has passed since the last reward, or when fewer than 10 were taken; at 10
  /// within the same day it returns false.
  /// </summary>
  public bool CanGetFreeCoin() {
    var now = System.DateTime.Now;
    var last = MonoSingleton<PlayerData>.Instance.GetLastFreeCoinTime();
    var sub = now.Subtract(last);
    if (sub.Days > 0) {
      return true;
    }
    if (freeCoinCountInDay < MaxFreeCoinTimesOneDay) {
      return true;
    }
    return false;
  }

  public int GetBonusFreeNum() {
    return 300;
  }


  public int GetContinousCollectNum() {
    return continousCollectNum;
  }

  public void OnGetCoinInGame() {
    continousCollectNum++;
    if (continousCollectNum > MonoSingleton<GameData>.Instance.MAX_CONTINOUS_NUM) {
      continousCollectNum = MonoSingleton<GameData>.Instance.MAX_CONTINOUS_NUM;
    }

    lastCollectTime = Time.time;
    MonoSingleton<SoundManager>.Instance.PlaySound(CollectSoundPathPre + continousCollectNum);
  }

  public void OnBestScore() {
    // The notification goes out only on the first best score until ResetBestScore clears the flag.
    if (!isBestScore)
      Singleton<MessageCenter>.Instance.SendNotification(4865u);
    isBestScore = true;
  }

  public void ResetBestScore() {
    isBestScore = false;
  }

  public bool IsBestScore() {
    return isBestScore;
  }

  public void SwitchBG(int bgID) {
    // Backgrounds are swapped only on devices rated 3; others keep whatever is under BGRoot.
    if (CheckAndroidDeviceLevel() < 3) {
      return;
    }

    try {
      if (bgID < MonoSingleton<GameData>.Instance.BGPrefabs.Length) {
        if (MonoSingleton<GameData>.Instance.BGRoot.transform.childCount > 0) {
          // Only the first child is destroyed, because BGRoot is expected to hold one background.
          Destroy(MonoSingleton<GameData>.Instance.BGRoot.transform.GetChild(0).gameObject);
        }

        var go = GameObject.Instantiate(MonoSingleton<GameData>.Instance.BGPrefabs[bgID]);
        go.transform.parent = MonoSingleton<GameData>.Instance.BGRoot.transform;
      }
    } catch (System.Exception exce) {
      Debug.LogError("fatal error " + exce);
    }
  }

  /// <summary>
  /// The frequency is in MHz and the memory in MB; for example, 1800 MHz with 8 GB falls through
  /// both checks and rates 2.
  /// </summary>
  public int CheckAndroidDeviceLevel() {
    var processMaxFrequency = SystemInfo.processorFrequency;
    var systemMemorySize = SystemInfo.systemMemorySize;
    if (processMaxFrequency < 1200) {
      return 1;
    } else if (processMaxFrequency > 2000 && systemMemorySize >= 4096) {
      return 3;
    } else {
      return 2;
    }
  }
}
