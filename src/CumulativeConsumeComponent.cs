/*
 * Runs a cumulative-spend activity panel. Init must run first to cache child widgets and the rank
 * popup. SetData then picks the activity type that every later lookup reads, and SetVisible(true)
 * subscribes to RoleCumulativeConsume events and builds one row per reward tier from
 * DBCumulativeConsume. Server events come back through the handlers: status codes become notices,
 * a change refreshes each row's button, a success opens the reward window, and a total change
 * rewrites the money banner. Row icon clicks are forwarded through OnClick, and Update rewrites
 * the description and amount every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class CumulativeConsumeComponent : MonoBehaviour {

    public delegate void UintDeleGate(uint data);

    public UintDeleGate OnClick;

    /// <summary>
    /// Counts the subscriptions made by SetVisible and stays at 0 or 1, so the handlers are added
    /// once and removed once.
    /// </summary>
    private int _regCount = 0;

    private UIGrid _grid;
    private GameObject _itemPrefareObj;
    private UILabel _descLabel;
    private UILabel _timeLabel;
    private UILabel _timeCaption;
    private UILabel _moneyLabe;
    private UILabel _moneyCaptionL;
    private UILabel _moenyCaptionR;
    private UISprite _moneySprite;

    private GameObject _goRank;
    private GameObject _goReward;

    private CumulativeConsumeRankComp _rankPopWnd;
    private int _type ;

    /// <summary>
    /// Reward-tier rows keyed by each tier's costparam1. _AddItem adds or updates them, and
    /// _Reflesh refreshes them all together.
    /// </summary>
    private Dictionary<uint, CumulativeConsumeTemplate> _dic = new Dictionary<uint, CumulativeConsumeTemplate>();

    public void Init ()
    {
		_grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        _itemPrefareObj = transform.Find("Template").gameObject;
        // The template stays hidden as a source for cloning. _BindItem activates it only while
        // copying rows, so each clone starts active.
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
        _descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
        _moneyLabe = transform.Find("Anchor-Center/Banner/Text/MoneyLabel").GetComponent<UILabel>();
        _moneyCaptionL = transform.Find("Anchor-Center/Banner/Text/MoneyCaptionL").GetComponent<UILabel>();
        _moenyCaptionR = transform.Find("Anchor-Center/Banner/Text/MoneyCaptionR").GetComponent<UILabel>();
        _moneySprite = transform.Find("Anchor-Center/Banner/Text/MoneySprite").GetComponent<UISprite>();

        _goRank = transform.Find("Anchor-Center/RankBtn").gameObject;
        _goReward = transform.Find("Anchor-Center/RewardBtn").gameObject;
        
        _rankPopWnd = transform.Find("PopViewRankWnd").GetComponent<CumulativeConsumeRankComp>();
        // The popup's OnClick fires when its Zhezhao object is clicked, so that click hides the
        // popup through _HideRankView.
        _rankPopWnd.OnClick = new CumulativeConsumeRankComp.ObjDelegate(_HideRankView);
        _rankPopWnd.Init();

        UIEventListener.Get(_goRank).onClick = _RankBtnOnClick;
        UIEventListener.Get(_goReward).onClick = _RewardBtnOnClick;

    }

    /// <summary>
    /// Both buttons show only when the group's RewardData.Show is positive. If no group exists for
    /// _type, they keep their current state.
    /// </summary>
    private void _SetRankButtonActive()
    {
        DBCumulativeConsumeGroupData data = new DBCumulativeConsumeGroupData();
        if(DBCumulativeConsume.Instance().TryGetData(_type, ref data))
        {
            NGUITools.SetActive(_goRank.gameObject, data.RewardData.Show > 0);
            NGUITools.SetActive(_goReward.gameObject, data.RewardData.Show > 0);
        }
    }

    /// <summary>
    /// Runs every frame, so the description and amount stay current even without an
    /// OnTotalNumChanged event.
    /// </summary>
    private void  Update()
    {
        _SetText();
    }

    private  void  _RankBtnOnClick(GameObject go)
    {
        _ViewRankInfo();
    }

    /// <summary>
    /// Opening the popup also makes a click on its root hide it. Show(_type) then rebuilds the
    /// popup's rank rows for this activity.
    /// </summary>
    private void _ViewRankInfo()
    {
        NGUITools.SetActive(_rankPopWnd.gameObject, true);
        UIEventListener.Get(_rankPopWnd.gameObject).onClick = _HideRankView;
        string title = GameApp.GetLocalization().GetText("UILocal", "50413");
        _rankPopWnd.SetTitle(title);
        _rankPopWnd.RegDelegate();
        _rankPopWnd.Show(_type);
    }

    private void _RewardBtnOnClick(GameObject go)
    {
        string title = GameApp.GetLocalization().GetText("UILocal", "50415");
        DBCumulativeConsumeGroupData data = new DBCumulativeConsumeGroupData();
        // The reward window opens only when the group exists, and the group's RankList is handed
        // to it.
        if (DBCumulativeConsume.Instance().TryGetData(_type, ref data))
        {
            GameApp.GetUIManager().OpenWnd("ActivitiesRewardWnd", "AcitivitiesWnd", false, false, eUILayer.MaxLayer);
            ActivitiesRewardWnd.Instance.Show(title, data.RewardData.RankList);
        }
    }

    private void  _Bind()
    {
        _SetText();
        _BindItem();
    }

    /// <summary>
    /// Serves both as the popup's OnClick delegate and as the click handler on the popup root set
    /// in _ViewRankInfo.
    /// </summary>
    private void _HideRankView(GameObject go)
    {
        _rankPopWnd.RemoveDelegate();
        NGUITools.SetActive(_rankPopWnd.gameObject, false);
    }

    /// <summary>
    /// RemoveDelegate must undo each line here. SetVisible pairs the two calls through _regCount,
    /// so it never attaches a handler twice.
    /// </summary>
    public void  RegDelegate()
    {
        RoleCumulativeConsume.Instance().OnCallBack += _CallBack;
        RoleCumulativeConsume.Instance().OnChanged += _OnChanged;
        RoleCumulativeConsume.Instance().OnSuccess += _ShowSuccessMessage;
        RoleCumulativeConsume.Instance().OnTotalNumChanged += _SetMoneyLabel;
    }

    public void  RemoveDelegate()
    {
        RoleCumulativeConsume.Instance().OnCallBack -= _CallBack;
        RoleCumulativeConsume.Instance().OnChanged -= _OnChanged;
        RoleCumulativeConsume.Instance().OnSuccess -= _ShowSuccessMessage;
        RoleCumulativeConsume.Instance().OnTotalNumChanged -= _SetMoneyLabel; ;
    }

    private void  _BindItem()
    {
        NGUITools.SetActive(_itemPrefareObj.gameObject, true);
        DBCumulativeConsumeGroupData data= new DBCumulativeConsumeGroupData();
        if(DBCumulativeConsume.Instance().TryGetData(_type,ref data))
        {
            // Rows are only added or updated here, never removed, so a tier missing from fresh
            // data keeps its old row.
            for(int i = 0;i < data.AList.Count ;i++)
            {
                _AddItem(data.AList[i]);
            }
        }
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
    }

    private  void  _Reflesh()
    {
        foreach(CumulativeConsumeTemplate com in _dic.Values)
        {
            com.Reflesh();
        }
    }

    private void  _AddItem(DBCumulativeConsumeData data)
    {
        // costparam1 is the row key, so a repeat call for the same tier reuses its row and only
        // re-applies the data at the end.
        if( !_dic.ContainsKey(data.costparam1))
        {
            GameObject go = NGUITools.AddChild(_grid.gameObject, _itemPrefareObj);
            // Zero-padding to eight digits keeps name order equal to numeric order; for example
            // 500 becomes 00000500 and sorts before 00001200.
            go.name = data.costparam1.ToString("D8");
            CumulativeConsumeTemplate com =  go.GetComponent<CumulativeConsumeTemplate>();
            com.Init();
            com.SetData(_type,data);
            com.OnClick = _OnClick;
            _grid.Reposition();

            _dic[data.costparam1] = com;
        }
        _dic[data.costparam1].SetData(_type,data);

    }
    private  void  _CloseWaitingWnd()
    {
        // A row's buy request opens the waiting window, and each server reply handler closes it
        // here if it is still open.
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd")as WaitingWnd;
        if(wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }
    
    /// <summary>
    /// Any status change re-evaluates every row's button. This can re-enable a button that was
    /// disabled after its buy click.
    /// </summary>
    private  void  _OnChanged(uint status)
    {
        _Reflesh();
    }
    
    /// <summary>
    /// Maps server result codes to localized notices. A code not listed leaves content empty, and
    /// the notice is popped either way.
    /// </summary>
    private  void  _CallBack(uint status)
    {
        _CloseWaitingWnd();
        string content = string.Empty;
        switch(status)
        {
        case 150:
            content = GameApp.GetLocalization().GetText("UILocal", "50356");
            break;
        case 121:
            content = GameApp.GetLocalization().GetText("UILocal", "50357");
            break;
        case 98:
            content = GameApp.GetLocalization().GetText("UILocal", "50358");
            break;
        case 117:
            content = GameApp.GetLocalization().GetText("UILocal", "50226");
            break;
        case 111:
            content = GameApp.GetLocalization().GetText("UILocal", "50209");
            break;
        case 112:
            content = GameApp.GetLocalization().GetText("UILocal", "50210");
            break;
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(content, true);
    }

    /// <summary>
    /// key selects a tier within the current activity type. If that lookup fails, only the waiting
    /// window closes and no reward window opens.
    /// </summary>
    private void  _ShowSuccessMessage(uint key)
    {
        _CloseWaitingWnd();

        DBCumulativeConsumeData data = new DBCumulativeConsumeData();
        if(DBCumulativeConsume.Instance().TryGetData(_type,key,ref data))
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
            string  title = GameApp.GetLocalization().GetText("UILocal", "50268");
            ActiveRewardWnd.Instance.Show(title,data.AwardList,ActiveRewardWnd.WinStyle.Blue);
        }
    }

    /// <summary>
    /// Builds one formatted segment per award, filled with that award's count and name, and joins
    /// them with no separator. rewardsText becomes an empty string when the tier lookup fails.
    /// </summary>
    private void  _GetRewardNum(uint key,ref string rewardsText)
    {
        string resultStr = string.Empty;
        DBCumulativeConsumeData data = new DBCumulativeConsumeData();
        if(DBCumulativeConsume.Instance().TryGetData(_type,key,ref data))
        {
            for(int i = 0; i < data.AwardList.Count;i++)
            {
                string preConten = GameApp.GetLocalization().GetText("UILocal", "50153");
                string itemName = DBRewardRuleManager.GetName(data.AwardList[i]);
                
                preConten = string.Format(preConten,data.AwardList[i].GetNum(),itemName);
                resultStr +=preConten;
            }
        }
        rewardsText = resultStr;
    }



    private void _SetText()
    {
        DBActivitiesBaseData.ActInfo data = DBActivitiesBaseData.Instance().GetActInfoByActType(_type);
        _descLabel.text = data.actDesc;

        _SetMoneyLabel(RoleCumulativeConsume.Instance().GetCumulativeConsume(_type));
    }

    private void _SetTimeLabel()
    {
        DBActivitiesBaseData.ActInfo data = DBActivitiesBaseData.Instance().GetActInfoByActType(_type);

        // Counts down to the end of the first duration entry against server time and clamps the
        // result to zero before the uint cast. For example, an end 30 seconds past gives -30,
        // which is stored as 0 rather than as a wrapped value.
        int seconds = (int)(data.actDuration[0].timeTo).Subtract(GlobalSetting.ServerTime).TotalSeconds;
        uint secondes = (uint)(seconds > 0?seconds:0);

        _timeLabel.text = _GetTimeString(secondes);
    }

    /// <summary>
    /// Also the OnTotalNumChanged handler. A new amount changes the label width, so the banner is
    /// laid out again.
    /// </summary>
    private void _SetMoneyLabel(uint amount)
    {
        _moneyLabe.text = amount.ToString();
        _SetCaptionPosition();
    }

    /// <summary>
    /// Lays the banner out left to right, each piece starting where the previous one's scaled width
    /// (relativeSize.x times localScale.x) ends. Example: a left caption at x 0 that is 60 wide
    /// puts the amount at 60, an amount 40 wide puts the sprite at 100, and a 20-wide sprite puts
    /// the right caption at 120. The amount takes the left caption's y and z, while the sprite
    /// keeps its own.
    /// </summary>
    private void _SetCaptionPosition()
    {
        float captionLeftLen = _moneyCaptionL.relativeSize.x * _moneyCaptionL.transform.localScale.x;

        float moneyWidth = _moneyLabe.relativeSize.x * _moneyLabe.transform.localScale.x;

        float spriteWidth = _moneySprite.relativeSize.x * _moneySprite.transform.localScale.x;

        float captionRightWidth = _moenyCaptionR.relativeSize.x * _moenyCaptionR.transform.localScale.x;

        _moneyLabe.transform.localPosition = _moneyCaptionL.transform.localPosition + new Vector3(captionLeftLen,0,0);

        _moneySprite.transform.localPosition = new Vector3(_moneyLabe.transform.localPosition.x + moneyWidth,_moneySprite.transform.localPosition.y,_moneySprite.transform.localPosition.z);

        _moenyCaptionR.transform.localPosition = _moneySprite.transform.localPosition + new Vector3(spriteWidth,0,0);
      
    }

    private void _SetCaptionPosition2()
    {
    }

    /// <summary>
    /// Passes a row's icon click id on to this component's OnClick listener; with no listener set,
    /// nothing happens.
    /// </summary>
    private void _OnClick(uint id)
    {
        if(OnClick != null)
        {
            OnClick(id);
        }
    }

    /// <summary>
    /// Shows only the largest whole unit that fits, using integer division that drops the
    /// remainder. With 90,000 seconds and SECONDS_A_DAY at 86,400, unitCount is 1 and the day text
    /// is formatted with it. A value of 59 seconds falls through to the seconds text.
    /// </summary>
    private string _GetTimeString(uint secondes)
    {
        string result = string.Empty;
        uint unitCount = 0;
        if(secondes >= TimeDefine.SECONDS_A_DAY)
        {
            unitCount = secondes/TimeDefine.SECONDS_A_DAY;
            result = GameApp.GetLocalization().GetText("UILocal", "50239");	
        }
        else if(secondes >= TimeDefine.SECONDS_A_HOUR)
        {
            unitCount = secondes/TimeDefine.SECONDS_A_HOUR;	
            result = GameApp.GetLocalization().GetText("UILocal", "50240");	
        }
        else if(secondes >= TimeDefine.SECONDS_A_MINUTE)
        {
            unitCount = secondes/TimeDefine.SECONDS_A_MINUTE;
            result = GameApp.GetLocalization().GetText("UILocal", "50241");	
        }
        else if(secondes >= 0)
        {
            unitCount = secondes;
            result = GameApp.GetLocalization().GetText("UILocal", "50242");	
        }
        else
        {
            unitCount = secondes;
            result = GameApp.GetLocalization().GetText("UILocal", "50242");
        }
        result = string.Format(result,unitCount);
        return result;
    }

    private string _GetLeftTime()
    {
        return string.Empty;
    }

    public void SetVisible(bool isVisible)
    {
        // Subscribes on the first show and unsubscribes on hide; a repeated show keeps the
        // handlers attached and still rebinds below.
        if(isVisible && _regCount == 0)
        {
            RegDelegate();
            _regCount ++;
        }
        else if(!isVisible && _regCount == 1)
        {
            RemoveDelegate();
            _regCount --;
        }

        if(isVisible)
        {
            _Bind();
            _SetRankButtonActive();
        }
    }

    /// <summary>
    /// Must be called before SetVisible(true), since binding, the buttons and every DB lookup read
    /// _type.
    /// </summary>
    public void SetData(int type)
    {
        _type = type;
    }
}
