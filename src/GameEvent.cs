public class GameEvent
{
    // Ids of the battle events sent to a pet (MLEvent.m_iEventID), beside PetEvent and the raw
    // ids 102 and 103 that SquaresComp and Skill send.
    public const int GE_BATTLE_BY_HIT = 104;
    public const int GE_BATTLE_PET_SKILL_FINISH = 105;

    private static GameEvent m_Instance;

    /// <summary>
    /// Extra construction keeps the first instance and only logs.
    /// </summary>
    private GameEvent()
    {
        if (m_Instance != null)
        {
            Debuger.Log("There is already an instance of GameEvent");
            return;
        }
        m_Instance = this;
    }

    public static GameEvent Instance()
    {
        if (m_Instance == null)
        {
            new GameEvent();
        }
        return m_Instance;
    }


    public static bool DispatchEvent( IMLEventObj EventObj, MLEvent mlevent)
    {
        bool Eventresult = false;
        if (EventObj != null)
        {
            EventObj.DispatchEvent(mlevent);
        }
        else
            Debuger.LogError("GameEvent.DispatchEvent gobj==null");

        // Always returns false, whatever the dispatch did.
        return Eventresult;
    }
}
