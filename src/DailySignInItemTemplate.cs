/*
 * Shows one day's row in the login reward list. SetData stores the day's data, clones the hidden
 * icon once per reward index at 90-unit spacing, then calls _BindItem. _BindItem writes the day
 * caption and sets the claim button from RoleDailySignInData as claimed, not yet reachable, or
 * claimable. IsEnable applies the same test so the parent can find the first claimable day. A
 * button click sends the day through OnBuy, while icon clicks go through OnIconClick. Init must
 * run first to find the child objects and capture the icon's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailySignInItemTemplate : MonoBehaviour
{
    public delegate void Uint16Delegate(ushort data);
    public delegate void deleIconOnClick(uint id);

    public Uint16Delegate OnBuy;
    public deleIconOnClick OnIconClick;
    private UILabel _dayLabel;
    private UISprite _gotSprite;
    private DailySignInReardIconTemplate _itemTemplate;
    private RoleDailySignInRewardData _data;
    private GameObject _buyBtn;

    private Vector3 _pos = new Vector3(0, 0, 0);

    /// <summary>
    /// Holds one icon per reward index. An existing index is neither recreated nor rebound, so each
    /// slot keeps the data from the first SetData that filled it.
    /// </summary>
    private Dictionary<ushort, DailySignInReardIconTemplate> _dic = new Dictionary<ushort, DailySignInReardIconTemplate>();

    public RoleDailySignInRewardData Data 
    {
        get 
        {
            return _data;
        }
    }

    public void Init()
    {
        _itemTemplate = transform.Find("Icon").GetComponent<DailySignInReardIconTemplate>();
        _dayLabel = transform.Find("remarkInfo/dayLabel").GetComponent<UILabel>();
        _buyBtn = transform.Find("GetButton").gameObject;
        UIEventListener.Get(_buyBtn.gameObject).onClick = _OnBuy;
        _itemTemplate.Init();
        _pos = _itemTemplate.transform.localPosition;
        // The position is read before hiding, so every clone can be offset from it.
        NGUITools.SetActive(_itemTemplate.gameObject, false);

    }

    public void SetData(RoleDailySignInRewardData data)
    {
        _data = data;

        NGUITools.SetActive(_itemTemplate.gameObject, true);

        // 奖励物品

        for (int i = 0; i < data.Reward.Count; i++)
        {
            if (!_dic.ContainsKey((ushort)i))
            {
                var go = NGUITools.AddChild(transform.gameObject, _itemTemplate.gameObject);
                var script = go.GetComponent<DailySignInReardIconTemplate>();
                script.Init();
                script.SetData(data.Reward[i], string.Empty);
                script.OnClick = _OnClick;
                // E.g. index 3 sits 270 units to the right of the template icon.
                script.transform.localPosition = new Vector3(_pos.x + i*(90), _pos.y, _pos.z);
                script.transform.localScale = _itemTemplate.transform.localScale;
                _dic[(ushort)i] = script;
            }
        }
        NGUITools.SetActive(_itemTemplate.gameObject, false);

        _BindItem();
    }

    void _BindItem()
    {
        // String  第（day）天登入有礼
        string dayStr = GameApp.GetLocalization().GetText("UILocal", "50167");
        dayStr = string.Format(dayStr, _data.DayID);
        _dayLabel.text = dayStr;

        bool isTimeEnable = _isTimeEnable(_data.DayID);
        // The claimed state uses the 0-based index DayID - 1, so day 1 checks index 0.
        bool isGot = RoleDailySignInData.Instance().IsGotReward((ushort)(_data.DayID - 1));
        
        string btnStr = string.Empty;
        // The label is chosen in order: claimed first, then not yet reachable, otherwise
        // claimable.
        if (isGot)
        {
            btnStr = GameApp.GetLocalization().GetText("UILocal", "50100");
        }
        else if (!isTimeEnable)
        {
            btnStr = GameApp.GetLocalization().GetText("UILocal", "50189");
        }
        else
        {
            btnStr = GameApp.GetLocalization().GetText("UILocal", "50170");
        }
        _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = btnStr;

        _SetButtonStatus(isTimeEnable && !isGot);
    }

    public bool IsEnable()
    {
        bool isTimeEnable = _isTimeEnable(_data.DayID);
        bool isGot = RoleDailySignInData.Instance().IsGotReward((ushort)(_data.DayID - 1));
        return isTimeEnable && !isGot;
    }

    void _OnClick(uint id)
    {
        if (OnIconClick != null)
            OnIconClick(id);
    }

    void _SetButtonStatus(bool status)
    {
        if( status)
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "hongseanniu";
        else
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
        // Disabling the collider is what blocks clicks; the sprite only shows the state.
        _buyBtn.GetComponent<BoxCollider>().enabled = status;
    }

    bool _isTimeEnable(int deltaDay)
    {
        // A day becomes reachable once LoginTime is at least its DayID, e.g. a LoginTime of 3
        // enables days 1 to 3.
        return (long)RoleDailySignInData.Instance().LoginTime >= deltaDay;
    }

    void _OnBuy(GameObject go)
    {
        // Sends the 1-based DayID; the receiver subtracts one for its claimed-reward lookup.
        if (OnBuy != null)
            OnBuy(_data.DayID);

    }

}
