/*
 * Holds the guild configuration tables read from XML text assets: general guild settings, donation
 * options, boss-challenge purchase prices, badge and icon sprite names, bosses, demon shop stock,
 * boss rank awards, demon damage rewards and guild shop items. Each public Load method passes a
 * file name to the resource manager together with a private callback. That callback parses the
 * asset's root children into one or more dictionaries or scalar fields. Until the matching
 * callback has run, the getters return null or zero and the Enumerate methods visit nothing.
 * Getters look rows up by ID with TryGetValue, and Enumerate methods hand each key and row to a
 * caller's delegate.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;


public class DBGuild
{
	/// <summary>
	/// Set from the PlayerLevel attribute of the BuildPlayerLevel element; stays 0 if that element
	/// is absent or the settings file has not been parsed.
	/// </summary>
	private int					foundGuildLevelLimit	= 0;
	public int					FoundGuildLevelLimit	{ get{ return foundGuildLevelLimit; } }
	
	/// <summary>
	/// Read from the Diamond attribute of the BuildCost element.
	/// </summary>
	private int					foundGuildCost			= 0;
	public int					FoundGuildCost			{ get{ return foundGuildCost; } }
	
	/// <summary>
	/// Read from the Value attribute of the GuildApplyNum element.
	/// </summary>
	private int					guildApplyNum			= 0;
	public int					GuildApplyNum			{ get{ return guildApplyNum; } }
	
	/// <summary>
	/// Filled from the Value attribute of the QuitTime element, so the XML name and this field's
	/// name differ.
	/// </summary>
	private int					guildJoinTimeLimit		= 0;
	public int					GuildJoinTimeLimit		{ get{ return guildJoinTimeLimit; } }
	
	private int					coupTimeLimit			= 0;
	/// <summary>
	/// Read from the Diamond attribute of the DemonDropAllot element.
	/// </summary>
	private int					demonDropAllot			= 0;
	public int					DemonDropAllot			{ get { return demonDropAllot; } }

	private int					buyChallengeGuildBossLimit		= 0;
	/// <summary>
	/// Donation options keyed by each row's ID attribute; a later row with the same ID replaces the
	/// earlier one.
	/// </summary>
	private Dictionary<int, GuildDonatesData>			m_DicGuildDonateSelection			= new Dictionary<int, GuildDonatesData>();
	/// <summary>
	/// Maps a purchase number (the Value attribute of each DemonTimes child) to its diamond price;
	/// GetBuyAtkGuildBossPrice walks this table.
	/// </summary>
	private Dictionary<int,	int>						m_DicBuyChallengeGuildBossPrice		= new Dictionary<int, int>();
	
	/// <summary>
	/// Badge sprite names keyed by ID, filled from the GuildBadge element's children.
	/// </summary>
	private Dictionary<int, string>						m_DicGuildBadgeSelection			= new Dictionary<int, string>();
	/// <summary>
	/// Icon sprite names keyed by ID, filled from the GuildPattern element rather than an element
	/// named for icons.
	/// </summary>
	private Dictionary<int, string>						m_DicGuildIconSelection				= new Dictionary<int, string>();	

	// Guild Boss
	private Dictionary<int, GuildBossData>				m_DicGuildBoss						= new Dictionary<int, GuildBossData>();
	// Guild Demon Shop
	private Dictionary<int, GuildDemonShopData>			m_DicGuildDemonShop					= new Dictionary<int, GuildDemonShopData>();
	// Guild Boss Rank Award
	private Dictionary<int, GuildBossRankAwardData>		m_DicGuildBossRankAwards			= new Dictionary<int, GuildBossRankAwardData>();
	// Guild Boss Reward;
	private Dictionary<int, GuildDemonRewardData>		m_DicGuildDemonReward				= new Dictionary<int, GuildDemonRewardData>();
	// Guild Shop Items
	private Dictionary<int, GuildShopItemData>			m_DicGuildShopItems					= new Dictionary<int, GuildShopItemData>();
	
	/// <summary>
	/// Only starts the load; nothing is parsed here, and the settings fields and tables fill when
	/// the resource manager calls LoadGuildDataCallback with the loaded object.
	/// </summary>
	public void LoadGuildData( string strFilename )
	{
		GameApp.GetResourceManager().Load( strFilename, LoadManager.ResType.XML, LoadGuildDataCallback );
	}
	
	/// <summary>
	/// Dispatches on each root child's element name. Unknown names match no branch and are ignored,
	/// and a repeated scalar element overwrites the earlier value, so the last one in the file
	/// wins.
	/// </summary>
	private void LoadGuildDataCallback( UnityEngine.Object dataObj )
	{
		XmlDocument doc = new XmlDocument();
		
		UnityEngine.TextAsset txt = dataObj as UnityEngine.TextAsset;
		// A missing asset, or one that is not a TextAsset, arrives here as null; the method logs
		// and returns, leaving every field and table as it was.
		if( txt == null )
		{
			UnityEngine.Debug.LogWarning("Load Guild DB Failed!");
			return;
		}
		
		// XmlDocument.Load throws on malformed XML, which happens before any field is touched, so
		// a bad file changes nothing.
		doc.Load (new System.IO.StringReader(txt.text));
		
		XmlElement root = doc.DocumentElement;
		
		XmlNodeList nodelist = root.ChildNodes;
		// ChildNodes also yields comments and whitespace nodes; the as-cast turns those into null
		// so they are skipped.
		foreach ( XmlNode no in nodelist )
		{
			XmlElement element = no as XmlElement;
			if ( element == null )
				continue;
			else if ( "BuildPlayerLevel" == element.Name )
			{
				foundGuildLevelLimit = CommonFunc.XmlGetValue( element, "PlayerLevel", 0 );
			}
			else if ( "BuildCost" == element.Name )
			{
				foundGuildCost = CommonFunc.XmlGetValue( element, "Diamond", 0 );
			}
			else if ( "GuildApplyNum" == element.Name )
			{
				guildApplyNum = CommonFunc.XmlGetValue( element, "Value", 0 );
			}
			else if ( "QuitTime" == element.Name )
			{
				guildJoinTimeLimit = CommonFunc.XmlGetValue( element, "Value", 0 );
			}
			else if ( "CoupTime" == element.Name )
			{
				coupTimeLimit = CommonFunc.XmlGetValue( element, "Value", 0 );
			}
			else if ( "Donates" == element.Name )
			{
				// Each child element of Donates becomes one GuildDonatesData, with 0 passed as the
				// fallback for every attribute.
				XmlNodeList no_list = element.ChildNodes;
				foreach ( XmlNode n in no_list )
				{
					XmlElement elem = n as XmlElement;
					if ( elem == null )
						continue;
					
					GuildDonatesData data = new GuildDonatesData();
					
					data.ID 			= CommonFunc.XmlGetValue( elem, "ID", 		0 );
					data.Gold 			= CommonFunc.XmlGetValue( elem, "Gold", 	0 );
					data.Diamond 		= CommonFunc.XmlGetValue( elem, "Diamond", 	0 );
					data.GuildCoin 		= CommonFunc.XmlGetValue( elem, "GuildCoin", 0 );
					data.GuildDKP		= CommonFunc.XmlGetValue( elem, "GuildDKP", 	0 );
					data.GuildEXP		= CommonFunc.XmlGetValue( elem, "GuildEXP", 	0 );
					
					// Indexer assignment rather than Add, so a duplicate ID overwrites instead of
					// throwing.
					m_DicGuildDonateSelection[data.ID] = data;
				}
			}
			else if ( "DemonDropAllot" == element.Name )
			{
				demonDropAllot = CommonFunc.XmlGetValue( element, "Diamond", 0 );
			}
			else if ( "DemonTimes" == element.Name )
			{
				// Total sits on the DemonTimes element itself, while its children carry the
				// per-purchase prices.
				buyChallengeGuildBossLimit = CommonFunc.XmlGetValue( element, "Total", 0 );
				XmlNodeList no_list = element.ChildNodes;
				foreach ( XmlNode n in no_list )
				{
					XmlElement elem = n as XmlElement;
					if ( elem == null )
						continue;
					
					int times = CommonFunc.XmlGetValue( elem, "Value", 0 );
					int cost = CommonFunc.XmlGetValue( elem, "Diamond", 0 );
						
					// Example: children with Value=1 Diamond=10 and Value=2 Diamond=20 give {1:10,
					// 2:20}; a repeated Value keeps the later price.
					m_DicBuyChallengeGuildBossPrice[times] = cost;
				}
			}
			else if ( "DemonPool" == element.Name )
			{
				// DemonPool is skipped explicitly, so none of its children are read.
				continue;
			}
			else if ( "GuildBadge" == element.Name )
			{
				XmlNodeList no_list = element.ChildNodes;
				foreach ( XmlNode n in no_list )
				{
					XmlElement elem = n as XmlElement;
					if ( elem == null )
						continue;
					
					int id = 0;
					string name;
					
					id 		= CommonFunc.XmlGetValue( elem, "ID", 	0 );
					// string.Empty is the fallback passed for a missing Name, so an entry can be
					// stored with an empty sprite name.
					name 	= CommonFunc.XmlGetValue( elem, "Name", string.Empty );
					
					m_DicGuildBadgeSelection[id] = name;
				}
			}
			else if ( "GuildPattern" == element.Name )
			{
				XmlNodeList no_list = element.ChildNodes;
				foreach ( XmlNode n in no_list )
				{
					XmlElement elem = n as XmlElement;
					if ( elem == null )
						continue;
					
					int id = 0;
					string name;
					
					id 		= CommonFunc.XmlGetValue( elem, "ID", 	0 );
					name 	= CommonFunc.XmlGetValue( elem, "Name", string.Empty );
					
					// These GuildPattern entries are what EnumerateIconList and
					// GetIconSprtNameById read.
					m_DicGuildIconSelection[id] = name;
				}
			}
		}
		
		root = null;
		doc = null;
		
	}
	
	// Load Guild Boss
	public void LoadGuildBossData( string strFilename )
	{
		// Parsing happens in LoadGuildBossDataCallback once the resource manager delivers the
		// asset.
		GameApp.GetResourceManager().Load( strFilename, LoadManager.ResType.XML, LoadGuildBossDataCallback );
	}
	
	/// <summary>
	/// Every root child element is treated as one boss row keyed by its ID attribute; there is no
	/// element-name check, so any element child is parsed as a boss.
	/// </summary>
	private void LoadGuildBossDataCallback( UnityEngine.Object dataObj )
	{
		XmlDocument doc = new XmlDocument();
		
		UnityEngine.TextAsset txt = dataObj as UnityEngine.TextAsset;
		if( txt == null )
		{
			UnityEngine.Debug.LogWarning("Load Guild Boss DB Failed!");
			return;
		}
		
		doc.Load (new System.IO.StringReader(txt.text));
		
		XmlElement root = doc.DocumentElement;
		
		XmlNodeList nodelist = root.ChildNodes;
		foreach ( XmlNode no in nodelist )
		{
			XmlElement element = no as XmlElement;
			if ( element == null )
				continue;
			
			// All attributes, including NameLocal and Icon, are read with 0 as the fallback.
			GuildBossData bossData = new GuildBossData();
			bossData.ID = CommonFunc.XmlGetValue(element, "ID", 0);
			bossData.NameLocal = CommonFunc.XmlGetValue(element, "NameLocal", 0);
			bossData.Icon = CommonFunc.XmlGetValue(element, "Icon", 0);
			bossData.GuildLevel = CommonFunc.XmlGetValue(element, "GuildLevel", 0);
			bossData.GuildCoin = CommonFunc.XmlGetValue(element, "GuildCoin", 0);
			bossData.GuildDKP = CommonFunc.XmlGetValue(element, "GuildDKP", 0);
			bossData.GuildEXP = CommonFunc.XmlGetValue(element, "GuildEXP", 0);
			bossData.Race1 = CommonFunc.XmlGetValue(element, "Race1", 0);
			bossData.Race2 = CommonFunc.XmlGetValue(element, "Race2", 0);
			bossData.Race3 = CommonFunc.XmlGetValue(element, "Race3", 0);
			bossData.Race4 = CommonFunc.XmlGetValue(element, "Race4", 0);
			bossData.Team1 = CommonFunc.XmlGetValue(element, "Team1", 0);
			bossData.Team2 = CommonFunc.XmlGetValue(element, "Team2", 0);
			bossData.Team3 = CommonFunc.XmlGetValue(element, "Team3", 0);
			bossData.Team4 = CommonFunc.XmlGetValue(element, "Team4", 0);
			bossData.Level = CommonFunc.XmlGetValue(element, "Level", 0);
			bossData.ATKAdd = CommonFunc.XmlGetValue(element, "ATKAdd", 0);
			bossData.HPAdd = CommonFunc.XmlGetValue(element, "HPAdd", 0);
			bossData.DropID1 = CommonFunc.XmlGetValue(element, "DropID1", 0);
			bossData.DropID2 = CommonFunc.XmlGetValue(element, "DropID2", 0);
			bossData.DropID3 = CommonFunc.XmlGetValue(element, "DropID3", 0);
			bossData.DropID4 = CommonFunc.XmlGetValue(element, "DropID4", 0);
			
			// A later row with the same ID replaces the earlier one.
			m_DicGuildBoss[bossData.ID] = bossData;
		}
		
		root = null;
		doc = null;
		
	}
	// Load Guild Demon Shop
	public void LoadGuildDemonShopData( string strFilename )
	{
		GameApp.GetResourceManager().Load( strFilename, LoadManager.ResType.XML, LoadGuildDemonShopCallback );
	}
	
	/// <summary>
	/// Each element child is one shop row; the raw type and param attributes are kept and also
	/// folded into a DBRewardRuleItemData stored on the row.
	/// </summary>
	private void LoadGuildDemonShopCallback( UnityEngine.Object dataObj )
	{
		XmlDocument doc = new XmlDocument();
		
		UnityEngine.TextAsset txt = dataObj as UnityEngine.TextAsset;
		if( txt == null )
		{
			UnityEngine.Debug.LogWarning("Load Guild Demon Shop DB Failed!");
			return;
		}
		
		doc.Load (new System.IO.StringReader(txt.text));
		
		XmlElement root = doc.DocumentElement;
		
		XmlNodeList nodelist = root.ChildNodes;
		foreach ( XmlNode no in nodelist )
		{
			XmlElement element = no as XmlElement;
			if ( element == null )
				continue;
			
			GuildDemonShopData shopData = new GuildDemonShopData();
			shopData.ID = CommonFunc.XmlGetValue(element, "ID", 0);
			shopData.DemonID = CommonFunc.XmlGetValue(element, "DemonID", 0);
			shopData.type = CommonFunc.XmlGetValue(element, "type", 0);
			shopData.param1 = CommonFunc.XmlGetValue(element, "param1", 0);
			shopData.param2 = CommonFunc.XmlGetValue(element, "param2", 0);
			shopData.param3 = CommonFunc.XmlGetValue(element, "param3", 0);
			shopData.GuildCoin = CommonFunc.XmlGetValue(element, "GuildCoin", 0);
			shopData.Rare = CommonFunc.XmlGetValue(element, "Rare", 0);
			
			shopData.rewardData = new DBRewardRuleItemData();
			// The int-to-byte cast keeps only the low 8 bits in an unchecked context, so a type
			// stays intact only within 0..255; 300 would become 44.
			shopData.rewardData.type = (byte)shopData.type;
			// Zero params are dropped, so paramList holds only the nonzero ones in order:
			// param1=5, param2=0, param3=7 gives [5, 7], and a reader cannot tell which slot a
			// value came from.
			if ( shopData.param1 != 0 )
				shopData.rewardData.paramList.Add(shopData.param1);
			if ( shopData.param2 != 0 )
			shopData.rewardData.paramList.Add(shopData.param2);
			if ( shopData.param3 != 0 )
				shopData.rewardData.paramList.Add(shopData.param3);
			
			m_DicGuildDemonShop[shopData.ID] = shopData;
		}
		
		root = null;
		doc = null;
		
	}
	// Load GuildBossRankAward
	public void LoadGuildBossRankAwardData( string strFilename )
	{
		GameApp.GetResourceManager().Load( strFilename, LoadManager.ResType.XML, LoadGuildBossRankAwardCallback );
	}
	
	/// <summary>
	/// Each row carries three award slots, Award1 to Award3; each slot becomes one
	/// DBRewardRuleItemData appended to RewardsList in slot order, with the same zero-param
	/// skipping as the shop rows.
	/// </summary>
	private void LoadGuildBossRankAwardCallback( UnityEngine.Object dataObj )
	{
		XmlDocument doc = new XmlDocument();
		
		UnityEngine.TextAsset txt = dataObj as UnityEngine.TextAsset;
		if( txt == null )
		{
			UnityEngine.Debug.LogWarning("Load Guild Boss Rank Award DB Failed!");
			return;
		}
		
		doc.Load (new System.IO.StringReader(txt.text));
		
		XmlElement root = doc.DocumentElement;
		
		XmlNodeList nodelist = root.ChildNodes;
		foreach ( XmlNode no in nodelist )
		{
			XmlElement element = no as XmlElement;
			if ( element == null )
				continue;
			
			GuildBossRankAwardData rankData = new GuildBossRankAwardData();
			rankData.ID = CommonFunc.XmlGetValue(element, "ID", 0);
			rankData.Rank1 = CommonFunc.XmlGetValue(element, "Rank1", 0);
			rankData.Rank2 = CommonFunc.XmlGetValue(element, "Rank2", 0);
			
			rankData.Award1type = CommonFunc.XmlGetValue(element, "Award1type", 0);
			rankData.Award1param1 = CommonFunc.XmlGetValue(element, "Award1param1", 0);
			rankData.Award1param2 = CommonFunc.XmlGetValue(element, "Award1param2", 0);
			rankData.Award1param3 = CommonFunc.XmlGetValue(element, "Award1param3", 0);
			
			DBRewardRuleItemData data1 = new DBRewardRuleItemData();
			data1.type = (byte)rankData.Award1type;
			if ( rankData.Award1param1 != 0 )
				data1.paramList.Add(rankData.Award1param1);
			if ( rankData.Award1param2 != 0 )
				data1.paramList.Add(rankData.Award1param2);
			if ( rankData.Award1param3 != 0 )
				data1.paramList.Add(rankData.Award1param3);
			
			// Appended even when the slot's type and params are all zero, so each parsed row adds
			// three entries, an unused slot showing as type 0 with an empty paramList.
			rankData.RewardsList.Add(data1);
			
			rankData.Award2type = CommonFunc.XmlGetValue(element, "Award2type", 0);
			rankData.Award2param1 = CommonFunc.XmlGetValue(element, "Award2param1", 0);
			rankData.Award2param2 = CommonFunc.XmlGetValue(element, "Award2param2", 0);
			rankData.Award2param3 = CommonFunc.XmlGetValue(element, "Award2param3", 0);
			
			DBRewardRuleItemData data2 = new DBRewardRuleItemData();
			data2.type = (byte)rankData.Award2type;
			if ( rankData.Award2param1 != 0 )
				data2.paramList.Add(rankData.Award2param1);
			if ( rankData.Award2param2 != 0 )
				data2.paramList.Add(rankData.Award2param2);
			if ( rankData.Award2param3 != 0 )
				data2.paramList.Add(rankData.Award2param3);
			
			rankData.RewardsList.Add(data2);
			
			rankData.Award3type = CommonFunc.XmlGetValue(element, "Award3type", 0);
			rankData.Award3param1 = CommonFunc.XmlGetValue(element, "Award3param1", 0);
			rankData.Award3param2 = CommonFunc.XmlGetValue(element, "Award3param2", 0);
			rankData.Award3param3 = CommonFunc.XmlGetValue(element, "Award3param3", 0);
			
			DBRewardRuleItemData data3 = new DBRewardRuleItemData();
			data3.type = (byte)rankData.Award3type;
			if ( rankData.Award3param1 != 0 )
				data3.paramList.Add(rankData.Award3param1);
			if ( rankData.Award3param2 != 0 )
				data3.paramList.Add(rankData.Award3param2);
			if ( rankData.Award3param3 != 0 )
				data3.paramList.Add(rankData.Award3param3);
			
			rankData.RewardsList.Add(data3);
			
			// A duplicate ID replaces the whole earlier row, RewardsList included.
			m_DicGuildBossRankAwards[rankData.ID] = rankData;
		}
		
		root = null;
		doc = null;
		
	}
	// Load GuildBossReward
	public void LoadGuildDemonRewardData( string strFilename )
	{
		GameApp.GetResourceManager().Load( strFilename, LoadManager.ResType.XML, LoadGuildDemonRewardCallback );
	}
	
	/// <summary>
	/// Each element child is one reward row keyed by ID; Damage and GuildLevel are kept as plain
	/// values next to the assembled reward.
	/// </summary>
	private void LoadGuildDemonRewardCallback( UnityEngine.Object dataObj )
	{
		XmlDocument doc = new XmlDocument();
		
		UnityEngine.TextAsset txt = dataObj as UnityEngine.TextAsset;
		if( txt == null )
		{
			UnityEngine.Debug.LogWarning("Load Guild Demon Reward DB Failed!");
			return;
		}
		
		doc.Load (new System.IO.StringReader(txt.text));
		
		XmlElement root = doc.DocumentElement;
		
		XmlNodeList nodelist = root.ChildNodes;
		foreach ( XmlNode no in nodelist )
		{
			XmlElement element = no as XmlElement;
			if ( element == null )
				continue;
			
			GuildDemonRewardData rewardData = new GuildDemonRewardData();
			rewardData.ID = CommonFunc.XmlGetValue(element, "ID", 0);
			rewardData.Damage = CommonFunc.XmlGetValue(element, "Damage", 0);
			rewardData.GuildLevel = CommonFunc.XmlGetValue(element, "GuildLevel", 0);
			rewardData.Rewardtype = CommonFunc.XmlGetValue(element, "Rewardtype", 0);
			rewardData.Rewardparam1 = CommonFunc.XmlGetValue(element, "Rewardparam1", 0);
			rewardData.Rewardparam2 = CommonFunc.XmlGetValue(element, "Rewardparam2", 0);
			rewardData.Rewardparam3 = CommonFunc.XmlGetValue(element, "Rewardparam3", 0);
			
			rewardData.rewardData = new DBRewardRuleItemData();
			rewardData.rewardData.type = (byte)rewardData.Rewardtype;
			// Same rule as the shop rows: only nonzero params go into paramList, in param order.
			if ( rewardData.Rewardparam1 != 0 )
				rewardData.rewardData.paramList.Add(rewardData.Rewardparam1);
			if ( rewardData.Rewardparam2 != 0 )
				rewardData.rewardData.paramList.Add(rewardData.Rewardparam2);
			if ( rewardData.Rewardparam3 != 0 )
				rewardData.rewardData.paramList.Add(rewardData.Rewardparam3);
			
			// GetGuildDemonRewardCount reports how many distinct IDs end up here.
			m_DicGuildDemonReward[rewardData.ID] = rewardData;
			
		}
		
		root = null;
		doc = null;
		
	}
	// Load GuildShopItem
	public void LoadGuildShopData( string strFilename )
	{
		GameApp.GetResourceManager().Load( strFilename, LoadManager.ResType.XML, LoadGuildShopCallback );
	}
	
	/// <summary>
	/// Parses guild shop items the same way as the demon shop rows, except that GuildLevel is read
	/// in place of DemonID and the assembled reward goes to itemData.
	/// </summary>
	private void LoadGuildShopCallback( UnityEngine.Object dataObj )
	{
		XmlDocument doc = new XmlDocument();
		
		UnityEngine.TextAsset txt = dataObj as UnityEngine.TextAsset;
		if( txt== null )
		{
			UnityEngine.Debug.LogWarning("Load Guild Shop DB Failed!");
			return;
		}
		
		doc.Load (new System.IO.StringReader(txt.text));
		
		XmlElement root = doc.DocumentElement;
		
		XmlNodeList nodelist = root.ChildNodes;
		foreach ( XmlNode no in nodelist )
		{
			XmlElement element = no as XmlElement;
			if ( element == null )
				continue;
			
			GuildShopItemData shopData = new GuildShopItemData();
			shopData.ID = CommonFunc.XmlGetValue(element, "ID", 0);
			shopData.GuildLevel = CommonFunc.XmlGetValue(element, "GuildLevel", 0);
			shopData.type = CommonFunc.XmlGetValue(element, "type", 0);
			shopData.param1 = CommonFunc.XmlGetValue(element, "param1", 0);
			shopData.param2 = CommonFunc.XmlGetValue(element, "param2", 0);
			shopData.param3 = CommonFunc.XmlGetValue(element, "param3", 0);
			shopData.GuildCoin = CommonFunc.XmlGetValue(element, "GuildCoin", 0);
			shopData.Rare = CommonFunc.XmlGetValue(element, "Rare", 0);
			
			shopData.itemData = new DBRewardRuleItemData();
			shopData.itemData.type = (byte)shopData.type;
			if ( shopData.param1 != 0 )
				shopData.itemData.paramList.Add(shopData.param1);
			if ( shopData.param2 != 0 )
				shopData.itemData.paramList.Add(shopData.param2);
			if ( shopData.param3 != 0 )
				shopData.itemData.paramList.Add(shopData.param3);
			
			// GetGuildShopItemById reads this table; a repeated ID keeps the last row.
			m_DicGuildShopItems[shopData.ID] = shopData;
		}
		
		root = null;
		doc = null;
		
	}
	
	/// <summary>
	/// The callback runs inside the foreach, so if it causes this dictionary to change, the
	/// enumeration throws InvalidOperationException; entries arrive in the dictionary's enumeration
	/// order.
	/// </summary>
	public void EnumerateGuildBadgeList( EnumerateGuildSymbolSlectionCallBack callBack )
	{
		foreach ( KeyValuePair<int, string> pair in  m_DicGuildBadgeSelection )
		{
			callBack(pair.Key, pair.Value);
		}
	}
	
	public void EnumerateIconList(EnumerateGuildSymbolSlectionCallBack callBack )
	{
		foreach ( KeyValuePair<int, string> pair in  m_DicGuildIconSelection )
		{
			callBack(pair.Key, pair.Value);
		}
	}
	
	/// <summary>
	/// Returns null for an unknown ID, since TryGetValue sets the out value to its default.
	/// </summary>
	public string GetIconSprtNameById( int id )
	{
		string sprtName;
		m_DicGuildIconSelection.TryGetValue(id, out sprtName);
		return sprtName;
	}
	
	/// <summary>
	/// Returns null for an unknown ID.
	/// </summary>
	public string GetBadgeSprtNameById( int id )
	{
		string sprtName;
		m_DicGuildBadgeSelection.TryGetValue(id, out sprtName);
		return sprtName;
	}
	
	public void EnumerateBossInfo(EnumerateGuildBossInfoDelegate callBack)
	{
		foreach ( KeyValuePair<int, GuildBossData> pair in m_DicGuildBoss )
		{
			callBack(pair.Key, pair.Value);
		}
	}
	
	/// <summary>
	/// Returns null for an unknown ID or before the boss file has been parsed.
	/// </summary>
	public GuildBossData GetBossInfoById(int id)
	{
		GuildBossData data = null;
		m_DicGuildBoss.TryGetValue(id, out data);
		return data;
	}
	
	public void EnumerateGuildDemonShopInfo(EnumerateGuildDemonShopInfoDelegate callBack)
	{
		foreach ( KeyValuePair<int, GuildDemonShopData> pair in m_DicGuildDemonShop )
		{
			callBack(pair.Key, pair.Value);
		}
	}
	
	/// <summary>
	/// The argument is matched against the donation row ID from the Donates rows; an unknown ID
	/// returns null.
	/// </summary>
	public GuildDonatesData GetGuildDonateInfo(int type)
	{
		GuildDonatesData sprtName;
		m_DicGuildDonateSelection.TryGetValue(type, out sprtName);
		return sprtName;
	}
	
	/// <summary>
	/// Stays 0 until the demon reward file has been parsed.
	/// </summary>
	public int GetGuildDemonRewardCount()
	{
		return m_DicGuildDemonReward.Count;
	}
	
	public void EnumerateGuildDemonRewardInfo(EnumerateGuildDemonRewardInfoDelegate callBack)
	{
		foreach ( KeyValuePair<int, GuildDemonRewardData> pair in m_DicGuildDemonReward )
		{
			callBack(pair.Key, pair.Value);
		}
	}
		
	public void EnumerateGuildShopItemsInfo(EnumerateGuildShopItemDelegate callBack)
	{
		foreach ( KeyValuePair<int, GuildShopItemData> pair in m_DicGuildShopItems )
		{
			callBack(pair.Key, pair.Value);
		}
	}
	
	/// <summary>
	/// Returns null for an unknown item ID.
	/// </summary>
	public GuildShopItemData GetGuildShopItemById(int itemId)
	{
		GuildShopItemData data;
		m_DicGuildShopItems.TryGetValue(itemId, out data);
		return data;
	}
	
	/// <summary>
	/// Prices the player's next boss-challenge purchase. It walks the price table, keeping the
	/// largest price seen so far, and stops after the entry whose key equals the next purchase
	/// number. Example: entries {1:10, 2:20, 3:50} in that order with one purchase made gives
	/// next=2, which sees 10 then 20, stops and returns 20. With five made no key matches, so the
	/// maximum, 50, is returned; an empty table returns 0.
	/// </summary>
	public int GetBuyAtkGuildBossPrice()
	{
		// Buy Challenge Count is the next time
		int buyChallengeCount = (int)GuildData.Instance().BuyAtkGuildBossCount + 1;
		
		int cost = 0;
		foreach ( KeyValuePair<int, int> pair in m_DicBuyChallengeGuildBossPrice )
		{
			// Keeping the running maximum rather than just the matched price means the result is
			// never below any price visited before the match.
			if ( cost < pair.Value )
			{
				cost = pair.Value;
			}
			
			if ( pair.Key == buyChallengeCount )
			{
				break;                       
			}
		}
		
		return cost;
	}
	
	public void EnumerateGuildBossRankAwardsInfo(System.Action<int, GuildBossRankAwardData> callBack)
	{
		foreach(KeyValuePair<int, GuildBossRankAwardData> pair in m_DicGuildBossRankAwards)
		{
			callBack(pair.Key, pair.Value);
		}
	}
	
	/// <summary>
	/// Returns null for an unknown ID.
	/// </summary>
	public GuildBossRankAwardData GetBossRankAwardById(int id)
	{
		GuildBossRankAwardData data;
		m_DicGuildBossRankAwards.TryGetValue(id, out data);
		return data;
	}
	
	#region communication delegate
	
	/// <summary>
	/// Delegate types for the Enumerate methods; each receives the dictionary key and the stored
	/// value.
	/// </summary>
	public delegate void EnumerateGuildSymbolSlectionCallBack(int id, string sprtName);
	public delegate void EnumerateGuildBossInfoDelegate(int id, GuildBossData data);
	public delegate void EnumerateGuildDemonShopInfoDelegate(int id, GuildDemonShopData data);
	public delegate void EnumerateGuildDemonRewardInfoDelegate(int id, GuildDemonRewardData data);
	public delegate void EnumerateGuildShopItemDelegate(int id, GuildShopItemData data);
	
	#endregion
	
	
}
