/// <summary>
/// Pop reward types: eDefault is -1, then eGold 0, eExp 1, eDiamond 2.
/// </summary>
public enum PopRewardType
{
	eDefault = -1,
	eGold = 0,
	eExp,
    eDiamond
}
