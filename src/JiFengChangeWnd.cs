/*
 * Opening the window points its center anchor at the UI camera. It then finds the
 * JiFengChangePanel if Instance is unset and calls Init to load the card prefab.
 */
using UnityEngine;
public class JiFengChangeWnd : BaseWnd
{
    protected override void OnOpen()
    {
        Transform anchorTrans = WndRootGameobject.transform.Find("Anchor-Center");
        anchorTrans.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        JiFengChangeInit();
    }

    private void JiFengChangeInit()
    {
        if (!JiFengChangePanel.Instance)
        {
            JiFengChangePanel.Instance = WndRootGameobject.GetComponentInChildren<JiFengChangePanel>();
        }
        JiFengChangePanel.Instance.Init();
    }

}
