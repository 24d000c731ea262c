using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every screen. UIManager builds a screen once (OnInitialize with the view's root, then
/// BindingBtnEvent), and each show registers it with MessageCenter before OnShow; a close runs
/// OnClose, removes it and hides it.
/// </summary>
public class UIBase : MonoBehaviour, IObserver
{
    internal void Init(Transform root)
    {
        OnInitialize(root);
        BindingBtnEvent();
    }

    internal void Show(object[] paras)
    {
        gameObject.SetActive(true);
        Singleton<MessageCenter>.Instance.Register(this);
        OnShow(paras ?? new object[0]);
    }

    internal void Close(object[] paras)
    {
        OnClose();
        Singleton<MessageCenter>.Instance.Remove(this);
        gameObject.SetActive(false);
    }

    protected virtual void OnInitialize(Transform uiRoot) { }

    protected virtual void OnShow(params object[] paras) { }

    protected virtual void OnClose() { }

    public virtual void BindingBtnEvent() { }

    public virtual EUICanvas GetUICanvas()
    {
        return EUICanvas.Bottom;
    }

    public virtual List<uint> NotificationRegister()
    {
        return new List<uint>();
    }

    public virtual void NotificationHandle(uint msgID, params object[] content) { }

    public virtual void OnRegister() { }

    public virtual void OnRemove() { }
}
