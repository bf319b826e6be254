/*
 * Loads the level table and the per-level reward pools from XML into dictionaries keyed by level
 * ID, and answers lookups over them. LoadData reads its file synchronously through the resource
 * manager and fills m_dicLevelData and _mapDic. LoadRewardData only starts a load, and its
 * callback fills m_dicLevelRewardData later, so reward lookups return null until that callback has
 * run. The per-map queries all scan every loaded level by MapID, so they find nothing before
 * LoadData and their cost grows with the table. Neither loader clears earlier contents, so loading
 * a second file adds to what is already there.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class DBLevel
{
	/// <summary>
	/// Set only when the root element carries MinMapIDOfMopUP; without that attribute it keeps its
	/// current value, which is 0 on a fresh instance.
	/// </summary>
	public int OpenSaoDangMap = 0;//从该关卡开始开放扫荡
    /// <summary>
    /// Level rows keyed by their ID attribute; the field is public, and GetLevelDBData returns this
    /// same dictionary object, so callers can change the stored table.
    /// </summary>
    public Dictionary<int, LevelDBData> m_dicLevelData = new Dictionary<int, LevelDBData>();
	/// <summary>
	/// Used as a set of MapID values seen in LoadData: key and value are equal, and a repeated map
	/// overwrites its own entry, so Count is the number of distinct maps.
	/// </summary>
	private Dictionary<int, int> _mapDic = new Dictionary<int, int>();
    /// <summary>
    /// Reward info keyed by reward ID, filled only by LoadRewardDataCallback.
    /// </summary>
    private Dictionary<int, LevelRewardInfoData> m_dicLevelRewardData = new Dictionary<int, LevelRewardInfoData>();

    public DBLevel()
    {
    }

    public Dictionary<int, LevelDBData> GetLevelDBData()
    {
        return m_dicLevelData;
    }

    public LevelDBData GetLevelDBDataByID(int nID)
    {
        LevelDBData levelData = null;

        // TryGetValue leaves levelData null when the ID is missing, so the caller gets null rather
        // than an exception.
        m_dicLevelData.TryGetValue(nID, out levelData);

        return levelData;
    }
    public int GetMapCount()
	{
		// Counts distinct MapID values, not levels: five levels spread over maps 1 and 2 give 2.
		return _mapDic.Count;
	}

	public LevelDBData GetLevelDBDataByLocationID(int locationID)
	{
		// Linear scan that returns the first match in the dictionary's enumeration order; if
		// several levels share a LocationID, Dictionary does not specify which one comes back.
		foreach (LevelDBData data in m_dicLevelData.Values)
		{
			if (data.LocationID == locationID)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// 获得一张地图的上的关卡列表
	/// </summary>
	/// <param name="mapId"></param>
	/// <returns></returns>
	public List<int> GetLevelIDListByMapId(int mapId)
	{
		List<int> retlist = new List<int>();
		// Builds a new list on each call; IDs appear in dictionary enumeration order, not sorted,
		// and an unknown map gives an empty list.
		foreach (var levelDBData in m_dicLevelData.Values)
		{
			if (mapId == levelDBData.MapID)
			{
				retlist.Add(levelDBData.ID);
			}
		}
		return retlist;
	}

	public int GetMaxLevelOfMap(int mapid)
	{
		// Starting from 0 means a map with no levels returns 0, as does one whose IDs are all
		// negative; for IDs 101, 103, 102 the loop ends with 103.
		int maxId = 0;
		List<int> levelIDs = GetLevelIDListByMapId(mapid);
		for (int i = 0; i < levelIDs.Count;i++ )
		{
			if (maxId < levelIDs[i])
			{
				maxId = levelIDs[i];
			}
		}
		return maxId;
	}

	public int GetMaxStarsByMapID(int mapID)
	{
		// Sums MaxStarNum, read from the starnum attribute, over the map's levels: three levels
		// with starnum 3 each give 9, and an unknown map gives 0.
		int stars = 0;
		foreach(LevelDBData levelData in m_dicLevelData.Values)
		{
			if (mapID == levelData.MapID)
			{
				stars += levelData.MaxStarNum;
			}
		}
		return stars;
	}

	public LevelDBData GetLevelDBDataBymapID(int mapID)
	{
		// Returns the first level on the map in enumeration order, not necessarily the lowest ID;
		// GetMaxLevelOfMap or GetLevelIDListByMapId suit callers that need a defined level.
		foreach (LevelDBData data in m_dicLevelData.Values)
		{
			if (data.MapID == mapID)
			{
				return data;
			}
		}
		return null;
	}

    public void LoadData(string strFilename)
    {
        XmlDocument doc = new XmlDocument();
        // Direct cast: a loaded object of another type throws InvalidCastException, while a
        // missing resource yields null and is handled just below.
        TextAsset ConfigText = (TextAsset)GameApp.GetResourceManager().GetResource(strFilename);
        if (ConfigText == null)
        {
            Debug.LogWarning("Load LevelDBData DB Failed!");
            return;
        }
        doc.Load(new StringReader(ConfigText.text));
        XmlElement root = doc.DocumentElement;

		if (root.HasAttribute("MinMapIDOfMopUP"))
		{
			OpenSaoDangMap = CommonFunc.XmlGetValue<int>(root, "MinMapIDOfMopUP", 0);
		}

        XmlNodeList nodeList = root.ChildNodes;

        // Only element children become levels; comments, whitespace and text nodes are skipped.
        foreach (XmlNode item in nodeList)
        {
            if (!(item is XmlElement))
            {
                continue;
            }

            XmlElement xml = (XmlElement)item;

            // Unlike the other fields, ID is parsed with XmlConvert, which throws on a value that
            // is not an integer and so aborts the rest of the load.
            int nID = System.Xml.XmlConvert.ToInt32(xml.GetAttribute("ID"));

            LevelDBData data = new LevelDBData();

            data.ID = nID;

            data.MapID = CommonFunc.XmlGetValue<int>(item as XmlElement, "MapID", 0);

			// MapID is read a second time here only to record the map in _mapDic.
			int mapid = CommonFunc.XmlGetValue<int>(item as XmlElement, "MapID", 0);
			_mapDic[mapid] = mapid;

            data.NameID = CommonFunc.XmlGetValue<int>(item as XmlElement, "NameID", 0);

            data.LocationID = CommonFunc.XmlGetValue<int>(item as XmlElement, "LocationID", 0);

            data.Icon = CommonFunc.XmlGetValue<string>(item as XmlElement, "Icon", string.Empty);

            data.SceneName = CommonFunc.XmlGetValue<string>(item as XmlElement, "SceneName", string.Empty);

            data.MainLine = CommonFunc.XmlGetValue<int>(item as XmlElement, "MainLine", 0);

            data.ApCost = CommonFunc.XmlGetValue<int>(item as XmlElement, "ApCost", 0);

            data.NextLevelID1 = CommonFunc.XmlGetValue<int>(item as XmlElement, "NextLevelID1", 0);
            data.NextLevelID2 = CommonFunc.XmlGetValue<int>(item as XmlElement, "NextLevelID2", 0);
            data.NextLevelID3 = CommonFunc.XmlGetValue<int>(item as XmlElement, "NextLevelID3", 0);
            data.NextLevelID4 = CommonFunc.XmlGetValue<int>(item as XmlElement, "NextLevelID4", 0);

            data.StoryType = CommonFunc.XmlGetValue<int>(item as XmlElement, "StoryType", 0);
            data.StoryName = CommonFunc.XmlGetValue<string>(item as XmlElement, "StoryName", string.Empty);
            // Several attribute names differ from the field they fill: OpenPlayerLevel feeds
            // OpenLevel, NeedStarLevel feeds NeedStarNum, TuPo feeds Tupo and starnum feeds
            // MaxStarNum.
            data.OpenLevel = CommonFunc.XmlGetValue<int>(item as XmlElement, "OpenPlayerLevel", 0);

            data.NeedStarNum = CommonFunc.XmlGetValue<int>(item as XmlElement, "NeedStarLevel", 0);

            data.Card1ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card1ID", 0);
            data.Card1Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card1Level", 0);
            data.Card2ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card2ID", 0);
            data.Card2Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card2Level", 0);
            data.Card3ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card3ID", 0);
            data.Card3Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card3Level", 0);
            data.Card4ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card4ID", 0);
            data.Card4Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card4Level", 0);

            data.Card5ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card5ID", 0);
            data.Card5Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card5Level", 0);
            data.Card6ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card6ID", 0);
            data.Card6Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card6Level", 0);
            data.Card7ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card7ID", 0);
            data.Card7Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card7Level", 0);
            data.Card8ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card8ID", 0);
            data.Card8Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card8Level", 0);

            data.Card9ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card9ID", 0);
            data.Card9Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card9Level", 0);
            data.Card10ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card10ID", 0);
            data.Card10Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card10Level", 0);
            data.Card11ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card11ID", 0);
            data.Card11Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card11Level", 0);
            data.Card12ID = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card12ID", 0);
            data.Card12Level = CommonFunc.XmlGetValue<int>(item as XmlElement, "Card12Level", 0);

            data.Degree = CommonFunc.XmlGetValue<int>(item as XmlElement, "Degree", 0);

            data.ShenQi1 = CommonFunc.XmlGetValue<int>(item as XmlElement, "ShenQi1", 0);
            data.ShenQi2 = CommonFunc.XmlGetValue<int>(item as XmlElement, "ShenQi2", 0);
            data.ZhuanShuShenQi = CommonFunc.XmlGetValue<int>(item as XmlElement, "ZhuanShuShenQi", 0);

            data.Tupo = CommonFunc.XmlGetValue<int>(item as XmlElement, "TuPo", 0);

            data.ATKMulti1 = CommonFunc.XmlGetValue<int>(item as XmlElement, "ATKMulti1", 0);
            data.HPMulti1 = CommonFunc.XmlGetValue<int>(item as XmlElement, "HPMulti1", 0);

            data.ATKMulti2 = CommonFunc.XmlGetValue<int>(item as XmlElement, "ATKMulti2", 0);
            data.HPMulti2 = CommonFunc.XmlGetValue<int>(item as XmlElement, "HPMulti2", 0);

            data.ATKMulti3 = CommonFunc.XmlGetValue<int>(item as XmlElement, "ATKMulti3", 0);
            data.HPMulti3 = CommonFunc.XmlGetValue<int>(item as XmlElement, "HPMulti3", 0);

            data.EasyCondition = CommonFunc.XmlGetValue<int>(item as XmlElement, "EasyCondition", 0);
            data.Easy_A = CommonFunc.XmlGetValue<int>(item as XmlElement, "Easy_A", 0);
            data.Easy_B = CommonFunc.XmlGetValue<int>(item as XmlElement, "Easy_B", 0);

            data.NormalCondition = CommonFunc.XmlGetValue<int>(item as XmlElement, "NormalCondition", 0);
            data.Normal_A = CommonFunc.XmlGetValue<int>(item as XmlElement, "Normal_A", 0);
            data.Normal_B = CommonFunc.XmlGetValue<int>(item as XmlElement, "Normal_B", 0);

            data.HardCondition = CommonFunc.XmlGetValue<int>(item as XmlElement, "HardCondition", 0);
            data.Hard_A = CommonFunc.XmlGetValue<int>(item as XmlElement, "Hard_A", 0);
            data.Hard_B = CommonFunc.XmlGetValue<int>(item as XmlElement, "Hard_B", 0);

            // 关卡奖励.
            data.Exp = CommonFunc.XmlGetValue<int>(item as XmlElement, "Exp", 0);
            data.Gold = CommonFunc.XmlGetValue<int>(item as XmlElement, "Gold", 0);

            // 掉落奖励 Easy.
            data.EasyExp = CommonFunc.XmlGetValue<int>(item as XmlElement, "EasyExp", 0);
            data.EasyGold = CommonFunc.XmlGetValue<int>(item as XmlElement, "EasyGold", 0);
            data.EasyCardID = CommonFunc.XmlGetValue<int>(item as XmlElement, "EasyCardID", 0);
            data.EasyCardLevel = CommonFunc.XmlGetValue<int>(item as XmlElement, "EasyCardLevel", 0);

            // 掉落奖励 Normal.
            data.NormalExp = CommonFunc.XmlGetValue<int>(item as XmlElement, "NormalExp", 0);
            data.NormalGold = CommonFunc.XmlGetValue<int>(item as XmlElement, "NormalGold", 0);
            data.NormalCardID = CommonFunc.XmlGetValue<int>(item as XmlElement, "NormalCardID", 0);
            data.NormalCardLevel = CommonFunc.XmlGetValue<int>(item as XmlElement, "NormalCardLevel", 0);

            // 掉落奖励 Hard.
            data.HardExp = CommonFunc.XmlGetValue<int>(item as XmlElement, "HardExp", 0);
            data.HardGold = CommonFunc.XmlGetValue<int>(item as XmlElement, "HardGold", 0);
            data.HardCardID = CommonFunc.XmlGetValue<int>(item as XmlElement, "HardCardID", 0);
            data.HardCardLevel = CommonFunc.XmlGetValue<int>(item as XmlElement, "HardCardLevel", 0);

            data.MaxStarNum = CommonFunc.XmlGetValue<int>(item as XmlElement, "starnum", 0);
            // IsNormalFake is assigned only when the attribute exists; otherwise it keeps whatever
            // value LevelDBData starts with.
            if (xml.HasAttribute("Fake"))
            {
                data.IsNormalFake = CommonFunc.XmlGetValue<int>(item as XmlElement, "Fake", 0);
            }
			// The duplicate is only logged; Dictionary.Add then throws ArgumentException for the
			// existing key, which ends the loop and leaves the levels parsed so far in place.
			if(m_dicLevelData.ContainsKey(nID))
			{
				Debug.LogError("Already have the key " + nID);
			}
            m_dicLevelData.Add(nID, data);
        }
        root = null;
        doc = null;
    }

    public void LoadRewardData(string strFilename)
    {
        // Asynchronous: this returns before the data is read, and m_dicLevelRewardData stays as it
        // was until LoadRewardDataCallback runs.
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, LoadRewardDataCallback);
    }

    //function:加载关卡ID Client_Data
    private void LoadRewardDataCallback(UnityEngine.Object dataObj)
    {
        // Runs with the object the resource manager loaded; it parses one reward entry per element
        // child of the root and stores it under its ID attribute.
        XmlDocument doc = new XmlDocument();
        TextAsset ConfigText = (TextAsset)dataObj;
        if (ConfigText == null)
        {
            Debug.LogWarning("Load ChuangGuanReward DB Failed!");
            return;
        }
        doc.Load(new StringReader(ConfigText.text));
        XmlElement root = doc.DocumentElement;

        XmlNodeList nodelist = root.ChildNodes;
        foreach (XmlNode item in nodelist)
        {
            XmlElement xml = item as XmlElement;
            if (xml == null)
            {
                continue;
            }

            LevelRewardInfoData data = new LevelRewardInfoData();
            // Here ID goes through CommonFunc.XmlGetValue rather than XmlConvert, so it is read
            // the same way as the other fields.
            data.ID = CommonFunc.XmlGetValue<int>(xml, "ID", 0);
            data.Name = CommonFunc.XmlGetValue<string>(xml, "Name", String.Empty);
            data.EasyrewardIcon = CommonFunc.XmlGetValue<string>(xml, "EasyrewardIcon", String.Empty);
            data.EasyrewardIcontext = CommonFunc.XmlGetValue<string>(xml, "EasyrewardIcontext", String.Empty);
            data.NormalIcon = CommonFunc.XmlGetValue<string>(xml, "NormalIcon", String.Empty);
            data.Normaltext = CommonFunc.XmlGetValue<string>(xml, "Normaltext", String.Empty);
            data.HardIcon = CommonFunc.XmlGetValue<string>(xml, "HardIcon", String.Empty);
            data.Hardtext = CommonFunc.XmlGetValue<string>(xml, "Hardtext", String.Empty);

            XmlNodeList difficultyNodes = item.ChildNodes;
            foreach (System.Object difficultyNode in difficultyNodes)
            {
                XmlElement difficultyElem = difficultyNode as XmlElement;
                if (difficultyElem == null)
                {
                    continue;
                }

                // The child element's name selects the difficulty slot: Easyreward is 0,
                // Normalreward 1 and Hardreward 2; any other name keeps -1 and is ignored.
                int diff = -1;
                if ("Easyreward" == difficultyElem.Name)
                {
                    diff = 0;
                }
                else if ("Normalreward" == difficultyElem.Name)
                {
                    diff = 1;
                }
                else if ("Hardreward" == difficultyElem.Name)
                {
                    diff = 2;
                }

                if (diff != -1)
                {
                    // Each difficulty element gets a fresh pool, so a second element with the same
                    // name replaces the first; a difficulty with no element leaves its slot
                    // unassigned.
                    data.rewardPool[diff] = new LevelRewardPoolInfo();
                    XmlNodeList poolNodes = difficultyElem.ChildNodes;
                    foreach (object poolNode in poolNodes)
                    {
                        XmlElement poolElem = poolNode as XmlElement;
                        if (poolElem == null)
                        {
                            continue;
                        }
                        if ("row" == poolElem.Name)
                        {
                            // A row element sets the pool's icon ID, and with several rows the
                            // last one wins.
                            data.rewardPool[diff].InconID = CommonFunc.XmlGetValue<int>(poolElem, "InconID", 0);
                        }
                        else if ("jiangchi" == poolElem.Name)
                        {
                            XmlNodeList rewardNodes = poolElem.ChildNodes;
                            foreach (System.Object rewardNode in rewardNodes)
                            {
                                XmlElement rewardElem = rewardNode as XmlElement;
                                if (rewardElem == null)
                                {
                                    continue;
                                }

                                int type = CommonFunc.XmlGetValue<int>(rewardElem, "type", 0);
                                int param1 = CommonFunc.XmlGetValue<int>(rewardElem, "param1", 0);
                                int param2 = CommonFunc.XmlGetValue<int>(rewardElem, "param2", 0);
                                int param3 = CommonFunc.XmlGetValue<int>(rewardElem, "param3", 0);

                                DBRewardRuleItemData reward = new DBRewardRuleItemData();
                                // The int is narrowed to byte; in the default unchecked context
                                // values above 255 wrap, so 300 becomes 44.
                                reward.type = (byte)type;
                                // Zero parameters are skipped, so positions shift: param1 0,
                                // param2 5 and param3 7 give paramList [5, 7], and readers cannot
                                // tell which attribute a value came from.
                                if (param1 != 0)
                                {
                                    reward.paramList.Add(param1);
                                }

                                if (param2 != 0)
                                {
                                    reward.paramList.Add(param2);
                                }

                                if (param3 != 0)
                                {
                                    reward.paramList.Add(param3);
                                }
                                data.rewardPool[diff].rewardList.Add(reward);
                            }
                        }
                    }
                }
            }
            // The indexer overwrites an existing entry, so unlike LoadData a repeated ID keeps the
            // last one without any error.
            m_dicLevelRewardData[data.ID] = data;
        }
        root = null;
        doc = null;
    }


    public LevelRewardPoolInfo GetLevelRewardList(int levelId, int difficulty)
    {
        LevelRewardInfoData data = null;
        if (m_dicLevelRewardData.TryGetValue(levelId, out data))
        {
            // difficulty is 0 for easy, 1 for normal and 2 for hard, matching the slots filled in
            // the callback; an unknown level gives null, as does any call made before the reward
            // file has loaded.
            return data.rewardPool[difficulty];
        }
        return null;
    }
}
