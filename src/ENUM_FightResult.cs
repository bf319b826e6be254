/// <summary>
/// Fight result of a PVP/PVM reply (Condition, uRetResult); 2 is a win, as in the PVE result
/// that AutoHuntWnd reads.
/// </summary>
public enum ENUM_FightResult
{
    e_FightWin = 2,
}
