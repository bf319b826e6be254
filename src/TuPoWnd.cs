/*
 * Window wrapper that, when opened, caches itself, points the centre anchor at the UI camera and
 * initialises TuPoPanel; TupoRespone forwards the server reply to the panel.
 */
using UnityEngine;

public class TuPoWnd : BaseWnd
{
	public static TuPoWnd mInstance;

	protected override void OnOpen()
	{
		mInstance = this;
		Transform centerAnchor = WndRootGameobject.transform.Find("Anchor-Center");
		centerAnchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
		ToPoWndInit();
	}

	public void ToPoWndInit()
	{
		// Finds the panel inside the window when no instance is cached.
		if (!TuPoPanel.Instance)
		{
			TuPoPanel.Instance = WndRootGameobject.GetComponentInChildren<TuPoPanel>();
		}
		TuPoPanel.Instance.init();
	}

	public void TupoRespone()
	{
		if (!TuPoPanel.Instance)
		{
			TuPoPanel.Instance = WndRootGameobject.GetComponentInChildren<TuPoPanel>();
		}
		TuPoPanel.Instance.respone();
	}
}
