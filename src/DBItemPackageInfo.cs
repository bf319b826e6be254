/*
 * Holds two plain field bags with no logic: one for a packaged item, with an icon name and integer
 * IDs, and one for an item tip.
 */
using UnityEngine;

/// <summary>
/// 背包中所有物品，一级分类子节点的单一物品定义
/// </summary>
public class DbPackageItemUnit
{
    public int ID;
    public int NameID;
    public int LocalID;
    public int PackageType;
    public int Rewardparam1;
    public int Rewardtype;
    public string IconName;
    public int ItemTypeNameLocalID;
}

public class DBItemTipUnit
{
    public int ItemType;
    public int Param1;
    public int TitleLocal;
    public int ItemLocal;
}
