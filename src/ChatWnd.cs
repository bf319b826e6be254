/*
 * Runs the chat window on top of BaseWnd and keeps per-channel message histories in a ChatlManager
 * that lives as long as the window object. Incoming messages enter through AddChat, which maps the
 * server channel byte to a client channel and formats the line with NGUI color tags and a player
 * link. It stores the line both in its own channel and in ALL, and redraws if the window is
 * visible. OnOpen finds the child objects, builds the tabs through ChatViewComponent and shows the
 * current channel as HTML. ConfirmLinkWin takes the name$ID text carried by player links and opens
 * a confirm panel whose buttons chat with, invite, inspect or fight that player. The static
 * TargetName lets other code open the window straight into a secret chat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatWnd : BaseWnd {    
    public delegate void QuitChatWndDelegate();
    /// <summary>
    /// Created once with the window object, so channel histories outlive each open and close, and
    /// AddChat can fill it while the window is closed.
    /// </summary>
    private ChatlManager _chat = new ChatlManager();

    private ChatViewComponent _ChatComponent;

    private GameObject _ChatConfirm;
    private GameObject _ChatTabObj;

    private UILabel _chatContentLabel;
    private GameObject _chatContentObjl;

    private UILabel _chatInputTargetLabel;
    private UILabel _chatInputLabel;

    /// <summary>
    /// Input text copied out in OnClose and put back by _UpdateWinData on the next open.
    /// </summary>
    private string _saveInputContent = string.Empty;
    /// <summary>
    /// Last text the send button read, kept so RecoverUnsentMsg can restore it after the input was
    /// cleared.
    /// </summary>
    private string _savedUnsentMsg = string.Empty;

    /// <summary>
    /// Guards _InitChannel so the channel table is built only once.
    /// </summary>
    private bool _IsInitChannel;

    /// <summary>
    /// True while the link confirm panel is shown; _AddEventListener uses it to decide which
    /// buttons get handlers.
    /// </summary>
    private bool _IsChatConfirmOpen;
    private ChatChannel _currChannel;

    /// <summary>
    /// Name and ID of the player picked in a chat link. ConfirmLinkWin fills them and the confirm
    /// panel buttons read them.
    /// </summary>
    private string _targetName = string.Empty;
    /// <summary>
    /// When non-empty, _UpdateWinData switches to SECRET and _SecretChat then empties it, so each
    /// request applies only once.
    /// </summary>
    public static string TargetName = string.Empty;

    private GameObject _htmlLinkLineObj;

    public ChatlManager ChatManager {
        get {
            return _chat;
        }
    }

    public static uint ShowFriendInfoID;
    public static bool LastFightOnChatIsSelfWin = false;

    private QuitChatWndDelegate _onChatWndQuit;
    private uint _targetID;

    /// <summary>
    /// Counts secret messages received while the window is closed or another tab is showing.
    /// Showing the secret tab through _UpdateWinData or SetChannel resets it.
    /// </summary>
    private int unreadSecretMsgCount = 0;
    private string unreadSecretMsgFrom = string.Empty;
    #region 窗口的打开和关闭

    /// <summary>
    /// Order matters. _AddReference must find the child objects before they are used. The tab
    /// template must reach the component before _InitWinChannel, since AddChannel does nothing
    /// without it. Each open starts on ALL unless TargetName forces SECRET.
    /// </summary>
    protected override void OnOpen() {
        _currChannel = ChatChannel.ALL;

        _InitChannel();
        _AddReference();

        _htmlLinkLineObj.SetActive(false);
        _SetLinkWinDisplay();

        _ChatComponent.SetChatTabObj(_ChatTabObj);

        _InitWinChannel();
       
        _UpdateWinData();
    }

    private void _UpdateWinData() {
        // A pending TargetName overrides any channel set before this call, including one passed to
        // SetChannel.
        if (string.IsNullOrEmpty(TargetName) == false) {
            _currChannel = ChatChannel.SECRET;
            ClearUnreadSecretMsgCount();
        }

        _ChatComponent.SetCurrTab(_currChannel);

        // Must follow the channel choice above, since it acts only on SECRET.
        _SecretChat();

        _UpdateChatRecord();

        if (_chatInputLabel != null) {
            _chatInputLabel.text = _saveInputContent;
        }
    }

    /// <summary>
    /// The records in _chat are kept; only the component and label references are dropped. The
    /// close callback runs once and is then cleared.
    /// </summary>
    protected override void OnClose() {
        if (_chatInputLabel != null) {
            _saveInputContent = _chatInputLabel.text;
        }

        // Puts the content panel back at its stored position and clip range.
        _ChatComponent.boxColliderPosUpdate.InitPanel();

        _ChatComponent = null;
        _chatInputLabel = null;
        _chatContentLabel = null;
        _chatInputTargetLabel = null;
        if (_onChatWndQuit != null) {
            _onChatWndQuit();
            _onChatWndQuit = null;
        }

        // Lets an open player info panel show the latest world message now that chat is hidden.
        TryShowLastWorldMsg();
    }
    #endregion

    #region 聊天频道初始化

    /// <summary>
    /// Also called from AddChat and _AddChat, so the channels exist even for messages that arrive
    /// before the window was ever opened. ALL keeps up to 100 records and the other channels 30.
    /// The color strings are NGUI hex colors used when formatting lines.
    /// </summary>
    private void _InitChannel() {
        if (_IsInitChannel) {
            return;
        }
        _IsInitChannel = true;

        _chat.Add(ChatChannel.ALL, 100, GameApp.GetLocalization().GetText("UILocal", "40113"), "FFFFFF");
        _chat.Add(ChatChannel.WORLD, 30, GameApp.GetLocalization().GetText("UILocal", "40114"), "FFFFFF");
        _chat.Add(ChatChannel.GUILD, 30, GameApp.GetLocalization().GetText("UILocal", "40115"), "FFFFFF");
        _chat.Add(ChatChannel.SECRET, 30, GameApp.GetLocalization().GetText("UILocal", "40116"), "00FF00");
        _chat.Add(ChatChannel.SYSTEM, 30, GameApp.GetLocalization().GetText("UILocal", "40118"), "FF0000");
    }

    /// <summary>
    /// Only four tabs are built; SYSTEM has a record list but no tab, so its messages are seen
    /// through ALL. The click handlers are found by the Channel&lt;number&gt; names that AddChannel
    /// gives, so the tab root must be MainView/Tabs. If a tab is missing, Find returns null and the
    /// lookup throws.
    /// </summary>
    private void _InitWinChannel() {
        _ChatComponent.ClearAllTab();
        _ChatComponent.AddChannel(ChatChannel.ALL, _chat.GetChannel(ChatChannel.ALL).Label);
        _ChatComponent.AddChannel(ChatChannel.WORLD, _chat.GetChannel(ChatChannel.WORLD).Label);
        _ChatComponent.AddChannel(ChatChannel.GUILD, _chat.GetChannel(ChatChannel.GUILD).Label);
        _ChatComponent.AddChannel(ChatChannel.SECRET, _chat.GetChannel(ChatChannel.SECRET).Label);

        UIEventListener.Get(this.WndRootGameobject.transform.Find("MainView/Tabs/Channel" + (int)ChatChannel.ALL).gameObject).onClick = _OnChatChannelBtnClicked;
        UIEventListener.Get(this.WndRootGameobject.transform.Find("MainView/Tabs/Channel" + (int)ChatChannel.WORLD).gameObject).onClick = _OnChatChannelBtnClicked;
        UIEventListener.Get(this.WndRootGameobject.transform.Find("MainView/Tabs/Channel" + (int)ChatChannel.GUILD).gameObject).onClick = _OnChatChannelBtnClicked;
        UIEventListener.Get(this.WndRootGameobject.transform.Find("MainView/Tabs/Channel" + (int)ChatChannel.SECRET).gameObject).onClick = _OnChatChannelBtnClicked;     
    }
    #endregion

    /// <summary>
    /// The content label serves only as a sign that the window's references are set.
    /// </summary>
    private void _UpdateChatRecord() {
        if (_chatContentLabel == null) {
            return;
        }
        UIFont tmp = GameApp.GetLocalization().ReferenceFont;
        float tmpHeight = 26;
        // Renders the current channel's joined records as HTML 872 units wide, at a glyph scale of
        // 26.
        HtmlContent content = HtmlComponent.CreateHtml(this._chatContentObjl, _htmlLinkLineObj,
                                                       _chat.GetChannel(_currChannel).AllRecordStr, 872,
                                                       new Vector3(tmpHeight, tmpHeight, 1.0f), tmp);
        if (content != null) {
            // The scroll offset is the row count times the line height, with the font's vertical
            // spacing scaled from its native size to 26. With size 20 and spacing 4, each row is
            // 26 + 4·26/20 = 31.2, so 10 rows scroll by 312.
            _ChatComponent.boxColliderPosUpdate.ScollerUpdate(content.RowCount * (tmpHeight + tmp.verticalSpacing * tmpHeight / tmp.size));
        }
    }

    #region 链接部分

    /// <summary>
    /// Expects text of the form name$senderID, as built into links in AddChat. It is ignored unless
    /// the window is open or opening. The ID is read with uint.Parse, which throws if the second
    /// field is not a number.
    /// </summary>
    public void ConfirmLinkWin(string pram) {
        string[] param = pram.Split('$');

        if (IsOpen() || IsOpening()) {
            if (param.Length > 0) {
                _targetName = param[0];
            } else {
                _targetName = string.Empty;
            }

            if (param.Length > 1) {
                _targetID = uint.Parse(param[1]);
            } else {
                _targetID = 0;
            }

            _IsChatConfirmOpen = true;
            _SetLinkWinDisplay();
        }
    }
    /// <summary>
    /// Showing the panel and wiring its buttons stay together, since the panel's buttons get
    /// handlers only once _IsChatConfirmOpen is true.
    /// </summary>
    private void _SetLinkWinDisplay() {
        _ChatConfirm.SetActive(_IsChatConfirmOpen);
        _AddEventListener();
    }
    #endregion

    private void _AddReference() {
        _ChatComponent = WndRootGameobject.transform.Find("MainView").GetComponent<ChatViewComponent>();
        _ChatComponent.boxColliderPosUpdate.Init();
        _ChatConfirm = WndRootGameobject.transform.Find("LinkConfirm").gameObject;
        _ChatTabObj = WndRootGameobject.transform.Find("ChatChannelTabTemp").gameObject;
        _chatContentObjl = WndRootGameobject.transform.Find("MainView/ChatContentPanel/Content/TextContent").gameObject;
        _chatContentLabel = WndRootGameobject.transform.Find("MainView/ChatContentPanel/Content/Text").GetComponent<UILabel>();
        _chatInputLabel = WndRootGameobject.transform.Find("MainView/ChatInput/Content/Text").GetComponent<UILabel>();
        _chatInputTargetLabel = WndRootGameobject.transform.Find("MainView/ChatInput/TargetName/TargetText").GetComponent<UILabel>();
        _htmlLinkLineObj = WndRootGameobject.transform.Find("HtmlLinkLine").gameObject;
    }
    /// <summary>
    /// Assigning onClick replaces any earlier handler, so repeated calls do not stack handlers.
    /// While the confirm panel is open, the send and return buttons are unwired and the panel and
    /// its buttons are wired; when it is closed, the reverse holds. The close button always closes
    /// the window, and missing objects are skipped.
    /// </summary>
    private void _AddEventListener() {
        Transform returnBtnTransform = WndRootGameobject.transform.Find("Anchor_Right/ReturnBtn");
        Transform linkWinTransform = WndRootGameobject.transform.Find("LinkConfirm");
        Transform linkWinChatBtnTransform = WndRootGameobject.transform.Find("LinkConfirm/Btns/ChatBtn");
        Transform linkWinRequestFriendBtnTransform = WndRootGameobject.transform.Find("LinkConfirm/Btns/RequestFriendBtn");
        Transform linkWinViewInfoBtnTransform = WndRootGameobject.transform.Find("LinkConfirm/Btns/ViewInfoBtn");
        Transform linkWinFightBtnTransform = WndRootGameobject.transform.Find("LinkConfirm/Btns/FightBtn");
        Transform sendBtnTransform = WndRootGameobject.transform.Find("MainView/SendBtn");
        Transform closeBtnTransform = WndRootGameobject.transform.Find("MainView/CloseBtn");

        if (_IsChatConfirmOpen == false) {
            if (null != returnBtnTransform) {
                UIEventListener.Get(returnBtnTransform.gameObject).onClick = _OnExitBtnClicked;
            }

            if (null != sendBtnTransform) {
                UIEventListener.Get(sendBtnTransform.gameObject).onClick = _OnSendMsgBtnClicked;
            }

            if (null != linkWinTransform) {
                UIEventListener.Get(linkWinTransform.gameObject).onClick = null;
            }

            if (null != linkWinChatBtnTransform) {
                UIEventListener.Get(linkWinChatBtnTransform.gameObject).onClick = null;
            }

            if (null != linkWinRequestFriendBtnTransform) {
                UIEventListener.Get(linkWinRequestFriendBtnTransform.gameObject).onClick = null;
            }

            if (null != linkWinViewInfoBtnTransform) {
                UIEventListener.Get(linkWinViewInfoBtnTransform.gameObject).onClick = null;
            }


            if (null != linkWinFightBtnTransform) {
                UIEventListener.Get(linkWinFightBtnTransform.gameObject).onClick = null;
            }

        } else {
            if (null != returnBtnTransform) {
                UIEventListener.Get(returnBtnTransform.gameObject).onClick = null;
            }

            if (null != sendBtnTransform) {
                UIEventListener.Get(sendBtnTransform.gameObject).onClick = null;
            }

            if (null != linkWinTransform) {
                UIEventListener.Get(linkWinTransform.gameObject).onClick = _OnLinkWinClicked;
            }

            if (null != linkWinChatBtnTransform) {
                UIEventListener.Get(linkWinChatBtnTransform.gameObject).onClick = _OnInvitedChatBtnClicked;
            }

            if (null != linkWinRequestFriendBtnTransform) {
                UIEventListener.Get(linkWinRequestFriendBtnTransform.gameObject).onClick = _OnRequestFriendBtnClicked;
            }

            if (null != linkWinViewInfoBtnTransform) {
                UIEventListener.Get(linkWinViewInfoBtnTransform.gameObject).onClick = _OnViewInfoBtnClicked;
            }


            if (null != linkWinFightBtnTransform) {
                UIEventListener.Get(linkWinFightBtnTransform.gameObject).onClick = _OnFightBtnClicked;
            }
        }

        if (null != closeBtnTransform) {
            UIEventListener.Get(closeBtnTransform.gameObject).onClick = _OnExitBtnClicked;
        }
    }

    #region 各种按钮的回调
    /// <summary>
    /// Clicking the panel background closes the panel.
    /// </summary>
    private void _OnLinkWinClicked(GameObject go) {
        _CloseLinkWin();
    }
    private void _CloseLinkWin() {
        _IsChatConfirmOpen = false;
        _SetLinkWinDisplay();
    }

    /// <summary>
    /// Routes the picked name through the static TargetName, so _UpdateWinData switches to the
    /// secret tab and fills the target field.
    /// </summary>
    private void _OnInvitedChatBtnClicked(GameObject go) {
        if (string.IsNullOrEmpty(_targetName) == false) {
            TargetName = _targetName;
            SetSecretChatOnOpen();
        }
        _CloseLinkWin();
    }

    private void _OnRequestFriendBtnClicked(GameObject go) {
        // An ID of 0 means no ID was given, so no request is sent.
        if (_targetID != 0) {
            GameApp.GetNetManager().SendReqInviteFriend_GS(_targetID);
        }
        _CloseLinkWin();
    }

    private void _OnViewInfoBtnClicked(GameObject go) {
        if (string.IsNullOrEmpty(_targetName) == false && _targetID != 0) {
            GameApp.GetNetManager().SendReqGetRoleInfoByUID(_targetID);
            // Info is requested first, then the character window is opened and set up with the
            // picked ID and name.
            GameApp.GetUIManager().OpenWnd("CharInfoWnd", true, true, eUILayer.MaxLayer);
            UICharInfo.Instance.Init(false, _targetID, _targetName, 0, string.Empty, false);
        }
        _CloseLinkWin();
    }

    private void _OnFightBtnClicked(GameObject go) {
        if (string.IsNullOrEmpty(_targetName) == false && _targetID != 0){
            // Sends the PvP request, stores the opponent name for the battle intro, and shows
            // WaitingWnd unless it is already open; OnFightReportReceive later closes it.
            GameApp.GetNetManager().ReqCommonPvP(_targetID);
            GameApp.GetReplayManager().BattlePreAppearUIOtherName = _targetName;
            if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen()){
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
        }

        _CloseLinkWin();
    }

    /// <summary>
    /// Keeps the result in a static field and asks WaitingWnd to close, after which it runs
    /// CallBackRightReport.
    /// </summary>
    public void OnFightReportReceive(bool isSelfWin){
        LastFightOnChatIsSelfWin = isSelfWin;
        WaitingWnd waiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        waiting.OnReceiveClose();
        waiting.SetCallback(CallBackRightReport);
    }

    private void CallBackRightReport(){
        // Random.Range with int arguments excludes the upper bound, so with a maximum map ID of 5
        // the pick is 1 to 4. If no level matches, nothing loads.
        LevelDBData level = DBManager.GetDBLevel().GetLevelDBDataBymapID(UnityEngine.Random.Range(1,LevelData.Instance().GetMaxMapID()));
        if (level != null)
        {
            var battle = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
            battle.GoSubScene(level.SceneName);
        }
    }

    private void _OnExitBtnClicked(GameObject go) {
        CloseWnd();
    }

    /// <summary>
    /// The text is saved before any send so RecoverUnsentMsg can restore it.
    /// </summary>
    private void _OnSendMsgBtnClicked(GameObject go) {
        if (_chatInputLabel == null) {
            return;
        }
        string content = _chatInputLabel.text;
        _savedUnsentMsg = content;
        if (_currChannel == ChatChannel.SECRET) {
            string name = _chatInputTargetLabel.text;
            // Messaging yourself adds a local error line through AddChat and sends nothing.
            if (name == GameApp.GetMainRole().PlayerName) {
                AddChat(0, GameApp.GetLocalization().GetText("UILocal", 40127), 0, string.Empty, true);
                return;
            }
            if (string.IsNullOrEmpty(content) == false && string.IsNullOrEmpty(name) == false) {
                _chatInputLabel.text = string.Empty;
                GameApp.GetNetManager().SendChatMsg(GetServerChannel(_currChannel), content, name);
                // A secret message is echoed into the local record, but only when the secret tab
                // is showing.
                _AddChatLocal(ChatChannel.SECRET, content, name);
            }
        } else{
            if (string.IsNullOrEmpty(content) == false) {
                string command = string.Empty;
                // A GM command is sent without clearing the input. Other text clears the input and
                // goes out with no target name; ALL maps to the world server channel in
                // GetServerChannel. Unlike the secret branch, nothing is recorded locally here.
                if (this._IsGMCommand(content, out command)) {
                    GameApp.GetNetManager().SendGMMsg(command);
                } else{
                    _chatInputLabel.text = string.Empty;
                    GameApp.GetNetManager().SendChatMsg(GetServerChannel(_currChannel), content, string.Empty);              
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Acts only while the window is open or opening, since the input label is nulled on close.
    /// </summary>
    public void RecoverUnsentMsg() {
        if (IsOpen() || IsOpening()) {
            _chatInputLabel.text = _savedUnsentMsg;
        }
    }

    /// <summary>
    /// Needs the GMCommand flag and a case-sensitive "GM " prefix, and the rest of the text is the
    /// command. "GM additem 5" gives "additem 5", and "GM " alone gives an empty command and still
    /// returns true.
    /// </summary>
    private bool _IsGMCommand(string content, out string command) {
        command = string.Empty;
        if (!GameApp.Instance().GMCommand) {
            return false;
        }
        if (content.Length < 3) {
            return false;
        }

        string commandType = content.Substring(0, 3);
        if (commandType != "GM ") {
            return false;
        }

        command = content.Substring(3, content.Length - 3);
        return true;
    }

    #region 发言频道切换按钮
    /// <summary>
    /// The channel comes from the UIBindData tag that AddChannel put on the tab. The target-name
    /// field is updated even when the tag holds no channel.
    /// </summary>
    private void _OnChatChannelBtnClicked(GameObject go) {
        if (go == null) {
            return;
        }

        UIBindData data = go.GetComponent<UIBindData>();
        if (data == null) {
            return;
        }

        if (data.UserData is ChatChannel) {
            _currChannel = (ChatChannel)data.UserData;

            _UpdateChatRecord();
        }
        _ChatComponent.OnChatChannelChange(_currChannel);
    }
    #endregion

    #region chat 频道转换

    /// <summary>
    /// SYSTEM and SYSTEMFLOW both land in SYSTEM. Any byte not listed goes to ALL, and
    /// _PushChatRecord does not store ALL messages.
    /// </summary>
    public ChatChannel GetClientChannel(byte channel) {
        ChatChannel tmp = ChatChannel.ALL;
        switch (channel) {
            case (byte)ServerChannelEnum.SECRET:
                tmp = ChatChannel.SECRET;
                break;
            case (byte)ServerChannelEnum.GUILD:
                tmp = ChatChannel.GUILD;
                break;
            case (byte)ServerChannelEnum.WORLD:
                tmp = ChatChannel.WORLD;
                break;
            case (byte)ServerChannelEnum.SYSTEM:
            case (byte)ServerChannelEnum.SYSTEMFLOW:
                tmp = ChatChannel.SYSTEM;
                break;
            default://ALL
                tmp = ChatChannel.ALL;
                break;
        }
        return tmp;
    }

    /// <summary>
    /// Only SECRET, GUILD and SYSTEM keep their own server channel; ALL, WORLD and any other value
    /// are sent as WORLD.
    /// </summary>
    public byte GetServerChannel(ChatChannel channel) {
        byte serverChannel = (byte)ServerChannelEnum.WORLD;
        switch (channel) {
            case ChatChannel.SECRET:
                serverChannel = (byte)ServerChannelEnum.SECRET;
                break;
            case ChatChannel.GUILD:
                serverChannel = (byte)ServerChannelEnum.GUILD;
                break;
            case ChatChannel.SYSTEM:
                serverChannel = (byte)ServerChannelEnum.SYSTEM;
                break;
            default:
                serverChannel = (byte)ServerChannelEnum.WORLD;
                break;
        }
        return serverChannel;
    }
    #endregion

    #region 聊天内容添加

    /// <summary>
    /// Entry point for incoming messages. nameBak keeps the plain sender name for the unread
    /// counter, because name is then wrapped in a PlayerLink anchor whose pram "name$senderID" is
    /// the text ConfirmLinkWin splits. Error lines are stored in red with no sender prefix.
    /// </summary>
    public void AddChat(byte channel, string content, uint senderID, string name, bool isErro) {
        string nameBak = name;

        _InitChannel();

        // Flow notices go to FlowNoticeWnd and are also recorded under SYSTEM.
        if (channel == (byte)ServerChannelEnum.SYSTEMFLOW) { 
            FlowNoticeWnd.AddNoticeList(content);
        }

        ChatChannel clientChannel = GetClientChannel(channel);

        if (isErro) {
            _PushChatRecord(clientChannel, "[FF0000]" + content + "[-]");
        } else {
            name = "<a href='PlayerLink' pram='" + name + "$" + senderID.ToString() + "'/>" + name + "</a>";

            _AddChat(clientChannel, content, name);
        }

        // While chat is closed, a new world message refreshes the player info panel.
        if (clientChannel == ChatChannel.WORLD && IsClose()) {
            TryShowLastWorldMsg();
        }

        if (clientChannel == ChatChannel.SECRET) {
            // Unread counting skips error lines, and skips secret messages while the secret tab is
            // showing in an open window.
            if (IsClose() || _currChannel != ChatChannel.SECRET) {
                if (!isErro) {
                    unreadSecretMsgCount++;
                    unreadSecretMsgFrom = nameBak;
                }
            }
        }
    }

    /// <summary>
    /// Checks HUDWnd, then ExploreWnd, then PushMapWnd, and a later match overrides an earlier one.
    /// So an open PushMapWnd always wins, and it is taken even without IsListeningLastMsg. Returns
    /// null when none fits.
    /// </summary>
    public PlayerInfoControl TryGetPlayerInfoController()
    {
        PlayerInfoControl control = null;
        HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        if (hudWnd.IsOpen() && hudWnd.playerInfoWnd.IsListeningLastMsg())
        {
            control = hudWnd.playerInfoWnd;
        }
        if (ExploreWnd.Instance != null && ExploreWnd.Instance.IsOpen() &&
            ExploreWnd.Instance.GetPlayerInfoCtrl().IsListeningLastMsg())
        {
            control = ExploreWnd.Instance.GetPlayerInfoCtrl();
        }
        PushMapWnd pushMapWnd = GameApp.GetUIManager().GetWnd("PushMapWnd") as PushMapWnd;
        if (pushMapWnd.IsOpen())
        {
            control = pushMapWnd.playerInfoWnd;
        }
        return control;
    }

    public void ClearUnreadSecretMsgCount() {
        unreadSecretMsgCount = 0; 
    }

    /// <summary>
    /// Empties every channel's records but keeps the channels and their limits.
    /// </summary>
    public void ClearAllChannelMsg() {
        _chat.EnumerateAllChannel((ChatChannel channel, ChatlManager.ChannelMrg channelMgr) => {
            channelMgr.Records.Clear();
        });
    }

    public int UnreadSecretMsgCount {
        get { return unreadSecretMsgCount; }
    }

    public string UnreadSecretMsgFrom {
        get { return unreadSecretMsgFrom; }
    }

    private void TryShowLastWorldMsg() {
        PlayerInfoControl tmp = TryGetPlayerInfoController();
        if (null != tmp)
        {
            tmp.ShowChatBtn(true);
            tmp.ShowLastWordChatMsg();
        }
    }

    /// <summary>
    /// Builds "【label】" plus a localized sender phrase: one text for SECRET, another for other
    /// channels, none for SYSTEM. It then appends the content and wraps the whole line in the
    /// channel's NGUI color tag, e.g. [00FF00]...[-] for SECRET.
    /// </summary>
    private void _AddChat(ChatChannel channel, string content, string name) {
        _InitChannel();

        string tmp = "【" + _chat.GetChannel(channel).Label + "】";
        if (channel == ChatChannel.SECRET) {
            tmp += string.Format(GameApp.GetLocalization().GetText("UILocal", 40121), name);
        } else if (channel != ChatChannel.SYSTEM) {
            tmp += string.Format(GameApp.GetLocalization().GetText("UILocal", 50032), name);
        }

        tmp += content;
        tmp = "[" + _chat.GetChannel(channel).ChannelColor + "]" + tmp + "[-]";

        _PushChatRecord(channel, tmp);
    }

    private void _AddChat(ChatChannel channel, string content) {
        _InitChannel();

        _PushChatRecord(channel, content);
    }

    /// <summary>
    /// Records the sender's own secret message, using its own localized phrase around the target
    /// name. Outside the secret tab nothing is recorded.
    /// </summary>
    private void _AddChatLocal(ChatChannel channel, string content, string name) {
        if (channel != ChatChannel.SECRET) {
            return;
        }

        if (_currChannel != ChatChannel.SECRET) {
            return;
        }

        string tmp = "【" + _chat.GetChannel(channel).Label + "】";
        tmp += string.Format(GameApp.GetLocalization().GetText("UILocal", 40120), name);
        tmp += content;
        tmp =  "[" + _chat.GetChannel(channel).ChannelColor + "]" + tmp + "[-]";

        _PushChatRecord(channel, tmp);
    }

    /// <summary>
    /// Every stored message goes to ALL and to its own channel, each trimmed to its limit, so ALL
    /// holds the last 100 messages across channels. Content addressed to ALL itself is dropped. The
    /// view is redrawn when visible, even if it shows a different channel.
    /// </summary>
    private void _PushChatRecord(ChatChannel channel, string content) {
        if (channel == ChatChannel.ALL) {
            return;
        }
        _chat.GetChannel(ChatChannel.ALL).Record(content);
        _chat.GetChannel(channel).Record(content);

        if (IsOpening() || IsOpen()) {
            _UpdateChatRecord();
        }
    }
    #endregion


    /// <summary>
    /// Copies the static target into the input's target field and then empties it. If SECRET was
    /// chosen without a target, the field is set to an empty string.
    /// </summary>
    private void _SecretChat() {
        if (_currChannel != ChatChannel.SECRET) {
            return;
        }
        _ChatComponent.chatInputTransformSelfAdapt.TargetName = TargetName;
        _ChatComponent.chatInputTransformSelfAdapt.SetTargetNameDisplay(true);     
        TargetName = string.Empty;
    }

    public void  SetSecretChatOnOpen(){//从别的面板进入次频道时
        this._UpdateWinData();
    }

    /// <summary>
    /// A non-empty TargetName still overrides the channel passed here.
    /// </summary>
    public void SetChannel(ChatChannel newChannel){
        _currChannel = newChannel;
        this._UpdateWinData();
        if (newChannel == ChatChannel.SECRET)
        {
            ClearUnreadSecretMsgCount();
        }
    }

    /// <summary>
    /// Only one callback is kept: a later call replaces it, and OnClose clears it after running it.
    /// </summary>
    public void SetChatClosedCallBack(QuitChatWndDelegate callBack) {
        _onChatWndQuit = callBack;
    }
}


public class ChatlManager {
    /// <summary>
    /// Holds one channel's history and display settings.
    /// </summary>
    public class ChannelMrg {
        public ChatChannel Channel = ChatChannel.TOTAL;
        public int RecordMaxCount = 30;
        public string Label = string.Empty;
        public List<string> Records = new List<string>();
        public string ChannelColor = "FFFFFF";

        /// <summary>
        /// Appends, then drops the oldest entries until the count is within RecordMaxCount; with a
        /// limit of 30, the 31st record removes the first.
        /// </summary>
        public void Record(string record) {
            Records.Add(record);
            while (Records.Count > RecordMaxCount) {
                Records.RemoveAt(0);
            }
        }

        /// <summary>
        /// Joins the records with a blank line between them: "a", "b", "c" give "a\n\nb\n\nc", and
        /// no records give an empty string.
        /// </summary>
        public string AllRecordStr {
            get {
                string allRecord = string.Empty;
                for (int i = 0; i < Records.Count; i++) {
                    if (i == 0) {
                        allRecord += Records[i];
                    } else {
                        allRecord = allRecord + "\n\n" + Records[i];
                    }
                }
                return allRecord;
            }
        }

        /// <summary>
        /// Newest record, or null when there are none.
        /// </summary>
        public string LastChatMsg { get {
            if (null == Records || 0 == Records.Count)
            {
                return null;
            }
            return Records[Records.Count - 1];
        } }
    }

    public delegate void ChannelOperateDelegate(ChatChannel channel, ChatlManager.ChannelMrg mgr);

    private Dictionary<ChatChannel, ChannelMrg> _channelDic = new Dictionary<ChatChannel, ChannelMrg>();


    /// <summary>
    /// A limit of 0 becomes 1. Adding an existing channel replaces its manager and discards its
    /// records.
    /// </summary>
    public void Add(ChatChannel channel, int limitCount, string label, string color) {
        if (limitCount == 0) {
            limitCount = 1;
        }

        ChannelMrg mgr = new ChannelMrg();
        mgr.Channel = channel;
        mgr.RecordMaxCount = limitCount;
        mgr.Label = label;
        mgr.ChannelColor = color;

        if (_channelDic.ContainsKey(channel)) {
            _channelDic.Remove(channel);
        }
        _channelDic.Add(channel, mgr);
    }

    /// <summary>
    /// Returns null for a channel that was never added. ChatWnd uses the result directly, so
    /// _InitChannel must have run first.
    /// </summary>
    public ChannelMrg GetChannel(ChatChannel channel) {
        if (_channelDic.ContainsKey(channel)) {
            return _channelDic[channel];
        }
        return null;
    }

    /// <summary>
    /// The callback must not add or remove channels, since changing a Dictionary during foreach
    /// throws.
    /// </summary>
    public void EnumerateAllChannel(ChannelOperateDelegate callBack) {
        foreach (KeyValuePair<ChatChannel, ChannelMrg> kvp in _channelDic) {
            callBack(kvp.Key, kvp.Value);
        }
    }
}
