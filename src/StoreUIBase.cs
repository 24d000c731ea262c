/*
 * Base for the store screen. OnInitialize finds the Back and Buy buttons, the Border object and
 * nine skin slots named "Panel/1" to "Panel/9", and the screen uses the Bottom canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreUIBase : UIBase
{
    public GameObject Gobj_Home;
    public Image Img_Gallery;

    protected GameObject GalleryItemGO;
    protected Button Button_Back;

    protected Transform ItemGroup;
    protected Button Button_Buy;

    private readonly int SkinsCount = 9;
    public GameObject[] Skins = null;

    protected GameObject BorderGO;
    protected override void OnInitialize(Transform uiRoot)
    {
		base.OnInitialize(uiRoot);
        Button_Back = uiRoot.Find("Back").GetComponent<Button>();
        Button_Buy = uiRoot.Find("Buy").GetComponent<Button>();
        BorderGO = uiRoot.Find("Border").gameObject;
        // Skins[i] maps to the child named i + 1, so Skins[0] is "Panel/1". The array is replaced
        // on every initialization, whatever the Inspector held.
        Skins = new GameObject[SkinsCount];
        for (int i = 0; i < SkinsCount; ++i) {
            string path = "Panel/" + (i + 1).ToString();
            Skins[i] = uiRoot.Find(path).gameObject;
        }
    }

    public override EUICanvas GetUICanvas()
    {
        return EUICanvas.Bottom;
    }
}
