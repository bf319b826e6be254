using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Campaign world map: the maps opened so far laid out from the map table, a spot for every stage
/// the player has reached, the explore entries, and the map effects. A spot opens LevelWnd; an
/// explore entry enters the explore scene once its map has enough stars. When a new map opens
/// while the window is hidden, it is rebuilt behind the FadePushMapWnd fade (WillChangeMap).
/// </summary>
public class PushMapWnd : BaseWnd
{
    public PlayerInfoControl playerInfoWnd;
    /// <summary>
    /// Spot (location ID) or explore entry (explore ID) the map is centred on when it opens; 0
    /// centres nothing.
    /// </summary>
    public int FocusID = 0;
    /// <summary>
    /// Set while the map is closed and opened again behind the fade; FadePushMapCom clears it.
    /// </summary>
    public bool WillChangeMap = false;
    private GameObject MapPanel;
    private GameObject taoSuoPointPrefab;
    private List<GameObject> mapObjList = new List<GameObject>();
    private List<GameObject> effectList = new List<GameObject>();
    private int ShowMapCount = 0;
    // Map whose explore entry is watched after a stage win; 0 watches nothing.
    private int exploreDetectMapID = 0;
    private bool exploreDetectWasOpen = false;

    protected override void OnOpen()
    {
        Transform Anchor = WndRootGameobject.transform.Find("Anchor-Center");
        Anchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        GameObject playerInfo = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/PlayerInfoWnd") as GameObject;
        playerInfoWnd = NGUITools.AddChild(WndRootGameobject, playerInfo).GetComponent<PlayerInfoControl>();

        MapPanel = WndRootGameobject.transform.Find("Anchor-Center/PushMapWndPanel").gameObject;
        taoSuoPointPrefab = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/TanSuo");

        ShowMapCount = LevelData.Instance().GetMaxMapID();
        foreach (KeyValuePair<int, MapData> pair in DBManager.GetDBMap().mapDataList)
        {
            if (pair.Key <= ShowMapCount)
            {
                AddMap(pair.Value);
            }
        }
        // A spot is drawn for every stage the player has data for, reached or played.
        foreach (KeyValuePair<uint, PerLevelData> pair in LevelData.Instance().GetDataDic())
        {
            LevelDBData levelDB = DBManager.GetDBLevel().GetLevelDBDataByID((int)pair.Key);
            if (levelDB != null && DBManager.GetDBMap().MapRecordList.ContainsKey(levelDB.LocationID))
            {
                AddPoint(DBManager.GetDBMap().MapRecordList[levelDB.LocationID]);
            }
        }
        foreach (KeyValuePair<int, ExploreDBData> pair in DBManager.GetDBExplore().GetExploreDBData())
        {
            if (pair.Value.MapID <= ShowMapCount)
            {
                AddExplorePoint(pair.Value);
            }
        }
        foreach (KeyValuePair<string, GameObject> pair in DBManager.GetDBMap().EffectObjList)
        {
            GameObject effect = NGUITools.AddChild(MapPanel, pair.Value);
            effect.name = pair.Key;
            effectList.Add(effect);
        }
        EffectOpen();
        SetFocus();
        ExploreDetect();
    }

    /// <summary>
    /// Back from another window: a map opened meanwhile is drawn by closing and opening this
    /// window behind the fade.
    /// </summary>
    public override void OnEnable()
    {
        ExploreDetect();
        if (LevelData.Instance().GetMaxMapID() > ShowMapCount && !WillChangeMap)
        {
            WillChangeMap = true;
            GameApp.GetUIManager().OpenWnd("FadePushMapWnd", true, true, eUILayer.MaxLayer);
        }
    }

    private void AddMap(MapData data)
    {
        GameObject map = NGUITools.AddChild(MapPanel, DBManager.GetDBMap().SourceMap);
        map.name = "Map" + data.m_ID.ToString();
        map.transform.localPosition = new Vector3(data.m_Vector.x, data.m_Vector.y, 0);
        map.transform.localScale = new Vector3(data.m_Scale.x, data.m_Scale.y, 1);
        map.GetComponent<UITexture>().mainTexture = DBManager.GetDBMap().GetMapText(data.m_ID)[data.m_ID];
        mapObjList.Add(map);
    }

    private void AddPoint(singleMapRecord single)
    {
        GameObject instance = NGUITools.AddChild(MapPanel, DBManager.GetDBMap().SourcePoint);
        instance.name = single.M_id.ToString();
        instance.transform.localScale = Vector3.one;
        // Stored positions are map pixels; subtracting 480 and 320 puts (480, 320) at the centre.
        instance.transform.localPosition = new Vector3(single.M_Postion.x - 480, single.M_Postion.y - 320, -15);
        UIEventListener.Get(instance).onClick = PointClick;
        mapObjList.Add(instance);
    }

    private void AddExplorePoint(ExploreDBData explore)
    {
        GameObject instance = NGUITools.AddChild(MapPanel, taoSuoPointPrefab);
        instance.name = explore.ID.ToString();
        instance.transform.localScale = new Vector3(12, 12, 1);
        instance.transform.localPosition = new Vector3(explore.Position.x - 480, explore.Position.y - 320, -15);
        UIEventListener.Get(instance).onClick = ExplorePointClick;
        mapObjList.Add(instance);
    }

    /// <summary>
    /// Moves the panel so the focused spot sits in the middle.
    /// </summary>
    private void SetFocus()
    {
        if (FocusID == 0)
        {
            return;
        }
        Transform focus = MapPanel.transform.Find(FocusID.ToString());
        if (focus != null)
        {
            MapPanel.transform.localPosition = new Vector3(-focus.localPosition.x, -focus.localPosition.y, MapPanel.transform.localPosition.z);
        }
    }

    public void PointClick(GameObject go)
    {
        LevelDBData tempLevelDB = DBManager.GetDBLevel().GetLevelDBDataByLocationID(System.Convert.ToInt32(go.name));
        if (GameApp.GetMainRole().Level < tempLevelDB.OpenLevel)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, string.Format(GameApp.GetLocalization().GetText("UILocal", 10456), tempLevelDB.OpenLevel), string.Empty, "3");
            return;
        }
        if (CountMapStar(tempLevelDB.MapID) < tempLevelDB.NeedStarNum)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", 28105), string.Empty, "3");
            return;
        }
        LevelWnd wnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
        wnd.LocationID = System.Convert.ToInt32(go.name);
        FocusID = int.Parse(go.name);

        PerLevelData pLevelData = LevelData.Instance().GetDataByID(tempLevelDB.ID);
        // The story plays once, before the first clear; the level window opens when it ends.
        if (tempLevelDB.StoryType == 1 && (pLevelData == null || (!pLevelData.bEasyConditionFinished && !pLevelData.bStory)))
        {
            GameApp.GetPrologueMgr().EnterPrologue(tempLevelDB.StoryName, OnOpenLevelWnd);
            LevelData.Instance().SetLevelData((uint)tempLevelDB.ID, 4);
            LevelData.Instance().GetDataByID(tempLevelDB.ID).bStory = true;
            return;
        }
        OnOpenLevelWnd();
    }

    private void OnOpenLevelWnd()
    {
        GameApp.GetUIManager().OpenWnd("LevelWnd", true, true, eUILayer.MaxLayer);
    }

    public void ExplorePointClick(GameObject go)
    {
        int exploreID = System.Convert.ToInt32(go.name);
        ExploreDBData exploreDB = DBManager.GetDBExplore().GetExploreDBDataByID(exploreID);
        if (CountMapStar(exploreDB.MapID) < exploreDB.NeedStarNum)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("228", true, null);
            return;
        }
        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        exploreScene.Explore(exploreID, false);
        FocusID = exploreID;
    }

    /// <summary>
    /// Stars earned on a map: the sum over every played stage of that map.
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
    /// Called before a won stage is recorded: remembers whether the explore entry of the stage's
    /// map was open, so ExploreDetect can tell when this win opens it.
    /// </summary>
    public void setStartExploreDetect(int levelID)
    {
        LevelDBData levelDB = DBManager.GetDBLevel().GetLevelDBDataByID(levelID);
        if (levelDB == null)
        {
            return;
        }
        ExploreDBData exploreDB = DBManager.GetDBExplore().GetExploreDBDataByMapID(levelDB.MapID);
        if (exploreDB == null)
        {
            return;
        }
        exploreDetectMapID = levelDB.MapID;
        exploreDetectWasOpen = CountMapStar(levelDB.MapID) >= exploreDB.NeedStarNum;
    }

    /// <summary>
    /// When the watched explore entry has opened since the win, the lock-break effect plays on it.
    /// </summary>
    private void ExploreDetect()
    {
        if (exploreDetectMapID == 0)
        {
            return;
        }
        ExploreDBData exploreDB = DBManager.GetDBExplore().GetExploreDBDataByMapID(exploreDetectMapID);
        if (!exploreDetectWasOpen && CountMapStar(exploreDetectMapID) >= exploreDB.NeedStarNum)
        {
            Transform point = MapPanel.transform.Find(exploreDB.ID.ToString());
            if (point != null)
            {
                GameObject crash = NGUITools.AddChild(MapPanel, (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/SuoPoDiao"));
                crash.transform.localPosition = point.localPosition + new Vector3(0f, 0f, -10);
                // The effect removes itself after three seconds.
                GameObject.Destroy(crash, 3f);
            }
        }
        exploreDetectMapID = 0;
    }

    /// <summary>
    /// Map effects follow the "Performance" setting: 0 (or unset) hides them.
    /// </summary>
    public void EffectOpen()
    {
        bool bOpen = PlayerPrefs.GetInt("Performance") != 0;
        foreach (GameObject effect in effectList)
        {
            if (effect != null)
            {
                NGUITools.SetActive(effect, bOpen);
            }
        }
    }

    protected override void OnClose()
    {
        foreach (GameObject go in mapObjList)
        {
            if (go != null)
            {
                GameObject.DestroyImmediate(go);
            }
        }
        mapObjList.Clear();
        effectList.Clear();
        playerInfoWnd = null;
        MapPanel = null;
        taoSuoPointPrefab = null;
        base.OnClose();
    }
}
