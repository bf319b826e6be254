using System.Collections.Generic;

/// <summary>
/// Recovery-count state for the player, plus a status per recovery kind: 0 for one-time, 1 for
/// repeated.
/// </summary>
public class RoleApRecoverData
{
	private static RoleApRecoverData m_Instance;
	public UIDelegate.ByteDelegate OnStatusChanged;
	public UIDelegate.UintDelegate OnError;
	public UIntDelegate OnChanged;
	private Dictionary<byte, byte> _statusDic = new Dictionary<byte,byte>();
	private uint _doTime;

	private RoleApRecoverData( )
	{
		if (m_Instance != null)
		{
			return;
		}
		
		m_Instance = this;
	}
	
	/// <summary>
	/// 获取次数恢复玩家数据模块实例
	/// </summary>
	/// <returns>玩家数据模块实例 RoleApRecoverData</returns>
	public static RoleApRecoverData Instance()
	{
		if (m_Instance == null)
			new RoleApRecoverData ();
		
		return m_Instance;
	}

	/// <summary>
	/// 获取玩家已恢复次数
	/// </summary>
	/// <returns>已恢复次数 uint</returns>
	public uint DoTime
	{
		get { return _doTime; }
	}

	public void ExecCallBack(uint data)
	{
		if (OnError != null)
			OnError(data);
	}

	/// <summary>
	/// 设置玩家已使用恢复次数
	/// </summary>
	/// <param name="data">已恢复次数 uint</param>
	public void SetData(uint data)
	{
		if (OnChanged != null && _doTime != data && data > 0) 
			OnChanged (data);
		_doTime = data;

	}

	/// <summary>
	/// Marks the first available kind as used (status 2), the one-time kind first, then always
	/// notifies with 0.
	/// </summary>
	public void ExecSuccess()
	{
		if (GetIsEnable (0))
			SetStuats (0, 2);
		else if (GetIsEnable (1))
			SetStuats (1, 2);

		if (OnChanged != null)
			OnChanged (0);
	}

	/// <summary>
	/// 设置玩家次数恢复状态
	/// </summary>
	/// <param name="time">是否一次恢复，0为一次性恢复 1为多次恢复 byte</param>
	/// <param name="status">恢复状态 0为无法被恢复，1为可以被恢复，2为恢复过 byte</param>
	public void SetStuats(byte time, byte status)
	{
		_statusDic[time] = status;
	}

	/// <summary>
	/// 判断玩家次数是否可以恢复
	/// </summary>
	/// <returns>是否可以恢复，true为可以恢复 bool</returns>
	public bool GetIsEnable()
	{
		if (GetIsEnable (0))
			return true;
		if (GetIsEnable (1))
			return true;
		return false;
	}

	/// <summary>
	/// 判断指定的次数恢复是否可以恢复
	/// </summary>
	/// <returns>是否可以恢复 bool</returns>
	/// <param name="time">是否一次恢复，0为一次性恢复 1为多次恢复 byte</param>
	public bool GetIsEnable(byte time)
	{
		if (GetStatus (time) == 1)
			return true;
		return false;
	}

	/// <summary>
	/// 获取指定的次数恢复类型的状态
	/// </summary>
	/// <returns>恢复状态 byte</returns>
	/// <param name="time">是否一次恢复，0为一次性恢复 1为多次恢复 byte</param>
	public byte GetStatus(byte time)
	{
		if( _statusDic.ContainsKey( time ))
			return _statusDic[time];
		else
			return 0;
	}

	/// <summary>
	/// 清空玩家模块数据
	/// </summary>
	public void Clear()
	{
		_doTime = 0;
		_statusDic.Clear();
	}

	public delegate void UIntDelegate(uint id);
}
