/*
 * Keeps a vertical UIGrid of child items paged around a focus point inside a draggable, clipped
 * panel. Init must run first to cache the grid, the parent draggable panel and the panel's
 * starting position and clip range, and to hook the end of a drag. When a drag ends, the active
 * child nearest FocusPosition is found, the PagerA instance supplies a start and end index around
 * it, only children in that range stay active, and the panel is offset by one cell height per row
 * between the range start and the focused child. SetSize configures the pager, and Focus pages
 * around a given index directly.
 */
using System.Collections.Generic;
using UnityEngine;
public class MFocusOnTarget : MonoBehaviour
{
    int _focusedContainerIndex;
    int _focusedElementIndex;
    UIGrid _mGrid;
    UIDraggablePanel _mDrag;
    GameObject _mfocusedObject;
    public GameObject FocusedObject
    {
        get { return _mfocusedObject; }
    }
    public Transform FocusPosition;
    Transform _focusedItem;
    /// <summary>
    /// Captured by Init as the baseline. Every reposition is computed from these values rather than
    /// the current ones, so offsets do not accumulate.
    /// </summary>
    Vector3 _startPos = new Vector3(0, 0, 0);
    Vector4 _statClip = new Vector4(0, 0, 600, 400);
    List<object> _userData = new List<object>();
    public delegate void ObjDelegate(Object go);
    public ObjDelegate OnBind;
    void Start()
    {
    }

    /// <summary>
    /// Requires a UIDraggablePanel on a parent and a UIGrid on this object, and should run before
    /// the panel is scrolled, since the position captured here is the baseline.
    /// </summary>
    public void Init()
    {
        _mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        _mGrid = GetComponent<UIGrid>();
        _mDrag.onDragFinished = _OnDragFinished;
        _startPos = _mDrag.panel.transform.localPosition;
        _statClip = _mDrag.panel.clipRange;
    }

    /// <summary>
    /// Created once and reconfigured by each SetSize call.
    /// </summary>
    PagerA _pa = new PagerA();
    /// <summary>
    /// The three sizes go to the pager and shape the ranges that GetPage returns later.
    /// </summary>
    public void SetSize(int prevSize, int viewSize, int tailsize)
    {
        _pa.Init(prevSize, viewSize, tailsize);
        _ShowPage();
    }

    void _ShowPage()
    {

        float minDis = float.MaxValue;
        Transform view = this.transform;
        Transform nearestChild = null;
        for (int x = 0, count = view.childCount; x < count; x++)
        {
            Transform child = view.GetChild(x);
            if (child.gameObject.activeSelf)
            {
                float dis = Vector3.SqrMagnitude(child.position - FocusPosition.position);
                if (dis < minDis)
                {
                    minDis = dis;
                    nearestChild = child;
                }
            }
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Acts only when no draggable panel is cached yet. If none is found in the parents, the
    /// component disables itself with a warning; otherwise drag end is hooked on the panel and on
    /// any scroll bars, so scroll bar drags also re-page.
    /// </summary>
    public void Refocus()
    {
        if (_mDrag == null)
        {
            _mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

            if (_mDrag == null)
            {
                Debuger.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
                enabled = false;
            }
            else
            {
                _mDrag.onDragFinished = _OnDragFinished;

                if (_mDrag.horizontalScrollBar != null)
                {
                    _mDrag.horizontalScrollBar.onDragFinished = _OnDragFinished;
                }

                if (_mDrag.verticalScrollBar != null)
                {
                    _mDrag.verticalScrollBar.onDragFinished = _OnDragFinished;
                }
            }
        }
    }

    /// <summary>
    /// No nearest-child search is done: the given index is treated as the focused one.
    /// </summary>
    public void Focus(int index)
    {
        _CalView(index);
    }

    void _InternalFocus(int index, bool isManual = false)
    {
        if (_mDrag.panel != null)
        {
            Transform t = _mDrag.panel.cachedTransform;
            float height = _mGrid.cellHeight;
            Vector3 p = new Vector3(0, index * height, 0);
            SpringPanel sp = SpringPanel.Begin(_mDrag.gameObject, t.localPosition - p, 0);
        }
    }

    /// <summary>
    /// Moves the panel up by index cell heights from its start and moves the clip centre down by
    /// the same amount, so the visible window stays put while the content shifts. Example:
    /// cellHeight 100 and index 2 give position start + (0, 200, 0) and clip y equal to start y −
    /// 200.
    /// </summary>
    private void _SetClipRange(int index)
    {
        float height = _mGrid.cellHeight;
        _mDrag.panel.transform.localPosition = _startPos + new Vector3(0, index * height, 0);
        _mDrag.panel.clipRange = _statClip + new Vector4(0, -index * height, 0, 0);
    }

    /// <summary>
    /// Activates the children whose index lies in the range and deactivates the rest, then calls
    /// Reposition to lay the grid out again.
    /// </summary>
    private void _ShowPage(int startIndex, int endIndex)
    {

        for (int x = 0; x < this.transform.childCount; ++x)
        {
            NGUITools.SetActive(this.transform.GetChild(x).gameObject, _isInArea(startIndex, endIndex, x));
        }

        _mGrid.Reposition();
    }

    /// <summary>
    /// Both ends are inclusive: the range 2..5 accepts 2 and 5.
    /// </summary>
    bool _isInArea(int startIndex, int endIndex, int idx)
    {
        return startIndex <= idx && idx <= endIndex;
    }

    void _OnDragFinished()
    {
        _CalView();
    }
    void _Drag()
    {

        Transform panelTrans = _mDrag.panel.cachedTransform;
        Vector3 objTarPos = panelTrans.InverseTransformPoint(_focusedItem.transform.position);
        Vector3 tarPos = panelTrans.InverseTransformPoint(FocusPosition.position);

        Vector3 c = objTarPos - tarPos;


        Debuger.Log("this._focusedItem.transform.position:" + this._focusedItem.transform.position + ",:" + _focusedItem.transform.localPosition);
        Debuger.Log("FocusPosition.position:" + FocusPosition.position + ",:" + FocusPosition.localPosition);
        Debuger.Log("_CalObj:" + c + "," + objTarPos + "," + tarPos + "," + this._mDrag.gameObject.transform.position);

    }
    void _CalObj()
    {
        int focusedIndex = 0;
        _CalFocusedIndex(ref focusedIndex);

        Transform panelTrans = _mDrag.panel.cachedTransform;
        Vector3 tmpVector = this._focusedItem.transform.position;
        tmpVector = new Vector3(FocusPosition.position.x, tmpVector.y, FocusPosition.position.z);
        Vector3 tarPos = panelTrans.InverseTransformPoint(FocusPosition.position);
        Vector3 c = tmpVector - tarPos;

        if (Vector3.Distance(c, new Vector3(0, 1, 0)) < 10)
        {
            Debuger.Log("_CalObj_CalView3");
            _CalView();
        }
        else
        {
            Debuger.Log("_CalObj_Drag");

            _Drag();
        }
    }

    /// <summary>
    /// Finds the nearest active child, then pages around it.
    /// </summary>
    private void _CalView()
    {

        int focusedIndex = 0;
        _CalFocusedIndex(ref focusedIndex);
        _CalView(focusedIndex);
    }

    /// <summary>
    /// Compares squared world distances to FocusPosition over active children only, keeping the
    /// first child on a tie. The index is the sibling position, which counts inactive siblings too.
    /// If no child is active, the index stays 0 and _focusedItem becomes null.
    /// </summary>
    private void _CalFocusedIndex(ref int focusedIndex)
    {
        int nearestIndex = 0;
        float minDis = float.MaxValue;
        Transform view = this.transform;
        Transform nearestChild = null;
        for (int x = 0, count = view.childCount; x < count; x++)
        {
            Transform child = view.GetChild(x);
            if (child.gameObject.activeSelf)
            {
                float dis = Vector3.SqrMagnitude(child.position - FocusPosition.position);
                if (dis < minDis)
                {
                    minDis = dis;
                    nearestChild = child;
                    nearestIndex = x;
                }
            }
        }
        focusedIndex = nearestIndex;

        Debuger.Log("focusedIndex:" + focusedIndex);
        _focusedItem = nearestChild;
    }

    /// <summary>
    /// Example: focused index 7 with a page of 5..9 activates children 5 through 9 and offsets the
    /// panel by 7 − 5 = 2 cells.
    /// </summary>
    private void _CalView(int focusedIndex)
    {
        int startIndex = 0;
        int endIndex = 0;

        _CalView(focusedIndex, ref startIndex, ref endIndex);

        _ShowPage(startIndex, endIndex);

        int fTmp = (focusedIndex - startIndex);

        _SetClipRange(fTmp);
    }

    /// <summary>
    /// The child count includes inactive children, so the pager covers every item.
    /// </summary>
    private void _CalView(int focusIndex, ref int startIndex, ref int endIndex)
    {
        _pa.GetPage(focusIndex, this.transform.childCount, ref startIndex, ref endIndex);
    }
}
