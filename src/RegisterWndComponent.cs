/*
 * Runs the account registration form in the login flow. Start hooks the submit, return and cancel
 * buttons, points the anchors and the shade's stretch at the UI camera, and makes a tap on the
 * shade return to login. Submit checks the inputs in a fixed order and stops at the first failure
 * with a tip code. Otherwise it sends the register request, including guest credentials only when
 * a guest account exists and the bind box is checked. After that, FinishRegister shows the success
 * tip, disables the guest account if it was bound, asks the server to check the new account with
 * the entered password and clears the form.
 */
using UnityEngine;

public class RegisterWndComponent : MonoBehaviour
{
	public UIInput userNameInput;
	public UIInput passwordInput;
	public UIInput passwordConfirmInput;
    public UIInput invitationCodeInput;
    public UICheckbox isBindGuestAccountCheckBox;
    public GameObject goSubmitButton;
	public GameObject goReturnButton;
    public GameObject goBindGuestAccount;

    /// <summary>
    /// Set by SetBindOption, which also shows or hides the bind option.
    /// </summary>
    private bool isHavaGuestAccount = false;
    /// <summary>
    /// Captured at submit time and read again in FinishRegister.
    /// </summary>
    private bool isChooseBindGuest = false;

	public GameObject goCancelButton;

	#region Member
	/// <summary>
	/// Set true once a register request has been sent; any reset goes through IsRegistering.
	/// </summary>
	private bool isRegistering = false;

	public bool IsRegistering
	{
		set
		{
			this.isRegistering = value;
		}
		get
		{
			return this.isRegistering;
		}
	}
	#endregion
	
	private void Start()
	{
		this.AddEventListener();
        this.AttachUICamera();
        this.SetShade();
	}

    private void OnDestroy()
    {
        this.userNameInput = null;
        this.passwordInput = null;
        this.passwordConfirmInput = null;
        this.invitationCodeInput = null;
        this.isBindGuestAccountCheckBox = null;

        this.goReturnButton = null;
        this.goSubmitButton = null;
        this.goCancelButton = null;
        this.goBindGuestAccount = null;
    }

	private void AddEventListener()
	{
		if (null != this.goSubmitButton)
		{
			UIEventListener.Get(this.goSubmitButton).onClick += this.OnSubmitButtonClicked;
		}
		if (null != this.goReturnButton)
		{
			UIEventListener.Get(this.goReturnButton).onClick += this.OnReturnButtonClicked;
		}
		if (null != this.goCancelButton)
		{
			UIEventListener.Get(this.goCancelButton).onClick += this.OnCancelButtonClicked;
		}
	}

    private void AttachUICamera()
    {
        SetUICameraForAnchor("Anchor-Center");
        SetUICameraForAnchor("Anchor-Right");
    }

    private void SetShade()
    {
        Transform trans = transform.Find("Anchor-Center/Shade");
        if (null != trans)
        {
            UIStretch stretch = trans.GetComponent<UIStretch>();
            if (null != stretch)
            {
                stretch.uiCamera = GameApp.GetUIManager().GetUICamera();
                stretch.style = UIStretch.Style.Both;
                // The shade's scale is divided by a 960x640 reference, so it stretches with the
                // screen in both directions. A scale of 960x640 gives 1,1.
                stretch.initialSize = new Vector2(trans.localScale.x / 960f, trans.localScale.y / 640f);
                stretch.relativeSize = new Vector2(trans.localScale.x / 960f, trans.localScale.y / 640f);
                // Tapping the shade does the same as the return button.
                UIEventListener.Get(trans.gameObject).onClick += this.OnReturnButtonClicked;
            }
        }
    }
    
    private bool CheckInputCompleteness()
	{
		if (string.IsNullOrEmpty(this.userNameInput.text) ||
			string.IsNullOrEmpty(this.passwordInput.text) ||
			string.IsNullOrEmpty(this.passwordConfirmInput.text))
		{
			return false;
		}
		return true;
	}

	private bool CheckUserNameLegality()
	{
		string name = this.userNameInput.text;
		// Lengths 4 to 16 pass. "abc" fails, and so does any name containing a character that is
		// not a letter or digit, such as an underscore. Char.IsLetterOrDigit also accepts
		// non-Latin letters.
		if( name.Length < 4 || name.Length > 16)
		{
			return false;
		}
		for (int i = 0; i < this.userNameInput.text.Length; i++)
		{
            if (!System.Char.IsLetterOrDigit(this.userNameInput.text[i]))
			{
				return false;
			}
		}
		return true;
	}

	private bool CheckPasswordLength()
	{
		// Only a minimum of 6 characters is enforced.
		if (this.passwordInput.text.Length < 6)
		{
			return false;
		}
		return true;
	}

	private bool CheckPasswordConfirm()
	{
		// The comparison is ordinal and case-sensitive, so "Abc123" does not match "abc123".
		if (this.passwordInput.text.Equals(this.passwordConfirmInput.text))
		{
			return true;
		}
		return false;
	}

    public void SetBindOption(bool isGuestAccountExist)
    {
        this.isHavaGuestAccount = isGuestAccountExist;
        NGUITools.SetActive(this.goBindGuestAccount, isHavaGuestAccount);
    }

    public void FinishRegister(string newUserName)
    {
        // The localized success text has "param1" replaced by the new user name.
        GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("TipsLocal", "33").Replace("param1", newUserName), string.Empty, "3");
        
        // disable guest account
        if (this.isHavaGuestAccount == true && this.isChooseBindGuest == true)
        {
            LoginWnd.Instance.SaveGuestAccountEnabledState(false);
        }

        // The password is read from the input before the form is cleared on the next line;
        // clearing first would send an empty password.
        GameApp.GetNetManager().SendReqCheckAccount_Lobby(newUserName, this.passwordInput.text);
        LoginWnd.Instance.registerComp.ClearInput();
   }

    public void ClearInput()
    {
        this.userNameInput.text = string.Empty;
        this.passwordInput.text = string.Empty;
        this.passwordConfirmInput.text = string.Empty;
        this.invitationCodeInput.text = string.Empty;       
    }

	private void OnSubmitButtonClicked(GameObject go)
    {
		if (!this.CheckInputCompleteness())
		{
			// Each failed check shows its own tip code ("20" to "24") and stops, so later checks
			// run only when earlier ones pass.
			GameApp.GetUIManager().PopTouchTipsWnd(null, "20", string.Empty, "3");
			return;
		}

		if (!this.CheckUserNameLegality())
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "22", string.Empty, "3");
			return;
		}
		
		if (!this.CheckPasswordLength())
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "23", string.Empty, "3");
			return;
		}
		
		if (!this.CheckPasswordConfirm())
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "24", string.Empty, "3");
			return;
		}

        // The checkbox is read even when the bind option is hidden; binding still also requires
        // isHavaGuestAccount.
        this.isChooseBindGuest = isBindGuestAccountCheckBox.isChecked;
        // Login operations are forbidden from here on; this class never lifts that.
        LoginWnd.Instance.loginComp.SetOperationForbidden(true);
        if (this.isHavaGuestAccount == true && this.isChooseBindGuest == true)
        {
            GameApp.GetNetManager().SendReqRegisterAccount_Lobby(this.userNameInput.text, this.passwordInput.text,
                this.invitationCodeInput.text, LoginWnd.GetGuestAccount(), LoginWnd.GetGuestPassword());
        }
        else
        {
            GameApp.GetNetManager().SendReqRegisterAccount_Lobby(this.userNameInput.text, this.passwordInput.text,
                this.invitationCodeInput.text, string.Empty, string.Empty);
        }

        this.isRegistering = true;
    }

	private void OnReturnButtonClicked(GameObject go)
	{
		LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN);
	}

	private void OnCancelButtonClicked(GameObject go)
	{
		// Cancel behaves exactly like return.
		LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN);
	}

    private void SetUICameraForAnchor(string anchorObjectName)
    {
        Transform anchorTrans = this.transform.Find(anchorObjectName);
        if (null != anchorTrans)
        {
            UIAnchor anchor = anchorTrans.GetComponent<UIAnchor>();
            if (null != anchor)
            {
                anchor.uiCamera = GameApp.GetUIManager().GetUICamera();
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
