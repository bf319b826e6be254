/*
 * Shows one day row of the seven-day login list. Init finds the icon template, the day label and
 * the claim button, and wires the button. SetData stores the day's data, clones one award icon per
 * award in a horizontal line, then sets the day label and the button. The button state comes from
 * RoleSevenDayLogin.GetStatus for the day: 0 means not reached, 1 means claimed, and any other
 * value means the reward can be claimed. Reflesh re-reads that status after a change.
 */
using UnityEngine;
using System.Collections.Generic;

public class SevenDayLoginTemplate : MonoBehaviour
{
    public delegate void UintDelegate(uint go);
    public UintDelegate OnClick;
    private UILabel _numLabel;

    private CommIconControl _itemTemplate;
    private Dictionary<ushort, CommIconControl> _dic = new Dictionary<ushort, CommIconControl>();
    private DB7DayLoginItemData _data;
    private GameObject _buyBtn;
    /// <summary>
    /// Original local position of the icon template, used as the origin for the cloned award icons.
    /// </summary>
    private Vector3 _pos = new Vector3(0, 0, 0);
    private int _actID;
    public DB7DayLoginItemData Data
    {
        get { return _data; }
    }
    #region 初始化  
    public void Init()
    {
        _itemTemplate = transform.Find("Icon").GetComponent<CommIconControl>();
        _numLabel = transform.Find("remarkInfo/NumLabel").GetComponent<UILabel>();
        _buyBtn = transform.Find("GetButton").gameObject;
        UIEventListener.Get(_buyBtn.gameObject).onClick = _OnBuy;
        _itemTemplate.Init();
        _pos = _itemTemplate.transform.localPosition;
        // The template is hidden after init; SetData shows it only while cloning, so the clones
        // start active.
        NGUITools.SetActive(_itemTemplate.gameObject, false);
    }

    public void Reflesh()
    {
        _BindButton();
    }

    private void _ClickPreview(uint cardID)
    {
        if (OnClick != null)
        {
            OnClick(cardID);
        }
    }
    #endregion  
    #region 绑定部分  
    private bool _IsOpenConditionArrived()
    {
        return RoleSevenDayLogin.Instance().GetStatus(_data.Day) != 0;
    }

    public void SetData(int actID,DB7DayLoginItemData data)
    {
        _actID = actID;
        _data = data;
        NGUITools.SetActive(_itemTemplate.gameObject, true);
        for (int i = 0; i < data.Awards.Count; i++)
        {
            // Icons are created only for indexes not yet in _dic. An icon that already exists for
            // an index keeps its first award data when SetData runs again.
            if (!_dic.ContainsKey((ushort)i))
            {
                var icon = NGUITools.AddChild(transform.gameObject, _itemTemplate.gameObject);
                var template = icon.GetComponent<CommIconControl>();
                template.Init();
                template.SetData(data.Awards[i]);
                // Icons are spaced 90 units apart from the template position, so the third award
                // (i = 2) sits 180 units to its right.
                template.transform.localPosition = new Vector3(_pos.x + i * 90, _pos.y, _pos.z);
                template.transform.localScale = _itemTemplate.transform.localScale;
                template.OnClick = _ClickPreview;
                _dic[(ushort)i] = template;
            }           
        }
        NGUITools.SetActive(_itemTemplate.gameObject, false);
        _BindItem();
    }

    private bool _IsRechargeActived()
    {
        return RoleSevenDayLogin.Instance().GetStatus(_data.Day) != 0;
    }

    private bool _IsGot()
    {
        return RoleSevenDayLogin.Instance().GetStatus(_data.Day) == 1;
    }

    private void _BindItem()
    {
        string dayFormat = GameApp.GetLocalization().GetText("UILocal", "50167");
        _numLabel.text = string.Format(dayFormat, _data.Day.ToString());
        _BindButton();
    }

    /// <summary>
    /// The title is the claimed text when the status is 1, the not-reached text when the status is
    /// 0, and the claim text otherwise. The button is enabled only in that last case.
    /// </summary>
    private void _BindButton()
    {
        var isRecharged = _IsRechargeActived();
        string title = string.Empty;
        bool got = _IsGot();
        if (got)
        {
            title = GameApp.GetLocalization().GetText("UILocal", "50100");
        }
        else
        {
            if (!isRecharged)
            {
                title = GameApp.GetLocalization().GetText("UILocal", "50189");
            }
            else
            {
                title = GameApp.GetLocalization().GetText("UILocal", "50170");
            }         
        }
        _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = title;
        _SetButtonStatus(isRecharged && !got);
    }

    private void _SetButtonStatus(bool status)
    {
        if (status)
        {
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "LanSeAnNiu1";
        }
        else
        {
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
        }
        // Disabling the collider stops the button from receiving clicks, not just changing its
        // look.
        _buyBtn.GetComponent<BoxCollider>().enabled  = status;
    }

    private void _OnBuy(GameObject go)
    {
        // The status is checked again at click time, and a notice is shown for an unreached or
        // already claimed day.
        if (!_IsRechargeActived())
        {
            _PopNoArrivedMsg();
            return;
        }
        if (_IsGot())
        {
            _PopGotMsg();
            return;
        } 
        _RequestBuy(_data.Day);
        // The collider stays disabled after the request until a later Reflesh enables it again
        // from the new status.
        _buyBtn.GetComponent<BoxCollider>().enabled = false;
    }

    private void _PopNoArrivedMsg()
    {
        string tipText = GameApp.GetLocalization().GetText("UILocal", "50526");
        GameApp.GetUIManager().PopNotifyMessageWnd(tipText, true, null);
    }

    private void _PopGotMsg()
    {
        string tipText = GameApp.GetLocalization().GetText("UILocal", "50525");
        GameApp.GetUIManager().PopNotifyMessageWnd(tipText, true, null);
    }

    private void _RequestBuy(uint id)
    {
        // While the waiting window is open no new request is sent, so a pending claim blocks
        // another.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqGetSenvenDayLoginReward(_data.Day);
        }
    }

    private void _TestResult()
    {
        RoleSevenDayLogin.Instance().SetData(_data.Day, 1);
        RoleSevenDayLogin.Instance().ExecSuccess(_data.Day,_data.VIP);
    }
    #endregion  
}
