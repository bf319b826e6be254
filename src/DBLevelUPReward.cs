/*
 * Lazily created singleton holding a uint-to-uint map. SetData writes or overwrites an entry,
 * TryGetData reads one and leaves the ref value untouched when the index is absent, and Clear
 * empties the map and resets Num to 0.
 */
using System.Collections.Generic;

public class DBLevelUPReward
{
    public UIntDelegate OnChanged;
    private static DBLevelUPReward m_Instance;
    private uint _num;
    private Dictionary<uint, uint> _dic = new Dictionary<uint, uint>();

    /// <summary>
    /// Private, so Instance is the only way in; the first object constructed becomes the instance.
    /// </summary>
    private DBLevelUPReward()
    {
        if (m_Instance != null)
            return;
        m_Instance = this;
    }
    public void Clear()
    {
        this._num = 0;
        this._dic.Clear();
    }
    public static DBLevelUPReward Instance()
    {
        if (m_Instance == null)
        {
            new DBLevelUPReward();
        }
        return m_Instance;
    }
    public uint Num
    {
        get { return _num; }
    }

    public void SetData(uint index, uint data)
    {
        _dic[index] = data;
    }
    public bool TryGetData(uint index, ref uint data)
    {
        if (_dic.ContainsKey(index))
        {
            data = _dic[index];
            return true;
        }
        return false;
    }

    public delegate void UIntDelegate(uint errorCord, uint id);
}
