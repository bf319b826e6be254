/*
 * Shows the prizes held in PrizeData as items in a focus-tracked grid and lets the player claim
 * all of them or go back. OnOpen resolves scene references, hooks the focus callbacks and builds
 * the right-side buttons. FillBonusList then creates or refreshes one BonusItem per prize, keyed
 * by prize id in dictBonusSet. Claiming opens WaitingWnd and sends a request. FinishObtainAllPrize
 * empties PrizeData and hands ClearBonusListAndCloseWnd to a tip window as its callback. Both exit
 * paths reactivate PushMapWnd and HUDWnd when those are open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BonusWnd : BaseWnd {
	
	private FocusOnTarget focusControl;
	private GameObject bonusPrefab;
	private UILabel lblTotalNum;
	private ButtonGroup _buttonGroup;
	/// <summary>
	/// Maps prize id to its on-screen item so repeated fills update items instead of duplicating
	/// them; Dictionary.Add in AddBonus throws if an id is added twice.
	/// </summary>
	private Dictionary<ulong, BonusItem> dictBonusSet=new Dictionary<ulong,BonusItem>();
	
	#region WndRelative
	
	public BonusWnd()
	{
	}
	private static BonusWnd instance = null;
	public static BonusWnd Instance
	{
		get { return instance; }
	}
	#endregion

	protected override void OnOpen ()
	{
		// Set only on the first open and never reset here, so Instance keeps the first window that
		// opened.
		if (instance == null) {
			instance = this;
		}

		AddReference ();
		AddEventListener ();
		InitRightBtns ();
		// With the map empty, the next FillBonusList treats every prize as new.
		dictBonusSet.Clear();
		
		GameApp.GetAudioManager().PlayUIAudio( "UI-Award", 0f );
	}

	#region BonusWnd Relative
	//绑定引用物体和prefab
	private void AddReference()
	{
		// Each lookup runs only while its field is null, so it happens once and is kept across
		// reopenings.
		if (null==focusControl)
		{
			focusControl=WndRootGameobject.transform.Find("Anchor-Center/BonusPanel/BonusList").GetComponent<FocusOnTarget>();
		}
		if (null==bonusPrefab)
		{
            bonusPrefab = WndRootGameobject.transform.Find("BonusItem").gameObject;
			// The template stays hidden so it is never shown itself; AddBonus uses it as the
			// source for new items.
			bonusPrefab.SetActive(false);
		}
		if(null==lblTotalNum)
		{
			lblTotalNum=WndRootGameobject.transform.Find("Anchor-Top/TitleBar/BonusInfo/BonusNum").GetComponent<UILabel>();
		}
	}
	//绑定监听
	private void AddEventListener()
	{
		if(null!=focusControl)
		{
			focusControl.OnItemFocused=OnItemFocused;
			focusControl.OnItemCancelFocused=OnItemCanceledFocus;
		}
	}
	//领取全部奖励
	private void _OnObtainButtonClicked(GameObject go)
	{
		// While WaitingWnd is open, further clicks send nothing. FillBonusList closes it through
		// _CloseWaitingWnd.
		if(GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == false)
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd",true,true,eUILayer.MaxLayer);
			//发送领取所有奖励的消息
			GameApp.GetNetManager().SendReqReceiveAllActionPrize();
		}
		
	}
	//显示获取到全奖励的提示，并且关闭奖励窗口
	public void FinishObtainAllPrize()
	{
		PrizeData.Instance.PrizeList.Clear();
		GameApp.GetUIManager().PopTouchTipsWnd(ClearBonusListAndCloseWnd,"26",string.Empty,"3");
	}
	//返回按钮 返回到主界面
	private void _OnReturnButtonClicked(GameObject go)
	{
		// Nulls _buttonGroup, so InitRightBtns builds a fresh group on the next open.
		DestroyButtonGroup();
		
		// If a window underneath is open but hidden, this one closes through CloseWndOnlyForDelay;
		// otherwise it uses the normal CloseWnd.
		if(GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() && 
		   !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
		{
			GameApp.GetUIManager().CloseWndOnlyForDelay("BonusWnd");
		}
		else if(GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen()&&
		        !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
		{
			GameApp.GetUIManager().CloseWndOnlyForDelay("BonusWnd");
		}
		else
		{
			GameApp.GetUIManager().CloseWnd("BonusWnd");
		}

		if(GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
		}
		if(GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
		}
	}
	private void OnItemFocused(GameObject item)
	{
		//当聚焦到某个item时，向服务器查询该奖励的相关信息
		PrizeData.Instance.TryPreLoad(item.GetComponent<BonusItem>().BonusId,10);
	}
	private void OnItemCanceledFocus(GameObject item)
	{
		
	}

	private void _CloseWaitingWnd()
	{
		WaitingWnd waitingWnd=GameApp.GetUIManager().GetWnd( "WaitingWnd" ) as WaitingWnd;
		if(waitingWnd.IsOpen()){
			waitingWnd.CloseWnd();
		}
	}

    //填充奖励列表
    public void FillBonusList()
    {
		_CloseWaitingWnd();
		// Expired prizes are dropped and the list sorted first, so loop index i follows the sorted
		// order and is passed to AddBonus as sortId.
		PrizeData.Instance.TryRemoveOutOfDatePrize();
		PrizeData.Instance.Sort( false );

		PrizeData.SinglePrizeData prize;
		for( int i=0; i<PrizeData.Instance.PrizeList.Count; i++ )
		{
			DBRewardRuleItemData prizeReward = new DBRewardRuleItemData();
			prize = PrizeData.Instance.PrizeList[i];
			prizeReward.type = (byte)prize.RewardType;
			// A zero icon id is left out, so paramList is [num] or [id, num]; icon id 0 with count
			// 5 gives [5], and id 12 with count 5 gives [12, 5].
			if( prize.prizeIconId != 0 ) {
				prizeReward.paramList.Add( (int)prize.prizeIconId );
			}
			prizeReward.paramList.Add( (int)prize.prizeIconNum );
			
			if( dictBonusSet.ContainsKey( prize.prizeId ) ) {
				// isComplete 如果为true，代表是完整的奖励数据。可更新。
				// 为false的话，表示客户端之前已经接收过该奖励的完整数据，不可更新。
				if( prize.isComplete ) {
					// An existing item is only refreshed from complete data, and is then marked
					// loaded.
					dictBonusSet[prize.prizeId].SetBonus(prize.prizeId, prize.title, prize.creationTime, (int)prize.lastHours, prize.description,
		        	        							prizeReward, true);
				}
			}
			else {
				AddBonus( prize.prizeId, prize.title, prize.creationTime, (int)prize.lastHours, prize.description,
		        	     prizeReward, i, prize.isComplete );
			}
        }
		
		// The total counts prizes left after expired ones were removed.
		SetBonusNum( PrizeData.Instance.PrizeList.Count );
		// Re-lays out the grid so newly added children take their places.
		focusControl.GetComponent<UIGrid>().Reposition();
    }
	//添加奖励
	public void AddBonus(ulong id,string title,DateTime achieveTime,int existHours,string content,DBRewardRuleItemData data,
	                     int sortId, bool isLoaded, int bonusTargetParam1 = 0, int bonusTargetParam2 = 0)
	{
		BonusItem item=NGUITools.AddChild(focusControl.gameObject,bonusPrefab).GetComponent<BonusItem>();
		// The name holds the creation time to the second, most significant part first, so names
		// sort in time order.
		item.name=achieveTime.ToString("yyyyMMddHHmmss");
		item.SetBonus(id,title,achieveTime,existHours,content,data, isLoaded, bonusTargetParam1, bonusTargetParam2);
		dictBonusSet.Add(id,item);//每次向列表添加一个新奖励时,把它的ID和对象信息添加到字典里
	}
	//清除奖励列表,关闭奖励窗口
	public void ClearBonusListAndCloseWnd()
	{
		// Children are copied to an array first so the destroy loop does not walk the child list
		// while it changes.
		GameObject[] children=new GameObject[focusControl.transform.childCount];
		for(int i=0;i<focusControl.transform.childCount;i++){
			children[i]=focusControl.transform.GetChild(i).gameObject;
		}
		for(int i=0;i<children.Length;i++){
			NGUITools.Destroy(children[i]);
		}
		dictBonusSet.Clear();//清空字典

		//奖励窗口关闭用快速关闭
		if(GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen()&&
		   !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
		{
			GameApp.GetUIManager().CloseWndOnlyForDelay("BonusWnd");
		}
		else if(GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen()&&
		        !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
		{
			GameApp.GetUIManager().CloseWndOnlyForDelay("BonusWnd");
		}
		else
		{
			GameApp.GetUIManager().CloseWnd("BonusWnd");
		}

		if(GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
		}
		if(GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
		}
	}
	//设置奖励数量
	public void SetBonusNum(int num)
	{
		if(null!=lblTotalNum)
		{
			lblTotalNum.text=num.ToString();
		}
	}
	#endregion
	
	#region public methods
	public void InitRightBtns()
	{
		if( null == _buttonGroup )
		{
			_buttonGroup = NGUITools.AddChild( WndRootGameobject,GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
			// Moved slightly toward the camera on z so it draws in front of the window content.
			_buttonGroup.transform.position += new Vector3( 0f, 0f, -0.1f );
		}
		
		_buttonGroup.SetDraggable(false);
		_buttonGroup.SetButton(0,ButtonGroup.ButtonColor.eBC_RED,"30012","QuanBuTiJiao",null,24f,1f);
		_buttonGroup.SetButton(4,ButtonGroup.ButtonColor.eBC_GRAY,"8","FanHui",null,24f,1f);
		
		_buttonGroup.GetButtonByPos(0).SetClickedEventListener(_OnObtainButtonClicked);
		// Listeners are bound by the same slot positions, 0 and 4, used in SetButton above.
		_buttonGroup.GetButtonByPos(4).SetClickedEventListener(_OnReturnButtonClicked);
	}
	public void DestroyButtonGroup()
	{
		NGUITools.Destroy(_buttonGroup.gameObject);
		_buttonGroup = null;
	}
	#endregion
}
