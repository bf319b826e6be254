/*
 * Holds the current filter and sort choices as shared static state and turns a pet list into an
 * ordered list. totleSort reads CurrentRace, CurrentRank and CurrentOther. It filters by race,
 * orders the pets through PackageSort, filters by rank and then applies the chosen extra ordering,
 * finishing with SortIDS, which regroups pets by one key and orders each group by ID. QiangHuaSort
 * and ZuDuiSort split pets into level buckets and reuse SortIDS the same way. The Get…Str methods
 * build the localized option labels for the three choices, once each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class sortText {
    /// <summary>
    /// Selected race filter. totleSort handles 0 to 4; any other value matches no case, so it
    /// returns an empty list.
    /// </summary>
    public static int CurrentRace = 0;
    /// <summary>
    /// Selected rank filter. totleSort handles 0 to 6; any other value gives an empty result.
    /// </summary>
    public static int CurrentRank = 0;
    /// <summary>
    /// Selected extra ordering, 0 to 10 in totleSort. 0 keeps the PackageSort order.
    /// </summary>
    public static int CurrentOther = 0;

    /// <summary>
    /// Label caches are filled on first use by their Get…Str method and are not cleared anywhere
    /// here.
    /// </summary>
    public static List<string> nStrRace = new List<string>();

    public static List<string> nStrRank = new List<string>();

    public static List<string> nStrOther = new List<string>();

    /// <summary>
    /// Sets all three choices to 0, which in totleSort means every race, every rank and no extra
    /// ordering.
    /// </summary>
    public static void SortStateInit()
    {
        CurrentRace = 0;
        CurrentRank = 0;
        CurrentOther = 0;
    }


    public static List<string> GetRaceStr()
    {
        // The list is built only while it is empty, so repeat calls return the same list object.
        // Its five entries line up with race cases 0 to 4 of totleSort.
        if (nStrRace.Count > 0)
        {
            return nStrRace;
        }
        nStrRace.Add(GameApp.GetLocalization().GetText("UILocal", 20999));//全种族
        nStrRace.Add(GameApp.GetLocalization().GetText("UILocal", 21001));
        nStrRace.Add(GameApp.GetLocalization().GetText("UILocal", 21002));
        nStrRace.Add(GameApp.GetLocalization().GetText("UILocal", 21003));
        nStrRace.Add(GameApp.GetLocalization().GetText("UILocal", 21004));
        return nStrRace;
    }

    public static List<string> GetStarStr()
    {
        // Seven labels, as many as the rank cases 0 to 6 of totleSort, filled only on the first
        // call.
        if (nStrRank.Count > 0)
        {
            return nStrRank;
        }
        nStrRank.Add(GameApp.GetLocalization().GetText("UILocal", 20998));//全英雄
        nStrRank.Add(GameApp.GetLocalization().GetText("UILocal", 21005));
        nStrRank.Add(GameApp.GetLocalization().GetText("UILocal", 21006));
        nStrRank.Add(GameApp.GetLocalization().GetText("UILocal", 21007));
        nStrRank.Add(GameApp.GetLocalization().GetText("UILocal", 21008));
        nStrRank.Add(GameApp.GetLocalization().GetText("UILocal", 21009));
        nStrRank.Add(GameApp.GetLocalization().GetText("UILocal", 21000));
        return nStrRank;
    }

    public static List<string> GetOtherStr()
    {
        // Eleven labels, as many as the CurrentOther cases 0 to 10 of totleSort, filled only on
        // the first call.
        if (nStrOther.Count > 0)
        {
            return nStrOther;
        }

        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21010));
        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21011));
        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21012));
        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21013));
        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21014));
        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21015));
        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21016));
        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21017));
        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21018));
        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21019));
        nStrOther.Add(GameApp.GetLocalization().GetText("UILocal", 21020));

        return nStrOther;
    }




    /// <summary>
    /// Applies the three current choices in order: race filter, PackageSort, rank filter, then the
    /// optional extra ordering. Each filter returns early when no pet survives it.
    /// </summary>
    public static List<Pet> totleSort(List<Pet> tempLi)
    {
        List<Pet> TotalSortLi = new List<Pet>();

        // Sorts the caller's list in place by ascending ID. With race 0 that same list object goes
        // into PackageSort, which only reads it and builds new lists.
        tempLi.Sort((small, big) => { return small.DBData.ID - big.DBData.ID; });

        // Each race case keeps the pets whose Race equals the case number.
        switch (sortText.CurrentRace)//按种族排序
        {
            case 0://全种族
                TotalSortLi = tempLi;
                break;

            case 1://人界
                foreach (Pet pet in tempLi)
                {
                    if (pet.DBData.Race == 1)
                    {
                        TotalSortLi.Add(pet);
                    }
                }
                Debuger.Log("renjie1");//test
                break;

            case 2://仙界
                foreach (Pet pet in tempLi)
                {
                    if (pet.DBData.Race == 2)
                    {
                        TotalSortLi.Add(pet);
                    }
                }
                Debuger.Log("xianjie2");//test
                break;

            case 3://妖界
                foreach (Pet pet in tempLi)
                {
                    if (pet.DBData.Race == 3)
                    {
                        TotalSortLi.Add(pet);
                    }
                }
                Debuger.Log("fuojie3");//test
                break;

            case 4://魔界
                foreach (Pet pet in tempLi)
                {
                    if (pet.DBData.Race == 4)
                    {
                        TotalSortLi.Add(pet);
                    }
                }
                Debuger.Log("yaojie4");//test
                break;
        }//按种族排序
        // Stops before PackageSort when the race filter removed every pet.
        if (TotalSortLi.Count == 0)
        {
            return TotalSortLi;
        }
        TotalSortLi = sortText.PackageSort(TotalSortLi);//按优先级排序：等级>是否有技能2>是否是4,5,6星>稀有度>图鉴ID
        List<Pet> TotalSortLi2 = new List<Pet>();
        // Filtering keeps the PackageSort order, because pets are only dropped, never moved.
        switch (sortText.CurrentRank)//按英雄等级排序
        {
            case 0://全英雄
                TotalSortLi2 = TotalSortLi;
                Debuger.Log("0star");//test
                break;
            case 1://一星
                foreach (Pet pet in TotalSortLi)
                {
                    if (pet.DBData.Rank == 1)
                    {
                        TotalSortLi2.Add(pet);
                    }
                }
                Debuger.Log("1star");//test
                break;
            case 2://二星
                foreach (Pet pet in TotalSortLi)
                {
                    if (pet.DBData.Rank == 2)
                    {
                        TotalSortLi2.Add(pet);
                    }
                }
                Debuger.Log("2star");//test
                break;
            case 3://三星
                foreach (Pet pet in TotalSortLi)
                {
                    if (pet.DBData.Rank == 3)
                    {
                        TotalSortLi2.Add(pet);
                    }
                }
                Debuger.Log("3star");//test
                break;
            case 4://四星
                foreach (Pet pet in TotalSortLi)
                {
                    if (pet.DBData.Rank == 4)
                    {
                        TotalSortLi2.Add(pet);
                    }
                }
                Debuger.Log("4star");//test
                break;
            case 5://五星
                // Choice 5 also takes rank-6 pets, so it shows ranks 5 and 6, while choice 6 shows
                // only rank 6.
                foreach (Pet pet in TotalSortLi)
                {
                    if (pet.DBData.Rank == 5 || pet.DBData.Rank== 6)
                    {
                        TotalSortLi2.Add(pet);
                    }
                }
                Debuger.Log("5star");//test
                break;
            case 6://六星
                foreach (Pet pet in TotalSortLi)
                {
                    if (pet.DBData.Rank == 6)
                    {
                        TotalSortLi2.Add(pet);
                    }
                }
                Debuger.Log("6star");//test
                break;
        }//按英雄等级排序
        // When no pet has the chosen rank, the empty list is returned and the extra ordering is
        // skipped.
        if (TotalSortLi2.Count == 0)
        {
            return TotalSortLi2;
        }

        // Odd cases sort ascending by their key because the comparer returns small minus big. Each
        // even case runs the same sort and then Reverse. Example with levels 3, 7, 5: case 1 gives
        // 3, 5, 7 and case 2 gives 7, 5, 3.
        switch (sortText.CurrentOther)//按其他条件排序
        {
            case 0:
                Debuger.Log("NoChange");//test
                break;

            case 1://"等级降序"
                TotalSortLi2.Sort((small, big) => { return (int)(small.Level - big.Level); });
                Debuger.Log("LV--");//test
                break;
            case 2://"等级升序"
                TotalSortLi2.Sort((small, big) => { return (int)(small.Level - big.Level); });
                TotalSortLi2.Reverse();
                Debuger.Log("LV++");//test
                break;


            case 3://"攻击力降序
                TotalSortLi2.Sort((small, big) => { return small.PropertyValue.ATK - big.PropertyValue.ATK; });
                Debuger.Log("ATK--");//test
                break;
            case 4://"攻击力升序"
                TotalSortLi2.Sort((small, big) => { return small.PropertyValue.ATK - big.PropertyValue.ATK; });
                TotalSortLi2.Reverse();
                Debuger.Log("ATK++");//test
                break;


            case 5://"HP降序"
                TotalSortLi2.Sort((small, big) => { return small.PropertyValue.HP - big.PropertyValue.HP; });
                Debuger.Log("HP--");//test
                break;
            case 6://"HP升序"
                TotalSortLi2.Sort((small, big) => { return small.PropertyValue.HP - big.PropertyValue.HP; });
                TotalSortLi2.Reverse();
                Debuger.Log("HP++");//test
                break;


            case 7://"费用降序
                TotalSortLi2.Sort((small, big) => { return small.DBData.Cost - big.DBData.Cost; });
                Debuger.Log("Cost--");//test
                break;
            case 8://"费用升序"
                TotalSortLi2.Sort((small, big) => { return small.DBData.Cost - big.DBData.Cost; });
                TotalSortLi2.Reverse();
                Debuger.Log("Cost++");//test
                break;

            case 9://"稀有度降序"
                TotalSortLi2.Sort((small, big) => { return small.DBData.Rank - big.DBData.Rank; });
                Debuger.Log("Rank--");//test
                break;
            case 10://"稀有度升序"
                TotalSortLi2.Sort((small, big) => { return small.DBData.Rank - big.DBData.Rank; });
                TotalSortLi2.Reverse();
                Debuger.Log("Rank++");//test
                break;
            default:
                break;
        }//按其他条件排序
        // SortIDS regroups the sorted list by the key this case used and orders each group by
        // ascending ID. A CurrentOther with no SortIDS case, such as 12, gives back an empty list.
        if (sortText.CurrentOther != 0)
        {
            TotalSortLi2 = SortIDS(TotalSortLi2, sortText.CurrentOther);
        }

        return TotalSortLi2;
    }



    /// <summary>
    /// Orders pets in three buckets: pets partway through leveling come first, then the rest, then
    /// those at MaxLevel.
    /// </summary>
    public static List<Pet> QiangHuaSort(List<Pet> tempLi)
    {
        List<Pet> QiangHuaLi = new List<Pet>();
        List<Pet> QiangHuaLi1 = new List<Pet>();
        List<Pet> QiangHuaLi2 = new List<Pet>();
        List<Pet> QiangHuaLi3 = new List<Pet>();

        foreach (Pet p in tempLi)
        {
            // A pet exactly at MaxLevel goes last, and one strictly between level 1 and MaxLevel
            // goes first. The rest, level 1 or below or above MaxLevel, go in the middle. Example
            // with MaxLevel 40: levels 40, 12 and 1 land in the last, first and middle buckets.
            if (p.Level == p.PropertyValue.MaxLevel)
            {
                QiangHuaLi2.Add(p);
            }
            else if (p.Level > 1 && p.Level < p.PropertyValue.MaxLevel)
            {
                QiangHuaLi.Add(p);
            }
            else
            {
                QiangHuaLi1.Add(p);
            }
        }
        // Partly leveled pets are sorted ascending by level, then reversed so the highest level
        // comes first.
        QiangHuaLi.Sort((small,big) => { return (int)(small.Level - big.Level); });
        QiangHuaLi.Reverse();
        // Middle bucket: highest BasicFightValue first. SortIDS case 11 then groups equal fight
        // values and orders each group by ID.
        QiangHuaLi1.Sort((small, big) => { return (int)small.DBData.BasicFightValue - (int)big.DBData.BasicFightValue; });
        QiangHuaLi1.Reverse();
        QiangHuaLi1 = SortIDS(QiangHuaLi1, 11);

        // Concatenation sets the final order. The MaxLevel bucket is never sorted and keeps its
        // input order.
        QiangHuaLi3.AddRange(QiangHuaLi);
        QiangHuaLi3.AddRange(QiangHuaLi1);
        QiangHuaLi3.AddRange(QiangHuaLi2);

        return QiangHuaLi3;
    }



    /// <summary>
    /// Two buckets: pets above level 1 come first, highest level first. They are followed by pets
    /// at level 1 or below, ordered by fight value through SortIDS case 11. Unlike QiangHuaSort,
    /// pets at MaxLevel stay in the first bucket.
    /// </summary>
    public static List<Pet> ZuDuiSort(List<Pet> tempLi)
    {
        List<Pet> ZuDuiLi = new List<Pet>();
        List<Pet> ZuDuiLi1 = new List<Pet>();
        List<Pet> ZuDuiLi2 = new List<Pet>();

        foreach (Pet p in tempLi)
        {
            if (p.Level > 1)
            {
                ZuDuiLi.Add(p);
            }
            else
            {
                ZuDuiLi1.Add(p);
            }
        }
        ZuDuiLi.Sort((small, big) => { return (int)(small.Level - big.Level); });
        ZuDuiLi.Reverse();
        ZuDuiLi1.Sort((small, big) => { return (int)small.DBData.BasicFightValue - (int)big.DBData.BasicFightValue; });
        ZuDuiLi1.Reverse();
        ZuDuiLi1 = SortIDS(ZuDuiLi1, 11);
        ZuDuiLi2.AddRange(ZuDuiLi);
        ZuDuiLi2.AddRange(ZuDuiLi1);
        return ZuDuiLi2;
    }

    /// <summary>
    /// Splits pets into four buckets and concatenates them. The order is leveled pets, then
    /// unleveled rank 4 to 6 pets with a second skill, then unleveled pets with no second skill,
    /// then the remaining unleveled pets.
    /// </summary>
    public static List<Pet> PackageSort(List<Pet> tempLi)
    {
        List<Pet> BaoGuoSortLi = new List<Pet>();
        List<Pet> BaoGuoSortLi1 = new List<Pet>();
        List<Pet> BaoGuoSortLi2 = new List<Pet>();
        List<Pet> BaoGuoSortLi3 = new List<Pet>();
        List<Pet> BaoGuoSortLi4 = new List<Pet>();
        foreach (Pet p in tempLi)
        {
            if (p.Level > 1)
            {
                BaoGuoSortLi.Add(p);
            }
            else if (p.DBData.Rank == 6 || p.DBData.Rank == 5 || p.DBData.Rank == 4)
            {
                // Skill2ID is compared as text, so only the exact string "0" counts as having no
                // second skill.
                if (p.DBData.Skill2ID != "0")
                {
                    BaoGuoSortLi1.Add(p);
                }
                else
                {
                    BaoGuoSortLi2.Add(p);
                }

            }
            else
            {
                // A rank below 4 with no second skill joins the no-skill bucket. Any other pet
                // reaching here goes to the last bucket. Example: a level-1 rank-3 pet whose
                // Skill2ID is "1205" lands in the last bucket.
                if (p.DBData.Skill2ID == "0" && p.DBData.Rank < 4)
                {
                    BaoGuoSortLi2.Add(p);
                }
                else
                {
                    BaoGuoSortLi3.Add(p);
                }
            }
        }

        // Leveled bucket: highest level first. SortIDS case 1 then regroups by level and orders
        // each group above level 1 by rank, highest first.
        BaoGuoSortLi.Sort((small, big) => { return (int)(small.Level - big.Level); });
        BaoGuoSortLi.Reverse();
        BaoGuoSortLi = SortIDS(BaoGuoSortLi, 1);
        // Each unleveled bucket is sorted highest rank first. SortIDS case 9 then regroups it by
        // rank with ascending ID inside each group.
        BaoGuoSortLi1.Sort((small, big) => { return small.DBData.Rank - big.DBData.Rank; });
        BaoGuoSortLi1.Reverse();
        BaoGuoSortLi1 = SortIDS(BaoGuoSortLi1, 9);
        BaoGuoSortLi2.Sort((small, big) => { return small.DBData.Rank - big.DBData.Rank; });
        BaoGuoSortLi2.Reverse();
        BaoGuoSortLi2 = SortIDS(BaoGuoSortLi2, 9);
        BaoGuoSortLi3.Sort((small, big) => { return small.DBData.Rank - big.DBData.Rank; });
        BaoGuoSortLi3.Reverse();
        BaoGuoSortLi3 = SortIDS(BaoGuoSortLi3, 9);

        BaoGuoSortLi4.AddRange(BaoGuoSortLi);
        BaoGuoSortLi4.AddRange(BaoGuoSortLi1);
        BaoGuoSortLi4.AddRange(BaoGuoSortLi2);
        BaoGuoSortLi4.AddRange(BaoGuoSortLi3);

        return BaoGuoSortLi4;
    }

    /// <summary>
    /// Groups the list by one key chosen by CaseBiJiao: 1–2 level, 3–4 ATK, 5–6 HP, 7–8 Cost, 9–10
    /// Rank, 11 BasicFightValue cast to int. Each group is ordered by ascending ID, and the groups
    /// are appended in the dictionary's enumeration order. Any other CaseBiJiao returns an empty
    /// list. The case pairs match the CurrentOther values of totleSort.
    /// </summary>
    public static List<Pet> SortIDS(List<Pet> intoli, int CaseBiJiao)
    {
        List<Pet> IDSortedList = new List<Pet>();
        // Maps each key value to the pets that share it. A new list is created the first time a
        // key is seen.
        Dictionary<int, List<Pet>> AllDicList = new Dictionary<int, List<Pet>>();
        switch (CaseBiJiao)
        {
            case 1:
            case 2:
                foreach (Pet item in intoli)
                {
                    if (AllDicList.ContainsKey((int)item.Level))
                    {
                        AllDicList[(int)item.Level].Add(item);
                    }
                    else
                    {
                        List<Pet> itemlList = new List<Pet>();
                        itemlList.Add(item);
                        AllDicList.Add((int)item.Level, itemlList);
                    }

                }
                foreach (var item in AllDicList)
                {
                    // Groups above level 1 are sorted again by rank and reversed, so the highest
                    // rank comes first. A level-1 group keeps ascending ID.
                    item.Value.Sort((small, big) => { return small.DBData.ID - big.DBData.ID; });
                    if (item.Key != 1)
                    {
                        item.Value.Sort((small, big) => { return small.DBData.Rank - big.DBData.Rank; });
                        item.Value.Reverse();
                    }
                    IDSortedList.AddRange(item.Value);
                }
                break;
            case 3:
            case 4:
                foreach (Pet item in intoli)
                {
                    if (AllDicList.ContainsKey(item.PropertyValue.ATK))
                    {
                        AllDicList[item.PropertyValue.ATK].Add(item);
                    }
                    else
                    {
                        List<Pet> itemlList = new List<Pet>();
                        itemlList.Add(item);
                        AllDicList.Add(item.PropertyValue.ATK, itemlList);
                    }

                }
                foreach (var item in AllDicList)
                {
                    item.Value.Sort((small, big) => { return small.DBData.ID - big.DBData.ID; });
                    IDSortedList.AddRange(item.Value);
                }
                break;
            case 5:
            case 6:
                foreach (Pet item in intoli)
                {
                    if (AllDicList.ContainsKey(item.PropertyValue.HP))
                    {
                        AllDicList[item.PropertyValue.HP].Add(item);
                    }
                    else
                    {
                        List<Pet> itemlList = new List<Pet>();
                        itemlList.Add(item);
                        AllDicList.Add(item.PropertyValue.HP, itemlList);
                    }

                }
                foreach (var item in AllDicList)
                {
                    item.Value.Sort((small, big) => { return small.DBData.ID - big.DBData.ID; });
                    IDSortedList.AddRange(item.Value);
                }
                break;
            case 7:
            case 8:
                foreach (Pet item in intoli)
                {
                    if (AllDicList.ContainsKey(item.DBData.Cost))
                    {
                        AllDicList[item.DBData.Cost].Add(item);
                    }
                    else
                    {
                        List<Pet> itemlList = new List<Pet>();
                        itemlList.Add(item);
                        AllDicList.Add(item.DBData.Cost, itemlList);
                    }

                }
                foreach (var item in AllDicList)
                {
                    item.Value.Sort((small, big) => { return small.DBData.ID - big.DBData.ID; });
                    IDSortedList.AddRange(item.Value);
                }
                break;
            case 9:
            case 10:
                foreach (Pet item in intoli)
                {
                    if (AllDicList.ContainsKey(item.DBData.Rank))
                    {
                        AllDicList[item.DBData.Rank].Add(item);
                    }
                    else
                    {
                        List<Pet> itemlList = new List<Pet>();
                        itemlList.Add(item);
                        AllDicList.Add(item.DBData.Rank, itemlList);
                    }

                }
                foreach (var item in AllDicList)
                {
                    item.Value.Sort((small, big) => { return small.DBData.ID - big.DBData.ID; });
                    IDSortedList.AddRange(item.Value);
                }
                break;
            case 11:
                Debuger.Log("basicFightValue");
                foreach (Pet item in intoli)
                {
                    // Keys use the int cast of BasicFightValue, so values that cast to the same
                    // int share one group.
                    if (AllDicList.ContainsKey((int)item.DBData.BasicFightValue))
                    {
                        AllDicList[(int)item.DBData.BasicFightValue].Add(item);
                    }
                    else
                    {
                        List<Pet> itemlList = new List<Pet>();
                        itemlList.Add(item);
                        AllDicList.Add((int)item.DBData.BasicFightValue, itemlList);
                    }

                }
                foreach (var item in AllDicList)
                {
                    item.Value.Sort((small, big) => { return small.DBData.ID - big.DBData.ID; });
                    IDSortedList.AddRange(item.Value);
                }
                break;
            default:
                break;
        }
        return IDSortedList;
    }

}
