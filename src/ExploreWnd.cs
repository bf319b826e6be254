/*
 * Runs the exploration screen. It covers the normal explore mode, tower climbing and the
 * dream-land mode, and the mode is chosen by reading the TowerData and DreamLandData singletons.
 * OnOpen finds the child widgets, builds the five-slot button group, registers the error callback
 * and creates the pets from the battle formation. After that, SwitchWnd lays the buttons out for
 * each explore event, and Update calls UpdateUIState on every frame, which re-applies the
 * mode-specific button states and labels. SwitchWnd and UpdateUIState use fields that OnOpen
 * fills, so OnOpen has to run first. Closing the window reverses the setup: it stops auto-explore,
 * destroys the buttons and helper objects, and asks the scene manager to leave exploration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Window class that the UI manager opens by the name "ExploreWnd". The static Instance refers to
/// the first instance that was opened.
/// </summary>
public class ExploreWnd : BaseWnd
{
	#region Member Variables //==============================

	/// <summary>
	/// Set back to false in each OnOpen. UpdateUIState reads it to keep the bonus-explore tip
	/// hidden even while the bonus count is above zero.
	/// </summary>
	private bool mIsNeedHideBonusExploreTips = false;
	private PlayerInfoControl playerInfoWnd;
	public int ExploreSceneID
	{
		get { return mExploreSceneID; }
	}
	/// <summary>
	/// Stays -1 until InitExploreScene stores a real scene id. InitExplorePets does nothing while
	/// the id is negative, and GetLevelLocation and GetLevelIndex build their results from its last
	/// two digits.
	/// </summary>
	private int mExploreSceneID = -1;
	private GameObject mExploreSceneObj;
	private ExploreSceneMgr mExploreSceneMgr;

	private GameObject mMonsterInfo;
	private BattleSlotComponent mMonsterInfoComp;
	private UISlider sldMonsterHp;
	private UILabel lblMonsterHp;
	
	private UILabel mLblMonsterEnergyCostInfo;
	private GameObject mSceneInfo;
	private GameObject mTowerBestInfo;
	private UILabel mLblTowerBest;
	private GameObject mExploreStepRewardInfo;
	private UILabel mLblExploreStepRewardSceneName;
	private UILabel mLblExploreStepRewardTotalProgress;
	
	private UISlider mSldExploreStepProgress;
	private UILabel mLblExploreStepRewardProgress;
	private BlueRewardItemControl mStepRewardIcon;
	private GameObject mGoStepRewardEffect;
	/// <summary>
	/// Null until SwitchWnd loads the step-reward rule for the current scene. ShowGotRewardsMessage
	/// passes this list on as the rewards to display.
	/// </summary>
	private List<DBRewardRuleItemData> rewardList;
	
	private TowerSweepConfirmComponent towerSweepComp;
	private BuyReliveComponent buyReliveComp;
	private AutoExploreInfoComponent autoExploreConsole;
	private GameObject goBonusExploreTips;
	private UILabel lblBonusCount;

	/// <summary>
	/// Button group with five positions. Position 0 is the main action (explore, attack or
	/// challenge), position 1 is auto-explore or a contextual action, positions 2 and 3 are
	/// contextual extras, and position 4 is return. It is created in InitBtns and destroyed and set
	/// to null in OnClose.
	/// </summary>
	private ButtonGroup btnGroup;
	/// <summary>
	/// Points at whichever group button currently carries "add friend". SwitchWnd sets it to
	/// position 1 or 2 depending on the event, and both add-friend handlers disable this exact
	/// button after sending an invite.
	/// </summary>
	private SingleButton mAddFriendSingleBtn;

	private UILabel mSceneNameLabel; //Scene name label

	private UILocalize mSceneNameLocalize; //Local scene name

	public UILabel mLabel_CoolDown;
	public UILabel mLabel_EnergyCost;
	public UILabel mLabel_EnergyNoCost;

	private GameObject mBackgroundObject;
	#endregion Member Variables =============================

	#region Component   //==============================

	public ExploreInfoPanel mExploreInfoPanel;
	public ExploreFloatPanel mExploreFloatPanel;
	
	private GameObject mExploreGameObject;
	public PopExploreReward mPopExploreRewardComps;
	/// <summary>
	/// Static, so the cover background found by the most recent OnOpen is shared by every
	/// ExploreWnd instance.
	/// </summary>
	private static GameObject mCoverBackground;

	private GameObject mUICtrlObject;
	private UICtrlComp mUICtrlComp;

	#endregion Component =============================

	/// <summary>
	/// Full-screen click catcher. SetFloatClkObj positions its BoxCollider, and a click on it hides
	/// it again before the stored callback runs.
	/// </summary>
	private GameObject mFloatClickObj;
	private UIEventListener.VoidDelegate mFloatClickObjCallback;

	private UILabel LblEmpty;
	
	/// <summary>
	/// Notify label on button position 3, which the tower layout uses for the rank button.
	/// _OnChanged switches its marker between 1 and 0.
	/// </summary>
	private NotifyLabelCtrl _towerlNotify;
	//Instance of this class
	private static ExploreWnd instance = null;
	/// <summary>
	/// Set in OnOpen only when it is still null, so the first opened window stays the instance.
	/// Nothing in this class resets it, and EncounterMonster reads it to hide the reopened window.
	/// </summary>
	public static ExploreWnd Instance
	{
		get { return instance; }
	}
	//是否隐藏BonusExploreTips
	public bool IsNeedHideBonusExploreTips{
		get{ return mIsNeedHideBonusExploreTips; } set{ mIsNeedHideBonusExploreTips = value; }
	}
	/// <summary>
	/// Set by BeginExplore and cleared by EndExplore. OnOpen resets it to false.
	/// </summary>
	private bool isExploring = false;
	public bool IsExploring { get { return isExploring; } }

	public ExploreSceneMgr GetmExploreSceneMgr()
	{
		return mExploreSceneMgr;
	}

	//Delegate 
	static OkCancelMsgBoxWnd.VoidDelegate gu = null;  //ok
	static OkCancelMsgBoxWnd.VoidDelegate gv = null; //Cancel

	#region Init     //==============================
	/// <summary>
	/// Opens the guide window only when three things hold together: the player is flagged as a
	/// newbie, the guide window is not already open, and the saved guide step is not -1. It then
	/// starts the guide from the guide window's NowBigSaveID.
	/// </summary>
	private void newPlayerGuide()
	{
		GuideWnd gw = GameApp.GetUIManager().GetWnd ("GuideWnd") as GuideWnd;
		if(GameApp.Instance().NewBie == true)
		{
			if(!GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen())
			{
				if (DBGuide.GameNowGuideStep != -1) {    
					GameApp.GetUIManager().OpenWnd("GuideWnd",false,true,eUILayer.MaxLayer);     
					gw.GuideStart(gw.NowBigSaveID);
				}
			}
		}
	}

	/// <summary>
	/// Clears the shared MiscData error hook so that errors stop opening the recharge prompt over
	/// this window. _RegDelegate sets the hook again; OnClose and SetActive(false) call this
	/// method.
	/// </summary>
	private void _RemoveDelegate()
	{
		MiscData.Instance().OnError = null;
	}

	////弹出周排名奖励信息
	private void _PopWeekRankReward()
	{
		if (_IsEnablePopReward())
		{
			_ShowSuccessMessage();
		}
	}

	//// 是否满足弹窗条件
	bool _IsEnablePopReward()
	{
		//尚未完成指定副本
        if(LevelData.Instance().MaxLevelID <= 500705)
        {
            return false;
        }
		return RoleTowerReward.Instance().IsEnableRewardPoped();
	}

	//显示收到奖励信息
	private void _ShowSuccessMessage()
	{
		GSTAckGetTowerRankReward statData;
		statData = new GSTAckGetTowerRankReward();
		// SetRewardPoped is called only when the ack was fetched successfully. If the fetch fails,
		// the reward stays eligible for the next time the window opens.
		if (RoleTowerReward.Instance().TryGetGSTAckGetTowerRankReward(ref statData))
		{
			_OnGotReward(statData);
			RoleTowerReward.Instance().SetRewardPoped();
		}
	}

	/// <summary>
	/// Builds the reward list in a fixed order: first-place item, second-place item, then gold. The
	/// two item entries go through the overload that always adds an entry. The gold entry is added
	/// only when unAwardGold is above zero, so the list has two or three entries.
	/// </summary>
	private void _OnGotReward(GSTAckGetTowerRankReward data)
	{
		List<DBRewardRuleItemData> rewards = new List<DBRewardRuleItemData>();
		// 第一名奖励物
		_TryAddRewardItem((byte)RewardType.AT_NONE, data.unFirstAwardID, data.unFirstAwardNum, ref rewards);
		// 第二名奖励物
		_TryAddRewardItem((byte)RewardType.AT_NONE, data.unSecondAwardID, data.unSecondAwardNum, ref rewards);
		// 金币
		_TryAddRewardItem((byte)RewardType.AT_GOLD, data.unAwardGold, ref rewards);
		
		_ShowSuccessMessage(rewards);
	}
	
	/// <summary>
	/// Always adds one entry and always returns true, even when count is zero. itemType is passed
	/// by reference, so TryCheckType can rewrite it. The id is put in paramList only when
	/// TryCheckType returns true, which makes paramList either [id, count] or [count].
	/// </summary>
	private bool _TryAddRewardItem(byte type, uint id, uint count, ref List<DBRewardRuleItemData> rewards)
	{
		DBRewardRuleItemData data = new DBRewardRuleItemData();
		byte itemType = type;
		if (DBRewardRuleManager.TryCheckType(id, ref itemType))
		{
			data.paramList.Add((int)id);
		}
		
		data.type = itemType;
		data.paramList.Add((int)count);
		rewards.Add(data);
		return true;
	}
	
	/// <summary>
	/// Adds an entry whose only parameter is the count, using the given type unchanged. A count of
	/// zero adds nothing and returns false; for example, 0 gold leaves the list as it was.
	/// </summary>
	private bool _TryAddRewardItem(byte type, uint count, ref List<DBRewardRuleItemData> rewards)
	{
		if (count > 0)
		{
			DBRewardRuleItemData data = new DBRewardRuleItemData();
			data.type = type;
			data.paramList.Add((int)count);
			rewards.Add(data);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// An empty list opens nothing. Otherwise it opens PopRewardWnd and fills it with a title from
	/// the UILocal table and the given rewards.
	/// </summary>
	private void _ShowSuccessMessage(List<DBRewardRuleItemData> rewards)
	{
		if (rewards.Count > 0)
		{
			GameApp.GetUIManager().OpenWnd("PopRewardWnd", "ExploreWnd");
			
			string strTitle = GameApp.GetLocalization().GetText("UILocal", "50501");
			string strInfo = GameApp.GetLocalization().GetText("UILocal", "50502");
			strInfo = String.Format(strInfo, SFeatRankInfoManager.Instance().Rank);
			strInfo = String.Empty;
			PopRewardWnd.Instance.Show(strTitle, strInfo, rewards);
		}
	}

	/// <summary>
	/// The order matters here. The error hook is removed before the base close. The player-info
	/// delegates are released. The button group is destroyed and set to null so that the next
	/// InitBtns creates a fresh one. Auto-explore is switched off, the helper GameObject is
	/// destroyed, and finally every window is closed.
	/// </summary>
	protected override void OnClose()
	{
		// 解注册 代理
		_RemoveDelegate();
		
		base.OnClose ();

		if(playerInfoWnd != null)
		{
			playerInfoWnd.RemoveDelegate();
		}

		NGUITools.Destroy(btnGroup.gameObject);
		btnGroup = null;

		if (AutoExploreData.Instance().IsAutoExploring) {
			AutoExploreData.Instance().IsAutoExploring = false;
		}
		ReleaseComps ();
		GameApp.GetUIManager().CloseAllWnd();
	}

	/// <summary>
	/// Builds the whole screen. It binds the widgets under Anchor-Topleft, Anchor-Center and
	/// Cover-Background, attaches the scene manager, and then runs InitBtns, InitExploreWnd,
	/// InitComps and _RegDelegate in that order before the weekly reward check.
	/// </summary>
	protected override void OnOpen ()
	{
		if (instance == null) {
			instance = this;		
		}

		newPlayerGuide();
		
		string WndNameObjName = "LocalizeText";
		Transform tf = CommonFunc.Find(WndRootGameobject.transform, ref WndNameObjName);
        
		if ( tf != null )
		{
			UILabel lbl = tf.gameObject.GetComponent<UILabel>();
			UILocalize loa = tf.gameObject.GetComponent<UILocalize> ();
		}

		// Creates a fresh player-info bar under the window root on every open. isNewPlayerInfo
		// chooses between the eNoExtraBtn and eFull modes, and SwitchWnd repeats the same choice
		// later.
		GameObject Prefab_Normal_PlayerInfo = GameApp.GetResourceManager ().GetResource ("LogicPrefab/UI/Common/PlayerInfoWnd") as GameObject;
		GameObject NewNormal_PlayerInfo = NGUITools.AddChild (WndRootGameobject, Prefab_Normal_PlayerInfo);
		NewNormal_PlayerInfo.transform.position = NewNormal_PlayerInfo.transform.position + new Vector3(0f,0f,0f);
		playerInfoWnd = NewNormal_PlayerInfo.GetComponent<PlayerInfoControl> ();
		if (playerInfoWnd.isNewPlayerInfo) {
			playerInfoWnd.Init(PlayerInfoMode.eNoExtraBtn);
		} else {
			playerInfoWnd.Init(PlayerInfoMode.eFull);
		}
		playerInfoWnd.RegDelegate ();

		string sAnchorTopleft = "Anchor-Topleft";
		// Each lookup below is guarded, so a missing child leaves its field null. Later methods
		// such as SwitchWnd and UpdateUIState use mSceneInfo, mMonsterInfo and the step-reward
		// labels without checking for null.
		Transform AnchorTopleft = CommonFunc.Find (WndRootGameobject.transform, ref sAnchorTopleft);
		if (AnchorTopleft != null) {
			string sExploreRewardInfo = "ExploreRewardInfo";
			Transform ExploreRewardInfo = CommonFunc.Find (AnchorTopleft, ref sExploreRewardInfo);
			if (null != ExploreRewardInfo) {
				mExploreStepRewardInfo = ExploreRewardInfo.gameObject;
				string sStepSceneName = "SceneName";
				Transform StepSceneName = CommonFunc.Find (ExploreRewardInfo, ref sStepSceneName);
				if (null != StepSceneName) {
					mLblExploreStepRewardSceneName = StepSceneName.GetComponent<UILabel> ();
				}

				string sProgressInPercentLabel = "ProgressInPercentLabel";
				Transform ProgressInPercentLabel = CommonFunc.Find(ExploreRewardInfo, ref sProgressInPercentLabel);
				if (null != ProgressInPercentLabel) {
					mLblExploreStepRewardTotalProgress = ProgressInPercentLabel.GetComponent<UILabel>();
				}

				string sProgress = "Progress";
				Transform Progress = CommonFunc.Find (ExploreRewardInfo, ref sProgress);
				if (null != Progress) {
					mSldExploreStepProgress = Progress.GetComponent<UISlider>();
					string sProgressLabel = "ProgressLabel";
					Transform ProgressLabel = CommonFunc.Find (Progress, ref sProgressLabel);
					if (null != ProgressLabel) {
						mLblExploreStepRewardProgress = ProgressLabel.GetComponent<UILabel>();
					}
				}

				string sRewardIcon = "RewardIcon";
				Transform RewardIcon = CommonFunc.Find (ExploreRewardInfo, ref sRewardIcon);
				if (null != RewardIcon) {
					mStepRewardIcon = RewardIcon.GetComponent<BlueRewardItemControl>();
					mStepRewardIcon.Init();
				}
				// The step-reward panel starts hidden. SwitchWnd shows it when the scene's step
				// reward has not been received yet.
				mExploreStepRewardInfo.SetActive(false);
				string sRewardEffect = "RewardEffect";
				Transform RewardEffect = CommonFunc.Find(ExploreRewardInfo, ref sRewardEffect);
				if (null != RewardEffect) {
					mGoStepRewardEffect = RewardEffect.gameObject;
				}
			}

			string sTowerInfo = "TowerInfo";
			Transform TowerInfo = CommonFunc.Find (AnchorTopleft, ref sTowerInfo);
			if (null != TowerInfo) {
				mTowerBestInfo = TowerInfo.gameObject;
				string sBestTowerName = "BestTowerName";
				Transform BestTowerName = CommonFunc.Find (TowerInfo, ref sBestTowerName);
				if (null != BestTowerName) {
					mLblTowerBest = BestTowerName.GetComponent<UILabel>();
				}
				// The tower-best panel starts hidden. SwitchWnd shows it only while TowerData
				// reports that the player is climbing the tower.
				mTowerBestInfo.SetActive(false);
			}

			string sSceneInfo = "SceneInfo";
			Transform SceneInfo = CommonFunc.Find (AnchorTopleft, ref sSceneInfo);
			if (null != SceneInfo) {
				mSceneInfo = SceneInfo.gameObject;
			}

			//Scene name
			string sSceneName = "SceneName";
			Transform SceneName = CommonFunc.Find (AnchorTopleft, ref sSceneName);
			if (null != SceneName) {
				//Get UILabel component
				mSceneNameLabel = SceneName.gameObject.GetComponent<UILabel> ();
				mSceneNameLocalize = SceneName.gameObject.GetComponent<UILocalize>();
			}

			string sMonsterInfo = "MonsterInfo";
			Transform MonsterInfo = CommonFunc.Find (AnchorTopleft, ref sMonsterInfo);
			if (null != MonsterInfo) {
				mMonsterInfo = MonsterInfo.gameObject;
				// The monster panel starts hidden. Only the monster-encounter cases in SwitchWnd
				// turn it on, and every other SwitchWnd call turns it off again.
				mMonsterInfo.SetActive (false);

				string sCooldownBtn = "CooldownBtn";
				// The cooldown button is searched under the whole Anchor-Topleft subtree, while
				// the three labels below are searched only inside MonsterInfo.
				Transform Mon_CooldownBtn = CommonFunc.Find (AnchorTopleft, ref sCooldownBtn);
				if (null != Mon_CooldownBtn) {
					//Register delegate
					UIEventListener.Get (Mon_CooldownBtn.gameObject).onClick = this.OnCooldownBtnClicked;
					UIEventListener.Get (Mon_CooldownBtn.gameObject).onPress = this.OnCooldownBtnPressed;
				}

				string sLabel_CoolDown = "Label_CoolDown";
				Transform Label_CoolDown = CommonFunc.Find (MonsterInfo, ref sLabel_CoolDown);
				if (null != Label_CoolDown) {
					mLabel_CoolDown = Label_CoolDown.gameObject.GetComponent<UILabel>();
				} else {
					Debuger.Log ("================================== Failed to find the cool down label");
				}

				string sLabel_EnergyCost = "Label_EnergyCost";
				// The Label_CoolDown transform variable is reused for the energy-cost and no-cost
				// lookups. Each result goes into its own field.
				Label_CoolDown = CommonFunc.Find (MonsterInfo, ref sLabel_EnergyCost);
				if (null != Label_CoolDown) {
					mLabel_EnergyCost = Label_CoolDown.gameObject.GetComponent<UILabel>();
				} else {
					Debuger.Log ("================================== Failed to find the energy cost label");
				}

				string sLabel_NoCost = "Label_NoCost";			
				Label_CoolDown = CommonFunc.Find (MonsterInfo, ref sLabel_NoCost);
				if (null != Label_CoolDown) {
					mLabel_EnergyNoCost = Label_CoolDown.gameObject.GetComponent<UILabel>();
				} else {
					Debuger.Log ("================================== Failed to find the no cost label");
				}
			}

			string sBattleSlot = "BattleSlot";
			Transform BattleSlot = CommonFunc.Find (AnchorTopleft, ref sBattleSlot);
			if (null!=BattleSlot) {
				mMonsterInfoComp = BattleSlot.gameObject.GetComponent<BattleSlotComponent>();
			}


		}

		string Anchor_Topcenter = "Anchor-Center";
		Transform AnchorTopcenter = CommonFunc.Find (WndRootGameobject.transform, ref Anchor_Topcenter);
		if (AnchorTopcenter != null) {
			string sTowerSweepConfirm = "TowerSweepConfirm";
			Transform TowerSweepConfirm = CommonFunc.Find (AnchorTopcenter, ref sTowerSweepConfirm);
			if (null != TowerSweepConfirm) {
				towerSweepComp = TowerSweepConfirm.GetComponent<TowerSweepConfirmComponent>();
				// Confirm and cancel are wired directly to the component's own button objects. The
				// panel stays hidden until OnSweepTowerBtnClicked shows it.
				UIEventListener.Get(towerSweepComp.goBtnConfirmSweep).onClick = OnConfirmSweepTowerBtnClicked;
				UIEventListener.Get(towerSweepComp.goBtnCancelSweep).onClick = OnCancelSweepTowerBtnClicked;
				towerSweepComp.gameObject.SetActive(false);
			}

			string sAutoExploreInfo = "AutoExploreInfo";
			Transform AutoExploreInfo = CommonFunc.Find (AnchorTopcenter, ref sAutoExploreInfo);
			if (null != AutoExploreInfo) {
				autoExploreConsole = AutoExploreInfo.GetComponent<AutoExploreInfoComponent>();
				autoExploreConsole.gameObject.SetActive(false);
			}

			string sBonusExploreTips = "BonusExploreTips";
			Transform BonusExploreTips = CommonFunc.Find (AnchorTopcenter, ref sBonusExploreTips);
			if (null != BonusExploreTips) {
				goBonusExploreTips = BonusExploreTips.gameObject;
				// "Label5" is a direct child path under BonusExploreTips. UpdateUIState writes the
				// bonus explore count into it.
				lblBonusCount = BonusExploreTips.Find("Label5").GetComponent<UILabel>();
				goBonusExploreTips.SetActive(false);
			}

			string sBuyReliveConfirm = "BuyReliveConfirm";
			Transform BuyReliveConfirm = CommonFunc.Find (AnchorTopcenter, ref sBuyReliveConfirm);
			if (null != BuyReliveConfirm) {
				buyReliveComp = BuyReliveConfirm.GetComponent<BuyReliveComponent>();
				UIEventListener.Get(buyReliveComp.goBtnConfirm).onClick = OnConfirmBuyReliveBtnClicked;
				UIEventListener.Get(buyReliveComp.goBtnCancel).onClick = OnCancelBuyReliveBtnClicked;
				buyReliveComp.gameObject.SetActive(false);
			}

			string sBackgroundObj = "Background";
			Transform BackgroundObj = CommonFunc.Find (AnchorTopcenter, ref sBackgroundObj);
			if (null != BackgroundObj) {
				mBackgroundObject = BackgroundObj.gameObject;
			}

			string sInfoPanel = "InfoPanel";
			Transform InfoPanel = CommonFunc.Find (AnchorTopcenter, ref sInfoPanel);
			if (null != InfoPanel) {
				// The info panel and the float panel are plain objects built around their
				// GameObjects. Update calls their Update methods on each frame when they exist.
				mExploreInfoPanel = new ExploreInfoPanel(InfoPanel.gameObject);
			}

			string sFloatPanel = "FloatPanel";
			Transform FloatPanel = CommonFunc.Find(AnchorTopcenter, ref sFloatPanel);
			if (null != FloatPanel)
			{
				mExploreFloatPanel = new ExploreFloatPanel(FloatPanel.gameObject);
			}

			string sClickObj = "ClickObj";
			Transform ClickObj = CommonFunc.Find (AnchorTopcenter, ref sClickObj);
			if (null != ClickObj) {
				mFloatClickObj = ClickObj.gameObject;
				mFloatClickObj.SetActive(false);
			}

			string sMonHpInfo = "MonsterHpInfo";
			Transform MonHpInfo = CommonFunc.Find(AnchorTopcenter, ref sMonHpInfo);
			if (null != MonHpInfo) {
				sldMonsterHp = MonHpInfo.Find("MonsterHp").GetComponent<UISlider>();
				// The HP label is found by the nested path MonsterHp/HpProgress. The slider starts
				// hidden, and the monster-encounter cases in SwitchWnd show it.
				lblMonsterHp = MonHpInfo.Find("MonsterHp/HpProgress").GetComponent<UILabel>();
				sldMonsterHp.gameObject.SetActive(false);
			}
		}
		
		string Cover_Background = "Cover-Background";
		Transform CoverBackground = CommonFunc.Find (WndRootGameobject.transform, ref Cover_Background);
		if (CoverBackground != null) {
			string sBackground = "Background";
			Transform Background = CommonFunc.Find (CoverBackground, ref sBackground);
			if (null != Background) {
				UISprite spr = Background.gameObject.GetComponent<UISprite>();
				// The cover background sprite is made fully transparent, and the whole cover is
				// deactivated. The reference is stored in the static field.
				spr.alpha = 0;
			}
			mCoverBackground = CoverBackground.gameObject;
			mCoverBackground.SetActive (false);
		}

		// The scene manager is found by a global object name, not under the window. SetExploreWnd
		// gives it a reference back to this window. If no such object exists, mExploreSceneMgr
		// stays null and InitExplorePets skips pet creation.
		mExploreSceneObj = GameObject.Find("ExploreScene");
		if (mExploreSceneObj != null)
		{
			mExploreSceneMgr = mExploreSceneObj.GetComponent<ExploreSceneMgr>();
			mExploreSceneMgr.SetExploreWnd(this);
		}

		//Init explore controls
		InitBtns();
		InitExploreWnd();
		//Init ref components
		InitComps();
		//Reg delegate
		_RegDelegate();

		_PopWeekRankReward();

		//初始化是否关闭提示
		this.mIsNeedHideBonusExploreTips = false;

		isExploring = false;
	}
	
	//注册代理
	private void _RegDelegate()
	{
		MiscData.Instance ().OnError = _OnError;
	}
	#endregion Init   =============================
	
	#region Float Click Obj  //==============================
	/// <summary>
	/// Shows or hides the click catcher without changing its collider or stored callback. SwitchWnd
	/// hides it first and then shows it again for the monster and monster-encounter cases.
	/// </summary>
	public void EnableFloatClickObj(bool bEnable)
	{
		mFloatClickObj.SetActive (bEnable);
	}

	/// <summary>
	/// Centres the collider at the given position with the given width and height and a depth of 0.
	/// It stores the callback and activates the object. A null mFloatClickObj makes the call do
	/// nothing.
	/// </summary>
	public void SetFloatClkObj(Vector3 position, Vector2 size, UIEventListener.VoidDelegate clkCallback)
	{
		if (mFloatClickObj != null)
		{
			mFloatClickObj.SetActive(true);
			
			BoxCollider box = mFloatClickObj.GetComponent<BoxCollider> ();
			box.isTrigger = true;
			box.center = position;
			box.size = new Vector3 (size.x, size.y, 0);
			
			this.mFloatClickObjCallback = clkCallback;
			UIEventListener.Get (mFloatClickObj).onClick = this.OnFloatClkObjCallback;
		}
	}
	
	/// <summary>
	/// Hides the catcher before forwarding the click, so each SetFloatClkObj call fires at most
	/// once until the catcher is enabled again.
	/// </summary>
	private void OnFloatClkObjCallback(GameObject go)  
	{

		if (mFloatClickObj != null) {
			mFloatClickObj.SetActive (false);
		}
		if (mFloatClickObjCallback != null) {
			mFloatClickObjCallback (go);
		}

	}


	#endregion Float Click Obj =============================
	
	#region Init Comps   //==============================
	/// <summary>
	/// The holder GameObject is created at the scene root, not under the window. This is why
	/// ReleaseComps has to destroy it explicitly when the window closes.
	/// </summary>
	private void InitComps()
	{
		mExploreGameObject = new GameObject ("ExploreGameObject");
		mPopExploreRewardComps = mExploreGameObject.AddComponent<PopExploreReward> ();
		mPopExploreRewardComps.ReInit ();
		mPopExploreRewardComps.SetVisible (false);
	}

	private void ReleaseComps()
	{
		UnityEngine.Object.Destroy (mExploreGameObject);
	}
	#endregion Init Comps =============================
	
	public BattleSlotComponent GetMonsterInfoComp()
	{
		return mMonsterInfoComp;
	}

	/// <summary>
	/// The slider gets a float ratio and the label gets "cur/max"; for example, 30 and 120 give
	/// 0.25 and "30/120". Both operands are cast to float, so a maxHp of zero produces NaN or
	/// infinity instead of throwing.
	/// </summary>
	public void SetMonHpInfo(uint curHp, uint maxHp)
	{
		sldMonsterHp.sliderValue = ((float)curHp)/((float)maxHp);
		lblMonsterHp.text = curHp + "/" + maxHp;
	}

	public PlayerInfoControl GetPlayerInfoCtrl()
	{
		return playerInfoWnd;
	}

	/// <summary>
	/// Player-info input and the background object are switched together. BeginExplore passes false
	/// and EndExplore passes true.
	/// </summary>
	public void EnablePlayerInfo(bool bEnable)
	{
		Debuger.Log("==================================== Enable Player INfo: " + bEnable);

		playerInfoWnd.EnableResponse (bEnable);
		if (mBackgroundObject) {
			mBackgroundObject.SetActive (bEnable);
		}

	}
	
	#region Btns       //==============================	
	/// <summary>
	/// Reuses an existing button group and creates one only when btnGroup is null. All five
	/// positions get a default look and are then hidden. Button 3's notify label is cached and
	/// reset to 0 for the tower rank marker.
	/// </summary>
	private void InitBtns()
	{
		if (null == btnGroup) {
			btnGroup = NGUITools.AddChild(this.WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>(); 
		}

		btnGroup.SetDraggable (false);
		
		btnGroup.SetButton (0, ButtonGroup.ButtonColor.eBC_YELLOW, "38", "TanSuo", null, 24f, 1f, true);
		btnGroup.SetButton (1, ButtonGroup.ButtonColor.eBC_YELLOW, "38", "TanSuo", null, 24f, 1f, false);
		btnGroup.SetButton (2, ButtonGroup.ButtonColor.eBC_YELLOW, "38", "TanSuo", null, 24f, 1f, false);
		btnGroup.SetButton (3, ButtonGroup.ButtonColor.eBC_YELLOW, "38", "TanSuo", null, 24f, 1f, true);
		btnGroup.SetButton (4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "TanSuo", null, 24f, 1f, false);
		
		btnGroup.GetButtonByPos (0).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
		btnGroup.GetButtonByPos (1).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
		btnGroup.GetButtonByPos (2).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
		btnGroup.GetButtonByPos (3).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
		btnGroup.GetButtonByPos (4).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);

		btnGroup.GetButtonByPos(0).SetClickedSound("0");
		btnGroup.GetButtonByPos(1).SetClickedSound("0");
		btnGroup.GetButtonByPos(2).SetClickedSound("0");
		btnGroup.GetButtonByPos(3).SetClickedSound("0");
		btnGroup.GetButtonByPos(4).SetClickedSound("0");

		_towerlNotify = btnGroup.GetButtonByPos (3).notifyLabel;
		_towerlNotify.Init (0, null);
	}
	#endregion Btns =============================
	/// <summary>
	/// Stores the id first, so that InitExplorePets, which runs last, sees a non-negative id. The
	/// displayed scene name comes from the live ExploreScene's info when that scene exists;
	/// otherwise it comes from the stored id.
	/// </summary>
	public void InitExploreScene(int exploreSceneID)
	{
		mExploreSceneID = exploreSceneID;

		ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		if (exploreScene != null)
		{
			ExploreDBData exploreData=DBManager.GetDBExplore().GetExploreDBDataByID(exploreScene.GetExploreInfo().SceneID);

			//Set the scene name dynamically
			mSceneNameLocalize.key = exploreData.NameID;
			mSceneNameLocalize.Refresh(exploreData.NameID);
		}
		else
		{
			ExploreDBData exploreData=DBManager.GetDBExplore().GetExploreDBDataByID(mExploreSceneID);
			//Set the scene name dynamically
			mSceneNameLocalize.key = exploreData.NameID;
			mSceneNameLocalize.Refresh(exploreData.NameID);
		}
		InitExplorePets(false);
	}
	
	/// <summary>
	/// Scans battle positions 1 to 12 and returns the card DB id of the first card marked as
	/// captain. It returns -1 when no captain is placed.
	/// </summary>
	static int GetCaptainDBID()
	{
		long []formation = new long[3];
		formation [0] = -1;
		formation [1] = -1;
		formation [2] = -1;
		Dictionary<int, ulong> cardList = CardData.Instance ().GetCardDicBattled ();
		int rowID = -1;
		int posID = -1;
		for (int i = 1; i <= 12; i++) {
			ulong outUInt64 = 0L;
			if (cardList.TryGetValue (i, out outUInt64) && CardData.Instance().GetCardByUniqueID(outUInt64).IsCaptain)
			{
				posID = i;
				rowID = (i-1)/3;
				return CardData.Instance().GetCardByUniqueID(outUInt64).DBData.ID;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Rebuilds up to three pets. Slot 0 holds the captain. In plain explore mode, slots 1 and 2
	/// hold the other cards in the captain's row of three. Example: a captain at position 5 gives
	/// row (5-1)/3 = 1, so positions 4 and 6 fill slots 1 and 2 if they are occupied.
	/// </summary>
	private void InitExplorePets(bool bPersveRot = false)
	{
		//Add the battle units
		if (mExploreSceneID>=0 && mExploreSceneMgr != null)
		{
			//Remove all
			Quaternion oldRot = Quaternion.identity;
			Quaternion oldLocalRot = Quaternion.identity;
			// The rotation is read before RemoveAll so that it reflects the pets being replaced.
			// Without bPersveRot, the new pets get the identity rotation.
			if (mExploreSceneMgr.GetPetsMgr().GetMainObjTrans () != null && bPersveRot) {
				oldRot = mExploreSceneMgr.GetPetsMgr().GetMainObjTrans().transform.rotation;
				oldLocalRot = mExploreSceneMgr.GetPetsMgr().GetMainObjTrans().transform.localRotation;
			}
			mExploreSceneMgr.GetPetsMgr().RemoveAll();
			
			//Find the positon of the captain in the first four positions			
			long []formation = new long[3];
			formation [0] = -1;
			formation [1] = -1;
			formation [2] = -1;

			Dictionary<int, ulong> cardList = CardData.Instance ().GetCardDicBattled ();
			int rowID = -1;
			int posID = -1;
			for (int i = 1; i <= 12; i++) {
				ulong outUInt64 = 0L;
				if (cardList.TryGetValue (i, out outUInt64) && CardData.Instance().GetCardByUniqueID(outUInt64).IsCaptain)
				{
					posID = i;
					rowID = (i-1)/3;
					formation[0] = CardData.Instance().GetCardByUniqueID(outUInt64).DBData.ID;
					break;
				}
			}
			
			int curID = 1;
			// Teammates are added only when a captain was found and the player is neither in the
			// tower nor in dream land. In those modes the captain alone is shown.
			if (rowID>=0 && TowerData.Instance().IsClimbingTower==false && !DreamLandData.Instance().IsInDreamLand && !DreamLandData.Instance().IsInDreamLand)
			{
				for (int i=0;i<3;++i)
				{
					ulong outUInt64 = 0L;
					// Maps row and offset to a battle position. Row 1 with offsets 0, 1 and 2
					// gives positions 4, 5 and 6. The captain's own position is skipped.
					int temPos = 3*rowID+i+1;
					if (temPos!=posID && cardList.TryGetValue (temPos, out outUInt64))
					{
						// curID starts at 1, so the captain keeps slot 0. Because the row has
						// three positions and the captain's is skipped, at most two teammates are
						// added and the array of three cannot overflow.
						formation[curID++] = CardData.Instance().GetCardByUniqueID(outUInt64).DBData.ID;
					}
				}
			}
			
			ExplorePet exploreObj = null;
			for (int i=0;i<3;++i)
			{
				// Slots still at -1 are empty and spawn nothing. Each created pet uses the spawn
				// point with the same index as its slot.
				if (formation[i]>=0)
				{
					exploreObj = new ExplorePet(new Pet((int)formation[i], 0), mExploreSceneMgr.GetPetsMgr().GetSpawnPoint(i));
					exploreObj.GetInstance().transform.rotation = oldRot;
					exploreObj.GetInstance().transform.localRotation = oldLocalRot;
					mExploreSceneMgr.GetPetsMgr().AddExploreObj(exploreObj);
				}
			}
		}
	}
	
	#region Btn Explore //==============================
	/// <summary>
	/// Wires explore to position 0, auto-explore to position 1 and return to position 4, and hides
	/// positions 2 and 3. SwitchWnd rewires these later for each event.
	/// </summary>
	private void InitExploreWnd ()
	{
		btnGroup.GetButtonByPos (0).SetClickedEventListener(this.OnExploreBtnClicked);
		btnGroup.GetButtonByPos (1).SetClickedEventListener(this.OnAutoExploreBtnClicked);
		btnGroup.GetButtonByPos (2).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
		btnGroup.GetButtonByPos (3).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
		btnGroup.GetButtonByPos (4).SetClickedEventListener(this.OnReturnBtnClicked);
	}
	
	/// <summary>
	/// Dispatches by mode in a fixed order: tower first, then dream land, then normal explore. The
	/// tower and dream-land branches return early, so only plain exploration requests a normal
	/// explore for mExploreSceneID.
	/// </summary>
	public void OnExploreBtnClicked(GameObject go)
	{
		//Tower btn clicked
		if (TowerData.Instance().IsClimbingTower)
		{
			if (TowerData.Instance().IsReadyForBattle)
			{
				this.OnTowerBattleBtnClicked(go);
			}
			else
			{
				if (mExploreSceneMgr)
				{
					mExploreSceneMgr.RequestToViewTowerMonsters();
				}
			}
			
			
			return;
		}
		else if (DreamLandData.Instance ().IsInDreamLand) {
			Debuger.Log ("Dreamland explore button clicked!" + DreamLandData.Instance ().DreamlandInfo.m_bossGroupIsLive + "event type : " + DreamLandData.Instance ().EventState);
			// With the boss group alive (value 1) and ready, it opens the solo challenge window
			// when the boss group type is 0 and the team window otherwise. If the boss group is
			// alive but not ready, it sends a locally built explore message instead.
			if (DreamLandData.Instance ().DreamlandInfo.m_bossGroupIsLive == 1) {
					// enter challenge UI
				if (DreamLandData.Instance ().IsReadyForBattle) {
						// do challenge
					if(DreamLandData.Instance().DreamlandInfo.m_bossGroupType == 0)
					{
						if(DreamlandChallengeWnd.Instance == null || !DreamlandChallengeWnd.Instance.IsOpen())
						{
							GameApp.GetUIManager().OpenWnd("DreamlandChallengeWnd", true, true);
						}
					}
					else
					{
						if(DreamlandChallengeTeamWnd.Instance == null || ! DreamlandChallengeTeamWnd.Instance.IsOpen())
						{
							GameApp.GetUIManager().OpenWnd("DreamlandChallengeTeamWnd", true, true);
							// SelectedDifficulty is written right after OpenWnd, so this relies on
							// OpenWnd having already set DreamlandChallengeTeamWnd.Instance.
							DreamlandChallengeTeamWnd.Instance.SelectedDifficulty = (int)DreamLandData.Instance().DreamlandInfo.m_bossGroupType;
						}
					}
				} else {
					// Builds an explore message by hand with event id 104 and zero base rewards.
					// It sets the dream-land event type to 1 and passes the message to Explore,
					// which runs only while the looked-up window is open.
					ExploreMsgData rewardData = new ExploreMsgData ();
					rewardData.mEventID = 104;
					rewardData.mBaseExp = 0;
					rewardData.mBaseGold = 0;
					rewardData.mBaseDiamond = 0;
					ExploreWnd wnd = GameApp.GetUIManager ().GetWnd ("ExploreWnd") as ExploreWnd;
					if (wnd.IsOpen ()) {
						wnd.GetExploreSceneMgr().mEventData_DreamLand.SetEventType(1);
						wnd.Explore (rewardData);
					}
				}
			} else {
				// With no live boss group, EventState 2 opens the revive window, 3 opens the box
				// window and starts its animation, and any other value asks the scene manager for
				// a dream-land explore step.
				if(DreamLandData.Instance().EventState == 2)
				{
					if(DreamlandReviveWnd.Instance == null || !DreamlandReviveWnd.Instance.IsOpen())
					{
						GameApp.GetUIManager().OpenWnd("DreamlandReviveWnd", true, true);
					}
				}
				else if(DreamLandData.Instance().EventState == 3)
				{
					if(DreamlandBoxWnd.Instance == null || !DreamlandBoxWnd.Instance.IsOpen())
					{
						GameApp.GetUIManager().OpenWnd("DreamlandBoxWnd", true, true);
						DreamlandBoxWnd.Instance.StartAnim();
					}
				}
				else if(mExploreSceneMgr)
				{
					
					mExploreSceneMgr.RequestToDreamlandExplore();
				}
			}
			return;
		}
		
		
		Debuger.Log("====================================================== Btn With scene: " + mExploreSceneID);
		
		if (mExploreSceneMgr)
		{
			mExploreSceneMgr.RequestToExplore(mExploreSceneID,false);
		}
		
	}
	
	//打开战斗界面_爬塔
	private void OnTowerBattleBtnClicked(GameObject go)
	{
		
		if (null == TowerData.Instance().NextTowerLevelRecord)
		{
			//参加塔楼挑战的机会已经用光
			GameApp.GetUIManager().PopNotifyMessageWnd("274", true, null);
			return;
		}
		
		WaitingWnd wttingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (wttingWnd.IsClose())
		{
			wttingWnd.bSpecial = true;
			GameApp.GetUIManager().OpenWnd("WaitingWnd",true,true,eUILayer.MaxLayer);
		}
		
		BattleResultData.Instance().CardList.Clear();
		BattleResultData.Instance().ChipList.Clear();
		BattleResultData.Instance().BaseRewardList.Clear();
		
		GameApp.GetNetManager().SendReqClimbTower_GS((uint)TowerData.Instance().NextTowerLevelRecord.ID);
	}
	
	/// <summary>
	/// Toggles auto-explore. When it is already running, a null go means a call from code: it flags
	/// the cancel, force-ends the current event if it allows that, or, if all events are over,
	/// stops auto-explore at once. A real click only flags the cancel.
	/// </summary>
	public void OnAutoExploreBtnClicked(GameObject go)
	{
		if (DreamLandData.Instance ().IsInDreamLand) {
			Debuger.Log("Dreamland reset button clicked!");
			return;
		}
		if (AutoExploreData.Instance ().IsAutoExploring) { 
			// under autoback
			if (null == go) { 
				AutoExploreData.Instance ().IsAskedCancel = true;
				if (!mExploreSceneMgr.GetEventsMgr ().IsOver ()) {
					if (mExploreSceneMgr.GetEventsMgr ().GetEvent (0).CanForceOver ()) {
						mExploreSceneMgr.GetEventsMgr ().GetEvent (0).ForceOver ();
					}
				} else {
					AutoExploreData.Instance ().IsAutoExploring = false;
					AutoExploreData.Instance ().IsAskedCancel = false;
				}
				// Movement is stopped only on the call-from-code path. A real click leaves the
				// current run going until the flagged cancel takes effect.
				mExploreSceneMgr.StopExploreMove ();
			} else {
				AutoExploreData.Instance ().IsAskedCancel = true;
			}
			SingleButton btn = btnGroup.GetButtonByPos (1);
			// Button 1 is disabled while a cancel is pending on a running auto-explore. It is
			// normal again once IsAutoExploring is false, for example after the immediate stop
			// above.
			btn.SetState ( AutoExploreData.Instance().IsAutoExploring && AutoExploreData.Instance().IsAskedCancel ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
		} else {  
			// not under autoback
			if (AutoExploreData.Instance().IsCanAutoExplore()) {
				AutoExploreData.Instance().IsAutoExploring = true;
				Debuger.Log("Auto explore started!");
				if (mExploreSceneMgr)
				{
					mExploreSceneMgr.RequestToExplore(mExploreSceneID,true);
				}

			} else { 

				OkCancelMsgBoxWnd.VoidDelegate okHandle = ()=>
				{
						GameApp.GetUIManager().OpenWnd("VIPWnd", "ExploreWnd",true);
						VIPWnd vipWnd = GameApp.GetUIManager().GetWnd("VIPWnd") as VIPWnd;
						vipWnd.Focus((int)VipFocusFuncType.AUTO_EXPLORE);
				};
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(okHandle, null, "251", string.Empty,"1","2");
			}
		}
	}
	
	/// <summary>
	/// Checks in order: if the tower was already climbed today, it shows a touch tip; if sweeping
	/// is not possible, it shows notice "10109". Only when both checks pass does it fill the
	/// confirm panel, using the month-card text when m_monthVip is 1 and SetLoserInfo(20)
	/// otherwise, and show it.
	/// </summary>
	private void OnSweepTowerBtnClicked(GameObject go)
	{
		if (TowerData.Instance().IsTodayClimbed())
		{
			//轻触屏幕即可关闭提示
			GameApp.GetUIManager().PopTouchTipsWnd(null, "223", string.Empty, "3");
			return;
		}
		
		if (!TowerData.Instance().IsCanSweep())
		{
			GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("UILocal","10109"), true, null);
			return;
		}
		
		if(1 == GameApp.GetMainRole().m_monthVip)
			towerSweepComp.SetMonthCardInfo();
		else
			towerSweepComp.SetLoserInfo(20);
		
		towerSweepComp.gameObject.SetActive(true);
	}
	
	private void OnCancelSweepTowerBtnClicked(GameObject go)
	{
		towerSweepComp.gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Hides the panel first and checks IsCanSweep again at confirm time. SweepAwardWnd is opened
	/// and then hidden before the sweep request is sent, and the waiting window is shown if it is
	/// closed.
	/// </summary>
	private void OnConfirmSweepTowerBtnClicked(GameObject go)
	{
		towerSweepComp.gameObject.SetActive(false);
		
		if (TowerData.Instance().IsCanSweep())
		{
			GameApp.GetUIManager().OpenWnd("SweepAwardWnd",true,true,eUILayer.MaxLayer);
			SweepAwardWnd.Instance.SetVisible(false);
			
			//发送'扫荡'的网络消息
			GameApp.GetNetManager().SendReqSweepTower_GS();
			
			//显示等待界面
			if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose()) {
				GameApp.GetUIManager().OpenWnd("WaitingWnd",true,true,eUILayer.MaxLayer);
			}
		}
		else
		{
			//参加塔楼挑战的机会已经用光
			GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("UILocal","10109"), true, null);
		}
	}
	
	/// <summary>
	/// The relive price shown in the prompt comes from the tower table, looked up by the current
	/// ReliveBuyCount. Only the ok callback shows the waiting window and sends the buy request.
	/// </summary>
	public void OpenBuyReliveWndComponent()
	{
		//回调
		OkCancelMsgBoxWnd.VoidDelegate okHandle = () =>
		{

			WaitingWnd wttingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if (wttingWnd.IsClose())
			{
				wttingWnd.bSpecial = true;
				GameApp.GetUIManager().OpenWnd("WaitingWnd",true,true,eUILayer.MaxLayer);
			}
			
			GameApp.GetNetManager().SendReqBuyRelive_GS();
		};
		string reliveTip = String.Format(GameApp.GetLocalization().GetText("TipsLocal","242"), DBManager.GetDBTower().GetRelivePriceByReliveCount((int)TowerData.Instance().ReliveBuyCount));
		GameApp.GetUIManager().PopOkCancelMsgBoxWnd(okHandle, null, reliveTip, string.Empty,"1","2");
	}
	
	/// <summary>
	/// Does the same as the ok path of OpenBuyReliveWndComponent, but starts from the in-window
	/// confirm panel, which it hides first.
	/// </summary>
	private void OnConfirmBuyReliveBtnClicked(GameObject go)
	{
		buyReliveComp.gameObject.SetActive(false);
		WaitingWnd wttingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (wttingWnd.IsClose())
		{
			wttingWnd.bSpecial = true;
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}
		
		GameApp.GetNetManager().SendReqBuyRelive_GS();
	}
	
	private void OnCancelBuyReliveBtnClicked(GameObject go)
	{
		buyReliveComp.gameObject.SetActive(false);
	}
	
	//查看关卡详情
	private void OnCheckLevelInfoBtnClicked(GameObject go)
	{
		if (null == TowerData.Instance().NextTowerLevelRecord)
		{
			return;
		}
		
		GameApp.GetUIManager().OpenWnd("TowerLevelInfoWnd", true, true, eUILayer.MaxLayer);
		TowerLevelInfoWnd.Instance.SwitchTab(TowerLevelInfoWnd.TowerLevelInfoWndStatus.eTLIWS_TOWER_MONSTERS_INFO);
	}
	
	/// <summary>
	/// The reward is claimed only when the step state is FINISH. Any other state returns without a
	/// request. The request carries the current ExploreScene's scene id.
	/// </summary>
	private void OnGetExploreStepRewardBtnClicked(GameObject go)
	{
		ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		
		ExploreDBData exploreData = DBManager.GetDBExplore().GetExploreDBDataByID(exploreScene.GetExploreInfo().SceneID);
		ExploreStepStateData exploreStateData = ExploreExtraData.Instance().GetExploreStepStateByExploreId(exploreData.ID);
		if (exploreStateData.state != (int)ExploreStepStepState.FINISH) {
			return;
		}
		
		CommonFunc.SimplyWaiting(true);
		
		//发送得到奖励的消息
		GameApp.GetNetManager().SendReqGetExploreStepReward_GS((uint)(exploreScene.GetExploreInfo().SceneID));
	}
	
	/// <summary>
	/// The title is the step-reward scene name followed by localized text "10354". The rewards come
	/// from rewardList, which SwitchWnd set from the scene's step-reward rule.
	/// </summary>
	public void ShowGotRewardsMessage()
	{
		GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true);
		
		//添加标题
		string mTile = mLblExploreStepRewardSceneName.text + GameApp.GetLocalization().GetText("UILocal","10354");
		ActiveRewardWnd.Instance.Show(mTile, rewardList, ActiveRewardWnd.WinStyle.Blue);
	}
	#endregion Btn Explore =============================
	
	#region StepReward //==============================
	/// <summary>
	/// Does nothing while the step-reward panel is hidden. Once the server state reads RECEIVED, it
	/// puts the normal scene info back in place of the panel.
	/// </summary>
	public void CheckStepRewardState()
	{
		if (mExploreStepRewardInfo.activeSelf)
		{
			ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
			ExploreDBData exploreData = DBManager.GetDBExplore().GetExploreDBDataByID(exploreScene.GetExploreInfo().SceneID);
			
			ExploreStepStateData exploreStateData = ExploreExtraData.Instance().GetExploreStepStateByExploreId(exploreData.ID);
			if (exploreStateData.state == (int)ExploreStepStepState.RECEIVED) {
				mExploreStepRewardInfo.SetActive(false);
				mSceneInfo.SetActive(true);
				mGoStepRewardEffect.SetActive((int)ExploreStepStepState.FINISH == exploreStateData.state);
			}
		}
	}
	#endregion
	
	#region IOSRecharge
	/// <summary>
	/// If the recharge window is already open it is only made active again, and the type is not
	/// changed. Only a fresh open sets the recharge type.
	/// </summary>
	private void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
	{
		Debuger.Log("_OpenRechargeWnd:");
		if(GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
		}
		else
		{
			GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "ExploreWnd", true);
			IOSRechargeWnd mWnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
			mWnd.SetType(type);
		}
	}
	
	#endregion
	
	#region 错误弹窗
	/// <summary>
	/// Error hook set by _RegDelegate. The recharge prompt gets three callbacks: go to recharge,
	/// hide this window (_showWhenIconHidden) and show it again (_hideWhenIconShow).
	/// </summary>
	private void _OnError()
	{
		GameApp.GetUIManager().PopRechargeWnd(GotoRechargeWnd,_showWhenIconHidden,_hideWhenIconShow);
	}	
	private void _hideWhenIconShow()
	{
		SetActive(true);
	}
	
	private void _showWhenIconHidden()
	{
		SetActive(false);
	}
	
	private void GotoRechargeWnd()
	{
		// Records this window's name in the static sLastOpenWndName before opening the recharge
		// window.
		BaseWnd.sLastOpenWndName = "ExploreWnd";
		_OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge); 
	}
	#endregion
	
	/// <summary>
	/// Opens the tower rank window on its weekly tab and then hides this window with
	/// SetActive(false), which also removes the error hook.
	/// </summary>
	private void OnTowerRankBtnClicked(GameObject go)
	{
		GameApp.GetUIManager().OpenWnd("TowerRankWnd", "ExploreWnd", true);
		TowerRankWnd.Instance.SwitchTab(TowerRankWnd.TowerRankWndStatus.eTRWS_WEEK_RANK);
		this.SetActive(false);
	}
	
	/// <summary>
	/// Forwards the message to the scene manager. Without a scene manager the message is dropped.
	/// </summary>
	public void Explore(ExploreMsgData msgData)
	{
		if (mExploreSceneMgr)
		{
			mExploreSceneMgr.Explore(msgData); 
		}
	}
	
	#region Exit Active Btn //==============================
	/// <summary>
	/// CloseWnd runs first, and it already calls ExitExplore. After that the tower and dream-land
	/// flags are cleared, so the next open starts in plain explore mode. Chat is closed, events and
	/// pets are forced to end, and the scene changes to the login scene tagged with eExplore.
	/// </summary>
	public void OnReturnBtnClicked(GameObject go)
	{
		this.CloseWnd ();
		if (TowerData.Instance().IsClimbingTower)
		{
			TowerData.Instance().IsClimbingTower = false;
		}
		
		if(DreamLandData.Instance().IsInDreamLand)
		{
			DreamLandData.Instance().IsInDreamLand = false;
		}
		
		ChatWnd chatWnd = GameApp.GetUIManager().GetWnd("ChatWnd") as ChatWnd;
		if (chatWnd != null)
		{
			if(chatWnd.IsOpen())
			{
				chatWnd.CloseWnd ();
			}
		}
		
		mExploreSceneMgr.GetEventsMgr().ForceOverEvent();
		mExploreSceneMgr.GetPetsMgr().ForceOver();
		
		GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eExplore);
		
		ShowCardWnd showCardWnd = GameApp.GetUIManager().GetWnd("ShowCardWnd") as ShowCardWnd;
		if (null != showCardWnd)
		{
			showCardWnd.DiscardShow();
		}
	}
	#endregion Exit Active Btn =============================
	
	/// <summary>
	/// Rebuilds the pets from the current formation. Passing true keeps the old main pet's
	/// rotation.
	/// </summary>
	public void RefreshGroupInfo(bool bPersvePose)
	{
		InitExplorePets(bPersvePose);
	}
	
	/// <summary>
	/// BeginExplore and EndExplore set isExploring and switch player-info input and the background
	/// together.
	/// </summary>
	public void BeginExplore()
	{
		isExploring = true;
		EnablePlayerInfo (false);
	}

	public void EndExplore()
	{
		isExploring = false;
		EnablePlayerInfo (true);
	}

	/// <summary>
	/// Lays out the screen for one explore event. It first resets the panels, then sets button 4
	/// and the mode-specific states of buttons 0 and 1. It then applies the per-event layout, a
	/// full one when isPost is true and a mostly hidden one when false, and finally decides whether
	/// to show the step-reward panel.
	/// </summary>
	public void SwitchWnd(ExploreEventType eventType, bool isPost = true)
	{
		if (playerInfoWnd == null)
		{
			return;
		}

		// Common reset for every event. The monster panel, HP slider and monster tips are hidden,
		// and the explore-point area is hidden only in dream land. Only the two monster-encounter
		// cases turn the monster widgets back on.
		playerInfoWnd.enabled = true;
		mMonsterInfo.SetActive(false);
		sldMonsterHp.gameObject.SetActive(false);
		playerInfoWnd.goMonsterTipsInfoArea.SetActive (false);
		playerInfoWnd.goExplorePointInfoArea.SetActive (DreamLandData.Instance ().IsInDreamLand ? false : true);
		mSceneInfo.SetActive(true);
		mTowerBestInfo.SetActive(TowerData.Instance().IsClimbingTower);
		if (playerInfoWnd.isNewPlayerInfo) {
			playerInfoWnd.SwitchPlayerInfoMode(DreamLandData.Instance ().IsInDreamLand ? PlayerInfoMode.eOnlyGroup : PlayerInfoMode.eNoExtraBtn);
		} else {
			playerInfoWnd.SwitchPlayerInfoMode(DreamLandData.Instance ().IsInDreamLand ? PlayerInfoMode.eOnlyGroup : PlayerInfoMode.eFull);
		}
		
		// init the common option
		if (btnGroup != null) {
			// Button 4 becomes return. It is disabled while auto-explore runs and is given a
			// collider depth offset of -5.
			btnGroup.GetButtonByPos (4).SetState (AutoExploreData.Instance ().IsAutoExploring ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
			btnGroup.GetButtonByPos (4).SetClickedEventListener (this.OnReturnBtnClicked);
			btnGroup.GetButtonByPos (4).SetButtonIcon ("FanHui");
			btnGroup.GetButtonByPos (4).SetColliderDepthOffset(-5f);
			if (TowerData.Instance ().IsClimbingTower) {
				if (TowerData.Instance ().IsReadyForBattle) {
					btnGroup.GetButtonByPos (0).SetState (ButtonGroup.ButtonStatus.eBS_NORMAL);
				} else {
					btnGroup.GetButtonByPos (0).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
				}
			} else if (DreamLandData.Instance ().IsInDreamLand) {
				btnGroup.GetButtonByPos (0).SetState (ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (1).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
			} else { 
				btnGroup.GetButtonByPos (0).SetState (AutoExploreData.Instance ().IsAutoExploring ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
				if (AutoExploreData.Instance ().IsAutoExploreEnabled ()) {
					btnGroup.GetButtonByPos (1).SetState (ButtonGroup.ButtonStatus.eBS_NORMAL);
				}
				else{
					btnGroup.GetButtonByPos (1).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
				}
			}
			
			// The loop covers only index 2, so only button 2 is hidden here. Button 3 is handled
			// by the per-event cases.
			for (int i = 2; i < 3; i++) {
				btnGroup.GetButtonByPos (i).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
			}
			if (mAddFriendSingleBtn != null) {
				mAddFriendSingleBtn.SetState (ButtonGroup.ButtonStatus.eBS_NORMAL);
			}
		} else {
			// With no button group, the method returns before the click catcher reset, the event
			// switch and the step-reward check.
			return;
		}

		//Close other opened windows,CallBack
		EnableFloatClickObj(false);
		
		if (isPost == true)
		{
			if (TowerData.Instance().IsClimbingTower)
			{
				if (TowerData.Instance().IsReadyForBattle)
				{
					btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				}
				else
				{
					btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				}
			}
			else if (DreamLandData.Instance ().IsInDreamLand)
			{
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			}
			else
			{
				btnGroup.GetButtonByPos (0).SetState (AutoExploreData.Instance ().IsAutoExploring ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
			}
			
			// Button 0's text key is "10476" in dream land and "30001" otherwise. It is set before
			// the switch so that cases that do not rename the button keep this text.
			btnGroup.GetButtonByPos (0).SetButtonText (DreamLandData.Instance().IsInDreamLand ? "10476" : "30001");
			btnGroup.GetButtonByPos (0).SetButtonColor (ButtonGroup.ButtonColor.eBC_RED);
			
			switch (eventType)
			{
			case ExploreEventType.eShow:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos (4).SetClickedEventListener(this.OnReturnBtnClicked);
				break;
				
			// The explore case repeats the mode logic for button 0 and makes it the explore
			// button. Button 1 becomes the auto-explore toggle only outside the tower and dream
			// land and only when auto-explore is enabled.
			case ExploreEventType.eExplore:
				if (TowerData.Instance().IsClimbingTower)
				{
					if (TowerData.Instance().IsReadyForBattle)
					{
						btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
					}
					else
					{
						btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
					}
				}
				else if (DreamLandData.Instance().IsInDreamLand)
				{
					btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
					btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				}
				else
				{
					btnGroup.GetButtonByPos (0).SetState (AutoExploreData.Instance ().IsAutoExploring ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
				}
				btnGroup.GetButtonByPos (0).SetClickedEventListener(this.OnExploreBtnClicked);
				btnGroup.GetButtonByPos (0).SetButtonColor (ButtonGroup.ButtonColor.eBC_RED);
				btnGroup.GetButtonByPos (0).SetButtonIcon("TanSuo");
				if (DreamLandData.Instance().IsInDreamLand)
				{
					btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				}
				else if (!TowerData.Instance().IsClimbingTower && AutoExploreData.Instance().IsAutoExploreEnabled())
				{
					btnGroup.GetButtonByPos (1).SetClickedEventListener (this.OnAutoExploreBtnClicked);
					// The auto-explore button switches look with the running state: gray with text
					// "10089" while running, yellow with "10090" when idle. Its collider offset is
					// -2.5 while running and -0.25 when idle.
					btnGroup.GetButtonByPos (1).SetButtonColor (AutoExploreData.Instance().IsAutoExploring ? ButtonGroup.ButtonColor.eBC_GRAY : ButtonGroup.ButtonColor.eBC_YELLOW);
					btnGroup.GetButtonByPos (1).SetButtonText (AutoExploreData.Instance().IsAutoExploring ? "10089" : "10090");
					btnGroup.GetButtonByPos (1).SetButtonIcon (AutoExploreData.Instance().IsAutoExploring ? "ShanChu" : "KuaiSuTanSuo");
					btnGroup.GetButtonByPos (1).SetColliderDepthOffset (AutoExploreData.Instance().IsAutoExploring ? -2.5f : -0.25f) ;
					btnGroup.GetButtonByPos (1).SetState (AutoExploreData.Instance().IsAutoExploring && AutoExploreData.Instance().IsAskedCancel ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
					
				}
				else
				{
					btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				}
				
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				
				btnGroup.GetButtonByPos (4).SetState (AutoExploreData.Instance ().IsAutoExploring ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (4).SetClickedEventListener(this.OnReturnBtnClicked);
				break;
				
			case ExploreEventType.eNormal:
			case ExploreEventType.eDebris:
			case ExploreEventType.eAccessory:
				// eNormal shares this case, but only eDebris and eAccessory get the auto-explore
				// toggle. eNormal always hides button 1.
				if (eventType == ExploreEventType.eDebris || eventType == ExploreEventType.eAccessory)
				{
					if (AutoExploreData.Instance().IsAutoExploreEnabled())
					{
						btnGroup.GetButtonByPos (1).SetClickedEventListener (this.OnAutoExploreBtnClicked);
						btnGroup.GetButtonByPos (1).SetButtonColor (AutoExploreData.Instance().IsAutoExploring ? ButtonGroup.ButtonColor.eBC_GRAY : ButtonGroup.ButtonColor.eBC_YELLOW);
						btnGroup.GetButtonByPos(1).SetButtonText(AutoExploreData.Instance().IsAutoExploring ? "10089" : "10090");
						btnGroup.GetButtonByPos (1).SetButtonIcon (AutoExploreData.Instance().IsAutoExploring ? "ShanChu" : "KuaiSuTanSuo");
						btnGroup.GetButtonByPos (1).SetColliderDepthOffset(AutoExploreData.Instance().IsAutoExploring ? -2.5f : -0.25f) ;
						btnGroup.GetButtonByPos (1).SetState (AutoExploreData.Instance().IsAutoExploring && AutoExploreData.Instance().IsAskedCancel ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
					} else {
						btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
					}
				}
				else
				{
					btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				}
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				break;
				
			// Friend event: button 1 sends a friend invite and button 2 shows the other player's
			// info. Button 1 is stored as mAddFriendSingleBtn so that the invite handler disables
			// it.
			case ExploreEventType.eFriend:
				btnGroup.GetButtonByPos (1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (1).SetButtonText("30002");
				btnGroup.GetButtonByPos (1).SetClickedEventListener(this.OnAddFriendBtnClicked);
				btnGroup.GetButtonByPos (1).SetButtonIcon ("ShenQingHaoYou");
				btnGroup.GetButtonByPos (1).SetButtonColor (ButtonGroup.ButtonColor.eBC_YELLOW);
				
				btnGroup.GetButtonByPos (2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (2).SetButtonText("30004");
				btnGroup.GetButtonByPos (2).SetClickedEventListener (this.OnCharInfoBtnClicked);
				btnGroup.GetButtonByPos (2).SetButtonIcon ("ChaKanXinXi");//查看信息
				btnGroup.GetButtonByPos (2).SetButtonColor (ButtonGroup.ButtonColor.eBC_YELLOW);
				
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				
				mAddFriendSingleBtn = btnGroup.GetButtonByPos(1);
				break;
				
			// Contest event: button 1 accepts the contest, button 2 adds a friend and button 3
			// shows info. Here the add-friend button is position 2.
			case ExploreEventType.eContest:
				
				btnGroup.GetButtonByPos (1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (1).SetButtonText("30010");
				btnGroup.GetButtonByPos (1).SetClickedEventListener(this.OnAcceptContestBtnClicked);
				btnGroup.GetButtonByPos (1).SetButtonIcon ("JingJi");
				btnGroup.GetButtonByPos (1).SetButtonColor (ButtonGroup.ButtonColor.eBC_YELLOW);
				
				btnGroup.GetButtonByPos(2).SetState (ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (2).SetButtonText ("30002");
				btnGroup.GetButtonByPos (2).SetClickedEventListener (this.OnAddFriendBtnClicked);
				btnGroup.GetButtonByPos (2).SetButtonIcon ("ShenQingHaoYou");
				btnGroup.GetButtonByPos (2).SetButtonColor (ButtonGroup.ButtonColor.eBC_YELLOW);
				
				btnGroup.GetButtonByPos (3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (3).SetButtonText ("30004");
				btnGroup.GetButtonByPos (3).SetClickedEventListener (this.OnCharInfoBtnClicked);
				btnGroup.GetButtonByPos (3).SetButtonIcon ("ChaKanXinXi");//查看信息
				btnGroup.GetButtonByPos (3).SetButtonColor (ButtonGroup.ButtonColor.eBC_YELLOW);
				
				mAddFriendSingleBtn = btnGroup.GetButtonByPos(2);
				break;
				
			// After a contest, the Post handlers are used. They read the friend data stored in the
			// scene's extra post data, not the live event.
			case ExploreEventType.eContestPost:
				btnGroup.GetButtonByPos (1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (1).SetButtonText("30002");
				btnGroup.GetButtonByPos (1).SetClickedEventListener(this.OnAddFriendBtnClickedPost);
				btnGroup.GetButtonByPos (1).SetButtonIcon ("ShenQingHaoYou");
				btnGroup.GetButtonByPos (1).SetButtonColor (ButtonGroup.ButtonColor.eBC_YELLOW);
				
				btnGroup.GetButtonByPos (2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (2).SetButtonText ("30004");
				btnGroup.GetButtonByPos (2).SetClickedEventListener (this.OnCharInfoBtnClickedPost);
				btnGroup.GetButtonByPos (2).SetButtonIcon ("ChaKanXinXi");//查看信息
				btnGroup.GetButtonByPos (2).SetButtonColor (ButtonGroup.ButtonColor.eBC_YELLOW);
				
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				
				mAddFriendSingleBtn = btnGroup.GetButtonByPos(1);
				break;
				
			// Monster and monster-ex events relabel button 1 but leave its click listener as it
			// was, and they turn the click catcher back on.
			case ExploreEventType.eMonster:
				btnGroup.GetButtonByPos (1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (1).SetButtonText("30014");
				btnGroup.GetButtonByPos (1).SetButtonIcon ("ChaKanJiLu");
				
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				
				//Enable float clk btn
				EnableFloatClickObj(true);
				break;
				
			case ExploreEventType.eMonsterEx:
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos(1).SetButtonText("30014");
				btnGroup.GetButtonByPos(1).SetButtonIcon("ChaKanJiLu");
				
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				
				//Enable float clk btn
				EnableFloatClickObj(true);
				break;
				
			case ExploreEventType.eMonsterNormal:
				if (AutoExploreData.Instance().IsAutoExploreEnabled())
				{
					btnGroup.GetButtonByPos(1).SetClickedEventListener(OnAutoExploreBtnClicked);
					btnGroup.GetButtonByPos(1).SetButtonColor(AutoExploreData.Instance().IsAutoExploring ? ButtonGroup.ButtonColor.eBC_GRAY : ButtonGroup.ButtonColor.eBC_YELLOW);
					btnGroup.GetButtonByPos(1).SetButtonText(AutoExploreData.Instance().IsAutoExploring ? "10089" : "10090");
					btnGroup.GetButtonByPos(1).SetButtonIcon(AutoExploreData.Instance().IsAutoExploring ? "ShanChu" : "KuaiSuTanSuo");
					btnGroup.GetButtonByPos (1).SetColliderDepthOffset(AutoExploreData.Instance().IsAutoExploring ? -2.5f : -0.25f) ;
					btnGroup.GetButtonByPos(1).SetState(AutoExploreData.Instance().IsAutoExploring && AutoExploreData.Instance().IsAskedCancel ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
				} else {
					btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				}
				
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				
				//Enable float clk btn
				EnableFloatClickObj(true);
				break;
				
			// Button 1 becomes a plain explore button. Event 0 is cast directly to MonsterEvent,
			// so any other event type throws InvalidCastException, and a null event only skips the
			// button 0 and button 4 rewiring.
			case ExploreEventType.eMonsterEncounter:
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos(1).SetButtonText("30001");
				btnGroup.GetButtonByPos(1).SetButtonIcon("TanSuo");
				btnGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
				btnGroup.GetButtonByPos(1).SetClickedEventListener(OnExploreBtnClicked);
				
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				
				//Monster info
				MonsterEvent monsterEvent = (MonsterEvent)mExploreSceneMgr.GetEventsMgr().GetEvent(0);
				if (monsterEvent != null)
				{
					btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
					btnGroup.GetButtonByPos(0).SetButtonText("30014");
					// Button 0 becomes the challenge button and button 4 goes to the event's own
					// return handler instead of OnReturnBtnClicked. The monster panel replaces the
					// scene info and step-reward panels.
					btnGroup.GetButtonByPos(0).SetClickedEventListener(monsterEvent.OnChallangeBtnClicked);
					btnGroup.GetButtonByPos(0).SetButtonIcon("GongJi");
					btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
					btnGroup.GetButtonByPos(4).SetClickedEventListener(monsterEvent.OnEventReturnBtnClicked);
				}
				mMonsterInfo.SetActive(true);
				sldMonsterHp.gameObject.SetActive(true);
				playerInfoWnd.goMonsterTipsInfoArea.SetActive (true);
				playerInfoWnd.goExplorePointInfoArea.SetActive(false);
				mSceneInfo.SetActive(false);
				mExploreStepRewardInfo.SetActive(false);
				if (playerInfoWnd.isNewPlayerInfo) {
					playerInfoWnd.SwitchPlayerInfoMode(PlayerInfoMode.eForExplore);
				} else {
					playerInfoWnd.SwitchPlayerInfoMode(PlayerInfoMode.eOnlyGroup);
				}
				
				//Enable float clk btn
				EnableFloatClickObj(true);
				break;
				
			// Same layout as eMonsterEncounter, except that button 1 is hidden instead of turned
			// into an explore button.
			case ExploreEventType.eMonsterEncounter_FromPanel:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				
				//Monster info
				MonsterEvent monsterEvent2 = (MonsterEvent)mExploreSceneMgr.GetEventsMgr().GetEvent(0);
				if (monsterEvent2 != null)
				{
					btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
					btnGroup.GetButtonByPos(0).SetButtonText("30014");
					btnGroup.GetButtonByPos(0).SetClickedEventListener(monsterEvent2.OnChallangeBtnClicked);
					btnGroup.GetButtonByPos(0).SetButtonIcon("GongJi");
					btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
					btnGroup.GetButtonByPos(4).SetClickedEventListener(monsterEvent2.OnEventReturnBtnClicked);
				}
				mMonsterInfo.SetActive(true);
				sldMonsterHp.gameObject.SetActive(true);
				playerInfoWnd.goMonsterTipsInfoArea.SetActive (true);
				playerInfoWnd.goExplorePointInfoArea.SetActive(false);
				mSceneInfo.SetActive(false);
				mExploreStepRewardInfo.SetActive(false);
				if (playerInfoWnd.isNewPlayerInfo) {
					playerInfoWnd.SwitchPlayerInfoMode(PlayerInfoMode.eForExplore);
				} else {
					playerInfoWnd.SwitchPlayerInfoMode(PlayerInfoMode.eOnlyGroup);
				}
				
				//Enable float clk btn
				EnableFloatClickObj(true);
				break;
				
			// The copper and silver box events only hide buttons 1 to 3. Button 0 and button 4
			// keep the states set above.
			case ExploreEventType.eCopperBox:
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				break;
				
			case ExploreEventType.eSilverBox:
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				break;
				
			// The gold box event offers the auto-explore toggle when it is enabled and routes
			// button 4 back to OnReturnBtnClicked.
			case ExploreEventType.eGoldBox:
				if (AutoExploreData.Instance().IsAutoExploreEnabled())
				{
					btnGroup.GetButtonByPos(1).SetClickedEventListener(OnAutoExploreBtnClicked);
					btnGroup.GetButtonByPos(1).SetButtonColor(AutoExploreData.Instance().IsAutoExploring ? ButtonGroup.ButtonColor.eBC_GRAY : ButtonGroup.ButtonColor.eBC_YELLOW);
					btnGroup.GetButtonByPos(1).SetButtonText(AutoExploreData.Instance().IsAutoExploring ? "10089" : "10090");
					btnGroup.GetButtonByPos(1).SetButtonIcon(AutoExploreData.Instance().IsAutoExploring ? "ShanChu" : "KuaiSuTanSuo");
					btnGroup.GetButtonByPos (1).SetColliderDepthOffset(AutoExploreData.Instance().IsAutoExploring ? -2.5f : -0.25f) ;
					btnGroup.GetButtonByPos(1).SetState(AutoExploreData.Instance().IsAutoExploring && AutoExploreData.Instance().IsAskedCancel ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
				} else {
					btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				}
				
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				
				btnGroup.GetButtonByPos(4).SetClickedEventListener(OnReturnBtnClicked);
				break;
				
			// When encounterMode is 0, the full tower layout is shown: battle when ready, sweep
			// (shown as unopened when sweeping is not possible), level info and rank, with the
			// rank marker refreshed by _SetEnableTag. Any other mode hides all five buttons,
			// including return.
			case ExploreEventType.eClimbTower:
				if (this.GetExploreSceneMgr().mEventData_Tower.encounterMode == 0)
				{
					btnGroup.GetButtonByPos(0).SetState((TowerData.Instance().IsReadyForBattle ? ButtonGroup.ButtonStatus.eBS_NORMAL : ButtonGroup.ButtonStatus.eBS_HIDE));
					btnGroup.GetButtonByPos(1).SetState((TowerData.Instance().IsCanSweep() ? ButtonGroup.ButtonStatus.eBS_NORMAL : ButtonGroup.ButtonStatus.eBS_UNOPEN));
					btnGroup.GetButtonByPos(1).SetButtonText("10126");
					btnGroup.GetButtonByPos(1).SetClickedEventListener(OnSweepTowerBtnClicked);
					btnGroup.GetButtonByPos(1).SetButtonIcon("ShengWang");
					btnGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
					
					btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
					btnGroup.GetButtonByPos(2).SetButtonText("30017");
					btnGroup.GetButtonByPos(2).SetClickedEventListener(OnCheckLevelInfoBtnClicked);//查看等级信息
					btnGroup.GetButtonByPos(2).SetButtonIcon("ChaKanXinXi");
					btnGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
					
					btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
					btnGroup.GetButtonByPos(3).SetButtonText("10103");
					btnGroup.GetButtonByPos(3).SetClickedEventListener(OnTowerRankBtnClicked);
					btnGroup.GetButtonByPos(3).SetButtonIcon("PaiMingTuBiao");
					btnGroup.GetButtonByPos(3).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
					
					btnGroup.GetButtonByPos(4).SetClickedEventListener(OnReturnBtnClicked);
					_SetEnableTag();
				}
				else
				{
					btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
					btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
					btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
					btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
					btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				}
				
				break;
				
			// The auto-explore event disables buttons 0 and 4 and hides 2 and 3. Button 1 is left
			// as earlier steps set it, so the cancel toggle stays reachable.
			case ExploreEventType.eAutoExplore:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				break;		
			// Button 1 is fully set up and then hidden by the last call, so in dream land only
			// button 0 stays usable next to return.
			case ExploreEventType.eDreamLand:
				btnGroup.GetButtonByPos (0).SetState (ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (0).SetButtonText ("10460");
				btnGroup.GetButtonByPos (0).SetClickedEventListener (OnExploreBtnClicked);
				btnGroup.GetButtonByPos (0).SetButtonIcon ("ShengWang");
				btnGroup.GetButtonByPos (0).SetButtonColor (ButtonGroup.ButtonColor.eBC_RED);
				btnGroup.GetButtonByPos (1).SetState (ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos (1).SetButtonText ("10461");
				btnGroup.GetButtonByPos (1).SetClickedEventListener (OnAutoExploreBtnClicked);
				btnGroup.GetButtonByPos (1).SetButtonIcon ("ChaKanXinXi");
				btnGroup.GetButtonByPos (1).SetButtonColor (ButtonGroup.ButtonColor.eBC_YELLOW);
				btnGroup.GetButtonByPos (1).SetState (ButtonGroup.ButtonStatus.eBS_HIDE);
				break;
				
			case ExploreEventType.eFriendDreamLand:
				break;
			}
		}
		else
		{
			switch (eventType)
			{
			case ExploreEventType.eFriendDreamLand:
				break;
				
			case ExploreEventType.eExplore:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				break;
				
			case ExploreEventType.eNormal:
			case ExploreEventType.eDebris:
			case ExploreEventType.eAccessory:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				
				break;
				
			case ExploreEventType.eFriend:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				break;
				
			case ExploreEventType.eContest:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				break;
				
			case ExploreEventType.eMonster:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				break;
				
			case ExploreEventType.eMonsterEx:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				break;
				
			case ExploreEventType.eCopperBox:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				break;
				
			case ExploreEventType.eSilverBox:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				break;
				
			case ExploreEventType.eGoldBox:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				break;
				
			case ExploreEventType.eClimbTower:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				break;
				
			case ExploreEventType.eAutoExplore:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				
				break;
			case ExploreEventType.eDreamLand:
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				break;
			}
		}
		
		// Runs only when scene info is still visible, which rules out the monster-encounter cases,
		// and only outside the tower and dream land. Any state other than RECEIVED swaps scene
		// info for the step-reward panel.
		if (mSceneInfo.activeSelf && !TowerData.Instance().IsClimbingTower && !DreamLandData.Instance().IsInDreamLand)
		{
			ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
			ExploreDBData exploreData = DBManager.GetDBExplore().GetExploreDBDataByID(exploreScene.GetExploreInfo().SceneID);
			
			ExploreStepStateData exploreStateData = ExploreExtraData.Instance().GetExploreStepStateByExploreId(exploreData.ID);
			if (exploreStateData.state != (int)ExploreStepStepState.RECEIVED) {
				mSceneInfo.SetActive(false);
				mExploreStepRewardInfo.SetActive(true);
				
				DBRewardRuleData rule = null;
				if (DBManager.GetDBRewardRule().TryGetData((uint)exploreData.StepRewardID, ref rule))
				{
					// The reward list keeps the rule's list. The icon shows the first rule item
					// and claims the reward when clicked.
					rewardList = rule.ruleList;
					mStepRewardIcon.SetData(rule.ruleList[0]);
					UIEventListener.Get(mStepRewardIcon.gameObject).onClick = OnGetExploreStepRewardBtnClicked;
				}
				// The reward effect is shown only when the step is FINISH and the reward can be
				// claimed.
				mGoStepRewardEffect.SetActive((int)ExploreStepStepState.FINISH == exploreStateData.state);
			}
		}
		
		// Checked right away, so a panel that was just shown is hidden again if its state has
		// already become RECEIVED.
		CheckStepRewardState();
	}
	
	/// <summary>
	/// Runs every frame. It updates the two panels when they exist and then re-applies the button
	/// and label state, which can override what SwitchWnd last set.
	/// </summary>
	public override void Update()
	{
		if (mExploreInfoPanel != null)
		{
			mExploreInfoPanel.Update();
		}
		
		if (mExploreFloatPanel != null)
		{
			mExploreFloatPanel.Update();
		}
		
		UpdateCtrls();
		UpdateUIState();
	}
	
	private void UpdateCtrls()
	{
	}
	
	/// <summary>
	/// Runs every frame. Player-info input is allowed only when function buttons are enabled and
	/// auto-explore is off, and the background is shown exactly when function buttons are disabled.
	/// </summary>
	public void UpdateUIState()
	{
		playerInfoWnd.EnableResponse(mExploreSceneMgr.IsFuncBtnEnabled() && !AutoExploreData.Instance().IsAutoExploring);
		mBackgroundObject.SetActive(!mExploreSceneMgr.IsFuncBtnEnabled());
		
		// When the explore button is not allowed, buttons 0 and 4 are disabled while auto-explore
		// runs and hidden otherwise. When it is allowed, only the dream-land and tower modes force
		// button 0's state.
		if (!mExploreSceneMgr.IsExploreBtnEnabled())
		{
			btnGroup.GetButtonByPos(0).SetState(AutoExploreData.Instance().IsAutoExploring ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_HIDE);
			btnGroup.GetButtonByPos(4).SetState(AutoExploreData.Instance().IsAutoExploring ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_HIDE);
		}
		else
		{
			if (DreamLandData.Instance().IsInDreamLand)
			{
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			}
			else if (TowerData.Instance().IsClimbingTower)
			{
				if (TowerData.Instance().IsReadyForBattle)
				{
					btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				}
				else
				{
					btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
				}
			}
		}
		
		// The auto-explore console is visible exactly while auto-explore is running.
		if (AutoExploreData.Instance().IsAutoExploring)
		{
			autoExploreConsole.gameObject.SetActive(true);
		}
		else
		{
			autoExploreConsole.gameObject.SetActive(false);
		}
		
		ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		if (scene != null)
		{
			if (TowerData.Instance().IsClimbingTower)
			{
				if (TowerData.Instance().IsReadyForBattle)
				{
					btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
					btnGroup.GetButtonByPos(0).SetButtonIcon("gongji2");
					btnGroup.GetButtonByPos(0).SetButtonText("30014");
				}
				
				if (TowerData.Instance().NextTowerLevelRecord != null)
				{
					// The tower title joins two localized texts. The first key is 550000 plus
					// TowerID, so TowerID 3 gives key 550003. The second key is the record's
					// NameLocalID. The current record is used when there is no next record.
					mSceneNameLabel.text = GameApp.GetLocalization().GetText("UILocal",550000+TowerData.Instance().NextTowerLevelRecord.TowerID)
						+" "+GameApp.GetLocalization().GetText("UILocal",TowerData.Instance().NextTowerLevelRecord.NameLocalID);
				}
				else
				{
					mSceneNameLabel.text = GameApp.GetLocalization().GetText("UILocal",550000+TowerData.Instance().CurrentTowerRecord.TowerID)
						+" "+GameApp.GetLocalization().GetText("UILocal",TowerData.Instance().CurrentTowerRecord.NameLocalID);
				}
				
				// Without a best record, the label shows the "10141" prefix followed by the
				// fallback text "50085" instead of a tower name.
				if (TowerData.Instance().BestTowerRecord == null)
				{
					mLblTowerBest.text = GameApp.GetLocalization().GetText("UILocal","10141")+GameApp.GetLocalization().GetText("UILocal","50085");
				}
				else
				{
					mLblTowerBest.text = GameApp.GetLocalization().GetText("UILocal","10141")+GameApp.GetLocalization().GetText("UILocal",550000+TowerData.Instance().BestTowerRecord.TowerID)
						+" "+GameApp.GetLocalization().GetText("UILocal",TowerData.Instance().BestTowerRecord.NameLocalID);
				}
			}
			else if (DreamLandData.Instance().IsInDreamLand)
			{
				// EventState values 0 to 3 each set an icon and a text key for button 0. Any other
				// value uses the same look as 0, and the button is always left normal with its
				// notify marker cleared.
				switch (DreamLandData.Instance().EventState) {
				case 0:
					btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
					btnGroup.GetButtonByPos(0).SetButtonIcon("TanSuo");
					btnGroup.GetButtonByPos(0).SetButtonText("10476");
					break;
				case 1:
					btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
					btnGroup.GetButtonByPos(0).SetButtonIcon("gongji2");
					btnGroup.GetButtonByPos(0).SetButtonText("10477");
					break;
				case 2:
					btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
					btnGroup.GetButtonByPos(0).SetButtonIcon("TiHuan");
					btnGroup.GetButtonByPos(0).SetButtonText("10478");
					break;
				case 3:
					btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
					btnGroup.GetButtonByPos(0).SetButtonIcon("LiPinMa");
					btnGroup.GetButtonByPos(0).SetButtonText("10479");
					break;
				default:
					btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
					btnGroup.GetButtonByPos(0).SetButtonIcon("TanSuo");
					btnGroup.GetButtonByPos(0).SetButtonText("10476");
					break;
				}
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				btnGroup.GetButtonByPos(0).notifyLabel.SetNotify(0);
			}
			else
			{
				// Plain mode shows the scene name and the step progress. exploreData is
				// null-checked only for the name, while the progress lines below use it directly.
				ExploreDBData exploreData = DBManager.GetDBExplore().GetExploreDBDataByID(scene.GetExploreInfo().SceneID);
				if (mSceneNameLabel != null && exploreData != null)
				{
					mSceneNameLabel.text = GameApp.GetLocalization().GetText("UILocal",exploreData.NameID);
				}
				
				// update step
				ExploreStepStateData exploreStateData = ExploreExtraData.Instance().GetExploreStepStateByExploreId(exploreData.ID);
				mLblExploreStepRewardSceneName.text = mSceneNameLabel.text;
				// The percentage is truncated by the int cast. For example, step 3 of 8 gives
				// 0.375, so the label shows "37%", the slider gets 0.375 and the count label reads
				// "3/8".
				mLblExploreStepRewardTotalProgress.text = String.Format("{0}%",(int)((float)exploreStateData.ui32Step / (float)exploreData.StepQuest * 100));
				mSldExploreStepProgress.sliderValue = (float)exploreStateData.ui32Step / (float)exploreData.StepQuest;
				mLblExploreStepRewardProgress.text = exploreStateData.ui32Step + "/" + exploreData.StepQuest;
				
				//// 探索奖励次数
				uint count = GameApp.GetMainRole().BonusExploreCount;
				// The bonus tip is shown only with the old player-info bar, a bonus count above
				// zero and the hide flag off.
				if (!playerInfoWnd.isNewPlayerInfo && count > 0&&!mIsNeedHideBonusExploreTips)
				{
					goBonusExploreTips.SetActive(true);
					lblBonusCount.text = count.ToString();
				}
				else
				{
					goBonusExploreTips.SetActive(false);
				}
				
				// notify
				bool notify = !DreamLandData.Instance().IsInDreamLand && btnGroup.GetButtonByPos(0).OnClickCallBack == this.OnExploreBtnClicked 
					&& GameApp.GetMainRole().ExplorePoint >= 10;
				btnGroup.GetButtonByPos(0).notifyLabel.SetNotify(notify ? -1 : 0);
			}
		}
	}
	
	#region Get Props //==============================
	public ExploreSceneMgr GetExploreSceneMgr()
	{
		return mExploreSceneMgr;
	}
	#endregion Get Props =============================
	#region Note //==============================
	/// <summary>
	/// Pops the fixed notice "30301". The ack's contents are not read.
	/// </summary>
	public void PopNewBoxNotify(TExploreCommNotify ack) //new box
	{
		GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("UILocal","30301"), true, null);
	}
	#endregion Note =============================
	
	#region Other Btns //==============================
	
	//查看对方信息
	private void OnCharInfoBtnClicked(GameObject go)
	{
		if (mExploreSceneMgr.GetEventsMgr().HasFriend())
		{
			GameApp.GetUIManager().OpenWnd("CharInfoWnd", true, true, eUILayer.MaxLayer);
			UICharInfo.Instance.Init(false,mExploreSceneMgr.GetEventsMgr().GetFriendUserID(), 
			                         mExploreSceneMgr.GetEventsMgr().GetFriendUserName(),
			                         mExploreSceneMgr.GetEventsMgr().GetFriendCaptinDBID(), "ExploreWnd",false);
		}
	}
	
	//添加对方为好友
	public void OnAddFriendBtnClicked(GameObject go)
	{
		if (mExploreSceneMgr.GetEventsMgr().HasFriend())
		{
			if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == false)
			{
				GameApp.GetUIManager().OpenWnd("WaitingWnd",true,true,eUILayer.MaxLayer);
			}
			GameApp.GetNetManager().SendReqInviteFriend_GS(mExploreSceneMgr.GetEventsMgr().GetFriendUserID());
			mAddFriendSingleBtn.SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
		}
	}
	
	/// <summary>
	/// Refreshes only the friend user id from the events manager. The name and DB id shown come
	/// from the values AcceptContest stored earlier, and a user id of 0 opens nothing.
	/// </summary>
	private void OnCharInfoBtnClickedPost(GameObject go)
	{
		ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		exploreScene.mExtraPostData.mFriendUserID = mExploreSceneMgr.GetEventsMgr().GetFriendUserID();
		if (exploreScene.mExtraPostData.mFriendUserID > 0)
		{
			GameApp.GetUIManager().OpenWnd("CharInfoWnd", true, true, eUILayer.MaxLayer);
			UICharInfo.Instance.Init(false,exploreScene.mExtraPostData.mFriendUserID, 
			                         exploreScene.mExtraPostData.mFriendName,
			                         exploreScene.mExtraPostData.mFriendDBID, "ExploreWnd",false);
		}
	}
	
	/// <summary>
	/// Like OnAddFriendBtnClicked, but the id is first copied into the scene's extra post data, and
	/// a user id of 0 sends nothing.
	/// </summary>
	private void OnAddFriendBtnClickedPost(GameObject go)
	{
		ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		exploreScene.mExtraPostData.mFriendUserID = mExploreSceneMgr.GetEventsMgr().GetFriendUserID();
		if (exploreScene.mExtraPostData.mFriendUserID > 0)
		{
			if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == false)
			{
				GameApp.GetUIManager().OpenWnd("WaitingWnd",true,true,eUILayer.MaxLayer);
			}
			GameApp.GetNetManager().SendReqInviteFriend_GS(exploreScene.mExtraPostData.mFriendUserID);
			mAddFriendSingleBtn.SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
		}
	}
	
	//接受挑战
	private void OnAcceptContestBtnClicked(GameObject go)
	{
		AcceptContest();
	}
	
	private void OnCooldownBtnPressed(GameObject go, bool isPressed)
	{
		// The UI sound plays on press-down only, not on release.
		if (isPressed)
		{
			GameApp.GetAudioManager().PlayUIAudio("0", 0f);
		}
		
	}
	
	private void OnCooldownBtnClicked(GameObject go)
	{
		Debuger.Log("==============================================OnCooldownBtnClicked");
	}
	
	#region AutoExplore //==============================
	/// <summary>
	/// Messages are printed only while auto-explore runs and the console was found in OnOpen.
	/// Otherwise they are dropped.
	/// </summary>
	public void PrintAutoExploreMsg(string msg)
	{
		if (AutoExploreData.Instance().IsAutoExploring && null != autoExploreConsole)
		{
			autoExploreConsole.PrintWithRefresh(msg);
		}
	}
	#endregion AutoExplore =============================
	
	#endregion Local Other Btn =============================
	
	#region Statics     //==============================
	/// <summary>
	/// Uses the last two digits of the scene id: 600312 gives 12 × 100 + 1 = 1201. C# remainder
	/// keeps the sign, so the initial -1 gives -100 + 1 = -99.
	/// </summary>
	public int GetLevelLocation()
	{
		return (mExploreSceneID%100)*100+1;
	}
	
	/// <summary>
	/// Same two-digit scheme with an offset of 500001: 600312 gives 12 × 100 + 500001 = 501201.
	/// </summary>
	public int GetLevelIndex()
	{
		return (mExploreSceneID % 100) * 100 + 500001;
	}
	
	/// <summary>
	/// Static, so it finds the window through the UI manager. It first stores the friend's id, name
	/// and captain DB id in the scene's extra post data, which the Post handlers read after the
	/// battle. Then it sends the PvP contest request, shows the waiting window and sets LevelWnd's
	/// location from this scene.
	/// </summary>
	public static void AcceptContest()
	{
		ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
		
		if (wnd != null && wnd.GetExploreSceneMgr().GetEventsMgr().HasFriend())	{
			ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
			exploreScene.mExtraPostData.mFriendUserID = wnd.GetExploreSceneMgr().GetEventsMgr().GetFriendUserID();
			exploreScene.mExtraPostData.mFriendName = wnd.GetExploreSceneMgr().GetEventsMgr().GetFriendUserName();
			exploreScene.mExtraPostData.mFriendDBID = wnd.GetExploreSceneMgr().GetEventsMgr().GetFriendCaptinDBID();
			GameApp.GetNetManager().SendReqMsgPVE_GS(0, 0, enGameFightType.GAME_FIGHT_TYPE_PVP, wnd.GetExploreSceneMgr().GetEventsMgr().GetFriendUserID(),BattleType.eContest);
			
			WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if (waitingWnd.IsClose())
			{
				waitingWnd.bSpecial = true;
				GameApp.GetUIManager().OpenWnd("WaitingWnd",true,true,eUILayer.MaxLayer);
			}
			
			GameApp.GetReplayManager().BattlePreAppearUIOtherName = wnd.GetExploreSceneMgr().GetEventsMgr().GetFriendUserName();
			LevelWnd levelWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
			levelWnd.LocationID = wnd.GetLevelLocation();
		}
	}
	
	public static void EncounterMonster(ExploreParam encounterSource, int mapID)
	{
		Debuger.Log("Encounter monster in map : " + mapID);
		// Records that the box/monster info window was entered from explore only while ExploreWnd
		// is open.
		bool IsOpen = GameApp.GetUIManager().GetWnd ("ExploreWnd").IsOpen ();
		if (IsOpen == true) {
			// 打开的来源信息
			ExploreScene node = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
			node.SetEnterBoxMonInfoWndFrom(BoxMonInfoWndFrom.eExplore);
		}
		switch (encounterSource)
		{
		case (ExploreParam.eEncounterMonster_FromExplore):
			// From explore: every window is closed and ExploreWnd is reopened on the top layer,
			// then its root is hidden at once, and the scene's Param records the source.
			GameApp.GetUIManager().CloseAllWnd();
			GameApp.GetUIManager().OpenWnd("ExploreWnd",true,true,eUILayer.MaxLayer);
			if (instance != null && instance.IsOpen() == true)
			{
				instance.WndRootGameobject.SetActive(false);
			}
			ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
			scene.GetExploreInfo().Param = ExploreParam.eEncounterMonster_FromExplore;
			break;
		case (ExploreParam.eEncounterMonster_FromInfoPanel):
		// From the info panel: the scene id is 600000 plus mapID, and any mapID of 0 or less
		// counts as 1. So mapID 7 gives 600007 and mapID 0 gives 600001. The explore starts before
		// Param is set.
		int sceneID = 600000 + (mapID>0?mapID:1);
			ExploreScene scene2 = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
			scene2.Explore(sceneID, false);
			scene2.GetExploreInfo().Param = ExploreParam.eEncounterMonster_FromInfoPanel;
			break;
		}
	}
	#endregion Statics =============================
	#region Note //==============================
	
	/// <summary>
	/// Turns the weekly-reward flag into 1 or 0 for _OnChanged, so the tower rank button's marker
	/// follows RoleTowerReward.IsEnableWeek.
	/// </summary>
	private void _SetEnableTag()
	{
		bool enable = RoleTowerReward.Instance().IsEnableWeek();
		
		_OnChanged(enable ? (uint)1 : 0);
	}
	
	/// <summary>
	/// 提示语改变
	/// </summary>
	private void _OnChanged(uint num)
	{
		// Any positive count shows the marker as 1; zero clears it.
		if (num > 0)
		{
			_towerlNotify.SetNotify(1);
		}
		else
		{
			_towerlNotify.SetNotify(0);
		}
	}
	#endregion Note =============================

	/// <summary>
	/// Showing the window activates it first, then refreshes the rank marker and registers the
	/// error hook. Hiding it removes the hook before deactivating, so recharge prompts are raised
	/// only while the window is visible.
	/// </summary>
	public override void SetActive (bool bActive)
	{
		if (bActive == true) {
			base.SetActive (bActive);
			_SetEnableTag();
			_RegDelegate();
		} else {
			_RemoveDelegate();
			base.SetActive (bActive);
		}
	}

	public override void CloseWnd()
	{
		// The base close runs first, then the scene manager leaves exploration. mUICtrlObject is
		// destroyed only when it was set.
		base.CloseWnd();
		mExploreSceneMgr.ExitExplore();
		if (mUICtrlObject != null)
		{
			GameObject.Destroy(mUICtrlObject);
		}
	}
}
