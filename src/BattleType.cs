/*
 * Enumerates battle kinds numbered 0 (eNormal) to 12 (eDreamlandBoss); inserting a member shifts
 * every later number.
 */
using UnityEngine;
public enum BattleType
{
    eNormal,
    eContest,
    eMonster_FromExplore,
    eMonster_FromInfoPanel,
    eFightOffline,
    eFightFriend,
    eFightRank,
    eFightChat,
    eMop,
    eClimbTower,
    eGuildBoss,
    eDungeon,
    eDreamlandBoss
}
