/*
 * Holds one row of level data: a level, a race experience number, six experience values EXP_1 to
 * EXP_6 and six matching totals.
 */
using UnityEngine;
using ProtoBuf;


public class CardLevelupDBData
{
    public int Level;
    public int RaceExpNumber;
    public int EXP_1;
    public int EXP_2;
    public int EXP_3;
    public int EXP_4;
    public int EXP_5;
    public int EXP_6;
    public int EXPTotal_1;
    public int EXPTotal_2;
    public int EXPTotal_3;
    public int EXPTotal_4;
    public int EXPTotal_5;
    public int EXPTotal_6;
    
}
