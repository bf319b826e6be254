/*
 * Shows a tip that is dismissed by touch. OnOpen fills the message, name, title and bottom hint
 * labels from localized text, adds a large collider and routes its clicks to OnScreenTouched.
 * Update advances a timer toward stayTime, and touches before then are ignored. A later touch runs
 * onScreenTouched, closes the window and marks it closed for IsClosed.
 */
using UnityEngine;

public class TouchTipsWnd : BaseWnd
{
    public delegate void VoidDelegate();
    public VoidDelegate onScreenTouched;
    public string textId;
    public string touchTipsId;
    public string titleText;
    public float stayTime = 0.5f;
    /// <summary>
    /// Counts seconds since creation or the last ResetTimer, and stops growing once it reaches
    /// stayTime. OnOpen does not reset it.
    /// </summary>
    private float timer = 0f;

    private bool mbIsClosed = false;

    protected override void OnOpen()
    {
        mbIsClosed = false;
        UILabel label = WndRootGameobject.transform.Find("Anchor_Center/Label").GetComponent<UILabel>();
        UILabel name_label = WndRootGameobject.transform.Find("Anchor_Center/NameLabel").GetComponent<UILabel>();
        string tipText = GameApp.GetLocalization().GetText("TipsLocal", textId);
        if (tipText.Equals("no string"))
        {
            // An unlocalized textId of the form "name^text" fills both labels: "Guide^Tap here"
            // gives the name "Guide" and the text "Tap here". Anything after a second '^' is
            // dropped.
            if (textId.Contains("^"))
            {
                string[] div = textId.Split('^');
                name_label.text = div[0];
                label.text = div[1];
            }
            else
            {
                name_label.text = GameApp.GetLocalization().GetText("UILocal", 28556);
                label.text = textId;
            }
        }
        else
        {
            name_label.text = GameApp.GetLocalization().GetText("UILocal", 28556);
            label.text = tipText;
        }


        UILabel typeLabel = WndRootGameobject.transform.Find("Anchor_Center/LabelTitle").GetComponent<UILabel>();

        if (string.IsNullOrEmpty(titleText))
            typeLabel.text = GameApp.GetLocalization().GetText("TipsLocal", "87");
        else
            typeLabel.text = titleText;

        UILabel touchTipLabel = WndRootGameobject.transform.Find("Anchor_Bottom/Label").GetComponent<UILabel>();
        string touchTipText = GameApp.GetLocalization().GetText("TipsLocal", touchTipsId);
        // The hint follows the same rule, so an unmatched touchTipsId is shown as it is.
        if (touchTipText.Equals("no string"))
        {
            touchTipLabel.text = touchTipsId;
        }
        else
        {
            touchTipLabel.text = touchTipText;
        }



        Transform t = WndRootGameobject.transform.Find("Anchor_Center");
        BoxCollider boxCollider = t.GetComponent<BoxCollider>();
        // The collider is added only when none exists. A 2048 by 1024 box centred on Anchor_Center
        // gives a large click target.
        if (null == boxCollider)
        {
            boxCollider = t.gameObject.AddComponent<BoxCollider>();
            boxCollider.center = new Vector3(0, 0, 0);
            boxCollider.size = new Vector3(2048, 1024, 0);
        }

        UIEventListener.Get(t.gameObject).onClick = this.OnScreenTouched;

        this.AttachUICamera();

        // For modal tips, Shade is activated and stretched to the UI camera on both axes. A
        // missing Shade is skipped.
        if (m_bModal)
        {
            Transform trans = WndRootGameobject.transform.Find("Anchor_Center/Shade");
            if (null != trans)
            {
                NGUITools.SetActive(trans.gameObject, true);
                UIStretch stretch = trans.gameObject.AddComponent<UIStretch>();
                stretch.uiCamera = GameApp.GetUIManager().GetUICamera();
                stretch.style = UIStretch.Style.Both;
            }
        }

    }

    public override void Update()
    {
        if (timer < stayTime)
            timer += Time.deltaTime;
    }

    /// <summary>
    /// Rebinds the bottom anchor to the given camera and, like the modal branch of OnOpen,
    /// activates Shade and stretches it to that camera. A null camera changes nothing.
    /// </summary>
    public void SetCamera(Camera camera)
    {
        if(camera != null)
        {
            Transform t = WndRootGameobject.transform.Find("Anchor_Bottom");
            UIAnchor anchor = t.GetComponent<UIAnchor>();
            anchor.uiCamera = camera;
    
            Transform trans = WndRootGameobject.transform.Find("Anchor_Center/Shade");
            if (null != trans)
            {
                NGUITools.SetActive(trans.gameObject, true);
                UIStretch stretch = trans.gameObject.AddComponent<UIStretch>();
                stretch.uiCamera = camera;
                stretch.style = UIStretch.Style.Both;
            }
        }
        
    }

    private void AttachUICamera()
    {
        Transform t = WndRootGameobject.transform.Find("Anchor_Bottom");
        UIAnchor anchor = t.GetComponent<UIAnchor>();
        anchor.uiCamera = GameApp.GetUIManager().GetUICamera();
    }

    private void OnScreenTouched(GameObject go)
    {
        // With the default stayTime of 0.5, taps in the first half second after the timer starts
        // do nothing.
        if (timer < stayTime)
            return;

        if (null != onScreenTouched)
        {
            onScreenTouched();
        }
        CloseWnd();
        // mbIsClosed is set only here and cleared in OnOpen. Closing by any other path leaves
        // IsClosed returning false.
        mbIsClosed = true;

    }

    public bool IsClosed()
    {
        return mbIsClosed;
    }

    public void ResetTimer()
    {
        timer = 0;
    }
}
