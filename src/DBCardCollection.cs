/*
 * Loads card collection entries from an XML resource into a table keyed by entry ID and sums their
 * fame. LoadData resets both the table and the total, then reads Race, ID, CardID, Name and Fame
 * from each element under the root. Only entries with an ID below 10000 enter the table, but every
 * element's Fame counts toward TotalFame.
 */
using System.Xml;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;


public class CardCollectionData
{
    public int Race = 0;
    public int ID = 0;
    public int CardId = 0;
    public int Fame = 0;
    public string Name = string.Empty;
}

public class DBCardCollection
{
    
    private int totalFame = 0;
    private Dictionary<int, CardCollectionData> m_dicCardCollection = new Dictionary<int, CardCollectionData>();

    public int TotalFame
    {
        get
        {
            return totalFame;
        }
    }

    //获取名人堂DB数据
    public Dictionary<int, CardCollectionData> GetCardCollectionDBData()
    {
        // Returns the live table, not a copy, so callers that modify it change what every later
        // lookup sees.
        return m_dicCardCollection;
    }

    //根据Id获得列表中某一项数据
    public CardCollectionData GetCardCollectionDataById(int id)
    {
        CardCollectionData data = null;
        m_dicCardCollection.TryGetValue(id, out data);
        return data;
    }

    public CardCollectionData GetCardCollectionDataByCardId(int id)
    {
         // Linear scan that returns the first match in dictionary enumeration order, or null when
         // no entry has that card ID.
         foreach (var kvp in m_dicCardCollection)
         {
             if (kvp.Value.CardId == id)
             {
                 return kvp.Value;
             }
         }

        return null;
    }

    public void LoadData(string strFilename)
    {
        XmlDocument doc = new XmlDocument();

        // 读取xml文件
        TextAsset content = (TextAsset)GameApp.GetResourceManager().GetResource(strFilename);
        // A missing resource returns before the reset, so the earlier table and total stay in
        // place.
        if (content == null)
        {
			UnityEngine.Debug.LogWarning("Load CardCollection DB Failed!");
            return;
        }
        doc.Load(new StringReader(content.text));


        // 遍历节点
        XmlElement rootElement = doc.DocumentElement;
        XmlNodeList firstList = rootElement.ChildNodes;

        totalFame = 0;
        m_dicCardCollection.Clear();

        foreach (XmlNode childNode in firstList)
        {
            XmlElement element = childNode as XmlElement;
            if (element == null)
                continue;

            CardCollectionData collectionData = new CardCollectionData();

            collectionData.Race = CommonFunc.XmlGetValue<int>(element, "Race", 0);
            collectionData.ID = CommonFunc.XmlGetValue<int>(element, "ID", 0);
            collectionData.CardId = CommonFunc.XmlGetValue<int>(element, "CardID", 0);
            collectionData.Name = CommonFunc.XmlGetValue<string>(element, "Name", string.Empty);
            collectionData.Fame = CommonFunc.XmlGetValue<int>(element, "Fame", 0);
            // Example: one element with ID 5 and Fame 10 and one with ID 10001 and Fame 20 leave a
            // single table entry and a TotalFame of 30. A repeated ID below 10000 makes Add throw.
            if (10000 > collectionData.ID)
            {
                m_dicCardCollection.Add(collectionData.ID, collectionData);
            }
            totalFame += CommonFunc.XmlGetValue<int>(element, "Fame", 0);
        }

        rootElement = null;
        doc = null;
    }

}
