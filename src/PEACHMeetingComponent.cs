/*
 * A Unity panel that wires a start button to a network request and mirrors state from the
 * `RoleApRecoverData` singleton on screen. `Init` must run first, because `Update` and
 * `SetVisible` use the button and labels it looks up. `SetVisible` subscribes to the singleton's
 * events and fills in the time and description text. Each frame, `Update` sets the button's look
 * and clickability and rewrites both status labels. A click opens a waiting window and sends the
 * request; the success and error handlers close that window and show a localized message.
 */
using UnityEngine;



public class PEACHMeetingComponent : MonoBehaviour {
    /// <summary>
    /// Only ever 0 or 1, because `SetVisible` changes it at just those values, so showing the panel
    /// twice never subscribes the handlers twice.
    /// </summary>
    private int _regCount = 0;
    private GameObject _button;
    private UISprite _buttonSprite;
    private UILabel _timeLLabel;
    private UILabel _timeRLabel;
    private UILabel _statusLLabel;
    private UILabel _statusRLabel;
    private UILabel _descLabel;
    private UILabel _GrowUpLabel;

    private float _deltaTime = 0;
    private UITexture _peach;

    /// <summary>
    /// The button lookup has to come before `_SetButtonStatus`, which reads `_button` to find its
    /// Background child and collider.
    /// </summary>
    public void Init() {
        _button = (GameObject)transform.Find("StartButton").gameObject;
        UIEventListener.Get(_button).onClick = _Request;
        _SetButtonStatus();

        _timeLLabel = transform.Find("Anchor-Center/TipLeft/TimeLLabel").GetComponent<UILabel>();
        _timeRLabel = transform.Find("Anchor-Center/TipRight/TimeRLabel").GetComponent<UILabel>();
        _statusLLabel = transform.Find("Anchor-Center/TipLeft/StatusLabel").GetComponent<UILabel>();
        _statusRLabel= transform.Find("Anchor-Center/TipRight/StatusLabel").GetComponent<UILabel>();

        _descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
        _peach = transform.Find("Anchor-Center/Peach").GetComponent<UITexture>();

        _SetPeach();
    }

    /// <summary>
    /// Pair every call with `RemoveDelegate`; `SetVisible` keeps the two balanced through
    /// `_regCount`.
    /// </summary>
    public void RegDelegate() {

        RoleApRecoverData.Instance().OnStatusChanged += _OnStatusChanged;
        RoleApRecoverData.Instance().OnChanged += _OnCallBack;
        RoleApRecoverData.Instance().OnError += _OnError;
    }

    public void RemoveDelegate() {
        RoleApRecoverData.Instance().OnStatusChanged -= _OnStatusChanged;
        RoleApRecoverData.Instance().OnChanged -= _OnCallBack;
        RoleApRecoverData.Instance().OnError -= _OnError;
    }

    /// <summary>
    /// Reads the enable flag back from the singleton rather than from the event argument.
    /// </summary>
    private void _OnStatusChanged(byte time) {
        bool isEnable = RoleApRecoverData.Instance().GetIsEnable();
        _SetButtonStatus(isEnable);

        byte status = RoleApRecoverData.Instance().GetStatus(time);
    }

    /// <summary>
    /// Closes the waiting window that `_Request` opened before showing a message; with the current
    /// switch, every error code ends with the same localized text.
    /// </summary>
    private void _OnError(uint errorCode) {
        _CloseWaitingWnd();

        string content = GameApp.GetLocalization().GetText("UILocal", "50509");

        switch (errorCode) {
            
        case (uint)ERROR_CODE.USER_ERROR_AP_ALREADY_MAX:
            content = GameApp.GetLocalization().GetText("UILocal", "50509");
            break;
        default:

            break;
        }

        GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
    }

    /// <summary>
    /// The notice is shown only when `TryGetData` succeeds; for example, a recovered ap of 30 is
    /// put into the template's first placeholder.
    /// </summary>
    private void _OnCallBack(uint data) {
        _CloseWaitingWnd();

        string content = GameApp.GetLocalization().GetText("UILocal", "50174");
        TApRecover apData;
        apData = new TApRecover();
        uint recoveredAp = 0;
        if (DBAPRecoverData.Instance().TryGetData(ref apData)) {
            recoveredAp = apData.ap;
            content = string.Format(content, recoveredAp);

            GameApp.GetUIManager().PopNotifyMessageWnd(content, true,null);
        }
    }

    private void _SetTime() { 

        string text = GameApp.GetLocalization().GetText("UILocal", "50169");



    }

    /// <summary>
    /// Recomputing every frame keeps the button in step with the singleton and advances the dot
    /// animation in `_getText`.
    /// </summary>
    private void Update() {

        _deltaTime += Time.deltaTime;

        _SetButtonStatus(_IsEnable());

        _deltaTime = 0.0f;
        _SetLabel(_statusLLabel, _getText(0));
        _SetLabel(_statusRLabel, _getText(1));

    }

    private void _SetLabel(UILabel label, string text) {
        if (label != null) {
            label.text = text;
        }
    }

    private void _SetButtonStatus() {
        _SetButtonStatus(_IsEnable());
    }

    /// <summary>
    /// Status 0 and status 2 each get a fixed text; any other value gets animated dots. Whole
    /// seconds mod 4 set the dot count, so `Time.time` 6.7 gives 6 % 4 = 2, that is "..", cycling
    /// through 0 to 3 dots once per second.
    /// </summary>
    private string _getText(int index) {
        string statusText = string.Empty;

        byte status = RoleApRecoverData.Instance().GetStatus((byte)index);

        if (status == 0) {
            statusText = GameApp.GetLocalization().GetText("UILocal", "50175");
            
        }else if(status == 2){
            statusText = GameApp.GetLocalization().GetText("UILocal", "50521");
        } else {
            int dotCount = (int)Time.time;
            dotCount = dotCount % 4;
            statusText = GameApp.GetLocalization().GetText("UILocal", "50176");

            statusText = string.Format(statusText, _getTailString(dotCount));
        }

        string debugText = statusText + "," + GlobalSetting.UServerTime + "," + GlobalSetting.UDayStart;
        return statusText;
    }

    /// <summary>
    /// Returns an empty string for a count of 0 or less.
    /// </summary>
    private string _getTailString(int count) {
        string dots = string.Empty;

        for (int i = 0; i < count; ++i) {
            dots = dots + ".";
        }

        return dots;
    }

    /// <summary>
    /// A disabled `BoxCollider` stops NGUI from delivering clicks to the button, so clickability
    /// follows the sprite swap.
    /// </summary>
    private void _SetButtonStatus(bool status) {
        GameObject go = _button.transform.Find("Background").gameObject;

        UISprite sprite = go.GetComponent<UISprite>();

        if (status) {
            sprite.spriteName = "LanSeAnNiu1";
        } else {
            sprite.spriteName = "quseanniu";
        }

        BoxCollider box = _button.GetComponent<BoxCollider>();
        box.enabled = status;
    }

    /// <summary>
    /// Both overloads pass the query for this activity type to the activity manager; the ref form
    /// lets the manager write the index back.
    /// </summary>
    private bool _IsTimeEnable(ref int index) {
        bool isEnable = DBActivitiesManager.Instance().IsTimeEnable(ActivitiesWnd.ActivitiesWndStatus.eAWS_PEACH_MEETING, ref index);

        return isEnable;
    }

    private bool _IsTimeEnable(int index) {
        bool isEnable = DBActivitiesManager.Instance().IsTimeEnable(ActivitiesWnd.ActivitiesWndStatus.eAWS_PEACH_MEETING, index);

        return isEnable;
    }

    /// <summary>
    /// A `DoTime` of 0 means nothing is recorded. Otherwise both ends of the window count: a window
    /// of 43200 to 46800 with `DoTime` 45000 returns true.
    /// </summary>
    private bool _IsGot(int index) {
        uint doTime = RoleApRecoverData.Instance().DoTime;
        if (doTime == 0) {
            return false;
        }

        DBActivitiesBaseData.ActInfo baseInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_PEACH_MEETING);

        uint timeFrom = 0, timeTo = 0;

        if (DBActivitiesManager.Instance().GetTimeFromAndTo(baseInfo.actDuration[index], ref timeFrom, ref timeTo)) {
            return (timeFrom <= doTime && doTime <= timeTo);
        }

        return false;
    }

    private bool _IsEnable() {
        bool isEnable = RoleApRecoverData.Instance().GetIsEnable();
        return isEnable;
    }

    /// <summary>
    /// Needs at least two entries in `actDuration`; entry 0 fills the left label and entry 1 the
    /// right one, in the form "12:00-13:30".
    /// </summary>
    private void _SetText() {
        DBActivitiesBaseData.ActInfo baseInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_PEACH_MEETING);
        DBActivitiesBaseData.ActInfo grow_up = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_GrowUp);

        _timeLLabel.text = baseInfo.actDuration[0].timeFrom.ToString("H:mm") + "-" + baseInfo.actDuration[0].timeTo.ToString("H:mm");
        _timeRLabel.text = baseInfo.actDuration[1].timeFrom.ToString("H:mm") + "-" + baseInfo.actDuration[1].timeTo.ToString("H:mm");

        _descLabel.text = baseInfo.actDesc;
    }

    /// <summary>
    /// Closes only an open window, so the success and error handlers can both call this safely.
    /// </summary>
    private void _CloseWaitingWnd() {
        WaitingWnd w = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (w.IsOpen()) {
            w.CloseWnd();
        }
    }

    /// <summary>
    /// The waiting-window check means a second click during a pending request sends nothing more;
    /// the window closes in `_OnCallBack` or `_OnError`. When the button is disabled, the message
    /// depends only on whether the right slot's status is 2.
    /// </summary>
    private void _Request(GameObject go) {
        if (_IsEnable()) {
            if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen()) {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
                GameApp.GetNetManager().ReqDoActApRecover();
            }
        } else {
            byte left = RoleApRecoverData.Instance().GetStatus(0);
            byte right = RoleApRecoverData.Instance().GetStatus(1);

            if (right == 2) {
                string ss = GameApp.GetLocalization().GetText("UILocal", "50183");
                GameApp.GetUIManager().PopNotifyMessageWnd(ss, true, null);
                
            } else {
                string s = GameApp.GetLocalization().GetText("UILocal", "50182");
                GameApp.GetUIManager().PopNotifyMessageWnd(s, true, null);
            }

            return;
        }
    }

    /// <summary>
    /// Handlers are registered on the first show and removed on the next hide; the labels are
    /// refreshed on every show, so schedule changes appear.
    /// </summary>
    public void SetVisible(bool isVisible) {
        if (isVisible && _regCount == 0) {
            RegDelegate();
            _regCount++;
        } else if(!isVisible && _regCount == 1) { 
            RemoveDelegate();
            _regCount--;
        }



        if (isVisible) {
            _SetText();
        }
    }

    /// <summary>
    /// If the resource is missing or is not a `Texture2D`, the texture already set on the peach
    /// stays.
    /// </summary>
    private void _SetPeach() {
        Texture2D texture2D = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Activities/taozi") as Texture2D;

        if (texture2D != null) { 
            _peach.mainTexture = texture2D;
        }
    }
}
