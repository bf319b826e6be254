/*
 * Opens the card-selection window. OnOpen binds the center anchor to the UI camera and, only when
 * that anchor exists, initialises the panel with the type stored by SetSelectType, so that type
 * must be set before opening. UpdateOnce re-sorts the list.
 */
using UnityEngine;
public class SelectCardWnd : BaseWnd {
	SelectCardPanel.SelectCardType selectType;

	protected override void OnOpen ()
	{
		Transform trans = WndRootGameobject.transform.Find("Anchor-Center");
		if(null != trans)
		{
			trans.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
			Initialize();
		}
	}
	
	public override void UpdateOnce ()
	{
		if(null != SelectCardPanel.Instance)
			SelectCardPanel.Instance.SortInit();
	}
	public void SetSelectType( SelectCardPanel.SelectCardType Type )
	{
		selectType = Type;
	}
	///初始化面板数据
	void Initialize()
	{
		if(null == SelectCardPanel.Instance)
		{
			Transform trans = WndRootGameobject.transform.Find("Anchor-Center/SelectCardWndPanel");
			if(null != trans)
			{
				SelectCardPanel.Instance = trans.GetComponent<SelectCardPanel>();
			}
		}
		if(null != SelectCardPanel.Instance)
		{
			SelectCardPanel.Instance.Initialize(selectType);
		}
	}
}
