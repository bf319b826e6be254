/*
 * Keeps the nearest child of this object lined up with a focus point. Each frame Update picks the
 * child nearest to focusPosition and raises OnItemFocused and OnItemCancelFocused when that choice
 * changes. With auto focus on, it calls Refocus after 0.1 s of unpressed time, which springs the
 * panel so that child sits on the point. Focus lets callers pick an item by hand: it raises the
 * same events and sets a manual flag that pauses tracking until the spring's finish callback
 * clears it. Refocus must run first, as OnEnable does, because it finds the parent
 * UIDraggablePanel that the other methods use.
 */
using UnityEngine;

public class FocusOnTarget : MonoBehaviour
{
    public SpringPanel.OnFinished onFinished;

    public delegate void OnFocusChange(GameObject go);
    private UIDraggablePanel mDrag;
    /// <summary>
    /// Last object passed to InternalFocus by either path; Focus compares against it to decide on
    /// the sound, and a manual focus raises the cancel event for it.
    /// </summary>
    GameObject mfocusedObject;
    public Transform focusPosition;
    /// <summary>
    /// Child that Update's tracking treats as focused; a manual focus overwrites it so tracking
    /// does not raise events again for the same child once the flag clears.
    /// </summary>
    private Transform focusedItem;
    public OnFocusChange OnItemFocused;
    public OnFocusChange OnItemCancelFocused;
    private bool isManualFocusing;
    private bool isPressed;
    public float springStrength = 8f;
    public bool isAutoFocus;
    /// <summary>
    /// When true, Update stops tracking, and InternalFocus still raises events but clears the
    /// manual flag and returns before moving the panel.
    /// </summary>
    public bool isNoFucusMode = false;
    /// <summary>
    /// Seconds of unpressed, non-manual time since the last auto refocus; Update refocuses once it
    /// passes 0.1.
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
        // Releasing resets the timer, so auto refocus waits a full 0.1 s after release instead of
        // snapping at once.
        set
        {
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
    /// Refocus hooks this to the panel and both scroll bars, so ending a drag springs the panel
    /// back onto the nearest child.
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

        // Squared distances skip the square root. The strict < keeps the first child on ties. With
        // no children closestItem stays null, so the old item gets a cancel event and focusedItem
        // becomes null.
        for (int i = 0, imax = trans.childCount; i < imax; ++i)
        {
            Transform t = trans.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(t.position - focusPosition.position);

            if (sqrDist < min)
            {
                min = sqrDist;
                closestItem = t;
            }
        }
        // Tracking pauses during a manual focus and in no-focus mode; the auto-focus block below
        // still runs, but in no-focus mode InternalFocus returns before moving anything.
        if (isManualFocusing == false && !isNoFucusMode)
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
                // The sound plays only when moving from one item to another, not when the first
                // item is found or the last one goes away.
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
            // Example: with deltaTime 0.03 the timer reads 0.03, 0.06, 0.09 and then 0.12, so the
            // refocus starts on the fourth frame.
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
            // Looked up once and cached; without a panel the component disables itself, which also
            // stops Update.
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

            if (mDrag == null)
            {
                Debug.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
                enabled = false;
                return;
            }
            else
            {
                // Plain assignment replaces any handler already set on the panel or scroll bars.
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
            // Passed as non-manual, so the manual flag stays clear and tracking keeps running
            // during the spring.
            InternalFocus(focusedItem.gameObject, false);
        }
    }

    public void Focus(GameObject target)
    {
        // No sound when focusing the object already focused, but the spring still runs.
        if (target != mfocusedObject)
            MakeSound("3");
        InternalFocus(target, true);
    }

    private void InternalFocus(GameObject target, bool isManual = false)
    {
        // mDrag is read without a null check, so Refocus must already have found the panel.
        if (mDrag.panel == null) return;

        Transform panelTransform = mDrag.panel.cachedTransform;
        // A null target changes nothing.
        if (target != null)
        {
            isManualFocusing = isManual;
            if (isManual)
            {
                // Cancels mfocusedObject rather than focusedItem, so the event goes to the last
                // object focused through InternalFocus.
                if (null != mfocusedObject && OnItemCancelFocused != null)
                {
                    OnItemCancelFocused(mfocusedObject);
                }
                if (null != target && OnItemFocused != null)
                {
                    OnItemFocused(target);
                }
                // Syncing focusedItem means that, once the manual flag clears, Update raises no
                // events unless another child is nearer than the target.
                focusedItem = target.transform;
            }
            mfocusedObject = target;
            if (isNoFucusMode)
            {
                isManualFocusing = false;
                return;
            }

            // Both points are taken into the panel's local space so the offset matches
            // panelTransform.localPosition. Example: target at local x 300 and focus point at x
            // 100 give localMove.x 200, and the panel springs to localPosition.x − 200, which
            // brings the target onto the point.
            Vector3 localTargetPos = panelTransform.InverseTransformPoint(target.transform.position);
            Vector3 localViewPos = panelTransform.InverseTransformPoint(focusPosition.position);
            Vector3 localMove = localTargetPos - localViewPos;

            // Axes the panel cannot scroll (scale 0) get no offset, so the spring moves only along
            // allowed axes.
            if (mDrag.scale.x == 0f) localMove.x = 0f;
            if (mDrag.scale.y == 0f) localMove.y = 0f;
            if (mDrag.scale.z == 0f) localMove.z = 0f;

            isFocusing = true;
            SpringPanel sp = SpringPanel.Begin(mDrag.gameObject, panelTransform.localPosition - localMove, springStrength);
            // The assignment drops any callbacks left on sp. The combined delegate built by += is
            // a new object, so the public onFinished field itself does not change.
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
        // Restarts the auto-focus wait so the next refocus comes 0.1 s after the manual spring
        // ends.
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
    /// Closes the gap at MissingItemPosition, which must be set first; nothing happens without a
    /// UIGrid on this object.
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

                    // Only children strictly to the right move, each by one cellWidth. Example:
                    // with cellWidth 100 and the gap at x 200, children at 0, 100, 300 and 400 end
                    // at 0, 100, 200 and 300.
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

                    // Any arrangement other than Horizontal takes this branch: children strictly
                    // below the gap move up by one cellHeight.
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
