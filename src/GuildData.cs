/*
 * Holds the player's guild membership and guild boss activity as one shared singleton, mostly as
 * plain fields copied from server messages. Several setters write into the stored guild detail
 * message (MyGuildInfo), so they change whatever message was assigned last. The number of boss
 * rewards ready to claim is cached: setting DamageToGuildBoss or calling
 * SetRecalculateAvailableBossRewardCount resets it to -1. GetAvailableBossRewardCount then
 * recounts it against the guild reward table. Changing the apply count also refreshes the guild
 * list window when that window is open.
 */
using System.Collections.Generic;

//角色的公会信息
public class GuildData
{
    //--------------------------------------------------------------
    #region 单实例

    private static GuildData m_Instance;

    private GuildData()
    {
        if (m_Instance != null)
            return;
        m_Instance = this;
    }

    public static GuildData Instance()
    {
        if (m_Instance == null)
            new GuildData();
        return m_Instance;
    }

    #endregion

    //--------------------------------------------------------------

    #region 属性

    //用户所在的公会Id
    //0:没有工会
    private uint myGuildId;
    public uint MyGuildId
    {
        get
        {
            return myGuildId;
        }
        set
        {
            myGuildId = value;
        }
    }
    //是否有公会
    public bool IsGuildMember
    {
        get
        {
            // A guild ID of 0 means no guild, so this is false until a nonzero ID is set, and
            // false again after Clear.
            return myGuildId != 0;
        }
    }

    //从服务器返回的详细公会信息消息
    private GSAckGetGuildDetailMsg myGuildInfo;
    public GSAckGetGuildDetailMsg MyGuildInfo
    {
        set
        {
            myGuildInfo = value;
        }
        get
        {
            return myGuildInfo;
        }
    }

    //----------------------------------
    // 公会活动：打魔宠
    //----------------------------------

    private GSAckGuildMonster[] guildBossInfo = new GSAckGuildMonster[12];
    /// <summary>
    /// Starts with 12 slots; the setter swaps in the whole array, after which the two HP totals
    /// loop over the new array's length.
    /// </summary>
    public GSAckGuildMonster[] GuildBossInfo
    {
        get
        {
            return guildBossInfo;
        }
        set
        {
            guildBossInfo = value;
        }
    }

    /// <summary>
    /// 公会所有魔宠当前总血量。
    /// </summary>
    public uint GuildMonsterCurrentHp
    {
        get
        {
            uint guildMonsterCurrentHp = 0;
            // Sums m_HP over every slot. For example, three slots at 100, 0 and 50 give 150.
            for (int i = 0; i < this.guildBossInfo.Length; i++)
            {
                guildMonsterCurrentHp += this.guildBossInfo[i].m_HP;
            }
            return guildMonsterCurrentHp;
        }
    }

    /// <summary>
    /// 公会所有魔宠的总满血量。
    /// </summary>
    public uint GuildMonsterTotalHp
    {
        get
        {
            uint guildMonsterHp = 0;
            for (int i = 0; i < this.guildBossInfo.Length; i++)
            {
                // Uses the same loop over the same array as GuildMonsterCurrentHp, but sums
                // m_maxHP, so the two totals always cover the same slots.
                guildMonsterHp += this.guildBossInfo[i].m_maxHP;
            }
            return guildMonsterHp;
        }
    }

    //当前 攻击boss id
    private uint currentGuildBossId;
    public uint CurrentGuildBossId
    {
        get
        {
            return currentGuildBossId;
        }
        set
        {
            currentGuildBossId = value;
            // Also copies the ID into the guild detail's m_progress, so the two values stay the
            // same.
            myGuildInfo.m_progress = value;
        }
    }
    //玩家打魔宠造成的伤害（只记录当前魔宠的伤害）
    private uint damageToGuildBoss;
    public uint DamageToGuildBoss
    {
        set
        {
            damageToGuildBoss = value;
            // A new damage value can change which rewards the player qualifies for, so the cached
            // count is reset here.
            SetRecalculateAvailableBossRewardCount();
        }
        get
        {
            return damageToGuildBoss;
        }
    }

    // 已完成排序的已经获取的魔宠奖励。
    private List<uint> fetchedGuildBossReward = new List<uint>();

    /// <summary>
    /// Returned by reference: callers add claimed reward IDs to this list, and
    /// IsGuildBossRewardFetched looks them up with Contains.
    /// </summary>
    public List<uint> FetchedGuildBossReward
    {
        get { return this.fetchedGuildBossReward; }
    }

    //玩家击杀公会魔宠的排名
    private uint guildBossAtkRank;
    public uint GuildBossAtkRank
    {
        get
        {
            return guildBossAtkRank;
        }
        set
        {
            guildBossAtkRank = value;
        }
    }

    //玩家每天攻击魔宠的次数
    private uint currentRemainAtkBossCount;
    public uint CurrentRemainAtkBossCount
    {
        get
        {
            return currentRemainAtkBossCount;
        }
        set
        {
            currentRemainAtkBossCount = value;
        }
    }

    //----------------------------------
    // 公会信息
    //----------------------------------
    //公会币，打魔宠活动的货币
    private uint guildCoin;
    public uint GuildCoin
    {
        get
        {
            return guildCoin;
        }
        set
        {
            guildCoin = value;
        }
    }
    //用户当前非长老模式申请 的公会列表数
    private byte currentApplyGuildCount;
    public byte CurrentApplyGuildCount
    {
        get
        {
            return currentApplyGuildCount;
        }
        set
        {
            currentApplyGuildCount = value;
            // Refreshes the apply count in GuildListWnd only when that window exists and is open.
            if (GuildListWnd.Instance != null && GuildListWnd.Instance.IsOpen())
            {
                GuildListWnd.Instance.SetApplyNum();
            }
        }
    }

    //玩家在公会中的贡献值
    private uint myGuildContribution;
    public uint MyGuildContribution
    {
        get
        {
            return myGuildContribution;
        }
        set
        {
            myGuildContribution = value;
        }
    }

    //玩家在公会中的职位 EGuildMemberTitle
    private byte myGuildTitle;
    public byte MyGuildTitle
    {
        get
        {
            return myGuildTitle;
        }
        set
        {
            myGuildTitle = value;
        }
    }

    //玩家加入公会的时间
    private uint joinTime;
    public uint JoinTime
    {
        get
        {
            return joinTime;
        }
        set
        {
            joinTime = value;
        }
    }

    //购买的玩家攻击魔宠的次数
    private uint buyAtkGuildBossCount;
    public uint BuyAtkGuildBossCount
    {
        get
        {
            return this.buyAtkGuildBossCount;
        }
        set
        {
            this.buyAtkGuildBossCount = value;
        }
    }
    
    //----------------------------------
    // 公会捐献

    //玩家在本周期内捐献次数 enumGuild_Donate_Count
     byte[] donateCount = new byte[3];
    /// <summary>
    /// Holds one count per donate type, stored at the type number minus one; IsDonated reads it.
    /// </summary>
    public byte[] DonateCount
    {
        get
        {
            return this.donateCount;
        }
        set
        {
            this.donateCount = value;
        }
    }


    //公会升级限制规则（服务器数据）
    public uint FoundGuildLevelLimitFromServer { get; set; }

    public bool IsDonated(int donateType)
    {
        // donateType is 1-based: with the default 3-slot array, types 1 to 3 read indexes 0 to 2,
        // and type 0 or a type above the array length throws IndexOutOfRangeException.
        return donateCount[donateType - 1] > 0 ; 
    }

    #endregion

    //--------------------------------------------------------------
    #region 魔宠掉落与奖励
    
    // 打魔宠掉落物排行。
    private List<GSAckViewGuildBossWeekDropRowMsg> bossWeeklyDropList = new List<GSAckViewGuildBossWeekDropRowMsg>();

    public List<GSAckViewGuildBossWeekDropRowMsg> BossWeeklyDropList
    {
        get { return bossWeeklyDropList; }
        set { this.bossWeeklyDropList = value; }
    }

    //用户上周公会BOSS的排名，用于获取排名奖励。
    private uint lastWeekGuildBossRank;
    public uint LastWeekGuildBossRank
    {
        get { return lastWeekGuildBossRank; }
        set { lastWeekGuildBossRank = value; }
    }

    /// <summary>
    /// Last week's boss rank award state; 1 is fetched, as IsLastGuildBossRankAwardFetched reads it.
    /// </summary>
    public enum eFetchStatus
    {
        Fetched = 1,
    }

    //用户的上周公会BOSS排名奖励的发送状态
    private uint lastWeekGuildBossRankAwardFetchStatus;
    public uint LastWeekGuildBossRankAwardFetchStatus
    {
        get { return lastWeekGuildBossRankAwardFetchStatus; }
        set { lastWeekGuildBossRankAwardFetchStatus = value; }
    }

    public bool IsLastGuildBossRankAwardFetched
    {
        get
        {
            // Only a status of 1, the value of eFetchStatus.Fetched, counts as fetched; every
            // other value counts as not fetched.
            return 1 == this.lastWeekGuildBossRankAwardFetchStatus;
        }
    }

    // 是否接收过该领奖项目。
    public bool IsGuildBossRewardFetched(uint rewardId)
    {
        return this.fetchedGuildBossReward.Contains(rewardId);
    }

    #endregion

    //--------------------------------------------------------------

    #region 公共方法

    //点击领取魔宠奖励之后置为-1
    public void SetRecalculateAvailableBossRewardCount()
    {
        // -1 is the marker that makes GetAvailableBossRewardCount count again on its next call.
        availableGuildBossRewardCount = -1;
    }

    //公会魔宠奖励预先判断
    int availableGuildBossRewardCount = -1;
    public int GetAvailableBossRewardCount()
    {
        // A reward counts when DamageToGuildBoss is at least its Damage threshold and its ID is
        // not in FetchedGuildBossReward. Example: damage 5000 and thresholds 1000, 3000 and 8000,
        // with the 1000 reward already claimed, give 1. The result stays cached until the next
        // reset, so adding to FetchedGuildBossReward by itself does not change it.
        if (availableGuildBossRewardCount == -1)
        {
            bool isMetMissionTarget;
            bool isGot;
            // The count is set to zero before the loop so the delegate can add to it. A result of
            // 0 is therefore also cached, and later calls skip the recount.
            availableGuildBossRewardCount = 0;
            DBManager.GetDBGuild().EnumerateGuildDemonRewardInfo(delegate(int id, GuildDemonRewardData data)
            {
                isMetMissionTarget = DamageToGuildBoss >= data.Damage;
                isGot = IsGuildBossRewardFetched((uint)data.ID);
                if (isMetMissionTarget && !isGot)
                {
                    availableGuildBossRewardCount++;
                }
            });
        }
        return availableGuildBossRewardCount;
    }

    //设置============
    //设置公会的经验
    public void SetGuildExp(uint exp)
    {
        myGuildInfo.m_exp = exp;
    }
    //设置公会等级
    public void SetGuildLevel(byte level)
    {
        myGuildInfo.m_level = level;
    }
    //设置公会人数
    public void SetGuildMemberCount(ushort memberCount)
    {
        myGuildInfo.m_currentMemberCount = memberCount;
    }
    //设置当前最大的申请列表
    public void SetGuildMaxApplyCount(uint maxApplyCount)
    {
        // The uint is cut to ushort; in the default unchecked context only the low 16 bits are
        // kept, so values above 65535 wrap around.
        myGuildInfo.m_maxApplyUserCount = (ushort)maxApplyCount;
    }
    //设置营地的人数上限
    public void SetGuildMaxMemberCount(uint maxMemberCount)
    {
        myGuildInfo.m_maxMemberCount = (ushort)maxMemberCount;
    }
    //设置公会升级所需要的公会经验
    public void SetGuildLevelUpNeedExp(uint guildLvUpExp)
    {
        myGuildInfo.m_upExp = guildLvUpExp;
    }

    public void Clear()
    {
        // Only the guild ID and apply count are reset; guild details, boss data, coins and reward
        // state keep their values.
        myGuildId = 0;
        currentApplyGuildCount = 0;
    }
    #endregion
}
