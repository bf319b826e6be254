/*
 * Records which VIP levels already have their gift bought, using the dictionary as a set that maps
 * each level to itself, and forwards purchase status codes to OnErrorDelegate without storing
 * them.
 */
using System.Collections.Generic;

public class RoleVIPGifts
{
    public delegate void UShortDelegate(ushort id);
    public UShortDelegate OnErrorDelegate;
    private Dictionary<ushort, ushort> _dic = new Dictionary<ushort, ushort>();

    static RoleVIPGifts m_Instance = null;

    private RoleVIPGifts()
    {
        if (m_Instance != null)
        {
            return;
        }
        m_Instance = this;
    }

    public static RoleVIPGifts Instance()
    {
        if (m_Instance == null)
        {
            new RoleVIPGifts();
        }
        return m_Instance;
    }

    public void Clear()
    {
        _dic.Clear();
    }

    public bool HaveGift(ushort vipLevel)
    {
        return _dic.ContainsKey(vipLevel);
    }

    /// <summary>
    /// Nothing is stored here; the status only reaches a subscriber, if there is one.
    /// </summary>
    public void SetDataBuyStatus(ushort status)
    {
        if (OnErrorDelegate != null)
        {
            OnErrorDelegate.Invoke(status);
        }
    }

    public void AddLevel(ushort level)
    {
        _dic[level] = level;
    }

    /// <summary>
    /// Adds to the existing entries without removing any, so Clear must run first when the list is
    /// meant to replace the old set; duplicates simply overwrite.
    /// </summary>
    public void SetDataList(List<ushort> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            ushort level = list[i];
            _dic[level] = level;
        }
    }
}
