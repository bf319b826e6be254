/*
 * Tracks the player's daily and main missions in one shared instance. Updates land in two source
 * maps, and CopyAndSort rebuilds three derived lists from the daily map. The getters return those
 * derived lists, so the lists stay stale until CopyAndSort runs. FreshMainComplate derives
 * ComplateMainLast from the main-mission map, and its setter raises OnDelegateMainMission.
 * GetEvolutionMission checks the next main mission against the main pet's level and the protoss
 * total set by SetProtoss.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionData {
	/// <summary>
	/// Daily mission types; 28 is the breach-boundaries set that DailyMissionWnd leaves out and
	/// StarSoulProgress shows on its own.
	/// </summary>
	public enum Type
	{
		BreachBoundaries = 28,
	}

	public delegate void DelegateMissioon();
	public delegate void DelegateProtoss(int num);
	/// <summary>
	/// 每日任务的数据
	/// </summary>
	private Dictionary<int, DailyMission> mListDailyList = new Dictionary<int, DailyMission>();
	/// <summary>
	/// 主线任务的数据   key 为任务ID
	/// </summary>
	private Dictionary<int, MainMission> mListMainMission = new Dictionary<int, MainMission>();
	/// <summary>
	/// The highest main-mission index with a positive state, as found by FreshMainComplate; 0 when
	/// there is none.
	/// </summary>
	private int mComplateMainLast = 0;
	/// <summary>
	/// 完成的每日任务的列表
	/// </summary>
	private List<DailyMission>	mDailyCanAward = new List<DailyMission>();
	/// <summary>
	/// Claimable missions followed by unfinished ones, leaving out claimed missions;
	/// RandomGetMission picks from this list.
	/// </summary>
	private List<DailyMission>	mDailyNotCamAward = new List<DailyMission>();
	/// <summary>
	/// 全部的每日任务列表
	/// </summary>
	private List<DailyMission>	mDailyMissions = new List<DailyMission>();

	public DelegateMissioon			OnDelegateDailyMission;
	public DelegateMissioon			OnDelegateMainMission;
	public DelegateProtoss			OnDelegateProtoss;
	
	/// <summary>
	/// Not reset by Clear, so it keeps its value until the next SetProtoss.
	/// </summary>
	private int mTotalProtoss = 0;
	public int capPetLoca;
	public ulong CapPetIndex = 0;

	public int		RewardSkillChipNum = 0;
	public int 		RewardGold = 0;
	public byte		breakNum = 0;

	/// <summary>
	/// Does not register itself; Instance() creates and caches its own object.
	/// </summary>
	public MissionData()
	{

	}

	static MissionData s_instance = null;
	public static MissionData Instance()
	{
		if(s_instance == null)
		{
			s_instance = new MissionData();
		}

		return s_instance;
	}

	/// <summary>
	/// Raises no callbacks and leaves mTotalProtoss and the public reward fields unchanged.
	/// </summary>
	public void Clear()
	{
		mComplateMainLast = 0;
		mListDailyList.Clear();
		mListMainMission.Clear();
		mDailyCanAward.Clear();
		mDailyNotCamAward.Clear();
		mDailyMissions.Clear();
	}
	/// <summary>
	/// 获取全部的每日任务消息
	/// </summary>
	/// <returns>The daily list.</returns>
	public List<DailyMission> GetDailyList()
	{
		return mDailyMissions;
	}
	/// <summary>
	///  获取排除某一种类型的每日任务
	/// </summary>
	/// <returns>The daily list except type.</returns>
	/// <param name="type">Type.</param>
	public List<DailyMission> GetDailyListExceptType(int type)
	{
		// FindAll builds a new list on each call, but its elements are the same stored mission
		// objects.
		return mDailyMissions.FindAll((DailyMission mission) => {return !(mission.mTypeIndex == type); });
	}
	/// <summary>
	/// 获取某一种类型的所有任务
	/// </summary>
	/// <returns>The daily list by type.</returns>
	/// <param name="type">Type.</param>
	public List<DailyMission> GetDailyListByType(int type)
	{
		return mDailyMissions.FindAll((DailyMission mission) => {return mission.mTypeIndex == type; });
	}

	/// <summary>
	/// 获取可以领取奖励的每日任务
	/// </summary>
	/// <returns>The daily can award.</returns>
	public List<DailyMission> GetDailyCanAward()
	{
		return mDailyCanAward;
	}

	/// <summary>
	/// Does not recompute ComplateMainLast; call FreshMainComplate after a batch of updates.
	/// </summary>
	public void AddMainMission(int index, int state)
	{
		if(mListMainMission.ContainsKey(index))
		{
			mListMainMission[index].mState = state;
		}
		else
		{
			MainMission mission = new MainMission();
			mission.mMissionIndex = index;
			mission.mState = state;
			mListMainMission.Add(index, mission);
		}
	}

	/// <summary>
	/// 刷新当前主线任务的完成进度
	/// </summary>
	public void    FreshMainComplate()
	{
		// Takes the highest key with a positive state, even across gaps. Example: states {1:1,
		// 2:1, 3:0, 5:1} give 5.
		int index = 0;
		foreach (KeyValuePair<int, MainMission> item in mListMainMission)
		{
			if(item.Value.mState > 0 && item.Key > index)
			{
				index = item.Key;
			}
		}
		// Assigning through the property raises OnDelegateMainMission every time, even when the
		// value is unchanged.
		ComplateMainLast = index;
	}
	/// <summary>
	/// 清除所有的每日任务的消息
	/// </summary>
	public void ClearAllDailyMission()
	{
		// Clears only the source map; the derived lists keep their entries until CopyAndSort runs.
		mListDailyList.Clear();
	}

	/// <summary>
	/// 添加一个每日任务
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="mission">Mission.</param>
	public void AddDailyMission(int index, DailyMission mission )
	{
		// Stores the caller's object itself, so later changes to it show up in the next
		// CopyAndSort.
		if(!mListDailyList.ContainsKey(index))
		{
			mListDailyList.Add(index, mission);
		}
		else 
		{
			mListDailyList[index] = mission;
		}
	}
	/// <summary>
	/// 拷贝并调整结构体出发更新每日任务界面的事件
	/// </summary>
	public void    CopySortAndFresh()
	{
		CopyAndSort();
		if(OnDelegateDailyMission != null)
		{
			OnDelegateDailyMission();
		}
	}
	/// <summary>
	/// 设置某一个每日任务的状态  
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="state">State.</param>
	public void    SetDailyMisstion(int index, int state)
	{
		// An unknown index is ignored, but the lists are still rebuilt and the callback still
		// fires.
		if(mListDailyList.ContainsKey(index))
		{
			mListDailyList[index].mIsGot = state;
		}

		CopyAndSort();

		if(OnDelegateDailyMission != null)
		{
			OnDelegateDailyMission();
		}
	}

	/// <summary>
	/// 某一个任务是否完成
	/// </summary>
	/// <returns><c>true</c>, if daily was completed, <c>false</c> otherwise.</returns>
	/// <param name="mission">Mission.</param>
	public bool IsDailyComplate(int mission)
	{
		bool ret = false;
		DailyMission missionNomal = null;
		if(mListDailyList.ContainsKey(mission))
		{
			missionNomal = mListDailyList[mission];
		}

		// Both the stored progress and the table row must exist, or the result is false.
		DBDailyMission missionDB = DBManager.GetDBMission().GetDailyMission(mission);
		if(missionDB != null && missionNomal != null)
		{
			// Example: mPassNum 3 with table Num 3 counts as complete.
			ret = missionNomal.mPassNum >= missionDB.Num;
		}
		return ret;
	}

	/// <summary>
	/// 获取当前可以突破的主线任务
	/// </summary>
	/// <returns>The evolution mission.</returns>
	public int  GetEvolutionMission()
	{
		// Example: with ComplateMainLast 4, mission 5 is returned only if the main pet's level is
		// at least mCharLevel and the protoss total is at least mProtoss; otherwise the result is
		// 0.
		int next = mComplateMainLast + 1;
		DBMainMission mainMission = DBManager.GetDBMission().GetMainMission(next);
		Pet pet = CardData.Instance().GetMainPet();
		if(mainMission != null && pet != null && pet.Level >= mainMission.mCharLevel && mTotalProtoss >= mainMission.mProtoss)
		{
			return next;
		}
		return 0;
	}
	/// <summary>
	/// 随机得到一个任务ID   返回这个任务是否开启
	/// </summary>
	/// <returns><c>true</c> 开启, <c>false</c> 关闭的.</returns>
	/// <param name="missionID">Mission I.</param>
	public bool	RandomGetMission(ref int missionID)
	{
		bool ret = false;
		// The int overload of Random.Range excludes the upper bound, so the index stays within the
		// list. With Count 0, the early return below runs before the index is used.
		int random = UnityEngine.Random.Range(0, mDailyNotCamAward.Count);

		if(mDailyNotCamAward.Count == 0)
		{
			missionID = -1;
			return ret;
		}

		DailyMission mission = mDailyNotCamAward[random];

		if(mission != null)
		{
			DBDailyMission missionDB = DBManager.GetDBMission().GetDailyMission(mission.mMissionIndex);

			// The ID is returned whether or not the mission is complete; the bool reports
			// completion.
			missionID = mission.mMissionIndex;
			ret = true;
			if(missionDB != null)
			{
				// If the table has no row for the mission, ret stays true.
				ret = mission.mPassNum >= missionDB.Num;
			}

		}

		return ret;
	}
	/// <summary>
	/// 进阶次数
	/// </summary>
	/// <param name="num">Number.</param>
	public void SetProtoss(int num)
	{
		// Fires the callback on every call, even when num is unchanged.
		mTotalProtoss = num;
		if(OnDelegateProtoss != null)
		{
			OnDelegateProtoss(num);
		}
	}

	public int TotalProtoss
	{
		get { return mTotalProtoss; }
	}

	public void CopyAndSort()
	{
		List<DailyMission> claimable = new List<DailyMission>();
		List<DailyMission> claimed = new List<DailyMission>();
		List<DailyMission> unfinished = new List<DailyMission>();
		foreach (KeyValuePair<int, DailyMission> item in mListDailyList)
		{
			// The claimed check comes first, so a claimed mission never lands among the claimable
			// ones, whatever its progress.
			if(item.Value.mIsGot > 0)
			{
				claimed.Add(item.Value);
			}
			else if(IsDailyComplate(item.Value.mMissionIndex))
			{
				claimable.Add(item.Value);
			}
			else 
			{
				unfinished.Add(item.Value);
			}

		}
		claimable.Sort(DailySortByID);
		claimed.Sort(DailySortByID);
		unfinished.Sort(DailySortByID);

		// Clearing and refilling keeps the same list objects, so lists already handed out by the
		// getters stay current.
		mDailyMissions.Clear();
		mDailyCanAward.Clear();
		mDailyNotCamAward.Clear();

		mDailyCanAward.AddRange(claimable);
		mDailyNotCamAward.AddRange(claimable);
		mDailyNotCamAward.AddRange(unfinished);

		// The final order is claimable, then unfinished, then claimed, each group ascending by
		// mission index.
		mDailyMissions.AddRange(claimable);
		mDailyMissions.AddRange(unfinished);
		mDailyMissions.AddRange(claimed);
	}

	public int DailySort(DailyMission a, DailyMission b)
	{
		// Orders ascending by mIsGot, so unclaimed missions come before claimed ones.
		return a.mIsGot - b.mIsGot;
	}

	public int DailySortByID(DailyMission a, DailyMission b)
	{
		// Orders ascending by mission index.
		return a.mMissionIndex - b.mMissionIndex;
	}

	public int ComplateMainLast
	{
		get { return mComplateMainLast; }
		set { mComplateMainLast = value;
			if(OnDelegateMainMission != null)
			{
				OnDelegateMainMission();
			}
		}
	}


}
