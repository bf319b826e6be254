/*
 * On open, points the centre anchor at the UI camera and, if UIGetPet.Instance is unset, takes it
 * from this window's children. Before closing, calls SetClose on that instance.
 */
using UnityEngine;

public class RenWuWnd : BaseWnd
{
    protected override void OnOpen()
    {
        //设置窗口布局
        Transform anchorTransform = WndRootGameobject.transform.Find("Anchor-Center");
        anchorTransform.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        RenWuWndInit();
    }

    //窗口内容初始化
    private void RenWuWndInit()
    {
        if (!UIGetPet.Instance)
        {
            UIGetPet.Instance = WndRootGameobject.GetComponentInChildren<UIGetPet>();
        }
    }

    protected override void OnBeforeClose()
    {

        if (UIGetPet.Instance)
        {
            UIGetPet.Instance.SetClose();
        }
    }
}
