/*
 * Loads waiting-screen entries from an XML text resource, each naming a pet, an animation and a
 * tip, and hands one out at random. LoadData fills the table by Id and keeps the first row for a
 * repeated Id.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class DBWaitingData
{
    public int nPetID;
    public string sAnimationName;
    public int nTipsID;
};

public class DBWaiting
{
    private Dictionary<int, DBWaitingData> m_DicWaitingInfo =
        new Dictionary<int, DBWaitingData>();

    public DBWaitingData GetWaitingInfo()
    {
        // Random.Range with int bounds excludes the upper bound, so with 3 entries the id is 1, 2
        // or 3. Ids must run from 1 without gaps, and any drawn id not in the table, including on
        // an empty table, yields null.
        int id = UnityEngine.Random.Range(0, m_DicWaitingInfo.Count) + 1;
        DBWaitingData data = null;
        m_DicWaitingInfo.TryGetValue(id, out data);
        return data;
    }

    public void LoadData(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (textAsset == null)
        {
            Debug.LogWarning(string.Format("Load WaitingData DB Failed!"));
            return;
        }
        xmlDoc.Load(new StringReader(textAsset.text));

        XmlElement root = xmlDoc.DocumentElement;
        XmlNodeList items = root.ChildNodes;

        foreach (XmlNode item in items)
        {
            if (!(item is XmlElement)) continue;

            DBWaitingData data = new DBWaitingData();
            int id = CommonFunc.XmlGetValue<int>(item as XmlElement, "Id", 0);
            data.nPetID = CommonFunc.XmlGetValue<int>(item as XmlElement, "DBID", 0);
            // A missing ActionID falls back to the literal text ActionID.
            data.sAnimationName = CommonFunc.XmlGetValue<string>(item as XmlElement, "ActionID", "ActionID");
            data.nTipsID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Tips", 0);
            if (!m_DicWaitingInfo.ContainsKey(id))
            {
                m_DicWaitingInfo.Add(id, data);
            }
        }

        root = null;
        xmlDoc = null;
    }
}
