/*
 * Acts as the game's central singleton. It builds one persistent root GameObject, creates manager
 * components as its children on demand, and exposes them through static getters. Startup goes in
 * stages: SetttingGameConsole makes the root, OpenLoadingScene and VersionInit add the early
 * managers, and DBInit raises ResLoadEnd. When Update is called repeatedly, it paces the numbered
 * database stages over time, then calls ScenePrepare and finally switches to the login scene.
 * Flags shared between these methods, such as ResLoadEnd, EnableLogin and
 * IsGetServerListFromHTTPSuccess, carry each hand-off. Update also drives the Escape key's exit
 * prompt.
 */
using System.Security.Cryptography;
using UnityEngine;

public class GameApp
{
    /// <summary>
    /// Only the first construction sets this. Any later construction returns early and leaves it
    /// pointing at the first instance.
    /// </summary>
    private static GameApp m_Instance = null;
    private GameObject m_objGameApp = null;

    private bool _isVersionInit = false;
    private bool _isDBInit = false;
    private bool _isScenePrepareInit = false;
    /// <summary>
    /// Becomes true only when Update enters the login scene. Until then the Escape key is ignored.
    /// </summary>
    private bool bCanClickReturnKey = false;

    private GameConsole m_GameConsole = null;
    private ScenesManager m_ScenesManager = null;
    private WorldManager m_WorldManager = null;
    private ResourceManager m_ResourceMgr = null;
    private VersionManager m_VersionMgr = null;
    private EffectManager m_EffectMgr = null;
    private UIManager m_UIManager = null;
    private Localization m_Localization = null;
    private SkillManager m_SkillMgr = null;
    private CameraManager m_CameraManager = null;
    private AudioManager m_AudioMgr = null;
    private ReplayManager m_ReplayMgr = null;
    private NetManager m_NetMgr = null;
    private FlowGraph mPrologueMgr = null;
    private MobvistaAndroid m_mobAndroidMgr = null;

    /// <summary>
    /// Memory threshold in megabytes that InitPerformanceStatus compares with
    /// SystemInfo.systemMemorySize.
    /// </summary>
    public int AndroidMemory = 512;

    private string _userID = "0";
    private string _nickName = string.Empty;
    private string _token = string.Empty;
    private string _gtcid = string.Empty;

    public GameApp()
    {
        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    public bool ShowDebug
    {
        get;
        set;
    }

    public bool ShowFPS
    {
        get;
        set;
    }

    public bool NGUIDebugIsOpen
    {
        get;
        set;
    }

    public bool ShowResourceDebug
    {
        get;
        set;
    }

    public HttpAddressPlatFormEnum HttpAddressPlatForm
    {
        get;
        set;
    }

    public YouMengPlatFormEnum YouMengPlatForm
    {
        get;
        set;
    }

    public GongGaoPlatFormEnum GongGaoPlatForm
    {
        get;
        set;
    }


    public string SceneToGo
    {
        get;
        set;
    }

    public int Port
    {
        get;
        set;
    }

    // The LAN host of the server list and the lobby, used when OuterNet is off.
    public string LanAddress
    {
        get;
        set;
    }

    public string FtpAddress
    {
        get;
        set;
    }

    //保存是否连接到外网的选项
    public bool OuterNet
    {
        get;
        set;
    }

    public string GameType
    {
        get;
        set;
    }

    public bool OffLinePVE
    {
        get;
        set;
    }

    public string PrologueName
    {
        get;
        set;
    }

    public bool NewBie
    {
        get;
        set;
    }

    public bool DisableGuest
    {
        get;
        set;
    }

    public bool EnableCameraEdit
    {
        get;
        set;
    }

    public string CameraFileName
    {
        get;
        set;
    }

    public bool ResourceNet
    {
        get;
        set;
    }

    public string ResourceAddress
    {
        get;
        set;
    }

    public int ResourcePort
    {
        get;
        set;
    }

    public bool IsVersionUpdateComplated
    {
        get;
        set;
    }

    public bool IsDBLoadComplated
    {
        get;
        set;
    }

    public bool EnableLogin
    {
        get;
        set;
    }

    public bool ResLoadEnd
    {
        get;
        set;
    }

    //HTTP是否已经获取过Serverlist，如果已经获取过，就不再获取
    public bool IsGetServerListFromHTTPSuccess
    {
        get;
        set;
    }

    public bool GMCommand
    {
        get;
        set;
    }

    public bool OpenSkillEditor
    {
        get;
        set;
    }

    public bool PopUpNotice
    {
        get;
        set;
    }

    public bool NewBoxMonUI
    {
        get;
        set;
    }

    public bool BattleUseSpeedupSkipRule
    {
        get;
        set;
    }

    public bool EnableLog
    {
        get;
        set;
    }
	

    public bool CheckVersion
    {
        get;
        set;
    }

    public static GameApp Instance()
    {
        if (m_Instance == null)
        {
            new GameApp();
        }

        return m_Instance;
    }


    /// <summary>
    /// Clears the once-only guards of VersionInit, DBInit and ScenePrepare and the hand-off flags
    /// so startup can run again. Existing managers are reused, since each creation sits behind a
    /// null check. GameStartTime and the staged flags keep their values, so Update does not replay
    /// Init_2 to Init_13.
    /// </summary>
    public void Reset()
    {
        _isVersionInit = false;
        _isDBInit = false;
        _isScenePrepareInit = false;

        IsVersionUpdateComplated = false;
        IsDBLoadComplated = false;
        EnableLogin = false;
        ResLoadEnd = false;
    }

    /// <summary>
    /// Needs the root object from SetttingGameConsole, because the new manager is parented to it.
    /// The ScenesManager is created only once, but its Init runs on every call before the loading
    /// scene is entered.
    /// </summary>
    public void OpenLoadingScene()
    {
        if (null == m_ScenesManager)
        {
            GameObject go = new GameObject("ScenesManager");
            m_ScenesManager = (ScenesManager)go.AddComponent("ScenesManager");
            m_ScenesManager.transform.parent = m_objGameApp.transform;
        }
        m_ScenesManager.Init(m_ScenesManager.gameObject);

        GetScenesManager().EnterLoadingScene(true);
    }

    public void VersionInit()
    {
        // Does nothing outside play mode. The guard is set before any work is done, so a second
        // call returns at once until Reset clears it.
        if (!Application.isPlaying) return;

        if (_isVersionInit) return;
        _isVersionInit = true;

        if (null == m_ResourceMgr)
        {
            GameObject go = new GameObject("ResourceManager");
            m_ResourceMgr = (ResourceManager)go.AddComponent("ResourceManager");
            m_ResourceMgr.transform.parent = m_objGameApp.transform;
        }

        if (null == m_VersionMgr)
        {
            GameObject go = new GameObject("VersionManager");
            m_VersionMgr = (VersionManager)go.AddComponent("VersionManager");
            m_VersionMgr.transform.parent = m_objGameApp.transform;
        }

        if (null == m_UIManager)
        {
            GameObject go = new GameObject("UIManager");
            m_UIManager = (UIManager)go.AddComponent("UIManager");
            m_UIManager.transform.parent = m_objGameApp.transform;
            go.layer = 8;
        }

		
		if (null == m_NetMgr)
        {
            GameObject go = new GameObject("NetManager");
            m_NetMgr = (NetManager)go.AddComponent("NetManager");
            m_NetMgr.transform.parent = m_objGameApp.transform;
        }

        // These Init calls run only after all four managers exist, with the SDK wrapper last.
        // Update later calls that wrapper's Login when the login scene opens, so VersionInit must
        // have run by then.
        m_UIManager.Init();
        m_VersionMgr.Init();
        InitMObAndroid();
    }

    public void DBInit()
    {
        if (_isDBInit) return;
        Debuger.Log("-----------------2-----------DBInit");

        _isDBInit = true;

        // Relies on OpenLoadingScene having created the ScenesManager, since GetScenesManager
        // returns null before that.
        GetScenesManager().GetLoadingScene().ShowLoadingBar(true, string.Empty);

        if (null == m_CameraManager)
        {
            GameObject go = new GameObject("CameraManager");
            m_CameraManager = (CameraManager)go.AddComponent("CameraManager");
            m_CameraManager.transform.parent = m_objGameApp.transform;
        }
        m_CameraManager.Init();

        DBManager.Instance();

        // Hands off to Update. Once the timed stages are past and LoadManager reports every load
        // ended, Update clears this flag, marks the database loaded and calls ScenePrepare.
        ResLoadEnd = true;
    }

    public bool ScenePrepare()
    {
        if (_isScenePrepareInit) return true;
        _isScenePrepareInit = true;

        if (null == m_WorldManager)
        {
            GameObject go = new GameObject("WorldManager");
            m_WorldManager = (WorldManager)go.AddComponent("WorldManager");
            m_WorldManager.transform.parent = m_objGameApp.transform;
        }

        if (null == m_EffectMgr)
        {
            GameObject go = new GameObject("EffectManager");
            m_EffectMgr = (EffectManager)go.AddComponent("EffectManager");
            m_EffectMgr.transform.parent = m_objGameApp.transform;
        }

        // Needs m_UIManager from VersionInit. Init_1 runs here, and in the Update-driven flow that
        // comes after Init_2 through Init_13 have already run.
        m_WorldManager.Init();
        m_UIManager.InitDBWnd();
        m_EffectMgr.Init(m_EffectMgr.gameObject);
        DBManager.Instance().Init_1();

        if (null == m_Localization)
        {
            m_Localization = new Localization();
            m_Localization.Init();
        }

        if (null == m_SkillMgr)
        {
            GameObject go = new GameObject("SkillManager");
            m_SkillMgr = (SkillManager)go.AddComponent("SkillManager");
            m_SkillMgr.transform.parent = m_objGameApp.transform;
            // Skills are loaded only when the SkillManager is first created, so a repeat run after
            // Reset does not reload them.
            m_SkillMgr.LoadAllSkills("DB/Skills/AllSkills");
        }

        if (null == m_AudioMgr)
        {
            GameObject go = new GameObject("AudioManager");
            m_AudioMgr = (AudioManager)go.AddComponent("AudioManager");
            m_AudioMgr.transform.parent = m_objGameApp.transform;
            m_AudioMgr.Init();
        }

        if (null == m_ReplayMgr)
        {
            GameObject go = new GameObject("ReplayManager");
            m_ReplayMgr = (ReplayManager)go.AddComponent("ReplayManager");
            m_ReplayMgr.transform.parent = m_objGameApp.transform;
        }

        if (null == mPrologueMgr)
        {
            GameObject go = new GameObject("PrologueMgr");
            mPrologueMgr = go.AddComponent<FlowGraph>();
            mPrologueMgr.transform.parent = m_objGameApp.transform;
        }

        InitPerformanceStatus();

        // Starts the server-list request. Its success flag and EnableLogin below must both be true
        // before Update switches to the login scene.
        BeginGetHttpServerList();
        HtmlCallback.Init();

        // In skill editor mode EnableLogin is never set, so Update never opens the login scene.
        // Instead, the database and skills are loaded directly, and an EditorStart object is
        // initialised if one exists in the scene.
        if (OpenSkillEditor == false)
        {
            EnableLogin = true;
            Debuger.Log("<<<<<<<<<<<EnableLogin>>>>>>>>>>>>>");
        }
        else
        {
            EditorStartLoad();

            GameObject editorGo = GameObject.Find("EditorStart");
            if (null != editorGo)
            {
                SkillEditorStart editorStart = editorGo.GetComponent<SkillEditorStart>();
                if (null != editorStart)
                {
                    editorStart.Init();
                }
            }
        }

        return true;
    }

    //游戏调试框设置点
    public void SetttingGameConsole(bool bshow)
    {
        // ShowDebug is updated on every call, but the root object and console are created only on
        // the first call, so later calls leave the console's debugShow unchanged.
        ShowDebug = bshow;

        if (null != m_objGameApp)
        {
            return;
        }

        // Every manager is parented to this object, so this must run before OpenLoadingScene,
        // VersionInit, DBInit and ScenePrepare.
        m_objGameApp = new GameObject("GameApp");
        //加载过程中的物件，可以在其他场景使用，所以不卸载
        GameObject.DontDestroyOnLoad(m_objGameApp.transform);


        GameObject go = new GameObject("GameConsole");
        m_GameConsole = (GameConsole)go.AddComponent("GameConsole");
        m_GameConsole.transform.parent = m_objGameApp.transform;
        m_GameConsole.debugShow = bshow;
    }

    public static GameConsole GetGameConsole()
    {
        return Instance().m_GameConsole;
    }

    public static ResourceManager GetResourceManager()
    {
        return Instance().m_ResourceMgr;
    }

    public static VersionManager GetVersionManager()
    {
        return Instance().m_VersionMgr;
    }

    public static ScenesManager GetScenesManager()
    {
        return Instance().m_ScenesManager;
    }

    public static WorldManager GetWorldManager()
    {
        return Instance().m_WorldManager;
    }

    public static CameraManager GetCameraManager()
    {
        return Instance().m_CameraManager;
    }

    public static MainRole GetMainRole()
    {
        // Returns null until ScenePrepare has created the WorldManager, so the VIP checks in the
        // auto explore and hunt data need the world to exist first.
        if (null != Instance().m_WorldManager)
        {
            return Instance().m_WorldManager.m_MainRole;
        }

        return null;
    }

    public static EffectManager GetEffectManager()
    {
        return Instance().m_EffectMgr;
    }

    public static UIManager GetUIManager()
    {
        return Instance().m_UIManager;
    }

    public static AudioManager GetAudioManager()
    {
        return Instance().m_AudioMgr;
    }

    public static Localization GetLocalization()
    {
        return Instance().m_Localization;
    }

    public static SkillManager GetSkillManager()
    {
        return Instance().m_SkillMgr;
    }

    public static ReplayManager GetReplayManager()
    {
        return Instance().m_ReplayMgr;
    }

    public static NetManager GetNetManager()
    {
        return Instance().m_NetMgr;
    }

    public static FlowGraph GetPrologueMgr()
    {
        return Instance().mPrologueMgr;
    }

    float GameStartTime = 0.0f;
    bool bDBInit = false;
    bool bDBInit_2 = false;
    bool bDBInit_3 = false;
    bool bDBInit_4 = false;
    bool bDBInit_5 = false;
    bool bDBInit_6 = false;
    bool bDBInit_7 = false;
    bool bDBInit_8 = false;
    bool bDBInit_9 = false;
    bool bDBInit_10 = false;
    bool bDBInit_11 = false;
    bool bDBInit_12 = false;
    bool bDBInit_13 = false;

    /// <summary>
    /// Paces startup by GameStartTime. It waits 1.5 s, then waits for the version update if
    /// ResourceNet or CheckVersion is set. It then runs DBManager Init_2 to Init_13, one per
    /// window, moving the loading bar from 1 to 12 of 12. After 6.4 s the clock stops, and each
    /// frame first checks for the login switch, then for the ScenePrepare hand-off.
    /// </summary>
    public void Update()
    {
        //启动的时候，加载资源列表需要一定的时间
        if (GameStartTime < 1.5f)
        {
            // The 0.4 s cap per frame matters because every window below is at least 0.4 s wide
            // with a strict upper bound, so no window can be jumped. Example: from 1.4, even a
            // long frame reaches at most 1.8, so the Init_2 window is still entered.
            GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
        }
        else
        {
            //检查更新紧急的UnityBundle
            if (ResourceNet || CheckVersion)
            {
                if (IsVersionUpdateComplated == false)
                {
                    // Returning here also skips the Escape handling at the end until the version
                    // update completes.
                    return;
                }
            }
            //加载数据库
            if (GameStartTime < 2.0f)
            {
                if (bDBInit_2 == false)
                {
                    // Each flag makes its stage run once, even though the window spans several
                    // frames.
                    bDBInit_2 = true;
                    DBManager.Instance().Init_2();
                    LoadingBar.Instance.ResetProgressBar();
                    LoadingBar.Instance.UpdateProgress_ResLoading(1, 12);
                }
                // Example: a 1 s frame at 1.95 adds only 0.4, reaching 2.35, which still falls in
                // the Init_3 window below 2.4.
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 2.4f)
            {
                if (bDBInit_3 == false)
                {
                    bDBInit_3 = true;
                    DBManager.Instance().Init_3();
                    LoadingBar.Instance.UpdateProgress_ResLoading(2, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 2.8f)
            {
                if (bDBInit_4 == false)
                {
                    bDBInit_4 = true;
                    DBManager.Instance().Init_4();
                    LoadingBar.Instance.UpdateProgress_ResLoading(3, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 3.2f)
            {
                if (bDBInit_5 == false)
                {
                    bDBInit_5 = true;
                    DBManager.Instance().Init_5();
                    LoadingBar.Instance.UpdateProgress_ResLoading(4, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 3.6f)
            {
                if (bDBInit_6 == false)
                {
                    bDBInit_6 = true;
                    DBManager.Instance().Init_6();
                    LoadingBar.Instance.UpdateProgress_ResLoading(5, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 4.0f)
            {
                if (bDBInit_7 == false)
                {
                    bDBInit_7 = true;
                    DBManager.Instance().Init_7();
                    LoadingBar.Instance.UpdateProgress_ResLoading(6, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 4.4f)
            {
                if (bDBInit_8 == false)
                {
                    bDBInit_8 = true;
                    DBManager.Instance().Init_8();
                    LoadingBar.Instance.UpdateProgress_ResLoading(7, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 4.8f)
            {
                if (bDBInit_9 == false)
                {
                    bDBInit_9 = true;
                    DBManager.Instance().Init_9();
                    LoadingBar.Instance.UpdateProgress_ResLoading(8, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 5.2f)
            {
                if (bDBInit_10 == false)
                {
                    bDBInit_10 = true;
                    DBManager.Instance().Init_10();
                    LoadingBar.Instance.UpdateProgress_ResLoading(9, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 5.6f)
            {
                if (bDBInit_11 == false)
                {
                    bDBInit_11 = true;
                    DBManager.Instance().Init_11();
                    LoadingBar.Instance.UpdateProgress_ResLoading(10, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 6.0f)
            {
                if (bDBInit_12 == false)
                {
                    bDBInit_12 = true;
                    DBManager.Instance().Init_12();
                    LoadingBar.Instance.UpdateProgress_ResLoading(11, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else if (GameStartTime < 6.4f)
            {
                if (bDBInit_13 == false)
                {
                    bDBInit_13 = true;
                    DBManager.Instance().Init_13();
                    LoadingBar.Instance.UpdateProgress_ResLoading(12, 12);
                }
                GameStartTime += Mathf.Min(Time.deltaTime, 0.4f);
            }
            else       
            //显示登陆界面
            if (EnableLogin && IsGetServerListFromHTTPSuccess)
            {
                if (Instance().NGUIDebugIsOpen)
                {
                    NGUIDebug.Log("-----------------------------------------1-----------------====================Loading LoginScene");
                }
                // Both flags are cleared so the login scene is set only once. From here the Escape
                // prompt is enabled and the SDK login starts, which needs InitMObAndroid from
                // VersionInit.
                EnableLogin = false;
                IsGetServerListFromHTTPSuccess = false;
                LoadingBar.Instance.StartFlowerBigger();
                GetScenesManager().SetCurScene("denglu_01", GetScenesManager().GetLoginScene());
                GetAudioManager().PlayBackgroundMusic("Login");
                bCanClickReturnKey = true;
                m_mobAndroidMgr.Login();
            }
            else
            if (ResLoadEnd && LoadManager.Instance.IsAllLoadEnd())
            {
                // Reached only while login is not ready. Clearing ResLoadEnd makes this branch
                // call ScenePrepare once, and ScenePrepare's own guard returns early on any later
                // call.
                ResLoadEnd = false;
                IsDBLoadComplated = true;
                ScenePrepare();
            }
        }

        if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
        {
            if(false == bCanClickReturnKey)
            {
                return;
            }
            // The window is fetched before PopExitGameMsgBoxWnd is called. If it is open
            // afterwards, it is moved to a local z of -2810.
            ExitGameMsgBoxWnd msgBoxWnd = GetUIManager().GetWnd("ExitGameMsgBoxWnd") as ExitGameMsgBoxWnd;
            GetUIManager().PopExitGameMsgBoxWnd(ExitGame, null, "133", string.Empty, "1", "2", null);
            if (msgBoxWnd.IsOpen())
            {
                msgBoxWnd.WndRootGameobject.transform.localPosition = new Vector3(0f, 0f, -2810f);
            }
        }
    }
    void ExitGame()
    {
        // The current process is killed right after Application.Quit is requested, so execution
        // ends here.
        Application.Quit();
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    private void BeginGetHttpServerList()
    {
        // Clears the success flag before the request, so Update cannot open the login scene until
        // the flag is set true again.
        IsGetServerListFromHTTPSuccess = false;
        GetNetManager().ReqServerListFromHTTP(false);
    }

    //初始化性能开关
    private void InitPerformanceStatus()
    {
        // Writes the preference only when none is stored, so an existing choice is kept. The
        // default is 1 and drops to 0 for low memory or a single core. Example: a 384 MB device is
        // below AndroidMemory 512 and stores 0.
        if (!PlayerPrefs.HasKey("Performance"))
        {
            PlayerPrefs.SetInt("Performance", 1);
            if (SystemInfo.systemMemorySize < Instance().AndroidMemory || SystemInfo.processorCount == 1)
            {
                PlayerPrefs.SetInt("Performance", 0);
            }
        }
    }

    /// <summary>
    /// ScenePrepare calls this in skill editor mode, right after creating m_SkillMgr. It calls
    /// DBManager.Init instead of relying on Update's staged calls.
    /// </summary>
    public bool EditorStartLoad()
    {
        //加载数据库
        DBManager.Instance().Init();
        m_SkillMgr.LoadAllSkills("DB/Skills/AllSkills");
        
        InitPerformanceStatus();
        HtmlCallback.Init();

        return true;
    }

    //----SDK Android初始化----
    private void InitMObAndroid()
    {
        // Created and initialised once, so GetMobAndroidMgr returns null before VersionInit.
        if (null == m_mobAndroidMgr)
        {
            GameObject go = new GameObject("MobAndroidMgr");
            m_mobAndroidMgr = go.AddComponent<MobvistaAndroid>();
            m_mobAndroidMgr.transform.parent = m_objGameApp.transform;
            m_mobAndroidMgr.Init();
        }
    }

    public static MobvistaAndroid GetMobAndroidMgr()
    {
        return Instance().m_mobAndroidMgr;
    }

    //Android/GT初始化
    private void _OnGTRegisitered(string cid)
    {
        // Keeps the id and at once asks NetManager to register it for push messages, so NetManager
        // must already exist.
        _gtcid = cid;
        GetNetManager().ReqRegisterPushID(cid);
    }

    //Login params
    public string UserID
    {
        // Defaults to "0" before login, while NickName and Token default to empty strings.
        get { return _userID; }
        set { _userID = value; }
    }

    public string NickName
    {
        get { return _nickName; }
        set { _nickName = value; }
    }

    public string Token
    {
        get { return _token; }
        set { _token = value; }
    }
}
