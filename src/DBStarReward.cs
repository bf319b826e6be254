/*
 * Loads star-cost reward rows from an XML text resource and groups them by map ID, so callers can
 * fetch every reward row for one map in file order. LoadData fills the dictionary that both
 * getters read, so lookups find nothing until it has run.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;


public class DBStarReward
{
	private Dictionary<int, List<StarRewardData>> m_dicRewardData = new Dictionary<int, List<StarRewardData>>();

	public Dictionary<int, List<StarRewardData>> GetLevelDBData()
	{
		return m_dicRewardData;
	}

	/// <summary>
	/// Returns the live list for that map, or null when no row named the map, so callers must
	/// handle null.
	/// </summary>
	public List<StarRewardData> GetRewardDataByMapID(int nID)
	{
		List<StarRewardData> lstData = null;
		m_dicRewardData.TryGetValue(nID, out lstData);

		return lstData;
	}

	public void LoadData(string strFilename)
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(strFilename);
		if (textAsset == null)
		{
			Debug.LogWarning(string.Format("Load LevelDBData DB Failed!"));
			return;
		}
		xmlDoc.Load(new StringReader(textAsset.text));

		XmlElement root = xmlDoc.DocumentElement;
		XmlNodeList items = root.ChildNodes;
		foreach(XmlNode item in items)
		{
			if (!(item is XmlElement)) continue;

			StarRewardData data = new StarRewardData();
            data.MapID = CommonFunc.XmlGetValue<int>(item as XmlElement, "MapID", 0);
			data.ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "ID", 0);
			data.CardID = CommonFunc.XmlGetValue<int>(item as XmlElement, "CardID", 0);
            data.CardLevel = CommonFunc.XmlGetValue<int>(item as XmlElement, "CardLevel", 0);
            data.StarCost = CommonFunc.XmlGetValue<int>(item as XmlElement, "StarCost", 0);
            
			// A row for a map already seen is appended, which keeps each list in file order, and a
			// row without MapID falls under key 0. Nothing is cleared first, so a second load
			// appends to the same lists.
			if (m_dicRewardData.ContainsKey(data.MapID)) {
				m_dicRewardData[data.MapID].Add(data);
				
			} else {
				List<StarRewardData> list = new List<StarRewardData>();
				list.Add(data);
				m_dicRewardData.Add(data.MapID, list);
			}
			
		}

		root = null;
		xmlDoc = null;
	}
}
