/// <summary>
/// 滚动容器: Horizontal 横向滚动; Vertical 纵向滚动。
/// 布局解释：
///     把子对象根据所在行列,计算出UI显示的整体大小,使用垂直和水平一行多个对象，多行对象，用ScrollRect进行满足滚动显示
///     布局规则: 默认按照索引排列 左上对齐。
///     行列格式:根据配置 cellWidth,cellHeight对父对象Content的大小进行扩展，
///              因为是固定的间距，复杂的排列方式可以自行扩展
/// </summary>
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// A pooled scrolling grid. Only items whose data indices fall within viewCount lines from the
/// first visible line are active; the rest wait in a queue for reuse. Init sets the data count and
/// the content size, and scrolling recomputes the first visible line. UpdateItem fills an item for
/// its data index when shown, and CollectItem runs when an item is released.
/// </summary>
[DisallowMultipleComponent]

public class UIDynamic : MonoBehaviour
{
    /// <summary>
    /// Horizontal scrolls sideways and stacks maxPerLine items in each column; Vertical scrolls
    /// down and puts maxPerLine items in each row.
    /// </summary>
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Both callbacks receive the item's GameObject and its data index. UpdateItem runs when an
    /// item is placed or force-refreshed; CollectItem runs before the item is pooled.
    /// </summary>
    public UnityAction<GameObject, int> UpdateItem;
    public UnityAction<GameObject, int> CollectItem;

    [Tooltip("horizontal： 每列数量\nvertical： 每行数量")]
    public int maxPerLine = 1;
    public float cellWidth = 200;
    public float cellHeight = 200;
    public float widthSpace = 0;
    public float hegithSpace = 0;
    public Arrangement arrangement;
    [Tooltip("horizontal:每行可视范围内的物体数量\nvertical:每列可视范围内的物体数量")]
    public int viewCount = 5;


    public ScrollRect scrollRect;
    public RectTransform content;
    public GameObject goItemPrefab;
    private int dataCount;
    private RectTransform _scrollRectTrans;
    /// <summary>
    /// The scroll limit set by SetUpdateContentSize: zero or negative for Horizontal (viewport
    /// width minus content width), and zero or positive for Vertical (content height minus viewport
    /// height), matching the sign content.anchoredPosition takes as it scrolls.
    /// </summary>
    private float max;
    /// <summary>
    /// -1 means Init has not laid the list out yet.
    /// </summary>
    private int curScrollPerLineIndex = -1;
    /// <summary>
    /// Active items with valid indices; unUseItem holds inactive ones waiting for reuse.
    /// </summary>
    private List<UIDynamicItem> listItem = new List<UIDynamicItem>();
    private Queue<UIDynamicItem> unUseItem = new Queue<UIDynamicItem>();

    private void Awake()
    {
        scrollRect.onValueChanged.AddListener(OnValueChanged);
        if (goItemPrefab != null && goItemPrefab.transform.IsChildOf(transform))
        {
            // An in-hierarchy template is moved out of the grid by placing it at index -1. With
            // maxPerLine 1 and Vertical, that is one row above the first cell.
            goItemPrefab.transform.localPosition = GetLocalPositionByIndex(-1);
        }
    }

    public List<UIDynamicItem> useList
    {
        get { return listItem; }
    }
    public RectTransform scrollRectTrans
    {
        get
        {
            if (_scrollRectTrans == null)
            {
                _scrollRectTrans = scrollRect.GetComponent<RectTransform>();
            }
            return _scrollRectTrans;
        }
    }
    private void PrintErrorInfo()
    {
        if (scrollRect == null)
        {
            Debug.LogError("动态容器UIDynamic:ScrollRect == null");
        }
        if (content == null)
        {
            Debug.LogError("动态容器UIDynamic:content == null");
        }
        if (goItemPrefab == null)
        {
            Debug.LogError("动态容器UIDynamic:goItemPrefab == null");
        }
    }
    public void Init(int dataCount)
    {
        if (scrollRect == null || content == null || goItemPrefab == null)
        {
            Debug.LogError("异常:请检测<" + gameObject.name + ">对象上UIWarpContent对应ScrollRect、Content、GoItemPrefab 是否存在值....");
            PrintErrorInfo();
            return;
        }

        if (curScrollPerLineIndex == -1)
        {
            this.dataCount = dataCount;
            SetUpdateContentSize();
            SetUpdateRectItem(0);
        }
        else
        {
            if (dataCount < this.dataCount)
            {
                this.dataCount = dataCount;
                SetUpdateContentSize();
                SetUpdateRectItem(GetCurScrollPerLineIndex(), true);
            }
            else
            {
                this.dataCount = dataCount;
                SetUpdateContentSize();
                SetUpdateRectItem(curScrollPerLineIndex, true);
            }
        }

    }

    public void JumpToIndex(int index)
    {
        float nomalizePos = 0;
        index = index / maxPerLine;
        if (arrangement == Arrangement.Horizontal)
        {
            nomalizePos = index * (cellWidth + widthSpace) + 0.5f * cellWidth - scrollRectTrans.sizeDelta.x * 0.5f;
            nomalizePos = Mathf.Clamp01(nomalizePos / -max);
            scrollRect.horizontalNormalizedPosition = nomalizePos;
        }
        else
        {
            nomalizePos = index * (cellHeight + hegithSpace) + 0.5f * cellHeight - scrollRectTrans.sizeDelta.y * 0.5f;
            nomalizePos = Mathf.Clamp01(nomalizePos / max);
            scrollRect.verticalNormalizedPosition = 1 - nomalizePos;
        }
    }

    /// <summary>
    /// 滚动监听
    /// </summary>
    /// <param name="vt2"></param>
    private void OnValueChanged(Vector2 vt2)
    {
        // Items are reshuffled only when the first visible line changes, so scrolling within one
        // line does nothing.
        int newScrollIndex = GetCurScrollPerLineIndex();
        if (newScrollIndex == curScrollPerLineIndex)
        {
            return;
        }
        SetUpdateRectItem(newScrollIndex);
    }
    private void SetUpdateRectItem(int scrollPerLineIndex, bool forceUpdate = false)
    {
        curScrollPerLineIndex = scrollPerLineIndex;
        //显示的数据索引范围[minDataIndex,maxDataIndex)
        int minDataIndex = curScrollPerLineIndex * maxPerLine;
        int maxDataIndex = (curScrollPerLineIndex + viewCount) * maxPerLine;
        maxDataIndex = Mathf.Min(maxDataIndex, dataCount);

        //清理索引外的对象
        for (int i = listItem.Count - 1; i >= 0; i--)
        {
            UIDynamicItem item = listItem[i];
            int index = item.Index;
            if (index < minDataIndex || index >= maxDataIndex)
            {
                CollectOne(item);
            }
        }

        UIDynamicItem item_Have;
        for (int i = minDataIndex; i < maxDataIndex; i++)
        {
            //索引下标越界，内容数目不足自动补齐,如果后期进行数据刷新
            if (i >= dataCount)
            {
                continue;
            }
            //索引范围内，如果没有则创建
            if (IsExistDataByDataIndex(i, out item_Have))
            {
                // Items already showing an index in range are left alone unless forceUpdate is
                // set; then they are moved back to their cell and UpdateItem is called again.
                if (forceUpdate)
                {
                    item_Have.transform.localPosition = GetLocalPositionByIndex(i);
                    CallUpdateItem(item_Have);
                }
            }
            else
            {
                CreateItem(i);
            }
        }
    }

    /// <summary>
    /// 缓存收集
    /// </summary>
    private void CollectOne(UIDynamicItem item)
    {
        // The callback gets the data index that is released, before the item is pooled.
        CallCollectItem(item);
        // Index -1 marks the item as holding no data while it sits in the pool.
        item.Index = -1;
        item.name = "collectItem";
        listItem.Remove(item);
        unUseItem.Enqueue(item);
        // A pooled item is parked outside the grid and deactivated until CreateItem takes it
        // again.
        item.transform.localPosition = CollectPosition;
        item.gameObject.SetActive(false);
    }

    /// <summary>
    /// 收容对象的位置 左上角
    /// </summary>
    private Vector3 CollectPosition
    {
        // One cell pitch to the left of and above the content's top-left origin, outside any cell.
        get { return new Vector3(-cellWidth - widthSpace, cellHeight + hegithSpace, 0); }
    }

    /// <summary>
    /// 根据索引获取位置
    /// </summary>
    private Vector3 GetLocalPositionByIndex(int index)
    {
        float x = 0;
        float y = 0;
        float z = 0;
        switch (arrangement)
        {
            case Arrangement.Horizontal:
                // Horizontal fills each column top to bottom, then moves right; Vertical fills
                // each row left to right, then moves down. With maxPerLine 3, index 7 is column 2,
                // row 1 in Horizontal and row 2, column 1 in Vertical. y is negative because cells
                // grow downward from the top-left.
                x = (index / maxPerLine) * (cellWidth + widthSpace);
                y = -(index % maxPerLine) * (cellHeight + hegithSpace);
                break;
            case Arrangement.Vertical:
                x = (index % maxPerLine) * (cellWidth + widthSpace);
                y = -(index / maxPerLine) * (cellHeight + hegithSpace);
                break;
        }

        return new Vector3(x, y, z);
    }

    private void CreateItem(int dataIndex)
    {
        UIDynamicItem item;
        if (unUseItem.Count > 0)
        {
            // A pooled item is reused before a new one is instantiated. The name is the index
            // padded to five digits, so 7 becomes "00007".
            item = unUseItem.Dequeue();
        }
        else
        {
            item = AddChild(goItemPrefab, content).AddComponent<UIDynamicItem>();
        }
        item.Index = dataIndex;
        item.transform.localPosition = GetLocalPositionByIndex(item.Index);
        item.name = dataIndex.ToString("D5");
        item.gameObject.SetActive(true);
        listItem.Add(item);
        CallUpdateItem(item);
    }

    private void CallUpdateItem(UIDynamicItem item)
    {
        if (UpdateItem != null)
        {
            UpdateItem(item.gameObject, item.Index);
        }
    }
    private void CallCollectItem(UIDynamicItem item)
    {
        if (CollectItem != null)
        {
            CollectItem(item.gameObject, item.Index);
        }
    }
    private bool IsExistDataByDataIndex(int dataIndex, out UIDynamicItem item)
    {
        item = null;
        if (listItem == null || listItem.Count <= 0)
        {
            return false;
        }
        // A linear search over the active items, which number at most viewCount*maxPerLine.
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].Index == dataIndex)
            {
                item = listItem[i];
                return true;
            }
        }
        return false;
    }

    private int GetCurScrollPerLineIndex()
    {
        int scrollPerLineIndex = 0;
        switch (arrangement)
        {
            case Arrangement.Horizontal:
                scrollPerLineIndex = Mathf.FloorToInt(Mathf.Abs(Mathf.Clamp(content.anchoredPosition.x, max, 0)) / (cellWidth + widthSpace));
                break;
            case Arrangement.Vertical:
                scrollPerLineIndex = Mathf.FloorToInt(Mathf.Clamp(content.anchoredPosition.y, 0, max) / (cellHeight + hegithSpace));
                break;
        }
        return scrollPerLineIndex;
    }

    private void SetUpdateContentSize()
    {
        // Line count rounds up: 10 items at 3 per line gives 4 lines, and the content size is then
        // 4 cells plus 3 gaps.
        int maxLine = Mathf.CeilToInt((float)dataCount / maxPerLine);
        switch (arrangement)
        {
            case Arrangement.Horizontal:
                Vector2 oldSizeX = content.sizeDelta;
                content.sizeDelta = new Vector2(cellWidth * maxLine + widthSpace * Mathf.Max(maxLine - 1, 0), content.sizeDelta.y);
                float xx = Mathf.Max(content.sizeDelta.x - scrollRectTrans.sizeDelta.x, 0);
                // When the content shrinks, its position is pulled back so it cannot sit scrolled
                // past the new end. xx is how far the content can scroll.
                if (content.sizeDelta.x < oldSizeX.x)
                {
                    if (content.anchoredPosition.x < -xx)
                    {
                        content.anchoredPosition = new Vector2(-xx, content.anchoredPosition.y);
                    }
                }
                max = Mathf.Min(0, scrollRectTrans.sizeDelta.x - content.sizeDelta.x);
                break;
            case Arrangement.Vertical:
                Vector2 oldSizeY = content.sizeDelta;
                content.sizeDelta = new Vector2(content.sizeDelta.x, cellHeight * maxLine + hegithSpace * Mathf.Max(maxLine - 1, 0));
                float yy = Mathf.Max(content.sizeDelta.y - scrollRectTrans.sizeDelta.y, 0);
                if (content.sizeDelta.y < oldSizeY.y)
                {
                    if (content.anchoredPosition.y > yy)
                    {
                        content.anchoredPosition = new Vector2(content.anchoredPosition.x, yy);
                    }
                }
                max = Mathf.Max(0, content.sizeDelta.y - scrollRectTrans.sizeDelta.y);
                break;

        }
    }

    private GameObject AddChild(GameObject goPrefab, Transform parent)
    {
        if (goPrefab == null || parent == null)
        {
            Debug.LogError("异常。UIWarpContent.cs addChild(goPrefab = null  || parent = null)");
            return null;
        }
        GameObject go = GameObject.Instantiate(goPrefab);
        go.layer = parent.gameObject.layer;
        go.transform.SetParent(parent, false);
        (go.transform as RectTransform).pivot = new Vector2(0, 1);
        return go;
    }

    private void OnDestroy()
    {
        // Unsubscribes from scroll events and drops references; after this the component cannot
        // lay items out again.
        scrollRect.onValueChanged.RemoveListener(OnValueChanged);
        scrollRect = null;
        content = null;
        goItemPrefab = null;
        UpdateItem = null;
        listItem.Clear();
        unUseItem.Clear();
        listItem = null;
        unUseItem = null;
    }

    /// <summary>
    /// 这里进行child对象重新排序,进行编辑器中布局
    /// </summary>
    [ContextMenu("SortChild")]
    private void SortChild()
    {
        //重置自身的大小
        content.pivot = new Vector2(0, 1);
        // Stretches the content to its parent's full rect, with its pivot at the top-left.
        content.anchorMin = Vector2.zero;
        content.anchorMax = Vector2.one;

        //重置数据索引
        dataCount = transform.childCount;
        //重置content的大小
        SetUpdateContentSize();
        // An editor context-menu action that lays out this object's own children, not content's,
        // in index order.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            //设置child的位置到左上角开始按照顺序排列
            child.localPosition = GetLocalPositionByIndex(i);
        }
    }
}
