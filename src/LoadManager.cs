/*
 * Creates and tracks resource loads, each carried by a LoadRes component on its own new
 * GameObject. Load first checks StreamResourceData's pool under the asset bundle name. On a hit it
 * hands the pooled object to the callback without keeping a loader; otherwise it registers a
 * LoadRes and starts it. The static helpers map a resource name to the file path and URL used for
 * downloaded bundles on the current platform and report whether that file exists. Lookups by path
 * or bundle name scan the list from the start.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LoadManager 
{
	public delegate void LoadResCallback ( UnityEngine.Object data );

	public enum ResType
	{
		XML,
		ATLAS,
		MATERIAL,
		Texture,
		Character,
		FONT,
		AUDIO,
		UIWIN,
		TOTAL,
	}
	
	public enum LoadState
	{
		LOADING,
		LOADED,
		UNLOAD,
		LOADCLOSE,
		LOADERRO,
		TOTAL
	}
	
	public LoadManager ()
	{
		if (_instance != null)
			return;
		
		_instance = this;
	}
	
	/// <summary>
	/// Every LoadRes created by Load, in creation order; entries leave only through DelectLoad and
	/// DelectAll.
	/// </summary>
	private List<LoadRes> 	_loadList   = new List<LoadRes> ();
	private static LoadManager 	_instance 	= null;
	
	public static LoadManager Instance {
		get {
			
			if (LoadManager._instance == null)
				new LoadManager ();
			
			return _instance;	
		}
	}
	
	public LoadRes Load (string path, ResType type, LoadResCallback callback)
	{
		// Created before the pool check, and destroyed again straight away on a pool hit.
		GameObject go_loadres = NGUITools.AddChild( null );

		string convertPath = ConvertToAssetBundleName(path);

		if (StreamResourceData.MyVersionStreamPool.ContainsKey( convertPath ) == true ) {
			NGUITools.Destroy (go_loadres);
			if (callback != null)
				callback ( StreamResourceData.OutStreamObj( convertPath ) );
			// A null return means the object came from the pool, and the callback has already run
			// synchronously.
			return null;
		}
		
		// Dots are replaced in the object name, e.g. a_b.assetbundle becomes a_b_assetbundle.
		go_loadres.name = convertPath.Replace ('.', '_');

		LoadRes loadres = go_loadres.AddComponent<LoadRes> ();
		loadres.Path 	= path;

		loadres.Name 		= convertPath;
		loadres.Type 		= type;
		loadres.LoadComplate = callback;
		loadres.State 		= LoadState.UNLOAD;
		
		_loadList.Add(loadres);
		
		// When no bundle file exists the load finishes here synchronously, and the callback runs
		// before this method returns.
		loadres.Load ();
		
		return loadres;
	}
	
	public UnityEngine.Object Load (string path, ResType type)
	{
		LoadRes loadres = Load (path, type, null);
		// Gives data only if the load finished synchronously; for a bundle still loading through
		// WWW, Data is still null here.
		return loadres != null ? loadres.Data : StreamResourceData.OutStreamObj( ConvertToAssetBundleName(path) );
	}
	
	public void DelectLoad (string path)
	{
		LoadRes loadRes = null;
		
		if (GetLoad (path, out loadRes))
			_DelectLoad (loadRes);
	}
		
	public void DelectAll ()
	{
		// Always removes the head, so the loop ends once every entry has been destroyed and
		// removed.
		while (_loadList.Count != 0)
			_DelectLoad (this._loadList [0]);
	}
	
	void _DelectLoad (LoadRes load)
	{
		NGUITools.Destroy (load.gameObject);
		_loadList.Remove (load);
	}
	
	public LoadState GetLoadStat (string path)
	{
		LoadRes loadRes = null;
		
		if (GetLoad (path, out loadRes))
			return loadRes.State;
		
		// TOTAL serves as the not-found marker.
		return LoadState.TOTAL;
	}
		
	public UnityEngine.Object GetLoadRes (string path)
	{
		LoadRes loadRes = null;
		
		if (GetLoad (path, out loadRes))
			return loadRes.Data;
		
		return null;
	}
	
	public bool GetLoad (string path, out LoadRes load)
	{
		for(int i = 0; i < _loadList.Count; ++i)
		{
			// A key matches either the original resource path or the converted bundle name, and
			// the first match wins.
			if (_loadList[i].Path == path || _loadList[i].Name == path)
			{
				load = _loadList[i];
				return true;
			}
		}
		
		load = null;
		return false;
	}
	
	public bool IsAllLoadEnd()
	{
		for (int i = 0; i < _loadList.Count; ++i) {
			// LOADED, LOADERRO and LOADCLOSE count as ended, and an empty list reports true.
			if (_loadList[i].State == LoadState.UNLOAD || _loadList[i].State == LoadState.LOADING)
				return false;
		}

		return true;	
	}
			
	///////////URL//////////////////////////////////////////
	public static string GetAssetsWWWLoadPath(string name)
	{			
		string result 	= string.Empty;

		// The Windows editor returns here and skips the log below.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			result = "file:///" + GetDynamicAssetsPath( name);
			return result;
		}

		// On Android the dynamic path has had its leading slashes stripped, so the three-slash
		// prefix rebuilds an absolute file URL.
		if (Application.platform == RuntimePlatform.Android)
		{
			result = "file:///" + GetDynamicAssetsPath( name);
		}
		
		else
		{
			result = "file://" + GetDynamicAssetsPath( name);
		}
		
		Debuger.Log("$$____GetAssetsWWWLoadPath___________path = " + result);
		
		return result;
	}
	
	public static string GetDynamicAssetsPath(string name)
	{
		// Slashes become underscores so every asset sits directly in one folder, e.g. UI/Main
		// becomes UI_Main.
		name = name.Replace('/', '_');
		string result = string.Empty;
		
		if (Application.platform == RuntimePlatform.Android)
		{
			// Also appends the path to VersionManager's log string as a side effect.
			VersionManager.showLogStr = VersionManager.showLogStr + "\n" + Application.persistentDataPath + "/" + name;
			result = Application.persistentDataPath + "/" + name;
			_StandardAndroidPath( ref result);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			result = Application.persistentDataPath + "/" + name;
		}
		else
		{
			result = Application.streamingAssetsPath + "/" + name;
		}
		
		return result;
	}

	static void _StandardAndroidPath(ref string path)
	{
		// Removes the jar: and file: markers, then every leading slash, e.g. /data/x/file becomes
		// data/x/file; a path of only slashes ends up empty.
		path = path.Replace("jar:", string.Empty);
		path = path.Replace("file:", string.Empty);
		
		while(true)
		{
			if (path.Length == 0)
				return;
			
			if (path[0] == '/')
				path = path.Substring(1);
			else
				break;
		}
	}
	
	/// <summary>
	/// 资源文件是否存在.
	/// </summary>
	/// <returns><c>true</c>, if res exist was gotten, <c>false</c> otherwise.</returns>
	/// <param name="filePath">File path.</param>
	/// <param name="fileName">File name.</param>
	public static bool IsResExist(string filePath, string fileName)
	{
		return IsResExist( filePath + fileName );
	}

	public static bool IsResExist(string file)
	{
		// Checks the platform path from GetDynamicAssetsPath, so the name goes through the same
		// slash-to-underscore mapping.
		if (File.Exists( GetDynamicAssetsPath(file )))
		{
			UnityEngine.Debug.Log("GetFileIsResExist()" + file);
			return true;
		}
		
		return false;
	}
	
	public static string ConvertToAssetBundleName(string ResName)
	{
		string _string = ResName;		

		// Text before Assets/Resources/ is cut off while the prefix itself is kept, e.g.
		// C:/p/Assets/Resources/UI/A becomes Assets_Resources_UI_A.assetbundle. A name without the
		// prefix is converted whole, e.g. UI/A becomes UI_A.assetbundle.
		if (_string.Contains ("Assets/Resources/"))
		{
			_string = _string.Substring (_string.IndexOf ("Assets/Resources/"));

			return _string.Replace ('/', '_') + ".assetbundle";
		}
		
		return _string.Replace ('/', '_') + ".assetbundle";
	}
}
