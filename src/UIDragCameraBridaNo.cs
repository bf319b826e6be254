/*
 * Forwards press, drag and scroll on this widget to a UIDraggableCamera and turns a click into
 * CameraFocusOnTarget focusing on this object. Awake takes the camera script from target, adding
 * one there if it is absent, or otherwise from the parents. It takes the focus controller from the
 * direct parent, which must carry one for clicks and Focus to work.
 */
using UnityEngine;

/// <summary>
/// Make the camera's point of focus be draggable.
/// 改写camera drag为camera focus
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Camera")]
public class UIDragCameraBridaNo : IgnoreTimeScale
{
    public delegate void VoidDelegate(GameObject go);
    // 替换触发拖动事件的对象
    [SerializeField][HideInInspector] Component target;
    private CameraFocusOnTarget focusControl;
    public VoidDelegate OnFocusedItemClicked;
    // 可拖动相机脚本
    public UIDraggableCamera draggableCamera;
	
    /// <summary>
    /// 聚焦到自己身上
    /// </summary>
    public void Focus()
    {
        focusControl.Focus(gameObject);
    }

    void Awake ()
    {
        // 判断有没有替换的对象
        if (target != null)
        {
			// 挂载 可拖动相机脚本到目标对象
            if (draggableCamera == null)
            {
                draggableCamera = target.GetComponent<UIDraggableCamera>();
                if (draggableCamera == null)
                {
                    draggableCamera = target.gameObject.AddComponent<UIDraggableCamera>();
                }
            }
            // Cleared once used; from here on the camera script is held in draggableCamera.
            target = null;
        }
        else if (draggableCamera == null)
        {
			// 没有替换对象，直接父亲节点寻找 可拖动相机脚本
            draggableCamera = NGUITools.FindInParents<UIDraggableCamera>(gameObject);
        }

        if (null==focusControl)
        {
            focusControl = transform.parent.GetComponent<CameraFocusOnTarget>();
        }
    }
	
    /// <summary>
    /// Windows平台的鼠标按带拖事件（未移动去执行）
    /// </summary>
    /// <param name="isPressed"></param>
    void OnPress (bool isPressed)
    {
        // Input is forwarded only while this component is enabled, the object is active and a
        // camera script was found.
        if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
            draggableCamera.Press(isPressed);
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    void OnClick()
    {
        // Clicks on an object named UIViewportAnchor do not refocus the camera.
        if (gameObject.name.Equals("UIViewportAnchor"))
        {
            return;
        }
        focusControl.Focus(gameObject);
    }

    /// <summary>
    /// 拖动事件
    /// </summary>
    /// <param name="delta"></param>
    void OnDrag (Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
            draggableCamera.Drag(delta);
    }

    /// <summary>
    /// 滚动事件
    /// </summary>
    /// <param name="delta"></param>
    void OnScroll (float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
            draggableCamera.Scroll(delta);
    }
}
