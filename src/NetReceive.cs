/*
 * Keeps two TCP links, one to a lobby and one to a game server, and moves whole packets over them.
 * Each packet starts with a 24-byte header whose size field gives the total packet length. Sends
 * block on the caller's thread until every byte is out or a one-second budget runs out. Receives
 * arrive in socket callbacks, which cut the stream into packets, push each packet into one shared
 * ring buffer and queue a matching event in a locked list. Run drains that list in order, pops
 * each packet by its length and hands it to the protocol manager. Lobby messages sent while the
 * lobby link is down wait in a queue and go out on the next connect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;


/// <summary>
/// Subclass of the protocol manager that adds nothing; its constructor only calls the base
/// constructor.
/// </summary>
public class NetReceive : ClientProtocolMgr
{
    public NetReceive(): base()
    {
    }

}

/// <summary>
/// One queued notification from a socket thread to Run; nParam holds the packet length for receive
/// events and an error code for error events.
/// </summary>
public class NetEvent
{
    public eNetEvent eEvent;
    public int nParam;
}

public class NetSocket
{
    /// <summary>
    /// Smallest valid packet; the header at the front of every packet is decoded into TMsgNote,
    /// whose uMsgSize counts the header bytes too.
    /// </summary>
    public const int PACK_HEADER_LEN = 24;
    /// <summary>
    /// Upper bound for one packet on both send and receive, 524288 bytes; a send may carry at most
    /// BUF_LEN - PACK_HEADER_LEN bytes.
    /// </summary>
    public const int BUF_LEN = 1024 * 512;
    /// <summary>
    /// Capacity of the ring buffer holding packets that callbacks have received but Run has not yet
    /// popped.
    /// </summary>
    const int RECV_LOOPBUF_LEN = 1024 * 512;

    public enum SocketState
    {
        None = 0,
        InLobby = 1,
        InGameServer = 2,
    }

    /// <summary>
    /// Null means no link; the close paths null these fields, and the connect callbacks treat null
    /// as "attempt abandoned".
    /// </summary>
    System.Net.Sockets.Socket m_LobbySocket;
    System.Net.Sockets.Socket m_GameServerSocket;
    SocketState m_SocketState;
    ClientProtocolMgr m_ProtocolMgr;

    string m_IP;
    int m_Port;
    /// <summary>
    /// Stream accumulation buffer shared by both receive callbacks; m_nNowInPos counts the valid
    /// bytes at its start, and a complete packet always begins at index 0.
    /// </summary>
    byte[] m_DataBuf;
    int m_nNowInPos;
    System.Threading.Thread m_SendKeepAliveThread;
    /// <summary>
    /// Guards m_Events and the ring buffer, which socket callback threads and Run touch
    /// concurrently.
    /// </summary>
    private object locker = new object();
    private ArrayList m_Events = new  ArrayList();
    LoopBuffer m_RecvLoopBuffer;
    /// <summary>
    /// Staging copy for outgoing bytes; m_RecvBuf receives each pop in Run and is passed by ref, so
    /// Pop may replace the array.
    /// </summary>
    byte[] m_SendBuf;
    byte[] m_RecvBuf;

    /// <summary>
    /// Lobby messages submitted while the lobby socket was down, sent in arrival order by
    /// OnConnect.
    /// </summary>
    Queue<LobbyProtocolData> detainedLobbyProtocols = new Queue<LobbyProtocolData>();

    public NetSocket()
    {
        m_DataBuf = new byte[BUF_LEN];
        m_nNowInPos = 0;
        m_RecvLoopBuffer = new LoopBuffer(RECV_LOOPBUF_LEN);
        m_SendBuf = new byte[BUF_LEN];
        m_RecvBuf = new byte[BUF_LEN];
    }

    /// <summary>
    /// Setting m_nNowInPos to zero makes old bytes in m_DataBuf irrelevant, so that buffer is kept
    /// rather than reallocated.
    /// </summary>
    private void Reset()
    {
        m_nNowInPos = 0;
        m_RecvLoopBuffer.Reset();
        m_SendBuf = new byte[BUF_LEN];
        m_RecvBuf = new byte[BUF_LEN];
    }

    public void ReuseSocket()
    {
        // Needs an existing lobby socket; m_LobbySocket is null before the first connect and after
        // any close.
        m_LobbySocket.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.ReuseAddress, true);
    }

    // Call on unity thread
    public void Connect(string ip, int port, ClientProtocolMgr pm)
    {
        m_IP = ip;
        m_Port = port;
        m_ProtocolMgr = pm;

        if (pm == null)
        {
            Debuger.LogError("ClientProtocolMgr is null!");
            return;
        }

        // Init runs once per Connect; later Reconnect calls reuse the same manager without
        // reinitialising it.
        m_ProtocolMgr.Init();

        Reconnect();
    }

    /// <summary>
    /// Uses the address, port and manager stored by Connect, so Connect must have run first.
    /// </summary>
    public void Reconnect()
    {
        // Already connected
        if (IsConnect())
        {
            // With a live link this flushes detained messages right away instead of opening a new
            // socket.
            OnConnect();
            return;
        }

        Reset();

        m_LobbySocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);

        try
        {
            // Only the first resolved address is tried.
            System.Net.IPAddress[] ips = System.Net.Dns.GetHostAddresses(m_IP);
            System.Net.IPEndPoint ep = new System.Net.IPEndPoint(ips[0], m_Port);

            IAsyncResult iar = m_LobbySocket.BeginConnect(ep, ConnectCallBack, m_LobbySocket);
            // Blocks the calling thread for up to 3000 ms; a refused connection also completes the
            // wait and is dealt with in ConnectCallBack.
            bool success = iar.AsyncWaitHandle.WaitOne(3000, true);
            if(!success)
            {
                // No event is queued on timeout; the socket is shut down and nulled, which the
                // late callback detects.
                OnClose();
            }
            
        }
        catch (System.Net.Sockets.SocketException e)
        {
            PushEvent(eNetEvent.EVENT_ERROR, (int)e.SocketErrorCode);
            return;
        }
    }

    /// <summary>
    /// Unlike Reconnect, this does not reset the buffers, so game-server data continues into the
    /// shared stream buffer at m_nNowInPos.
    /// </summary>
    public void ConnectGameServer(string ip, int port)
    {
        if (IsConnectGameserver())
        {
            // Already connected: only the window switch is performed.
            GameApp.GetUIManager().CloseWnd("LoginWnd");
            GameApp.GetUIManager().OpenWnd("PushMapWnd", false, true, eUILayer.MaxLayer);
            GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
            Debuger.Log("is IsConnectGameserver");
            return;
        }
        m_GameServerSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
        try
        {
            System.Net.IPAddress[] ips = System.Net.Dns.GetHostAddresses(ip);
            System.Net.IPEndPoint ep = new System.Net.IPEndPoint(ips[0], port);

            IAsyncResult iar = m_GameServerSocket.BeginConnect(ep, ConnectGSCallBack, m_GameServerSocket);
            bool success = iar.AsyncWaitHandle.WaitOne(3000, true);
            if(!success)
            {
                OnGSClose();
            }
        }
        catch (System.Net.Sockets.SocketException e)
        {
            PushEvent(eNetEvent.EVENT_ERROR_GS, (int)e.SocketErrorCode);
            return;
        }
    }

    /// <summary>
    /// A socket that exists but is no longer connected stays assigned here.
    /// </summary>
    public void Close()
    {
        if (IsConnect())
        {
            m_LobbySocket.Close();
            m_LobbySocket = null;
            Debuger.Log("Lobby connection closed!");
        }
    }

    public void CloseGameServer()
    {
        OnGSClose();
    }

    public bool IsConnect()
    {
        if (m_LobbySocket == null)
        {
            return false;
        }

        // Socket.Connected reflects the state as of the last I/O operation, so a dropped peer may
        // still read as connected.
        return m_LobbySocket.Connected;
    }

    public bool IsConnectGameserver()
    {
        if (m_GameServerSocket == null)
        {
            return false;
        }

        return m_GameServerSocket.Connected;
    }

    /// <summary>
    /// buf must already hold the full packet, header included, since bufLength bytes are copied and
    /// sent unchanged.
    /// </summary>
    public bool SendProtocol(byte[] buf, int bufLength)
    {
        if (m_LobbySocket == null || !m_LobbySocket.Connected)
        {
            Debuger.LogWarning("please check the m_LobbySocket");
            return false;         
        }

        // Oversize sends queue ERROR then CLOSE; in Run the ERROR handler closes and nulls the
        // lobby socket, so the CLOSE handler finds null and returns.
        if (bufLength > BUF_LEN - PACK_HEADER_LEN)
        {
            PushEvent(eNetEvent.EVENT_ERROR, (int)eSelfDefSocketError.SEND_OVERFLOW);
            PushEvent(eNetEvent.EVENT_CLOSE, 0);
            return false;
        }
       
        Array.Copy(buf, 0, m_SendBuf, 0, bufLength);

        //发送阻塞模式下的超时时间
        int nSendTimeOut = 1000;
        // Zero means each blocking Send may wait indefinitely; the one-second budget is only
        // checked between Send calls.
        m_LobbySocket.SendTimeout = 0;
        int tick = Environment.TickCount;

        int sentBytes = 0;
        // Send may write only part of the data, so loop until bufLength bytes are out, advancing
        // the offset by sentBytes each pass.
        do
        {
            if (Environment.TickCount > tick + nSendTimeOut)
            {
                    // -2 is the code this class reports for a send that fails or times out.
                    PushEvent(eNetEvent.EVENT_ERROR, (int)(-2));
                    PushEvent(eNetEvent.EVENT_CLOSE, 0);
                    return false;
            }

            try
            {
                sentBytes += m_LobbySocket.Send(m_SendBuf, sentBytes, bufLength - sentBytes, 0);
            }
            catch (System.Net.Sockets.SocketException  e)
            {
                // These codes mean the socket buffer is temporarily full, so the same offset is
                // retried after 30 ms; any other error drops the link at once.
                if (e.SocketErrorCode == System.Net.Sockets.SocketError.WouldBlock ||
                    e.SocketErrorCode == System.Net.Sockets.SocketError.IOPending ||
                    e.SocketErrorCode == System.Net.Sockets.SocketError.NoBufferSpaceAvailable)
                {
					System.Threading.Thread.Sleep(30);
                }
                else
                {
                    PushEvent(eNetEvent.EVENT_ERROR, (int)(-2));
                    m_LobbySocket.Close();
                    m_LobbySocket = null;
                    PushEvent(eNetEvent.EVENT_CLOSE, 0);
                    return false;
                }
            }           

        } while (sentBytes < bufLength);

        return true;
    }

    /// <summary>
    /// Returns false when the message was queued for later, even though OnConnect will still send
    /// it.
    /// </summary>
    public bool SendProtocolToLobby(byte[] buf, int bufLength)
    {
        Debuger.Log(string.Format("Lobby socket state : is null({0}), connected({1})", null == m_LobbySocket, (m_LobbySocket != null) && m_LobbySocket.Connected));
        if(m_LobbySocket == null || !m_LobbySocket.Connected)
        {
            detainedLobbyProtocols.Enqueue(new LobbyProtocolData()
            {
                msgBuf = buf,
                msgBufLength = bufLength
            });
            // Asks the net manager to connect; the queued message goes out when the resulting
            // connect event reaches OnConnect.
            GameApp.GetNetManager().ConnectToServer();
            return false;
        }

        // The result of SendProtocol is ignored, so true only means the socket looked connected.
        SendProtocol(buf, bufLength);
        GameApp.GetNetManager().ResetDisconnectCountDown();

        return true;
    }

    public bool SendProtocolToGS(byte[] buf, int bufLength)
    {
        if (m_GameServerSocket == null || !m_GameServerSocket.Connected)
        {
            Debuger.LogWarning("please check the m_GameServerSocket");
            return false;
        }

        TMsgNote MsgNote = new TMsgNote();
        MsgNote = (TMsgNote)CLIENT_PROTOCOL_DEFINE.BytesToStruct(buf, MsgNote.GetType());

        // The overflow path closes the socket itself and also queues CLOSE_GS, whose handler then
        // finds null and returns.
        if (bufLength > BUF_LEN - PACK_HEADER_LEN)
        {
            PushEvent(eNetEvent.EVENT_ERROR_GS, (int)eSelfDefSocketError.SEND_OVERFLOW);
            CloseGameServer();
            PushEvent(eNetEvent.EVENT_CLOSE_GS, 0);
            return false;
        }

        Array.Copy(buf, 0, m_SendBuf, 0, bufLength);

        //发送阻塞模式下的超时时间
        int nSendTimeOut = 1000;
        m_GameServerSocket.SendTimeout = 0;
        int tick = Environment.TickCount;

        int sentBytes = 0;
        do
        {
            if (Environment.TickCount > (tick + nSendTimeOut))
            {
                    // Game-server failures queue CLOSE_GS before ERROR_GS, so Run closes the link
                    // before OnGSError starts a reconnect.
                    PushEvent(eNetEvent.EVENT_CLOSE_GS, 0);
                    PushEvent(eNetEvent.EVENT_ERROR_GS, (int)(-2));
                    return false;
            }

            try
            {
                sentBytes += m_GameServerSocket.Send(m_SendBuf, sentBytes, bufLength - sentBytes, 0);
            }
            catch (System.Net.Sockets.SocketException e)
            {
                if (e.SocketErrorCode == System.Net.Sockets.SocketError.WouldBlock ||
                    e.SocketErrorCode == System.Net.Sockets.SocketError.IOPending ||
                    e.SocketErrorCode == System.Net.Sockets.SocketError.NoBufferSpaceAvailable)
                {
					System.Threading.Thread.Sleep(30);
                }
                else
                {
                    // Unlike the lobby path, the socket is not closed here; closing is left to Run
                    // handling CLOSE_GS.
                    PushEvent(eNetEvent.EVENT_CLOSE_GS, 0);
                    PushEvent(eNetEvent.EVENT_ERROR_GS, (int)(-2));
                    return false;
                }
            }           
        } while (sentBytes < bufLength);

        return true;
    }

    /// <summary>
    /// Callable from any thread; events keep the order in which the lock is taken.
    /// </summary>
    void PushEvent(eNetEvent eEvent, int nParam)
    {
        NetEvent e = new NetEvent();
        e.eEvent = eEvent;
        e.nParam = nParam;


        lock (locker)
        {
            m_Events.Add(e);
        }

    }

    void ConnectCallBack(IAsyncResult AR)
    {
        try
        {
            // If the three-second wait in Reconnect already closed the socket, this late callback
            // must do nothing; a refused connect goes on to EndConnect, whose failure closes it.
            if (m_LobbySocket == null)//连接超时已经释放socket
                return;

            try
            {
                // EndConnect throws when the attempt failed; OnClose then shuts and nulls the
                // socket without queuing any event.
                m_LobbySocket.EndConnect(AR);
            }
            catch (Exception)
            {
                OnClose();
                return;
            }

            // Stale partial data and buffers from the previous link are dropped before the first
            // read starts, so nothing received on the new link is wiped afterwards.
            lock (locker)
            {
                Reset();
            }
            // Leads Run to OnConnect, which flushes detained lobby messages.
            PushEvent(eNetEvent.EVENT_CONNECT, 0);

            // Reads start at m_nNowInPos, which Reset set to zero just above.
            m_LobbySocket.BeginReceive(m_DataBuf, m_nNowInPos, m_DataBuf.Length - m_nNowInPos, System.Net.Sockets.SocketFlags.None, ReceiveCallBack, null);

        }
        catch (System.Net.Sockets.SocketException e)
        {
            Debuger.LogError("Exception: " + e.ToString());
            PushEvent(eNetEvent.EVENT_ERROR, (int)e.SocketErrorCode);
            return;
        }
      
    }

    void ConnectGSCallBack(IAsyncResult AR)
    {
        try
        {
            // Same rule as the lobby callback: a null field means the three-second wait already
            // gave up and closed the socket.
            if (m_GameServerSocket == null)//连接超时已经释放socket
                return;

            try
            {
                m_GameServerSocket.EndConnect(AR);
            }
            catch (Exception)
            {
                OnGSClose();
                return;
            }

            // Leads Run to OnConnectGameServer.
            PushEvent(eNetEvent.EVENT_CONNECT_GS, 0);

            // Limited to the free space after any bytes already in the shared buffer.
            m_GameServerSocket.BeginReceive(m_DataBuf, m_nNowInPos, m_DataBuf.Length - m_nNowInPos, System.Net.Sockets.SocketFlags.None, ReceiveGSCallBack, null);
        }
        catch (System.Net.Sockets.SocketException e)
        {
            Debuger.LogWarning("Exception: " + e.ToString());
            PushEvent(eNetEvent.EVENT_CLOSE_GS, 0);
            PushEvent(eNetEvent.EVENT_ERROR_GS, (int)e.SocketErrorCode);
            return;
        }
    }

    /// <summary>
    /// Runs on a socket thread; it appends new bytes, takes off every complete packet, then re-arms
    /// the receive.
    /// </summary>
    void ReceiveCallBack(IAsyncResult AR)
    {
        try
        {
            if (AR == null || m_LobbySocket == null || !m_LobbySocket.Connected)
            {
                return;
            }


            int nRecv = 0;
            try
            {
                // A zero result leaves m_nNowInPos unchanged and the receive is simply re-armed.
                nRecv = m_LobbySocket.EndReceive(AR);
            }
            catch (Exception e)
            {
                Debuger.LogWarning("Exception: " + e.ToString());
                PushEvent(eNetEvent.EVENT_ERROR, (int)(-2));
                PushEvent(eNetEvent.EVENT_CLOSE, 0);
                return;
            }

            // Example: 50 bytes left over plus 100 received gives 150 bytes to frame.
            m_nNowInPos += nRecv;

            do
            {
                if (m_nNowInPos < PACK_HEADER_LEN)
                {
                    break; 
                }

                TMsgNote MsgNote = new TMsgNote();
                // The header is always read from index 0 because consumed packets are shifted out
                // below.
                MsgNote = (TMsgNote)CLIENT_PROTOCOL_DEFINE.BytesToStruct(m_DataBuf, MsgNote.GetType());
                int nLen = (int)MsgNote.uMsgSize;
                
                // A size below the header length or above BUF_LEN means the stream cannot be
                // framed, so the link is dropped; a size of exactly BUF_LEN is accepted.
                if (nLen < PACK_HEADER_LEN || nLen > BUF_LEN)
                {
                    PushEvent(eNetEvent.EVENT_ERROR, (int)eSelfDefSocketError.PACKET_ERROR);
                    Close();
                    PushEvent(eNetEvent.EVENT_CLOSE, 0);
                    return;
                }

                // Partial packet: wait for more bytes, keeping what is buffered.
                if (nLen > m_nNowInPos)
                {
                    break;
                }

                bool pushed = false;
                lock (locker)
                {
                    // Pushed under the lock because Run pops from the same ring buffer at the same
                    // time.
                    pushed = m_RecvLoopBuffer.Push(m_DataBuf, 0, nLen);
                }
                if (pushed == false)
                {
                    PushEvent(eNetEvent.EVENT_ERROR, (int)eSelfDefSocketError.RECV_OVERFLOW);
                    Close();
                    PushEvent(eNetEvent.EVENT_CLOSE, 0);
                    return;
                }

                // The length travels with the event so Run pops exactly this many bytes; event and
                // ring-buffer order match because each packet is pushed before its event.
                PushEvent(eNetEvent.EVENT_RECV, nLen);

                // Example: a 100-byte packet out of 150 buffered leaves 50 bytes, which are moved
                // to the front; if they hold a header saying 80, the loop breaks to wait.
                m_nNowInPos -= nLen;
                if (m_nNowInPos > 0)
                {
                    Array.Copy(m_DataBuf, nLen, m_DataBuf, 0, m_nNowInPos);
                }

            } while (m_nNowInPos > 0);

            // Re-armed at the current fill level, e.g. offset 50 with 524238 bytes of room.
            m_LobbySocket.BeginReceive(m_DataBuf, m_nNowInPos, m_DataBuf.Length - m_nNowInPos, System.Net.Sockets.SocketFlags.None, ReceiveCallBack, null);
        }
        catch (System.Net.Sockets.SocketException e)
        {
            Debuger.LogError("Connected: "+ m_LobbySocket.Connected +". Exception: " + e.ToString());
            PushEvent(eNetEvent.EVENT_ERROR, (int)e.SocketErrorCode);
            PushEvent(eNetEvent.EVENT_CLOSE, 0);
            // Only a socket that no longer reports connected is closed and cleared here.
            if(!IsConnect())
            {
                m_LobbySocket.Close();
                m_LobbySocket = null;
            }
        }
    }

    /// <summary>
    /// Same framing as ReceiveCallBack, but it reports with game-server events and uses the same
    /// shared buffer, position and ring buffer.
    /// </summary>
    void ReceiveGSCallBack(IAsyncResult AR)
    {
        try
        {
            if (m_GameServerSocket == null || AR == null || !m_GameServerSocket.Connected)
            {
                return;
            }


            int nRecv = 0;
            try
            {
                nRecv = m_GameServerSocket.EndReceive(AR);
            }
            catch (Exception e)
            {
                Debuger.LogWarning("Exception: " + e.ToString());
                PushEvent(eNetEvent.EVENT_CLOSE_GS, 0);
                // -1 marks a failed EndReceive on the game-server link, where the lobby link
                // reports -2.
                PushEvent(eNetEvent.EVENT_ERROR_GS, (int)(-1));
                return;
            }

            m_nNowInPos += nRecv;

            do
            {
                if (m_nNowInPos < PACK_HEADER_LEN)
                {
                    break;
                }

                TMsgNote MsgNote = new TMsgNote();
                MsgNote = (TMsgNote)CLIENT_PROTOCOL_DEFINE.BytesToStruct(m_DataBuf, MsgNote.GetType());
                int nLen = (int)MsgNote.uMsgSize;

                if (nLen < PACK_HEADER_LEN || nLen > BUF_LEN)
                {
                    PushEvent(eNetEvent.EVENT_ERROR_GS, (int)eSelfDefSocketError.PACKET_ERROR);
                    CloseGameServer();
                    PushEvent(eNetEvent.EVENT_CLOSE_GS, 0);
                    return;
                }

                if (nLen > m_nNowInPos)
                {
                    break;
                }

                bool pushed = false;
                lock (locker)
                {
                    pushed = m_RecvLoopBuffer.Push(m_DataBuf, 0, nLen);
                }                   
                if (pushed == false)
                {
                    PushEvent(eNetEvent.EVENT_ERROR_GS, (int)eSelfDefSocketError.RECV_OVERFLOW);
                    CloseGameServer();
                    PushEvent(eNetEvent.EVENT_CLOSE_GS, 0);
                    return;
                }

                PushEvent(eNetEvent.EVENT_RECV_GS, nLen);

                m_nNowInPos -= nLen;
                if (m_nNowInPos > 0)
                {
                    Array.Copy(m_DataBuf, nLen, m_DataBuf, 0, m_nNowInPos);
                }

            } while (m_nNowInPos > 0);
            
            // Re-armed at the current fill level so leftover partial bytes stay in front.
            m_GameServerSocket.BeginReceive(m_DataBuf, m_nNowInPos, m_DataBuf.Length - m_nNowInPos, System.Net.Sockets.SocketFlags.None, ReceiveGSCallBack, null);
        }
        catch (System.Net.Sockets.SocketException e)
        {
            Debuger.LogError("Connected: " + m_GameServerSocket.Connected + ". Exception: " + e.ToString());
            PushEvent(eNetEvent.EVENT_CLOSE_GS, 0);
            PushEvent(eNetEvent.EVENT_ERROR_GS, (int)e.SocketErrorCode);
            if (!IsConnectGameserver())
            {
                // Closing goes through OnGSClose, which also shuts the socket down before nulling
                // it.
                CloseGameServer();
            }
        }
    }

    void SendCallBack(IAsyncResult AR)
    {
        try
        {
            Debuger.LogWarning(AR.IsCompleted);
        }
        catch (System.Net.Sockets.SocketException e)
        {
            Debuger.LogError("Exception: " + e.ToString());
            PushEvent(eNetEvent.EVENT_ERROR, (int)e.SocketErrorCode);
            m_LobbySocket.Close();
            m_LobbySocket = null;
            PushEvent(eNetEvent.EVENT_CLOSE, 0);
            return;
        }
    }

    public void Run()
    {
        // How many events of the list have been taken up, counting one whose handler throws.
        int handled = 0;
        try
        {
            // Handlers run while holding the lock, so socket threads that queue events or push
            // packets wait until the whole batch is done.
            lock (locker)
            {
                if (m_Events.Count == 0)
                    return;
                // A callback that completes on this thread (a connect made by a handler below) adds to
                // the list while it is walked: walk a copy and keep what came in meanwhile.
                NetEvent[] events = (NetEvent[])m_Events.ToArray(typeof(NetEvent));
                foreach (NetEvent e in events)
                {
                    ++handled;
                    switch (e.eEvent)
                    {
                        case eNetEvent.EVENT_CONNECT:
                            Debuger.Log("OnConnect");
                            // ConnectCallBack has already reset the buffers, before any data of
                            // this link arrived.
                            OnConnect();
                            break;
                        case eNetEvent.EVENT_CONNECT_GS:
                            Debuger.Log("OnConnectGameServer");
                            OnConnectGameServer();
                            break;
                        case eNetEvent.EVENT_RECV:
                            // Pops in FIFO order by the length recorded in the event; a failed pop
                            // drops the lobby link.
                            if (!m_RecvLoopBuffer.Pop(ref m_RecvBuf, e.nParam))
                            {
                                Debuger.LogWarning("Pop packet error!");
                                Close();
                            }
                            else
                            {
                                // false routes the packet as coming from the lobby.
                                OnRecv(m_RecvBuf, e.nParam, false);
                            }					
                            break;
                        case eNetEvent.EVENT_RECV_GS:
                            if (!m_RecvLoopBuffer.Pop(ref m_RecvBuf, e.nParam))
                            {
                                Debuger.LogWarning("Pop packet error!");
                                CloseGameServer();
                            }
                            else
                            {
                                OnRecv(m_RecvBuf, e.nParam, true);
                            }
                            break;
                        case eNetEvent.EVENT_CLOSE:
                            Debuger.Log("OnClose");
                            OnClose();
                            break;
                        case eNetEvent.EVENT_CLOSE_GS:
                            Debuger.Log("OnGSClose");
                            OnGSClose();
                            break;
                        // Closes and clears the lobby socket directly, without Shutdown; the error
                        // code in nParam is not read.
                        case eNetEvent.EVENT_ERROR:
                            Debuger.Log("EVENT_ERROR");
                            // The socket may already be closed and cleared by the path that
                            // queued this error.
                            if (m_LobbySocket != null)
                            {
                                m_LobbySocket.Close();
                            }
                            m_LobbySocket = null;
                            break;
                        case eNetEvent.EVENT_ERROR_GS:
                            Debuger.Log("OnGSError");
                            // Starts a game-server reconnect through the net manager.
                            OnGSError(e.nParam);
                            break;
                        default:
                            Debuger.Log("Never happen!");
                            break;
                    }
                }			
					
				// Removes only the events that were copied, so any queued during the walk are
				// handled next time.
				m_Events.RemoveRange(0, events.Length);
            }
        }
        catch (Exception e)
        {
            Debuger.LogError("Exception in Run: " + e.ToString());
            // The events handled so far and the one that threw are dropped, so none runs twice;
            // events added meanwhile stay.
            lock (locker)
            {
                m_Events.RemoveRange(0, handled);
            }
        }
    }

    /// <summary>
    /// Each detained message is dequeued before it is sent, so one whose send fails is not retried.
    /// </summary>
    private void OnConnect()
    {
        while (detainedLobbyProtocols.Count > 0)
        {
            LobbyProtocolData detainedProtocol = detainedLobbyProtocols.Dequeue();
            SendProtocol(detainedProtocol.msgBuf, detainedProtocol.msgBufLength);
            Debuger.Log("Detained message sent.");
        }

        // Runs after the flush, whether or not any message was waiting.
        GameApp.GetNetManager().ResetDisconnectCountDown();

        LoginWnd.Instance.TryAutoConect();
    }

    /// <summary>
    /// A connect made during a reconnect only finishes that reconnect; a first connect logs in,
    /// drops the lobby link and turns reconnecting on.
    /// </summary>
    private void OnConnectGameServer()
    {
        if(GameApp.GetNetManager().isReconnecting)
        {
            GameApp.GetNetManager().EndReconnect();
        }
        else
        {
            GameApp.GetNetManager().SendReqLoginGameGS_GS();

            Close();
            //关闭大厅socket

            GameApp.GetNetManager().isEnableReconnect = true;

            Debuger.Log("Reconnect enabled : " + GameApp.GetNetManager().isEnableReconnect);

        }

    }

    /// <summary>
    /// Data is the shared m_RecvBuf, which the next receive event pops into again.
    /// </summary>
    void OnRecv(byte[] Data, int Length, bool bFromGS = true)
    {
        TMsgNote MsgNote = new TMsgNote();
        MsgNote = (TMsgNote)CLIENT_PROTOCOL_DEFINE.BytesToStruct(Data, MsgNote.GetType());

        // Passes this instance so the manager can answer over the same object; bFromGS tells it
        // which link the packet came from.
        m_ProtocolMgr.Handle(Data, Length, this, bFromGS);
    }

    void OnError(int ErrorCode)
    {
        Debuger.Log("OnError");
        GameApp.GetUIManager().PopTouchTipsWnd(null, "lobby OnError!", string.Empty, "3");
    }

    /// <summary>
    /// Every game-server error starts a reconnect; the error code is not read.
    /// </summary>
    void OnGSError(int ErrorCode)
    {
        Debuger.Log("OnGSError");
        GameApp.GetNetManager().StartReconnect();

    }

    /// <summary>
    /// The null check makes repeated calls harmless, as when a close event follows an error that
    /// already closed the socket.
    /// </summary>
    void OnClose()
    {
        Debuger.Log("OnClose");
        if (m_LobbySocket == null)
            return;

        try
        {
            // Shutdown throws on a socket that never connected; the error is logged and closing
            // continues.
            m_LobbySocket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning(e.Message);
        }
        
        m_LobbySocket.Close();
        m_LobbySocket = null;
    }

    /// <summary>
    /// Same steps as OnClose, applied to the game-server socket.
    /// </summary>
    void OnGSClose()
    {
        Debuger.Log("OnGSClose");
        if (m_GameServerSocket == null)
            return;

        try
        {
            m_GameServerSocket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
        }
        catch (System.Exception e)
        {
            Debuger.LogWarning(e.Message);
        }

        m_GameServerSocket.Close();
        m_GameServerSocket = null;
    }

    //保持长连接的线程，定时发keep alive
    void KeepAliveSend()
    {
        // Sleeps before sending, so the first keep-alive goes out 30 seconds after the loop
        // starts; a SocketException aborts the running thread and ends the loop.
        while (true)
        {
            System.Threading.Thread.Sleep(30 * 1000);
            try
            {
                GameApp.GetNetManager().SendKeepAlive();
            }
            catch (System.Net.Sockets.SocketException )
            {
                System.Threading.Thread.CurrentThread.Abort();
            }
        }
    }

    /// <summary>
    /// Holds the caller's array by reference, not a copy, so changes the caller makes before the
    /// flush are what gets sent.
    /// </summary>
    struct LobbyProtocolData
    {
        public byte[] msgBuf;
        public int msgBufLength;
    }
}
