/// <summary>
/// Pop window types: BattleBeginUI is 0 and Result is 1, nothing else.
/// </summary>
public enum PopWndType
{
	BattleBeginUI,
	Result
}
