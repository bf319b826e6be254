/*
 * Points the window's center anchor at the UI manager's camera whenever the window opens.
 */
using UnityEngine;

public class GuideColliderWnd : BaseWnd
{
	protected override void OnOpen()
	{
		Transform mAuchorT = WndRootGameobject.transform.Find("Anchor-Center");
		UIAnchor mUIanchor = mAuchorT.GetComponent<UIAnchor>();
		mUIanchor.uiCamera = GameApp.GetUIManager().GetUICamera();
	}
}
