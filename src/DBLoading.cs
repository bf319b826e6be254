/*
 * Holds the localized loading-screen strings in a lazily created singleton. LoadData parses an XML
 * text asset from Resources into a dictionary keyed by each element's id attribute, and GetText
 * looks strings up by that id. LoadData has to run before GetText can return anything but an empty
 * string.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml;

public class DBLoading
{
	private static DBLoading _instance;
	
	/// <summary>
	/// Keyed by the id string. The first entry for an id is kept, and later duplicates are only
	/// logged.
	/// </summary>
	private Dictionary<string, LoadingLanguageData> _LoadingLanguageDic = new Dictionary<string, LoadingLanguageData>();

	/// <summary>
	/// Only the first instance constructed becomes the shared one. Later instances keep their own
	/// empty dictionary.
	/// </summary>
	public DBLoading()
	{
		if (_instance != null)
			return;

		_instance = this;
	}
	
	public static DBLoading Instance ()
	{
		if (_instance == null) {
			new DBLoading ();
		}

		return _instance;

	}

	public string GetText( int id)
	{
		// Integer ids match by their decimal text, so GetText(4) finds the entry whose id is "4".
		return GetText(id.ToString());
	}
	
	public string GetText( string id)
	{
		if( _LoadingLanguageDic.ContainsKey( id))
		{
			return _LoadingLanguageDic[id].TextValue;
		}
		else
		{
			// An unknown id, or any id asked for before LoadData has run, gives an empty string
			// rather than throwing.
			return string.Empty;
		}
	}
	
	public void  LoadData()
	{
		XmlDocument xmldoc = new XmlDocument();
		// With a null resolver the parser does not fetch external entities or DTDs that the
		// document refers to.
		xmldoc.XmlResolver = null;

		TextAsset textAsset = (TextAsset)Resources.Load("DB/Localization/Chinese/UILocal_Loading");
		
		if( textAsset == null)
		{
			UnityEngine.Debug.LogWarning("Load UILocal_Loading DB Failed!");
			return;
		}      
				
		xmldoc.Load(new StringReader(textAsset.text)); 

		XmlElement xmlObject = xmldoc.DocumentElement;
		XmlNodeList xmlNodeList = xmlObject.ChildNodes;

		foreach (XmlNode node in xmlNodeList)
		{
			XmlElement Element = node as XmlElement;
			
			// Comments, text and other non-element children of the root are skipped.
			if (Element == null) 
				continue;

			LoadingLanguageData LUD = new LoadingLanguageData ();

			LUD.ID = CommonFunc.XmlGetValue(Element, "id", string.Empty); 
			LUD.TextValue = CommonFunc.XmlGetValue(Element, "text", string.Empty); 
						
			if( !_LoadingLanguageDic.ContainsKey( LUD.ID))
			{
				_LoadingLanguageDic.Add( LUD.ID, LUD);
			}
			else
			{
				UnityEngine.Debug.Log("LoadingLanguageData Exist in _LoadingLanguageDic ! key="+LUD.ID);
			}
		}

		xmlObject = null;
		xmldoc = null;
	}
}
