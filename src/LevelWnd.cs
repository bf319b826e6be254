/*
 * Runs the detail window for one stage. Setting LocationID loads the stage record, and OnOpen then
 * builds a five-button row, clones one difficulty row per possible star, fills in the labels and
 * picks a starting difficulty. The chosen difficulty lives in currentLevelIndex, with the rows
 * kept in DicLevelTemplate; ChoseWhatDifficulty, GetFirstChoseDifficulty and _OnConfirm all read
 * both, so the rows must exist before any of them runs. The fight button and GetSaoDangConfirm
 * both lead to _OnConfirm, which checks the chosen row's condition and sends a PVE request while a
 * waiting window covers the screen. Server replies come back through OnFightReportReceive,
 * ResponeFakeLevel and ResponeSaodangTen. After a battle, SetFinishAnimation starts a star
 * animation chain that PlayStarAnim and OnStarAnimFinish carry on, tracked by
 * newFinishedLevelIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class LevelWnd : BaseWnd {
	/// <summary>
	/// The order matches the row index: the row built at loop index i is cast to this enum, so Easy
	/// is row 0, Normal row 1 and Hard row 2.
	/// </summary>
	public enum eLevelTaskType
	{
		Easy,
		Normal,
		Hard,
	}
	/// <summary>
	/// Stage record for the current LocationID, filled by the LocationID setter and read throughout
	/// the class; OnOpen stops early with a warning when it is null.
	/// </summary>
	public LevelDBData levelDBData;
	/// <summary>
	/// Stays -1 until LocationID is set; InitTemplate also appends it to the container's object
	/// name.
	/// </summary>
	private int mLocationID = -1; // 关卡的位置ID号

	/// <summary>
	/// Hidden prototype row found under the window root; the visible rows are its clones. CloseWnd
	/// drops the reference, so the next OnOpen looks it up again.
	/// </summary>
	private GameObject template;

	private UILabel LevelNameLbl;
	private UILabel RankLbl;
	private UILabel HpLbl;
	private UILabel AtkLbl;
	private UISprite Star0Sprt;
	private UISprite Star1Sprt;
	private UISprite Star2Sprt;
	private UISprite StarAnimSprt;
	private UILabel CurrentApLbl;
	private UILabel MaxApLbl;
	private UILabel TipsLbl;
	private UISprite BackgroundSprt;
	private UISprite StoryBackgroundSprt1;
	private UISprite StoryBackgroundSprt2;
	private UILabel StoryLbl;
    public GameObject buyApButton;
	private GameObject goChallengeButtonOutGlowCircle;

	/// <summary>
	/// Set by OnFightReportReceive and read later by CallBackRightReport, so it must be stored
	/// before that callback runs.
	/// </summary>
	private int mFightLevelID;
	private Transform templateContainerRoot;		// 容纳三星模板(三个)的根节点
	
	public enGameFightType fightTypeNow = enGameFightType.GAME_FIGHT_TYPE_PVE;


	/// <summary>
	/// Found once in InitWidget and kept inactive until SwitchMonsterView(true) shows it in place
	/// of the difficulty rows.
	/// </summary>
	private MonstersDetailWndComponent monsterInfoWndComp;	// 怪物介绍(怪兽和BOSS)窗口或容器
	/// <summary>
	/// True while the monster panel is shown. Return then goes back to the rows instead of closing,
	/// and the fight-button glow stays off.
	/// </summary>
	private bool isViewMonsterInfo;
	/// <summary>
	/// Created on each OnOpen and destroyed in OnClose; positions 0 to 4 are filled in OnOpen.
	/// </summary>
	private ButtonGroup btnGroup;
	
	/// <summary>
	/// Keys run from 0 to MaxStarNum-1 and are rebuilt by InitTemplate. Lookups that use the
	/// indexer instead of TryGetValue need currentLevelIndex to be one of those keys.
	/// </summary>
	private Dictionary<int, LevelTemplateComponent> DicLevelTemplate = new Dictionary<int, LevelTemplateComponent>();
	/// <summary>
	/// Vertical gap between rows: row i sits at y = -146*i, so row 2 sits at -292.
	/// </summary>
	private int spacingY = 146;
	/// <summary>
	/// Row whose star is being animated. At -1 no sprite matches, so PrepareStarAnim and
	/// PlayStarAnim do nothing.
	/// </summary>
	private int newFinishedLevelIndex = -1;
    /// <summary>
    /// Recomputed by RefreshLevelContionState just before _OnConfirm reads it.
    /// </summary>
    private bool isMetCurrentLevelCondition = true;
    /// <summary>
    /// Selected difficulty row, -1 until GetFirstChoseDifficulty runs. It goes to the server as
    /// index+1, so Easy is sent as 1 and Hard as 3.
    /// </summary>
    private int currentLevelIndex = -1;
    public int FightLevelID
	{
		get{return mFightLevelID;}
		set{mFightLevelID = value;}
	}

	/// <summary>
	/// Setting this reloads levelDBData, so it must be set before the window opens; OnOpen reads
	/// the record it loads.
	/// </summary>
	public int LocationID
	{
		get{return mLocationID;}
		set{mLocationID = value; 
			levelDBData = DBManager.GetDBLevel().GetLevelDBDataByLocationID(mLocationID);}
	}

 	/// <summary>
 	/// Cleared by _OnConfirm for stages whose IsNormalFake is zero.
 	/// </summary>
 	public bool IsGotBattlePVEResult{ get; set; }
	
	
	/// <summary>
	/// Order matters here: template must be found before InitTemplate clones it, and btnGroup must
	/// exist before InitTemplate, because GetFirstChoseDifficulty changes the state of its buttons.
	/// </summary>
	protected override void OnOpen()
	{
		// The battle and HUD windows are only deactivated, not closed; OnClose and
		// OnReturnBtnClicked activate them again.
		if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("ZhandouWnd").SetActive(false);
		}
		
		if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
		}

		// Returns before any widget or row is built, so the window is left empty for this
		// location.
		if (levelDBData == null)
		{
			Debuger.LogWarning("levelDBData is null,please check the locationID!!!");
			return;
		}

		// Looked up only when the reference is null, which happens on the first open and after
		// CloseWnd.
		if (template == null)
		{
			template = WndRootGameobject.transform.Find("LevelTemplate").gameObject;
		}
		template.SetActive(false);
		
        // The handler is assigned, not added, so opening again does not stack click handlers.
        buyApButton = WndRootGameobject.transform.Find("LevelWnd/Top/ApInfo/AddIcon").gameObject;
        UIEventListener.Get(buyApButton).onClick = OnAPAreaClicked;
		
		// Null after each OnClose, so a fresh group is built on every open.
		if (null == btnGroup)
		{
			btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab())
				.GetComponent<ButtonGroup>();
			btnGroup.SetDraggable(false);
		}

		// Positions: 0 starts the fight, 1 calls GetSaoDangConfirm, 2 opens monster info, 3 opens
		// the team window, and 4 returns. Difficulty selection later shows or hides position 1.
		btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "69", "TiaoZhan", OnFightBtnClicked);
		
		btnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "28502", "ChaKanXinXi", GetSaoDangConfirm);
		btnGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "10003", "ChaKanXinXi", OnMonsterInfoBtnClicked);
		btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
		btnGroup.SetButton(3, ButtonGroup.ButtonColor.eBC_YELLOW, "10136", "JingJi", OnTeamBtnClicked);
		btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnReturnBtnClicked);
		
		InitTemplate();
		InitWidget();
		AddEventListener();

		// Starts the side-line guide for this stage when DBGuide lists it and it has not been
		// done.
		otherLineDetectGuide(levelDBData.ID);

        // Every open starts in the row view.
        isViewMonsterInfo = false;
        // When the guide has marked this window to close, Return is pressed at once through
        // position 4. The marker is then cleared so this happens only once.
        if (GuideWnd.CloseWndName == "LevelWnd")
        {
            OnReturnBtnClicked(btnGroup.GetButtonByPos(4).gameObject);
            GuideWnd.CloseWndName = string.Empty;
        }
        else
        {
            // Otherwise the AP display is refreshed, and the talk window opens when it is not
            // already open and the stage has no record or its Easy condition is not finished.
            RefreshAp();

            LevelTalkWnd ltw = GameApp.GetUIManager().GetWnd("LevelTalkWnd") as LevelTalkWnd;
            if ( !ltw.IsOpen() )
            {
                PerLevelData perLevelData = LevelData.Instance().GetDataByID(levelDBData.ID);
                if(perLevelData== null)
                {
                    GameApp.GetUIManager().OpenWnd("LevelTalkWnd", true, true, eUILayer.MaxLayer);
                    ltw.SetLevelLi(levelDBData.ID);
                }
                else
                {
                    if (!perLevelData.bEasyConditionFinished)
                    {
                        GameApp.GetUIManager().OpenWnd("LevelTalkWnd", true, true, eUILayer.MaxLayer);
                        ltw.SetLevelLi(levelDBData.ID);
                    }
                }
            }
        }
	}

	/// <summary>
	/// Destroying the group here is why OnOpen rebuilds it. The hidden battle and HUD windows come
	/// back if they are still open.
	/// </summary>
	protected override void OnClose()
	{
		NGUITools.Destroy(btnGroup.gameObject);
		btnGroup = null;
		if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("ZhandouWnd").SetActive(true);
		}
		
		if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
		}
	}

	/// <summary>
	/// 战斗结算结束以后，设置星级完成动画
	/// </summary>
	public void SetFinishAnimation()
	{
		// Only the highest newly finished tier is animated, checked Hard first, then Normal, then
		// Easy, and each branch clears its New flag so a second call will not replay it. The
		// record must exist. For example, with Normal just finished, row 1 plays its finish
		// animation, row 2 is prepared to open, and star 1 is set up; when the row's animation
		// ends it calls PlayStarAnim.
		PerLevelData perLevelData = LevelData.Instance().GetDataByID(levelDBData.ID);
		if(perLevelData.bHardConditionFinished && perLevelData.bHardNew)
		{
			LevelTemplateComponent tempComp;
			// TryGetValue leaves tempComp null when the stage has fewer rows, and the animation is
			// then skipped.
			DicLevelTemplate.TryGetValue(2, out tempComp);
			if(null != tempComp)
			{
				tempComp.FinishAnimation();
				tempComp.OnFinishAnimEnd = PlayStarAnim;
			}
			// Must be set before PrepareStarAnim, which picks its sprite from this value.
			newFinishedLevelIndex = 2;
			PrepareStarAnim();

			perLevelData.bHardNew = false;
		}
		else if(perLevelData.bNormalConditionFinished && perLevelData.bNormalNew)
		{
			LevelTemplateComponent tempCompEasy;
			DicLevelTemplate.TryGetValue(1, out tempCompEasy);
			if(null != tempCompEasy)
			{
				tempCompEasy.FinishAnimation();
				tempCompEasy.OnFinishAnimEnd = PlayStarAnim;
			}

			LevelTemplateComponent tempCompNormal;
			DicLevelTemplate.TryGetValue(2, out tempCompNormal);
			if(null != tempCompNormal)
			{
				tempCompNormal.PrepareOpenLevelAnimation();
			}

			newFinishedLevelIndex = 1;
			PrepareStarAnim();
			perLevelData.bNormalNew = false;
		}
		else if(perLevelData.bEasyConditionFinished && perLevelData.bEasyNew)
		{
			LevelTemplateComponent tempCompNormalNext;
			DicLevelTemplate.TryGetValue(0, out tempCompNormalNext);
			if(null != tempCompNormalNext)
			{
				tempCompNormalNext.FinishAnimation();
				tempCompNormalNext.OnFinishAnimEnd = PlayStarAnim;
			}
			
			LevelTemplateComponent tempComp;
			DicLevelTemplate.TryGetValue(1, out tempComp);
			if(null != tempComp)
			{
				tempComp.PrepareOpenLevelAnimation();
			}
			
			newFinishedLevelIndex = 0;
			PrepareStarAnim();
			perLevelData.bEasyNew = false;
		}
	}

	/// <summary>
	/// Hides the real star and puts the Star00 overlay at the same local position, so the overlay
	/// shows until PlayStarAnim brings the real star back.
	/// </summary>
	private void PrepareStarAnim()
	{
		UISprite tempSprt = null;
		if(newFinishedLevelIndex == 0)
		{
			tempSprt = Star0Sprt;
		}
		else if(newFinishedLevelIndex == 1)
		{
			tempSprt = Star1Sprt;
		}
		else if(newFinishedLevelIndex == 2)
		{
			tempSprt = Star2Sprt;
		}
		if(null != tempSprt)
		{
			tempSprt.enabled = false;
			StarAnimSprt.transform.localPosition = tempSprt.transform.localPosition;
			StarAnimSprt.enabled = true;
		}
	}

	// 播放星星动画
	private void PlayStarAnim()
	{
		// Picks the same star as PrepareStarAnim and turns it back on at alpha 0 and double scale.
		UISprite tempSprt = null;
		if(newFinishedLevelIndex == 0)
		{
			tempSprt = Star0Sprt;
		}
		else if(newFinishedLevelIndex == 1)
		{
			tempSprt = Star1Sprt;
		}
		else if(newFinishedLevelIndex == 2)
		{
			tempSprt = Star2Sprt;
		}
		if(null != tempSprt)
		{
			tempSprt.enabled = true;
			tempSprt.alpha = 0.0f;
			Vector3 tempLocalPos = tempSprt.transform.localPosition;
			Vector3 tempLocalScale = tempSprt.transform.localScale;
			// For example, a star with scale 1 starts at 2; the tween below shrinks it back to 1.
			tempSprt.transform.localScale = new Vector3(2 * tempLocalScale.x, 2 * tempLocalScale.y, 2 * tempLocalScale.z);
			tempSprt.transform.localPosition = new Vector3(tempLocalPos.x, tempLocalPos.y, 0);
			
			// Both tweens wait 0.5 seconds and then run for 0.1 seconds, toward the original scale
			// and full alpha.
			TweenScale tweenScale = TweenScale.Begin(tempSprt.gameObject, 0.1f, tempLocalScale);
			tweenScale.delay = 0.5f;
			// Only the scale tween has the finish callback, so OnStarAnimFinish fires once.
			tweenScale.onFinished += OnStarAnimFinish;
			
			TweenAlpha tweenAlpha = TweenAlpha.Begin(tempSprt.gameObject, 0.1f, 1);
			tweenAlpha.delay = 0.5f;
		}
	}

	/// <summary>
	/// Hides the overlay and plays the opening animation on the next row. After Hard, index 2, key
	/// 3 is absent and nothing opens; the UI sound still plays.
	/// </summary>
	private void OnStarAnimFinish(UITweener tween)
	{
		StarAnimSprt.enabled = false;

		int nextLevelIndex = newFinishedLevelIndex + 1;
		LevelTemplateComponent tempNextComp;
		DicLevelTemplate.TryGetValue(nextLevelIndex, out tempNextComp);
		if(null != tempNextComp)
		{
			tempNextComp.OpenLevelAnimation();
		}
        GameApp.GetAudioManager().PlayUIAudio("8");
    }
	
	/// <summary>
	/// Clearing template makes the next OnOpen look up the prototype again.
	/// </summary>
	public override void CloseWnd()
	{
		base.CloseWnd();

		if (template != null)
		{
			template = null;
		}
	}

	// 按钮、事件监听绑定
	private void AddEventListener()
	{
		// 挑战
		Transform fightTrans = WndRootGameobject.transform.Find("LevelWnd/Right/CliipPanel/GroupBtn/FightBtn");
		// Each lookup under GroupBtn may fail, and a missing button is skipped; the handlers are
		// assigned, not added.
		if (fightTrans != null)
		{
			UIEventListener.Get(fightTrans.gameObject).onClick = OnFightBtnClicked;
		}
		// 查看信息
		Transform helpTrans = WndRootGameobject.transform.Find("LevelWnd/Right/CliipPanel/GroupBtn/HelpBtn");
		if (helpTrans != null)
		{
			// The help button is always hidden.
			helpTrans.gameObject.SetActive(false); // 20140521 取消S功能
		}
		// 组队
		Transform teamTrans = WndRootGameobject.transform.Find("LevelWnd/Right/CliipPanel/GroupBtn/TeamBtn");
		if (null != teamTrans)
		{
			UIEventListener.Get(teamTrans.gameObject).onClick = OnTeamBtnClicked;
		}
		// 战法
		Transform methodTrans = WndRootGameobject.transform.Find("LevelWnd/Right/CliipPanel/GroupBtn/MethodBtn");
		if (methodTrans != null)
		{
			UIEventListener.Get(methodTrans.gameObject).onClick = OnMethodBtnClicked;
		}
		// 返回
		Transform returnTrans = WndRootGameobject.transform.Find("LevelWnd/Right/CliipPanel/GroupBtn/ReturnBtn");
		if (returnTrans != null)
		{
			UIEventListener.Get(returnTrans.gameObject).onClick = OnReturnBtnClicked;
		}
	}


	// 初始化关卡模板
	private void InitTemplate()
	{
		// The container is found once and renamed with the current LocationID.
		if (null == templateContainerRoot)
		{
			templateContainerRoot = WndRootGameobject.transform.Find("LevelWnd/TemplateContainer");
			templateContainerRoot.gameObject.name = "TemplateContainer" + LocationID;
		}
		
		// The dictionary is emptied and filled again on each open, so its keys always match this
		// stage's MaxStarNum.
		if (template != null)
		{
			DicLevelTemplate.Clear();
			// One row per possible star: with MaxStarNum 2, rows template0 and template1 sit at y
			// 0 and -146.
			for (int i = 0; i < levelDBData.MaxStarNum; i++)
			{
				GameObject go = NGUITools.AddChild(templateContainerRoot.gameObject, template);
				go.SetActive(true);
				Transform tf = go.transform;
				
				go.name = "template" + i;
				tf.localPosition = new Vector3(0, -i * spacingY, 0);
				LevelTemplateComponent comp = go.GetComponent<LevelTemplateComponent>();
				// Init runs with false here and its return value is not used.
				// RefreshLevelContionState calls it with true to read the condition result.
				int type = comp.Init(levelDBData, (eLevelTaskType)i, false);
				DicLevelTemplate.Add(i, comp);
				// ChoseWhatDifficulty finds the row from the digit in go.name, so the "template"+i
				// naming must stay.
				UIEventListener.Get(go).onClick = ChoseWhatDifficulty;
			}
		}
        // GetFirstChoseDifficulty reads key 0 directly, so the stage needs a MaxStarNum of at
        // least 1.
        GetFirstChoseDifficulty();
	}
	
	// 关卡模式组件初始化
	private void InitWidget()
	{
		// Widgets are looked up once and cached across opens. The stage name and rank are written
		// only on the first lookup, not on later opens.
		if (LevelNameLbl == null)
		{
			LevelNameLbl = WndRootGameobject.transform.Find("LevelWnd/Top/LevelNameLbl").GetComponent<UILabel>();
			LevelNameLbl.text = GameApp.GetLocalization().GetText("LevelNameLocal", levelDBData.NameID);
		}
		
		if (null == RankLbl)
		{
			RankLbl = WndRootGameobject.transform.Find("LevelWnd/Top/RankLbl").GetComponent<UILabel>();
			SetRank(DBManager.GetDBRank().GetRankString().ToString());
		}
		
		if (null == HpLbl)
		{
			HpLbl = WndRootGameobject.transform.Find("LevelWnd/Top/HpValueLbl").GetComponent<UILabel>();
		}
		
		if (null == AtkLbl)
		{
			AtkLbl = WndRootGameobject.transform.Find("LevelWnd/Top/AtkValueLbl").GetComponent<UILabel>();
		}
		
		if (null == Star0Sprt)
		{
			Star0Sprt = WndRootGameobject.transform.Find("LevelWnd/Top/Star01").GetComponent<UISprite>();
		}
		
		if (null == Star1Sprt)
		{
			Star1Sprt = WndRootGameobject.transform.Find("LevelWnd/Top/Star02").GetComponent<UISprite>();
		}
		
		if (null == Star2Sprt)
		{
			Star2Sprt = WndRootGameobject.transform.Find("LevelWnd/Top/Star03").GetComponent<UISprite>();
		}

		if (null == StarAnimSprt)
		{
			// The Star00 overlay stays hidden until PrepareStarAnim places and shows it.
			StarAnimSprt = WndRootGameobject.transform.Find("LevelWnd/Top/Star00").GetComponent<UISprite>();
			StarAnimSprt.enabled = false;
		}
		
		if (null == CurrentApLbl)
		{
			CurrentApLbl = WndRootGameobject.transform.Find("LevelWnd/Top/ApInfo/CurrentApLbl").GetComponent<UILabel>();
		}
		
		if (null == MaxApLbl)
		{
			MaxApLbl = WndRootGameobject.transform.Find("LevelWnd/Top/ApInfo/MaxtApLbl").GetComponent<UILabel>();
		}
		
		if (null == TipsLbl)
		{
			TipsLbl = WndRootGameobject.transform.Find("TipsLabel").GetComponent<UILabel>();
		}
		
		if (null == BackgroundSprt)
		{
			BackgroundSprt = WndRootGameobject.transform.Find("LevelWnd/BackgroundSprite").GetComponent<UISprite>();
		}
		
		if (null == StoryBackgroundSprt1)
		{
			StoryBackgroundSprt1 = WndRootGameobject.transform.Find("LevelWnd/StoryInfo/BackgroundL").GetComponent<UISprite>();
		}
		
		if (null == StoryBackgroundSprt2)
		{
			StoryBackgroundSprt2 = WndRootGameobject.transform.Find("LevelWnd/StoryInfo/BackgroundR").GetComponent<UISprite>();
		}
		
		if (null == StoryLbl)
		{
			StoryLbl = WndRootGameobject.transform.Find("LevelWnd/StoryInfo/Content").GetComponent<UILabel>();
		}
		// 战斗按钮发光圈
		if (null == goChallengeButtonOutGlowCircle)
		{
			goChallengeButtonOutGlowCircle = WndRootGameobject.transform.Find("LevelWnd/OutGlow").gameObject;
			goChallengeButtonOutGlowCircle.SetActive(false);
		}
		
		// 怪物、怪兽容器
		if (null == monsterInfoWndComp)
		{
			monsterInfoWndComp = WndRootGameobject.transform.Find("MonstersDetailWnd")
				.GetComponent<MonstersDetailWndComponent>();
			NGUITools.SetActive(monsterInfoWndComp.gameObject, false);
		}
		
		// These run on every open, unlike the cached lookups above.
		RefreshHPAndATK();
		RefreshStar();

		StoryLbl.text = GameApp.GetLocalization().GetText("LevelStorylocal", levelDBData.ID);
		
		// Hides the stars beyond MaxStarNum: with 1, both Star1Sprt and Star2Sprt are hidden; with
		// 2, only Star2Sprt.
		if (levelDBData.MaxStarNum < 3)
		{
			Star2Sprt.enabled = false;
		}
		
		if (levelDBData.MaxStarNum < 2)
		{
			Star1Sprt.enabled = false;
		}

    }

	/// <summary>
	/// 刷新关卡HP及ATK
	/// </summary>
	public void RefreshHPAndATK()
	{
		// Adds up the twelve card slots of the stage; empty or unknown slots add 0. The int totals
		// are cast to uint only for display.
		int hp = 0;
		int atk = 0;
		
		hp += CalcHP(levelDBData.Card1ID, levelDBData.Card1Level);
		hp += CalcHP(levelDBData.Card2ID, levelDBData.Card2Level);
		hp += CalcHP(levelDBData.Card3ID, levelDBData.Card3Level);
		hp += CalcHP(levelDBData.Card4ID, levelDBData.Card4Level);
		hp += CalcHP(levelDBData.Card5ID, levelDBData.Card5Level);
		hp += CalcHP(levelDBData.Card6ID, levelDBData.Card6Level);
		hp += CalcHP(levelDBData.Card7ID, levelDBData.Card7Level);
		hp += CalcHP(levelDBData.Card8ID, levelDBData.Card8Level);
		hp += CalcHP(levelDBData.Card9ID, levelDBData.Card9Level);
		hp += CalcHP(levelDBData.Card10ID, levelDBData.Card10Level);
		hp += CalcHP(levelDBData.Card11ID, levelDBData.Card11Level);
		hp += CalcHP(levelDBData.Card12ID, levelDBData.Card12Level);
		
		atk += CalcATK(levelDBData.Card1ID, levelDBData.Card1Level);
		atk += CalcATK(levelDBData.Card2ID, levelDBData.Card2Level);
		atk += CalcATK(levelDBData.Card3ID, levelDBData.Card3Level);
		atk += CalcATK(levelDBData.Card4ID, levelDBData.Card4Level);
		atk += CalcATK(levelDBData.Card5ID, levelDBData.Card5Level);
		atk += CalcATK(levelDBData.Card6ID, levelDBData.Card6Level);
		atk += CalcATK(levelDBData.Card7ID, levelDBData.Card7Level);
		atk += CalcATK(levelDBData.Card8ID, levelDBData.Card8Level);
		atk += CalcATK(levelDBData.Card9ID, levelDBData.Card9Level);
		atk += CalcATK(levelDBData.Card10ID, levelDBData.Card10Level);
		atk += CalcATK(levelDBData.Card11ID, levelDBData.Card11Level);
		atk += CalcATK(levelDBData.Card12ID, levelDBData.Card12Level);
		
		SetHp((uint)hp);
		SetAtk((uint)atk);
	}
	
	/// <summary>
	/// 刷新星级
	/// </summary>
	private void RefreshStar()
	{
		// Finished tiers get icon_star01 and the others icon_star02; without a record all three
		// are unfinished. Glow comes on only when MapID is below 3 with Hard unfinished, and never
		// while the monster panel is shown.
		bool isGlow = false;
		if(null != levelDBData)
		{
			PerLevelData perLevelData = LevelData.Instance().GetDataByID(levelDBData.ID);
			if(null != perLevelData)
			{
				Star0Sprt.spriteName = perLevelData.bEasyConditionFinished ? "icon_star01" : "icon_star02";
				Star1Sprt.spriteName = perLevelData.bNormalConditionFinished ? "icon_star01" : "icon_star02";
				Star2Sprt.spriteName = perLevelData.bHardConditionFinished ? "icon_star01" : "icon_star02";
				
				// 主线关卡没有打完则选择最高难度挑战按钮发光				
				if (levelDBData.MapID < 3)
				{
					isGlow = !perLevelData.bHardConditionFinished;
				}
			}
			else
			{
				Star0Sprt.spriteName = "icon_star02";
				Star1Sprt.spriteName = "icon_star02";
				Star2Sprt.spriteName = "icon_star02";
			}
		}
		
		goChallengeButtonOutGlowCircle.SetActive(isGlow && !isViewMonsterInfo);
	}
	
	/// <summary>
	/// 刷新体力显示
	/// </summary>
	public void RefreshAp()
	{
        {
        	// AP above the maximum is shown in blue, otherwise in white; for example, AP 130 with
        	// a max of 120 shows blue.
        	if (GameApp.GetMainRole().AP > GameApp.GetMainRole().MaxAP)
        	{
        	    SetLabelContent(CurrentApLbl, FontMgr.FontColor_Blue + GameApp.GetMainRole().AP.ToString());
        	}
        	else
        	{
        	    SetLabelContent(CurrentApLbl, FontMgr.FontColor_White + GameApp.GetMainRole().AP.ToString());
        	}
        	SetLabelContent(MaxApLbl, GameApp.GetMainRole().MaxAP.ToString());
		}
	}	
	
	// 通关记录响应，设置关卡ID，等待遮罩关闭后，执行开启关卡等待
	public void OnFightReportReceive(int levelID)
	{
 		// The id is stored before the callback is registered, because CallBackRightReport reads
 		// it.
 		mFightLevelID = levelID;
 		WaitingWnd ww = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
 		ww.OnReceiveClose();
 		ww.SetCallback(CallBackRightReport);
	}
	
	 private void CallBackRightReport()
	 {
 		GameApp.GetWorldManager().PushLogText("LevelWnd GoSubScene");
 		// The scene comes from the reported level id, not from this window's levelDBData.
 		LevelDBData levelData = DBManager.GetDBLevel().GetLevelDBDataByID(mFightLevelID);
		BattleScene bs = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
 		bs.GoSubScene(levelData.SceneName);
 	}

	/// <summary>
	/// Calculates the HP.怪兽生命
	/// </summary>
	/// <returns>The HP.</returns>
	/// <param name="cardId">Card identifier.怪兽id</param>
	/// <param name="level">怪兽等级</param>
	private int CalcHP( int cardId, int level)
	{
		// Id 0 marks an empty slot; a card with no pet data also gives 0. It passes the same -1
		// and 100 arguments as CalcATK.
		if (cardId == 0)
		{
			return 0;
		}
		
		DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);
		if (petData != null)
		{
			return DBManager.GetDBPet().GetMonsterRealHp(petData, level, -1, 100);
		}
		return 0;
	}
	
	/// <summary>
	/// Calculates the ATK.怪兽攻击力
	/// </summary>
	/// <returns>The atk.</returns>
	/// <param name="cardId">Card identifier.怪兽ID</param>
	/// <param name="level">怪兽等级</param>
	private int CalcATK( int cardId, int level)
	{
		// Same rules as CalcHP, but through GetMonsterRealAtk.
		if (cardId == 0)
		{
			return 0;
		}
		
		DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);
		if (petData != null)
		{
			return DBManager.GetDBPet().GetMonsterRealAtk(petData, level, -1, 100);
		}
		return 0;
	}
	
	/// <summary>
	/// Also called by GetSaoDangConfirm when the player has too little AP.
	/// </summary>
	private void OnAPAreaClicked(GameObject go)
	{
	    GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
	}
	
	/// <summary>
	/// SetRank, SetHp and SetAtk add a FontMgr color prefix before the value.
	/// </summary>
	public void SetRank(string rank)
	{
		SetLabelContent(RankLbl, FontMgr.FontColor_Gold + rank);
	}
	
	public void SetHp(uint hp)
	{
		SetLabelContent(HpLbl, FontMgr.FontColor_Green + hp.ToString());
	}
	
	public void SetAtk(uint atk)
	{
		SetLabelContent(AtkLbl, FontMgr.FontColor_Red + atk.ToString());
	}
	
	/// <summary>
	/// A null label is ignored, so these setters do nothing before InitWidget has cached the
	/// labels.
	/// </summary>
	private void SetLabelContent(UILabel label, string content)
	{
		if (null != label)
		{
			label.text = content;
		}
	}

	/// <summary>
	/// The mode goes back to PVE because GetSaoDangConfirm may have left it set to the TEN type.
	/// </summary>
	private void OnFightBtnClicked(GameObject go)
	{
		fightTypeNow = enGameFightType.GAME_FIGHT_TYPE_PVE;
		// In OffLinePVE mode a fixed request is sent, and the confirm path is skipped entirely.
		if (GameApp.Instance().OffLinePVE)
		{
			GameApp.GetNetManager().SendReqMsgPVE_GS((uint)(99999), 1, enGameFightType.GAME_FIGHT_TYPE_PVE, 0, BattleType.eContest); //发离线解体消息
		}
		else
		{
      // A stage with no star yet goes through _PopupConfirm first; otherwise the request path
      // starts at once.
      if (!_IsPassMap())
			{
        _PopupConfirm();
      }
      else
      {
        _OnConfirm();
      }
		}
		
	}
  /// <summary>
  /// True only when a record exists and has at least one star.
  /// </summary>
  private bool _IsPassMap()
  {
		PerLevelData perLevelData = LevelData.Instance().GetDataByID(levelDBData.ID);
		if (perLevelData != null)
		{
			return perLevelData.GetStarNum() > 0;
    }
    return false;
  }
  #region 剧情关卡前导任务
  /// <summary>
  /// Looks up a feat condition for this stage. When both the condition and its tips text exist, an
  /// OK/Cancel box shows the text and OK goes on to _OnConfirm; otherwise _OnConfirm runs at once.
  /// </summary>
  public void _PopupConfirm()
  {
    Debuger.Log("_PopupConfirm");
    string CancelBtn = GameApp.GetLocalization().GetText("UILocal", "50296");
    DBFeatConditionData myFeatCondition = new DBFeatConditionData();
    if (DBManager.GetDBFeatChartReward().TryGetConditionData((uint)levelDBData.ID, ref myFeatCondition))
    {
      Debuger.Log("TryGetConditionData:" + myFeatCondition.ID + "," + levelDBData.ID);
      string Text = string.Empty;
      if (DBManager.GetDBFeatChartReward().TryGetTips(myFeatCondition.ID, ref Text))
      {
        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(_OnConfirm, null, Text, CancelBtn, "1", "2");
      }
      else
      {
        _OnConfirm();
      }
    }
    else
    {
      _OnConfirm();
    }
  }
  private bool _TryGetText(int levelID, ref string Text)
  {
    return false;
  }
  #endregion

  /// <summary>
  /// For stages with a nonzero IsNormalFake and no finished tier, including no record at all, a PVE
  /// request is sent straight away with no condition check. Otherwise del sends the request with
  /// fightTypeNow, so it serves both PVE and the TEN type.
  /// </summary>
  private void _OnConfirm()
	{
		#region 通关记录 
		if (levelDBData.IsNormalFake != 0)
		{
			
			PerLevelData perLevelData = LevelData.Instance().GetDataByID(levelDBData.ID);
			
			if (null == perLevelData)
			{
				GameApp.GetNetManager().SendReqMsgPVE_GS((uint)levelDBData.ID, (uint)(currentLevelIndex+1), enGameFightType.GAME_FIGHT_TYPE_PVE, 0, BattleType.eContest);
				// The waiting window opens only when it is closed, so it is never opened twice.
				if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
				{
					GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
				}
				return;
			}
			else
			{
				if (!perLevelData.bEasyConditionFinished && !perLevelData.bNormalConditionFinished && !perLevelData.bHardConditionFinished)
				{
						GameApp.GetNetManager().SendReqMsgPVE_GS((uint)levelDBData.ID, (uint)(currentLevelIndex + 1), enGameFightType.GAME_FIGHT_TYPE_PVE, 0, BattleType.eContest);
						if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
						{
							GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
						}
						return;
				}
			}
		}
		else
		{
			IsGotBattlePVEResult = false;
		}
        #endregion

        OkCancelMsgBoxWnd.VoidDelegate del = delegate()
        {
            // The difficulty is sent as currentLevelIndex+1: with Normal selected it sends 2.
            GameApp.GetNetManager().SendReqMsgPVE_GS((uint)levelDBData.ID, (uint)(currentLevelIndex + 1), fightTypeNow, 0, BattleType.eContest);
            string levelname = GameApp.GetLocalization().GetText("LevelNameLocal", DBManager.GetDBLevel().GetLevelDBDataByID(levelDBData.ID).NameID);
            // The replay manager gets the stage name followed by a localized suffix as its
            // pre-battle name.
            GameApp.GetReplayManager().BattlePreAppearUIOtherName = levelname + GameApp.GetLocalization().GetText("UILocal", 10010);
            
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
        };

        // Must run before the flag is read, since it re-runs Init on the selected row.
        RefreshLevelContionState();

        if (isMetCurrentLevelCondition)
        {
            del();
        }
        else
        {
            LevelTemplateComponent tempComp;
            DicLevelTemplate.TryGetValue(currentLevelIndex, out tempComp);
            // The message is filled with the difficulty number and the row's condition label, or
            // "None" when the row is missing. OK still runs del, so the player can go ahead.
            string contentLbl = string.Format(GameApp.GetLocalization().GetText("TipsLocal", "249"),
                currentLevelIndex + 1, null == tempComp ? "None" : tempComp.ConditionLbl.text);
            GameApp.GetUIManager().PopOkCancelMsgBoxWnd(del, null, contentLbl, string.Empty, "250", "2");
        }
	}

	//闯关服务器响应
	public void ResponeFakeLevel()
	{
		// Unlike OnFightReportReceive, this plays the battle at once instead of waiting for the
		// waiting window to close.
		WaitingWnd ww = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		ww.OnReceiveClose();
		CallBackFakeLevel();
	}
	
	public void CallBackFakeLevel()
	{
		// BattleWnd is flagged to return to the map, and the offline fight is keyed by
		// IsNormalFake as a string; when it ends, FakeFightBackToLogin runs.
		Debuger.LogWarning("levelDBData.IsNormalFake.ToString()" + levelDBData.IsNormalFake.ToString());
		BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
		battleWnd.SetIsNeedReturnPushMap(true);
		// 玩家正在挑战战斗
		GameApp.GetReplayManager().PlayOfflineFight(levelDBData.IsNormalFake.ToString(),
			enOfflineFightType.OFFLINE_FIGHT_TYPE_LEVEL,  levelDBData.SceneName, FakeFightBackToLogin);
	}
	
	
	// 打完第一关假战斗，回登陆界面
	void FakeFightBackToLogin()
	{
		// Closes the battle window and this window and clears the camera mode flag, then switches
		// to the login scene when one exists.
		GameApp.GetUIManager().CloseWnd("BattleWnd");
		CloseWnd();
		GameApp.GetCameraManager().ClearCameraModeFlag();
		LoginScene scene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
		if (null != scene)
		{
			scene.GoSubScene("LoginScene", PreviousSceneEnum.eBattle);
		}
	}
	
	// 显示怪物详情窗口
	private void OnMonsterInfoBtnClicked(GameObject go)
	{
        SwitchMonsterView(true);
	}
	
	/// <summary>
	/// Does nothing if the view is already in the requested state. It swaps the rows, story and
	/// tips for the monster panel and hides buttons 0 to 3, which leaves only Return.
	/// </summary>
	void SwitchMonsterView(bool state)
	{
		if (isViewMonsterInfo == state)
		{
			return;
		}
		TipsLbl.enabled = !state;
		NGUITools.SetActive(templateContainerRoot.gameObject, !state);
		NGUITools.SetActive(monsterInfoWndComp.gameObject, state);
		StoryLbl.enabled = !state;
		StoryBackgroundSprt1.enabled = !state;
		StoryBackgroundSprt2.enabled = !state;
		BackgroundSprt.enabled = !state;
		
		if (state)
		{
			btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			monsterInfoWndComp.InitMonsterInfo(levelDBData, null);
		}
		else
		{
			btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
		}
		
		// Set before RefreshStar so the glow turns off in the monster view.
		isViewMonsterInfo = state;
		
		RefreshStar();

        // GetFirstChoseDifficulty may show button 1 again, so it is hidden once more below while
        // the monster view is shown.
        GetFirstChoseDifficulty();

        if (isViewMonsterInfo)
        {
            btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
        }
	}

	/// <summary>
	/// This window is only deactivated, and its name is stored in sLastOpenWndName; the team window
	/// opens only when it is closed, on tab 0.
	/// </summary>
	private void OnTeamBtnClicked(GameObject go)
	{
		if (IsOpen())
		{
			SetActive(false);
			BaseWnd.sLastOpenWndName = "LevelWnd";
		}
		
		if (GameApp.GetUIManager().GetWnd("ZuDuiWnd").IsClose())
		{
			TeamWndPanel.DefaultShowNum = 0;
			GameApp.GetUIManager().OpenWnd("ZuDuiWnd", true, true, eUILayer.MaxLayer);
		}
	}
	
	private void OnMethodBtnClicked(GameObject go)
	{
		
	}
	
	/// <summary>
	/// In the monster view, the first Return press only goes back to the rows.
	/// </summary>
	private void OnReturnBtnClicked(GameObject go)
	{
		if (isViewMonsterInfo)
		{
			SwitchMonsterView(false);
			return;
		}

		// When ZhandouWnd is open but inactive in the hierarchy, the delayed close is used;
		// otherwise the window closes normally.
		if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("ZhandouWnd").WndRootGameobject.activeInHierarchy)
		{
			CloseWndOnlyForDelay();
		}
		else
		{
			CloseWnd();
		}
		
		if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
		}
		
		ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
		// OpenStar runs on every close path below the monster-view check.
		zhandouWnd.OpenStar();

		// Waypoints are unlocked only for a won stage with Easy finished and Normal and Hard not
		// finished.
		PerLevelData perLevelData = LevelData.Instance().GetDataByID(levelDBData.ID);
		bool isGetLevelData = false;
		if (perLevelData != null && perLevelData.bWin && perLevelData.bEasyConditionFinished
			&& !perLevelData.bNormalConditionFinished && !perLevelData.bHardConditionFinished)
		{
			// For each NextLevelID above 0: an existing record sets isGetLevelData, and a missing
			// one adds its location to idList and creates a record through SetLevelData.
			List<int> idList = new List<int>();
			if (levelDBData.NextLevelID1 > 0)
			{
				if (LevelData.Instance().GetDataByID(levelDBData.NextLevelID1) != null)
				{
					isGetLevelData = true;
				}
				else
				{
					idList.Add(DBManager.GetDBLevel().GetLevelDBDataByID(levelDBData.NextLevelID1).LocationID);
					LevelData.Instance().SetLevelData((uint)levelDBData.NextLevelID1, 4u);
				}
			}
			if (levelDBData.NextLevelID2 > 0)
			{
				if (LevelData.Instance().GetDataByID(levelDBData.NextLevelID2) != null)
				{
					isGetLevelData = true;
				}
				else
				{
					idList.Add(DBManager.GetDBLevel().GetLevelDBDataByID(levelDBData.NextLevelID2).LocationID);
					LevelData.Instance().SetLevelData((uint)levelDBData.NextLevelID2, 4u);
				}
			}
			if (levelDBData.NextLevelID3 > 0)
			{
				if (LevelData.Instance().GetDataByID(levelDBData.NextLevelID3) != null)
				{
					isGetLevelData = true;
				}
				else
				{
					idList.Add(DBManager.GetDBLevel().GetLevelDBDataByID(levelDBData.NextLevelID3).LocationID);
					LevelData.Instance().SetLevelData((uint)levelDBData.NextLevelID3, 4u);
				}
			}
			if (levelDBData.NextLevelID4 > 0)
			{
				if (LevelData.Instance().GetDataByID(levelDBData.NextLevelID4) != null)
				{
					isGetLevelData = true;
				}
				else
				{
					idList.Add(DBManager.GetDBLevel().GetLevelDBDataByID(levelDBData.NextLevelID4).LocationID);
					LevelData.Instance().SetLevelData((uint)levelDBData.NextLevelID4, 4u);
				}
			}

			// Waypoints open only when none of the next stages had a record. For example,
			// NextLevelID1 = 10 with no record and the others at 0 opens one waypoint.
			if (!isGetLevelData && idList.Count > 0)
			{
				zhandouWnd.OpenWayPoint(idList);
			}
		}
		
	}

    /// <summary>
    /// The guide starts only for an id listed in otherLineDic, in NewBie mode, and not yet in
    /// otherLineHasDone; the id is then sent to the server to be saved.
    /// </summary>
    public void otherLineDetectGuide(int DetectID)
    {
        if (DBGuide.otherLineDic.Contains(DetectID) && GameApp.Instance().NewBie == true && DBGuide.otherLineHasDone.Contains(DetectID) == false)
        {
            Debuger.Log("GoTuGuide +++++++++++++++++++++++++++++++++++++" + DetectID);
            GuideWnd gw = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
			gw.GuideStart(DetectID);
            GameApp.GetNetManager().SendReqSaveNewhandGuideID(DetectID);
        }
    }

    /// <summary>
    /// 点击关卡之前，先判断当前选择级别战斗的需求是否满足
    /// </summary>
    private void RefreshLevelContionState()
    {
        // Init with true returns a status: 0 leaves the flag true, 1 sets it true, and any other
        // value, such as 2, sets it false. currentLevelIndex must be an existing key.
        isMetCurrentLevelCondition = true;
        int result = DicLevelTemplate[currentLevelIndex].Init(levelDBData, (LevelWnd.eLevelTaskType)currentLevelIndex, true);
        if (0 != result)
        {
            isMetCurrentLevelCondition = (1 == result) ? true : false;
        }
    }

    //选择头去哪个关卡
    private void ChoseWhatDifficulty(GameObject go)
    {
        // The record must exist; GetFirstChoseDifficulty handles a missing record itself and never
        // calls this without one. Every row except the current one is deselected first.
        Debuger.Log(go.name);
        PerLevelData perLevelData = LevelData.Instance().GetDataByID(levelDBData.ID);

        foreach(KeyValuePair<int,LevelTemplateComponent> kvp in DicLevelTemplate)
        {
            if(kvp.Key != currentLevelIndex)
            {
                kvp.Value.SetSelectThisDifficulty(false);
            }
        }

        // Easy can always be selected. Button 1 is shown only when Easy itself is finished.
        if (go.name.Contains("0"))
        {
            // Callers set currentLevelIndex to a valid key first, as GetFirstChoseDifficulty does
            // before calling.
            DicLevelTemplate[currentLevelIndex].SetSelectThisDifficulty(false);
            currentLevelIndex = 0;

            if(perLevelData.bEasyConditionFinished)
            {
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                go.GetComponent<LevelTemplateComponent>().SetSelectThisDifficulty(true);
            }
            else
            {
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                go.GetComponent<LevelTemplateComponent>().SetSelectThisDifficulty(true);
            }
        }
        // Normal opens once Easy or Normal is finished; otherwise a notification pops up and the
        // selection stays as it was.
        if (go.name.Contains("1"))
        {
            if(perLevelData.bNormalConditionFinished || perLevelData.bEasyConditionFinished)
            {
                DicLevelTemplate[currentLevelIndex].SetSelectThisDifficulty(false);
                currentLevelIndex = 1;
                go.GetComponent<LevelTemplateComponent>().SetSelectThisDifficulty(true);
                if(perLevelData.bNormalConditionFinished)
                {                    
                    btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                }
                else
                {
                    btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);                    
                }
            }
            else
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("29275");
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            }
        }
        // Hard opens once Normal or Hard is finished. As with the other rows, button 1 appears
        // only when the chosen tier itself is finished.
        if (go.name.Contains("2"))
        {
            if(perLevelData.bHardConditionFinished || perLevelData.bNormalConditionFinished)
            {
                DicLevelTemplate[currentLevelIndex].SetSelectThisDifficulty(false);
                currentLevelIndex = 2;
                go.GetComponent<LevelTemplateComponent>().SetSelectThisDifficulty(true);
                if(perLevelData.bHardConditionFinished)
                {
                    btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                }
                else
                {
                    btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                }
            }
            else
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("29275");
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            }
        }
    }

    /// <summary>
    /// A stage with no record yet selects Easy. The checks run in order and the last match wins.
    /// For example, with Easy and Normal done and MaxStarNum 3, Hard ends up selected.
    /// </summary>
    private void GetFirstChoseDifficulty()
    {
        PerLevelData perLevelData = LevelData.Instance().GetDataByID(levelDBData.ID);

        // With no record, Easy is selected directly, without ChoseWhatDifficulty, and button 1 is
        // hidden.
        if (null == perLevelData)
        {
            currentLevelIndex = 0;
            DicLevelTemplate[0].SetSelectThisDifficulty(true);
            btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            return;
        }

        // Each later match calls ChoseWhatDifficulty again and moves the selection. With Easy
        // finished, Normal not finished and MaxStarNum 3, the third check selects Normal and the
        // fourth does not match.
        if (!perLevelData.bEasyConditionFinished)
        {
            currentLevelIndex = 0;
            ChoseWhatDifficulty(DicLevelTemplate[0].gameObject);
        }
        if (perLevelData.bEasyConditionFinished && levelDBData.MaxStarNum == 1)
        {
            currentLevelIndex = 0;
            ChoseWhatDifficulty(DicLevelTemplate[0].gameObject);
        }
        if (perLevelData.bEasyConditionFinished && levelDBData.MaxStarNum > 1)
        {
            currentLevelIndex = 1;
            ChoseWhatDifficulty(DicLevelTemplate[1].gameObject);
        }
        if (perLevelData.bNormalConditionFinished && levelDBData.MaxStarNum > 2)
        {
            currentLevelIndex = 2;
            ChoseWhatDifficulty(DicLevelTemplate[2].gameObject);
        }
    }

    //挑战扫荡
    public void GetSaoDangConfirm(GameObject go)
    {
        // In NewBie mode, a player below the level set by system-open entry 15 only gets that
        // entry's message.
        if (GameApp.Instance().NewBie == true && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(15).PlayerLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(15).LocalID.ToString());
            return;
        }

		// With AP below 60, the notification shows and the AP window opens.
		if (GameApp.GetMainRole().AP < 60)
		{
		    GameApp.GetUIManager().PopNotifyMessageWnd("46");
            OnAPAreaClicked(buyApButton);
			return;
		}

        // _OnConfirm sends this type from its del delegate; OnFightBtnClicked resets it to PVE.
        fightTypeNow = enGameFightType.GAME_FIGHT_TYPE_TEN;
        _OnConfirm();
    }

    public void ResponeSaodangTen(int scale, uint whatDiffy, List<DBRewardRuleItemData> awardList)
    {
        // Closes the waiting window that _OnConfirm opened, then refreshes AP for the amount
        // spent.
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }

		RefreshAp();

        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true,true,eUILayer.MaxLayer);
        string strTitle =  GameApp.GetLocalization().GetText("UILocal", "50268");
        ActiveRewardWnd.Instance.Show(strTitle, awardList, ActiveRewardWnd.WinStyle.Blue);

		// The level-up window opens once, because lvUpGainAP is reset to 0 right after it opens.
		if (GameApp.GetMainRole().lvUpGainAP > 0)
		{
            GameApp.GetUIManager().OpenWnd("LevelUpWnd", true, true, eUILayer.MaxLayer);
			GameApp.GetMainRole().lvUpGainAP = 0;
		}
    }
}
