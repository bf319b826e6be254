/*
 * Lets the player choose a guild name, icon and badge and then found the guild. The name can be
 * checked separately, which sends a duplicate-name request. The confirm button repeats the empty
 * and length checks, then opens the GuildFoundConfirm popup with the found cost and the chosen
 * symbols; the popup sends the create request itself. Update keeps the diamond count current every
 * frame.
 */
using UnityEngine;

public class GuildFoundWnd : BaseWnd
{
    private static GuildFoundWnd instance = null;
    public static GuildFoundWnd Instance
    {
        get
        {
            return instance;
        }
    }


    private ButtonGroup btnGroup;
    private UILabel lblDiamondNum;
    private GuildSymbolSelection symbolSelection;
    private UIInput inputGuildName;
    private GuildFoundConfirm confirmPopWnd;
    private GameObject goBtnCheckGuildName;

    #region WND_BASE_FUNCTION
    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        // The group has two buttons: confirm opens the popup and back closes the window.
        btnGroup.SetButton((int)eConfirmButtonId.eCB_Confirm, ButtonGroup.ButtonColor.eBC_RED, "20036", "QueDing", OnConfirmButtonClicked, 24, 1.1f, false);
        btnGroup.SetButton((int)eFunctionButtonId.eFB_Back, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1f, false);

        if (instance == null)
        {
            instance = this;
        }

        AddReference();
        AddEventListener();
        AttachUICamera();
    }

    public override void Update()
    {
        lblDiamondNum.text = GameApp.GetMainRole().DiamondNum.ToString();
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }
    #endregion

    private void AddReference()
    {
        if (null == lblDiamondNum)
        {
            lblDiamondNum = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/YuanBao/Value").GetComponent<UILabel>();
        }
        if (null == inputGuildName)
        {
            inputGuildName = WndRootGameobject.transform.Find("Anchor-Center/InputBar/InputField").GetComponent<UIInput>();
        }
        if (null == symbolSelection)
        {
            symbolSelection = WndRootGameobject.transform.Find("Anchor-Center/SymbolSelection").GetComponent<GuildSymbolSelection>();
        }
        if (null == confirmPopWnd)
        {
            confirmPopWnd = WndRootGameobject.transform.Find("Anchor-Center/GuildFoundConfirm").GetComponent<GuildFoundConfirm>();
            // Hidden right after it is first found, so the popup starts closed.
            confirmPopWnd.gameObject.SetActive(false);
        }
        if (!goBtnCheckGuildName)
        {
            goBtnCheckGuildName = WndRootGameobject.transform.Find("Anchor-Center/InputBar/ButtonCheckName").gameObject;
        }
    }

    private void AddEventListener()
    {
        UIEventListener.Get(goBtnCheckGuildName).onClick = OnCheckGuildNameButtonClicked;
    }

    private void AttachUICamera()
    {

    }

    private void OnCheckGuildNameButtonClicked(GameObject go)
    {
        // An empty or null name is rejected before any length check or request.
        if (string.IsNullOrEmpty(inputGuildName.text))
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("252", true);
            return;
        }
        int nameLength = CommonFunc.GetMixStringLength(inputGuildName.text);
        // The limit is 1.5 times the mixed length of the 10205 text, truncated. For example, a
        // measured length of 7 gives 10, so a name measuring 11 is refused.
        int maxNameLength = (int)(1.5f * CommonFunc.GetMixStringLength(GameApp.GetLocalization().GetText("UILocal", "10205")));
        if (nameLength > maxNameLength)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("327", true);
            return;
        }
        // Shows the waiting indicator before sending the duplicate-name check.
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqCheckRepeatedGuildNameMsg_GS(inputGuildName.text);
    }

    private void OnConfirmButtonClicked(GameObject go)
    {
        // Clicks are ignored while the popup is showing, so its Init does not rerun with new
        // values.
        if (!confirmPopWnd.gameObject.activeSelf)
        {
            if (string.IsNullOrEmpty(inputGuildName.text))
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("252", true);
                return;

            }
            int nameLength = CommonFunc.GetMixStringLength(inputGuildName.text);
            int maxNameLength = (int)(1.5f * CommonFunc.GetMixStringLength(GameApp.GetLocalization().GetText("UILocal", "10205")));
            if (nameLength > maxNameLength)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("327", true);
                return;
            }
            confirmPopWnd.gameObject.SetActive(true);
            // Icon and badge IDs are read from the selection lists at this moment, so later
            // changes do not reach the popup.
            confirmPopWnd.Init(DBManager.GetDBGuild().FoundGuildCost, symbolSelection.iconList.CurrentSelectedId, symbolSelection.badgeList.CurrentSelectedId, inputGuildName.text);
        }
    }

    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }
}
