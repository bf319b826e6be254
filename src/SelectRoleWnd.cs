/*
 * Window wrapper: on opening it anchors the centre to the UI camera and initialises the panel, and
 * UpdateOnce re-sorts and rebuilds the list through SortInit.
 */
using UnityEngine;
/// <summary>
/// 角色选择界面
/// </summary>
public class SelectRoleWnd : BaseWnd
{
    protected override void OnOpen()
    {
        Transform trans = WndRootGameobject.transform.Find("Anchor-Center");
        trans.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        SelectRoleInit();

    }
    /// <summary>
    /// 角色选择预制体初始化自身panel
    /// </summary>
    private void SelectRoleInit()
    {
        if (!SelectRolePanel.Instance)
            SelectRolePanel.Instance = WndRootGameobject.GetComponentInChildren<SelectRolePanel>();
        SelectRolePanel.Instance.init();
    }

    /// <summary>
    /// 重新排序并刷新角色列表
    /// </summary>
    public override void UpdateOnce()
    {
        if (!SelectRolePanel.Instance)
            SelectRolePanel.Instance = WndRootGameobject.GetComponentInChildren<SelectRolePanel>();
        SelectRolePanel.Instance.SortInit();
        
    }
}
