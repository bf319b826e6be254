public enum MosnterEncounterOverMode
{
	/// <summary>
	/// Implicit values: eBattle is 0.
	/// </summary>
	eBattle,			//遭遇战--开始战斗
	eBack,				//遭遇战--灰溜溜的跑开
}
