/*
 * Holds one reward entry's definition (level, time, count, awards) and its claim state. ZhuangTai
 * 1 means claimed, and Num 0 disables the button.
 */
using System.Collections.Generic;
public class ChongJiBaseData{
	public uint id = 0;
	public uint level = 0;
	public uint time = 0;
	public uint num = 0;
	public List<DBRewardRuleItemData> AwardList = new List<DBRewardRuleItemData>();
}

public class ChongJiDataStatus {
	public uint id = 0;
	public uint ZhuangTai = 0;
	public uint Num = 0;
}
