// Stand-in for the native web view component that WebNoticeWnd shows the notice page in. It is
// not the plugin: it keeps the page address and shows nothing.
using UnityEngine;

public class SampleWebView : MonoBehaviour
{
    public string url;

    public void disMissView()
    {
    }
}
