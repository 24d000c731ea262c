/*
 * Finds the fail screen's Restart and Continue children under the UI root and puts the screen on
 * the bottom canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailUIBase : UIBase
{
	public GameObject Gobj_Home;
	public Image Img_Gallery;

	protected Button Button_Restart,Button_Continue;
    protected GameObject GalleryItemGO;
    protected Transform ItemGroup;
    protected Image ContinueImage;

    protected override void OnInitialize(Transform uiRoot)
	{
		base.OnInitialize(uiRoot);
		Button_Restart = uiRoot.Find("Restart").GetComponent<Button>();
        Button_Continue= uiRoot.Find("Continue").GetComponent<Button>();
        // The fill image sits on the same Continue object, so the countdown is drawn on the button
        // itself.
        ContinueImage = uiRoot.Find("Continue").GetComponent<Image>();
    }

    public override EUICanvas GetUICanvas()
    {
        return EUICanvas.Bottom;
    }

}
