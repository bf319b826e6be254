/*
 * Holds DB7DayLoginData in a lazily created singleton. Instance builds the object on first use,
 * and the private constructor registers only the first instance. SetData swaps in a whole data
 * object, TryGetData looks up one entry by its byte key, and GetData hands out the stored object
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class DB7DayLoginItemData
    {
        public byte Day;
        public byte VIP;
        public List<DBRewardRuleItemData> Awards = new List<DBRewardRuleItemData>();
    }

    public class DB7DayLoginData
    {
        public Dictionary<byte, DB7DayLoginItemData> Dic = new Dictionary<byte, DB7DayLoginItemData>();
    }

    public class DBSenveDaynew
    {
        private static DBSenveDaynew m_Instance;

        private DBSenveDaynew()
        {
            if (m_Instance != null) return;
            m_Instance = this;
        }

        public static DBSenveDaynew Instance()
        {
            if (m_Instance == null)
            {
                new DBSenveDaynew();
            }
            return m_Instance;
        }

        private DB7DayLoginData _data = new DB7DayLoginData();

        /// <summary>
        /// For a key not in the dictionary it returns false and leaves data untouched.
        /// </summary>
        public bool TryGetData(byte type, ref DB7DayLoginItemData data)
        {
            if (_data.Dic.ContainsKey(type))
            {
                data = _data.Dic[type];
                return true;
            }
            return false;
        }

        public void SetData(DB7DayLoginData data)
        {
            this._data = data;
        }

        public void GetData(ref DB7DayLoginData data)
        {
            data = _data;
        }
    }
