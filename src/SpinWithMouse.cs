/*
 * Turns target, or this object when target is unset, about its parent's Y axis by -0.5 × delta.x ×
 * speed degrees for each drag event, and stops the drag from counting as a click.
 */
using UnityEngine;

/// <summary>
/// 拖动物体左右翻转
/// </summary>
public class SpinWithMouse : MonoBehaviour
{
    public Transform target;
    public float speed = 1f;

    Transform mTrans;

    void Start()
    {
        mTrans = transform;
    }
    void OnDrag(Vector2 delta)
    {
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
        if (target != null)
        {
            target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
        }
        else
        {
            mTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * mTrans.localRotation;
        }
    }
}
