/*
 * Loads one resource for LoadManager, which sets its fields after AddComponent and then calls
 * Load. If a downloaded bundle file exists under the converted name, a coroutine loads it through
 * WWW, stores its main asset in StreamResourceData's pool and unloads the bundle. Otherwise the
 * asset is loaded synchronously from Resources by its original path. A set completion callback
 * receives the asset, and the loader then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;
using System.IO;
public class LoadRes : MonoBehaviour
{
	public LoadManager.LoadResCallback	LoadComplate;

	private string 						_path = string.Empty;
	
	private string 						_name = string.Empty;
		
	private WWW 						_www;
	
	private LoadManager.ResType 			_type;
	
	private LoadManager.LoadState			_loadState;
	
	private Object 						_data;
	
	public LoadRes( string path, string name, LoadManager.ResType type)
	{
		_path = path;
		_name = name;
		_type = type;
	}
	
	public string Path
	{
		get {
			
			return this._path;	
		}
		set {
			
			_path = value;	
		}
	}
	
	public string Name
	{
		get {
			
			return this._name;	
		}
		set {
			
			_name = value;	
		}
	}
	
	public LoadManager.ResType Type
	{
		get {
			
			return this._type;	
		}
		set {
			
			_type = value;	
		}
	}
	
	public Object Data
	{
		get {
			
			return this._data;	
		}
	}
	
	public WWW Www
	{
		get {
			
			return this._www;
		}
	}
	
	public LoadManager.LoadState State
	{
		get{
			return _loadState;
		}
		
		set {
			
			_loadState = value;	
		}
	}
	
	//加载
	public void Load()
	{		
		// A LOADCLOSE state keeps any load from starting.
		if (_loadState == LoadManager.LoadState.LOADCLOSE)
			return;
		
		if (LoadManager.IsResExist ( _name ) )
		{
			_loadState = LoadManager.LoadState.LOADING;
			
			StartCoroutine (_WWWLoad ());
			
			// Keeps the loader alive across scene loads while the coroutine runs.
			DontDestroyOnLoad ( this.gameObject );
		}
		else
		{
			// Path is the original resource path, while the bundle check above used the converted
			// Name.
			_data = Resources.Load (_path);
			
			_loadState = LoadManager.LoadState.LOADED;
			
			_CallbackOnLoadComplate ();
		}
	}

	IEnumerator _WWWLoad ()
	{
		try
		{
			// Version 1 is always passed, so a bundle already cached for this URL is reused rather
			// than read again.
			_www = WWW.LoadFromCacheOrDownload (LoadManager.GetAssetsWWWLoadPath(_name), 1);
		}
		catch (System.Exception ex)
		{
			_loadState= LoadManager.LoadState.LOADERRO;
			Debuger.LogWarning ("<_WWWLoad " + _path + " error> WWW.req exception. Error.Message = " + ex.Message);
		}
			
		yield return _www;
		
		if (_www.error == null)
		{
			Debuger.Log("<_WWWLoad " + _path + " Succeed!>" + LoadManager.GetAssetsWWWLoadPath(_name));

			_data = _www.assetBundle.mainAsset;

			_loadState = LoadManager.LoadState.LOADED;

			StreamResourceData.GetBundleDataPool( _name , _www.assetBundle.mainAsset);

			_CallbackOnLoadComplate ();

			// Unload(false) frees the bundle but keeps the loaded asset, which _data and the pool
			// still reference.
			_www.assetBundle.Unload(false);
			
			_www = null;
		}
		else 
		{
			_loadState = LoadManager.LoadState.LOADERRO;
			Debuger.LogWarning ("<_WWWLoad " + _path+ " failed>; error.info = " + _www.error);
		}
	}
	
	void _CallbackOnLoadComplate()
	{
		// Without a callback the loader keeps its GameObject, so LoadManager can still return its
		// Data and State.
		if (LoadComplate == null)
			return;
		
		LoadComplate( _data );
		
		_Destroy();
	}
	
	void _Destroy ()
	{
		NGUITools.Destroy (this.gameObject);
	}
	
}
