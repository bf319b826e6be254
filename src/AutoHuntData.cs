/*
 * Keeps a lazily created singleton flag for auto hunting. IsCanAutoHunt requires a main role with
 * VIP level 6 or more, and Clear only lowers the hunting flag.
 */
using UnityEngine;

public class AutoHuntData
{
    private static AutoHuntData m_Instance = null;

    private bool isAutoHunting = false;

    private AutoHuntData()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }

    public static AutoHuntData Instance()
    {
        if (m_Instance == null) new AutoHuntData();
        return m_Instance;
    }

    public bool IsAutoHunting
    {
        get { return isAutoHunting; }
        set { isAutoHunting = value; }
    }

    public bool IsCanAutoHunt()
    {
		return GameApp.GetMainRole().VIPLevel > 5;
    }

    public void Clear()
    {
        isAutoHunting = false;
    }

}
