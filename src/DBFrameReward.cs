/*
 * Loads frame reward rows from an XML table into a dictionary keyed by ID and serves them by ID or
 * as the whole table. LoadData turns every element child of the root into one row, and the getters
 * read that dictionary afterwards.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class FrameRewardData
{
    public int ID;
    public int Type;
    public int Num;
    public int Condition;
    public int RewardID;
}

public class DBFrameReward
{
    private Dictionary<int, FrameRewardData> m_dicFrameRewardData = new Dictionary<int, FrameRewardData>();

    /// <summary>
    /// Returns the live dictionary, so changes made by callers alter the loaded table.
    /// </summary>
    public Dictionary<int, FrameRewardData> GetFrameRewardDBData()
    {
        return m_dicFrameRewardData;
    }

    public FrameRewardData GetFrameDataByID(int id)
    {
        // Returns null for an unknown ID.
        FrameRewardData data = null;
        m_dicFrameRewardData.TryGetValue(id, out data);
        return data;
    }

    public void LoadData(string strFilename)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset tex = (TextAsset)GameApp.GetResourceManager().GetResource(strFilename);
        if (tex == null)
        {
            Debug.LogWarning("Load FrameReward DB Failed!");
            return;
        }
        xmlDoc.Load(new System.IO.StringReader(tex.text));

        XmlElement rootNode = xmlDoc.DocumentElement;
        XmlNodeList nodes = rootNode.ChildNodes;
        int count = 0;
        foreach (XmlNode node in nodes)
        {
            ++count;
            if (!(node is XmlElement))
            {
                continue;
            }

            FrameRewardData data = new FrameRewardData();
            XmlElement element = node as XmlElement;
            data.ID = CommonFunc.XmlGetValue<int>(element, "ID", 0);
            data.Type = CommonFunc.XmlGetValue<int>(element, "Type", 0);
            data.Num = CommonFunc.XmlGetValue<int>(element, "Num", 0);
            data.Condition = CommonFunc.XmlGetValue<int>(element, "Condition", 0);
            data.RewardID = CommonFunc.XmlGetValue<int>(element, "RewardID", 0);
            // Dictionary.Add throws ArgumentException on a repeated ID, which stops the load
            // partway; missing attributes default to 0.
            m_dicFrameRewardData.Add(data.ID, data);
        }

        rootNode = null;
        xmlDoc = null;
    }
}
