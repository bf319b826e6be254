public enum MonsterBattleFrom
{
	/// <summary>
	/// Implicit values: eExplore is 0 and eInfoPanel is 1.
	/// </summary>
	eExplore,
	eInfoPanel
}

public enum MonsterHelpState : int
{
	eNoHelp,
	eHelped				
}

public enum MonsterOpState : int
{
	/// <summary>
	/// Implicit values from 0, so inserting a member shifts every later value.
	/// </summary>
	eNull,	    	//战斗初始态
	eAttack,	    	//可以进行战斗   小怪点击进行  BOSS需要点击本头像进行必杀
	eReward,		//已杀死，可以翻牌领奖
	eRecord			//已战胜，沙盘上不在显示
}

public enum MonsterRewardState : int
{
	/// <summary>
	/// eGot is 0, so it is also the default state.
	/// </summary>
	eGot,               //已领取
	eToGet	            //可领取
}
