/*
 * Reads the per-player-level XML table into lookup maps and answers level questions from them.
 * LoadData first puts four UIFont components into the static DBFont map. It then turns each
 * element under "PlayerBasic" into a DB_PlayerBasicData keyed by level. For each of the three VIP
 * tiers it also builds a reverse map from card count to the first row that reached that count.
 * GetDBunLockLevel and getDBCardNum choose a tier from the main role's VIP level (below 3, 3 to 6,
 * 7 and above), so LoadData must run before either is called.
 */
using System.Collections.Generic;
using System.Xml;
public class DBPlayerBasic
{
	public Dictionary<int, DB_PlayerBasicData> DBplayerBasic = new Dictionary<int, DB_PlayerBasicData>();//表格数据
	/// <summary>
	/// Keyed by the row's CardNum value; the value is the first row, in file order, that has that
	/// count. The Vip4 and Vip7 maps below use CardNumVip4 and CardNumVip7 the same way.
	/// </summary>
	public Dictionary<int, DB_PlayerBasicData> DBUnlockLevel = new Dictionary<int, DB_PlayerBasicData>();//VIP0的可发牌数最大表格
	public Dictionary<int, DB_PlayerBasicData> DBUnlockLevelVip4 = new Dictionary<int, DB_PlayerBasicData>();//VIP3的可发牌数最大
	public Dictionary<int, DB_PlayerBasicData> DBUnlockLevelVip7 = new Dictionary<int, DB_PlayerBasicData>();//VIP7可发牌数最大
	
	/// <summary>
	/// Maps a level to its EquipCount, holding only the first level at which each nonzero equip
	/// count appears.
	/// </summary>
	public Dictionary<int,int> playerEquipOpenConfig = new Dictionary<int,int>();
	public Dictionary<int, int> PlayerCanMaxLevel = new Dictionary<int, int>();// 玩家等级对应的卡牌最大等级开放
	/// <summary>
	/// Static, so the fonts are shared by all instances and survive repeated LoadData calls; keyed
	/// by the names used in LoadData.
	/// </summary>
	public static Dictionary<string, UIFont> DBFont = new Dictionary<string, UIFont>();

	//通过玩家等级取对应信息
	public DB_PlayerBasicData GetDBDataByLevel( int level )
	{
		// TryGetValue leaves data null for an unknown level, so callers receive null instead of an
		// exception.
		DB_PlayerBasicData data = null;
		DBplayerBasic.TryGetValue( level, out data );
		return data;
	}
	//通过可发牌总数量去取玩家等级
	public int GetDBunLockLevel( int sendLevel )
	{
		// Returns the level of the first entry, in enumeration order, whose card count is at least
		// sendLevel. If no entry in this tier's map matches, control does not return here but
		// falls through to the VIP7 loop below. For example, with map {3: level 1, 4: level 3},
		// sendLevel 4 returns 3.
		if( GameApp.GetMainRole().VIPLevel<3 )
		{
			foreach( KeyValuePair<int, DB_PlayerBasicData> item in DBUnlockLevel )
			{
				if( sendLevel <= item.Key )
				{
					return item.Value.level;
				}
			}
		}

		if( GameApp.GetMainRole().VIPLevel >= 3 && GameApp.GetMainRole().VIPLevel < 7 )
		{
			foreach( KeyValuePair<int, DB_PlayerBasicData> item in DBUnlockLevelVip4 )
			{
				if( sendLevel <= item.Key )
				{
					return item.Value.level;
				}
			}
		}
		
		foreach( KeyValuePair<int, DB_PlayerBasicData> item in DBUnlockLevelVip7 )
		{
			if( sendLevel <= item.Key )
			{
				return item.Value.level;
			}
		}
		// Reached only when no searched map has a key of at least sendLevel.
		return 12;
	}
	//通过等级取可发卡牌的数量
	public int getDBCardNum( int level )
	{
		// Uses the indexer, so a level missing from DBplayerBasic throws KeyNotFoundException. The
		// tier boundaries are the same as in GetDBunLockLevel.
		if( GameApp.GetMainRole().VIPLevel < 3 )
		{
		return DBplayerBasic[level].CardNum;
		}
		else if( GameApp.GetMainRole().VIPLevel >= 3 && GameApp.GetMainRole().VIPLevel < 7 )
		{
			return DBplayerBasic[level].CardNumVip4;
		}
		else
		{
			return DBplayerBasic[level].CardNumVip7;
		}
	}
	public uint GetCardMaxLevelByRoleLevel( int Rolelevel )
	{
		// Unknown levels give 0 rather than throwing.
		if( PlayerCanMaxLevel.ContainsKey( Rolelevel ) )
			return (uint)PlayerCanMaxLevel[Rolelevel];
		return 0;
	}
	//载入DB
	public void LoadData( string fileName )
	{
		UnityEngine.GameObject numFontPrefab = GameApp.GetResourceManager().GetResource( "LogicPrefab/Font/311-CAI978" ) as UnityEngine.GameObject;
		// The resource is fetched on every call, but the key check keeps Add from throwing on the
		// static map when LoadData runs again.
		if( !DBFont.ContainsKey( "A1NumFont" ) )
		{
			DBFont.Add( "A1NumFont", numFontPrefab.GetComponent<UIFont>() );
		}
		
		UnityEngine.GameObject caiFontPrefab = GameApp.GetResourceManager().GetResource( "LogicPrefab/Font/CAI978Font" ) as UnityEngine.GameObject;
		if( !DBFont.ContainsKey( "CAI978Font" ) )
		{
			DBFont.Add( "CAI978Font", caiFontPrefab.GetComponent<UIFont>() );
		}
		
		UnityEngine.GameObject zhansspObj = GameApp.GetResourceManager().GetResource( "LogicPrefab/Font/306-CAI978" ) as UnityEngine.GameObject;
		if( !DBFont.ContainsKey( "306-CAI978" ) )
		{
			DBFont.Add( "306-CAI978", zhansspObj.GetComponent<UIFont>() );
		}
		
		UnityEngine.GameObject font_zhan = GameApp.GetResourceManager().GetResource( "LogicPrefab/Font/ZhanLiNum" ) as UnityEngine.GameObject;
		if( !DBFont.ContainsKey( "ZhanLiNum" ) )
		{
			DBFont.Add( "ZhanLiNum", font_zhan.GetComponent<UIFont>() );
		}
		
		DBplayerBasic.Clear();
		XmlDocument myXmlDocument = new XmlDocument();
		// With a null resolver, the parser does not fetch external DTDs or entities referenced by
		// the XML text.
		myXmlDocument.XmlResolver = null;
		UnityEngine.TextAsset textAsset = (UnityEngine.TextAsset)(GameApp.GetResourceManager().GetResource(fileName));		
		if( textAsset == null )
		{
			UnityEngine.Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
			return;
		}		
		
         myXmlDocument.Load(new System.IO.StringReader(textAsset.text));
		XmlElement Rootnode =(XmlElement) myXmlDocument.SelectSingleNode("PlayerBasic");
		if (Rootnode == null)
		{
		    UnityEngine.Debug.Log("Custom Camera Config File Not Found!!!");
		    return;
		}
		
		foreach( XmlNode node in Rootnode )
		{
			// Comment nodes are skipped; every other child is treated as a row element.
			if( node.NodeType == XmlNodeType.Comment )
				continue;
			XmlElement xe = node as XmlElement;
			DB_PlayerBasicData cd = new DB_PlayerBasicData();
			cd.level		= CommonFunc.XmlGetValue<int>( xe, "Level", 1 );
			cd.needExp		= CommonFunc.XmlGetValue<int>( xe, "EXPNeed", 1 );
			cd.CardNum		= CommonFunc.XmlGetValue<int>( xe, "VIP_0_CardNum", 1 );
			cd.CardNumVip4 	= CommonFunc.XmlGetValue<int>( xe, "VIP_3_CardNum", 1 );
			cd.CardNumVip7 	= CommonFunc.XmlGetValue<int>( xe, "VIP_7_CardNum", 1 );
			cd.friendNum	= CommonFunc.XmlGetValue<int>( xe, "FriendNum", 1 );
			cd.Cost			= CommonFunc.XmlGetValue<int>( xe, "Cost", 1 );
			cd.APRestore	= CommonFunc.XmlGetValue<int>( xe, "APRestore", 1 );
			cd.EquipCount	= CommonFunc.XmlGetValue<int>( xe, "Equip", 1 );

			cd.MaxCardLevel	= CommonFunc.XmlGetValue<int>( xe, "CardMaxLevel", 1 ); // 玩家等级，与卡牌等级关系
			// Dictionary.Add throws if two rows share a Level value, both here and for
			// DBplayerBasic below.
			PlayerCanMaxLevel.Add(cd.level, cd.MaxCardLevel);
			
			DBplayerBasic.Add( cd.level, cd );
			// The first row with a given count wins and later rows with the same count are
			// ignored. For example, CardNum values 3, 3, 4, 4 at levels 1 to 4 give {3: 1, 4: 3}.
			if( !DBUnlockLevel.ContainsKey( cd.CardNum ) )
			{
				DBUnlockLevel.Add( cd.CardNum, cd );
			}
			if( !DBUnlockLevelVip4.ContainsKey( cd.CardNumVip4 ) )
			{
				DBUnlockLevelVip4.Add( cd.CardNumVip4, cd );
			}
			if( !DBUnlockLevelVip7.ContainsKey( cd.CardNumVip7 ) )
			{
				DBUnlockLevelVip7.Add( cd.CardNumVip7, cd );
			}
			// Equip values 0, 1, 1, 2 at levels 1 to 4 give {2: 1, 4: 2}. Zero is never recorded,
			// and a repeated count keeps its earliest level.
			if( !playerEquipOpenConfig.ContainsValue( cd.EquipCount ) && cd.EquipCount !=0 )
			{
				playerEquipOpenConfig.Add( cd.level, cd.EquipCount );
			}
		}
	}
}
