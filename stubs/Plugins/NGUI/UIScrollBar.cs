// Small replacement of NGUI 2.x's UIScrollBar, written from the game's calls; not NGUI's code. It keeps
// its bar size and the drag-finished callback (no dragging is simulated).
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    [SerializeField] float mSize = 1f;

    public OnDragFinished onDragFinished;

    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
