/*
 * Keeps turntable activity state per activity id in one dictionary, reached through a lazily
 * created singleton. Most set and add methods first make sure a group exists, creating one with
 * default settings, then overwrite or append to its fields. The Try getters return the stored
 * objects and never create groups. AddAward and SetCardResult replace a list, raise AwardFresh or
 * CardReward, then close the waiting window if it is open, while DelegateUpdatePopMsg raises
 * TurntablePopMsg. Rank and pop message lists grow by appending and are emptied only by their
 * Clear methods.
 */
using System.Collections.Generic;

public class TurntableData {
    // 字典
    Dictionary<int, DBTurntableNeedGroupData> _dic = new Dictionary<int, DBTurntableNeedGroupData>();

    /// <summary>
    /// Each listener delegate is checked for null before it is invoked, and it runs synchronously
    /// inside the call that raises it.
    /// </summary>
    public AwardFreshDelegate AwardFresh;
    public CardRewardDelegate CardReward;
    public FreshTimeDelegate FreshFreeTime;
    public TurntablePopMsgDelegate TurntablePopMsg;
    public FreshTimeDelegate FreshFreeStatus;

    // 排行榜是否显示
    public bool mIsRankShow;

  
    // 单例
    static TurntableData s_Instance = null;

    /// <summary>
    /// Lazily created and initialised on first access, without locking.
    /// </summary>
    public static TurntableData Instance {
        get {
            if (s_Instance == null) {
                s_Instance = new TurntableData();
                s_Instance.Init();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Init is empty; Instance calls it once, right after construction.
    /// </summary>
    public void Init()
    {

    }
  
    /// <summary>
    /// data is left unchanged when the actID is missing.
    /// </summary>
    public bool TryGetGroupData(int actID,ref DBTurntableNeedGroupData data)
    {
        // An unknown id returns false and adds no group, unlike the set and add methods.
        if(_dic.ContainsKey(actID))
        {
            data = _dic[actID];
            return true;
        }
        return false;
    }

    public bool TryGetTurntableNeed(int actID,ref DBTurntableNeed data)
    {
        if (_dic.ContainsKey(actID))
        {
            // Returns the stored object itself, so changes made by the caller change the cached
            // settings.
            data = _dic[actID].mTurntableNeed;
            return true;
        }
        return false;
    }

    /// <summary>
    /// An activity created only by, say, SetRankShow still returns true here, with mFreeTimes 10
    /// and mFreshCD 120 from the defaults.
    /// </summary>
    public bool TryGetTurntableFresh(int actID,ref DBTurntableFresh data)
    {
        if (_dic.ContainsKey(actID))
        {
            data = _dic[actID].mTurntableFresh;
            return true;
        }
        return false;
    }

    public void SetRankShow(int actID,bool bActive)
    {
        // Creates an empty group with default settings if the activity is not yet known.
        _CheckAddGroupData(actID);
        
        _dic[actID].mIsRankShow = bActive;
        
    }

    /// <summary>
    /// The count is replaced outright, whatever its earlier value.
    /// </summary>
    public void SetFreshUserTime(int actID,uint num)
    {
        _CheckAddGroupData(actID);

        _dic[actID].mFreshUseTime = num;

    }

    /// <summary>
    /// The uint increments in an unchecked context, so uint.MaxValue wraps to 0. Example:
    /// SetFreshUserTime(id, 3) followed by this gives 4.
    /// </summary>
    public void IncFreshUseTime(int actID)
    {
        _CheckAddGroupData(actID);

        _dic[actID].mFreshUseTime++;
    }

    /// <summary>
    /// An unknown id is ignored and no group is created.
    /// </summary>
    public void ClearPopMsgList(int actID)
    {
        if (_dic.ContainsKey(actID))
        {
            _dic[actID].popMsgList.Clear();
        }

    }

    public void AddPopMsgItem(int actID,string msg)
    {
        _CheckAddGroupData(actID);

        _dic[actID].popMsgList.Add(msg);

    }
   
    /// <summary>
    /// Only adds, so an existing group and its settings are kept. Several methods below inline the
    /// same check instead of calling this.
    /// </summary>
    void _CheckAddGroupData(int actID)
    {
        if (!_dic.ContainsKey(actID))
        {
            DBTurntableNeedGroupData data = new DBTurntableNeedGroupData();
            data.actID = actID;
            _dic[actID] = data;
        }

    }
    

    //词条更新回调
    public void DelegateUpdatePopMsg(int actID)
    {
        // actID is not used; all listeners are notified for any activity.
        if(TurntablePopMsg != null)
        {
            TurntablePopMsg();
        }
    }
    
    /// <summary>
    /// The byte widens to uint, so key 5 sets the count to 5 whatever it was before.
    /// </summary>
    public void SetTurnCardTime(int actID,byte key)
    {
        if (!_dic.ContainsKey(actID))
        {
            DBTurntableNeedGroupData data = new DBTurntableNeedGroupData();
            data.actID = actID;
            // The value is overwritten again below, so the result is the same either way.
            data.mTurnCardTime = key;
            _dic[actID] = data;
        }
        _dic[actID].mTurnCardTime = key;
    }


    

    /// <summary>
    /// This adds to the running total, so a count of 250 plus a key of 10 gives 260. The uint field
    /// does not stop at the byte range.
    /// </summary>
    public void IncTurnCardTime(int actID,byte key)
    {
        if (!_dic.ContainsKey(actID))
        {
            DBTurntableNeedGroupData data = new DBTurntableNeedGroupData();
            data.actID = actID;
            // A new group starts at zero, so this equals assigning key.
            data.mTurnCardTime += key; 
            _dic[actID] = data;
        }
        else
        {
            _dic[actID].mTurnCardTime += key;
        }
    }


    



    /// <summary>
    /// Like ClearPopMsgList, an unknown id adds no group.
    /// </summary>
    public void ClearRankData(int actID)
    {
        if (_dic.ContainsKey(actID))
        {
            _dic[actID].mTurntableRank.Clear();
        }
    }

    public void SetRankData(int actID, DBTurnRank rank)
    {
        // Ranks are appended; callers clear with ClearRankData before refilling.
        if (_dic.ContainsKey(actID))
        {
            _dic[actID].mTurntableRank.Add(rank);
        }
        else
        {
            DBTurntableNeedGroupData data = new DBTurntableNeedGroupData();
            data.actID = actID;
            data.mTurntableRank.Add(rank);

            _dic[actID] = data;
        }
    }

    /// <summary>
    /// The fields are written into the existing mTurntableNeed object, so a reference taken earlier
    /// through TryGetTurntableNeed sees the new values.
    /// </summary>
    public void AddTurntableNeed(int actID, uint vip, uint weekVip, uint monthVip, uint playerLevel, uint show)
    {

        if (!_dic.ContainsKey(actID))
        {
            DBTurntableNeedGroupData data = new DBTurntableNeedGroupData();
            data.actID = actID;
            _dic[actID] = data;
        }
        
        _dic[actID].mTurntableNeed.mVip = vip;
        _dic[actID].mTurntableNeed.mMonthVip = monthVip;
        _dic[actID].mTurntableNeed.mPlayerLevel = playerLevel;
        _dic[actID].mTurntableNeed.mWeekVip = weekVip;
        _dic[actID].mTurntableNeed.mShow = show;
    }
    /// <summary>
    /// All four refresh fields are overwritten together, replacing the defaults.
    /// </summary>
    public void AddTurntableFresh(int actID, uint buyCost, uint type, uint freeTimes, uint freshCD)
    {
        if (!_dic.ContainsKey(actID))
        {
            DBTurntableNeedGroupData data = new DBTurntableNeedGroupData();
            data.actID = actID;
            _dic[actID] = data;
        }
        _dic[actID].mTurntableFresh.mBuyCost = buyCost;
        _dic[actID].mTurntableFresh.mType = type;
        _dic[actID].mTurntableFresh.mFreeTimes = freeTimes;
        _dic[actID].mTurntableFresh.mFreshCD = freshCD;
    }
    /// <summary>
    /// This overwrites the purchase type and cost, which are otherwise 1 and 100.
    /// </summary>
    public void AddTurntableBuy(int actID, uint type, uint num)
    {
        if (!_dic.ContainsKey(actID))
        {
            DBTurntableNeedGroupData data = new DBTurntableNeedGroupData();
            data.actID = actID;
            _dic[actID] = data;
        }
        _dic[actID].mTurntableBuy.mType = type;
        _dic[actID].mTurntableBuy.mNeedNum = num;

    }
    /// <summary>
    /// The scope and reset time are overwritten, and the reward entries are copied into RankList.
    /// Changing awardList later does not change RankList.
    /// </summary>
    public void AddRankReward(int actID, uint scope, uint resetTime, List<DBDrawCardData> awardList)
    {

        if (!_dic.ContainsKey(actID))
        {
            DBTurntableNeedGroupData data = new DBTurntableNeedGroupData();
            data.actID = actID;
            _dic[actID] = data;
        }
        _dic[actID].mTurntabelAward.scope = scope;
        _dic[actID].mTurntabelAward.resetTime = resetTime;
        // Replaces the whole rank reward list with the new one.
        _dic[actID].mTurntabelAward.RankList.Clear();
        _dic[actID].mTurntabelAward.RankList.AddRange(awardList);
    }
    /// <summary>
    /// An existing pool is cleared even when awardList is empty, which leaves the pool empty.
    /// </summary>
    public void AddAward(int actID, List<DBRewardRuleItemData> awardList)
    {

        if (_dic.ContainsKey(actID))
        {
            _dic[actID].mEightAwardList.Clear();
        }
        else
        {
            DBTurntableNeedGroupData data = new DBTurntableNeedGroupData();
            data.actID = actID;
            _dic[actID] = data;
        }
        // The pool is replaced, listeners are told, then the waiting dialog is closed.
        _dic[actID].mEightAwardList.AddRange(awardList);
        if (AwardFresh != null)
        {
            AwardFresh();
        }
        //关闭网络连接框
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        // The window is closed only if it is currently open.
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }
    /// <summary>
    /// Each byte widens to an int entry. A cardCount of 0 leaves the list empty but still raises
    /// CardReward and closes the window.
    /// </summary>
    public void SetCardResult(int actID, byte cardCount, byte[] rewardType)
    {
        if (_dic.ContainsKey(actID))
        {
            _dic[actID].mRewardCardList.Clear();
        }
        else
        {
            DBTurntableNeedGroupData data = new DBTurntableNeedGroupData();
            data.actID = actID;
            _dic[actID] = data;
        }
        // Reads cardCount entries, so rewardType must hold at least that many or indexing throws.
        for (int i = 0; i < cardCount; ++i)
        {
            _dic[actID].mRewardCardList.Add(rewardType[i]);
        }

        if (CardReward != null)
        {
            CardReward();
        }

        //关闭网络连接框
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }
    /// <summary>
    /// These delegates take no parameters, so listeners must read the changed data back from
    /// TurntableData.Instance.
    /// </summary>
    public delegate void AwardFreshDelegate();
    public delegate void CardRewardDelegate();
    public delegate void FreshTimeDelegate();
    public delegate void TurntablePopMsgDelegate();
}
