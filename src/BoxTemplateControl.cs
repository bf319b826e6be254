/*
 * Fills one box row: the gold or silver icon, the text labels and the action button's click
 * handler. Each setter writes straight to its own widget, so the caller sets up the row piece by
 * piece.
 */
using UnityEngine;

public class BoxTemplateControl : MonoBehaviour {
    public GameObject TexGoldBox;
    public GameObject TexSilverBox;
    public UILabel BoxNameLabel;
    public UILabel FindTimeLabel;
    public UILabel FinderNameLabel;
    public UILabel HelpTimesLabel;
    public UILabel StatusLabel;
    public UILabel OpLabel;

    public GameObject OpBtn;

    public bool mbIsSelected;

    void Awake()
    {
        // After Awake the row carries no UIPanel of its own; any panel found here is destroyed.
        UIPanel panel = gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            Destroy(panel);
        }
    }

    public void SetIcon(EventBoxType boxType)
    {
        // Only eSilver and eGold are handled; any other value leaves both textures as they were.
        switch (boxType)
        {
            case EventBoxType.eSilver:
                {
                    TexGoldBox.SetActive(false);
                    TexSilverBox.SetActive(true);
                    break;
                }
            case EventBoxType.eGold:
                {
                    TexGoldBox.SetActive(true);
                    TexSilverBox.SetActive(false);
                    break;
                }
        }
    }

    public void SetItemName(string name)
    {
        BoxNameLabel.text = name;
    }

    public void SetFindTime(string time)
    {
        FindTimeLabel.text = time;
    }

    public void SetFinderName(string finder)
    {
        FinderNameLabel.text = finder;
    }

    public void SetHelpTimes(uint helpTimes)
    {
        HelpTimesLabel.text = helpTimes.ToString();
    }

    public void SetOp(string strOp)
    { 
        OpLabel.text = strOp;
    }

    public void SetStatus(string status)
    {
        StatusLabel.text = status;
    }

    public void SetOpCallback(UIEventListener.VoidDelegate opCallback)
    { 
        // Assigning onClick replaces any earlier handler, and with no OpBtn set the callback is
        // ignored.
        if(OpBtn != null)
        {
            UIEventListener.Get(OpBtn).onClick = opCallback;
        }
    }
}
