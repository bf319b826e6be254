/*
 * Holds the exploration scene's state and its transitions. ExploreInfo travels through ChangeScene
 * into OnEnter, which records the scene id, and OnLevelWasLoaded then opens the explore windows
 * for that id. Explore, EnterDreamLand, ReturnExplore and ShowExplore each build a scene name from
 * table data plus a suffix, hand this object and the name to Re_Register, store the name in
 * SceneToGo and change scene. ExtraDataInfo queues monster records between server messages.
 * Contest results, message data and the box-window origin are kept on the scene for later reads.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;


/// <summary>
/// Passed as sceneInfo to ChangeScene; OnEnter casts it back, so any other type there fails the
/// cast.
/// </summary>
public class ExploreInfo
{
    public int SceneID;
    public ExploreParam Param;
    public BaseExploreEvent.EventOverCallback EventCallback;

    public ExploreInfo(int scenID, ExploreParam param, BaseExploreEvent.EventOverCallback eventCallback = null)
    {
        SceneID = scenID;
        Param = param;
        EventCallback = eventCallback;
    }

    // 用完后必须重置，否则可能因此造成一系列问题
    public void Reset()
    {
        // Only Param is cleared; SceneID and EventCallback keep their values.
        Param = ExploreParam.eNull;

    }
}

/// <summary>
/// Plain data holder with no logic; mFriendName starts empty rather than null.
/// </summary>
public class ExtraPostData
{
    // 鼓掌玩家数据
    public uint mFriendUserID;
    public uint mFriendDBID;
    public string mFriendName = string.Empty;
}

/// <summary>
/// FIFO of monster records waiting to be shown, plus the last record taken out, so that
/// ReactiveLastAliveMonster can put it back.
/// </summary>
public class ExtraDataInfo
{
    private MonsterBaseInfo mLastOpedMonsterInfo = new MonsterBaseInfo();
    public Queue<MonsterBaseInfo> mMonsterBaseInfos = new Queue<MonsterBaseInfo>();

    /// <summary>
    /// Set by NotifyNewMonster and consumed by the next UpdateMonsterInfo that takes the enqueue
    /// branch.
    /// </summary>
    private bool mbHasNewMonster = false;
    public ExtraDataInfo()
    {
        
    }

    public bool IsEmpty()
    {
        return mMonsterBaseInfos.Count == 0;
    }

    public void Reset()
    {
        // Only the queue is emptied; the new-monster flag and the last dequeued record remain.
        mMonsterBaseInfos.Clear();
    }

    public int GetNextMonsterMapId()
    {
        // The queue must be non-empty: Queue.Peek throws InvalidOperationException when it is
        // empty, so the 0 return covers only a null entry.
        MonsterBaseInfo monInfo = mMonsterBaseInfos.Peek();
        if (null != monInfo)
        {
            return monInfo.mMapID;
        }
        return 0;
    }

    public MonsterBaseInfo DequeueMonsterInfo()
    {
        // Dequeue also throws on an empty queue; the returned record becomes the one
        // ReactiveLastAliveMonster can restore.
        MonsterBaseInfo info = mMonsterBaseInfos.Dequeue();
        mLastOpedMonsterInfo = info;
        Debuger.Log("=========== Monster Info Nums: " + mMonsterBaseInfos.Count + "is monBaseInfo null :" + (null == info));
        return info;
    }

	///由于队列指令流程时间比较长 1点则onMessage_GetMonsterInfoRsp执行时不应该提示　在onMessage_GetMonSterRecordNotice执行时
	///在执行onMessage_GetMonSterRecordNotice才将才可以显示 否则会因为返回包netWork速度不同有时执行返回精灵状态不一致
	public void NotifyNewMonster()
	{
		mbHasNewMonster = true;
	}

    public int GetMonsetQueueNums()
    {
        return mMonsterBaseInfos.Count;
    }

	public void UpdateMonsterInfo(TAckMsgGetMonsterInfo monsterInfo)
	{
		Debuger.Log("======================================================= Update Ex Monster Info: " +monsterInfo.unMonsterType + ", HasExMon: " + monsterInfo.unCardDBID);
        // Type 4 while the auto-hunt window is open goes to that window and leaves the flag
        // untouched. Otherwise a record is queued only if NotifyNewMonster came first, so a second
        // update without a new notice is dropped.
        if (monsterInfo.unMonsterType == 4
		    && AutoHuntWnd.Instance != null
		    && AutoHuntWnd.Instance.IsOpen())
		{
			MonsterBaseInfo monInfo = new MonsterBaseInfo();
			monInfo.SetMonsterInfo(monsterInfo, true);
			AutoHuntWnd.Instance.ChangedMonInfo = monInfo;
		}
        else if(mbHasNewMonster)
		{
			mbHasNewMonster = false;
			// 更新成功后入队列
			MonsterBaseInfo monInfo = new MonsterBaseInfo();
			monInfo.SetMonsterInfo(monsterInfo, true);
			mMonsterBaseInfos.Enqueue(monInfo);
		}
	}
    ///如果哪吒血量为0 而没有值 那他会通知血量最新值为0 为了让玩家不产生传水果意图 再加上自己记录到队列中类操作
    public void ReactiveLastAliveMonster(uint newHP = 0)
    {
        // Acts only on an empty queue and puts the last dequeued record back. Before any dequeue,
        // that is the blank record created with this object. A newHP of 0 keeps the old HP, and
        // mbCheckEx and mbNeedShineOut are cleared either way.
        if (mMonsterBaseInfos.Count == 0)
        {
            if (0 != newHP)
            {
                mLastOpedMonsterInfo.mCurrentHP = newHP;
            }
            mLastOpedMonsterInfo.mbCheckEx = false;
			mLastOpedMonsterInfo.mbNeedShineOut = false;
            mMonsterBaseInfos.Enqueue(mLastOpedMonsterInfo);
        }
    }

    // 打开 包裹宠物信息时需判断是精灵还是水果
    public void SetMonsterInfo(EventMonsterRecord monRecord)
    {
        // Unlike UpdateMonsterInfo, this enqueues unconditionally and passes false as
        // SetMonsterInfo's second argument.
        MonsterBaseInfo monInfo = new MonsterBaseInfo();
        monInfo.SetMonsterInfo(monRecord, false);
        mMonsterBaseInfos.Enqueue(monInfo);
        
        Debuger.Log("======######################################################################## Enqueue Monster");
    }
}

public class ExploreScene : SceneBase
{
    private ExploreInfo mExploreInfo;           // 进入探索场景时的初始数据

    public string AudioExplorePath = "LogicPrefab/Scene/SceneMusic/Explore";

    private string mExploreScenePrefabPath = "ExploreScene";

    /// <summary>
    /// Used until OnEnter replaces it with the id from ExploreInfo.
    /// </summary>
    private int mExploreSceneID = 600001;

    private ExploreMsgData mExploreMsgData = new ExploreMsgData();
    private bool mbContestWin = false;
    /// <summary>
    /// Set by OnLevelWasLoaded and cleared by OnExit.
    /// </summary>
    private bool mbIsLevelLoaded = false;
    private ExtraDataInfo mExtraDataInfo = new ExtraDataInfo();
    private BoxMonInfoWndFrom mBoxMonInfoWndFrom;
	
	public ExtraPostData mExtraPostData = new ExtraPostData();

    public ExploreScene()
    {
        if (string.IsNullOrEmpty(GameApp.Instance().SceneToGo))
        {
            SceneName = "huaguoshan_explore";
        }
        else
        {
            SceneName = GameApp.Instance().SceneToGo;
        }
        SceneName = "huaguoshan_explore";
        MusicName = "Exploration";        
    }

    public BoxMonInfoWndFrom GetEnterBoxMonInfoWndFrom()
    {
        return mBoxMonInfoWndFrom;
    }

    public void SetEnterBoxMonInfoWndFrom(BoxMonInfoWndFrom from)
    {
        mBoxMonInfoWndFrom = from;
    }

    // 保存对战结果
    public void SetContestResult(bool bContestWin)
    {
        // Stored only so it can be read later through GetLastContestResult.
        mbContestWin = bContestWin;
    }

    public bool GetLastContestResult()
    {
        return mbContestWin;
    }

    // 组演服务器消息包中的 【怪兽、友方精灵】消息
    public void SetExploreMsgData(ExploreMsgData msgData)
    {
        mExploreMsgData = msgData;
    }

    public ExploreMsgData GetLastExploreMsgData()
    {
        return mExploreMsgData;
    }

    public ExploreInfo GetExploreInfo()
    {
        return mExploreInfo;
    }

    public ExtraDataInfo GetExtraDataInfo()
    {
        return mExtraDataInfo;
    }

    public void SetScene(string strScene)
    {
        SceneName = strScene;
    }

    public bool IsLevelLoaded()
    {
        return mbIsLevelLoaded;
    }

    public override void OnExit()
    {
        base.OnExit();
        // Cleared so IsLevelLoaded reports false until the next level load.
        mbIsLevelLoaded = false;
    }

    public override void OnEnter(object sceneInfo)
    {
        base.OnEnter(sceneInfo);
        List<string> loadList = new List<string>();
        LoadInitResource(loadList);

		// Any sceneInfo that is not an ExploreInfo throws here. The id kept is the one
		// OnLevelWasLoaded, ReturnExplore and ShowExplore use.
		mExploreInfo = (ExploreInfo)sceneInfo;
		mExploreSceneID = mExploreInfo.SceneID;
    }

    private void OnLevelWasLoaded(int level)
    {
        // Setup runs only once per load begun by this scene, and only when the manager reports
        // this scene as current; the loaded flag below is set in every case.
        if (IsBeginLoadLevel == true && GameApp.GetScenesManager().CurrentSceneName == SceneName)
        {
            IsBeginLoadLevel = false;
            GameApp.GetUIManager().SetUICameraDepth(CameraClearFlags.Depth);
            // Closing all windows first leaves only FlowNoticeWnd and ExploreWnd open for the new
            // scene.
            GameApp.GetUIManager().CloseAllWnd();
            GameApp.GetUIManager().OpenWnd("FlowNoticeWnd", false, false, eUILayer.UILayer9);
            GameApp.GetUIManager().OpenWnd("ExploreWnd", true, true, eUILayer.MaxLayer);
			// 初始化探索场景。
            ExploreWnd wnd = (ExploreWnd)GameApp.GetUIManager().GetWnd("ExploreWnd");
            wnd.InitExploreScene(mExploreSceneID);

            // In tower mode the explore button handler is called directly, so exploration starts
            // without player input.
            if (TowerData.Instance().IsClimbingTower)
            {
                wnd.OnExploreBtnClicked(null);
            }            

            GameApp.GetAudioManager().PlayBackgroundMusic(MusicName);
            GameApp.GetUIManager().StartFadeOut();
        }
        mbIsLevelLoaded = true;
    }


    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();


    }

    public void Explore(int exploreID, bool isTower = false)
    {
        // The table's scene name gets _tuita for tower runs and _tansuo otherwise, so a table name
        // S becomes S_tuita or S_tansuo.
        string nextExploreSceneName;
        if (isTower)
        {
            nextExploreSceneName = DBManager.GetDBExplore().GetExploreDBDataByID(exploreID).SceneName + "_tuita";
        }
        else
        {
            nextExploreSceneName = DBManager.GetDBExplore().GetExploreDBDataByID(exploreID).SceneName + "_tansuo";
        }
        
       Debuger.Log("Next explore scene change to " + nextExploreSceneName);
       GameApp.GetScenesManager().Re_Register(this, nextExploreSceneName);
       GameApp.Instance().SceneToGo = nextExploreSceneName;

        // The tower flags are set before ChangeScene is called. Either branch below passes eNormal
        // and no callback.
        TowerData.Instance().IsClimbingTower = isTower;
        TowerData.Instance().IsReadyForBattle = false;

        // 切换场景
        if (isTower)
        {
            GameApp.GetScenesManager().ChangeScene(nextExploreSceneName, new ExploreInfo(exploreID, ExploreParam.eNormal, null));
        }
        else
        {
            GameApp.GetScenesManager().ChangeScene(nextExploreSceneName, new ExploreInfo(exploreID, ExploreParam.eNormal, null));
        } 
     }


    public void EnterDreamLand()
    {
        // Dreamland uses the single dreamland scene name and a fixed scene id 600001 rather than
        // an explore table entry.
        string nextExploreSceneName = DBManager.GetDbDreamLand().DreamLandSceneName + "_tuita";      
       Debuger.Log("Next explore scene change to " + nextExploreSceneName);
       GameApp.GetScenesManager().Re_Register(this, nextExploreSceneName);
       GameApp.Instance().SceneToGo = nextExploreSceneName;

       DreamLandData.Instance().IsInDreamLand = true;
       DreamLandData.Instance().IsReadyForBattle = false;

       // 切换场景
       GameApp.GetScenesManager().ChangeScene(nextExploreSceneName, new ExploreInfo(600001, ExploreParam.eNormal, null));
    }

    /// <summary>
    /// 当场景中的事件结束后返回探索场景
    /// </summary>
    public void ReturnExplore(PreviousSceneEnum preSceneType)
    {
        // Each case reloads from mExploreSceneID, the id kept from the last OnEnter, with a
        // case-specific ExploreParam. The tower and dreamland cases also clear their
        // ready-for-battle flag after changing scene. Values without a case do nothing.
        switch (preSceneType)
        {
            case PreviousSceneEnum.eContestBattle:
                {
                    string nextExploreSceneName = DBManager.GetDBExplore().GetExploreDBDataByID(mExploreSceneID).SceneName + "_tansuo";                    
                    GameApp.GetScenesManager().Re_Register(this, nextExploreSceneName);
                    GameApp.Instance().SceneToGo = nextExploreSceneName;               
                    GameApp.GetScenesManager().ChangeScene(nextExploreSceneName, new ExploreInfo(mExploreSceneID, ExploreParam.eContestReturn));
                    break;
                }
            case PreviousSceneEnum.eMonsterBattle_FromExplore:
                {
                    string nextExploreSceneName = DBManager.GetDBExplore().GetExploreDBDataByID(mExploreSceneID).SceneName + "_tansuo";
                    GameApp.GetScenesManager().Re_Register(this, nextExploreSceneName);
                    GameApp.Instance().SceneToGo = nextExploreSceneName;
                    GameApp.GetScenesManager().ChangeScene(nextExploreSceneName, new ExploreInfo(mExploreSceneID, ExploreParam.eMonsterReturn));
                    break;
                }
            case PreviousSceneEnum.eExplore_InfoPanel_Battle:
                {
                    string nextExploreSceneName = DBManager.GetDBExplore().GetExploreDBDataByID(mExploreSceneID).SceneName + "_tansuo";
                    GameApp.GetScenesManager().Re_Register(this, nextExploreSceneName);
                    GameApp.Instance().SceneToGo = nextExploreSceneName;
                    GameApp.GetScenesManager().ChangeScene(nextExploreSceneName, new ExploreInfo(mExploreSceneID, ExploreParam.eMonster_FromInfoPanel_BackToExplore));
                    break;
                }
            case PreviousSceneEnum.eTowerBattle:
                {
                    string nextExploreSceneName = DBManager.GetDBExplore().GetExploreDBDataByID(mExploreSceneID).SceneName + "_tuita";
                    GameApp.GetScenesManager().Re_Register(this, nextExploreSceneName);
                    GameApp.Instance().SceneToGo = nextExploreSceneName;
                    GameApp.GetScenesManager().ChangeScene(nextExploreSceneName, new ExploreInfo(mExploreSceneID, ExploreParam.eNormal));
                    TowerData.Instance().IsReadyForBattle = false;
                    break;
                }
            case PreviousSceneEnum.eDreamlandBossBattle:
                {
                    // Like EnterDreamLand, this ignores mExploreSceneID and reloads with id
                    // 600001.
                    string nextExploreSceneName = DBManager.GetDbDreamLand().DreamLandSceneName + "_tuita"; 
                    GameApp.GetScenesManager().Re_Register(this, nextExploreSceneName);
                    GameApp.Instance().SceneToGo = nextExploreSceneName;
                    GameApp.GetScenesManager().ChangeScene(nextExploreSceneName, new ExploreInfo(600001, ExploreParam.eNormal));
                    DreamLandData.Instance().IsReadyForBattle = false;
                    break;
                }
        }	
    }

    public void ShowExplore(BaseExploreEvent.EventOverCallback eventCallback)
    {
		// Reloads the current explore scene with eSilverToGold and hands eventCallback on in the
		// new ExploreInfo.
		string nextExploreSceneName = DBManager.GetDBExplore().GetExploreDBDataByID(mExploreSceneID).SceneName + "_tansuo";
		GameApp.GetScenesManager().Re_Register(this, nextExploreSceneName);
		GameApp.Instance().SceneToGo = nextExploreSceneName;
		GameApp.GetScenesManager().ChangeScene( nextExploreSceneName ,new ExploreInfo(mExploreSceneID , ExploreParam.eSilverToGold , eventCallback ) );
    }
}
