/*
 * Tracks which UIDragPanelContents under this object, at any depth, is nearest to focusPosition,
 * and raises OnItemFocused and OnItemCancelFocused when that choice changes. An optional timer
 * calls Refocus to spring the parent panel so the nearest item sits on the point. Focus moves a
 * chosen object there instead and sets a manual flag that pauses tracking until the spring's
 * finish callback clears it. OnEnable runs Refocus first so the parent UIDraggablePanel is found
 * before anything else uses it.
 */
using UnityEngine;

public class FocusOnTargetInDrag : MonoBehaviour
{
    public SpringPanel.OnFinished onFinished;

    public delegate void OnFocusChange(GameObject go);
    private UIDraggablePanel mDrag;
    /// <summary>
    /// Last object passed to InternalFocus; Focus checks it for the sound, and a manual focus
    /// raises the cancel event for it.
    /// </summary>
    GameObject mfocusedObject;
    public Transform focusPosition;
    /// <summary>
    /// Candidate that tracking currently treats as focused, compared each frame with the nearest
    /// one.
    /// </summary>
    private Transform focusedItem;
    public OnFocusChange OnItemFocused;
    public OnFocusChange OnItemCancelFocused;
    private bool isManualFocusing;
    private bool isPressed;
    public float springStrength = 8f;
    public bool isAutoFocus;
    /// <summary>
    /// Counts unpressed, non-manual seconds; auto refocus fires above 0.1.
    /// </summary>
    private float autoFocusTimer = 0f;

    private bool isFocusing = false;

    private Vector3 missingItemPosition;

    public bool isMute = false;

    public GameObject focusedObject
    {
        get
        {
            return mfocusedObject;
        }
    }

    public bool IsManualFocusing
    {
        get
        {
            return isManualFocusing;
        }
    }

    public bool IsPressed
    {
        get
        {
            return isPressed;
        }
        set
        {
            // Releasing restarts the wait, so no refocus happens until 0.1 s after the press ends.
            isPressed = value;
            if (!isPressed)
            {
                autoFocusTimer = 0f;
            }
        }
    }

    public bool IsFocusing
    {
        get
        {
            return isFocusing;
        }
    }

    private void OnEnable()
    {
        Refocus();
    }

    /// <summary>
    /// Hooked by Refocus to the panel and its scroll bars, so ending a drag springs back to the
    /// nearest item.
    /// </summary>
    private void OnDragFinished()
    {
        if (enabled) Refocus();
    }

    void Update()
    {
        // Find the item closest to the center of the scroll view
        float min = float.MaxValue;
        Transform trans = transform;
        Transform closestItem = null;

        // GetComponentsInChildren searches this object and all its descendants, skips inactive
        // ones by default, and allocates a new array each frame. Candidates come in hierarchy
        // order, and the strict < below keeps the first one on equal distance.
        UIDragPanelContents[] items = trans.GetComponentsInChildren<UIDragPanelContents>();
        for (int i = 0, imax = items.Length; i < imax; ++i)
        {
            Transform t = items[i].transform;
            float sqrDist = Vector3.SqrMagnitude(t.position - focusPosition.position);

            if (sqrDist < min)
            {
                min = sqrDist;
                closestItem = t;
            }
        }
        // Tracking pauses while a manual focus is running; with no candidates closestItem is null
        // and the old item gets a cancel event.
        if (isManualFocusing == false)
        {
            if (closestItem != focusedItem)
            {
                if (null != focusedItem && OnItemCancelFocused != null)
                {
                    OnItemCancelFocused(focusedItem.gameObject);
                }
                if (null != closestItem && OnItemFocused != null)
                {
                    OnItemFocused(closestItem.gameObject);
                }
                // The sound plays only on an item-to-item change, not on the first item found.
                if (null != closestItem && null != focusedItem)
                {
                    MakeSound("3");
                }
            }
            focusedItem = closestItem;
        }
        // Auto Focus
        if (isAutoFocus && !isPressed && !isManualFocusing)
        {
            // Example: with deltaTime 0.03 the timer passes 0.1 on the fourth frame and a refocus
            // starts.
            autoFocusTimer += Time.deltaTime;
            if (autoFocusTimer > 0.1f)
            {
                Refocus();
                autoFocusTimer = 0f;
            }
        }
    }

    void MakeSound(string soundName)
    {
        if (!isMute)
        {
            GameApp.GetAudioManager().PlayUIAudio(soundName);
        }
    }

    public void Refocus()
    {
        if (mDrag == null)
        {
            // Looked up once and cached; with no panel the component disables itself and Update
            // stops.
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

            if (mDrag == null)
            {
                Debug.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
                enabled = false;
                return;
            }
            else
            {
                // Assignment replaces any handler already set on these objects.
                mDrag.onDragFinished = OnDragFinished;
                if (mDrag.horizontalScrollBar != null)
                {
                    mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;
                }
                if (mDrag.verticalScrollBar != null)
                {
                    mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
                }
            }
        }

        if (null != focusedItem)
        {
            // Passed as non-manual so tracking keeps running while the panel springs.
            InternalFocus(focusedItem.gameObject, false);
        }
    }

    public void Focus(GameObject target)
    {
        // No sound when the target is already focused; the spring still runs.
        if (target != mfocusedObject)
            MakeSound("3");
        InternalFocus(target, true);
    }

    private void InternalFocus(GameObject target, bool isManual = false)
    {
        // mDrag is used without a null check, so Refocus must already have found the panel.
        if (mDrag.panel == null) return;

        Transform panelTransform = mDrag.panel.cachedTransform;
        if (target != null)
        {
            isManualFocusing = isManual;
            if (isManual)
            {
                // Cancels mfocusedObject, the last object focused through InternalFocus, not the
                // tracked item.
                if (null != mfocusedObject && OnItemCancelFocused != null)
                {
                    OnItemCancelFocused(mfocusedObject);
                }
                if (null != target && OnItemFocused != null)
                {
                    OnItemFocused(target);
                }
                // Syncing the tracked item keeps Update from raising events again for the same
                // target once the flag clears.
                focusedItem = target.transform;
            }
            mfocusedObject = target;

            // Example for a vertical panel: target at local y −250 and focus point at y −50 give
            // localMove.y −200, so the panel springs to localPosition.y + 200.
            Vector3 localTargetPos = panelTransform.InverseTransformPoint(target.transform.position);
            Vector3 localViewPos = panelTransform.InverseTransformPoint(focusPosition.position);
            Vector3 localMove = localTargetPos - localViewPos;

            // Axes with drag scale 0 cannot scroll, so their offset is dropped.
            if (mDrag.scale.x == 0f) localMove.x = 0f;
            if (mDrag.scale.y == 0f) localMove.y = 0f;
            if (mDrag.scale.z == 0f) localMove.z = 0f;

            isFocusing = true;
            SpringPanel sp = SpringPanel.Begin(mDrag.gameObject, panelTransform.localPosition - localMove, springStrength);
            // This assignment discards callbacks already on sp; += then builds a new combined
            // delegate and leaves the public onFinished field unchanged.
            sp.onFinished = onFinished;
            if (isManual)
                sp.onFinished += OnManualFocusFinished;
            else
                sp.onFinished += OnAutoFocusFinished;
        }
    }

    void OnManualFocusFinished()
    {
        isManualFocusing = false;
        // Restarts the auto-focus wait after a manual spring ends.
        autoFocusTimer = 0f;
        OnFocusFinish();
    }

    void OnAutoFocusFinished()
    {
        OnFocusFinish();
    }

    void OnFocusFinish()
    {
        isFocusing = false;
    }

    /// <summary>
    /// Slides items into the gap at MissingItemPosition, which must be set beforehand; nothing
    /// happens without a UIGrid.
    /// </summary>
    public void AdjustAfterMissingItem()
    {
        UIGrid grid = GetComponent<UIGrid>();
        if (null != grid)
        {
            if (grid.arrangement == UIGrid.Arrangement.Horizontal)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform item = transform.GetChild(i);

                    // Example: with cellWidth 100 and the gap at x 200, children at 300 and 400
                    // move to 200 and 300; those at or left of the gap stay.
                    if (item.localPosition.x - missingItemPosition.x > 0f)
                    {
                        Vector3 newPos = item.localPosition;
                        newPos.x = newPos.x - grid.cellWidth;
                        SpringPosition.Begin(item.gameObject, newPos, springStrength);
                    }
                }
            }
            else
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform item = transform.GetChild(i);

                    // Any arrangement other than Horizontal lands here. Example: with cellHeight
                    // 80 and the gap at y −80, children at −160 and −240 move to −80 and −160.
                    if (item.localPosition.y - missingItemPosition.y < 0f)
                    {
                        Vector3 newPos = item.localPosition;
                        newPos.y = newPos.y + grid.cellHeight;
                        SpringPosition.Begin(item.gameObject, newPos, springStrength);
                    }
                }
            }
        }
    }

    public Vector3 MissingItemPosition
    {
        get { return missingItemPosition; }
        set { missingItemPosition = value; }
    }
}
