/*
 * Drives the mail window: on open it finds or attaches the list view, detail view and tab frame,
 * and adds a shared button group. It then points the player's mail store callbacks at its own
 * handlers, requests the first mail page and picks the starting tab. The window switches between
 * two modes that reuse the same two button slots: _CloseMail shows the list with delete-all and
 * back, and _OpenMail shows one mail's detail with single-delete and return-to-list. Store
 * callbacks for list arrival, read, delete and delete-all feed the views and refresh the count
 * label, and RemoveReference detaches them on close.
 */
using System.Collections.Generic;
using UnityEngine;


public class MailWnd : BaseWnd
{
    private MailComponent mainComponent;
    private GameObject goBack;
    private DetailMailComponent detailViewComponet;
    private MailFrameWnd _frameWnd;
    /// <summary>
    /// ID of the mail shown in the detail view; OnMailRead sets it and the single-delete button
    /// sends it. It is -1 until a mail is read.
    /// </summary>
    private long _openMailID = -1;
    private UILabel _numLabel;
    private ButtonGroup btnSet;

    /// <summary>
    /// Row template for the list, looked up once and handed to MailComponent before its Init.
    /// </summary>
    private GameObject _mailPrefareObj; 


	protected override void OnOpen()
	{
        // AddReference runs first so the store's OnList already points at this window when
        // OpenShow asks for the list, and so btnSet exists for GuideButtonActive.
        AddReference();
        AddEventListener();
        GameApp.GetMainRole().LocalPlayerMail.OpenShow();
        _BindMailList();
        GuideButtonActive();
	}


    /// <summary>
    /// Starts on the System tab if the store holds at least one system mail, otherwise on ALL;
    /// _BindMailList applies the same rule to the list so tab and content agree.
    /// </summary>
    private void _InitType()
    {
        if (GameApp.GetMainRole().LocalPlayerMail.IsHaveSysteMail())
        {
            _frameWnd.SetSelectTab(MailBelongType.System);
        }
        else
        {
            _frameWnd.SetSelectTab(MailBelongType.ALL);
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Only the button group is destroyed and nulled, so AddReference rebuilds it next time;
        // the other cached components survive a reopen.
        RemoveReference();
        NGUITools.Destroy(btnSet.gameObject);
        btnSet = null;
        _Clear();
    }

	private void AddEventListener()
	{
		
	}

    private void _BindMailList()
    {
        mainComponent.BindType((int)(GameApp.GetMainRole().LocalPlayerMail.IsHaveSysteMail() ? MailBelongType.System : MailBelongType.ALL));
    }

    private void RemoveReference()
    {
        // Clears every callback AddReference assigned, so store events after closing no longer
        // reach this window.
        GameApp.GetMainRole().LocalPlayerMail.OnDel = null;
        GameApp.GetMainRole().LocalPlayerMail.OnRead = null;
        GameApp.GetMainRole().LocalPlayerMail.OnList = null;
        GameApp.GetMainRole().LocalPlayerMail.OnAllDel = null;
    }

    private void AddReference()
    {
        // Each lookup runs only while its field is null, so reopening reuses components; button
        // bindings and store callbacks are reassigned on every open. _CloseMail must wait until
        // mainComponent, detailViewComponet and _frameWnd all exist, since it touches each.
        if (null == _mailPrefareObj)
        {
            _mailPrefareObj = WndRootGameobject.transform.Find("MailItemTemplate").gameObject;
        }
        if (null == btnSet)
        {
            btnSet = (NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab())
                 .GetComponent<ButtonGroup>());
            btnSet.SetDraggable(false);
        }
        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.BP_LeftDown1, ButtonGroup.ButtonColor.eBC_RED, "43", "YouJian"
                              , _MailAllDelBtnOnClick, 24f,
                              1.0f, false);//一键删除

        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.BP_RightDown, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui"
                    , OnBack, 24f,
                     1.0f, false);

        if (null == _numLabel)
        {
            _numLabel = WndRootGameobject.transform.Find("FrameWnd/Anchor-Top/NumLabel").GetComponent<UILabel>();
            _numLabel.text = GameApp.GetMainRole().LocalPlayerMail.GetCount().ToString();
        }

        if (null == mainComponent)
        {
            mainComponent = WndRootGameobject.transform.Find("MainView").gameObject.AddComponent<MailComponent>();
            mainComponent.SetMailInfo(_mailPrefareObj);
            mainComponent.Init();
            mainComponent.OnDel = _Del;
            mainComponent.OnRead = OnMailRead;
            // OnOpen rebinds afterwards through _BindMailList, which may pick System instead.
            mainComponent.BindType((int)MailBelongType.ALL);
        }

        if (null == detailViewComponet)
        {
            detailViewComponet = WndRootGameobject.transform.Find("DetailView").GetComponent<DetailMailComponent>();
            // Falls back to adding the component when the DetailView object does not carry one.
            if (detailViewComponet==null)
            {
                detailViewComponet = WndRootGameobject.transform.Find("DetailView").gameObject.AddComponent<DetailMailComponent>();
            }
            detailViewComponet.Init();
            detailViewComponet.OnDel = OnMailDel;
        }

        if (null == _frameWnd)
        {
            _frameWnd = WndRootGameobject.transform.Find("FrameWnd").GetComponent<MailFrameWnd>();
            _frameWnd.Init();
            _InitType();
            // Tab changes go to _Bind, which first leaves detail mode.
            _frameWnd.OnTabChange = _Bind;
        }

        _CloseMail();

        // Plain assignment replaces whatever handler the store held before.
        GameApp.GetMainRole().LocalPlayerMail.OnDel = OnMailDel;
        GameApp.GetMainRole().LocalPlayerMail.OnRead = OnMailRead;
        GameApp.GetMainRole().LocalPlayerMail.OnList = OnMailListl;
        GameApp.GetMainRole().LocalPlayerMail.OnAllDel = OnAllMailDel;

    }

    private void _BindNum()
    {
        if (null != _numLabel)
        {
            _numLabel.text = GameApp.GetMainRole().LocalPlayerMail.GetCount().ToString();
        }
        
    }



    /// <summary>
    /// If MenuWnd is already open it is re-shown and the store re-reports its unread count through
    /// OnUnReadChange; otherwise MenuWnd is opened.
    /// </summary>
    private void OnBack(GameObject go)
    {
        CloseWnd();
        if (GameApp.GetUIManager().GetWnd("MenuWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("MenuWnd").SetActive(true);
            GameApp.GetMainRole().LocalPlayerMail.Reflesh();
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("MenuWnd",true,true, eUILayer.MaxLayer);
        }
      

    }
    public void OnMailListl(List<MailItemData> list)
    {
        // Store replies can arrive after closing; the IsClose check keeps them from touching
        // hidden views.
        if (IsClose())
        {
            return;
        }
        mainComponent.UpdateList(list);
        _BindNum();
    }

    public void OnMailRead(MailItemData data)
    {
        if (IsClose())
        {
            return;
        }
        // The list view marks the item, the window switches to detail mode, then the ID is
        // remembered for the delete button and the detail is filled.
        mainComponent.OpenMail(data);
        _OpenMail(data.ID);
        _openMailID = data.ID;
        detailViewComponet.ShowMailDetail(data);
    }

    public void OnMailDel(long mailID)
    {
        // The notification shows before the IsClose check, so it appears even when the window is
        // closed.
        string ss = GameApp.GetLocalization().GetText("UILocal", 50021);
        GameApp.GetUIManager().PopNotifyMessageWnd(ss, true, null);
        if (IsClose())
        {
            return;
        }
        _CloseMail();
        mainComponent.DeleMailItem(mailID);
        _BindNum();
    }

    //删除
    private void _ReqDel(long mailID)
    {
        // Removing the item locally makes the store's _Delete raise OnDel, which reaches OnMailDel
        // here to return to the list and drop the row.
        GameApp.GetNetManager().ReqDeleteMail((uint)mailID);
        GameApp.GetMainRole().LocalPlayerMail.DeleMailItem(mailID);
    }

    public void OnAllMailDel()
    {
        string ss = GameApp.GetLocalization().GetText("UILocal", 50021);
        GameApp.GetUIManager().PopNotifyMessageWnd(ss, true, null);
        _CloseMail();
        mainComponent.DeleteAllMail();
        _BindNum();

    }

    public void GuideButtonActive()
    {
        // Slot 0 is disabled while the store holds no mail, since there is nothing to delete.
        if (GameApp.GetMainRole().LocalPlayerMail.GetCount()==0)
        {
            btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
        }else
        {
            btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
        }

        btnSet.GetButtonByPos(0).SetClickedSound("0");
        btnSet.GetButtonByPos(4).SetClickedSound("1");
    }

    /// <summary>
    /// Hides the list, shows the detail, rebinds slot 0 to single delete and the back slot to
    /// return-to-list, and hides the tab buttons.
    /// </summary>
    private void _OpenMail(long mailid)
    {
        _BindNum();
        mainComponent.gameObject.SetActive(false);
        detailViewComponet.gameObject.SetActive(true);
        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.BP_LeftDown1, ButtonGroup.ButtonColor.eBC_RED, "50022", "ShanChu"
                              , _MailDelBtnOnclick, 24f,
                              1.0f, false);//删除
        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.BP_RightDown, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui"
                          , _MailBtnOnClick, 24f,1.0f, false);
        GuideButtonActive();
        _frameWnd.SetButtonsVisible(false);
    }

    /// <summary>
    /// Inverse of _OpenMail: list visible, tabs shown, slot 0 back to delete-all and the back slot
    /// closing the window.
    /// </summary>
    private void _CloseMail()
    {
        _BindNum();
        _frameWnd.SetButtonsVisible(true);
        mainComponent.gameObject.SetActive(true);
        detailViewComponet.gameObject.SetActive(false);
        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.BP_LeftDown1, ButtonGroup.ButtonColor.eBC_RED, "58", "ShanChu"
                              , _MailAllDelBtnOnClick, 24f,
                              1.0f, false);//删除
        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.BP_RightDown, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui"
                    , OnBack, 24f,
                     1.0f, false);
        GuideButtonActive();
    }

    //返回按钮
    private void _MailBtnOnClick(GameObject go)
    {
        _CloseMail();
    }

    //全部删除
    private void _MailAllDelBtnOnClick(GameObject go)
    {
        string des = GameApp.GetLocalization().GetText("UILocal", "58");
        // Deletion only happens when the player confirms, through OnAllDelCallback.
        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(OnAllDelCallback, null, des, string.Empty, "1","2");
    }
    public void OnAllDelCallback()
    {
        //短牧码0 表示 全部邮件
        GameApp.GetNetManager().ReqDeleteMail(0);
        // The store clears its cache and raises OnAllDel, which runs OnAllMailDel here to empty
        // the list view.
        GameApp.GetMainRole().LocalPlayerMail.OnAllMailDel();
    }

    //删除邮件
    private void _MailDelBtnOnclick(GameObject go)
    {
        _ReqDel(_openMailID);
    }

    private void _Clear()
    {
        
    }

    private void _Del(long id)
    {
        // The list component's delete event only returns the window to list mode.
        _CloseMail();
    }


    
    private void _Bind(int mailBelongType)
    {
        // Leaves detail mode before rebinding so the new tab's list is visible.
        _CloseMail();
        mainComponent.BindType(mailBelongType);
    }
	
}
