/*
 * Downloads queued URLs one at a time and writes each body to a local file, driven by Update being
 * called every frame. Load queues a URL with the file name it is saved under. Update walks a state
 * machine that starts an asynchronous HTTP request and waits while a background thread copies the
 * response stream into a WebLoadStream buffer. It then saves the buffer and calls
 * OnLoadComplateCallback with the URL. _requestState, _stream and the buffer are shared by the
 * frame loop, the response callback and the reader thread, and _streamLock guards only _stream and
 * the buffer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Threading;

public class DynamicResLoad
{
	public delegate void			DynamicResLoadCallback( object data );
	/// <summary>
	/// Called with the URL of the finished item, both after a save or up-to-date check and after an
	/// exception. It must be assigned before the first item finishes.
	/// </summary>
	public DynamicResLoadCallback 	OnLoadComplateCallback;

	Stream 							_stream;
	HttpWebRequest 					_webRequest;
	HttpWebResponse					_webResponse;
	
	/// <summary>
	/// _loadList keeps the URLs in queue order, and _loadDic maps each queued URL to its target
	/// file name; the head of the list is the item in progress.
	/// </summary>
	List<string> 					_loadList = new List<string>();
	Dictionary<string, string> 		_loadDic = new Dictionary<string, string>();
	
	DateTime 						_localModifedTime;
	DateTime 						_remoteModifiedTime;
	
	WebRequestState 				_requestState;
	
	
	static DynamicResLoad 			_instance;	

	/// <summary>
	/// Starts with a 1024-byte buffer that grows when a response is longer. The same buffer is
	/// reused for every download.
	/// </summary>
	WebLoadStream 					S_Stream = new WebLoadStream(1024);
	readonly object					_streamLock = new object();
	
	public DynamicResLoad ()
	{
		if (_instance != null)
			return;
		
		_instance = this;	
	}
	
	/// <summary>
	/// Static, so one reader thread serves every instance; null means no reader thread is
	/// registered.
	/// </summary>
	static Thread _newThread = null;

	public void AddThread()
	{
		if (_newThread != null)
			return;
		
		_newThreadEnd = false;
		_newThread = new Thread(_ThreadCallback);
		_newThread.IsBackground = true;
		_newThread.Start();
	}
	
	bool _newThreadEnd = false;
	
	void _ThreadCallback()
	{
		while(true)
		{
			// A thread also quits once _newThread no longer refers to it, so a later AddThread
			// after LoadEnd starts a fresh thread while the old loop ends.
			if (_newThreadEnd || _newThread != Thread.CurrentThread)
				break;

			_ToReadStream();
			// Polls every 20 ms, and each pass copies only what a single Stream.Read returns.
			Thread.Sleep(20);
		}
	}

	void _ToReadStream() 
	{
		try {

			lock (_streamLock)
				if (_stream != null)
					S_Stream.Read(_stream);
		} 
		catch (Exception ex)
		{
			// A read failure drops the stream and marks the item EXCEPTION, so the next Update
			// reports it and moves on to the next URL.
			Debuger.LogWarning("_TryLoad" + (_loadList.Count > 0 ? _loadDic[_loadList[0]] : "") +" Error/" + ex);	
			lock (_streamLock)
				_stream = null;
			_requestState = WebRequestState.EXCEPTION;
		}
	}

	public static DynamicResLoad Instance
	{
		get {
			
			if (_instance == null)
				new DynamicResLoad ();
			
			return _instance;	
		}
	}
		
	public void Update()
	{
		if (_loadList.Count == 0)
			return;
		
		// RESPONSING and NONE fall to the default case, so Update idles until _OnResponsed or Load
		// changes the state.
		switch (_requestState) {
		case WebRequestState.WAITING:
			
			if (_loadList.Count != 0)
				LoadStart ();
			break;
		case WebRequestState.LOADING:
			
			bool isLoadSucceed = _TryLoad ();
			
			if (isLoadSucceed)
				_requestState = WebRequestState.COMPLETED;
			break;
			
		case WebRequestState.COMPLETED:
		case WebRequestState.EXCEPTION:
			
			OnLoadComplateCallback ( _loadList[0] );
			
			// Removing the head only after the callback lets the callback still see its URL in the
			// queue.
			_Remove (0);
			
			if (_loadList.Count != 0)
				_requestState = WebRequestState.WAITING;
			else
				_requestState = WebRequestState.NONE;
			break;
			
		default:
			break;
		}
	}
	
	public void Load(string path, string file)
	{
		_Add(path, file);
		
		// Only NONE is advanced; while a download runs, a new item waits its turn in the queue.
		if( _requestState == WebRequestState.NONE)
			_requestState = WebRequestState.WAITING;
	}
	
	void _Add (string path, string file)
	{
		// A URL that is already queued is ignored and keeps its first file name.
		if (!_loadDic.ContainsKey (path))
		{
			_loadDic.Add( path, file);
			_loadList.Add(path);
		}
	}
		
	void _Remove (int index)
	{
		if ( index >= _loadList.Count )
			return;
		
		if( _loadDic.ContainsKey( _loadList[index]))
		{			
			_loadDic.Remove(_loadList[index]);
			_loadList.RemoveAt(index);
		}
	}
	
	public void LoadStart ()
	{
		if (_loadList.Count == 0)
			return;
		
		AddThread();

		_requestState = WebRequestState.RESPONSING;
		
		_webRequest = WebRequest.Create (_loadList[0] ) as HttpWebRequest;
		_webRequest.UserAgent = "MSIE";
		// _OnResponsed runs on a thread-pool thread, not on the main thread.
		_webRequest.BeginGetResponse( _OnResponsed, null);
	}
	
	public void LoadEnd()
	{
		_newThreadEnd = true;
		_newThread = null;
		
		_requestState = WebRequestState.NONE;
		
		_loadList.Clear();
		_loadDic.Clear();
		_webRequest = null;
		_webResponse = null;
	}
			
	void _OnResponsed ( IAsyncResult result)
	{
		try
		{		
			_webResponse = _webRequest.EndGetResponse( result) as HttpWebResponse;
		}
		catch (Exception ex)
		{
			Debuger.LogError( ex.Message);
			this._requestState = WebRequestState.EXCEPTION;
			return;
		}
		
		_remoteModifiedTime = _webResponse.LastModified;
		
		// If the local time is not older than the server's Last-Modified time, nothing is read and
		// the item completes at once.
		if (this._localModifedTime >= _remoteModifiedTime)
		{
			_webResponse.Close();
			_webRequest = null;
			_webResponse = null;
			
			this._requestState = WebRequestState.COMPLETED;
		}
		else
		{
			lock (_streamLock)
			{
				// The stream, buffer reset and size are set together under the lock so the reader
				// thread never pairs a new stream with old buffer state.
				this._stream = this._webResponse.GetResponseStream();
				this.S_Stream.Reset();
				// ContentLength is cast to int, and the download counts as complete when exactly
				// this many bytes have been read.
				this.S_Stream.Size = (int)this._webResponse.ContentLength;
			}
			
			this._requestState = WebRequestState.LOADING;
		}
	}
	
	bool _TryLoad ()
	{
		// Checked each frame in LOADING. Once the reader thread has copied all of Size, e.g. 5000
		// of 5000 bytes, the buffer is saved under the dynamic asset path of the queued file name.
		if ( S_Stream.IsComplete)
		{
			Debuger.Log("S_Stream.IsComplete savePath#" + LoadManager.GetDynamicAssetsPath( _loadDic[_loadList[0]] ) );
			S_Stream.SaveAs(LoadManager.GetDynamicAssetsPath( _loadDic[_loadList[0]] ), _remoteModifiedTime);	
		
			this._webResponse.Close();
			this._stream.Close();
			this._webRequest = null;
			this._webResponse = null;
			this._stream = null;

			_requestState = WebRequestState.COMPLETED;

			return true;
		}
		
		return false;
	}
}
