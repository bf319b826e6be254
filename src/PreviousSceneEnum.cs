/// <summary>
/// Previous scene identifiers with implicit values, eNull 0 and eLogin 1 up to eDreamlandBossBattle
/// at 22; inserting a member shifts every later value.
/// </summary>
public enum PreviousSceneEnum
{
	eNull,
	eLogin,
    eLogin3D,
    eBattle,
    eExplore,
    eContestBattle,
    eMonsterBattle_FromExplore,
    eMonsterBattle_FromInfoPanel,
    eSilverToGold,
    eFirstLogin,
    eSelectChar,
    eRobSilverEggBattle,
    eFriendBattle,
    eExplore_InfoPanel_Battle, // explore-战斗界面
    eBattleLesson, //关卡-战斗界面
    eBattleRank, //排行榜-战斗界面
    eBattleChat,   //聊天
    eMop,   //扫荡
    eTowerBattle, //破塔-战斗界面
    eBattleFailedGuide, //失败引导
    eGuildBossBattle, // 公会boss
    eDungeon, //副本-战斗界面
    eDreamlandBossBattle,
}
