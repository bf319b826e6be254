/*
 * Keeps a table of SkillData by integer ID, filled from XML resources loaded through the resource
 * manager. LoadAllSkills parses each child element fully as it is read. LoadData instead registers
 * bare entries from a list file and then asks every entry in the table to load its own data. In
 * both paths the first element with a given ID wins and later duplicates are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class SkillManager : MonoBehaviour
{
    public Dictionary<int, SkillData> DicData = new Dictionary<int, SkillData>();

    /// <summary>
    /// 加载所有的skill配置文件
    /// </summary>
    /// <param name="fileName"></param>
    public void LoadAllSkills(string fileName)
    {
        //这个类是加载所有的技能数据
        GameApp.GetResourceManager().Load(fileName, LoadManager.ResType.XML,
            _LoadDataCallback);
    }

    private void _LoadDataCallback(UnityEngine.Object dataObj)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // Setting the resolver to null stops the parser from fetching external resources
        // referenced by the XML.
        xmlDoc.XmlResolver = null;

        TextAsset data = dataObj as TextAsset;
        // Anything that is not a TextAsset, including null, leaves the table untouched.
        if (data == null)
            return;

        xmlDoc.Load(new StringReader(data.text));

        XmlNode root = xmlDoc.DocumentElement;
        foreach (var element in root.ChildNodes)
        {
            if ((element is XmlElement) == false)
                continue;

            //先判断是否存在
            int tmpID = CommonFunc.XmlGetValue<int>(element as XmlElement, "id", 0);
            string tmpName = CommonFunc.XmlGetValue<string>(element as XmlElement, "name", "none");
            float tmpTime = CommonFunc.XmlGetValue<float>(element as XmlElement, "time", 0);
            // The attributes read here are lowercase id, name and time. Missing ones give 0,
            // "none" and 0, so several elements without an id all map to key 0 and only the first
            // is kept.
            if (DicData.ContainsKey(tmpID) == false)
            {
                SkillData skillData = new SkillData(tmpID, tmpName, tmpTime);
                skillData.LoadData(element as XmlElement);
                DicData.Add(tmpID, skillData);
            }
        }
    }

    /// <summary>
    /// 获取skilldata
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public SkillData GetSkillData(int id)
    {
        // Returns null after a warning when the ID was never loaded, so callers must check the
        // result.
        SkillData tmp = null;
        if (DicData.TryGetValue(id, out tmp) == false)
        {
            Debug.LogWarning("<SkillManager.GetSkillData Failed> ID = " + id);
        }
        return tmp;
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    /// <param name="fileName"></param>
    public void LoadData(string fileName)
    {
        //先处理注册表:
        LoadRegisterFile(fileName);

        // This loop covers whatever DicData holds when it runs, so entries from the register file
        // are included only if its load callback has already run by then.
        foreach (var pair in DicData)
        {
            pair.Value.LoadData();
        }
    }

    /// <summary>
    /// 加载skilllist文件
    /// </summary>
    /// <param name="fileName"></param>
    private void LoadRegisterFile(string fileName)
    {
        GameApp.GetResourceManager().Load(fileName, LoadManager.ResType.XML,
            _LoadDataCallback2);
    }

    private void _LoadDataCallback2(UnityEngine.Object dataObj)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;

        TextAsset data = dataObj as TextAsset;
        if (data == null)
            return;

        xmlDoc.Load(new StringReader(data.text));

        XmlNode root = xmlDoc.DocumentElement;
        foreach (var element in root.ChildNodes)
        {
            if ((element is XmlElement) == false)
                continue;

            //先判断是否存在
            int tmpID = CommonFunc.XmlGetValue<int>(element as XmlElement, "ID", 0);
            string tmpName = CommonFunc.XmlGetValue<string>(element as XmlElement, "Name", "none");
            int tmpTime = CommonFunc.XmlGetValue<int>(element as XmlElement, "time", 0);
            // Unlike _LoadDataCallback, this reads capitalised ID and Name and an integer time. It
            // adds the entry without loading its details, which come from the later per-entry
            // LoadData call.
            if (DicData.ContainsKey(tmpID) == false)
            {
                DicData.Add(tmpID, new SkillData(tmpID, tmpName, tmpTime));
            }
        }
    }
}
