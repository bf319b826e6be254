public enum MonsterEventOp
{
	/// <summary>
	/// Implicit values: eNormal is 0.
	/// </summary>
	eNormal,		//通过点击打开
	eEncounter	    //遭遇打开
}
