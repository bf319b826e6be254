/*
 * Pops a web notice window. Each open resizes the title frame, positions its label and OK button,
 * looks up the SampleWebView if none is held, wires the shade and the OK button to close, and sets
 * a static flag that IsPoped reports. Before the window closes, the web view is dismissed and the
 * reference dropped, so the next open looks it up again.
 */
using UnityEngine;

public class WebNoticeWnd : BaseWnd
{
    /// <summary>
    /// Set on every open and never reset in this class.
    /// </summary>
    private static bool _isPoped = false;
	public SampleWebView myUniWebView;
	private GameObject _zhezhao = null;

	protected override void OnOpen()
	{
        AddReference();
	}

    private void AddReference()
    {
        WndRootGameobject.transform.Find("Anchor-Center/WndTitle/Background").localScale = new Vector3(866, 600, 1);
        WndRootGameobject.transform.Find("Anchor-Center/WndTitle/Label").localPosition = new Vector3(0, 275, -1);
        WndRootGameobject.transform.Find("Anchor-Center/WndTitle/ButtonOK").localPosition = new Vector3(0, -260, 0);
        if(myUniWebView == null)
        {
            myUniWebView = WndRootGameobject.transform.Find("Anchor-Center/PopupNoticeListPanel/AndroidView").GetComponent<SampleWebView>();
        }
        _zhezhao = WndRootGameobject.transform.Find("Anchor-Center/Shade").gameObject;
        UIEventListener.Get(_zhezhao).onClick = _Close;

        GameObject close = WndRootGameobject.transform.Find("Anchor-Center/WndTitle/ButtonOK").gameObject;

        UIEventListener.Get(close).onClick = _Close;

        _isPoped = true;
    }

    private void _Close(GameObject go)
    {
        base.CloseWnd();
    }

	protected override void OnBeforeClose()
	{
        myUniWebView.disMissView();
        myUniWebView = null;
	}

	public static bool IsPoped
	{
		get
		{
			return _isPoped;
		}
	}

}
