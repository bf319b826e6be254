/*
 * Computes a pet's derived stats on demand from its static data. The HP and ATK getters recompute
 * from Owner.Level, Owner.BreakThroughNum and DBData on every read, and TotalExp adds experience
 * from the rank tables. Static helpers turn a breakthrough count into level caps. Owner must be
 * set, through Init or Pet's constructor, before any instance getter is used.
 */
using UnityEngine;

/// <summary>
/// 静态属性计算值
/// </summary>
public class SPetProp
{
    public int baseATK;
    public int baseHP;
    public int HP;
    public int ATK;
    public int TotalExp;
    public uint MaxLevel;
    public byte LeftBreakThroughNum;
}

public class PetPropertyValue
{
    public Pet Owner;
    /// <summary>
    /// Scratch results: each getter overwrites the fields it returns just before reading them.
    /// </summary>
    private SPetProp Prop = new SPetProp();

    #region 公有方法
    public PetPropertyValue()
    { }

    public int HP
    {
        get
        {
            UpdateProp();
            return Prop.HP;
        }
    }

    public int ATK
    {
        get
        {
            UpdateProp();
            return Prop.ATK;
        }
    }

    public int TotalExp
    {
        get
        {
            UpdateTotalExp( Owner.Level , Owner.DBData , ref Prop );
            return Prop.TotalExp;
        }
    }

    public uint MaxLevel
    {
        get
        {
            // Depends only on the main role's level, not on this pet.
            return DBManager.GetDBPlayerBasic().GetCardMaxLevelByRoleLevel(GameApp.GetMainRole().Level);
        }
    }

    public byte LeftBreakThroughNum
    {
        get
        {
            Prop.LeftBreakThroughNum = CalLeftBreakThroughNum( Owner.BreakThroughNum );
            return Prop.LeftBreakThroughNum;
        }
    }

    public void Init(Pet owner)
    {
        Owner = owner;
    }
    #endregion

    /// <summary>
    /// 按突破次数计算等级上限
    /// </summary>
    /// <param name="breakThroughNum"></param>
    /// <returns></returns>
    public static uint CalMaxLevel(byte breakThroughNum)
    {
        // Example: 3 breakthroughs give 40 + 30 = 70.
        return 40 + (uint)breakThroughNum * 10;
    }
    /// <summary>
    /// 小WuKong按突破次数计算等级上限
    /// </summary>
    /// <param name="breakThroughNum"></param>
    /// <returns></returns>
    public static uint LitteWuKongCalMaxLevel(byte breakThroughNum)
    {
        // Capped at 70, so 3 or more breakthroughs all give 70.
        if (40 + breakThroughNum * 10 > 70)
        {
            return 70;
        }
        return 40 + (uint)breakThroughNum * 10;
    }

    /// <summary>
    /// 突破从0开始
    /// </summary>
    public static byte CalLeftBreakThroughNum(byte breakThroughNum)
    {
        // Counts down from six. Example: 2 breakthroughs done leaves 4.
        return (byte)(6 - breakThroughNum);
    }
    #region 内部公共方法
    private void UpdateProp()
    {
        UpdateLevelProp(Owner.Level, Owner.DBData, ref Prop);
    }

    private void UpdateLevelProp(uint level, DBPetData dbData, ref SPetProp prop)
    {
        // Up to level 99 the growth counts level - 1 steps; above 99 it counts the full level.
        // Example with HP_Value 100, HP_Add 20 and HP_Plus 5: level 10 gives 165, and level 100
        // gives 620.
        if (level <= 99)
        {
            prop.HP = dbData.HP_Value + dbData.HP_Add_list[(int)Owner.BreakThroughNum] + dbData.HP_Plus * ((int)level - 1);
            prop.ATK = dbData.ATK_Value + dbData.ATK_Add_list[(int)Owner.BreakThroughNum] + dbData.ATK_Plus * ((int)level - 1);
        }
        else
        {
            prop.HP = dbData.HP_Value + dbData.HP_Add_list[(int)Owner.BreakThroughNum] + dbData.HP_Plus * ((int)level);
            prop.ATK = dbData.ATK_Value + dbData.ATK_Add_list[(int)Owner.BreakThroughNum] + dbData.ATK_Plus * ((int)level);
        }
        
    }

    private void UpdateTotalExp(uint level, DBPetData dbData, ref SPetProp prop)
    {
        // Subtracting the rank's level-1 total means only experience earned beyond level 1 is
        // added to the base EXP and the current level's progress.
        prop.TotalExp = dbData.EXP + DBManager.GetDBCardLevelup().GetTotalExpByRank((int)level, dbData.Rank) + (int)Owner.CurExp - DBManager.GetDBCardLevelup().GetTotalExpByRank(1, dbData.Rank);
    }
    #endregion
}
