/*
 * Restores the game's UI after a scene load, based on which scene the player came from. OnEnter
 * stores the previous-scene flag from sceneInfo. Unity's OnLevelWasLoaded then sends the one-time
 * login requests and table loads on the first lobby load. It either waits in the WaitForLoad
 * coroutine for the camera intro on the first lobby entry, or calls LevelWasLoaded straight away.
 * LevelWasLoaded switches on the stored flag to reopen the matching windows, then sets the UI
 * camera clear mode, the music and the low-performance effects, and starts the fade-out.
 * ReloadChars builds up to three preview pets from the captain's group of the battle team, and
 * PlayPreviewCharAnim plays random actions on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 登录场景
/// </summary>
public class LoginScene : SceneBase
{
    /// <summary>
    /// Set from sceneInfo on every OnEnter and read only by LevelWasLoaded to choose which windows
    /// to restore. It keeps its last value until the next OnEnter, so each load uses the flag from
    /// the latest entry.
    /// </summary>
    private PreviousSceneEnum mPreviousSceneFlag;
    /// <summary>
    /// Stays true until a lobby load finds Camera.main, plays its intro and builds the preview pets
    /// in WaitForLoad. While it is true, OnLevelWasLoaded goes through the coroutine instead of
    /// calling LevelWasLoaded directly.
    /// </summary>
    public bool mIsFirstLoadIn = true;
    /// <summary>
    /// Guards the lobby's login requests and table loads in OnLevelWasLoaded. It is cleared after
    /// they run, so they are sent once per instance.
    /// </summary>
    public bool mIsFirstLogin = true;

    /// <summary>
    /// Slot order matches the mount points in ReloadChars: 0 is Middle and holds the captain, 1 is
    /// Left and 2 is Right. ReloadChars releases a slot's pet before it refills that slot.
    /// </summary>
    private Pet[] previewPets = new Pet[3];

    public LoginScene()
    {
        // LevelWasLoaded compares SceneName against "LobbyScene" and "LoginScene" to pick its
        // branches, and falls back to MusicName for background music on every path except login.
        SceneName = "denglu_01";
        MusicName = "MainScence";
    }


    public override void OnEnter(object sceneInfo)
    {
        base.OnEnter(sceneInfo);

        // 初始化资源：登录界面任何级别都需要显示，不分权重
        List<string> mListResourceRoad = new List<string>();
        // The list passed here is empty, so this call adds no scene-specific resource paths of its
        // own.
        LoadInitResource(mListResourceRoad);

        // sceneInfo must be a boxed value that unboxes as int, such as a PreviousSceneEnum value
        // passed to ChangeScene. A null or any other boxed type makes this cast throw before the
        // flag is stored.
        mPreviousSceneFlag = (PreviousSceneEnum)(int)sceneInfo;

    }

    /// <summary>
    /// Unity calls this after a level finishes loading, and it always ends by calling
    /// LevelWasLoaded, either now or through the coroutine. The block below runs only when
    /// SceneName is "LobbyScene" and this is the first login. It sends the dungeon version check,
    /// the main-task request and the dreamland shop request, loads the push-map and package tables,
    /// and sorts the battle team. It asks for sign-in data only when the sign-in window is closed
    /// and the main role is above level 6.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        if (SceneName == "LobbyScene" && mIsFirstLogin)
        {
            // 副本内容版本检测
            GameApp.GetNetManager().ReqDoCGReqDungeonCof(DBdungeon.MyDungeonVersion);
			//请求主线任务信息
			GameApp.GetNetManager().SendGSTReqMajorTaskInfo();
            // 请求梦境商店物品数据
            GameApp.GetNetManager().SendReqDreamlandShopConfMsg();
			//读推图表
			DBManager.GetDBMap ().LoadData ("DB/PushMap/map_Data");
            //读取背包基本数据
            DBManager.GetDBPackage().LoadData("DB/PackageBasic");

            // 客户端排序上阵队伍
            TeamWndPanel.InitBattleTeam();


            //签到数据登录后请求  
            if(GameApp.GetUIManager().GetWnd("QianDaoWnd").IsClose()&&GameApp.GetMainRole().Level>6)
            GameApp.GetNetManager().DoReqLoginSignConfMsg();


            // This flag is cleared only inside the lobby branch, so a later lobby load skips every
            // request above.
            mIsFirstLogin = false;
        }
        // The first load goes through the coroutine so the camera intro can finish before any
        // windows are restored. After mIsFirstLoadIn is cleared, windows are restored in the same
        // call.
        if (mIsFirstLoadIn)
        {
            StartCoroutine(WaitForLoad(level));
        }
        else
        {
            LevelWasLoaded(level);
        }
    }
    /// <summary>
    /// Lets other code run the first-load check again on demand. It passes level 0, which
    /// WaitForLoad only hands on to LevelWasLoaded, and LevelWasLoaded does not read it.
    /// </summary>
    public void StartCoroutine()
    {
        StartCoroutine(WaitForLoad(0));
    }
    /// <summary>
    /// The intro runs only when this scene is current, is named LobbyScene and has not yet done its
    /// intro. Otherwise execution falls through to LevelWasLoaded in the same frame. If Camera.main
    /// is null, mIsFirstLoadIn stays true and the intro is tried again on the next load.
    /// </summary>
    IEnumerator WaitForLoad(int level)
    {
        if (GameApp.GetScenesManager().CurrentSceneName == SceneName && SceneName == "LobbyScene" && mIsFirstLoadIn)
        {            
            if (Camera.main != null)
            {
                // Runs once, before the camera animation starts, and only on the path that also
                // clears mIsFirstLoadIn.
                DBManager.Instance().PostInitInGame();

                Animation anim = Camera.main.GetComponent<Animation>();
                // A camera without an Animation component skips the wait and goes straight to
                // building the pets.
                if (anim)
                {
                    anim.Play();
                    // Yields one frame per pass until the camera animation stops. This holds back
                    // both the preview pets and LevelWasLoaded until the intro has ended.
                    while (anim.isPlaying)
                    {
                        yield return null;
                    }
                }
                // Pets are built after the intro finishes, and the flag is cleared only after
                // that. This keeps later loads from repeating the intro.
                ReloadChars();                
                mIsFirstLoadIn = false;
            }
        }
        LevelWasLoaded(level);

    }


    /// <summary>
    /// Rebuilds the preview pets under the Middle, Left and Right children of the scene's
    /// Characters object. Battle positions 1 to 12 are read as four groups of three, and only the
    /// group holding the captain supplies pets, with the captain first. If no Characters object
    /// exists, nothing changes and any old pets stay in place.
    /// </summary>
    public void ReloadChars()
    {
        GameObject chars_root = GameObject.Find("Characters");
        if (chars_root)
        {
            // A missing child leaves its entry null, and the pet for that slot is then parented to
            // the scene root.
            Transform[] tramsChars = new Transform[3];

            int[] petIDs = new int[3];

            tramsChars[0] = chars_root.transform.Find("Middle");
            tramsChars[1] = chars_root.transform.Find("Left");
            tramsChars[2] = chars_root.transform.Find("Right");

            // -1 marks an empty slot. The spawn loop skips both -1 and 0.
            petIDs[0] = -1;
            petIDs[1] = -1;
            petIDs[2] = -1;
       
            Dictionary<int, ulong> battleTeam = CardData.Instance().GetCardDicBattled();

            int anchor = -1;
            int captainIndex = -1;
            // Positions are scanned in order and the scan stops at the first captain. With no
            // captain, anchor stays -1 and every slot stays empty, so the old pets are released
            // and none are created.
            for (int pos = 1; pos <= 12; pos++)
            {
                ulong cuid = 0;

                // GetCardByUniqueID is called only for positions that have a card, and its
                // IsCaptain decides the anchor.
                if (battleTeam.TryGetValue(pos, out cuid) && CardData.Instance().GetCardByUniqueID(cuid).IsCaptain)
                {
                    captainIndex = pos;

                    // Maps a position to its group of three. For example, position 8 gives (8-1)/3
                    // = 2, which is the group of positions 7, 8 and 9.
                    anchor = (pos - 1) / 3;

                    petIDs[0] = CardData.Instance().GetCardByUniqueID(cuid).DBData.ID;
                    break;
                }
            }

            // Index of the next free slot after the captain's slot 0. At most two teammates are
            // added, because the captain's own position is skipped.
            int tempForPetIDs = 1;
            if (anchor >= 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    ulong cuid = 0;
                    // With anchor 2 this gives positions 7, 8 and 9. If the captain is at 8,
                    // positions 7 and 9 fill slots 1 and 2. An empty position does not leave a
                    // gap: if only position 9 is filled, it lands in slot 1 and slot 2 stays
                    // empty.
                    int temppos = 3 * anchor + i + 1;
                    if (temppos != captainIndex)
                    {
                        if (battleTeam.TryGetValue(temppos, out cuid))
                        {
                            petIDs[tempForPetIDs++] = CardData.Instance().GetCardByUniqueID(cuid).DBData.ID;
                        }
                    }
                }
            }
            // Each old pet is released before its slot is refilled, so a slot never holds two live
            // pets, and a slot that ends up empty also loses its old pet.
            for (int i = 0; i < 3; i++)
            {
                if (previewPets[i] != null)
                {
                    previewPets[i].Release();
                    previewPets[i] = null;
                }

                if (petIDs[i] == 0 || petIDs[i] == -1)
                {
                    continue;
                }

                previewPets[i] = new Pet(petIDs[i], 0);

                previewPets[i].Create();
                // The decal is scaled right after Create, while the pet is still outside its mount
                // point.
                previewPets[i].DecalComp.ScaleDecal(0.04f);

                // The pet is parented to its mount point and reset to the parent's origin, unit
                // scale and no rotation, so the mount's transform alone decides where the pet
                // stands.
                previewPets[i].m_ObjInstance.transform.parent = tramsChars[i];
                previewPets[i].m_ObjInstance.transform.localPosition = Vector3.zero;
                previewPets[i].m_ObjInstance.transform.localScale = Vector3.one;
                previewPets[i].m_ObjInstance.transform.localRotation = Quaternion.identity;

                    Transform[] childs = previewPets[i].m_ObjInstance.GetComponentsInChildren<Transform>();
              
            }
        }
    }
    /// <summary>
    /// 选择界面星宿随机播放动作
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameObject PlayPreviewCharAnim(int index)
    {
        // Acts only when the index is in range, the slot has a pet and that pet's Idle clip is
        // playing. While another action plays, the call does nothing and returns null. The pet's
        // Animation component must exist, because it is read without a check.
        if ((0 <= index && index < previewPets.Length) && previewPets[index] != null && previewPets[index].m_ObjInstance.GetComponent<Animation>().IsPlaying("Idle"))
        {
            string[] animNames = new string[] { "Buff", "MagATK", "PhyATK", "Victory" };
            // Unity's integer Random.Range excludes its upper bound, so 0 to 3 picks each of the
            // four names with equal chance.
            string animName = animNames[UnityEngine.Random.Range(0, 4)];

            // Compares the clip with false through Unity's object-to-bool conversion. If the
            // chosen clip is missing, nothing plays and the method returns null, even though
            // another name might have existed.
            if (false == previewPets[index].m_ObjInstance.GetComponent<Animation>().GetClip(animName))
            {
                return null;
            }
            // CrossFade blends from Idle into the chosen clip instead of cutting to it.
            previewPets[index].m_ObjInstance.GetComponent<Animation>().CrossFade(animName);

            // Returns the pet's root object so the caller can tell which preview pet reacted.
            return previewPets[index].m_ObjInstance;
        }

        return null;
    }

    /// <summary>
    /// Restores the UI after a load. While the loading scene is current it returns early. Otherwise
    /// it closes the guide window. When this scene is current, it also resets the lobby HUD and
    /// camera, reopens windows for mPreviousSceneFlag, and sets the camera clear mode and music.
    /// The effects check and the fade-out run on every path that does not return early.
    /// </summary>
    private void LevelWasLoaded(int level)
    {
        // The fade-out at the end is skipped too, so the loading scene keeps its own display.
        if (GameApp.GetScenesManager().CurrentScene as LoadingScene)
        {
            return;
        }

        if (GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("GuideWnd");
        }

        // Everything down to the music choice runs only when the scene manager reports this scene
        // as current.
        if (GameApp.GetScenesManager().CurrentSceneName == SceneName)
        {
            if (SceneName == "LobbyScene")
            {
                // HUDWnd and ZhandouWnd must be registered, because their casts are used without
                // null checks.
                HUDWnd hudwnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                hudwnd.RestDisAbleButton();

                ZhandouWnd zhandouwnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                zhandouwnd.ReflashInit();

                // Camera position is initialised before the reset mode is applied.
                GameApp.GetCameraManager().initCameraPosition();
                GameApp.GetCameraManager().SetCameraVars(eCAMERAMode.RESET_CAMERA, 0, 0, true, Vector3.zero, null, 0, true);
            }

            // Each case restores the UI for the scene the player came from. Many cases follow one
            // pattern: under the name LoginScene they reopen ZhandouWnd if it is closed, and under
            // any other name they reopen HUDWnd if it is closed. eRobSilverEggBattle,
            // eBattleLesson and any value without a case open no windows here.
            switch (mPreviousSceneFlag)
            {
                case PreviousSceneEnum.eNull:
                    // With no previous scene, this re-registers itself under denglu_01 and reloads
                    // it with eLogin. The next pass through here therefore takes the eLogin
                    // branch.
                    GameApp.GetScenesManager().Re_Register(this, "denglu_01");
                    GameApp.GetScenesManager().ChangeScene("denglu_01", PreviousSceneEnum.eLogin);
                    break;
                case PreviousSceneEnum.eLogin:
                    // The login path shows only the loading background and the login window.
                    // Further down, eLogin also selects the Depth clear mode and the Login music.
                    LoadingBar.Instance.ShowBackGround();
                    GameApp.GetUIManager().OpenWnd("LoginWnd", true, true, eUILayer.MaxLayer);

                    break;
                case PreviousSceneEnum.eLogin3D:
                    {
                        HUDWnd hudwnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                        hudwnd.RestDisAbleButton();


                        ZhandouWnd zhandouwnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                        zhandouwnd.ReflashInit();



                        // A first-time login enters the prologue, and the select-character
                        // window's callback runs when the prologue ends. No windows are closed or
                        // opened here on that path.
                        if (GameApp.GetNetManager().IsFirstTimeLogin)
                        {
                            SelectCharWnd selectwnd = GameApp.GetUIManager().GetWnd("SelectCharWnd") as SelectCharWnd;
                            GameApp.GetPrologueMgr().EnterPrologue(GameApp.Instance().PrologueName, new FlowGraph.PrologueCallback(selectwnd.PrologueEndCallback));
                        }
                        else if (SceneName == "LoginScene")
                        {
                            // Under the name LoginScene, all windows are closed and ZhandouWnd is
                            // opened, then any pending map jumps below are handled.
                            GameApp.GetUIManager().CloseAllWnd();
                            GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);

                            #region 装备探索
                            //////////////////////////////////////////////////////装备探索////////////////////////////////////////////////
                            if (!string.IsNullOrEmpty(MiscData.Instance().StrEqipNameNeedExplore))
                            {
                                // A pending equipment name opens the map of the latest level tied
                                // to it and clicks that level's waypoint, found as a GameObject
                                // named by its LocationID. The name is cleared whether or not the
                                // level exists, so the jump is tried once.
                                uint lastestLevelId = LevelData.Instance().LastestLevelByEquip(MiscData.Instance().StrEqipNameNeedExplore);
                                LevelDBData levelDbData = DBManager.GetDBLevel().GetLevelDBDataByID((int)lastestLevelId);
                                if (levelDbData != null)
                                {
                                    ZhandouWnd zhanDouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                                    zhanDouWnd.GetInit(levelDbData.MapID);
                                    zhanDouWnd.PointClick(GameObject.Find(levelDbData.LocationID.ToString()));
                                }
                                MiscData.Instance().StrEqipNameNeedExplore = string.Empty;

                            }
                            //////////////////////////////////////////////////////装备探索////////////////////////////////////////////////
                            #endregion

                            #region 开启探索关卡
                            //////////////////////////////////////////////////////开启探索关卡/////////////////////////////////////////////
                            if (MiscData.Instance().EquipOpenLevel > 0)
                            {
                                // A pending level ID follows the same one-shot pattern. The map
                                // always opens on the level's MapID, but the waypoint is clicked
                                // only when the ID is no higher than MaxLevelID. The value is
                                // reset to 0 afterwards.
                                LevelDBData levelDBData = DBManager.GetDBLevel().GetLevelDBDataByID((int)((long)MiscData.Instance().EquipOpenLevel));
                                if (levelDBData != null)
                                {
                                    ZhandouWnd zhanDouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                                    zhanDouWnd.GetInit(levelDBData.MapID);
                                    if (((long)MiscData.Instance().EquipOpenLevel) <= LevelData.Instance().MaxLevelID)
                                        zhanDouWnd.PointClick(GameObject.Find(levelDBData.LocationID.ToString()));
                                }
                                MiscData.Instance().EquipOpenLevel = 0;
                            }
                            //////////////////////////////////////////////////////开启探索关卡////////////////////////////////////////////
                            #endregion
                        }
                        else
                        {
                            // Any other scene name closes all windows and shows the HUD instead of
                            // the map.
                            GameApp.GetUIManager().CloseAllWnd();
                            GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                            {
                                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                            }
                        }
                        break;
                    }

                // After a battle, this clears the level's new-difficulty markers, reopens the map
                // or HUD, may reveal the next levels, and may reopen LevelWnd for the finish
                // animation.
                case PreviousSceneEnum.eBattle:
                    {

                        BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
                        LevelWnd levelwnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;

                        // levelwnd and its levelDBData must not be null, because they are read
                        // here and again further down without checks.
                        PerLevelData perleveldata = LevelData.Instance().GetDataByID(levelwnd.levelDBData.ID);
                        if (perleveldata != null)
                        {
                            perleveldata.bEasyNew = false;
                            perleveldata.bNormalNew = false;
                            perleveldata.bHardNew = false;
                        }
                        if (SceneName == "LoginScene")
                        {
                            ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                            if (zhandouWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                            }

                            zhandouWnd.OpenStar();
                            bool isFound = false;
                            // Next levels are revealed only when the level was won with just the
                            // easy condition finished.
                            if (perleveldata != null
                                && perleveldata.bWin
                                && perleveldata.bEasyConditionFinished
                                && !perleveldata.bNormalConditionFinished
                                && !perleveldata.bHardConditionFinished)
                            {
                                // Checks up to four next-level IDs. Each ID above 0 with no saved
                                // data is marked SHOW and its location is queued. Any ID that
                                // already has data sets isFound. For example, if next 1 is known
                                // and next 2 is new, then isFound becomes true and next 2 is still
                                // marked SHOW, but no waypoint is shown.
                                List<int> locationList = new List<int>();
                                if (levelwnd.levelDBData.NextLevelID1 > 0)
                                {
                                    if (LevelData.Instance().GetDataByID(levelwnd.levelDBData.NextLevelID1) != null)
                                    {
                                        isFound = true;
                                    }
                                    else
                                    {
                                        // The next level's DB entry must exist, because its
                                        // LocationID is read without a null check.
                                        locationList.Add(DBManager.GetDBLevel().GetLevelDBDataByID(levelwnd.levelDBData.NextLevelID1).LocationID);
                                        LevelData.Instance().SetLevelData((uint)levelwnd.levelDBData.NextLevelID1, (uint)LevelData.ePerLevelState.SHOW);
                                    }
                                }

                                if (levelwnd.levelDBData.NextLevelID2 > 0)
                                {
                                    if (LevelData.Instance().GetDataByID(levelwnd.levelDBData.NextLevelID2) != null)
                                    {
                                        isFound = true;
                                    }
                                    else
                                    {
                                        locationList.Add(DBManager.GetDBLevel().GetLevelDBDataByID(levelwnd.levelDBData.NextLevelID2).LocationID);
                                        LevelData.Instance().SetLevelData((uint)levelwnd.levelDBData.NextLevelID2, (uint)LevelData.ePerLevelState.SHOW);
                                    }
                                }
                                if (levelwnd.levelDBData.NextLevelID3 > 0)
                                {
                                    if (LevelData.Instance().GetDataByID(levelwnd.levelDBData.NextLevelID3) != null)
                                    {
                                        isFound = true;
                                    }
                                    else
                                    {
                                        locationList.Add(DBManager.GetDBLevel().GetLevelDBDataByID(levelwnd.levelDBData.NextLevelID3).LocationID);
                                        LevelData.Instance().SetLevelData((uint)levelwnd.levelDBData.NextLevelID3, (uint)LevelData.ePerLevelState.SHOW);
                                    }
                                }

                                if (levelwnd.levelDBData.NextLevelID4 > 0)
                                {
                                    if (LevelData.Instance().GetDataByID(levelwnd.levelDBData.NextLevelID4) != null)
                                    {
                                        isFound = true;
                                    }
                                    else
                                    {
                                        locationList.Add(DBManager.GetDBLevel().GetLevelDBDataByID(levelwnd.levelDBData.NextLevelID4).LocationID);
                                        LevelData.Instance().SetLevelData((uint)levelwnd.levelDBData.NextLevelID4, (uint)LevelData.ePerLevelState.SHOW);
                                    }
                                }

                                // Waypoints are highlighted only when none of the next levels
                                // already had data.
                                if (!isFound && locationList.Count > 0)
                                {
                                    zhandouWnd.OpenWayPoint(locationList);
                                }
                            }
                        }
                        else
                        {

                            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                            }
                            if (!GameApp.GetUIManager().GetWnd("HUDWnd").IsActive())
                            {
                                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                            }
                        }
                        // When the battle window asks to return to the push map, the case ends
                        // here and LevelWnd is not reopened.
                        if (battleWnd != null && battleWnd.IsNeedReturnPushMap)
                        {
                            break;
                        }

                        // Only levels whose MaxStarNum is 3 reopen LevelWnd to play the finish
                        // animation.
                        if (levelwnd.levelDBData.MaxStarNum == 3)
                        {
                            GameApp.GetUIManager().OpenWnd("LevelWnd", false, true, eUILayer.MaxLayer);

                            levelwnd.SetFinishAnimation();
                        }
                        break;
                    }
                case PreviousSceneEnum.eContestBattle:
                    {
                        // The explore scene handles the return itself, using the same flag. The
                        // eTowerBattle and eDreamlandBossBattle cases do the same.
                        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                        exploreScene.ReturnExplore(mPreviousSceneFlag);
                        break;
                    }
                case PreviousSceneEnum.eMonsterBattle_FromExplore://恢复探索的战斗界面：继续刷怪
                    {
                        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                        exploreScene.ReturnExplore(mPreviousSceneFlag);
                        // If monsters are still queued, the encounter continues with the next
                        // monster's map ID.
                        if (!exploreScene.GetExtraDataInfo().IsEmpty())
                        {
                            ExploreWnd.EncounterMonster(ExploreParam.eEncounterMonster_FromExplore, exploreScene.GetExtraDataInfo().GetNextMonsterMapId());
                        }
                        break;
                    }
                case PreviousSceneEnum.eMonsterBattle_FromInfoPanel://恢复Tips界面人物信息界面：
                    {
                        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                        // With no queued monster, the monster info tab is reopened (with
                        // ZhandouWnd behind it under the name LoginScene). Otherwise the next
                        // encounter starts from the info-panel path.
                        if (exploreScene.GetExtraDataInfo().IsEmpty())
                        {
                            if (SceneName == "LoginScene")
                            {
                                ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                                if (zhandouWnd.IsClose())
                                {
                                    GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                                }
                            }
                            GameApp.GetUIManager().OpenWnd("MonstersInfoWnd", true, true, eUILayer.MaxLayer);
                            MonstersInfoWnd.Instance.SwitchTab(MonstersInfoWnd.MonstersInfoWndStatus.eMIWS_MONSTERS_INFO);
                        }
                        else
                        {
                            ExploreWnd.EncounterMonster(ExploreParam.eEncounterMonster_FromInfoPanel, exploreScene.GetExtraDataInfo().GetNextMonsterMapId());
                        }
                        break;
                    }
                case PreviousSceneEnum.eRobSilverEggBattle:
                    break;
                case PreviousSceneEnum.eSilverToGold:
                    if (SceneName == "LoginScene")
                    {
                        ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                        if (zhandouWnd.IsClose())
                        {
                            GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                        }
                    }
                    else
                    {
                        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsClose())
                        {
                            GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);

                            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                            {
                                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                            }
                        }

                    }
                    break;

                case PreviousSceneEnum.eExplore:
                    if (SceneName == "LoginScene")
                    {
                        ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                        if (zhandouWnd.IsClose())
                        {
                            GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                        }
                    }
                    else
                    {
                        HUDWnd hduWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                        if (hduWnd.IsClose())
                        {
                            GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                            {
                                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                            }

                            //打完塔的战斗返回探索地图
                            if (TowerData.Instance().IsQuitFromTower)
                            {
                                TowerData.Instance().IsQuitFromTower = false;
                                hduWnd.OnMatchBtnClicked(null);
                            }
                            else
                            {
                                // If explore was not entered from the HUD, the match button is
                                // pressed. If it was, only the flag is cleared.
                                if (!MiscData.Instance().IsEnterExploreFromHud)
                                {
                                    hduWnd.OnMatchBtnClicked(null);
                                }
                                else
                                {
                                    MiscData.Instance().IsEnterExploreFromHud = false;
                                }
                                // This break leaves the whole switch, so the SetActive check below
                                // is skipped on this path. The tower path continues down to it.
                                break;
                            }


                        }
                        if (hduWnd.IsOpen())
                        {
                            hduWnd.SetActive(true);
                        }
                    }
                    break;
                case PreviousSceneEnum.eFirstLogin:
                    GameApp.GetUIManager().OpenWnd("SelectCharWnd", false, true, eUILayer.MaxLayer);
                    break;
                case PreviousSceneEnum.eSelectChar:
                    if (SceneName == "LoginScene")
                    {
                        ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                        if (zhandouWnd.IsClose())
                        {
                            GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                        }
                    }
                    else
                    {
                        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsClose())
                        {
                            GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                            {
                                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                            }
                        }

                    }
                    break;
                case PreviousSceneEnum.eFriendBattle:
                    if (SceneName == "LoginScene")
                    {
                        ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                        if (zhandouWnd.IsClose())
                        {
                            GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                        }
                    }
                    else
                    {
                        HUDWnd hduWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                        if (hduWnd.IsClose())
                        {
                            GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                            {
                                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                            }
                        }
                        // Under any name other than LoginScene, the social entry is opened every
                        // time, even if the HUD was already open.
                        hduWnd.OnSocialEntrySelected(null);
                    }

                    // Shows the result of the last friend fight. Localized text 10201 is used for
                    // a win and 10202 for a loss, with param1 replaced by the friend's name.
                    if (SocialWnd.Instance != null)
                    {
                        if (SocialWnd.Instance.IsLastFriendFightWin)
                        {
                            string words = GameApp.GetLocalization().GetText("UILocal", "10201").Replace("param1", SocialWnd.Instance.LastFoughtFriendName);
                            GameApp.GetUIManager().PopNotifyMessageWnd(words, true, null);
                        }
                        else
                        {
                            string words = GameApp.GetLocalization().GetText("UILocal", "10202").Replace("param1", SocialWnd.Instance.LastFoughtFriendName);
                            GameApp.GetUIManager().PopNotifyMessageWnd(words, true, null);
                        }
                    }

                    break;
                case PreviousSceneEnum.eBattleLesson:
                    break;
                case PreviousSceneEnum.eBattleRank:
                    {
                        if (SceneName == "LoginScene")
                        {
                            ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                            if (zhandouWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                            }
                        }
                        else
                        {
                            HUDWnd hduWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                            if (hduWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                                if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                                {
                                    GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                                }
                            }
                        }
                        // A PVP win opens the ranking window. A loss requests the rank and shows
                        // the waiting window in special mode, but only if that window is closed.
                        if (PVPData.Instance().IsSelfWin)
                        {
                            //打了一场 赢 打开排名界面
                            GameApp.GetUIManager().OpenWnd("PVPWnd", true, true, eUILayer.MaxLayer);                           
                        }
                        else
                        {
                            //打了一场 输 打开等待排名界面
                            GameApp.GetNetManager().ReqPvPRank(false);

                            WaitingWnd wait = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
                            if (wait.IsClose())
                            {
                                // bSpecial is set before OpenWnd so the window sees it when it
                                // opens.
                                wait.bSpecial = true;
                                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
                            }
                        }
                        break;
                    }
                case PreviousSceneEnum.eBattleChat:
                    {
                        if (SceneName == "LoginScene")
                        {
                            ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                            if (zhandouWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                            }
                        }
                        else
                        {
                            HUDWnd hduWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                            if (hduWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                                if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                                {
                                    GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                                }
                            }
                        }

                        // ChatWnd is reopened on top of whichever base window was restored above.
                        ChatWnd chatWnd = GameApp.GetUIManager().GetWnd("ChatWnd") as ChatWnd;
                        if (chatWnd.IsClose())
                        {
                            GameApp.GetUIManager().OpenWnd("ChatWnd", false, true, eUILayer.MaxLayer);
                        }
                        break;
                    }
                case PreviousSceneEnum.eMop:
                    {
                        if (SceneName == "LoginScene")
                        {
                            ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                            if (zhandouWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                                // For a sweep, ZhandouWnd is opened and then hidden, and the HUD
                                // branch also hides the HUD. SaoDangRespon then runs in every
                                // case.
                                zhandouWnd.SetActive(false);
                            }
                        }
                        else
                        {
                            HUDWnd hduWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                            if (hduWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                                if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                                {
                                    GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
                                }
                            }
                        }
                        SaoDangWnd scWnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
                        scWnd.SaoDangRespon();
                        break;
                    }
                case PreviousSceneEnum.eTowerBattle:
                    {
                        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                        exploreScene.ReturnExplore(mPreviousSceneFlag);
                        break;
                    }
                case PreviousSceneEnum.eDreamlandBossBattle:
                    {
                        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                        exploreScene.ReturnExplore(mPreviousSceneFlag);
                        break;
                    }
                case PreviousSceneEnum.eBattleFailedGuide://战斗失败指引离开后打开的界面操作
                    {
                        if (SceneName == "LoginScene")
                        {
                            ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                            if (zhandouWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                            }
                        }
                        else
                        {
                            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                                if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                                {
                                    GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
                                }
                            }
                        }

                        HUDWnd hduWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                        BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
                        // The failed-battle button index picks the follow-up window. Indexes 1, 2
                        // and 5 go through HUD handlers, 4 opens AthleticsWnd and 6 opens the
                        // dreamland trial. Any other index opens nothing extra. BattleWnd and
                        // HUDWnd must be registered, because they are used without checks.
                        if (battleWnd.ClickedBattleFailedButtonIndex == 1)//主角副本入口
                        {
                            hduWnd.OnZhaoMuBtnClicked(null);
                        }
                        else if (battleWnd.ClickedBattleFailedButtonIndex == 2)//悟性潜能
                        {
                            hduWnd.OnStrongBtnClicked(null);
                        }
                        else if (battleWnd.ClickedBattleFailedButtonIndex == 4)//军团入侵
                        {
                            GameApp.GetUIManager().OpenWnd("AthleticsWnd", true, true, eUILayer.MaxLayer);
                        }
                        else if (battleWnd.ClickedBattleFailedButtonIndex == 5)//法宝领取
                        {
                            hduWnd.OnFabaoBtnClicked(null);
                        }
                        else if (battleWnd.ClickedBattleFailedButtonIndex == 6)  // 打开梦境试炼界面
                        {
                            AthleticsWnd athleticsWnd = GameApp.GetUIManager().GetWnd("AthleticsWnd") as AthleticsWnd;
                            athleticsWnd.OpenNewDreamLand(null);
                        }
                        break;
                    }
                case PreviousSceneEnum.eGuildBossBattle:
                    {
                        if (SceneName == "LoginScene")
                        {
                            ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                            if (zhandouWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                            }
                        }
                        else
                        {
                            HUDWnd hduWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                            if (hduWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                                if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                                {
                                    GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                                }
                            }
                        }
                        // Opens the social selection and guild windows, switches to the guild boss
                        // tab and fills it with the current guild info.
                        GameApp.GetUIManager().OpenWnd("SocialSelectWnd", true, true, eUILayer.MaxLayer);
                        GameApp.GetUIManager().OpenWnd("MyGuildWnd", true, true, eUILayer.MaxLayer);

                        MyGuildWnd.Instance.SwitchTab(MyGuildWnd.MyGuildWndStatus.eMGWS_GUILD_BOSS);
                        MyGuildWnd.Instance.InitMyGuildInfo(GuildData.Instance().MyGuildInfo);
                        break;
                    }
                case PreviousSceneEnum.eDungeon:
                    {
                        if (SceneName == "LoginScene")
                        {
                            ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
                            if (zhandouWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
                            }
                        }
                        else
                        {
                            HUDWnd hduWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                            if (hduWnd.IsClose())
                            {
                                GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                                if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                                {
                                    GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
                                }
                            }
                        }
                        // Opens DungeonWnd on top of the restored base window.
                        GameApp.GetUIManager().OpenWnd("DungeonWnd", true, true, eUILayer.MaxLayer);
                        break;
                    }
            }

            // Skybox is the default clear mode. It is switched to Depth for first login, for
            // login, or when the current scene is LobbyScene.
            GameApp.GetUIManager().SetUICameraDepth(CameraClearFlags.Skybox);

            if (mPreviousSceneFlag == PreviousSceneEnum.eFirstLogin
                || mPreviousSceneFlag == PreviousSceneEnum.eLogin
                || GameApp.GetScenesManager().CurrentSceneName == "LobbyScene")
            {
                GameApp.GetUIManager().SetUICameraDepth(CameraClearFlags.Depth);
            }
            // The skill-test scene keeps its current music. The login path plays "Login" and every
            // other path plays MusicName.
            if (!GlobalSetting.bSkillTestScene)
            {
                if (mPreviousSceneFlag == PreviousSceneEnum.eLogin)
                {
                    GameApp.GetAudioManager().PlayBackgroundMusic("Login");
                }
                else
                {
                    GameApp.GetAudioManager().PlayBackgroundMusic(MusicName);
                }               
            }
        }

        // 移除低配特效
        if (PlayerPrefs.GetInt("Performance") == 0)
        {
            // PlayerPrefs.GetInt returns 0 when the key is missing, so the FX object is hidden
            // both when Performance is 0 and when it was never set.
            GameObject fx = GameObject.Find("FX");
            if (fx != null)
            {
                fx.SetActive(false);
            }
        }

        // Runs on every call that gets past the loading-scene check, including calls where this
        // scene is not current.
        GameApp.GetUIManager().StartFadeOut();
    }

    /// <summary>
    /// Re-registers this object under another scene name, records that name as SceneToGo and
    /// changes to it. sceneInfo is passed unchanged to ChangeScene.
    /// </summary>
    public void GoSubScene(string sceneName, object sceneInfo)
    {
        GameApp.GetScenesManager().Re_Register(this, sceneName);
        GameApp.Instance().SceneToGo = sceneName;
        GameApp.GetScenesManager().ChangeScene(sceneName, sceneInfo);
    }


}
