// The Unity player's part of the start: builds the objects the game's Main scene holds, in the order the game needs.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public static class MainScene
{
    public const float ScreenWidth = 1080, ScreenHeight = 1920;

    /// <summary>UIRoot before Main (MyGameManager.Awake finds /UIRoot), then the game world.</summary>
    public static void Build()
    {
        var uiRoot = new GameObject("UIRoot");
        new GameObject("UICamera", typeof(Camera)).transform.SetParent(uiRoot.transform, false);
        foreach (var name in Enum.GetNames(typeof(EUICanvas)))
        {
            var canvas = new GameObject(name, typeof(Canvas));
            canvas.transform.SetParent(uiRoot.transform, false);
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(ScreenWidth, ScreenHeight);
        }
        new GameObject("EventSystem", typeof(EventSystem)).transform.SetParent(uiRoot.transform, false);
        new GameObject("Main", typeof(MyGameManager));
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/World")).name = "World";
    }
}
