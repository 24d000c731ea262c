/*
 * Fetches the main screen's widgets by fixed child paths under the UI root and keeps them in
 * fields for derived screens to drive. These cover the store and settings buttons, the level
 * progress bar, the score and grade displays, the coin counter, a debug panel for switching level
 * and background, a notice line and the help hints. OnInitialize does all the lookups once, after
 * the base initialisation. GetUICanvas places the screen on the bottom canvas.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MainUIBase : UIBase
{
    #region UI GameObject定义
    public GameObject Gobj_Home;

    public Image Img_Gallery;


    protected Button Button_Store;
    protected Button Button_Setting;

    protected GameObject BestScoreGO;

    protected Text currentLevelText;
    protected Text nextLevelText;

    /// <summary>
    /// Public, unlike the other progress widgets, but still filled from "Progress/bg/progress" in
    /// OnInitialize.
    /// </summary>
    public Image levelProgress;

    protected Text GetScoreText;
    protected Text GradeText;

    protected Image GradeImage;
    protected Animator GradeTextAnim;
    protected Animator GetScoreAnim;

    protected Text bestScoreText;
    protected Text currentScoreText;
    protected Image nextLevelImage;

    protected Text Txt_Coin;

    protected InputField LevelId;
    protected InputField BGID;
    protected Button Btn_SwitchLevel;
    protected Button Btn_SwitchBG;
    protected GameObject DebugPanel;
    protected Animator NoticeTextAnimator;
    protected Text NoticeText;

    protected Text helptxt;
    protected Image helpImg;
    protected Image finger;

    #endregion
    
    protected override void OnInitialize(Transform uiRoot)
    {
        // The base call runs first, so the root is set up before any lookups. Every lookup uses a
        // hard-coded path. If a path is renamed in the prefab, Find returns null and the chained
        // GetComponent throws.
        base.OnInitialize(uiRoot);


        Button_Store = uiRoot.Find("StoreButton").GetComponent<Button>();
        Button_Setting = uiRoot.Find("SettingButton").GetComponent<Button>();


        currentLevelText = uiRoot.Find("Progress/left/Text").GetComponent<Text>();
        nextLevelText = uiRoot.Find("Progress/right/Text").GetComponent<Text>();
        levelProgress = uiRoot.Find("Progress/bg/progress").GetComponent<Image>();

        BestScoreGO = uiRoot.Find("BestScore").gameObject;
        bestScoreText = uiRoot.Find("BestScore/score").GetComponent<Text>();

        currentScoreText = uiRoot.Find("CurrentScore").GetComponent<Text>();
        GradeText = uiRoot.Find("Grade/Text").GetComponent<Text>();
        GradeImage = uiRoot.Find("Grade").GetComponent<Image>();
        // The "Grade" node carries both the Image and the Animator, so both are read from the same
        // transform.
        GradeTextAnim = uiRoot.Find("Grade").GetComponent<Animator>();
        GetScoreText = uiRoot.Find("GetScore").GetComponent<Text>();
        GetScoreAnim = uiRoot.Find("GetScore").GetComponent<Animator>();


        //coin
        Txt_Coin = uiRoot.Find("Gold/Text").GetComponent<Text>();

        // The same "Progress/right" node holds this Image, and its child "Text" is nextLevelText.
        nextLevelImage = uiRoot.Find("Progress/right").GetComponent<Image>();


        LevelId = uiRoot.Find("Debug/levelid").GetComponent<InputField>();
        BGID = uiRoot.Find("Debug/bgid").GetComponent<InputField>();
        Btn_SwitchLevel = uiRoot.Find("Debug/SwitchLevel").GetComponent<Button>();
        Btn_SwitchBG = uiRoot.Find("Debug/SwitchBG").GetComponent<Button>();
        // The parent of the four debug controls above, so a caller can show or hide them together.
        DebugPanel = uiRoot.Find("Debug").gameObject;

        NoticeText = uiRoot.Find("Notice").GetComponent<Text>();
        NoticeTextAnimator = uiRoot.Find("Notice").GetComponent<Animator>();


        helpImg = uiRoot.Find("help").GetComponent<Image>();
        helptxt = uiRoot.Find("helptxt").GetComponent<Text>();
        finger = uiRoot.Find("finger").GetComponent<Image>();
    }

    public override EUICanvas GetUICanvas()
    {
        // Both this screen and the settings screen use the bottom canvas layer.
        return EUICanvas.Bottom;
    }
}
