// Plain stand-in for the game's servers, on 127.0.0.1 only: the server list over HTTP, the lobby
// socket and the game-server socket. It reads each request with the game's own structs and ids and
// answers with the reply that the client's handler expects, as the rows of its data file
// (profile.xml) say: values from the request, the account and the player profile. It keeps no game
// rules beyond that. A request with no row is logged by its id name and gets no answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

public class GameServerStandIn
{
    const uint MsgMagic = 0xF1E2D3C4;
    const int HeaderSize = 24;
    const int MaxMsgSize = 512 * 1024;

    /// <summary>Where the stand-in writes what it receives and sends.</summary>
    public Action<string> Log = s => Console.WriteLine("[GameServer] " + s);

    public int LobbyPort { get; private set; }
    public int GameServerPort { get; private set; }
    public int HttpPort { get; private set; }
    public ServerData Data { get; private set; }

    readonly string dataFile;
    TcpListener lobbyListener;
    TcpListener gameServerListener;
    HttpListener httpListener;
    readonly List<Connection> connections = new List<Connection>();

    class Connection
    {
        public string Kind;
        public TcpClient Client;
        public NetworkStream Stream;
        public ServerAccount Account;
    }

    /// <summary>
    /// Ports 0 pick free ones (not for HTTP). The data file defaults to profile.xml beside this
    /// assembly.
    /// </summary>
    public GameServerStandIn(int lobbyPort = 7000, int gameServerPort = 7001, int httpPort = 80, string dataFile = null)
    {
        LobbyPort = lobbyPort;
        GameServerPort = gameServerPort;
        HttpPort = httpPort;
        this.dataFile = dataFile ?? Path.Combine(Path.GetDirectoryName(typeof(GameServerStandIn).Assembly.Location), "profile.xml");
    }

    public void Start()
    {
        Data = new ServerData(dataFile, Log);

        lobbyListener = new TcpListener(IPAddress.Loopback, LobbyPort);
        lobbyListener.Start();
        LobbyPort = ((IPEndPoint)lobbyListener.LocalEndpoint).Port;
        gameServerListener = new TcpListener(IPAddress.Loopback, GameServerPort);
        gameServerListener.Start();
        GameServerPort = ((IPEndPoint)gameServerListener.LocalEndpoint).Port;
        StartThread(() => AcceptLoop(lobbyListener, "lobby"));
        StartThread(() => AcceptLoop(gameServerListener, "game server"));

        if (HttpPort > 0)
        {
            httpListener = new HttpListener();
            httpListener.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/serverlist/");
            httpListener.Start();
            StartThread(HttpLoop);
        }
        Log("lobby 127.0.0.1:" + LobbyPort + ", game server 127.0.0.1:" + GameServerPort
            + (httpListener != null ? ", server list http://127.0.0.1:" + HttpPort + "/serverlist/ServerList.xml" : string.Empty));
    }

    public void Stop()
    {
        if (httpListener != null)
            httpListener.Close();
        if (lobbyListener != null)
            lobbyListener.Stop();
        if (gameServerListener != null)
            gameServerListener.Stop();
        lock (connections)
        {
            foreach (Connection c in connections)
                c.Client.Close();
            connections.Clear();
        }
        httpListener = null;
        lobbyListener = null;
        gameServerListener = null;
    }

    static void StartThread(ThreadStart start)
    {
        Thread thread = new Thread(start);
        thread.IsBackground = true;
        thread.Start();
    }

    #region HTTP
    void HttpLoop()
    {
        HttpListener listener = httpListener;
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            Log("http <- " + context.Request.Url);
            byte[] body = Encoding.UTF8.GetBytes(ServerListXml());
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    /// <summary>The ServerList element of the data file, each server's Port set to the lobby port.</summary>
    public string ServerListXml()
    {
        System.Xml.XmlElement list = (System.Xml.XmlElement)Data.ServerList.CloneNode(true);
        foreach (System.Xml.XmlNode node in list.ChildNodes)
        {
            if (node is System.Xml.XmlElement)
                ((System.Xml.XmlElement)node).SetAttribute("Port", LobbyPort.ToString());
        }
        return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + list.OuterXml;
    }
    #endregion

    #region Sockets
    void AcceptLoop(TcpListener listener, string kind)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            Connection c = new Connection();
            c.Kind = kind;
            c.Client = client;
            c.Stream = client.GetStream();
            lock (connections)
                connections.Add(c);
            Log(kind + " connected");
            StartThread(() => ReadLoop(c));
        }
    }

    void ReadLoop(Connection c)
    {
        try
        {
            byte[] header = new byte[HeaderSize];
            while (ReadFull(c.Stream, header, 0, HeaderSize))
            {
                uint size = BitConverter.ToUInt32(header, 0);
                uint magic = BitConverter.ToUInt32(header, 4);
                if (size < HeaderSize || size > MaxMsgSize || magic != MsgMagic)
                {
                    Log(c.Kind + ": bad frame header (size " + size + ", magic 0x" + magic.ToString("X8") + "), closing");
                    break;
                }
                byte[] frame = new byte[size];
                Array.Copy(header, frame, HeaderSize);
                if (!ReadFull(c.Stream, frame, HeaderSize, (int)size - HeaderSize))
                    break;
                OnRequest(c, frame);
            }
        }
        catch (Exception ex)
        {
            if (!(ex is IOException || ex is ObjectDisposedException || ex is SocketException))
                Log(c.Kind + ": " + ex);
        }
        Log(c.Kind + " closed");
        lock (connections)
            connections.Remove(c);
        c.Client.Close();
    }

    static bool ReadFull(NetworkStream stream, byte[] buffer, int offset, int count)
    {
        while (count > 0)
        {
            int n = stream.Read(buffer, offset, count);
            if (n <= 0)
                return false;
            offset += n;
            count -= n;
        }
        return true;
    }
    #endregion

    #region Requests
    void OnRequest(Connection c, byte[] frame)
    {
        ushort cmd = BitConverter.ToUInt16(frame, 10);
        string name = Enum.GetName(typeof(MSG_CMD_DEFINE), (int)cmd) ?? cmd.ToString();
        lock (Data)
        {
            List<ReplyRow> rows = Data.Replies.FindAll(r => r.RequestId == cmd);
            if (rows.Count == 0)
            {
                Log(c.Kind + " <- " + name + " (" + cmd + "): no row, no answer");
                return;
            }
            Log(c.Kind + " <- " + name);

            object request = null;
            ReplyRow withStruct = rows.Find(r => r.RequestStruct != null);
            if (withStruct != null)
            {
                request = CLIENT_PROTOCOL_DEFINE.BytesToStruct(frame, withStruct.RequestStruct);
                if (request == null)
                {
                    Log(c.Kind + ": " + name + " is shorter than " + withStruct.RequestStruct.Name);
                    return;
                }
                object account = ServerData.GetField(request, "strAccount");
                if (account != null)
                    c.Account = Data.FindAccount((string)account);
                object userId = ServerData.GetField(request, "m_userID");
                if (userId != null)
                    c.Account = Data.FindAccount((uint)userId);
            }

            ReplyRow row = rows.Find(r => When(r.When, c, request));
            if (row == null)
            {
                Log(c.Kind + ": no row of " + name + " holds, no answer");
                return;
            }
            if (row.Do == "account.register")
            {
                c.Account = Data.AddAccount((string)Value("request.strAccount", c, request), (string)Value("request.strPassword", c, request));
            }
            else if (row.Do == "account.createCharacter" && c.Account != null)
            {
                c.Account.Name = (string)Value("request.strUserName", c, request);
                c.Account.HasCharacter = true;
            }
            Send(c, row, request);
            foreach (string push in row.Then)
                Send(c, Data.Pushes[push], request);
        }
    }

    bool When(string when, Connection c, object request)
    {
        if (string.IsNullOrEmpty(when))
            return true;
        bool not = when.StartsWith("!");
        string condition = not ? when.Substring(1) : when;
        bool holds;
        if (condition == "account.exists")
            holds = c.Account != null;
        else if (condition == "account.password")
            holds = c.Account != null && c.Account.Password == (string)Value("request.strPassword", c, request);
        else if (condition == "account.hasCharacter")
            holds = c.Account != null && c.Account.HasCharacter;
        else if (condition.StartsWith("account="))
            holds = c.Account != null && c.Account.Account == condition.Substring(8);
        else
            throw new Exception("unknown condition " + when);
        return holds != not;
    }

    /// <summary>
    /// A value expression of the data file: request.FIELD, account.userId|account|name|password|guideStep,
    /// profile.NAME, profile.NAME.count, server.ip|lobbyPort|gameServerPort, now, Enum.Member, or a
    /// literal.
    /// </summary>
    object Value(string expr, Connection c, object request)
    {
        if (expr == "now")
            return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if (expr.StartsWith("request."))
        {
            if (request == null)
                throw new Exception(expr + ": the row names no requestStruct");
            if (request.GetType().GetField(expr.Substring(8)) == null)
                throw new Exception(request.GetType().Name + " has no field " + expr.Substring(8));
            return ServerData.GetField(request, expr.Substring(8));
        }
        if (expr.StartsWith("account."))
        {
            ServerAccount a = c.Account;
            if (a == null)
                throw new Exception(expr + ": no account on this connection");
            switch (expr.Substring(8))
            {
                case "userId": return a.UserId;
                case "account": return a.Account;
                case "name": return a.Name;
                case "password": return a.Password;
                case "guideStep": return a.GuideStep;
            }
            throw new Exception("unknown value " + expr);
        }
        if (expr.StartsWith("profile."))
        {
            string name = expr.Substring(8);
            if (name.EndsWith(".count") && Data.Items.ContainsKey(name.Substring(0, name.Length - 6)))
                return Data.Items[name.Substring(0, name.Length - 6)].Count;
            if (Data.Values.ContainsKey(name))
                return Data.Values[name];
            throw new Exception("no profile value " + name);
        }
        switch (expr)
        {
            case "server.ip": return BitConverter.ToUInt32(IPAddress.Loopback.GetAddressBytes(), 0);
            case "server.lobbyPort": return LobbyPort;
            case "server.gameServerPort": return GameServerPort;
        }
        object number = ServerData.EnumValue(expr);
        return number ?? expr;
    }

    void Send(Connection c, ReplyRow row, object request)
    {
        if (row.IdName == null)
            return;
        try
        {
            object reply = Activator.CreateInstance(row.ReplyStruct);
            foreach (KeyValuePair<string, string> field in row.Fields)
                ServerData.SetField(reply, field.Key, Value(field.Value, c, request));

            MemoryStream tail = new MemoryStream();
            foreach (string t in row.Tails)
            {
                if (t.StartsWith("profile.") && Data.Items.ContainsKey(t.Substring(8)))
                {
                    foreach (byte[] item in Data.Items[t.Substring(8)])
                        tail.Write(item, 0, item.Length);
                }
                else
                {
                    // Any other value (a request's string field, a literal): its text in UTF-8.
                    byte[] text = Encoding.UTF8.GetBytes(Convert.ToString(Value(t, c, request), System.Globalization.CultureInfo.InvariantCulture));
                    tail.Write(text, 0, text.Length);
                }
            }

            TMsgNote note = new TMsgNote();
            note.uMsgSize = (uint)(Marshal.SizeOf(row.ReplyStruct) + tail.Length);
            note.uMsgMagic = MsgMagic;
            note.uMsgType = 4;
            note.uMsgCmd = row.Id;
            note.uMsgErrno = Convert.ToUInt32(Value(row.Errno, c, request));
            ServerData.SetField(reply, "msgNote", note);

            MemoryStream frame = new MemoryStream();
            frame.Write(CLIENT_PROTOCOL_DEFINE.StructToBytes(reply));
            tail.WriteTo(frame);
            c.Stream.Write(frame.ToArray());
            Log(c.Kind + " -> " + row.IdName + " errno " + note.uMsgErrno + " (" + note.uMsgSize + " bytes)");
        }
        catch (Exception ex)
        {
            if (ex is IOException || ex is ObjectDisposedException)
                throw;
            Log(c.Kind + ": " + row.IdName + " not sent: " + ex.Message);
        }
    }
    #endregion
}
