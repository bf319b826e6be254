/*
 * Lists the dead dream-land cards as clickable entries and lets the player revive them one at a
 * time through a server request. OnOpen builds a hidden back button, caches the child objects it
 * needs by path, fills the grid from DreamLandData and shows the star count. A click stores the
 * card in revivingCard and sends the request. HandleReviveSuccess is called from outside once the
 * server agrees; it updates DreamLandData, marks that card revived and refreshes the stars.
 * Closing runs the callback given to Init and resets DreamLandData's EventState to 0.
 */
using System;
using UnityEngine;

public class DreamlandReviveWnd : BaseWnd
{
	private ButtonGroup btnGroup;
	
	private Action onCloseAction;
	
	private UILabel lblStarNum;
	private GameObject goCloseButton;
	
	public GameObject goReviveCardTemplate;
	public UIGrid gridReviveCardItemList;
	
	public FocusOnTarget focusControl;
	
	private ChipItemTemplate revivingCard = null;
	
	/// <summary>
	/// Static handle that lets reply code reach HandleReviveSuccess; it is set only when it is
	/// still null, and OnClose does not clear it.
	/// </summary>
	static DreamlandReviveWnd instance = null;
	public static DreamlandReviveWnd Instance
	{
		get { 
			return instance;
		}
	}
	
	protected override void OnOpen()
	{
		// The button at position 4 is wired to the same exit handler as the close button, but it
		// is hidden at once.
		btnGroup = NGUITools.AddChild(WndRootGameobject,GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
		btnGroup.SetDraggable(false);
		btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", 
		                   new UIEventListener.VoidDelegate(OnExitButtonClicked), 24, 1, false);
		btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
		btnGroup.GetButtonByPos(4).SetColliderDepthOffset(-4);
		
		if (instance == null) {
			instance = this;
		}
		
		AddReference();
		AddEventListener();
		AttachUICamera();
		
		LoadDeadCard();
		
		lblStarNum.text = DreamLandData.Instance().DreamlandInfo.m_star.ToString();
	}
	
	protected override void OnClose()
	{
		NGUITools.Destroy( btnGroup.gameObject);
		btnGroup = null;
	}
	
	private void AddReference()
	{
		// Each lookup runs only while the reference is unset, so a reopened window reuses the
		// objects found before.
		if (!lblStarNum) {
			lblStarNum = WndRootGameobject.transform.Find("Anchor-Center/RevivePanel/StarInfo/Content").GetComponent<UILabel>();
		}
		
		if (!goCloseButton) {
			goCloseButton = WndRootGameobject.transform.Find("Anchor-Center/RevivePanel/CloseButton").gameObject;
		}
		
		if (!goReviveCardTemplate) {
			goReviveCardTemplate = WndRootGameobject.transform.Find("Anchor-Center/ItemTemplate").gameObject;
			// The template stays hidden so that only its clones appear in the list.
			goReviveCardTemplate.SetActive(false);
		}
		
		if (!gridReviveCardItemList) {
			gridReviveCardItemList = WndRootGameobject.transform.Find("Anchor-Center/RevivePanel/ApplysPanel/ApplysList").GetComponent<UIGrid>();
		}
	}
	
	private void AddEventListener()
	{
		if (goCloseButton) {
			UIEventListener.Get(goCloseButton).onClick = OnExitButtonClicked;
		}
	}
	
	private void AttachUICamera()
	{
	}
	
	private void LoadDeadCard()
	{
		DreamLandData.Instance().EnumerateDeadCards( (uint deadOne) => {
			AddReviveItem( (int)deadOne );
		});
	}
	
	private void AddReviveItem(int dbid)
	{
		// Each dead card gets a clone of the hidden template under the grid.
		ChipItemTemplate template = NGUITools.AddChild(gridReviveCardItemList.gameObject, goReviveCardTemplate).GetComponent<ChipItemTemplate>();
		template.gameObject.SetActive(true);
		
		// The id is padded to nine digits, e.g. 42 becomes "000000042", so that alphabetical order
		// of the names matches numeric order.
		template.name = dbid.ToString("d9");
		gridReviveCardItemList.Reposition();
		
		template.Init();
		template.SetDreamlandData((uint)dbid);
		template.SetReviveState(false);
		
		UIEventListener.Get(template.gameObject).onClick = OnReviveItemClicked;
		
	}
	
	private void OnReviveItemClicked(GameObject go)
	{
		ChipItemTemplate clickedCard = go.GetComponent<ChipItemTemplate>();
		
		// A card that is already revived only shows a notice, and no request is sent.
		if (clickedCard.IsRevived()) {
			GameApp.GetUIManager().PopNotifyMessageWnd("353",true);
			return;
		}
		
		Debuger.Log( clickedCard.GetData().CardID + " card revive !!" );
		
		// Kept so that HandleReviveSuccess knows which card the reply is about.
		revivingCard = clickedCard;
		
		CommonFunc.SimplyWaiting(true);
		GameApp.GetNetManager().SendReqDreamlandRevive_GS(clickedCard.GetData().CardID);
	}
	
	/// <summary>
	/// Relies on revivingCard from the last OnReviveItemClicked, so it must only be called after
	/// such a click.
	/// </summary>
	public void HandleReviveSuccess()
	{
		DreamLandData.Instance().SetTeamMemberRevive(revivingCard.GetData().CardID);			// 刷新梦境中该卡的信息
		DreamLandData.Instance().IncReviveCount(revivingCard.GetData().CardID, 1);
		revivingCard.SetReviveState(true);														// 设置该卡的复活界面为已复活
		lblStarNum.text = DreamLandData.Instance().DreamlandInfo.m_star.ToString();				// 刷新星数信息
	}
	
	public void Init(Action onCloseCallBack)
	{
		onCloseAction = onCloseCallBack;
	}
	
	private void OnExitButtonClicked(GameObject go)
	{
		// Closes the window first, then runs the optional callback from Init.
		CloseWndOnlyForDelay();
		if (onCloseAction != null) {
			onCloseAction();	
		}
		
		DreamLandData.Instance().EventState = 0;
	}
}
