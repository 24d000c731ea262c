/*
 * Makes a horizontal ScrollRect snap to whole pages, one per child of the content. InitStart sizes
 * the content to one viewport width per child and stores each page's normalized scroll position.
 * On release, OnEndDrag amplifies the drag by sensitivity and picks the nearest page, at most one
 * away from where the drag began. Update then eases toward that page and fires OnMoveEnd once it
 * settles. SetPageTo moves there from code, and OnPageChanged fires only when the index actually
 * changes. InitStart must run before any drag, because the drag handlers use the ScrollRect it
 * caches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PageView_Horizontal : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{

    ScrollRect rect;
    List<float> posList = new List<float>();
    float targetPos;
    bool isDrag = false;
    private int currentPageIndex;


    public Action<int> OnPageChanged=null;
    public Action<int> OnMoveEnd = null;

    public RectTransform content;


    public float sensitivity;
    private bool stopMove = true;
    private float startTime = 0;
    private float startDragPos;
    private int startIdx;

    public float smooting = 4.0f;
    // Use this for initialization
    public void InitStart(RectTransform _content)
    {
        // Makes the setup one-time: once the ScrollRect is cached, later calls are ignored, even
        // with a different content.
        if (rect != null)
            return;

        content = _content;
    
        rect = transform.GetComponent<ScrollRect>();

        RectTransform RT_ScrollView = transform as RectTransform;



        //设置content大小
        float width = content.transform.childCount * RT_ScrollView.rect.width;
        // With 4 children and an 800-wide viewport, the content becomes 3200 wide.
        content.sizeDelta = new Vector2(width, RT_ScrollView.rect.height);

        float totalMoveDistance = content.rect.width - RT_ScrollView.rect.width;

        for (var i = 0; i < rect.content.transform.childCount; i++)
        {
            // Continuing the example: the scrollable distance is 2400, so pages sit at 0, 1/3, 2/3
            // and 1. With a single child the distance is 0, and every page maps to 0 instead of
            // dividing by zero.
            posList.Add(totalMoveDistance > 0 ? RT_ScrollView.rect.width * i / totalMoveDistance : 0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDrag && !stopMove)
        {
            startTime += Time.deltaTime;
            // With smooting 4, t reaches 1 after 0.25 s. Each frame lerps from the current
            // position, so the motion eases out, and at t >= 1 the Lerp lands exactly on the
            // target.
            var t = startTime * smooting;
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targetPos, t);
            if (t >= 1)
            {
                stopMove = true;
                if (null != OnMoveEnd)
                {
                    OnMoveEnd(this.currentPageIndex);
                }
            }
        }
    }

    public int GetCurPageIndex()
    {
        return this.currentPageIndex;
    }

    public int GetMaxIdx()
    {
        return this.posList.Count - 1;
    }

    //设置前往第几页
    public void SetPageTo(int index,bool nodelay=false)
    {
        // An out-of-range index is silently ignored. With nodelay, startTime 1 makes t 4 on the
        // next frame, so the view snaps at once and OnMoveEnd still fires.
        if (index >= 0 && index < posList.Count)
        {
            SetPageIndex(index);
            targetPos = posList[index];
            if (nodelay)
                startTime = 1f;
            else
                startTime = 0f;
            stopMove = false;
        }
    }


    void SetPageIndex(int index)
    {
        // currentPageIndex starts at 0, so moving to page 0 at first raises no OnPageChanged.
        if (this.currentPageIndex != index)
        {
            this.currentPageIndex = index;
            //Action
            if (null != OnPageChanged)
            {
                OnPageChanged(index);
            }
        }
    }
    /// <summary>
    /// 开始滑动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {

        isDrag = true;
        startDragPos = rect.horizontalNormalizedPosition;
        startIdx = GetCurPageIndex();

    }
    /// <summary>
    /// 结束拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        var pos = rect.horizontalNormalizedPosition;
        int index = 0;
        // Example: the drag started at 0.33 and was released at 0.40, with sensitivity 2, so pos =
        // 0.40 + 0.07*2 = 0.54. That is nearest 2/3, so the target is index 2.
        pos += (pos - startDragPos) * sensitivity;

        pos = pos < 1 ? pos : 1;
        pos = pos > 0 ? pos : 0;
        // Starts from page 0 as the best match. The strict < keeps the lower index on ties.
        var v = Mathf.Abs(posList[index] - pos);
        for (int i = 1; i < posList.Count; i++)
        {
            var temp = Mathf.Abs(posList[i] - pos);
            if (temp < v)
            {
                index = i;
                v = temp;
            }
        }
        // Limits a swipe to one page from the page at drag start. The second clamp keeps the
        // result inside the list.
        index = Mathf.Clamp(index, startIdx - 1, startIdx + 1);
        index = Mathf.Clamp(index, 0, posList.Count - 1);
        SetPageIndex(index);
        targetPos = posList[index];

        isDrag = false;
        startTime = 0;
        stopMove = false;
    }

    public bool IsMoving()
    {
        // True while the finger is down or the snap animation is still running.
        return isDrag || (!stopMove);
    }
}
