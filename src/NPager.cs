/*
 * Snaps a draggable NGUI panel so that the active child nearest focusPosition springs onto it,
 * then shows only a window of children. Until a child is focused, Update picks the nearest one
 * each frame; afterwards _UpdateTarget runs when a drag finishes. When the spring ends, _ShowPage
 * asks PagerA for the page range, toggles the children and shifts the panel by grid cell height.
 * SetPageSize has to run first, because _ResetPanel relies on the grid and baseline it saves.
 */
using System;
using UnityEngine;

public class NPager : MonoBehaviour
{
    public Transform focusPosition;

    public GameObject focusedObject { get { return mfocusedObject; } }

    UIDraggablePanel mDrag;
    GameObject mfocusedObject;
    private int _startIndex;
    private UIGrid _grid;
    private Transform _focusedItem;
    /// <summary>
    /// Finds the draggable panel once and assigns _UpdateTarget to its drag-finished callbacks and
    /// its scrollbars', replacing any earlier handler. It then springs toward the child chosen
    /// last.
    /// </summary>
    public void Refocus()
    {
        if (mDrag == null)
        {
            // Try to find the scroll view the dragged object is contained within
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
            if (mDrag == null)
            {
                Debuger.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
                return;
            }
            mDrag.onDragFinished = _UpdateTarget;
            if (mDrag.horizontalScrollBar != null)
            {
                mDrag.horizontalScrollBar.onDragFinished = _UpdateTarget;
            }
            if (mDrag.verticalScrollBar != null)
            {
                mDrag.verticalScrollBar.onDragFinished = _UpdateTarget;
            }
        }

        if (null != _focusedItem)
        {
            InternalFocus(_focusedItem.gameObject);
        }
    }
    public float _springStrength = 8f;
    PagerA _pa = new PagerA();
    int _focusedIndex = -1;
    Vector3 _startPos = new Vector3(0f, 0f, 0f);
    Vector4 _startClips = new Vector4(0f, 0f, 0f, 0f);

    /// <summary>
    /// Picks the nearest child until one has been focused; after that a new spring starts only
    /// when a drag finishes.
    /// </summary>
    void Update()
    {
        if (mfocusedObject == null)
        {
            _UpdateTarget();
        }
    }
    /// <summary>
    /// Both points are taken into the panel's local space, and moving the panel by minus their
    /// offset brings the target onto focusPosition. A target at (0,-150) with focus at (0,0) moves
    /// the panel up by 150. Axes the panel cannot drag on are zeroed.
    /// </summary>
    void InternalFocus(GameObject target, bool isManual = false)
    {
        if (mDrag.panel == null) { return; }

        Transform t = mDrag.panel.cachedTransform;

        if (target != null)
        {
            mfocusedObject = target;

            Vector3 panelPos = t.InverseTransformPoint(target.transform.position);
            Vector3 panelCenter = t.InverseTransformPoint(focusPosition.position);

            Vector3 offset = panelPos - panelCenter;
            Debuger.Log(offset);

            if (mDrag.scale.x == 0f) offset.x = 0f;
            if (mDrag.scale.y == 0f) offset.y = 0f;
            if (mDrag.scale.z == 0f) offset.z = 0f;

            SpringPanel.Begin(mDrag.gameObject, t.localPosition - offset, _springStrength).onFinished = OnDragFinished;
        }
    }

    void _UpdateTarget()
    {
        var minDis = Single.MaxValue;
        var p = transform;
        Transform target = null;

        for (int i = 0, imax = p.childCount; i < imax; ++i)
        {
            Transform t = p.GetChild(i);

            if (t.gameObject.activeSelf)
            {
                // Squared distance is enough for comparing. Inactive children are skipped, and if
                // none is active the target stays null and nothing springs.
                var dis = Vector3.SqrMagnitude(t.position - focusPosition.position);
                if (dis < minDis)
                {
                    minDis = dis;
                    target = t;
                }
            }
        }
        _focusedItem = target;
        Refocus();
    }

    void OnDragFinished()
    {
        Debuger.Log("OnDragFinished");
        _ShowPage();
    }

    void _ShowPage()
    {
        // GetPage writes the page start into index and the page end into startIndex. With sizes
        // 1,1,1, ten children and _focusedIndex 4, the range is 3 to 5 and _focusedIndex becomes
        // 3.
        var index = _focusedIndex < 0 ? 0 : _focusedIndex;
        int startIndex = Mathf.Min(0, index);
        _pa.GetPage(index, transform.childCount, ref index, ref startIndex);
        _focusedIndex = index;
        _startIndex = index;
        _ShowPage(index, startIndex);
        _ResetPanel();
    }
    /// <summary>
    /// Both bounds are inclusive; every other child is hidden.
    /// </summary>
    void _ShowPage(int startIndex, int endIndex)
    {
        for (int i = 0; i <= transform.childCount - 1; i++)
        {
            if (i >= startIndex && i <= endIndex)
            {
                NGUITools.SetActive(transform.GetChild(i).gameObject, true);
            }
            else
            {
                NGUITools.SetActive(transform.GetChild(i).gameObject, false);
            }
        }
    }
    void _ResetPanel()
    {
        // Offsets are measured from the baseline saved by SetPageSize. The panel moves up by
        // cellHeight per row of _focusedIndex, while the clip moves down by the same amount.
        mDrag.panel.transform.localPosition = _startPos + new Vector3(0f, _grid.cellHeight * _focusedIndex, 0f);
        mDrag.panel.clipRange = _startClips + new Vector4(0f, (0f - _focusedIndex) * _grid.cellHeight, 0f, 0f);
        Debuger.Log("_ResetPanel");
    }
    /// <summary>
    /// Configures PagerA and records the panel's starting position and clip for _ResetPanel.
    /// Without a draggable parent it returns after configuring PagerA.
    /// </summary>
    public void SetPageSize(int prevSize, int midSize, int tailSize)
    {
        _pa.Init(prevSize, midSize, tailSize);
        if (mDrag == null)
        {
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        }
        if (mDrag == null) { return; }
        _startPos = mDrag.panel.transform.localPosition;
        _startClips = mDrag.panel.clipRange;
        _grid = GetComponent<UIGrid>();

    }

}
public class PagerA
{
    int _PageSize = 3;
    int _PrevSize = 1;
    int _CurrSize = 1;
    int _TailSize = 1;

    public int GetPage(int midstart, int total, ref int start, ref int end)
    {
        // The cases are checked in order; with sizes 1,1,1: 3 or fewer children shows all of them,
        // midstart 0 gives 0 to 2, midstart 8 of 10 gives 7 to 9, and midstart 4 gives 3 to 5. The
        // return value is always 0.
        if (total <= _PageSize)
        {
            start = 0;
            end = total - 1;
        }
        else if (midstart < _PrevSize)
        {
            start = 0;
            end = _PageSize - 1;
        }
        else if (midstart + _CurrSize + _TailSize >= total)
        {
            end = total - 1;
            start = total - _PageSize;
        }
        else
        {
            start = midstart - _PrevSize;
            end = midstart + _CurrSize + _TailSize - 1;
        }
        return 0;
    }

    public void Init(int prevSize, int midSize, int tailSize)
    {
        _PrevSize = prevSize;
        _CurrSize = midSize;
        _TailSize = tailSize;
        // The page size is the sum of the three parts, matching the default of 3 for 1,1,1.
        _PageSize = _PrevSize + _CurrSize + _TailSize;
    }
}
