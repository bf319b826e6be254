/*
 * Keeps the client-side state of dream land mode in a lazily created singleton. This covers relive
 * counters, whether the player is inside, the event state, a six-slot team of card unique IDs, and
 * three teams of six boss records. It also holds an array of dead card DBIDs and per-card revive
 * records. A value of 0 marks an empty slot in both the team and the dead arrays, and most lookups
 * skip those slots. Team members are resolved to Pet objects through CardData. The team score
 * comes from passing the occupied slots, keyed by position, to the rank DB.
 */
using UnityEngine;
using System.Collections.Generic;
public class DreamLandData
{
    private static DreamLandData m_Instance;

    private uint reliveCount;
    private uint reliveBuyCount;

    /// <summary>
    /// Only the first instance registers itself; Instance calls this constructor and then returns
    /// m_Instance.
    /// </summary>
    DreamLandData()
    {
        if (m_Instance != null)
            return;
        m_Instance = this;
    }

    public static DreamLandData Instance()
    {
        if (m_Instance == null)
            new DreamLandData();
        return m_Instance;
    }

    /// <summary>
    /// 当前免费重启次数
    /// </summary>
    public uint ReliveCount
    {
        set { reliveCount = value; }
        get { return reliveCount; }
    }

    /// <summary>
    /// 当前重置次数
    /// </summary>
    public uint ReliveBuyCount
    {
        set { reliveBuyCount = value; }
        get { return reliveBuyCount; }
    }

    //玩家是否在梦境中
    private bool isInDreamLand;

    //玩家梦境事件状态
    private int eventState;

    //玩家是否是中途退出的梦境（断线）
    private bool isQuitFromDreamLand;

    public AckDreamlandInfo DreamlandInfo;

    /// <summary>
    /// 对应玩家出战的卡牌列表——其实可以直接用，先这样吧
    /// </summary>
    private ulong[] dreamlandTeam = new ulong[6];

    //各个队伍中的敌人的信息
    private GSAckDreamlandBoss[][] bossInfoArray =
    {
        new GSAckDreamlandBoss[6],
        new GSAckDreamlandBoss[6],
        new GSAckDreamlandBoss[6],
    };

    /// <summary>
    /// Starts with six zero entries, but SetTeamMemberDead replaces the array and AddTeamMemberDead
    /// grows it, so its length is not fixed at six.
    /// </summary>
    private uint[] dreamlandTeamDead = new uint[6];

    private Dictionary<uint, AckDreamlandReviveCardInfo> m_DicReviveInfo =
        new Dictionary<uint, AckDreamlandReviveCardInfo>();

    private List<DBRewardRuleItemData> boxRewardList = new List<DBRewardRuleItemData>();



    public bool IsInDreamLand
    {
        set { isInDreamLand = value; }
        get { return isInDreamLand; }
    }

    public int EventState
    {
        set { eventState = value; }
        get { return eventState; }
    }

    /// <summary>
    /// Shares eventState with EventState. Setting true stores 1 and false stores 0, and any other
    /// stored value reads as false.
    /// </summary>
    public bool IsReadyForBattle
    {
        set { eventState = (true == value) ? 1 : 0; }
        get { return 1 == eventState; }
    }

    public bool IsQuitFromDreamLand
    {
        get { return isQuitFromDreamLand; }
        set { isQuitFromDreamLand = value; }
    }

    public GSAckDreamlandBoss[][] BossInfoArray
    {
        get
        {
            return bossInfoArray;
        }
        set
        {
            bossInfoArray = value;
        }
    }

    public List<DBRewardRuleItemData> BoxRewardList
    {
        get { return boxRewardList; }
    }

    /// <summary>
    /// Indexes are not checked. With the default array, row must be 0 to 2 and col 0 to 5, or the
    /// indexing throws.
    /// </summary>
    public void SetBossInfo(int row, int col, GSAckDreamlandBoss bossInfo)
    {
        bossInfoArray[row][col] = bossInfo;

        Debuger.Log(string.Format("Pos[{0}][{1}] set card : {2}, level : {3}, is alive: {4}, hp:{5} atk:{6}",
                     row, col, bossInfo.m_cardDBID, bossInfo.m_level, bossInfo.m_isLive,
                    bossInfo.m_HP, bossInfo.m_ATK));
    }

    public GSAckDreamlandBoss[] GetBossInfo(int teamIndex)
    {
        return bossInfoArray[teamIndex];
    }

    public void SetBossDead(int teamIndex, int pos, bool isDead)
    {
        // true stores 0 in m_isLive and false stores 1, the inverse of the flag passed in.
        bossInfoArray[teamIndex][pos].m_isLive = (isDead == true) ? 0u : 1u;
    }

    /// <summary>
    /// Sums m_fightScore over every entry of the chosen team, casting each value to int.
    /// </summary>
    public int GetBossGroupScore(int teamIndex)
    {
        GSAckDreamlandBoss[] bosses = GetBossInfo(teamIndex);
        int score = 0;
        for (int i = 0; i < bosses.Length; i++)
            score += (int)bosses[i].m_fightScore;
        return score;
    }

    public void SetTeamMember(int index, ulong uuid)
    {
        dreamlandTeam[index] = uuid;
    }

    /// <summary>
    /// Returns the first slot from 0 to 5 that holds uuid, or -1 if none does. Passing 0 matches
    /// the first empty slot.
    /// </summary>
    public int GetPetDreamlandPos(ulong uuid)
    {
        for (int i = 0; i < dreamlandTeam.Length; i++)
        {
            if (uuid == dreamlandTeam[i])
                return i;
        }
        return -1;
    }

    public bool IsInDreamlandTeam(ulong uuid)
    {
        for (int i = 0; i < dreamlandTeam.Length; i++)
        {
            if (uuid == dreamlandTeam[i])
                return true;
        }
        return false;
    }

    public bool IsDreamlandTeamEmpty()
    {
        for (int i = 0; i < dreamlandTeam.Length; i++)
        {
            if (dreamlandTeam[i] > 0)
                return false;
        }
        return true;
    }

    public List<Pet> GetDreamlandTeamPetList()
    {
        List<Pet> teamList = new List<Pet>();
        for (int i = 0; i < dreamlandTeam.Length; i++)
        {
            // Empty slots are skipped, so list positions do not line up with team slots once a gap
            // exists.
            if(dreamlandTeam[i] > 0)
            teamList.Add(CardData.Instance().GetCardByUniqueID(dreamlandTeam[i]));
        }
        return teamList;
    }


    public int GetDreamlandTeamScore()
    {
        // Keys are slot indexes, so the rank lookup sees positions. Slots whose card CardData
        // cannot find are left out.
        Dictionary<int, ulong> teamCards = new Dictionary<int, ulong>();
        for (int i = 0; i < dreamlandTeam.Length; i++)
        {
            Pet pet = CardData.Instance().GetCardByUniqueID(dreamlandTeam[i]);
            if (pet != null)
                teamCards.Add(i, dreamlandTeam[i]);
        }
        return DBManager.GetDBRank().GetRankStringByTempList(teamCards);
    }

    public void ClearDreamlandTeam()
    {
        // Clears in place, so an array returned earlier by GetDreamlandTeamArray sees the zeros
        // too.
        for (int i = 0; i < dreamlandTeam.Length; i++)
            dreamlandTeam[i] = 0;
    }

    public ulong[] GetDreamlandTeamArray()
    {
        return dreamlandTeam;
    }

    public void SetTeamMemberDead(uint[] dbid)
    {
        dreamlandTeamDead = dbid;
    }

    public void SetTeamMemberRevive(uint dbid)
    {
        // Zeroes every matching entry instead of removing it. The array keeps its length, and
        // EnumerateDeadCards skips the zeroed slots.
        for (int i = 0; i < dreamlandTeamDead.Length; i++)
        {
            if (dreamlandTeamDead[i] == dbid)
                dreamlandTeamDead[i] = 0;
        }
    }

    public void AddTeamMemberDead(uint[] dbid)
    {
        // Example: six current entries plus two new IDs give an array of eight, with the old
        // entries first and the new ones after.
        uint[] allDead = new uint[dreamlandTeamDead.Length + dbid.Length];
        dreamlandTeamDead.CopyTo(allDead, 0);
        dbid.CopyTo(allDead, dreamlandTeamDead.Length);
        dreamlandTeamDead = allDead;
    }

    public void EnumerateDeadCards(System.Action<uint> callBack)
    {
        for (int i = 0; i < dreamlandTeamDead.Length; i++)
        {
            Debuger.Log("Enum dead : " + dreamlandTeamDead[i]);
            if (dreamlandTeamDead[i] > 0)
                callBack(dreamlandTeamDead[i]);
        }
    }

    public bool IsMemberDead(uint dbid)
    {
        for (int i = 0; i < dreamlandTeamDead.Length; i++)
        {
            if (dbid == dreamlandTeamDead[i])
                return true;
        }
        return false;
    }

    public void ClearReviveInfo()
    {
        m_DicReviveInfo.Clear();
    }

    public void SetReviveInfo(AckDreamlandReviveCardInfo info)
    {
        // Replaces any record stored under the same card DBID.
        m_DicReviveInfo[info.m_cardDBID] = info;
    }

    public void IncReviveCount(uint cardDbid, uint incNum)
    {
        AckDreamlandReviveCardInfo data;
        // An existing record has incNum added to its count; a new record starts with its count at
        // incNum. Either way the result is stored back under cardDbid.
        if (m_DicReviveInfo.TryGetValue(cardDbid, out data))
        {
            data.m_reviveCount += incNum;
        }
        else
        {
            data.m_cardDBID = cardDbid;
            data.m_reviveCount = incNum;
        }

        m_DicReviveInfo[cardDbid] = data;
    }

    public uint GetReviveCount(uint cardDbid)
    {
        AckDreamlandReviveCardInfo data;
        // A card with no record returns 0.
        if (m_DicReviveInfo.TryGetValue(cardDbid, out data))
        {
            return data.m_reviveCount; 
        }
        return 0;
    }

}
