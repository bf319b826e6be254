/*
 * Holds tower floor data, tower team lineups and revive prices, each read from an XML text
 * resource through the resource manager's Load call with a callback. The Load methods only request
 * the resource, and the matching callback parses it into the private tables, so the lookups see
 * data only after that callback has run. Floor rows are keyed by ID and grouped into towers by
 * TowerID, so the first and top floor of a tower are found by scanning for the lowest and highest
 * key with that TowerID. Revive prices are kept sorted by purchase count so that the price lookup
 * can walk them in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class TowerLevelData
{
	public int	ID							= 0;
	public int	TowerID						= 0;
	public int	NextLevel					= 0;
	public string NameLocalID				= string.Empty;
	public int	ExploreID					= 0;
	public int	TeamType1					= 0;
	public int	TeamType2					= 0;
	public int	TeamType3					= 0;
	public int	TeamType4					= 0;
	public int	Degree						= 0;
	public int	HPAdd						= 0;
	public int	ATKAdd						= 0;
	public int	RankLevel1					= 0;
	public int	RankLevel2					= 0;
	public int	RankLevel3					= 0;
	public int	RankLevel4					= 0;
	public int	RankLevel5					= 0;
	public int	RankLevel6					= 0;
	
	public string Name						= string.Empty;

	/// <summary>
	/// Maps ranks 1 to 6 onto RankLevel1 through RankLevel6, and any other rank, including 0 or a
	/// negative one, yields 100. A RankLevel value missing from the XML loads as 0, so that rank
	/// then returns 0.
	/// </summary>
	public int GetLevelByRank(int rank)
	{
		int level = 0;
		switch (rank)
		{
		case 1:
			{
				level = RankLevel1;
			}
			break;
		case 2:
			{
				level = RankLevel2;
			}
			break;
		case 3:
			{
				level = RankLevel3;
			}
			break;
		case 4:
			{
				level = RankLevel4;
			}
			break;
		case 5:
			{
				level = RankLevel5;
			}
			break;
		case 6:
			{
				level = RankLevel6;
			}
			break;
		default:
			{
				level = 100;
			}
			break;
		}
		return level;
	}
}

public class TowerTeamData
{
	public int	ID				= 0;
	public int	Card1			= 0;
	public int	Card2			= 0;
	public int	Card3			= 0;
}

public class DBTower
{
    /// <summary>
    /// Holds one row of the revive price table: the purchase number it applies to and the diamond
    /// price for it.
    /// </summary>
    private struct DbTowerRelivePrice
    {
        public int buyCount;
        public int relivePrice;
    }

	/// <summary>
	/// Floor rows keyed by their ID. The first-floor and top-floor lookups order floors by this ID
	/// alone and do not follow NextLevel.
	/// </summary>
	private Dictionary<int, TowerLevelData> m_DicTowerLevel = new Dictionary<int,TowerLevelData>();
	private Dictionary<int, TowerTeamData> m_DicTowerTeam = new Dictionary<int, TowerTeamData>();
    private List<DbTowerRelivePrice> m_ListTowerRelivePrice = new List<DbTowerRelivePrice>();

	public DBTower()
	{

	}
	
	public void LoadLevelData(string strFilename)
	{
		GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, LoadLevelDataCallback);
	}

	private void LoadLevelDataCallback(UnityEngine.Object dataObj)
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset textAsset = (TextAsset)dataObj;
		// A null object from the loader logs a warning and leaves the level table unchanged.
		if (textAsset == null)
		{
			Debug.LogWarning(string.Format("Load Tower Level DB Failed!"));
			return;
		}
		xmlDoc.Load(new StringReader(textAsset.text));

		XmlElement root         = xmlDoc.DocumentElement;
		XmlNodeList items       = root.ChildNodes;

		foreach(XmlNode item in items)
		{
			XmlElement child = item as XmlElement;
			if (child == null)
				continue;

			TowerLevelData	data		= new TowerLevelData();
			
			data.ID						= CommonFunc.XmlGetValue<int>(child, "ID", 0);
			data.TowerID				= CommonFunc.XmlGetValue<int>(child, "TowerID", 0);
			data.NextLevel				= CommonFunc.XmlGetValue<int>(child, "NextLevel", 0);
			data.NameLocalID			= CommonFunc.XmlGetValue<string>(child, "NameLocalID", string.Empty);
			data.ExploreID				= CommonFunc.XmlGetValue<int>(child, "ExploreID", 0);
			data.TeamType1				= CommonFunc.XmlGetValue<int>(child, "TeamType1", 0);
			data.TeamType2				= CommonFunc.XmlGetValue<int>(child, "TeamType2", 0);
			data.TeamType3				= CommonFunc.XmlGetValue<int>(child, "TeamType3", 0);
			data.TeamType4				= CommonFunc.XmlGetValue<int>(child, "TeamType4", 0);
			data.Degree					= CommonFunc.XmlGetValue<int>(child, "Degree", 0);
			data.HPAdd					= CommonFunc.XmlGetValue<int>(child, "HPAdd", 0);
			data.ATKAdd					= CommonFunc.XmlGetValue<int>(child, "ATKAdd", 0);
			data.RankLevel1				= CommonFunc.XmlGetValue<int>(child, "RankLevel1", 0);
			data.RankLevel2				= CommonFunc.XmlGetValue<int>(child, "RankLevel2", 0);
			data.RankLevel3				= CommonFunc.XmlGetValue<int>(child, "RankLevel3", 0);
			data.RankLevel4				= CommonFunc.XmlGetValue<int>(child, "RankLevel4", 0);
			data.RankLevel5				= CommonFunc.XmlGetValue<int>(child, "RankLevel5", 0);
			data.RankLevel6				= CommonFunc.XmlGetValue<int>(child, "RankLevel6", 0);
			data.Name					= CommonFunc.XmlGetValue<string>(child, "Note", string.Empty);
			// Rows are stored by ID with overwrite, so a repeated ID keeps the last row. Rows are
			// never removed, so a reload only adds or replaces entries.
			m_DicTowerLevel[data.ID]	= data;
		}

		root = null;
		xmlDoc = null;
	}
	
	//-------------------------------------------------------------------------
	public void LoadTeamData(string strFilename)
	{
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, LoadTeamDataCallback);
	}

    private void LoadTeamDataCallback(UnityEngine.Object dataObj)
    {

        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)dataObj;
        if (textAsset == null)
        {
            Debug.LogWarning(string.Format("Load Tower Team DB Failed!"));
            return;
        }
        xmlDoc.Load(new StringReader(textAsset.text));

        XmlElement root = xmlDoc.DocumentElement;
        XmlNodeList items = root.ChildNodes;

        foreach (XmlNode item in items)
        {
            XmlElement child = item as XmlElement;
            if (child == null)
                continue;

            TowerTeamData data = new TowerTeamData();
            
            data.ID                     = CommonFunc.XmlGetValue<int>(child, "ID", 0);
            data.Card1                  = CommonFunc.XmlGetValue<int>(child, "Card1", 0);
            data.Card2                  = CommonFunc.XmlGetValue<int>(child, "Card2", 0);
            data.Card3                  = CommonFunc.XmlGetValue<int>(child, "Card3", 0);

            m_DicTowerTeam[data.ID]     = data;
        }

        root = null;
        xmlDoc = null;
    }

    public void LoadTowerRelivePriceData(string strFilename)
    {
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, LoadRelivePriceDataCallback);
    }

    private void LoadRelivePriceDataCallback(UnityEngine.Object dataObj)
    {

        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)dataObj;
        if (textAsset == null)
        {
            Debug.LogWarning(string.Format("Load Tower Relive Price DB Failed!"));
            return;
        }
        xmlDoc.Load(new StringReader(textAsset.text));

        XmlElement root = xmlDoc.DocumentElement;
        XmlNodeList items = root.ChildNodes;

        // Unlike the other two tables, this list is cleared and rebuilt on every load, then sorted
        // ascending by buyCount so the price lookup can walk it in order.
        m_ListTowerRelivePrice.Clear();

        foreach (XmlNode item in items)
        {
            XmlElement child = item as XmlElement;
            if (child == null)
                continue;
            
            // Create Data.
            DbTowerRelivePrice data;
            data = new DbTowerRelivePrice();

            // Load Data.
            data.buyCount = CommonFunc.XmlGetValue<int>(child, "ID", 0);
            // The ID column serves as the purchase number and the diamond column as its price.
            data.relivePrice = CommonFunc.XmlGetValue<int>(child, "diamond", 0);

            // Add Data.
            m_ListTowerRelivePrice.Add(data);
        }

        // Sort.
        m_ListTowerRelivePrice.Sort((a, b) => { return a.buyCount.CompareTo(b.buyCount); });

        root = null;
        xmlDoc = null;
    }


    //-------------------------------------------------------------------------
	
	public TowerLevelData GetTowerLevelDataByID(int towerLevelID)
	{
		TowerLevelData data = null;
		m_DicTowerLevel.TryGetValue(towerLevelID, out data);
        
		return data;
	}
	
	public bool TryGetTowerLevelDataByID(int towerLevelID,ref TowerLevelData data)
	{
		if(m_DicTowerLevel.ContainsKey(towerLevelID))
		{
			data = m_DicTowerLevel[towerLevelID];
			return true;
		}
		return false;
	}
	/// <summary>
	/// Scans all floors for the lowest ID regardless of tower, and returns null when the table is
	/// empty.
	/// </summary>
	public TowerLevelData GetFirstTowerLevelData()
	{
		int order = int.MaxValue;
		TowerLevelData first = null;
		
		foreach (KeyValuePair<int,TowerLevelData> value in m_DicTowerLevel)
		{
			if(value.Key < order)
			{
				first = value.Value;
				order = value.Key;
			}
		}
		return first;
	}
	
	/// <summary>
	/// Returns the lowest floor ID among rows with this TowerID, so floors 101, 102 and 103 of
	/// tower 1 give floor 101. Returns null when the tower has no rows.
	/// </summary>
	public TowerLevelData GetFirstTowerLevelDataByTowerId(int towerId)
	{
		int order = int.MaxValue;
		TowerLevelData first = null;
		
		foreach (KeyValuePair<int,TowerLevelData> value in m_DicTowerLevel)
		{
			if(value.Value.TowerID == towerId)
			{
				if(value.Key < order)
				{
					first = value.Value;
					order = value.Key;
				}
			}
		}
		return first;
	}
	
	/// <summary>
	/// Mirrors the first-floor search but keeps the highest ID among the tower's rows, so floors
	/// 101 to 103 give 103.
	/// </summary>
	public TowerLevelData GetTopOfTowerDataByTowerId(int towerId)
	{
		int order = int.MinValue;
		TowerLevelData top = null;
		
		foreach (KeyValuePair<int,TowerLevelData> value in m_DicTowerLevel)
		{
			if(value.Value.TowerID == towerId)
			{
				if(value.Key > order)
				{
					top = value.Value;
					order = value.Key;
				}
			}
		}
		return top;
	}
	//-------------------------------------------------------------------------
	public TowerTeamData GetTowerTeamDataByID(int teamId)
	{
		TowerTeamData data = null;
		m_DicTowerTeam.TryGetValue(teamId, out data);
		
		return data;
	}

    //-------------------------------------------------------------------------
    public int GetRelivePriceByReliveCount(int buyReliveCount)
    {
        // The count passed in is purchases already made, so the next purchase is one higher. The
        // loop overwrites price on each step and stops on an exact buyCount match, and without a
        // match it ends holding the last and highest tier. With tiers (1,10), (2,20) and (3,50),
        // count 1 looks for 2 and returns 20, count 5 looks for 6 and returns 50, and an empty
        // table returns 0.
        buyReliveCount++;
        int price = 0;
        for (int i = 0; i < m_ListTowerRelivePrice.Count; i++)
        {
            price = m_ListTowerRelivePrice[i].relivePrice;
             if (m_ListTowerRelivePrice[i].buyCount == buyReliveCount)
             {
                 break;
             }
        }

        return price;
    }

}
