/*
 * Holds card base stats, breakthrough costs and breakthrough skill levels read from one XML file,
 * and computes card and monster HP and attack from those stats. LoadData clears all three maps,
 * then treats each root child named tupo as the breakthrough table and every other element as one
 * card row. The stat methods add a base value, a per-level increment and a bonus taken from a
 * seven-slot array by breakthrough count. The monster variants derive that count from level bands,
 * while the bag-card variants read it from the Pet. The map getters return the live dictionaries,
 * so callers see later reloads and any changes made through them persist.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.IO;

//卡牌数据
public class DBPetData
{
    public int ID;
    public int Rank;
    public int Race;
    public int NameID;
    public string ModelName = "";
    public string Card = "";
    public string Icon = "";
    public float Scale = 1;
    public int EXP = 1;
    public int ATK_Value = 0;
    public int ATK_Type = 1;
    public int ATK_Plus = 0;
    /// <summary>
    /// Attack bonus per breakthrough count, indexed 0 to 6. LoadData sets slot 0 to 0 and fills
    /// slots 1 to 6 from tupo1ATK through tupo6ATK, so any index the stat methods use must stay in
    /// that range.
    /// </summary>
    public int[] ATK_Add_list = new int[7];
    //默认攻击加成
    public int NormalAttackID = 0;
    public int CardSkillNumber = 1;
    //卡牌技能
    public string Skill1ID = "";
    public int Skill1Level;
    public string Skill2ID = "";
    public int Skill2Level;
    public string Skill3ID = "";
    public int Skill3Level;
    public int Cost = 0;
    public int CardFlash = 0;
    public int CardSoul = 0;
    public int HP_Value = 0;
    public int HP_Plus = 0;
    /// <summary>
    /// HP counterpart of ATK_Add_list, filled the same way from tupo1HP through tupo6HP.
    /// </summary>
    public int[] HP_Add_list = new int[7];
    /// <summary>
    /// Computed at load as (ATK_Value × 2.516 + HP_Value) × 100, from base values only. For
    /// example, ATK 100 and HP 500 give 75160.
    /// </summary>
    public float BasicFightValue;
    public int ChipType = 0;
    public string ChipIcon = "";
    public int ReactantType = 0;

    public int IsDegree = 0;
    public int ZiZhi;
    public int ZhuanShuShenQi;
    public int ShenQi1;
    public int ShenQi2;

    /// <summary>
    /// Looked up from the CardNameLocal table on every read, keyed by NameID as a string.
    /// </summary>
    public string Name
    {
        get
        {
            return GameApp.GetLocalization().GetText("CardNameLocal", NameID.ToString());
        }
    }
}


public class DBTupo
{
    public int tupoNum;              //突破次数
    public int TupoNeedCost;         //突破花费
    public int NeedCardNum;          //突破需要卡牌数量
    public DBRewardRuleItemData tupoNeedAward=new DBRewardRuleItemData();         //突破额外奖励   

}

public class DBTupoSkillData
{
    public int TupoNum;
    /// <summary>
    /// Skill levels after this breakthrough, one slot per card skill. LoadData builds it with three
    /// slots and carries earlier levels forward.
    /// </summary>
    public List<int> tupoSkill = new List<int>();
}

//卡牌数据
public class DBPet
{
    //卡牌数据管理
    Dictionary<int, DBPetData> DicPetData = new Dictionary<int, DBPetData>();

    //卡牌升级数据管理
    Dictionary<int, DBTupo> DicTupoDBData = new Dictionary<int, DBTupo>();

    /// <summary>
    /// Keyed by breakthrough count, with an extra seeded entry 0 that holds [0, 0, 0].
    /// </summary>
    Dictionary<int, DBTupoSkillData> DicTupoSkillData = new Dictionary<int, DBTupoSkillData>(); 

    public DBPet()
    {

    }

    /// <summary>
    /// Returns the live map, not a copy.
    /// </summary>
    public Dictionary<int, DBPetData> GetPetDic()
    {
        return DicPetData;
    }

    public Dictionary<int, DBTupo> GetDicPetTuPoDBData()
    {
        return DicTupoDBData;
    }

    public Dictionary<int, DBTupoSkillData> GetDicPetTupoSkillData()
    {
        return DicTupoSkillData;
    }
    //根据dbid获得对应的卡卡牌基础数据配置
    public DBPetData GetPetData(int dbID)
    {
        DBPetData data = null;
        // TryGetValue leaves data null for an unknown ID, so callers get null instead of an
        // exception.
        DicPetData.TryGetValue(dbID, out data);
        return data;
    }

    //加载数据
    public void LoadData(string fileName)
    {
        // All three maps are cleared first, so a missing file leaves them empty.
        DicPetData.Clear();
        DicTupoSkillData.Clear();
        DicTupoDBData.Clear();
        XmlDocument doc = new XmlDocument();

        TextAsset xmlText = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (xmlText == null)
        {
            Debug.LogError("<Load DBPel XML Failed>:filename = " + fileName);
            return;
        }

        doc.Load(new StringReader(xmlText.text));
        XmlElement root = doc.DocumentElement;

        foreach (XmlNode node in root.ChildNodes)
        {
            if (!(node is XmlElement))
            {
                continue;
            }
            // The tupo element is matched by name. Every other element child of the root is parsed
            // as a card row.
            if (node.Name == "tupo")
            {
                foreach (XmlNode Node in node)
                {
                    //突破信息
                    DBTupo data = new DBTupo();
                    data.tupoNum = CommonFunc.XmlGetValue<int>(Node as XmlElement, "tupo", 0);
                    data.NeedCardNum = CommonFunc.XmlGetValue<int>(Node as XmlElement, "cardnum", 0);
                    // The cost is fixed at 10 here rather than read from the row.
                    data.TupoNeedCost = 10;

                    //奖励信息
                    foreach (XmlNode Node1 in Node)
                    {
                        // Each child of a tupo row overwrites the award type but appends its
                        // positive params. With two award children, the type comes from the last
                        // child and paramList holds the params of both.
                        data.tupoNeedAward.type = (byte)CommonFunc.XmlGetValue<int>(Node1 as XmlElement, "awardtype", 0);

                        if (CommonFunc.XmlGetValue<int>(Node1 as XmlElement, "param1", 0) > 0)
                        {
                            data.tupoNeedAward.paramList.Add(CommonFunc.XmlGetValue<int>(Node1 as XmlElement, "param1", 0));
                        }

                        if (CommonFunc.XmlGetValue<int>(Node1 as XmlElement, "param2", 0) > 0)
                        {
                            data.tupoNeedAward.paramList.Add(CommonFunc.XmlGetValue<int>(Node1 as XmlElement, "param2", 0));
                        }

                        if (CommonFunc.XmlGetValue<int>(Node1 as XmlElement, "param3", 0) > 0)
                        {
                            data.tupoNeedAward.paramList.Add(CommonFunc.XmlGetValue<int>(Node1 as XmlElement, "param3", 0));
                        }
                    }
                    // Add throws on a repeated tupo value, which ends the load.
                    DicTupoDBData.Add(data.tupoNum, data);


                    DBTupoSkillData skillData = new DBTupoSkillData();
                    skillData.TupoNum = CommonFunc.XmlGetValue<int>(Node as XmlElement, "tupo", 0);

                    // The first tupo row seeds key 0 with three zero skill levels, the starting
                    // point that the copy below builds on.
                    if (DicTupoSkillData.Count == 0)
                    {
                        DBTupoSkillData skData = new DBTupoSkillData();
                        skData.TupoNum = 0;

                        for (int i = 0; i < 3; i++)
                        {
                            skData.tupoSkill.Add(0);
                        }

                        DicTupoSkillData.Add(skData.TupoNum, skData);
                    }
                    if (DicTupoSkillData.Count > 0)
                    {
                        // Each pass overwrites the list, so only the last key read, Count − 1,
                        // matters. That gives the levels of the previous breakthrough when tupo
                        // values run 1, 2, 3 in order. A missing key anywhere from 0 to Count − 1
                        // makes the indexer throw.
                        for (int i = 0; i < DicTupoSkillData.Count; i++)
                        {
                            skillData.tupoSkill.Clear();
                            skillData.tupoSkill.AddRange(DicTupoSkillData[i].tupoSkill);
                        }
                    }
                    // skillnum picks the slot and must be 1 to 3. Example: tupo 1 with skillnum 2
                    // and skilllevel 3 turns the copied [0,0,0] into [0,3,0]. Then tupo 2 with
                    // skillnum 1 and skilllevel 2 turns the copied [0,3,0] into [2,3,0].
                    skillData.tupoSkill[CommonFunc.XmlGetValue<int>(Node as XmlElement, "skillnum", 0) - 1] = CommonFunc.XmlGetValue<int>(Node as XmlElement, "skilllevel", 0);
                    DicTupoSkillData.Add(skillData.TupoNum, skillData);

                }
            }
            else
            {
                DBPetData data = new DBPetData();
                data.ID = CommonFunc.XmlGetValue<int>(node as XmlElement, "ID", 0);
                data.Rank = CommonFunc.XmlGetValue<int>(node as XmlElement, "Rank", 0);
                data.Race = CommonFunc.XmlGetValue<int>(node as XmlElement, "Race", 0);
                data.NameID = CommonFunc.XmlGetValue<int>(node as XmlElement, "NameID", 0);
                data.ModelName = CommonFunc.XmlGetValue<string>(node as XmlElement, "ModelName", "");
                data.Card = CommonFunc.XmlGetValue<string>(node as XmlElement, "Card", "");
                data.Icon = CommonFunc.XmlGetValue<string>(node as XmlElement, "Icon", "");
                // Scale falls back to 1 and the skill levels below fall back to 1, while the other
                // numeric columns fall back to 0.
                data.Scale = CommonFunc.XmlGetValue<float>(node as XmlElement, "Scale", 1);
                data.EXP = CommonFunc.XmlGetValue<int>(node as XmlElement, "EXP", 0);
                data.ATK_Type = CommonFunc.XmlGetValue<int>(node as XmlElement, "ATK_Type", 0);
                data.ATK_Value = CommonFunc.XmlGetValue<int>(node as XmlElement, "ATK_Value", 0);
                // The ATK_Add0 column supplies the per-level increment ATK_Plus, not a slot of
                // ATK_Add_list.
                data.ATK_Plus = CommonFunc.XmlGetValue<int>(node as XmlElement, "ATK_Add0", 0);
                data.ATK_Add_list[0] = 0;
                data.ATK_Add_list[1] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo1ATK", 0);
                data.ATK_Add_list[2] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo2ATK", 0);
                data.ATK_Add_list[3] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo3ATK", 0);
                data.ATK_Add_list[4] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo4ATK", 0);
                data.ATK_Add_list[5] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo5ATK", 0);
                data.ATK_Add_list[6] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo6ATK", 0);
                data.HP_Value = CommonFunc.XmlGetValue<int>(node as XmlElement, "HP_Value", 0);
                data.HP_Plus = CommonFunc.XmlGetValue<int>(node as XmlElement, "HP_Add0", 0);
                data.HP_Add_list[0] = 0;
                data.HP_Add_list[1] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo1HP", 0);
                data.HP_Add_list[2] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo2HP", 0);
                data.HP_Add_list[3] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo3HP", 0);
                data.HP_Add_list[4] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo4HP", 0);
                data.HP_Add_list[5] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo5HP", 0);
                data.HP_Add_list[6] = CommonFunc.XmlGetValue<int>(node as XmlElement, "tupo6HP", 0);
                data.NormalAttackID = CommonFunc.XmlGetValue<int>(node as XmlElement, "NormalAttackID", 0);
                data.CardSkillNumber = CommonFunc.XmlGetValue<int>(node as XmlElement, "CardSkillNumber", 0);
                data.Skill1ID = CommonFunc.XmlGetValue<string>(node as XmlElement, "Skill1ID", "");
                data.Skill1Level = CommonFunc.XmlGetValue<int>(node as XmlElement, "Skill1Level", 1);
                data.Skill2ID = CommonFunc.XmlGetValue<string>(node as XmlElement, "Skill2ID", "");
                data.Skill2Level = CommonFunc.XmlGetValue<int>(node as XmlElement, "Skill2Level", 1);
                data.Skill3ID = CommonFunc.XmlGetValue<string>(node as XmlElement, "Skill3ID", "");
                data.Skill3Level = CommonFunc.XmlGetValue<int>(node as XmlElement, "Skill3Level", 1);
                data.Cost = CommonFunc.XmlGetValue<int>(node as XmlElement, "Cost", 0);
                data.CardFlash = CommonFunc.XmlGetValue<int>(node as XmlElement, "CardFlash", 0);
                data.CardSoul = CommonFunc.XmlGetValue<int>(node as XmlElement, "CardSoul", 0);
                data.ReactantType = CommonFunc.XmlGetValue<int>(node as XmlElement, "ReactantType", 0);
                data.BasicFightValue = (data.ATK_Value * 2.516f + data.HP_Value) * 100f;
                // A repeated ID keeps the first card. The duplicate's remaining fields are still
                // read but then discarded.
                if (!DicPetData.ContainsKey(data.ID))
                {
                    DicPetData.Add(data.ID, data);
                }

                // These fields are set after the card is stored, which still takes effect because
                // the map holds the same object.
                data.ChipType = CommonFunc.XmlGetValue<int>(node as XmlElement, "ChipType", 0);
                data.ChipIcon = CommonFunc.XmlGetValue<string>(node as XmlElement, "ChipIcon", "");

                data.IsDegree = CommonFunc.XmlGetValue<int>(node as XmlElement, "IsDegree", 0);

                XmlElement elem = node as XmlElement;
                // ZiZhi is read only when the attribute exists; otherwise it stays at the int
                // default of 0.
                if (elem.HasAttribute("ZiZhi"))
                {
                    data.ZiZhi = CommonFunc.XmlGetValue<int>(node as XmlElement, "ZiZhi", 0);
                }
                data.ZhuanShuShenQi = CommonFunc.XmlGetValue<int>(node as XmlElement, "ZhuanShuShenQi", 0);
                data.ShenQi1 = CommonFunc.XmlGetValue<int>(node as XmlElement, "ShenQi1", 0);
                data.ShenQi2 = CommonFunc.XmlGetValue<int>(node as XmlElement, "ShenQi2", 0);
                
            }
        }
        root = null;
        doc = null;
    }

    /// <summary>
    /// 根据玩家等级获取怪物的突破次数
    /// </summary>
    /// <param name="Level"></param>
    /// <returns></returns>
    public int GetMonsterPetBreackThrough(int Level)
    {
        // Bands: levels 41 to 60 give 1, 61 to 80 give 2, anything above 80 gives 3, and 40 or
        // below gives 0.
        if (Level > 40 && Level <= 60) return 1;
        else if (Level > 60 && Level <= 80) return 2;
        else if (Level > 80) return 3;
        else return 0;
    }

    /// <summary>
    /// Monster HP is HP_Value plus (Level − 1) × HP_Plus plus the breakthrough bonus, scaled by
    /// rate percent with integer division after the multiply. Example: HP_Value 1000, HP_Plus 10,
    /// HP_Add_list[2] 200, Level 70, default tupoNum and rate 150 give (1000 + 690 + 200) × 150 /
    /// 100 = 2835.
    /// </summary>
    public int GetMonsterRealHp(DBPetData dbPet, int Level, int tupoNum = -1, int rate = 100)
    {
        // With the default −1, the count comes from the level bands. Unlike
        // GetMonsterPetBreackThrough, a level above 100 falls back to 0 here.
        if (tupoNum == -1)
        {
            if (Level > 40 && Level <= 60) { tupoNum = 1; }
            else if (Level > 60 && Level <= 80) { tupoNum = 2; }
            else if (Level > 80 && Level <= 100) { tupoNum = 3; }
            else tupoNum = 0;
        }

        // Level 100 multiplies HP_Plus by 100 instead of 99, so going from level 99 to 100 adds
        // two increments.
        if (Level == 100)
        {
            return ((dbPet.HP_Value + Level * dbPet.HP_Plus + dbPet.HP_Add_list[tupoNum]) * rate / 100);
        }
        return ((dbPet.HP_Value + (Level - 1) * dbPet.HP_Plus + dbPet.HP_Add_list[tupoNum]) * rate / 100);
    }

    /// <summary>
    /// Attack counterpart of GetMonsterRealHp, using ATK_Value, ATK_Plus and ATK_Add_list with the
    /// same bands and the same level-100 rule.
    /// </summary>
    public int GetMonsterRealAtk(DBPetData dbPet, int Level, int tupoNum = -1, int rate = 100)
    {
        if (tupoNum == -1)
        {
            if (Level > 40 && Level <= 60) { tupoNum = 1; }
            else if (Level > 60 && Level <= 80) { tupoNum = 2; }
            else if (Level > 80 && Level <= 100) { tupoNum = 3; }
            else tupoNum = 0;
        }

        if (Level == 100)
        {
            return ((dbPet.ATK_Value + Level * dbPet.ATK_Plus + dbPet.ATK_Add_list[tupoNum]) * rate / 100);
        }
        return ((dbPet.ATK_Value + (Level - 1) * dbPet.ATK_Plus + dbPet.ATK_Add_list[tupoNum]) * rate / 100);
    }

    /// <summary>
    /// Bag-card HP uses the pet's own BreakThroughNum as the bonus index and applies no rate. The
    /// same level-100 rule applies.
    /// </summary>
    public int GetBagCardRealHp(Pet Apet, int level)
    {
        if (level == 100)
        {
            return Apet.DBData.HP_Value + Apet.DBData.HP_Add_list[Apet.BreakThroughNum] + level * Apet.DBData.HP_Plus;
        }
        return Apet.DBData.HP_Value + Apet.DBData.HP_Add_list[Apet.BreakThroughNum] + (level - 1) * Apet.DBData.HP_Plus;
    }

    /// <summary>
    /// Attack counterpart of GetBagCardRealHp, with the same index and level-100 rule.
    /// </summary>
    public int GetBagCardRealAtk(Pet Apet, int level)
    {
        if (level == 100)
        {
            return Apet.DBData.ATK_Value + Apet.DBData.ATK_Add_list[Apet.BreakThroughNum] + level * Apet.DBData.ATK_Plus;
        }
        return Apet.DBData.ATK_Value + Apet.DBData.ATK_Add_list[Apet.BreakThroughNum] + (level - 1) * Apet.DBData.ATK_Plus;
    }

    /// <summary>
    /// Returns only the breakthrough bonus for a level: 41 to 60 use slot 1, 61 to 80 use slot 2,
    /// and 81 to 100 use slot 3. Levels of 40 or below, or above 100, use slot 0.
    /// </summary>
    public int GetMonster_ATKADD_Value(DBPetData dbPet, int Level)
    {
        if (Level > 40 && Level <= 60) return dbPet.ATK_Add_list[1];
        else if (Level > 60 && Level <= 80) return dbPet.ATK_Add_list[2];
        else if (Level > 80 && Level <= 99) return dbPet.ATK_Add_list[3];
        else if (Level == 100) return dbPet.ATK_Add_list[3];
        else return dbPet.ATK_Add_list[0];
    }

    /// <summary>
    /// HP counterpart of GetMonster_ATKADD_Value, with the same bands.
    /// </summary>
    public int GetMonster_HPADD_Value(DBPetData dbPet, int Level)
    {
        if (Level > 40 && Level <= 60) return dbPet.HP_Add_list[1];
        else if (Level > 60 && Level <= 80) return dbPet.HP_Add_list[2];
        else if (Level > 80 && Level <= 99) return dbPet.HP_Add_list[3];
        else if (Level == 100) return dbPet.HP_Add_list[3];
        else return dbPet.HP_Add_list[0];
    }
}
