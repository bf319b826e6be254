/*
 * Holds the activity and daily dungeon configuration as static tables. They are big dungeon rows
 * keyed by ID, lists of small dungeon entries per key, and a remaining count per dungeon for the
 * current week. As static fields they exist once for the whole program, so every reader and writer
 * shares the same data.
 */
using System.Collections.Generic;
using UnityEngine;

public class FuBenListRow
{
	public uint FubenID;//大类副本ID
	public string Note = string.Empty;
	public uint order;//title右侧角标
	public uint timetype;//角标时间类型
	public uint holdtime;//角标持续时间
	public uint openday;//开放具体时间 
	public List<DBRewardRuleItemData> sumRewardLi = new List<DBRewardRuleItemData>();//scan时显示的首通奖励信息
	public List<int> OpenWeekStr = new List<int>();//开放日期星期几
	public uint times;//角标显示次数
	public uint pic;//图片名
	public uint fighttype;
	public string title;
	public uint opentime;
}
public class FuBenRowAttrConfInfo
{
	public uint BigFubenID;//大类副本ID
	public uint IconID;//图片提示内容
	public uint SmallThisId;//小类副本ID
	public string SmallTitle; // 副本名字
	public List<DBRewardRuleItemData> SmallRewardLi = new List<DBRewardRuleItemData>();//副本奖励信息
	public uint playerlevel;//最低玩家等级解锁
	public uint VIP;//最低VIP等级解锁
	public uint score;//最低扫荡等级
	public List<uint> cardID = new List<uint>();
	public List<uint> cardLevels = new List<uint>();
	public uint FackDegree;//舞台强度
	public uint FackAttRate;//攻击变化率
	public uint FackHpRate;//血量变化率
}

// 活动 和 每日副本 配置表
public class DBdungeon  
{
    /// <summary>
    /// This value is static like the tables, so one version number starting at 0 is shared
    /// program-wide.
    /// </summary>
    public static uint MyDungeonVersion = 0;
	//大类副本配置
    public static Dictionary<uint, FuBenListRow> BigDungeonData = 
        new Dictionary<uint, FuBenListRow>();

	//小类副本配置(大类和小类多对多)
    public static Dictionary<uint, List<FuBenRowAttrConfInfo> > SmallDungeonData = 
        new Dictionary<uint, List<FuBenRowAttrConfInfo> >();

	//本周每个副本剩余的次数
	public static Dictionary<uint,int> everyDungeonRemain = 
        new Dictionary<uint,int>();
}
