/*
 * Runs the settings screen on top of the controls that SettingUIBase resolves. Each time the
 * screen is shown, it redraws the sound and vibrate switches from their stored state. A click
 * flips the state in SoundManager or PlayerData, then redraws that switch. Back closes this screen
 * and opens "MainUI". Each switch is drawn as a background sprite with left and right sprites,
 * chosen from the resource paths below.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : SettingUIBase
{

    #region single game
    public const string NAME = "SettingUI";
    #endregion

    #region rescource path
    /// <summary>
    /// Sprite paths passed to ResourceManager.LoadSprite. Off draws the disable background, a
    /// circle on the left and a wrong mark on the right. On draws the enable background, a right
    /// mark on the left and a circle on the right.
    /// </summary>
    private const string EnableColorPath = "UI/08";
    private const string DisableColorPath = "UI/07";
    private const string RightPath = "UI/05";
    private const string WrongPath = "UI/06";
    private const string CirclePath = "UI/04";
    #endregion



    protected override void OnShow(params object[] paras)
    {
        base.OnShow(paras);
        // Redrawn on every show, so the switches match state that may have changed while the
        // screen was hidden.
        UpdateSoundShow();
        UpateVibrateShow();
    }

    public override void BindingBtnEvent()
    {
        // The base binding runs first, then each call adds this screen's click listeners.
        base.BindingBtnEvent();
        Button_Back.onClick.AddListener(OnBtnBack);
        Btn_Sound.onClick.AddListener(OnSoundButtonClicked);
        Btn_Vibrate.onClick.AddListener(OnVibrateButtonClicked);

    }

    public void OnBtnBack()
    {
        //当前UI返回主界面
        Singleton<UIManager>.Instance.CloseGameUI(SettingUI.NAME);
        // The settings screen is closed before the main screen is shown.
        Singleton<UIManager>.Instance.ShowGameUI("MainUI");
    }

    #region 音效展示
    public void UpdateSoundShow()
    {
        if (MonoSingleton<SoundManager>.Instance.IsMute() == true)
        {
            Img_SoundBase.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.DisableColorPath);

            Img_SoundL.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.CirclePath);
            // SetNativeSize follows each sprite swap so the left and right images take the new
            // sprite's size. The background image keeps its size.
            Img_SoundL.SetNativeSize();
            Img_SoundR.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.WrongPath);
            Img_SoundR.SetNativeSize();

        }
        else
        {
            Img_SoundBase.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.EnableColorPath);
            Img_SoundL.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.RightPath);
            Img_SoundL.SetNativeSize();
            Img_SoundR.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.CirclePath);
            Img_SoundR.SetNativeSize();

        }
    }

    public void UpateVibrateShow()
    {
        if (MonoSingleton<PlayerData>.Instance.GetVibrate() == VibrateState.VibrateOff)
        {
            ImgVibrateBase.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.DisableColorPath);
            ImgVibrateL.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.CirclePath);
            ImgVibrateL.SetNativeSize();
            ImgVibrateR.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.WrongPath);
            ImgVibrateR.SetNativeSize();

        }
        else
        {
            ImgVibrateBase.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.EnableColorPath);
            ImgVibrateL.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.RightPath);
            ImgVibrateL.SetNativeSize();

            ImgVibrateR.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(SettingUI.CirclePath);
            ImgVibrateR.SetNativeSize();
        }
    }
    public void OnSoundButtonClicked()
    {
        // Only the sound mute flag is read, and its inverse is applied to both sound and music. A
        // click therefore brings music into line with sound, whatever the music state was before.
        bool value = !MonoSingleton<SoundManager>.Instance.IsMute();

        MonoSingleton<SoundManager>.Instance.SetSoundMute(value);

        MonoSingleton<SoundManager>.Instance.SetMusicMute(value);
        UpdateSoundShow();

    }

    public void OnVibrateButtonClicked()
    {
        // A two-state toggle: any value other than VibrateOff is treated as on and becomes off.
        if (MonoSingleton<PlayerData>.Instance.GetVibrate() == VibrateState.VibrateOff)
        {
            MonoSingleton<PlayerData>.Instance.SetVibrateValue(VibrateState.VibrateOn);
        }
        else
        {
            MonoSingleton<PlayerData>.Instance.SetVibrateValue(VibrateState.VibrateOff);
        }
        UpateVibrateShow();
    }

    #endregion
}
