/*
 * Shows a three-button bar (top-left, top-right, bottom-middle) for a character-info screen and
 * decides where the player goes back to. OnOpen builds the bar, and OnClose destroys it. Callers
 * pass click handlers through the setter methods, then call SwitchMode. SwitchMode gives each
 * button its icon, text and handler, depending on whether the character is the player's own and,
 * if not, whether it is a friend. Update then reapplies the top-left button's state every frame
 * from the shared UICharInfo singleton and from SocialWnd. The return handler reactivates an
 * earlier window, then closes this one at once or through the UI manager's delayed close.
 */
using UnityEngine;


public class CharInfoWnd : BaseWnd
{
    /// <summary>
    /// Created on the first InitBtns and set back to null by ReleaseBtns, so each open after a
    /// close gets a fresh child object.
    /// </summary>
    ButtonGroup btnGroup;

    /// <summary>
    /// The setters only store these handlers. A button receives a handler's value only when
    /// SwitchMode runs, so a handler set after SwitchMode reaches the button only on the next
    /// SwitchMode call.
    /// </summary>
    UIEventListener.VoidDelegate mSecretChatCallback;
    UIEventListener.VoidDelegate mAddFriendCallback;
    UIEventListener.VoidDelegate mFightWithFriendCallback;
    UIEventListener.VoidDelegate mContestCallback;
    UIEventListener.VoidDelegate mChatCallback;
    UIEventListener.VoidDelegate mEditVoiceCallback;
    UIEventListener.VoidDelegate mEditGreetCallback;
    UIEventListener.VoidDelegate mChangeNameCallback;

    /// <summary>
    /// Destroyed and cleared by SwitchMode when it shows another player's character with
    /// bInitPlayerInfo false.
    /// </summary>
    PlayerInfoControl playerInfoWnd;

    bool mbAddFriendPressed;
    /// <summary>
    /// Holds the value passed to the last SwitchMode call; Update reads it to decide whether the
    /// top-left button is shown.
    /// </summary>
    bool isFriend;

    public CharInfoWnd()
    {
    }

    protected override void OnOpen()
    {
        // Buttons must exist before UICharInfo initialises and before any SwitchMode call, because
        // SwitchMode dereferences btnGroup without a null check.
        InitBtns();

        if (UICharInfo.Instance != null)
        {
            UICharInfo.Instance.OpenInit(true);
        }
    }

    protected override void OnClose()
    {
        // Destroys the bar before the base close runs; nulling the field makes the next InitBtns
        // add a new bar.
        ReleaseBtns();
        base.OnClose();
    }

    void InitBtns()
    {
        // The null check stops a second bar from being added when the window reopens without a
        // release in between.
        if (null == btnGroup)
        {
            GameObject btnGroupObj = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab());
            btnGroup = btnGroupObj.GetComponent<ButtonGroup>();
        }

        btnGroup.SetDraggable(false);

        // These are starting looks only; SwitchMode replaces each button's icon, text and click
        // handler.
        btnGroup.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT,
                            ButtonGroup.ButtonColor.eBC_YELLOW,
                            "0",
                            "SheJiao",
                            null,
                            24f,
                            1f,
                            false);

        btnGroup.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT,
                            ButtonGroup.ButtonColor.eBC_YELLOW,
                            "0",
                            "SheJiao",
                            null,
                            24f,
                            1f,
                            false);

        btnGroup.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_BLMID,
                            ButtonGroup.ButtonColor.eBC_GRAY,
                            "8",
                            "SheJiao",
                            null,
                            24f,
                            1f,
                            false);

        btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetClickedSound("0");
        btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetClickedSound("0");
        btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_BLMID).SetClickedSound("0");
    }

    void ReleaseBtns()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }

    /// <summary>
    /// Sets up all three buttons for one of three cases: the player's own character, another player
    /// who is a friend, or another player who is not a friend. Example: SwitchMode(false, true,
    /// true) wires top-left to the fight-with-friend handler and top-right to the secret-chat
    /// handler, and keeps playerInfoWnd.
    /// </summary>
    public void SwitchMode(bool bSelfChar, bool isFriend, bool bInitPlayerInfo)
    {
        if (UICharInfo.Instance != null)
        {
            // The shared flag is written here so that Update, which reads it every frame, follows
            // the new mode.
            UICharInfo.Instance.mbIsSelfChar = bSelfChar;
        }

        this.isFriend = isFriend;

        // For the own character, the top-left button takes the change-name handler and the
        // top-right button takes the edit-greeting handler.
        if (bSelfChar)
        {
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetButtonIcon("GaiMing");
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetButtonText("20");
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetClickedEventListener(mChangeNameCallback);

            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetButtonIcon("BianJiWenHouYu");
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetButtonText("16");
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetClickedEventListener(mEditGreetCallback);

            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_BLMID).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_BLMID).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_BLMID).SetButtonIcon("FanHui");
        }
        else
        {
            // Only the top-left handler depends on friendship; the top-right button always opens
            // secret chat for other players.
            if (isFriend)
            {
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetButtonIcon("TiaoZhan");
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetButtonText("40");
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetClickedEventListener(mFightWithFriendCallback);
            }
            else
            {
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetButtonIcon("TianJiaHaoYou");
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetButtonText("31");
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetClickedEventListener(mAddFriendCallback);
            }

            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetButtonIcon("SiLiao");
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetButtonText("32");
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPRIGHT).SetClickedEventListener(mSecretChatCallback);

            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_BLMID).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_BLMID).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
            btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_BLMID).SetButtonIcon("FanHui");

            // The player-info object is dropped only for other players and only when the caller
            // does not ask to keep it.
            if (!bInitPlayerInfo && playerInfoWnd != null)
            {
                GameObject.Destroy(playerInfoWnd);
                playerInfoWnd = null;
            }
        }
        // The return handler is wired after both branches, so the bottom-middle button returns in
        // every mode.
        btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_BLMID).SetClickedEventListener(OnReturnBtnClicked);

    }
    /// <summary>
    /// Overrides each frame the top-left state that SwitchMode set. Another player who is a friend:
    /// shown only while SocialWnd is open. Another player who is not a friend: disabled once
    /// UICharInfo records that add-friend was pressed. Own character: the last check always wins
    /// and hides the button. Nothing changes while UICharInfo.Instance is null.
    /// </summary>
    public override void Update()
    {
        if (UICharInfo.Instance != null)
        {
            if (!UICharInfo.Instance.mbIsSelfChar && isFriend)
            {
                if (SocialWnd.Instance == null || SocialWnd.Instance.IsClose())
                {
                    btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                }
                else
                {
                    btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                }
            }
            else
            {
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetState(UICharInfo.Instance.mbAddFriendPressed ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            // Runs after the branch above, so for the own character it replaces whatever state
            // that branch set.
            if (UICharInfo.Instance.mbIsSelfChar)
            {
                btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_TOPLEFT).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            }
        }
    }

    /// <summary>
    /// Restores the window the player came from, then closes this one. An opener name takes
    /// priority. Otherwise an open ExploreWnd is reactivated. The close path depends on MenuWnd,
    /// PushMapWnd and HUDWnd.
    /// </summary>
    void OnReturnBtnClicked(GameObject go)
    {
        if(!string.IsNullOrEmpty(OpenerWndName))
        {
            // With an opener, a delayed close is requested here, and the MenuWnd checks below
            // still run and may close again.
            _SetWndActive(OpenerWndName);
            GameApp.GetUIManager().CloseWndOnlyForDelay("CharInfoWnd");
        }
        else
        {
            // The cast result is used without a null check, so ExploreWnd must be registered with
            // the UI manager as an ExploreWnd.
            ExploreWnd exploreWnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
            if (exploreWnd.IsOpen())
            {
                exploreWnd.SetActive(true);
            }
        }
        // With MenuWnd closed, this window uses the delayed close when PushMapWnd or HUDWnd is
        // open but inactive in the hierarchy. Otherwise it closes immediately. Example: HUDWnd
        // open and hidden, PushMapWnd closed, so the delayed close is used.
        if (!GameApp.GetUIManager().GetWnd("MenuWnd").IsOpen())
        {
            if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() &&
                !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
            {
                GameApp.GetUIManager().CloseWndOnlyForDelay("CharInfoWnd");
            }
            else
            {
                if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() &&
                    !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
                {
                    GameApp.GetUIManager().CloseWndOnlyForDelay("CharInfoWnd");
                }
                else
                {
                    CloseWnd();
                }
            }
        }
        else
        {
            if (GameApp.GetUIManager().GetWnd("MenuWnd").IsOpen())
            {
                // MenuWnd is made active again before this window closes, so the menu is what
                // stays on screen.
                GameApp.GetUIManager().GetWnd("MenuWnd").SetActive(true);
                CloseWnd();
            }
        }
    }
    /// <summary>
    /// Picks the window to bring back, in this order: the opener, then sLastOpenWndName, then
    /// HUDWnd as the final fallback.
    /// </summary>
    private void _OpenWin()
    {
        Debuger.Log("_OpenWin:" + OpenerWndName + "," +sLastOpenWndName);
        if(!string.IsNullOrEmpty(OpenerWndName))
        {
            _SetWndActive(OpenerWndName);
        }
        else if(!string.IsNullOrEmpty(sLastOpenWndName))
        {
            _SetWndActive(sLastOpenWndName);
        }
        else
        {
            _SetWndActive("HUDWnd");
        }
    }

    /// <summary>
    /// Reactivates the named window if it is already open; otherwise opens it on eUILayer.MaxLayer.
    /// A null or empty name does nothing.
    /// </summary>
    private void _SetWndActive(string winName)
    {
        if (!string.IsNullOrEmpty(winName))
        {
            if (GameApp.GetUIManager().GetWnd(winName).IsOpen())
            {
                GameApp.GetUIManager().GetWnd(winName).SetActive(true);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd(winName, true, true, eUILayer.MaxLayer);
            }
        }
    }

    /// <summary>
    /// The setters below only store handlers; SwitchMode decides which of them reach a button.
    /// </summary>
    public void SetSecretChatCallback(UIEventListener.VoidDelegate callback)
    {
        mSecretChatCallback = callback;
    }
    public void SetAddFriendCallback(UIEventListener.VoidDelegate callback)
    {
        mAddFriendCallback = callback;
    }
    public void SetFightWithFriendCallback(UIEventListener.VoidDelegate callback)
    {
        mFightWithFriendCallback = callback;
    }
    public void SetContestCallback(UIEventListener.VoidDelegate callback)
    {
        mContestCallback = callback;
    }
    public void SetChatCallback(UIEventListener.VoidDelegate callback)
    {
        mChatCallback = callback;
    }
    public void SetEditVoiceCallback(UIEventListener.VoidDelegate callback)
    {
        mEditVoiceCallback = callback;
    }
    public void SetEditGreetCallback(UIEventListener.VoidDelegate callback)
    {
        mEditGreetCallback = callback;
    }
    /// <summary>
    /// Despite its name, this is a setter: it stores the handler that SwitchMode gives the top-left
    /// button in own-character mode.
    /// </summary>
    public void ChangeNameCallback(UIEventListener.VoidDelegate callback)
    {
        mChangeNameCallback = callback;
    }
}
