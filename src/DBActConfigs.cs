/// <summary>
/// Holds a single configuration ID and notifies OnChanged on each set.
/// </summary>
public class DBActConfigs
{
	private static DBActConfigs m_Instance;
	public UIntDelegate OnChanged;
	private uint _actConfigs;

	private DBActConfigs( )
	{
		if (m_Instance != null)
		{
			return;
		}
		
		m_Instance = this;
	}
	
	/// <summary>
	/// 获取数据库全局配置实例
	/// </summary>
	/// <returns>DB中全局配置实例 DBActConfigs</returns>
	public static DBActConfigs Instance()
	{
		if (m_Instance == null)
			new DBActConfigs ();
		
		return m_Instance;
	}

	/// <summary>
	/// 设置全局配置数据
	/// </summary>
	/// <param name="actConfigs">全局配置ID uint</param>
	public void SetData(uint actConfigs)
	{
		_actConfigs = actConfigs;
		if( OnChanged != null )
			OnChanged(actConfigs);
	}
	
	/// <summary>
	/// 清除全局系数数据
	/// </summary>
	public void Clear()
	{
		_actConfigs = 0;
	}

	/// <summary>
	/// 获取全局配置数据
	/// </summary>
	/// <returns>DB中全局配置ID  uint</returns>
	public uint ActConfigs 
	{
		get { return _actConfigs; }
	}

	/// <summary>
	/// 无符号整型回调代理
	/// </summary>
	public delegate void UIntDelegate(uint id);
}
