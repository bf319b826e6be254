/*
 * Builds a battle-side creature. Create makes an empty GameObject and attaches a SquaresComp
 * seeded from replay data, and Instantiate then spawns the pet models, so Create must come before
 * the other calls. ReCreate and StopAction forward to the same squares component.
 */
using UnityEngine;
/// <summary>
/// 战场生物类
/// </summary>
public class PsBattleCreature : PsCreature
{
    public ReplayInitCreatureInfo ReplayInfo;

    public bool Create(ReplayInitCreatureInfo replayInfo = null)
    {
        m_ObjInstance = new GameObject();
        Init(replayInfo);
        return true;
    }
    /// <summary>
    /// 初始化战场卡牌模型
    /// </summary>
    public void Instantiate(bool isAttack)
    {
        if (SquComp != null)
        {
            SquComp.CreatePets(isAttack);
        }
    }
    /// <summary>
    /// 返回状态
    /// </summary>
    public void ReCreate()
    {
        SetVisible(true);
        if (SquComp != null)
        {
            SquComp.ReInit();
        }
    }

    public void StopAction()
    {
        if (SquComp != null)
        {
            SquComp.StopAction();
        }
    }

    protected void Init(ReplayInitCreatureInfo replayInfo)
    {
        SquComp = AddComponent(typeof(SquaresComp).ToString()) as SquaresComp;
        SquComp.Init(replayInfo);
    }

    public void UpdatePetProp(uint pos, battle.AffectedCardAttr kAttr)
    {
        // Positions below 4 map to slots 0..2 through pos - 1, and the rest through pos - 4, so
        // pos 2 and pos 5 both reach slot 1.
        if (pos < 4)
        {
            SquComp.m_CombatPets[pos - 1].FightProperty.UpdateCardInfo(kAttr);
        }
        else
        {
            SquComp.m_CombatPets[pos - 4].FightProperty.UpdateCardInfo(kAttr);
        }
    }
}
//eof
