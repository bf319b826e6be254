/*
 * Holds the login-award table in a lazily created singleton. SetDataList keeps the given list and
 * indexes its rows by position under byte keys, which TryGetData reads. GetDataList hands back the
 * stored list itself.
 */
using System.Collections.Generic;
public class DBLoginAwardData
{
	public uint id;
	public uint day;
	public byte vip;
	public uint award;
	public List<DBRewardRuleItemData> ruleList = new List<DBRewardRuleItemData>();

}

public class DBLoginAward
{
	public delegate void VoidDelegate();
	public VoidDelegate OnUpdate;
	private static DBLoginAward m_Instance;

	private List<DBLoginAwardData> _list = new List<DBLoginAwardData>();
	private Dictionary<byte, DBLoginAwardData> _dic = new Dictionary<byte, DBLoginAwardData>();

    private DBLoginAward()
    {
        if (m_Instance != null)
            return;
        m_Instance = this;
    }

    public static DBLoginAward Instance()
    {
        if (m_Instance == null)
            new DBLoginAward();
        return m_Instance;
    }

	public void Clear()
	{
		_list.Clear();
		_dic.Clear();
	}

	public void GetDataList(ref List<DBLoginAwardData> list)
	{
		// The caller receives the internal list, so changing it changes the stored table.
		list = _list;
	}

	public bool TryGetData(byte key, ref DBLoginAwardData data)
	{
		if (_dic.ContainsKey(key))
		{
			data = _dic[key];

			return true;
		}

		return false;
	}

	public void SetDataList(List<DBLoginAwardData> list)
	{
		_list = list;

		for (int i = 0; i < list.Count; i++ )
		{
			// Keys are list positions cast to byte. Index 256, for example, becomes key 0 and
			// replaces the first row's entry.
			_dic[(byte)i] = list[i];
		}
	}
}
