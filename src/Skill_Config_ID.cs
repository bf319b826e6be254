/// <summary>
/// Battle report event ids with a fixed meaning. PHYSICS_ATTACK (26) is the normal attack: the
/// replay plays the pet's own NormalAttackID instead of looking the id up in DB/ReportEvent.
/// </summary>
public enum Skill_Config_ID
{
    PHYSICS_ATTACK = 26
}
