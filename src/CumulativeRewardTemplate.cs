/*
 * Shows one reward tier of the cumulative recharge activity, identified by its recharge threshold
 * costparam1. SetData stores the tier and its category, clones the hidden icon once per award slot
 * in a row spaced 90 units apart, then calls _BindItem. _BindItem sets the threshold label and the
 * claim button's text, sprite and collider from the amount and claim count held by
 * RoleCumulativeReward. A button click first checks the VIP, level, monthly and weekly card
 * requirements taken from DBCumulativeReward; if one is unmet it pops a notice, otherwise OnBuy
 * receives the threshold. Icon clicks are passed on through OnClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class CumulativeRewardTemplate : MonoBehaviour
{
    public delegate void UintDelegate(uint go);

    public UintDelegate OnClick;
    public UintDelegate OnBuy;

    private UILabel _numLabel;

    private DailySignInReardIconTemplate _itemTemplate;
    private DBTotalAmountRowData _data;
    private GameObject _buyBtn;
    private int _type;

    /// <summary>
    /// The local position of the template icon, captured in Init; every clone is laid out from it.
    /// </summary>
    private Vector3 _pos = new Vector3(0, 0, 0);

    /// <summary>
    /// Holds one icon per award index. An index already present is neither recreated nor given new
    /// data by a later SetData.
    /// </summary>
    private Dictionary<ushort, DailySignInReardIconTemplate> _dic = new Dictionary<ushort, DailySignInReardIconTemplate>();

    public DBTotalAmountRowData Data
    {
        get
        {
            return _data;
        }
    }

    public void Init()
    {
        _itemTemplate = transform.Find("Icon").GetComponent<DailySignInReardIconTemplate>();
        _numLabel = transform.Find("remarkInfo/NumLabel").GetComponent<UILabel>();
        _buyBtn = transform.Find("GetButton").gameObject;
        UIEventListener.Get(_buyBtn.gameObject).onClick = _OnBuy;
        _itemTemplate.Init();
        // The position is read before the template is hidden, so the clones can be offset from it.
        _pos = _itemTemplate.transform.localPosition;
        NGUITools.SetActive(_itemTemplate.gameObject, false);

    }

    /// <summary>
    /// Re-evaluates only the label and the button state from the current role data; the icons are
    /// left as they are.
    /// </summary>
    public void Reflesh()
    {
        _BindItem();
    }

    private void _ClickPreview(uint cardID)
    {
        if (OnClick != null)
            OnClick(cardID);
    }

    public void SetData(int type, DBTotalAmountRowData data)
    {
        _type = type;
        _data = data;
        // The template is active only while cloning, so each clone starts active; it is hidden
        // again after the loop.
        NGUITools.SetActive(_itemTemplate.gameObject, true);

        // 奖励物品

        for (int i = 0; i < data.AwardList.Count; i++)
        {
            if (!_dic.ContainsKey((ushort)i))
            {
                var go = NGUITools.AddChild(transform.gameObject, _itemTemplate.gameObject);
                var script = go.GetComponent<DailySignInReardIconTemplate>();
                script.Init();
                script.SetData(data.AwardList[i], string.Empty);
                // Icons step 90 units along x from the template, e.g. index 2 sits at _pos.x +
                // 180.
                script.transform.localPosition = new Vector3(_pos.x + i * (90), _pos.y, _pos.z);
                script.transform.localScale = _itemTemplate.transform.localScale;
                script.OnClick = _ClickPreview;
                _dic[(ushort)i] = script;
            }
        }
        NGUITools.SetActive(_itemTemplate.gameObject, false);

        _BindItem();
    }

    void _BindItem()
    {
        _numLabel.text = CommonFunc.GetMoneyFomat(_data.costparam1.ToString());

        bool isValueEnable = _IsValueEnabled();
        bool isGot = false;
        // The tier counts as claimed once the recorded count for this threshold reaches times.
        // E.g. with times 1, a count of 1 marks it claimed and a count of 0 leaves it open.
        if (_data.times > RoleCumulativeReward.Instance().GetTimes(_type, _data.costparam1))
        {
            isGot = false;
        }
        else
        {
            isGot = true;
        }

        // The label is chosen in order: claimed first, then amount not reached, otherwise
        // claimable.
        string btnStr = string.Empty;
        if (isGot)
        {
            btnStr = GameApp.GetLocalization().GetText("UILocal", "50100");
        }
        else if (!isValueEnable)
        {
            btnStr = GameApp.GetLocalization().GetText("UILocal", "50189");
        }
        else
        {
            btnStr = GameApp.GetLocalization().GetText("UILocal", "50170");
        }
        _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = btnStr;
        // The button is clickable only when the amount is reached and the tier is not yet claimed.
        _SetButtonStatus(isValueEnable && !isGot);
    }

    void _SetButtonStatus(bool status)
    {
        if (status)
             _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "LanSeAnNiu1";
        else
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
        // Turning off the collider is what stops clicks from reaching _OnBuy; the sprite only
        // shows the state.
        _buyBtn.GetComponent<BoxCollider>().enabled = status;
    }

    /// <summary>
    /// 时间活动是否激活
    /// </summary>
    bool _IsTimeEnable()
    {
        int last = 0;
        return DBActivitiesManager.Instance().IsTimeEnable(ActivitiesWnd.ActivitiesWndStatus.eAWS_Cumulative, ref last);
    }

    /// <summary>
    /// 充值金额是否达到
    /// </summary>
    bool _IsValueEnabled()
    {
        // The comparison is inclusive, e.g. an amount of 500 against a threshold of 500 counts as
        // reached.
        return RoleCumulativeReward.Instance().GetRechargeAmount(_type) >= _data.costparam1;
    }

    void _OnBuy(GameObject go)
    {
        // Requirements are checked on click rather than while binding, so an active-looking button
        // can still be refused with a notice.
        if (!_IsOpenConditionArrived())
            return;

        if (OnBuy != null)
            OnBuy(_data.costparam1);

    }

    /// <summary>
    /// 条件是否满足
    /// </summary>
    private bool _IsOpenConditionArrived()
    {
        var conditionText = string.Empty;
        var data = new DBTotalAmountConfData();
        // If the category has no config, TryGetData fails and the click goes through. The notice
        // is shown only when a config exists and some requirement is unmet.
        if (DBCumulativeReward.Instance().TryGetData(_type, ref data) && !_getConditionText(data.Conf, ref conditionText))
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(conditionText, true, null);
            return false;
        }
        return true;
    }

    private bool _getConditionText(DBActiBodyAttrConf data, ref string conditionText)
    {
        // Each unmet requirement appends its localized text plus a comma to temp, so two failures
        // give "A,B,".
        var conditionReached = true;
        var temp = string.Empty;

        // VIP等级未达到
        if (data.vip > 0 && data.vip > GameApp.GetMainRole().VIPLevel)
        {
            var str = GameApp.GetLocalization().GetText("UILocal", "50506");  //需达到:(vip0)级VIP
            str = string.Format(str, data.vip);
            temp += str + ",";
            conditionReached = false;
        }

        // 玩家等级未达到
        if (data.playerlevel > 0 && data.playerlevel > GameApp.GetMainRole().Level)
        {
            var str = GameApp.GetLocalization().GetText("UILocal", "50507");  //需达到:(playerlevel0)级
            str = string.Format(str, data.playerlevel);
            temp += str + ",";
            conditionReached = false;
        }

        // 月VIP最低等级未达到
        if (data.monthvip > 0 && !MonthCardManager.IsMonthVIP())
        {
            var str = GameApp.GetLocalization().GetText("UILocal", "50505");  //需达到:月VIP
            temp += str + ",";
            conditionReached = false;
        }

        // 周VIP最低等级未达到
        if (data.weekvip > 0 && !MonthCardManager.IsSuperWeekVIP())
        {
            var str = GameApp.GetLocalization().GetText("UILocal", "50504");  //需达到:周VIP
            temp += str + ",";
            conditionReached = false;
        }

        // The joined requirements are placed into the localized wrapper text, and the final
        // character of the result is dropped.
        var requirementText = GameApp.GetLocalization().GetText("UILocal", "50508");
        requirementText = string.Format(requirementText, temp);
        conditionText = requirementText.Substring(0, requirementText.Length - 1);

        // conditionText is written whether or not the requirements are met; the caller uses it
        // only when this returns false.
        return conditionReached;
    }
}
