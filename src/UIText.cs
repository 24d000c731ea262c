/*
 * A Text that switches between a normal and a gray color, and also switches an attached Outline's
 * color when one is present. Awake records the starting color as normal and copies the outline
 * color into both outline slots. The gray outline therefore matches the normal one until
 * outlineColor.Gray is changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIText : Text
{
    public struct TextColor
    {
        public Color Normal;
        public Color Gray;
    }

    public Color colorGray;
    /// <summary>
    /// 常规色
    /// </summary>
    public Color colorNormal
    {
        // Kept apart from the current color, so SetGray(false) goes back to it after SetGray(true).
        get
        {
            return _colorNormal;
        }
        set
        {
            _colorNormal = value;
            // Setting the normal color applies it at once, even while the text is gray.
            color = value;
        }
    }
    private Color _colorNormal;
    private bool _hasOutline = false;
    public Outline outLine;
    public TextColor outlineColor;
    protected override void Awake()
    {
        base.Awake();
        _colorNormal = color;
        outLine = transform.GetComponent<Outline>();
        _hasOutline = outLine != null;

        if (_hasOutline)
        {
            outlineColor.Normal = outLine.effectColor;
            outlineColor.Gray = outLine.effectColor;
        }
    }

    public void SetGray(bool isGray)
    {
        color = isGray ? colorGray : colorNormal;

        if (_hasOutline)
        {
            outLine.effectColor = isGray ? outlineColor.Gray : outlineColor.Normal;
        }
    }
}
