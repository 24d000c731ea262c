/*
 * Fetches the settings screen's back button and its sound and vibrate switches by fixed paths
 * under the UI root, for SettingUI to bind and redraw. The screen sits on the bottom canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingUIBase : UIBase
{

    #region 游戏控件
    public GameObject Gobj_Home;

    public Image Img_Gallery;

    protected Button Button_Back ;
    protected Button Btn_Sound ;
    protected Button Btn_Vibrate ;
    protected Image Img_SoundBase ;
    protected Image Img_SoundL;
    protected Image Img_SoundR;

    protected Image ImgVibrateBase;
    protected Image ImgVibrateL;
    protected Image ImgVibrateR;

    protected GameObject GalleryItemGO;

    protected Transform ItemGroup;

    #endregion

    protected override void OnInitialize(Transform uiRoot)
    {
        // The base initialisation runs before the lookups. A renamed path makes Find return null,
        // and the chained GetComponent then throws.
        base.OnInitialize(uiRoot);

        Button_Back = uiRoot.Find("Back").GetComponent<Button>();

        Btn_Sound = uiRoot.Find("Sound/Button").GetComponent<Button>();
        Btn_Vibrate = uiRoot.Find("Vibrate/Button").GetComponent<Button>();

        // The switch button's own Image serves as the switch background, and its "left" and
        // "right" children hold the two marks. The vibrate switch below follows the same layout.
        Img_SoundBase = uiRoot.Find("Sound/Button").GetComponent<Image>();
        Img_SoundL = uiRoot.Find("Sound/Button/left").GetComponent<Image>();
        Img_SoundR = uiRoot.Find("Sound/Button/right").GetComponent<Image>();


        ImgVibrateBase = uiRoot.Find("Vibrate/Button").GetComponent<Image>();
        ImgVibrateL = uiRoot.Find("Vibrate/Button/left").GetComponent<Image>();
        ImgVibrateR = uiRoot.Find("Vibrate/Button/right").GetComponent<Image>();
    }

    public override EUICanvas GetUICanvas()
    {
        return EUICanvas.Bottom;
    }

   
}
