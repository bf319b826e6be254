/*
 * Opens the picker: binds the centre anchor to the UI camera, takes the panel's static Instance
 * from the window root if unset, then calls init to open a rank tab.
 */
using UnityEngine;
public class SelectShiPinLianHuaWnd : BaseWnd
{
    protected override void OnOpen()
    {
        Transform AnchorCenter = WndRootGameobject.transform.Find("Anchor-Center");
       
        AnchorCenter.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        
        SelectLianHuaInit();
    }
    void SelectLianHuaInit()
    {
        if (!SelectShiPinLianHuaPanel.Instance)
        {
            SelectShiPinLianHuaPanel.Instance = this.WndRootGameobject.GetComponentInChildren<SelectShiPinLianHuaPanel>();
        }
        SelectShiPinLianHuaPanel.Instance.init();
    }
}
