/*
 * Holds report-event entries keyed by ID. They are parsed from an XML file inside the resource
 * manager's load callback, so lookups find nothing until that callback has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
public class DBReportEventData
{
    public int ID;
    public int IDinAllSkill;
    public string Name;

    public DBReportEventData()
    {

    }
}

public class DBReportEvent
{
    //存储事件配置的dic
    public Dictionary<int, DBReportEventData> m_dicReportEvent = new Dictionary<int, DBReportEventData>();

    public DBReportEvent()
    {

    }

    public Dictionary<int, DBReportEventData> GetReportEventData()
    {
        return m_dicReportEvent;
    }

    /// <summary>
    /// Returns null for an unknown ID, because TryGetValue then leaves data at its default.
    /// </summary>
    public DBReportEventData GetReportEventData(int id)
    {
        DBReportEventData data = null;
        m_dicReportEvent.TryGetValue(id,out data);
        return data;
    }

    /// <summary>
    /// 得到所有技能中的Id
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public int GetAllSkillID(int nID)
    {
        // Linear scan comparing each entry's ID field, returning -1 when none matches. Entries are
        // keyed by that same ID during loading, so any match is also the entry stored under that
        // key.
        foreach(DBReportEventData data in m_dicReportEvent.Values)
        {
            if (nID == data.ID)
            {
                return data.IDinAllSkill;
            }
        }

        return -1;
    }
    ////加载数据
    public void LoadData(string strFilename)
    {
        // Only requests the resource; the parsing happens in _LoadDataCallback.
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, _LoadDataCallback);
    }

    private void _LoadDataCallback(UnityEngine.Object dataObj)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset strFile = (TextAsset)dataObj;

        if (strFile == null)
        {
            Debug.LogWarning("Load DBReportEvent DB Failed!");
            return;
        }

        xmlDoc.Load(new System.IO.StringReader(strFile.text));
        XmlElement root = xmlDoc.DocumentElement;
        XmlNodeList petNodeList = root.ChildNodes;
        foreach (XmlNode node in petNodeList)
        {
            if (node is XmlElement == false)
                continue;

            XmlElement element = (XmlElement)node;
            // XmlConvert parses the attributes, so a missing or non-numeric ID or IDinAllSkill
            // throws and stops the remaining elements from loading.
            int nID = XmlConvert.ToInt32(element.GetAttribute("ID"));

            DBReportEventData data = new DBReportEventData();
            data.ID = nID;
            data.Name = element.GetAttribute("Name");
            data.IDinAllSkill = XmlConvert.ToInt32(element.GetAttribute("IDinAllSkill"));

            // Dictionary.Add throws on a repeated ID, so IDs in the file must be unique; entries
            // added before the failure remain.
            m_dicReportEvent.Add(nID, data);
        }
    }
}
