/*
 * Parses shop item rows from an XML text asset into a dictionary keyed by item ID, held by the
 * DBMystericalShopData that Data returns. LoadItemData builds a new dictionary and swaps it in
 * only after parsing. A reload therefore replaces the previous items, while a missing asset keeps
 * them. Each row's params feed both the Reward object and the GoodsID and GoodsNum fields.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DBMystericalShopData
{
	// key===id
	public Dictionary<uint, DBMystericalShopItemData> Data = new Dictionary<uint, DBMystericalShopItemData>();
}

public class DBMystericalShopItemData
{
	public uint ID;
	public string Note;
	// 人物碎片1; 卡牌碎片2;
	public uint GoodsType;
	public uint GoodsID;
	// 货品数量
	public uint GoodsNum;
	// 道具品质
	public uint GoodsParam;

	// 货币类型：铜钱1，金币2，钻石3
	public uint CostType;
	public uint Cost;
	// 概率
	public uint Rate;
    /// <summary>
    /// Filled by _LoadItemInfoData from the type attribute and the nonzero param attributes.
    /// </summary>
    public DBRewardRuleItemData Reward = new DBRewardRuleItemData();
	// 稀有类型 0:普通 1:稀有
	public byte RareGoods;
}

public class DBMysticalShop
{
	private DBMystericalShopData _data = new DBMystericalShopData();
	public DBMysticalShop()
	{
	}

	public DBMystericalShopData Data
	{
		get { return _data; }
	}

	public void LoadItemData(string fileName)
	{
        // Built separately and assigned at the end, so if parsing throws, the previous items stay
        // in place.
        Dictionary<uint, DBMystericalShopItemData> itemDic = new Dictionary<uint, DBMystericalShopItemData>();
		
		XmlDocument xmlDoc = new XmlDocument();

        TextAsset Xmltext = GameApp.GetResourceManager().GetResource(fileName) as TextAsset;
		if (Xmltext == null)
		{
			string shouldLogString = "Load {0} DB Failed!";
			shouldLogString = string.Format(shouldLogString, fileName);
			Debug.LogWarning(shouldLogString);
			return;
		}

		xmlDoc.Load(new StringReader(Xmltext.text));
		// Items come from every element child of the document root, whatever the child's name.
		XmlElement root = xmlDoc.DocumentElement;
		_LoadItemInfoData(root, ref itemDic);
		root = null;
		xmlDoc = null;

		_data.Data = itemDic;
	}

	void _LoadItemInfoData(XmlNode pnode, ref Dictionary<uint, DBMystericalShopItemData> data)
	{
		XmlElement root = pnode as XmlElement;
		XmlNodeList DBItemInfo_List = root.ChildNodes; //获取子节点列表  

		for (int i = 0; i < DBItemInfo_List.Count; i++)
		{
			XmlElement curNodeInfo = DBItemInfo_List[i] as XmlElement;
			// Skips comments, text and other non-element children.
			if (curNodeInfo == null)
			{
				continue;
			}
			DBMystericalShopItemData tempDBItemInfo = new DBMystericalShopItemData();
            tempDBItemInfo.ID = CommonFunc.XmlGetValue<uint>(curNodeInfo, "ID", 0);
            tempDBItemInfo.Note = CommonFunc.XmlGetValue<string>(curNodeInfo, "Note", string.Empty);
            tempDBItemInfo.GoodsType = CommonFunc.XmlGetValue<uint>(curNodeInfo, "type", 0);
            // GoodsType, cast to byte, becomes the reward type.
            tempDBItemInfo.Reward.type = (byte)tempDBItemInfo.GoodsType;
            uint param1 = CommonFunc.XmlGetValue<uint>(curNodeInfo, "param1", 0);
            // Only nonzero params are appended, so param1=0, param2=4, param3=10 gives paramList
            // [4, 10].
            if (param1 > 0)
            {
                tempDBItemInfo.Reward.paramList.Add((int)param1);
            }
            uint param2 = CommonFunc.XmlGetValue<uint>(curNodeInfo, "param2", 0);
            if (param2 > 0)
            {
                tempDBItemInfo.Reward.paramList.Add((int)param2);
            }
            uint param3 = CommonFunc.XmlGetValue<uint>(curNodeInfo, "param3", 0);
            if (param3 > 0)
            {
                tempDBItemInfo.Reward.paramList.Add((int)param3);
            }
            // GoodsID and GoodsNum reread param1 and param3, so they keep those values even when
            // they are zero and were left out of paramList.
            tempDBItemInfo.GoodsID = CommonFunc.XmlGetValue<uint>(curNodeInfo, "param1", 0);
            tempDBItemInfo.GoodsNum = CommonFunc.XmlGetValue<uint>(curNodeInfo, "param3", 0);
            tempDBItemInfo.GoodsParam = CommonFunc.XmlGetValue<uint>(curNodeInfo, "GoodsParam", 0);

            tempDBItemInfo.Cost = CommonFunc.XmlGetValue<uint>(curNodeInfo, "Cost", 0);
            tempDBItemInfo.Rate = CommonFunc.XmlGetValue<uint>(curNodeInfo, "Rate", 0);
            tempDBItemInfo.CostType = CommonFunc.XmlGetValue<uint>(curNodeInfo, "CostType", 0);
			tempDBItemInfo.RareGoods = CommonFunc.XmlGetValue<byte>(curNodeInfo, "RareGoods", 0);

			// Indexer assignment lets a later row with the same ID replace an earlier one; a
			// missing ID falls back to 0.
			data[tempDBItemInfo.ID] = tempDBItemInfo;

		}
	}
}
