/*
 * Keeps a server list parsed from an XML string passed in from an HTTP response, sorted by
 * descending id. It answers lookups by server type and returns the first server not under
 * maintenance. The lookups return nothing until LoadDataFromHTTP succeeds, and each successful
 * load replaces the whole list.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class DBServerData
{
    public int SortID;
    public int ServerType;
    public bool ExistRole;
    public int ServerStatus;
    public string ServerName;
    public string HostAddresses;
    public string IP;
    public int Port;
}

public class DBServer
{
    /// <summary>
    /// Status 4 excludes an entry from GetLastestServer. Status 2 is the value used when a node has
    /// no status attribute.
    /// </summary>
    private const int ServerStatusMaintenance = 4;
    private const int ServerStatusWantToPlay = 2;

    List<DBServerData> m_listServer = new List<DBServerData>();

    public DBServer()
    {

    }

    public DBServerData GetServerInfo(int serverType)
    {
        DBServerData dbServerData = null;

        for (int i = 0; i < m_listServer.Count; i++)
        {
            if (serverType == m_listServer[i].ServerType)
            {
                dbServerData = m_listServer[i];
                break;
            }
        }

        return dbServerData;
    }

    /// <summary>
    /// Because the list is sorted by descending SortID, this returns the highest-id server not
    /// under maintenance. It returns null when every server is under maintenance or the list is
    /// empty.
    /// </summary>
    public DBServerData GetLastestServer()
    {
        for (int i = 0; i < m_listServer.Count; i++)
        {
            if (m_listServer[i].ServerStatus != ServerStatusMaintenance)
            {
                return m_listServer[i];
            }
        }

        return null;
    }

    public List<DBServerData> GetServerList()
    {
        return m_listServer;
    }

    /// <summary>
    /// The uint argument and the int field are both promoted to long for the comparison, so a
    /// negative ServerType never matches. "No String" is returned when nothing matches.
    /// </summary>
    public string GetServerNameByServerType(uint serverType)
    {
        for (int i = 0; i < m_listServer.Count; ++i)
        {
            if (serverType == m_listServer[i].ServerType)
            {
                return m_listServer[i].ServerName;
            }
        }

        return "No String";
    }

    public bool LoadDataFromHTTP( string doc )
    {
		if(!string.IsNullOrEmpty(doc))
		{
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities.
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.Load(new StringReader(doc));
            }
            catch (XmlException)
            {
                GameApp.GetUIManager().PopTouchTipsWnd(null, "180", string.Empty, "3");
                return false;
            }

			// The list is cleared only after a successful parse, so a malformed document leaves
			// the previous list in place.
			m_listServer.Clear();
            XmlElement root = xmlDoc.DocumentElement;
            XmlNodeList nodeList = root.ChildNodes;
            foreach(XmlNode node in nodeList)
            {
                if (node is XmlElement == false) continue;

                DBServerData dbServerData = new DBServerData();

                int serverID = CommonFunc.XmlGetValue(node as XmlElement, "id", 0);
                dbServerData.SortID = serverID;
                // Set to true for every entry, whatever the XML contains.
                dbServerData.ExistRole = true;
                dbServerData.ServerType = CommonFunc.XmlGetValue(node as XmlElement, "ServerType", 0);
                dbServerData.ServerStatus = CommonFunc.XmlGetValue(node as XmlElement, "status", ServerStatusWantToPlay);
                dbServerData.ServerName = CommonFunc.XmlGetValue(node as XmlElement, "text", string.Empty);
                dbServerData.HostAddresses = CommonFunc.XmlGetValue(node as XmlElement, "HostAddresses", string.Empty);
                dbServerData.IP = CommonFunc.XmlGetValue(node as XmlElement, "IP", string.Empty);
                dbServerData.Port = CommonFunc.XmlGetValue(node as XmlElement, "Port", 0);

                m_listServer.Add(dbServerData);
            }

			// Sorts in descending order: ids 3, 7, 5 become 7, 5, 3. Entries with equal ids have
			// no guaranteed order, since List.Sort is not stable.
			m_listServer.Sort(
				delegate(DBServerData a, DBServerData b)
				{	
					return b.SortID.CompareTo ( a.SortID );
				});

            xmlDoc = null;
            root = null;

			return true;
		}

		return false;
    }
}
