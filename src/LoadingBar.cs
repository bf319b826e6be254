/*
 * Drives the loading screen, built from children of one prefab placed under the UI camera's
 * Anchor. Show creates the bar and background. The UpdateProgress methods set the percentage label
 * from DBLoading text and tween the slider. StartFlowerBigger starts a chain that scales the
 * flower, plays a glow effect, removes the bar and opens the login window after half a second. The
 * component sits on its own persistent GameObject, created on first access to Instance. Show must
 * run before the progress and flower methods, which use the objects it finds.
 */
using UnityEngine;
using System.Collections;

public class LoadingBar : MonoBehaviour
{
	static LoadingBar 	_instance;
	public static LoadingBar Instance
	{
		get {
			
			if (_instance == null)
			{
				GameObject go = new GameObject( "LoadingBar" );
				DontDestroyOnLoad( go );
				
				_instance = go.AddComponent<LoadingBar>();
			}
			
			return _instance;
		}
	}

	GameObject 			_loadingBarObj 		= null;
	GameObject 			_backGroundObj 		= null;
	GameObject 			_bgTexture			= null;
	GameObject 			_bgZheZhao			= null;
	GameObject 			prefab				= null;
	GameObject 			goFlower			= null;
	
	UILabel 			nameLabel;
	UILabel 			warningLabel;
	UILabel 			progressLabel;
	UISlider 			progressBar;
	
	/// <summary>
	/// PopVersionUpdateOk loads the same prefab but takes a different child from it.
	/// </summary>
	string 				_prefabPath 		= "Persistance/Loading/P_LoadingPrefab";
		
	public void Show()
	{
		// While a bar exists, Show does nothing.
		if (_loadingBarObj != null)
			return;

		// Load prefab
		prefab =  (GameObject)Resources.Load (_prefabPath);
		
		if (prefab == null)
			return;
		
		GameObject anchorgo = GameApp.GetUIManager().GetUICamera().gameObject.transform.Find ("Anchor").gameObject;
		
		if (anchorgo == null)
			return;
		
		_loadingBarObj = NGUITools.AddChild( anchorgo, prefab.transform.Find("UILoadingBar").gameObject);
		_backGroundObj = NGUITools.AddChild( anchorgo, prefab.transform.Find("Background").gameObject);
		_bgTexture = _backGroundObj.transform.Find( "Texture").gameObject;
		_bgZheZhao = _backGroundObj.transform.Find( "ZheZhao").gameObject;
		
		nameLabel = _loadingBarObj.transform.Find("LblName").GetComponent<UILabel>();
		// Text id 4 holds a param placeholder, filled with 1 here and with the percentage in
		// UpdateProgress_ResLoading.
		nameLabel.text = DBLoading.Instance().GetText(4).Replace("param", "1");
	
		warningLabel = _loadingBarObj.transform.Find("LblWarning").GetComponent<UILabel>();
		warningLabel.text = DBLoading.Instance().GetText(12);
		
		progressBar = _loadingBarObj.transform.Find("Progress Bar").GetComponent<UISlider>();
		progressBar.sliderValue = 0.0f;		
		goFlower = _loadingBarObj.transform.Find("Hua").gameObject;
	}

	public void ShowBackGround()
	{		
		prefab =  (GameObject)Resources.Load (_prefabPath);
		
		if (prefab == null) 
			return;
		
		GameObject anchorgo = GameApp.GetUIManager().GetUICamera().gameObject.transform.Find ("Anchor").gameObject;
		
		if (anchorgo == null) 
			return;	
		
		_backGroundObj	= NGUITools.AddChild( anchorgo, prefab.transform.Find("Background").gameObject);
		
		_bgZheZhao = _backGroundObj.transform.Find( "ZheZhao").gameObject;
		// Only the background is created here, and its overlay starts hidden.
		_bgZheZhao.SetActive(false);
	}
	
	public void DestroyLoadingBar()
	{
		// Only the bar goes, and the background stays.
		Destroy (_loadingBarObj);
		this._loadingBarObj = null;
	}
	
	public void Destroy()
	{
		if (_loadingBarObj != null)
		{
			Destroy (_loadingBarObj);
			_loadingBarObj 		= null;
		}
		
		if (_backGroundObj != null)
		{
			Destroy (_backGroundObj);
			_backGroundObj 		= null;
		}
		
		prefab = null;
		
		// Destroys the host GameObject too, so the next Instance access builds a new one.
		if( _instance == this )
		{
			Destroy( _instance.gameObject );
			
			_instance = null;
		}
	}
	
	
	public void StartFlowerBigger()
	{
		// Scales the flower to 85 in local space over one second. When it finishes, iTween sends
		// StartWhiteGlow to this GameObject by name.
		iTween.ScaleTo(goFlower, iTween.Hash("x", 85f, "y", 85f, "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "StartWhiteGlow", "oncompletetarget", this.gameObject));
	}
	
	public void StartWhiteGlow()
	{
		GameObject WhiteGlowGo = (GameObject)GameApp.GetResourceManager().Load("LogicPrefab/Effect/WhiteGlowForExplore");
		GameObject anchorgo = GameApp.GetUIManager().GetUICamera().gameObject.transform.Find ("Anchor").gameObject;
		GameObject go = NGUITools.AddChild( anchorgo, WhiteGlowGo);		
		// The glow is pushed to z -10, put on layer 8 and removed after four seconds.
		go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y,-10);
		NGUITools.SetLayer(go, 8);
		Destroy( go, 4.0f );
		
		DestroyLoadingBar();
		// The bar and overlay vanish now, and the background texture returns in OpenLoginWnd
		// together with the login window.
		_bgTexture.SetActive(false);
		_bgZheZhao.SetActive(false);

		
		StartCoroutine(OpenLoginWnd());
		
	}
	
	private IEnumerator OpenLoginWnd()
	{
		yield return new WaitForSeconds(0.5f);
		
		_bgTexture.SetActive(true);
		GameApp.GetUIManager().OpenWnd("LoginWnd", true, true, eUILayer.MaxLayer);
	}
	
	public void ResetProgressBar()
	{
		progressBar.sliderValue = 0.0f;
	}
	
	public void UpdateProgress_AssetBundle( float progress)
	{
		// The percentage is truncated, e.g. 0.678 shows as 67.
		string percent = ((int)(progress * 100f)).ToString(); //加载百分比进度		
		
		// The label is looked up again if Show did not cache it, which needs _loadingBarObj to
		// exist.
		if (nameLabel == null)
			nameLabel = _loadingBarObj.transform.Find("LblName").GetComponent<UILabel>();
		
		nameLabel.text = DBLoading.Instance().GetText(13).Replace("param", percent);

		// Tweens the slider from its current value to progress plus 0.05, e.g. 0.6 heads for 0.65,
		// with OnBarUpdate applying each step.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", progressBar.sliderValue, "to", progress + 0.05f, "easeType", iTween.EaseType.linear, "onupdate", "OnBarUpdate"));
	}
	
	public void UpdateProgress_ResLoading( int cur, int total)
	{		
		// Example: cur 3 of total 4 gives 0.75, so the label shows 75 and the slider heads for
		// 0.8.
		float progress = (float)cur/(float)total;
		string percent = ((int)(progress * 100f)).ToString(); //加载百分比进度		
		
		if (nameLabel == null)
			nameLabel = _loadingBarObj.transform.Find("LblName").GetComponent<UILabel>();
		
		nameLabel.text = DBLoading.Instance().GetText(4).Replace("param", percent);
		
		iTween.ValueTo(this.gameObject, iTween.Hash("from", progressBar.sliderValue, "to", progress + 0.05f, "easeType", iTween.EaseType.linear, "onupdate", "OnBarUpdate"));
	}
	
	void OnBarUpdate( object obj)
	{
		progressBar.sliderValue = (float)obj;
	}
}
