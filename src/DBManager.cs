/*
 * Owns one lazily created instance that holds the game's data table objects and hands them out
 * through static getters. Building the instance loads the FSM, window and card tables at once. The
 * other tables are created and loaded by the numbered stages Init_1 to Init_13, by the shorter
 * Init, and by PostInitInGame, and each of these returns true. A getter returns null for any table
 * that no stage has set yet. Init_5 reads the map object that Init_4 creates, so Init_4 must run
 * first.
 */
using UnityEngine;

public class DBManager
{
	/// <summary>
	/// Assigned in the constructor before FirstInit, so any call to Instance() made while FirstInit
	/// is loading returns this object instead of constructing another.
	/// </summary>
	private static DBManager m_Instance;

	private DBFsm m_DBFsm;

	private DBWnd m_DBWnd;

	private DBPet m_DBPet;

	private DBPetSkill m_DBPetSkill;

	private DBReportEvent m_DBReportEvent;

	private DBCamera m_DBCamera;

	private DBLevel m_DBLevel;

	private DBExplore mDBExplore;

	private DBMap m_DBMap;

	private DBStarReward m_DBStarReward;

	private DBCardLevelup m_DBCardLevelup;

	private DBPlayerBasic m_DBPlayerBasic;

	private DBRank m_DBRank;

	private DBAudio m_DBAudio;

	private DBWaiting m_DBWaiting;

	private DBGuide m_DBGuide;

	private DBCardCollection m_DBCardCollection;

	private DBVIP m_DBVIP;

	private DBHelp m_DBHelp;

	private DBRecharge m_DBRecharge;

	private DBFrameReward m_FrameRewardData;

	private DBServer m_DBServer;

	private DBCardChip m_DBCardChip;

	private DBFeatReward m_DBFeatReward;

	private DBPK m_DBPK;

	private DBShop m_DBShop;

	private DBFeatChartReward m_DBFeatChartReward;

	private DBRewardRule m_DBRewardRule;

	private DBSaoDang m_DBSaoDang;

	private DBTower m_DBTower;

	private DBToPower m_DBToPower;

	private DBRecycling m_DBRecycling;

	private DBMission m_DBMission;

	private DBMoonLightTreasure m_DBMoonLightTreasure;

	private DBMysticalShop m_DBMysticalShop;

	private DBLevelReward m_DBLevelReward;

	private DBGuild m_DBGuild;

	private DBShiLian m_DBShiLian;

	private DBFileMerge m_DBFileMerge;

	private DBPackage m_DBPackage;

	private DBDuiWuTaoZhuang m_DBDuiWuTaoZhuang;

	private DBShenQi m_DBShenQi;

	private DBCardFrom m_DBCardFrom;

	private DBDreamLand m_DBDreamLand;

	/// <summary>
	/// Private, so instances come only from Instance(). If an instance already exists, the new
	/// object only logs and stays empty, and m_Instance keeps pointing at the first one.
	/// </summary>
	private DBManager()
	{
		if (m_Instance != null)
		{
			UnityEngine.Debug.Log("There is already an instance of " + GetType());
			return;
		}
		m_Instance = this;
		FirstInit();
	}

	/// <summary>
	/// Lazy: the first call constructs the manager, and the constructor runs FirstInit; later calls
	/// return the same object without loading anything.
	/// </summary>
	public static DBManager Instance()
	{
		if (m_Instance == null)
		{
			// The result of new is discarded because the constructor has already stored the object
			// in m_Instance.
			new DBManager();
		}
		return m_Instance;
	}

	/// <summary>
	/// Loads only the tables needed right away. After it runs, GetDBFsm, GetDBWnd and GetDBPet
	/// return loaded objects, while every other getter stays null until a later stage runs.
	/// </summary>
	private void FirstInit()
	{
		m_DBFsm = new DBFsm();
		m_DBFsm.Init();
		m_DBWnd = new DBWnd();
		m_DBWnd.LoadData("DB/DBWnd");
		m_DBPet = new DBPet();
		m_DBPet.LoadData("DB/CardBasic");
	}

	/// <summary>
	/// Each numbered stage creates fresh objects and loads their files. No loader result is
	/// checked, so each stage returns true even when a file did not load.
	/// </summary>
	public bool Init_1()
	{
		m_DBReportEvent = new DBReportEvent();
		m_DBReportEvent.LoadData("DB/ReportEvent");
		return true;
	}

	public bool Init_2()
	{
		m_DBCamera = new DBCamera();
		m_DBCamera.LoadData("DB/SceneCamera/custom_xiaoqiang_camera");
		m_DBCamera.LoadRecordCameraData("DB/SceneCamera/xiaoqiang");
		m_DBMysticalShop = new DBMysticalShop();
		m_DBMysticalShop.LoadItemData("DB/MysticalShopList");
		m_DBLevelReward = new DBLevelReward();
		m_DBLevelReward.LoadData("DB/NewLevelReward");
		return true;
	}

	public bool Init_3()
	{
		m_DBLevel = new DBLevel();
		m_DBLevel.LoadData("DB/Scenes/LevelBasic");
		m_DBLevel.LoadRewardData("DB/ChuangGuanReward");

		m_DBGuild = new DBGuild();
		m_DBGuild.LoadGuildData("DB/Guild/Guild");
		m_DBGuild.LoadGuildBossData("DB/Guild/GuildBoss");
		m_DBGuild.LoadGuildDemonShopData("DB/Guild/GuildDemonShop");
		m_DBGuild.LoadGuildBossRankAwardData("DB/Guild/GuildDemonCharts");
		m_DBGuild.LoadGuildDemonRewardData("DB/Guild/GuildDemonReward");
		m_DBGuild.LoadGuildShopData("DB/Guild/GuildShop");
		return true;
	}

	///地图读取

	public bool Init_4()
	{
		// Creates m_DBMap, which Init_5 then extends with prefabs, paths and story text; running
		// Init_5 before this would dereference a null m_DBMap.
		m_DBMap = new DBMap();
		m_DBMap.LoadWayPoint("DB/PushMap/WayPoint");
		m_DBMap.LoadStarCountPoints("DB/PushMap/StarCount");
		mDBExplore = new DBExplore();
		mDBExplore.LoadData("DB/ExploreBasic");
		mDBExplore.LoadExplorePointData("DB/TanSuo");
		return true;
	}

	public bool Init_5()
	{
		// Adds to the map object from Init_4 rather than creating a new one, so the waypoint and
		// star data loaded there are kept.
		m_DBMap.headTextureLoad("LogicPrefab/UI/Common/Item/ItemAtlas");
		m_DBMap.LoadPathWay("DB/PushMap/pathWay");
		//剧情记录文件
		m_DBMap.LoadStoryText("DB/PushMap/LevelStory");

		return true;
	}

	public bool Init_6()
	{
		m_DBAudio = new DBAudio();
		m_DBAudio.LoadData("DB/SoundBasic");
		m_DBMission = new DBMission();
		m_DBMission.LoadDBDailyMission("DB/DailyMission");
		m_DBStarReward = new DBStarReward();
		m_DBStarReward.LoadData("DB/Scenes/StarReward");
		m_DBCardLevelup = new DBCardLevelup();
		m_DBCardLevelup.LoadData("DB/CardLevelup");
		m_DBRank = new DBRank();
		m_DBRank.LoadData("DB/RankBasic");
		//记载实时切磋积分兑换卡牌
		m_DBRank.LoadingJifengChangeCard("DB/CardPoint");
		return true;
	}

	public bool Init_7()
	{
		m_DBWaiting = new DBWaiting();
		m_DBWaiting.LoadData("DB/Waitsrceen");
		m_DBGuide = new DBGuide();
		m_DBGuide.LoadGuideData("DB/DBGuide/DBGuideDoc");
		m_DBFeatChartReward = new DBFeatChartReward();
		m_DBFeatChartReward.LoadData("DB/FeatChartReward");
		m_DBSaoDang = new DBSaoDang();
		m_DBSaoDang.LoadData("DB/Scenes/EliteLevelBasic");
		return true;
	}

	public bool Init_8()
	{
		m_DBVIP = new DBVIP();
		m_DBVIP.LoadData("DB/VIP");
		m_DBRecharge = new DBRecharge();
		m_DBRecharge.LoadData("DB/Moneyicon");
		m_DBPlayerBasic = new DBPlayerBasic();
		m_DBPlayerBasic.LoadData("DB/PlayerBasic");
		return true;
	}

	public bool Init_9()
	{
		m_FrameRewardData = new DBFrameReward();
		m_FrameRewardData.LoadData("DB/FameReward");
		// DBServer is constructed here without loading any file, as DBPackage is in Init_13 and
		// DBTower is in PostInitInGame.
		m_DBServer = new DBServer();
		m_DBShiLian = new DBShiLian();
		m_DBShiLian.LoadShiLianData("DB/jingyingshilian");
		return true;
	}

	public bool Init_10()
	{
		m_DBFeatReward = new DBFeatReward();
		m_DBFeatReward.LoadData("DB/FeatReward");
		m_DBToPower = new DBToPower();
		m_DBToPower.LoadData("DB/Scenes/TowerCharts");
		m_DBRecycling = new DBRecycling();
		m_DBRecycling.LoadData("DB/Recycling");
		m_DBMoonLightTreasure = new DBMoonLightTreasure();
		m_DBMoonLightTreasure.LoadData("DB/moonlightbox");
		return true;
	}

	public bool Init_11()
	{
		// Init_11 also loads the award sort data and Init does not, so the two paths leave
		// DBRewardRule in different states.
		m_DBRewardRule = new DBRewardRule();
		m_DBRewardRule.LoadData("DB/RewardRule");
		m_DBRewardRule.LoadAwardSortData("DB/AwardSort");
		m_DBPetSkill = new DBPetSkill();
		m_DBPetSkill.LoadData("DB/SkillBasic");
		return true;
	}

	public bool Init_12()
	{
		m_DBPK = new DBPK();
		m_DBPK.LoadData("DB/PK");
		m_DBHelp = new DBHelp();
		m_DBHelp.LoadData("DB/Help");
		m_DBShenQi = new DBShenQi();
		m_DBShenQi.LoadData("DB/ShenQi");
		m_DBCardFrom = new DBCardFrom();
		m_DBCardFrom.LoadData("DB/CardFrom");
		return true;
	}

	public bool Init_13()
	{
		m_DBPackage = new DBPackage();
		// These objects are new on each call, so running Init_13 again drops the earlier ones and
		// reloads them from their files.
		m_DBFileMerge = new DBFileMerge();
		m_DBFileMerge.LoadData("DB/FileMerge");
		m_DBDuiWuTaoZhuang = new DBDuiWuTaoZhuang();
		m_DBDuiWuTaoZhuang.LoadData("DB/DuiWuTaoZhuang");
		m_DBDreamLand = new DBDreamLand();
		m_DBDreamLand.LoadDreamLandData("DB/DreamLand/DreamLand");
		m_DBDreamLand.LoadDreamLandBasicData("DB/DreamLand/DreamLandBasic");
		m_DBDreamLand.LoadDreamLandRankRewardData("DB/DreamLand/DreamLandReward");
		return true;
	}

	/// <summary>
	/// A one-call alternative that covers only part of the numbered stages. It skips, among others,
	/// the mission, guild, dream land and pet skill tables, and their getters stay null unless the
	/// numbered stages also run. Running it after a stage that built the same table replaces that
	/// object with a newly loaded one.
	/// </summary>
	public bool Init()
	{
		m_DBReportEvent = new DBReportEvent();
		m_DBReportEvent.LoadData("DB/ReportEvent");
		m_DBCamera = new DBCamera();
		m_DBCamera.LoadData("DB/SceneCamera/custom_xiaoqiang_camera");
		m_DBCamera.LoadRecordCameraData("DB/SceneCamera/xiaoqiang");
		m_DBLevel = new DBLevel();
		m_DBLevel.LoadData("DB/Scenes/LevelBasic");
		m_DBLevel.LoadRewardData("DB/ChuangGuanReward");
		m_DBMap = new DBMap();
		m_DBMap.LoadWayPoint("DB/PushMap/WayPoint");
		m_DBMap.LoadStarCountPoints("DB/PushMap/StarCount");

		m_DBMap.headTextureLoad("LogicPrefab/UI/Common/Item/ItemAtlas");
		m_DBMap.LoadPathWay("DB/PushMap/pathWay");
		m_DBMap.LoadStoryText("DB/PushMap/LevelStory");

		m_DBAudio = new DBAudio();
		m_DBAudio.LoadData("DB/SoundBasic");
		m_DBWaiting = new DBWaiting();
		m_DBWaiting.LoadData("DB/Waitsrceen");

		m_DBGuide = new DBGuide();
		m_DBGuide.LoadGuideData("DB/DBGuide/DBGuideDoc");
		m_DBVIP = new DBVIP();
		m_DBVIP.LoadData("DB/VIP");
		m_FrameRewardData = new DBFrameReward();
		m_FrameRewardData.LoadData("DB/FameReward");
		m_DBServer = new DBServer();
		m_DBFeatReward = new DBFeatReward();
		m_DBFeatReward.LoadData("DB/FeatReward");
		m_DBRewardRule = new DBRewardRule();
		m_DBRewardRule.LoadData("DB/RewardRule");
		m_DBPackage = new DBPackage();
		return true;
	}

	/// <summary>
	/// Loads the card list, card chip and shop tables, which no Init stage creates.
	/// GetDBCardCollection, GetDBCardChip, GetDBShop and GetDBTower return null before this runs.
	/// </summary>
	public bool PostInitInGame()
	{
		m_DBCardCollection = new DBCardCollection();
		m_DBCardCollection.LoadData("DB/CardList");
		m_DBCardChip = new DBCardChip();
		m_DBCardChip.LoadData("DB/CardChip");
		m_DBShop = new DBShop();
		m_DBShop.LoadData("DB/Shop");
		m_DBTower = new DBTower();
		return true;
	}

	/// <summary>
	/// Each getter calls Instance(), so the first getter call of any kind builds the manager and
	/// runs FirstInit. The getters themselves never load anything.
	/// </summary>
	public static DBFrameReward GetDBFrameReward()
	{
		return Instance().m_FrameRewardData;
	}

	/// <summary>
	/// Unlike most getters, this one is non-null right after the first Instance() call, because
	/// FirstInit fills it.
	/// </summary>
	public static DBFsm GetDBFsm()
	{
		return Instance().m_DBFsm;
	}

	public static DBWnd GetDBWnd()
	{
		return Instance().m_DBWnd;
	}

	public static DBPet GetDBPet()
	{
		return Instance().m_DBPet;
	}

	public static DBPetSkill GetDBPetSkill()
	{
		return Instance().m_DBPetSkill;
	}

	public static DBReportEvent GetDBReportEvent()
	{
		return Instance().m_DBReportEvent;
	}

	public static DBCamera GetDBCamera()
	{
		return Instance().m_DBCamera;
	}

	public static DBLevel GetDBLevel()
	{
		return Instance().m_DBLevel;
	}

	/// <summary>
	/// Reads mDBExplore, which only Init_4 fills; Init does not create it.
	/// </summary>
	public static DBExplore GetDBExplore()
	{
		return Instance().mDBExplore;
	}

	public static DBMap GetDBMap()
	{
		return Instance().m_DBMap;
	}

	public static DBStarReward GetDBStarReward()
	{
		return Instance().m_DBStarReward;
	}

	public static DBCardLevelup GetDBCardLevelup()
	{
		return Instance().m_DBCardLevelup;
	}

	public static DBPlayerBasic GetDBPlayerBasic()
	{
		return Instance().m_DBPlayerBasic;
	}

	public static DBRank GetDBRank()
	{
		return Instance().m_DBRank;
	}

	public static DBAudio GetDBAudio()
	{
		return Instance().m_DBAudio;
	}

	public static DBWaiting GetDBWaiting()
	{
		return Instance().m_DBWaiting;
	}

	public static DBGuide GetDBGuide()
	{
		return Instance().m_DBGuide;
	}

	public static DBCardCollection GetDBCardCollection()
	{
		return Instance().m_DBCardCollection;
	}

	public static DBHelp GetDBHelp()
	{
		return Instance().m_DBHelp;
	}

	public static DBVIP GetDBVIP()
	{
		return Instance().m_DBVIP;
	}

	public static DBRecharge GetDBRecharge()
	{
		return Instance().m_DBRecharge;
	}

	public static DBServer GetDBServer()
	{
		return Instance().m_DBServer;
	}

	public static DBCardChip GetDBCardChip()
	{
		return Instance().m_DBCardChip;
	}

	public static DBFeatReward GetDBFeatReward()
	{
		return Instance().m_DBFeatReward;
	}

	public static DBPK GetDBPK()
	{
		return Instance().m_DBPK;
	}

	public static DBShop GetDBShop()
	{
		return Instance().m_DBShop;
	}

	public static DBFeatChartReward GetDBFeatChartReward()
	{
		return Instance().m_DBFeatChartReward;
	}

	public static DBRewardRule GetDBRewardRule()
	{
		return Instance().m_DBRewardRule;
	}

	public static DBSaoDang GetDBSaoDang()
	{
		return Instance().m_DBSaoDang;
	}

	public static DBTower GetDBTower()
	{
		return Instance().m_DBTower;
	}

	public static DBRecycling GetDBRecycling()
	{
		return Instance().m_DBRecycling;
	}

	public static DBMission GetDBMission()
	{
		return Instance().m_DBMission;
	}

	public static DBToPower GeDBToPower()
	{
		return Instance().m_DBToPower;
	}

	public static DBMoonLightTreasure GeDBMoonLightTreasure()
	{
		return Instance().m_DBMoonLightTreasure;
	}

	public static DBMysticalShop DBMysticalShop()
	{
		return Instance().m_DBMysticalShop;
	}

	public static DBGuild GetDBGuild()
	{
		return Instance().m_DBGuild;
	}

	public static DBShiLian GetDBShiLian()
	{
		return Instance().m_DBShiLian;
	}

	public static DBLevelReward GetDBLevelReward()
	{
		return Instance().m_DBLevelReward;
	}

	public static DBFileMerge GetDBFileMerge()
	{
		return Instance().m_DBFileMerge;
	}

	public static DBPackage GetDBPackage()
	{
		return Instance().m_DBPackage;
	}

	public static DBDuiWuTaoZhuang GetDBDuiWuTaoZhuang()
	{
		return Instance().m_DBDuiWuTaoZhuang;
	}

	public static DBDreamLand GetDbDreamLand()
	{
		return Instance().m_DBDreamLand;
	}

	public static DBShenQi GetDBShenQi()
	{
		return Instance().m_DBShenQi;
	}

	public static DBCardFrom GetDBCardFrom()
	{
		return Instance().m_DBCardFrom;
	}
}
