/*
 * Loads pet skill rows from an XML resource into a map keyed by skill ID, then loads the skill
 * icon atlas prefab. LoadData parses every element child of the root as one skill. GetPetData
 * looks entries up afterward and returns null for an ID that was not loaded.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.IO;

//技能数据
public class DBPetSkillData
{
    public int ID;
    public string Type;
    public string SubType;
    public int TriggerRate = 0;
    public int RaceType = 0;
    public int Target = 0;
    public string Name;
    public string Icon;
    public string Colour;
    public int Level;
    public int NextLevelID = 0;
    public int TotalEffectNum = 0;
    public int Effect1Num = 0;
    public int Effect1Percent = 0;
    public int Effect2Num = 0;
    public int Effect2Percent = 0;
    public int Effect3Num = 0;
    public int Effect3Percent = 0;
    public int Effect4Num = 0;
    public int Effect4Percent = 0;
    public int Param1 = 0;
    public int EventID = 0;
    public int CancelEventID = 0;
    public int LevelUpGold = 0;
    public int LevelUpScroll = 0;
}

//宠物技能数据
public class DBPetSkill
{
    /// <summary>
    /// Not cleared by LoadData, so repeated loads add to it, and an ID already present keeps its
    /// first row.
    /// </summary>
    Dictionary<int, DBPetSkillData> DicPetData = new Dictionary<int, DBPetSkillData>();
    /// <summary>
    /// Filled at the end of LoadData, only when the skill file was found; it is null until then.
    /// </summary>
    public GameObject SkillAtlas = null;

    //根据dbid获得技能基础数据
    public DBPetSkillData GetPetData(int dbID)
    {
        DBPetSkillData data = null;
        // TryGetValue leaves data null when the ID is missing.
        DicPetData.TryGetValue(dbID, out data);
        return data;
    }

    //加载数据
    public void LoadData(string fileName)
    {
        // Nothing is cleared here. A missing file logs an error and leaves both the map and
        // SkillAtlas as they were.
        XmlDocument doc = new XmlDocument();

        TextAsset xmlText = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (xmlText == null)
        {
            Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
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
            DBPetSkillData data = new DBPetSkillData();

            data.ID = CommonFunc.XmlGetValue<int>(node as XmlElement, "ID", 0);
            // String fields pass their own attribute name as the fallback value, while numeric
            // fields fall back to 0.
            data.Type = CommonFunc.XmlGetValue<string>(node as XmlElement, "Type", "Type");
            data.SubType = CommonFunc.XmlGetValue<string>(node as XmlElement, "SubType", "SubType");
            data.TriggerRate = CommonFunc.XmlGetValue<int>(node as XmlElement, "TriggerRate", 0);
            data.RaceType = CommonFunc.XmlGetValue<int>(node as XmlElement, "RaceType", 0);
            data.Target = CommonFunc.XmlGetValue<int>(node as XmlElement, "Target", 0);
            data.Name = CommonFunc.XmlGetValue<string>(node as XmlElement, "Name", "Name");
            data.Icon = CommonFunc.XmlGetValue<string>(node as XmlElement, "Icon", "Icon");
            data.Colour = CommonFunc.XmlGetValue<string>(node as XmlElement, "Colour", "Colour");
            data.Level = CommonFunc.XmlGetValue<int>(node as XmlElement, "Level", 0);
            data.NextLevelID = CommonFunc.XmlGetValue<int>(node as XmlElement, "NextLevelID", 0);
            data.TotalEffectNum = CommonFunc.XmlGetValue<int>(node as XmlElement, "TotalEffectNum", 0);
            data.Effect1Num = CommonFunc.XmlGetValue<int>(node as XmlElement, "Effect1Num", 0);
            data.Effect1Percent = CommonFunc.XmlGetValue<int>(node as XmlElement, "Effect1Percent", 0);
            data.Effect2Num = CommonFunc.XmlGetValue<int>(node as XmlElement, "Effect2Num", 0);
            data.Effect2Percent = CommonFunc.XmlGetValue<int>(node as XmlElement, "Effect2Percent", 0);
            data.Effect3Num = CommonFunc.XmlGetValue<int>(node as XmlElement, "Effect3Num", 0);
            data.Effect3Percent = CommonFunc.XmlGetValue<int>(node as XmlElement, "Effect3Percent", 0);
            data.Effect4Num = CommonFunc.XmlGetValue<int>(node as XmlElement, "Effect4Num", 0);
            data.Effect4Percent = CommonFunc.XmlGetValue<int>(node as XmlElement, "Effect4Percent", 0);
            data.Param1 = CommonFunc.XmlGetValue<int>(node as XmlElement, "Param1", 0);
            data.EventID = CommonFunc.XmlGetValue<int>(node as XmlElement, "EventID", 0);
            data.CancelEventID = CommonFunc.XmlGetValue<int>(node as XmlElement, "CancelEventID", 0);
            data.LevelUpGold = CommonFunc.XmlGetValue<int>(node as XmlElement, "LevelUpGold", 0);
            data.LevelUpScroll = CommonFunc.XmlGetValue<int>(node as XmlElement, "LevelUpScroll", 0);

            // The first row wins for a repeated ID, and later duplicates are dropped without an
            // error.
            if (!DicPetData.ContainsKey(data.ID))
            {
                DicPetData.Add(data.ID, data);
            }
        }
        root = null;
        doc = null;

        // Loaded on every successful call after parsing, replacing any earlier reference. The as
        // cast leaves it null if the resource is not a GameObject.
        SkillAtlas = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Skill/SkillAtlas") as GameObject;
    }
}
