/*
 * Holds the role's daily sign-in state in a lazily created singleton: a claim flag per day index,
 * a login time value and a closed flag. SetTimeData stores the login time and closed flag and
 * raises OnUpdate. SetData stores a day's flag and raises OnDataChanged only when the value
 * changes under the same non-zero login time already stored, so the first load does not fire it.
 * The two reward item classes are plain data holders.
 */
using System.Collections.Generic;

public class DayADRewardItemData
{
	public string dayString;//July 9
	public string NameSprite;//name of sprite
	public string Attack;//attack value
	public string Blood;//blood value
	public string TitleSprite;//title sprite
	public string SkillSprite;//skill sprite

	public byte RewardType;
	public int CardID;
	public bool IsAY;
}
public class RoleDailySignInRewardData
{
	public ushort DayID;

	public DBLoginAwardData AwardData;

	public List<DBRewardRuleItemData> Reward = new List<DBRewardRuleItemData>();
}

public class RoleDailySignInData
{
	public delegate void VoidDelegate();
	public delegate void UintDelegate(uint data);
	public VoidDelegate OnUpdate;
    public UintDelegate OnDataChanged;
    private static RoleDailySignInData m_Instance;
	private bool _isClose;
	private uint _loginTime;
	private List<bool> _awardFlags = new List<bool>();
	/// <summary>
	/// Maps a day index to its claim flag. Any value above 0 means claimed.
	/// </summary>
	private Dictionary<ushort, byte> _dic = new Dictionary<ushort, byte>();
	private RoleDailySignInData()
	{
		if (m_Instance != null)
			return;
		m_Instance = this;
	}


	public uint LoginTime
	{
		get
		{
			return _loginTime;
		}
	}

	public static RoleDailySignInData Instance()
	{
		if (m_Instance == null)
			new RoleDailySignInData();
		return m_Instance;
	}

	/// <summary>
	/// Resets the flags list, closed state and login time, but leaves the day entries in _dic in
	/// place.
	/// </summary>
	public void Clear()
	{
		_awardFlags.Clear();
		_isClose = false;
		_loginTime = 0;
	}

	public bool IsGotReward(ushort dayIndex)
	{
		if (_dic.ContainsKey(dayIndex))
		{
			// A day with no entry counts as not claimed.
			return _dic[dayIndex] > 0;
		}

		return false;
	}

	public bool IsEnableGot()
	{
		foreach (ushort key in _dic.Keys)
		{
			if (!IsGotReward(key))
			{
				// A day is claimable when it is unclaimed and its index is below _loginTime. For
				// example, with _loginTime 3, an unclaimed day 2 makes this true.
				if (key < _loginTime)
				{
					return true;
				}
			}
		}

		return false;

	}

	public void SetTimeData(bool isClosed, uint loginTime)
	{
		_loginTime = loginTime;
		_isClose = isClosed;
		if (OnUpdate != null) OnUpdate();		
	}

	private bool _IsDiff(ushort key, byte value)
	{
		// A key not yet stored counts as different.
		if (_dic.ContainsKey(key))
		{
			if (_dic[key] != value)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	public void SetData(ushort key, byte data, uint loginTime)
	{
        // The event fires only when the flag differs and the passed login time matches a stored
        // non-zero one. With _loginTime 0, nothing fires.
        if (_IsDiff(key, data) && _loginTime > 0 && loginTime == _loginTime)
        {
            if (OnDataChanged != null)
            {
                OnDataChanged(key);
            }
        }

		// The flag is stored whether or not the event fired.
		_dic[key] = data;

	}
	public bool IsClosed()
	{
		return _isClose;
	}
}
