/*
 * Runs the main login screen. It shows the selected server with a colored status, the welcome
 * nickname and the version, and routes its buttons to server selection, registration, notices and
 * entering the game. Entering the game first asks GetMobAndroidMgr whether IsLogin is set. If so,
 * it blocks input and sends either the lobby login or, when LoginWnd is not logged in, the guest
 * check or guest registration. SetOperationForbidden opens and closes the shared waiting window,
 * and AccountLoginWndComponent calls it through LoginWnd.Instance.loginComp. ReadyFadeInAnim must
 * run before StartFadeInAnim.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginWndComponent : MonoBehaviour
{
	public UILabel lblWelcomeMsg;
	public UILabel lblCurrentServerInfo;
	public UILabel lblVersion;
	public UISprite spriteLogo;
    public UILabel lblSwitchAccountInfo;
    public UILabel lblRegisterLabel;

	public GameObject goBtnServerList;
	public GameObject goBtnEnterGame;
	public GameObject goBtnRegister;
	public GameObject goBtnSwitchAccount;
	public GameObject goBtnNotice;
	
    int defaultServerId;

    public UIPanel pnlLoginWnd;
    private BoxCollider forbidOperateCollider;
    public GameObject goCancelButton;
    public UIPopupList goPopList;
    /// <summary>
    /// Refreshed by SetWelcomeInfo to true while LoginWnd reports ELS_NotLogin, and used to choose
    /// the switch-account label text.
    /// </summary>
    bool isGuest = true;

    void Start () 
	{
        AddEventListener();
        AttachUICamera();

        SetLabelContent(lblSwitchAccountInfo, GameApp.GetLocalization().GetText("UILocal", "10046"));
	    SetLabelContent(lblRegisterLabel, GameApp.GetLocalization().GetText("UILocal", "10045"));

        // Hides the register button and moves the switch-account button to y = -255, keeping its x
        // and z.
        SetButtonActive(false);
        goBtnSwitchAccount.transform.localPosition = new Vector3(goBtnSwitchAccount.transform.localPosition.x, -255f, goBtnSwitchAccount.transform.localPosition.z);
	}
	
	void OnDestroy()
	{
		lblWelcomeMsg = null;
		lblCurrentServerInfo = null;
		lblVersion = null;
		spriteLogo = null;
	    lblSwitchAccountInfo = null;
	    
	    goBtnServerList = null;
	    goBtnEnterGame = null;
	    goBtnRegister = null;
	    goBtnSwitchAccount = null;
	    pnlLoginWnd = null;
	    forbidOperateCollider = null;
	    goCancelButton = null;
	    goPopList = null;
	}

    void SetButtonActive(bool active)
    {
        goBtnRegister.SetActive(active);
    }
    
    public void SetVersion()
	{
        // With bundle version 1.2 and data number 3 the label reads v1.2.3. A data number of 1 or
        // less drops the suffix, giving v1.2.
        string strVer = VersionManager.strBundleVersion + "." + VersionManager.VersionDataNumber.ToString();

		if(VersionManager.VersionDataNumber <= 1){
			strVer = VersionManager.strBundleVersion;
		}

        lblVersion.text = "v" + strVer;
    }

    #region Events
    
    void AddEventListener()
    {
        if (null != goBtnServerList)
        {
            UIEventListener.Get(goBtnServerList).onClick += OnBtnServerListClicked;
        }
        
        if (null != goBtnEnterGame)
        {
            UIEventListener.Get(goBtnEnterGame).onClick += OnBtnEnterGameClicked;
        }
        
        if (null != goBtnRegister)
        {
            UIEventListener.Get(goBtnRegister).onClick += OnBtnRegisterClicked;
        }
        
        if (null != goBtnSwitchAccount)
        {
            UIEventListener.Get(goBtnSwitchAccount).onClick += OnBtnSwitchAccountClicked;
        }

        if (null != goBtnNotice)
        {
            UIEventListener.Get(goBtnNotice).onClick += OnBtnNoticeClicked;
        }

        if (null != goCancelButton)
        {
            UIEventListener.Get(goCancelButton).onClick += OnCancelButtonClicked;
        }
    }
	    
    void AttachUICamera()
    {
        SetUICameraForAnchor("Anchor-Center");
        SetUICameraForAnchor("Anchor-Left");
        SetUICameraForAnchor("Anchor-Right");
        SetUICameraForAnchor("Anchor-Topleft");
    }
    
    #endregion

    #region Target Methods
    
    public void SetWelcomeInfo(int defaultServerId)
    {
        // The parameter, not the field of the same name, selects the server to describe.
        isGuest = LoginWnd.ELoginStatus.ELS_NotLogin == LoginWnd.Instance.currentLoginState;
        
        DBServerData dbServerData = DBManager.GetDBServer().GetServerInfo(defaultServerId);
        string msg = string.Empty;

        if(dbServerData != null)
        {
            // Status maps to a localization key by an offset. Status 1 gives 50073 and green,
            // status 2 gives 50074 and red, status 4 is forced to 50075, and every other status is
            // grey.
            int iStatus = dbServerData.ServerStatus + 50072;
            if (dbServerData.ServerStatus == 4)
            {
                iStatus = 50075;
            }
        
            string curServerStatus = GameApp.GetLocalization().GetText("UILocal", iStatus.ToString());
            string fontColor = FontMgr.FontColor_Green;
            if (50073 == iStatus)
            {
                fontColor = FontMgr.FontColor_Green;
            }
            else if(50074 == iStatus)
            {
                fontColor = FontMgr.FontColor_Red;
            }
            else
            {
                fontColor = FontMgr.FontColor_Grey;
            }
        
            // The template's param2, param3 and param4 placeholders receive the server name, color
            // and status text. An unknown server id falls back to a separate message.
            msg = GameApp.GetLocalization().GetText("UILocal", "10049").
                Replace("param2", dbServerData.ServerName).
                Replace("param3", fontColor).
                Replace("param4", curServerStatus);

		} else
			msg = GameApp.GetLocalization ().GetText ("UILocal", "10312");
        
        SetLabelContent(lblCurrentServerInfo, msg);
        
        // With an empty nickname the welcome label keeps whatever text it already had.
        if (!string.IsNullOrEmpty(GameApp.Instance().NickName))
		{
            Debuger.Log("Set The Welcome NickName"+GameApp.Instance().NickName);
            SetLabelContent(lblWelcomeMsg,GameApp.GetLocalization().GetText("UILocal", "10050").Replace("param1", GameApp.Instance().NickName));
        }

        SetLabelContent(lblSwitchAccountInfo, GameApp.GetLocalization().GetText("UILocal", isGuest ? "10046" : "10048"));
    }

    public void SetSDKNickName(string name)
    {
        Debug.Log("SetSDKNickName"+name);
        NGUIDebug.Log("SetSDKNickName"+name);
        
        SetLabelContent(lblWelcomeMsg, GameApp.GetLocalization().GetText("UILocal", "10050").Replace("param1", name));
    }

    public void ReadyFadeInAnim(){
        // Reuses an existing BoxCollider or adds one, then sizes it to the full screen so it
        // catches clicks until the fade finishes.
        forbidOperateCollider = GetComponent<BoxCollider>();
        if (null == forbidOperateCollider)
        {
            forbidOperateCollider = gameObject.AddComponent<BoxCollider>();
        }

        forbidOperateCollider.center = new Vector3(0f, 0f, -20f);
        forbidOperateCollider.size = new Vector3(Screen.width, Screen.height, 0f);
        forbidOperateCollider.enabled = true;

        pnlLoginWnd.alpha = 0f;
    }
    
    public void StartFadeInAnim()
    {
        // Fades the panel to alpha 1 over 0.5 seconds. The finish handler disables
        // forbidOperateCollider, which is only set by ReadyFadeInAnim, so that call has to come
        // first.
        TweenAlpha tweenAlpha = TweenAlpha.Begin(pnlLoginWnd.gameObject, 0.5f, 1f);
        tweenAlpha.onFinished += OnFadeInAnimFinished;
    }

    private void OnFadeInAnimFinished(UITweener tween)
    {
        forbidOperateCollider.enabled = false;
    }

    // Mark:加载动画控制
    public void SetOperationForbidden(bool enableState)
    {
        // Assumes the UI manager returns a WaitingWnd for this name. The IsOpen and IsClose checks
        // keep repeated calls from reopening or reclosing it.
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
                
        if (enableState)
        {
            //防止反复刷新
            if (!waitingWnd.IsOpen())
            {
                waitingWnd.bSpecial = true;
                waitingWnd.bIsLongSpecial = true;
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
        }         
        else 
        {
            // 主动关闭加载条
            if (!waitingWnd.IsClose())
            {
                waitingWnd.CloseWnd();
            }
        }
    }
    
    //服务器列表
    public void OnBtnServerListClicked(GameObject go)
    {
        // The request goes out first, and the waiting window opens only if it is closed.
        // OnServerListReceive is where it is closed again.
        GameApp.GetNetManager().ReqServerListFromHTTP(false);
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsClose())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }
    
    public void OnServerListReceive(bool bOK = true)
    {
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        // The waiting window is closed in both cases, but only a successful response hands it the
        // callback that binds the server list.
        waitingWnd.OnReceiveClose();
        
        if (bOK)
        {
            waitingWnd.SetCallback(CallBackServerListReceive);
        }
    }

    private void CallBackServerListReceive()
    {
        BindServers();
    }

    private void BindServers()
    {
        ServerSelectWndComponent serverSelect = LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_SERVER_SELECT) as ServerSelectWndComponent;
        // Clears earlier items, adds one item per server in list order with its status cast to the
        // enum, and repositions the grid once after all adds. The network connection is closed
        // after binding.
        serverSelect.ClearServerItemImme();
        List<DBServerData> lst = DBManager.GetDBServer().GetServerList();
        for(int i = 0; i < lst.Count; i++)
        {
            serverSelect.AddServerItem(lst[i].SortID, lst[i].ServerType, lst[i].ExistRole, (ServerOption.EServerStatus)(lst[i].ServerStatus), lst[i].ServerName);
        }
        
        serverSelect.gridServerSet.Reposition();
        GameApp.GetNetManager().CloseConnect();
    }

    void OnBtnEnterGameClicked (GameObject go)
    {
        LoginScene loginScene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
		if (null != loginScene)
        {
            // Both first-load flags are set before either path whenever the login scene exists.
            loginScene.mIsFirstLoadIn = true;
            loginScene.mIsFirstLogin = true;
        }

        // When IsLogin is set, input is blocked and the lobby request is sent. Otherwise only
        // Login() is called and nothing is blocked.
        if (GameApp.GetMobAndroidMgr().IsLogin)
        {
            SetOperationForbidden(true);
            EnterGameSendProtocol();
        }
        else{
            GameApp.GetMobAndroidMgr().Login();
        }
    }

    public void SetLoginOut()
    {
    }
    
	public void EnterGameSendProtocol()
	{
		if (LoginWnd.ELoginStatus.ELS_LoggedIn == LoginWnd.Instance.currentLoginState)
		{
            // The selected server id, as text, becomes the game type. The lobby login uses the
            // network manager's stored name and password with channel "0".
            GameApp.Instance().GameType = LoginWnd.Instance.selectedServer.ToString();
			string strChannel="0";
			GameApp.GetNetManager().SendReqLoginLobby((uint)LoginWnd.Instance.selectedServer, GameApp.GetNetManager().m_UserName,
			                                          GameApp.GetNetManager().m_PassWord, GameApp.Instance().Token, strChannel);
        }
        else
        {
            if (GameApp.Instance().DisableGuest)
            {
                // When reached from OnBtnEnterGameClicked, input is already blocked, so this
                // branch lifts the block after showing the tip.
                GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", 10257), string.Empty, "3");
                SetOperationForbidden(false);
                return;
            }

			SendLogin();
        }
	}

    /// <summary>
    /// 无账户登陆（游客）
    /// </summary>
    private void SendLogin()
    {
        LoginWnd.Instance.IsGuestLogin = true;

        // An enabled guest account is checked with the lobby. Otherwise the same guest name and
        // password are registered with three empty extra fields.
        if (LoginWnd.Instance.GetGuestAccountEnabledState())
        {
            GameApp.GetNetManager().SendReqCheckAccount_Lobby(LoginWnd.GetGuestAccount(), LoginWnd.GetGuestPassword());
        } 
        else
        {
            GameApp.GetNetManager().SendReqRegisterAccount_Lobby(LoginWnd.GetGuestAccount(), LoginWnd.GetGuestPassword(), string.Empty, string.Empty, string.Empty);
        }
    }

    void OnBtnRegisterClicked(GameObject go)
    {
		RegisterWndComponent register = LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_REGISTER) as RegisterWndComponent;
		// The bind option is false whenever guests are disabled. Otherwise it follows the guest
		// account's enabled state.
		register.SetBindOption(GameApp.Instance().DisableGuest ? false : LoginWnd.Instance.GetGuestAccountEnabledState());

	}

    void OnBtnSwitchAccountClicked(GameObject go)
    {
        // Does nothing once IsLogin is set.
        if (!GameApp.GetMobAndroidMgr().IsLogin)
        {
            GameApp.GetMobAndroidMgr().Login();
        }
    }

    void OnBtnAccountManageClicked(GameObject go)
    {   
        LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_ACCOUNT_MANAGE);
    }
    
    void OnBtnNoticeClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("WebNoticeWnd", true, true, eUILayer.MaxLayer);
    }

    void OnCancelButtonClicked(GameObject go)
    {
        LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN);
    }
    
    #endregion

    #region Utility

    void SetUICameraForAnchor(string anchorObjectName)
    {
        // Missing anchors, or anchors without a UIAnchor, are skipped silently.
        Transform anchorTransform = transform.Find(anchorObjectName);
        if (null != anchorTransform)
        {
            UIAnchor uiAnchor = anchorTransform.GetComponent<UIAnchor>();
            if (null != uiAnchor)
            {
                uiAnchor.uiCamera = GameApp.GetUIManager().GetUICamera();
            }
        }
    }

    void SetLabelContent(UILabel label, string content)
    {   
        // A null label is ignored, so unassigned Inspector fields do not throw here.
        if (null != label)
        {
            label.text = content;
        }
    }

    #endregion
}
