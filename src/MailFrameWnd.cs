/*
 * Drives the mail window's three category tabs (all, system and personal), which map to indices 0,
 * 1 and 2 in _type. Init finds the button grid, hooks selection listeners, lists the tabs in index
 * order and checks only the checkbox that matches _type. Selecting a tab or calling SetSelectTab
 * updates _type, resyncs the checkboxes and raises OnTabChange with the index. Separately, Start
 * hooks each tab's state change so that only the activated tab shows its arrow sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailFrameWnd : MonoBehaviour
{
    public ByteDelegate OnTabChange;
    public GameObject HandAllTab;
    public GameObject HandSysTab;
    public GameObject HandPersonalTab;
    /// <summary>
    /// This indexes _buttonList: 0 is all, 1 is system, 2 is personal.
    /// </summary>
    private byte _type;
    private UIGrid _buttonGrid;

    private List<GameObject> _buttonList = new List<GameObject>();

    void Start()
    {
        HandAllTab.GetComponent<InfoTab>().onTabStateChange = this.OnMailWndTabStateChange;
        HandSysTab.GetComponent<InfoTab>().onTabStateChange = this.OnMailWndTabStateChange;
        HandPersonalTab.GetComponent<InfoTab>().onTabStateChange = this.OnMailWndTabStateChange;
    }
    public void Init()
    {
        _buttonGrid = transform.Find("Anchor-Top/TitleBoard/SelectTabs").GetComponent<UIGrid>();
        this.AddEventListener();
        _SetButtonList();
        _SetSetCurrTab();
    }

    void OnMailWndTabStateChange(GameObject go, bool state, int tabIndex)
    {
        // Only activation is handled: the arrow stays on for the tab that became active and turns
        // off for the other two. A deactivation changes nothing.
        if (state)
        {
            InfoTab tab = HandAllTab.GetComponent<InfoTab>();
            if (tab && tab.sprtArrow)
            {
                tab.sprtArrow.enabled = go == tab.gameObject;
            }
            tab = HandSysTab.GetComponent<InfoTab>();
            if (tab && tab.sprtArrow)
            {
                tab.sprtArrow.enabled = go == tab.gameObject;
            }
            tab = HandPersonalTab.GetComponent<InfoTab>();
            if (tab && tab.sprtArrow)
            {
                tab.sprtArrow.enabled = go == tab.gameObject;
            }
        }
    }

    private void AddEventListener()
    {
        if (HandAllTab != null)
        {
            UIEventListener.Get(HandAllTab).onSelect = this.OnTabSelected;
        }
        if (HandSysTab != null)
        {
            UIEventListener.Get(HandSysTab).parameter = 1;
            UIEventListener.Get(HandSysTab).onSelect = this.OnTabSelected;
        }
        if (HandPersonalTab != null)
        {
            UIEventListener.Get(HandPersonalTab).onSelect = this.OnTabSelected;
        }
    }

    private void OnTabSelected(GameObject go, bool active)
    {
        if (active)
        {
            if (go == this.HandAllTab)
            {
                _type = 0;
            }
            else if (go == this.HandSysTab)
            {
                _type = 1;
            }
            else if (go == this.HandPersonalTab)
            {
                _type = 2;
            }
        }

        // This runs even when active is false. In that case _type is unchanged, so the checkboxes
        // resync and OnTabChange fires again with the previous index.
        _SetSetCurrTab();
        if (OnTabChange != null)
        {
            OnTabChange((int)_type);
        }

    }
    public void SetSelectTab(MailBelongType type)
    {
        // The enum's numeric value becomes the tab index directly. A value above 2 leaves every
        // checkbox unchecked.
        _type = (byte)type;
        _SetSetCurrTab();
        
        if (OnTabChange != null)
        {
            OnTabChange((int)_type);
        }
    }

    private void _SetSetCurrTab()
    {
        for (int i = 0; i < _buttonList.Count; i++)
        {
            if (i == _type)
            {
                _buttonList[i].GetComponent<UICheckbox>().isChecked = true;
            }
            else
            {
                _buttonList[i].GetComponent<UICheckbox>().isChecked = false;
            }
        }
    }

    /// <summary>
    /// 是否显示“全部、系统、私人”选项
    /// </summary>
    /// <param name="status">true-显示 false-不显示</param>
    public void SetButtonsVisible(bool status)
    {
        for (int i = 0; i < _buttonList.Count; i++)
        {
            if (status)
            {
                NGUITools.SetActive(_buttonList[i], status);
            }
            else {

                // When hiding, only the selected tab stays visible; the grid then repositions the
                // remaining buttons.
                bool isSelectedTab = i == _type ? true : false;
                NGUITools.SetActive(_buttonList[i], isSelectedTab);
            }
            
        }
        _buttonGrid.Reposition();
    }

    private void _SetButtonList()
    {
        _buttonList.Clear();
        _buttonList.Add(HandAllTab);
        _buttonList.Add(HandSysTab);
        _buttonList.Add(HandPersonalTab);

        // All tabs start unchecked; Init then calls _SetSetCurrTab to check the tab at _type.
        HandAllTab.GetComponent<UICheckbox>().isChecked = false;
        HandSysTab.GetComponent<UICheckbox>().isChecked = false;
        HandPersonalTab.GetComponent<UICheckbox>().isChecked = false;
    }
    /// <summary>
    /// Despite its name, this delegate carries the tab index as an int.
    /// </summary>
    public delegate void ByteDelegate(int commtype);
}
