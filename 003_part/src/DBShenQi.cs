using UnityEngine;

/// <summary>
/// Artifact stats. The four Add, ChipNeed and similar fields appear to be per-tier values indexed
/// 0–3.
/// </summary>
public class DBShenQiBasicData
{
    public int ID;
    public string Name;
    public int Rank;
    public string Icon;
    public int ATK;
    public int HP;
    public int ATKAdd0;
    public int ATKAdd1;
    public int ATKAdd2;
    public int ATKAdd3;
    public int HPAdd0;
    public int HPAdd1;
    public int HPAdd2;
    public int HPAdd3;
    public int ChipNeed0;
    public int ChipNeed1;
    public int ChipNeed2;
    public int ChipNeed3;
    public int GoldCost;
    public int SkillNum;
}

public class DBShenQiLevelupData
{
    public int Level;
    public int GoldCost1;
    public int GoldCost2;
    public int GoldCost3;
    public int GoldCost4;
    public int GoldCost5;
    public int GoldCost6;
}
