
/// <summary>
/// Lazily created singleton tracking trial-tower progress, with records looked up in
/// DBManager.GetDBTower() by id. SetBestRecord derives the reachable level and the post-sweep
/// position. With no next level, both become the top of the best record's tower. Otherwise
/// reachable is the first level of the next level's tower and the sweep position is the top of the
/// tower before it. So a best level whose next lies in tower 3 gives tower 3's first level and
/// tower 2's top. An unknown best id clears only reachableLevel. SetCurrentRecord falls back to the
/// first level for an unknown id and must run before IsCanSweep, which reads currentTowerRecord.ID.
/// </summary>
public class TowerData
{
    #region Private Fields
    private static TowerData m_Instance;

    private TowerLevelData bestTowerRecord;
    private TowerLevelData reachableLevel;
    private TowerLevelData positionAfterSweep;
    private TowerLevelData currentTowerRecord;
    private TowerLevelData nextTowerLevelRecord;

    // 参加战斗的队伍
    private LevelDBData currentTowerTeamData;

    //复活次数
    private uint reliveCount;

    //是否正在爬塔
    private bool isClimbingTower;

    //复活购买次数
    private uint reliveBuyCount;

    private bool isReadyForBattle;

    private bool isQuitFromTower;

    #endregion

    #region Constructors

    private TowerData()
    {
        if (m_Instance != null)
        {
            return;
        }
        m_Instance = this;
    }


    public static TowerData Instance()
    {
        if (m_Instance == null)
        {
            new TowerData();
        }
        return m_Instance;
    }
    #endregion

    #region Properties

    /// <summary>
    /// 获取试炼塔 爬塔 最好的记录
    /// </summary>
    /// <value>The best record.</value>
    public TowerLevelData BestTowerRecord
    {
        get { return bestTowerRecord; }
    }


    /// <summary>
    /// 可以爬到的位置
    /// </summary>
    /// <value>The reachable level.</value>
    public TowerLevelData ReachableLevel
    {
        get { return reachableLevel; }
    }

    /// <summary>
    /// 扫荡后最高爬塔位置
    /// </summary>
    public TowerLevelData PositionAfterSweep
    {
        get { return positionAfterSweep; }
    }

    /// <summary>
    /// 爬塔当前选中记录
    /// </summary>
    /// <value>The current tower level.</value>
    public TowerLevelData CurrentTowerRecord
    {
        get { return currentTowerRecord; }
    }

    /// <summary>
    /// 当前关卡的下一关卡
    /// </summary>
    public TowerLevelData NextTowerLevelRecord
    {
        get { return nextTowerLevelRecord; }
    }

    /// <summary>
    /// 当前参加爬塔的队伍 
    /// </summary>
    public LevelDBData CurrentTowerTeamData
    {
        get { return currentTowerTeamData; }
        set { currentTowerTeamData = value; }
    }

    /// <summary>
    /// 剩余的复活次数
    /// </summary>
    public uint ReliveCount
    {
        get { return reliveCount; }
        set { reliveCount = value; }
    }

    /// <summary>
    /// 复活购买次数
    /// </summary>
    public uint ReliveBuyCount
    {
        get { return reliveBuyCount; }
        set { reliveBuyCount = value; }
    }

    /// <summary>
    /// 是否正在爬塔
    /// </summary>
    public bool IsClimbingTower
    {
        get { return isClimbingTower; }
        set { isClimbingTower = value; }
    }

    /// <summary>
    /// 是否准备战斗
    /// </summary>
    public bool IsReadyForBattle
    {
        get { return isReadyForBattle; }
        set { isReadyForBattle = value; }
    }
    /// <summary>
    /// 是否是退出塔并且扫荡结束
    /// </summary>
    public bool IsQuitFromTower
    {
        get { return isQuitFromTower; }
        set { isQuitFromTower = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// 设置最好记录
    /// </summary>
    /// <param name="bestRecordId">Best record identifier.</param>
    public void SetBestRecord(uint bestRecordId)
    {
        bestTowerRecord = DBManager.GetDBTower().GetTowerLevelDataByID((int)bestRecordId);

        // 没有历史爬塔记录
        if (bestTowerRecord == null)
        {
            reachableLevel = null;
        }
        else
        {
            TowerLevelData nextLevelData = DBManager.GetDBTower().GetTowerLevelDataByID(bestTowerRecord.NextLevel);

            // 不存在下一关卡
            if (nextLevelData == null)
            {
                nextLevelData = bestTowerRecord;
                reachableLevel = DBManager.GetDBTower().GetTopOfTowerDataByTowerId(nextLevelData.TowerID);
                positionAfterSweep = reachableLevel;
            }
            else
            {
                reachableLevel = DBManager.GetDBTower().GetFirstTowerLevelDataByTowerId(nextLevelData.TowerID);
                positionAfterSweep = DBManager.GetDBTower().GetTopOfTowerDataByTowerId(nextLevelData.TowerID - 1);
            }
        }

    }

    /// <summary>
    /// 设置当前爬塔位置
    /// </summary>
    /// <param name="currentLevelId">Current level identifier.</param>
    public void SetCurrentRecord(uint currentLevelId)
    {
        currentTowerRecord = DBManager.GetDBTower().GetTowerLevelDataByID((int)currentLevelId);

        if (currentTowerRecord == null)
        {
            currentTowerRecord = DBManager.GetDBTower().GetFirstTowerLevelData();
            nextTowerLevelRecord = currentTowerRecord;
        }
        else
        {
            nextTowerLevelRecord = DBManager.GetDBTower().GetTowerLevelDataByID(currentTowerRecord.NextLevel);
        }
    }

    /// <summary>
    /// 判断塔是否已爬过
    /// </summary>
    /// <returns>The today climbed.</returns>
    public bool IsTodayClimbed() {
        return false;
    }

    /// <summary>
    /// 是否存在可以扫荡的节点
    /// </summary>
    /// <returns><c>true</c> if this instance is can sweep; otherwise, <c>false</c>.</returns>
    public bool IsCanSweep()
    {
        if (bestTowerRecord != null && bestTowerRecord.TowerID > 0 && reachableLevel != null && positionAfterSweep != null && currentTowerRecord.ID < positionAfterSweep.ID)
            return true;
        else
            return false;
    }

    #endregion

}
