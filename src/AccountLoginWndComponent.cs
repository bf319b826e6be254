/*
 * Runs the account-and-password login dialog. Start wires the submit, return and cancel buttons
 * and the background shade, points the anchors and shade at the shared UI camera, and then refills
 * the fields from PlayerPrefs. Submitting checks both fields, marks the login as non-guest, blocks
 * the main login screen and sends the account check to the lobby. RememberAccountAndPassword and
 * RecoverAccountAndPassword share three PlayerPrefs keys, so renaming a key loses values saved
 * under the old name.
 */
using UnityEngine;
using System.Net.Mail;

public class AccountLoginWndComponent : MonoBehaviour
{
    public UIInput userNameInput;
    public UIInput passwordInput;
    public UICheckbox isRememberPassword;
    public GameObject goSubmitButton;
    public GameObject goReturnButton;
    public GameObject goCancelButton;

    /// <summary>
    /// These keys are the only link between saving and restoring. The account and password keys are
    /// public, so the Inspector can override them per instance.
    /// </summary>
    private string rememberPasswordOptionKey = "lastRememberPasswordOption";
    public string accountSaveKey = "lastLoginAccount";
    public string passwordSaveKey = "lastLoginPassword";

    void Start()
    {
        AddEventListener();
        AttachUICamera();
        SetShade();
        RecoverAccountAndPassword();
    }

    void OnDestroy()
    {
        userNameInput = null;
        passwordInput = null;
        isRememberPassword = null;
        goSubmitButton = null;
        goReturnButton = null;
        goCancelButton = null;
    }

    void AddEventListener()
    {
        if (null != goSubmitButton)
        {
            UIEventListener.Get(goSubmitButton).onClick += OnSubmitButtonClicked;
        }
        
        if (null != goReturnButton)
        {
            UIEventListener.Get(goReturnButton).onClick += OnReturnButtonClicked;
        }
        
        if (null != goCancelButton)
        {
            UIEventListener.Get(goCancelButton).onClick += OnCancelButtonClicked;
        }        
    }

    void AttachUICamera()
    {   
        SetUICameraForAnchor("Anchor-Center");
        SetUICameraForAnchor("Anchor-Right");
    }

    void SetShade()
    {
        Transform shade = transform.Find("Anchor-Center/Shade");

        if (null != shade)
        {
            UIStretch uiStretch = shade.GetComponent<UIStretch>();
            if (null != uiStretch)
            {
                uiStretch.uiCamera = GameApp.GetUIManager().GetUICamera();
                uiStretch.style = UIStretch.Style.Both;
                // Each scale axis is divided by 960 and 640. For example, a shade with localScale
                // 1920 by 640 gives (2, 1), used as both the initial and the relative stretch
                // size.
                uiStretch.initialSize = new Vector2(shade.localScale.x / 960, shade.localScale.y / 640);
                uiStretch.relativeSize = new Vector2(shade.localScale.x / 960, shade.localScale.y / 640);

                // Clicking the shade behind the dialog does the same as the return button.
                UIEventListener.Get(shade.gameObject).onClick += OnReturnButtonClicked;
            }
        }
    }
    
    bool CheckInputCompleteness()
    {
        if (string.IsNullOrEmpty(userNameInput.text) || string.IsNullOrEmpty(passwordInput.text))
        {
            return false;
        }
        
        return true;
    }
    
    public void RememberAccountAndPassword()
    {
        // The checkbox option is written only while the account-login window is current. The
        // account and password are written on every call, and they come from the network manager
        // rather than from the input fields.
        if (LoginWnd.Instance.currentLoginWnd == LoginWnd.ELoginWnds.ELW_ACCOUNT_LOGIN)
        {
            PlayerPrefs.SetInt(rememberPasswordOptionKey, isRememberPassword.isChecked ? 1 : 0);
        }

        PlayerPrefs.SetString(accountSaveKey, GameApp.GetNetManager().m_UserName);
        PlayerPrefs.SetString(passwordSaveKey, GameApp.GetNetManager().m_PassWord);
        PlayerPrefs.Save();
    }

    public void RecoverAccountAndPassword()
    {
        if (PlayerPrefs.HasKey(rememberPasswordOptionKey))
        {
            // Restores the checkbox before the branch below, because that branch reads isChecked.
            // Without a saved option the checkbox keeps its Inspector state.
            isRememberPassword.isChecked = (PlayerPrefs.GetInt(rememberPasswordOptionKey)) == 1 ? true : false;
        }
        
        userNameInput.text = PlayerPrefs.GetString(accountSaveKey);
        
        if (isRememberPassword.isChecked)
        {
            passwordInput.text = PlayerPrefs.GetString(passwordSaveKey);
        }
        else
        {
            passwordInput.text = string.Empty;
        }
    }

    /// <summary>
    /// Relies on GotoWnd returning a LoginWndComponent for ELW_LOGIN, then refreshes its welcome
    /// text for the selected server.
    /// </summary>
    void OnReturnButtonClicked(GameObject go)
    {
        (LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN) as LoginWndComponent)
            .SetWelcomeInfo(LoginWnd.Instance.selectedServer);
    }

    void OnSubmitButtonClicked(GameObject go)
    {        
        if (!CheckInputCompleteness())
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "20", string.Empty, "3");
            return;
        }
        
        LoginWnd.Instance.IsGuestLogin = false;
        // Blocks input on the main login screen through its waiting window before the request goes
        // out.
        LoginWnd.Instance.loginComp.SetOperationForbidden(true);
        GameApp.GetNetManager().SendReqCheckAccount_Lobby(userNameInput.text, passwordInput.text);
    }
    
    void OnCancelButtonClicked(GameObject go)
    {
        LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN);
    }
    
    void SetUICameraForAnchor(string anchorObjectName)
    {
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

        if (null != label)
        {
            label.text = content;
        }
    }
}
