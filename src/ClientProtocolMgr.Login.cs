/*
 * Turns raw received packets into client login behaviour. Handle reads the common TMsgNote header
 * from the buffer and uses its command id to pick a handler. The handler comes from quickHandle
 * for game-server traffic or from quickLobbyHandle otherwise, and it is passed the raw buffer.
 * Each handler then reads the whole buffer again as its own ack struct and branches on
 * msgNote.uMsgErrno, and sometimes on nRet. Depending on the branch it pops tips, updates
 * LoginWnd, stores session values on the net manager, or sends the next request. The
 * LoginWnd.Instance.IsGuestLogin flag chooses between guest and account branches. Guest logins
 * move through check-account, register, check-account again and lobby login until
 * ConnectToGameServer runs.
 */
using System;
using System.Collections.Generic;
using System.Net;

public partial class ClientProtocolMgr
{

    /// <summary>
    /// Entry point for one received packet. bFromGS chooses the handler table and defaults to the
    /// game-server table. Handlers are invoked with indent 0, so each one parses its struct from
    /// the start of recvbuf rather than from an offset.
    /// </summary>
    public void Handle(byte[] recvbuf, int size, NetSocket socket, bool bFromGS = true)
    {
        int indent = 0;
        try
        {
            // Buffers shorter than 24 bytes are dropped with a warning before any header parsing
            // is tried.
            if (size < 24)
            {
                Debuger.LogWarning("Handle buf length is illegal!");
                return;
            }

            TMsgNote msg = new TMsgNote();
            // Only the header fields uMsgCmd and uMsgSize are used here; the full message struct
            // is built later by the chosen handler from the same buffer.
            msg = (TMsgNote)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msg.GetType());

            if (bFromGS)
            {
                QuickHandle value;
                // A command id with no registered handler is ignored without logging.
                if (quickHandle.TryGetValue((int)msg.uMsgCmd, out value))
                {
                    // The inner try keeps a failing handler from reaching the outer catch, so the
                    // log names the command id that failed. On this game-server path it logs a
                    // warning plus the stack trace.
                    try
                    {
                        value.Invoke(recvbuf, indent, socket);
                    }
                    catch (Exception ex)
                    {
                        Debuger.LogWarning("handle the msg :" + msg.uMsgCmd + " failed " + ex.Message);
                        Debuger.Log("Trace : " + ex.StackTrace);
                        indent = (int)msg.uMsgSize;
                        return;
                    }
                }
                else
                {
                    indent = (int)msg.uMsgSize;
                }
            }
            else
            {
                QuickHandle value;
                if (quickLobbyHandle.TryGetValue((int)msg.uMsgCmd, out value))
                {
                    try
                    {
                        // On the lobby path a handler exception is logged as an error with only
                        // the message, not the stack trace.
                        value.Invoke(recvbuf, indent, socket);
                    }
                    catch (Exception ex)
                    {
                        indent = (int)msg.uMsgSize;
                        Debuger.LogError("handle the msg :" + msg.uMsgCmd + " failed " + ex.Message);
                    }
                }
                else
                {
                    indent = (int)msg.uMsgSize;
                }
            }
        }
        catch (Exception ex)
        {
            // Reached mainly when header parsing or a table lookup throws; the packet is then
            // dropped.
            Debuger.LogError("Exception: " + ex.ToString());
        }
    }

    // Lobby Server Related
    public void HandleAckMsgLogoutServer(byte[] recvbuf, int indent, NetSocket socket)
    {
        // The ack is read from the start of the buffer; its msgNote carries the server's errno.
        TAckMsgLogoutServer msgLogoffServer = new TAckMsgLogoutServer();
        msgLogoffServer = (TAckMsgLogoutServer)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, msgLogoffServer.GetType());

        Debuger.Log("logout server" + msgLogoffServer.msgNote.uMsgErrno);

        // The login controls are re-enabled first on every outcome, before the errno is examined.
        if (LoginWnd.Instance != null)
            LoginWnd.Instance.loginComp.SetOperationForbidden(false);

        // For errno 4 only tip 51 is shown, and the connection is left open.
        if (msgLogoffServer.msgNote.uMsgErrno == 4u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "51", string.Empty, "3");
        }
        else if (msgLogoffServer.msgNote.uMsgErrno == 5u)
        {
            // For errno 5, local login state is reset to not-logged-in and saved, and the welcome
            // text is refreshed. Only after that is the connection closed and reopened, so the
            // reconnect starts from the cleared state.
            GameApp.GetUIManager().PopTouchTipsWnd(null, "53", string.Empty, "3");

            // Kick this guy back to login state
            LoginWnd.Instance.currentLoginState = LoginWnd.ELoginStatus.ELS_NotLogin;
            LoginWnd.Instance.userName = null;
            LoginWnd.Instance.SaveLoginState();
            LoginWnd.Instance.loginComp.SetWelcomeInfo(LoginWnd.Instance.selectedServer);

            // Relogin
            GameApp.GetNetManager().CloseConnect();
            GameApp.GetNetManager().ConnectToServer();
        }
        else
        {
            // Any other errno, including 0, closes the connection without reconnecting.
            GameApp.GetNetManager().CloseConnect();
        }
    }

    /// <summary>
    /// Handles the server login ack. Specific errno values map to fixed tip ids. In every failure
    /// branch, if the attempt was a guest login, the controls are unlocked and IsGuestLogin is
    /// cleared so later acks take the account path. Errno 0 either continues the guest chain or
    /// completes an account login.
    /// </summary>
    public void HandleAckMsgLoginServer(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgLoginServer pAck = new TAckMsgLoginServer();
        pAck = (TAckMsgLoginServer)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        Debuger.Log("HandleAckMsgLoginServer" + pAck.msgNote.uMsgErrno);

        // m_UserID is overwritten from the ack before the errno is checked, so failed acks also
        // replace it.
        GameApp.GetNetManager().m_UserID = pAck.uUserId;

        // Errno 35, 37, 9, 13 and 14 share one shape: show a fixed tip, then undo guest mode if it
        // was active.
        if (pAck.msgNote.uMsgErrno == 35u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "68", string.Empty, "3");

            if (LoginWnd.Instance.IsGuestLogin)
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno == 36u)
        {
            // For errno 36, a guest login does not fail; it sends a lobby registration request
            // using the stored guest credentials instead.
            if (LoginWnd.Instance.IsGuestLogin)
            {
                GameApp.GetNetManager().SendReqRegisterAccount_Lobby(
                    LoginWnd.GetGuestAccount(),
                    LoginWnd.GetGuestPassword(),
                    string.Empty,
                    string.Empty,
                    string.Empty
                    );
            }
            else
            {
                // For errno 36 on the account path, tip 43 is shown and the guest flag is cleared,
                // but the controls stay locked.
                GameApp.GetUIManager().PopTouchTipsWnd(null, "43", string.Empty, "3");
                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno == 37u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "44", string.Empty, "3");

            if (LoginWnd.Instance.IsGuestLogin)
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno == 9u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "73", string.Empty, "3");

            if (LoginWnd.Instance.IsGuestLogin)
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno == 13u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "74", string.Empty, "3");

            if (LoginWnd.Instance.IsGuestLogin)
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno == 14u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "75", string.Empty, "3");

            if (LoginWnd.Instance.IsGuestLogin)
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno != 0u)
        {
            // Any other non-zero errno picks its tip id by offset. For example, errno 20 gives 20
            // + 47 = 67, so tip "67" is shown.
            GameApp.GetUIManager().PopTouchTipsWnd(null, (pAck.msgNote.uMsgErrno + 47u).ToString(), string.Empty, "3");

            if (LoginWnd.Instance.IsGuestLogin)
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else
        {
            // On success the login token is kept on the net manager before either branch runs.
            GameApp.GetNetManager().m_LoginToken = pAck.uLoginToken;
            Debuger.Log("Receive token : " + pAck.uLoginToken);

            // A guest saves the login state and records the selected server as GameType. It then
            // requests the lobby login with the guest credentials, the app token and a redemption
            // code of "0".
            if (LoginWnd.Instance.IsGuestLogin)
            {
                LoginWnd.Instance.SaveLoginState();
                GameApp.Instance().GameType = LoginWnd.Instance.selectedServer.ToString();

                string strRedemptionCode = "0";

                GameApp.GetNetManager().SendReqLoginLobby(
                    (uint)LoginWnd.Instance.selectedServer,
                    LoginWnd.GetGuestAccount(),
                    LoginWnd.GetGuestPassword(),
                    GameApp.Instance().Token,
                    strRedemptionCode
                    );
            }
            else
            {
                // An account login stores the remembered credentials, marks the state as logged in
                // and keeps the player name. It saves all of this before switching to the login
                // window and showing the welcome text.
                LoginWnd.Instance.accountLoginComp.RememberAccountAndPassword();
                // Make menu wnd alive
                LoginWnd.Instance.currentLoginState = LoginWnd.ELoginStatus.ELS_LoggedIn;
                Debuger.Log("Before get user name.");
                LoginWnd.Instance.userName = pAck.strPlayerName;
                Debuger.Log("After get user name.");
                LoginWnd.Instance.SaveLoginState();
                LoginWndComponent wnd = LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN) as LoginWndComponent;
                Debuger.Log("Login User:" + pAck.strPlayerName + "(" + pAck.uUserId + "）");
                wnd.SetWelcomeInfo(LoginWnd.Instance.selectedServer);
                // userId is set only after the window switch, from the same uUserId already stored
                // in m_UserID.
                LoginWnd.Instance.userId = pAck.uUserId;
            }

        }
    }

    /// <summary>
    /// Handles the game login ack. Errno 13 shows tip 118. Every other non-zero errno only
    /// re-enables the login controls. Success stores the user key and game-server endpoint and then
    /// connects to that endpoint.
    /// </summary>
    public void HandleAckMsgLoginGame(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgLoginGame pAck = new TAckMsgLoginGame();
        pAck = (TAckMsgLoginGame)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        Debuger.Log("HandleAckMsgLoginGame" + pAck.msgNote.uMsgErrno);

        if (pAck.msgNote.uMsgErrno == 13u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "118", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }
        else if (pAck.msgNote.uMsgErrno != 0u)
        {
            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }
        else
        {
            GameApp.GetNetManager().m_UserKey = pAck.uUserKey;

            // IPAddress(long) takes the address bytes from the low four bytes in memory order. On
            // a little-endian host, 0x0100007F becomes 127.0.0.1.
            IPAddress v = new IPAddress((long)pAck.uGameIp);
            GameApp.GetNetManager().m_GameServerIp = v;
            GameApp.GetNetManager().m_GameServerPort = (int)pAck.uGamePort;

            // The connect call receives the address as dotted text plus the port, while the same
            // values are also kept in m_GameServerIp and m_GameServerPort.
            GameApp.GetNetManager().ConnectToGameServer(v.ToString(), (int)pAck.uGamePort);
        }
    }

    /// <summary>
    /// Handles the user registration ack with two separate paths. The guest path uses the result to
    /// continue or abandon the guest chain. The registration-form path always unlocks the form and
    /// then reports the result.
    /// </summary>
    public void HandleAckMsgUserRegister(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgUserRegister pAck = new TAckMsgUserRegister();
        pAck = (TAckMsgUserRegister)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        Debuger.Log("HandleAckMsgUserRegister, return code : " + pAck.nRet);

        if (LoginWnd.Instance.IsGuestLogin)
        {
            // A non-zero errno ends a guest attempt quietly: the controls unlock, the guest flag
            // clears, and no tip is shown.
            if (pAck.msgNote.uMsgErrno != 0u)
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;
                return;
            }

            // nRet 0 and 1 both continue. In both cases guest use is saved as enabled and the
            // account check is sent, so an existing guest account logs in just as a new one would.
            if (pAck.nRet == 1 ||
                pAck.nRet == 0)
            {
                if (pAck.nRet == 1)
                    Debuger.Log("User exist , try login...");

                LoginWnd.Instance.SaveGuestAccountEnabledState(true);

                GameApp.GetNetManager().SendReqCheckAccount_Lobby(
                    LoginWnd.GetGuestAccount(),
                    LoginWnd.GetGuestPassword()
                    );
            }
            else
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;

                // nRet 72 shows tip 130 and saves guest use as disabled. Any other nRet maps to
                // tip nRet + 41; for example, nRet 3 gives tip "44".
                if (pAck.nRet == 72)
                {
                    GameApp.GetUIManager().PopTouchTipsWnd(null, "130", string.Empty, "3");
                    LoginWnd.Instance.SaveGuestAccountEnabledState(false);
                }
                else
                {
                    GameApp.GetUIManager().PopTouchTipsWnd(null, (pAck.nRet + 41).ToString(), string.Empty, "3");
                }
            }
        }
        else
        {
            // IsRegistering is cleared before any check, so the form is released whatever the
            // outcome.
            LoginWnd.Instance.registerComp.IsRegistering = false;

            if (pAck.msgNote.uMsgErrno != 0u)
            {
                // On an errno failure the input is cleared and no tip is shown.
                LoginWnd.Instance.registerComp.ClearInput();
                return;
            }

            if (pAck.nRet != 0)
            {
                LoginWnd.Instance.registerComp.ClearInput();
                GameApp.GetUIManager().PopTouchTipsWnd(null,
                    (pAck.nRet + 41).ToString(), string.Empty, "3");
                return;
            }

            // On success the tip is the returned user name followed by localized text 10014, and
            // FinishRegister receives the same name.
            GameApp.GetUIManager().PopTouchTipsWnd(null, pAck.strUserName + GameApp.GetLocalization().GetText("UILocal", 10014), string.Empty, "3");
            LoginWnd.Instance.registerComp.FinishRegister(pAck.strUserName);
        }
    }

    /// <summary>
    /// Handles the email binding ack. A non-zero errno returns silently, and a non-zero nRet shows
    /// tip nRet + 41. Success shows the user name followed by localized text 10015.
    /// </summary>
    public void HandleAckMsgUserBindEmail(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgUserBindEmail");

        TAckMsgUserBindEmail pAck = new TAckMsgUserBindEmail();
        pAck = (TAckMsgUserBindEmail)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        if (pAck.msgNote.uMsgErrno != 0u)
            return;

        if (pAck.nRet != 0)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null,
                (pAck.nRet + 41).ToString(), string.Empty, "3");
            return;
        }

        GameApp.GetUIManager().PopTouchTipsWnd(null, pAck.strUserName + GameApp.GetLocalization().GetText("UILocal", 10015), string.Empty, "3");
    }

    /// <summary>
    /// Handles the password change ack with the same errno, nRet and tip-offset checks as email
    /// binding; success shows tip 135.
    /// </summary>
    public void HandleAckMsgUserChangePwd(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgUserChangePwd");

        TAckUserChangePwd pAck = new TAckUserChangePwd();
        pAck = (TAckUserChangePwd)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        if (pAck.msgNote.uMsgErrno != 0u)
            return;

        if (pAck.nRet != 0)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null,
                (pAck.nRet + 41).ToString(), string.Empty, "3");
            return;
        }

        GameApp.GetUIManager().PopTouchTipsWnd(null, "135", string.Empty, "3");
    }

    /// <summary>
    /// Handles the password recovery ack with the same checks; success shows the user name followed
    /// by a fixed literal message rather than localized text.
    /// </summary>
    public void HandleAckMsgUserFindPwd(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgUserFindPwd");

        TAckMsgUserFindPwd pAck = new TAckMsgUserFindPwd();
        pAck = (TAckMsgUserFindPwd)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        if (pAck.msgNote.uMsgErrno != 0u)
            return;

        if (pAck.nRet != 0)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null,
                (pAck.nRet + 41).ToString(), string.Empty, "3");
            return;
        }

        GameApp.GetUIManager().PopTouchTipsWnd(null, pAck.strUserName + "已发送密码至邮箱！", string.Empty, "3");
    }

    /// <summary>
    /// Handles the lobby login ack. Errno 3, 4, 5, 7, 8, 9 and 10 map to tips 43, 44, 45, 149, 144,
    /// 145 and 150, and each re-enables the controls. Errno 100 logs out through the login
    /// component without a tip. Errno 1411 shows tip 229 and leaves the controls as they are.
    /// </summary>
    public void HandleAckMsgLoginLobby(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgLoginLobby pAck = new TAckMsgLoginLobby();
        pAck = (TAckMsgLoginLobby)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());
        // Errno 1 is only logged here. The final else-if excludes both 0 and 1, so errno 1 reaches
        // the success branch and the client still connects.
        if (pAck.msgNote.uMsgErrno == 1u)
            Debuger.Log("Kicked another device login!");

        if (pAck.msgNote.uMsgErrno == 3u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "43", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }
        else if (pAck.msgNote.uMsgErrno == 4u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "44", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }
        else if (pAck.msgNote.uMsgErrno == 5u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }
        else if (pAck.msgNote.uMsgErrno == 7u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "149", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }
        else if (pAck.msgNote.uMsgErrno == 8u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "144", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }
        else if (pAck.msgNote.uMsgErrno == 9u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "145", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }
        else if (pAck.msgNote.uMsgErrno == 10u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "150", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }
        else if (pAck.msgNote.uMsgErrno == 100u)
        {
            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetLoginOut();
        }
        else if (pAck.msgNote.uMsgErrno == 1411u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "229", string.Empty, "3");
        }
        else if (pAck.msgNote.uMsgErrno != 0u
            && pAck.msgNote.uMsgErrno != 1u)
        {
            // Any unlisted errno unlocks the controls and logs an error, but does not change the
            // guest flag.
            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
            Debuger.LogError("Unhandled error, error code : " + pAck.msgNote.uMsgErrno);
        }
        else
        {
            // User id, key and session id are all taken from this ack before connecting, replacing
            // values set by earlier acks.
            GameApp.GetNetManager().m_UserID = pAck.m_userID;
            GameApp.GetNetManager().m_UserKey = pAck.m_userKey;
            GameApp.GetNetManager().m_SessionId = pAck.m_sessionID;

            IPAddress v = new IPAddress((long)pAck.m_gameServerIP);
            GameApp.GetNetManager().m_GameServerIp = v;
            GameApp.GetNetManager().m_GameServerPort = pAck.m_gameServerPort;

            // The port field is passed as-is, without the cast used in the game login handler.
            GameApp.GetNetManager().ConnectToGameServer(v.ToString(), pAck.m_gameServerPort);
        }
    }


    /// <summary>
    /// Handles the lobby registration ack, shared by guest logins and the account registration
    /// form.
    /// </summary>
    public void HandleAckMsgRegisterAccount_Lobby(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgRegisterAccount_Lobby");

        TAckMsgRegisterAccount pAck = new TAckMsgRegisterAccount();
        pAck = (TAckMsgRegisterAccount)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        // For a form registration, the form and login controls are unlocked up front, so the
        // branches below only need to show results.
        if (!LoginWnd.Instance.IsGuestLogin)
        {
            LoginWnd.Instance.registerComp.IsRegistering = false;

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);
        }

        // For errno 2, a non-guest sees tip 42 and the method returns. A guest only logs the
        // message. Errno 2 is excluded from the error branches below, so the guest falls through
        // to the success branch and proceeds to the account check.
        if (pAck.msgNote.uMsgErrno == 2u)
        {
            if (LoginWnd.Instance.IsGuestLogin)
            {
                Debuger.Log("User exist , try login...");
            }
            else
            {
                GameApp.GetUIManager().PopTouchTipsWnd(null, "42", string.Empty, "3");
                return;
            }
        }

        // For errno 3, a guest loses guest mode and sees tip 45 with an error log. A non-guest
        // sees tip 146, and guest use is saved as disabled.
        if (pAck.msgNote.uMsgErrno == 3u)
        {
            if (LoginWnd.Instance.IsGuestLogin)
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;

                GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");
                Debuger.LogError("This error should never happen when guest login!");
            }
            else
            {
                GameApp.GetUIManager().PopTouchTipsWnd(null, "146", string.Empty, "3");

                LoginWnd.Instance.SaveGuestAccountEnabledState(false);
            }

        }
        else if (pAck.msgNote.uMsgErrno == 4u)
        {
            if (LoginWnd.Instance.IsGuestLogin)
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;

                GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");
                Debuger.LogError("This error should never happen when guest login!");
            }
            else
            {
                GameApp.GetUIManager().PopTouchTipsWnd(null, "147", string.Empty, "3");
            }

        }
        else if (pAck.msgNote.uMsgErrno == 5u)
        {
            // For errno 5, tip 45 is shown on both paths; only a guest also has the controls
            // unlocked and the guest flag cleared.
            if (LoginWnd.Instance.IsGuestLogin)
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.IsGuestLogin = false;

                GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");
            }
            else
            {
                GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");
            }
        }
        else if (pAck.msgNote.uMsgErrno != 0u
            && pAck.msgNote.uMsgErrno != 2u)
        {
            // Unlisted errnos reset guest mode whether or not it was active, show tip 45 and log
            // the code.
            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);

            LoginWnd.Instance.IsGuestLogin = false;

            GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");
            Debuger.LogError("Unhandled error, error code : " + pAck.msgNote.uMsgErrno);
        }
        else
        {
            // A guest success saves guest use as enabled and sends the account check with the
            // guest credentials, which continues the login chain.
            if (LoginWnd.Instance.IsGuestLogin)
            {
                LoginWnd.Instance.SaveGuestAccountEnabledState(true);

                GameApp.GetNetManager().SendReqCheckAccount_Lobby(
                    LoginWnd.GetGuestAccount(),
                    LoginWnd.GetGuestPassword()
                    );
            }
            else
            {
                // A form registration finishes using the user name kept on the net manager, not a
                // name from the ack.
                LoginWnd.Instance.registerComp.FinishRegister(GameApp.GetNetManager().RegisteringUserName);
            }
        }
    }

    /// <summary>
    /// Handles the lobby email binding ack. Errno 3 and 5 are ignored without logging, any other
    /// non-zero errno is logged as an error, and success shows nothing.
    /// </summary>
    public void HandleAckMsgAccountBindEmail_Lobby(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgAccountBindEmail_Lobby");

        TAckMsgAccountBindEmail pAck = new TAckMsgAccountBindEmail();
        pAck = (TAckMsgAccountBindEmail)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        if (pAck.msgNote.uMsgErrno == 3u || pAck.msgNote.uMsgErrno == 5u)
            return;

        if (pAck.msgNote.uMsgErrno != 0u)
        {
            Debuger.LogError("Unhandled error, error code : " + pAck.msgNote.uMsgErrno);
        }
    }
    /// <summary>
    /// Handles the lobby password change ack with the same errno handling as the lobby email
    /// binding ack.
    /// </summary>
    public void HandleAckMsgAccountChangePwd_Lobby(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgAccountChangePwd_Lobby");

        TAckMsgAccountChangePwd pAck = new TAckMsgAccountChangePwd();
        pAck = (TAckMsgAccountChangePwd)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        if (pAck.msgNote.uMsgErrno == 3u || pAck.msgNote.uMsgErrno == 5u)
            return;

        if (pAck.msgNote.uMsgErrno != 0u)
        {
            Debuger.LogError("Unhandled error, error code : " + pAck.msgNote.uMsgErrno);
        }
    }
    /// <summary>
    /// Handles the lobby password recovery ack; every non-zero errno is logged, with no special
    /// cases.
    /// </summary>
    public void HandleAckMsgAccountFindPwd_Lobby(byte[] recvbuf, int indent, NetSocket socket)
    {
        Debuger.Log("HandleAckMsgAccountFindPwd_Lobby");

        TAckMsgAccountFindPwd pAck = new TAckMsgAccountFindPwd();
        pAck = (TAckMsgAccountFindPwd)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        if (pAck.msgNote.uMsgErrno != 0u)
        {
            Debuger.LogError("Unhandled error, error code : " + pAck.msgNote.uMsgErrno);
        }
    }

    /// <summary>
    /// Handles the account check ack. For guests it either starts registration or sends the lobby
    /// login; for account logins it completes the login locally.
    /// </summary>
    public void HandleAckMsgCheckAccount_Lobby(byte[] recvbuf, int indent, NetSocket socket)
    {
        TAckMsgCheckAccount pAck = new TAckMsgCheckAccount();
        pAck = (TAckMsgCheckAccount)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());
        Debuger.Log("HandleAckMsgCheckAccount_Lobby" + pAck.msgNote.uMsgErrno);

        // For errno 3, a guest is sent on to registration with its guest credentials. That
        // registration's success leads back to another account check.
        if (pAck.msgNote.uMsgErrno == 3u)
        {
            if (LoginWnd.Instance.IsGuestLogin)
            {
                //Try register
                GameApp.GetNetManager().SendReqRegisterAccount_Lobby(
                                       LoginWnd.GetGuestAccount(),
                                       LoginWnd.GetGuestPassword(),
                                       string.Empty, string.Empty, string.Empty);
            }
            else
            {
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                // For a non-guest with errno 3, tip 43 appears only when guests are disabled;
                // otherwise the controls just unlock silently.
                if (GameApp.Instance().DisableGuest)
                {
                    GameApp.GetUIManager().PopTouchTipsWnd(null, "43", string.Empty, "3");
                }
                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno == 4u)
        {
            // Errno 4, 5, 8 and 9 show tips 44, 45, 144 and 145, unlock the controls and leave
            // guest mode.
            GameApp.GetUIManager().PopTouchTipsWnd(null, "44", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);

            if (LoginWnd.Instance.IsGuestLogin)
            {
                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno == 5u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "45", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);

            if (LoginWnd.Instance.IsGuestLogin)
            {
                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno == 8u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "144", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);

            if (LoginWnd.Instance.IsGuestLogin)
            {
                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno == 9u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "145", string.Empty, "3");

            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);

            if (LoginWnd.Instance.IsGuestLogin)
            {
                LoginWnd.Instance.IsGuestLogin = false;
            }
        }
        else if (pAck.msgNote.uMsgErrno != 0u
            && pAck.msgNote.uMsgErrno != 10u)
        {
            // Unlisted errnos unlock the controls and log, but keep IsGuestLogin. Errno 10 is
            // excluded here, so it is treated as success along with 0.
            if (LoginWnd.Instance != null)
                LoginWnd.Instance.loginComp.SetOperationForbidden(false);

            Debuger.LogError("Unhandled error, error code : " + pAck.msgNote.uMsgErrno);
        }
        else
        {
            if (LoginWnd.Instance.IsGuestLogin)
            {
                // The guest lobby login uses m_UserName and m_PassWord from the net manager rather
                // than the guest credential getters used elsewhere in the chain.
                LoginWnd.Instance.SaveLoginState();
                GameApp.Instance().GameType = LoginWnd.Instance.selectedServer.ToString();

                string strRedemptionCode = "0";

                GameApp.GetNetManager().SendReqLoginLobby(
                    (uint)LoginWnd.Instance.selectedServer,
                    GameApp.GetNetManager().m_UserName,
                    GameApp.GetNetManager().m_PassWord,
                    GameApp.Instance().Token,
                    strRedemptionCode
                    );
            }
            else
            {
                // An account success unlocks the controls, remembers the credentials, marks the
                // state as logged in and takes the name from m_UserName. It saves all of this
                // before switching to the login window.
                if (LoginWnd.Instance != null)
                    LoginWnd.Instance.loginComp.SetOperationForbidden(false);

                LoginWnd.Instance.accountLoginComp.RememberAccountAndPassword();
                // Make menu wnd alive
                LoginWnd.Instance.currentLoginState = LoginWnd.ELoginStatus.ELS_LoggedIn;
                LoginWnd.Instance.userName = GameApp.GetNetManager().m_UserName;
                LoginWnd.Instance.SaveLoginState();
                LoginWndComponent wnd = LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN) as LoginWndComponent;
                wnd.SetWelcomeInfo(LoginWnd.Instance.selectedServer);
            }
        }
    }

    // Game Server Related
    public void HandleAckMsgRelogindGame_GS(byte[] recvbuf, int indent, NetSocket socket)
    {
        // Handles the game-server relogin ack.
        TAckRelogindGame pAck = new TAckRelogindGame();
        pAck = (TAckRelogindGame)CLIENT_PROTOCOL_DEFINE.BytesToStruct(recvbuf, pAck.GetType());

        Debuger.Log("HandleAckMsgRelogindGame_GS, Relogin result:" + pAck.msgNote.uMsgErrno);

        // This delegate finds the menu window and calls its exit confirmation. It runs immediately
        // for unknown errnos, and for errno 1 it is handed to the tip window.
        TouchTipsWnd.VoidDelegate netConnectedHandler = () =>
        {
            MenuWnd m = GameApp.GetUIManager().GetWnd("MenuWnd") as MenuWnd;

            Debuger.Log("Relogin time out, exiting...");
            m.OnConfirmExit();
        };

        if (pAck.msgNote.uMsgErrno == 0u)
        {
            // On success any open waiting window is closed. The window is looked up twice: once
            // for null and once to check whether it is open.
            if ((GameApp.GetUIManager().GetWnd("WaitingWnd") != null) && GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("WaitingWnd");
            }

            // Good, we are now ready to request prize list
            if (GameApp.GetNetManager().IsFirstTimeLogin == false)
            {
                // When this is not the first login, the cached prize list is emptied before a
                // fresh prize list request is sent.
                PrizeData.Instance.PrizeList.Clear();
                GameApp.GetNetManager().SendReqActionPrizeList();
            }
            Debuger.Log("Is first login ? " + GameApp.GetNetManager().IsFirstTimeLogin);
        }
        else if (pAck.msgNote.uMsgErrno == 1u)
        {
            // For errno 1, tip 136 is shown with the exit delegate attached rather than exiting at
            // once.
            GameApp.GetUIManager().PopTouchTipsWnd(netConnectedHandler, "136", string.Empty, "3");
        }
        else
        {
            // For any other errno, the exit runs immediately with no tip.
            netConnectedHandler();
        }
    }
}
