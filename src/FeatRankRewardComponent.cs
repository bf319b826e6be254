/*
 * Shows the reward tiers of the feat ranking and lets the player claim the previous day's reward.
 * SetVisible subscribes to SFeatRankInfoManager once and, when shown, redraws the rank and the
 * tier rows; Init must already have run, because both steps use the widgets it finds. RequestGet
 * opens a waiting window and sends the claim. The manager's OnGotReward answer reaches _OnError,
 * which closes the window and then, on code 0, shows the reward window and rebuilds the list, or
 * otherwise pops a localized message. Every rank update is passed on through OnChanged.
 */
using System;

using UnityEngine;
using System.Collections.Generic;

public class FeatRankRewardComponent : MonoBehaviour
{
    private List<FeatRankRewardItemtemplate> _list = new List<FeatRankRewardItemtemplate>();

    private UILabel _rankLabel;
    private GameObject _noRacord;
    private GameObject _haveRecord;

    private UIGrid _grid;
    private GameObject _itemPrefareObj;

    private FeatRankRewardItemtemplate _selectItem;
    /// <summary>
    /// Subscription counter kept at 0 or 1, so repeated calls with the same visibility neither
    /// subscribe twice nor remove handlers that were never added.
    /// </summary>
    private int _regCount;
    public delegate void UIntDelegate(UInt32 rank);
    public UIntDelegate OnChanged;

    public void Init()
    {
        _grid = transform.Find("Panel/MainGrid").GetComponent<UIGrid>();
        _itemPrefareObj = transform.Find("Template").gameObject;
        _haveRecord = transform.Find("FeatInfo/HaveRank").gameObject;
        _noRacord = transform.Find("FeatInfo/NoRank").gameObject;
        _rankLabel = transform.Find("FeatInfo/HaveRank/RankLabel").GetComponent<UILabel>();
    }

    /// <summary>
    /// 排行榜开启、关闭
    /// </summary>
    /// <param name="isVisible"></param>
    public void SetVisible(bool isVisible)
    {
        // Subscriptions change first. A shown panel then redraws its rank and rows on every
        // SetVisible(true), not only the first.
        if (isVisible && _regCount == 0)
        {
            RegDelegate();
            ++_regCount;
        }
        else if (!isVisible && _regCount == 1)
        {
            RemoveDelegate();
            --_regCount;
        }
        if (isVisible)
        {
            _SetRank(SFeatRankInfoManager.Instance().Rank);
            _initData();
        }
    }

    /// <summary>
    /// 绑定委托
    /// </summary>
    public void RegDelegate()
    {
        Debuger.Log("RegDelegate");
        SFeatRankInfoManager.Instance().OnGotReward += _OnError;
        SFeatRankInfoManager.Instance().OnRankChanged += _OnRankChanged;
        
    }

    /// <summary>
    /// 向服务器请求数据
    /// </summary>
    public void ReqeustList()
    {
        // Requests the other board in the same way as the ranking component, but opens no waiting
        // window.
        if (SFeatRankInfoManager.Instance().RankFlag == 0)
        {
            GameApp.GetNetManager().SendReqGetFeatRank(1);
        }
        else
        {
            GameApp.GetNetManager().SendReqGetFeatRank(0);
        }
    }

    public void RequestGet()
    {
        // The claim is sent only while no waiting window is open, so repeated taps during a
        // pending claim are dropped; _OnError closes the window.
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == false)
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqDrawFeatRankRewardYesterday();
        }
    }

    private void _OnRankChanged(uint rank)
    {
        _SetRank(rank);
    }

    /// <summary>
    /// 移除委托
    /// </summary>
    public void RemoveDelegate()
    {
        SFeatRankInfoManager.Instance().OnGotReward -= _OnError;
        SFeatRankInfoManager.Instance().OnRankChanged -= _OnRankChanged;
    }

    private void _CloseWaitingWnd()
    {
        var waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsOpen())
        {
            waitingWnd.CloseWnd();
        }
    }

    /// <summary>
    /// 错误码反馈
    /// </summary>
    /// <param name="data"></param>
    private void _OnError(UInt16 data)
    {
        _CloseWaitingWnd();
        Debuger.Log("_OnError:" + data);
        string txt = string.Empty;
        // Code 0 is success: the reward window opens, then the rank and rows are redrawn from the
        // manager's updated state.
        if (data == 0)
        {
            _ShowSuccessMessage();
            _SetRank(SFeatRankInfoManager.Instance().Rank);
            _initData();
        }
        else
        {
            // Codes 1 to 4 each choose their own localization key; any other nonzero code pops the
            // message with an empty string.
            if (data == 1)
            {
                txt = GameApp.GetLocalization().GetText("UILocal", "50138");
            }
            else if (data == 2)
            {
                txt = GameApp.GetLocalization().GetText("UILocal", "50139");
            }
            else if (data == 3)
            {
                txt = GameApp.GetLocalization().GetText("UILocal", "50140");
            }
            else if (data == 4)
            {
                txt = GameApp.GetLocalization().GetText("UILocal", "50141");
                Debuger.Log(txt);
            }
            
            GameApp.GetUIManager().PopNotifyMessageWnd(txt);
        }
    }

    private void _ShowSuccessMessage()
    {
        var chartiData = new DBFeatChartRewardData();
        // Finds the reward row for the current rank; no window opens if the rank has no row.
        if (DBManager.GetDBFeatChartReward().TryGetDataOnRank(
            (int)SFeatRankInfoManager.Instance().Rank, ref chartiData))
        {
            Debuger.Log("Rank:" + SFeatRankInfoManager.Instance().Rank);
            Debuger.Log("RewardRuleID:" + chartiData.RewardRuleID);
            var ruleData = new DBRewardRuleData();
            DBManager.GetDBRewardRule().TryGetData(chartiData.RewardRuleID, ref ruleData);

            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "FeatRewardWnd", true, true, eUILayer.MaxLayer);
            string content = GameApp.GetLocalization().GetText("UILocal", "50268");
            ActiveRewardWnd.Instance.Show(content, ruleData.ruleList, ActiveRewardWnd.WinStyle.Blue);
        }
    }

    private void _GetRewardNum(ref string sesultstr)
    {
        var rewardText = string.Empty;
        var chartiData = new DBFeatChartRewardData();
        if (DBManager.GetDBFeatChartReward().TryGetDataOnRank(
            (int)SFeatRankInfoManager.Instance().Rank,ref chartiData))
        {
            var ruleData = new DBRewardRuleData();
            DBManager.GetDBRewardRule().TryGetData(chartiData.ID, ref ruleData);
        }
        sesultstr = rewardText;
    }

    private void _initData()
    {
        Debuger.Log("_initData");
        // Destroys the old tier rows from last to first before rebuilding.
        for (int i = _list.Count - 1; i >= 0; i--)
        {
            NGUITools.Destroy(_list[i].gameObject);
        }

        _list.Clear();

        var data = new DBFeatChartRewardGroupData();
        int yesterdayCharID;
        // A yesterday chart ID of 0 falls back to group 1.
        if (SFeatRankInfoManager.Instance().YesterdayCharID > 0)
        {
            yesterdayCharID = SFeatRankInfoManager.Instance().YesterdayCharID;
        }
        else
        {
            yesterdayCharID = 1;
        }
        var charID = (ushort)yesterdayCharID;
        // When yesterday's chart differs from the current one and no reward is waiting to be
        // claimed, the current chart's tiers are shown instead, again with a fallback to 1.
        // Example: yesterday 3 and current 5 show 3 while claimable and 5 otherwise; yesterday 0
        // and current 0 compare equal and show group 1.
        if (SFeatRankInfoManager.Instance().YesterdayCharID !=
            SFeatRankInfoManager.Instance().CharID && !SFeatRankInfoManager.Instance().IsEnabledGot())
        {
            int currentCharID;
            if (SFeatRankInfoManager.Instance().CharID > 0)
            {
                currentCharID = SFeatRankInfoManager.Instance().CharID;
            }
            else
            {
                currentCharID = 1;
            }
            charID = (ushort)currentCharID;
        }

        Debuger.Log("_initData:" + charID);

        // The template is active only while rows are cloned from it.
        NGUITools.SetActive(_itemPrefareObj, true);
        if (DBManager.GetDBFeatChartReward().TryList(
            charID,
            ref data))
        {
            // Adds one row for each reward row in the group's dictionary, in the dictionary's
            // enumeration order.
            foreach (var item in data.Dic.Values)
            {
                _AddItem(item);
            }
        }
        NGUITools.SetActive(_itemPrefareObj, false);

        _SetRank(SFeatRankInfoManager.Instance().Rank);
    }

    private void _SetRank(UInt32 rank)
    {
        // A rank of 0 shows the NoRank group and hides HaveRank.
        NGUITools.SetActive(_haveRecord.gameObject, rank != 0);
        NGUITools.SetActive(_noRacord.gameObject, rank == 0);
        _rankLabel.text = rank.ToString();
        if (OnChanged != null)
        {
            // Listeners hear every rank shown, including 0.
            OnChanged(rank);
        }
    }

    /// <summary>
    /// 列表中选中了item
    /// </summary>
    /// <param name="go"></param>
    private void _OnItemSelected(GameObject go)
    {
        Debuger.Log("_OnItemSelected:");
        if (_selectItem)
        {
            _selectItem.SetSelected(false);
        }
        _selectItem = go.GetComponent<FeatRankRewardItemtemplate>();
        _selectItem.SetSelected(true);
    }

    private void _AddItem(DBFeatChartRewardData data)
    {
        var container = _grid.gameObject;
        var itemObj = NGUITools.AddChild(container, _itemPrefareObj);
        // Pads the ID to four digits, e.g. 7 becomes "0007", so ordering the names as text matches
        // numeric order.
        itemObj.name = data.ID.ToString("D4");
        var tempComponet = itemObj.GetComponent<FeatRankRewardItemtemplate>();
        tempComponet.gameObject.SetActive(true);
        tempComponet.Init();
        tempComponet.SetData(data);
        tempComponet.gameObject.SetActive(container.activeSelf);
        _list.Add(tempComponet);
        // The first row added after a rebuild becomes the selected one if none is set.
        if (_selectItem == null)
        {
            _selectItem = tempComponet;
            _selectItem.SetSelected(true);
        }
        _grid.Reposition();
    }
}
