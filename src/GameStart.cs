/*
 * Copies this component's Inspector startup options into the GameApp singleton in Awake, creates
 * the GameEvent singleton, resets GameApp and opens the loading scene. When SplitApplication is
 * set on Android, Awake skips the loading scene and Start does the work instead. It waits for the
 * Google Play expansion (OBB) file, loads it, and opens the loading scene only if that load
 * succeeds. Both branches test the same condition, so loading opens at most once.
 */
using System.Collections;
using UnityEngine;

public class GameStart : MonoBehaviour
{
    public bool NewBie = true;
    /// <summary>
    /// HideInInspector only hides a public field from the Inspector. Unity still serializes it, so
    /// a scene can carry a value other than the initializer here.
    /// </summary>
    [HideInInspector]
    public bool DisableGuest = false;
    [HideInInspector]
    public string CameraFileName = string.Empty;
    
    public bool OuterNet = false;
    public bool PopUpNotice = true;
    public bool BattleUseSpeedupSkipRule = true;
    [HideInInspector]
    public bool GMCommand = false;
    [HideInInspector]
    public bool EnableCameraEdit = false;

    [HideInInspector]
    public bool ShowFPS = false;
    [HideInInspector]
    public bool ShowDebug = false;
    [HideInInspector]
    public bool ShowNGUIDebug = false;
    [HideInInspector]
    public bool ShowResourceDebug = false;

    public bool ResourceNet = true;
    public string ResourceAddress = "203.0.113.14:8081/update";
    [HideInInspector]
    public int ResourcePort = 80;

    public HttpAddressPlatFormEnum HttpAddressPlatForm = HttpAddressPlatFormEnum.Formal;

    public YouMengPlatFormEnum YouMengPlatForm = YouMengPlatFormEnum.IOS;
    public GongGaoPlatFormEnum GongGaoPlatForm = GongGaoPlatFormEnum.GG_360;
    public int Port = 7000;
    public string LanAddress = "192.168.3.2";
    public string Scene = "huaguoshan";
    [HideInInspector]
    public string FtpAddress = "127.0.0.1";

	/// <summary>
	/// 是否切包到GooglePlay
	/// </summary>
	public bool SplitApplication = false;

    public bool OffLinePVE = true;

    public string PrologueName = "prologue0";

	public bool EnableLog = true;

	public bool CheckVersion = false;

    [HideInInspector]
    public bool NewBoxMonUI = true;

    /// <summary>
    /// 打开技能编辑器
    /// </summary>
    private bool OpenSkillEditor = false;

    /// <summary>
    /// Caching.CleanCache empties the asset-bundle cache on every launch, so loadLevel's
    /// LoadFromCacheOrDownload starts with no cached copy. A sleepTimeout of -1 keeps the screen
    /// on.
    /// </summary>
    private void Awake()
    {
        //清理缓存目录
        UnityEngine.Caching.CleanCache();
        
        // 配置不熄屏
        Screen.sleepTimeout = -1;

		// 设置30的帧率
		Application.targetFrameRate = 30;

        GameApp.Instance().SetttingGameConsole(ShowDebug);

        GameApp.Instance().ShowFPS = this.ShowFPS;

        GameApp.Instance().NGUIDebugIsOpen = ShowNGUIDebug;
        GameApp.Instance().ShowResourceDebug = ShowResourceDebug;

        GameApp.Instance().Port = Port;

        GameApp.Instance().LanAddress = LanAddress;

        GameApp.Instance().SceneToGo = Scene;

        GameApp.Instance().FtpAddress = FtpAddress;

        GameApp.Instance().HttpAddressPlatForm = HttpAddressPlatForm;

        GameApp.Instance().YouMengPlatForm = YouMengPlatForm;

        GameApp.Instance().GongGaoPlatForm = GongGaoPlatForm;

        GameApp.Instance().OffLinePVE = OffLinePVE;

        GameApp.Instance().PrologueName = PrologueName;

        GameApp.Instance().NewBie = NewBie;

        GameApp.Instance().DisableGuest = DisableGuest;

        GameApp.Instance().EnableCameraEdit = EnableCameraEdit;

        GameApp.Instance().OuterNet = OuterNet;

        GameApp.Instance().CameraFileName = CameraFileName;

        GameApp.Instance().GMCommand = GMCommand;

        GameApp.Instance().ResourceNet = ResourceNet;
        GameApp.Instance().ResourceAddress = ResourceAddress;
        GameApp.Instance().ResourcePort = ResourcePort;

        GameApp.Instance().OpenSkillEditor = OpenSkillEditor;

        GameApp.Instance().PopUpNotice = PopUpNotice;

        GameApp.Instance().NewBoxMonUI = NewBoxMonUI;

        GameApp.Instance().BattleUseSpeedupSkipRule = BattleUseSpeedupSkipRule;

		GameApp.Instance().CheckVersion = CheckVersion;

		GameApp.Instance().EnableLog = EnableLog;
		// Debuger's static switch is set from the same flag, so logging follows EnableLog.
		Debuger.EnableLog = EnableLog;

        // 构造事件
        GameEvent.Instance();
		
        // Every setting is already copied when Reset and OpenLoadingScene run, so any of them read
        // during those calls holds this component's value.
        GameApp.Instance().Reset();

        // Loading opens here unless SplitApplication runs on Android; then it is opened after the
        // expansion file loads.
        if (!SplitApplication || !GooglePlayDownloader.RunningOnAndroid())
            GameApp.Instance().OpenLoadingScene();

    }

	string expPath;
	/// <summary>
	/// Acts only for SplitApplication on Android, the case Awake left without a loading scene. A
	/// null expansion path logs and stops, and loading never opens. A missing main OBB path
	/// triggers FetchOBB before loadLevel starts polling.
	/// </summary>
	private void Start()
	{
		if(SplitApplication)
		{
			if (!GooglePlayDownloader.RunningOnAndroid()) return;
			
			expPath = GooglePlayDownloader.GetExpansionFilePath();
			
			if (expPath == null)
			{
				Debug.Log("GetExpansionFilePath Error");
				return;
			}
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			if (mainPath == null) GooglePlayDownloader.FetchOBB();
			
			StartCoroutine(loadLevel());
		}
	}
	
	bool downloadStarted;
	string uri;
	WWW www;
	IEnumerator loadLevel()
	{   
		//Wait until we have a path for the main OBB file
		string mainPath;
		do {
			yield return new WaitForSeconds(.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		} while (mainPath == null);
		
		if(!downloadStarted)
		{
			downloadStarted = true;
			uri = "file://" + mainPath;
			www=WWW.LoadFromCacheOrDownload(uri, 0);
			
			yield return www;
			
			if (string.IsNullOrEmpty(www.error))
			{
				GameApp.Instance().OpenLoadingScene();
			}
			else{
				Debug.Log("Load Error + "+www.error);
			}
		}
	}
}
