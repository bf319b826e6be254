/*
 * Window holding the ZhuanJingGetPet panel: opening binds the center anchor to the UI camera and
 * registers the panel, and closing calls the panel's SetClose.
 */
using UnityEngine;



public class ZhuanJingRenWuWnd : BaseWnd
{
    protected override void OnOpen()
    {
        Transform anchorCenterTransform = WndRootGameobject.transform.Find("Anchor-Center");
        anchorCenterTransform.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        RenWuWndInit();
    }

    private void RenWuWndInit()
    {
        // Keeps any Instance the panel's Awake has already set.
        if (!ZhuanJingGetPet.Instance)
        {
            ZhuanJingGetPet.Instance = WndRootGameobject.GetComponentInChildren<ZhuanJingGetPet>();
        }
    }

    protected override void OnBeforeClose()
    {        
        if (ZhuanJingGetPet.Instance)
        {
            ZhuanJingGetPet.Instance.SetClose();
        }
    }
}
