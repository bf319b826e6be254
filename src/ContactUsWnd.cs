/*
 * Shows a tabbed contact window in which only the first tab (Item0) is live: it displays localized
 * contact text and a Back button that returns to MenuWnd. OnOpen resets the selection, binds
 * Item0, hides Item1 to Item3 and then calls OnClickContact, which runs InitContact and then
 * SelectedOn. InitContact creates the bottom button group lazily, and the group lives until
 * OnClose destroys it, so every reopen builds a fresh one.
 */
using UnityEngine;

public class ContactUsWnd : BaseWnd
{
    /// <summary>
    /// The tabs, in the order of TitleList/Item0..Item3.
    /// </summary>
    private enum eTabIndex
    {
        Contact,
        Suggest,
        Bug,
        Question,
    }

    private ButtonGroup _btnSet;
    private UILabel contactUsLable;
    private UIBoxColliderPosUpdate _colliderPosUpdate;
    private Transform transContanctInfo;
    private Transform[] itemsBtn = new Transform[4];

    /// <summary>
    /// Index into itemsBtn of the highlighted tab; -1 means none, which lets the first
    /// OnClickContact pass its early-return check.
    /// </summary>
    private int currentSelect = -1; // 当前选中项

    #region 虚方法
    protected override void OnOpen()
    {
        // Must be reset on every open. Otherwise a 0 left from the previous session would make the
        // OnClickContact call below return at once, skipping InitContact and leaving no Back
        // button.
        currentSelect = -1;// 当前选中项
        _colliderPosUpdate = WndRootGameobject.transform.Find("Content/Text").GetComponent<UIBoxColliderPosUpdate>();
        _colliderPosUpdate.Init();

        itemsBtn[0] = WndRootGameobject.transform.Find("TitleList/Item0");
        itemsBtn[1] = WndRootGameobject.transform.Find("TitleList/Item1");
        itemsBtn[2] = WndRootGameobject.transform.Find("TitleList/Item2");
        itemsBtn[3] = WndRootGameobject.transform.Find("TitleList/Item3");

        UIEventListener.Get(itemsBtn[0].gameObject).onClick = OnClickContact;
        itemsBtn[1].gameObject.SetActive(false);
        itemsBtn[2].gameObject.SetActive(false);
        itemsBtn[3].gameObject.SetActive(false);

        OnClickContact(null);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Nulling the reference after destroying the object lets the next InitContact see null and
        // rebuild the button group.
        GameObject.Destroy(_btnSet.gameObject);
        _btnSet = null;
    }
    #endregion 虚方法
    #region 私有方法
    /// <summary>
    /// 选中某个标签
    /// </summary>
    /// <param name="n"></param>
    private void SelectedOn(int n)
    {
        // Walks all four tabs, including the hidden ones, so the selected one shows BGHigh and the
        // rest show BG. An n outside 0..3 leaves every tab unhighlighted.
        currentSelect = n;
        for (int i = 0; i < itemsBtn.Length; i++)
        {
            if (i == n)
            {
                NGUITools.SetActive(itemsBtn[i].Find("BG").gameObject, false);
                NGUITools.SetActive(itemsBtn[i].Find("BGHigh").gameObject, true);
            }
            else
            {
                NGUITools.SetActive(itemsBtn[i].Find("BG").gameObject, true);
                NGUITools.SetActive(itemsBtn[i].Find("BGHigh").gameObject, false);
            }
        }
    }

    /// <summary>
    /// 联系我们
    /// </summary>
    private void InitContact()
    {
        transContanctInfo = WndRootGameobject.transform.Find("Content");
        // Pins the content panel at y = 6 and its clip centre at y = -35 on every visit, keeping
        // x, z and the clip size from the prefab.
        transContanctInfo.localPosition = new Vector3(transContanctInfo.localPosition.x, 6, transContanctInfo.localPosition.z);
        Vector4 tempNewClip = transContanctInfo.GetComponent<UIPanel>().clipRange;
        transContanctInfo.GetComponent<UIPanel>().clipRange = new Vector4(tempNewClip.x, -35, tempNewClip.z, tempNewClip.w);
        contactUsLable = WndRootGameobject.transform.Find("Content/Text/Label").GetComponent<UILabel>();
        contactUsLable.text = GameApp.GetLocalization().GetText("UILocal", 2100);

        // Created only once per open; later visits to this tab reuse it.
        if (null == _btnSet)
        {
            _btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab() ).GetComponent<ButtonGroup>();
            _btnSet.SetDraggable(false);

            _btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT,
                ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", OnBack, 24, 1.0f);

            _btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT).SetClickedSound("1");
        }

        // Puts the Back button back into its normal state on every visit to the tab.
        if (_btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT) != null)
        {
            _btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
        }
    }

    private void InitQuestion()
    {

    }

    private void InitBugs()
    {

    }

    private void InitSuggest()
    {

    }
    private void OnClickContact(GameObject go)
    {
        if (currentSelect == (int)eTabIndex.Contact)
        {
            return;
        }
        InitContact();
        SelectedOn((int)eTabIndex.Contact);
    }

    private void OnClickSuggest(GameObject go)
    {
        if (currentSelect == (int)eTabIndex.Suggest)
        {
            return;
        }
        InitSuggest();
        SelectedOn((int)eTabIndex.Suggest);
    }

    private void OnClickBugs(GameObject go)
    {
        if (currentSelect == (int)eTabIndex.Bug)
        {
            return;
        }
        InitBugs();
        SelectedOn((int)eTabIndex.Bug);
    }

    private void OnClickQuestion(GameObject go)
    {
        if (currentSelect == (int)eTabIndex.Question)
        {
            return;
        }
        InitQuestion();
        SelectedOn((int)eTabIndex.Question);
    }
    private void OnBack(GameObject go)
    {
        CloseWnd();
        // After this window closes, MenuWnd is reactivated if it is still open; otherwise it is
        // opened on the top layer.
        if (GameApp.GetUIManager().GetWnd("MenuWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("MenuWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("MenuWnd", true, true, eUILayer.MaxLayer);
        }
        
    }

    #endregion 私有方法

}
