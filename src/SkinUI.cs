/*
 * Runs the skin shop. InitData builds one SkinGroup page and one page toggle for each skin type in
 * SkinManager. It then hooks the page view so that settling on a page updates the toggles and the
 * description, and it selects the skin in use. A coin purchase starts BuyPlayerSkinAnimator, which
 * takes the coins, unlocks a random still-locked skin on the current page, flashes random
 * highlights and then selects the new skin. The buy_ing flag blocks overlapping purchases. A
 * coin-update message refreshes the coin text, the free-coin button and the buy button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinUI : SkinUIBase
{

    #region 单例
    public const string NAME = "SkinUI";
    #endregion

    private const int SKIN_ONEPAGENUM = 6;

    List<SkinGroup> allPlayerGroup;

    List<Toggle> allPlayerPage = new List<Toggle>();

    /// <summary>
    /// Starts at -1 so that the first settle on page 0 is not skipped by UpdatePlayerContent's
    /// equality check.
    /// </summary>
    private int PlayerContentIndex = -1;
    private int BallContentIndex = -1;

    private SkinItem PlayerItemChoose = null;
    private SkinItem BallItemChoose = null;

    /// <summary>
    /// The first id of the per-page description strings: page 2 reads string 12.
    /// </summary>
    public const uint DescribStartNum = 10;

    private bool _buying_lock = false;

    /// <summary>
    /// Setting the flag also disables the buy button component, so it takes no clicks during a
    /// purchase. This is separate from the interactable state set by UpdateCoinBuyBtnState.
    /// </summary>
    private bool buy_ing
    {
        get { return _buying_lock; }
        set
        {
            _buying_lock = value;
            Btn_CoinBuy.enabled = !_buying_lock;
        }
    }

    private IEnumerator BuyPlayerSkinAnimator(int curGroupIndex)
    {
        if (this.buy_ing)
        {
            yield break;
        }
        this.buy_ing = true;

        // PlayerContentIndex stays -1 until the page view first settles, so a purchase before then
        // ends here.
        if (curGroupIndex < 0 || curGroupIndex >= this.allPlayerGroup.Count)
        {
            this.buy_ing = false;
            yield break;
        }
        SkinGroup curGroup = this.allPlayerGroup[curGroupIndex];

        List<SkinItem> items = curGroup.GetUnlockSkin();
        if (items.Count < 1)
        {
            this.buy_ing = false;
            yield break;
        }
        // The winning card is chosen before any animation, so the flashing only decorates the
        // result.
        int endIdx = UnityEngine.Random.Range(0, items.Count);

        int lastIdx = -1;
        // Coins are taken and the skin is recorded before the first yield. A failed charge leaves
        // everything unchanged.
        if (!UnlockSkin(items[endIdx]))
        {
            this.buy_ing = false;
            Debug.LogError("提示钱不够   去商店买");
            yield break;
        }
        curGroup.ResetChoose();
        if (items.Count > 1)
        {
            // 9 flashes at 0.1 s take about 0.9 s. The do-while stops two flashes in a row from
            // landing on the same card, and it can finish only because there are at least two
            // cards.
            int count = 9;
            while (count > 0)
            {
                count--;
                int showIdx;
                do
                {
                    showIdx = UnityEngine.Random.Range(0, items.Count);
                }
                while (showIdx == lastIdx);
                lastIdx = showIdx;
                for (int i = 0; i < items.Count; ++i)
                {
                    items[i].UpdateChooseState(i == lastIdx);
                }
                yield return new WaitForSeconds(0.1f);
            }
            // Clears the last random highlight. The real selection is made through the simulated
            // click below.
            items[lastIdx].UpdateChooseState(false);
        }
        for (int i = 0; i < items.Count; ++i)
        {
            // Redraws each card's lock state. ReloadGameSkin is called once per card inside this
            // loop.
            items[i].UpdateSkinState();
            MonoSingleton<MyGameManager>.Instance.ReloadGameSkin();
        }
        // Simulates a click so that OnChoosePlayerItem highlights the new card. The card is now
        // unlocked, so the unlock check passes.
        items[endIdx].BtnEvnt_ChooseItem();
        this.buy_ing = false;
    }

    public override void BindingBtnEvent()
    {
        base.BindingBtnEvent();
        this.Btn_Back.onClick.AddListener(BtnEvnt_Back);
        this.Btn_CoinBuy.onClick.AddListener(BtnEvnt_CoinBuy);
        this.Btn_FreeCoin.onClick.AddListener(BtnEvnt_FreeCoin);
    }

    protected override void OnInitialize(Transform uiRoot)
    {
        base.OnInitialize(uiRoot);

        // Building the pages happens once, at initialisation, not on each show.
        this.InitData();
    }

    protected override void OnShow(params object[] paras)
    {
        base.OnShow(paras);
        UpdateFreeCoinState();
        this.UpdateCoinBuyBtnState();
        this.OnTogglePlayerChange();
        this.InitChooseModel();

        // "{0:D}" prints the coin count as a plain integer. UpdateCoin uses the same format.
        Txt_Coin.text = string.Format("{0:D}", MonoSingleton<PlayerData>.Instance.GetCoin());

        UpdateFreeCoinState();
    }
    protected override void OnClose()
    {
        base.OnClose();
    }

    //设定跟谁订阅消息
    public override List<uint> NotificationRegister()
    {
        // The only message this screen subscribes to is the coin update.
        List<uint> result = new List<uint>()
        {
            (uint)MessageConst.MSG_OBSERVER_UI_UPDATA_COIN,
    
        };
        return result;
    }
    //界面接收的消息处理
    public override void NotificationHandle(uint msgID, params object[] content)
    {
        switch (msgID)
        {
            case (uint)MessageConst.MSG_OBSERVER_UI_UPDATA_COIN:
                if (content.Length >= 1)
                {
                    this.UpdateFreeCoinState();
                    // content[0] must be a boxed int or the cast throws. UpdateCoin ignores it and
                    // re-reads the coin count from PlayerData.
                    this.UpdateCoin((int)content[0]);
                    this.UpdateCoinBuyBtnState();

                }
                break;
            default:
                break;
        }
    }



    /********UI界面消息监听   begin********/
    private void BtnEvnt_Back()
    {
        Singleton<UIManager>.Instance.CloseGameUI(SkinUI.NAME);
        Singleton<UIManager>.Instance.ShowGameUI("MainUI");
    }

    private void BtnEvnt_FreeCoin()
    {
        // Plays the reward video only if one is available.
        if (GameADManager.instance.HasAwardVideoAD(AwardAdType.free.ToString()))
        {
            GameADManager.instance.PlayAwardVideo(AwardAdType.free.ToString());
        }
    }
    private void BtnEvnt_ADBuy()
    {
        Debug.LogError("这里接入广告");
    }

    /// <summary>
    /// 金币购买实时按钮响联 <see cref="UnityEngine.UI.Button.onClick"/> s。
    /// </summary>
    private void BtnEvnt_CoinBuy()
    {
        //有钱的情况
        if (MonoSingleton<SkinManager>.Instance.GetBuySkinPrice() <= MonoSingleton<PlayerData>.Instance.GetCoin())
        {

            // Records the purchase with the current level, then starts the purchase coroutine on
            // MyGameManager. StartCoroutine runs synchronously up to the first yield, so the coins
            // are already taken when the button is refreshed next.
            InlandSdkTools.instance.CustomEventMap(CustomEventType.get_skin.ToString(), "level", MonoSingleton<PlayerData>.Instance.CurrentEnterLv.ToString());
            MonoSingleton<MyGameManager>.Instance.StartCoroutine(BuyPlayerSkinAnimator(this.PlayerContentIndex));
            this.UpdateCoinBuyBtnState();
        }
    }
    /********UI界面消息监听   end********/






    private void InitData()
    {
        this.allPlayerGroup = this.InitGroupData(this.allPlayerPage, this.PlayerPageParent, this.GroupPlayerParent, OnChoosePlayerItem);
        // Subscribed before InitStart, so the snap requested below also reaches
        // UpdatePlayerContent.
        this.Player_PageView_Content.OnMoveEnd += UpdatePlayerContent;
        this.Player_PageView_Content.InitStart(GroupPlayerParent);
        for (int i = 0; i < this.allPlayerGroup.Count; i++)
        {
            this.allPlayerGroup[i].UpdateValue();
            SkinItem useskin = this.allPlayerGroup[i].GetUseSkin();
            if (useskin != null)
            {
                // Routed through OnChoosePlayerItem, which ignores a skin that is not unlocked.
                useskin.BtnEvnt_ChooseItem();
                // With nodelay, the next Update snaps to page i and fires OnMoveEnd. That sets
                // PlayerContentIndex, the toggles and the description.
                this.Player_PageView_Content.SetPageTo(i, true); //设置页码
            }
        }
        // The price text is set here and refreshed with the buy button's state.
        CoinBuyText.text = MonoSingleton<SkinManager>.Instance.GetBuySkinPrice().ToString();
        // The state is also refreshed after each purchase and each coin message, so it follows
        // coin changes.
        this.UpdateCoinBuyBtnState();
    }
    private List<SkinGroup> InitGroupData(List<Toggle> allpage, RectTransform PageParent, Transform parent, Action<SkinItem> Func)
    {
        List<SkinGroup> result = new List<SkinGroup>();

        // One group and one toggle per type, in list order, so group i, toggle i and page i all
        // match.
        List<int> AllType = MonoSingleton<SkinManager>.Instance.GetSkinTypeList();

        for (int i = 0; i < AllType.Count; i++)
        {
            List<SkinData> curSkinDatas = MonoSingleton<SkinManager>.Instance.GetSpecSkinDataByType(AllType[i]);
            GameObject go = CommonFunction.InstantiateGameObject(this.Obj_Group, parent);
            SkinGroup group = go.GetComponent<SkinGroup>();
            result.Add(group);
            group.SetValue(curSkinDatas, Func);
            go.SetActive(true);

            //构造出pageitem
            GameObject pageItem = CommonFunction.InstantiateGameObject(this.Obj_Page, PageParent);
            pageItem.SetActive(true);
            allpage.Add(pageItem.GetComponent<Toggle>());
        }
        return result;
    }

    private void UpdatePlayerContent(int idx)
    {
        if (this.allPlayerPage == null)
        {
            return;
        }

        // Settling again on the current page changes nothing.
        if (this.PlayerContentIndex == idx)
        {
            return;
        }

        this.PlayerContentIndex = idx;

        for (int i = 0; i < this.allPlayerPage.Count; i++)
        {
            // Exactly one toggle is on, the one for the settled page.
            this.allPlayerPage[i].isOn = (i == idx);
        }

        // Example: page 1 reads string 11, in the player's current language.
        Txt_DescribePlayer.text = CommonFunction.GetConstString((uint)(DescribStartNum + idx), MonoSingleton<PlayerData>.Instance.CurrentLanguage);

    }

    private void UpdateBallContent(int idx)
    {
    }

    public void OnChoosePlayerItem(SkinItem item)
    {
        // Clicks on locked cards are ignored.
        if (!item.UnlockState)
        {
            return;
        }
        if (this.PlayerItemChoose != null && this.PlayerItemChoose != item)
        {
            this.PlayerItemChoose.UpdateChooseState(false);
        }
        // Clicking the current selection again does nothing. A new pick saves the skin index and
        // reloads the in-game skin.
        if (this.PlayerItemChoose != item)
        {
            this.PlayerItemChoose = item;
            this.PlayerItemChoose.UpdateChooseState(true);
            MonoSingleton<PlayerData>.Instance.SetCurrentSkinIndex((int)this.PlayerItemChoose.ItemID);
            MonoSingleton<MyGameManager>.Instance.ReloadGameSkin();
        }
    }

    public void OnChooseBallItem(SkinItem item)
    {
        // Same highlight switching as the player version, but with no unlock check and nothing
        // saved.
        if (this.BallItemChoose != null && this.BallItemChoose != item)
        {
            this.BallItemChoose.UpdateChooseState(false);
        }
        if (this.BallItemChoose != item)
        {
            this.BallItemChoose = item;
            this.BallItemChoose.UpdateChooseState(true);
        }
    }


    public void InitChooseModel()
    {
    }

    public void UpdateBtnState(SkinBuyType curtype)
    {
    }

    public void OnTogglePlayerChange()
    {
    }


    bool UnlockSkin(SkinItem item)
    {
        // UseCoin reports whether the charge succeeded. A status of 1 marks the skin collected,
        // which SkinItem reads as unlocked.
        if (MonoSingleton<PlayerData>.Instance.UseCoin(MonoSingleton<SkinManager>.Instance.GetBuySkinPrice()))
		{
            MonoSingleton<PlayerData>.Instance.ChangeCollectStatus((int)item.ItemID, 1);
            MonoSingleton<PlayerData>.Instance.SetCurrentSkinIndex((int)item.ItemID);
            return true;
        }
        return false;
    }

    private void UpdateFreeCoinState()
    {
        // The free-coin button shows only when a free reward can be claimed, ads are included and
        // a reward video is ready.
        if (MonoSingleton<MyGameManager>.Instance.CanGetFreeCoin() && GameADManager.instance.IncludeAD
            && GameADManager.instance.HasAwardVideoAD(AwardAdType.free.ToString()))
        {
            Btn_FreeCoin.gameObject.SetActive(true);
        }
        else
        {
            Btn_FreeCoin.gameObject.SetActive(false);
        }
    }

    private void UpdateCoin(int getNum)
    {
        // The getNum argument is unused. The text always shows PlayerData's current coin count.
        Txt_Coin.text = string.Format("{0:D}", MonoSingleton<PlayerData>.Instance.GetCoin());
    }

    public void UpdateCoinBuyBtnState()
    {
        CoinBuyText.text = MonoSingleton<SkinManager>.Instance.GetBuySkinPrice().ToString();
        // Coins exactly equal to the price are enough: 100 coins against a price of 100 enables
        // the button.
        if (MonoSingleton<SkinManager>.Instance.GetBuySkinPrice() <= MonoSingleton<PlayerData>.Instance.GetCoin())
        {
            Btn_CoinBuy.interactable = true;
        }
        else
        {
            Btn_CoinBuy.interactable = false;
        }
    }

}
