/*
 * Runs the frame of the shopping mall window, made up of the currency labels, the title and a
 * scrollable column of activity tabs. AddTab copies a template tab under the tab root, stacks each
 * copy below the previous one, and records it by activity ID so that Selelct can toggle it later.
 * Picking a tab calls back into _GoToShop, which hands the activity to the ShoppingMallWnd
 * instance. Focus scrolls the draggable panel so that a given tab index is in view, which needs
 * Init to have cached the panel first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShoppingMallFrameWndComponent : MonoBehaviour
{
    public UILabel lblGoldNum;
    public UILabel lblDiamondNum;
    public UILabel lblTitle;
    public GameObject goTabRoot;
    public GameObject goTabTemplate;
    private GameObject goLastLoadedTab = null;
    UIDraggablePanel _dragPanel;
    /// <summary>
    /// Starting position and clip range of the tab panel, which _Focus offsets when scrolling.
    /// </summary>
    Vector3 _startPos = new Vector3(-361, 183f, -2);
    Vector4 _startClip = new Vector4(0, -217f, 210, 513f);
    /// <summary>
    /// Maps activity IDs to their tabs. Adding a tab for an activity that already has one replaces
    /// the entry, so the newer tab takes its place.
    /// </summary>
    Dictionary<int,ActivityTab> _dic = new Dictionary<int, ActivityTab>();
    void Start()
    {
        AddReference();
        AddEventListener();

        AttachUICamera();
    }

    public void Init()
    {
        if (_dragPanel == null)
        {
            _dragPanel = transform.FindChild("Anchor-Center/SelectTabs").GetComponent<UIDraggablePanel>();
        }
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

    /// <summary>
    /// The first tab keeps the template's position. Each later tab is placed lower by the previous
    /// tab's background height plus 5. For example, a previous tab at y 0 with height 75 puts the
    /// new tab at y -80.
    /// </summary>
    public void AddTab(int activity,int orderID, string title, string iconSprtName, bool isChecked,bool isTimeLimit,bool isNewAct)
    {
        GameObject tab = NGUITools.AddChild(goTabRoot, goTabTemplate);
        NGUITools.SetActive(tab, true);

        if (null == goLastLoadedTab)
        {
            goLastLoadedTab = tab;
        }
        else
        {
            Vector3 pos = goLastLoadedTab.transform.localPosition;
            pos.y -= goLastLoadedTab.GetComponent<ActivityTab>().sprtBackground.transform.localScale.y + 5;
            tab.transform.transform.localPosition = pos;
            goLastLoadedTab = tab;
        }

        // The orderID is appended to the template's name so that each tab copy gets its own name.
        goLastLoadedTab.name = goTabTemplate.name.ToString() + orderID.ToString();
        ActivityTab comp = goLastLoadedTab.GetComponent<ActivityTab>();
        // Sharing the tab root as the radio group means that checking one tab unchecks the others.
        comp.checkBox.radioButtonRoot = goTabRoot.transform;
        comp.DeleOnSel = _GoToShop;
        comp.SetTab(activity,title, iconSprtName, isChecked, isTimeLimit, isNewAct);
        _dic[activity] = comp;
    }

    void _GoToShop(int activityWnd)
    {
        if (ShoppingMallWnd.Instance != null)
        {
            ShoppingMallWnd.Instance.GoToWnd(activityWnd);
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
        DBActivitiesBaseData.ActInfo info = DBActivitiesBaseData.Instance().GetActInfoByActType(actType);
        lblTitle.text = info.actName;
    }

    string _GetTimeStr(DateTime dt)
    {
        string time = GameApp.GetLocalization().GetText("UILocal", "50478");
        int month = dt.Month;
        int day = dt.Day;
        int hour = dt.Hour;
        int min = dt.Minute;
        int sec = dt.Second;

        // Each part is padded to two digits, so March 5 at 9:07:03 becomes "03", "05", "09", "07",
        // "03".
        return string.Format(time, month.ToString("D2"), day.ToString("D2"), hour.ToString("D2"), min.ToString("D2"), sec.ToString("D2"));

    }

    /// <summary>
    /// Only the first duration range is shown. Activities that are not time-limited give an empty
    /// string.
    /// </summary>
    string _GetTimeStr(DBActivitiesBaseData.ActInfo info)
    {
        string time = GameApp.GetLocalization().GetText("UILocal", "50479");
        if (info.IsTimeLimit)
        {

            time = string.Format(time, _GetTimeStr(info.actDuration[0].timeFrom), _GetTimeStr(info.actDuration[0].timeTo));
            return time;
        }

        return string.Empty;

    }

    public void SetWinTitle(int actType)
    {
        lblTitle.text = DBActivitiesBaseData.Instance().GetActInfoByActType(actType).actWinTitle;
    }

    /// <summary>
    /// 设置玩家的金币
    /// </summary>
    /// <param name="goldNum"></param>
    public void SetGoldNum(int goldNum)
    {
        lblGoldNum.text = goldNum.ToString();
    }

    /// <summary>
    /// 设置玩家的钻石
    /// </summary>
    /// <param name="diamondNum"></param>
    public void SetDiamondNum(int diamondNum)
    {
        lblDiamondNum.text = diamondNum.ToString();
    }

    ///<summary>
    ///设置界面上的标题，是左上角的标题
    /// </summary>
    ///<Param name="textId">ID of UILocal.txt</Param>
    [Obsolete("Replace with SetTitle(ActivitiesWnd.ActivitiesWndStatus actType).")]
    public void SetTitle(string textId)
    {
        lblTitle.text = GameApp.GetLocalization().GetText("UILocal", textId);
    }

    public void SetTitle(ActivitiesWnd.ActivitiesWndStatus actType)
    {
        lblTitle.text = DBActivitiesBaseData.Instance().GetActInfoByActType(actType).actName;
    }

    public void SetWinTitle(ActivitiesWnd.ActivitiesWndStatus actType)
    {
        lblTitle.text = DBActivitiesBaseData.Instance().GetActInfoByActType(actType).actWinTitle;
    }

    /// <summary>
    /// If the anchor child or its UIAnchor component is missing, nothing happens.
    /// </summary>
    void SetUICameraForAnchor(string anchorObjectName)
    {
        Transform anchor = this.transform.Find(anchorObjectName);
        if (null != anchor)
        {
            UIAnchor anchorComponent = anchor.GetComponent<UIAnchor>();
            if (null != anchorComponent)
            {
                anchorComponent.uiCamera = GameApp.GetUIManager().GetUICamera();
            }
        }
    }

    public void Focus(int index)
    {
        _Reposition();
        int realIndex = _ComputeIndex(index);
        _Focus(realIndex);
    }

    /// <summary>
    /// Keeps a window of 7 tabs full. If fewer than 7 tabs lie at or after the index, the start is
    /// pulled back to count minus 7, and never below 0. For example, 10 tabs with index 5 give 3,
    /// and 4 tabs give 0.
    /// </summary>
    int _ComputeIndex(int index)
    {
        int count = _dic.Count;
        int diff = _dic.Count - index;
        if (diff < 7)
        {
            int endIndex = count - 7;

            if (endIndex < 0)
            {
                return 0;
            }

            return endIndex;
        }

        return index;
    }

    /// <summary>
    /// Each tab row is taken as 80 units tall. The panel moves up while the clip range moves down
    /// by the same amount, so the visible area stays on screen as the content scrolls. For index 3,
    /// both move by 3 × 80 − 40 = 200. Index 0 gets no offset.
    /// </summary>
    void _Focus(int index)
    {
        float y = 80;
        if (index > 0)
        {
            _dragPanel.transform.localPosition = _startPos + new Vector3(0, y * index - y / 2, 0);
            _dragPanel.panel.clipRange = _startClip + new Vector4(0, -index * y + y / 2, 0, 0);
        }
        else
        {
            _dragPanel.transform.localPosition = _startPos + new Vector3(0, y * index, 0);
            _dragPanel.panel.clipRange = _startClip + new Vector4(0, -index * y, 0, 0);
        }
    }

    void _Reposition()
    {
        _dragPanel.ResetPosition();
    }
}
