/*
 * Shows a store panel of purchasable entries for one configured type and reacts to the store's
 * server replies. A host calls Init once to find the grid, description label and hidden row
 * template, then SetData to pick the type, then SetVisible to show or hide the panel. Showing
 * subscribes once to RolePropStore's callback, change and success events and rebuilds rows from
 * the DBPropStore list for that type; hiding unsubscribes. Row clicks are forwarded through
 * OnClick, and server replies close the waiting window before showing a notice or a reward window.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropStoreComponent : MonoBehaviour
{
    /// <summary>
    /// Signature used to forward a clicked row's id to the host.
    /// </summary>
    public delegate void UintDelegate(uint id);
    public UIDelegate.VoidDelegate DeleHiddenForIconOpen;
	public UIDelegate.VoidDelegate DeleShowForIconClose;
	public UIDelegate.VoidDelegate DeleOpenRecharge;
    public UintDelegate OnClick;
    /// <summary>
    /// Count of active event subscriptions, kept at 0 or 1 by SetVisible so that repeated show or
    /// hide calls never subscribe twice or unsubscribe when not subscribed.
    /// </summary>
    int _regCount = 0;
    UIGrid _grid = null;
    GameObject _itemPrefareObj;
    UILabel _descLabel;
    /// <summary>
    /// Store type passed to DBPropStore lookups and to each row; set by SetData and read by _Bind
    /// and _TryGetRewards.
    /// </summary>
    int _type;
    /// <summary>
    /// Rows keyed by config id; entries are created once and never removed here, so later binds
    /// reuse the row for an id already present.
    /// </summary>
    Dictionary<uint, PropStoreTemplate> _dic = new Dictionary<uint, PropStoreTemplate>();
    public void Init()
    {
        _grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        _descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
        _itemPrefareObj = transform.Find("Anchor-Center/Template").gameObject;
        // The template is only a clone source, so it stays hidden; clones are activated
        // individually in _AddItem.
        NGUITools.SetActive(_itemPrefareObj, false);
        AddReference();
    }

    public void RegDelegate()
    {
        RolePropStore.Instance().OnCallBack += _CallBack;
        RolePropStore.Instance().OnChanged += _OnChanged;
        RolePropStore.Instance().OnSuccess += _ShowSuccessMessage;
    }
    public void RemoveDelegate()
    {
        RolePropStore.Instance().OnCallBack -= _CallBack;
        RolePropStore.Instance().OnChanged -= _OnChanged;
        RolePropStore.Instance().OnSuccess -= _ShowSuccessMessage;
    }
    void _CloseWaitingWnd()
    {
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }

    void _OnClick(uint id)
    {
        if(null != OnClick)
        {
            OnClick(id);
        }
    }
    /// <summary>
    /// Any change notice refreshes every row, whatever number is passed.
    /// </summary>
    void _OnChanged(uint num)
    {
        foreach (PropStoreTemplate script in _dic.Values)
        {
            script.Reflesh();
        }
    }

    void _ShowSuccessMessage(uint type)
    {
        _CloseWaitingWnd();
        Debuger.Log("_ShowSuccessMessage:"+ type);
        string sentenceThanks = GameApp.GetLocalization().GetText("UILocal", "50268");
        DBDBPropStoreConf awardData = new DBDBPropStoreConf();
        // The reward window opens only when the reported id matches an entry in the current type's
        // list; otherwise the method only closes the waiting window and logs.
        if (_TryGetRewards(type, ref awardData))
        {
            //打开领取奖励的页面
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);

            var listAward = new System.Collections.Generic.List<DBRewardRuleItemData>();     //type rewardData
            listAward.Add(awardData.Award);
            //产生通用领奖页面
            ActiveRewardWnd.Instance.Show(sentenceThanks, listAward, ActiveRewardWnd.WinStyle.Red);
        }
    }

    /// <summary>
    /// Linear search of the current type's list for the entry whose id equals the given id; the
    /// first match is returned through awardData, and awardData is left untouched when none
    /// matches.
    /// </summary>
    bool _TryGetRewards(uint type, ref DBDBPropStoreConf awardData)
    {
        List<DBDBPropStoreConf> listData = new List<DBDBPropStoreConf>();
        DBPropStore.Instance().TryGetList(_type, ref listData);
        for (int i = 0; i < listData.Count; i++)
        {
            DBDBPropStoreConf storeConf = listData[i];
            if (storeConf.id == type)
            {
                awardData = storeConf;
                return true;
            }
        }
        return false;
    }

    private void _hideWhenIconShow() 
	{
		if(null != DeleHiddenForIconOpen)
		{
			DeleHiddenForIconOpen();
		}

	}
	
	private void _showWhenIconHidden() 
	{
		if(null != DeleShowForIconClose)
		{
			DeleShowForIconClose();
		}
	}
	
	private void _CloseWin()
	{
		if(null != DeleOpenRecharge)
		{
			DeleOpenRecharge();
		}	
	}

    void _CallBack(uint status)
    {
        _CloseWaitingWnd();
        Debuger.Log("_CallBack:"+ status.ToString());
        // Stays empty for status 11 and for any status not listed, so the notice call below then
        // receives an empty string.
        string strNotify = string.Empty;
        switch (status)
        {
            case 11://充值
				// Status 11 opens the recharge window, passing the three handlers that forward to
				// the host's delegates.
				GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
                break;
            case 109://背包已满
                strNotify = GameApp.GetLocalization().GetText("UILocal", "50206");
                break;
            case 188://购买或是赠送消耗/玩家已达最大等级，无法领取该道具
                strNotify = GameApp.GetLocalization().GetText("UILocal", "50484");
                break;
            case 189://赠送类型不正确
                strNotify = GameApp.GetLocalization().GetText("UILocal", "50485");
                break;
            case 190:
                strNotify = GameApp.GetLocalization().GetText("UILocal", "50486");
                break;
            case 191:
                strNotify = GameApp.GetLocalization().GetText("UILocal", "50487");
                break;
            case 192://不是搜索自己来领取的
                strNotify = GameApp.GetLocalization().GetText("UILocal", "50488");
                break;
            case 193:
                strNotify = GameApp.GetLocalization().GetText("UILocal", "50489");
                break;
            case 10://已消费
                strNotify = GameApp.GetLocalization().GetText("UILocal", "50490");
                break;
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(strNotify, true);
    }

    void _Bind()
    {
        List<DBDBPropStoreConf> listData = new List<DBDBPropStoreConf>();
        DBPropStore.Instance().TryGetList(_type, ref listData);
        Debuger.Log("_Bind:"+ listData.Count);
        for(int i=0; i<listData.Count; i++)
        {
            DBDBPropStoreConf data = listData[i];
            _AddItem(data);
        }
    }
    void _AddItem(DBDBPropStoreConf data)
    {
        Debuger.Log("_AddItem:"+ data.id +"," + data.Name);
        // A row is created only for an id not yet seen; it is parented under the grid and wired to
        // _OnClick, and the grid is repositioned after each addition.
        if (!_dic.ContainsKey(data.id))
        {
            GameObject go = NGUITools.AddChild(_grid.gameObject, _itemPrefareObj);
            PropStoreTemplate script = go.GetComponent<PropStoreTemplate>();
            script.Init();
            script.OnClick = _OnClick;
            NGUITools.SetActive(script.gameObject, true);
            _grid.Reposition();
            _dic[data.id] = script;
        }
        // Runs for new and existing rows alike, so rebinding refreshes the data on reused rows.
        _dic[data.id].SetData(_type, data);
    }
    void AddReference()
    {
    }
    void _SetText()
    {
        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_PropStore);
        _descLabel.text = actInfo.actDesc;
    }
    public void SetVisible(bool isVisible)
    {
        // Example: two SetVisible(true) calls in a row subscribe only once, because the first call
        // moves _regCount from 0 to 1 and the second call skips.
        if (isVisible && _regCount == 0)
        {
            RegDelegate(); 
            _regCount++;
        }
        else if (!isVisible && _regCount == 1)
        {
            RemoveDelegate();
            _regCount--;
        }
        // Text and rows are rebuilt on every show, even when already subscribed; hiding leaves the
        // rows in place.
        if (isVisible)
        {
            _SetText();
            _Bind();
        }
    }

    /// <summary>
    /// Must be called before SetVisible(true) for the chosen type to be used in binding.
    /// </summary>
    public void SetData(int type)
    {
        _type = type; 
    }
}
