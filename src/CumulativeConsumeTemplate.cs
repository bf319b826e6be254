/*
 * Drives one reward-tier row. Init caches the icon template and the button, and SetData clones one
 * award icon per AwardList entry, then labels and styles the button. The button gets one of three
 * labels from CumulativeConsumeManager's checks, got, not active, or neither, and stays clickable
 * only in the last case. A click checks the group's VIP, level and month or week VIP conditions
 * and then sends ReqDoActiTotalConsume behind the waiting window. Reflesh re-applies the button
 * state when the parent reports a change.
 */
using UnityEngine;
using System.Collections.Generic;

public class CumulativeConsumeTemplate : MonoBehaviour {

    public delegate void UintDelegate(uint go);
    public UintDelegate OnClick;
    private UILabel _numLabel;
    private CommIconControl _itemTemplate;
    private DBCumulativeConsumeData _data;
    private GameObject _buyBtn;
    private int _actID;
    private Vector3 _pos = new Vector3(0,0,0);
    /// <summary>
    /// Award icons keyed by their index in AwardList.
    /// </summary>
    private Dictionary<ushort,CommIconControl> _dic = new Dictionary< ushort , CommIconControl>();

    public DBCumulativeConsumeData Data
    {
        get
        {
            return _data;
        }
    }

    public void Init()
    {
        _itemTemplate = transform.Find("Icon").GetComponent<CommIconControl>();
        _numLabel = transform.Find("remarkInfo/NumLabel").GetComponent<UILabel>();
        _buyBtn = transform.Find("GetButton").gameObject;
        UIEventListener.Get(_buyBtn.gameObject).onClick = _OnBuy;

        _itemTemplate.Init();
        // The template's position anchors the first cloned icon, and later icons step right from
        // it.
        _pos = _itemTemplate.transform.localPosition;
        NGUITools.SetActive(_itemTemplate.gameObject, false);
    }

    public void Reflesh()
    {
        _BindButton();
    }

    private void _ClickPreview(uint cardID)
    {
        if(OnClick != null)
        {
            OnClick(cardID);
        }
    }

    private bool _IsOpenConditionArrived()
    {
        string conditionText = string.Empty;
        DBCumulativeConsumeGroupData data = new DBCumulativeConsumeGroupData();
        // With no group data for the activity there is nothing to check, so the request goes
        // ahead.
        if(DBCumulativeConsume.Instance().TryGetData(_actID,ref data))
        {
            if (_getConditionText(data.Conf, ref conditionText) == false)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd(conditionText, true);
                return false;
            }
            
        }
        return true;
    }

    /// <summary>
    /// Each unmet condition appends its text and a comma, and a threshold of zero means no
    /// requirement. With VIP 3 and level 40 required from a role at VIP 2 and level 30, both texts
    /// are appended and false is returned. Substring then drops the last character of the wrapped
    /// text.
    /// </summary>
    private bool _getConditionText(DBActiBodyAttrConf data, ref string conditionText)
    {
        bool conditionOk = true;
        string msgOut = string.Empty;
        if (data.vip > 0 &&  data.vip > GameApp.GetMainRole().VIPLevel)
        {
            string strVip = GameApp.GetLocalization().GetText("UILocal", "50506"); // 贵族等级
            strVip = string.Format(strVip, data.vip);
            msgOut += strVip + ",";

            conditionOk = false;
        }
        if (data.playerlevel>0 &&  data.playerlevel> GameApp.GetMainRole().Level)
        {
            string strLevel = GameApp.GetLocalization().GetText("UILocal", "50507"); // 等级
            strLevel = string.Format(strLevel, data.playerlevel);
            msgOut += strLevel + ",";
            conditionOk = false;
        }
        if (data.monthvip>0 &&  !MonthCardManager.IsMonthVIP() )
        {
            string strLevel = GameApp.GetLocalization().GetText("UILocal", "50505");
            msgOut += strLevel + ",";
            conditionOk = false;
        }
        if (data.weekvip>0 && !MonthCardManager.IsSuperWeekVIP())
        {
            string strLevel = GameApp.GetLocalization().GetText("UILocal", "50504");
            msgOut += strLevel + ",";
            conditionOk = false;
        }
        string strOut = GameApp.GetLocalization().GetText("UILocal", "50508"); // 不满足条件
        strOut = string.Format(strOut, msgOut);
        conditionText = strOut.Substring(0, strOut.Length - 1);
        return conditionOk;
    }

    public void SetData(int actID,DBCumulativeConsumeData data)
    {
         _actID = actID;
        _data = data;
        NGUITools.SetActive(_itemTemplate.gameObject, true);
        for(int i = 0; i < data.AwardList.Count; i++)
        {
            // Icons are created only for indexes not yet in _dic. A later call adds icons for
            // extra awards but leaves existing icons showing their first data.
            if(!_dic.ContainsKey((ushort)i))
            {
                GameObject go = NGUITools.AddChild(transform.gameObject, _itemTemplate.gameObject);
                CommIconControl com = go.GetComponent<CommIconControl>();
                com.Init();
                com.SetData(data.AwardList[i]);
                // Icons sit 90 units apart on x from the template; for example, index 2 is placed
                // at the template's x plus 180.
                com.transform.localPosition = new Vector3(_pos.x + i * 90,_pos.y,_pos.z);
                com.transform.localScale = _itemTemplate.transform.localScale;
                com.OnClick  = this._ClickPreview;
                _dic[(ushort)i] = com;
            }
        }
        NGUITools.SetActive(_itemTemplate.gameObject, false);        
        _BindItem();
    }

    private bool _IsRechargeActived()
    {
        return CumulativeConsumeManager.IsRechargeActived(_actID,_data);
    }

    private bool _IsGot()
    {
        return CumulativeConsumeManager.IsGot(_actID,_data);
    }

    private void _BindItem()
    {
        string costString = GameApp.GetLocalization().GetText("UILocal","50167"); //元宝
        _numLabel.text = _data.costparam1.ToString();

        _BindButton();
    }

    private void _BindButton()
    {
       bool isRechargeActived = _IsRechargeActived();
       string btnLabel = string.Empty;
       bool isGot = _IsGot();
       // The got check comes first, so a got tier shows that label whatever _IsRechargeActived
       // says.
       if(isGot)
       {
            btnLabel = GameApp.GetLocalization().GetText("UILocal", "50100");
       }
       else if(!isRechargeActived)
       {
            btnLabel = GameApp.GetLocalization().GetText("UILocal", "50189");
       }
       else
       {
           btnLabel = GameApp.GetLocalization().GetText("UILocal", "50170");
       }
       _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = btnLabel;
       _SetButtonStatus(isRechargeActived&& !isGot);
            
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
        // The collider decides whether clicks reach _OnBuy; the sprite only shows the state.
        _buyBtn.GetComponent<BoxCollider>().enabled = status;
    }

    private void _OnBuy(GameObject go)
    {
        if( !_IsOpenConditionArrived() )
        {
            return;
        }
        _RequestBuy( _data.costparam1);

        // Disabling the collider blocks repeat taps until Reflesh runs _BindButton again after the
        // server reports a change.
        _buyBtn.GetComponent<BoxCollider>().enabled = false;
    }

    private void _RequestBuy(uint id)
    {
        // An open waiting window means a request is already pending, so nothing is sent. The
        // parent closes the window when a reply arrives.
        if(!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqDoActiTotalConsume(_data.costparam1);
        }
    }

}
