/*
 * Base for a skin-selection screen. During OnInitialize, after base initialization, it caches
 * toggles, paged scroll views, item and page objects, parent RectTransforms, buttons and text
 * widgets, each found by a fixed path under uiRoot. The screen always sits on the Bottom canvas.
 * Subclasses read these protected references after calling base.OnInitialize. Transform.Find
 * returns null when a path is missing, so renaming or moving a node in the prefab makes the
 * GetComponent call on that line throw during initialization.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkinUIBase : UIBase
{
    /// <summary>
    /// Public fields like these are serialized by Unity and can be set in the Inspector, unlike the
    /// protected ones that OnInitialize fills.
    /// </summary>
    public GameObject Gobj_Home;
    public Image Img_Gallery;
    // ball or player
    protected Toggle Tog_Player;
    protected Toggle Tog_Ball;
    //Player_Item
    protected PageView_Horizontal Player_PageView_Content;
    protected PageView_Horizontal Ball_PageView_Content;
    protected RectTransform GroupPlayerParent;
    protected RectTransform GroupBallParent;
    protected GameObject Obj_Group;
    protected GameObject Obj_Page;
    protected RectTransform PlayerPageParent;
    protected RectTransform BallPageParent;
    //Bottom_Item
    protected Button Btn_Back;
    //Gold_Item
    protected Button Btn_FreeCoin;
    protected Button Btn_CoinBuy;
    protected Text CoinBuyText;
    //ModelParent
    protected RectTransform ModelPlayerParent;
    protected RectTransform ModelBallParent;

    //Describe
    protected Text Txt_DescribePlayer;
    //GoldNum
    protected Text Txt_Coin;
    //best & nextlevel
    protected GameObject BestScoreGO;
    protected Text currentLevelText;
    protected Text nextLevelText;
    public Image levelProgress;
    protected Text GradeText;
    protected Text GetScoreText;
    protected Animator GradeTextAnim;
    protected Animator GetScoreAnim;
    protected Text bestScoreText;
    protected Text currentScoreText;
    protected Button Button_Store;
    protected Button Button_Setting;
    /// <summary>
    /// Calls the base first, because the lookups below rely on uiRoot being the screen's root
    /// transform.
    /// </summary>
    protected override void OnInitialize(Transform uiRoot)
    {
        base.OnInitialize(uiRoot);

        Tog_Player = uiRoot.Find("Group/GroupBG/TogglePlayer").GetComponent<Toggle>();
        Tog_Ball = uiRoot.Find("Group/GroupBG/ToggleBall").GetComponent<Toggle>();
        // The player and ball branches use mirrored paths that differ only in PlayerGroup versus
        // BallGroup, so changes to the hierarchy must be made to both.
        GroupPlayerParent = uiRoot.Find("Group/GroupBG/PlayerGroup/Content/ScrollView/Viewport/ContentItemParent").GetComponent<RectTransform>();
        GroupBallParent = uiRoot.Find("Group/GroupBG/BallGroup/Content/ScrollView/Viewport/ContentItemParent").GetComponent<RectTransform>();

        Player_PageView_Content = uiRoot.Find("Group/GroupBG/PlayerGroup/Content/ScrollView").GetComponent<PageView_Horizontal>();
        Ball_PageView_Content = uiRoot.Find("Group/GroupBG/BallGroup/Content/ScrollView").GetComponent<PageView_Horizontal>();
        // Only the GameObjects are kept here, not a component, so callers get the whole GroupItem
        // and PageItem nodes.
        Obj_Group = uiRoot.Find("Group/GroupBG/GroupItem").gameObject;
        Obj_Page = uiRoot.Find("Group/GroupBG/PageItem").gameObject;
        PlayerPageParent = uiRoot.Find("Group/GroupBG/PlayerGroup/Content/PageParent").GetComponent<RectTransform>();
        BallPageParent = uiRoot.Find("Group/GroupBG/BallGroup/Content/PageParent").GetComponent<RectTransform>();

        // Lookups outside Group are relative to the root itself, so Close, Btns and Gold must be
        // direct children of uiRoot.
        Btn_Back = uiRoot.Find("Close").GetComponent<Button>();
        Btn_CoinBuy = uiRoot.Find("Btns/BtnCoinBuy").GetComponent<Button>();
        CoinBuyText = uiRoot.Find("Btns/BtnCoinBuy/Num").GetComponent<Text>();
        Btn_FreeCoin = uiRoot.Find("Btns/BtnFreeCoin").GetComponent<Button>();

        Txt_DescribePlayer = uiRoot.Find("Group/GroupBG/PlayerGroup/DescribePlayer").GetComponent<Text>();
        Txt_Coin = uiRoot.Find("Gold/Text").GetComponent<Text>();
    }

    public override EUICanvas GetUICanvas()
    {
        return EUICanvas.Bottom;
    }
}
