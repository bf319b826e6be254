/*
 * Builds and sends the client's binary requests over two links held by one NetSocket: a lobby link
 * opened by ConnectToServer and a game-server link opened by ConnectToGameServer or by the
 * reconnect loop. Most senders fill a request struct, stamp its msgNote header with size, magic,
 * command and usually type, marshal it with CLIENT_PROTOCOL_DEFINE.StructToBytes, and pass the
 * bytes to SendProtocolToLobby or SendProtocolToGS. A few senders append a tail of 8-byte or
 * 4-byte IDs after the struct. Unity drives the rest: Update pumps the socket and the
 * auto-disconnect countdown every frame, Start schedules the heartbeat, and coroutines run the
 * reconnect loop, the HTTP server-list fetch and a phone lookup. Session values such as m_UserID,
 * m_SessionId, m_UserKey and m_LoginToken live on this component and are copied into requests at
 * send time, so they must be set before the requests that read them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Net;
using System.Net.Sockets;


using ProtoBuf;
using UnityEngine;

using System.Runtime.InteropServices;
using ProtoBuf.Meta;

// 					GS = GameServer;
// 					GS_T = GameServer Template;
//					GS_ = GameServer as Server (Not a structure of c/c++, just comment);

public class NetManager : MonoBehaviour
{
									
									/// <summary>
									/// Measured in seconds and counted down by Time.deltaTime in
									/// UpdateDisconnectCountDown.
									/// </summary>
									const float AUTO_DISCONNECT_TIME = 10;
	/// <summary>
	/// Read at send time by many lobby and game-server requests, so a change affects only requests
	/// sent after it. It starts at 0, and every request built before it is assigned carries a zero
	/// user ID.
	/// </summary>
	public uint m_UserID = 0;
	/// <summary>
	/// m_SessionId and m_UserKey are sent together by SendReqRelogindGame and
	/// SendReqLoginGameGS_GS, and m_UserKey also goes into SendLoginGameReq_GS as its session key.
	/// EndReconnect sends whatever these hold at that moment, so they must still describe the
	/// session being restored.
	/// </summary>
	public uint m_SessionId = 0;
	public uint m_UserKey = 0;
	/// <summary>
	/// Gates the game-server heartbeat in _SendKeepAlive.
	/// </summary>
	public bool m_LoginGSSuccess = false;
    /// <summary>
    /// Has no initializer, so it reads 0 until something assigns it. SendLoginGameReq on the lobby
    /// link and SendLoginGameReq_GS on the game-server link both copy it into their requests.
    /// </summary>
    public uint m_LoginToken;
    /// <summary>
    /// Working host for the lobby link. ConnectToServer overwrites it from either the selected
    /// server entry or GameApp's LAN address, and it keeps its last value when no server entry is
    /// found.
    /// </summary>
    public string strIP = "192.168.3.2";
    public string m_LobbyIP = "";
    /// <summary>
    /// m_UserName and m_PassWord are written by SendLoginServerReq and SendReqCheckAccount_Lobby,
    /// whichever ran last. Nothing in this class reads them back; they are public for other code.
    /// </summary>
    public string m_UserName = string.Empty;
	public string m_PassWord = string.Empty;
    public int m_LobbyPort = 7000;
    /// <summary>
    /// Paired with strIP. It is private, so only ConnectToServer changes it, and the lobby connect
    /// always uses the pair as it stands after that method's branch.
    /// </summary>
    private int nPort = 7000;
    /// <summary>
    /// Must be set before StartReconnect, because the reconnect loop calls ToString on it.
    /// </summary>
    public IPAddress m_GameServerIp = null;
    /// <summary>
    /// Read with m_GameServerIp on each pass of the reconnect loop. A value of 0 is passed through
    /// to the connect call unchanged.
    /// </summary>
    public int m_GameServerPort = 0;
    /// <summary>
    /// StartReconnect does nothing unless this is true.
    /// </summary>
    public bool isEnableReconnect = false;
    /// <summary>
    /// True while the reconnect loop should keep trying; clearing it ends the loop at its next
    /// wake-up.
    /// </summary>
    public bool isReconnecting = false;
    /// <summary>
    /// Backing field for NoHeartbeatNum. It starts at 0 and _SendKeepAlive raises it by one after
    /// each game-server heartbeat it sends.
    /// </summary>
    int nNoHeartbeatNum;
    public int NoHeartbeatNum
    {
        get { return nNoHeartbeatNum; }
        set { nNoHeartbeatNum = value; }
    }

    public bool IsFirstTimeLogin
    {
        get;
        set;
    }

    /// <summary>
    /// Owned by this component, and OnDestroy closes both of its links.
    /// </summary>
    private NetSocket m_NetSocket = new NetSocket();
    /// <summary>
    /// Handed to m_NetSocket only in ConnectToServer. ConnectToGameServer passes no receiver, so
    /// this object is tied to the lobby connect call only.
    /// </summary>
    private NetReceive m_NetReceive = new NetReceive();

	/// <summary>
	/// RegisteringUserName and RegisteringPassword are read-only views of the credentials last
	/// passed to SendReqRegisterAccount_Lobby. Both are empty strings until that method runs once.
	/// </summary>
	public string RegisteringUserName{
		get{ return registeringUserName;}
	}
	public string RegisteringPassword{
		get{ return registeringPassword;}
	}
	
	private string registeringUserName = string.Empty;
	private string registeringPassword = string.Empty;

    public uint[] selectableCardsId = null;

    #region Network Interface
    /// <summary>
    /// Chooses a host and port, then opens the lobby link with m_NetReceive as the receiver.
    /// Everything runs on the caller's thread, and on the outer-net path the DNS lookup inside
    /// GetHostAddresses is synchronous, so this call can take as long as name resolution does.
    /// </summary>
    public void ConnectToServer()
	{
        // The outer-net path takes its address from the server entry selected in the login window.
        // The other path uses a fixed LAN host with the port from GameApp.
        if(GameApp.Instance().OuterNet)
        {
            // LoginWnd.Instance is read without a check on this path, so the login window must
            // exist whenever OuterNet is true.
            DBServerData data = DBManager.GetDBServer().GetServerInfo(LoginWnd.Instance.selectedServer);
            if (data != null)
            {
                // When DNS reports HostNotFound, the configured data.IP is used instead. When data
                // is null, strIP and nPort keep their previous values.
                strIP = GetHostAddresses(data.HostAddresses, data.IP);
                nPort = data.Port;
            }
        }
        else
        {
            strIP = GameApp.Instance().LanAddress;
            nPort = GameApp.Instance().Port;
        }
        // Connects with whatever strIP and nPort hold after the branch above. On the outer-net
        // path with a null server entry, that is the pair from the previous call or the field
        // defaults.
        m_NetSocket.Connect(strIP, nPort, m_NetReceive);
	}

    /// <summary>
    /// Closes the lobby link only. The game-server link stays open until CloseGameServer or
    /// OnDestroy closes it.
    /// </summary>
    public void CloseConnect( )
    {
        m_NetSocket.Close();
    }

    /// <summary>
    /// Opens the game-server link with no receiver argument. The reconnect loop calls this on every
    /// attempt with m_GameServerIp and m_GameServerPort.
    /// </summary>
    public void ConnectToGameServer(string ip, int port)
    {
        m_NetSocket.ConnectGameServer(ip, port);
    }

    /// <summary>
    /// Closes only the game-server link. The lobby link and any running reconnect loop are left as
    /// they are.
    /// </summary>
    public void CloseGameServer()
    {
        m_NetSocket.CloseGameServer();
    }

    public void StartReconnect()
    {
        if (isEnableReconnect && !isReconnecting)
        {
            isReconnecting = true;
            // Started by name so that the StopCoroutine("reconnect") calls can stop it, because
            // Unity stops a string-started coroutine only by the same string. Renaming reconnect
            // breaks both the start and the stops. The isReconnecting check keeps a second loop
            // from starting.
            StartCoroutine("reconnect");
        }
    }

    /// <summary>
    /// Finishes a reconnect: clears the flag so the loop cannot start another attempt, asks the
    /// game server to restore the session, and then stops the coroutine. Callers use this once the
    /// game-server link is back, since the relogin request goes out on that link.
    /// </summary>
    public void EndReconnect()
    {
        Debuger.Log("Reconnect ended.");
        isReconnecting = false;
        // The relogin request goes out before the loop stops. It carries m_UserID, m_SessionId and
        // m_UserKey as they are at this moment.
        SendReqRelogindGame();
        StopCoroutine("reconnect");
    }

    /// <summary>
    /// Stops the loop without sending the relogin request, which is the difference from
    /// EndReconnect. Clearing isReconnecting first also lets StartReconnect begin a new loop later.
    /// </summary>
    public void InterruptReconnect()
    {
        Debuger.Log("Reconnect interrupted!!");
        isReconnecting = false;
        StopCoroutine("reconnect");
    }

    /// <summary>
    /// Coroutine body for StartReconnect. Each pass waits and then issues one game-server connect,
    /// so two attempts are always at least 5 s apart.
    /// </summary>
    private IEnumerator reconnect()
    {
        // The loop ends by itself at its next 5 s wake-up once isReconnecting is cleared.
        while (isReconnecting)
        {
            // The wait also comes before the first attempt, so the first retry happens 5 s after
            // StartReconnect. m_GameServerIp must be set by then, or ToString throws.
            yield return new WaitForSeconds(5);
            // Success is not checked here. The loop keeps reconnecting every 5 s until
            // EndReconnect or InterruptReconnect clears isReconnecting or stops the coroutine.
            ConnectToGameServer(m_GameServerIp.ToString(), m_GameServerPort);
            Debuger.Log("Try connecting..");
        }
    }

    /// <summary>
    /// False until ResetDisconnectCountDown arms it. UpdateDisconnectCountDown touches the timer
    /// only while this is true, so an unarmed countdown costs one check per frame.
    /// </summary>
    bool isDisconnectCountingDown = false;
    /// <summary>
    /// Seconds left before the lobby link is closed. It starts at the full budget, and
    /// ResetDisconnectCountDown sets it back to that budget each time it arms the countdown.
    /// </summary>
    float autoDisconnectTimer = AUTO_DISCONNECT_TIME;
    /// <summary>
    /// Arms or re-arms the countdown, and each call restarts the full AUTO_DISCONNECT_TIME.
    /// </summary>
    public void ResetDisconnectCountDown()
    {
        isDisconnectCountingDown = true;
        autoDisconnectTimer = AUTO_DISCONNECT_TIME;
    }

    /// <summary>
    /// Called once per frame from Update. It subtracts the frame time, so with the 10 s budget at a
    /// steady 60 frames per second about 600 frames pass before the timer goes below zero and the
    /// lobby link closes.
    /// </summary>
    void UpdateDisconnectCountDown()
    {
        if (isDisconnectCountingDown)
        {
            autoDisconnectTimer -= UnityEngine.Time.deltaTime;
            // Fires once. After it closes the lobby link, the countdown stays off until
            // ResetDisconnectCountDown is called again.
            if (autoDisconnectTimer < 0)
            {
                Debuger.Log("Auto disconnecting ......");
                // This calls CloseConnect only; CloseGameServer is not called here.
                CloseConnect();

                // Clamped to 0 so the field never keeps a negative remainder once the countdown
                // has fired.
                autoDisconnectTimer = 0;
                isDisconnectCountingDown = false;
            }
        }
    }
    #endregion
    /// <summary>
    /// Returns the instance this manager uses, not a copy.
    /// </summary>
    public NetSocket GetNetSocket()
    {
        return m_NetSocket;
    }

    #region HTTP
    /// <summary>
    /// Starts a new ReqHTTP coroutine on each call. Nothing here stops an earlier fetch, so two
    /// calls in a row run two downloads and both report to the login window.
    /// </summary>
    public void ReqServerListFromHTTP(bool bUseFixedIP = false)
    {
        StartCoroutine(ReqHTTP(bUseFixedIP));
    }

    /// <summary>
    /// Builds a server-list URL from the network mode and the address platform, downloads it with
    /// WWW, and then either loads the list into DBManager or asks the user whether to retry.
    /// </summary>
    IEnumerator ReqHTTP(bool bUseFixedIP)
    {
        string strAddress = string.Empty;

       // The fragment ends in '&' so the timestamp can follow it directly; for a bundle version of
       // 1.0 it reads "Version=1.0&".
       string strVersion = "Version=" + VersionManager.strBundleVersion + "&";

		
		if( GameApp.Instance().OuterNet )
		{

		    // Formal, Test and any other platform value each choose their own base address and
		    // query. Only Formal and Test include the Platform and Version parameters.
		    if( GameApp.Instance().HttpAddressPlatForm == HttpAddressPlatFormEnum.Formal )
		    {
				// The timestamp makes each request URL distinct, which keeps a cached list from
				// being returned.
				strAddress = "http://203.0.113.10/bridano/index.php/api/server/list?Platform=5&" + strVersion + DateTime.Now.ToString("yyyyMMddhhmmss");
		    }
		    else if( GameApp.Instance().HttpAddressPlatForm == HttpAddressPlatFormEnum.Test )
		    {
		        if (bUseFixedIP)
		        {
		            strAddress = "http://203.0.113.20/bridano/index.php/api/server/list";
		        }
		        else
		        {
		            strAddress = "http://203.0.113.20/bridano/index.php/api/server/list";
		        }

		        // The timestamp comes after Platform and Version. Its format pads every field to
		        // two digits, or four for the year, so the stamp is always 14 digits long.
		        strAddress = strAddress + "?Platform=4&" + strVersion + DateTime.Now.ToString("yyyyMMddhhmmss");
           }
		    else
		    {
		        if( bUseFixedIP )
		        {
		            strAddress = "http://203.0.113.10/bridano/index.php/api/server/list";
		        }
		        else
		        {
		            strAddress = "http://203.0.113.10/bridano/index.php/api/server/list";
		        }
		        // This platform sends no Platform or Version parameter; the query holds only the
		        // timestamp after '?'.
		        strAddress = strAddress + "?" + DateTime.Now.ToString("yyyyMMddhhmmss");
            }
		}
        else
        {
            // The LAN path reads the server list as an XML file from the LAN host.
            strAddress = "http://" + GameApp.Instance().LanAddress + "/serverlist/ServerList.xml";
            strAddress = strAddress + "?" + DateTime.Now.ToString("yyyyMMddhhmmss");
        }
        Debuger.Log(strAddress);
        WWW www = null;
        try
        {
            // Constructing WWW starts the download. An exception from the constructor is only
            // logged, and the coroutine carries on to the yield.
            www = new WWW(strAddress);
		} catch(Exception ex) {
			Debuger.LogWarning("<Connect HTTP error> Error.Message = " + ex.Message );
		}


        // The coroutine resumes here once the download has finished or failed.
        yield return www;

        if (www.error == null)
        {
            // LoadDataFromHTTP parses the response text. Its boolean result is kept on GameApp so
            // that other code can later check whether the list arrived.
            GameApp.Instance().IsGetServerListFromHTTPSuccess = DBManager.GetDBServer().LoadDataFromHTTP(www.text);

            // The success flag is stored either way, but the login window is only told when it is
            // open.
            if (GameApp.GetUIManager().GetWnd("LoginWnd").IsOpen())
            {
                (LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN) as LoginWndComponent).OnServerListReceive(GameApp.Instance().IsGetServerListFromHTTPSuccess);
            }
        }
        else
        {
            // After a failure it waits 1 s and then asks the user. OK retries with bUseFixedIP set
            // to true, and Cancel quits the application.
            yield return new WaitForSeconds(1);
            GameObject go = GameApp.GetUIManager().PopOkCancelMsgBoxWnd(this.GoOnReqServerList, this.CancelReqServerList, "180", string.Empty, "1", "2");
            // Only z changes, to -200; x and y keep the values the message box was opened with.
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -200);
        }
    }

    /// <summary>
    /// OK callback of the failure box. It asks again with bUseFixedIP true, which starts another
    /// ReqHTTP coroutine.
    /// </summary>
    void GoOnReqServerList()
    {
        ReqServerListFromHTTP(true);
    }

    /// <summary>
    /// Cancel callback of the failure box. Application.Quit ends the player but has no effect
    /// inside the Unity editor.
    /// </summary>
    void CancelReqServerList()
    {
        Application.Quit();
	}
	#endregion


    #region Lobby
    /// <summary>
    /// All request senders follow one pattern: fill the body, then the header, then send the
    /// marshaled bytes. In the header, uMsgSize is the number of bytes sent, and every frame
    /// carries the same magic. Marshal.SizeOf depends only on the struct layout, so taking it
    /// before the fields are set gives the same size. Methods that call SendProtocolToLobby use the
    /// lobby link; those that call SendProtocolToGS need the game-server link.
    /// </summary>
    public void SendKeepAlive()
    {
        // Lobby heartbeat carrying only m_UserID. Unlike _SendKeepAlive it is not gated by
        // m_LoginGSSuccess and does not change NoHeartbeatNum.
        TReqMsgKeepAlive toSend = new TReqMsgKeepAlive();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        // The magic is written as a literal in each sender, so a change to it has to be made in
        // each of them.
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_KEEPALIVE;

        // StructToBytes marshals the whole struct, and msgStructLength tells the socket how many
        // of those bytes form the frame.
        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Registration request on the lobby link. The guest fields default to empty strings, so a
    /// plain registration sends them blank. Unlike SendReqRegisterAccount_Lobby, it does not record
    /// the credentials for later reads.
    /// </summary>
    public void SendReqMsgUserRegister(string userName, string password, string inviteCode, string guestAccount = "", string guestPwd = "")
    {
        TReqMsgUserRegister toSend = new TReqMsgUserRegister();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.strUserName = userName; 
        toSend.strPasswd = password;
        toSend.strInviteNum = inviteCode;
        toSend.strGuestUniqueID = guestAccount;
        toSend.strGuestPasswd = guestPwd;
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_USERREGISTER;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Lobby request carrying the account credentials together with the e-mail address. Nothing is
    /// stored on this component.
    /// </summary>
    public void SendReqMsgUserBindEmail(string userName, string password, string emailAdress)
    {
        TReqMsgUserBindEmail toSend = new TReqMsgUserBindEmail();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.strUserName = userName;
        toSend.strPasswd = password;
        toSend.strEmail = emailAdress;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_USERBINDEMAIL;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Sends the old and new passwords together. m_PassWord is not updated here, so it keeps its
    /// earlier value until a login call sets it again.
    /// </summary>
    public void SendReqMsgUserChangePwd(string userName, string oldPassword, string newPassword)
    {
        TReqMsgUserChangePwd toSend = new TReqMsgUserChangePwd();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.strUserName = userName;
        toSend.strOldPasswd = oldPassword;
        toSend.strNewPasswd = newPassword;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_USERCHANGEPWD;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Only the user name is sent for password recovery; no stored field is read or changed.
    /// </summary>
    public void SendReqMsgUserFindPwd(string userName)
    {
        TReqMsgUserFindPwd toSend = new TReqMsgUserFindPwd();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.strUserName = userName;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_USERFINDPWD;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

	/// <summary>
	/// Lobby login with name and password. When the caller passes only a name, the default password
	/// argument is sent.
	/// </summary>
	public void SendLoginServerReq(string username, string password="111111") {
		
		// The credentials are stored before the send, so they are set even if the request never
		// arrives.
		m_UserName = username;
		m_PassWord = password;

        TReqMsgLoginServer toSend = new TReqMsgLoginServer();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.strName = username;
        toSend.strPasswd = password;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_LOGINSERVER;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}
	
	/// <summary>
	/// Asks the lobby to enter a game for userID. The request carries GameApp's GameType, a fixed
	/// game ID and channel, and m_LoginToken, so the token must already be set.
	/// </summary>
	public void SendLoginGameReq(uint userID) {

        TReqMsgLoginGame toSend = new TReqMsgLoginGame();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uMyId = userID;
        // A GameType of 0 is sent as 5. Convert.ToUInt16 throws OverflowException for values
        // outside 0..65535.
        if (Convert.ToUInt16(GameApp.Instance().GameType) == 0)
        {
            toSend.uGameType = (ushort)5;
        }
        else
        {
            toSend.uGameType = Convert.ToUInt16(GameApp.Instance().GameType);
        }
		
        // Game ID and channel are both fixed at 1 in every call; neither comes from a parameter.
        toSend.uGameId = 1;
        toSend.uGameChannel = 1;
        toSend.uLoginToken = m_LoginToken;
        					
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_LOGINGAME;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

	/// <summary>
	/// Logout request on the lobby link with m_UserID. It neither closes the connection nor clears
	/// any session field here.
	/// </summary>
	public void SendLogoutServer()
    {
        TReqMsgLogoutServer toSend = new TReqMsgLogoutServer();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_LOGOUTSERVER;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

    /// <summary>
    /// Lobby login carrying the server type, account, password and token, plus device and platform
    /// data gathered at send time. adId defaults to the string "0". Unlike SendLoginServerReq, it
    /// stores no credentials on this component.
    /// </summary>
    public void SendReqLoginLobby(uint gsType, string account, string password, string token, string adId = "0")
    {
        TReqMsgLoginLobby toSend = new TReqMsgLoginLobby();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_gameServerType = gsType;
        toSend.strAccount = account;
        toSend.strPassword = password;
        toSend.strToken = token;
        // The device model and unique identifier come from Unity's SystemInfo on every lobby
        // login.
        toSend.strPhoneModel = SystemInfo.deviceModel;
        toSend.strMacAddress = SystemInfo.deviceUniqueIdentifier;
        // The platform enum is cast to uint, so the server receives its numeric value.
        toSend.unPlatform = (uint)GameApp.Instance().YouMengPlatForm;
        toSend.strAdId = adId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_LOGIN_LOBBY;
        
        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Registers through the lobby and records the pending name and password. The guest fields
    /// default to empty strings for a registration without a guest account.
    /// </summary>
    public void SendReqRegisterAccount_Lobby(string userName, string password, string inviteCode, string guestAccount = "", string guestPwd = "")
    {
        TReqMsgRegisterAccount toSend = new TReqMsgRegisterAccount();
        int msgStructLength = Marshal.SizeOf(toSend);

        // The pending credentials are kept for RegisteringUserName and RegisteringPassword.
        registeringUserName = userName;
        registeringPassword = password;
        toSend.strAccount = userName;
        toSend.strPassword = password;
        toSend.strInviteNumber = inviteCode;
        toSend.strGuestUniqueID = guestAccount;
        toSend.strGuestPassword = guestPwd;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REGISTER_ACCOUNT;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Binds an e-mail address to an account through the lobby. The credentials are sent as given
    /// and not stored.
    /// </summary>
    public void SendReqAccountBindEmail_Lobby(string userName, string password, string emailAdress)
    {
        TReqMsgAccountBindEmail toSend = new TReqMsgAccountBindEmail();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.strAccount = userName;
        toSend.strPassword = password;
        toSend.strEmail = emailAdress;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_ACCOUNT_BIND_EMAIL;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Password change through the lobby. As with SendReqMsgUserChangePwd, m_PassWord is left
    /// untouched.
    /// </summary>
    public void SendReqAccountChangePwd_Lobby(string userName, string oldPassword, string newPassword)
    {
        TReqMsgAccountChangePwd toSend = new TReqMsgAccountChangePwd();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.strAccount = userName;
        toSend.strOldPassword = oldPassword;
        toSend.strNewPassword = newPassword;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_ACCOUNT_CHANGE_PWD;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);           
    }

    /// <summary>
    /// Password recovery through the lobby; the account name is the only body field.
    /// </summary>
    public void SendReqAccountFindPwd_Lobby(string userName)
    {
        TReqMsgAccountFindPwd toSend = new TReqMsgAccountFindPwd();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.strAccount = userName;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_ACCOUNT_FIND_PWD;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Checks an account through the lobby and stores the same name and password first, so they are
    /// set even if no answer comes back.
    /// </summary>
    public void SendReqCheckAccount_Lobby(string userName, string password)
    {
        TReqMsgCheckAccount toSend = new TReqMsgCheckAccount();
        int msgStructLength = Marshal.SizeOf(toSend);
        // Overwrites the same stored credentials that SendLoginServerReq sets.
        m_UserName = userName;
        m_PassWord = password;
        toSend.strAccount = userName;
        toSend.strPassword = password;
               
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_CHECK_ACCOUNT;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Lobby notice pairing m_UserID with GameApp's UserID and a fixed unDitchID of 10.
    /// SendReqRecordChannelInfo_GS sends a fuller version of this notice on the game-server link.
    /// </summary>
    public void SendReqRecordChannelInfo()
    {
        TNtyServerRecordDitchInfo toSend = new TNtyServerRecordDitchInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;   
        toSend.unDitchUserID = GameApp.Instance().UserID;
        toSend.unDitchID = 10;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_DITCHINFO;

        m_NetSocket.SendProtocolToLobby(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    #endregion

    /// <summary>
    /// Game-server request that restores a session from m_UserID, m_SessionId and m_UserKey.
    /// EndReconnect sends it right after a reconnect, so those three fields must survive the
    /// disconnect.
    /// </summary>
    public void SendReqRelogindGame()
    {
        TReqRelogindGame _ReqRelogindGame = new TReqRelogindGame();
        int msgStructLength = Marshal.SizeOf(_ReqRelogindGame);

        _ReqRelogindGame.unUserID = m_UserID;
        _ReqRelogindGame.uSessionID = m_SessionId;
        _ReqRelogindGame.uSessionKey = m_UserKey;


        _ReqRelogindGame.msgNote.uMsgSize = (uint)msgStructLength;
        _ReqRelogindGame.msgNote.uMsgMagic = 0xF1E2D3C4;
        _ReqRelogindGame.msgNote.uMsgType = 0x04;
        _ReqRelogindGame.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_RELOGINDGAME;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(_ReqRelogindGame), msgStructLength);
    }

	/// <summary>
	/// Sends the same three session values as SendReqRelogindGame, but in TReqLoginGameGS and under
	/// the MSG_LOGINGAMEGS command.
	/// </summary>
	public void SendReqLoginGameGS_GS()
    {
        TReqLoginGameGS _ReqLoginGameGS = new TReqLoginGameGS();
        int msgStructLength = Marshal.SizeOf(_ReqLoginGameGS);

        _ReqLoginGameGS.m_userID = m_UserID;
        _ReqLoginGameGS.m_sessionID = m_SessionId;
        _ReqLoginGameGS.m_accountKey = m_UserKey;
		
		
        _ReqLoginGameGS.msgNote.uMsgSize = (uint)msgStructLength;
        _ReqLoginGameGS.msgNote.uMsgMagic = 0xF1E2D3C4;
        _ReqLoginGameGS.msgNote.uMsgType = 0x04;
        _ReqLoginGameGS.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_LOGINGAMEGS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(_ReqLoginGameGS), msgStructLength);
	}

    /// <summary>
    /// Creates a character on the game server from a selection index and a nickname. No user ID is
    /// set in this struct.
    /// </summary>
    public void SendReqCreateUserGS_GS(uint selectId ,string nickName)
    {
        TReqCreateUserGS _ReqCreateUserGS = new TReqCreateUserGS();
        int msgStructLength = Marshal.SizeOf(_ReqCreateUserGS);

        _ReqCreateUserGS.m_selectNum = selectId;
        _ReqCreateUserGS.strUserName = nickName;


        _ReqCreateUserGS.msgNote.uMsgSize = (uint)msgStructLength;
        _ReqCreateUserGS.msgNote.uMsgMagic = 0xF1E2D3C4;
        _ReqCreateUserGS.msgNote.uMsgType = 0x04;
        _ReqCreateUserGS.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_CTEATEUSERGS;
        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(_ReqCreateUserGS), msgStructLength);
    }

	/// <summary>
	/// Game-server login carrying m_UserID, m_UserKey and m_LoginToken. Channel and table are fixed
	/// at 1 and the robot key at 0.
	/// </summary>
	public void SendLoginGameReq_GS()
    {
        GS_TReqMsgLoginGame _ReqLoginGameGS = new GS_TReqMsgLoginGame();
        int msgStructLength = Marshal.SizeOf(_ReqLoginGameGS);

        _ReqLoginGameGS.uMyId = m_UserID;
        _ReqLoginGameGS.uSessionKey = m_UserKey;
        _ReqLoginGameGS.uChannelId = 1;
        _ReqLoginGameGS.uTableId = 1;
        _ReqLoginGameGS.uRobotKey = 0;
        _ReqLoginGameGS.uLoginToken = m_LoginToken;

        _ReqLoginGameGS.msgNote.uMsgSize = (uint)msgStructLength;
        _ReqLoginGameGS.msgNote.uMsgMagic = 0xF1E2D3C4;
        _ReqLoginGameGS.msgNote.uMsgType = 0x04;
        _ReqLoginGameGS.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_LOGINGAME_GS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(_ReqLoginGameGS), msgStructLength);
	}

	/// <summary>
	/// Logout request on the game-server link with m_UserID. The link itself stays open.
	/// </summary>
	public void SendLogoutGameReq_GS()
    {
        GSReqMsgLogoutGame toSend = new GSReqMsgLogoutGame();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uMyId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_LOGOUTGAME;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

    /// <summary>
    /// Header-only request: no body field is assigned, so the struct's default body goes out with
    /// the header.
    /// </summary>
    public void SendReqMsgInitPlayerInfo_GS()
    {
        GSTReqMsgInitPlayerInfo toSend = new GSTReqMsgInitPlayerInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_INIT_PLAYER_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Asks the game server for the card bag of m_UserID; a fixed-size frame.
    /// </summary>
    public void SendReqMsgCardBagInfo_GS()
    {
        GSTReqMsgCardBagInfo toSend = new GSTReqMsgCardBagInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_CARDBAGINFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Sends a card's UUID and the IDs of the cards it consumes. A null cardList throws at Count
    /// before any buffer is built.
    /// </summary>
    public void SendReqMsgStrongCard_GS(ulong uniqueID, List<ulong> cardList)
    {
        int cardListSize = cardList.Count;
        GSTReqMsgStrongCard toSend = new GSTReqMsgStrongCard();
        int msgStructLength = Marshal.SizeOf(toSend);
        // The frame is the struct followed by one 8-byte card ID per list entry, and the buffer is
        // sized for both. With struct size S and 3 cards it is S + 24 bytes.
        byte[] msgBufferToSend = new byte[sizeof(UInt64) * cardListSize + msgStructLength];

        // uMsgSize has to count the appended IDs as well as the struct, so that it equals the
        // msgSize actually passed to the send.
        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)(sizeof(UInt64) * cardListSize);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_STRONG_CARD;
        toSend.unUserID = m_UserID;
        toSend.unCardUUID = uniqueID;
        // Must equal the number of IDs appended below.
        toSend.unTotalEatedCardNum = (uint)cardList.Count;
        
        // The struct bytes go first, so the IDs start at offset msgStructLength.
        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);
        int msgSize = msgStructLength;
        for (int i = 0; i < cardList.Count; i++)
        {                           
            // BitConverter writes in the host's byte order, which is little-endian on the usual
            // Unity targets, not network order.
            Array.Copy(System.BitConverter.GetBytes(cardList[i]), 0, msgBufferToSend, msgSize, sizeof(ulong));
            msgSize = msgSize + sizeof(UInt64);
        }

        // msgSize has grown by 8 per ID, so here it equals the buffer length. An empty list sends
        // the bare struct.
        m_NetSocket.SendProtocolToGS(msgBufferToSend, msgSize);
    }

    /// <summary>
    /// Uses the same struct-plus-ID-tail frame, but this struct carries no count field. The number
    /// of IDs can only be recovered as (uMsgSize − struct size) / 8.
    /// </summary>
    public void SendReqCardSynthesis(uint LianHuaType, List<ulong> cardList)
    {
        // An empty list sends the bare struct, because the buffer length and uMsgSize both come
        // out equal to msgStructLength.
        int cardListSize = cardList.Count;
        GSTReqCardSynthesis toSend = new GSTReqCardSynthesis();
        int msgStructLength = Marshal.SizeOf(toSend);
        byte[] msgBufferToSend = new byte[sizeof(UInt64) * cardListSize + msgStructLength];

        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)(sizeof(UInt64) * cardListSize);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_CARD_SYNTHESIS;
        // The parameter is copied unchanged into the struct's LianHuaType field.
        toSend.LianHuaType = LianHuaType;

        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);
        int msgSize = msgStructLength;
        for (int i = 0; i < cardList.Count; i++)
        {
            Array.Copy(System.BitConverter.GetBytes(cardList[i]), 0, msgBufferToSend, msgSize, sizeof(ulong));
            msgSize = msgSize + sizeof(UInt64);
        }

        m_NetSocket.SendProtocolToGS(msgBufferToSend,msgSize);
    }

    /// <summary>
    /// Uses the same struct-plus-tail frame as SendReqCardSynthesis and has no count field either.
    /// </summary>
    public void SendReqOrnamentSynthesis(uint LianHuaType, List<ulong> cardList)
    {
        // Same construction as SendReqCardSynthesis: the buffer, uMsgSize and final msgSize all
        // equal the struct size plus 8 bytes per list entry.
        int cardListSize = cardList.Count;
        GSTReqOrnamentSynthesis toSend = new GSTReqOrnamentSynthesis();
        int msgStructLength = Marshal.SizeOf(toSend);
        byte[] msgBufferToSend = new byte[sizeof(UInt64) * cardListSize + msgStructLength];

        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)(sizeof(UInt64) * cardListSize);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_ORNAMENT_SYNTHEIS;
        // The type value goes into lianhuaID here, which is a differently named field than in
        // GSTReqCardSynthesis.
        toSend.lianhuaID = LianHuaType;

        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);
        int msgSize = msgStructLength;
        for (int i = 0; i < cardList.Count; i++)
        {
            Array.Copy(System.BitConverter.GetBytes(cardList[i]), 0, msgBufferToSend, msgSize, sizeof(ulong));
            msgSize = msgSize + sizeof(UInt64);
        }

        m_NetSocket.SendProtocolToGS(msgBufferToSend, msgSize);
    }

    /// <summary>
    /// Sends the same struct as SendReqOrnamentSynthesis; only the command differs.
    /// </summary>
    public void SendReqOrnamentDirectSynthesis(uint LianHuaType, List<ulong> cardList)
    {
        // Same tail construction as SendReqOrnamentSynthesis; with 2 IDs the frame is the struct
        // size plus 16 bytes.
        int cardListSize = cardList.Count;
        GSTReqOrnamentSynthesis toSend = new GSTReqOrnamentSynthesis();
        int msgStructLength = Marshal.SizeOf(toSend);
        byte[] msgBufferToSend = new byte[sizeof(UInt64) * cardListSize + msgStructLength];

        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)(sizeof(UInt64) * cardListSize);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_Ornament_Direct_Synthesis;
        toSend.lianhuaID = LianHuaType;

        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);
        int msgSize = msgStructLength;
        for (int i = 0; i < cardList.Count; i++)
        {
            Array.Copy(System.BitConverter.GetBytes(cardList[i]), 0, msgBufferToSend, msgSize, sizeof(ulong));
            msgSize = msgSize + sizeof(UInt64);
        }

        m_NetSocket.SendProtocolToGS(msgBufferToSend, msgSize);
    }

    /// <summary>
    /// Requests a breakthrough for one card, identified by its 64-bit UUID, on behalf of m_UserID.
    /// </summary>
    public void SendReqCardBreakThrough_GS(ulong uniqueID)
    {
        GSReqMsgStarBreakThrough toSend = new GSReqMsgStarBreakThrough();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unCardUUID = uniqueID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_CARD_BREAK_THROUGH;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Sells several cards at once with the same struct-plus-8-byte-tail frame as
    /// SendReqMsgStrongCard_GS. With 4 cards the frame is the struct size plus 32 bytes.
    /// </summary>
    public void SendReqMsgSaleCard_GS(List<ulong> cardList)
    {
        int cardListSize = cardList.Count;
        GSReqMsgSaleStar toSend = new GSReqMsgSaleStar();
        int msgStructLength = Marshal.SizeOf(toSend);
        byte[] msgBufferToSend = new byte[sizeof(UInt64) * cardListSize + msgStructLength];
        
        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)(sizeof(ulong) * cardListSize);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_SALE_STAR;
        toSend.unUserID = m_UserID;
        // Must equal the number of 8-byte IDs appended after the struct.
        toSend.unSaleNum = (uint)cardListSize;

        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);
        int msgSize = msgStructLength;
        for (int i = 0; i < cardList.Count; i++)
        {
            Array.Copy(System.BitConverter.GetBytes(cardList[i]), 0, msgBufferToSend, msgSize, sizeof(ulong));
            msgSize = msgSize + sizeof(UInt64);
        }

        m_NetSocket.SendProtocolToGS(msgBufferToSend,msgSize);
    }

    /// <summary>
    /// One request covers several fight kinds. The switch chooses which ID goes into unID and which
    /// battle type the current battle scene gets; after it, the header is stamped and the request
    /// is sent.
    /// </summary>
    public void SendReqMsgPVE_GS(uint levelID, uint difficultyType = 1 ,  enGameFightType fightType = enGameFightType.GAME_FIGHT_TYPE_PVE, uint targetID = 0, BattleType battleType = BattleType.eContest )
    {
        TReqMsgPve toSend = new TReqMsgPve();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        // difficultyType goes into taskType for every fight kind, and it defaults to 1.
        toSend.taskType = difficultyType;
        // When a battle scene exists, its battle type is set before the request goes out. TEN
        // leaves the scene untouched, and a fightType not listed here leaves type and unID at
        // their defaults.
        switch (fightType)
        {
            case enGameFightType.GAME_FIGHT_TYPE_PVE:
                toSend.type = enGameFightType.GAME_FIGHT_TYPE_PVE;
                // PVE and PVE_MOP_UP send levelID, while PVP, WORLDBOSS and FRIEND send targetID.
                toSend.unID = levelID;

                // GetBattleScene's result is cast with as, so a scene of another type is treated
                // the same as no scene and only the request is sent.
                BattleScene pveBattle = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                if (pveBattle != null)
                    pveBattle.SetBattleType(BattleType.eNormal);
                break;
            // For PVP, WORLDBOSS and FRIEND the battle type comes from the battleType parameter,
            // which defaults to eContest.
            case enGameFightType.GAME_FIGHT_TYPE_PVP:
                toSend.type = enGameFightType.GAME_FIGHT_TYPE_PVP;
                toSend.unID = targetID;

                BattleScene pvpBattle = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                if (pvpBattle != null)
                    pvpBattle.SetBattleType(battleType);
                break;
            case enGameFightType.GAME_FIGHT_TYPE_WORLDBOSS:
                toSend.type = enGameFightType.GAME_FIGHT_TYPE_WORLDBOSS;
                toSend.unID = targetID;

                BattleScene worldBossBattle = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                if (worldBossBattle != null)
                    worldBossBattle.SetBattleType(battleType);
                break;
            case enGameFightType.GAME_FIGHT_TYPE_FRIEND:
                toSend.type = enGameFightType.GAME_FIGHT_TYPE_FRIEND;
                toSend.unID = targetID;

                BattleScene friendBattle = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                if (friendBattle != null)
                    friendBattle.SetBattleType(battleType);
                break;

            case enGameFightType.GAME_FIGHT_TYPE_PVE_MOP_UP:
                toSend.type = enGameFightType.GAME_FIGHT_TYPE_PVE_MOP_UP;
                toSend.unID = levelID;
                BattleScene mopUpBattle = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                if (mopUpBattle != null)
                    mopUpBattle.SetBattleType(BattleType.eNormal);
                break;

            case enGameFightType.GAME_FIGHT_TYPE_TEN:
                toSend.type = enGameFightType.GAME_FIGHT_TYPE_TEN;
                toSend.unID = levelID;
                break;
        }
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_PVE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// levelID is not sent. The battle type is always set to eContest.
    /// </summary>
    public void SendReqMsgPVP_GS(uint levelID, uint friendUserID)
    {
        // Accepts or starts a fight against another player, carrying m_UserID and the opponent's
        // ID.
        TReqMsgAcceptPVP toSend = new TReqMsgAcceptPVP();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        // friendUserID is the opponent's ID and is sent as unPVPUserID.
        toSend.unPVPUserID = friendUserID;

        BattleScene battle = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
        if (battle != null)
            battle.SetBattleType(BattleType.eContest);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_PVP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

	/// <summary>
	/// Attacks a monster by UUID with the fight type fixed to world boss. If a battle scene exists,
	/// it gets battleType before the request goes out.
	/// </summary>
	public void SendReqMsgPVM_GS(uint levelID, ulong unMonsterID, BattleType battleType = BattleType.eContest)
    {
        TReqMsgPVM toSend = new TReqMsgPVM();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.type = enGameFightType.GAME_FIGHT_TYPE_WORLDBOSS;
        toSend.unUserID = m_UserID;
        toSend.unMonsterUUID = unMonsterID;
        BattleScene battle = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
        if (battle != null)
            battle.SetBattleType(battleType);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_PVM;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);

		// The monster ID is logged in hex, and levelID is only logged, never sent.
		GameApp.GetWorldManager().PushLogText("ReqPVM with: " + levelID + ", " + unMonsterID.ToString("X") + ", " + battleType);
	}

    /// <summary>
    /// Sends a TReqProtocolTest body under the big-map command; only m_UserID is filled.
    /// </summary>
    public void SendTestProtocol()
    {
        TReqProtocolTest toSend = new TReqProtocolTest();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GETBIGMAPS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Both map and entry IDs are bytes, so callers can only pass values from 0 to 255.
    /// </summary>
    public void SendReqStarExchangeCard(byte mapID, byte ID)
    {
        TReqStarExchangeCard toSend = new TReqStarExchangeCard();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unMapID = mapID;
        toSend.unID = ID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_EXCHANGE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Asks for the star-exchange record of m_UserID; a fixed-size frame with no parameters.
    /// </summary>
    public void SendReqGetStarExchangedRecod()
    {
        TReqMsgGetStarExchangedRecod toSend = new TReqMsgGetStarExchangedRecod();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_STAR_EXCHANGED_RECOD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Sends the current team's card slots in order, with the captain set separately in the struct.
    /// cardList must not hold more than 12 IDs.
    /// </summary>
    public void SendReqConfigCardPos_GS(List<ulong> cardList, ulong captainId)
    {
        // GetMainRole must return a role, because both this log line and the nowTeam field below
        // read NowChoseTeam from it.
        Debuger.Log("SendReqConfigCardPos_GS " + GameApp.GetMainRole().NowChoseTeam);
        // The buffer is a fixed 10 KB scratch area, and only the first msgSize bytes are sent. The
        // frame is therefore the struct followed by exactly 12 card IDs of 8 bytes each, 96 bytes
        // in all, provided cardList holds at most 12 IDs.
        byte[] msgBufferToSend = new byte[10 * 1024];
        TReqMsgConfigCardPos toSend = new TReqMsgConfigCardPos();
       
        int msgStructLength = Marshal.SizeOf(toSend);
        // The tail length in uMsgSize comes from the marshaled size of TReqMsgConfigCardPos_Array,
        // not from the bytes written below. That struct has to stay equal to the 12 slots of 8
        // bytes the loops append, or the header will not describe the frame.
        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)Marshal.SizeOf(new TReqMsgConfigCardPos_Array());
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_CONFIG_CARD_POS;

        // The team index comes from the main role at send time, not from a parameter, so a team
        // switch has to happen before this call.
        toSend.nowTeam = GameApp.GetMainRole().NowChoseTeam;
        toSend.unUserID = m_UserID;
        // The padding loop below uses this field as its bound, so this value sets how many IDs are
        // written, while uMsgSize above is taken from TReqMsgConfigCardPos_Array.
        toSend.uCardNum = 12;   // 总是12个卡片位置
        toSend.unCaptainUUID = captainId;

        // The struct fills the start of the 10 KB buffer; bytes past msgSize are never sent.
        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);
        int msgSize = msgStructLength;
        
        for (int i = 0; i < cardList.Count; i++ )
        {
            Array.Copy(System.BitConverter.GetBytes(cardList[i]), 0, msgBufferToSend, msgSize, sizeof(ulong));
            msgSize = msgSize + sizeof(UInt64);
        }

        // Fills the unused slots with zero IDs so the tail always has uCardNum entries. For
        // example, 5 IDs passed are followed by 7 zero IDs.
        for(int i = cardList.Count; i < toSend.uCardNum; i++)
        {
            Array.Copy(System.BitConverter.GetBytes((ulong)0), 0, msgBufferToSend, msgSize, sizeof(ulong));
            msgSize = msgSize + sizeof(UInt64);
        }
        
        m_NetSocket.SendProtocolToGS(msgBufferToSend,msgSize);
    }

    /// <summary>
    /// Sets a captain card. The body has its own uMsgType field for the type parameter, separate
    /// from msgNote.uMsgType in the header.
    /// </summary>
    public void SendReqSetCaptainGS(ulong captainId, byte type)
    {
        TReqMsgSetCaptain toSend = new TReqMsgSetCaptain();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unCardUUID = captainId;
        toSend.uMsgType = type;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_CONFIG_CAPATIN;
        
        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Asks for the friend list of m_UserID; a fixed-size frame.
    /// </summary>
    public void SendReqGetFriendList_GS()
    {
        TReqMsgGetFriendList toSend = new TReqMsgGetFriendList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_FRIEND;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Header-only request for recommended friends; no body field is set.
    /// </summary>
    public void SendReqRecommendFriend_GS()
    {
        TReqMsgRecommendFriend toSend = new TReqMsgRecommendFriend();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_RECOMMEND;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// The tail entries here are 4-byte user IDs, not 8-byte ones. Three users add 12 bytes to the
    /// frame.
    /// </summary>
    public void SendReqOperMultiFriend_GS(byte operType, List<uint> userId)
    {
        // Applies one operation type to several users at once. A null userId list throws at Count.
        TReqMsgOperMultiFriend toSend = new TReqMsgOperMultiFriend();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.OperType = operType;
        // UserNumber tells the receiver how many 4-byte IDs follow the struct.
        toSend.UserNumber = (uint)userId.Count;

        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)userId.Count * 4;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_OPER_MULTI_FRIEND;

        byte[] msgBufferToSend = new byte[msgStructLength + userId.Count * 4];
        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);

        for (int i = 0; i < userId.Count; i++)
        {
            // msgStructLength serves as the write cursor, so after the loop it holds the full
            // frame length passed to the send.
            Array.Copy(System.BitConverter.GetBytes(userId[i]), 0, msgBufferToSend, msgStructLength, 4);
            msgStructLength += 4;
        }
        m_NetSocket.SendProtocolToGS(msgBufferToSend, msgStructLength);
    }

    /// <summary>
    /// Searches friends by keyword. The keyword is assigned to the struct's string field as given.
    /// </summary>
    public void SendReqSearchFriendByName_GS(string keyword)
    {
        TReqMsgSearchFriendByName toSend = new TReqMsgSearchFriendByName();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.szFriendName = keyword;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_SEK_FRIEND;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Invites invitedUserId on behalf of m_UserID; a fixed-size frame.
    /// </summary>
    public void SendReqInviteFriend_GS(uint invitedUserId)
    {
        TReqMsgInviteFriend toSend = new TReqMsgInviteFriend();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unInvitedUserID = invitedUserId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_INVITE_FRIEND;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Accepts a friend request from agreedUserId for m_UserID.
    /// </summary>
    public void SendReqAgreeAddFriend_GS(uint agreedUserId)
    {
        TReqMsgAgreeAddFriend toSend = new TReqMsgAgreeAddFriend();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unAgreedUserID = agreedUserId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_AGREE_ADD_FRIEND;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Rejects a friend request from rejectUserId for m_UserID.
    /// </summary>
    public void SendReqRejectFriend_GS(uint rejectUserId)
    {
        TReqMsgRejectFriend toSend = new TReqMsgRejectFriend();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unRejectUserID = rejectUserId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REJECT_FRIEND;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Removes delUserId from m_UserID's friends.
    /// </summary>
    public void SendReqDelFriend_GS(uint delUserId)
    {
        TReqMsgDelFriend toSend = new TReqMsgDelFriend();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unDelUserID = delUserId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DEL_FRIEND;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Asks for details of one friend, sending m_UserID and the friend's ID.
    /// </summary>
    public void SendReqGetFriendInfo_GS(uint friendUserId)
    {
        TReqMsgGetFriendInfo toSend = new TReqMsgGetFriendInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unFriendUserID = friendUserId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_FRIEND_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Asks to add action points for m_UserID; the byte type is passed through unchanged.
    /// </summary>
    public void SendReqAddAp_GS(byte type)
    {
        TReqMsgAddAp toSend = new TReqMsgAddAp();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;
        toSend.uType = type;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_ADD_AP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Asks for the base activity information of m_UserID.
    /// </summary>
    public void SendReqActBaseInfo()
    {
        GSTReqActBaseInfo toSend = new GSTReqActBaseInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_ACT_BASE_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Sends exactly the same frame as SendReqActBaseInfo.
    /// </summary>
    public void SendReqActBaseInfo2()
    {
        GSTReqActBaseInfo toSend = new GSTReqActBaseInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_ACT_BASE_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Asks for the level-award activity state of m_UserID.
    /// </summary>
    public void SendReqActBodyLevelAward()
    {
        GSTReqActBodyLevelAward toSend = new GSTReqActBodyLevelAward();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_ACT_BODY_LEVEL_AWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Claims one level award by its byte ID for m_UserID.
    /// </summary>
    public void SendReqDoActLevelAward(byte id)
    {
        GSTReqDoActLevelAward toSend = new GSTReqDoActLevelAward();
        int msgStructLength = Marshal.SizeOf(toSend);
        toSend.uAwardId = id;
        toSend.uUserId = m_UserID;
        
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACT_LEVEL_AWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Asks for the gate-award activity state of m_UserID.
    /// </summary>
    public void SendReqActBodyGateAward()
    {
        GSTReqActBodyGateAward toSend = new GSTReqActBodyGateAward();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_ACT_BODY_GATE_AWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Claims one gate award by its byte ID for m_UserID.
    /// </summary>
    public void SendReqDoActGateAward(byte id)
    {
        GSTReqDoActGateAward toSend = new GSTReqDoActGateAward();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uAwardId = id;
        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACT_GATE_AWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Asks for the worship activity state of m_UserID.
    /// </summary>
    public void SendReqActBodyWorship()
    {
        GSTReqActBodyWorship toSend = new GSTReqActBodyWorship();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_ACT_BODY_WORSHIP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Header-only worship request; unlike SendReqActBodyWorship it sets no user ID.
    /// </summary>
    public void SendReqDoActWorship()
    {
        GSTReqDoActWorship toSend = new GSTReqDoActWorship();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACT_WORSHIP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
   
    public void SendReqGetBasicCardsInfo()
    {
        // Asks for the basic cards of m_UserID; the frame is the bare struct.
        TReqMsgGetBasicCardsInfo toSend = new TReqMsgGetBasicCardsInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_BASIC_CARDS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqMonsterIndexList_GS(uint levelId)
    {
        // Asks for the monster list of a level; the level ID goes into unPointID.
        GSTReqMonsterIndexList toSend = new GSTReqMonsterIndexList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unPointID = levelId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_TOWER_MONSTER_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqClimbTower_GS(uint levelId)
    {
        // Climbs one tower level for m_UserID. The body's unMsgType is fixed at 9 in every call.
        GSTReqClimbTower toSend = new GSTReqClimbTower();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unMsgType = 9;
        toSend.unID = levelId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_CLIMB_TOWER;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

	public void SendReqGetBestTower_GS()
    {
        // Asks for the best tower result of m_UserID.
        GSTReqGetBestTower toSend = new GSTReqGetBestTower();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_BEST_TOWER;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

    public void SendReqBuyRelive_GS()
    {
        // Buys a revive for m_UserID; no parameters are taken.
        GSTReqRelive toSend = new GSTReqRelive();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_BUY_RELIVE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

	public void SendReqSweepTower_GS()
    {
        // Sweeps the tower for m_UserID; no parameters are taken.
        GSTReqSweepTower toSend = new GSTReqSweepTower();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_TOWER_SWEEP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

    public void SendReqGetExploreStepReward_GS(uint exploreId)
    {
        // Only the explore ID is set; this struct carries no user ID from this method.
        TReqGetExploreStepState toSend = new TReqGetExploreStepState();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.ui32ExploreID = exploreId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_EXPLORE_STEPREWAED;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetGuildList_GS(uint pageNum)
    {
        // Asks for one page of the guild list; pageNum goes out unchanged.
        GSReqGetGuildListMsg toSend = new GSReqGetGuildListMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_pageNum = pageNum;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GUILD_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetGuildDetail_GS(uint guildId)
    {
        // Asks for the details of one guild by ID.
        GSReqGetGuildDetailMsg toSend = new GSReqGetGuildDetailMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_ID = guildId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GUILD_DETAIL;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqCreateGuild_GS(string guildName, uint badgeId, uint iconId)
    {
        // Creates a guild from a name and two appearance IDs. The name goes out as given.
        GSReqCreateGuildMsg toSend = new GSReqCreateGuildMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_name = guildName;
        // Both IDs are narrowed to byte, so 256 is sent as 0.
        toSend.m_badge = (byte)badgeId;
        toSend.m_pattern = (byte)iconId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_CREATE_GUILD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqCheckRepeatedGuildNameMsg_GS(string guildName)
    {
        // Asks whether a guild name is already taken, before or without creating a guild.
        GSReqCheckRepeatedGuildNameMsg toSend = new GSReqCheckRepeatedGuildNameMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_name = guildName;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_CHK_REPEATED_GUILD_NAME;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqSearchGuild_GS(string guildNameOrId)
    {
        // Searches guilds; the single string field is sent whether it holds a name or an ID.
        GSReqSearchGuildMsg toSend = new GSReqSearchGuildMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_name = guildNameOrId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_SEARCH_GUILD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqApplyJoinGuild_GS(uint guildId)
    {
        // Applies to join a guild by ID; the applicant is not set in this struct.
        GSReqApplyJoinGuildMsg toSend = new GSReqApplyJoinGuildMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_guildID = guildId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_APPLY_JOIN_GUILD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqCancelApplyJoinGuild_GS(uint playerId, uint guildId)
    {
        GSReqProcessApplyJoinGuildMsg toSend = new GSReqProcessApplyJoinGuildMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_applyUserID = playerId;
        toSend.m_guildID = guildId;
        // This method and SendReqProcessApplyJoinGuild_GS share one struct and command and differ
        // only in m_type. That method sends 1 to agree and 2 to reject; this one sends 3.
        toSend.m_type = 3;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_PROC_APPLY_JOIN_GUILD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetGuildMemberList_GS(byte listType)
    {
        // Asks for a guild member list; listType chooses which list and goes out as m_type.
        GSReqGetGuildMemberListMsg toSend = new GSReqGetGuildMemberListMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_type = listType;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_GUILD_MEMBER_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqProcessApplyJoinGuild_GS(uint playerId, bool agree)
    {
        // Decides one join application by player ID. m_guildID is not assigned here, so it goes
        // out at its default value, while SendReqCancelApplyJoinGuild_GS fills it.
        GSReqProcessApplyJoinGuildMsg toSend = new GSReqProcessApplyJoinGuildMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_applyUserID = playerId;
        toSend.m_type = (byte)(agree ? 1 : 2);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_PROC_APPLY_JOIN_GUILD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqManagerGuildMember_GS(uint memberId, byte manageType)
    {
        // Applies a management action to one member; manageType and memberId go out unchanged.
        GSReqManagerGuildMemberMsg toSend = new GSReqManagerGuildMemberMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_type = manageType;
        toSend.m_memberID = memberId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_MGR_GUILD_MEMBER;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqEditGuildInfo_GS(byte newIconId, byte newBadgeId, uint newQQGroupNum, string newGuildNotice)
    {
        // Edits guild details in one request. The byte IDs are sent as passed, with no narrowing
        // needed here.
        GSReqEditGuildInfoMsg toSend = new GSReqEditGuildInfoMsg();
        int msgStructLength = Marshal.SizeOf(toSend);
       
        toSend.m_pattern = newIconId;
        toSend.m_badge = newBadgeId;
        toSend.m_qq = newQQGroupNum;
        toSend.m_notice = newGuildNotice;
 
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_EDIT_GUILD_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqDonateGuild_GS(byte donateType)
    {
        // Donates to the guild; donateType goes out as m_type.
        GSReqDonateGuildMsg toSend = new GSReqDonateGuildMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_type = donateType;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_DONATE_GUILD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqATKGuildBoss_GS(uint bossId)
    {
        // Attacks a guild boss by ID.
        GSReqATKGuildBossMsg toSend = new GSReqATKGuildBossMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_guildBossID = bossId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_ATK_GUILD_BOSS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetGuildBossTeam_GS(uint guildId)
    {
        // Asks for the boss team of a guild by ID.
        GSReqGetGuildBossTeamMsg toSend = new GSReqGetGuildBossTeamMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_guildID = guildId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GUILD_BOSS_TEAM;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    // 领取对战奖励
    public void SendReqGetGuildDamageReward_GS(uint rewardId)
    {
        // Claims one damage reward of the guild battle by ID.
        GSReqGetGuildDamageRewardMsg toSend = new GSReqGetGuildDamageRewardMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_rewardID = rewardId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_RECV_GUILD_ATK_REWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetGuildRank_GS(byte rankType)
    {
        // Asks for a guild ranking; rankType goes out as m_rankFlag.
        GSReqGetGuildRankMsg toSend = new GSReqGetGuildRankMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_rankFlag = rankType;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_GUILD_RANK;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqBuyGuildShopItem_GS(uint itemId)
    {
        // Buys one guild shop item by ID.
        GSReqBuyGuildShopItemMsg toSend = new GSReqBuyGuildShopItemMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_itemID = itemId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_BUY_GUILD_SHOP_ITEM;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqViewGuildDropList_GS(uint guildId)
    {
        // Asks for the drop list of a guild.
        GSReqViewGuildDropListMsg toSend = new GSReqViewGuildDropListMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_guildID = guildId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_VIEW_GUILD_DROP_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqMgrGuildDropQueue_GS(byte operType, uint guildId, uint itemId, uint queueUserId = 0)
    {
        // Changes a guild drop queue. queueUserId defaults to 0 when the caller omits it.
        GSReqMgrGuildDropQueueMsg toSend = new GSReqMgrGuildDropQueueMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_operType = operType;
        toSend.m_guildID = guildId;
        toSend.m_itemID = itemId;
        toSend.m_queueUserID = queueUserId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_MGR_GUILD_DROP_QUEUE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqViewGuildDropQueue_GS(uint guildId, uint itemId)
    {
        // Asks for the drop queue of one item in one guild.
        GSReqViewGuildDropQueueMsg toSend = new GSReqViewGuildDropQueueMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_guildID = guildId;
        toSend.m_itemID = itemId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_VIEW_GUILD_DROP_QUEUE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqBuyGuildATKBossCount_GS(uint buyNum = 1)
    {
        // Buys guild boss attack counts; buyNum defaults to 1.
        GSReqBuyGuildATKBossCountMsg toSend = new GSReqBuyGuildATKBossCountMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_num = buyNum;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_BUY_ATK_GUILD_BOSS_COUNT;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetLastWeekGuildATKBossRankReward_GS()
    {
        // Header-only request for last week's guild boss ranking reward.
        GSReqGetLastWeekGuildATKBossRankRewardMsg toSend = new GSReqGetLastWeekGuildATKBossRankRewardMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_LAST_WEEK_GUILD_ATK_BOSS_RANK_REWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqViewGuildBossWeekDropList_GS(uint guildId)
    {
        // Asks for a guild's weekly boss drop list.
        GSReqViewGuildBossWeekDropListMsg toSend = new GSReqViewGuildBossWeekDropListMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.m_guildID = guildId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_VIEW_GUILD_BOSS_WEEK_DROP_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    
    public void SendReqDreamlandExplore_GS()
    {
        Debuger.Log("SendReqDreamlandExplore_GS");
        // Header-only dreamland explore request; the log line runs before the struct is built.
        ReqDreamlandExploreMsg toSend = new ReqDreamlandExploreMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_DREAMLAND_EXPLORE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// The tail is the whole team array from DreamLandData, 8 bytes per entry. That array must not
    /// be null.
    /// </summary>
    public void SendDreamlandATKBoss_GS()
    {
        Debuger.Log("SendDreamlandATKBoss_GS" + DreamLandData.Instance().DreamlandInfo.m_bossGroupType);
        ReqDreamlandATKBossMsg toSend = new ReqDreamlandATKBossMsg();
        // The team array is read once and used for both uMsgSize and the tail, so the header and
        // the bytes written always agree on its length.
        ulong[] cards = DreamLandData.Instance().GetDreamlandTeamArray();
       
        int msgStructLength = Marshal.SizeOf(toSend);
        // bossGroupType is read from DreamlandInfo, which must be set before this call, as the log
        // line above also reads it.
        toSend.bossGroupType = DreamLandData.Instance().DreamlandInfo.m_bossGroupType;

        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)cards.Length * 8;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_DREAMLAND_ATTACK_BOSS;


        byte[] msgBufferToSend = new byte[msgStructLength + cards.Length * 8];
        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);

        for (int i = 0; i < cards.Length; i++)
        {
			Array.Copy(System.BitConverter.GetBytes(cards[i]), 0, msgBufferToSend, msgStructLength, sizeof(ulong));
            msgStructLength += sizeof(ulong);
        }

        m_NetSocket.SendProtocolToGS(msgBufferToSend, msgStructLength);
        Debuger.Log("Send length : " + msgStructLength);
    }

    public void SendReqDreamlandRevive_GS(uint dbid)
    {
        Debuger.Log("SendReqDreamlandRevive_GS"+ dbid);
        ReqDreamlandReviveMsg toSend = new ReqDreamlandReviveMsg();
        // The tail is always 15 four-byte slots with only the first one filled; the rest go out as
        // zero. That makes a constant 15 × 4 = 60-byte tail.
        uint[] cards = new uint[15];
        cards[0] = dbid;
        // The struct size is taken after the tail array is set up, but it depends only on the
        // layout, so the order makes no difference.
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)cards.Length * 4;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_DREAMLAND_REVIVE;


        byte[] msgBufferToSend = new byte[msgStructLength + cards.Length * 4];
        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);

        for (int i = 0; i < cards.Length; i++)
        {
            Array.Copy(System.BitConverter.GetBytes(cards[i]), 0, msgBufferToSend, msgStructLength, sizeof(uint));
            msgStructLength += sizeof(uint);
        }

        m_NetSocket.SendProtocolToGS(msgBufferToSend, msgStructLength);
        Debuger.Log("Send length : " + msgStructLength);
    }

    public void SendReqDreamlandOpenBox_GS(uint openOrLeave = 1)
    {
        Debuger.Log("SendReqDreamlandOpenBox_GS");
        // Opens the dreamland box or leaves; openOrLeave defaults to 1 and goes out as type.
        ReqDreamlandOpenBoxMsg toSend = new ReqDreamlandOpenBoxMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.type = openOrLeave;
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_DREAMLAND_OPEN_BOX;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqSelectBasicCards(uint selectedId, string userName)
    {
        // Selects the starting cards and sends the player name with them, for m_UserID.
        TReqMsgSelectBasicCards toSend = new TReqMsgSelectBasicCards();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;
        toSend.uSelectId = selectedId;
        toSend.strPlayerName = userName;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_SELECT_BASIC_CARDS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqBaseAchieveInfo()
    {
        // Asks for the base achievement information of m_UserID.
        TReqBaseAchieveInfo toSend = new TReqBaseAchieveInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_BASE_ACHIEVE_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqAllAchievements()
    {
        // Asks for all achievements of m_UserID.
        TReqAllAchievements toSend = new TReqAllAchievements();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_ALL_ACHIEVEMENTS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqAllIllustrations()
    {
        // Asks for all illustrations of m_UserID.
        TReqAllIllustrations toSend = new TReqAllIllustrations();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_ALL_ILLUSTRATIONS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqAllFameRewards()
    {
        // Asks for all fame rewards of m_UserID.
        TReqAllFameRewards toSend = new TReqAllFameRewards();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_ALL_FAME_REWARDS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    #region ActionPrize
    public void SendReqActionPrizeList()
    {
        // The header is stamped before the window check, so a call blocked by an open WaitingWnd
        // still builds the struct and then drops it.
        TMsgReqActionPrizeList toSend = new TMsgReqActionPrizeList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_ACTION_PRIZE_LIST;

        // The open WaitingWnd also acts as a guard: while it is open, further calls send nothing.
        // The request goes out again only after something closes that window.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
        }
    }

    public void SendReqActionPrizeInfo(ulong[] prizeId)
    {
        // Asks for several prizes at once. A null prizeId array throws at Length before anything
        // is sent.
        TMsgReqActionPrizeInfor toSend = new TMsgReqActionPrizeInfor();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uCount = (uint)prizeId.Length;
        // uCount and uMsgSize both come from prizeId.Length, so with 2 IDs the tail is 16 bytes
        // and uCount is 2.
        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)prizeId.Length * 8;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_ACTION_PRIZE_INFO;

        byte[] msgBufferToSend = new byte[msgStructLength + prizeId.Length * 8];
        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);

        for (int i = 0; i < prizeId.Length; i++)
        {
            Array.Copy(System.BitConverter.GetBytes(prizeId[i]), 0, msgBufferToSend, msgStructLength, sizeof(ulong));
            msgStructLength += sizeof(ulong);
        }

        m_NetSocket.SendProtocolToGS(msgBufferToSend, msgStructLength);
    }

    public void SendReqReceiveActionPrize(ulong prizeId)
    {
        // Claims one action prize by its 64-bit ID.
        TMsgReqReceiveActionPrize toSend = new TMsgReqReceiveActionPrize();
        int msgStructLength = Marshal.SizeOf(toSend);
        toSend.uActionPrizeID = prizeId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_RECEIVE_ACTION_PRIZE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqReceiveAllActionPrize()
    {
        // Header-only request that claims every action prize at once.
        TMsgReqReceiveAllActionPrize toSend = new TMsgReqReceiveAllActionPrize();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_RECEIVE_ALL_ACTION_PRIZE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    #endregion

    public void SendReqExploreGS(uint exploreID, bool isAutoExplore = false)
    {
        // Starts an exploration for m_UserID. isAutoExplore becomes unFlag 1 when true and 0 when
        // false.
        TReqMsgExplore toSend = new TReqMsgExplore();
        int msgStructLength = Marshal.SizeOf(toSend);
        toSend.unUserID = m_UserID;
        toSend.unExploreID = exploreID;
        toSend.unFlag = (byte)(isAutoExplore ? 1 : 0);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_EXPLORE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetHelperBoxList()
    {
        // Asks for the helper box list of m_UserID.
        TReqMsgGetHelperBoxList toSend = new TReqMsgGetHelperBoxList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_HELPER_BOX_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetBoxInfo(ulong unBoxOrMonsterUUID)
    {
        // Asks for details of a box or monster; the same UUID field serves both.
        TReqMsgGetBoxOrMonsterInfo toSend = new TReqMsgGetBoxOrMonsterInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unBoxOrMonsterUUID = unBoxOrMonsterUUID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_BOX_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetExploreReward(byte msgType, ulong unBoxOrMonsterUUID)
    {
        // Claims an exploration reward. The body's own uMsgType carries msgType, separate from the
        // header field.
        TReqMsgExploreReward toSend = new TReqMsgExploreReward();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uMsgType = msgType;
        toSend.unUserID = m_UserID;
        toSend.unBoxOrMonsterUUID = unBoxOrMonsterUUID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_EXPLORE_REWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetRoleInfoByUID(uint friendUserID)
    {
        // Asks for another player's role information by user ID.
        TReqMsgGetRoleInfoByUID toSend = new TReqMsgGetRoleInfoByUID();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unFriendUserID = friendUserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_ROLEINFO_BY_UID;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqDelTheBoxInfo(ulong unBoxUUID)
    {
        // Deletes one box record of m_UserID by UUID.
        TReqMsgDelTheBoxInfo toSend = new TReqMsgDelTheBoxInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unBoxUUID = unBoxUUID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_DEL_THE_BOX_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetFriendBoxList()
    {
        // Asks for the friend box list of m_UserID.
        TReqMsgGetFriendBoxList toSend = new TReqMsgGetFriendBoxList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_FRIEND_BOX_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetBoxHelpedUserList(ulong unBoxUUID)
    {
        // Asks which users helped with one box.
        TReqMsgGetBoxHelpedUserList toSend = new TReqMsgGetBoxHelpedUserList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unBoxUUID = unBoxUUID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_HELP_USER_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqMsgGetAllBoxCountdown()
    {
        // Asks for the countdowns of all boxes of m_UserID.
        TReqMsgGetAllBoxCountdown toSend = new TReqMsgGetAllBoxCountdown();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_ALL_BOX_COUNDDOWN;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqJoinHelperList(byte uMsgType, ulong unBoxOrMonsterUUID)
    {
        // Joins a helper list for a box or monster; the body's uMsgType carries the caller's
        // value.
        TReqMsgJoinHelperList toSend = new TReqMsgJoinHelperList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.uMsgType = uMsgType;
        toSend.unBoxOrMonsterUUID = unBoxOrMonsterUUID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_JOIN_HELPERLIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
                                   
    //Gashapon
	public void SendReqGashaponInfo()
    {
        // Asks for gashapon information for m_UserID.
        TMsgReqGashaponInfo toSend = new TMsgReqGashaponInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_GASHAPON_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}


    public void SendTReqMyDrawCardData()
    {
        // Header-only request for draw-card data.
        TMsgReqDrawCardData toSend = new TMsgReqDrawCardData();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DG_REQ_ACTIVITY_MSG;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void SendTReqMyDrawCard(uint SendType)
    {
        Debuger.Log("=========================================SendTReqMyDrawCard" + SendType);
        // Draws cards; SendType goes out as type and is also logged.
        GSTReqDrawCard toSend = new GSTReqDrawCard();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.type = SendType;
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_DRAW_CARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
	
	public void SendReqShilianInfo()
	{
	    // Header-only request for the shilian information list.
	    GSReqShilianinfoList toSend = new GSReqShilianinfoList();
	    int msgStructLength = Marshal.SizeOf(toSend);
		
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_SHILIAN_INFO;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

	public void SendReqBuyShilian(uint shiLianId)
	{
	    // Buys one shilian by ID.
	    GSTReqBuyShilian toSend = new GSTReqBuyShilian();
        int msgStructLength = Marshal.SizeOf(toSend);
		
		toSend.nShilianID = shiLianId;
		
	    toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_BUY_SHILIAN;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

    public void SendReqShilianMopup(uint shiLianId)
    {
        // Sweeps one shilian by ID.
        GSReqShilianMopup toSend = new GSReqShilianMopup();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.nShilianID = shiLianId;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_XIAODANG_MOPUP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
	
	public void SendReqBuyExporePoint()
	{
	    // Header-only request to buy explore points.
	    GSReqBuyExporePoint toSend = new GSReqBuyExporePoint();
        int msgStructLength = Marshal.SizeOf(toSend);
		
		
	    toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_BUY_EXPORE_POINT;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

    public void SendReqOpenEgg(int TypeIndex)
    {
        // Opens an egg. TypeIndex is cast to uint, so a negative value wraps to a large number.
        TMsgReqOpenEgg toSend = new TMsgReqOpenEgg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;
        toSend.uSubMsgType = (uint)TypeIndex;
        

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_OPEN_EGG;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

	public void SendReqGetEgg(int TypeIndex, int uOpNums)
    {
        // Gets eggs; TypeIndex and uOpNums are both cast to uint, so negatives wrap.
        TMsgReqGetEgg toSend = new TMsgReqGetEgg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;
        toSend.uSubMsgType = (uint)TypeIndex;
        toSend.uOpNum = (uint)uOpNums;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_GET_EGGS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendLaBaGetEgg(int uOpNums)
    {
        // Asks for a gold prize; uOpNums is cast to uint, so a negative value wraps.
        TMsgReqGetGoldPrize toSend = new TMsgReqGetGoldPrize();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;
        toSend.uOpNum = (uint)uOpNums;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_GET_FEATHER_PRIZE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqPointCardsInfo()
    {
        // Asks for point-card information of m_UserID.
        TMsgReqPointCardsInfo toSend = new TMsgReqPointCardsInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_DOT_CARDS_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }


    public void SendReqPointExchange(uint CardID)
    {
        // Exchanges points for one card by ID.
        TMsgReqPointExchange toSend = new TMsgReqPointExchange();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;
        toSend.uCardId = CardID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_DOT_EXCHANGE_CARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

	public void SendReqSilverElemsInfo()
    {
        // Asks for silver element information of m_UserID.
        TMsgReqSilverElemInfo toSend = new TMsgReqSilverElemInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_SILVER_ELEMS_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

	public void SendTMsgReqGoldEggPrize()
    {
        // Asks for the gold egg prize of m_UserID.
        TMsgReqGoldEggPrize toSend = new TMsgReqGoldEggPrize();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GOLD_EGG_PRIZE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqRobSilverElem(int TargetID, int ElementNum)
    {
        // Robs silver elements from a target. Both int arguments are cast to uint, so negatives
        // wrap.
        TMsgReqRobSilverElem toSend = new TMsgReqRobSilverElem();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;
        toSend.unTargetId = (uint)TargetID;
        toSend.uSilverElemNum = (uint)ElementNum;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_ROB_SILVER_ELEM;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqFreshSilverTargets(uint elem)
    {
        // Refreshes the silver target list; elem goes out as uSilverElemNum.
        TMsgReqFreshSilverTargets toSend = new TMsgReqFreshSilverTargets();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;
        toSend.uSilverElemNum = elem;


        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_SUB_REQ_FRESH_SILVER_TARGETS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetMonsterInfo(ulong unMonsterUUID)
    {
        // Asks for details of one monster by UUID.
        TReqMsgGetMonsterInfo toSend = new TReqMsgGetMonsterInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unMonsterUUID = unMonsterUUID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_MONSTER_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetMonsterRecordList()
    {
        // Asks for the monster record list of m_UserID.
        TReqMsgGetMonsterRecordList toSend = new TReqMsgGetMonsterRecordList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_GET_MONSTER_RECORD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetFriendMonsterList()
    {
        // Asks for the monster list of m_UserID's friends.
        TReqMsgGetFriendMonsterList toSend = new TReqMsgGetFriendMonsterList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_FRIEND_MONSTER_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqUserMonsterList()
    {
        // Asks for m_UserID's own monster list.
        TReqUserMonsterList toSend = new TReqUserMonsterList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_USER_MONSTER_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetMonsterAttactedList(ulong unMonsterID)
    {
        // Asks who has attacked one monster.
        TReqGetMonsterAttactedList toSend = new TReqGetMonsterAttactedList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unMonsterUUID = unMonsterID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_ATTACKED_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqDelOneMonsterRecord(ulong unMonsterID)
    {
        // Deletes one monster record by UUID.
        TReqMsgDelOneMonsterRecord toSend = new TReqMsgDelOneMonsterRecord();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unMonsterUUID = unMonsterID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DEL_MONSTER_RECORD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqSaveGreetingWords(string strGreetingWords)
    {
        // Saves greeting words; the string goes out as given and no user ID is set.
        TReqSaveGreetingWords toSend = new TReqSaveGreetingWords();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.GreetingWords = strGreetingWords;
       

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_SAVE_GREETING_WORDS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendChangeName(string sNewName)
    {
        // Renames the player; the new name is the only body field.
        TReqModifyPlayerName toSend = new TReqModifyPlayerName();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.szNewUserName = sNewName;
       
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_MODIFY_PLAYER_NAME;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }


	public void SendReqSaveNewhandGuideID( int levelID )
	{
	    // Saves the finished guide ID; levelID is the value sent.
	    GSTReqSaveNewhandGuideID toSend = new GSTReqSaveNewhandGuideID();
		int msgStructLength = Marshal.SizeOf(toSend);
		
		// Narrowed to short, so values above 32767 wrap to negative.
		toSend.FinishedGuideID = (short)levelID;
		
	    toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_SAVE_GUIDE_ID;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

	public void SendReqRecharge( int YBNum )
	{
	    // Sends a recharge amount in nDimond.
	    GSTReqUpgradeVIPLevel toSend = new GSTReqUpgradeVIPLevel();
		int msgStructLength = Marshal.SizeOf( toSend );
		
		// Narrowed to short, so amounts above 32767 wrap to negative.
		toSend.nDimond = ( short )YBNum;
		
		toSend.msgNote.uMsgSize = ( uint )msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = ( ushort )MSG_CMD_DEFINE.MSG_GS_CHARGE_DIMOND;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

	public void SendGMMsg( string sCommand )
	{
		// Sends a GM command string together with its length.
		GSTReqGMCommand toSend = new GSTReqGMCommand();
		int msgStructLength = Marshal.SizeOf( toSend );
		
		toSend.strCommand = sCommand;
		// Holds the command's length in characters, truncated to 16 bits.
		toSend.msgSize = (ushort)sCommand.Length;

		toSend.msgNote.uMsgSize = ( uint )msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = ( ushort )MSG_CMD_DEFINE.MSG_GS_GM_COMMAND;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

    /// <summary>
    /// targetName must not be null, since its Length is read.
    /// </summary>
    public void SendChatMsg(byte channel, string content, string targetName = "")
    {
        // Encoding happens before anything else so the size check can reject the message before a
        // struct is built. A null content throws here.
        byte[] byteArr = System.Text.Encoding.UTF8.GetBytes(content);
        // The limit counts UTF-8 bytes: 540 / 3 = 180 bytes, which is 180 ASCII characters or 60
        // three-byte characters. Content over the limit is not sent; instead it shows notice "232"
        // and hands the text back to the chat window.
        if (byteArr.Length > 540 / 3)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("232", true);
            ChatWnd comp = GameApp.GetUIManager().GetWnd("ChatWnd") as ChatWnd;
            if (comp != null)
                comp.RecoverUnsentMsg();

            return;
        }

        // Only reached when the content fits; nothing on this path touches the chat window.
        GSTReqChat toSend = new GSTReqChat();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.channel = channel;
        toSend.roleName = targetName;
        toSend.content = content;
        // These two sizes are string lengths in UTF-16 characters, not the UTF-8 byte count
        // checked above.
        toSend.roleNameSize = (ushort)targetName.Length;
        toSend.contentSize = (ushort)content.Length;

        // The header size is the marshaled struct size, the same value as msgStructLength. This
        // header sets size, magic and command only.
        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_CHAT;

		m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

    public void SendMail(string title, string content, string targetName = "")
    {
		// Both encodings are done before the size check so either field can reject the mail. Null
		// title or content throws here.
		byte[] contentByteArr = System.Text.Encoding.UTF8.GetBytes(content);
        byte[] titleByteArr = System.Text.Encoding.UTF8.GetBytes(title);
        // Both limits count UTF-8 bytes: the title may have at most 61 and the content at most
        // 1501. Anything longer returns without sending and without telling the user.
        if (titleByteArr.Length > 20 * 3 + 1 || contentByteArr.Length > 500 * 3 + 1)
        {         
            return;
        }

        // As in SendChatMsg, only size, magic and command are set in the header.
        TReqSendMail toSend = new TReqSendMail();
        int msgStructLength = Marshal.SizeOf(toSend);
        string Blank = string.Empty;

        toSend.title = title + Blank;
        toSend.content = content + Blank;
        // Here contentSize is the UTF-8 byte count, whereas SendChatMsg sends a character count.
        toSend.contentSize = (ushort)contentByteArr.Length;        
        toSend.targetname = targetName;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_SEND_MAIL;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    
    public void ReqMailTitleAndstate(ushort fromId, ushort toId)
    {
        // Asks for mail titles and states, sending fromId and toId as given.
        TReqMailTitle toSend = new TReqMailTitle();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.fromId = fromId;
        toSend.toId = toId;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_MAIL_TITLE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqMailContent(uint mailId)
    {
        // Asks for the content of one mail by ID.
        TReqMailContent toSend = new TReqMailContent();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.mailId = mailId;
     
        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_MAIL_CONTENT;
    
        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqDeleteMail(uint mailId = 0)
    {
        // Deletes a mail; mailId defaults to 0 when the caller omits it.
        TReqDeleteMail toSend = new TReqDeleteMail();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.mailId = mailId;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_DELTETE_MAIL;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqIAPVerify(string kRreceipt, int currency, int iCount)
    {
        // Verifies an in-app purchase receipt together with the currency and count.
        GSReqIAPVerify toSend = new GSReqIAPVerify();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.strReceipt = kRreceipt;
        toSend.currency = currency;
        toSend.iCount = iCount;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GSREQIAPPOINTVerify;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqRegisterPushID(string clientId)
    {
        // Registers a push ID; channelID is fixed at 10 in every call.
        GSReqRegistPushID toSend = new GSReqRegistPushID();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.pushID = clientId;
        toSend.channelID = (byte)10;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_REGISTE_PUSHID;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqSetPushMask(uint pushMask)
    {
        // Sets the push mask; pushMask goes out unchanged.
        GSSetPushMask toSend = new GSSetPushMask();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.pushMask = pushMask;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_SET_PUSHMASK;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqPvPRank(bool bIsTop = false)
    {
        // Asks for the PvP ranking; bIsTop defaults to false.
        TReqPvPRank toSend = new TReqPvPRank();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.bTop = bIsTop;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_PVPRANK;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqPvP(int iRank)
    {
        // Starts a ranked PvP fight against the given rank.
        TReqPvP toSend = new TReqPvP();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.iRank = iRank;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_RANK_PVP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqShowCard(ulong uCardId, uint uToPlayerID, byte uChannel)
    {
        // Shows a card to a player on a channel.
        TRequestShowCard toSend = new TRequestShowCard();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uCardID = uCardId;
        toSend.uToPlayerId = uToPlayerID;
        toSend.uChannel = uChannel;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_SHOW_CARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Uses TRequestShowCard's layout with every body field left at zero, so only the command
    /// identifies this request.
    /// </summary>
    public void ReqBuyRankPvPCount()
    {
        // The struct comes from TRequestShowCard, and no body field is assigned.
        TRequestShowCard toSend = new TRequestShowCard();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_BUY_RANK_PVP_COUNT;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqCommonPvP(uint iUserId)
    {
        // Starts a common PvP fight against a player ID.
        TReqCommonPvP toSend = new TReqCommonPvP();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.iPlayerID = iUserId;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_COMMON_REQ_PVP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqPvPReward()
    {
        // Header-only request for the PvP reward.
        TReqPvPRankRewrd toSend = new TReqPvPRankRewrd();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REQ_PVP_REWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqBuyPrestigeItem(uint uId, uint uCount)
    {
        // Buys a prestige item; the header is filled before the body here, which changes nothing
        // in the bytes.
        ReqBuyPrestigeItem toSend = new ReqBuyPrestigeItem();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_BUY_PRESTIGE_ITEM;
        toSend.uId = uId;
        toSend.uCount = uCount;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqMysticalShopItem()
    {
        // Header-only request for the prestige shop configuration.
        TReqMysticalShopItem toSend = new TReqMysticalShopItem();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_PRESTIGE_SHOP_COFIG;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void BuyPrestigeShopItem(int slotId)
    {
        // Buys from one prestige shop slot; slotId goes out as ID.
        TReqBuyMysticalShopItem toSend = new TReqBuyMysticalShopItem();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_BUY_PRESTIGE_SHOP_ITEM;
        toSend.ID = slotId;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqFreshMysticalShop()
    {
        // Header-only request to refresh the mystical shop.
        TReqRefreshMysticalShopItem toSend = new TReqRefreshMysticalShopItem();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_MYSTICAL_SHOP_REFRESH;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqReduceMonsterCoolingTime(int payPrize, int buyNum)
    {
        // Buys energy to shorten a monster's cooling time.
        TReqReduceMonsterCoolingTime toSend = new TReqReduceMonsterCoolingTime();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        // uNeedDiamond is narrowed to ushort and uBuyEnergyCount to byte, so a buyNum of 300 goes
        // out as 44.
        toSend.uNeedDiamond = (ushort)payPrize;
        toSend.uBuyEnergyCount = (byte)buyNum;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_REDUCE_MONSTER_COOLINGTIME;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqCompleteZhanShu(int SendID)
    {
        // Saves a completed battle lesson for m_UserID.
        TReqSaveBattleLession toSend = new TReqSaveBattleLession();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        // Narrowed to byte, so chapter IDs above 255 wrap.
        toSend.uChapterID = (byte)SendID;


        toSend.msgNote.uMsgSize =(uint) System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_SAVE_BATTLE_LESSIONID;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqBuyZhanShuCard(int SendID, uint DBID)
    {
        // SendID is narrowed to byte as in SendReqCompleteZhanShu; DBID goes into unCardID
        // unchanged.
        TReqBuyBattleLessionCard toSend = new TReqBuyBattleLessionCard();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.uChapterID = (byte)SendID;
        toSend.unCardID = DBID;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_BUY_BATTLE_LESSIONCARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetBattleLessonInfo() 
    {
        // Asks for the battle lesson records of m_UserID.
        TReqGetBattleLessionRecordList toSend = new TReqGetBattleLessionRecordList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_BATTLE_LESSION_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqSkillLevelUp(uint skillID, UInt64 CardUniqeID)
    {
        // Levels up one skill on one card for m_UserID.
        GSTReqSkillLevelUp toSend = new GSTReqSkillLevelUp();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unSkillID = skillID;
        toSend.unCardUUID = CardUniqeID;

        toSend.msgNote.uMsgSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_SKILL_LEVEL_UP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSTReqDoActiTurnTable(uint seqID, byte type)
    {
        // Spins the activity turntable; seqID and type go out as given.
        GSReqDoActiTurnTable toSend = new GSReqDoActiTurnTable();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.mType = type;
        toSend.seqID = seqID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACTI_TURNTABLE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSReqFreshTurnTable(uint seqid)
    {
        // Refreshes the turntable for the given sequence ID.
        GSReqFreshTurnTable toSend = new GSReqFreshTurnTable();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.seqID = seqid;

        toSend.msgNote.uMsgSize= (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_FRESH_TURNTABLE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }


    public void SendGSTReqCardSplit(UInt64 uCard)
    {
        // Splits one card by UUID for m_UserID.
        GSTReqCardSplit toSend = new GSTReqCardSplit();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;
        toSend.uCard = uCard;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_CARD_SPLIT;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSTReqCardRestore(UInt64 uCard, byte type)
    {
        // Restores a card; type goes out as uReliveType.
        GSTReqCardRestore toSend = new GSTReqCardRestore();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserId = m_UserID;
        toSend.uCard = uCard;
        toSend.uReliveType = type;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_CARD_RELIVE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSTReqMajorEveryDayTaskReward(uint mission, uint type)
    {
        // Claims a daily task reward for m_UserID.
        GSTReqMajorEveryDayTaskReward toSend = new GSTReqMajorEveryDayTaskReward();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unMissionID = mission;
        toSend.unMissionType = type;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_MAJOR_EVERYDAYTASK_GET;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSTReqMajorTaskInfo()
    {
        // Asks for the major task information of m_UserID.
        GSTReqMajorTaskInfo toSend = new GSTReqMajorTaskInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_MAJOR_GET_TASKINFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSTReqMajorMissionState()
    {
        // Asks for the major mission state of m_UserID.
        GSTReqMajorMissionState toSend = new GSTReqMajorMissionState();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_MAJOR_MISSION_STATE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSTReqMajorProtoss()
    {
        // Asks for the major protoss information of m_UserID.
        GSTReqMajorProtoss toSend = new GSTReqMajorProtoss();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_MAJOR_PROTOSS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSTReqMajorBreak(uint mission, byte evolution, UInt64 unMajorCard)
    {
        // Breaks through a major card for a mission, with evolution and card UUID.
        GSTReqMajorBreak toSend = new GSTReqMajorBreak();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unMissionID = mission;
        toSend.unEvolution = evolution;
        toSend.unMajorCardUUID = unMajorCard;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_MAJOR_BREAK;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSTReqDelMajorCard(UInt64 deleteUUID)
    {
        // Deletes a major card by UUID for m_UserID.
        GSTReqDelMajorCard toSend = new GSTReqDelMajorCard();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;
        toSend.unCardUUID = deleteUUID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_MAJOR_DELCARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

	#region OpenChannelInfoConnectServer
	public void SendReqRecordChannelInfo_GS()
    {
        // Logs the platform as a byte before building the request.
        Debug.Log("SendReqRecordChannelInfo_GS#" + (byte)GameApp.Instance().YouMengPlatForm);
        GSTNtyServerRecordChannelInfo toSend = new GSTNtyServerRecordChannelInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = m_UserID;

        // GameApp's UserID goes into unDitchUserID while m_UserID goes into unUserID, as in the
        // lobby version.
        toSend.unDitchUserID = GameApp.Instance().UserID;
        // Joins the device fields as "Key:value" pairs separated by '|'.
        toSend.deviceInfo = "Model:" + SystemInfo.deviceModel + "|System:" + SystemInfo.operatingSystem + "|UniqueMEI:" + SystemInfo.deviceUniqueIdentifier + "|Name:" + SystemInfo.deviceName
            + "|Type:" + SystemInfo.deviceType;
        // Convert.ToUInt32 throws OverflowException for a negative GameType.
        toSend.unAreaNO = Convert.ToUInt32(GameApp.Instance().GameType);
 
        toSend.unDitchID = 10;
                                                                  
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DITCH_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    #endregion

    public void SendReqNewhandEventInfo(uint eventID, UInt64 boxID = 0)
    {
        // Asks for a newbie event; boxID defaults to 0 when omitted.
        GSReqNewhandEventInfo toSend = new GSReqNewhandEventInfo();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.eventID = eventID;
        toSend.m_BoxID = boxID;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
      
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_UP_GRADE_EVENT;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSReqDoTimePrize(byte DoThisTimePrize)
    {
       // Claims a timed prize by its byte ID.
       GSReqDoTimePrize toSend = new GSReqDoTimePrize();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.prizeID = DoThisTimePrize;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
       
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_SOMETIME_PRIZE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetFeatRewardItem(UInt16 id)
    {
        // Claims one feat reward by a 16-bit ID.
        GSReqGetFeatReward toSend = new GSReqGetFeatReward();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.rewardID = id;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_FEAT_REWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetFeatRank(byte rankFlag)
    {
        // Asks for the feat ranking; rankFlag goes out unchanged.
        GSReqGetFeatRank toSend = new GSReqGetFeatRank();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.rankFlag = rankFlag;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_FEAT_RANK_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqDrawFeatRankRewardYesterday()
    {
        // Header-only request for yesterday's feat rank reward.
        GSReqDrawFeatRankRewardYesterday toSend = new GSReqDrawFeatRankRewardYesterday();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACTI_DRAW_YESTERDAY_REWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqGSReqBuyFeatShopGoods( uint goodid,uint count )
    {
        // Buys feat shop goods by ID and count.
        GSReqBuyFeatShopGoods toSend = new GSReqBuyFeatShopGoods();
        int msgStructLength = Marshal.SizeOf( toSend );

        toSend.count = count;
        toSend.goodsID = goodid;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_BUY_FEAT_GOODS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqBuyVipBox( UInt16 goodid)
    {
        // Buys a VIP box by a 16-bit ID.
        GSReqBuyVipBox toSend = new GSReqBuyVipBox();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.boxID = goodid;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_BUY_VIPBOX;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

	public void RequestChipExchange(UInt32 uicardid,byte type)
    {
        // Exchanges fragments for a card, sending the card ID, m_UserID and a type.
        TReqUseFragmentChangeCard toSend = new TReqUseFragmentChangeCard();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unCardID = uicardid;
        toSend.unUserID = m_UserID;
        toSend.uType = type;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_USEFRAGMENT_CHANGE_CARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqChipList(uint playerID)
    {
        TReqtGetFragmentLst toSend = new TReqtGetFragmentLst();
        int msgStructLength = Marshal.SizeOf(toSend);
        // The user ID comes from the playerID parameter rather than m_UserID.
        toSend.unUserID = playerID;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_FRAAGMENT_LIST;
        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    #region Unity
    void Start()
    {
        // Calls _SendKeepAlive by name, first after 1 s and then every 15 s, so renaming that
        // method silently stops the heartbeat. The heartbeat only sends once m_LoginGSSuccess is
        // true.
        InvokeRepeating("_SendKeepAlive", 1, 15);
    }

    
    public void ConectTestServer()
    {
    }

        
    void Update()
    {
        // The socket is pumped from here once per frame; no other method in this class calls Run.
        m_NetSocket.Run();

        UpdateDisconnectCountDown();
    }

    void OnDestroy()
    {
		// Close and CloseGameServer are separate calls, and both are made so that neither link
		// outlives this component.
		m_NetSocket.Close();
        m_NetSocket.CloseGameServer();
    }
    #endregion
    #region 私有方法
     
     
    /// <summary>
    /// Target of the InvokeRepeating call in Start, so it runs every 15 s whether or not a
    /// game-server link exists.
    /// </summary>
    void _SendKeepAlive()
    {
        if (m_LoginGSSuccess)
        {

            GSReqMsgKeepAlive toSend = new GSReqMsgKeepAlive();
            int msgStructLength = Marshal.SizeOf(toSend);

            toSend.unUserID = m_UserID;

            toSend.msgNote.uMsgSize = (uint)msgStructLength;
            toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
            toSend.msgNote.uMsgType = 0x04;
            toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_KEEPALIVE;

            m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
            // Counts heartbeats sent. Nothing in this class lowers the count; the public setter is
            // the only way back to zero.
            NoHeartbeatNum++;
        }
    }

    private string GetHostAddresses(string hostname,string defaultIP)
    {
        string IP = string.Empty;
        try
        {
            // Resolves the host name and uses the first address returned. Only HostNotFound falls
            // back to defaultIP; any other socket error returns an empty string. Non-socket
            // exceptions propagate, such as a null host name or an empty result array at ips[0].
            IPAddress[] ips = Dns.GetHostAddresses(hostname);
            IP = ips[0].ToString();
        }
        catch (System.Net.Sockets.SocketException socketError)
        {
            if ((socketError.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound))
            {
                IP = defaultIP;
            }
        }
        
        return IP;
    }
    #endregion

    #region 登陆奖励

    /// <summary>
    /// Uses the level-award struct; only the command differs from SendReqDoActLevelAward. The user
    /// ID comes from the main role rather than m_UserID.
    /// </summary>
    public void ReqDoActLoginAward(byte uAwardID)
    {
        // Claims a login award by ID.
        GSTReqDoActLevelAward toSend = new GSTReqDoActLevelAward();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uAwardId = uAwardID;
        toSend.uUserId = GameApp.GetMainRole().UserID;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACT_LOGIN_AWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqActBodyLoginAward() 
    {
        // Asks for the login-award activity of the main role.
        GSTReqActBodyLoginAward toSend = new GSTReqActBodyLoginAward();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = GameApp.GetMainRole().UserID;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_ACT_BODY_LOGIN_AWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqDoActDiamondRand()
    {
        // Header-only request for the diamond draw activity.
        GSTReqDoActDiamondRand toSend = new GSTReqDoActDiamondRand();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACT_DIAMOND_RAND;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqActBodyDiamondRand() 
    {
        // Asks for the diamond draw activity of the main role.
        GSTReqActBodyDiamondRand toSend = new GSTReqActBodyDiamondRand();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = GameApp.GetMainRole().UserID;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_ACT_BODY_DIAMOND_RAND;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// 行动力恢复活动
    /// </summary>
    public void ReqActBodyApRecover() 
    {
        // Asks for the action-point recovery activity, using the main role's user ID rather than
        // m_UserID.
        GSTReqActBodyApRecover toSend = new GSTReqActBodyApRecover();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uUserId = GameApp.GetMainRole().UserID;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_ACT_Ap_INFO;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqDoActApRecover()
    {
        // Header-only request to claim action-point recovery.
        GSTReqDoActApRecover toSend = new GSTReqDoActApRecover();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACT_AP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// 活动同步
    /// </summary>
    public void ReqActConfigs(uint uConfigVersion) 
    {
        // Sends the caller's config version with the main role's user ID.
        GSTReqActConfigs toSend = new GSTReqActConfigs();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uConfigVersion = uConfigVersion;
        toSend.uUserId = GameApp.GetMainRole().UserID;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_ACT_CONFIGS;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }


    public void ReqFirstChargeReward()
    {
        // Header-only request for the first-charge reward.
        GSReqDrawFirstChargeReward toSend = new GSReqDrawFirstChargeReward();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DRAW_FIRST_CHARGE_REWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqBuyLimitPackage(uint type)
    {
       // Buys a limited package by type.
       GSReqBuyLimitPackage toSend = new GSReqBuyLimitPackage();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.packageType = type;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_BUY_LIMIT_PACKAGE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqDoSpecialPackageSingle(uint type)
    {
        // Claims a special package; the argument goes out as seqID.
        GSReqDoSpecialPackageSingle toSend = new GSReqDoSpecialPackageSingle();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.seqID= type;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_SPECIAL_PACKAGE_SINGLE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqDoActiTotalCharge(uint chargeRMB)
    {
        // Claims a total-charge reward. The body is set before the size is taken, which the size
        // does not depend on.
        GSReqDoActiTotalCharge toSend = new GSReqDoActiTotalCharge();
        toSend.chargeRMB = chargeRMB;

        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACTI_TOTAL_CHARGE;


        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqDoActiWeekMonthVip(byte  rewardType, byte weekMonthFlag)
    {
        // Claims a weekly or monthly VIP reward with two byte values.
        GSReqDoActiWeekMonthVip toSend = new GSReqDoActiWeekMonthVip();
        toSend.rewardType = weekMonthFlag;
        toSend.weekMonthFlag = rewardType;

        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACTI_WEEK_MONTH_VIP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqGiftCode(byte channel, string code)
    {
        // Redeems a gift code on a channel.
        GSReqGiftCode toSend = new GSReqGiftCode();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.Channel = channel;
        toSend.Code = code;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_GIFT_CODE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    #endregion

    public void ReqGetTowerRankList(byte uMsgType)
    {
        // Asks for the tower ranking with the main role's user ID.
        GSTReqGetTowerRankList toSend = new GSTReqGetTowerRankList();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.uMsgType = uMsgType;
        toSend.unUserID = GameApp.GetMainRole().UserID;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_TOWER_RANK_LIST;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqGetTowerRankReward()
    {
        // Claims the tower rank reward for the main role.
        GSTReqGetTowerRankReward toSend = new GSTReqGetTowerRankReward();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.unUserID = GameApp.GetMainRole().UserID;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_TOWER_RANK_REWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqDoActiOneCharge(uint chargeRMB)
    {
        // Claims a one-charge activity reward.
        GSReqDoActiOneCharge toSend = new GSReqDoActiOneCharge();
        toSend.chargeRMB = chargeRMB;

        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACTI_ONE_CHARGE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    /// <summary>
    /// Sends the GSReqDoActiOneCharge layout; only the command differs from ReqDoActiOneCharge.
    /// </summary>
    public void ReqDoActiTotalConsume(uint chargeRMB)
    {
        GSReqDoActiOneCharge toSend = new GSReqDoActiOneCharge();
        toSend.chargeRMB = chargeRMB;

        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_ACTI_TOTAL_CONSUME;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqBuyMoonBox(uint type, uint num)
    {
        // Buys moon boxes by type and number.
        GSReqBuyMoonBox toSend = new GSReqBuyMoonBox();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.type = type;
        toSend.num = num;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_BUY_MOON_BOX;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqOpenMoonBox(uint type)
    {
        // Opens a moon box by type.
        GSReqOpenMoonBox toSend = new GSReqOpenMoonBox();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.type = type;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_OPEN_MOON_BOX;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqDoubleDiamond()
    {
        // Header-only double-diamond request.
        GSReqDoubleDiamond toSend = new GSReqDoubleDiamond();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_DOUBLE_DIAMOND;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqRepeatedlyRecharge()
    {
        // Header-only repeated-recharge request.
        GSReqRepeatedlyRecharge toSend = new GSReqRepeatedlyRecharge();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_TOPUP_REPEAT_REQ_OPEN_BOX;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqAppActive(string mac, string idfa)
    {
        // Reports app activation with a MAC string and an IDFA string.
        GSNtyAppActive toSend = new GSNtyAppActive();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.strMac = mac;
        toSend.strIDFA = idfa;

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_APP_ACTIVE_REQ;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqUserShare(uint type)
    {
       // Reports a user share by type.
       GSReqUserShare toSend = new GSReqUserShare();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.mType = type;
      

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_USER_SHARE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void ReqCanBuyWeekMonthVipTimeCheck(byte type)
    {
        // Checks whether a weekly or monthly VIP can be bought.
        GSReqCanBuyWeekMonthVip toSend = new GSReqCanBuyWeekMonthVip();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.vipType = type;


        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;

        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_CAN_BUY_WEEK_MOON_VIP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public  void SendGSReqBuyMopUpCount()
    {
        // Header-only request to buy mop-up counts.
        GSReqBuyMopUpCount toSend = new GSReqBuyMopUpCount();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_BUY_MOPUP_COUNT;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqRecordVersionNum_GS()
    {
        // Records the client version on the game server.
        GSReqVersionNum toSend = new GSReqVersionNum();
        int msgStructLength = Marshal.SizeOf(toSend);

        // Built as the bundle version, a dot, then the data version number; for example, bundle
        // "1.2" with data 7 gives "1.2.7".
        toSend.strVersionNum = VersionManager.strBundleVersion + "." + VersionManager.VersionDataNumber.ToString();

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_VERSION_RECORD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGSReqBuyProp(uint id)
    {
        // Buys a prop; id goes out as boxID.
        GSReqBuyProp toSend = new GSReqBuyProp();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.boxID = id;
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_BUY_PROP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public  void ReqDoSpecialPackage(uint id)
    {
        // Buys a special package; id goes out as actiType.
        GSReqDoSpecialPackage toSend = new GSReqDoSpecialPackage();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.actiType = id;
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_BUY_SPECIAL_PACKAGE_CODE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqGetSenvenDayLoginReward(byte day)
    {
        // Claims a seven-day login reward by day.
        GSRegSevenDay toSend = new GSRegSevenDay();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.day = day;
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_SEVEN_DAY;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqDobuyGrowUp()
    {
        // Header-only request to buy the growth plan.
        MsgReqDoActGrowPlan toSend = new MsgReqDoActGrowPlan();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_BUY_GROW_PLAN;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqDoGetThisDayGrowUp(byte whatDay)
    {
        // Claims one day of the growth plan.
        TMsgReqGetThisDayGrowPlan toSend = new TMsgReqGetThisDayGrowPlan();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.thisDay = whatDay;

        toSend.msgNote.uMsgSize =(uint) msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_REQ_GET_GOLW_UP_DAY;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqDoWeekendCharge(uint whatDay)
    {
        // Claims a weekend-charge reward by day.
        GSReqDoWeekendChargeMsg toSend = new GSReqDoWeekendChargeMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.day = whatDay;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_WEEKEND_CHARGE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void DoReqChongJi(uint whatDay)
    {
        // Claims a level-rush reward; whatDay goes out as rowID.
        ReqGetRushUserLevelReward toSend = new ReqGetRushUserLevelReward();
        int msgStructLength = Marshal.SizeOf(toSend);
        Debuger.Log("ReqGetRushUserLevelReward +ReqGetRushUserLevelReward +" + whatDay);
        toSend.rowID = whatDay;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_CHONGJI_REQ;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void SendReqGetThisDayPerfectContinuousCharge()
    {
        // Header-only request for continuous-charge data.
        GSReqGetThisDayContinuousCharge toSend = new GSReqGetThisDayContinuousCharge();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_GET_ACTI_PERFOR_CHARGE;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void SendReqGetThisDayPerfectContinuousXiaoFei()
    {
        // Same struct as the charge request, with the consumption command.
        GSReqGetThisDayContinuousCharge toSend = new GSReqGetThisDayContinuousCharge();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_GET_ACTI_PERFOR_XIAOFEI;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void SendReqEditCardGroupName(string EditName)
    {
        // Renames the card group chosen on the main role.
        GSReqEditCardGroupsName toSend = new GSReqEditCardGroupsName();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.NowChoseTeam = GameApp.GetMainRole().NowChoseTeam;
        toSend.EditName = EditName;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_EDIT_CARD_GROUPSNAME;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void SendReqSwitchCardGroup(byte thisSwitch)
    {
        GSReqSwitchGroup toSend = new GSReqSwitchGroup();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.NowChoseTeam = GameApp.GetMainRole().NowChoseTeam;
        // thisSwitch is the value that goes out as NowChoseTeam.
        toSend.NowChoseTeam = thisSwitch;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_SWITCH_CARD_GROUP;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
    public void ReqUserPhone(string address)
    {
        // Fetches address over HTTP in a coroutine and shows one notice based on the reply.
        StartCoroutine(WaitForUserPhone(address));
    }

    IEnumerator WaitForUserPhone(string address)
    {
        WWW www = new WWW(address);
        yield return www;
        string msg = www.text;
        // The failure text is loaded first and replaced only on success, so every reply shows
        // exactly one notice.
        string msgText = GameApp.GetLocalization().GetText("UILocal", "60279");
        // Shows text "60278" only when the response is non-empty and contains "0000". An empty,
        // failed or other response shows "60279".
        if (!(string.IsNullOrEmpty(msg) || !msg.Contains("0000")))
        {
            msgText = GameApp.GetLocalization().GetText("UILocal", "60278");
        }

        GameApp.GetUIManager().PopNotifyMessageWnd(msgText, true);
    }

    /// <summary>
    /// A header-only request that borrows GSReqGetThisDayContinuousCharge's layout.
    /// </summary>
    public void SendGetAllFeatReward()
    {
        GSReqGetThisDayContinuousCharge toSend = new GSReqGetThisDayContinuousCharge();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_ALL_FEAT_REWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendGSTReqEquipCard(int cardID, ulong[] equips)
    {
        // The tail is always six 8-byte slots. Entries past the sixth are dropped and missing ones
        // stay zero, which gives a constant 48-byte tail.
        ulong[] equipsToSend = new ulong[6];
        // The copy stops at six entries or at the end of equips, whichever comes first; a null
        // equips throws here.
        for (int i = 0; i < equips.Length && i < 6; i++)
        {
            equipsToSend[i] = equips[i];
        }
        GSTReqEquipCard toSend = new GSTReqEquipCard();
        int msgStructLength = Marshal.SizeOf(toSend);
        byte[] msgBufferToSend = new byte[msgStructLength + equipsToSend.Length * 8];
        toSend.msgNote.uMsgSize = (uint)msgStructLength + (uint)equipsToSend.Length * 8;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_EQUIP_CARD;
        // cardID is cast from int to uint, so a negative ID wraps to a large value.
        toSend.cardId = (uint)cardID;

        Array.Copy(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), 0, msgBufferToSend, 0, msgStructLength);
        for (int i = 0; i < equipsToSend.Length && i < 6; i++)
        {
            Array.Copy(System.BitConverter.GetBytes(equipsToSend[i]), 0, msgBufferToSend, msgStructLength, 8);
            msgStructLength += 8;
        }

        m_NetSocket.SendProtocolToGS(msgBufferToSend, msgStructLength);
    }

    public void SendReqIncreaseCardDegree(uint cardID)
    {
        // Raises a card's degree; the card ID is set after the header, which does not change the
        // bytes sent.
        GSTReqIncreaseCardDegree toSend = new GSTReqIncreaseCardDegree();
        int msgStructLength = Marshal.SizeOf(toSend);
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_INCREASE_CARD_DEGREE;
        toSend.cardId = cardID;
        
        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

	public void SendGSTReqDoGoodsExchange( uint rowID )
	{
		// Exchanges goods by row ID.
		GSTReqDoGoodsExchange toSend = new GSTReqDoGoodsExchange();
		int msgStructLength = Marshal.SizeOf( toSend );
		
	    toSend.msgNote.uMsgSize = (uint)msgStructLength;
	    toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
	    toSend.msgNote.uMsgType = 0x04;
	    toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_EXCHANGE_GOODS;
		toSend.rowID = rowID;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

	public void SendReqUseItemBox(uint BOXID)
	{
	    // Uses an item box by ID.
	    ReqUseItemBox toSend = new ReqUseItemBox();
		int msgStructLength = Marshal.SizeOf( toSend );
		
		toSend.m_boxID = BOXID;
		
	    toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_USE_ITEM_BOX;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}
	    
	public void SendReqDoTotalChargeDay( uint SendDay )
	{
		// Claims a total-charge day reward.
		ReqDoTotalChargeDay toSend = new ReqDoTotalChargeDay();
		int msgStructLength = Marshal.SizeOf( toSend );
		
		toSend.day = SendDay;
		
	    toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_TOTAL_CHARGE_DAY;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

	public void ReqDoCGReqWeekMonthVip( uint SendType )
	{
		// Weekly or monthly VIP request by send type.
		CGReqWeekMonthVip toSend = new CGReqWeekMonthVip();
		int msgStructLength = Marshal.SizeOf( toSend );
		
		toSend.SendType = SendType;
		
		toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_CG_WEEKMONTHVIP;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}
	
	public void ReqDoCGReqDungeonCof( uint SendVersion )
	{
		// Asks for the dungeon configuration by version.
		CGReqDungeonCof toSend = new CGReqDungeonCof();
		int msgStructLength = Marshal.SizeOf( toSend );
		
		toSend.Version = SendVersion;
		
		toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_CG_REQDungeonCof;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}
	
	public void ReqDoDayFightMsg( uint fubenID, uint difficultID )
	{
        Debuger.LogWarning("ReqDoDayFightMsg" + fubenID + "difficultID" + difficultID);
		// Starts a daily fight for a dungeon and difficulty, logged first.
		ReqDayFightMsg toSend = new ReqDayFightMsg();
		int msgStructLength = Marshal.SizeOf( toSend );
		
		toSend.fuBenID = fubenID;
		toSend.difficultID = difficultID;
		
		toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_REQ_DAY_FIGHT;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}
	
	public void DoReqLoginSignConfMsg()
	{
		// Header-only request for the login sign configuration.
		ReqLoginSignConfMsg toSend = new ReqLoginSignConfMsg();
		int msgStructLength = Marshal.SizeOf( toSend ); 
		
		toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_REQ_LOGIN_SIGNCONF_DAY;

	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}
	
	public void SendReqPickLoginSignRewardMsg( uint sendType, uint sendDay )
	{
		// Claims a login sign reward by type and day.
		ReqPickLoginSignRewardMsg toSend = new ReqPickLoginSignRewardMsg();
		int msgStructLength = Marshal.SizeOf( toSend );
		
		toSend.type = sendType;
		toSend.day = sendDay;
		
		toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_PICK_LOGIN_SIGNCONF_DAYDict;
		
	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}
	
	public  void SendReqShenQiMakeMsg( uint cardDBID, uint shenQiID, uint operType )
	{
		// Makes a shenqi for a card with an operation type.
		ReqShenQiMakeMsg toSend = new ReqShenQiMakeMsg();
		int msgStructLength = Marshal.SizeOf( toSend );
		
		toSend.CardDBID = cardDBID;
		toSend.ShenQiID = shenQiID;
		toSend.OperType = operType;
		
		toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_REQ_SHENQI_MAKE_MSG;

	    m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
	}

    public void SendReqDreamlandShopConfMsg()
    {
        // Header-only request for the dreamland shop configuration.
        ReqDreamlandShopConfMsg toSend = new ReqDreamlandShopConfMsg();
        int msgStructLength = Marshal.SizeOf(toSend);
        
        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_REQ_DREAMLAND_SHOP_CONF;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqFreshDreamlandShopMsg(uint SendType)
    {
        Debuger.LogWarning("SendReqFreshDreamlandShopMsg" + SendType);
        // Refreshes the dreamland shop by type, logged first.
        ReqFreshDreamlandShopMsg toSend = new ReqFreshDreamlandShopMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.type = SendType;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_REQ_DREAMLAND_SHOP_REFRESH;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqBuyDreamlandShopMsg(uint SendID)
    {
        // Buys dreamland shop goods by ID.
        ReqBuyDreamlandShopMsg toSend = new ReqBuyDreamlandShopMsg();
        int msgStructLength = Marshal.SizeOf(toSend);

        toSend.goodsID = SendID;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_DO_REQ_DREAMLAND_SHOP_BUY;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqUserIndicatorRankMsg(uint operType)
    {
        // Asks for the user indicator ranking by type.
        ReqGetUserIndicatorRankMsg toSend = new ReqGetUserIndicatorRankMsg();
        int msgStructLength = Marshal.SizeOf(toSend);
        toSend.type = operType;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_USER_INDICATOR_RANK;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }

    public void SendReqGetYesterdayIndicatorRankRewardMsg(uint operType)
    {
        // Claims yesterday's indicator rank reward by type.
        ReqGetYesterdayIndicatorRankRewardMsg toSend = new ReqGetYesterdayIndicatorRankRewardMsg();
        int msgStructLength = Marshal.SizeOf(toSend);
        toSend.type = operType;

        toSend.msgNote.uMsgSize = (uint)msgStructLength;
        toSend.msgNote.uMsgMagic = 0xF1E2D3C4;
        toSend.msgNote.uMsgType = 0x04;
        toSend.msgNote.uMsgCmd = (ushort)MSG_CMD_DEFINE.MSG_GS_GET_YESTERDAY_INDICATOR_REWARD;

        m_NetSocket.SendProtocolToGS(CLIENT_PROTOCOL_DEFINE.StructToBytes(toSend), msgStructLength);
    }
}
