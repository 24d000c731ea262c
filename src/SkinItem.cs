/*
 * Drives one skin card in the shop. SetValue stores the skin ID and the click callback, works out
 * whether the skin is unlocked from PlayerData's collect status, loads the icon from "Skins/" plus
 * the icon name, clears the highlight and shows the lock overlay. A click passes the card itself
 * to the stored callback, which is how SkinUI learns which skin was picked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



public class SkinItem : MonoBehaviour
{
    private Action<SkinItem> mClickedFunc;

    public Button Btn_ChooseItem;
    public Image Img_Icon;
    public Text Txt_Price;
    public GameObject Obj_BuyType_Gold;
    public GameObject Obj_BuyType_Division;
    public GameObject Obj_BuyType_AD;
    public GameObject Obj_BuyType_Challenge;
    public GameObject Obj_BuyType_Box;
    public GameObject Obj_Choose;
    public GameObject Obj_Lock;
    public GameObject Obj_Use;

    public bool UnlockState
    {
        get { return this.mUnlockState; }
    }

    public bool UseState
    {
        get { return this.mUseState; }

    }

    private bool mUnlockState;
    private bool mUseState;

    readonly string PATH_IMAGE = "Skins/";

    public uint ItemID
    {
        get { return this.mItemID; }

    }
    private uint mItemID;
    // Use this for initialization
    void Start()
    {
        // Start runs before the first frame, so the button works from then on. Code can call
        // BtnEvnt_ChooseItem directly before that.
        Btn_ChooseItem.onClick.AddListener(BtnEvnt_ChooseItem);
    }

    public void SetValue(SkinData data, Action<SkinItem> Func)
    {       
        this.mItemID = data.ID;
        // The flag is only ever set, when PlayerData's current skin index equals this ID.
        // Otherwise it keeps its previous value.
        if (MonoSingleton<PlayerData>.Instance.GetCurrentSkinIndex() == (int)data.ID)
        {
            this.mUseState = true;
        }
        // A collect status of 0 means locked, and any other value means unlocked. UpdateSkinState
        // below repeats the same rule.
        if (MonoSingleton<PlayerData>.Instance.GetCollectStatus(data.ID) == 0)
        {
            this.mUnlockState = false;
        }
        else
        {
            this.mUnlockState = true;
        }

        this.mClickedFunc = Func;
        Img_Icon.sprite = MonoSingleton<ResourceManager>.Instance.LoadSprite(this.PATH_IMAGE+data.Icon);
        this.UpdateChooseState(false);
        this.UpdateSkinState();
    }

    public void UpdateSkinState()
    {
        // Re-reads the collect status so that the card shows a purchase made after SetValue ran.
        int state = MonoSingleton<PlayerData>.Instance.GetCollectStatus(this.mItemID);
        if (state == 0)
        {
            this.mUnlockState = false;
        }
        else
        {
            this.mUnlockState = true;
        }
        this.UpdateLockState(this.mUnlockState);
        this.UpdateUseState();
    }

    private void UpdateLockState(bool isunlock)
    {
        // The lock overlay is shown exactly while the skin is locked.
        this.Obj_Lock.SetActive(!isunlock);
    }

    public void UpdateChooseState(bool state)
    {
        this.Obj_Choose.SetActive(state);
    }

    public void UpdateUseState()
    {
    }

    public void BtnEvnt_ChooseItem()
    {
        // Without a callback set by SetValue, a click does nothing.
        if (this.mClickedFunc != null)
            this.mClickedFunc(this);
    }
}
