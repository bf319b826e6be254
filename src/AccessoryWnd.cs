/*
 * Shows a pop-up for one accessory reward that scales in from nothing and closes when the player
 * clicks the shaded background. OnOpen adds a button group whose exit button is configured and
 * then hidden, finds the widgets, and starts the zoom; OnClose destroys that group. The caller
 * fills in the reward with InitReward, and the callback it passes runs after the window closes.
 */
using UnityEngine;

public class AccessoryWnd : BaseWnd
{
    public const string WND_NAME = "AccessoryWnd";
    static private AccessoryWnd instance = null;
    static public AccessoryWnd Instance { get { return instance; } }

    ButtonGroup btnGroup;

    GameObject goWndObj;

    ItemEquipUnit rewardItemCtrl;

    UILabel lblRewardName;

    GameObject goShade;

    System.Action onCloseAction;

    protected override void OnOpen()
    {
        // The button group is created new on each open and destroyed in OnClose, so only one copy
        // exists at a time.
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24f, 1f, false);
        // The exit button at position 4 is hidden, which leaves the shade click as the visible way
        // out.
        btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);

        if( instance == null )
            instance = this;
        AddReference();
        AddEventListener();
        AttachUICamera();

        ZoomInDisplay();
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }

    void AddReference()
    {
        // Uses Unity's bool test, so a destroyed object is also found again.
        if( !goWndObj )
            goWndObj = WndRootGameobject.transform.Find("Anchor-Center/WndObj").gameObject;
        if( !rewardItemCtrl )
            rewardItemCtrl = WndRootGameobject.transform.Find("Anchor-Center/WndObj/Reward/RewardItem").GetComponent<ItemEquipUnit>();
        if( !lblRewardName )
            lblRewardName = WndRootGameobject.transform.Find("Anchor-Center/WndObj/Reward/Name").GetComponent<UILabel>();
        if( !goShade )
            goShade = WndRootGameobject.transform.Find("Anchor-Center/Shade").gameObject;
    }

    void AddEventListener()
    {
        // Assignment rather than +=, so reopening the window does not stack handlers.
        if( goShade )
            UIEventListener.Get(goShade).onClick = OnExitButtonClicked;
    }

    void AttachUICamera()
    {

    }

    void ZoomInDisplay()
    {
        if( goWndObj )
        {
            // Starts at zero scale and eases up to full size over 0.3 seconds.
            goWndObj.transform.localScale = Vector3.zero;
            TweenScale tween = TweenScale.Begin(goWndObj, 0.3f, Vector3.one);
            tween.method = UITweener.Method.EaseIn;
        }
    }

    public void InitReward( OrnamentProperty newEquip, System.Action onCloseCallBack  )
    {
        onCloseAction = onCloseCallBack;
        // Must be called after OnOpen, since rewardItemCtrl and lblRewardName are only found
        // there.
        rewardItemCtrl.SetShiPin(newEquip, 1);
        lblRewardName.text = GameApp.GetLocalization().GetText("UILocal", (int)newEquip.DBData().LocalID);
    }

    void OnExitButtonClicked(GameObject go)
    {
        // The window closes first and the caller's callback runs after it, only if a callback was
        // given.
        CloseWndOnlyForDelay();
        if( onCloseAction != null )
            onCloseAction();
    }
}
