/*
 * Runs the fail screen and decides on show whether to offer a timed continue backed by a rewarded
 * video. The continue offer is a repeating scheduler timer that drains the Continue button's fill
 * and hides the button when the window ends. Closing the screen or pressing continue removes that
 * timer so it stops firing. Restart reloads the current level with the score reset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class FailUI : FailUIBase
{
    public const string NAME = "FailUI";
    /// <summary>
    /// Time.time when the continue offer opened; OnContinueTimer measures elapsed time from it.
    /// </summary>
    public float continueTime;

    protected override void OnShow(params object[] paras)
    {
        base.OnShow(paras);
        UpdateContinueState();
    }

    protected override void OnClose()
    {
        base.OnClose();
        Scheduler.Instance.RemoveTimer(OnContinueTimer);
    }

    public override void BindingBtnEvent()
    {
        base.BindingBtnEvent();
        Button_Restart.onClick.AddListener(OnBtnRestart);
        Button_Continue.onClick.AddListener(OnBtnContinue);
    }
    public void OnBtnRestart()
    {
        Singleton<UIManager>.Instance.CloseGameUI(NAME);
        PlayerControll.Instance.ResetCurrentScore();
        PlayerControll.Instance.PrepareLevel(PlayerData.Instance.CurrentEnterLv);
        InlandSdkTools.instance.CustomEventMap(CustomEventType.restart.ToString(), "level", PlayerData.Instance.CurrentEnterLv.ToString());
    }

    public void OnBtnContinue()
    {
        Singleton<UIManager>.Instance.CloseGameUI(NAME);
        Scheduler.Instance.RemoveTimer(OnContinueTimer);

        if(GameADManager.instance.HasAwardVideoAD(AwardAdType.cut.ToString()))
        {
            GameADManager.instance.PlayAwardVideo(AwardAdType.cut.ToString());
        }
    }

    public void test(){
        PlayerControll.Instance.PrepareLevel(PlayerData.Instance.CurrentEnterLv);
    }

    public void OnContinueTimer()
    {
        // Fill falls linearly from 1 to 0 over ResetContinousTime; with 5 seconds allowed and 2
        // elapsed, fill is 1 - 2/5 = 0.6.
        if (Time.time - continueTime <= GameData.Instance.ResetContinousTime)
        {
            ContinueImage.fillAmount=1-(Time.time - continueTime) / GameData.Instance.ResetContinousTime;

        }
        else {
            Button_Continue.gameObject.SetActive(false);
            Scheduler.Instance.RemoveTimer(OnContinueTimer);
        }
    }
    private void UpdateContinueState()
    {
        // The button appears only when ads are on, a cut reward video is ready and IsBestScore
        // holds; every other case hides it, and no timer starts.
        if (GameADManager.instance.IncludeAD && GameADManager.instance.HasAwardVideoAD(AwardAdType.cut.ToString()))
        {
            if (MyGameManager.Instance.IsBestScore()) {
                Button_Continue.gameObject.SetActive(true);
                continueTime = Time.time;
                Scheduler.Instance.AddTimer(0.02f, true, OnContinueTimer);
            }
            else { Button_Continue.gameObject.SetActive(false); }
        }
        else
        {
            Button_Continue.gameObject.SetActive(false);
        }

    }

}
