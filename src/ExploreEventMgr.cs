/*
 * Turns each incoming explore message into one event object, keeps the events of the current
 * explore in a list, and drives them and four helper managers every frame. ProcessMsg first calls
 * BuildMsgData, which stores the message, usually clears the event list and, when mbNeedBuild is
 * set, fills mEventData from the scene manager. ProcessMsg then creates the event for the
 * message's type, hands it a pets or objects manager, passes the message on and appends the event.
 * Two pets managers and two objects managers are kept and alternated between events. The
 * SetFriendUserInfo overloads set the friend fields, and HasFriend and the getters read them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExploreMsgData
{
	public ExploreMsgData()
	{
	}

	public int mEventID;

	public int mBaseExp;

	public int mBaseGold;

	public int mBaseDiamond;

	public BaseExploreEventData mEventData;

	/// <summary>
	/// When true, BuildMsgData replaces mEventData with the scene manager's data for the event
	/// type; when false, the caller's mEventData is kept.
	/// </summary>
	public bool mbNeedBuild = true;
}

public class ExploreEventMgr
{
	/// <summary>
	/// Static, so it holds the type of the last message processed by any instance.
	/// </summary>
	public static ExploreEventType eventType = ExploreEventType.eFriend;

	/// <summary>
	/// Builds both pairs of managers up front with the same scene, spawn root and speed, so every
	/// slot in mPetsMgr and mObjsMgr is non-null for the per-frame loops.
	/// </summary>
	public ExploreEventMgr(ExploreSceneMgr exploreSceneMgr, GameObject spawns, float speed)
	{
		this.mExploreSceneMgr = exploreSceneMgr;
		this.mSpawns = spawns;
		this.mPetsMgr[0] = new ExplorePetsMgr(exploreSceneMgr, spawns, speed);
		this.mPetsMgr[1] = new ExplorePetsMgr(exploreSceneMgr, spawns, speed);
		this.mObjsMgr[0] = new ExploreObjsMgr(exploreSceneMgr, spawns, speed);
		this.mObjsMgr[1] = new ExploreObjsMgr(exploreSceneMgr, spawns, speed);
	}

	private ExploreSceneMgr mExploreSceneMgr;

	/// <summary>
	/// Events of the current explore in order of arrival. Entries can be null when ProcessMsg meets
	/// a type it has no case for, so every loop checks for null.
	/// </summary>
	private List<BaseExploreEvent> mBaseEvents = new List<BaseExploreEvent>();

	/// <summary>
	/// Index 0 or 1 into mPetsMgr, flipped with 1 - index before each pets-based event: starting at
	/// 0, the first such event uses slot 1, the next uses slot 0, and so on.
	/// </summary>
	private int mActivePetsMgr;

	private ExplorePetsMgr[] mPetsMgr = new ExplorePetsMgr[2];

	/// <summary>
	/// Same alternation as mActivePetsMgr, applied to mObjsMgr for object-based events.
	/// </summary>
	private int mActiveObjsMgr;

	private ExploreObjsMgr[] mObjsMgr = new ExploreObjsMgr[2];

	public GameObject mSpawns;

	private uint mFriendUserID;

	public uint FriendUserID
	{
		get
		{
			return this.mFriendUserID;
		}
		set
		{
			this.mFriendUserID = value;
		}
	}

	private uint mFriendCaptionDBID;

	/// <summary>
	/// Replaced by reference in BuildMsgData, so GetMsgData returns the caller's message object.
	/// </summary>
	private ExploreMsgData mMsgData = new ExploreMsgData();

	private string mFriendUserName = string.Empty;

	/// <summary>
	/// Returns null for any index outside 0..1 instead of throwing.
	/// </summary>
	public ExploreObjsMgr GetObjMgr(int index)
	{
		if (index >= 0 && index < this.mObjsMgr.Length)
		{
			return this.mObjsMgr[index];
		}
		return null;
	}

	public void SetFriendUserInfo(uint friendUserID, string friendName)
	{
		this.FriendUserID = friendUserID;
		this.mFriendUserName = friendName;
	}

	public void SetFriendUserInfo(TNtyFriendEventMatchUserCommNotify friendUserInfo)
	{
		this.FriendUserID = friendUserInfo.unMatchFriendUserID;
		this.mFriendUserName = friendUserInfo.szFriendName;
	}

	/// <summary>
	/// Captain position 0, 1 or 2 picks the first, second or third card DBID; any other value
	/// leaves the previous captain DBID in place.
	/// </summary>
	public void SetFriendUserInfo(TNtyPVPPlayerInfo friendUserInfo)
	{
		this.FriendUserID = friendUserInfo.unMatchPVPUserID;
		this.mFriendUserName = friendUserInfo.szPvpUserName;
		switch (friendUserInfo.uCaptainPos)
		{
		case 0:
			this.mFriendCaptionDBID = friendUserInfo.unFristCardDBID;
			break;
		case 1:
			this.mFriendCaptionDBID = friendUserInfo.unSecondCardDBID;
			break;
		case 2:
			this.mFriendCaptionDBID = friendUserInfo.unThirdCardDBID;
			break;
		}
	}

	public bool HasFriend()
	{
		// True only when the current message's event ID is 3, 4, 6 or 9 and a nonzero friend user
		// ID is set. A friend ID left over from an earlier event counts as set, since nothing in
		// this class clears it.
		return this.mMsgData != null && (this.mMsgData.mEventID == 4 || this.mMsgData.mEventID == 3 || this.mMsgData.mEventID == 6 || this.mMsgData.mEventID == 9) && this.mFriendUserID != 0u;
	}

	public uint GetFriendUserID()
	{
		return this.mFriendUserID;
	}

	public string GetFriendUserName()
	{
		return this.mFriendUserName;
	}

	public uint GetFriendCaptinDBID()
	{
		return this.mFriendCaptionDBID;
	}

	public ExploreMsgData GetMsgData()
	{
		return this.mMsgData;
	}

	/// <summary>
	/// Passes the same speed and time factor to all four managers, the inactive ones included.
	/// </summary>
	public void SetSpeed(float speed, float timeEpsilon)
	{
		this.mPetsMgr[0].SetSpeed(speed, timeEpsilon);
		this.mPetsMgr[1].SetSpeed(speed, timeEpsilon);
		this.mObjsMgr[0].SetSpeed(speed, timeEpsilon);
		this.mObjsMgr[1].SetSpeed(speed, timeEpsilon);
	}

	public ExploreWnd GetExploreWnd()
	{
		if (this.mExploreSceneMgr != null)
		{
			return this.mExploreSceneMgr.GetExploreWnd();
		}
		return null;
	}

	private void BuildMsgData(ExploreMsgData msgData)
	{
		this.mMsgData = msgData;
		// Every listed type except eSilverBox empties the event list first, so a silver box event
		// is appended after the events already present while the others start a new list. An ID
		// with no case also keeps the list.
		switch ((ExploreEventType)this.mMsgData.mEventID)
		{
		case ExploreEventType.eNormal:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eDebris:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eFriend:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eContest:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eMonster:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eMonsterEx:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eCopperBox:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eSilverBox:
			break;
		case ExploreEventType.eGoldBox:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eClimbTower:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eAutoExplore:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eAccessory:
			this.mBaseEvents.Clear();
			break;
		case ExploreEventType.eDreamLand:
			this.mBaseEvents.Clear();
			break;
		}
		// With mbNeedBuild false, the message's own mEventData stands; otherwise it is overwritten
		// below. eMonster and eMonsterEx share the same monster data, and eNormal gets none.
		if (!this.mMsgData.mbNeedBuild)
		{
			return;
		}
		switch ((ExploreEventType)this.mMsgData.mEventID)
		{
		case ExploreEventType.eDebris:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_Debris;
			break;
		case ExploreEventType.eFriend:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_Friend;
			Debuger.Log("========================================= Friend Info: " + this.mExploreSceneMgr.mEventData_Friend.mFriendID + ", " + this.mExploreSceneMgr.mEventData_Friend.mFriendName);
			break;
		case ExploreEventType.eContest:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_Contest;
			Debuger.Log("========================================= Contest Info: " + this.mExploreSceneMgr.mEventData_Contest.mFriendID + ", " + this.mExploreSceneMgr.mEventData_Contest.mFriendName);
			break;
		case ExploreEventType.eMonster:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_Monster;
			break;
		case ExploreEventType.eMonsterEx:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_Monster;
			break;
		case ExploreEventType.eCopperBox:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_CopperBox;
			break;
		case ExploreEventType.eSilverBox:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_SilverBox;
			break;
		case ExploreEventType.eGoldBox:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_GoldBox;
			break;
		case ExploreEventType.eClimbTower:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_Tower;
			break;
		case ExploreEventType.eAutoExplore:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_Auto;
			break;
		case ExploreEventType.eAccessory:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_Accessory;
			break;
		case ExploreEventType.eDreamLand:
			this.mMsgData.mEventData = this.mExploreSceneMgr.mEventData_DreamLand;
			break;
		}
	}

	public EventProcMsgResult ProcessMsg(ExploreMsgData msgData)
	{
		EventProcMsgResult result = EventProcMsgResult.eExplore;
		this.BuildMsgData(msgData);
		BaseExploreEvent baseExploreEvent = null;
		// The static type is set before the switch, so it is already current while the event is
		// constructed and processes the message.
		ExploreEventMgr.eventType = (ExploreEventType)msgData.mEventID;
		switch (ExploreEventMgr.eventType)
		{
		case ExploreEventType.eNormal:
			baseExploreEvent = new NormalEvent(this, null);
			break;
		case ExploreEventType.eDebris:
			// Flipping before creation gives this event the object manager that the previous
			// object-based event did not get.
			this.mActiveObjsMgr = 1 - this.mActiveObjsMgr;
			baseExploreEvent = new DebrisEvent(this, this.mObjsMgr[this.mActiveObjsMgr]);
			break;
		case ExploreEventType.eFriend:
			this.mActivePetsMgr = 1 - this.mActivePetsMgr;
			baseExploreEvent = new FriendEvent(this, this.mPetsMgr[this.mActivePetsMgr]);
			break;
		case ExploreEventType.eContest:
			this.mActivePetsMgr = 1 - this.mActivePetsMgr;
			baseExploreEvent = new ContestEvent(this, this.mPetsMgr[this.mActivePetsMgr]);
			break;
		case ExploreEventType.eMonster:
			this.mActivePetsMgr = 1 - this.mActivePetsMgr;
			baseExploreEvent = new MonsterEvent(this, this.mPetsMgr[this.mActivePetsMgr]);
			break;
		case ExploreEventType.eMonsterEx:
			this.mActiveObjsMgr = 1 - this.mActiveObjsMgr;
			baseExploreEvent = new MonsterEvent(this, this.mObjsMgr[this.mActiveObjsMgr]);
			break;
		case ExploreEventType.eCopperBox:
			this.mActiveObjsMgr = 1 - this.mActiveObjsMgr;
			baseExploreEvent = new BoxEvent(this, this.mObjsMgr[this.mActiveObjsMgr]);
			break;
		case ExploreEventType.eSilverBox:
			this.mActiveObjsMgr = 1 - this.mActiveObjsMgr;
			baseExploreEvent = new BoxEvent(this, this.mObjsMgr[this.mActiveObjsMgr]);
			// A silver box event is still created and appended, but the caller receives eNull
			// instead of the default eExplore.
			result = EventProcMsgResult.eNull;
			break;
		case ExploreEventType.eGoldBox:
			this.mActiveObjsMgr = 1 - this.mActiveObjsMgr;
			baseExploreEvent = new BoxEvent(this, this.mObjsMgr[this.mActiveObjsMgr]);
			break;
		case ExploreEventType.eClimbTower:
			this.mActivePetsMgr = 1 - this.mActivePetsMgr;
			baseExploreEvent = new TowerEvent(this, this.mPetsMgr[this.mActivePetsMgr]);
			break;
		case ExploreEventType.eAutoExplore:
			this.mActivePetsMgr = 1 - this.mActivePetsMgr;
			baseExploreEvent = new AutoEvent(this, this.mPetsMgr[this.mActivePetsMgr]);
			break;
		case ExploreEventType.eAccessory:
			this.mActiveObjsMgr = 1 - this.mActiveObjsMgr;
			baseExploreEvent = new AccessoryEvent(this, this.mObjsMgr[this.mActiveObjsMgr]);
			break;
		case ExploreEventType.eDreamLand:
			this.mActivePetsMgr = 1 - this.mActivePetsMgr;
			baseExploreEvent = new DreamLandEvent(this, this.mPetsMgr[this.mActivePetsMgr]);
			break;
		}
		if (baseExploreEvent != null)
		{
			baseExploreEvent.ProcessMsg(msgData);
		}
		// The scene's pending EventCallback is moved onto the new event and cleared from the
		// scene, so one callback reaches exactly one event. If no event was created, the callback
		// stays on the scene.
		ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		if (exploreScene != null && baseExploreEvent != null)
		{
			baseExploreEvent.SetOverCallback(exploreScene.GetExploreInfo().EventCallback);
			exploreScene.GetExploreInfo().EventCallback = null;
		}
		// Appended even when null, so GetEvent can return null for an in-range index.
		this.mBaseEvents.Add(baseExploreEvent);
		return result;
	}

	public void InitAdvanceTime(float advanceTime)
	{
		for (int i = 0; i < this.mBaseEvents.Count; i++)
		{
			if (this.mBaseEvents[i] != null)
			{
				this.mBaseEvents[i].InitAdvanceTime(advanceTime);
			}
		}
	}

	public void BeginExplore()
	{
		for (int i = 0; i < this.mBaseEvents.Count; i++)
		{
			if (this.mBaseEvents[i] != null)
			{
				this.mBaseEvents[i].BeginExplore();
			}
		}
	}

	public void EndExplore()
	{
		for (int i = 0; i < this.mBaseEvents.Count; i++)
		{
			if (this.mBaseEvents[i] != null)
			{
				this.mBaseEvents[i].EndExplore();
			}
		}
	}

	/// <summary>
	/// Only the first event in list order that is non-null and not over gets Update this frame;
	/// later events wait until it is over. All four managers update every frame whether or not
	/// their event is active.
	/// </summary>
	public void Update()
	{
		for (int i = 0; i < this.mBaseEvents.Count; i++)
		{
			if (this.mBaseEvents[i] != null && !this.mBaseEvents[i].IsOver())
			{
				this.mBaseEvents[i].Update();
				break;
			}
		}
		for (int j = 0; j < this.mPetsMgr.Length; j++)
		{
			this.mPetsMgr[j].Update();
		}
		for (int k = 0; k < this.mObjsMgr.Length; k++)
		{
			this.mObjsMgr[k].Update();
		}
	}

	/// <summary>
	/// Advances only the managers, not the events.
	/// </summary>
	public void UpdateAdvance()
	{
		for (int i = 0; i < this.mPetsMgr.Length; i++)
		{
			this.mPetsMgr[i].UpdateAdvance();
		}
		for (int j = 0; j < this.mObjsMgr.Length; j++)
		{
			this.mObjsMgr[j].UpdateAdvance();
		}
	}

	/// <summary>
	/// Defaults to the first event; ids out of range give null.
	/// </summary>
	public BaseExploreEvent GetEvent(int id = 0)
	{
		if (id >= 0 && id < this.mBaseEvents.Count)
		{
			return this.mBaseEvents[id];
		}
		return null;
	}

	/// <summary>
	/// True for an empty list, or for one holding only nulls or finished events.
	/// </summary>
	public bool IsOver()
	{
		for (int i = 0; i < this.mBaseEvents.Count; i++)
		{
			if (this.mBaseEvents[i] != null && !this.mBaseEvents[i].IsOver())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Enabled only if no event disables it, so an empty list enables the button.
	/// </summary>
	public bool IsFuncBtnEnabled()
	{
		for (int i = 0; i < this.mBaseEvents.Count; i++)
		{
			if (this.mBaseEvents[i] != null && !this.mBaseEvents[i].IsFuncBtnEnabled())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Same rule as IsFuncBtnEnabled, applied to the explore button.
	/// </summary>
	public bool IsExploreBtnEnabled()
	{
		for (int i = 0; i < this.mBaseEvents.Count; i++)
		{
			if (this.mBaseEvents[i] != null && !this.mBaseEvents[i].IsExploreBtnEnabled())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Calls Over on every event, finished ones included, without removing any from the list.
	/// </summary>
	public void ForceOverEvent()
	{
		for (int i = 0; i < this.mBaseEvents.Count; i++)
		{
			if (this.mBaseEvents[i] != null)
			{
				this.mBaseEvents[i].Over();
			}
		}
	}

	public void ExitExplore()
	{
		for (int i = 0; i < this.mBaseEvents.Count; i++)
		{
			if (this.mBaseEvents[i] != null)
			{
				this.mBaseEvents[i].ExitExplore();
			}
		}
	}
}
