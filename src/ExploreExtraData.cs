/*
 * Caches the stage reward state of each explore dungeon under its explore ID in a shared
 * singleton, and has the explore window recheck its reward display when a state changes.
 */
using System.Collections.Generic;

//副本额外数据
public class ExploreExtraData
{
    //--------------------------------------------------------------
    #region 单实例

    private static ExploreExtraData m_Instance;

    private ExploreExtraData()
    {
        if (m_Instance != null)
            return;
        m_Instance = this;
    }

    public static ExploreExtraData Instance()
    {
        if (m_Instance == null)
            new ExploreExtraData();
        return m_Instance;
    }

    #endregion


    #region 副本的阶段奖励状态
    Dictionary<int, ExploreStepStateData> m_dicExploreStepStates = new Dictionary<int, ExploreStepStateData>();
    /// <summary>
    /// A later update for the same ID replaces the earlier state. The explore window is told to
    /// recheck its rewards only when it exists and is open.
    /// </summary>
    public void UpdateExploreStepState(int exploreId, ExploreStepStateData data)
    {
        m_dicExploreStepStates[exploreId] = data;

        if (ExploreWnd.Instance != null && ExploreWnd.Instance.IsOpen())
            ExploreWnd.Instance.CheckStepRewardState();
    }

    /// <summary>
    /// Returns the type's default value (null for a class) when no state has been stored for that
    /// ID.
    /// </summary>
    public ExploreStepStateData GetExploreStepStateByExploreId(int exploreId)
    {
        ExploreStepStateData data;
        m_dicExploreStepStates.TryGetValue(exploreId, out data);
        return data;
    }
    #endregion
}
