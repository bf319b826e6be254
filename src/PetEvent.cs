/// <summary>
/// Ids of the events a pet's state machine receives (MLEvent.m_iEventID). 102 and 103 are sent
/// raw by SquaresComp and Skill, 104 and 105 are GameEvent.GE_BATTLE_*.
/// </summary>
public enum PetEvent
{
    PET_EVENT_DEFAULT_END = 101
}
