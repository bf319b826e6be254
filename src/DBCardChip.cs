/*
 * Loads card chip records from an XML resource and answers lookups between chips, cards and races.
 * _LoadRank fills three tables from each element under the root: chip ID to record, card ID to
 * chip ID, and race to the list of chips of that race. The getters read these tables and return 0,
 * null or false when a key is absent. LoadData must therefore run before any lookup gives data.
 */
using System.Xml;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;


public class DBCardChipData
{
    public uint ID;
    public uint CardID;
    public uint RequiredNum;
    public byte Rank;
    public uint Race;
    public byte VersatileSupport;
}
public class DBCardChip
{
    /// <summary>
    /// Chip ID to record; a repeated chip ID replaces the earlier record.
    /// </summary>
    private Dictionary<uint, DBCardChipData> m_DicDBCardChip = new Dictionary<uint,DBCardChipData>();
    /// <summary>
    /// Race to the chips of that race in file order; records are appended, so a repeated chip ID
    /// appears twice in its race list.
    /// </summary>
    private Dictionary<uint, List<DBCardChipData>> m_DicRaceList = new Dictionary<uint, List<DBCardChipData>>();
    /// <summary>
    /// Card ID to chip ID; when two chips name the same card, the later one wins.
    /// </summary>
    private Dictionary<uint, uint> m_CardIDDic = new Dictionary<uint, uint>();

    //根据名将Id获得碎片Id
    public uint GetChipIDByCardID(uint id)
    {
        if (m_CardIDDic.ContainsKey(id)) return m_CardIDDic[id];
        return 0;
    }

    public uint GetCardIDByChipID(uint id)
    {
        if (m_DicDBCardChip.ContainsKey(id))
        {
            return m_DicDBCardChip[id].CardID;
        }
        return 0;
    }
    
    public List<DBCardChipData> GetChipDataByRace(uint raceType)
    { 
        // Returns the stored list itself, so changes made by the caller alter the table; returns
        // null for a race with no chips.
        if(m_DicRaceList.ContainsKey(raceType)) return m_DicRaceList[raceType];
        return null;
    }

    public uint GetChipRequiredNum(uint chipID)
    {
        if (m_DicDBCardChip.ContainsKey(chipID))
        {
            return m_DicDBCardChip[chipID].RequiredNum;
        }
        return 0;
    }

    public bool TryGetDBCardChipData(uint id, ref DBCardChipData data)
    {
        if (m_DicDBCardChip.ContainsKey(id))
        {
            data = m_DicDBCardChip[id];
            return true;
        }
        return false;
    }

    public bool TryGetDBCardChipDataByCardID(uint ucardId, ref DBCardChipData data)
    {
        if (m_CardIDDic.ContainsKey(ucardId))
        {
            // The chip record is present whenever the card is found, because _LoadRank writes both
            // tables in the same step and nothing removes entries.
            uint uChipId = GetChipIDByCardID(ucardId);
            data = m_DicDBCardChip[uChipId];
            return true;
        }
        return false;
    }

    /// <summary>
    /// The tables are not cleared, so loading again overwrites matching IDs and appends a second
    /// copy of each record to the race lists.
    /// </summary>
    public void LoadData(string fileName)
    {
        XmlDocument doc = new XmlDocument();

        TextAsset content = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (content == null)
        {
			UnityEngine.Debug.LogWarning("Load DBCard DB Failed!");
            return;
        }
        doc.Load(new StringReader(content.text));

        XmlElement rootElemment = doc.DocumentElement;
        _LoadRank(rootElemment);

        rootElemment = null;
        doc = null;
    }

    private void _LoadRank(XmlNode pnode)
    {
        XmlElement rootElement = pnode as XmlElement;
        XmlNodeList chipList = rootElement.ChildNodes;

        for (int i = 0; i < chipList.Count; i++)
        {
            XmlElement element = chipList[i] as XmlElement;
            // Comments and text nodes are skipped.
            if (element == null)
                continue;

            DBCardChipData tempData = new DBCardChipData();

            tempData.ID = CommonFunc.XmlGetValue<uint>(element, "ID", 0);
            tempData.CardID = CommonFunc.XmlGetValue<uint>(element, "CardID", 0);
            tempData.RequiredNum = CommonFunc.XmlGetValue<uint>(element, "Num", 0);
            // Values passed for missing fields are Rank 5 and Race 1, and 0 for the rest.
            tempData.Rank = CommonFunc.XmlGetValue<byte>(element, "Rank", 5);
            tempData.Race = CommonFunc.XmlGetValue<uint>(element, "Race", 1);
            tempData.VersatileSupport = CommonFunc.XmlGetValue<byte>(element, "VersatileSupport", 0);

            m_DicDBCardChip[tempData.ID] = tempData;
            m_CardIDDic[tempData.CardID] = tempData.ID;

            if (m_DicRaceList.ContainsKey(tempData.Race))
            {
                m_DicRaceList[tempData.Race].Add(tempData);
            }
            else
            {
                List<DBCardChipData> chipData = new List<DBCardChipData>();
                chipData.Add(tempData);
                m_DicRaceList.Add(tempData.Race, chipData);
            }
        }
    }
}
