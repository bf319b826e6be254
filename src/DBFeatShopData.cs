/*
 * Plain data holder for one feat shop row; nothing in it reads or checks the values.
 */
using UnityEngine;

public class DBFeatShopData
{
    public int id;
    public int rewardid;
    public int cost1;
    public int cost2;
    public int rewardtype;
    public int param1;
    public int num;
    public int showlocalid;
    public int conditionlocalid;
    public int top;
    public int bottom;
}
