/*
 * Keeps the player info bar in step with the main role. It finds its widgets by hierarchy path and
 * wires their click handlers, then on every even frame copies level, experience, AP, currencies,
 * energy and relive count into labels and sliders. The isNewPlayerInfo flag picks one of two
 * layouts: an "Anchor-Top" bar built from seven cloned buttons plus three extra buttons, or an
 * "Anchor-BottomLeft" bar of fixed objects. Static counters for box and monster notifications are
 * shared by every instance and are changed through static methods; Update reads them into the
 * badge controls. Init must run before the first Update, because it finds the references and sets
 * the role that Update reads. The bar also shows the last world chat message for a few seconds,
 * and it runs a small link popup whose target name and ID come from a "$"-separated string.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;

/// <summary>
/// A MonoBehaviour whose instance fields hold widget references and animation state for one bar.
/// Its static fields hold notification counts that stay alive after the instance is destroyed,
/// until Clear resets them.
/// </summary>
public class PlayerInfoControl : MonoBehaviour
{
	public string OpennrWnd;
	/// <summary>
	/// When true, the next UpdateLastMsgShow calls ShowLastWordChatMsg once and clears the flag. It
	/// starts true so the first update shows the message, and SwitchPlayerInfoMode and an inactive
	/// ShowLastWordChatMsg set it again.
	/// </summary>
	private bool isHavaMsgDelayed = true;
	/// <summary>
	/// The message stays for 2.5 seconds in total and fades linearly over the last 0.5 of them. For
	/// example, with 0.25 seconds left the alpha is 0.25 / 0.5 = 0.5.
	/// </summary>
	private const float showLastMsgTime = 2.5f;
	private const float lastMsgFadeOutTime = 0.5f;

	UILabel PlayerNameLbl;
	UISprite PlayerHeadImgIcon;
	UILabel CoinLbl;
	UILabel DiamondLbl;
	UILabel LevelLbl;
	UISprite vipLevelSprite;
	UISlider ExpSlider;

	/// <summary>
	/// Shared by all instances. It is cleared every time the box lists are requested again: on the
	/// first UpdateBoxMonInfo after startup or Clear, and in ForceUpdateBoxMonInfo modes 0 and 1.
	/// </summary>
	private static Dictionary<UInt64, EventBoxItem> dicNotifyBoxes = new Dictionary<UInt64, EventBoxItem> ();
	/// <summary>
	/// mBoxNotifyNums is normally mSelfBoxNum + mFriendBoxNum. AddBoxNotify raises the total
	/// without touching the parts, so the next Set, Inc or Dec call replaces the total with the sum
	/// again.
	/// </summary>
	private static int mSelfBoxNum = 0;
	private static int mFriendBoxNum = 0;
	private static int mBoxNotifyNums = 0;
	/// <summary>
	/// Only set, incremented or decremented by the static methods below, and reset to 0 by Clear.
	/// </summary>
	public static int mHelpAbleBoxNum = 0;
	/// <summary>
	/// Monster counterparts of the box counters. mMonsterNotifyNums is recomputed as self plus
	/// friend when SetMonNofity or IncMonNofity changes the sum, while AddMonsterNotify bumps the
	/// total alone.
	/// </summary>
	private static int mSelfMonNum = 0;
	public static int mFriendMonNum = 0;
	public static int mMonsterNotifyNums = 0;
	/// <summary>
	/// Readers treat any value above 0 as a pending feat reward. _OnChangeFeatReward writes only 0
	/// or 1, but SetEnableFeatGot can store any cast value.
	/// </summary>
	public static int mEnableFeatGot = 0;
	/// <summary>
	/// While a checked flag is true, the matching badge shows nothing whatever the count is. A
	/// count change clears the flag again, unless the related info window is open at that moment.
	/// </summary>
	private static bool isBoxNotifyChecked = false;
	public static bool isMonNotifyChecked = false;
	/// <summary>
	/// Only read here. Left false, a newbie sees the greyed box button and gets a message instead
	/// of the window.
	/// </summary>
	public static bool CanOpenBox = false;
	private static uint lastCheckedLevel = 0;
	/// <summary>
	/// Guards the one-time burst of box and monster list requests in UpdateBoxMonInfo. Clear resets
	/// it, so the next Update sends the requests again.
	/// </summary>
	private static bool mbIsBoxInfoReqed = false;
	public static bool CanOpenMonster
	{
		// Recomputed on every read by comparing the main role level with the SYSTEM_HUNT entry's
		// PlayerLevel. For example, level 12 against a required 15 gives false.
		get { return GameApp.GetMainRole().Level >= DBManager.GetDBFileMerge().GetSystemOpen((int)(SysType.SYSTEM_HUNT)).PlayerLevel; }
	}
    public static Dictionary<UInt64, EventBoxItem> DicNotifyBoxes
    {
        // Returns the shared dictionary itself, not a copy, so a caller's changes show up for
        // every instance.
        get { return dicNotifyBoxes; }
    }

    // Variables for AP info
    UILabel ApCostCurrentLbl;
	UILabel explorePointLbl;
    UILabel lblDreamlandCoin;
    UILabel lblExplorePointTips;
    /// <summary>
    /// Only the new layout looks up this label, so it stays null in the old layout.
    /// </summary>
    public UILabel LblDreamlandLevelName
    {
        get { return lblDreamlandLevelName; }
    }
    UILabel lblDreamlandLevelName;
    UILabel exploreEnergyLbl;
	/// <summary>
	/// The max label, the sliders and the energy and relive objects are found only in the old
	/// layout. In the new layout they stay null, and the setters skip them through their null
	/// checks.
	/// </summary>
	UILabel ApCostMaxLbl;
	UISlider ApCostSlider;
	GameObject ApCostObject;
	GameObject EnergyObject;
	UILabel EnergyCurrentLbl;
	UILabel EnergyMaxLbl;
	UISlider EnergySlider;
	GameObject ReliveObject;
	UILabel ReliveCurrentLbl;
	UILabel ReliveMaxLbl;
	UISlider ReliveSlider;

	UILabel GroupScoreLbl;

	UILabel MonsterInfoLbl;
	UILabel BoxInfoLbl;

	/// <summary>
	/// Found only in the old layout, where AddReference starts it fully transparent. FadePanel
	/// enables it and UpdateFade animates its alpha.
	/// </summary>
	UISprite MaskBG;
	GameObject goLevelUpTips;

	public GameObject BoxNotifyObj;
	public GameObject MonNotifyObj;
	/// <summary>
	/// The box and monster badge controls come from the public BoxNotifyObj and MonNotifyObj, and
	/// only in the old layout. The chat badge also exists only there, while the mail control is
	/// found in both layouts.
	/// </summary>
	NotifyLabelCtrl mBoxNotifyCtrl;
	NotifyLabelCtrl mMonNotifyCtrl;
	NotifyLabelCtrl mChatNotifyCtrl;
	MulNotifyLabelCtrl mMailCtl;

	public UILabel lblTempCurrentExp;
	public UILabel lblTempExpSeparater;
	public UILabel lblTempMaxExp;
	public UILabel lblTempCurrentGold;
	public UILabel lblCoolDown;
	public UILabel lblBoxInfo;

	public GameObject  goChatButton;
	public GameObject  goLastChatMsgInfo;
	public GameObject  hyperLinkUnderLinePrefab;
	public UIPanel     panelLastMsg;
	public UISprite    sprtLastMsgBackground;
	public UILabel     lblEtc;
	public GameObject  goChatConfirm;
	/// <summary>
	/// Seconds left to show the last chat message. Zero means hidden and nothing counting down.
	/// </summary>
	private float showLastMsgTimer = 0.0f;
	/// <summary>
	/// Set only at the end of Init. Update dereferences it on every tick, so Update must not run
	/// before Init.
	/// </summary>
	private MainRole role;
	/// <summary>
	/// currentProgress is the target AP fraction, and delayProgress is the value the slider shows.
	/// UpdateProgress moves delayProgress toward the target at progressRiseSpeed per second, so at
	/// 2 a full bar rises in 0.5 seconds.
	/// </summary>
	float currentProgress;
	float delayProgress;
	float progressRiseSpeed = 2f;
	GameObject mMaskObject;
	GameObject mPlayerInfoObject;
    /// <summary>
    /// Set by EnableResponse. In eForExplore mode, a false value makes most click handlers return
    /// without doing anything.
    /// </summary>
    bool mLastEnabled = true;

	PICFadeMode mFadeMode;
	float mFadeTimer;
	float mFadeDuration;
	/// <summary>
	/// Filled by FindAllLabel with every label under this object. UpdateFade sets their alpha
	/// opposite to the mask.
	/// </summary>
	List<UILabel> mLabelList = new List<UILabel>();
	GameObject mBackground_Full;
	GameObject mBackground_NoMenu;
	GameObject mBackground_OnlyGroup;
	GameObject mMenuObject;
	GameObject mBoxInfoObject;
	GameObject mMonInfoObject;
	GameObject mPackageObject;
	/// <summary>
	/// Starts as eNull. The forced SwitchPlayerInfoMode inside AddReference applies whatever Init
	/// stored here first.
	/// </summary>
	PlayerInfoMode mPanelMode = PlayerInfoMode.eNull;
    public bool isNewPlayerInfo = true;
    public GameObject standardButtonRoot;
    public PlayerinfoButton standardButtonTemplate;
    /// <summary>
    /// Three slots assigned in the inspector. Init hides them, and only eFull mode shows them.
    /// </summary>
    public PlayerinfoButton[] extraButtons = new PlayerinfoButton[3];
    public UISprite sprtStandardButtonBackground;
    public GameObject goApInfoArea;
    public GameObject goExplorePointInfoArea;
    public GameObject goMonsterTipsInfoArea;
    public GameObject goExploreEnergyInfoArea;
    public GameObject goDreamlandInfoArea;
    public GameObject goDreamlandCoinInfoArea;
    /// <summary>
    /// Seven clones of standardButtonTemplate, created in Init and filled per mode by
    /// SwitchPlayerInfoMode.
    /// </summary>
    PlayerinfoButton[] stdBtns;

    /// <summary>
    /// Link popup state: whether it is open, and the target user ID and name parsed by
    /// ConfirmLinkWin. A zero ID or empty name makes the popup buttons skip their request.
    /// </summary>
    private bool _IsChatConfirmOpen = false;
	private uint _targetID = 0;
	private string _targetName = string.Empty;

	public void Init( PlayerInfoMode panelMode = PlayerInfoMode.eFull )
	{
		// Stored before AddReference runs, because AddReference ends with a forced
		// SwitchPlayerInfoMode that reads this field.
		mPanelMode = panelMode;
		if ( isNewPlayerInfo )
		{
			// The template is deactivated before cloning, so it never shows as part of the row
			// itself.
			standardButtonTemplate.gameObject.SetActive( false );
			// Clones from an earlier Init are destroyed first, so calling Init again rebuilds the
			// row instead of stacking a second one on top.
			if ( stdBtns != null && stdBtns.Length > 0 )
			{
				for ( int i = 0; i < stdBtns.Length; i++ )
				{
					if ( stdBtns[i] )
					{
						NGUITools.Destroy( stdBtns[i].gameObject );
					}
				}
			}
			// Seven buttons are placed 88 units apart on x, starting at the template's position.
			// For example, the button at index 6 sits 6 × 88 = 528 units right of the template,
			// and its name is "StdButton06" from the "d2" format.
			stdBtns = new PlayerinfoButton[7];
			Vector3 btnPos = standardButtonTemplate.transform.localPosition;
			for ( int i = 0; i < stdBtns.Length; i++ )
			{
				stdBtns[i] = NGUITools.AddChild( standardButtonRoot, standardButtonTemplate.gameObject ).GetComponent<PlayerinfoButton>();
				stdBtns[i].transform.localPosition = btnPos;
				stdBtns[i].name = "StdButton" + i.ToString( "d2" );
				btnPos.x += 88f;
			}
			for ( int i = 0; i < extraButtons.Length; i++ )
			{
				if ( extraButtons[i] )
				{
					extraButtons[i].Hide();
				}
			}
		}

		// Order matters. AddReference finds the widgets and applies the mode, AddEventListener
		// hooks the found children, InitData fills values into the found labels, and
		// EnableResponse clears the input mask.
		AddReference();
		AddEventListener();
		InitData();
		EnableResponse( true );

		// The old layout disables the temporary exp and gold labels. SetLabelContent skips
		// disabled labels, so later updates leave them alone.
		if ( !isNewPlayerInfo )
		{
			lblTempCurrentExp.enabled = false;
			lblTempExpSeparater.enabled = false;
			lblTempMaxExp.enabled = false;
			lblTempCurrentGold.enabled = false;
			// The message background is transparent in eOnlyGroup and eClimbTower and opaque
			// otherwise. The message panel starts hidden until ShowLastWordChatMsg shows it.
			sprtLastMsgBackground.alpha = mPanelMode == PlayerInfoMode.eOnlyGroup || mPanelMode == PlayerInfoMode.eClimbTower ? 0f : 1f;
			panelLastMsg.alpha = 0f;
			lblEtc.enabled = false;
		}

		_SetLinkWinDisplay();
		// role is assigned only after InitData has run. That is why RefreshExplorePointTips,
		// reached through InitData, checks role for null and skips its first call.
		role = GameApp.GetMainRole();
		// Asks for new mail and the chip list, then computes the feat flag once. The UserID
		// argument is not read by _OnChangeFeatReward.
		role.LocalPlayerMail.RequestNew();
		GameApp.GetNetManager().ReqChipList( role.UserID );
		_OnChangeFeatReward( GameApp.GetMainRole().UserID );
	}

	public void FindAllLabel( Transform tsRoot )
	{
		// Walks the hierarchy depth first. It appends the labels on each node, then recurses into
		// every child through GetChild, which includes inactive children. A null root ends the
		// branch.
		if ( tsRoot == null ) return;
		UILabel[] Labels = tsRoot.GetComponents<UILabel>();
		for ( int i = 0; i < Labels.Length; i++ )
		{
			mLabelList.Add( Labels[i] );
		}
		for ( int iChild = 0; iChild < tsRoot.childCount; iChild ++ )
		{
			FindAllLabel( tsRoot.GetChild( iChild ) );
		}
	}

	void FadePanel( PICFadeMode fadeMode, float duration )
	{
		// Only arms the fade. UpdateFade advances mFadeTimer by Time.deltaTime on each Update pass
		// until it reaches mFadeDuration.
		mFadeTimer = 0f;
		mFadeDuration = duration;
		mFadeMode = fadeMode;
		MaskBG.enabled = true;
	}

	void SetLabelsAlpha( float alpha )
	{
		for ( int i=0;i<mLabelList.Count;i++ )
		{
			mLabelList[i].alpha = alpha;
		}
	}

	void UpdateFade()
	{
		// Fade-in raises the mask alpha as t / d while the labels fall as 1 − t / d. Fade-out does
		// the reverse. For example, with d = 1 and t = 0.25, fade-in gives mask 0.25 and labels
		// 0.75. After fade-out the mask is disabled, but after fade-in it stays enabled at its
		// last value.
		switch ( mFadeMode )
		{
		case PICFadeMode.eFadeIn:
			if ( mFadeTimer < mFadeDuration )
			{
				MaskBG.alpha = mFadeTimer/mFadeDuration;
				SetLabelsAlpha( 1f - MaskBG.alpha );
				mFadeTimer += Time.deltaTime;
			}
			else
			{
				mFadeMode = PICFadeMode.eNull;
			}
			break;
		case PICFadeMode.eFadeOut:
			if ( mFadeTimer < mFadeDuration )
			{
				MaskBG.alpha = 1f - mFadeTimer/mFadeDuration;
				SetLabelsAlpha( 1f - MaskBG.alpha );
				mFadeTimer += Time.deltaTime;
			}
			else
			{
				MaskBG.enabled = false;
				mFadeMode = PICFadeMode.eNull;
			}
			break;
		}
	}

	void InitData()
	{
		// InitData fills every label once from the main role. Update later repeats most of these
		// calls each tick.
		MainRole tMainRole = GameApp.GetMainRole();

		SetPlayerCoin( tMainRole.Gold.ToString( ) );
		SetPlayerDiamond( tMainRole.DiamondNum.ToString( ) );

		SetVipLevel( ( int )tMainRole.VIPLevel );
		SetPlayerName( tMainRole.PlayerName );
		SetPlayerHeadIcon( CardData.Instance().GetCaptainDBID() );
		SetPlayerLevel( tMainRole.Level );
        if (isNewPlayerInfo)
        {
            // Set initial AP value.
            SetApValue(tMainRole.AP, tMainRole.MaxAP);
            SetExplorePointValue(tMainRole.ExplorePoint, DBManager.GetDBExplore().ExplorePointMax);
            SetDreamlandCoinValue(DreamLandData.Instance().DreamlandInfo.m_DLCoin);
            // Refresh explore point tips.
            RefreshExplorePointTips();
            // Refresh dreamland level name.
            RefreshDreamlandLevelName();
        }
        else
        {
            // Set initial AP value.
            SetPlayerCurApCost(tMainRole.AP, false);
            // Passing immediately as true snaps the AP slider to its value at startup. Update
            // passes false, so later changes rise through UpdateProgress instead.
            SetPlayerMaxApCost(tMainRole.MaxAP, true);
        }
        // Set energy cost info.
        SetPlayerCurEnergyCost((int)tMainRole.CoolingTime);

		SetReliveInfo((int)TowerData.Instance().ReliveCount);
		// At level 0 the exp requirement comes from the level 1 row. Update logs and skips the exp
		// display instead.
		if ( tMainRole.Level == 0 )
		{
			SetPlayerExp( tMainRole.Exp, DBManager.GetDBPlayerBasic( ).GetDBDataByLevel( 1 ).needExp );
		}
		else
		{
			SetPlayerExp( tMainRole.Exp, DBManager.GetDBPlayerBasic( ).GetDBDataByLevel( tMainRole.Level ).needExp );
		}

		// The group label gets GetRankString's result through SetGroupScore.
		SetGroupScore( DBManager.GetDBRank().GetRankString(  ) );
	}

	void Update()
	{
		// Update only runs on even frames. Each pass still uses that frame's Time.deltaTime for
		// the fade and the message timer.
		if ( Time.frameCount % 2 != 0 ) return;
		if ( role.Level == 0 )
		{
			Debuger.Log( "Level is 0!!!!!" );
		}
		else
		{
			// A level above 100 is clamped on the role object itself, not only for display, before
			// the level's needExp row is looked up.
			if ( role.Level > 100 )
				role.Level = 100;

			SetPlayerExp( role.Exp, DBManager.GetDBPlayerBasic().GetDBDataByLevel( role.Level ).needExp );
		}
		SetPlayerName( role.PlayerName );
		SetPlayerHeadIcon( CardData.Instance().GetCaptainDBID() );
		SetPlayerLevel( role.Level );

        // The new layout shows AP as "current/max" text plus explore points and dreamland values.
        // The old layout drives the split current and max labels and the AP slider.
        if (isNewPlayerInfo)
        {
            // Set initial AP value.
            SetApValue(role.AP, role.MaxAP);
            SetExplorePointValue(role.ExplorePoint, DBManager.GetDBExplore().ExplorePointMax);
            SetDreamlandCoinValue(DreamLandData.Instance().DreamlandInfo.m_DLCoin);
            // Refresh explore point tips.
            RefreshExplorePointTips();
            // Refresh dreamland level name.
            RefreshDreamlandLevelName();
        }
        else
        {
            // Set initial AP value.
            SetPlayerCurApCost(role.AP, false);
            SetPlayerMaxApCost(role.MaxAP, false);
        }
        // Set energy cost info.
        SetPlayerCurEnergyCost((int)role.CoolingTime);

        SetReliveInfo((int)TowerData.Instance().ReliveCount);

		SetPlayerDiamond( role.DiamondNum.ToString( ) );
		SetPlayerCoin( role.Gold.ToString( ) );

		// UpdateProgress runs after the AP setters have set the target, so the slider value
		// written on the next tick includes this frame's step.
		UpdateProgress();

		// lblTempCurrentGold was disabled by Init in the old layout, so this write only takes
		// effect in the new layout.
		SetLabelContent( lblTempCurrentGold, role.Gold.ToString() );

		// Badge and notification work runs after the values are written. The fade and the
		// last-message timer come last.
		UpdateBoxMonInfo();
		UpdateNotify();
		UpdateFade();
		UpdateLastMsgShow();
	}
	
	void UpdateBoxMonInfo()
	{
		// BOX & MONSTER Notify
		SetCoolDown( lblCoolDown, CommonFunc.GetCoolDownTime( false ) );
		SetBoxInfo( lblBoxInfo, mBoxNotifyNums.ToString() );

		// The first call after startup or Clear empties the box dictionary and sends four list
		// requests. After that the guard stops repeats until Clear runs.
		if ( !mbIsBoxInfoReqed )
		{
			mbIsBoxInfoReqed = true;
			dicNotifyBoxes.Clear();
			GameApp.GetNetManager().SendReqGetHelperBoxList();
			GameApp.GetNetManager().SendReqGetFriendBoxList();
			GameApp.GetNetManager().SendReqMsgGetAllBoxCountdown();
			GameApp.GetNetManager().SendReqUserMonsterList();
		}
	}

	public void ForceUpdateBoxMonInfo(int updateMode = 0)
	{
		// Mode 0 refreshes boxes and monsters, mode 1 only boxes (clearing the dictionary first),
		// and mode 2 only monsters. Any other value sends nothing.
		if ( updateMode == 0 )
		{
			dicNotifyBoxes.Clear();
			GameApp.GetNetManager().SendReqGetHelperBoxList();
			GameApp.GetNetManager().SendReqGetFriendBoxList();
            GameApp.GetNetManager().SendReqMsgGetAllBoxCountdown();

			GameApp.GetNetManager().SendReqUserMonsterList();
		}
		else if ( updateMode == 1 )
		{
			dicNotifyBoxes.Clear();
			GameApp.GetNetManager().SendReqGetHelperBoxList();
			GameApp.GetNetManager().SendReqGetFriendBoxList();
            GameApp.GetNetManager().SendReqMsgGetAllBoxCountdown();
        }
		else if ( updateMode == 2 )
		{
			GameApp.GetNetManager().SendReqUserMonsterList();
		}
	}

	void UpdateNotify()
	{
		if ( mBoxNotifyCtrl != null )
		{
			// The box badge shows the total count until it is checked, and then 0.
			mBoxNotifyCtrl.SetNotify( isBoxNotifyChecked ? 0 : mBoxNotifyNums );
		}

		if ( mMonNotifyCtrl != null )
		{
			// The monster badge gets −1 when unchecked monster notifications exist or a feat
			// reward is available, and 0 otherwise. The count itself is not shown.
			if ( !isMonNotifyChecked && mMonsterNotifyNums > 0 )
			{
				mMonNotifyCtrl.SetNotify( -1 );
			}
			else if ( mEnableFeatGot > 0 )
			{
				mMonNotifyCtrl.SetNotify( -1 );
			}
			else
			{
				mMonNotifyCtrl.SetNotify( 0 );
			}
		}

		if ( null != mChatNotifyCtrl )
		{
			// The chat badge shows the chat window's unread secret message count. The window is
			// fetched again on each tick.
			ChatWnd chatWnd = GameApp.GetUIManager().GetWnd( "ChatWnd" ) as ChatWnd;
			mChatNotifyCtrl.SetNotify( chatWnd.UnreadSecretMsgCount );
		}

		if ( mMailCtl != null )
		{
			// The mail badge is refreshed from the unread list every tick, not only when the
			// unread count changes.
			mMailCtl.SetNotify( MenuNotifyEnum.Mail, GameApp.GetMainRole().LocalPlayerMail.GetUnReadList() );
		}
	}

	private void _OnMailUnReadChanged( int mailUnReadCount )
	{
		mMailCtl.SetNotify( MenuNotifyEnum.Mail, mailUnReadCount );
	}

	public static void SetBoxNofity( int boxNotifyNums, bool isSelf )
	{
		if ( isSelf )
		{
			mSelfBoxNum = boxNotifyNums;
		}
		else
		{
			mFriendBoxNum = boxNotifyNums;
		}

		// The total is recomputed and un-checked only when the sum changes. For example, self 2
		// and friend 3 make 5; setting friend to 1 gives 3, which differs, so the badge shows
		// again. Setting the same value keeps the checked state.
		if ( mBoxNotifyNums != mSelfBoxNum + mFriendBoxNum )
		{
			mBoxNotifyNums = mSelfBoxNum + mFriendBoxNum;
			isBoxNotifyChecked = false;
		}
	}

	public static void DecBoxNofity( bool isSelf )
	{
		if ( isSelf )
		{
			mSelfBoxNum--;
		}
		else
		{
			mFriendBoxNum--;
		}

		// A decrement updates the total but leaves the checked flag alone, so a falling count
		// never brings back a badge the player has dismissed.
		if ( mBoxNotifyNums != mSelfBoxNum + mFriendBoxNum )
		{
			mBoxNotifyNums = mSelfBoxNum + mFriendBoxNum;
		}
	}

	public static void AddBoxNotify(int boxNotifyNums = 1)
	{
		//use add , not box num + not notify num
		mBoxNotifyNums += boxNotifyNums;
	}

	public static void IncBoxNofity( bool isSelf )
	{
		if ( isSelf )
		{
			mSelfBoxNum++;
		}
		else
		{
			mFriendBoxNum++;
		}
		
		if ( mBoxNotifyNums != mSelfBoxNum + mFriendBoxNum )
		{
			mBoxNotifyNums = mSelfBoxNum + mFriendBoxNum;
			// A new box un-checks the badge, but if the box info window is open the player is
			// already looking at it, so it counts as checked right away.
			isBoxNotifyChecked = false;

			if ( BoxInfoWnd.Instance != null )
			{
				if ( BoxInfoWnd.Instance.IsOpen() )
				{
					isBoxNotifyChecked = true;
				}
			}
		}
	}

	public static void SetHelpAbleBoxNotify( int helpAbleBoxCount) 
	{
		mHelpAbleBoxNum = helpAbleBoxCount;
	}

	public static void DecHelpAbleBoxNotify()
	{
		mHelpAbleBoxNum -= 1;
	}

	public static void IncHelpAbleBoxNotify()
	{
		mHelpAbleBoxNum += 1;
	}

	public static void SetMonNofity( int monNotifyNums, bool isSelf )
	{
		if ( isSelf )
		{
			mSelfMonNum = monNotifyNums;
		}
		else
		{
			mFriendMonNum = monNotifyNums;
		}
		
		// Same rule as the box counters: a changed sum clears the checked flag, unless
		// MonstersInfoWnd is open.
		if ( mMonsterNotifyNums != mSelfMonNum + mFriendMonNum )
		{
			mMonsterNotifyNums = mSelfMonNum + mFriendMonNum;
			isMonNotifyChecked = false;

			if ( MonstersInfoWnd.Instance != null )
			{
				if ( MonstersInfoWnd.Instance.IsOpen() )
				{
					isMonNotifyChecked = true;
				}
			}
		}
	}

	public static void IncMonNofity( bool isSelf )
	{
		if ( isSelf )
		{
			mSelfMonNum ++;
		}
		else
		{
			mFriendMonNum ++;
		}
		
		if ( mMonsterNotifyNums != mSelfMonNum + mFriendMonNum )
		{
			mMonsterNotifyNums = mSelfMonNum + mFriendMonNum;
			isMonNotifyChecked = false;
			
			if ( MonstersInfoWnd.Instance != null )
			{
				if ( MonstersInfoWnd.Instance.IsOpen() )
				{
					isMonNotifyChecked = true;
				}
			}
		}
	}

	public static void AddMonsterNotify()
	{
		// Only the total is raised. If MonstersInfoWnd has no instance, the checked flag keeps its
		// previous value.
		mMonsterNotifyNums++;
		
		if ( MonstersInfoWnd.Instance != null )
		{
			if ( MonstersInfoWnd.Instance.IsOpen() )
			{
				isMonNotifyChecked = true;
			}
			else
			{
				isMonNotifyChecked = false;
			}
		}
	}

	public static void RemoveAllBoxNotify()
	{
		// The counts are kept. The badge stays hidden only until the next change to the total
		// clears this flag.
		isBoxNotifyChecked = true;
	}

	public static void RemoveAllMonNotify()
	{
		isMonNotifyChecked = true;
	}

	public static void SetEnableFeatGot( UInt32 num )
	{
		mEnableFeatGot = ( int )num;
	}
	
	public void AttachUICamera()
	{
		// Finds "Anchor-BottomLeft", gives its anchor the UI camera, and then disables the anchor
		// component so it stops updating.
		Transform trans = transform.Find( "Anchor-BottomLeft" );
		trans.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
		trans.GetComponent<UIAnchor>().enabled = false;
	}

	public static void ResetLevelUpInfo()
	{
		lastCheckedLevel = 0;
	}

	public void EnableResponse( bool bEnabled )
	{
		// In the old layout the mask object is shown while responses are off. Its click handler,
		// OnMaskClicked, does nothing. In both layouts mLastEnabled gates the handlers that check
		// it in eForExplore mode.
		if ( !isNewPlayerInfo )
		{
			mMaskObject.SetActive( !bEnabled );
		}
		mLastEnabled = bEnabled;
	}

	private void _SetWndActive( string winName )
	{
		// An already open window is only reactivated. A closed one is opened on the top UI layer.
		// An empty or null name does nothing.
		if ( !string.IsNullOrEmpty( winName ) )
		{
			if ( GameApp.GetUIManager().GetWnd( winName ).IsOpen() )
			{
				GameApp.GetUIManager().GetWnd( winName ).SetActive( true );
			}
			else
			{
				GameApp.GetUIManager().OpenWnd( winName, true, true, eUILayer.MaxLayer );
			}
		}
	}

	private void SetHUDWndAndPushMapWndActive( bool active )
	{
		// Only windows that are currently open are toggled, so closed windows are never
		// reactivated by this call.
		if ( GameApp.GetUIManager().GetWnd( "PushMapWnd" ).IsOpen() )
		{
			GameApp.GetUIManager().GetWnd( "PushMapWnd" ).SetActive( active );
		}
		if ( GameApp.GetUIManager().GetWnd( "HUDWnd" ).IsOpen() )
		{
			GameApp.GetUIManager().GetWnd( "HUDWnd" ).SetActive( active );
		}
	}

	private void TestCallback()
	{
		GameApp.GetScenesManager().ChangeScene( GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eExplore );
	}

	void AddEventListener()
	{
        // The new layout hooks only the "Anchor-Top" children it finds. Any missing path is
        // skipped, so an incomplete prefab still initialises.
        if (this.isNewPlayerInfo)
        {
            HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;

            Transform trans = transform.Find("Anchor-Top/APInfo");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnAPAreaClicked;
            }

            trans = transform.Find("Anchor-Top/ChatButton");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnChatClicked;
            }

            trans = transform.Find("Anchor-Top/MenuButton");
            if (trans != null)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnDianMenuBtnClicked;
            }

            trans = transform.Find("Anchor-Top/CharInfo");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnLvAreaClicked;
            }

            trans = transform.Find("Anchor-Top/CharInfo/VipLevelSprite");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnVipAreaClicked;
            }
            
            trans = transform.Find("Anchor-Top/GoldInfo");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnChargeClicked;
            }

            trans = transform.Find("Anchor-Top/ExplorePointInfo");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnBuyExplorePointClicked;
            }

            trans = transform.Find("Anchor-Top/ExploreEnergyInfo");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnEnergyAreaClicked;
            }
        }
        else
        {
            Transform trans = transform.Find("Anchor-BottomLeft/MenuBtn");
            if (trans != null)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnDianMenuBtnClicked;
            }

            trans = transform.Find("Anchor-BottomLeft/Group");
            if (trans != null)
            {
                // Group and Package use += while the others use =. These two add to any handler
                // already on the listener instead of replacing it.
                UIEventListener.Get(trans.gameObject).onClick += OnGroupBtnClicked;
            }

            trans = transform.Find("Anchor-BottomLeft/Package");
            if (trans != null)
            {
                UIEventListener.Get(trans.gameObject).onClick += OnPackageBtnClicked;
            }

            trans = transform.Find("Anchor-BottomLeft/MonInfo");

            if (trans != null)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnMonInfoBtnClicked;
                // While the hunt system is closed for a newbie, both sprites on the monster button
                // are swapped to their greyed names. Otherwise the normal names are restored, so
                // calling Init again updates the look.
                if (!CanOpenMonster && GameApp.Instance().NewBie)
                {
                    Transform spriteTrans = trans.Find("kuang01(9)");
                    if (spriteTrans != null)
                    {
                        spriteTrans.GetComponent<UISprite>().spriteName = "quseanniu";
                    }
                    spriteTrans = trans.Find("Sprite (ChaKanJiLu)");
                    if (spriteTrans != null)
                    {
                        spriteTrans.GetComponent<UISprite>().spriteName = "TaoFaGuaiWu2";
                    }
                }
                else
                {
                    Transform spriteTrans = trans.Find("kuang01(9)");
                    if (spriteTrans != null)
                    {
                        spriteTrans.GetComponent<UISprite>().spriteName = "kuang01(9)";
                    }
                    spriteTrans = trans.Find("Sprite (ChaKanJiLu)");
                    if (spriteTrans != null)
                    {
                        spriteTrans.GetComponent<UISprite>().spriteName = "ChaKanJiLu";
                    }
                }
            }

            Transform transFanKui = transform.Find("Anchor-BottomLeft/BoxInfo");
            if (transFanKui != null)
            {
                UIEventListener.Get(transFanKui.gameObject).onClick = OnBoxInfoBtnClicked;
                // The box button follows the same greyed or normal swap, keyed on CanOpenBox.
                if (!CanOpenBox && GameApp.Instance().NewBie)
                {
                    Transform spriteTrans = transFanKui.Find("kuang01(9)");
                    if (spriteTrans != null)
                    {
                        spriteTrans.GetComponent<UISprite>().spriteName = "quseanniu";
                    }
                    spriteTrans = transFanKui.Find("Sprite (kaiqibaoxiang)");
                    if (spriteTrans != null)
                    {
                        spriteTrans.GetComponent<UISprite>().spriteName = "BaoXiang2";
                    }
                }
                else
                {
                    Transform spriteTrans = transFanKui.Find("kuang01(9)");
                    if (spriteTrans != null)
                    {
                        spriteTrans.GetComponent<UISprite>().spriteName = "kuang01(9)";
                    }
                    spriteTrans = transFanKui.Find("Sprite (kaiqibaoxiang)");
                    if (spriteTrans != null)
                    {
                        spriteTrans.GetComponent<UISprite>().spriteName = "kaiqibaoxiang";
                    }
                }
            }

            trans = transform.Find("Anchor-BottomLeft/APCost");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnAPAreaClicked;
            }

            trans = transform.Find("Anchor-BottomLeft/EnergyCost");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnEnergyAreaClicked;
            }
            // The add-energy button is searched under the EnergyCost node found just above and
            // opens the same shop as the area itself.
            trans = trans.Find("AddEnergyBtn");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnEnergyAreaClicked;
            }

            trans = transform.Find("Anchor-BottomLeft/ReliveCost");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnReliveAreaClicked;
            }

            trans = transform.Find("Anchor-BottomLeft/LvlInfo");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnLvAreaClicked;
            }

            trans = transform.Find("Anchor-BottomLeft/ChatBtn");
            if (null != trans)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnChatClicked;
            }

            trans = transform.Find("Anchor-BottomLeft/Mask");
            // The old layout's mask is kept for EnableResponse, which shows it while responses are
            // disabled.
            mMaskObject = trans.gameObject;
            if (trans != null)
            {
                UIEventListener.Get(trans.gameObject).onClick = OnMaskClicked;
            }
        }
	}
	
	public void SwitchPlayerInfoMode( PlayerInfoMode panelMode, bool isForceRefresh = false )
	{
		// Switching a mode also reactivates the whole bar if it was hidden.
		if ( !gameObject.activeSelf )
		{
			gameObject.SetActive( true );
		}

		// Without isForceRefresh, asking for the current mode does nothing. AddReference forces
		// the switch so the first layout is always applied.
		if ( !isForceRefresh )
		{
			if ( mPanelMode == panelMode )
			{
				return;
			}
		}

        // Each mode fills the standard buttons with a label key, an icon, a click handler and an
        // optional badge updater, and shows or hides the info areas. The button background is
        // stretched on x to 960, 585 or 195 to fit the visible buttons.
        if (isNewPlayerInfo)
        {
            HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
            sprtStandardButtonBackground.enabled = true;
            switch (panelMode)
            {
                // Only eFull shows the three extra buttons and passes the badge updaters for the
                // group, draw and explore buttons. The other modes pass null for some of those.
                case PlayerInfoMode.eFull:
                    stdBtns[0].Show("DuiWuPeiZhi", "IconDuiWuPeiZhi", OnGroupBtnClicked, UpdateDuiWuNotify, 1f);
                    stdBtns[1].Show("YangChengDaoLu", "IconYangChengDaoLu", hudWnd.OnStrongBtnClicked, UpdateStrongNotify, 1f);
                    stdBtns[2].Show("HuoQuHuoBan", "IconHuoQuHuoBan", hudWnd.OnZhaoMuBtnClicked, UpdateChouKaNotify, 1f);
                    stdBtns[3].Show("DaoJuBeiBao", "IconDaoJuBeiBao", OnPackageBtnClicked, null, 1f);
                    stdBtns[4].Show("SheJiaoHaoYou", "IconSheJiaoHaoYou", hudWnd.OnSocialBtnClicked, UpdateSocialNotify, 1f);
                    stdBtns[5].Hide();
                    stdBtns[6].Hide();
                    extraButtons[0].Show("ChuangTianGuan", "IconChuangTianGuan", OnPushMapClicked, null, 1f);
                    extraButtons[1].Show("TiaoZhan", "IconTiaoZhan", hudWnd.OnMatchBtnClicked, UpdateChallengeNotify, 1f);
                    extraButtons[2].Show("TanSuo", "IconTanSuo", OnExploreBtnClicked, UpdateExploreNotify, 1f);
                    goApInfoArea.SetActive(true);
                    goExplorePointInfoArea.SetActive(false);
                    goExploreEnergyInfoArea.SetActive(false);
                    goMonsterTipsInfoArea.SetActive(false);
                    goDreamlandInfoArea.SetActive(false);
                    goDreamlandCoinInfoArea.SetActive(false);
                    Vector3 tempLocalScale = sprtStandardButtonBackground.transform.localScale;
                    tempLocalScale.x = 960f;
                    sprtStandardButtonBackground.transform.localScale = tempLocalScale;
                    break;
                case PlayerInfoMode.eNoMenu:
                    stdBtns[0].Show("DuiWuPeiZhi", "IconDuiWuPeiZhi", OnGroupBtnClicked, null, 1f);
                    stdBtns[1].Show("YangChengDaoLu", "IconYangChengDaoLu", hudWnd.OnStrongBtnClicked, UpdateStrongNotify, 1f);
                    stdBtns[2].Show("HuoQuHuoBan", "IconHuoQuHuoBan", hudWnd.OnZhaoMuBtnClicked, null, 1f);
                    stdBtns[3].Show("DaoJuBeiBao", "IconDaoJuBeiBao", OnPackageBtnClicked, null, 1f);
                    stdBtns[4].Show("SheJiaoHaoYou", "IconSheJiaoHaoYou", hudWnd.OnSocialBtnClicked, UpdateSocialNotify, 1f);
                    stdBtns[5].Hide();
                    stdBtns[6].Hide();
                    extraButtons[0].Hide();
                    extraButtons[1].Hide();
                    extraButtons[2].Hide();
                    goApInfoArea.SetActive(true);
                    goExplorePointInfoArea.SetActive(false);
                    goExploreEnergyInfoArea.SetActive(false);
                    goMonsterTipsInfoArea.SetActive(false);
                    goDreamlandInfoArea.SetActive(false);
                    goDreamlandCoinInfoArea.SetActive(false);
                    tempLocalScale = sprtStandardButtonBackground.transform.localScale;
                    tempLocalScale.x = 960f;
                    sprtStandardButtonBackground.transform.localScale = tempLocalScale;
                    break;
                case PlayerInfoMode.eOnlyGroup:
                    stdBtns[0].Show("DuiWuPeiZhi", "IconDuiWuPeiZhi", OnGroupBtnClicked, null, 1f);
                    stdBtns[1].Show("YangChengDaoLu", "IconYangChengDaoLu", hudWnd.OnStrongBtnClicked, UpdateStrongNotify, 1f);
                    stdBtns[2].Show("HuoQuHuoBan", "IconHuoQuHuoBan", hudWnd.OnZhaoMuBtnClicked, null, 1f);
                    stdBtns[3].Show("DaoJuBeiBao", "IconDaoJuBeiBao", OnPackageBtnClicked, null, 1f);
                    stdBtns[4].Show("SheJiaoHaoYou", "IconSheJiaoHaoYou", hudWnd.OnSocialBtnClicked, UpdateSocialNotify, 1f);
                    stdBtns[5].Hide();
                    stdBtns[6].Hide();
                    extraButtons[0].Hide();
                    extraButtons[1].Hide();
                    extraButtons[2].Hide();
                    goApInfoArea.SetActive(true);
                    goExplorePointInfoArea.SetActive(false);
                    goExploreEnergyInfoArea.SetActive(false);
                    goMonsterTipsInfoArea.SetActive(false);
                    goDreamlandInfoArea.SetActive(false);
                    goDreamlandCoinInfoArea.SetActive(false);
                    tempLocalScale = sprtStandardButtonBackground.transform.localScale;
                    tempLocalScale.x = 585f;
                    sprtStandardButtonBackground.transform.localScale = tempLocalScale;
                    break;
                case PlayerInfoMode.eClimbTower:
                    stdBtns[0].Show("HuanJingPaiHang", "IconHuanJingPaiHang", OnDreamlandRankClicked, UpdateDreamlandRankNotify, 1f);
                    stdBtns[1].Show("HuanJingShangDian", "IconHuanJingShangDian", OnDreamlandShopClicked, null, 1f);
                    // Hide other buttons.
                    stdBtns[2].Hide();
                    stdBtns[3].Hide();
                    stdBtns[4].Hide();
                    stdBtns[5].Hide();
                    stdBtns[6].Hide();
                    extraButtons[0].Hide();
                    extraButtons[1].Hide();
                    extraButtons[2].Hide();
                    goApInfoArea.SetActive(false);
                    goExplorePointInfoArea.SetActive(false);
                    goExploreEnergyInfoArea.SetActive(false);
                    goMonsterTipsInfoArea.SetActive(false);
                    goDreamlandInfoArea.SetActive(true);
                    goDreamlandCoinInfoArea.SetActive(true);
                    // Resize player info background.
                    tempLocalScale = sprtStandardButtonBackground.transform.localScale;
                    tempLocalScale.x = 195f;
                    sprtStandardButtonBackground.transform.localScale = tempLocalScale;
                    break;
                case PlayerInfoMode.eNoExtraBtn:
                    stdBtns[0].Show("DuiWuPeiZhi", "IconDuiWuPeiZhi", OnGroupBtnClicked, null, 1f);
                    stdBtns[1].Show("YangChengDaoLu", "IconYangChengDaoLu", hudWnd.OnStrongBtnClicked, UpdateStrongNotify, 1f);
                    stdBtns[2].Show("HuoQuHuoBan", "IconHuoQuHuoBan", hudWnd.OnZhaoMuBtnClicked, null, 1f);
                    // eNoExtraBtn inserts the exchange button at slot 3, which moves the package
                    // and social buttons to slots 4 and 5.
                    stdBtns[3].Show("KaPaiDuiHuan", "IconKaPaiDuiHuan", hudWnd.OnKaPaiDuiHuanClicked, UpdateExchangeNotify, 1f);
                    stdBtns[4].Show("DaoJuBeiBao", "IconDaoJuBeiBao", OnPackageBtnClicked, null, 1f);
                    stdBtns[5].Show("SheJiaoHaoYou", "IconSheJiaoHaoYou", hudWnd.OnSocialBtnClicked, UpdateSocialNotify, 1f);
                    stdBtns[6].Hide();
                    extraButtons[0].Hide();
                    extraButtons[1].Hide();
                    extraButtons[2].Hide();
                    goApInfoArea.SetActive(true);
                    goExplorePointInfoArea.SetActive(false);
                    goExploreEnergyInfoArea.SetActive(false);
                    goMonsterTipsInfoArea.SetActive(false);
                    goDreamlandInfoArea.SetActive(false);
                    goDreamlandCoinInfoArea.SetActive(false);
                    tempLocalScale = sprtStandardButtonBackground.transform.localScale;
                    tempLocalScale.x = 585f;
                    sprtStandardButtonBackground.transform.localScale = tempLocalScale;
                    break;
                // eForExplore hides every button and the background, and shows only the energy
                // area. It does not touch the explore point and monster tips areas, so they keep
                // their earlier state.
                case PlayerInfoMode.eForExplore:
                    stdBtns[0].Hide();
                    stdBtns[1].Hide();
                    stdBtns[2].Hide();
                    stdBtns[3].Hide();
                    stdBtns[4].Hide();
                    stdBtns[5].Hide();
                    stdBtns[6].Hide();
                    extraButtons[0].Hide();
                    extraButtons[1].Hide();
                    extraButtons[2].Hide();
                    goApInfoArea.SetActive(false);
                    goExploreEnergyInfoArea.SetActive(true);
                    goDreamlandInfoArea.SetActive(false);
                    goDreamlandCoinInfoArea.SetActive(false);
                    sprtStandardButtonBackground.enabled = false;
                    break;
            }
		}
		else
		{
            // The old layout toggles fixed objects per mode. eNoExtraBtn and eForExplore have no
            // case here, so they leave every object as it was.
            switch (panelMode)
            {
                case PlayerInfoMode.eFull:
                    goChatButton.SetActive(true);

                    mBackground_Full.SetActive(true);
                    mBackground_NoMenu.SetActive(false);
                    mBackground_OnlyGroup.SetActive(false);
                    mMenuObject.SetActive(true);
                    mMonInfoObject.SetActive(true);
                    mBoxInfoObject.SetActive(true);
                    EnergyObject.SetActive(false);
                    ApCostObject.SetActive(true);
                    ReliveObject.SetActive(false);
                    mPackageObject.SetActive(true);
                    mPlayerInfoObject.SetActive(true);
                    break;
                case PlayerInfoMode.eNoMenu:
                    goChatButton.SetActive(true);

                    mBackground_Full.SetActive(false);
                    mBackground_NoMenu.SetActive(true);
                    mBackground_OnlyGroup.SetActive(false);
                    mMenuObject.SetActive(false);
                    mMonInfoObject.SetActive(true);
                    mBoxInfoObject.SetActive(true);
                    EnergyObject.SetActive(false);
                    ApCostObject.SetActive(true);
                    ReliveObject.SetActive(false);
                    mPackageObject.SetActive(true);
                    mPlayerInfoObject.SetActive(false);
                    break;
                case PlayerInfoMode.eOnlyGroup:
                    goChatButton.SetActive(false);

                    mBackground_Full.SetActive(false);
                    mBackground_NoMenu.SetActive(false);
                    mBackground_OnlyGroup.SetActive(true);
                    mMenuObject.SetActive(false);
                    mMonInfoObject.SetActive(false);
                    mBoxInfoObject.SetActive(false);
                    EnergyObject.SetActive(true);
                    ApCostObject.SetActive(false);
                    ReliveObject.SetActive(false);
                    mPackageObject.SetActive(false);
                    mPlayerInfoObject.SetActive(false);
                    break;
                case PlayerInfoMode.eClimbTower:
                    goChatButton.SetActive(false);

                    mBackground_Full.SetActive(false);
                    mBackground_NoMenu.SetActive(false);
                    mBackground_OnlyGroup.SetActive(true);
                    mMenuObject.SetActive(false);
                    mMonInfoObject.SetActive(false);
                    mBoxInfoObject.SetActive(false);
                    EnergyObject.SetActive(false);
                    ApCostObject.SetActive(false);
                    ReliveObject.SetActive(true);
                    mPackageObject.SetActive(false);
                    mPlayerInfoObject.SetActive(false);
                    break;
            }
			
			// mPanelMode still holds the previous mode here, because the new mode is stored only
			// at the end of the method.
			sprtLastMsgBackground.alpha = mPanelMode == PlayerInfoMode.eOnlyGroup || mPanelMode == PlayerInfoMode.eClimbTower ? 0f : 1f;
			panelLastMsg.alpha = 0f;
			lblEtc.enabled = false;
		}

		// Switching re-arms the delayed message so the next Update shows the last chat message in
		// the new layout.
		isHavaMsgDelayed = true;
		mPanelMode = panelMode;
	}

	void AddReference()
	{
        // Each reference is looked up only while it is still null, so AddReference can run again
        // and keep what it found. The old layout's backgrounds and menu objects are looked up
        // again on every call.
        if (this.isNewPlayerInfo)
        {
            if (null == PlayerNameLbl)
            {
                PlayerNameLbl = transform.Find("Anchor-Top/CharInfo/NameLabel").GetComponent<UILabel>();
            }
            if (!PlayerHeadImgIcon)
            {
                PlayerHeadImgIcon = transform.Find("Anchor-Top/CharInfo/HeadIcon").GetComponent<UISprite>();
            }
            if (null == LevelLbl)
            {
                LevelLbl = transform.Find("Anchor-Top/CharInfo/LevelLabel").GetComponent<UILabel>();
            }
            if (null == vipLevelSprite)
            {
                vipLevelSprite = transform.Find("Anchor-Top/CharInfo/VipLevelSprite").GetComponent<UISprite>();
            }
            if (null == ApCostCurrentLbl)
            {
                ApCostCurrentLbl = transform.Find("Anchor-Top/APInfo/ApLabel").GetComponent<UILabel>();
            }
            if (null == explorePointLbl)
            {
                explorePointLbl = transform.Find("Anchor-Top/ExplorePointInfo/EpLabel").GetComponent<UILabel>();
            }
            if (null == lblDreamlandCoin)
            {
                lblDreamlandCoin = transform.Find("Anchor-Top/DLCoinInfo/DLCoinLabel").GetComponent<UILabel>();
            }
            if (null == lblExplorePointTips)
            {
                lblExplorePointTips = transform.Find("Anchor-Top/ExplorePointInfo/Tips").GetComponent<UILabel>();
            }
            if (null == lblDreamlandLevelName)
            {
                lblDreamlandLevelName = transform.Find("Anchor-Top/DreamlandLevelInfo/Content").GetComponent<UILabel>();
            }
            if (null == exploreEnergyLbl)
            {
                exploreEnergyLbl = transform.Find("Anchor-Top/ExploreEnergyInfo/EnergyLabel").GetComponent<UILabel>();
            }
            if (null == CoinLbl)
            {
                CoinLbl = transform.Find("Anchor-Top/JinBiInfo/ContentLabel").GetComponent<UILabel>();
            }
            if (null == DiamondLbl)
            {
                DiamondLbl = transform.Find("Anchor-Top/GoldInfo/ContentLabel").GetComponent<UILabel>();
            }
            if (null == GroupScoreLbl)
            {
                GroupScoreLbl = transform.Find("Anchor-Top/GroupScore/ContentLabel").GetComponent<UILabel>();
            }
            if (mMailCtl == null )
            {
                mMailCtl = transform.Find("Anchor-Top/MenuButton/NotifyLabel").GetComponent<MulNotifyLabelCtrl>();
            }
        }
        else
        {
            if (null == CoinLbl)
            {
                CoinLbl = transform.Find("Anchor-BottomLeft/PlayerInfo/coinlbl").GetComponent<UILabel>();
            }
            if (null == PlayerNameLbl)
            {
                PlayerNameLbl = transform.Find("Anchor-BottomLeft/PlayerInfo/namelbl").GetComponent<UILabel>();
            }
            if (null == DiamondLbl)
            {
                DiamondLbl = transform.Find("Anchor-BottomLeft/PlayerInfo/diamondlbl").GetComponent<UILabel>();
            }
            if (null == LevelLbl)
            {
                LevelLbl = transform.Find("Anchor-BottomLeft/LvlInfo/LvlLbl").GetComponent<UILabel>();
            }
            if (null == vipLevelSprite)
            {
                vipLevelSprite = transform.Find("Anchor-BottomLeft/PlayerInfo/spriteVipLevel").GetComponent<UISprite>();
            }
            if (null == ExpSlider)
            {
                ExpSlider = transform.Find("Anchor-BottomLeft/LvlInfo/LvlProgressBar").GetComponent<UISlider>();
            }

            if (ApCostObject == null)
            {
                ApCostObject = transform.Find("Anchor-BottomLeft/APCost").gameObject;
            }

            if (mPackageObject == null)
            {
                mPackageObject = transform.Find("Anchor-BottomLeft/Package").gameObject;
            }

            if (null == ApCostCurrentLbl)
            {
                ApCostCurrentLbl = transform.Find("Anchor-BottomLeft/APCost/CostLbl").GetComponent<UILabel>();
            }
            if (null == ApCostMaxLbl)
            {
                ApCostMaxLbl = transform.Find("Anchor-BottomLeft/APCost/LimitLbl").GetComponent<UILabel>();
            }
            if (null == ApCostSlider)
            {
                ApCostSlider = transform.Find("Anchor-BottomLeft/APCost/LvlProgressBar").GetComponent<UISlider>();
            }

            if (EnergyObject == null)
            {
                EnergyObject = transform.Find("Anchor-BottomLeft/EnergyCost").gameObject;
            }
            if (null == EnergyCurrentLbl)
            {
                EnergyCurrentLbl = transform.Find("Anchor-BottomLeft/EnergyCost/CostLbl").GetComponent<UILabel>();
            }
            if (null == EnergyMaxLbl)
            {
                EnergyMaxLbl = transform.Find("Anchor-BottomLeft/EnergyCost/LimitLbl").GetComponent<UILabel>();
            }
            if (null == EnergySlider)
            {
                EnergySlider = transform.Find("Anchor-BottomLeft/EnergyCost/LvlProgressBar").GetComponent<UISlider>();
            }

            if (null == ReliveObject)
            {
                ReliveObject = transform.Find("Anchor-BottomLeft/ReliveCost").gameObject;
            }
            if (null == ReliveCurrentLbl)
            {
                ReliveCurrentLbl = transform.Find("Anchor-BottomLeft/ReliveCost/CostLbl").GetComponent<UILabel>();
            }
            if (null == ReliveMaxLbl)
            {
                ReliveMaxLbl = transform.Find("Anchor-BottomLeft/ReliveCost/LimitLbl").GetComponent<UILabel>();
            }
            if (null == ReliveSlider)
            {
                ReliveSlider = transform.Find("Anchor-BottomLeft/ReliveCost/LvlProgressBar").GetComponent<UISlider>();
            }

            if (null == GroupScoreLbl)
            {
                GroupScoreLbl = transform.Find("Anchor-BottomLeft/Group/InfoLbl").GetComponent<UILabel>();
            }
            if (null == MonsterInfoLbl)
            {
                MonsterInfoLbl = transform.Find("Anchor-BottomLeft/MonInfo/InfoLbl").GetComponent<UILabel>();
            }
            if (null == BoxInfoLbl)
            {
                BoxInfoLbl = transform.Find("Anchor-BottomLeft/BoxInfo/InfoLbl").GetComponent<UILabel>();
            }
            if (null == goLevelUpTips)
            {
                goLevelUpTips = transform.Find("Anchor-BottomLeft/LvlInfo/LevelUpTips").gameObject;
                // The level-up tips object is hidden only the first time it is found.
                NGUITools.SetActive(goLevelUpTips, false);
            }
            if (null == mPlayerInfoObject)
            {
                mPlayerInfoObject = transform.Find("Anchor-BottomLeft/PlayerInfo").gameObject;
            }
            GameObject goMask = null;
            goMask = transform.Find("Anchor-BottomLeft/MaskBG").gameObject;
            if (goMask != null)
            {
                MaskBG = goMask.GetComponent<UISprite>();
                MaskBG.alpha = 0f;
            }

            mBackground_Full = transform.Find("Anchor-BottomLeft/Background_Full").gameObject;
            mBackground_NoMenu = transform.Find("Anchor-BottomLeft/Background_NoMenu").gameObject;
            mBackground_OnlyGroup = transform.Find("Anchor-BottomLeft/Background_OnlyGroup").gameObject;
            mMenuObject = transform.Find("Anchor-BottomLeft/MenuBtn").gameObject;
            mBoxInfoObject = transform.Find("Anchor-BottomLeft/BoxInfo").gameObject;
            mMonInfoObject = transform.Find("Anchor-BottomLeft/MonInfo").gameObject;

            if (BoxNotifyObj != null)
            {
                mBoxNotifyCtrl = BoxNotifyObj.GetComponent<NotifyLabelCtrl>();
            }
            if (MonNotifyObj != null)
            {
                mMonNotifyCtrl = MonNotifyObj.GetComponent<NotifyLabelCtrl>();
            }
            
            Transform trans = transform.Find("Anchor-BottomLeft/ChatBtn/NotifyLabel");
            if (null != trans)
            {
                mChatNotifyCtrl = trans.GetComponent<NotifyLabelCtrl>();
            }
            if (mMailCtl == null)
            {
                mMailCtl = transform.Find("Anchor-BottomLeft/MenuBtn/NotifyLabel").GetComponent<MulNotifyLabelCtrl>();
            }
        }
		// Labels are collected after all lookups, and the forced mode switch comes last, because
		// it uses the objects found above.
		FindAllLabel( transform );

		SwitchPlayerInfoMode( mPanelMode, true );

	}
    
	void OnDianMenuBtnClicked( GameObject go )
	{
        // This guard, repeated in several handlers, blocks the button while the explore bar has
        // responses disabled.
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }

		// The HUD and PushMap windows are hidden first. The first of HUDWnd, PushMapWnd and
		// ExploreWnd found open decides which name goes with the MenuWnd open call. If none is
		// open, MenuWnd is not opened.
		SetHUDWndAndPushMapWndActive( false );
		if ( GameApp.GetUIManager().GetWnd( "HUDWnd" ).IsOpen() )
		{
			GameApp.GetUIManager().GetWnd( "HUDWnd" ).SetActive( false );
			if ( GameApp.GetUIManager().GetWnd( "MenuWnd" ).IsOpen() )
			{
				GameApp.GetUIManager().GetWnd( "MenuWnd" ).SetActive( true );

			}
			else
			{
				GameApp.GetUIManager().OpenWnd( "MenuWnd", "HUDWnd", true, true, eUILayer.MaxLayer );
			}
		}
		else if ( GameApp.GetUIManager().GetWnd( "PushMapWnd" ).IsOpen() )
		{
			GameApp.GetUIManager().GetWnd( "PushMapWnd" ).SetActive( false );
			if ( GameApp.GetUIManager().GetWnd( "MenuWnd" ).IsOpen() )
			{
				GameApp.GetUIManager().GetWnd( "MenuWnd" ).SetActive( true );
			}
			else
			{
				GameApp.GetUIManager().OpenWnd( "MenuWnd", "PushMapWnd", true, true, eUILayer.MaxLayer );
			}
		}
		else if ( GameApp.GetUIManager().GetWnd( "ExploreWnd" ).IsOpen() )
		{
			GameApp.GetUIManager().GetWnd( "ExploreWnd" ).SetActive( false );
			if ( GameApp.GetUIManager().GetWnd( "MenuWnd" ).IsOpen() )
			{
				GameApp.GetUIManager().GetWnd( "MenuWnd" ).SetActive( true );
			}
			else
			{
				GameApp.GetUIManager().OpenWnd( "MenuWnd", "ExploreWnd", true, true, eUILayer.MaxLayer );
			}
		}
	}
	void OnGroupBtnClicked( GameObject go )
	{
        // An open LevelWnd is closed and its name stored in BaseWnd.sLastOpenWndName before
        // ZuDuiWnd opens. ZuDuiWnd opens and the HUD windows hide only when ZuDuiWnd was closed.
        if (GameApp.GetUIManager().GetWnd("LevelWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("LevelWnd");
            BaseWnd.sLastOpenWndName = "LevelWnd";
        }
		if ( GameApp.GetUIManager().GetWnd( "ZuDuiWnd" ).IsClose() )
		{
			GameApp.GetUIManager().OpenWnd( "ZuDuiWnd", true, true, eUILayer.MaxLayer );
            if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
            {
                GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(false);
            }
            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
            {
                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
            }
		}
	}

	void OnPackageBtnClicked( GameObject go )
	{
		if ( !GameApp.GetUIManager().GetWnd( "PackageWnd" ).IsOpen() )
		{
			// The three sortText fields are reset to 0 before PackageWnd opens. The HUD and
			// PushMap windows are hidden even when the package window was already open.
			sortText.CurrentRace = 0;
			sortText.CurrentRank = 0;
			sortText.CurrentOther = 0;
			GameApp.GetUIManager().OpenWnd( "PackageWnd", true, true, eUILayer.MaxLayer );
		}

		if ( GameApp.GetUIManager().GetWnd( "PushMapWnd" ).IsOpen() )
		{
			GameApp.GetUIManager().GetWnd( "PushMapWnd" ).SetActive( false );
		}

		if ( GameApp.GetUIManager().GetWnd( "HUDWnd" ).IsOpen() )
		{
			GameApp.GetUIManager().GetWnd( "HUDWnd" ).SetActive( false );
		}
	}
	void OnExploreBtnClicked( GameObject go )
	{
		//新需求 activity 按钮将弹出 athleticswnd
		HUDWnd hudWnd = GameApp.GetUIManager().GetWnd( "HUDWnd" ) as HUDWnd;

		// The flag is set before OpenExplore so the athletics window can see that the request came
		// from the HUD.
		MiscData.Instance().IsEnterExploreFromHud = true;
		AthleticsWnd athleticsWnd = GameApp.GetUIManager().GetWnd("AthleticsWnd") as AthleticsWnd;
		athleticsWnd.OpenExplore(go); 
	}
	public void OnMonInfoBtnClicked( GameObject go )
	{
		// A newbie below the hunt level gets a message keyed by the system-open entry's LocalID
		// and nothing opens.
		if ( GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen( ( int )( SysType.SYSTEM_HUNT ) ).PlayerLevel )
		{
			GameApp.GetUIManager().PopNotifyMessageWnd( DBManager.GetDBFileMerge().GetSystemOpen( ( int )( SysType.SYSTEM_HUNT ) ).LocalID.ToString(), true );
			return;
		}

		SetHUDWndAndPushMapWndActive( false );
		GameApp.GetUIManager().OpenWnd( "MonstersInfoWnd", true, true, eUILayer.MaxLayer );
		MonstersInfoWnd.Instance.SwitchTab( MonstersInfoWnd.MonstersInfoWndStatus.eMIWS_MONSTERS_INFO );
		bool isOpenExploreWnd = false;
		ExploreWnd exploreWnd=GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
		// If ExploreWnd is open, its root is hidden and both UIBoxMonInfo markers are set, so the
		// monster window knows it came from explore.
		if ( exploreWnd !=null&&exploreWnd.IsOpen() )
		{
			isOpenExploreWnd = true;
			exploreWnd.WndRootGameobject.SetActive( false );
			UIBoxMonInfo.sOpenFromPlayerInfoControl = true;
		}
		else
		{
			isOpenExploreWnd = false;
		}
		if ( isOpenExploreWnd )
		{
			UIBoxMonInfo.MarkOpenFromExplore();
		}
		// Opening the monster window marks the monster notification as seen.
		RemoveAllMonNotify();
	}

	void OnFeatRewardClicked( GameObject go )
	{
		// The feat reward and feat shop handlers use the same newbie level gate, each with its own
		// system type, and show that entry's LocalID as the message.
		if ( GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen( ( int )( SysType.SYSTEM_PERFORMANCE_REVIEW ) ).PlayerLevel )
		{
			GameApp.GetUIManager().PopNotifyMessageWnd( DBManager.GetDBFileMerge().GetSystemOpen( ( int )( SysType.SYSTEM_PERFORMANCE_REVIEW ) ).LocalID.ToString(), true );
			return;
		}
		GameApp.GetUIManager().OpenWnd( "MonstersInfoWnd", true, true, eUILayer.MaxLayer );
		MonstersInfoWnd.Instance.SwitchTab( MonstersInfoWnd.MonstersInfoWndStatus.eMIWS_EXPLOIT_INFO );
	}

	void OnFeatShopClicked( GameObject go )
	{
		if ( GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen( ( int )( SysType.SYSTEM_PERFORMANCE_SHOP ) ).PlayerLevel )
		{
			GameApp.GetUIManager().PopNotifyMessageWnd( DBManager.GetDBFileMerge().GetSystemOpen( ( int )( SysType.SYSTEM_PERFORMANCE_SHOP ) ).LocalID.ToString(), true );
			return;
		}
		GameApp.GetUIManager().OpenWnd( "FeatShopWnd", true, true, eUILayer.MaxLayer );
	}

    void OnDreamlandRankClicked(GameObject go)
    {
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }
        Debuger.Log("Dreamland rank button clicked!");
        // Shows the waiting indicator before requesting the rank list with the argument 4u.
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqUserIndicatorRankMsg(4u);
    }

    void OnDreamlandShopClicked(GameObject go)
    {
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }
        ShenQiShopWnd shopWnd = GameApp.GetUIManager().GetWnd("ShenQiShopWnd") as ShenQiShopWnd;
        shopWnd.OpenHuanJingShop();
    }

	void OnBoxInfoBtnClicked( GameObject go )
	{
		if ( !CanOpenBox && GameApp.Instance().NewBie )
		{
			GameApp.GetUIManager().PopNotifyMessageWnd( "245", true );
			return;
		}
		// NewBoxMonUI chooses between the separate box window and the combined window opened on
		// its box tab. The HUD windows are hidden either way.
		if (GameApp.Instance().NewBoxMonUI)
		{
			GameApp.GetUIManager().OpenWnd( "BoxInfoWnd", true, true, eUILayer.MaxLayer );
		}
		else
		{
			GameApp.GetUIManager().OpenWnd( "BoxMonInfoWnd", true, true, eUILayer.MaxLayer );
			UIBoxMonInfo.Instance.SetTab( BoxMonInfoTab.eBox );
		}
		SetHUDWndAndPushMapWndActive( false );
	}

	void OnAPAreaClicked( GameObject go )
	{
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }
		GameApp.GetUIManager().OpenWnd( "APRegainWnd", true, true, eUILayer.MaxLayer );
	}

	public void OnEnergyAreaClicked( GameObject go )
	{
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }
		// Opens the shop with four energy bundles of 1, 3, 9 and 30. Each is priced from today's
		// purchase count, for example slot 2 costs GetEnergyPrice(count, 9) for 9 units.
		// Confirming the purchase calls OnBuyEnergyConfirm.
		GameApp.GetUIManager().OpenWnd( "ShopWnd", true, true, eUILayer.MaxLayer );
		ShopWnd.Instance.SetShopType("10182");

		int buyEnergyNumToday = (int)GameApp.GetMainRole().buyEnergyNumToday;

        ShopWnd.Instance.SetConsumeData(0, DBManager.GetDBFileMerge().GetEnergyPrice(buyEnergyNumToday, 1), 1, 1);
        ShopWnd.Instance.SetConsumeData(1, DBManager.GetDBFileMerge().GetEnergyPrice(buyEnergyNumToday, 3), 3, 1);
        ShopWnd.Instance.SetConsumeData(2, DBManager.GetDBFileMerge().GetEnergyPrice(buyEnergyNumToday, 9), 9, 1);
        ShopWnd.Instance.SetConsumeData(3, DBManager.GetDBFileMerge().GetEnergyPrice(buyEnergyNumToday, 30), 30, 1);

        ShopWnd.Instance.OnPayConfirm = OnBuyEnergyConfirm;
    }

    void OnReliveAreaClicked(GameObject go)
    {
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }
        // Acts only while ExploreWnd is open. A ReliveCount above 1 shows message "222" instead of
        // the buy panel.
        if (ExploreWnd.Instance != null)
        {
            if (ExploreWnd.Instance.IsOpen())
            {
                if (TowerData.Instance().ReliveCount > 1)
                {
                    GameApp.GetUIManager().PopNotifyMessageWnd("222", true);
                    return;
                }
                ExploreWnd.Instance.OpenBuyReliveWndComponent();
            }
        }
    }

    void OnBuyEnergyConfirm(int prize, int num)
    {
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }
		WaitingWnd wnd = GameApp.GetUIManager().GetWnd( "WaitingWnd" ) as WaitingWnd;
		// The waiting window is opened with bSpecial only if it is closed. The price and count are
		// then sent to the server, and the shop closes.
		if ( wnd.IsClose() )
		{
			wnd.bSpecial = true;
			GameApp.GetUIManager().OpenWnd( "WaitingWnd", true, true, eUILayer.MaxLayer );
		}

		GameApp.GetNetManager().SendReqReduceMonsterCoolingTime( prize, num );
		ShopWnd.Instance.CloseWnd();
	}

	void OnLvAreaClicked( GameObject go )
	{
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }
		GameApp.GetUIManager().OpenWnd( "CharInfoWnd", true, true, eUILayer.MaxLayer );

		// lastWndName records which window was hidden, ExploreWnd before PushMapWnd, so the
		// character info window receives it. It stays empty when neither is open.
		string lastWndName = string.Empty;
		if ( GameApp.GetUIManager().GetWnd( "ExploreWnd" ).IsOpen() )
		{
			lastWndName = "ExploreWnd";
			GameApp.GetUIManager().GetWnd( "ExploreWnd" ).SetActive( false );
		}
		else if ( GameApp.GetUIManager().GetWnd( "PushMapWnd" ).IsOpen() )
		{
			lastWndName = "PushMapWnd";
			SetHUDWndAndPushMapWndActive( false );
		}

		UICharInfo.Instance.Init( true, GameApp.GetMainRole().UserID, GameApp.GetMainRole().PlayerName, 
			( uint )CardData.Instance().GetCaptainDBID(), lastWndName, false );
	}

	void OnVipAreaClicked( GameObject go )
	{
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }
		HUDWnd hudWnd = GameApp.GetUIManager().GetWnd( "HUDWnd" ) as HUDWnd;

		// The VIP window opens only while HUDWnd is open. It then records HUDWnd as the last open
		// window.
		if ( hudWnd.IsOpen() )
		{
			GameApp.GetUIManager().OpenWnd( "VIPWnd", "HUDWnd", true, true, eUILayer.MaxLayer );
			SetHUDWndAndPushMapWndActive( false );
			BaseWnd.sLastOpenWndName = "HUDWnd";
		}
	}

	void OnPushMapClicked( GameObject go )
	{
		LoginScene loginScene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
		// Works only when the current login scene casts to LoginScene and ZhandouWnd is closed.
		// FocusID and HudGetBoxMap are zeroed before the sub-scene loads.
		if ( null != loginScene && !GameApp.GetUIManager().GetWnd( "ZhandouWnd" ).IsOpen() )
		{
			ZhandouWnd wnd = GameApp.GetUIManager().GetWnd( "ZhandouWnd" ) as ZhandouWnd;
			wnd.FocusID = 0;
			wnd.HudGetBoxMap = 0;
			loginScene.GoSubScene( "LoginScene", PreviousSceneEnum.eLogin3D );
		}
	}

	void OnChargeClicked( GameObject go )
	{
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
	}

	public void OnBuyExplorePointClicked( GameObject go )
	{
        if (mPanelMode == PlayerInfoMode.eForExplore && !mLastEnabled)
        {
            return;
        }
        // Purchases already made equal the VIP row's TSBuy minus the count still left. For
        // example, TSBuy 5 with 3 left gives 2, and the price of index 2 fills {0} of tip "338",
        // followed by the amount, ExploreAddTime / 60 and the remaining count.
        int buyCount = DBManager.GetDBVIP().GetVIPDataByID((int)GameApp.GetMainRole().VIPLevel).TSBuy - (int)MiscData.Instance().RemainBuyExplorePointCount;
        int price = DBManager.GetDBExplore().GetBuyExplorePointPrice(buyCount);
        string tips = string.Format(GameApp.GetLocalization().GetText("TipsLocal", "338"),
            price, DBManager.GetDBExplore().BuyExplorePointNum, DBManager.GetDBExplore().ExploreAddTime / 60,
            MiscData.Instance().RemainBuyExplorePointCount);

        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(buyExplorePointConfirm, null, tips, string.Empty, "1", "2");
    }

    void buyExplorePointConfirm()
    {
        // Shows the waiting indicator before the purchase request goes out.
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqBuyExporePoint();
    }

	private void _OpenRechargeWnd( IOSRechargeWnd.RechargeType type )
	{
		// An open recharge window is only reactivated, so SetType applies only when the window is
		// newly opened.
		if ( GameApp.GetUIManager().GetWnd( "IOSRechargeWnd" ).IsOpen() )
		{
			GameApp.GetUIManager().GetWnd( "IOSRechargeWnd" ).SetActive( true );
		}
		else
		{
			GameApp.GetUIManager().OpenWnd( "IOSRechargeWnd", true, true, eUILayer.MaxLayer );
			IOSRechargeWnd rechargeWnd = GameApp.GetUIManager().GetWnd( "IOSRechargeWnd" ) as IOSRechargeWnd;
			rechargeWnd.SetType( type );
		}
	}
	
	void OnMaskClicked( GameObject go )
	{
	}

	void OnChatClicked( GameObject go )
	{
		ChatWnd wnd = GameApp.GetUIManager().GetWnd( "ChatWnd" ) as ChatWnd;
		// With unread secret messages, the sender becomes the target before the window opens.
		// Otherwise the window opens and is then switched to the world channel.
		if ( wnd.UnreadSecretMsgCount > 0 )
		{
			ChatWnd.TargetName = wnd.UnreadSecretMsgFrom;
			GameApp.GetUIManager().OpenWnd( "ChatWnd", true, false, eUILayer.MaxLayer );
		}
		else
		{
			GameApp.GetUIManager().OpenWnd( "ChatWnd", true, false, eUILayer.MaxLayer );
			wnd.SetChannel( ChatChannel.WORLD );
		}

		// The chat button and message preview are hidden only if the chat window really ended up
		// open.
		if ( GameApp.GetUIManager().GetWnd( "ChatWnd" ).IsOpen() )
		{
			ShowChatBtn( false );
		}
	}

	public void ShowChatBtn( bool show )
	{
		// eOnlyGroup and eClimbTower never show the chat button, so they ignore this call.
		if ( mPanelMode == PlayerInfoMode.eOnlyGroup || mPanelMode == PlayerInfoMode.eClimbTower )
		{
			return;
		}

		if ( goChatButton != null )
		{
			goChatButton.SetActive( show );
		}

		if ( panelLastMsg != null )
		{
			panelLastMsg.gameObject.SetActive( show );
		}
	}

	//宝箱Notify区域需要
	public Transform GetBoxInfoLabelTrans()
	{
		// BoxInfoLbl is looked up only in the old layout.
		return BoxInfoLbl.transform;
	}

	void OpenWatingWnd()
	{
		// Marks the waiting window with bSpecial and opens it only when it is not already open.
		if ( !GameApp.GetUIManager().GetWnd( "WaitingWnd" ).IsOpen() )
		{
			WaitingWnd wnd = GameApp.GetUIManager().GetWnd( "WaitingWnd" ) as WaitingWnd;
			wnd.bSpecial = true;
			GameApp.GetUIManager().OpenWnd( "WaitingWnd", true, true, eUILayer.MaxLayer );
		}
	}
	
	/// <summary>
	/// 队伍升级Box
	/// </summary>
	/// <param name="level"></param>
	/// <param name="cost"></param>
	/// <param name="friendnum"></param>
	/// <param name="cardnum"></param>
	/// <param name="prevLvl"></param>
	/// <param name="prevCost"></param>
	/// <param name="PrevFriendNum"></param>
	/// <param name="prevCardnum"></param>
	public void OnLevelUp( int level, int cost, int friendnum, int cardnum, int prevLvl, int prevCost, int PrevFriendNum, int prevCardnum )
	{
		// Opens the level-up window first, then passes all eight old and new values to it
		// unchanged.
		GameApp.GetUIManager().OpenWnd("LevelUpWnd", true, true, eUILayer.MaxLayer);
		LevelUpWnd wnd = (LevelUpWnd)(GameApp.GetUIManager().GetWnd("LevelUpWnd"));
		wnd.OnLevelUp(level, cost, friendnum, cardnum, prevLvl, prevCost, PrevFriendNum, prevCardnum);
	}

	public void SetVipLevel( int vipLevel )
	{
		if ( vipLevelSprite != null )
		{
			// The sprite name is "VIP" followed by the level, for example 3 becomes "VIP3".
			// MakePixelPerfect then sizes the sprite to its atlas image.
			vipLevelSprite.spriteName = "VIP" + vipLevel;
			vipLevelSprite.MakePixelPerfect();
		}
	}

	public void SetPlayerName( string playerName )
	{
		SetLabelContent( PlayerNameLbl, playerName );
	}

	public void SetPlayerHeadIcon( int headCardDbid )
	{
        // No pet data for the captain ID leaves the icon as it was. The icon is written only when
        // the sprite exists and is enabled.
        if(DBManager.GetDBPet().GetPetData(headCardDbid) == null)
        {
            return;
        }
		string headIconName = DBManager.GetDBPet().GetPetData( headCardDbid ).Icon;

		if ( PlayerHeadImgIcon && PlayerHeadImgIcon.enabled )
		{
			PlayerHeadImgIcon.spriteName = headIconName;
		}
	}

	public void OnPlayerCoinUpdate( int value )
	{
		SetLabelContent( CoinLbl, value.ToString() );
	}

	public void SetPlayerCoin( string coin )
	{
		SetLabelContent( CoinLbl, coin );
	}

	public void OnPlayerDiamondUpdate( int value )
	{
		SetLabelContent( DiamondLbl, value.ToString() );
	}

	public void SetPlayerDiamond( string diamond )
	{
		SetLabelContent( DiamondLbl, diamond );
	}

	public void SetPlayerLevel( uint level )
	{
		// The level text carries the yellow color prefix.
		SetLabelContent( LevelLbl, FontMgr.FontColor_Yellow + level.ToString() );
	}

	public void SetPlayerExp( UInt32 currentExp, int expToLevelUp )
	{
		SetLabelContent( lblTempCurrentExp, currentExp.ToString() );
		SetLabelContent( lblTempMaxExp, expToLevelUp.ToString() );

		if ( ExpSlider )
		{
			// The exp bar is a plain ratio, for example 150 / 600 = 0.25. Only the old layout has
			// ExpSlider.
			ExpSlider.sliderValue = ( float )currentExp / expToLevelUp;
		}
	}

	public void SetReliveInfo(int current)
	{
		// Relive is always shown out of 2. For example, a count of 1 gives slider 0.5.
		int max = 2;
        float v = current / 2.0f;

        SetLabelContent(ReliveCurrentLbl, FontMgr.FontColor_Blue1 + current.ToString());
        SetLabelContent(ReliveMaxLbl, FontMgr.FontColor_Blue1 + max.ToString());

        if (ReliveSlider)
        {
            ReliveSlider.sliderValue = v;
        }
	}

    public void SetPlayerCurApCost(UInt32 current, bool immediately = false)
    {
        // The target fraction is current / MaxAP, for example 30 / 120 = 0.25. The slider shows
        // delayProgress, which moves to the target only through UpdateProgress, unless immediately
        // snaps it.
        currentProgress = (float)current / (float)GameApp.GetMainRole().MaxAP;
        SetLabelContent(ApCostCurrentLbl, FontMgr.FontColor_Blue1 + current.ToString());
        if (immediately)
        {
            delayProgress = currentProgress;
        }
        if (ApCostSlider)
        {
            ApCostSlider.sliderValue = delayProgress;
        }
    }

	public void SetPlayerMaxApCost( UInt32 max, bool immediately = false )
	{
		// Recomputes the target with the role's current AP over the new max, so a max change moves
		// the bar as well.
		currentProgress = ( float )GameApp.GetMainRole().AP / ( float )max;
		SetLabelContent( ApCostMaxLbl, FontMgr.FontColor_Blue1 + max.ToString() );
		if ( immediately )
		{
			delayProgress = currentProgress;
		}

		if ( ApCostSlider )
		{
			ApCostSlider.sliderValue = delayProgress;
		}
	}

    public void SetApValue(UInt32 current, UInt32 max)
    {
        // Above max, the current value is blue and "[-]" ends that color before "/max". For
        // example, 130 of 120 shows a blue "130" and then "/120". Otherwise the whole text is
        // white.
        if (current > max)
        {
            SetLabelContent(ApCostCurrentLbl, 
                FontMgr.FontColor_Blue + current + "[-]/" + max);
        }
        else
        {
            SetLabelContent(ApCostCurrentLbl, FontMgr.FontColor_White + current + "/" + max);
        }
    }

    public void SetExplorePointValue(UInt32 current, Int32 max)
    {
        SetLabelContent(explorePointLbl, current + "/" + max);
    }

    public void SetDreamlandCoinValue(UInt32 dlCoinNum)
    {
        SetLabelContent(lblDreamlandCoin, dlCoinNum.ToString());
    }

    public void RefreshExplorePointTips()
    {
        // Also called through InitData before role is assigned, where it returns without writing.
        if (role == null)
            return;
        // Below the cap, the tip shows the minutes and seconds until the next regain. At the cap,
        // it shows the fixed "10493" text.
        if (role.ExplorePoint < DBManager.GetDBExplore().ExplorePointMax)
        {
            TimeSpan t = GetTimeToNextEpAutoRegain();
            SetLabelContent(lblExplorePointTips,
                string.Format(GameApp.GetLocalization().GetText("UILocal", "10457"), t.Minutes, t.Seconds));
        }
        else
        {
            SetLabelContent(lblExplorePointTips, GameApp.GetLocalization().GetText("UILocal", "10493"));
        }
    }

    public void RefreshDreamlandLevelName()
    {
        string strLvlName = GameApp.GetLocalization().GetText("UILocal", "10480");
        // Only eClimbTower fills the template's placeholder, with the row's ID when found and
        // otherwise the raw dreamland ID. Other modes show the template text as it is.
        if (mPanelMode == PlayerInfoMode.eClimbTower)
        {
            DreamLandDbData data = DBManager.GetDbDreamLand()
                .GetDreamlandDbDataById((int)DreamLandData.Instance().DreamlandInfo.m_dreamlandID);
            if (data != null)
            {
                strLvlName = string.Format(strLvlName, data.ID);
            }
            else
            {
                strLvlName = string.Format(strLvlName, DreamLandData.Instance().DreamlandInfo.m_dreamlandID);
            }
        }
        SetLabelContent(lblDreamlandLevelName, strLvlName);
    }

    TimeSpan GetTimeToNextEpAutoRegain()
    {
        DateTime now = GlobalSetting.ServerTime;
        // Regain ticks fall on wall-clock multiples of the interval in minutes. For example, an
        // interval of 10 at 12:34:20 gives (3 + 1) × 10 − 34 = 6, and TimeSpan(0, 5, 40) is the
        // 5:40 left until 12:40:00. At 12:34:00, 60 seconds roll over into 6:00.
        int interval = DBManager.GetDBExplore().ExploreAddTime / 60;
        int minToNext = (now.Minute / interval + 1) * interval - now.Minute;
        return new TimeSpan(0, minToNext - 1, 60 - now.Second);
    }

	public void UpdateProgress()
	{
		// Steps toward the target by 2 × deltaTime, for example 0.2 becomes 0.3 with dt 0.05. Only
		// an upward overshoot is clamped. A downward step can land below the target, and the next
		// step then moves it up and clamps. Mathf.Sign of 0 is 1, so equal values stay equal after
		// the clamp.
		float deltaProgress = progressRiseSpeed * Time.deltaTime * Mathf.Sign( currentProgress - delayProgress );
		delayProgress += deltaProgress;
		if ( delayProgress > currentProgress )
		{
			delayProgress = currentProgress;
		}
	}

    public void SetPlayerCurEnergyCost(int current)
    {
        // Energy use minute instead of ap.
        float v = current / 60.0f;
        if (EnergyCurrentLbl)
        {
            EnergyCurrentLbl.text = current.ToString();
        }
        if (EnergyMaxLbl)
        {
            EnergyMaxLbl.text = "60";
        }
        if (EnergySlider)
        {
            EnergySlider.sliderValue = v;
        }
        if (exploreEnergyLbl)
        {
            if (current > 60)
            {
                exploreEnergyLbl.text = FontMgr.FontColor_Green + current + "[-]/60";
            }
            else
            {
                exploreEnergyLbl.text = FontMgr.FontColor_White + current + "/60";
            }
        }
    }

	public void ItweenGroupScore( int tweenFrom, int tweenTo )
	{
		// Scales the label up to 50 over one second, and OnScaleFinish then sets 40. ValueTo
		// counts the text from tweenFrom to tweenTo. Both callbacks are found by method name
		// through iTween, so renaming them breaks the tween silently.
		iTween.ScaleTo( GroupScoreLbl.gameObject, iTween.Hash( "scale", new Vector3( 50f, 50f, 1f ), "time", 1f,
		                                                      "isLocal", true, "oncomplete", "OnScaleFinish", "oncompletetarget", this.gameObject ) );
		iTween.ValueTo( this.gameObject, iTween.Hash( "from", tweenFrom, "to", tweenTo, "easeType", iTween.EaseType.linear, "onupdate", "OnGroupScoreUpdate" ) );
	}

	void OnGroupScoreUpdate( object tweenValue )
	{
		// Convert.ToInt32 accepts whatever boxed number iTween passes and rounds a float to the
		// nearest integer.
		int update = Convert.ToInt32( tweenValue );
		SetLabelContent( GroupScoreLbl, update.ToString() );
	}
	
	void OnScaleFinish()
	{
		GroupScoreLbl.transform.localScale = new Vector3( 40f, 40f, 1f );
	}

	public void SetGroupScore( int groupScore )
	{
		SetLabelContent( GroupScoreLbl, groupScore.ToString() );
	}

	public void SetMonsterInfo( string monsterInfo )
	{
		SetLabelContent( MonsterInfoLbl, FontMgr.FontColor_Blue2 + monsterInfo );
	}
	
	public void SetBoxInfo( string boxInfo )
	{
		SetLabelContent( BoxInfoLbl, FontMgr.FontColor_Gold + boxInfo );
	}

	void SetLabelContent( UILabel label, string content )
	{
		// Skips null or disabled labels. That is how disabling a label in Init keeps later updates
		// from writing to it.
		if ( null != label && label.enabled )
		{
			label.text = content;
		}
	}

	void SetCoolDown( UILabel lblCD, string content )
	{
		// Writes even when the label is disabled, unlike SetLabelContent.
		if ( lblCD != null )
		{
			lblCD.text = content;
		}
	}

	void SetBoxInfo( UILabel lblBI, string content )
	{
		if ( lblBI != null )
		{
			lblBI.text = content;
		}
	}

	private bool _hasEnable()
	{
		// Returns true as soon as one reward row has PlayerLevel at or below the role level,
		// FeatNeed at or below the current feat value, and an ID not yet claimed. For example, a
		// row with level 10 and need 500 matches a level 12 role with 600 feat. A failed TryList
		// gives false.
		List<DBFeatRewardData> dbFeatRewardlist = new List<DBFeatRewardData>();
		if ( DBManager.GetDBFeatReward().TryList( ref dbFeatRewardlist ) )
		{
			for ( int i = 0; i < dbFeatRewardlist.Count; ++ i )
			{
				if ( dbFeatRewardlist[i].PlayerLevel <= GameApp.GetMainRole().Level )
				{
					if ( dbFeatRewardlist[i].FeatNeed <= RoleFeatRewardData.Instance().GetFeatReward() )
					{
						if ( !RoleFeatRewardData.Instance().IsExists( dbFeatRewardlist[i].ID ) )
						{
							return true;
						}
					}
				}

			}
		}
		return false;
	}

	public bool IsListeningLastMsg()
	{
		return true;
	}

	public void ShowLastWordChatMsg()
	{
		// Skipped in eOnlyGroup and eClimbTower. While the bar is inactive, the preview is hidden
		// and the delay flag re-armed, so the message shows on the first Update after
		// reactivation.
		if ( mPanelMode == PlayerInfoMode.eOnlyGroup || mPanelMode == PlayerInfoMode.eClimbTower )
		{
			return;
		}
		if ( !this.gameObject.activeInHierarchy )
		{
			panelLastMsg.alpha = 0f;
			lblEtc.enabled = false;
			isHavaMsgDelayed = true;
			return;
		}

		ChatWnd wnd = GameApp.GetUIManager().GetWnd( "ChatWnd" ) as ChatWnd;
		if ( wnd != null )
		{
			ChatlManager.ChannelMrg channel = wnd.ChatManager.GetChannel( ChatChannel.WORLD );
			// A missing world channel counts the same as an empty message: only a log line, and no
			// new content is built.
			string mesg = channel == null ? null : channel.LastChatMsg;

			if ( string.IsNullOrEmpty( mesg ) )
			{
				Debuger.Log( "Last message is null!" );
			}
			else
			{
                // Only the old layout renders the message as HTML into goLastChatMsgInfo, with
                // width 600 and scale 16. lblEtc is enabled when the render produced at least one
                // row.
                if (!this.isNewPlayerInfo)
                {
                    UIFont uiFont = GameApp.GetLocalization().ReferenceFont;
                    Vector3 vec = new Vector3(16f, 16f, 1f);
                    HtmlContent content =
                        HtmlComponent.CreateHtml(this.goLastChatMsgInfo, this.hyperLinkUnderLinePrefab, mesg, 600, vec, uiFont);
                    if (content.RowCount > 0)
                    {
                        lblEtc.enabled = true;
                    }
                    else
                    {
                        lblEtc.enabled = false;
                    }
                }
			}
		}
		
		// The timer and both alphas are reset even when no message was found, so the background
		// still shows for the full time.
		this.showLastMsgTimer = showLastMsgTime;

		if ( sprtLastMsgBackground )
		{
			sprtLastMsgBackground.alpha = 1f;
		}

		if ( panelLastMsg )
		{
			panelLastMsg.alpha = 1f;
		}
	}

	private void UpdateLastMsgShow()
	{
		// The delayed show runs before the countdown, so a freshly armed message starts its 2.5
		// seconds on this tick.
		if ( isHavaMsgDelayed )
		{
			ShowLastWordChatMsg();
			isHavaMsgDelayed = false;
		}

		if ( showLastMsgTimer > 0f )
		{
			showLastMsgTimer -= Time.deltaTime;
			// Once the timer passes zero, both parts are hidden and the timer is pinned at 0,
			// which stops this block. In the last 0.5 seconds alpha is time left / 0.5, for
			// example 0.2 seconds gives 0.4.
			if ( showLastMsgTimer < 0f )
			{
				showLastMsgTimer = 0f;
				sprtLastMsgBackground.alpha = 0f;
				panelLastMsg.alpha = 0f;
			}
			else if ( showLastMsgTimer < lastMsgFadeOutTime )
			{
				panelLastMsg.alpha = showLastMsgTimer / lastMsgFadeOutTime;
				sprtLastMsgBackground.alpha = showLastMsgTimer / lastMsgFadeOutTime;
			}
		}
	}

	public void ConfirmLinkWin( string pram )
	{
		// The input is expected as "name$id", for example "Name$42". Missing parts become empty
		// and 0. UInt32.Parse throws on a non-numeric second part, and an inactive bar ignores the
		// call.
		string[] prams = pram.Split( new char[] { '$' } );
		if ( this.gameObject.activeInHierarchy )
		{
			if ( prams.Length > 0 )
			{
				_targetName = prams[0];
			}
			else
			{
				_targetName = string.Empty;
			}

			if ( prams.Length > 1 )
			{
				_targetID = UInt32.Parse( prams[1] );
			}
			else
			{
				_targetID = 0;
			}
			_IsChatConfirmOpen = true;
			_SetLinkWinDisplay();
		}
	}

	private void _SetLinkWinDisplay()
	{
        // The new layout does not toggle the popup's visibility. Both layouts rewire the popup's
        // handlers to match _IsChatConfirmOpen.
        if (this.isNewPlayerInfo)
        {
        }
        else
        {
            goChatConfirm.SetActive(_IsChatConfirmOpen);
        }
		_AddEventListener();
	}

	private void _AddEventListener()
	{
		if ( !goChatConfirm )
		{
			return;
		}
		Transform trans = goChatConfirm.transform;
		Transform chatBtnTrans = goChatConfirm.transform.Find( "Btns/ChatBtn" );
		Transform requestFriendBtnTrans = goChatConfirm.transform.Find( "Btns/RequestFriendBtn" );
		Transform viewInfoBtnTrans = goChatConfirm.transform.Find( "Btns/ViewInfoBtn" );
		Transform fightBtnTrans = goChatConfirm.transform.Find( "Btns/FightBtn" );
		
		// A closed popup has all its handlers removed, so clicks on it do nothing. An open one
		// routes the background and the four buttons to their handlers.
		if ( !_IsChatConfirmOpen )
		{
			if ( null != trans )
			{
				UIEventListener.Get( trans.gameObject ).onClick = null;
			}
			if ( null != chatBtnTrans )
			{
				UIEventListener.Get( chatBtnTrans.gameObject ).onClick = null;
			}
			if ( null != requestFriendBtnTrans )
			{
				UIEventListener.Get( requestFriendBtnTrans.gameObject ).onClick = null;
			}
			if ( null != viewInfoBtnTrans )
			{
				UIEventListener.Get( viewInfoBtnTrans.gameObject ).onClick = null;
			}
			if ( null != fightBtnTrans )
			{
				UIEventListener.Get( fightBtnTrans.gameObject ).onClick = null;
			}
		}
		else
		{
			if ( null != trans )
			{
				UIEventListener.Get( trans.gameObject ).onClick = _OnLinkWinClicked;
			}
			if ( null != chatBtnTrans )
			{
				UIEventListener.Get( chatBtnTrans.gameObject ).onClick = _OnInvitedChatBtnClicked;
			}
			if ( null != requestFriendBtnTrans )
			{
				UIEventListener.Get( requestFriendBtnTrans.gameObject ).onClick = _OnRequestFriendBtnClicked;
			}
			if ( null != viewInfoBtnTrans )
			{
				UIEventListener.Get( viewInfoBtnTrans.gameObject ).onClick = _OnViewInfoBtnClicked;
			}
			if ( null != fightBtnTrans )
			{
				UIEventListener.Get( fightBtnTrans.gameObject ).onClick = _OnFightBtnClicked;
			}
		}
	}

	private void _OnInvitedChatBtnClicked( GameObject go )
	{
		if ( !string.IsNullOrEmpty( _targetName ) )
		{
            // TargetName is set again after OpenWnd, so SetSecretChatOnOpen sees _targetName even
            // if opening the window changed it.
            ChatWnd.TargetName = _targetName;

            ChatWnd wnd = GameApp.GetUIManager().GetWnd("ChatWnd") as ChatWnd;
            if (wnd != null)
            {
                
                if (wnd.IsOpen() || wnd.IsOpening())
                {
                    wnd.SetSecretChatOnOpen();
                }
                else
                {
                    wnd.OpenWnd();
                    ChatWnd.TargetName = _targetName;
                    wnd.SetSecretChatOnOpen();
                }
            }
		}

		_CloseLinkWin();
	}

	private void _OnRequestFriendBtnClicked( GameObject go )
	{
		// Every popup button closes the popup afterwards. The request is sent only when an ID was
		// parsed.
		if ( _targetID != 0 )
		{
			GameApp.GetNetManager().SendReqInviteFriend_GS( _targetID );
		}

		_CloseLinkWin();
	}

	private void _OnViewInfoBtnClicked( GameObject go )
	{
		// Viewing info needs both a name and an ID. The role info request goes out before
		// CharInfoWnd opens.
		if ( !string.IsNullOrEmpty(_targetName ) && _targetID != 0 )
		{
			GameApp.GetNetManager().SendReqGetRoleInfoByUID( _targetID );
			GameApp.GetUIManager().OpenWnd( "CharInfoWnd", true, true, eUILayer.MaxLayer );
			UICharInfo.Instance.Init( false, _targetID, _targetName, 0, string.Empty, false );
		}
		
		_CloseLinkWin();
	}

	private void _OnFightBtnClicked( GameObject go )
	{
		if ( !string.IsNullOrEmpty( _targetName ) && _targetID != 0 )
		{
			// Starts a PvP request, stores the opponent's name for the battle intro, and opens the
			// waiting window if it is closed.
			GameApp.GetNetManager().ReqCommonPvP( _targetID );
			GameApp.GetReplayManager().BattlePreAppearUIOtherName = _targetName;

			if ( !GameApp.GetUIManager().GetWnd( "WaitingWnd" ).IsOpen() )
			{
				GameApp.GetUIManager().OpenWnd( "WaitingWnd", true, true, eUILayer.MaxLayer );
			}
		}
		
		_CloseLinkWin();
	}

	private void _OnLinkWinClicked( GameObject go )
	{
		_CloseLinkWin();
	}

	private void _CloseLinkWin()
	{
		_IsChatConfirmOpen = false;
		_SetLinkWinDisplay();
	}
	
	public void RegDelegate()
    { 
	    // RegDelegate and RemoveDelegate must be called in pairs. Registering twice without
	    // removing makes each change call the handler twice, and Init does not call either one.
	    RoleFeatRewardData.Instance().OnFeatRewardChanged += _OnChangeFeatReward;
	    GameApp.GetMainRole().OnGoldChanged += OnPlayerCoinUpdate;
	    GameApp.GetMainRole().OntDiamondNumChanged += OnPlayerDiamondUpdate;
	    GameApp.GetMainRole().OnVipChanged += SetVipLevel; 
    }

    public void RemoveDelegate()
    {
        RoleFeatRewardData.Instance().OnFeatRewardChanged -= _OnChangeFeatReward;
        GameApp.GetMainRole().OnVipChanged -= SetVipLevel;
		GameApp.GetMainRole().OnGoldChanged -= OnPlayerCoinUpdate;
		GameApp.GetMainRole().OntDiamondNumChanged -= OnPlayerDiamondUpdate;
    }

    public void Reflesh( )
	{
		// Recomputes the feat flag. The UserID argument is not read by _OnChangeFeatReward.
		_OnChangeFeatReward( GameApp.GetMainRole().UserID );
	}

	private void _OnChangeFeatReward( uint featvalue )
	{
		// The flag is 1 when a level reward is claimable or the feat rank reward can be collected,
		// and 0 otherwise.
		if ( _hasEnable() || SFeatRankInfoManager.Instance().IsEnabledGot() )
		{
			mEnableFeatGot = 1;
		}
		else
		{
			mEnableFeatGot = 0;
		}
	}

	public static void Clear()
	{
		// Resets the counters, checked flags and request guard. The box dictionary, CanOpenBox,
		// mEnableFeatGot and lastCheckedLevel keep their values.
		mSelfBoxNum = 0;
		mFriendBoxNum = 0;
		mBoxNotifyNums = 0;
		mHelpAbleBoxNum = 0;
		mSelfMonNum = 0;
		mFriendMonNum = 0;
		mMonsterNotifyNums = 0;
		isBoxNotifyChecked = false;
		isMonNotifyChecked = false;
		mbIsBoxInfoReqed = false;

	}
	
	void UpdateDuiWuNotify( MulNotifyLabelCtrl ntfCtrl )
	{
		// The badge shows when getDBCardNum for the role level exceeds the number of battled
		// cards, for example 5 against 4 gives 1.
		int leftNum = DBManager.GetDBPlayerBasic().getDBCardNum( GameApp.GetMainRole().Level );
		int curNum = CardData.Instance().GetCardDicBattled().Count;

        ntfCtrl.SetNotify(MenuNotifyEnum.Activities, leftNum > curNum ? 1 : 0);
	}

	void UpdateDreamlandRankNotify(MulNotifyLabelCtrl ntfCtrl)
	{
	    // The badge shows only when the yesterday rank status equals 1.
	    bool show = 0x01 == DreamLandData.Instance().DreamlandInfo.m_getYesterdayRankStatus;
		ntfCtrl.SetNotify(MenuNotifyEnum.Activities, show ? 1 : 0);
	}

	void UpdateStrongNotify(MulNotifyLabelCtrl ntfCtrl)
	{
        bool bHongDian = ShowAllHongDian();

        ntfCtrl.SetNotify(MenuNotifyEnum.Activities, bHongDian ? 1 : 0);
	}

	void UpdateChouKaNotify( MulNotifyLabelCtrl ntfCtrl )
	{
		ntfCtrl.SetNotify( MenuNotifyEnum.Activities, GameApp.GetMainRole().m_drawCardTicketGold > 0 ? 1 : 0 );
	}

	public bool ShowAllHongDian()
	{
        // The badge shows as soon as one card can equip, can use HeChengTuPo, or, above level 10
        // with system 10 open, has enough duplicates. Duplicates are other cards with the same DB
        // ID. For example, BreakThroughNum 2 with a next row needing 2 and two such cards returns
        // true. Each card scans the whole collection.
        foreach (KeyValuePair<UInt64, Pet> kvp in CardData.Instance().GetCardDic())
		{
            if (CardDegreeData.Instance().IsCardCanEquip((UInt32)kvp.Value.DBData.ID, kvp.Value.Level))
			{
				return true;
			}

            if (ShenQiData.Instance().IsCardCanHeChengTuPo(kvp.Value))
            {
                return true;
            }

            if (kvp.Value.Level > 10 && GameApp.GetMainRole().Level >= DBManager.GetDBFileMerge().GetSystemOpen(10).PlayerLevel)
            {
                UInt32 duplicateCount = 0;
                foreach (KeyValuePair<UInt64, Pet> kvp2 in CardData.Instance().GetCardDic())
                {
                    if (kvp2.Value.DBData.ID == kvp.Value.DBData.ID && kvp2.Value.m_NetObjectID != kvp.Value.m_NetObjectID)
                    {
                        duplicateCount++;
                    }
                }

                if (kvp.Value.BreakThroughNum < 6 && DBManager.GetDBPet().GetDicPetTuPoDBData()[kvp.Value.BreakThroughNum + 1].NeedCardNum <= (long)duplicateCount)
                {
                    return true;
                }
            }
		}

		return false;
	}
	
	void UpdateExchangeNotify( MulNotifyLabelCtrl ntfCtrl )
	{
		bool isEnable = false;
		List<DBCardChipData> chipList = new List<DBCardChipData>();
		// Checks races 1 to 4 in turn. Any race with an enabled chip list turns the badge on.
		chipList = DBManager.GetDBCardChip().GetChipDataByRace( 1 );
		if (ChipCardData.Instance().IsChipDataListEnable( chipList, false ))
		{
			isEnable = true;
		}
	
		chipList = DBManager.GetDBCardChip().GetChipDataByRace( 2 );
		if ( ChipCardData.Instance().IsChipDataListEnable( chipList, false ) )
		{
			isEnable = true;
		}
	
		chipList = DBManager.GetDBCardChip().GetChipDataByRace( 3 );
		if ( ChipCardData.Instance().IsChipDataListEnable( chipList, false ) )
		{
			isEnable = true;
		}
	
		chipList = DBManager.GetDBCardChip().GetChipDataByRace( 4 );
		if ( ChipCardData.Instance().IsChipDataListEnable( chipList, false ) )
		{
			isEnable = true;
		}
		ntfCtrl.SetNotify( MenuNotifyEnum.Activities, isEnable ? 1 : 0 );
	}
	
	void UpdateSocialNotify( MulNotifyLabelCtrl ntfCtrl )
	{
        // Shows the badge for unchecked friend applications or unclaimed guild boss rewards.
        bool bShowNotify = SocialData.Instance.UncheckedApplicationCount > 0 || GuildData.Instance().GetAvailableBossRewardCount() > 0;
        ntfCtrl.SetNotify(MenuNotifyEnum.Activities, bShowNotify ? 1 : 0);
	}

	private bool IsShowMonNotify()
	{
		return true;
	}

	void UpdateExploreNotify( MulNotifyLabelCtrl ntfCtrl )
	{
		// enable is true while exploration is closed or explore points are below 10. The badge
		// hides only then, with no feat reward pending and no unchecked monster notification. For
		// example, 20 points with exploration open show the badge.
		bool enable = GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen( ( int )( SysType.SYSTEM_EXPLORATION ) ).PlayerLevel
			|| GameApp.GetMainRole().ExplorePoint < 10;
		ntfCtrl.SetNotify( MenuNotifyEnum.Activities, enable && mEnableFeatGot <= 0 && ( isMonNotifyChecked || mMonsterNotifyNums < 1 ) ? 0 : 1 );
	}

	void UpdateChallengeNotify( MulNotifyLabelCtrl ntfCtrl )
	{
        bool bWinShowChallengeHongDian = PVPData.Instance().IsCanGetReward;
        // Any one of these shows the badge: a PvP reward, a feat reward, yesterday's dreamland
        // rank reward, or unchecked monster notifications.
        bool bShowNotify = bWinShowChallengeHongDian || mEnableFeatGot > 0 || (DreamLandData.Instance().DreamlandInfo.m_getYesterdayRankStatus == 1u) 
            || (isMonNotifyChecked == false && mMonsterNotifyNums >0);
        ntfCtrl.SetNotify(MenuNotifyEnum.Activities, bShowNotify ? 1 : 0);
    }

	void UpdateMonNotify( MulNotifyLabelCtrl ntfCtrl )
	{
		// Shown only while monster notifications exist and are unchecked.
		ntfCtrl.SetNotify( MenuNotifyEnum.Activities, isMonNotifyChecked || mMonsterNotifyNums < 1 ? 0 : 1 );
	}

	void UpdateFeatNotify( MulNotifyLabelCtrl ntfCtrl )
	{
		// Shown whenever mEnableFeatGot is above 0.
		ntfCtrl.SetNotify( MenuNotifyEnum.Activities, mEnableFeatGot <= 0 ? 0 : 1 );
	}
}
