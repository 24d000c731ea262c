using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Opens and closes the screens. Each screen's view is loaded from Prefabs/UI/ the first time it
/// is shown, put under the canvas its screen names and kept, hidden, when closed.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    private readonly Dictionary<EUICanvas, Canvas> canvases = new Dictionary<EUICanvas, Canvas>();
    private readonly Dictionary<string, UIBase> screens = new Dictionary<string, UIBase>();

    public Camera UICamera { get; private set; }

    public Canvas BottomCanvas
    {
        get { return GetCanvas(EUICanvas.Bottom); }
    }

    /// <summary>
    /// Finds the scene's UIRoot: its UICamera and one canvas per EUICanvas, named after it.
    /// </summary>
    public void Initialize()
    {
        canvases.Clear();
        screens.Clear();
        GameObject root = GameObject.Find("UIRoot");
        if (root == null)
        {
            Debug.LogError("UIRoot not found");
            return;
        }
        Transform cameraTrans = root.transform.Find("UICamera");
        UICamera = cameraTrans != null ? cameraTrans.GetComponent<Camera>() : null;
        foreach (EUICanvas layer in System.Enum.GetValues(typeof(EUICanvas)))
        {
            Transform canvasTrans = root.transform.Find(layer.ToString());
            if (canvasTrans != null)
            {
                canvases[layer] = canvasTrans.GetComponent<Canvas>();
            }
        }
    }

    private Canvas GetCanvas(EUICanvas layer)
    {
        Canvas canvas;
        return canvases.TryGetValue(layer, out canvas) ? canvas : null;
    }

    public void ShowGameUI(string name, params object[] paras)
    {
        UIBase ui = GetOrCreateUI(name);
        if (ui != null)
        {
            ui.Show(paras);
        }
    }

    public void CloseGameUI(string name, params object[] paras)
    {
        UIBase ui;
        if (screens.TryGetValue(name, out ui) && ui != null && ui.gameObject.activeSelf)
        {
            ui.Close(paras);
        }
    }

    private UIBase GetOrCreateUI(string name)
    {
        UIBase ui;
        if (screens.TryGetValue(name, out ui) && ui != null)
        {
            return ui;
        }
        GameObject prefab = Resources.Load<GameObject>(GlobalConst.PATH_UI + name);
        if (prefab == null)
        {
            Debug.LogError("no UI view " + GlobalConst.PATH_UI + name);
            return null;
        }
        GameObject go = GameObject.Instantiate(prefab);
        // Named exactly after the screen, so paths like "MainUI/SettingButton" find it.
        go.name = name;
        ui = go.GetComponent<UIBase>();
        if (ui == null)
        {
            Debug.LogError("UI view " + name + " has no screen component");
            GameObject.Destroy(go);
            return null;
        }
        Canvas canvas = GetCanvas(ui.GetUICanvas());
        if (canvas != null)
        {
            go.transform.SetParent(canvas.transform, false);
        }
        screens[name] = ui;
        ui.Init(go.transform);
        return ui;
    }
}
