using System.Collections.Generic;

/// <summary>
/// Holds the recovery coefficients per VIP level and looks them up for the main role's current VIP
/// level.
/// </summary>
public class DBAPRecoverData
{
    private static DBAPRecoverData m_Instance;
    public VoidDelegate OnUpdate;
    private List<TApRecover> _data = new List<TApRecover>();

    private DBAPRecoverData()
    {
        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    /// <summary>
    /// 获取数据库vip恢复系数实例
    /// </summary>
    /// <returns>
    /// DB中vip恢复系数实例 DBAPRecoverData
    /// </returns>
    public static DBAPRecoverData Instance()
    {
        if (m_Instance == null)
            new DBAPRecoverData();

        return m_Instance;
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    public void Clear()
    {
        // Replaces the list rather than clearing it, so a list passed to SetData earlier is left
        // untouched.
        _data = new List<TApRecover>();
    }

    /// <summary>
    /// 获取相应vip等级恢复系数
    /// </summary>
    /// <param name="data">
    /// vip恢复系数  TApRecover
    /// </param>
    /// <returns>
    /// 是否获取成功  bool
    /// </returns>
    public bool TryGetData(ref TApRecover data)
    {
        for (int i = 0; i < _data.Count; i++)
        {
            if (GameApp.GetMainRole().VIPLevel == _data[i].level)
            {
                data = _data[i];
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 设置相应vip等级恢复系数
    /// </summary>
    /// <param name="data">vip等级恢复系数 List_TApRecover</param>
    public void SetData(List<TApRecover> data)
    {
        _data = data;
    }

    public delegate void VoidDelegate();
}
