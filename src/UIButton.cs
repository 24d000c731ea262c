/*
 * Extends Unity's Button with a click sound, an optional click cooldown, and hover and press
 * callbacks. Both features work as onClick listeners. PlaySound is attached while sound is on.
 * CDControl is attached while CDTimer is above zero; it turns off the image's raycastTarget and
 * schedules EnableBtnClick to turn it back on after CDTimer. Enter-key submit is ignored, and
 * OnDestroy detaches the listeners and cancels any pending re-enable timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class UIButton : Button
{
    private const string DEFAULT_BTN_SOUND = "click";

    private string _btnSound = string.Empty;
    /// <summary>
    /// Records whether PlaySound is on onClick, so repeated calls to Add or Remove never attach it
    /// twice or remove it when absent.
    /// </summary>
    private bool _hasAddListener = false;
    /// <summary>
    /// Hover响应事件 Hover状态变化时 bool表示Hover进入还是退出
    /// </summary>
    public System.Action<bool> onHover;
    public System.Action<bool> onPress;
    public float CDTimer
    {
        get { return _cdTimer; }
        set
        {
            // The listener is attached or detached only when the value crosses zero. Changing from
            // one positive value to another keeps the single CDControl listener and only changes
            // the delay used by the next click.
            if (_cdTimer > 0 && value <= 0) //取消cd
            {
                onClick.RemoveListener(CDControl);
            }
            else if (_cdTimer <= 0 && value > 0) //添加cd
            {
                onClick.AddListener(CDControl);
            }
            _cdTimer = value;
        }
    }
    /// <summary>
    /// cd时间
    /// </summary>
    private float _cdTimer;

    /// <summary>
    /// 屏蔽回车事件
    /// </summary>
    public override void OnSubmit(BaseEventData eventData)
    {
        //什么都不做
    }
    protected override void Awake()
    {
        base.Awake();
        AddSoundListener();
        if (CDTimer > 0)
        {
            onClick.AddListener(CDControl);
        }
    }

    public void SetBtnNeedSound(bool needSound)
    {
        if (needSound)
        {
            AddSoundListener();
        }
        else
        {
            RemoveSoundListener();
        }
    }

    /// <summary>
    /// A null or empty sound keeps the previously set sound, but needSound is still applied.
    /// </summary>
    public void SetBtnSound(string sound, bool needSound = true)
    {
        if (!string.IsNullOrEmpty(sound))
        {
            _btnSound = sound;
        }
        SetBtnNeedSound(needSound);
    }

    private void PlaySound()
    {
        // With no sound set, the default "click" is stored, and it is then used for every later
        // click.
        if (string.IsNullOrEmpty(_btnSound))
        {
            _btnSound = DEFAULT_BTN_SOUND;
        }
        if (string.IsNullOrEmpty(_btnSound))
        {
            return;
        }
        MonoSingleton<SoundManager>.Instance.PlaySound(_btnSound);
    }

    private void AddSoundListener()
    {
        if (!_hasAddListener)
        {
            onClick.AddListener(PlaySound);
        }
        _hasAddListener = true;
    }

    private void RemoveSoundListener()
    {
        if (_hasAddListener)
        {
            onClick.RemoveListener(PlaySound);
        }
        _hasAddListener = false;
    }

    private void CDControl()
    {
        // With raycastTarget off the image no longer receives pointer hits, which blocks further
        // clicks. Any earlier timer is removed first, so a second click before it fires restarts
        // the wait instead of leaving two timers.
        this.image.raycastTarget = false;
        Scheduler.Instance.RemoveTimer(EnableBtnClick);
        Scheduler.Instance.AddTimer(CDTimer, false, EnableBtnClick);
    }

    private void EnableBtnClick()
    {
        this.image.raycastTarget = true;
    }

    /// <summary>
    ///  鼠标进入
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        // onHover gets true on pointer enter and false on exit; onPress gets true on down and
        // false on up.
        if (onHover != null)
        {
            onHover(true);
        }
    }
    /// <summary>
    ///  鼠标退出
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        if (onHover != null)
        {
            onHover(false);
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        if (onPress != null)
        {
            onPress(true);
        }
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (onPress != null)
        {
            onPress(false);
        }
    }
    protected override void OnDestroy()
    {
        RemoveSoundListener();
        // Detaches CDControl under the same condition used when attaching it.
        if (CDTimer > 0)
        {
            onClick.RemoveListener(CDControl);
        }

        // Cancels a re-enable still pending so EnableBtnClick does not run after the button is
        // gone.
        Scheduler.Instance.RemoveTimer(EnableBtnClick);

        base.OnDestroy();
    }
}
