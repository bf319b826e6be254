/*
 * Runs a map window: it lists one thumbnail per map, draws the chosen map's level spots and side
 * spots on a large texture, and animates new stars and newly unlocked spots. OnOpen loads prefabs
 * and tables from DBManager, builds the thumbnail list, fills MapPoint and ExplorePoints from
 * finished levels, then calls GetInit to draw one map. GetInit destroys every spot instance and
 * rebuilds: locked covers through InitBlackPoint, then drawn spots through AddPoint and
 * AddExplorePoint. Spot clicks and animations only set flags and reset timers; Update plays them
 * out over time and enables mapColliderClick's BoxCollider while they run. RestOpenWay unlocks
 * follow-up levels after a result and hands their location IDs to OpenWayPoint, and OnClose
 * destroys all instances and clears the shared dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;


public class ZhandouWnd : BaseWnd
{
    /// <summary>
    /// Every spot record, keyed by location ID. A location ID divided by 100 gives its map number,
    /// so 305 is a spot on map 3.
    /// </summary>
    public Dictionary<int, singleMapRecord> MapRecordList = new Dictionary<int, singleMapRecord>();
    /// <summary>
    /// One entry per map. OnOpen creates one thumbnail per entry, and each thumbnail's index in
    /// listChoseLi plus one is then used as its map number.
    /// </summary>
    public Dictionary<int, MapData> mapDataList = new Dictionary<int, MapData>();
    private GameObject Iconlist;
    /// <summary>
    /// Thumbnails in creation order. ChoseMap, GetInit and RestMiniMapStarBox all treat index i as
    /// map i + 1.
    /// </summary>
    private List<GameObject> listChoseLi = new List<GameObject>();
    private GameObject taoSuoPointPrefab;
    private GameObject SourcePoint;
    private UITexture SourceMap;
    private GameObject blackMapPointPre;
    private GameObject CrashPointPre;
    private GameObject CrashBigPointPre;
    private GameObject listChosePrefab;
    private GameObject CirclePoint;
    /// <summary>
    /// Click ring spawned by PointClickPreview or ExploreClickPreview; Update destroys it when the
    /// delayed click fires.
    /// </summary>
    private GameObject tempCirclePointInstance;
    private GameObject PointParentTrans;
    private GameObject ListParentTrans;
    private GameObject theFarstTipPointPre;
	/// <summary>
	/// The single tip effect that AddPoint places on a spot. Animations hide it and Update shows it
	/// again when they end.
	/// </summary>
	private GameObject theFarstTipPointIns;
    /// <summary>
    /// Location ID of the last locked spot on the drawn map, filled by InitBlackPoint. AddPoint,
    /// AddTempBlackPoint and AddBlockPoint read it to give that spot a larger look, so
    /// InitBlackPoint has to run before them.
    /// </summary>
    public List<int> BossPointRecord = new List<int>();
    public static PushMapWnd mInstance = null;
    /// <summary>
    /// Location ID of the last clicked spot, or an explore ID after ExplorePointClick. When it is
    /// nonzero, OnOpen shows map FocusID / 100, so 305 reopens map 3.
    /// </summary>
    public int FocusID = 0;//不能定义静态的
	/// <summary>
	/// Star count (0 to 3) the focused level had when it was clicked. OpenStar compares it with
	/// NowXingXingNum to decide whether to play the star effect.
	/// </summary>
	public int OrXingXingNum = 0;
    public int NowXingXingNum = 0;
    public int AlreadyMapID;
    /// <summary>
    /// Spots that are drawn whenever their map is shown. It outlives map switches in GetInit and is
    /// cleared only in OnClose.
    /// </summary>
    private Dictionary<int, singleMapRecord> MapPoint = new Dictionary<int, singleMapRecord>();
    /// <summary>
    /// Side spots keyed by explore ID. Subtracting 600000 from the ID gives its map number, so
    /// 600003 belongs to map 3.
    /// </summary>
    private Dictionary<int, ExploreMapRecord> ExplorePoints = new Dictionary<int, ExploreMapRecord>();
    /// <summary>
    /// Cover object for each still-locked spot on the shown map. AddPoint destroys and removes a
    /// spot's entry when it draws that spot.
    /// </summary>
    public Dictionary<int, GameObject> blackPointInstance = new Dictionary<int, GameObject>();
    /// <summary>
    /// Drawn spot instance per location ID. AddPoint returns at once for a key already here, so
    /// this map keeps a spot from being drawn twice.
    /// </summary>
    public Dictionary<int, GameObject> PointStarList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Star animation state: Update advances OpenStarTime while this is true and finishes the
    /// animation after one second.
    /// </summary>
    private bool CanOpenStar = false;
    private float OpenStarTime = 0;
    /// <summary>
    /// Star sprites of the focused spot, filled by OpenStartEffect and read by Update during the
    /// star animation.
    /// </summary>
    List<UISprite> Sui = new List<UISprite>();
    public GameObject mapColliderClick;
    /// <summary>
    /// Shared timer for the 0.2 second delayed click and the 2.5 second unlock animation. Each of
    /// them resets it to zero when it ends.
    /// </summary>
    private float TimeCut = 0;
    /// <summary>
    /// True while the unlock animation for tempSingleBlock runs in Update.
    /// </summary>
    private bool CanNewPointIn = false;
    /// <summary>
    /// Temporary covers laid over freshly unlocked spots. Update destroys them one second into the
    /// unlock animation.
    /// </summary>
    private List<GameObject> tempBlackUponObj = new List<GameObject>();
    /// <summary>
    /// Location IDs being unlocked, copied in by OpenWayPoint and cleared when the unlock animation
    /// ends.
    /// </summary>
    List<int> tempSingleBlock = new List<int>();
    private bool OpenTiaoZhanEnable = false;
    private bool OpenTanSuoEnable = false;
    private GameObject PreviewObj;
    private ButtonGroup btnSet;
    private MapStarAwardPanel newMapStarAward = null;
    private GameObject SelectTemp = null;
    /// <summary>
    /// -1 means no request. 0 asks RestMiniMapStarBox to store the first map that has an unclaimed
    /// reward, and a positive value makes OnOpen show that map and then reset this to -1.
    /// </summary>
    public int HudGetBoxMap = -1;
    private GameObject BuyApButton;
    private UILabel NowTili;

    private GameObject QieHuanShiLianButton;
    /// <summary>
    /// Drives hongdianSpr. OpenStar sets it after a star gain, and OnOpen applies it.
    /// </summary>
    public bool isNewOpenShiLian;
    private GameObject hongdianSpr;
    /// <summary>
    /// Side spot instances. Each one is also registered in MapGrid.allStaff, so removal has to go
    /// through both.
    /// </summary>
    private List<GameObject> explorePointInstance = new List<GameObject>();


    /// <summary>
    /// Seeds MapPoint with every record whose ID is at most mapID, and ExplorePoints with every
    /// explore entry whose MapID is at most mapID / 100. With 101, that is location 101 and the
    /// entries of map 1. Keys already present are kept.
    /// </summary>
    private void AddTestWayPoints(int mapID)
    {
        foreach (KeyValuePair<int, singleMapRecord> pair in MapRecordList)
        {
            if (pair.Value.M_id <= mapID)
            {
                if (!MapPoint.ContainsKey(pair.Value.M_id))
                {
                    MapPoint.Add(pair.Value.M_id, pair.Value);
                }
            }
        }
        // Integer division drops the spot number: 101 / 100 = 1.
        int NowMapID = mapID / 100;
        Dictionary<int, ExploreDBData> exploreTemp = DBManager.GetDBExplore().GetExploreDBData();
        foreach (KeyValuePair<int, ExploreDBData> pair in exploreTemp)
        {
            {
                if (pair.Value.MapID <= NowMapID)
                {
                    ExploreMapRecord explore = new ExploreMapRecord();
                    explore.mID = pair.Value.ID;
                    explore.mPosition = pair.Value.Position;
                    if (!ExplorePoints.ContainsKey(explore.mID))
                    {
                        ExplorePoints.Add(explore.mID, explore);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Order matters here. Buttons come first because RefreshNotify reads btnSet. Tables and
    /// prefabs follow, then thumbnails, MapPoint and ExplorePoints are built, one map is drawn with
    /// GetInit, and finally RestOpenWay may start the unlock animation on the drawn map.
    /// </summary>
    protected override void OnOpen()
    {
        var anchorCenter = WndRootGameobject.transform.Find("Anchor-Center");
        anchorCenter.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        if (null == btnSet)
        {
            // The ButtonGroup is created only while btnSet is null, so reopening reuses it until
            // OnClose sets btnSet to null.
            btnSet = NGUITools.AddChild(this.WndRootGameobject,GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

        btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_GRAY, "10430", "YangChengDaoLu", Peiyang, 24f, 1.0f, true);
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "28551", "FanHui", CloseThis, 24f, 1.0f, false);

        // Sets the notify state of button 1 from ShowAllHongDian.
        RefreshNotify();
        MapRecordList = DBManager.GetDBMap().MapRecordList;
        mapDataList = DBManager.GetDBMap().mapDataList;
        Iconlist = DBManager.GetDBMap().IconList;
        SourcePoint = DBManager.GetDBMap().SourcePoint;
        blackMapPointPre = DBManager.GetDBMap().blackMapPoint;
        PointParentTrans = WndRootGameobject.transform.Find("Anchor-Center/ZhanDouWndPanel/MapPanel").gameObject;
        SourceMap = WndRootGameobject.transform.Find("Anchor-Center/ZhanDouWndPanel/MapPanel/BigMap").gameObject.GetComponent<UITexture>();
        ListParentTrans = WndRootGameobject.transform.Find("Anchor-Center/ZhanDouWndPanel/listPanel/listGrid").gameObject;
        listChosePrefab = WndRootGameobject.transform.Find("Anchor-Center/ZhanDouWndPanel/miNimapPrefab").gameObject;
        NowTili = WndRootGameobject.transform.Find("Anchor-Center/TitlePanel/info/Tili/Label_feiyong_").GetComponent<UILabel>();
        BuyApButton = WndRootGameobject.transform.Find("Anchor-Center/TitlePanel/info/BuyTili").gameObject;
        taoSuoPointPrefab = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/TanSuo");
        CrashPointPre = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/SuoPoDiao");
        CrashBigPointPre = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/SuoPoDiao_Big");
        CirclePoint = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/ClickPointEffect");
        mapColliderClick = WndRootGameobject.transform.Find("Anchor-Center/pushMapCollider").gameObject;
        theFarstTipPointPre = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/Effect/FX_TiShiUI");
        newMapStarAward = WndRootGameobject.transform.Find("Anchor-Center/ZhanDouWndPanel/MapStarAwardPanel").gameObject.GetComponent<MapStarAwardPanel>();
        QieHuanShiLianButton = WndRootGameobject.transform.Find("Anchor-Center/TitlePanel/JingYingShiLian").gameObject;

        hongdianSpr = WndRootGameobject.transform.Find("Anchor-Center/TitlePanel/hongdian_Spr").gameObject;
        // Shows the red dot only when OpenStar has set isNewOpenShiLian.
        hongdianSpr.SetActive(isNewOpenShiLian);

        UIEventListener.Get(BuyApButton).onClick = this.OnAPAreaClicked;
        UIEventListener.Get(QieHuanShiLianButton).onClick = this.QieHuanSHiLian;
        PointStarList.Clear();//已经解锁的图标
        blackPointInstance.Clear();//没有解锁的图标
        RefreashAp();
        // Makes location 101 and map 1's side spots drawable even before any level is finished.
        AddTestWayPoints(101);
        // One thumbnail per map. Maps above LevelData's highest unlocked map get the HuiDiBan grey
        // cover, and the label shows stars earned over the map's maximum, such as "7/30".
        foreach (KeyValuePair<int, MapData> pair in mapDataList)
        {
            GameObject minPrefab = NGUITools.AddChild(this.ListParentTrans, listChosePrefab);
            minPrefab.GetComponentInChildren<UITexture>().pivot = UIWidget.Pivot.Left;
            minPrefab.name = pair.Value.m_ID.ToString();
            minPrefab.GetComponentInChildren<UITexture>().mainTexture = DBManager.GetDBMap().GetMiniMapText(pair.Key);
            if (LevelData.Instance().GetMaxMapID() < pair.Key)
            {
                minPrefab.transform.Find("HuiDiBan").GetComponent<UISprite>().enabled = true;
            }
            minPrefab.GetComponentInChildren<UITexture>().MakePixelPerfect();
            minPrefab.GetComponentInChildren<UILabel>().text = CountMapStar(pair.Key) + "/" + DBManager.GetDBLevel().GetMaxStarsByMapID(pair.Key);

            // RestMiniMapStarBox, which runs right after this loop, needs every thumbnail to exist
            // first.
            UIEventListener.Get(minPrefab).onClick = ChoseMap;//ZhanDouWnd
            listChoseLi.Add(minPrefab);
        }
        //----创建出星星背景列表
        RestMiniMapStarBox();
        //关卡处理
        foreach (KeyValuePair<uint, PerLevelData> pair in LevelData.Instance().GetDataDic())//现在没锁的关卡
        {
            // For each level whose easy condition is finished, this adds the level's own spot and
            // its NextLevelID1 spot to MapPoint and collects the side spots of that spot's map
            // (LocationID / 100).
            LevelDBData tempLeveldb = DBManager.GetDBLevel().GetLevelDBDataByID((int)pair.Value.unID);
            if (LevelData.Instance().GetDataByID((int)pair.Value.unID).bEasyConditionFinished)
            {
                if (MapRecordList.ContainsKey(tempLeveldb.LocationID))
                {
                    if (!MapPoint.ContainsKey(tempLeveldb.LocationID))
                    {
                        MapPoint.Add(tempLeveldb.LocationID, MapRecordList[tempLeveldb.LocationID]);
                    }
                    DBManager.GetDBExplore().CollectExplorePoints(tempLeveldb.LocationID / 100, ref ExplorePoints);
                }

                if (tempLeveldb.NextLevelID1 != 0)
                {
                    LevelDBData tempLeveldb2 = DBManager.GetDBLevel().GetLevelDBDataByID(tempLeveldb.NextLevelID1);
                    if (MapRecordList.ContainsKey(tempLeveldb2.LocationID))
                    {
                        if (!MapPoint.ContainsKey(tempLeveldb2.LocationID))
                        {
                            MapPoint.Add(tempLeveldb2.LocationID, MapRecordList[tempLeveldb2.LocationID]);
                        }
                        DBManager.GetDBExplore().CollectExplorePoints(tempLeveldb2.LocationID / 100, ref ExplorePoints);
                    }
                }
            }

        }
        SelectTemp = null;
        // Scroll formula for map n: the panel moves to x = -74 - (n - 2) * 202 and the clip starts
        // at (n - 2) * 202. For map 4 that is -478 and 404; for map 2 it is -74 and 0.
        if (HudGetBoxMap != -1 && HudGetBoxMap != 0)
        {
            GetInit(HudGetBoxMap, listChoseLi[HudGetBoxMap - 1]);
            ListParentTrans.transform.parent.localPosition = new Vector3(-74 - ((HudGetBoxMap - 2) * 202f), -233f, -1);
            ListParentTrans.transform.parent.GetComponent<UIPanel>().clipRange = new Vector4((HudGetBoxMap - 2) * 202f, 0, 766f, 136f);
            HudGetBoxMap = -1;
        }
        else
        {
            // With no focused spot, the highest unlocked map is drawn. Map 1 needs no scrolling,
            // so the panel is left where it is.
            if (FocusID == 0)
            {
                GetInit(LevelData.Instance().GetMaxMapID(), listChoseLi[LevelData.Instance().GetMaxMapID() - 1]);
                if (LevelData.Instance().GetMaxMapID() != 1)
                {
                    ListParentTrans.transform.parent.localPosition = new Vector3(-74 - ((LevelData.Instance().GetMaxMapID() - 2) * 202f), -233f, -1);
                    ListParentTrans.transform.parent.GetComponent<UIPanel>().clipRange = new Vector4((LevelData.Instance().GetMaxMapID() - 2) * 202f, 0, 766f, 136f);
                }
            }
            else
            {
                // FocusID / 100 is the map of the last clicked spot, so 305 selects thumbnail
                // index 2.
                GetInit(FocusID / 100, listChoseLi[FocusID / 100 - 1]);
                if (LevelData.Instance().GetMaxMapID() != 1)
                {
                    ListParentTrans.transform.parent.localPosition = new Vector3(-74 - ((FocusID / 100 - 2) * 202f), -233f, -1);
                    ListParentTrans.transform.parent.GetComponent<UIPanel>().clipRange = new Vector4((FocusID / 100 - 2) * 202f, 0, 766f, 136f);
                }
            }
        }
        // RestOpenWay runs last because OpenWayPoint finds spot objects by name on the drawn map.
        DetectGuide();
        RestOpenWay();
    }

    public override void OnEnable()
    {
        // Refreshes the button notify and the AP label when the window becomes active again.
        RefreshNotify();
        RefreashAp();
    }

    //切换到试练界面
    public void QieHuanSHiLian(GameObject go)
    {
        //这里要判断一下新手引导防止跳出新棋府
        if (GameApp.Instance().NewBie)
        {
            // In newbie mode, switching is refused until the role reaches the player level of the
            // SHILIAN_LEVEL_UNLOCK system entry; the entry's LocalID text is shown instead.
            if (GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.SHILIAN_LEVEL_UNLOCK).PlayerLevel)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.SHILIAN_LEVEL_UNLOCK).LocalID.ToString(), true, null);
                return;
            }
        }
        // If ShiLianPreviewWnd is already open, nothing happens. Otherwise this window is hidden
        // and that one is opened on the top layer.
        if (!GameApp.GetUIManager().GetWnd("ShiLianPreviewWnd").IsOpen())
        {
            this.SetActive(false);
            GameApp.GetUIManager().OpenWnd("ShiLianPreviewWnd", true, true, eUILayer.MaxLayer);
        }

    }

    /// <summary>
    /// Toggles: if CardZhuanJingWnd is closed, opens it and hides ZhandouWnd; otherwise closes this
    /// window through CloseThis.
    /// </summary>
    public void Peiyang(GameObject go)
    {
		if(GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").IsClose())
		{
			GameApp.GetUIManager().OpenWnd("CardZhuanJingWnd", true, true, eUILayer.MaxLayer);
			if(GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen())
            {
                GameApp.GetUIManager().GetWnd("ZhandouWnd").SetActive(false);
            }
			return;
		}
		else
        {
            CloseThis(null);
        }
	}

   /// <summary>
   /// Sets each thumbnail's HongDian dot from MapStarUpdateInfo(i + 1). If HudGetBoxMap is 0, it
   /// becomes the first map with a reward, so rewards on maps 2 and 5 give 2.
   /// </summary>
   public void RestMiniMapStarBox()
    {
        for (int i = 0; i < listChoseLi.Count; i++)
        {
            if (MapStarUpdateInfo(i + 1))
            {
                listChoseLi[i].transform.Find("HongDian").GetComponent<UISprite>().enabled = true;
                if (HudGetBoxMap == 0)
                {
                    HudGetBoxMap = i + 1;
                }
            }
            else
            {
                listChoseLi[i].transform.Find("HongDian").GetComponent<UISprite>().enabled = false;
            }
        }
    }

	public void RefreshNotify()
	{
        // Passes -1 when ShowAllHongDian finds any card condition and 0 otherwise.
        btnSet.GetButtonByPos(1).notifyLabel.SetNotify(ShowAllHongDian() ? -1 : 0);
	}

    /// <summary>
    /// A thumbnail is named by map ID, so the first check ignores a click when the big texture's
    /// name already matches that name.
    /// </summary>
    private void ChoseMap(GameObject go)
    {
        if (SourceMap.mainTexture.name == go.name)
        {
            return;
        }
        if (listChoseLi.Contains(go))
        {
            // Index + 1 is the map number. A map beyond the highest unlocked one pops message
            // 29348 instead of being drawn.
            if (listChoseLi.IndexOf(go) + 1 > LevelData.Instance().GetMaxMapID())
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("29348", true, null);
                return;
            }
            GetInit(listChoseLi.IndexOf(go) + 1, go);
        }
    }

    /// <summary>
    /// Redraws map WhatMap from scratch. It moves the selection frame, updates MapStarAwardPanel,
    /// replaces the big texture, destroys every cover, spot, side spot and tip instance, then
    /// rebuilds covers and draws the MapPoint and ExplorePoints entries of this map. WhatMap must
    /// be at least 1 and within listChoseLi.
    /// </summary>
    public void GetInit(int WhatMap, GameObject gos = null)
    {
        // Removes the highlight from the thumbnail selected before.
        if (SelectTemp != null)
        {
            SelectTemp.transform.Find("UponSelect").gameObject.GetComponent<UISprite>().enabled = false;
        }
        if (gos == null)
        {
            SelectTemp = listChoseLi[WhatMap - 1];
        }
        else
        {
            SelectTemp = gos;
        }
        SelectTemp.transform.Find("UponSelect").gameObject.GetComponent<UISprite>().enabled = true;
        // The grey cover is removed from the selected thumbnail even if OnOpen set it.
        SelectTemp.transform.Find("HuiDiBan").gameObject.GetComponent<UISprite>().enabled = false;
        newMapStarAward.MapStarUpdateInfo(WhatMap);

        // Stops any running star animation, since the star sprites it reads are destroyed below.
        CanOpenStar = false;
        OpenStarTime = 0;
        SourceMap.mainTexture = null;
        SourceMap.mainTexture = DBManager.GetDBMap().GetMapText(WhatMap)[WhatMap];

        // Cleared so that InitBlackPoint records only this map's last spot.
        BossPointRecord.Clear();
        if (theFarstTipPointIns != null)
        {
            GameObject.DestroyImmediate(theFarstTipPointIns);
        }
        theFarstTipPointIns = null;
        foreach (GameObject go in tempBlackUponObj)
        {
            if (go != null)
            {
                GameObject.DestroyImmediate(go);
            }
        }
        tempBlackUponObj.Clear();
        foreach (KeyValuePair<int, GameObject> go in blackPointInstance)
        {
            if (go.Value != null)
            {
                GameObject.DestroyImmediate(go.Value);
            }
        }
        blackPointInstance.Clear();
        foreach (KeyValuePair<int, GameObject> go in PointStarList)
        {
            if (go.Value != null)
            {
                GameObject.DestroyImmediate(go.Value);
            }
        }
        PointStarList.Clear();
        foreach (GameObject go in explorePointInstance)
        {
            if (go != null)
            {
                // Side spots are unregistered from MapGrid.allStaff before destruction so no
                // destroyed transform is left in it.
                MapGrid.allStaff.Remove(go.transform);
                GameObject.DestroyImmediate(go);
            }
        }
        explorePointInstance.Clear();
        // Covers are created first, so AddPoint can remove the cover of each spot it draws and can
        // read BossPointRecord.
        InitBlackPoint(WhatMap);
        foreach (KeyValuePair<int, singleMapRecord> pair in MapPoint)
        {
            // 305 / 100 = 3, so location 305 is drawn only when WhatMap is 3.
            if (WhatMap == pair.Key / 100)
            {
                AddPoint(pair.Value);
            }
        }
        foreach (KeyValuePair<int, ExploreMapRecord> pair in ExplorePoints)
        {
            // 600003 - 600000 = 3, so that side spot is drawn only for map 3.
            if (WhatMap == (pair.Key - 600000))
            {
                AddExplorePoint(pair.Value);
            }
        }
    }

    /// <summary>
    /// Takes the location IDs of newly unlocked spots and starts the unlock animation for them. An
    /// empty list changes nothing.
    /// </summary>
    public void OpenWayPoint(List<int> pointId)
    {
        if (pointId.Count == 0)
        {
            return;
        }
        foreach (int id in pointId)
        {
            // A location ID ending in "01" is the first spot of a map, so 401 switches the view to
            // map 4 and redraws it. The ID needs at least two digits for the Substring call.
            if (id.ToString().Substring(id.ToString().Length - 2, 2) == "01")
            {
                SourceMap.GetComponent<UITexture>().mainTexture = DBManager.GetDBMap().GetMapText(id / 100)[id / 100];
                SourceMap.GetComponent<UITexture>().color = new Color(1f, 1f, 1f);
                GetInit(id / 100, listChoseLi[id / 100 - 1]);
            }
        }

        // Starts Update's unlock timeline, which works through tempSingleBlock.
        CanNewPointIn = true;
        tempSingleBlock.Clear();
        tempSingleBlock.AddRange(pointId);

        // Each new spot is drawn if it is not yet, then gets a black cover over its icon; Update
        // breaks these covers after one second.
        foreach (int id in pointId)
        {
            // AddPoint returns early for spots already drawn. AddTempBlackPoint finds the spot by
            // its name, so it has to come after AddPoint.
            AddPoint(MapRecordList[id]);
            AddTempBlackPoint(MapRecordList[id]);
        }
        // The tip is hidden during the animation; Update shows it again after 2.5 seconds.
        if (theFarstTipPointIns != null)
        {
            this.theFarstTipPointIns.SetActive(false);
        }
        // The collider stays enabled until Update ends the unlock animation.
        mapColliderClick.GetComponent<BoxCollider>().enabled = true;
        OpenExplorePoint(pointId);
    }

    /// <summary>
    /// Draws one spot unless it is already in PointStarList. It sets the level icon, enlarges a
    /// last spot, may place the tip effect, records the spot in MapPoint, removes its cover and
    /// shows its stars from LevelData.
    /// </summary>
    private void AddPoint(singleMapRecord single)
    {
        if (PointStarList.ContainsKey(single.M_id))
        {
            return;
        }
        // Level lookup goes through the location ID. AlreadyMapID keeps the level ID of the spot
        // drawn last.
        int LevelID = DBManager.GetDBLevel().GetLevelDBDataByLocationID(single.M_id).ID;
        AlreadyMapID = LevelID;
        GameObject instance = NGUITools.AddChild(PointParentTrans, SourcePoint);
        instance.name = single.M_id.ToString();
        instance.transform.localScale = Vector3.one;
        UISprite SuiForward = null;
        UISprite[] SuiList = instance.GetComponentsInChildren<UISprite>();
        // The prefab must contain Point_back for the icon and Point_kuang for the frame; the frame
        // is what turns into BossDian below.
        foreach (UISprite Sui in SuiList)
        {
            if (Sui.gameObject.name == "Point_back")
            {
                Sui.atlas = Iconlist.GetComponent<UIAtlas>();
                Sui.spriteName = DBManager.GetDBLevel().GetLevelDBDataByLocationID(single.M_id).Icon;
            }
            if (Sui.gameObject.name == "Point_kuang")
            {
                SuiForward = Sui;
            }
        }
        //------boss------//
        if (BossPointRecord.Contains(single.M_id))
        {
            // The last spot of the map is drawn 1.2 times larger with the BossDian frame.
            instance.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            SuiForward.spriteName = "BossDian";
        }

        // Record coordinates are shifted by (480, 320): (600, 400) lands at (120, 80). z = -15
        // matches the covers from InitBlackPoint.
        instance.transform.localPosition = new Vector3(single.M_Postion.x - 480, single.M_Postion.y - 320, -15);
        UIEventListener.Get(instance).onClick = PointClickPreview;

        // The tip goes on the spot whose level ID (location ID + 500000, so 305 gives 500305)
        // equals PanDuanIsLastPoint of the max level, and only when that value is below 500601.
        if (single.M_id + 500000 == LevelData.Instance().PanDuanIsLastPoint(LevelData.Instance().MaxLevelID)
             && LevelData.Instance().PanDuanIsLastPoint(LevelData.Instance().MaxLevelID) < 500601)
        {
            theFarstTipPointIns = NGUITools.AddChild(PointParentTrans, theFarstTipPointPre);
            if (BossPointRecord.Contains(single.M_id))
            {
                theFarstTipPointIns.transform.localScale = new Vector3(308, 308, 1);
            }
            else
            {
                theFarstTipPointIns.transform.localScale = new Vector3(228, 228, 1);
            }

            theFarstTipPointIns.transform.localPosition = new Vector3(single.M_Postion.x - 480, single.M_Postion.y - 320, -10);
        }
        // Adding here keeps the spot drawn after later map switches.
        if (!MapPoint.ContainsKey(single.M_id))
        {
            MapPoint.Add(single.M_id, single);
            Debuger.Log(single.M_id + "newPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPPP");
        }
        // The map texture is set to white each time a spot is added; OpenWayPoint also resets it
        // to white when it switches map.
        SourceMap.GetComponent<UITexture>().color = new Color(1f, 1f, 1f);
        // The spot is now drawn, so its locked cover is removed.
        if (blackPointInstance.ContainsKey(single.M_id))
        {
            GameObject.DestroyImmediate(blackPointInstance[single.M_id]);
            blackPointInstance.Remove(single.M_id);  //已经解锁，把底部图片移除
        }
        if (!PointStarList.ContainsKey(single.M_id))
        {
            PointStarList.Add(single.M_id, instance);
        }
        // A level with no LevelData entry is drawn without stars.
        if (LevelData.Instance().GetDataByID(LevelID) == null)
        {
            return;
        }
        // Holds one entry per finished condition. StarsOpen uses only its Count, so easy plus hard
        // gives two gold stars.
        List<int> Starstatu = new List<int>();
        if (LevelData.Instance().GetDataByID(LevelID).bEasyConditionFinished)
        {
            Starstatu.Add(0);
        }
        if (LevelData.Instance().GetDataByID(LevelID).bNormalConditionFinished)
        {
            Starstatu.Add(1);
        }
        if (LevelData.Instance().GetDataByID(LevelID).bHardConditionFinished)
        {
            Starstatu.Add(2);
        }
        if (Starstatu.Count > 0)
        {
            StarsOpen(single.M_id, Starstatu);
        }
    }

    /// <summary>
    /// Lays a temporary cover on a spot just drawn, 5 units in front of it. The last spot gets
    /// jinSuo at 1.25 scale. Update destroys these covers one second into the unlock animation.
    /// </summary>
    private void AddTempBlackPoint(singleMapRecord single)
    {
        GameObject blackInstance = NGUITools.AddChild(PointParentTrans, blackMapPointPre);
        blackInstance.name = single.ToString() + "black";
        blackInstance.transform.localScale = new Vector3(1.1f, 1.1f, 0);
        blackInstance.GetComponentInChildren<UISprite>().spriteName = "blackPoint";
        if (BossPointRecord.Contains(single.M_id))
        {
            blackInstance.GetComponentInChildren<UISprite>().spriteName = "jinSuo";
            blackInstance.transform.localScale = new Vector3(1.25f, 1.25f, 0);
        }

        blackInstance.transform.localPosition = PointParentTrans.transform.Find(single.M_id.ToString()).transform.localPosition + new Vector3(0f, 0f, -5);
        tempBlackUponObj.Add(blackInstance);
    }

    /// <summary>
    /// For each unlocked location, takes its map (location / 100) and draws every explore entry of
    /// that map that ExplorePoints does not yet hold, adding it there first.
    /// </summary>
    public void OpenExplorePoint(List<int> pointID)
    {
        for (int i = 0; i < pointID.Count; i++)
        {
            int MapID = pointID[i] / 100;
            Dictionary<int, ExploreDBData> exploreTemp = DBManager.GetDBExplore().GetExploreDBData();
            foreach (KeyValuePair<int, ExploreDBData> pair in exploreTemp)
            {
                if (pair.Value.MapID == MapID)
                {
                    ExploreMapRecord explore = new ExploreMapRecord();
                    explore.mID = pair.Value.ID;
                    explore.mPosition = pair.Value.Position;
                    if (!ExplorePoints.ContainsKey(explore.mID))
                    {
                        ExplorePoints.Add(explore.mID, explore);
                        AddExplorePoint(explore);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws one side spot at scale 12. Its iconForward lock stays visible while the map's stars
    /// (map = ID - 600000) are below the entry's NeedStarNum, and it is registered once in
    /// MapGrid.allStaff.
    /// </summary>
    private void AddExplorePoint(ExploreMapRecord single)
    {
        GameObject instance = NGUITools.AddChild(PointParentTrans, taoSuoPointPrefab);
        explorePointInstance.Add(instance);
        instance.name = single.mID.ToString();
        instance.transform.localScale = new Vector3(12, 12, 1);
        instance.transform.localPosition = new Vector3(single.mPosition.x - 480, single.mPosition.y - 320, -15);

        ExploreDBData exploreDB = DBManager.GetDBExplore().GetExploreDBDataByID(single.mID);
        if (CountMapStar(single.mID - 600000) < exploreDB.NeedStarNum)
        {
            _TanSuoDianState(instance, false);
        }
        else
        {
            _TanSuoDianState(instance, true);
        }

        UIEventListener.Get(instance).onClick = ExploreClickPreview;
        if (!MapGrid.allStaff.Contains(instance.transform))
        {
            MapGrid.allStaff.Add(instance.transform);
        }
    }
    
    /// <summary>
    /// The sprite named iconForward must exist in tempGo. It is shown when the spot is closed or
    /// when tempOpenState is true, and hidden otherwise.
    /// </summary>
    private void _TanSuoDianState(GameObject tempGo, bool isOpen, bool tempOpenState = false)
    {
        UISprite[] SuiList = tempGo.GetComponentsInChildren<UISprite>();
        UISprite SuiForward = null;
        foreach (UISprite Sui in SuiList)
        {
            if (Sui.gameObject.name == "iconForward")
            {
                SuiForward = Sui;                
            }
        }
        if (isOpen)
        {
            SuiForward.enabled = false;
        }
        else
        {
            SuiForward.enabled = true;
        }
        if (tempOpenState)
        {
            SuiForward.enabled = true;
        }
    }

    /// <summary>
    /// Covers every record of map Index that has no cover yet, at the same position AddPoint uses.
    /// The last cover made gets jinSuo at 1.35 scale, and its key is added to BossPointRecord.
    /// Which record is last follows MapRecordList's enumeration order.
    /// </summary>
    private void InitBlackPoint(int Index)
    {
        List<GameObject> instance = new List<GameObject>();
        int seleLast = 0;
        foreach (KeyValuePair<int, singleMapRecord> pair in MapRecordList)
        {
            if (pair.Key / 100 == Index && !blackPointInstance.ContainsKey(pair.Key))
            {
                GameObject blackInstance = NGUITools.AddChild(PointParentTrans, blackMapPointPre);
                blackInstance.name = pair.Key.ToString() + "black";
                blackInstance.GetComponentInChildren<UISprite>().spriteName = "blackPoint";
                blackInstance.transform.localPosition = new Vector3(pair.Value.M_Postion.x - 480, pair.Value.M_Postion.y - 320, -15);
                blackPointInstance.Add(pair.Key, blackInstance);
                instance.Add(blackInstance);
                seleLast = pair.Key;
            }
        }
        instance[instance.Count - 1].GetComponentInChildren<UISprite>().spriteName = "jinSuo";
        //------boss------//
        instance[instance.Count - 1].transform.localScale = new Vector3(1.35f, 1.35f, 1.0f);
        //------boss------//
        instance.Clear();
        if (!BossPointRecord.Contains(seleLast))
        {
            BossPointRecord.Add(seleLast);
        }
    }

    /// <summary>
    /// Lays out and colors the Point_Star sprites of a drawn spot. Maximum 1 centers the star at
    /// (0, 37), maximum 2 places them at x = ±15, and other counts keep the prefab positions.
    /// </summary>
    public void StarsOpen(int locationID, List<int> starNum)
    {
        if (starNum == null)
        {
            return;
        }
        if (PointStarList.ContainsKey(locationID))
        {
            List<UISprite> Sui = new List<UISprite>();
            GameObject go = PointStarList[locationID];
            UISprite[] AllSui = go.GetComponentsInChildren<UISprite>();
            foreach (UISprite Restemp in AllSui)
            {
                if (Restemp.gameObject.name == "Point_Star")
                {
                    Sui.Add(Restemp);
                }
            }
            LevelDBData levelDB = DBManager.GetDBLevel().GetLevelDBDataByLocationID(locationID);
            if (levelDB.MaxStarNum == 1)
            {
                Sui[0].transform.localPosition = new Vector3(0, 37, -10);
            }
            if (levelDB.MaxStarNum == 2)
            {
                Sui[0].transform.localPosition = new Vector3(-15, 36, -10);
                Sui[1].transform.localPosition = new Vector3(15, 36, -10);
            }
            // All stars are hidden first, then only the first MaxStarNum are shown. The first
            // starNum.Count of them are gold, so a maximum of 3 with count 2 gives star, star,
            // starGrey.
            foreach (UISprite suitemp in Sui)
            {
                suitemp.gameObject.SetActive(false);
            }
            for (int i = 0; i < levelDB.MaxStarNum; i++)
            {
                Sui[i].gameObject.SetActive(true);
                if (starNum.Count > i)
                {
                    Sui[i].spriteName = "star";
                }
                else
                {
                    Sui[i].spriteName = "starGrey";
                }
            }
        }
    }

    /// <summary>
    /// Does not open the level right away. It plays a sound, puts the click ring 5 units in front
    /// of the spot, and lets Update call PointClick after 0.2 seconds while the collider is on.
    /// </summary>
    private void PointClickPreview(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("0");
        tempCirclePointInstance = NGUITools.AddChild(go.transform.parent.gameObject, CirclePoint);
        tempCirclePointInstance.transform.localPosition = go.transform.localPosition + new Vector3(0, 0, -5);
        PreviewObj = go;
        OpenTiaoZhanEnable = true;
        TimeCut = 0;
        mapColliderClick.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Same delay as PointClickPreview, but Update then calls ExplorePointClick.
    /// </summary>
    private void ExploreClickPreview(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("0");
        tempCirclePointInstance = NGUITools.AddChild(go.transform.parent.gameObject, CirclePoint);
        tempCirclePointInstance.transform.localPosition = go.transform.localPosition + new Vector3(0, 0, -5);
        PreviewObj = go;
        OpenTanSuoEnable = true;
        TimeCut = 0;
        mapColliderClick.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// The spot's name is parsed as its location ID. Failing both the level and star checks gives
    /// one combined tip; failing only one gives a shorter tip. Passing both sets FocusID and
    /// OrXingXingNum, then either plays the prologue or opens LevelWnd.
    /// </summary>
    public void PointClick(GameObject go)
    {
        LevelDBData tempLevelDB = DBManager.GetDBLevel().GetLevelDBDataByLocationID(System.Convert.ToInt32(go.name));
        if (GameApp.GetMainRole().Level < tempLevelDB.OpenLevel && CountMapStar(tempLevelDB.MapID) < tempLevelDB.NeedStarNum)
        {
            // Missing stars: needing 12 with 9 earned shows 3. The map name comes from text key
            // 2000 + MapID.
            int show = tempLevelDB.NeedStarNum - CountMapStar(tempLevelDB.MapID);
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", 28105) + "\n"
                                    + GameApp.GetLocalization().GetText("UILocal", 20435) + tempLevelDB.OpenLevel.ToString() + GameApp.GetLocalization().GetText("UILocal", 20436)
                                    + "\n" + GameApp.GetLocalization().GetText("UILocal", 28102)
                                    + GameApp.GetLocalization().GetText("UILocal", 2000 + tempLevelDB.MapID)
                                    + GameApp.GetLocalization().GetText("UILocal", 28103)
                                    + tempLevelDB.NeedStarNum
                                    + GameApp.GetLocalization().GetText("UILocal", 28104)
                                    + GameApp.GetLocalization().GetText("UILocal", 28110)
                                    + show.ToString()
                                    + GameApp.GetLocalization().GetText("UILocal", 28111)
                                    , string.Empty, "3");
            return;
        }
        if (GameApp.GetMainRole().Level < tempLevelDB.OpenLevel)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, string.Format(GameApp.GetLocalization().GetText("UILocal", 10456), tempLevelDB.OpenLevel), string.Empty, "3");
            return;
        }
        if (CountMapStar(tempLevelDB.MapID) < tempLevelDB.NeedStarNum)
        {
            int show = tempLevelDB.NeedStarNum - CountMapStar(tempLevelDB.MapID);
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", 28105) + "\n"
                                    + GameApp.GetLocalization().GetText("UILocal", 28102)
                                    + GameApp.GetLocalization().GetText("UILocal", 2000 + tempLevelDB.MapID)
                                    + GameApp.GetLocalization().GetText("UILocal", 28103)
                                    + tempLevelDB.NeedStarNum
                                    + GameApp.GetLocalization().GetText("UILocal", 28104)
                                    + GameApp.GetLocalization().GetText("UILocal", 28110)
                                    + show.ToString()
                                    + GameApp.GetLocalization().GetText("UILocal", 28111)
                                    , string.Empty, "3");
            return;
        }

        PerLevelData pLevelData = LevelData.Instance().GetDataByID(tempLevelDB.ID);

        // LevelWnd.LocationID is set before the window opens, both here and through the prologue
        // callback.
        LevelWnd wnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
        wnd.LocationID = System.Convert.ToInt32(go.name);
        FocusID = int.Parse(go.name.ToString());
		// Later checks overwrite earlier ones, so a finished hard condition alone gives 3.
		OrXingXingNum = 0;
        if(LevelData.Instance().GetDataByID(tempLevelDB.ID) != null)
		{
			if(LevelData.Instance().GetDataByID(tempLevelDB.ID).bEasyConditionFinished == true)
			{
				OrXingXingNum = 1;
			}
			if(LevelData.Instance().GetDataByID(tempLevelDB.ID).bNormalConditionFinished == true)
			{
				OrXingXingNum = 2;
			}
			if(LevelData.Instance().GetDataByID(tempLevelDB.ID).bHardConditionFinished == true)
			{
				OrXingXingNum = 3;
			}
		}

        // For a story level visited for the first time, the prologue plays with OnOpenLevelWnd as
        // its callback. The level data is set to 4 and bStory is raised so the prologue is not
        // played again.
        if (tempLevelDB.StoryType == 1)//是否需要剧情
        {
                if (pLevelData == null || (pLevelData != null && !pLevelData.bEasyConditionFinished && !pLevelData.bStory))
                {
                    GameApp.GetPrologueMgr().EnterPrologue(tempLevelDB.StoryName, OnOpenLevelWnd);
                    LevelData.Instance().SetLevelData((uint)tempLevelDB.ID, 4);
                    LevelData.Instance().GetDataByID(tempLevelDB.ID).bStory = true;
                    return;
                }
        }

		 OnOpenLevelWnd();
	}

    /// <summary>
    /// Enters the side spot's scene once the map has enough stars. FocusID then holds the explore
    /// ID rather than a location ID.
    /// </summary>
    public void ExplorePointClick(GameObject go)
    {
        int exploreID = System.Convert.ToInt32(go.name);
        ExploreDBData exploreDB = DBManager.GetDBExplore().GetExploreDBDataByID(exploreID);
        if (CountMapStar(exploreID - 600000) < exploreDB.NeedStarNum)
        {
            int show = exploreDB.NeedStarNum - CountMapStar(exploreID - 600000);
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", 28105) + "\n"
                                    + GameApp.GetLocalization().GetText("UILocal", 28102)
                                    + GameApp.GetLocalization().GetText("UILocal", 2000 + (exploreID - 600000))
                                    + GameApp.GetLocalization().GetText("UILocal", 28103)
                                    + exploreDB.NeedStarNum
                                    + GameApp.GetLocalization().GetText("UILocal", 28104)
                                    + GameApp.GetLocalization().GetText("UILocal", 28110)
                                    + show.ToString()
                                    + GameApp.GetLocalization().GetText("UILocal", 28111)
                                    , string.Empty, "3");
            return;
        }
        mapColliderClick.GetComponent<BoxCollider>().enabled = true;
        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        exploreScene.Explore(exploreID, false);
        FocusID = int.Parse(go.name);
    }

    /// <summary>
    /// Plays a break effect on a spot 10 units in front of it. The map's last spot uses the big
    /// prefab at 1.6 scale and others use 1.2; Unity destroys the effect after 3 seconds.
    /// </summary>
    private void AddBlockPoint(singleMapRecord single)
    {
        GameObject instance = null;
        if (BossPointRecord.Contains(single.M_id))
        {
            instance = NGUITools.AddChild(PointParentTrans, CrashBigPointPre);
            instance.name = single.M_id.ToString();
            instance.transform.localScale = new Vector3(1.6f, 1.6f, 1.0f);
        }
        else
        {
            instance = NGUITools.AddChild(PointParentTrans, CrashPointPre);
            instance.name = single.M_id.ToString();
            instance.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
        }
        instance.transform.localPosition = PointParentTrans.transform.Find(single.M_id.ToString()).transform.localPosition + new Vector3(0f, 0f, -10);
        GameObject.Destroy(instance, 3f);
    }

    private void OnOpenLevelWnd()
    {
        GameApp.GetUIManager().OpenWnd("LevelWnd", true, true, eUILayer.MaxLayer);
    }

	/// <summary>
	/// Recounts the focused level's stars. It only acts when the count rose above OrXingXingNum,
	/// playing the effect and saving the new count. A drop leaves OrXingXingNum unchanged.
	/// </summary>
	public void OpenStar()
	{
		if(FocusID != 0)
		{
		LevelDBData dFor = DBManager.GetDBLevel().GetLevelDBDataByLocationID(FocusID);
		NowXingXingNum = 0;
        if (LevelData.Instance().GetDataByID(dFor.ID) != null)
		{
            if (LevelData.Instance().GetDataByID(dFor.ID).bEasyConditionFinished == true)
		    {
			    NowXingXingNum = 1;
		    }
            if (LevelData.Instance().GetDataByID(dFor.ID).bNormalConditionFinished == true)
		    {
			    NowXingXingNum = 2;
		    }
            if (LevelData.Instance().GetDataByID(dFor.ID).bHardConditionFinished == true)
		    {
			    NowXingXingNum = 3;

            }
		}
        // Clamped to the level's maximum: a hard finish on a two-star level gives 3, which becomes
        // 2.
        if (NowXingXingNum > dFor.MaxStarNum)
        {
            NowXingXingNum = dFor.MaxStarNum;
        }
		if(OrXingXingNum != NowXingXingNum)
		{
			if(OrXingXingNum < NowXingXingNum)
			{
			OpenStartEffect(NowXingXingNum);
			OrXingXingNum = NowXingXingNum;
            // The red dot is turned on only when GetSaoDangOpenStatu finds the threshold reached
            // and the role is at least level 6.
            if (GetSaoDangOpenStatu() && GameApp.GetMainRole().Level >= 6)
                {
                    isNewOpenShiLian = GetSaoDangOpenStatu();
                    hongdianSpr.SetActive(isNewOpenShiLian);
                }
			}
			return;
		}
		}
	}

    /// <summary>
    /// Gathers the focused spot's star sprites into Sui, turns the new star (index Num - 1) grey,
    /// then hides all stars and shrinks them to 0.1 so Update can grow them back. Nothing happens
    /// if the focused spot is not drawn.
    /// </summary>
    private void OpenStartEffect(int Num)
    {
        if (!PointStarList.ContainsKey(FocusID))
        {
            return;
        }
        Sui.Clear();
        PointStarList[FocusID].SetActive(true);
        UISprite[] AllSui = PointStarList[FocusID].GetComponentsInChildren<UISprite>();
        foreach (UISprite Restemp in AllSui)
        {
            if (Restemp.gameObject.name == "Point_Star")
            {
                Sui.Add(Restemp);
            }
        }
        Sui[Num - 1].spriteName = "starGrey";
        for (int i = 0; i < DBManager.GetDBLevel().GetLevelDBDataByLocationID(FocusID).MaxStarNum; i++)
        {
            Sui[i].enabled = false;
            Sui[i].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }
        CanOpenStar = true;
        mapColliderClick.GetComponent<BoxCollider>().enabled = true;
        if (theFarstTipPointIns != null)
        {
            theFarstTipPointIns.SetActive(false);
        }
    }

    /// <summary>
    /// Runs the star animation, the delayed clicks and the unlock animation from frame time.
    /// </summary>
    public override void Update()
    {
        if (CanOpenStar)
        {
            OpenStarTime += Time.deltaTime;
            // Checking Sui[0].enabled makes the reveal happen once: after 0.25 seconds each star
            // grows to 25, starting 0.1 seconds after the one before it.
            if (OpenStarTime > 0.25f)
            {
                if (Sui[0].enabled == false)
                {
                    for (int i = 0; i < DBManager.GetDBLevel().GetLevelDBDataByLocationID(FocusID).MaxStarNum; i++)
                    {
                        Sui[i].enabled = true;
                        iTween.ScaleTo(Sui[i].gameObject, iTween.Hash("scale", new Vector3(25f, 25f, 1f), "time", 0.3f, "islocal", true, "delay", i * 0.1f, "easetype", iTween.EaseType.easeOutCirc));
                        GameApp.GetAudioManager().PlayUIAudio("9", i * 0.1f);
                    }
                }
            }
            if (OpenStarTime > 1f)
            {
                // The collider is released only if the unlock animation is not also running, since
                // that animation needs it on for longer.
                if (CanNewPointIn == false)
                {
                    this.mapColliderClick.GetComponent<BoxCollider>().enabled = false;
                    if (theFarstTipPointIns != null)
                    {
                        theFarstTipPointIns.SetActive(true);
                    }
                }
                // At one second, the star at index NowXingXingNum - 1 (the one OpenStartEffect
                // turned grey) turns gold and shrinks from 100 to 25.
                Sui[NowXingXingNum - 1].transform.localScale = new Vector3(100f, 100f, 1f);
                Sui[NowXingXingNum - 1].spriteName = "star";
                iTween.ScaleTo(Sui[NowXingXingNum - 1].gameObject, iTween.Hash("scale", new Vector3(25f, 25f, 1f), "time", 0.4f, "islocal", true));
                GameApp.GetAudioManager().PlayUIAudio("8");
                CanOpenStar = false;
                OpenStarTime = 0f;
            }
        }
        // Click on a level spot, fired 0.2 seconds after PointClickPreview.
        if (OpenTiaoZhanEnable)
        {
            TimeCut += Time.deltaTime;
            if (TimeCut > 0.2f)
            {
                mapColliderClick.GetComponent<BoxCollider>().enabled = false;
                PointClick(PreviewObj);
                TimeCut = 0;
                OpenTiaoZhanEnable = false;
                GameObject.DestroyImmediate(tempCirclePointInstance);
                tempCirclePointInstance = null;
            }
        }
        if (OpenTanSuoEnable)
        {
            // Shares TimeCut with the other timelines, so they all reset the same counter.
            TimeCut += Time.deltaTime;
            if (TimeCut > 0.2f)
            {
                mapColliderClick.GetComponent<BoxCollider>().enabled = false;
                ExplorePointClick(PreviewObj);
                TimeCut = 0;
                OpenTanSuoEnable = false;
                GameObject.DestroyImmediate(tempCirclePointInstance);
                tempCirclePointInstance = null;
            }
        }
        if (CanNewPointIn)
        {
            this.TimeCut += Time.deltaTime;
            // At one second (once, since the covers are then gone), each unlocked spot gets a
            // break effect and its temporary cover is destroyed.
            if (this.TimeCut > 1f && tempBlackUponObj.Count > 0)
            {
                foreach (int id in tempSingleBlock)
                {
                    AddBlockPoint(MapRecordList[id]);
                }
                foreach (GameObject go in tempBlackUponObj)
                {
                    GameObject.DestroyImmediate(go);
                }
                tempBlackUponObj.Clear();
                GameApp.GetAudioManager().PlayUIAudio("19");
            }
            // At 2.5 seconds the animation ends: input is released and the tip shows again.
            if (this.TimeCut > 2.5f)
            {
                CanNewPointIn = false;
                TimeCut = 0;
                mapColliderClick.GetComponent<BoxCollider>().enabled = false;
                tempSingleBlock.Clear();
                if (theFarstTipPointIns != null)
                {
                    this.theFarstTipPointIns.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Closes this window if it is open, then returns to LobbyScene through LoginScene unless
    /// LobbyScene is already current.
    /// </summary>
    public void CloseThis(GameObject go)
    {
        if(GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen())
        {
		    GameApp.GetUIManager().CloseWnd("ZhandouWnd");
        }
        
        LoginScene lobby = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
        if (null != lobby && "LobbyScene" != GameApp.GetScenesManager().CurrentSceneName)
        {
            lobby.GoSubScene("LobbyScene", PreviousSceneEnum.eLogin3D);
        }
    }

    /// <summary>
    /// Sums GetStarNum over every level in LevelData whose table MapID equals NowMap. Levels with
    /// 3, 2 and 0 stars give 5.
    /// </summary>
    public int CountMapStar(int NowMap)
    {
        int Num = 0;
        foreach (KeyValuePair<uint, PerLevelData> pair in LevelData.Instance().GetDataDic())
        {
            if (DBManager.GetDBLevel().GetLevelDBDataByID((int)pair.Key).MapID == NowMap)
            {
                Num += pair.Value.GetStarNum();
            }
        }
        return Num;
    }

    /// <summary>
    /// Destroys every instance this window made, drops prefab references, and clears MapPoint and
    /// ExplorePoints so the next OnOpen rebuilds them from LevelData.
    /// </summary>
    protected override void OnClose()
    {
		SourceMap.mainTexture = null;
		BossPointRecord.Clear();
        if (theFarstTipPointIns != null)
        {
            GameObject.DestroyImmediate(theFarstTipPointIns);
        }
        theFarstTipPointIns = null;
        foreach (GameObject go in tempBlackUponObj)
        {
            if (go != null)
            {
                GameObject.DestroyImmediate(go);
            }
        }
        tempBlackUponObj.Clear();
		foreach (GameObject go in listChoseLi)
        {
			GameObject.DestroyImmediate(go);            
        }
		listChoseLi.Clear();

        DBActivitiesBaseData.Instance().OnChanged = null;
        Iconlist = null;
        if (this.theFarstTipPointIns != null)
        {
            GameObject.DestroyImmediate(theFarstTipPointIns);
            theFarstTipPointIns = null;
        }
        taoSuoPointPrefab = null;
        SourcePoint = null;
        SourceMap = null;
        blackMapPointPre = null;
        CrashPointPre = null;
        CrashBigPointPre = null;
        CirclePoint = null;
        tempCirclePointInstance = null;
        OpenStarTime = 0;
        CanOpenStar = false;
        Sui.Clear();
        MapPoint.Clear();
        ExplorePoints.Clear();
        CanNewPointIn = false;
        tempSingleBlock.Clear();
        foreach (KeyValuePair<int, GameObject> go in blackPointInstance)
        {
            if (go.Value != null)
            {
                GameObject.DestroyImmediate(go.Value);
            }
        }
        blackPointInstance.Clear();
        foreach (KeyValuePair<int, GameObject> go in PointStarList)
        {
            if (go.Value != null)
            {
                GameObject.DestroyImmediate(go.Value);
            }
        }
        PointStarList.Clear();
        foreach (GameObject go in explorePointInstance)
        {
            if (go != null)
            {
                // Unregistered from MapGrid.allStaff before destruction, as in GetInit.
                MapGrid.allStaff.Remove(go.transform);
                GameObject.DestroyImmediate(go);
            }
        }
        explorePointInstance.Clear();
        btnSet = null;
    }

    /// <summary>
    /// Opens GuideWnd and starts its current step only when the guide table holds NowBigSaveID,
    /// newbie mode is on and the guide window is not already open.
    /// </summary>
    public void DetectGuide()
    {
        GuideWnd guideW = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
        if (DBManager.GetDBGuide().GetGuideDoc().ContainsKey(guideW.NowBigSaveID))
        {
            if (GameApp.Instance().NewBie == true)
            {
                if (guideW.IsOpen() == false)
                {
                    Debuger.Log("DetectGuide^^^^^^^^^^^^^^^^^^^^^^^^^^^^^DBGuide.GameNowGuideStep" + DBGuide.GameNowGuideStep + "guideW.NowBigSaveID" + guideW.NowBigSaveID);
                    GameApp.GetUIManager().OpenWnd("GuideWnd", false, true, eUILayer.MaxLayer);
                    guideW.GuideInit();
                    guideW.GuideStart(guideW.NowBigSaveID);
                }
            }
        }
    }


    /// <summary>
    /// Forwards the award ID to MapStarAwardPanel.
    /// </summary>
    public void ResponeMapReward(int AwardID)
    {
        newMapStarAward.ResponeForProTo(AwardID);
    }

    /// <summary>
    /// AP above the maximum is shown in blue with the NGUI "[-]" tag ending the color before the
    /// slash, e.g. 130/120. Otherwise it is shown in white.
    /// </summary>
    public void RefreashAp()
    {
        if (GameApp.GetMainRole().AP > GameApp.GetMainRole().MaxAP)
        {
            NowTili.text = FontMgr.FontColor_Blue + GameApp.GetMainRole().AP + "[-]/" + GameApp.GetMainRole().MaxAP;
        }
        else
        {
            NowTili.text = FontMgr.FontColor_White + GameApp.GetMainRole().AP + "/" + GameApp.GetMainRole().MaxAP;
        }
    }

    public void ReflashInit()
    {
    }

    /// <summary>
    /// Opens APRegainWnd on the top layer.
    /// </summary>
    private void OnAPAreaClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
    }


    /// <summary>
    /// True when any reward row of this map has its star threshold reached and its ID is not yet in
    /// mapRewardAlreadyGetDic. With 18 stars and thresholds 10 and 20, it is true only while the
    /// 10-star reward is unclaimed.
    /// </summary>
    public bool MapStarUpdateInfo(int GetMapID)
    {
        int CurentMapStarNumbers = CountMapStar(GetMapID);
        foreach (KeyValuePair<int, DBGateAwardData> iterWords in DBMapRewardData.newGateRewardDic)
        {
            if (iterWords.Value.gateid == GetMapID && CurentMapStarNumbers >= iterWords.Value.starNum)
            {
                if (!DBMapRewardData.mapRewardAlreadyGetDic.Contains((int)iterWords.Value.id))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the level last shown in LevelWnd. It acts only if that level was won with only its
    /// easy condition finished.
    /// </summary>
    private void RestOpenWay()
    {
        LevelWnd wnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
        if (wnd.levelDBData == null)
        {
            return;
        }
        PerLevelData pLevelData = LevelData.Instance().GetDataByID(wnd.levelDBData.ID);
        // Each next level with no LevelData entry has its location queued and its data set to 4.
        // Any next level that already has data sets IsContinue, and then no animation runs.
        bool IsContinue = false;
        if (pLevelData != null && pLevelData.bWin == true && pLevelData.bEasyConditionFinished == true && pLevelData.bNormalConditionFinished == false
            && pLevelData.bHardConditionFinished == false)
        {
            List<int> ListOpenLocation = new List<int>();
            if (wnd.levelDBData.NextLevelID1 > 0)
            {
                if (LevelData.Instance().GetDataByID(wnd.levelDBData.NextLevelID1) != null)
                {
                    IsContinue = true;
                }
                else
                {
                    ListOpenLocation.Add(DBManager.GetDBLevel().GetLevelDBDataByID(wnd.levelDBData.NextLevelID1).LocationID);
                    LevelData.Instance().SetLevelData((uint)wnd.levelDBData.NextLevelID1, 4u);//设置没有玩过的关卡ui数据
                }
            }
            if (wnd.levelDBData.NextLevelID2 > 0)
            {
                if (LevelData.Instance().GetDataByID(wnd.levelDBData.NextLevelID2) != null)
                {
                    IsContinue = true;
                }
                else
                {
                    ListOpenLocation.Add(DBManager.GetDBLevel().GetLevelDBDataByID(wnd.levelDBData.NextLevelID2).LocationID);
                    LevelData.Instance().SetLevelData((uint)wnd.levelDBData.NextLevelID2, 4u);//设置没有玩过的关卡ui数据
                }
            }
            if (wnd.levelDBData.NextLevelID3 > 0)
            {
                if (LevelData.Instance().GetDataByID(wnd.levelDBData.NextLevelID3) != null)
                {
                    IsContinue = true;
                }
                else
                {
                    ListOpenLocation.Add(DBManager.GetDBLevel().GetLevelDBDataByID(wnd.levelDBData.NextLevelID3).LocationID);
                    LevelData.Instance().SetLevelData((uint)wnd.levelDBData.NextLevelID3, 4u);//设置没有玩过的关卡ui数据
                }
            }
            if (wnd.levelDBData.NextLevelID4 > 0)
            {
                if (LevelData.Instance().GetDataByID(wnd.levelDBData.NextLevelID4) != null)
                {
                    IsContinue = true;
                }
                else
                {
                    ListOpenLocation.Add(DBManager.GetDBLevel().GetLevelDBDataByID(wnd.levelDBData.NextLevelID4).LocationID);
                    LevelData.Instance().SetLevelData((uint)wnd.levelDBData.NextLevelID4, 4u);//设置没有玩过的关卡ui数据
                }
            }

            if (!IsContinue && ListOpenLocation.Count > 0)
            {
                OpenWayPoint(ListOpenLocation);
            }
        }
    }


    /// <summary>
    /// Scans the ShiLian table for the row whose LevelBasicID is the focused level ID (FocusID +
    /// 500000, so 305 gives 500305). If the level's stars reach that row's LevelStar, it pops Title
    /// plus text 28553 and returns true.
    /// </summary>
    public bool GetSaoDangOpenStatu()
    {
        bool isSend = false;
        DBManager.GetDBShiLian().EnumerateShiLianLevelData((id, lData) =>
        {
            if (lData.LevelBasicID == FocusID + 500000)
            {
                if (LevelData.Instance().GetDataByID(lData.LevelBasicID).GetStarNum() >= lData.LevelStar)
                {

                    string tipText = lData.Title + GameApp.GetLocalization().GetText("UILocal", 28553);
                    GameApp.GetUIManager().PopNotifyMessageWnd(tipText, true, null);

                    isSend = true;
                }
            }
        });
        return isSend;
    }

    /// <summary>
    /// Returns true at the first card that can equip per CardDegreeData, can be combined per
    /// ShenQiData, or can break through.
    /// </summary>
    public bool ShowAllHongDian()
    {
        foreach (KeyValuePair<ulong, Pet> kvp in CardData.Instance().GetCardDic())
        {
            if (CardDegreeData.Instance().IsCardCanEquip((uint)kvp.Value.DBData.ID, kvp.Value.Level))
            {
                return true;
            }
            if (ShenQiData.Instance().IsCardCanHeChengTuPo(kvp.Value))
            {
                return true;
            }
            // Breakthrough needs card level above 10, system 10 open, BreakThroughNum below 6, and
            // enough other copies with the same DB ID. With BreakThroughNum 2, table row 3 needing
            // 2 cards, and 2 other copies owned, this is true.
            if (kvp.Value.Level > 10 && GameApp.GetMainRole().Level >= DBManager.GetDBFileMerge().GetSystemOpen(10).PlayerLevel)
            {
                uint NumCopys = 0;
                foreach (KeyValuePair<ulong, Pet> kvp2 in CardData.Instance().GetCardDic())
                {
                    if (kvp2.Value.DBData.ID == kvp.Value.DBData.ID && kvp2.Value.m_NetObjectID != kvp.Value.m_NetObjectID)
                    {
                        NumCopys++;
                    }
                }
                if (kvp.Value.BreakThroughNum < 6 && DBManager.GetDBPet().GetDicPetTuPoDBData()[kvp.Value.BreakThroughNum + 1].NeedCardNum <= NumCopys)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
