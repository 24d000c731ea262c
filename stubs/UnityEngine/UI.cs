// Stand-in for Unity's UnityEngine.UI (Selectable/Button line, graphics and mesh effects, ScrollRect), written from the game's callers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { PreRender }

    public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        // Falls back to the node's own Graphic, also when that was added after this component.
        public Graphic targetGraphic
        {
            // Unity's getter returns the field as it is; only the editor's Reset fills it from the
            // node.
            get { if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>(); return m_TargetGraphic; }
            set => m_TargetGraphic = value;
        }
        public Image image { get => targetGraphic as Image; set => m_TargetGraphic = value; }

        /// <summary>
        /// Unity's IsInteractable also gives false when a parent CanvasGroup blocks interaction;
        /// this stub reads only the field.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;
        /// <summary>
        /// Unity uses these four handlers to track hover and press and run the colour or sprite
        /// transition; here they do nothing.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        // Not serialized: every instance (and every clone) starts with its own, empty event.
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        // A press only counts on an active, enabled, interactable button.
        void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) => Press();
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;
        /// <summary>
        /// Setting isOn only stores the value here; Unity's Toggle also notifies its ToggleGroup
        /// and fires onValueChanged.
        /// </summary>
        public bool isOn { get => m_IsOn; set => m_IsOn = value; }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; m_Value = Mathf.Clamp(m_Value, m_MinValue, m_MaxValue); } }
        /// <summary>
        /// Clamps as Unity does, but has no wholeNumbers rounding and no onValueChanged event.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;
    }

    // Vertices plus a triangle index list, as the mesh effects expect.
    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        internal List<UIVertex> vertices => verts;

        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) =>
            verts.Add(new UIVertex { position = position, normal = Vector3.back, color = color, uv0 = uv0 });
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
        // One vertex per triangle corner (three per triangle).
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }
        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            int start = verts.Count;
            verts.AddRange(stream);
            for (int i = 0; i + 2 < stream.Count; i += 3) AddTriangle(start + i, start + i + 1, start + i + 2);
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
        protected bool useLegacyMeshGeneration { get; set; }

        // The vertices of the last Rebuild, after the mesh effects: for tests and tools to look at.
        public List<UIVertex> builtVertices { get; } = new List<UIVertex>();

        // Builds the mesh: OnPopulateMesh, then ModifyMesh of each active BaseMeshEffect on this node.
        public virtual void Rebuild(CanvasUpdate update)
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var effect in GetComponents<BaseMeshEffect>())
                if (effect.IsActive()) effect.ModifyMesh(vh);
            builtVertices.Clear();
            builtVertices.AddRange(vh.vertices);
        }

        // One quad over the rect, in the graphic's colour.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var rt = rectTransform;
            Rect r = rt != null ? rt.rect : default;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin, 0), c, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax, 0), c, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax, 0), c, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin, 0), c, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public void SetNativeSize()
        {
            // Unity divides the sprite size by the image's pixels per unit and sets anchorMax to
            // anchorMin first; this stub copies the sprite's pixel size unchanged.
            if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }

    // No glyphs here: the text's mesh is the plain quad of its rect.
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Adds copies of the mesh, moved by the effect distance and drawn in effectColor, under the original.
    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
        public Vector2 effectDistance { get => m_EffectDistance; set => m_EffectDistance = value; }
        protected virtual Vector2[] Offsets() => new[] { m_EffectDistance };

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var src = new List<UIVertex>();
            vh.GetUIVertexStream(src);
            var result = new List<UIVertex>();
            Color32 c = m_EffectColor;
            foreach (var d in Offsets())
                foreach (var v in src)
                {
                    var copy = v;
                    copy.position = v.position + new Vector3(d.x, d.y, 0);
                    copy.color = c;
                    result.Add(copy);
                }
            result.AddRange(src);
            vh.Clear();
            vh.AddUIVertexTriangleStream(result);
        }
    }

    public class Outline : Shadow
    {
        protected override Vector2[] Offsets()
        {
            var d = effectDistance;
            return new[] { d, new Vector2(d.x, -d.y), new Vector2(-d.x, d.y), new Vector2(-d.x, -d.y) };
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        // Scroll ranges: how far the content can move past the view (viewport rect, else own rect).
        Rect ViewRect => (viewport != null ? viewport : transform as RectTransform).rect;
        float RangeX => content == null ? 0f : Mathf.Max(0f, content.rect.width - ViewRect.width);
        float RangeY => content == null ? 0f : Mathf.Max(0f, content.rect.height - ViewRect.height);

        // 0 = content's left edge at the view's left, 1 = right edges aligned (content x = -range).
        public float horizontalNormalizedPosition
        {
            get { float w = RangeX; return w > 0f ? -content.anchoredPosition.x / w : 0f; }
            set { if (content != null) Move(new Vector2(-value * RangeX, content.anchoredPosition.y)); }
        }
        // 1 = top (content y = 0), 0 = bottom (content y = range).
        public float verticalNormalizedPosition
        {
            get { float h = RangeY; return h > 0f ? 1f - content.anchoredPosition.y / h : 0f; }
            set { if (content != null) Move(new Vector2(content.anchoredPosition.x, (1f - value) * RangeY)); }
        }
        public Vector2 normalizedPosition => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);

        void Move(Vector2 pos)
        {
            if (content.anchoredPosition == pos) return;
            content.anchoredPosition = pos;
            // Fires at once inside the setter; Unity's ScrollRect invokes onValueChanged from its
            // LateUpdate after seeing the move.
            m_OnValueChanged.Invoke(normalizedPosition);
        }
    }
}
