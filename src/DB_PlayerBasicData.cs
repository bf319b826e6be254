using UnityEngine;

/// <summary>
/// Limits that apply at one player level; every field starts at 0.
/// </summary>
public class DB_PlayerBasicData
{
    public int level;					//玩家等级
    public int needExp;					//至下级所需经验值
    public int CardNum;					//玩家当前卡牌容量
    public int CardNumVip4;				//Vip4提升后的卡牌容量
    public int CardNumVip7;				//VIP7提升后的卡牌容量
    public int friendNum;				//玩家可添加好友上限数值
    public int Cost;					//玩家Cost上限
    public int APRestore;				//玩家AP恢复速度
    public int EquipCount;				//装备背包容量
    public int MaxCardLevel;			//卡牌等级上限
}
