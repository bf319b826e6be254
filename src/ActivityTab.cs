/*
 * A selectable tab in the activities window. SetTab fills its title, icon, checkbox and corner
 * tag, and hooks the checkbox so that checking it reports the tab's int activity id through
 * DeleOnSel and unchecking runs the low-light path. Update polls the shared activity data every
 * frame to show or clear the notify marker for that id.
 */
using UnityEngine;

public class ActivityTab : MonoBehaviour
{
    public delegate void ActivitiesDele(int type);

    public ActivitiesDele DeleOnSel;
    public UISprite sprtBackground;
	public UISprite sprtTabIcon;
	public UISprite spriteTimeLimit;
	public UILabel lblTabName;
	public UICheckbox checkBox;
    public NotifyLabelCtrl notifyCtrl;
	ActivitiesWnd.ActivitiesWndStatus activityWnd;

    /// <summary>
    /// Int id read by Update and DeleOnSel. Both SetTab overloads set it, but only the enum
    /// overload also sets activityWnd.
    /// </summary>
    int _activityWnd;

    public UISprite NewActTagSprite;

    private void Update()
    {
        // SetNotify gets -1 while a notification is pending for this id and 0 otherwise, rechecked
        // on each frame.
        if (DBActivitiesBaseData.Instance().GetActNotifyState(this._activityWnd))
        {
            this.notifyCtrl.SetNotify(-1);
        }
        else
        {
            this.notifyCtrl.SetNotify(0);
        }
    }

    public void SetSelect(bool isChecked)
    {
        checkBox.isChecked = isChecked;
    }

	/// <summary>
	/// This overload stores the status enum and its int id, so DeleOnSel reports this tab's
	/// activity.
	/// </summary>
	public void SetTab(ActivitiesWnd.ActivitiesWndStatus activity, string title, string iconSprtName, bool isChecked, bool isTimeLimit)
	{
		activityWnd = activity;
		_activityWnd = (int)activity;
		lblTabName.text = title;
		sprtTabIcon.spriteName = iconSprtName;
		checkBox.isChecked = isChecked;
		checkBox.onStateChange = OnTabStateChanged;
		NGUITools.SetActive(spriteTimeLimit.gameObject, isTimeLimit);
	}

    public void SetTab(int activity, string title, string iconSprtName, bool isChecked, bool isTimeLimit, bool isNewAct)
    {
        this._activityWnd = activity;
        this.lblTabName.text = title;
        this.sprtTabIcon.spriteName = iconSprtName;
        this.checkBox.isChecked = isChecked;
        this.checkBox.onStateChange = this.OnTabStateChanged;
        // The corner sprite shows when either flag is set. When both are set, the new tag wins
        // over the time-limit tag because isNewAct is tested first.
        bool isShowSprite = isNewAct || isTimeLimit;
        NGUITools.SetActive(this.spriteTimeLimit.gameObject, isShowSprite);
        if (isNewAct)
        {
            spriteTimeLimit.spriteName = "newTag";
        }
        else if (isTimeLimit)
        {
            spriteTimeLimit.spriteName = "XianShi";
        }
    }

	public void OnTabStateChanged(bool state)
	{
		if (state)
		{
            if (DeleOnSel != null)
            {
                DeleOnSel(_activityWnd);
            }
			_SetHighLight();
		}
		else
		{
			_SetLowLight();
		}
	}

	void _SetHighLight()
	{
		UISprite sprt = transform.Find("IconSprite").GetComponent<UISprite>();
	}

	void _SetLowLight()
	{
		UISprite sprt = transform.Find("IconSprite").GetComponent<UISprite>();
	}
}
