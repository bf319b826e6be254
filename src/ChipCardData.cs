/*
 * Keeps the player's chip holdings in memory as a lazily created singleton. One dictionary maps
 * chip ID to a RoleChipData record; the other maps chip type to a count of common chips. Full
 * records arrive through OnInitList or SetChipCardNum(RoleChipData). Bare counts go through
 * SetChipCardNum(uint, ushort) and IncChipCardNum, which create missing records and take their
 * type from the chip DB rank. IsEnable adds a card's own chips to common chips of its rank to test
 * its requirement, and OnExchange writes back counts after an exchange and then raises OnChange.
 */
using System.Collections.Generic;

public class RoleChipData
{
    public ushort usShortNum;
    public uint uType;
    public uint unFragmentID;
}

/// <summary>
/// 记录角色拥有的碎片卡
/// </summary>
public class ChipCardData
{
    //所有拥有的碎片卡的列表，Key：碎片卡ID   Value：拥有数量
    private Dictionary<uint, RoleChipData> m_chipCardDic = new Dictionary<uint, RoleChipData>();

    ///通用碎片的列表 Key：碎片卡类型   Value：数量
    private Dictionary<byte, uint> m_commChipDic = new Dictionary<byte, uint>();
    /// <summary>
    /// OnReflesh and then OnLoaded fire at the end of OnInitList, in that order; OnChange fires
    /// with true at the end of OnExchange.
    /// </summary>
    public UIDelegate.VoidDelegate OnLoaded;
    public UIDelegate.VoidDelegate OnReflesh;
    public BoolDelegate OnChange;

    private ChipCardData() 
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    
    }
    private static ChipCardData m_Instance;


    public static ChipCardData Instance()
    {
        if (m_Instance == null)
            new ChipCardData();
        return m_Instance;
    }

    /// <summary>
    /// 添加通用碎片
    /// </summary>
    /// <param name="mapId"></param>
    /// <param name="chipNum"></param>
    public void SetCommChipCardNum(byte mapId, uint chipNum)
    {
        m_commChipDic[mapId] = chipNum;
    }

    /// <summary>
    /// 添加角色碎片
    /// </summary>
    /// <param name="chipid"></param>
    /// <param name="num"></param>
    public void IncChipCardNum(uint chipid, int incNum)
    {
        // A chip not yet held is created through SetChipCardNum, so it also receives its type.
        // Both paths cast to ushort, so only 16 bits are kept: 65535 plus 1 gives 0, and 5 plus -7
        // gives 65534.
        if(!m_chipCardDic.ContainsKey(chipid))
        {
            SetChipCardNum(chipid, (ushort)incNum);
        }
        else
        {
            ushort newCount = (ushort)(m_chipCardDic[chipid].usShortNum + incNum);
            m_chipCardDic[chipid].usShortNum = newCount;
        }

    }

   /// <summary>
   /// net msg need to chage usShortNum to unNum
   /// </summary>
   /// <param name="data"></param>
    public void SetChipCardNum(RoleChipData data)
    {
        // Replaces any record with the same unFragmentID and stores the caller's own object, so
        // later count changes made through this class alter that object.
        m_chipCardDic[data.unFragmentID] = data;
    }
    public void ClearALL()
    {
        m_chipCardDic.Clear();
        m_commChipDic.Clear();
    }
    /// <summary>
    /// Records are merged into the existing dictionary, so entries missing from the list stay
    /// unless ClearALL ran before.
    /// </summary>
    public void OnInitList(List<RoleChipData> list)
    {
        for(int i=0;i<list.Count;i++)
        {
            SetChipCardNum(list[i]);
        }
		if(OnReflesh!=null)
		OnReflesh();
		if(OnLoaded!=null)
		OnLoaded();
    }
    /// <summary>
    /// An existing record only has its count changed; uType is written once, when the record is
    /// created. If the DB lookup fails the record is still added, with uType left at 0.
    /// </summary>
    public void SetChipCardNum(uint chipid, ushort num)
    {





        if (m_chipCardDic.ContainsKey(chipid))
        {
            m_chipCardDic[chipid].usShortNum = num;
        }
        else
        {
            DBCardChipData data  = new DBCardChipData();
            RoleChipData roledata = new RoleChipData();
            roledata.unFragmentID = chipid;
            roledata.usShortNum = num;
            if(DBManager.GetDBCardChip().TryGetDBCardChipData(chipid,ref data))
            {
                roledata.uType = data.Rank;
            }
            m_chipCardDic.Add(chipid ,roledata);
        }
    }

    public int GetChipNum(uint chipID)
    {
        if (m_chipCardDic.ContainsKey(chipID))
        {
            return m_chipCardDic[chipID].usShortNum;
        }
        return 0;
    }

    /// <summary>
    ///  根据卡牌碎片ID ，尝试获得该碎片
    /// </summary>
    /// <param name="cardid"></param>
    /// <param name="num"></param>
    /// <returns>如果存在，则返回true,不存在则FALSE</returns>
    public bool TryGetChipCard(uint cardid , ref RoleChipData data)
    {
        if (m_chipCardDic.ContainsKey(cardid))
        {
            data = m_chipCardDic[cardid];
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获得该碎片的数目
    /// </summary>
    /// <param name="chipid"></param>
    /// <returns></returns>
    public uint GetChipCardNum(uint chipid)
    {
        // Same lookup as GetChipNum, returned as uint instead of int; an unknown chip gives 0 from
        // both.
        if (m_chipCardDic.ContainsKey(chipid))
        {
            return m_chipCardDic[chipid].usShortNum;
        }
        return 0;
    }
    /// <summary>
    /// 获取该碎片的内容
    /// </summary>
    /// <param name="SuipianID"></param>
    /// <returns></returns>
    public RoleChipData GetRoleChipDataBySuiPianID(uint SuipianID)
    {
        if (m_chipCardDic.ContainsKey(SuipianID))
        {
            return m_chipCardDic[SuipianID];
        }
        return null;
    }


    /// <summary>
    /// 获得通用碎片的数目
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public uint GetCommChipNum(byte mapId)
    {
        if (m_commChipDic.ContainsKey(mapId))
        {
            return m_commChipDic[mapId];
        }
        return 0;
    }
    /// <summary>
    /// 获得卡牌碎片的总数目
    /// </summary>
    /// <returns></returns>
    /// 
    public uint GetAllCardChipNum()
    {
        // Zero counts are skipped. The running total is uint, so many ushort counts can add past
        // 65535 without being cut down.
        uint total = 0;
        foreach (var it in m_chipCardDic)
        {
            if (it.Value.usShortNum > 0)
            {
                total += it.Value.usShortNum;
            }
        }
        return total;
    }





	/// <summary>
	/// Writes the absolute counts it is given rather than applying a change. SetChipCardNum runs
	/// first so an entry for id exists before m_chipCardDic[id] is read; its uType is the key into
	/// the common-chip dictionary.
	/// </summary>
	public void OnExchange(uint cardid , ushort chipNum , bool isUseCommon , ushort commNum)
	{
		uint id  = DBManager.GetDBCardChip().GetChipIDByCardID(cardid);
		SetChipCardNum(id, chipNum);
		if(isUseCommon)
		{
			SetCommChipCardNum((byte)m_chipCardDic[id].uType, commNum);
		}
        LevelRewardWnd.Instance.ImitateCard(cardid);
        if (OnChange != null)
            OnChange(true);
	}

    public bool IsEnable(DBCardChipData data , bool withComm = true)
    {
        int commNum = 0;
        // Stays -1 when the player has no such chip. That makes RequiredNum 0 still pass without
        // common chips, and is counted as zero with common chips.
        int ownedNum = -1;
        uint id = data.ID;
        RoleChipData cardChipData = new RoleChipData();
        if (withComm)
        {
            // Common chips are looked up by the card's rank, the same value SetChipCardNum stores
            // as uType.
            commNum = (int)Instance().GetCommChipNum(data.Rank);
        }
        else
        {
            commNum = 0;
        }


        bool hasCard = Instance().TryGetChipCard(id, ref cardChipData);
        if (hasCard)
        {
            ownedNum = cardChipData.usShortNum;
        }
                
        // VersatileSupport 0 means only the card's own chips count, and commNum is ignored.
        if (data.VersatileSupport == 0)
        {
            // The uint RequiredNum and int ownedNum are compared as long, so -1 does not wrap.
            return data.RequiredNum <= ownedNum;
        }
        else
        {

            // Example: RequiredNum 10, 6 owned and 5 common chips of that rank gives 11, which
            // passes. With withComm false the total is 6, so a warning is logged and false is
            // returned.
            if (data.RequiredNum <= (commNum + (ownedNum < 0 ? 0 : ownedNum)))
            {
                return true;
            }
            Debuger.LogWarning("RequiredNum" + data.RequiredNum + "num" + ownedNum);
        }
        return false;
    }

    /// <summary>
    /// Returns true at the first entry that passes; an empty list returns false.
    /// </summary>
    public bool IsChipDataListEnable(List<DBCardChipData >list , bool withComm = true)
    {
        for(int i=0;i<list.Count;i++)
        {
            if(IsEnable(list[i], withComm))
            {
                return true;
            }
        }
        return false;
    }



    public delegate void BoolDelegate(bool status);
}
