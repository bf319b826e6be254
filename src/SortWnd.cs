/*
 * Opens the sort window, stores it as the static instance and gives its center anchor the UI
 * camera; sortWndInit then hands setup to CardSort.
 */
using UnityEngine;

public class SortWnd : BaseWnd
{
    public static SortWnd mInstance;

    protected override void OnOpen()
    {
        mInstance = this;
        Transform centerAnchor = WndRootGameobject.transform.Find("Anchor-Center");
        centerAnchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
    }

    //功能初始化  //特定窗口特定功能初始化
    public void sortWndInit(int i, string WndName)
    {
        // The CardSort is looked up in the window's children only once; later calls reuse the
        // stored instance.
        if (!CardSort.Instance)
        {
          CardSort.Instance = WndRootGameobject.GetComponentInChildren<CardSort>();
        }
        CardSort.Instance.CardSortInit(i, WndName);
    }
}
