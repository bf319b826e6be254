/*
 * Stores the role's collection progress in a lazily created singleton. It keeps named achievement
 * counters keyed by the string constants below and the highest level reached for each card ID.
 * Counter setters overwrite the stored value, while card levels can only rise. An unknown counter
 * reads as 0, an unknown card reads as -1, and ClearAll resets both.
 */
using System.Collections.Generic;


/// <summary>
/// 记录角色收藏集相关的数据
/// </summary>
public class CollectionData
{
    private static CollectionData m_Instance;

    /// <summary>
    /// Registers itself as the instance only if none exists yet, which is how Instance creates it.
    /// </summary>
    private CollectionData() 
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    #region achivement_key

    //玩家等级
    public const string PlayerLevelKey = "PlayerLevel";
    //队伍评级
    public const string TeamRankKey = "TeamRank";
    //好友数量
    public const string FriendNumKey = "FriendNum";
    //推图进度
    public const string PushMapKey = "PushMap";
    //掠夺领取普通宝箱数量
    public const string CopperBoxKey = "CopperBox";
    //掠夺领取精英宝箱数量
    public const string SilverBoxKey = "SilverBox";
    //掠夺领取精英宝箱数量
    public const string GoldBoxKey = "GoldBox";
    //普通关击杀
    public const string MonsterKillKey = "MonsterKill";
    //精英关击杀
    public const string AdvancedMonsterKillKey = "AdvancedMonsterKill";
    //普通测试
    public const string CopperEggKey = "CopperEgg";
    //精英测试
    public const string SilverEggKey = "SilverEgg";
    //鉴定测试
    public const string GoldEggKey = "GoldEgg";
    //vip等级
    public const string VIPLevelKey = "VIPLevel";
    #endregion




    public static CollectionData Instance {
        get 
        {
            if (m_Instance == null)
            {
                new CollectionData();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 设置收藏相关的数据，见Model.Achievement.cs
    /// </summary>
    /// <param name="key"></param>
    /// <param name="num"></param>
    public void SetAchievementNum(string key, int num)
    {
        //已经存在该收藏
        if (m_achievementDict.ContainsKey(key))
            m_achievementDict[key] = num;
        //当前记录该收藏的数据
        else
            m_achievementDict.Add(key, num);
    }

    /// <summary>
    /// 获取收藏的数据
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public int GetAchievementNum(string key)
    {
        // TryGetValue sets num to 0 when the key is missing, so an unset counter and one stored as
        // 0 read the same.
        int num;
        m_achievementDict.TryGetValue(key, out num);
        return num;
    }

    /// <summary>
    /// Any string is accepted as a key, so a misspelled key becomes a separate counter and the
    /// correct key still reads 0.
    /// </summary>
    private Dictionary<string, int> m_achievementDict = new Dictionary<string, int>();

    #region playercard
    /// <summary>
    /// 设置角色获得的卡牌信息
    /// </summary>
    /// <param name="cardId"></param>
    /// <param name="cardLevel"></param>
    public void SetPlayerCard(uint cardId, int cardLevel)
    {
        // Keeps the highest level seen: storing 3 and then 2 leaves 3, while 3 and then 4 gives 4.
        if (m_playerCardSetDict.ContainsKey(cardId))
        {
            if (cardLevel > m_playerCardSetDict[cardId])
            {
                m_playerCardSetDict[cardId] = cardLevel;
            }
        }
        else
        {
            m_playerCardSetDict.Add(cardId, cardLevel);
        }
    }

    /// <summary>
    /// 获取角色得到的卡牌等级
    /// </summary>
    /// <param name="cardId"></param>
    /// <returns>当前角色得到的当前卡牌的最高等级，1-5阶评级
    /// 返回-1表示没有获得该卡牌</returns>
    public int GetPlayerCardLevel(uint cardId)
    {
        // -1 means the card has never been recorded; stored levels are returned as given.
        if (m_playerCardSetDict.ContainsKey(cardId))
            return m_playerCardSetDict[cardId];
        else
            return -1;
    }
    #endregion



    /// <summary>
    /// 角色当前获得的卡牌数据
    /// key ->卡ID  
    /// Value -> 卡牌拥有的最高等级
    /// </summary>
    private Dictionary<uint, int> m_playerCardSetDict = new Dictionary<uint, int>();


    /// <summary>
    /// Clears both dictionaries; the singleton itself stays and keeps being reused.
    /// </summary>
    public void ClearAll()
    {
        m_achievementDict.Clear();
        m_playerCardSetDict.Clear();
    }
}
