/*
 * Drives the activities window frame: a vertical list of activity tabs cloned from a template, a
 * title and time-range label for the current activity, and gold and diamond counters. AddTab
 * stacks tabs downward and records them by activity id, so Selelct and Focus can reach them later;
 * picking a tab forwards its window id to ActivitiesWnd. Init must run before Focus, and before
 * SetTitle unless the time label is assigned in the scene. Start binds the UI camera to both
 * anchors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivitiesFrameWndComponent : MonoBehaviour
{
	public UILabel lblGoldNum = null;
	public UILabel lblDiamondNum = null;
	public UILabel lblTitle=null;
    public UILabel _lblTime=null;

	public GameObject goTabRoot = null;
	public GameObject goTabTemplate = null;

	/// <summary>
	/// Most recently added tab; each new tab is placed relative to it.
	/// </summary>
	GameObject goLastLoadedTab = null;

	/// <summary>
	/// Tabs keyed by activity id; adding a tab for an id already present replaces its entry. Its
	/// count drives the scroll clamping in _ComputeIndex.
	/// </summary>
	private Dictionary<int, ActivityTab> _dic = new Dictionary<int, ActivityTab>();

    private UIDraggablePanel _dragPanel;
    /// <summary>
    /// Rest position and clip rectangle of the tab list; _Focus always offsets from these values,
    /// not from the current ones.
    /// </summary>
    private Vector3 _startPos = new Vector3(-361, 183, -2);
    private Vector4 _startClip = new Vector4(0,-217,210,513);

	void Start()
	{
		AddReference();
		AddEventListener();
		AttachUICamera();
	}

    public void Init()
    {
        if (_dragPanel == null)
            _dragPanel = transform.Find("Anchor-Center/SelectTabs").GetComponent<UIDraggablePanel>();

        if (_lblTime == null)
            _lblTime = transform.Find("Anchor-Center/TimeLabel").GetComponent<UILabel>();
    }

	void AddReference()
	{

	}

	void AttachUICamera()
	{
		SetUICameraForAnchor("Anchor-Center");
		SetUICameraForAnchor("Anchor-Top");
	}
	
	void AddEventListener()
	{
	}

    public void AddTab(int activity,int orderID, string title, string iconSprtName, bool isChecked,bool isTimeLimit,bool isNew)
	{
		//Create new instance from template
		GameObject newInstance = NGUITools.AddChild(goTabRoot, goTabTemplate);
		NGUITools.SetActive(newInstance, true);

		//Calculate new instance's position
		if (null == goLastLoadedTab)
		{
			goLastLoadedTab = newInstance;
		}
		else
		{
			Vector3 position = goLastLoadedTab.transform.localPosition;
			position.y -= goLastLoadedTab.GetComponent<ActivityTab>().sprtBackground.transform.localScale.y + 5;
			newInstance.transform.transform.localPosition = position;
			goLastLoadedTab = newInstance;
		}

        //Modify new instance's name
        goLastLoadedTab.name = goTabTemplate.name.ToString() + orderID.ToString();

		//Initialize new instance
		ActivityTab activityTab = goLastLoadedTab.GetComponent<ActivityTab>();
        // Every tab gets the same radio root, which groups their checkboxes under goTabRoot.
        activityTab.checkBox.radioButtonRoot = goTabRoot.transform;
        // Selecting a tab calls _GoToShop with the tab's window id.
        activityTab.DeleOnSel = _GoToShop;
        activityTab.SetTab(activity, title, iconSprtName, isChecked,isTimeLimit, isNew);
        

        _dic[activity] = activityTab;
	}

    void _GoToShop(int activityWnd)
    {
        if (ActivitiesWnd.Instance != null)
        {
            ActivitiesWnd.Instance.GoToWnd(activityWnd);
        }
    }
    public void Selelct(int activity,bool status)
    {
        if (_dic.ContainsKey(activity))
        {
            _dic[activity].SetSelect(status);
        }
    }


	public void SetTitle(int actType)
	{
        // Time-limited activities show their range in the time label and use fixed x positions for
        // both labels.
        DBActivitiesBaseData.ActInfo info = DBActivitiesBaseData.Instance().GetActInfoByActType(actType);
        lblTitle.text = info.actName;
        _lblTime.text = _GetTimeStr(info);

        if(info.IsTimeLimit)
        {
            lblTitle.transform.localPosition = new Vector3(-38, lblTitle.transform.localPosition.y, lblTitle.transform.localPosition.z);
            _lblTime.transform.localPosition = new Vector3(-28, _lblTime.transform.localPosition.y, _lblTime.transform.localPosition.z);
        }
        else
        {
           // Without a time range the title is offset by half its rendered width plus 30;
           // relativeSize.x 4 at scale 20 gives width 80 and x = 70.
           float wide= lblTitle.relativeSize.x * lblTitle.transform.localScale.x;
            lblTitle.transform.localPosition = new Vector3(wide / 2.0f + 30, lblTitle.transform.localPosition.y, lblTitle.transform.localPosition.z);
            _lblTime.transform.localPosition = new Vector3(34, _lblTime.transform.localPosition.y, _lblTime.transform.localPosition.z);
        }
	}

    public void SetWinTitle(int actType)
    {
        lblTitle.text = DBActivitiesBaseData.Instance().GetActInfoByActType(actType).actWinTitle;
    }

	public void SetGoldNum(int goldNum)
	{
		lblGoldNum.text = goldNum.ToString();
	}

	public void SetDiamondNum(int diamondNum)
	{
		lblDiamondNum.text = diamondNum.ToString();
	}

    [System.Obsolete("Replace with SetTitle(ActivitiesWnd.ActivitiesWndStatus actType).")]
	public void SetTitle(string textId)
	{
    	lblTitle.text = GameApp.GetLocalization().GetText("UILocal", textId);
	}

    /// <summary>
    /// Each component is zero-padded to two digits, so month 3 and minute 7 become "03" and "07",
    /// and the parts fill a localized format string.
    /// </summary>
    string _GetTimeStr(DateTime dt)
    {
        string format = GameApp.GetLocalization().GetText("UILocal", "50478");
        int month = dt.Month;
        int day = dt.Day;
        int hour = dt.Hour;
        int minute = dt.Minute;
        int seccond = dt.Second;

        return string.Format(format, month.ToString("D2"), day.ToString("D2"), hour.ToString("D2"), minute.ToString("D2"), seccond.ToString("D2"));
    }
    /// <summary>
    /// Only the first duration entry is shown; activities without a time limit get an empty string.
    /// </summary>
    string _GetTimeStr(DBActivitiesBaseData.ActInfo info)
    {
        string rangeText = GameApp.GetLocalization().GetText("UILocal", "50479");

        if(info.IsTimeLimit)
        {
            rangeText = string.Format(rangeText, _GetTimeStr(info.actDuration[0].timeFrom), _GetTimeStr(info.actDuration[0].timeTo));
            return rangeText;

        }
        return string.Empty;
    }
	
	/// <summary>
	/// Sets the UI camera for anchor.
	/// </summary>
	/// <param name="anchorObjectName">Anchor object name.</param>
	private void SetUICameraForAnchor(string anchorObjectName)
	{
		Transform anchorTranform = this.transform.Find(anchorObjectName);
		// A missing anchor child or a missing UIAnchor component is skipped silently.
		if(null != anchorTranform)
		{
			UIAnchor anchor = anchorTranform.GetComponent<UIAnchor>();
			if(null != anchor)
			{
				anchor.uiCamera = GameApp.GetUIManager().GetUICamera();
			}
		}
	}

    public void Focus(int index)
    {
        // Resets the draggable panel before the computed offset is applied.
        _Reposition();
         int idx = _ComputeIndex(index);

        _Focus(idx);
    }

    /// <summary>
    /// Keeps six rows filled when possible: with 10 tabs, index 7 leaves 3 below, so it returns 4,
    /// while index 2 stays 2; with 4 tabs, index 0 gives all - 6 = -2, which is clamped to 0.
    /// </summary>
    int _ComputeIndex( int index)
    {
        int all = _dic.Count;

        int dis = _dic.Count - index;
        if (dis < 6 )
        {
            int curIndex = all - 6;
            if (curIndex < 0)
                return 0;
            else
                return curIndex;
        }
        else
            return index ; 
    }

    /// <summary>
    /// Scrolls 80 units per row, half a row less when index is positive; the panel moves up while
    /// its clip moves down by the same amount. Index 4 gives offset 280: position y 463, clip y
    /// -497.
    /// </summary>
    void _Focus(int index)
    {
        float heigth = 80f;
        if (index > 0)
        {
            _dragPanel.transform.localPosition = _startPos + new Vector3(0, heigth * index - heigth / 2, 0);
            _dragPanel.panel.clipRange = _startClip + new Vector4(0, -index * heigth + heigth / 2, 0, 0);
        }
        else
        {
            _dragPanel.transform.localPosition = _startPos + new Vector3(0, heigth * index, 0);
            _dragPanel.panel.clipRange = _startClip + new Vector4(0, -index * heigth, 0, 0);
        }
    }

    void _Reposition()
    {
        _dragPanel.ResetPosition();
    }
}
