/*
 * Base for creatures that own a SquaresComp of up to three pets. Visibility and release are
 * forwarded to it, while the HP totals read its slots directly. Release returns the pets to the
 * world manager before destroying the GameObject, and nulls both references, so a second call does
 * nothing.
 */
using UnityEngine;
using Object = UnityEngine.Object;
/// <summary>
/// 游戏中的GameObject逻辑上继承于此类
/// </summary>
public class PsCreature : PsGameObject
{
    //战场方站位上的宠物
    public SquaresComp SquComp;

   
    #region public functions
    /// <summary>
    /// 删除战场宠物
    /// </summary>
    public void Release(bool isAttack)
    {
        if (SquComp != null)
        {
            SquComp.ReleasePets(isAttack);
            SquComp = null;
        }

        if (m_ObjInstance != null)
        {
            Object.Destroy(m_ObjInstance);
            m_ObjInstance = null;
        }
    }

    public void SetVisible(bool value)
    {
        if (SquComp != null)
        {
            SquComp.SetVisible(value);
        }
    }

    public int GetCurTotalHP()
    {
        int totalHP = 0;
        // Sums only occupied slots and casts each HP to int. For example, pets at 120 and 80 with
        // one empty slot give 200.
        for (int i = 0; i != 3; ++i)
        {
            if (SquComp.m_CombatPets[i] != null)
            {
                totalHP += (int)SquComp.m_CombatPets[i].FightProperty.HP;
            }
        }
        return totalHP;
    }

    public int GetMaxTotalHP()
    {
        int totalMaxHP = 0;
        for (int i = 0; i != 3; ++i)
        {
            if (SquComp.m_CombatPets[i] != null)
            {
                totalMaxHP += (int)SquComp.m_CombatPets[i].FightProperty.MaxHP;
                
            }
        }
        return totalMaxHP;
    }
    #endregion
}
//eof
