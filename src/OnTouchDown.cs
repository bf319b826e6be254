/*
 * Turns raw touches into UI events each frame. Every touch that begins this frame is raycast from
 * the main camera, and the hit object receives an OnMouseDown message. A single moving finger
 * raises the left or right drag callback.
 */
using UnityEngine;

/// <summary>
/// 监听触摸屏幕的变化
/// 划屏（左右）
/// 点击
/// </summary>
public class OnTouchDown : MonoBehaviour
{
    public delegate void VoidDelegate();
    public VoidDelegate OnDraggedLeft;
    public VoidDelegate OnDraggedRight;

    float mouseX;

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit = new RaycastHit();
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {
                if (Camera.main != null)
                {
                    // Construct a ray from the current touch coordinates
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                    if (Physics.Raycast(ray, out hit))
                    {
                        hit.transform.gameObject.SendMessage("OnMouseDown");
                    }
                }
            }
        }

        //手指移动动作
        if (Input.touchCount == 1)
        {
            mouseX = Input.GetAxis("Mouse X");

            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // Horizontal movement must pass 0.5 either way, and values in between raise
                // nothing. The callback fires on every frame that qualifies, so one long swipe may
                // raise it several times.
                if (mouseX < -0.5f)
                {
                    if (null != OnDraggedLeft)
                    {
                        OnDraggedLeft();
                    }
                }
                else if (mouseX > 0.5f)
                {
                    if (null != OnDraggedRight)
                    {
                        OnDraggedRight();
                    }
                }
            }
        }
    }
}
