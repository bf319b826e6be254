/*
 * Loads card origin data from an XML resource into a table keyed by card ID. LoadData only hands
 * the file name and _LoadDataCallback to the resource manager. Parsing happens when that callback
 * receives the loaded object, so the table stays empty until then. Each element under the root
 * becomes one record, and that element's own child elements become the record's level entries.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;


public class DBCardFromLevelData
{
    public string GuanKaLocal = null;
    public int ShiLianId = 0;
}

public class DBCardFromBasicData
{
    public int CardDBID = 0;
    public string CardName = null;
    public string FromLocal = null;
    public List<DBCardFromLevelData> LevelList = new List<DBCardFromLevelData>();

}
    
public class DBCardFrom
{
    private Dictionary<int, DBCardFromBasicData > m_dicCardFromBasicData = new Dictionary<int, DBCardFromBasicData>();

    //获取名将来源Basic表的数据
    public Dictionary<int, DBCardFromBasicData> GetDicBasicData()
    {
        return m_dicCardFromBasicData;
    }

    /// <summary>
    /// Returns null for an unknown ID.
    /// </summary>
    public DBCardFromBasicData GetBasicDataByID(int dbID)
    {
        if (m_dicCardFromBasicData.ContainsKey(dbID))
        {
            return m_dicCardFromBasicData[dbID];
        }
        return null;
    }

    public void LoadData(string strFilename)
    {
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, _LoadDataCallback);
    }

    void _LoadDataCallback(UnityEngine.Object dataObj)
    {
        XmlDocument doc = new XmlDocument();
        // 读取xml文件
        TextAsset content = (TextAsset)dataObj;
        // A null result logs a warning and leaves the table unchanged.
        if (content == null)
        {
			UnityEngine.Debug.LogWarning("Load CardFrom DB Failed!");
            return;
        }
        doc.Load(new StringReader(content.text));

        XmlElement rootElement = doc.DocumentElement;
        XmlNodeList nodelist = rootElement.ChildNodes;

        foreach (XmlNode node in nodelist)
        {
            if (!(node is XmlElement))
            {
                continue;
            }

            XmlElement BasicElement = (XmlElement)node;
            DBCardFromBasicData tempBasicData = new DBCardFromBasicData();
            // GetAttribute returns an empty string for an absent attribute, so XmlConvert.ToInt32
            // throws on a missing or non-numeric ID, while CardName and FromLocal just become
            // empty.
            tempBasicData.CardDBID = XmlConvert.ToInt32(BasicElement.GetAttribute("ID"));
            tempBasicData.CardName = BasicElement.GetAttribute("CardName");
            tempBasicData.FromLocal = BasicElement.GetAttribute("FromLocal");

            // Records without child nodes keep an empty LevelList.
            if (BasicElement.FirstChild != null)
            {
                foreach (XmlNode childNode in BasicElement.ChildNodes)
                {
                    if (!(childNode is XmlElement))
                    {
                        continue;
                    }

                    XmlElement LevelElement = childNode as XmlElement;
                    DBCardFromLevelData tempLevelData = new DBCardFromLevelData();
                    // The same rule applies here: ShiLianId must be present and numeric, or
                    // parsing throws.
                    tempLevelData.ShiLianId = XmlConvert.ToInt32(LevelElement.GetAttribute("ShiLianId"));
                    tempLevelData.GuanKaLocal = LevelElement.GetAttribute("GuanKaLocal");
                    tempBasicData.LevelList.Add(tempLevelData);
                }
            }

            // The table is never cleared and Add throws on a repeated ID, so loading the same file
            // a second time fails on its first record.
            m_dicCardFromBasicData.Add(tempBasicData.CardDBID, tempBasicData);
        }

    }
}
