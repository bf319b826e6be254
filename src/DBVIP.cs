/*
 * Reads the VIP table from an XML text resource whose root holds a VIP section of per-level rows
 * and a VIPLocal section of per-level rights text. LoadData fills three tables: the row table
 * keyed by row id, the rights table keyed by level, and a map from VIP level to the equipment
 * count first reached at that level. The getters return these tables or single entries from them,
 * and they are empty until LoadData runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class VIPLevelRewardData
{
	public int	Id								= 0;
	public int	VIPLevel						= 0;
	public int	Cost							= 0;
	public List<int> Cards;
	public int	JuBaoGeNum						= 0;
	public int	YB								= 0;
	public int TextID							= 0;
	public int boxlocalid						= 0;
	public int boxid							= 0;
	public int buy								= 0;
	public int OriginalPrice					= 0;
	public int EquipCount						= 0;
	public uint RewardID						= 0;
	public uint PhySicalMax						= 0;
	public uint physicalbuy						= 0;
    public int Money                            = 0;
    public int TSBuy                           = 0;

}

public class VIPRightsData
{
	public int Level;
	public List<string>	Rights;
}

public class VIPRewardItemData 
{
	public int vipLevel;
	public string NameSprite;
	public string Attack;
	public string Blood;
	public string TitleSprite;
	public string SkillSprite;
	public byte RewardType;
	public int CardID;
	public bool IsAY;
}

public class DBVIP
{
	private Dictionary<int, VIPLevelRewardData>	m_dicVIPLevelRewardData	= new Dictionary<int, VIPLevelRewardData>();

    private Dictionary<int, int> VipOpenEquipConfig = new Dictionary<int, int>();

	public Dictionary<int, int> GetVipOpenEquipConfig()
	{
		return VipOpenEquipConfig;
	}
	
	public Dictionary<int, VIPLevelRewardData> GetVIPLevelRewardDBData()
	{
		return m_dicVIPLevelRewardData;
	}

    private Dictionary<int, VIPRightsData>	m_dic = new Dictionary<int, VIPRightsData>();
	
	/// <summary>
	/// Returns null for a level that has no VIPLocal entry.
	/// </summary>
	public VIPRightsData GetVIPRights(int vipLevel)
	{
		if (m_dic.ContainsKey(vipLevel)) {
			return m_dic[vipLevel];
		}
		return null;
	}

    public VIPLevelRewardData GetVIPDataByID(int id)
    {
        VIPLevelRewardData data = null;
        m_dicVIPLevelRewardData.TryGetValue(id, out data);

        return data;
    }
	
	/// <summary>
	/// Performs a linear search that returns the first row, in dictionary enumeration order, whose
	/// VIPLevel equals the level, or null if none does.
	/// </summary>
	public VIPLevelRewardData GetVIPDataByLevel(uint level)
	{
		foreach(KeyValuePair<int, VIPLevelRewardData> data in m_dicVIPLevelRewardData)
		{
			if(data.Value.VIPLevel == level)
			{
				return data.Value;
			}
		}
		return null;
	}

	public void LoadData(string strFilename)
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(strFilename);
		if (textAsset == null)
		{
			Debug.LogWarning(string.Format("Load VIP DB Failed!"));
			return;
		}
		xmlDoc.Load(new StringReader(textAsset.text));

		XmlElement root = xmlDoc.DocumentElement;
		XmlNodeList items = root.ChildNodes;
		
		foreach(XmlNode item in items)
		{
			if (!(item is XmlElement)) continue;
			
			XmlElement child = (XmlElement)item;
			if (child.Name.Equals("VIP")) {
				XmlNodeList childItems = child.ChildNodes;
				
				int index = 0;
				foreach(XmlNode subItem in childItems)
				{
					index  = index + 1;
					if (!(subItem is XmlElement)) continue;
					VIPLevelRewardData data = new VIPLevelRewardData();
					
					XmlElement subChild = (XmlElement)subItem;
					if (subChild.Name == "row") {
						string rewardId = CommonFunc.XmlGetValue<string>(subChild, "prize", string.Empty);

						
						data.Id 							= CommonFunc.XmlGetValue<int>(subChild, "id", 0);
						data.Money                          = CommonFunc.XmlGetValue<int>(subChild, "money", 0);
						data.Cost 							= CommonFunc.XmlGetValue<int>(subChild, "cost", 0);
						data.physicalbuy 					= (uint)CommonFunc.XmlGetValue<int>(subChild, "physicalbuy", 0);
						data.JuBaoGeNum 				    = CommonFunc.XmlGetValue<int>(subChild, "JuBaoGeTimes", 0);
						data.VIPLevel 						= CommonFunc.XmlGetValue<int>(subChild, "viplevel", 0);
						data.TextID 						= CommonFunc.XmlGetValue<int>(subChild, "textid", 0);
						data.boxid 							= CommonFunc.XmlGetValue<int>(subChild, "boxid", 0);
						data.boxlocalid 					= CommonFunc.XmlGetValue<int>(subChild, "boxlocalid", 0);
						data.buy 							= CommonFunc.XmlGetValue<int>(subChild, "buybox", 0);
						data.RewardID 						= (uint)CommonFunc.XmlGetValue<int>(subChild, "rewardid", 0);
						data.OriginalPrice 					= CommonFunc.XmlGetValue<int>(subChild, "buybox1", 0);
						data.PhySicalMax 					= (uint)CommonFunc.XmlGetValue<int>(subChild, "physicalmax", 0);
                        data.TSBuy                          = CommonFunc.XmlGetValue<int>(subChild, "TSBuy", 0);
						// A row without an Equip value counts as 1, not 0.
						data.EquipCount 					= CommonFunc.XmlGetValue<int>(subChild, "Equip", 1);

                        // Only the first row carrying each non-zero equipment count is recorded,
                        // keyed by that row's VIP level. Rows at level 0 with Equip 1, level 1
                        // with Equip 1 and level 2 with Equip 2 give {0:1, 2:2}, which are the
                        // levels where the count rises. Add throws on a repeated key, so each VIP
                        // level may introduce at most one new count.
                        if (!VipOpenEquipConfig.ContainsValue(data.EquipCount) && data.EquipCount !=0)
						{
							VipOpenEquipConfig.Add(data.VIPLevel, data.EquipCount);
						}
                        // Add throws on a repeated id, so row ids must be unique across the VIP
                        // section.
                        m_dicVIPLevelRewardData.Add(data.Id , data);
					}
				}
			} else if (child.Name.Equals("VIPLocal")) {
				XmlNodeList childItems = child.ChildNodes;
				
				foreach(XmlNode subItem in childItems)
				{
					if (!(subItem is XmlElement)) continue;
					
					XmlElement subChild = (XmlElement)subItem;
					if (subChild.Name == "level") {
                        // Each child element of a level element adds its text value to that
                        // level's rights list in document order. A repeated level id replaces the
                        // earlier list.
                        int level = CommonFunc.XmlGetValue<int>(subChild, "id", 0);
                        XmlNodeList rights = subChild.ChildNodes;
                        List<string> rightList = new List<string>();

						foreach (XmlNode xmlNode in rights) {
							XmlElement elem = (xmlNode as XmlElement);
							if(elem == null)
							{ 
								continue;
							}
							string rightText = CommonFunc.XmlGetValue<string>(elem, "text", string.Empty);
                            rightList.Add(rightText);
						}

                        VIPRightsData data	= new VIPRightsData();
						data.Level = level;
						data.Rights = rightList;
                        m_dic[level] = data;
					}
				}
			}
		}
		
		root = null;
		xmlDoc = null;
	}
}
