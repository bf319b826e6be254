/*
 * Loads and shows the cumulative-recharge panel for the activity type passed to SetData. Init
 * caches widgets and wires the rank and reward buttons. SetVisible subscribes to
 * RoleCumulativeReward events once per show-hide cycle, and on every show it rebinds the recharge
 * total, the description and the reward rows, then sets the two buttons. Rows live in _dic keyed
 * by costparam1 and are created once and reused. Row buy clicks go through _RequestBuy with a
 * waiting window, and the event callbacks close that window, refresh the rows, update the total
 * label, report errors or show the claimed rewards.
 */
using UnityEngine;
using System.Collections.Generic;

//负责加载、显示“累计充值”功能的FUNC
[AddComponentMenu("Game/Activities/CumulativeComponent")]
public class CumulativeComponent : MonoBehaviour
{
    public delegate void UintDeleGate(uint data);
    public UintDeleGate OnPreView;

    private int _regCount = 0;
    private GameObject _goRank;
    private GameObject _goReward;
    private CumulativeRechargeRankComp _rankPopWnd;
    private UIGrid _grid;
    private GameObject _itemPrefareObj;
    private UILabel _descLabel;
    private UILabel _numLabel;
    private UILabel _timeLabel;
    /// <summary>
    /// The activity type used for every DBCumulativeReward lookup and for the rank popup; SetData
    /// must set it before SetVisible(true).
    /// </summary>
    private int _type;

    /// <summary>
    /// Entries are never removed, so a later rebind reuses the existing rows.
    /// </summary>
    Dictionary<uint, CumulativeRewardTemplate> _dic = new Dictionary<uint, CumulativeRewardTemplate>();

    public void Init()
    {
        _grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        _itemPrefareObj = transform.Find("CumulativeRewardTemplate").gameObject;
        // The template stays hidden except while _BindItem clones it.
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
        _descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
        _numLabel = transform.Find("Anchor-Center/Banner/Text/NumLeft").GetComponent<UILabel>();

        _goRank = transform.Find("Anchor-Center/RankBtn").gameObject;
        _goReward = transform.Find("Anchor-Center/RewardBtn").gameObject;
        
        _rankPopWnd = transform.Find("PopViewRankWnd").GetComponent<CumulativeRechargeRankComp>();

        // Both the popup's own OnClick and a click on the popup object, wired in _ViewRankInfo,
        // lead to _HideRankView.
        _rankPopWnd.OnClick = this._HideRankView;
        _rankPopWnd.Init();

        UIEventListener.Get(_goRank).onClick = _RankBtnOnClick;
        UIEventListener.Get(_goReward).onClick = _RewardBtnOnClick;
    }

    private void _SetRankButtonActive()
    {
        DBTotalAmountConfData data = new DBTotalAmountConfData();
        if (DBCumulativeReward.Instance().TryGetData(_type, ref data))
        {
            // Both buttons share one visibility and are shown when Show is above 0; if the lookup
            // fails, they keep their current state.
            NGUITools.SetActive(_goRank.gameObject, (data.RewardData.Show > 0));
            NGUITools.SetActive(_goReward.gameObject, data.RewardData.Show > 0);
        }
    }

    private void _RankBtnOnClick(GameObject go)
    {
        _ViewRankInfo();
    }

    private void _ViewRankInfo()
    {

        NGUITools.SetActive(_rankPopWnd.gameObject, true);
        // Assigned with = on every open, so handlers do not pile up.
        UIEventListener.Get(_rankPopWnd.gameObject).onClick = _HideRankView;

        string title = GameApp.GetLocalization().GetText("UILocal", "50414");
        _rankPopWnd.SetTitle(title);
        // The popup's delegates are registered on every open and removed in _HideRankView, so
        // opens and hides must pair.
        _rankPopWnd.RegDelegate();
        _rankPopWnd.Show(_type);
    }

    private void _RewardBtnOnClick( GameObject go )
    {
        string title = GameApp.GetLocalization().GetText("UILocal", "50415");
        DBTotalAmountConfData data = new DBTotalAmountConfData();

        // Nothing opens if this type has no config.
        if (DBCumulativeReward.Instance().TryGetData(_type, ref data))
        {
            GameApp.GetUIManager().OpenWnd("ActivitiesRewardWnd", "AcitivitiesWnd", false, false, eUILayer.MaxLayer);
            ActivitiesRewardWnd.Instance.Show(title, data.RewardData.RankList);
        }
    }

    private void _HideRankView( GameObject go )
    {
        // Removing the delegates here balances the RegDelegate call in _ViewRankInfo.
        _rankPopWnd.RemoveDelegate();
        NGUITools.SetActive(_rankPopWnd.gameObject, false);
    }

    private void _CloseWaitingWnd()
    {
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }

    //绑定要显示的信息
    private void _Bind()
    {
        _SetText();
        _BindItem();
    }

    //注册回掉函数
    public void RegDelegate()
    {
        // Each call adds one handler per event, and the counter in SetVisible keeps this to a
        // single registration.
        RoleCumulativeReward.Instance().OnCallBack += _CallBack;
        RoleCumulativeReward.Instance().OnChanged += _OnChanged;
        RoleCumulativeReward.Instance().OnRechargeAmountChanged += _OnRechargeAmountChanged;
        RoleCumulativeReward.Instance().OnSuccess += this._ShowSuccessMessage;
    }

    public void RemoveDelegate()
    {
        RoleCumulativeReward.Instance().OnCallBack -= this._CallBack;
        RoleCumulativeReward.Instance().OnChanged -= this._OnChanged;
        RoleCumulativeReward.Instance().OnRechargeAmountChanged -= this._OnRechargeAmountChanged;
        RoleCumulativeReward.Instance().OnSuccess -= this._ShowSuccessMessage;
    }

    #region set
    public void SetData( int type )
    {
        _type = type;
    }
    #endregion

    #region binditem
    private void _BindItem()
    {
        // Active only while cloning, so new rows start active; the template is hidden again at the
        // end.
        NGUITools.SetActive(_itemPrefareObj.gameObject, true);

        DBTotalAmountConfData data = new DBTotalAmountConfData();
		if(DBCumulativeReward.Instance().TryGetData(_type, ref data))
		{
			for( int i = 0; i < data.AList.Count; i ++ )
		    {
		 	    _AddItem(data.AList[i]);
		    }
		}

        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
    }

    private void _Reflesh()
    {
        foreach (CumulativeRewardTemplate comp in _dic.Values)
        {
            comp.Reflesh();
        }
    }

    private void _AddItem(DBTotalAmountRowData data)
    {
        if (!_dic.ContainsKey(data.costparam1))
        {
            GameObject rowObj = NGUITools.AddChild(_grid.gameObject, _itemPrefareObj);
            // Zero-padded to eight digits so the names order numerically as strings; 500 becomes
            // 00000500 and sorts before 00001000.
            rowObj.name = data.costparam1.ToString("D8");

            CumulativeRewardTemplate comp = rowObj.GetComponent<CumulativeRewardTemplate>();
            comp.Init();
            comp.SetData(_type, data);
            comp.OnClick = this._OnClick;
            comp.OnBuy = this._RequestBuy;

            _grid.Reposition();

            _dic[data.costparam1] = comp;
        }

        // Runs for new and existing rows alike; a costparam1 repeated in AList keeps one row
        // holding the later entry's data.
        _dic[data.costparam1].SetData(_type, data);
    }

    private void _OnClick(uint id)
    {
        if (OnPreView != null)
        {
            OnPreView(id);
        }
    }

    #endregion

    private void _OnChanged(uint status)
    {
        // The status is ignored, and every row re-reads its own state.
        _Reflesh();
    }

    #region 回包
    private void _CallBack(uint status)
    {
        // Closes the waiting window first, then maps the status to a localized message; any status
        // not listed falls back to the default text.
        _CloseWaitingWnd();

        string msg = string.Empty;

        switch (status)
        {
            case 109:
                msg = GameApp.GetLocalization().GetText("UILocal", "50206");
                break;
            case 98:
                msg = GameApp.GetLocalization().GetText("UILocal", "50208");
                break;
            case 120:
                msg = GameApp.GetLocalization().GetText("UILocal", "50236");
                break;
            case 121:
                msg = GameApp.GetLocalization().GetText("UILocal", "50237");
                break;
            case 122:
                msg = GameApp.GetLocalization().GetText("UILocal", "50238");
                break;
            case 117:
                msg = GameApp.GetLocalization().GetText("UILocal", "50226");
                break;
            case 111:
                msg = GameApp.GetLocalization().GetText("UILocal", "50209");
                break;
            case 112:
                msg = GameApp.GetLocalization().GetText("UILocal", "50210");
                break;
            default:                                 //未知错误
                msg = GameApp.GetLocalization().GetText("UILocal", "50243");
                break;
        }

        GameApp.GetUIManager().PopNotifyMessageWnd(msg, true, null);
    }

    //接受到服务器返回的成功字符串，弹成功提示
    private void _ShowSuccessMessage(uint key)
    {
        // The waiting window is closed even when no row matches the key, and in that case no
        // reward window opens.
        _CloseWaitingWnd();

        DBTotalAmountRowData row = new DBTotalAmountRowData();
        // The key is looked up together with the current _type.
        if (DBCumulativeReward.Instance().TryGetData(_type, key, ref row))
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);

            string title = GameApp.GetLocalization().GetText("UILocal", "50268");      //恭喜获得
            ActiveRewardWnd.Instance.Show(title, row.AwardList, ActiveRewardWnd.WinStyle.Blue);
        }
    }

    #endregion

    #region settext
    private void _SetText()
    {
        uint rechargeAmount = RoleCumulativeReward.Instance().GetRechargeAmount( _type );
        // Passes the stored total through the same handler used for live updates, so the label and
        // the row refresh behave the same at bind time.
        _OnRechargeAmountChanged(rechargeAmount);

        DBActivitiesBaseData.ActInfo info = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_Cumulative);
        // Reads actDesc from the activity info for the cumulative type, which must be present.
        _descLabel.text = info.actDesc;
    }

    private void _OnRechargeAmountChanged(uint rechargeAmount)
    { 
        string title = GameApp.GetLocalization().GetText("UILocal", "50235");
        // The amount is money-formatted before it goes into the localized template, and then every
        // row is refreshed.
        string money = CommonFunc.GetMoneyFomat(rechargeAmount.ToString());
        title = string.Format(title, money);

        _numLabel.text = title;
        _Reflesh();
    }

    private void _SetTimeLabel()
    {
        DBActivitiesBaseData.ActInfo info = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_Cumulative);
        // Counts the seconds from server time to the end of the first duration; an end already
        // past gives a negative value, which is clamped to 0.
        int timeInt = (int)(info.actDuration[0].timeTo.Subtract(GlobalSetting.ServerTime).TotalSeconds);
        uint time = (uint)((timeInt > 0) ? timeInt : 0);
        _timeLabel.text = _GetTimeString(time);
    }

    private string _GetTimeString(uint secondes)
    {
        string timeText = string.Empty;
        uint unitCount = 0;

        // Takes the largest unit the value reaches and truncates, so 2.5 times SECONDS_A_DAY gives
        // unitCount 2 with the day text.
        if (secondes >= TimeDefine.SECONDS_A_DAY)
        {
            unitCount = secondes / TimeDefine.SECONDS_A_DAY;
            timeText = GameApp.GetLocalization().GetText("UILocal", "50239");
        }
        else if (secondes >= TimeDefine.SECONDS_A_HOUR)
        {
            unitCount = secondes / TimeDefine.SECONDS_A_HOUR;
            timeText = GameApp.GetLocalization().GetText("UILocal", "50240");
        }
        else if (secondes >= TimeDefine.SECONDS_A_MINUTE)
        {
            unitCount = secondes / TimeDefine.SECONDS_A_MINUTE;
            timeText = GameApp.GetLocalization().GetText("UILocal", "50241");
        }
        else if (secondes >= 0)
        {
            unitCount = secondes;
            timeText = GameApp.GetLocalization().GetText("UILocal", "50242");
        }
        else
        {
            unitCount = secondes;
            timeText = GameApp.GetLocalization().GetText("UILocal", "50242");
        }

        timeText = string.Format(timeText, unitCount);

        return timeText;
    }
    #endregion

    private string _GetLeftTime( )
    {
        return string.Empty;
    }

    #region request
    private void _RequestBuy(uint id)
    {
        // If the waiting window is already open the request is dropped, so taps during a pending
        // request send nothing.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            // The request goes out after the window opens; _CallBack and _ShowSuccessMessage are
            // the ones that close it.
            GameApp.GetNetManager().ReqDoActiTotalCharge( id );
        }
    }
    #endregion

    public void SetVisible(bool isVisible)
    {
        // _regCount keeps the event subscriptions single. Only a hide made while registered
        // unsubscribes; a repeated show keeps the events attached.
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

        if (isVisible)
        {
            // Each show rebinds from current config and totals, updating the rows that already
            // exist.
            _Bind();
            _SetRankButtonActive();
        }
    }
}
