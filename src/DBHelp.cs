/*
 * Loads help entries, each a title and a content string, from an XML asset and serves them by
 * numeric id. LoadData fetches the asset directly through the resource manager's GetResource, with
 * no load callback, and fills the dictionary that GetHelpInfo and GetHelpCount read.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class DBHelpData
{
	public string				sTitle;
	public string				sContent;
}

public class DBHelp
{
	private Dictionary<int, DBHelpData>				m_DicHelpInfo		= new Dictionary<int, DBHelpData>();
	

	/// <summary>
	/// Returns null for an unknown id or before LoadData has run.
	/// </summary>
	public DBHelpData GetHelpInfo( int nId )
	{
		DBHelpData	pInfo	= null;
		m_DicHelpInfo.TryGetValue( nId, out pInfo );
		return pInfo;
	}
	
	public int GetHelpCount()
	{
		return m_DicHelpInfo.Count;	
	}
	
	public void LoadData( string fileName )
	{
		XmlDocument doc = new XmlDocument();
		
		// A null result, or an asset that is not a TextAsset, logs a warning and returns with the
		// table unchanged.
		UnityEngine.TextAsset txt = GameApp.GetResourceManager().GetResource(fileName) as UnityEngine.TextAsset;
		if( txt== null )
		{
			UnityEngine.Debug.LogWarning("Load HelpInfo DB Failed!");
			return;
		}
		
		doc.Load (new System.IO.StringReader(txt.text));
		
		XmlElement root = doc.DocumentElement;
		
		XmlNodeList nodelist = root.ChildNodes;
		foreach ( XmlNode no in nodelist )
		{
			if ( no is XmlElement==false)
				continue;
			
			DBHelpData	info	= new DBHelpData();
			
			int nId							= CommonFunc.XmlGetValue(no as XmlElement, "id", 0);
			// The attribute names themselves are passed as the fallback values for the title and
			// content.
			info.sTitle						= CommonFunc.XmlGetValue(no as XmlElement, "listname", "listname");
			info.sContent					= CommonFunc.XmlGetValue(no as XmlElement, "text", "text");
			
			// The first row with a given id wins and later duplicates are skipped, unlike the
			// guild tables, where the last row wins; calling LoadData again only adds ids not yet
			// present.
			if ( !m_DicHelpInfo.ContainsKey(nId) )
			{
				m_DicHelpInfo.Add( nId , info );
			}
		}
		
		root = null;
		doc = null;
	}
}
