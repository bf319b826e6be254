/*
 * Lazily created singleton holding the social page data: friends, incoming friend applications and
 * recommended players, each a list of PlayerInfo. It also keeps the unread counters behind the
 * red-dot badges. Server data arrives through the Add methods, which convert login seconds to
 * local time. A second Add for an id already present overwrites that entry in place through the
 * matching Complete method. MakeFriend moves an accepted application's PlayerInfo into the friend
 * list. The Clear and Check methods reset lists and counters, and ClearAll also tells an open
 * SocialWnd to reload its friend list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 好友页面数据
/// </summary>
public class SocialData {

	#region Private Fields
	/// <summary>
	/// Set by the private constructor; the first instance built becomes the singleton.
	/// </summary>
	private static SocialData instance = null;

	// 好友列表
	private List<PlayerInfo> friendList = new List<PlayerInfo>();

	// 好友请求列表
	private List<PlayerInfo> applicationList = new List<PlayerInfo>();

	// 推荐好友列表
	private List<PlayerInfo> recommendList = new List<PlayerInfo>();

	// 推荐列表中，未查看的推荐好友数量
	private int uncheckedRecommendCount;
	
	// 新的好友申请的数量
	private int uncheckedApplicationCount;

	// 是否在拉取数据
	private bool isFetchingSocialData;

	#endregion

	#region Property
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static SocialData Instance {
		get {
			if (instance == null) {
				new SocialData();
			}
			return instance;
		}
	}

	/// <summary>
	/// Each getter returns the live list, so callers that add or remove through it bypass the
	/// counters and duplicate checks below.
	/// </summary>
	public List<PlayerInfo> FriendList {
		get { return friendList; }
	}

	public List<PlayerInfo> ApplicationList {
		get { return applicationList; }
	}

	public List<PlayerInfo> RecommendList {
		get { return recommendList; }
	}

	public int UncheckedRecommendCount {
		get { return uncheckedRecommendCount; }
	}
	
	public int UncheckedApplicationCount {
		get { return uncheckedApplicationCount; }
	}

	public bool IsFetchingSocialData {
		get { return isFetchingSocialData; }
		set { isFetchingSocialData = value; }
	}
	#endregion

	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="SocialData"/> class.
	/// </summary>
	private SocialData() {
		if (instance == null)
			instance = this;
	}
	#endregion

	#region friend operates
	/// <summary>
	/// Reserves the friend record.
	/// </summary>
	/// <param name="playerId">Player identifier.</param>
	public void ReserveFriendRecord(uint playerId) {
		// Adds a placeholder marked incomplete; a later AddFriendRecord for the same id fills it
		// and marks it complete. If the id is already present, it instead overwrites that entry
		// with zeros and an empty name and marks it complete.
		AddFriendRecord(playerId, 0, 0, 0, 0, 0, 0, 0, string.Empty, false, false);
	}

	/// <summary>
	/// Adds the record.
	/// </summary>
	/// <param name="playerId">Player identifier.</param>
	public void AddFriendRecord(uint playerId, uint playerLevel, uint captainId
	                            , byte vipLevel, uint lastLoginTime, byte captainLevel, uint friendNum, uint friendNumMax, string userName, bool isOnline
	                            , bool isComplete = true) {

		// if exist in the friend list, update it;
		if (friendList.Exists(info => info.playerId == playerId)) {
			// A duplicate id never creates a second entry. The new data is written over the
			// existing one, and isComplete becomes true whatever was passed.
			Debuger.Log("Friend record is exist, try fill data of player " + playerId);

			CompleteFriendRecord(playerId, playerLevel, captainId
			                     , vipLevel, lastLoginTime, captainLevel, friendNum, friendNumMax, userName, isOnline);
			return;
		}

		PlayerInfo info = new PlayerInfo();
		info.playerId = playerId;
		info.playerLevel = playerLevel;
		info.captainId = captainId;
		info.vipLevel = vipLevel;
		// Converted once here, so PlayerInfo holds a local DateTime rather than raw server
		// seconds.
		info.lastLoginTime = SecondsToLocalTime(lastLoginTime);
		info.captainLevel = captainLevel;
		info.friendNum = friendNum;
		info.friendNumMax = friendNumMax;
		info.userName = userName;
		info.isOnline = isOnline;
		info.isComplete = isComplete;
		Debuger.Log("Added : playerId " + playerId + "pLevel " + playerLevel + "capId " + captainId + "VIP " + vipLevel + "Captain lv" + captainLevel + "Friend num" + friendNum + "Friend num max" + friendNumMax + "Login time  " + lastLoginTime + userName + "Is online ? " + isOnline);
		friendList.Add(info);
	}


	public void CompleteFriendRecord(uint playerId, uint playerLevel, uint captainId
	                                 , byte vipLevel, uint lastLoginTime, byte captainLevel, uint friendNum, uint friendNumMax, string userName, bool isOnline) {
		// Updates every entry with this id, not just the first; an id not in the list changes
		// nothing.
		for(int i=0; i<friendList.Count; i++) {
			if (playerId == friendList[i].playerId) {
				friendList[i].playerId = playerId;
				friendList[i].playerLevel = playerLevel;
				friendList[i].captainId = captainId;
				friendList[i].vipLevel = vipLevel;
				friendList[i].lastLoginTime = SecondsToLocalTime(lastLoginTime);
				friendList[i].captainLevel = captainLevel;
				friendList[i].friendNum = friendNum;
				friendList[i].friendNumMax = friendNumMax;
				friendList[i].userName = userName;
				friendList[i].isOnline = isOnline;
				friendList[i].isComplete = true;
			}
		}
	}

	/// <summary>
	/// Gets the record.
	/// </summary>
	/// <returns>The record.</returns>
	/// <param name="playerId">Player identifier.</param>
	public PlayerInfo GetFriendRecord(uint playerId) {
		// Returns null when no friend has this id.
		return friendList.Find(info => info.playerId == playerId);
	}

	/// <summary>
	/// Removes the record.
	/// </summary>
	/// <param name="playerId">Player identifier.</param>
	public void RemoveFriendRecord(uint playerId) {
		// Removes every entry with this id; an absent id is a no-op.
		friendList.RemoveAll(info => info.playerId == playerId);
	}

	/// <summary>
	/// is the specific player is my friend or not
	/// </summary>
	public bool IsMyFriend(uint playerId) {
		return friendList.Exists(info => info.playerId == playerId);
	}

	/// <summary>
	/// Sorts the friend list by name.
	/// </summary>
	public void SortFriendListByName() {
		// Puts online friends before offline ones, then orders by name, by comparing keys of 0 or
		// 1 plus the name. An online Zed gives 0Zed and an offline Amy gives 1Amy, so Zed sorts
		// first. A null name adds nothing to the key.
		friendList.Sort(delegate (PlayerInfo a, PlayerInfo b) {
			string o1 = "";
			string o2 = "";
			if (a.isOnline)
				o1 += 0;
			else
				o1 += 1;
			o1 += a.userName;
			if (b.isOnline)
				o2 += 0;
			else
				o2 += 1;
			o2 += b.userName;
			return o1.CompareTo(o2);
		});
	}

	/// <summary>
	/// Clears the friend list.
	/// </summary>
	public void ClearFriendList() {
		friendList.Clear();
	}
	#endregion


	#region record application
	/// <summary>
	/// 预留application记录，记录的数据为空
	/// </summary>
	/// <param name="playerId"></param>
	public void ReserveApplicationRecord(uint playerId) {
		// Same placeholder scheme as ReserveFriendRecord, but in the application list, where a new
		// entry can also raise the unread count.
		AddApplicationRecord(playerId, 0, 0, 0, 0, 0, 0, 0, string.Empty, false, false);
	}

	/// <summary>
	/// 添加application记录
	/// </summary>
	/// <param name="playerId"></param>
	public void AddApplicationRecord(uint playerId, uint playerLevel, uint captainId
	                                 , byte vipLevel, uint lastLoginTime, byte captainLevel, uint friendNum, uint friendNumMax, string userName, bool isOnline
		, bool isComplete = true) {

		// 如果已存在相同玩家的记录，则补全数据后返回
		if (applicationList.Exists(info => info.playerId == playerId)) {
			// A repeat application only refreshes the existing entry and does not raise
			// uncheckedApplicationCount.
			Debuger.Log("Friend application is exist! Try fill data of player " + playerId);
			CompleteApplicationRecord(playerId, playerLevel, captainId
				, vipLevel, lastLoginTime, captainLevel, friendNum, friendNumMax, userName, isOnline);
			return;
		}
		
		PlayerInfo info = new PlayerInfo();
		info.playerId = playerId;
		info.playerLevel = playerLevel;
		info.captainId = captainId;
		info.vipLevel = vipLevel;
		info.lastLoginTime = SecondsToLocalTime(lastLoginTime);
		info.captainLevel = captainLevel;
		info.friendNum = friendNum;
		info.friendNumMax = friendNumMax;
		info.userName = userName;
		info.isOnline = isOnline;
		info.isComplete = isComplete;

		applicationList.Add(info);
		Debuger.Log("Add a new application from " + playerId);

		// 在好友列表不显示的情况下，小红点数量增加
		if (SocialWnd.Instance == null || SocialWnd.Instance.CurrentState != SocialWnd.SocialWndStatus.sSWS_APPLICATION) {
			// Counted as unread only when the social window is absent or not on its application
			// tab. An application that arrives while that tab is open counts as seen.
			uncheckedApplicationCount++;
		}
	}


	public void CompleteApplicationRecord(uint playerId, uint playerLevel, uint captainId
	                                      , byte vipLevel, uint lastLoginTime, byte captainLevel, uint friendNum, uint friendNumMax, string userName, bool isOnline) {
		for(int i=0; i<applicationList.Count; i++) {
			if (playerId == applicationList[i].playerId) {
				applicationList[i].playerId = playerId;
				applicationList[i].playerLevel = playerLevel;
				applicationList[i].captainId = captainId;
				applicationList[i].vipLevel = vipLevel;
				applicationList[i].lastLoginTime = SecondsToLocalTime(lastLoginTime);
				applicationList[i].captainLevel = captainLevel;
				applicationList[i].friendNum = friendNum;
				applicationList[i].friendNumMax = friendNumMax;
				applicationList[i].userName = userName;
				applicationList[i].isOnline = isOnline;
				applicationList[i].isComplete = true;
			}
		}
	}
	/// <summary>
	/// 获取application记录
	/// </summary>
	/// <param name="playerId"></param>
	/// <returns></returns>
	public PlayerInfo GetApplicationRecord(uint playerId) {
		return applicationList.Find(info => info.playerId == playerId);
	}
	
	/// <summary>
	/// 删除application记录
	/// </summary>
	/// <param name="playerId"></param>
	public void RemoveApplicationRecord(uint playerId) {
		applicationList.RemoveAll(info => info.playerId == playerId);
	}

	/// <summary>
	/// Clearing the list also zeroes the unread application count.
	/// </summary>
	public void ClearApplicationList() {
		applicationList.Clear();
		CheckApplicationCount();
	}

	/// <summary>
	/// 添加好友，把request中的记录移到friend中
	/// </summary>
	/// <param name="playerId"></param>
	public void MakeFriend(uint playerId) {
		// Moves the same PlayerInfo object, keeping its data and isComplete flag. Nothing happens
		// when no application exists for the id. If the player is already a friend, the
		// application stays in its list. uncheckedApplicationCount is not lowered.
		PlayerInfo info = GetApplicationRecord(playerId);
		
		if (info != null && !friendList.Exists(i => i.playerId == playerId)) {
			Debuger.Log("Accept new friend:" + info.playerId);
			applicationList.Remove(info);
			friendList.Add(info);
		}
	}
	#endregion

	#region Recommmend list
	/// <summary>
	/// Skips players who already have an application entry. The recommend list itself is not
	/// checked, so an id added twice appears twice and counts twice in uncheckedRecommendCount.
	/// </summary>
	public void AddRecommendFriend(uint playerId, uint playerLevel, uint captainId
	                               , byte vipLevel, uint lastLoginTime, byte captainLevel, uint friendNum, uint friendNumMax, string userName, bool isOnline
		, bool isComplete = true) {

		// 如果好友请求列表中已存在，证明已经申请过
		if (applicationList.Exists(info => info.playerId == playerId)) {
			Debuger.Log("Friend recommended is exist! Player id:" + playerId);
			return;
		}

		PlayerInfo info = new PlayerInfo();
		info.playerId = playerId;
		info.playerLevel = playerLevel;
		info.captainId = captainId;
		info.vipLevel = vipLevel;
		info.lastLoginTime = SecondsToLocalTime(lastLoginTime);
		info.captainLevel = captainLevel;
		info.friendNum = friendNum;
		info.friendNumMax = friendNumMax;
		info.userName = userName;
		info.isOnline = isOnline;
		info.isComplete = isComplete;

		recommendList.Add(info);
		Debuger.Log("Recommend friend: " + playerId);
		uncheckedRecommendCount++;
	}

	/// <summary>
	/// Clears the recommend list.
	/// </summary>
	public void ClearRecommendList() {
		recommendList.Clear();
		CheckAllRecommeded();
	}
	#endregion

	#region help function
	// 把从服务器传回来的秒数转化成日期时间
	public static DateTime SecondsToLocalTime(uint seconds) {
		// Shifts the Unix epoch through the device's current time zone, then adds the server's
		// seconds. For example, 86400 yields the shifted epoch plus one day.
		return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0)).AddSeconds((Double)seconds);
	}

	/// <summary>
	/// Clears all social data.
	/// </summary>
	/// <param name="exceptAppliction">If set to <c>true</c> except app list.</param>
	public void ClearAll(bool exceptAppliction = false) {
		// The friend list and the recommend list with its counter are always cleared. Applications
		// and their counter survive only when exceptAppliction is true.
		ClearFriendList();
		if (!exceptAppliction) {
			ClearApplicationList();
		}
		ClearRecommendList();
		if (SocialWnd.Instance != null) {
			// 再次刷新时，需要重新拉取好友列表的数据
			SocialWnd.Instance.IsFriendListLoaded = false;
		}
	}

	/// <summary>
	/// Checks the application count.
	/// </summary>
	public void CheckApplicationCount() {
		// Marks every application as seen by zeroing the counter; the list itself is kept.
		uncheckedApplicationCount = 0;
	}

	/// <summary>
	/// Checks all recommeded.
	/// </summary>
	public void CheckAllRecommeded() {
		// Marks every recommendation as seen by zeroing the counter; the list is kept.
		uncheckedRecommendCount = 0;
	}
	#endregion

	/// <summary>
	/// One player as shown on the social page. isComplete is false for reserved placeholders until
	/// an Add or Complete call fills them.
	/// </summary>
	public class PlayerInfo {
		public uint playerId;
		public uint playerLevel;
		public uint captainId;
		public byte vipLevel;
		public DateTime lastLoginTime;
		public byte captainLevel;
		public uint friendNum;
		public uint friendNumMax;
		public string userName;
		public bool isOnline;
		public bool isComplete;
	}
}
