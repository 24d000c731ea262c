/*
 * Turns a horizontal ScrollRect into a paged view, with one page per child of content and each
 * page as wide as this RectTransform. InitCom sizes content and stores each page's normalized
 * scroll position. Releasing a drag snaps to the page nearest the release point, pushed further by
 * _sensitivity. GoToPageBySmooting and CurrentPage snap from code, while GoToPage jumps at once.
 * Update lerps toward the target; OnPageChange reports a new page, OnDrag a drag or code snap
 * starting, and OnDragEnd partway through a snap.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
[AddComponentMenu("Layout/Extensions/PageView")]
[RequireComponent(typeof(ScrollRect))]
// 继承IEndDragHandler接口(实现松开鼠标触发事件功能)
// 继承IBeginDragHandler接口(实现拖动鼠标触发事件功能)
public class UIExtensions_PageView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    //在Inspector面板上看到的公共属性public
    public RectTransform content;

    /// <summary>
    /// -1 until a page is set, so the first SetCurrentPageIndex call with any valid index fires
    /// OnPageChange.
    /// </summary>
    private int _currentPage = -1;
    public int CurrentPage
    {
        get { return _currentPage; }
        set { GoToPageBySmooting(value); }
    }

    private ScrollRect _scrollRect;            // 获取scrollRect组建
    /// <summary>
    /// One normalized horizontal scroll position per page, each in [0, 1].
    /// </summary>
    private List<float> _boundaryData = new List<float>();   // 记录没页边界数据   

    private float _beginPos;
    private bool _isDraging;

    private bool _isDisplay;

    //就是有行为时候 发送的消息
    public Action<int> OnPageChange;
    public Action OnDrag;
    public Action OnDragEnd;

    /// <summary>
    /// Scales how far the drag distance is added past the release point before picking the nearest
    /// page.
    /// </summary>
    public float _sensitivity;          // 灵敏度
    private bool _stopMove = true;
    private float _startTime;
    private float _targetPos;
    public float _smooting = 4f;        // 滑动速度

    //必须 有Awake函数来初始化
    public void Awake()
    {
        InitCom();
    }

    #region 函数接口

    public void InitCom()
    {
        _boundaryData.Clear();
        if (null == content)
        {
            Debug.LogError("content == null");
            return;
        }
        int childCount = content.transform.childCount;
        // With no content or no children the boundary list stays empty, and GoToPage and
        // GoToPageBySmooting then reject every index.
        if (childCount == 0)
        {
            Debug.LogError("childCount == 0");
            return;
        }
        _scrollRect = transform.GetComponent<ScrollRect>();
        RectTransform rt = GetComponent<RectTransform>();

        // Example: 3 children and a 400-wide view give content 1200 wide and a scrollable width of
        // 800, so boundaries 0, 0.5 and 1. A single child gives just 0.
        float width = childCount * rt.rect.width;
        //设置宽度
        content.sizeDelta = new Vector2(width, rt.rect.height);

        //设置页面长度
        float rtWidth = content.rect.width - rt.rect.width;
        //根据rect设置滚动范围
        for (int i = 0; i < childCount; i++)
        {
            _boundaryData.Add(rtWidth > 0 ? (rt.rect.width * i) / rtWidth : 0f);
        }
    }

    private void Update()
    {
        // The snap advances only while no drag is active and a target is set.
        if (!_isDraging && !_stopMove)
            MoveToTarget();
    }

    #region 对外的接口
    public void GoToPageBySmooting(int index)
    {
        if (index >= 0 && index < _boundaryData.Count)
        {
            // OnDrag also fires for snaps started from code, not only for user drags.
            if (OnDrag != null)
            {
                OnDrag();
            }
            SetCurrentPageIndex(index);
            SetMoveTarget(index);
        }
        else
        {
            Debug.LogWarning("页码不存在");
        }
    }

    /// <summary>
    /// 跳转到指定页码
    /// </summary>
    /// <param name="index"></param>
    public void GoToPage(int index)
    {
        //检测index是否越界
        if (index >= 0 && index < _boundaryData.Count)
        {
            // Jumps at once with no animation, and ends any snap still running.
            _stopMove = true;
            _scrollRect.horizontalNormalizedPosition = _boundaryData[index];
            //需要调用
            SetCurrentPageIndex(index);
        }
        else
        {
            Debug.LogWarning("页码不存在");
        }
    }

    private void SetCurrentPageIndex(int index)
    {
        if (_currentPage != index)
        {
            _currentPage = index;
            if (OnPageChange != null)
            {
                OnPageChange(index);
            }
        }
    }
    #endregion

    /// <summary>
    /// 开始拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {

        _isDraging = true;
        _beginPos = _scrollRect.horizontalNormalizedPosition;

        if (OnDrag != null)
        {
            OnDrag();
        }
    }

    /// <summary>
    /// 结束拖拽
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        // 拖拽结束时记录的位置
        float endPos = _scrollRect.horizontalNormalizedPosition;

        // Example: drag from 0.5 to 0.6 with sensitivity 2 gives 0.6+0.2 = 0.8. With boundaries 0,
        // 0.5 and 1 the nearest is 1, so page 2 is chosen.
        endPos += (endPos - _beginPos) * _sensitivity;

        //保护，不会大于1或小于0
        endPos = endPos < 1f ? endPos : 1f;
        endPos = endPos > 0f ? endPos : 0f;

        // 标记当前页码
        int index = 0;
        float offset = Mathf.Abs(_boundaryData[index] - endPos);

        // Strict less-than means a tie keeps the lower page index.
        for (int i = 1; i < _boundaryData.Count; i++)
        {
            float tempOffset = Mathf.Abs(_boundaryData[i] - endPos);
            //记录下标
            if (tempOffset < offset)
            {
                index = i;
                offset = tempOffset;
            }
        }

        SetCurrentPageIndex(index);
        SetMoveTarget(index);
    }

    /// <summary>
    /// Expects a valid index; the callers in this class pass only ones in range. Resetting
    /// _isDisplay lets OnDragEnd fire again for this snap.
    /// </summary>
    public void SetMoveTarget(int index)
    {
        _targetPos = _boundaryData[index];
        _isDraging = false;
        _startTime = 0;
        _stopMove = false;
        _isDisplay = false;
    }

    public void MoveToTarget()
    {
        _startTime += Time.deltaTime;
        // t grows with elapsed time times _smooting, so at the default 4 the snap reaches t = 1
        // after about 0.25 seconds. Each frame lerps from the current position, which gives an
        // easing-out curve, and t = 1 lands exactly on the target.
        float t = _startTime * _smooting;
        //目标和当前的差值对于_scrollRect.horizontalNormalizedPosition  进行利率的成长
        //初始值，目前值，一个时间参数
        _scrollRect.horizontalNormalizedPosition = Mathf.Lerp(_scrollRect.horizontalNormalizedPosition, _targetPos, t);

        // OnDragEnd fires once per snap, when t reaches 0.4 (about 0.1 seconds at the default
        // speed).
        if (t >= 0.4 && _isDisplay == false)
        {
            _isDisplay = true;

            if (OnDragEnd != null)
            {
                OnDragEnd();
            }
        }

        //时间可以 停止滚动了
        if (t >= 1)
        {
            _stopMove = true;
        }
    }
    #endregion
}
