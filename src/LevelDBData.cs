/*
 * Plain data holders for level configuration and level reward display, with no behaviour of their
 * own. Every field starts at 0, an empty string, an empty list or an array of null slots, so a row
 * that is never filled reads as zeros.
 */
using System.Collections.Generic;

/// <summary>
/// One row per level: IDs, AP cost, successor levels, scene and story names, twelve card ID/level
/// pairs, stat multipliers, and per-difficulty conditions and rewards for Easy, Normal and Hard.
/// </summary>
public class LevelDBData
{
	public int		ID						= 0;
	public int		MapID					= 0;
	public int		NameID					= 0;
	public string	Icon					= string.Empty;
	public int		LocationID				= 0;
	public int		MainLine				= 0;
	public int		ApCost					= 0;
	/// <summary>
	/// Four successor level ID slots, all 0 until set.
	/// </summary>
	public int		NextLevelID1			= 0;
	public int		NextLevelID2			= 0;
	public int		NextLevelID3			= 0;
	public int		NextLevelID4			= 0;
	public string	SceneName				= string.Empty;
	public int		StoryType				= 0;
	public string	StoryName				= string.Empty;
	public int		OpenLevel				= 0;
	public int		NeedStarNum				= 0;
	/// <summary>
	/// Twelve card slots, each an ID followed by its level; CardNID and CardNLevel with the same N
	/// belong together.
	/// </summary>
	public int		Card1ID					= 0;
	public int		Card1Level				= 0;
	public int		Card2ID					= 0;
	public int		Card2Level				= 0;
	public int		Card3ID					= 0;
	public int		Card3Level				= 0;
	public int		Card4ID					= 0;
	public int		Card4Level				= 0;
	public int		Card5ID					= 0;
	public int		Card5Level				= 0;
	public int		Card6ID					= 0;
	public int		Card6Level				= 0;
	public int		Card7ID					= 0;
	public int		Card7Level				= 0;
	public int		Card8ID					= 0;
	public int		Card8Level				= 0;
	public int		Card9ID					= 0;
	public int		Card9Level				= 0;
	public int		Card10ID				= 0;
	public int		Card10Level				= 0;
	public int		Card11ID				= 0;
	public int		Card11Level				= 0;
	public int		Card12ID				= 0;
	public int		Card12Level				= 0;
	public int		Tupo					= 0;
	public int		Degree					= 0;
	public int		ShenQi1					= 0;
	public int		ShenQi2					= 0;
	public int		ZhuanShuShenQi			= 0;
	/// <summary>
	/// Three ATK/HP multiplier pairs, numbered 1 to 3, each ATK field followed by its HP partner.
	/// </summary>
	public int		ATKMulti1				= 0;
	public int		HPMulti1				= 0;
	public int		ATKMulti2				= 0;
	public int		HPMulti2				= 0;
	public int		ATKMulti3				= 0;
	public int		HPMulti3				= 0;
	/// <summary>
	/// Each difficulty has a condition value plus two parameters, _A and _B, in the same layout for
	/// Easy, Normal and Hard.
	/// </summary>
	public int		EasyCondition			= 0;
	public int		Easy_A					= 0;
	public int		Easy_B					= 0;
	public int		NormalCondition			= 0;
	public int		Normal_A				= 0;
	public int		Normal_B				= 0;
	public int		HardCondition			= 0;
	public int		Hard_A					= 0;
	public int		Hard_B					= 0;
	public int		Exp						= 0;
	public int		Gold					= 0;
	/// <summary>
	/// Per-difficulty experience, gold and card reward, separate from the base Exp and Gold just
	/// above.
	/// </summary>
	public int		EasyExp					= 0;
	public int		EasyGold				= 0;
	public int		EasyCardID				= 0;
	public int		EasyCardLevel			= 0;
	public int		NormalExp				= 0;
	public int		NormalGold				= 0;
	public int		NormalCardID			= 0;
	public int		NormalCardLevel			= 0;
	public int		HardExp					= 0;
	public int		HardGold				= 0;
	public int		HardCardID				= 0;
	public int		HardCardLevel			= 0;
	
	public int		IsNormalFake			= 0;
	
	public int		MaxStarNum				= 0;
}

public class LevelRewardPoolInfo
{
	public int									InconID			= 0;
	
	/// <summary>
	/// Starts empty; each entry is one reward rule.
	/// </summary>
	public List<DBRewardRuleItemData>			rewardList	= new List<DBRewardRuleItemData>();
	
}

public class LevelRewardInfoData
{
	public int									ID							= 0;
	
	public string								Name						= string.Empty;
	/// <summary>
	/// Icon and text fields come in pairs for the three difficulties; the Easy pair uses longer
	/// names than the Normal and Hard pairs.
	/// </summary>
	public string								EasyrewardIcon				= string.Empty;
	public string								EasyrewardIcontext			= string.Empty;
	public string								NormalIcon					= string.Empty;
	public string								Normaltext					= string.Empty;
	public string								HardIcon					= string.Empty;
	public string								Hardtext					= string.Empty;
	
	/// <summary>
	/// The array has three slots, but every element is null until assigned, so readers must check
	/// each slot before use.
	/// </summary>
	public LevelRewardPoolInfo[]				rewardPool					= new LevelRewardPoolInfo[3];
}
