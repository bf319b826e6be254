/*
 * Runs the login screen. On open it finds four child panels, hides them, restores the auto-login
 * flag and the server choice from PlayerPrefs, may send a saved account check, and then shows the
 * login panel. GotoWnd switches panels by hiding all four before showing one. Login state,
 * identity, server id, guest flag and guest password are kept in PlayerPrefs under the key fields,
 * and OnOpen reads what SaveLoginState and SaveServerId wrote. The static guest helpers go through
 * Instance, so a window must have been opened first.
 */
using UnityEngine;

public class LoginWnd : BaseWnd
{
    #region Enums
    public enum ELoginStatus
    {
        ELS_NotLogin = 0,
        ELS_LoggedIn
    }

    public enum ELoginWnds
    {
        ELW_LOGIN = 0,
        ELW_REGISTER,
        ELW_ACCOUNT_LOGIN,
        ELW_SERVER_SELECT,
        ELW_ACCOUNT_MANAGE,
        ELW_BIND_EMAIL,
        ELW_MODIFY_PASSWORD,
        ELW_RETRIEVE_PASSWORD
    }

    #endregion
    
    /// <summary>
    /// Set only by the first OnOpen that finds it null. It is never cleared here, so later windows
    /// leave it pointing at the first one.
    /// </summary>
    private static LoginWnd instance = null;
    public static LoginWnd Instance
    {
        get
        {
            return instance;
        }
    }

    public LoginWndComponent loginComp;
    public RegisterWndComponent registerComp;
    public AccountLoginWndComponent accountLoginComp;
    public ServerSelectWndComponent serverSelectComp;
        
    public ELoginStatus currentLoginState = ELoginStatus.ELS_NotLogin;
    public ELoginWnds currentLoginWnd;
    
    /// <summary>
    /// Server to use. OnOpen overwrites it with the saved server id, or with the newest DB server's
    /// ServerType when nothing is saved.
    /// </summary>
    public int selectedServer = 1;
    
    public uint userId;
    public string userName;
    
    /// <summary>
    /// Stays -1 when no server id was ever saved.
    /// </summary>
    private int lastLoggedInServer = -1;
    public int LastLoggedInServer
    {
        get
        {
            return lastLoggedInServer;
        }
    }

    /// <summary>
    /// Per-object guard, so the saved auto-login flag is read only on the first OnOpen of this
    /// window.
    /// </summary>
    private bool isLoadedLoginState = false;
    
    private bool isAutoLogin = false;
    public bool IsAutoLogin
    {
        get
        {
            return isAutoLogin;
        }
        set
        {
            isAutoLogin = value;
        }
    }
    
    private bool isGuestLogin = false;
    public bool IsGuestLogin
    {
        get
        {
            return isGuestLogin;
        }
        set
        {
            isGuestLogin = value;
        }
    }
    
    #region  Key
    
    string serverSaveKey = "lastLoginServerId";
    string lastLoginStateKey = "LastLoginState";
    string lastLoginIdentityKey = "LastLoginIdentity";
    string guestAccountEnableKey = "IsGuestEnabled";
    string guestPasswordKey = "GuestPassword";
    #endregion
    #region Process
    /// <summary>
    /// The order matters. Panel references must exist before DisableAllComponent and TryAutoConect
    /// use them, and the server must be chosen before SetWelcomeInfo shows it.
    /// </summary>
    protected override void OnOpen()
    {
        if (null == instance)
        {
            instance = this;
        }
        
        AddReference();
        AddEventListener();
        DisableAllComponent();
        
        isGuestLogin = false;

        // Auto-login needs both the last saved state to be logged-in (1) and the identity to be an
        // account (1). A guest session saves identity 0, so it is never auto-logged-in here.
        bool gStateAutoLogin = ((1 == PlayerPrefs.GetInt(lastLoginStateKey)) && (1 == PlayerPrefs.GetInt(lastLoginIdentityKey)));
        if (!isLoadedLoginState)
        {
            isAutoLogin = gStateAutoLogin;
            isLoadedLoginState = true;
        }

        if (PlayerPrefs.HasKey(serverSaveKey))
        {
            Debuger.Log("PlayerPrefs.HasKey " + serverSaveKey);

            lastLoggedInServer = PlayerPrefs.GetInt(serverSaveKey);
            selectedServer = lastLoggedInServer;
        }
		else 
		{
            DBServerData dbServerData = DBManager.GetDBServer().GetLastestServer();
            if (null != dbServerData)
            {
                selectedServer = dbServerData.ServerType;
            }
            lastLoggedInServer = -1;
        }
        
        // Runs only when isAutoLogin is true, using the credentials that AccountLoginWndComponent
        // saved.
        TryAutoConect();
        
        // AddEventListener has already wired this button, but the button is hidden here, so the
        // handler only runs if the button is shown somewhere else.
        Transform trans_oldLoginBtn = WndRootGameobject.transform.Find("OldEntry/Anchor-Topleft/LoginBtn");
        if (trans_oldLoginBtn != null)
            NGUITools.SetActive(trans_oldLoginBtn.gameObject, false);
        
        (GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN) as LoginWndComponent).SetWelcomeInfo(selectedServer);

        //公告弹窗
        if (!WebNoticeWnd.IsPoped && GameApp.Instance().PopUpNotice && GameApp.GetMobAndroidMgr().IsLogin)
        {
            GameApp.GetUIManager().OpenWnd("WebNoticeWnd", false, false, eUILayer.MaxLayer);
        }
    }
    
    /// <summary>
    /// Clearing the panel references makes AddReference look them up again on the next OnOpen.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();	
        loginComp = null;
        registerComp = null;
        accountLoginComp = null;
        serverSelectComp = null;

        LoadingBar.Instance.Destroy();
    }
    #endregion
    #region Methods
    
    /// <summary>
    /// Looks each panel up by child name under the window root, only when its field is still null.
    /// The names must match the prefab.
    /// </summary>
    void AddReference()
    {
        if (null == loginComp)
        {
            loginComp = WndRootGameobject.transform.Find("LoginWnd").GetComponent<LoginWndComponent>();
            loginComp.SetVersion();
        }        
        
        if (null == registerComp)
        {
            registerComp = WndRootGameobject.transform.Find("RegisterWnd").GetComponent<RegisterWndComponent>();
        }
        
        if (null == accountLoginComp)
        {
            accountLoginComp = WndRootGameobject.transform.Find("AccountLoginWnd").GetComponent<AccountLoginWndComponent>();
        }
        
        if (null == serverSelectComp)
        {
            serverSelectComp = WndRootGameobject.transform.Find("SeverSelectWnd").GetComponent<ServerSelectWndComponent>();
        }
    }
    
    void AddEventListener()
    {
        Transform trans_oldLoginBtn = WndRootGameobject.transform.Find("OldEntry/Anchor-Topleft/LoginBtn");
        if (trans_oldLoginBtn != null)
            UIEventListener.Get(trans_oldLoginBtn.gameObject).onClick = OnLoginBtnClicked;
    }
    
    /// <summary>
    /// Stores state 1 for logged in and 0 otherwise, and identity 0 for guest and 1 for account.
    /// These are the pairs that OnOpen's auto-login check reads.
    /// </summary>
    public void SaveLoginState()
    {
        int state = 0;
        
        if (currentLoginState == ELoginStatus.ELS_LoggedIn)
        {
            state = 1;
        }
        
        int identity;
        if (isGuestLogin)
        {
            identity = 0;
        }
        else
        {
            identity = 1;
        }
                
        PlayerPrefs.SetInt(lastLoginStateKey, state);
        PlayerPrefs.SetInt(lastLoginIdentityKey, identity);
        PlayerPrefs.Save();
    }
    
    public void SaveGuestAccountEnabledState(bool state)
    {
        int iState = 0;
        if (state)
        {
            iState = 1;
        }            
        
        PlayerPrefs.SetInt(guestAccountEnableKey, iState);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// A missing key reads as 0, which counts as disabled.
    /// </summary>
    public bool GetGuestAccountEnabledState()
    {
        return (1 == PlayerPrefs.GetInt(guestAccountEnableKey)) ? true : false;
    }

    /// <summary>
    /// Writes the selectedServer of the static Instance, not necessarily of this object.
    /// </summary>
    public void SaveServerId()
    {
        PlayerPrefs.SetInt(serverSaveKey, Instance.selectedServer);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Reads the account and password strings under keys owned by the account-login panel and sends
    /// them to the lobby check.
    /// </summary>
    public void TryAutoConect()
    {
        if (isAutoLogin)
        {   
            string account = PlayerPrefs.GetString(accountLoginComp.accountSaveKey);
            string pwDecode = PlayerPrefs.GetString(accountLoginComp.passwordSaveKey);
            
            
            GameApp.GetNetManager().SendReqCheckAccount_Lobby(account, pwDecode);

            // Clearing the flag makes the attempt happen once. Reopening does not reload it,
            // because isLoadedLoginState is already true.
            isAutoLogin = false;
        }
    }

    /// <summary>
    /// Drops any existing game-server connection before reconnecting, so only one connection is
    /// opened.
    /// </summary>
    void OnLoginBtnClicked(GameObject go)
    {
        if (GameApp.GetNetManager().GetNetSocket().IsConnectGameserver())
        {
            GameApp.GetNetManager().CloseGameServer();
        }
        
        GameApp.GetNetManager().ConnectToServer();
    }
    #endregion
    #region Other Functions

    /// <summary>
    /// Needs all four panel references to be non-null, which AddReference ensures.
    /// </summary>
    void DisableAllComponent()
    {
        NGUITools.SetActive(loginComp.gameObject, false);            
        NGUITools.SetActive(registerComp.gameObject, false);            
        NGUITools.SetActive(accountLoginComp.gameObject, false);            
        NGUITools.SetActive(serverSelectComp.gameObject, false);
    }
    
    /// <summary>
    /// Only the login, register, account-login and server-select values have a panel here. Register
    /// clears its input and account-login refills its saved credentials before the panel is shown.
    /// </summary>
    public MonoBehaviour GotoWnd(ELoginWnds nextWnd)
    {
        MonoBehaviour mono = null;
        DisableAllComponent();
        
        switch (nextWnd)
        {
            case ELoginWnds.ELW_LOGIN:
                mono = loginComp;
                break;
            
            case ELoginWnds.ELW_REGISTER:
                registerComp.ClearInput();
                
                mono = registerComp;
                break;
            
            case ELoginWnds.ELW_ACCOUNT_LOGIN:
                accountLoginComp.RecoverAccountAndPassword();
                
                mono = accountLoginComp;
                break;
            
            case ELoginWnds.ELW_SERVER_SELECT:
                mono = serverSelectComp;
                break;
            
            default:
                break;
        }
        
        currentLoginWnd = nextWnd;
        
        NGUITools.SetActive(mono.gameObject, true);
        
        return mono;
    }
    #endregion
    
    #region Sample Camera Move
    
    /// <summary>
    /// Start and end differ mostly in height: the camera drops from y 180.67 to 81.36 and z goes
    /// from -311.54 to -294.
    /// </summary>
    Vector3 cameraStart = new Vector3(-132.72f, 180.67f, -311.54f);
    public Vector3 CameraStart
    {
        get
        {
            return cameraStart;
        }
    }
    
    Vector3 cameraEnd = new Vector3(-132.72f, 81.36f, -294f);
    
    /// <summary>
    /// Puts the main camera at the start, then tweens it in local space over 2.5 seconds. When the
    /// tween ends, iTween calls StartFadeInAnim on the login panel's GameObject.
    /// </summary>
    public void StartMoveCamera()
    {   
        Camera.main.transform.localPosition = cameraStart;
        
        iTween.MoveTo(Camera.main.gameObject,
                      iTween.Hash("position", cameraEnd, 
                                  "time", 2.5f, 
                                  "islocal", true, 
                                  "easetype", iTween.EaseType.easeInOutCubic, 
                                  "oncomplete", "StartFadeInAnim", 
                                  "oncompletetarget", loginComp.gameObject));
    }
    
    #endregion
    #region Guest Account Methods
    
    public static string GetGuestAccount()
    {
        return GameApp.Instance().UserID;
    }
    
    /// <summary>
    /// A new guest gets a random password, kept on this device, so it can't be worked out from the
    /// account. A guest registered before that keeps the one derived from its account.
    /// </summary>
    public static string GetGuestPassword()
    {
        // An empty or missing stored password means none has been generated yet.
        string password = PlayerPrefs.GetString(Instance.guestPasswordKey);
        if (string.IsNullOrEmpty(password))
        {
            // When the guest-enabled flag is set, the password derived from the account is
            // returned and is not stored.
            if (Instance.GetGuestAccountEnabledState())
            {
                return GeneratePasswordByAccount(GetGuestAccount(), 8);
            }
            // These 32 characters divide 256 evenly, so b % 32 picks each character with equal
            // chance. Eight bytes give an 8-character password, which is saved for later calls.
            const string chars = "0123456789abcdefghijklmnopqrstuv";
            byte[] random = new byte[8];
            System.Security.Cryptography.RandomNumberGenerator.Create().GetBytes(random);
            foreach (byte b in random)
            {
                password += chars[b % chars.Length];
            }
            PlayerPrefs.SetString(Instance.guestPasswordKey, password);
            PlayerPrefs.Save();
        }
        return password;
    }
    
    /// <summary>
    /// Builds a password of the given length by jumping between characters of the account. Each
    /// jump uses the previous character's code, the current position and the remaining length. An
    /// empty account makes the modulo divide by zero.
    /// </summary>
    public static string GeneratePasswordByAccount(string account, int length)
    {
        string pw = string.Empty;
        int len = account.Length;

        // Example with account "abc" and length 3: the start index is 2 % 3 = 2. The picks are 'c'
        // (next index (99+2+2)%3=1), then 'b' ((98+1+1)%3=1), then 'b', giving "cbb".
        int cutValue = (length - 1) % len;
        while (length-- > 0)
        {
            char c = account[cutValue];
            pw += c;
            // length has already been decremented here, so the last character uses the remaining
            // count, and the result is the same for the same account and length.
            cutValue = ((int)c + cutValue + length) % len;
        }
        return pw;
        
    }
    
    #endregion
}
