/*
 * Skin store screen with a random reveal effect. On Buy, a repeating 0.4 s timer pulses one
 * randomly chosen uncollected skin per tick and drops it from leftIndexList. The tick after the
 * list empties marks the last pulsed skin as collected in PlayerData, rebuilds the list, stops the
 * timer and refreshes the icons. UpdateItemShow swaps in the real sprite for collected skins and
 * records them in unLockIndexList. Only those skins can then be picked, which moves the border and
 * reloads the game skin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class StoreUI : StoreUIBase {
    public const string NAME = "StoreUI";
    /// <summary>
    /// Indices of skins still uncollected in the current reveal round. Each tick shrinks it by one.
    /// </summary>
    private List<int> leftIndexList = new List<int>();
	private Dictionary<int, int> unLockIndexList = new Dictionary<int, int>();
	/// <summary>
	/// Index of the final skin pulsed in a round, which becomes the unlocked one.
	/// </summary>
	private int lastIndexCache = 0;

    protected override void OnInitialize(Transform uiRoot) {
        base.OnInitialize(uiRoot);
        this.RebuildLeftList();
        this.UpdateItemShow();
    }

    protected override void OnShow(params object[] paras)
    {
        base.OnShow(paras);
    }

    public override void BindingBtnEvent() {
        base.BindingBtnEvent();
        Button_Back.onClick.AddListener(OnBtnBack);
		Button_Buy.onClick.AddListener(OnBtnBuy);
        // tmp gives each lambda its own copy of the index. Capturing i instead would make every
        // button report Skins.Length, which is 9 after the loop ends.
        for (int i = 0; i < Skins.Length; ++i) {
            int tmp = i;
            Skins[i].GetComponent<Button>().onClick.AddListener(() => {
                this.OnSkinButtonClicked(tmp);
            });
        }
    }

    public void OnBtnBack () {
        Singleton<UIManager>.Instance.CloseGameUI(NAME);
        Singleton<UIManager>.Instance.ShowGameUI("MainUI");
    }

	public void OnBtnBuy() {
        Singleton<UIManager>.Instance.ShowGameUI(NAME);
		// The repeating 0.4 s timer calls ShowMovie until ShowMovie removes it; a Buy during the
		// round restarts that one timer rather than adding a second.
		Scheduler.Instance.RemoveTimer (ShowMovie);
		Scheduler.Instance.AddTimer (0.4f, true, ShowMovie);
	}

	private void ShowMovie() {
		// With one skin left, that skin is the last to be pulsed, so it is remembered before
		// RemoveAt empties the list. For example, with 3 uncollected skins, ticks 1 to 3 pulse
		// them and tick 4 unlocks the third.
		if (leftIndexList.Count == 1) {
			lastIndexCache = leftIndexList [0];
		}
		if (leftIndexList.Count > 0) {
			int randomIndex = Random.Range (0, leftIndexList.Count);
			Vector3 scaleValue = new Vector3 (1.1f, 1.1f, 1.1f);
			// Grows to 1.1 over 0.2 s and then returns, because two Yoyo loops play the tween
			// forward once and backward once.
			Tweener ts = Skins [leftIndexList [randomIndex]].transform.DOScale (scaleValue, 0.2f);
			ts.SetLoops(2,LoopType.Yoyo);
			leftIndexList.RemoveAt (randomIndex);
		} else {
            // Runs on the tick after the list becomes empty. The new status 1 makes
            // RebuildLeftList leave this skin out of later rounds.
            MonoSingleton<PlayerData>.Instance.ChangeCollectStatus(lastIndexCache, 1);
			this.RebuildLeftList ();
			Scheduler.Instance.RemoveTimer (this.ShowMovie);
            this.UpdateItemShow();
		}
	}

	private void RebuildLeftList() {
		this.leftIndexList.Clear ();
        Dictionary<int, int> tag = MonoSingleton<PlayerData>.Instance.GetCollectStatus();
		for (int i = 0; i < Skins.Length; ++i) {
			if (!tag.ContainsKey (i) || tag [i] == 0) {
				this.leftIndexList.Add (i);
			}
		}
	}

	private void UpdateItemShow() {
        Dictionary<int, int> collectState = MonoSingleton<PlayerData>.Instance.GetCollectStatus();
        for (int i = 0; i < Skins.Length; ++i)  {
            // Already unlocked entries are skipped, so each sprite is loaded at most once per
            // store instance.
            if (unLockIndexList.ContainsKey(i) && unLockIndexList[i] > 0) {
                continue;
            }
            if (collectState.ContainsKey(i) && collectState[i] > 0) {
                string spritePath = "Skins/" + MonoSingleton<GameData>.Instance.SkinPath[i];
                Image spriteImage = Skins[i].GetComponent<Image>();
                if (spriteImage != null) {
                    spriteImage.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(spritePath);
                }
                if (unLockIndexList.ContainsKey (i)) {
                    unLockIndexList [i] = 1;
                } else {
                    unLockIndexList.Add (i, 1);
                }
            }
        }
		int currentSkinIndex = MonoSingleton<PlayerData>.Instance.GetCurrentSkinIndex();
		// The border moves only when the current skin is unlocked, so it stays put otherwise.
		if (unLockIndexList.ContainsKey(currentSkinIndex) && unLockIndexList[currentSkinIndex] > 0) {
            BorderGO.transform.parent = Skins[currentSkinIndex].transform;
            BorderGO.transform.localPosition = Vector3.zero;
		}
	}
    

	private void OnSkinButtonClicked(int index) {
        // Clicks on skins that are still locked do nothing.
        if (unLockIndexList.ContainsKey(index) && unLockIndexList[index] > 0) {
            BorderGO.transform.parent = Skins[index].transform;
            BorderGO.transform.localPosition = Vector3.zero;
            MonoSingleton<PlayerData>.Instance.SetCurrentSkinIndex(index);
            MonoSingleton<MyGameManager>.Instance.ReloadGameSkin();
        }
	}
}
