/*
 * Drives the in-game HUD: coin count, level numbers and progress bar, current, gained and best
 * score, hit-grade popups, a pointing finger and a notice text. Other code updates it through
 * notifications: NotificationRegister lists the IDs this panel listens for, and NotificationHandle
 * unboxes each payload and calls the matching Show or Update method. The store and setting buttons
 * swap this panel for another UI, and two text fields let a typed level number or background index
 * be applied. The first progress update of a level hides the help, menu buttons and best score,
 * and ShowLevel brings them back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class MainUI : MainUIBase
{
    public const string NAME = "MainUI";

    /// <summary>
    /// Resource paths passed to ResourceManager.LoadSprite for the grade 1 and grade 2 images.
    /// </summary>
    private readonly string GoodImagePath = "UI/good";
    private readonly string PerfectImagePath = "UI/perfect";

    public override void BindingBtnEvent()
    {
        base.BindingBtnEvent();
        Button_Store.onClick.AddListener(OnBtnStore);
        Button_Setting.onClick.AddListener(OnBtnSetting);
		Btn_SwitchLevel.onClick.AddListener (OnSwitchLevel);
        Btn_SwitchBG.onClick.AddListener(OnSwitchBG);
    }


    protected override void OnShow(params object[] paras)
    {
        base.OnShow(paras);

		Txt_Coin.text = string.Format("{0:D}" , PlayerData.Instance.GetCoin());
		NoticeText.gameObject.SetActive (false);
		// Help image and text appear only on level 1, and ShowProgress hides them again once
		// progress starts.
		if(PlayerData.Instance.CurrentEnterLv == 1)
		{
			helpImg.gameObject.SetActive(true);
            helptxt.gameObject.SetActive(true);
        }         
		else
		{
			helpImg.gameObject.SetActive(false);
            helptxt.gameObject.SetActive(false);
        }
    }

    public override List<uint> NotificationRegister()
    {
        List<uint> l = new List<uint>();
        l.Add(UINotificationDefine.UIRefreshProgress);
        // IDs added here that have no case in NotificationHandle reach its default branch and are
        // ignored.
        l.Add(16u);
        l.Add(UINotificationDefine.UIRefreshlevel);
        l.Add(4098u);
        l.Add(4112u);
        l.Add(UINotificationDefine.UIRefreshBestScore);
        l.Add(UINotificationDefine.UIRefreshScore);
        l.Add(UINotificationDefine.UIShowGradeText);
        l.Add(UINotificationDefine.UIRefreshGainedScore);
        l.Add(UINotificationDefine.UINextLevelEnd);
        l.Add(UINotificationDefine.UIRefreshCoin);
        l.Add(UINotificationDefine.UICommonOpertionTip);
        return l;
    }

    public override void NotificationHandle(uint msgID, params object[] content)
    {
        // Payloads are boxed objects, so each cast must match the sent type exactly; a boxed long
        // or double in an int or float slot throws InvalidCastException. The length checks skip
        // messages with too few values instead of indexing out of range.
        switch (msgID)
        {
            case UINotificationDefine.UIRefreshlevel:
                {
                    if (content.Length >= 1)
                    {
                        // The next level is always shown as current plus one, so a payload of 7
                        // prints 07 and 08.
                        ShowLevel((int)content[0], (int)content[0] + 1);
                    }
                    break;
                }
            case UINotificationDefine.UIRefreshProgress:
                {
                    if (content.Length >= 1)
                    {
                        ShowProgress((float)content[0]);
                    }
                    break;
                }
            case UINotificationDefine.UIRefreshScore:
                {
                    if (content.Length >= 1)
                    {
                        ShowScore((int)content[0]);
                    }
                    break;
                }
            case UINotificationDefine.UIRefreshGainedScore:
                {
                    if (content.Length >= 1)
                    {
                        ShowGetScore((int)content[0]);
                    }
                    break;
                }
            case UINotificationDefine.UIRefreshBestScore:
                {
                    if (content.Length >= 1)
                    {
                        ShowBestScore((int)content[0]);
                    }
                    break;
                }
            case UINotificationDefine.UIShowGradeText:
                {
                    if (content.Length >= 2)
                    {
                        ShowGradeText((int)content[0], (int)content[1]);
                    }
                    break;
                }
            case UINotificationDefine.UINextLevelEnd:
                {
                    OnBallGotEnd();
                    break;
                }
            case UINotificationDefine.UIRefreshCoin:
                {
                    if (content.Length >= 1)
                    {
                        UpdateCoin((int)content[0]);
                    }
                    break;
                }
            case UINotificationDefine.UICommonOpertionTip:
                {
                    if (content.Length >= 3)
                    {
                        // Payload order is show flag, then screen x, then screen y.
                        UpdateFinger((int)content[0],(float)content[1],(float)content[2]);
                    }
                    break;
                }
            default:
                break;
        }
    }

    public void OnBtnStore()
    {
        Singleton<UIManager>.Instance.ShowGameUI("SkinUI");
        Singleton<UIManager>.Instance.CloseGameUI(NAME);
    }

    public void OnBtnSetting()
    {
        Singleton<UIManager>.Instance.ShowGameUI("SettingUI");
        Singleton<UIManager>.Instance.CloseGameUI(NAME);
        InlandSdkTools.instance.CustomEventMap(CustomEventType.go_setting.ToString(), "level", PlayerData.Instance.CurrentEnterLv.ToString());
    }

    public void ShowLevel(int currentLevel, int nextLevel)
    {
        // D2 pads to at least two digits: 3 becomes 03, while 123 stays 123.
        currentLevelText.text = string.Format("{0:D2}", currentLevel);
        nextLevelText.text = string.Format("{0:D2}", nextLevel);
        Button_Store.gameObject.SetActive(true);
        Button_Setting.gameObject.SetActive(true);
        BestScoreGO.SetActive(true);
        nextLevelImage.sprite = ResourceManager.Instance.LoadSprite("02");
        // A new level restarts the bar empty and restores the buttons and best score that
        // ShowProgress hid.
        levelProgress.fillAmount = 0;

		// On type 2 levels the notice is shown; if it is already visible, the show trigger replays
		// its animation instead.
		if (LevelMaker.Instance.GetCurrentLevelInfo ().LevelType == 2) {
			if (NoticeText.gameObject.activeInHierarchy) {
				NoticeTextAnimator.SetTrigger ("show");
			} else {
				NoticeText.gameObject.SetActive (true);
			}
		}
    }

    public void ShowProgress(float progress)
    {
        levelProgress.fillAmount = progress;

        // Each element is hidden only while active in the hierarchy, so repeated progress updates
        // skip redundant SetActive calls.
        if(helpImg.gameObject.activeInHierarchy)
        {
            helpImg.gameObject.SetActive(false);
        }

        if(helptxt.gameObject.activeInHierarchy)
        {
            helptxt.gameObject.SetActive(false);
        }

        if(Button_Store.gameObject.activeInHierarchy)
        {
            Button_Store.gameObject.SetActive(false);
        }

        if(Button_Setting.gameObject.activeInHierarchy)
        {
            Button_Setting.gameObject.SetActive(false);
        }

        if(BestScoreGO.activeInHierarchy)
        {
            BestScoreGO.SetActive(false);
        }
    }

    public void ShowScore(int score)
    {
        currentScoreText.text = score.ToString();
    }

    public void ShowGetScore(int get)
    {
        // Zero or negative gains change nothing; a gain of 10 shows +10 and fires the pop
        // animation.
        if (get > 0)
        {
            GetScoreText.text = "+" + get;
            GetScoreAnim.SetTrigger("pop");
        }
    }

    public void ShowBestScore(int bestscore)
    {
        bestScoreText.text = bestscore.ToString();
    }

    public void ShowGradeText(int grade, int combo)
    {
        // Grade 1 shows the good image with no combo text. Grade 2 shows the perfect image with x
        // and the combo, such as x3, or a blank when combo is 1 or less. Any other grade keeps the
        // previous image and text but still fires the pop trigger.
        if (grade == 1)
        {
            GradeImage.sprite = ResourceManager.Instance.LoadSprite(GoodImagePath);
            GradeText.text = string.Empty;
        }
        else if (grade == 2)
        {
            GradeImage.sprite = ResourceManager.Instance.LoadSprite(PerfectImagePath);
            if (combo <= 1)
            {
                GradeText.text = string.Empty;
            }
            else
            {
                GradeText.text = "x" + combo;
            }
        }

        GradeTextAnim.SetTrigger("pop");
    }

    public void OnBallGotEnd()
    {
        // Replaces the next-level icon that ShowLevel set when the UINextLevelEnd notification
        // arrives.
        nextLevelImage.sprite = ResourceManager.Instance.LoadSprite("01");
    }

	public void OnSwitchLevel()
	{
		// A failed parse is logged and the level is left unchanged, so the PrepareLevel call below
		// then reloads the current level.
		try {
			PlayerData.Instance.DebugSwithLevel (int.Parse (LevelId.text));

		} catch (System.Exception ex) {
            Debug.LogError("fatal error "+ex.ToString());
        }
		PlayerControll.Instance.PrepareLevel(PlayerData.Instance.CurrentEnterLv);

    }

    public void OnSwitchBG()
    {
        try
        {
            int id = int.Parse(BGID.text);
            // An index at or above the prefab count is ignored; parse failures and any other
            // exceptions are caught and logged.
            if (id < GameData.Instance.BGPrefabs.Length)
            {
                // Only the first child of the root is replaced; Destroy takes effect at the end of
                // the frame, and setting transform.parent keeps the new instance's world position.
                Destroy(GameData.Instance.BGRoot.transform.GetChild(0).gameObject);
                GameObject go = GameObject.Instantiate(GameData.Instance.BGPrefabs[id]);
                go.transform.parent = GameData.Instance.BGRoot.transform;
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("fatal error " + ex.ToString());
        }

    }


    private void UpdateCoin(int getNum)
    {
        // The text is redrawn from the stored coin total; getNum is not used.
        Txt_Coin.text = string.Format("{0:D}", PlayerData.Instance.GetCoin());
    }

    private void UpdateFinger(int isshow,float x,float y)
    {
        // A show flag of 0 hides the finger; any other value shows it at the given screen point.
        if (isshow == 0)
        {
            finger.gameObject.SetActive(false);
        }
        else {
            if (!finger.gameObject.activeInHierarchy)
            {
                finger.gameObject.SetActive(true);
            }
            Vector2 pos;
            // Converts the screen point to a local point in the bottom canvas rect through the UI
            // camera, then uses it as the finger's anchored position.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(Singleton<UIManager>.Instance.BottomCanvas.transform as RectTransform, new Vector3(x, y, 0), Singleton<UIManager>.Instance.UICamera,out pos);
            finger.rectTransform.anchoredPosition= pos;
        }
    }

}
