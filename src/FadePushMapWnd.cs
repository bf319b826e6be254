/*
 * On open, binds the Anchor-Center anchor to the UI camera and pushes the window root to z =
 * -2000.
 */
using System;

using UnityEngine;

public class FadePushMapWnd : BaseWnd
{

	protected override void OnOpen()
	{
		Transform Camera = WndRootGameobject.transform.Find("Anchor-Center");
		Camera.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
		WndRootGameobject.transform.localPosition = new Vector3(0,0,-2000);
	}
}
