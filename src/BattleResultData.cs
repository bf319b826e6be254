/*
 * Keeps one shared record of the most recent battle's outcome, which battle-end scripts read back
 * through getters after a battle ends. Each battle type has its own setter that records the fight
 * type and the win flag, and may also store the server reply, reward amounts or lost cards. Guild
 * boss and dreamland results take the win flag from a field in the server reply. The dreamland
 * setter also converts lost cards to database IDs and passes them to DreamLandData. It adds the
 * gold and dreamland coin amounts to both BaseRewardList and the award list the caller passes in.
 */
using System.Collections.Generic;

//用于各种战斗结束脚本读取战斗结果 结束奖励List<DBRewardRuleItemData>
public class BattleResultData
{
    //--------------------------------------------------------------
    #region 单实例

    private static BattleResultData m_Instance;

    /// <summary>
    /// The private constructor stores only the first instance in m_Instance, and Instance() creates
    /// it on first use, so every caller shares one object for the whole run.
    /// </summary>
    private BattleResultData()
    {
        if (m_Instance != null)
            return;
        m_Instance = this;
    }

    public static BattleResultData Instance()
    {
        if (m_Instance == null)
            new BattleResultData();
        return m_Instance;
    }

    #endregion

    //--------------------------------------------------------------
    #region 属性
    
    private enGameFightType mBattleType = enGameFightType.GAME_FIGHT_TYPE_PVP;

    /// <summary>
    /// One reward line: type chooses the currency or item and num is its amount;
    /// SetDreamlandBattleResult fills only type and num, which leaves id at 0.
    /// </summary>
    public struct RewardItem
    {
        public RewardType type;
        public int num;
        public int id;
    }

    /// <summary>
    /// Nothing in this class fills or clears CardList or ChipList; the getters return the same list
    /// objects, so a change made by one caller is seen by every reader.
    /// </summary>
    private List<int> cardList = new List<int>();
    public List<int> CardList { get { return cardList; } }

    private List<int> chipList = new List<int>();
    public List<int> ChipList { get { return chipList; } }

    /// <summary>
    /// Only SetDreamlandBattleResult appends to this list and nothing here clears it, so entries
    /// from earlier battles stay until a caller clears the returned list.
    /// </summary>
    private List<RewardItem> baseRewardList = new List<RewardItem>();
    public List<RewardItem> BaseRewardList { get { return baseRewardList; } }


    /// <summary>
    /// Gold through VipExtraExploit are written together only by SetPVMResult; the other setters
    /// leave the values from an earlier battle in place.
    /// </summary>
    private uint m_Gold;
    public uint Gold
    {
        get { return m_Gold; }
        set { m_Gold = value; }
    }
    private uint m_Exp;
    public uint Exp
    {
        get { return m_Exp; }
        set { m_Exp = value; }
    }
    private uint m_Exploit;
    public uint Exploit
    {
        get { return m_Exploit; }
        set { m_Exploit = value; }
    }

    private uint m_ExtraGold;
    public uint ExtraGold
    {
        get { return m_ExtraGold; }
        set { m_ExtraGold = value; }
    }
    private uint m_ExtraExp;
    public uint ExtraExp
    {
        get { return m_ExtraExp; }
        set { m_ExtraExp = value; }
    }
    private uint m_ExtraExploit;
    public uint ExtraExploit
    {
        get { return m_ExtraExploit; }
        set { m_ExtraExploit = value; }
    }
    private uint m_VipExtraExploit;
    public uint VipExtraExploit
    {
        get { return m_VipExtraExploit; }
        set { m_VipExtraExploit = value; }
    }

    /// <summary>
    /// Read-only to callers; only SetGuildBossBattleResult assigns it.
    /// </summary>
    GSAckATKGuildBossMsg guildBossBattleResult;
    public GSAckATKGuildBossMsg GuildBossBattleResult
    {
        get
        {
            return guildBossBattleResult;
        }
    }

    AckDreamlandATKBossMsg dreamlandBattleResult;
    public AckDreamlandATKBossMsg DreamlandBattleResult
    {
        get
        {
            return this.dreamlandBattleResult;
        }
    }

    // 梦境战斗中阵亡于此战斗的卡牌。
    uint[] dreamlandDeadCardsInThisBattle;
    public uint[] DreamlandDeadCardsInThisBattle
    {
        get
        {
            return this.dreamlandDeadCardsInThisBattle;
        }
    }

    /// <summary>
    /// Starts at 0 and changes only through SetPveExpScale.
    /// </summary>
    private int m_expScale;
    public int ExpScale { get { return m_expScale; } }

    /// <summary>
    /// Null until SetPveAwardList or SetDreamlandBattleResult assigns it.
    /// </summary>
    private List<DBRewardRuleItemData> pveAwardList;
    public List<DBRewardRuleItemData> PveAwardList { get { return pveAwardList; } }

    #endregion

    //--------------------------------------------------------------

    #region 公共方法

    /// <summary>
    /// pve结果,速攻以外战斗
    /// </summary>
    public void SetBattleResult(enGameFightType battleType, bool bWin)
    {
        // Only the fight type and win flag change here; rewards and replies from an earlier battle
        // stay in place.
        mBattleType = battleType;
        mbWin = bWin;
    }
    public void SetPveExpScale(int expScale)
    {
        this.m_expScale = expScale;
    }

    public void SetPveAwardList(List<DBRewardRuleItemData> newAwards)
    {
        // The old list is emptied before it is replaced, so any caller still holding the previous
        // list sees it become empty.
        if (pveAwardList != null)
        {
            pveAwardList.Clear();
        }
        pveAwardList = newAwards;
    }

    /// <summary>
    /// pvm结果
    /// </summary>
    public void SetPVMResult(bool bWin, uint gold, uint exp, uint exploit, uint extraGold, uint extraExp, uint extraExploit, uint vipExploit)
    {
        // Every PVM result is recorded as the world boss fight type, whatever fight sent it.
        mBattleType = enGameFightType.GAME_FIGHT_TYPE_WORLDBOSS;
        mbWin = bWin;
        m_Gold = gold;
        m_Exp = exp;
        m_Exploit = exploit;

        m_ExtraGold = extraGold;
        m_ExtraExp = extraExp;
        m_ExtraExploit = extraExploit;
        m_VipExtraExploit = vipExploit;

        Debuger.Log("Set result:" + gold + "," + exp + "," + exploit);
        Debuger.Log("Set result:" + extraGold + "," + extraExp + "," + extraExploit);
    }

    /// <summary>
    /// 保存公会BOSS的战斗结果。
    /// </summary>
    public void SetGuildBossBattleResult(GSAckATKGuildBossMsg result)
    {
        mBattleType = enGameFightType.GAME_FIGHT_TYPE_GUILDBOSS;
        
        // Only a m_winFlag of exactly 2 counts as a win; every other value is a loss.
        mbWin = 2 == result.m_winFlag ;
        this.guildBossBattleResult = result;

    }
    public void SetDreamlandBattleResult(AckDreamlandATKBossMsg result, ulong[] deadman, List<DBRewardRuleItemData> rewardList)
    {
        // 计算阵亡卡牌
        uint[] deadCards = new uint[deadman.Length];
        // Each unique ID in deadman fills the same index in deadCards, so the array length always
        // equals deadman.Length. An ID that CardData cannot resolve is only logged and leaves 0 in
        // its slot. A null deadman throws at the Length read.
        for (int i = 0; i < deadman.Length; i++)
        {
            var dmg = CardData.Instance().GetCardByUniqueID(deadman[i]);
            if (dmg != null)
            {
                deadCards[i] = (uint)dmg.DBData.ID;
            }
            else
            {
                Debuger.Log("Card data missing , uuid : " + deadman[i]);
            }
        }

        // 保存梦境阵亡卡牌
        DreamLandData.Instance().AddTeamMemberDead(deadCards);

        // Gold and dreamland coin are each added twice: as a RewardItem in BaseRewardList, and as
        // a DBRewardRuleItemData whose only parameter is the amount, appended to the caller's
        // rewardList. A zero amount adds nothing. For example, gold 150 with DLCoin 0 adds one
        // gold entry to each list.
        if (result.gold > 0)
        {
            Instance().BaseRewardList.Add(new RewardItem()
            {
                type = RewardType.AT_GOLD,
                num = (int)result.gold
            });

            DBRewardRuleItemData goldData = new DBRewardRuleItemData();
            goldData.type = (int)RewardType.AT_GOLD;
            goldData.paramList.Add((int)result.gold);
            rewardList.Add(goldData);
        }
        if (result.DLCoin > 0)
        {
            Instance().BaseRewardList.Add(new RewardItem()
            {
                type = RewardType.AT_DLCOIN,
                num = (int)result.DLCoin
            });

            DBRewardRuleItemData dlCoinData = new DBRewardRuleItemData();
            dlCoinData.type = (int)RewardType.AT_DLCOIN;
            dlCoinData.paramList.Add((int)result.DLCoin);
            rewardList.Add(dlCoinData);
        }

        // Only a fightResult of 2 counts as a win. rewardList is kept by reference, so the
        // caller's list, including the gold and coin entries appended above, becomes PveAwardList.
        this.mbWin = 2 == result.fightResult;
        this.pveAwardList = rewardList;
        this.dreamlandBattleResult = result;
        this.dreamlandDeadCardsInThisBattle = deadCards;
    }

    #endregion

    #region 战斗结果

    //查询最后一次战斗类型
    public enGameFightType GetLastBattleType()
    {
        return mBattleType;
    }

    //查询最后一次战斗胜利与否
    private bool mbWin = false;
    /// <summary>
    /// Returns false until a setter records a battle.
    /// </summary>
    public bool IsLastBattleWin()
    {
        return mbWin;
    }

    #endregion
}
