/*
 * Shows a two-button pop-up from the UILoadingPop child of the loading prefab, with button and
 * body texts taken from DBLoading by id. Clicking either button runs the matching onOkClicked or
 * onCancelClicked delegate and then destroys the pop-up. Instances follow the same lazily created
 * singleton pattern as DBLoading.
 */
using UnityEngine;

public class PopVersionUpdateOk
{
	public delegate void VoidDelegate ();
	public VoidDelegate onOkClicked;
	public VoidDelegate onCancelClicked;
	
	GameObject 			_loadingPopObj 		= null;


	static PopVersionUpdateOk 	_instance;
	string 				_prefabPath 			= "Persistance/Loading/P_LoadingPrefab";
	
	public PopVersionUpdateOk()
	{
		if (_instance != null)
			return;
		
		_instance = this;
	}
	public static PopVersionUpdateOk Instance ()
	{
		if (_instance == null) {
			new PopVersionUpdateOk ();
		}
		
		return _instance;
	}

	//okLabelTextID:ok按钮标签ID, cancelLabelTextID:取消按钮标签ID, contentID: 显示文字ID
	public void Show( int okLabelTextID, int cancelLabelTextID, int contentID = 0)
	{
		// While a pop-up object is referenced, further Show calls do nothing.
		if (_loadingPopObj != null)
			return;

		// Load prefab
		GameObject pop	 =  (GameObject)Resources.Load (_prefabPath);
		
		if (pop == null)
			return;
		
		GameObject anchorgo = GameApp.GetUIManager().GetUICamera().gameObject.transform.Find ("Anchor").gameObject;
		
		if (anchorgo == null)
			return;
		
		_loadingPopObj = NGUITools.AddChild( anchorgo, pop.transform.Find("UILoadingPop").gameObject);

		UILabel okLabel = _loadingPopObj.transform.Find("Load/Button0/Label").GetComponent<UILabel>();
		UILabel cancelLabel = _loadingPopObj.transform.Find("Load/Button1/Label").GetComponent<UILabel>();

		okLabel.text = DBLoading.Instance().GetText(okLabelTextID);
		cancelLabel.text = DBLoading.Instance().GetText(cancelLabelTextID);
		// An id of 0 or less keeps the prefab's own body text.
		if (contentID > 0) {//传入文字数据才创建
			UILabel contentLabel = _loadingPopObj.transform.Find("Load/Text").GetComponent<UILabel>();
			contentLabel.text = DBLoading.Instance().GetText(contentID);
		}
		

		UIEventListener.Get(_loadingPopObj.transform.Find("Load/Button0").gameObject).onClick = _OnOkClicked;
		UIEventListener.Get(_loadingPopObj.transform.Find("Load/Button1").gameObject).onClick = _OnCancelClicked;
	}

	public void SetContent (int num, int textID)
	{
		UILabel contentLabel = _loadingPopObj.transform.Find("Load/Text").GetComponent<UILabel>();
		// Text id 3 comes first, followed by the textID text used as a format string with num as
		// {0}, e.g. a template with {0} and num 12 shows 12.
		contentLabel.text =  DBLoading.Instance().GetText(3) 
			+ string.Format(DBLoading.Instance().GetText(textID), num.ToString());
	}

	public void Hide()
	{
		Destroy ();
	}
	
	public void Destroy()
	{
		NGUITools.Destroy (_loadingPopObj);
	}

	#region 按钮回调
	void _OnOkClicked( GameObject go)
	{
		if (onOkClicked != null) 
			onOkClicked();
		
		// Hide runs after the delegate, so the pop-up closes whichever handler is set.
		Hide ();
		
	}
	
	void _OnCancelClicked( GameObject go)
	{
		if (onCancelClicked != null) 
			onCancelClicked();
		
		Hide ();
	}
	#endregion
}
