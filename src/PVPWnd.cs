/*
 * Runs a PvP ranking window with three pages: a list of ranked players seen through its own view
 * camera, a top-ten list, and a reward table. OnOpen switches the main role to the PvP team and
 * hides other windows. It then builds or reuses the view UI roots, templates and button group and
 * fills the player list from PVPData; OnClose undoes these steps. To change page, a button sets
 * m_WndTypeNextGo and starts the clouds closing. When the right cloud's tween ends,
 * _CallbackCloudMoveInEnd rebuilds lists, buttons and titles and sends the clouds back out. Update
 * drives the challenge cooldown and the timed wait for new rank data after a kneel-down. Server
 * replies arrive through the public On... methods, which close the waiting window and queue a
 * callback on it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PVPWnd : BaseWnd
{
	/// <summary>
	/// Positions of the right button group, as InitOther fills them with SetButton.
	/// </summary>
	private enum ActionButton
	{
		First,
		Second,
		Third,
		Fourth,
	}

	/// <summary>
	/// View camera under the third view root; InitThirdViewUI looks it up again on every open.
	/// </summary>
	public GameObject thirdViewCamera;
	private ButtonGroup rightBtnGroup;
	
	/// <summary>
	/// The three pages. m_CurWndType holds the page on screen and m_WndTypeNextGo the page to build
	/// once the clouds have closed.
	/// </summary>
	private enum eSubPVPWndType
	{
		MyRankWnd,
		Top10Wnd,
		Reward
	};
	
	/// <summary>
	/// Most data rows InitPlayerList builds from PVPDataList in one pass, not counting the blank
	/// top row on the top-ten page.
	/// </summary>
	private const int PVPMaxShowNum = 10;
	
	private GameObject goPVPViewUI;
	private GameObject goPVPTemplate;
	private GameObject goPVPRewardTemplate;
	
	private GameObject viewCamera;
	/// <summary>
	/// Recorded when the view UI is first set up. Each later open restores it, and InitPlayerList
	/// scrolls from it by whole grid cells.
	/// </summary>
	private Vector3 viewCameraOriginalPos;
	/// <summary>
	/// Camera spot saved when a challenge is sent, so that after a win InitPlayerList reopens the
	/// list at the same scroll position.
	/// </summary>
	private Vector3 viewCameraSelfWinPos;
	private UIDraggableCamera draggableCamera;
	
	private UIGrid playerListGrid;
	private GameObject playerListRoot;
	private CameraFocusOnTarget focusControl;
	
	private GameObject goThirdViewUI;
	
	private UIGrid rewardListGrid;
	private GameObject rewardListRoot;
	private FocusOnTarget rewardFocusControl;
	
	/// <summary>
	/// Collider on the viewport anchor; disabled on the reward page and enabled again on both list
	/// pages.
	/// </summary>
	private BoxCollider PanelBoxCollider;
	
	/// <summary>
	/// Local x of the left (index 0) and right (index 1) cloud planes when off screen;
	/// CloudBeginMoveOut tweens them back here.
	/// </summary>
	private float[] CloudInitPosX = new float[]{-2300, 2900};
	/// <summary>
	/// Local x the clouds tween to when they close over the view; y and z keep their current
	/// values.
	/// </summary>
	private float[] CloudDestPosX = new float[]{-897, 590};
	private GameObject goLeftCloud;
	private GameObject goRightCloud;
	
	/// <summary>
	/// Turned on whenever the clouds start closing and turned off only when the right cloud
	/// finishes moving out.
	/// </summary>
	private BoxCollider cloudBoxCollider;
	
	private eSubPVPWndType m_CurWndType = eSubPVPWndType.MyRankWnd;
	private eSubPVPWndType m_WndTypeNextGo = eSubPVPWndType.MyRankWnd;
	
	private UILabel m_TitleLeftLabel;
	private UILabel m_TitleRightLabel;
	
	private UILabel m_SecondTitleLabelLeft;
	private UILabel m_SecondTitleLabelLeftValue;
	private UILabel m_SecondTitleLabelLeftWord;
	
	private UILabel m_SecondTitleLabelPrestige;
	
	private UILabel m_CurPrestigeLabel;
	
	private UILabel m_CurFightNumLabel;
	private UILabel m_TotalFightNumLabel;
	private GameObject goSecondTitleLeftRoot;
	private GameObject goSecondTitleRightRoot;
	
	private GameObject buyFightNumButton;
	
	/// <summary>
	/// Set by whoever opens the window. "HUD" makes the back button call CloseWndOnlyForDelay, and
	/// OnClose uses it to reactivate an open HUD window, clearing it afterwards.
	/// </summary>
	public string FromWnd = string.Empty;
	
	/// <summary>
	/// NGUI colour tags put in front of label text.
	/// </summary>
	private string CommonColor = "[ffeec0]";
	private string RankColor = "[ffcc00]";
	
	/// <summary>
	/// While false, Update stops refreshing the first button's cooldown. It is set again from the
	/// server time on each return to the rank page.
	/// </summary>
	private bool m_bShowCoolDown = true;
	/// <summary>
	/// Number of data rows the last InitPlayerList built; used to scroll the camera when the
	/// player's rank is past the shown range.
	/// </summary>
	private int ShowTotalNum = 0;

	/// <summary>
	/// Remaining cooldown converted to a DateTime so Update can format its minutes and seconds.
	/// </summary>
	private DateTime dateTime;
	/// <summary>
	/// Cooldown end in seconds, read from the main role by Update; OnButton0Clicked reuses whatever
	/// value Update read last.
	/// </summary>
	private uint mTotalCountDown = 0;
	private uint mCurFightNum;
	
	/// <summary>
	/// One built row of the player list: the cloned template and its control.
	/// </summary>
	struct PlayerItemData
	{
		public GameObject go;
		public PVPTemplateControl pvpControl;
	}
	
	private NotifyLabelCtrl pvpRewardNotifyAtButton0;
	private NotifyLabelCtrl pvpRewardNotifyAtButton2;
	/// <summary>
	/// Rank of the player being challenged, parsed from the focused row's name; -1 means none.
	/// KneelDown matches it against row names.
	/// </summary>
	private int m_CurFightRank = -1;
	/// <summary>
	/// Rows cloned from the templates. They are destroyed and cleared on close and before every
	/// rebuild.
	/// </summary>
	private List<PlayerItemData> playerList = new List<PlayerItemData>();
	private List<GameObject> rewardList = new List<GameObject>();

	/// <summary>
	/// Time.time when KneelDownFinished asked for new rank data; zero means no wait is running.
	/// </summary>
	private float fPvpDataBeginCountDown = 0.0f;
	/// <summary>
	/// Set by OnPVPDataReceive during that wait so that Update can end it.
	/// </summary>
	private bool bReceivePvpData = false;
	
	#region 按钮相应方法
	public uint CurFightNum
	{
		get { return mCurFightNum; }
		set { mCurFightNum = value; }
	}
	
	protected override void OnOpen()
	{
		// Saves the current team in FakeChose so OnClose can restore it, then switches to the PvP
		// team.
		TeamWndPanel.FakeChose = GameApp.GetMainRole().NowChoseTeam;
		GameApp.GetMainRole().NowChoseTeam = (byte)TeamType.ePvp;
		TeamWndPanel.InitBattleTeam();
		
		// 特殊处理，若推图界面打开，则让它隐藏。
		if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
			GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(false);
		
		// 特殊处理，若HUD界面打开，则让它隐藏。
		if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
			GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);

		// 特殊处理，聊天框隐藏。
		if (GameApp.GetUIManager().GetWnd("ChatWnd").IsOpen())
			GameApp.GetUIManager().GetWnd("ChatWnd").SetActive(false);
		
		// Every open starts on the rank page.
		m_CurWndType = eSubPVPWndType.MyRankWnd;
		
		// Order matters. The view UI supplies viewCamera and draggableCamera for the template and
		// list. InitPVPControl finds the grid and list root. InitOther finds the labels and button
		// group that InitPlayerList writes to.
		InitPVPViewUI();
		InitThirdViewUI();
		InitPVPTemplate();
		InitPVPControl();
		InitOther();
		InitPlayerList();
		InitPVPRewardTemplate();
		InitRewardControl();
		
		// The rows already exist at this point, so after a won challenge KneelDown can find the
		// challenged player's row. After a loss the notice shows once, because the flag is
		// cleared.
		if (PVPData.Instance().IsSelfWin)
		{
			KneelDown();	
		}
		// 修改当挑战失败时的提示方式。
		else if (PVPData.Instance().IsFightButFail)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("157");
			PVPData.Instance().IsFightButFail = false;
		}
		
		GameApp.GetScenesManager().SetCullingMask();
		// 界面打开的时候做渐隐效果。
		GameApp.GetUIManager().StartFadeOut();

		// Asks the server for the PvP reward only when _IsEnableGotReward allows it.
		this._TryGetPvPReward();
	}
	
	#region 打开此界面时获取奖励，并缓存。
	private void _TryGetPvPReward()
	{
		if (this._IsEnableGotReward())
		{
			this._ReqPvpReward();
		}
	}

	private bool _IsEnableGotReward()
	{
		// Besides PVPData's flag, the main level progress must be past a fixed level ID before a
		// reward is requested.
		if (LevelData.Instance().MaxLevelID <= 500302) return false;

		return PVPData.Instance().IsCanGetReward;
	}

	private void _ReqPvpReward()
	{
		GameApp.GetNetManager().ReqPvPReward();
	}
    #endregion
	
	protected override void OnClose()
	{
		//关闭界面时，还原队伍内容
		if (TeamWndPanel.FakeChose != (uint)TeamType.eTaskAni)
		{
			GameApp.GetMainRole().NowChoseTeam = TeamWndPanel.FakeChose;
			TeamWndPanel.FakeChose = (byte)TeamType.eTaskAni;
			TeamWndPanel.InitBattleTeam();
		}
		
		// 删除按钮组。
		Destroy(rightBtnGroup.gameObject);
		// Clearing the field makes InitOther create a new group on the next open.
		rightBtnGroup = null;
		
		int i = 0;
		
		// 删除preplayer控件
		for (i = 0; i < playerList.Count; i++)
			Destroy(playerList[i].go);
		playerList.Clear();
		
		// 删除奖励控件
		for (i = 0; i < rewardList.Count; i++)
			Destroy(rewardList[i]);
		rewardList.Clear();
		
		// With these fields cleared, InitPVPTemplate and InitPVPRewardTemplate look the templates
		// up again on the next open.
		Destroy(goPVPTemplate);
		goPVPTemplate = null;
		
		Destroy(goPVPRewardTemplate);
		goPVPRewardTemplate = null;
		
		// 如果记录中的UI还存在则隐藏掉。
		if (goPVPViewUI != null)
		{
			// The view roots are only hidden, not destroyed. The Init methods therefore reactivate
			// them instead of loading the prefabs again.
			goPVPViewUI.SetActive(false);
		}
		
		if (goThirdViewUI != null)
		{
			goThirdViewUI.SetActive(false);
		}
		
		// 特殊处理，打开推图界面。
		if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
			GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
		
		// The HUD is only touched if it is already open. Tower mode takes priority over the
		// FromWnd check.
		HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
		// 特殊处理，打开本界面时，若HUD界面是打开状态，那么刷新HUD。
		if (hudWnd.IsOpen())
		{
			// 由于爬塔胜利后，返回本界面到HUD，需要维持爬塔模式，故作此判断。
			if (TowerData.Instance().IsQuitFromTower)
			{
				TowerData.Instance().IsQuitFromTower = false;
				hudWnd.OnMatchBtnClicked(null);
			}
			// 由于打开本界面时，HUD界面由于PUSHButton没权限，故HUD界面会被隐藏，
			// 故在本界面关闭时，应激活HUD界面，使其重新能见HUD界面。
			else if (FromWnd.Equals("HUD"))
			{
				FromWnd = string.Empty;
				GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
			}
		}
		
		// 特殊处理，聊天框打开。
		if (GameApp.GetUIManager().GetWnd("ChatWnd").IsOpen() && sLastOpenWndName.Equals("HUDWnd"))
			GameApp.GetUIManager().GetWnd("ChatWnd").SetActive(true);
		
		// Undoes the SetCullingMask call made in OnOpen.
		GameApp.GetScenesManager().ResetCullingMask();
	}
	
	public override void Update()
	{
		// On the reward page, the first button's badge is set to -1 while PVPData says a reward
		// can be claimed and to 0 otherwise.
		if (m_CurWndType == eSubPVPWndType.Reward)
		{
			if (PVPData.Instance().IsCanGetReward && pvpRewardNotifyAtButton2 != null)
			{
				pvpRewardNotifyAtButton0.SetNotify(-1);
			}
			else
			{
				pvpRewardNotifyAtButton0.SetNotify((int)0);
			}
		}
		
		//若响应了战斗数据。
		if (fPvpDataBeginCountDown > 0)
		{
			// 若倒数没结束，且已经收到战斗数据了，则结束倒数，出动态相应(进入游戏)。
			if (Time.time - fPvpDataBeginCountDown > 0.4f
				&& this.bReceivePvpData == true)
			{
				fPvpDataBeginCountDown = 0;
				this.bReceivePvpData = false;
				// Called directly because KneelDownFinished starts the clouds with bAutoMoveOut
				// false, so no tween handler will call it.
				this._CallbackCloudMoveInEnd(null);
			}
			//　最多等待5秒。
			else if (Time.time - fPvpDataBeginCountDown > 5f)
			{
				// 故结束倒数，无动态相应，返回主城。
				fPvpDataBeginCountDown = 0;
				CloseWnd();
			}
		}
		
		// 只有在第一界面中才有刷新
		if (m_CurWndType != eSubPVPWndType.MyRankWnd || !m_bShowCoolDown)
			return;
		
		// The cooldown end is read again every frame, so a new value from the server shows at
		// once.
		mTotalCountDown = GameApp.GetMainRole().UPVPCDEndTime;
        TimeSpan interval = CommonFunc.SecondsToLocalTime(this.mTotalCountDown) - GlobalSetting.ServerTime;
        
        if (interval.TotalSeconds <= 0)
		{
			rightBtnGroup.GetButtonByPos((int)ActionButton.First).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			rightBtnGroup.GetButtonByPos((int)ActionButton.First).SetButtonText("69");
			return;
		}

		if (this.mTotalCountDown > 0 && interval.TotalSeconds > 0)
        {
            // Only the Minute and Second fields of the converted value are shown, zero-padded as
            // mm:ss; any hour part is not displayed. The button stays disabled until the interval
            // reaches zero.
            this.dateTime = CommonFunc.SecondsToLocalTime((uint)interval.TotalSeconds);
            string StrTime = this.dateTime.Minute.ToString("d2") + ":" + this.dateTime.Second.ToString("d2");
            rightBtnGroup.GetButtonByPos((int)ActionButton.First).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
			rightBtnGroup.GetButtonByPos((int)ActionButton.First).SetButtonText(StrTime);
		}
    }
	
	/// <summary>
	/// The view camera lives under a root outside the window, so it has to be switched along with
	/// the window.
	/// </summary>
	public override void SetActive(bool bActive)
	{
		base.SetActive(bActive);
		viewCamera.SetActive(bActive);
	}
	
	public void SetViewCameraActive(bool bActive)
	{
		viewCamera.SetActive(bActive);
	}
	#endregion
	
	#region 界面初始化
	/// <summary>
	/// Looks for the view UI in the scene first and loads the prefab only if it is not there.
	/// Camera, viewport and drag wiring are done once; later opens only reactivate the root and
	/// reset the camera.
	/// </summary>
	private void InitPVPViewUI()
	{
		if (goPVPViewUI == null)
		{
			goPVPViewUI = GameObject.Find("PVPViewUI");
			if (goPVPViewUI == null)
			{
				GameObject Prefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/PVPWnd/PVPViewUI") as GameObject;
				goPVPViewUI = NGUITools.AddChild(null, Prefab);
			}
			
			viewCamera = goPVPViewUI.transform.Find("View Camera").gameObject;
			viewCameraOriginalPos = viewCamera.transform.localPosition;
			
			UIViewport viewPortControl = viewCamera.GetComponent<UIViewport>();
			viewPortControl.sourceCamera = GameApp.GetUIManager().GetUICamera();
			// The viewport rectangle comes from two anchor transforms inside the window, so the
			// view camera draws into that area of the UI.
			viewPortControl.topLeft = WndRootGameobject.transform.Find("PVPWnd/UIViewportAnchor/TopLeft");
			viewPortControl.bottomRight = WndRootGameobject.transform.Find("PVPWnd/UIViewportAnchor/BottomRight");
		
			viewCamera.GetComponent<UIDraggableCamera>().rootForBounds = goPVPViewUI.transform;
			
			draggableCamera = viewCamera.GetComponent<UIDraggableCamera>();
			// Drags on the window's viewport anchor are forwarded to the view camera.
			UIDragCameraBridaNo CamControl = WndRootGameobject.transform.Find("PVPWnd/UIViewportAnchor").GetComponent<UIDragCameraBridaNo>();
			CamControl.draggableCamera = draggableCamera;
			
			UIManager.SetUIRootHeight(goPVPViewUI);
		}
		else
		{
			goPVPViewUI.SetActive(true);
			viewCamera.transform.localPosition = viewCameraOriginalPos;
		}
		
		// Fetched on every open because _CallbackCloudMoveInEnd toggles this collider per page.
		PanelBoxCollider = WndRootGameobject.transform.Find("PVPWnd/UIViewportAnchor").GetComponent<BoxCollider>();
	}
	
	/// <summary>
	/// Same find-or-load pattern as InitPVPViewUI, except that the camera, viewport and cloud
	/// references are fetched again on every open.
	/// </summary>
	private void InitThirdViewUI()
	{
		if (goThirdViewUI == null)
		{
			goThirdViewUI = GameObject.Find("ThirdViewUI");
			if (goThirdViewUI == null)
			{
				GameObject Prefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/PVPWnd/ThirdViewUI") as GameObject;
				goThirdViewUI = NGUITools.AddChild(null, Prefab);
			}
			UIManager.SetUIRootHeight(goThirdViewUI);
		}
		else
		{
			goThirdViewUI.SetActive(true);
		}
		
		thirdViewCamera = goThirdViewUI.transform.Find("View Camera").gameObject;
		UIViewport viewPortControl = thirdViewCamera.GetComponent<UIViewport>();
		viewPortControl.sourceCamera = GameApp.GetUIManager().GetUICamera();
		viewPortControl.topLeft = WndRootGameobject.transform.Find("PVPWnd/CloudViewportAnchor/TopLeft");
		viewPortControl.bottomRight = WndRootGameobject.transform.Find("PVPWnd/CloudViewportAnchor/BottomRight");
		
		goLeftCloud = goThirdViewUI.transform.Find("Anchor/Cloud/planeLeft").gameObject;
		goRightCloud = goThirdViewUI.transform.Find("Anchor/Cloud/planeRight").gameObject;
		cloudBoxCollider = goThirdViewUI.transform.Find("Anchor/Cloud").GetComponent<BoxCollider>(); 
	}
	
	private void InitPVPTemplate()
	{
		if (goPVPTemplate == null)
		{
			goPVPTemplate = WndRootGameobject.transform.Find("PVPTemplate").gameObject;
			goPVPTemplate.SetActive(false);
		}
		
		// 禁止在原来的模板上拖动。
		goPVPTemplate.GetComponent<UIDragCameraBridaNo>().draggableCamera = draggableCamera;
	}
	
	private void InitPVPControl()
	{
		if (null == playerListGrid)
		{
			playerListGrid = goPVPViewUI.transform.Find("Anchor/PlayerList").GetComponent<UIGrid>();
		}
		
		if (null == playerListRoot)
		{
			playerListRoot = goPVPViewUI.transform.Find("Anchor/PlayerList").gameObject;
		}
		
		if (null == focusControl)
		{
			focusControl = goPVPViewUI.transform.Find("Anchor/PlayerList").GetComponent<CameraFocusOnTarget>();
		}
		
		// The focus callbacks turn the select effect on a row on and off.
		if (null != focusControl)
		{
			focusControl.OnItemFocused = OnItemFocused;
			focusControl.OnItemCancelFocused = OnItemCanceledFocus;
		}
	}
	
	private void InitPVPRewardTemplate()
	{
		if (goPVPRewardTemplate == null)
		{
			goPVPRewardTemplate = WndRootGameobject.transform.Find("PVPRewardTemplate").gameObject;
			goPVPRewardTemplate.SetActive(false);
		}
	}
	
	private void InitRewardControl()
	{
		if (null == rewardListRoot)
		{
			rewardListRoot = WndRootGameobject.transform.Find("PVPWnd/RewardPanel/RewardList").gameObject;
		}
		
		if (null == rewardListGrid)
		{
			rewardListGrid = WndRootGameobject.transform.Find("PVPWnd/RewardPanel/RewardList").GetComponent<UIGrid>();
		}
		
		if (null == rewardFocusControl)
		{
			rewardFocusControl = WndRootGameobject.transform.Find("PVPWnd/RewardPanel/RewardList").GetComponent<FocusOnTarget>();
		}
	}
	
	private void InitOther()
	{
		// Fights left = 15 + bought fights - fights used today, e.g. 15 + 2 - 6 = 11.
		// InitPlayerList, which runs after this in OnOpen, recomputes it through
		// UpdateCurFightNum.
		CurFightNum = 15 + GameApp.GetMainRole().UPVPBuyCount - GameApp.GetMainRole().UPVPTodayCount;
		
		m_TitleLeftLabel = WndRootGameobject.transform.Find("PVPWnd/TitleLeft").GetComponent<UILabel>();
		m_TitleLeftLabel.text = GameApp.GetLocalization().GetText("UILocal", 10080);
		
		m_TitleRightLabel = WndRootGameobject.transform.Find("PVPWnd/TitleRight").GetComponent<UILabel>();
		m_TitleRightLabel.text = GameApp.GetLocalization().GetText("UILocal", 10081);
		
		m_CurPrestigeLabel = WndRootGameobject.transform.Find("PVPWnd/CurPrestige").GetComponent<UILabel>();
		UpdateCurPrestige();
		
		m_CurFightNumLabel = WndRootGameobject.transform.Find("PVPWnd/CurFightNum").GetComponent<UILabel>();
		m_TotalFightNumLabel = WndRootGameobject.transform.Find("PVPWnd/TotalFightNum").GetComponent<UILabel>();
		
		m_SecondTitleLabelLeft = WndRootGameobject.transform.Find("PVPWnd/SecondTitle/LeftTitleRoot/Label1").GetComponent<UILabel>();
		m_SecondTitleLabelLeft.text = GameApp.GetLocalization().GetText("UILocal", 10115);
		
		m_SecondTitleLabelLeftValue = WndRootGameobject.transform.Find("PVPWnd/SecondTitle/LeftTitleRoot/Label2").GetComponent<UILabel>();
		m_SecondTitleLabelLeftWord = WndRootGameobject.transform.Find("PVPWnd/SecondTitle/LeftTitleRoot/Label3").GetComponent<UILabel>();
		
		m_SecondTitleLabelPrestige = WndRootGameobject.transform.Find("PVPWnd/SecondTitle/RightTitleRoot/Label5").GetComponent<UILabel>();
		UpdatePrestigeGetPer10Second();
		
		goSecondTitleLeftRoot = WndRootGameobject.transform.Find("PVPWnd/SecondTitle/LeftTitleRoot").gameObject;
		goSecondTitleRightRoot = WndRootGameobject.transform.Find("PVPWnd/SecondTitle/RightTitleRoot").gameObject;
		
		
		// An empty rank interval for the player's rank gives a single centred message with no rank
		// value, word or prestige block. Otherwise the label is right-aligned at x -102 beside the
		// coloured rank. SetTitle repeats this layout.
		if (string.IsNullOrEmpty(DBManager.GetDBPK().GetRankInterval(PVPData.Instance().SelfRank)))
		{
			m_SecondTitleLabelLeft.pivot = UIWidget.Pivot.Center;
			m_SecondTitleLabelLeft.transform.localPosition = new Vector3(0, m_SecondTitleLabelLeft.transform.localPosition.y, m_SecondTitleLabelLeft.transform.localPosition.z);
			m_SecondTitleLabelLeft.text = GameApp.GetLocalization().GetText("UILocal", 10086);
			m_SecondTitleLabelLeftValue.enabled = false;
			m_SecondTitleLabelLeftWord.enabled = false;
			goSecondTitleRightRoot.SetActive(false);
		}
		else
		{	
			m_SecondTitleLabelLeft.pivot = UIWidget.Pivot.Right;
			m_SecondTitleLabelLeft.transform.localPosition = new Vector3(-102, m_SecondTitleLabelLeft.transform.localPosition.y, m_SecondTitleLabelLeft.transform.localPosition.z);
			m_SecondTitleLabelLeft.text = GameApp.GetLocalization().GetText("UILocal", 10115);
			m_SecondTitleLabelLeftValue.enabled = true;
			m_SecondTitleLabelLeftValue.text = RankColor + PVPData.Instance().SelfRank.ToString();
			m_SecondTitleLabelLeftWord.enabled = true;
			goSecondTitleRightRoot.SetActive(true);
		}
		
		buyFightNumButton = WndRootGameobject.transform.Find("PVPWnd/BuyFightNumBtn").gameObject;
		if (null != buyFightNumButton)
		{
			UIEventListener.Get(buyFightNumButton).onClick = OnBuyFightNumButton;
		}
		
		// 添加按钮组。
		if (null == rightBtnGroup)
		{
			rightBtnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
			rightBtnGroup.SetDraggable(false);
		}
		// Slots 0 to 3 are the positions SetGroupBtn later shows, hides or relabels through
		// ActionButton. SetGroupBtn never touches slot 4, the back button.
		rightBtnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "69", "TiaoZhan", OnButton0Clicked, 24, 1f, true);
		rightBtnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "73", "PaiMingTuBiao", OnButton1Clicked, 24, 1f);
		// This slot's handler branches on the page: on the top-ten page it goes to the reward
		// page, elsewhere it opens the team window.
		rightBtnGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "28368", "XuanZeDuiZhang", FangYuKaZuClick, 22, 1f);
		rightBtnGroup.SetButton(3, ButtonGroup.ButtonColor.eBC_YELLOW, "77", "ShengWang", OnButton3Clicked, 24, 1f);
		rightBtnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnButton4Clicked, 24, 1f);
		pvpRewardNotifyAtButton0 = rightBtnGroup.GetButtonByPos((int)ActionButton.First).notifyLabel;
		pvpRewardNotifyAtButton0.SetNotify(0);
	}
	#endregion
	
	#region 模型动态过程控制
	/// <summary>
	/// Rows are named by rank in InitPlayerList, which is what lets the challenged rank be matched
	/// by name. Only the first matching row kneels, and its player name replaces param1 in the
	/// notice.
	/// </summary>
	private void KneelDown()
	{
		if (cloudBoxCollider != null)
			cloudBoxCollider.enabled = true;
		
		// 选择该玩家膝盖跪下
		for (int i = 0; i < playerList.Count; i++)
		{
			if (System.Convert.ToInt32(playerList[i].go.name) == m_CurFightRank)
			{
				playerList[i].pvpControl.SetModelKneelDown();
				string Str;
				
				Str = GameApp.GetLocalization().GetText("TipsLocal","156");
				Str = Str.Replace("param1", playerList[i].pvpControl.PlayerName);
				GameApp.GetUIManager().PopNotifyMessageWnd(Str);
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Requests fresh rank data, closes the clouds with no automatic move-out, clears PVPData so
	/// the next list comes only from the reply, and starts the wait that Update watches.
	/// </summary>
	public void KneelDownFinished()
	{
		// 跪下结束后，重新请求排行数据
		GameApp.GetNetManager().ReqPvPRank(false);
		// 「云」带着视野进入
		CloudBeginMoveIn(false);
		// 数据清空
		PVPData.Instance().ClearAll();
		fPvpDataBeginCountDown = Time.time;
	}
	
	/// <summary>
	/// If KneelDownFinished's wait is still running, the flag lets Update end it and call
	/// _CallbackCloudMoveInEnd. The challenged rank is reset either way.
	/// </summary>
	public void OnPVPDataReceive()
	{
		// 数据达到后，打开界面
		OpenWnd();
		
		// 如果是从初始化后跪下等连接开始到此时间还未超过倒数时间，则在倒数结束后进入动态相应
		if (fPvpDataBeginCountDown > 0)
			this.bReceivePvpData = true;
		
		m_CurFightRank = -1;
	}

	/// <summary>
	/// UpdateCurFightNum is registered as the waiting window's callback instead of being run here.
	/// </summary>
	public void OnBuyFightNumSuccess()
	{
		// 清空其他界面的响应
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		waitingWnd.OnReceiveClose();

		waitingWnd.SetCallback(UpdateCurFightNum);
	}

	/// <summary>
	/// Only the two listed error codes register a follow-up; any other code just closes the waiting
	/// window.
	/// </summary>
	public void OnBuyFightNumFail(uint errorNO)
	{
		// 清空其他界面的响应
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		waitingWnd.OnReceiveClose();

        if (errorNO == (uint)ERROR_CODE.USER_ERROR_NOMONEY)
        {
            waitingWnd.SetCallback(BuyFightNumFait_NoYuanBao);
        }

        if (errorNO == (uint)ERROR_CODE.USER_ERROR_NO_VIP_MATCH_NUM)
        {
            waitingWnd.SetCallback(BuyFightNumFait_Max);
        }
	}
	
	private void UpdateCurFightNum()
	{
		// Example: 10 + 2 bought - 6 used = 6, shown as the common colour tag followed by "6/".
		CurFightNum = 10 + GameApp.GetMainRole().UPVPBuyCount - GameApp.GetMainRole().UPVPTodayCount;
		
		m_CurFightNumLabel.text = CommonColor + CurFightNum.ToString() + "/";
	}

	private void BuyFightNumFait_NoYuanBao()
	{
        // Passes three callbacks: one hides this window and opens the recharge window, one hides
        // this window, one shows it again. When each runs is up to PopRechargeWnd.
        GameApp.GetUIManager().PopRechargeWnd(_OpenRechargeWin, _showWhenIconHidden, _hideWhenIconShow);
	}
	
	private void BuyFightNumFait_Max()
	{
        GameApp.GetUIManager().PopNotifyMessageWnd("183");
	}
	
	public void UpdateCurPrestige()
	{
		// The label check lets this be called before InitOther has found the label; in that case
		// it does nothing.
		if (m_CurPrestigeLabel)
		{
			m_CurPrestigeLabel.text = CommonColor + GameApp.GetMainRole().IPrestige.ToString();	
		}
	}
	
	private void UpdatePrestigeGetPer10Second()
	{
		if (m_SecondTitleLabelPrestige)
		{
			// Shows the prestige figure the PK table gives for the player's current rank.
			m_SecondTitleLabelPrestige.text = DBManager.GetDBPK().GetPrestigeByRank(PVPData.Instance().SelfRank).ToString();	
		}
	}
	#endregion
	
	#region 控地父对象内部(需要更新的部分为控件列表，跟图片)
	/// <summary>
	/// Example, rank page: 25 entries give idx 15 and rows for entries 15 to 24, while 8 entries
	/// give rows 0 to 7. Top-ten page: a blank row named "0", then the first min(count, 10)
	/// entries.
	/// </summary>
	private void InitPlayerList(bool bTop = false)
	{
		ClosePlayerList();
		
		m_SecondTitleLabelLeftValue.text = RankColor + PVPData.Instance().SelfRank.ToString();
		
		UpdateCurFightNum();
		UpdatePrestigeGetPer10Second();
		
		int idx = 0;
		int ShowMaxNum = 0;
		
		if (bTop)
		{
			idx = 0;
			ShowMaxNum = ((PVPData.Instance().PVPDataList.Count - PVPMaxShowNum) > 0)
				? PVPMaxShowNum : PVPData.Instance().PVPDataList.Count;
		}
		else
		{
			idx = (PVPData.Instance().PVPDataList.Count - PVPMaxShowNum) > 0
				? PVPData.Instance().PVPDataList.Count - PVPMaxShowNum : 0;
			ShowMaxNum = PVPData.Instance().PVPDataList.Count;
		}
		
		ShowTotalNum = ShowMaxNum - idx;
		
		// 要显示第一行空数据
		if (bTop)
		{
			// The blank top row has no data and its drag bridge is off, so dragging does not start
			// on it.
			PlayerItemData playerItem;
			playerItem.go = NGUITools.AddChild(playerListRoot, goPVPTemplate);
			playerItem.go.SetActive(true);
			playerItem.go.name = "0";
			playerItem.pvpControl = playerItem.go.GetComponent<PVPTemplateControl>();
			playerItem.go.GetComponent<UIDragCameraBridaNo>().enabled = false;
			playerItem.pvpControl.SetInfo(null);
			playerList.Add(playerItem);
		}
			
		for (int i = idx; i < ShowMaxNum; i++)
		{
			PlayerItemData playerItem;
			playerItem.go = NGUITools.AddChild(playerListRoot, goPVPTemplate);
			playerItem.go.SetActive(true);
			// The row name is the rank, parsed back by KneelDown and OnButton0Clicked.
			playerItem.go.name = PVPData.Instance().PVPDataList[i].uRank.ToString();
			playerItem.pvpControl = playerItem.go.GetComponent<PVPTemplateControl>();
			playerItem.pvpControl.SetInfo(PVPData.Instance().PVPDataList[i]);
			playerList.Add(playerItem);
		}
		
		viewCamera.transform.localPosition = viewCameraOriginalPos;
		// After a win, the camera returns to where it was when the challenge was sent.
		if (PVPData.Instance().IsSelfWin)
		{
			viewCamera.transform.localPosition = viewCameraSelfWinPos;
		}
		else if (!bTop)
		{
			float y = 0f;
			if (PVPData.Instance().SelfRank <= PVPMaxShowNum)
			{
				// Scrolls so the player's row sits near the top, e.g. SelfRank 7 moves the camera
				// 4 cells from its original y; ranks 1 to 3 move it 0. Then playerList[SelfRank -
				// 2] gets focus, so rank 7 focuses the sixth row and rank 1 focuses none.
				int selfRank = PVPData.Instance().SelfRank - 3 < 0 ? 0 : PVPData.Instance().SelfRank - 3;
				y = viewCameraOriginalPos.y - (selfRank * playerListGrid.cellHeight);

				if(PVPData.Instance().SelfRank != 1)
				playerList[PVPData.Instance().SelfRank - 2].go.GetComponent<UIDragCameraBridaNo>().Focus();
			}
			else
			{
				// Past the shown range, the scroll is ShowTotalNum - 3 cells, e.g. 10 rows give 7
				// cells, and the second-to-last row gets focus.
				y = viewCameraOriginalPos.y - (ShowTotalNum - 3) * playerListGrid.cellHeight;
				if (playerList.Count > 1)
				playerList[playerList.Count - 2].go.GetComponent<UIDragCameraBridaNo>().Focus();
			}
			
			Vector3 newCameraPos = new Vector3(viewCamera.transform.localPosition.x, y, viewCamera.transform.localPosition.z);
			viewCamera.transform.localPosition = newCameraPos;
		}
		else
		{
			viewCamera.transform.localPosition = viewCameraOriginalPos;
		}
		
		// 设置完成后刷新
		playerListGrid.Reposition();
	}
	
	private void InitRewardList()
	{
		CloseRewardList();
		int i = 0;
		// Builds one row per entry in the PK reward table, named by its index.
		for (i = 0; i < DBManager.GetDBPK().GetPVPRewardList().Count; i++)
		{
			GameObject go = NGUITools.AddChild(rewardListRoot, goPVPRewardTemplate);
			go.SetActive(true);
			go.name = i.ToString();
			go.GetComponent<PVPRewardTemplateControl>().SetInfo(DBManager.GetDBPK().GetPVPRewardList()[i]);
			rewardList.Add(go);
		}
		
		rewardListGrid.Reposition();
	}
	
	private void ClosePlayerList()
	{
		if (playerList.Count > 0 )
		{
			for (int i = 0; i < playerList.Count; i++)
			{
				// DestroyImmediate removes the old rows at once, so a rebuild in the same frame
				// does not leave them under the grid when it repositions; Destroy would wait until
				// the end of the frame.
				DestroyImmediate(playerList[i].go);
			}
			playerList.Clear();
		}
	}
	
	private void CloseRewardList()
	{
		if (rewardList.Count > 0)
		{
			for (int i = 0; i < rewardList.Count; i++)
			{
				DestroyImmediate(rewardList[i]);
			}
			rewardList.Clear();
		}
	}
	
	/// <summary>
	/// Passes bShow straight to SetActive, so true shows every reward row and false hides them
	/// without destroying anything.
	/// </summary>
	private void HideRewardList(bool bShow)
	{
		if (rewardList.Count > 0)
		{
			for (int i = 0; i < rewardList.Count; i++)
			{
				rewardList[i].SetActive(bShow);
			}
		}
	}
	#endregion
	
	#region 地图选中回调
	private void OnItemFocused(GameObject item)
	{
		item.GetComponent<PVPTemplateControl>().SelectEffect(true);
	}
	
	private void OnItemCanceledFocus(GameObject item)
	{
		item.GetComponent<PVPTemplateControl>().SelectEffect(false);
	}
	#endregion
	
	#region 动画过程
	/// <summary>
	/// Closes both clouds over the view in 0.4 s. With bAutoMoveOut true, the right cloud's finish
	/// calls _CallbackCloudMoveInEnd, where the page change happens; with false, Update ends the
	/// wait and calls it instead.
	/// </summary>
	private void CloudBeginMoveIn(bool bAutoMoveOut = true)
	{
		if (cloudBoxCollider != null)
		{
			// Stays on until _CallbackCloudMoveOutEnd, so the collider covers the whole cloud
			// sequence.
			cloudBoxCollider.enabled = true;
		}
		
		goLeftCloud.SetActive(true);
		Vector3 VecCloudLeft = new Vector3(CloudDestPosX[0], goLeftCloud.transform.localPosition.y, goLeftCloud.transform.localPosition.z);
		TweenPosition.Begin(goLeftCloud, 0.4f, VecCloudLeft);
		
		goRightCloud.SetActive(true);
		Vector3 VecCloudRight = new Vector3(CloudDestPosX[1], goRightCloud.transform.localPosition.y, goRightCloud.transform.localPosition.z);
		TweenPosition tween = TweenPosition.Begin(goRightCloud, 0.4f, VecCloudRight);
		
		if (bAutoMoveOut)
		{
			tween.onFinished = _CallbackCloudMoveInEnd;
		}
	}
	
	/// <summary>
	/// Runs while the clouds cover the view: it starts the move-out, then rebuilds for the next
	/// page. After a win it only clears the flag, rebuilds the rank list and titles, and keeps
	/// m_CurWndType unchanged.
	/// </summary>
	private void _CallbackCloudMoveInEnd(UITweener tween)
	{
		CloudBeginMoveOut();
		
		if (PVPData.Instance().IsSelfWin)
		{
			PVPData.Instance().IsSelfWin = false;
			InitPlayerList();
			SetTitle();
			return;
		}
		
		// 改变界面信息
		m_CurWndType = m_WndTypeNextGo;
		if (m_CurWndType == eSubPVPWndType.MyRankWnd)
		{
			CloseRewardList();
			InitPlayerList();
			if (PanelBoxCollider != null)
				PanelBoxCollider.enabled = true;
			
			// 确定是否显示冷却计时器
			if (GlobalSetting.ServerTime.CompareTo(CommonFunc.SecondsToLocalTime(GameApp.GetMainRole().UPVPCDEndTime)) < 0)
				m_bShowCoolDown = true;
			else
				m_bShowCoolDown = false;
			
		}
		else if (m_CurWndType == eSubPVPWndType.Top10Wnd)
		{
			CloseRewardList();
			InitPlayerList(true);
			m_bShowCoolDown = false;
			if (PanelBoxCollider != null)
				PanelBoxCollider.enabled = true;
		}
		else if (m_CurWndType == eSubPVPWndType.Reward)
		{			
			ClosePlayerList();
			InitRewardList();
			m_bShowCoolDown = false;
			if (PanelBoxCollider != null)
				PanelBoxCollider.enabled = false;
		}
		
		// Buttons and titles are set after the lists, because SetTitle reads the page that has
		// just been set.
		UpdatePrestigeGetPer10Second();
		SetGroupBtn();
		SetTitle();
	}
	
	/// <summary>
	/// The left cloud starts after 0.5 s and the right after 0.6 s, each taking 0.3 s. The right
	/// one therefore ends last, at 0.9 s, and its finish hides both clouds.
	/// </summary>
	private void CloudBeginMoveOut()
	{
		goLeftCloud.SetActive(true);
		Vector3 VecCloudLeft = new Vector3(CloudInitPosX[0], goLeftCloud.transform.localPosition.y, goLeftCloud.transform.localPosition.z);
		TweenPosition tween1 = TweenPosition.Begin(goLeftCloud, 0.3f, VecCloudLeft);
		tween1.delay = 0.5f;
		
		goRightCloud.SetActive(true);
		Vector3 VecCloudRight = new Vector3(CloudInitPosX[1], goRightCloud.transform.localPosition.y, goRightCloud.transform.localPosition.z);
		TweenPosition tween2 = TweenPosition.Begin(goRightCloud, 0.3f, VecCloudRight);
		tween2.onFinished = _CallbackCloudMoveOutEnd;
		tween2.delay = 0.6f;
	}
	
	private void _CallbackCloudMoveOutEnd(UITweener tween)
	{
		if (cloudBoxCollider != null)
		{
			cloudBoxCollider.enabled = false;
		}
		goLeftCloud.SetActive(false);
		goRightCloud.SetActive(false);
	}
	#endregion
	
	#region 为界面内部提供的方法
	/// <summary>
	/// Rank page: all four slots shown with their first texts and icons. Top-ten: slots 0 and 3
	/// hidden, 1 and 2 relabelled and left visible from the rank page. Reward page: all four
	/// hidden, leaving only the back button.
	/// </summary>
	private void SetGroupBtn()
	{
		if (m_CurWndType == eSubPVPWndType.MyRankWnd)
		{
			rightBtnGroup.GetButtonByPos((int)ActionButton.First).gameObject.SetActive(true);
			rightBtnGroup.GetButtonByPos((int)ActionButton.First).SetButtonText("69");
			rightBtnGroup.GetButtonByPos((int)ActionButton.First).SetButtonIcon("TiaoZhan");
			rightBtnGroup.GetButtonByPos((int)ActionButton.Second).gameObject.SetActive(true);
			rightBtnGroup.GetButtonByPos((int)ActionButton.Second).SetButtonText("73");
			rightBtnGroup.GetButtonByPos((int)ActionButton.Second).SetButtonIcon("PaiMingTuBiao");
			rightBtnGroup.GetButtonByPos((int)ActionButton.Third).gameObject.SetActive(true);
			rightBtnGroup.GetButtonByPos((int)ActionButton.Third).SetButtonText("28368");
			rightBtnGroup.GetButtonByPos((int)ActionButton.Third).SetButtonIcon("XuanZeDuiZhang");
			rightBtnGroup.GetButtonByPos((int)ActionButton.Fourth).gameObject.SetActive(true);
			rightBtnGroup.GetButtonByPos((int)ActionButton.Fourth).SetButtonText("77");
			rightBtnGroup.GetButtonByPos((int)ActionButton.Fourth).SetButtonIcon("ShengWang");
			pvpRewardNotifyAtButton0.SetNotify(0);
		}
		else if (m_CurWndType == eSubPVPWndType.Top10Wnd)
		{
			rightBtnGroup.GetButtonByPos((int)ActionButton.First).gameObject.SetActive(false);
			rightBtnGroup.GetButtonByPos((int)ActionButton.Fourth).gameObject.SetActive(false);
			rightBtnGroup.GetButtonByPos((int)ActionButton.Third).SetButtonText("71");
			rightBtnGroup.GetButtonByPos((int)ActionButton.Third).SetButtonIcon("RongYuJiangLi");
			rightBtnGroup.GetButtonByPos((int)ActionButton.Second).SetButtonText("72");
			rightBtnGroup.GetButtonByPos((int)ActionButton.Second).SetButtonIcon("PaiMingTuBiao");
			pvpRewardNotifyAtButton0.SetNotify(0);
		}
		else if (m_CurWndType == eSubPVPWndType.Reward)
		{
			rightBtnGroup.GetButtonByPos((int)ActionButton.First).gameObject.SetActive(false);
			rightBtnGroup.GetButtonByPos((int)ActionButton.Second).gameObject.SetActive(false);
			rightBtnGroup.GetButtonByPos((int)ActionButton.Third).gameObject.SetActive(false);
			rightBtnGroup.GetButtonByPos((int)ActionButton.Fourth).gameObject.SetActive(false);
		}
	}
	
	private void SetTitle()
	{
		// 领取页
		if (m_CurWndType == eSubPVPWndType.Reward)
		{
			// The reward page uses LastRank and its own messages. With no rank interval, the label
			// at x -113 inside the left root at x 113 ends up centred at 0.
			if (string.IsNullOrEmpty(DBManager.GetDBPK().GetRankInterval((int)PVPData.Instance().LastRank)))
			{
				m_SecondTitleLabelLeft.pivot = UIWidget.Pivot.Center;
				m_SecondTitleLabelLeft.transform.localPosition = new Vector3(-113, m_SecondTitleLabelLeft.transform.localPosition.y, m_SecondTitleLabelLeft.transform.localPosition.z);
				m_SecondTitleLabelLeft.text = GameApp.GetLocalization().GetText("UILocal", 10087);
				m_SecondTitleLabelLeftValue.enabled = false;
				m_SecondTitleLabelLeftWord.enabled = false;
			}
			else
			{
				m_SecondTitleLabelLeft.pivot = UIWidget.Pivot.Right;
				m_SecondTitleLabelLeft.transform.localPosition = new Vector3(-102, m_SecondTitleLabelLeft.transform.localPosition.y, m_SecondTitleLabelLeft.transform.localPosition.z);
				m_SecondTitleLabelLeft.text = GameApp.GetLocalization().GetText("UILocal", 10118);
				m_SecondTitleLabelLeftValue.enabled = true;
				m_SecondTitleLabelLeftValue.text = RankColor + PVPData.Instance().LastRank.ToString();
				m_SecondTitleLabelLeftWord.enabled = true;
			}
			
			m_TitleRightLabel.text = GameApp.GetLocalization().GetText("UILocal", 10083);
			// Moves the right title to x 360 and the left block to x 113, and hides the buy
			// button, the right block and both fight counts. The other pages put these back at 270
			// and 0.
			m_TitleRightLabel.transform.localPosition = new Vector3(360, m_TitleRightLabel.transform.localPosition.y, m_TitleRightLabel.transform.localPosition.z);
			
			goSecondTitleLeftRoot.transform.localPosition = new Vector3(113, goSecondTitleLeftRoot.transform.localPosition.y, goSecondTitleLeftRoot.transform.localPosition.z);
			buyFightNumButton.SetActive(false);
			goSecondTitleRightRoot.SetActive(false);
			m_CurFightNumLabel.enabled = false;
			m_TotalFightNumLabel.enabled = false;
		}
		else
		{
			if (string.IsNullOrEmpty(DBManager.GetDBPK().GetRankInterval(PVPData.Instance().SelfRank)))
			{
				m_SecondTitleLabelLeft.pivot = UIWidget.Pivot.Center;
				m_SecondTitleLabelLeft.transform.localPosition = new Vector3(0, m_SecondTitleLabelLeft.transform.localPosition.y, m_SecondTitleLabelLeft.transform.localPosition.z);
				m_SecondTitleLabelLeft.text = GameApp.GetLocalization().GetText("UILocal", 10086);
				m_SecondTitleLabelLeftValue.enabled = false;
				m_SecondTitleLabelLeftWord.enabled = false;
				goSecondTitleRightRoot.SetActive(false);
			}
			else
			{	
				m_SecondTitleLabelLeft.pivot = UIWidget.Pivot.Right;
				m_SecondTitleLabelLeft.transform.localPosition = new Vector3(-102, m_SecondTitleLabelLeft.transform.localPosition.y, m_SecondTitleLabelLeft.transform.localPosition.z);
				m_SecondTitleLabelLeft.text = GameApp.GetLocalization().GetText("UILocal", 10115);
				m_SecondTitleLabelLeftValue.enabled = true;
				m_SecondTitleLabelLeftValue.text = RankColor + PVPData.Instance().SelfRank.ToString();
				m_SecondTitleLabelLeftWord.enabled = true;
				goSecondTitleRightRoot.SetActive(true);
			}
			
			m_TitleRightLabel.text = GameApp.GetLocalization().GetText("UILocal", 10081);
			m_TitleRightLabel.transform.localPosition = new Vector3(270, m_TitleRightLabel.transform.localPosition.y, m_TitleRightLabel.transform.localPosition.z);
			
			goSecondTitleLeftRoot.transform.localPosition = new Vector3(0, goSecondTitleLeftRoot.transform.localPosition.y, goSecondTitleLeftRoot.transform.localPosition.z);
			buyFightNumButton.SetActive(true);
			m_CurFightNumLabel.enabled = true;
			m_TotalFightNumLabel.enabled = true;
		}
	}
	#endregion
	
	#region 界面顶部按钮相应方法
	private void OnButton0Clicked(GameObject go)
	{
		if (m_CurWndType == eSubPVPWndType.MyRankWnd)
		{
			// A challenge needs a focused row that is not the player's own and an expired
			// cooldown. Then the camera spot is saved, ReqPvP is sent with the row's rank, and the
			// opponent's name goes to the replay manager.
			if (null == focusControl.FocusedObject)
			{
				GameApp.GetUIManager().PopNotifyMessageWnd("172");
				return;
			}
			if (focusControl.FocusedObject.GetComponent<PVPTemplateControl>().PlayerName.Equals(GameApp.GetMainRole().PlayerName))
			{
				GameApp.GetUIManager().PopNotifyMessageWnd("155");
				return;
			}
			
			// 检测冷却时间是否结束
	        TimeSpan interval = CommonFunc.SecondsToLocalTime(this.mTotalCountDown) - GlobalSetting.ServerTime;
            if (interval.TotalSeconds > 0)
			{
				GameApp.GetUIManager().PopNotifyMessageWnd("154");
				return;
			}
			
			viewCameraSelfWinPos = viewCamera.transform.localPosition;
			
			if (null == focusControl.FocusedObject)
			    return;
			
			m_CurFightRank = System.Convert.ToInt32(focusControl.FocusedObject.name);
		    GameApp.GetNetManager().ReqPvP(m_CurFightRank);
			
			GameApp.GetReplayManager().BattlePreAppearUIOtherName = focusControl.FocusedObject.GetComponent<PVPTemplateControl>().PlayerName;
			
			// 打开waiting界面
			WaitingWnd wndWaiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if (wndWaiting.IsClose())
			{
				GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);

				// The waiting window is reparented under the third view anchor at a fixed offset,
				// the same placement used by the buy-fight confirmation.
				Transform transAnchor = goThirdViewUI.transform.Find("Anchor");
				wndWaiting.WndRootGameobject.transform.parent = transAnchor;
				wndWaiting.WndRootGameobject.transform.localPosition = new Vector3(-95f, -130f, 0);
			}
		}
	}
	
	private void OnButton1Clicked(GameObject go)
	{
		// Toggles between the rank and top-ten pages. m_WndTypeNextGo is only read when the cloud
		// tween ends 0.4 s later, so setting it after starting the tween works.
		if (m_CurWndType == eSubPVPWndType.MyRankWnd)
		{
			CloudBeginMoveIn();
			m_WndTypeNextGo = eSubPVPWndType.Top10Wnd;
		}
		else if (m_CurWndType == eSubPVPWndType.Top10Wnd)
		{
			CloudBeginMoveIn();
			m_WndTypeNextGo = eSubPVPWndType.MyRankWnd;
		}
	}
	
	private void OnButton2Clicked(GameObject go)
	{
		// Only reached through FangYuKaZuClick on the top-ten page.
		CloudBeginMoveIn();
		m_WndTypeNextGo = eSubPVPWndType.Reward;
	}

	private void FangYuKaZuClick(GameObject go)
	{
		if (m_CurWndType == eSubPVPWndType.Top10Wnd)
		{
			OnButton2Clicked(go);
		}
		else 
		{
			// Opens the team window if needed and hides this window in its place.
			if (false == GameApp.GetUIManager().GetWnd("ZuDuiWnd").IsOpen())
			{
				GameApp.GetUIManager().OpenWnd("ZuDuiWnd", true, true, eUILayer.MaxLayer);
			}
			GameApp.GetUIManager().GetWnd("PVPWnd").SetActive(false);
		}
	}
	
	private void OnButton3Clicked(GameObject go)
	{
		if (m_CurWndType == eSubPVPWndType.MyRankWnd)
		{
			// 关闭PVP界面，因为PVP界面的相机在移动，若PVP界面开着。视角会有变化。
			if (IsOpen())
			{
				SetActive(false);
			}
			// When the window is open, SetActive already hides the view camera; this call also
			// covers the case where it is not open.
			viewCamera.SetActive(false);
			GameApp.GetUIManager().OpenWnd("PrestigeShopWnd", true, true, eUILayer.MaxLayer);
		}
	}
	
	private void OnButton4Clicked(GameObject go)
	{
		//PVP界面返回界面时，判断打开本界面的状态，是由HUD界面，还是由城镇界面。
		//从HUD界面打开的话，需要隐藏本界面同时显示HUD界面。
		//从城镇界面打开的话，需要直接关闭本界面。
		if (m_CurWndType == eSubPVPWndType.Reward)
		{
			// From the top-ten or reward page, back returns to the rank page through the clouds.
			// Only on the rank page does it leave the window.
			CloudBeginMoveIn();
			m_WndTypeNextGo = eSubPVPWndType.MyRankWnd;
		}
		else if (m_CurWndType == eSubPVPWndType.Top10Wnd)
		{
			CloudBeginMoveIn();
			m_WndTypeNextGo = eSubPVPWndType.MyRankWnd;
		}
		else if (FromWnd == "HUD")
		{
			CloseWndOnlyForDelay();
		}
		else
		{
			CloseWnd();
		}
	}
	
	private void OnBuyFightNumButton(GameObject go)
	{
		// The cost grows by 10 for each fight already bought: 0 bought costs 10, 3 bought cost 40.
		uint needYuanBao = (GameApp.GetMainRole().UPVPBuyCount * 10 + 10);
		string tips = GameApp.GetLocalization().GetText("TipsLocal","59").Replace("param1", needYuanBao.ToString());

		// The confirm box is moved under the third view like the other pop-ups this window raises.
		GameObject newWndObj = GameApp.GetUIManager().PopOkCancelMsgBoxWnd(_OnConfirmBuyFightNumButton, null, tips, string.Empty, "1", "2");
		MoveObjectToThireViewCamera(newWndObj);
	}
	
	private void _OnConfirmBuyFightNumButton()
	{
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		// The waiting window is opened only if it is closed, and sits 40 units lower than in the
		// challenge flow.
		if (waitingWnd.IsClose())
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            Transform transAnchor = goThirdViewUI.transform.Find("Anchor");
            waitingWnd.WndRootGameobject.transform.parent = transAnchor;
            waitingWnd.WndRootGameobject.transform.localPosition = new Vector3(-95f, -170f, 0);
		}

        GameApp.GetNetManager().ReqBuyRankPvPCount();
	}

    void _hideWhenIconShow()
    {
        this.SetActive(true);
    }

    void _showWhenIconHidden()
    {
        this.SetActive(false);
    }

    void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        // An open recharge window is only reactivated; only a newly opened one is given the
        // recharge type.
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "PVPWnd", true, true, eUILayer.MaxLayer);
            IOSRechargeWnd wnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            wnd.SetType(type);
        }
    }

    void _OpenRechargeWin()
    {
        // Hides this window before the recharge window opens.
        if (GameApp.GetUIManager().GetWnd("PVPWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("PVPWnd").SetActive(false);
        }

        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }

	public void OnFightReportReceive(bool bError = false)
	{
	    WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		
        // On error the waiting window only closes; otherwise CallBackRightReport runs as its
        // callback.
        waitingWnd.OnReceiveClose();
        if (!bError)
        waitingWnd.SetCallback(CallBackRightReport);
	}
	
	private void CallBackRightReport()
	{
		for (int i = 0; i < playerList.Count; ++i)
        {
            Destroy(playerList[i].go);
        }
        
        playerList.Clear();
		
		// Integer Random.Range excludes its upper bound, so map IDs 1 to GetMaxMapID() - 1 can be
		// picked. If no level matches, the scene stays as it is.
		LevelDBData dbLevel = DBManager.GetDBLevel().GetLevelDBDataBymapID(UnityEngine.Random.Range(1, LevelData.Instance().GetMaxMapID()));
	    if (dbLevel != null)
	    {
	        BattleScene curBattleScene = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
	        curBattleScene.GoSubScene(dbLevel.SceneName);
	    }
	}
	
	public void OnInCooldownTime()
	{
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		waitingWnd.OnReceiveClose();

		// The cooldown notice is shown through the waiting window's callback, after it closes.
		waitingWnd.SetCallback(CallBackInCooldownTime);
	}
	
	private void CallBackInCooldownTime()
	{
        GameApp.GetUIManager().PopTouchTipsWnd(null, "154", string.Empty, "3");
	}
	
	public void MoveObjectToThireViewCamera(GameObject obj)
	{
		if (obj != null && goThirdViewUI != null)
		{
			// Does nothing if obj or the third view root is null; otherwise it places obj at a
			// fixed offset under the anchor.
			Transform transAnchor = goThirdViewUI.transform.Find("Anchor");
			obj.transform.parent = transAnchor;
			obj.transform.localPosition = new Vector3(-100f, -125f, 0);
			// 强行刷新UITweener，GameObject.Activeselft是有延迟的识别，故因为obj动画未更新导致识别出错。
			obj.SetActive(false);
			obj.SetActive(true);
		}
	}
	
	public void GetRewardSuccess(int rank)
	{
		List<DBRewardRuleItemData> itemList = new List<DBRewardRuleItemData>();
		// The reward window opens only if at least one item is found for the rank, and is then
		// moved under the third view.
		PVPData.Instance().TryGetDBRewardItems(rank, ref itemList);
		if (itemList.Count > 0)
		{
			// 打开奖励界面
			GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "PVPWnd", true, true, eUILayer.MaxLayer);
			string strTips = GameApp.GetLocalization().GetText("UILocal", "50268");
			ActiveRewardWnd.Instance.Show(strTips, itemList, ActiveRewardWnd.WinStyle.Blue);
			
			MoveObjectToThireViewCamera(GameApp.GetUIManager().GetWnd("ActiveRewardWnd").WndRootGameobject);
		}
	}
	#endregion
}
