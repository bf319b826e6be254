/// <summary>
/// Failure codes of a PVM reply: the monster is already dead or still alive. Their numbers differ
/// from the other failures that reply is checked against (ENUM_ERR_CODE_7, ENUM_ERR_CODE_8).
/// </summary>
public enum ENUM_GetMonsterListPVM
{
    GET_MONSTERLIST_DEAD = 3,
    GET_MONSTERLIST_ALIVE = 4,
}
