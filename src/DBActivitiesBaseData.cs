/*
 * Keeps the client's list of current activities and a notification flag per activity ID, in a
 * lazily created singleton. Lookups search currentActs by type or by ID. SetActNotifyState records
 * flags, and GetAnyActAvailable combines them with the _dbDic set to decide whether a window
 * category has anything to show. UpdateAllActState derives the worship activity's flag from
 * WorshipData and the worship table, then asks DBActivitiesManager to refresh. A waiting flag, set
 * by StartWaitingForActWnd and cleared after ten seconds or by EndWaitingAndTryOpenActWnd,
 * controls whether the activities window opens.
 */
using System.Collections.Generic;
using System;
public class DBActivitiesBaseData
{
	#region 活动类
	public class ActDuration
	{
		public bool isForever;				//活动区间是否永久存在
		public byte TimeType;                  //0==天，1==周，weekday，2==月，monthdays活动时间基准；
		public DateTime timeFrom;               //活动开始时间
		public DateTime timeTo;					//活动结束时间
		public uint UTimeFrom;                  //活动开始时间
		public uint UHoldTime;                  //活动持续时间，单位秒；
	}
	#region ActInfo
	public class ActInfo
	{
		public int actType;//活动类型
		public int actID;//活动ID
		public int actOrder;//活动在活动轮播中的位置索引
		public int actIssue;
		public string actName;//活动名称
		public string actDesc;//活动描述
		public string actWinTitle;
		public bool IsTimeLimit;

		public List<ActDuration> actDuration;
		public uint ActConfigVersion;
	}
	#endregion
	#endregion

	/// <summary>
	/// Stored by SetData and exposed read-only through ActConfigVersion.
	/// </summary>
	private uint actConfigVersion;
	private List<ActInfo> currentActs = new List<ActInfo>();
	/// <summary>
	/// Number of worships per round. UpdateAllActState divides DoNum by it, so it must not be zero.
	/// </summary>
	private int worshipTimeLimit = 3;
	private List<TWorship> worshipInfo = new List<TWorship>();
	private TWorshipData worshipData;
	/// <summary>
	/// Becomes true the first time WorshipData is assigned, and nothing here resets it.
	/// </summary>
	private bool isWorshipDataReady;
	public delegate void DeleChanged();
	/// <summary>
	/// Raised by SetData after the config version is stored.
	/// </summary>
	public DeleChanged OnChanged;


	/// <summary>
	/// Maps an activity ID to whether it should show a notification. Filled by both
	/// SetActNotifyState overloads.
	/// </summary>
	private Dictionary<int, bool> _mDicActNotifyState = new Dictionary<int, bool>();

	private bool isWaitingForActWnd;

	/// <summary>
	/// Used as a set of window statuses, with key and value equal. _IsActivityWin sorts activities
	/// into two categories by whether their type is in it.
	/// </summary>
	private Dictionary<ActivitiesWnd.ActivitiesWndStatus, ActivitiesWnd.ActivitiesWndStatus> _dbDic = new Dictionary<ActivitiesWnd.ActivitiesWndStatus, ActivitiesWnd.ActivitiesWndStatus>();

	private Dictionary<ActivitiesWnd.ActivitiesWndStatus, bool> mDicActNotifyState = new Dictionary<ActivitiesWnd.ActivitiesWndStatus, bool>();

	/// <summary>
	/// Registers itself as the instance only when none exists yet. Instance() creates it on the
	/// first call.
	/// </summary>
	private DBActivitiesBaseData()
	{
		if (m_Instance != null)
			return;
		m_Instance = this;
		// Fills the category set once, when the singleton is built.
		_InitDBDic();
	}

	private static DBActivitiesBaseData m_Instance = null;
	public static DBActivitiesBaseData Instance()
	{
		if (m_Instance == null)
			new DBActivitiesBaseData();
		return m_Instance;
	}



	public List<ActInfo> CurrentActs
	{
		get { return currentActs; }
	}

	/// <summary>
	/// Appends matches to the caller's list without clearing it first, and returns true even when
	/// nothing matched.
	/// </summary>
	public bool TryGetActsOfType(ActivitiesWnd.ActivitiesWndStatus actType, ref List<ActInfo> list)
	{
		for (int i = 0; i < currentActs.Count; ++i)
		{
			if (currentActs[i].actType == (int)actType)
			{
				list.Add(currentActs[i]);
			}
		}

		return true;
	}


	public uint ActConfigVersion 
	{ 
		get { return actConfigVersion; } 
	}

	public void SetData(uint actConfig)
	{
		// The stored version is what listeners read when OnChanged fires.
		actConfigVersion = actConfig;

		if (OnChanged != null)
		{
			OnChanged();
		}
	}


	public TWorshipData WorshipData
	{
		get { return worshipData; }
		set
		{
			worshipData = value;
			isWorshipDataReady = true;
		}
	}

	public int WorshipTimeLimit
	{
		get { return worshipTimeLimit; }
		set { worshipTimeLimit = value; }
	}

	public bool IsWorshipDataReady
	{
		get { return isWorshipDataReady; } 
	}


	private void _InitDBDic()
	{
		_dbDic.Clear();

		_AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus.eAWS_LIMIT_PACKAGE);
		_AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus.eAWS_VipGift);
		_AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus.eAWS_MoonLightTreasure);
		_AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus.eAWS_DAILY_SIGN_IN);
		_AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus.eAWS_PropStore);
		_AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus.eAWS_BugCard);
	}

	private void _AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus type)
	{
		_dbDic[type] = type;
	}

	public void SortActsByOrderId()
	{
		// Sorts ascending by actOrder, then actType, then actID. For example, with equal actOrder,
		// type 5 sorts after type 3.
		currentActs.Sort((a, b) =>
		{
			if (a.actOrder > b.actOrder)
				return 1;
			else if (a.actOrder == b.actOrder && a.actType > b.actType)
				return 1;
			else if (a.actOrder == b.actOrder && a.actType == b.actType && a.actID > b.actID)
				return 1;
			return -1;
		});
	}

	public ActInfo GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus actType)
	{
		// Find gives the first match in list order, or null when none matches.
		return currentActs.Find(item => item.actType == (int)actType);
	}

	/// <summary>
	/// This overload matches on actID, not on type.
	/// </summary>
	public ActInfo GetActInfoByActType(int actID)
	{
		return currentActs.Find(item => item.actID == actID);
	}

	public ActInfo GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus actType, int actID)
	{
		return currentActs.Find(item => (item.actType == (int)actType) && (actID == item.actID));
	}

	public void AddWorshipInfo( TWorship info)
	{
		worshipInfo.Add(info);
	}

	public TWorship GetWorshipInfoById(int id)
	{
		return worshipInfo.Find(info => info.id == id);
	}

	public void ClearWorshipInfo()
	{
		worshipInfo.Clear();
	}

	/// <summary>
	/// Compares actID against the argument. On a miss, info is left as the caller passed it.
	/// </summary>
	public bool TryGetActInfo(int type, ref ActInfo info)
	{
		for (int i = 0; i < currentActs.Count; ++i)
		{
			if (currentActs[i].actID == type)
			{
				info = currentActs[i];
				return true;
			}
		}

		return false;
	}

	public void SetActNotifyState(int actID, bool state)
	{
		// Inserts a new activity ID or overwrites its existing flag.
		if (_mDicActNotifyState.ContainsKey(actID))
		{
			_mDicActNotifyState[actID] = state;
		}
		else
		{
			_mDicActNotifyState.Add(actID, state);
		}
	}

	public bool TryGetEnable(ref int actID)
	{
		// An activity with no recorded flag reads as disabled. The ref argument is only read.
		if (!_mDicActNotifyState.ContainsKey(actID))
		{
			return false;
		}
		else
		{
			return _mDicActNotifyState[actID];
		}
	}

	public bool GetActNotifyState(int actID)
	{
		bool state = false;
		// TryGetValue leaves state false when the ID is missing.
		_mDicActNotifyState.TryGetValue(actID, out state);
		return state;
	}

	private bool _IsActivityWin(int id,byte actWin)
	{
		ActInfo info = GetActInfoByActType(id);

		if (info == null)
		{
			return false;
		}

		// actWin 0 selects activities whose type is outside _dbDic, and 1 selects those inside.
		// Any other value, or an activity not in currentActs, gives false.
		switch (actWin)
		{
			case 0:
				if (_dbDic.ContainsKey((ActivitiesWnd.ActivitiesWndStatus)info.actType))
				{
					return false;
				}
				return true;
			case 1:
				if (_dbDic.ContainsKey((ActivitiesWnd.ActivitiesWndStatus)info.actType))
				{
					return true;
				}
				return false;
			default:
				return false;
			
		}

	}

	public bool GetAnyActAvailable(byte actWin)
	{
		// True as soon as one flagged activity belongs to the requested category.
		foreach (int var in _mDicActNotifyState.Keys)
		{
			bool act = _mDicActNotifyState[var];
			if (_IsActivityWin(var, actWin) && act)
			{
				return true;
			}
		}

		return false;
	}

	public bool GetAnyActAvailable()
	{

		// Besides answering, this turns the HUD activity animation on or off. It assumes HUDWnd is
		// registered.
		HUDWnd hudWnd = (HUDWnd)GameApp.GetUIManager().GetWnd("HUDWnd");

		if (GetAnyActAvailable(0))
		{
			hudWnd.SetActiveAnimationGO(true);
			return true;
		}

		hudWnd.SetActiveAnimationGO(false);
		return false;
	}

	public bool GetAnyActPushAvailable()
	{
		
		// Same check as above but without touching the HUD.
		return GetAnyActAvailable(0);
	}

	public void SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus actType, bool state)
	{
		// Applies the flag to every current activity of that type. It does nothing if none are
		// current.
		List<ActInfo> actInfos = new List<ActInfo>();
		TryGetActsOfType(actType, ref actInfos);
		for (int i = 0; i < actInfos.Count; ++i)
		{
			int actID = actInfos[i].actID;
			SetActNotifyState(actID, state);
		}
	}

	public void UpdateAllActState()
	{
		// Requires WorshipData to be set. For example, DoNum 4 with limit 3 gives timeCount 1, the
		// position within the current round.
		DateTime time = SocialData.SecondsToLocalTime(Instance().WorshipData.DoTime);
		int timeCount = Instance().WorshipData.DoNum % Instance().WorshipTimeLimit;
		int freeCount = 3 - Instance().WorshipData.DoNum / Instance().WorshipTimeLimit;
		freeCount--;

		// A zero remainder is ambiguous. If the last worship was today, the round is treated as
		// finished by setting timeCount to the limit, so the later check fails. Otherwise a new
		// round is open and the flag goes on.
		if (timeCount == 0)
		{
			if (GlobalSetting.ServerTime.Date == time.Date)
			{
				timeCount = Instance().WorshipTimeLimit;
				freeCount++;
			}
		}

        if (timeCount == 0)
        {
            SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_GODNESS_GUAN_YIN, true);
        }
        else
        {

            // The worship table must hold a row with id DoNum + 1. Its cd is taken as minutes
            // after the last worship time.
            int CD = Instance().GetWorshipInfoById(Instance().WorshipData.DoNum + 1).cd;
            DateTime nextWorship = time.AddMinutes(CD);
            // 拜神时间到了而且签到次数还有
            if (timeCount < Instance().WorshipTimeLimit && GlobalSetting.ServerTime > nextWorship)
            {
                SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_GODNESS_GUAN_YIN, true);
            }
            else
            {
                SetActNotifyState(ActivitiesWnd.ActivitiesWndStatus.eAWS_GODNESS_GUAN_YIN, false);
            }
        }

        

        bool isLevelUpRewardEnabled = RoleLevelUpReward.Instance().IsEnable();

		// Runs after the worship flag is updated, so the refresh sees the new state.
		DBActivitiesManager.Instance().Reflesh();
	}

	public void StartWaitingForActWnd()
	{
        // The waiting window is opened only if it is closed, so repeated calls do not reopen it.
        WaitingWnd wndLogin = (WaitingWnd)GameApp.GetUIManager().GetWnd("WaitingWnd");
		if (wndLogin.IsClose())
		{
			wndLogin.bSpecial = true;
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}

		isWaitingForActWnd = true;
		// The coroutine runs on the net manager's object and clears the flag after ten seconds.
		GameApp.GetNetManager().StartCoroutine(WaitForTenSecondsThenLeave());
	}

	System.Collections.IEnumerator WaitForTenSecondsThenLeave()
	{
		// Once the timeout has passed, a late EndWaitingAndTryOpenActWnd no longer opens the
		// window.
		yield return new UnityEngine.WaitForSeconds(10);
		isWaitingForActWnd = false;
	}

	public void EndWaitingAndTryOpenActWnd()
	{
		if (isWaitingForActWnd)
		{
			isWaitingForActWnd = false;
			// Records MenuWnd or HUDWnd in sLastOpenWndName before opening the activities window.
			if (GameApp.GetUIManager().GetWnd("MenuWnd").IsOpen())
			{
				BaseWnd.sLastOpenWndName = "MenuWnd";
			}
			else
			{
				BaseWnd.sLastOpenWndName = "HUDWnd";
			}
			GameApp.GetUIManager().OpenWnd("ActivitiesWnd", true, true, eUILayer.MaxLayer);
		}
	}
}
