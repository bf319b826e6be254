/*
 * Drives the battle screen's interface and its end-of-battle reward panel. OnOpen restores the
 * saved playback speed (capped at 4), looks up and hides the popup, reward and template nodes,
 * stretches the reward backdrop to the screen, and wires the speed, skip and replay buttons.
 * During a fight, callers build health-bar slots for each side from replay creature data, update
 * them by position, and set the round label. Meanwhile Update pulses the speed and skip buttons
 * according to player level, VIP and fight type. When the fight ends, PopWnd(Result) fills the
 * reward panel through a branch chosen by battle type, and a click on the panel leaves for the
 * scene that matches that type. The speed level is kept in step across the "BaseTimeScale"
 * preference, Time.timeScale and the speed sprite name; OnClose sets the time scale back to 1 and
 * drops every cached node, so OnOpen has to run before any other member is used.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using ProtoBuf;

/// <summary>
/// Relies on BaseWnd for WndRootGameobject, IsActive and CloseWnd. Every node lookup below is a
/// path under WndRootGameobject, so renaming nodes in the prefab breaks these lookups.
/// </summary>
public class BattleWnd : BaseWnd
{
    /////////////////////////////////////////////////////////////////////////
    //						------编辑器需绑定数据------                    //
    /////////////////////////////////////////////////////////////////////////

    public GameObject goSkillNameTemplate; // 绑定技能名称模板
    /// <summary>
    /// The editor binding is optional: OnOpen falls back to the root's PopBlood child when this is
    /// null. OnClose nulls it, so each open resolves it again.
    /// </summary>
    public GameObject goPopBloodTemplate; // 绑定气血模板
    public Transform TranRight; // 绑定右边：包括右边栏（五星，XX图鉴等）
    public Transform TranLeft; // 绑定左边：包括左边栏（战斗ID,左边XX图鉴等）
    /// <summary>
    /// OnOpen adds it or reads it from the root when it is not bound. The skip button
    /// force-destroys its effects before ending the replay.
    /// </summary>
    public BattleWndSkillNameEffect EffectComp; // 绑定技能名称特效管理器
    public GameObject goBattlePreUITemplate; // 绑定战力比较模板
    /// <summary>
    /// Handled like EffectComp: added or looked up in OnOpen, and force-destroyed on skip.
    /// </summary>
    public BattlePreAppearUI BattlePreAppearComp; // 绑定战力比较特效管理器

    ////////////////////////////////////////////////////////////
    //				------编辑器需绑定数据------              //
    //              entry项目已经设置好                       //
    ////////////////////////////////////////////////////////////
    public UISprite SpeedupSprite;
    /////////////////////////////////////////////////////////////////////////
    //						        编辑器数据						       //
    /////////////////////////////////////////////////////////////////////////

    // 战斗Entry的公共节点
    private GameObject BattleSlotTemple;
    // 战斗的部分节点
    private GameObject goBattleWnd;
    /// <summary>
    /// Full-screen popup used for both the battle-start banner and the result state. Clicks reach
    /// OnPopWndClick only through the BoxCollider that OnOpen adds, and that collider is switched
    /// off while animations play.
    /// </summary>
    private GameObject goPopWnd;
    private GameObject goPopRewardWnd;
    private GameObject goPopRewardContent;
    private GameObject goPopRewardBack;

    /// <summary>
    /// Its enabled state also works as a one-shot guard. OnSkipBtnClicked ends the replay only
    /// while it is enabled and disables it at the same moment, so repeated clicks end the replay
    /// once.
    /// </summary>
    private UIButton uiSkipBtn;
    private Transform SkipBtn;
    private Transform SpeedupBtn;

    private GameObject goBattleTips;
    private UILabel battleTipsLbl;

    /// <summary>
    /// Pulse tweens on the two buttons. Update switches them on or off every frame to draw
    /// attention to a speed or skip option.
    /// </summary>
    private TweenScale tweenSpeedBtn;
    /// <summary>
    /// Curve captured from the speed tween during setup. Update re-applies it when it turns that
    /// tween into a linear loop.
    /// </summary>
    private AnimationCurve speenBtnCurve;
    private TweenScale tweenSkipBtn;
    /// <summary>
    /// Slot objects for each side, named by creature position index. The clearing loops treat names
    /// 1 to 3 as attack slots and 4 to 6 as defend slots, and UpdateSlot routes positions below 4
    /// to the attack list.
    /// </summary>
    private List<GameObject> goAttackSlotList;
    private List<GameObject> goDefendSlotList;

    private UILabel RoundNumLbl;
    private UILabel tipsLbl;
    private Transform TranBottomRight;
    private Transform TranTopLeft;
    /// <summary>
    /// Set by the replay button and cleared on close. While it is true, Update and the skip handler
    /// ignore the level-based skip gate entirely.
    /// </summary>
    private bool bReplay;
    /////////////////////////////////////////////////////////////////////////
    //					数据
    /////////////////////////////////////////////////////////////////////////
    // 战斗结束时弹回奖励界面用
    private bool bPopConditionReward;
    /// <summary>
    /// Filled lazily by Update from the level window's fight level. When no data exists it stays
    /// null, which Update's gate treats as an unfinished level, so the lookup is repeated on each
    /// frame.
    /// </summary>
    private PerLevelData perLevelData;
    private PopRewardResultComponent resultComp;
    private PopRewardEarnComponent earnComp;
    private NewPopRewardWndComponent newPopRewardWndComp;
    private bool bIsBaseReward;

    private UISprite sprtBackBorder;

    /// <summary>
    /// Recomputed by the level-reward logic. It is true when the easy or hard tier was newly
    /// completed and false in every other case, including a newly completed normal tier.
    /// </summary>
    private bool isNeedReturnPushMap = false;
    public bool IsNeedReturnPushMap
    {
        get { return this.isNeedReturnPushMap; }
    }

    private int clickedBattleFailedButtonIndex = 0;
    public int ClickedBattleFailedButtonIndex
    {
        get { return this.clickedBattleFailedButtonIndex; }
        set { this.clickedBattleFailedButtonIndex = value; }
    }

    /// <summary>
    /// Start positions of the first slot in each anchor. The top-left row grows to the right and
    /// the bottom-right row to the left; the sign of the spacing produces the mirroring.
    /// </summary>
    private float fTopLeftBeginX = 132f;
    private float fTopLeftBeginY = -31f;

    private float fBottomRightBeginX = -132f;
    private float fBottomRightBeginY = 31f;

    //血条缩放后的
    private float fBloodSpacing = 261f;
    public void SetIsNeedReturnPushMap(bool isNeed)
    {
        this.isNeedReturnPushMap = isNeed;
    }

    /// <summary>
    /// Card reward ids for monster fights; -1 means none. SetBattleResult fills them only while
    /// both are still -1. OnPopWndClick, ResetCardRewardState and the older reward-board callback
    /// set them back to -1, so a value from SetCardReward lasts until the result is left.
    /// </summary>
    int cardRewardA = -1, cardRewardB = -1;
    public int CardRewardA
    {
        get
        {
            return this.cardRewardA;
        }
    }
    public int CardRewardB
    {
        get
        {
            return this.cardRewardB;
        }
    }
    protected override void OnOpen()
    {
        // Restores the saved speed, defaulting to 2. A stored value above 4 counts as invalid, so
        // both the preference and the live scale fall back to 2. Values up to 4 are used as they
        // are here and are adjusted later by InitSpeedupLabel.
        Time.timeScale = PlayerPrefs.GetFloat("BaseTimeScale", 2.0f);
        if (Time.timeScale > 4.0f)
        {
            PlayerPrefs.SetFloat("BaseTimeScale", 2.0f);
            Time.timeScale = 2.0f;
        }

        // Cleared on each open, as it is in CallBackEnterPrologue.
        bPopConditionReward = false;

        // The lists are created anew on each open, so slots tracked during an earlier open are no
        // longer tracked and are not destroyed by InitBloodTemplate.
        goAttackSlotList = new List<GameObject>();
        goDefendSlotList = new List<GameObject>();

        // The slot template stays hidden; InitBloodTemplate clones it and activates each clone.
        BattleSlotTemple = WndRootGameobject.transform.Find("BattleSlot").gameObject;
        NGUITools.SetActive(BattleSlotTemple, false);

        goBattleWnd = WndRootGameobject.transform.Find("BattleWnd").gameObject;

        goPopWnd = WndRootGameobject.transform.Find("PopWnd").gameObject;
        // The collider and the click handler are added together, only when the popup has no
        // collider yet. A prefab that already carries a collider gets no click handler from here.
        // The size covers the 960 by 640 design screen.
        BoxCollider pwbc = goPopWnd.GetComponent<BoxCollider>();
        if (pwbc == null)
        {
            pwbc = goPopWnd.AddComponent<BoxCollider>();
            pwbc.size = new Vector3(960f, 640f, -10.0f);

            UIEventListener.Get(goPopWnd).onClick = OnPopWndClick;
        }
        NGUITools.SetActive(goPopWnd, false);

        //奖励结果板
        goPopRewardWnd = WndRootGameobject.transform.Find("PopRewardWnd").gameObject;
        //奖励结果对话框
        goPopRewardContent = goPopRewardWnd.transform.Find("PopRewardContent").gameObject;
        // The reward content collider starts disabled. HideRewardPopWnd disables it again whenever
        // the older reward boards are hidden.
        BoxCollider prcbc = goPopRewardContent.GetComponent<BoxCollider>();
        if (prcbc == null)
        {
            prcbc = goPopRewardContent.AddComponent<BoxCollider>();
            prcbc.size = new Vector3(960f, 640f, 0.0f);
            prcbc.enabled = false;
        }
        //奖励背景
        goPopRewardBack = goPopRewardWnd.transform.Find("PopRewardBack").gameObject;
        //确认文字提示
        if (null == tipsLbl)
        {
            // Each lookup is guarded by a null check, so a label that is already set is kept;
            // OnClose clears them all, which forces a fresh lookup on the next open.
            tipsLbl = goPopRewardBack.transform.Find("TipsLbl").GetComponent<UILabel>();
        }
        if (null == RoundNumLbl)
        {
            RoundNumLbl = WndRootGameobject.transform.Find("BattleWnd/Anchor-BottomLeft/RoundNum/RoundLbl").GetComponent<UILabel>();
        }
        if (goBattleTips == null)
        {
            goBattleTips = WndRootGameobject.transform.Find("BattleTips").gameObject;
        }
        if (battleTipsLbl == null)
        {
            battleTipsLbl = goBattleTips.transform.Find("BattleTipsLabel").GetComponent<UILabel>();
            // The default tip text is set only when the label is first found. SetBattleTips
            // replaces it later by key.
            battleTipsLbl.text = GameApp.GetLocalization().GetText("UILocal", "60299");
        }
        // Tips start hidden. ShowBattleTips also keeps them hidden in prologue reports, whatever
        // the caller asks for.
        ShowBattleTips(false);
        //背景UIStretch
        GameObject useBackFill;//UIStretch
        UIStretch UIStretchBack;	//UIStretch    
        // Each of the five backdrop pieces gets a UIStretch against the UI camera, sized as the
        // piece's scale over the 960 by 640 design size. For example, a Fill scaled 960 by 320
        // gets 1 by 0.5, so it stretches to the full screen width and half the screen height.
        useBackFill = goPopRewardBack.transform.Find("Fill").gameObject;
        UIStretchBack = useBackFill.GetComponent<UIStretch>();
        if (null == UIStretchBack)
        {
            UIStretchBack = useBackFill.AddComponent<UIStretch>();
        }
        UIStretchBack.uiCamera = GameApp.GetUIManager().GetUICamera();
        UIStretchBack.style = UIStretch.Style.Both;
        UIStretchBack.initialSize = new Vector2(useBackFill.transform.localScale.x / 960f,
                                                useBackFill.transform.localScale.y / 640f);
        UIStretchBack.relativeSize = new Vector2(useBackFill.transform.localScale.x / 960f,
                                                 useBackFill.transform.localScale.y / 640f);
        //上边界的UIStretch        
        useBackFill = goPopRewardBack.transform.Find("BorderUp").gameObject;
        UIStretchBack = useBackFill.GetComponent<UIStretch>();
        if (null == UIStretchBack)
        {
            UIStretchBack = useBackFill.AddComponent<UIStretch>();
        }
        UIStretchBack.uiCamera = GameApp.GetUIManager().GetUICamera();
        UIStretchBack.style = UIStretch.Style.Both;
        UIStretchBack.initialSize = new Vector2(useBackFill.transform.localScale.x / 960f,
                                                useBackFill.transform.localScale.y / 640f);
        UIStretchBack.relativeSize = new Vector2(useBackFill.transform.localScale.x / 960f,
                                                 useBackFill.transform.localScale.y / 640f);
        //renwudonghuabeijing的UIStretch
        useBackFill = goPopRewardBack.transform.Find("BoxAnimBackground").gameObject;
        UIStretchBack = useBackFill.GetComponent<UIStretch>();
        if (null == UIStretchBack)
        {
            UIStretchBack = useBackFill.AddComponent<UIStretch>();
        }
        UIStretchBack.uiCamera = GameApp.GetUIManager().GetUICamera();
        UIStretchBack.style = UIStretch.Style.Both;
        UIStretchBack.initialSize = new Vector2(useBackFill.transform.localScale.x / 960f,
                                                useBackFill.transform.localScale.y / 640f);
        UIStretchBack.relativeSize = new Vector2(useBackFill.transform.localScale.x / 960f,
                                                 useBackFill.transform.localScale.y / 640f);
        //下方边界的UIStretch
        useBackFill = goPopRewardBack.transform.Find("BorderDown").gameObject;
        UIStretchBack = useBackFill.GetComponent<UIStretch>();
        if (null == UIStretchBack)
        {
            UIStretchBack = useBackFill.AddComponent<UIStretch>();
        }
        UIStretchBack.uiCamera = GameApp.GetUIManager().GetUICamera();
        UIStretchBack.style = UIStretch.Style.Both;
        UIStretchBack.initialSize = new Vector2(useBackFill.transform.localScale.x / 960f,
                                                useBackFill.transform.localScale.y / 640f);
        UIStretchBack.relativeSize = new Vector2(useBackFill.transform.localScale.x / 960f,
                                                 useBackFill.transform.localScale.y / 640f);
        //边框的UIStretch
        useBackFill = goPopRewardBack.transform.Find("Border").gameObject;
        UIStretchBack = useBackFill.GetComponent<UIStretch>();
        if (null == UIStretchBack)
        {
            UIStretchBack = useBackFill.AddComponent<UIStretch>();
        }
        UIStretchBack.uiCamera = GameApp.GetUIManager().GetUICamera();
        UIStretchBack.style = UIStretch.Style.Both;
        UIStretchBack.initialSize = new Vector2(useBackFill.transform.localScale.x / 960f,
                                                useBackFill.transform.localScale.y / 640f);
        UIStretchBack.relativeSize = new Vector2(useBackFill.transform.localScale.x / 960f,
                                                 useBackFill.transform.localScale.y / 640f);
        // The Border sprite is kept, and its stretch is then disabled, so unlike the other four
        // pieces it keeps its authored scale.
        sprtBackBorder = useBackFill.GetComponent<UISprite>();

        useBackFill.GetComponent<UIStretch>().enabled = false;
        
        // The result board and the new reward panel both start hidden; PopWnd and the reward-board
        // callback show them at the end of the fight.
        resultComp = goPopRewardWnd.transform.Find("PopRewardResult").GetComponent<PopRewardResultComponent>();
        NGUITools.SetActive(resultComp.gameObject, false);
		
		newPopRewardWndComp = WndRootGameobject.transform.Find("NewPopRewardWnd").GetComponent<NewPopRewardWndComponent>();
		NGUITools.SetActive(newPopRewardWndComp.gameObject, false);
		
		// Clicking the new panel's shade takes the same exit path as the popup. RegDelegate here
		// is paired with RemoveDelegate in OnClose.
		UIEventListener.Get(newPopRewardWndComp.sprtShade.gameObject).onClick = OnPopWndClick;
		UIEventListener.Get(newPopRewardWndComp.goReplayButton).onClick = OnReplayButtonClick;
		newPopRewardWndComp.RegDelegate();

        earnComp = goPopRewardWnd.transform.Find("PopRewardEarn").GetComponent<PopRewardEarnComponent>();
        NGUITools.SetActive(earnComp.gameObject, false);

        // Replay from the older result board goes through the same handler as the new panel's
        // replay button. The button stays hidden until OnAllAnimFinished shows it.
        UIEventListener.Get(resultComp.goBtnReplay).onClick += OnReplayButtonClick;
        NGUITools.SetActive(resultComp.goBtnReplay, false);

        // The info text is localized once per open from a fixed key.
        string info = GameApp.GetLocalization().GetText("UILocal", "10024");
        goPopRewardContent.transform.Find("InfoLbl").GetComponent<UILabel>().text = info;

        NGUITools.SetActive(goPopRewardContent, false);

        NGUITools.SetActive(goPopRewardBack, false);

        //技能名称
        if (goSkillNameTemplate == null)
        {
            // A bound template is used when there is one; otherwise the root's child is used.
            // Either way it is kept hidden as a template.
            goSkillNameTemplate = WndRootGameobject.transform.Find("CommonSkillNameTemplate").gameObject;
        }
        NGUITools.SetActive(goSkillNameTemplate, false);

        // The component is added only when the root has none. Otherwise the field keeps its editor
        // binding, and is re-read from the root only when empty.
        if (WndRootGameobject.GetComponent<BattleWndSkillNameEffect>() == null)
        {
            EffectComp = WndRootGameobject.AddComponent(typeof(BattleWndSkillNameEffect)) as BattleWndSkillNameEffect;
        }
        if (EffectComp == null)
        {
            EffectComp = WndRootGameobject.GetComponent<BattleWndSkillNameEffect>();
        }

        // 战力比较模板
        if (goBattlePreUITemplate == null)
        {
            goBattlePreUITemplate = WndRootGameobject.transform.Find("BattlePreAppearUI").gameObject;
        }
        NGUITools.SetActive(goBattlePreUITemplate, false);

        // The power-compare component follows the same add-then-look-up rule as the skill name
        // effect above.
        if (WndRootGameobject.GetComponent<BattlePreAppearUI>() == null)
        {
            BattlePreAppearComp = WndRootGameobject.AddComponent(typeof(BattlePreAppearUI)) as BattlePreAppearUI;
        }
        if (BattlePreAppearComp == null)
        {
            BattlePreAppearComp = WndRootGameobject.GetComponent<BattlePreAppearUI>();
        }

        //气血管理模板
        if (goPopBloodTemplate == null)
        {
            // The health template is hidden the same way. This one uses GameObject.SetActive
            // rather than NGUITools.
            goPopBloodTemplate = WndRootGameobject.transform.Find("PopBlood").gameObject;
        }
        goPopBloodTemplate.SetActive(false);

        // InitBloodTemplate uses the bottom-right anchor as the parent for attack slots and the
        // top-left anchor for defend slots.
        TranBottomRight = WndRootGameobject.transform.Find("BattleWnd/Anchor-BottomRight");
        TranTopLeft = WndRootGameobject.transform.Find("BattleWnd/Anchor-Topleft");
        TranRight = WndRootGameobject.transform.Find("BattleWnd/Anchor-Right");
        TranLeft = WndRootGameobject.transform.Find("BattleWnd/Anchor-Left");
        //资源加载
        InitSpeedupLabel();

        // AddEventListener caches the speed and skip tweens that Update reads on every frame, so
        // it must run before the first Update.
        AddEventListener();
        DetectGuide();

    }

	/// <summary>
	/// Opens and starts the guide only when all four checks pass: the current guide id exists in
	/// the guide table, the player is flagged as new, the guide window is closed, and the first
	/// step of that guide targets this window.
	/// </summary>
	public void DetectGuide()
	{
		GuideWnd guideW = GameApp.GetUIManager().GetWnd(UIWndName.GuideWnd) as GuideWnd;

		if (DBManager.GetDBGuide().GetGuideDoc().ContainsKey(guideW.NowBigSaveID)
            && GameApp.Instance().NewBie 
		    && guideW.IsOpen() == false
            && GuideWnd.myGuideList[guideW.NowBigSaveID][0].ExcuteWnd == "BattleWnd")
    	{
			Debuger.Log(
				"DetectGuide^^^^^^^^^^^^^^^^^^^^^^^^^^^^^DBGuide.GameNowGuideStep" + DBGuide.GameNowGuideStep + "guideW.NowBigSaveID" + guideW.NowBigSaveID);

    		// The guide window opens on the top layer before GuideInit and GuideStart run for the
    		// same id.
    		GameApp.GetUIManager().OpenWnd(UIWndName.GuideWnd, false, true, eUILayer.MaxLayer);

            guideW.GuideInit();
            guideW.GuideStart(guideW.NowBigSaveID);
        }
	}
    /// <summary>
    /// 每帧更新
    /// </summary>
    public override void Update()
    {
        // While the window is inactive nothing changes, so the tweens keep whatever state they
        // were last given.
        if(IsActive() == false)
        {
            return;
        }
        // From the level in system-open entry 18 upward, the speed button pulses while the sprite
        // shows the lowest speed, or the middle speed for VIP 3 and above. In other words it
        // pulses while another tap would raise the speed. Below that level, or at top speed, it
        // stays still.
        if (GameApp.GetMainRole() != null && GameApp.GetMainRole().Level >= DBManager.GetDBFileMerge().GetSystemOpen(18).PlayerLevel)
        {
            // 达到倍速开启等级
            if (SpeedupSprite.spriteName.Equals("01") || (SpeedupSprite.spriteName.Equals("02") && GameApp.GetMainRole().VIPLevel >= 3))
            {
                tweenSpeedBtn.enabled = true;
                // The tween is set up once as a 0.4 s linear loop using the saved curve; the
                // method and style checks keep later frames from rewriting it.
                if (tweenSpeedBtn.method != UITweener.Method.Linear)
                {
                    tweenSpeedBtn.method = UITweener.Method.Linear;
                    tweenSpeedBtn.animationCurve = speenBtnCurve;
                    tweenSpeedBtn.duration = 0.4f;
                }
                if (tweenSpeedBtn.style != UITweener.Style.Loop)
                {
                    tweenSpeedBtn.style = UITweener.Style.Loop;
                }
            }
            else
            {
                tweenSpeedBtn.enabled = false;
            }
        }
        else
        {
            tweenSpeedBtn.enabled = false;
        }

        

        // Skip pulsing is decided here only under the speed/skip rule and outside replays.
        // Otherwise the tween keeps its last state.
        if (GameApp.Instance().BattleUseSpeedupSkipRule && !bReplay)
        {
            if (perLevelData == null)
            {
                LevelWnd levelWnd = GameApp.GetUIManager().GetWnd(UIWndName.LevelWnd) as LevelWnd;
                perLevelData = LevelData.Instance().GetDataByID(levelWnd.FightLevelID);
            }

            // The skip gate applies to PVE fights where the easy condition is newly finished or
            // not yet finished (a level with no data has not been finished), to offline level
            // reports, and to dungeon fights.
            bool condition = (GameApp.GetReplayManager().CurGameFightType == enGameFightType.GAME_FIGHT_TYPE_PVE
                              && ((perLevelData != null && perLevelData.bEasyConditionFinished && perLevelData.bEasyNew)
                                || perLevelData == null || perLevelData.bEasyConditionFinished == false))
                    || GameApp.GetReplayManager().OfflineReportType == enOfflineFightType.OFFLINE_FIGHT_TYPE_LEVEL
                    || GameApp.GetReplayManager().CurGameFightType == enGameFightType.GAME_FIGHT_TYPE_Dungeon;
            // Inside the gated fight types, the skip button pulses only for player levels from the
            // entry-17 open level up to 10 inclusive. Every other fight type keeps it pulsing.
            if (condition)
            {
                DBSystemOpenData opendata = DBManager.GetDBFileMerge().GetSystemOpen(17);
                if (GameApp.GetMainRole().Level >= opendata.PlayerLevel
                    && GameApp.GetMainRole().Level < 11)
                {
                    tweenSkipBtn.enabled = true;
                }
                else
                {
                    tweenSkipBtn.enabled = false;
                } 
            }
            else
            {
                tweenSkipBtn.enabled = true; 
            }
        }
    }
    /// <summary>
    /// 添加事件监听
    /// </summary>
    private void AddEventListener()
    {
        // 加速按钮
        SpeedupBtn = WndRootGameobject.transform.Find("BattleWnd/Anchor-BottomLeft/SpeedupBtn");
        // The speed tween and its curve are read here for Update. The node at this path must
        // exist, because the component is read from it at once.
        tweenSpeedBtn = SpeedupBtn.GetComponent<TweenScale>();
        speenBtnCurve = tweenSpeedBtn.animationCurve;
        if (SpeedupBtn != null)
        {
            UIEventListener.Get(SpeedupBtn.gameObject).onClick = OnSpeedupBtnClicked;
        }

        // 跳过按钮
        SkipBtn = WndRootGameobject.transform.Find("BattleWnd/Anchor-TopRight/SkipBtn");
        tweenSkipBtn = SkipBtn.GetComponent<TweenScale>();
        // The button is fetched when missing and then enabled, so a fresh open can skip again
        // after an earlier skip disabled it.
        if (uiSkipBtn == null)
        {
            uiSkipBtn = SkipBtn.gameObject.GetComponent<UIButton>();
        }
        uiSkipBtn.enabled = true;
        if (SkipBtn != null)
        {
            // Plain assignment replaces any earlier click handler on the node rather than adding
            // another.
            UIEventListener.Get(SkipBtn.gameObject).onClick = OnSkipBtnClicked;
        }
    }

    /// <summary>
    /// 关闭时
    /// </summary>
    protected override void OnClose()
    {
		// Delegate removal comes first, while newPopRewardWndComp is still referenced; it is
		// nulled below.
		newPopRewardWndComp.RemoveDelegate();

        base.OnClose();

        // Nulling the editor-bound fields as well makes OnOpen resolve them from the root next
        // time, even if they were bound in the editor.
        goSkillNameTemplate = null;
        goPopBloodTemplate = null;

        TranRight = null;
        TranLeft = null;

        EffectComp = null;
        goBattlePreUITemplate = null;
        BattlePreAppearComp = null;

        BattleSlotTemple = null;
        // 战斗的部分节点
        goBattleWnd = null;
        goPopWnd = null;
        goPopRewardWnd = null;
        goPopRewardContent = null;
        goPopRewardBack = null;

        uiSkipBtn = null;
        SkipBtn = null;
        SpeedupBtn = null;

        TranBottomRight = null;
        TranTopLeft = null;

        resultComp = null;
        earnComp = null;
		newPopRewardWndComp = null;

        perLevelData = null;

        SpeedupSprite = null;
        RoundNumLbl = null;
        tipsLbl = null;

        sprtBackBorder = null;

        // Replay mode ends with the window, so the next open applies the skip gate again.
        bReplay = false;
        goBattleTips = null;
        battleTipsLbl = null;
        // The time scale goes back to 1 for whatever follows the battle. The saved speed
        // preference is left for the next open.
        Time.timeScale = 1.0f;
    }


    /// <summary>
    /// 设置是否隐藏掉BattleWnd
    /// </summary>
    /// <param name="bHide"></param>
    public void SetBattleWndHide(bool bHide)
    {
        // The flag goes straight to SetActive, so true shows the battle HUD and false hides it.
        // PopWnd(Result) passes false and the replay button passes true.
        goBattleWnd.SetActive(bHide);
    }
    public  void ShowBattleTips(bool bShow)
    {
        if (goBattleTips != null)
        {
            // In prologue reports the tips are always hidden, whatever bShow says.
            if (GameApp.GetReplayManager().OfflineReportType == enOfflineFightType.OFFLINE_FIGHT_TYPE_PROLOGUE)
            {
                goBattleTips.SetActive(false);
            }
            else
            {
                goBattleTips.SetActive(bShow);
            }
        }
    }
    public void SetBattleTips(string key)
    {
        // Does nothing until OnOpen has found the label.
        if (battleTipsLbl != null)
        {
            battleTipsLbl.text = GameApp.GetLocalization().GetText("UILocal", key);
        }
    }
    /// <summary>
    /// Rebuilds one side's slots from the creature's pet list. It destroys the tracked slots named
    /// for that side's positions and clears the list. It then clones the slot template once per pet
    /// under the side's anchor, names each clone by its PosIndex, and lays the clones out in a row
    /// 261 apart.
    /// </summary>
    public void InitBloodTemplate(ReplayInitCreatureInfo creature, bool isAttack)
    {
        GameObject parent = null;
        float fBeginX = 0, fBeginY = 0;
        float fSpacing = 0;

        if (isAttack)
        {
            parent = TranBottomRight.gameObject;
            fBeginX = fBottomRightBeginX;
            fBeginY = fBottomRightBeginY;
            // The attack row runs leftward. With three pets, i = 0 lands at -132 + 2 × -261 = -654
            // and i = 2 at -132, so the last pet sits nearest the corner.
            fSpacing = -fBloodSpacing;

            // 删除之前生成的血条模板
            if (goAttackSlotList.Count > 0)
            {
                // Only entries named with this side's positions are destroyed; any other entry is
                // simply dropped from the list. DestroyImmediate removes them at once, before
                // clones with the same names are created.
                for (int i = 0; i < goAttackSlotList.Count; ++i)
                {
                    if (goAttackSlotList[i].name.Equals("1")
                        || goAttackSlotList[i].name.Equals("2")
                        || goAttackSlotList[i].name.Equals("3"))
                    {
                        GameObject.DestroyImmediate(goAttackSlotList[i]);
                    }
                }
                goAttackSlotList.Clear();
            }
        }
        else
        {
            parent = TranTopLeft.gameObject;
            fBeginX = fTopLeftBeginX;
            fBeginY = fTopLeftBeginY;
            // The defend row runs rightward from the top-left corner: i = 0 at 132, i = 1 at 393
            // and i = 2 at 654.
            fSpacing = fBloodSpacing;
            // 删除之前生成的血条模板
            if (goDefendSlotList.Count > 0)
            {
                for (int i = 0; i < goDefendSlotList.Count; ++i)
                {
                    if (goDefendSlotList[i].name.Equals("4")
                        || goDefendSlotList[i].name.Equals("5")
                        || goDefendSlotList[i].name.Equals("6"))
                    {
                        GameObject.DestroyImmediate(goDefendSlotList[i]);
                    }
                }
                goDefendSlotList.Clear();
            }
        }
        // An empty pet list leaves the side with no slots after clearing.
        for (int i = 0; i < creature.ReplayInitPetList.Count; ++i)
        {
            GameObject go = NGUITools.AddChild(parent, BattleSlotTemple);
            NGUITools.SetActive(go, true);

            BattleSlotComponent comp = go.GetComponent<BattleSlotComponent>();
            Transform tran = go.transform;

            // The name is the key that UpdateSlot and the clearing loops match on, so two pets
            // with the same PosIndex produce two slots that both match.
            go.name = creature.ReplayInitPetList[i].PosIndex.ToString();
            comp.InitComp(creature.ReplayInitPetList[i], true);
            if (isAttack)
            {
                // The slots sit at z -1, in front of the anchor's other widgets on that axis.
                tran.localPosition = new Vector3(fBeginX + ((creature.ReplayInitPetList.Count - 1 - i) * fSpacing), fBeginY, -1.0f);
                goAttackSlotList.Add(go);
            }
            else
            {
                tran.localPosition = new Vector3(fBeginX + (i * fSpacing), fBeginY, -1.0f);
                goDefendSlotList.Add(go);
            }
        }
    }

    /// <summary>
    /// Clears one side and then calls InitBloodTemplate, which clears that side again. The second
    /// pass finds an empty list and just rebuilds.
    /// </summary>
    public void ReInitBloodTemplate(ReplayInitCreatureInfo creature, bool isAttack)
    {
        if (isAttack)
        {
            // 删除之前生成的血条模板
            if (goAttackSlotList.Count > 0)
            {
                for (int i = 0; i < goAttackSlotList.Count; ++i)
                {
                    if (goAttackSlotList[i].name.Equals("1")
                        || goAttackSlotList[i].name.Equals("2")
                        || goAttackSlotList[i].name.Equals("3"))
                    {
                        GameObject.DestroyImmediate(goAttackSlotList[i]);
                    }
                }
                goAttackSlotList.Clear();
            }
        }
        else
        {
            // 删除之前生成的血条模板
            if (goDefendSlotList.Count > 0)
            {
                for (int i = 0; i < goDefendSlotList.Count; ++i)
                {
                    if (goDefendSlotList[i].name.Equals("4")
                        || goDefendSlotList[i].name.Equals("5")
                        || goDefendSlotList[i].name.Equals("6"))
                    {
                        GameObject.DestroyImmediate(goDefendSlotList[i]);
                    }
                }
                goDefendSlotList.Clear();
            }
        }

        InitBloodTemplate(creature, isAttack);
    }

    /// <summary>
    /// 更新血条
    /// </summary>
    public void UpdateSlot(uint pos,
        int differHPCur, int differATKCur, int differATKOriginal)
    {
        // Positions below 4 are searched in the attack list and all others in the defend list. The
        // match is by slot name, so a position without a slot changes nothing.
        if (pos < 4)
        {
            foreach (var slot in goAttackSlotList)
            {
                if (slot.name.Equals(pos.ToString()))
                {
                    var comp = slot.GetComponent<BattleSlotComponent>();
                    // The slot value is always updated. The colored flash and the punch run only
                    // when the Performance preference is non-zero, which is not the case when it
                    // was never set, because GetInt then returns 0.
                    comp.UpdateSlot(differATKOriginal);
                    if (PlayerPrefs.GetInt("Performance") != 0)
                    {
                        // Any drop in current HP or attack makes the flash red; green appears only
                        // when both changes are zero or positive.
                        if (differHPCur < 0 || differATKCur < 0)
                        {
                            comp.SetBGEffectRedActive(true);
                        }
                        else
                        {
                            comp.SetBGEffectGreenActive(true);
                        }

                        Vector3 punChScale = new Vector3(1.5f, 1.5f, 1.0f);
                        // A 1.5× punch over 1 s. When it ends, iTween calls OnPunchScaleComplete
                        // on the slot object.
                        iTween.PunchScale(slot, iTween.Hash("amount", punChScale, "time", 1f, "oncomplete", "OnPunchScaleComplete"));
                    }
                }
            }
        }
        else
        {
            foreach (var slot in goDefendSlotList)
            {
                if (slot.name.Equals(pos.ToString()))
                {
                    var comp = slot.GetComponent<BattleSlotComponent>();
                    comp.UpdateSlot(differATKOriginal);
                    if (PlayerPrefs.GetInt("Performance") != 0)
                    {
                        if (differHPCur < 0 || differATKCur < 0)
                        {
                            comp.SetBGEffectRedActive(true);
                        }
                        else
                        {
                            comp.SetBGEffectGreenActive(true);
                        }

                        Vector3 punChScale = new Vector3(1.5f, 1.5f, 1.0f);
                        // Defend side: same flash and punch as the attack side above.
                        iTween.PunchScale(slot, iTween.Hash("amount", punChScale, "time", 1f, "oncomplete", "OnPunchScaleComplete"));
                    }
                }
            }
        }
    }

    public void UpdateRoundNum(uint round)
    {
        // A round of 0 is rejected with a warning and leaves the label unchanged; shown rounds
        // start at 1.
        if (round < 1)
        {
            Debuger.LogWarning("round error!" + round);
            return;
        }

        RoundNumLbl.text = round.ToString();
    }

    public void SetCardReward(int cardA = -1, int cardB = -1)
    {
        // Calling it with no arguments clears both ids to -1, the same as ResetCardRewardState.
        this.cardRewardA = cardA;
        this.cardRewardB = cardB;
    }
    public void EnableSkipBtn(bool enable)
    {
        // This is the flag OnSkipBtnClicked checks before ending the replay, so disabling it stops
        // the skip button from ending the replay.
        uiSkipBtn.enabled = enable;
    }

    /// <summary>
    /// 是否显示跳过战斗按钮
    /// </summary>
    /// <param name="show"></param>
    public void ShowSkipBtn(bool show)
    {
        // SkipBtn is found in AddEventListener, so this and ShowSpeedupBtn need OnOpen to have
        // run.
        SkipBtn.gameObject.SetActive(show);
    }
    /// <summary>
    /// 是否显示战斗加速按钮
    /// </summary>
    /// <param name="show"></param>
    public void ShowSpeedupBtn(bool show)
    {
        SpeedupBtn.gameObject.SetActive(show);
    }

    /// <summary>
    /// 激活弹出器
    /// </summary>
    /// <param name="type"></param>
    public void PopWnd(PopWndType type)
    {
        // Shows the shared popup and then configures it by type; a type without a case just shows
        // it.
        NGUITools.SetActive(goPopWnd, true);
        UISprite sprite = goPopWnd.transform.Find("SpritePop").GetComponent<UISprite>();
        UIPanel panel = goPopWnd.GetComponent<UIPanel>();
        switch (type)
        {
            case PopWndType.BattleBeginUI:
                // The collider is off during the banner, so a click cannot start the exit path in
                // OnPopWndClick while the fight runs.
                BoxCollider bc = goPopWnd.GetComponent<BoxCollider>();
                bc.enabled = false;

                sprite.spriteName = "BATTLE";
                sprite.MakePixelPerfect();

                // The panel starts transparent, and both tweens last 1 s: scale toward 2× with a
                // bounce, and alpha up to 1. When the alpha tween finishes, the popup is hidden
                // again.
                Vector3 vec = new Vector3(2, 2, 1);
                panel.alpha = 0;

                TweenScale ts = TweenScale.Begin(goPopWnd, 1.0f, vec);
                ts.method = UITweener.Method.BounceIn;

                TweenAlpha ta = TweenAlpha.Begin(goPopWnd, 1.0f, 1.0f);
                ta.onFinished = OnBattleBeginTweenFinished;
                break;
            case PopWndType.Result:
                {
                    // Hides the battle HUD behind the result.
                    SetBattleWndHide(false);
                    // The victory show is cleared only when the Performance preference is 0.
                    if (PlayerPrefs.GetInt("Performance") == 0)
                    {
                        if(VictoryShow.Instance != null)
                        {
                            VictoryShow.GetInstance().ClearBattleEnd();
                        }
                    }
                    // Random tip: Random.Range on ints excludes its upper bound, so with 5 tips
                    // the key is between 1 and 5.
                    int tipNum = GameApp.GetLocalization().GetNum("GameTipsLocal");
                    string tipNumStr = UnityEngine.Random.Range(1, tipNum + 1).ToString();
                    newPopRewardWndComp.battleTips.text = GameApp.GetLocalization().GetText("GameTipsLocal", tipNumStr);

                    // The popup collider stays off; clicks go to the new panel's shade instead.
                    BoxCollider popWndbc = goPopWnd.GetComponent<BoxCollider>();
                    popWndbc.enabled = false;

                    NGUITools.SetActive(newPopRewardWndComp.gameObject, true);
                    // Reward data is set before the panel animation is prepared and started, so
                    // the animation plays with final values.
                    SetBattleResult();
					newPopRewardWndComp.ReadyAnim();
					newPopRewardWndComp.StartAnim();


                }
                break;
        }
    }

    /// <summary>
    /// 设置战斗报酬相关信息
    /// </summary>
    public void SetBattleResult()
    {
        // Chooses one reward layout for the new panel. A finished sweep takes priority over the
        // battle type, then specific battle types are checked, and any other type falls through to
        // level rewards.
        BattleScene battleScene = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
        BattleType type = battleScene.GetBattleType();
        Debuger.Log("==============>type:" + type);
        LevelWnd levelWnd = GameApp.GetUIManager().GetWnd(UIWndName.LevelWnd) as LevelWnd;
        PerLevelData perLevelData = null;
        LevelDBData perDBLevelData = null;
        SaoDangWnd saoDangWnd = GameApp.GetUIManager().GetWnd(UIWndName.SaoDangWnd) as SaoDangWnd;
        // The sweep window is read for every battle type, so it must be registered with the UI
        // manager even in fights without a sweep.
        if (saoDangWnd.isSaoDangEnd)
        {
            newPopRewardWndComp.SetPieceReward(saoDangWnd.getSaoDangResultDate().SaoDangisWin, saoDangWnd.getSaoDangResultDate().Gold,
                                    saoDangWnd.getSaoDangResultDate().Exp, saoDangWnd.getSaoDangResultDate().CanJuan,
                                        saoDangWnd.getSaoDangResultDate().CardID, false, saoDangWnd.getSaoDangResultDate().SuiPianID
                                        ,true
                                        );
        }
        else if (type == BattleType.eMonster_FromExplore || type == BattleType.eMonster_FromInfoPanel)
        {
            bool hasGotTwoCardFromBattle = false;
            bool haveGainedCardChip = false;
            // Card ids are taken from card data only after a win and only while no ids are set. A
            // single gained card pairs with the last gained chip. Any other card count needs
            // exactly two gained chips, which fill both ids. Otherwise the missing id stays at -1.
            if (BattleResultData.Instance().IsLastBattleWin() == true && cardRewardA == -1 && cardRewardB == -1)
            {
                List<uint> battleGained = CardData.Instance().GetCardList(7);
                if (battleGained.Count == 1)
                {
                    hasGotTwoCardFromBattle = false;
                    cardRewardA = (int)battleGained[0];
                    battleGained.Clear();

                    CardData.GainChipData chipData = CardData.Instance().GetLastGainedChip();
                    if (chipData != null)
                    {
                        haveGainedCardChip = true;
                        cardRewardB = (int)chipData.cardDBID;
                    }
                    else
                    {
                        Debuger.Log("There is no any card chip reward!!!!!!!!!!");
                    }
                }
                else
                {
                    Debuger.Log("Got " + battleGained.Count + " from battle!!!!!!!!!");
                    CardData.GainChipData[] lastCardData = CardData.Instance().GetAllGainedChip();
                    if (lastCardData != null && lastCardData.Length == 2)
                    {
                        hasGotTwoCardFromBattle = true;
                        cardRewardA = (int)lastCardData[0].cardDBID;
                        haveGainedCardChip = true;
                        cardRewardB = (int)lastCardData[1].cardDBID;
                    }
                    else
                    {
                        Debuger.Log("Chip reward num is not right!!!");
                    }
                }
                if (cardRewardA == -1 || cardRewardB == -1)
                {
                    Debuger.Log("Fuck you music!!!!!!!!!!!!!!!!!!!");
                }
            }

            // The ids are passed on but not reset here; OnPopWndClick resets them when the result
            // is left.
            newPopRewardWndComp.SetExploitReward(BattleResultData.Instance().IsLastBattleWin(),
                (int)BattleResultData.Instance().Gold,
                (int)BattleResultData.Instance().Exp,
                (int)BattleResultData.Instance().Exploit,
                (int)BattleResultData.Instance().ExtraGold,
                (int)BattleResultData.Instance().ExtraExp,
                (int)BattleResultData.Instance().ExtraExploit,
                (int)BattleResultData.Instance().VipExtraExploit,
                cardRewardA, hasGotTwoCardFromBattle, cardRewardB, haveGainedCardChip);

            Debuger.Log(string.Format("Monster battle result set: {0}, {1}, {2}, {3}",
                cardRewardA, hasGotTwoCardFromBattle, cardRewardB, haveGainedCardChip));
        }
        else if (type == BattleType.eFightFriend)
        {
            // Friend, contest, ranked and chat fights show only a win or a loss, and each reads
            // the result from its own source.
            newPopRewardWndComp.SetNoneReward(SocialWnd.Instance.IsLastFriendFightWin);
        }
        else if (type == BattleType.eContest)
        {
            newPopRewardWndComp.SetNoneReward(BattleResultData.Instance().IsLastBattleWin());
        }
        else if(type == BattleType.eFightRank)
        {
            newPopRewardWndComp.SetNoneReward(PVPData.Instance().IsSelfWin);
        }
        else if (type == BattleType.eFightChat)
        {
            newPopRewardWndComp.SetNoneReward(ChatWnd.LastFightOnChatIsSelfWin);
        }
        else if (type == BattleType.eClimbTower)
        {
            // Tower fights pass the base, card and chip lists from the battle result as arrays.
            newPopRewardWndComp.SetGemReward(BattleResultData.Instance().IsLastBattleWin(),
                BattleResultData.Instance().BaseRewardList.ToArray(),
                BattleResultData.Instance().CardList.ToArray(),
                BattleResultData.Instance().ChipList.ToArray());
        }
        else if (type == BattleType.eGuildBoss)
        {
            newPopRewardWndComp.SetGuildBossReward(BattleResultData.Instance().IsLastBattleWin(),BattleResultData.Instance().GuildBossBattleResult);
        }
        else if (type == BattleType.eMop)
        {
            // Sweep battles read their win flag from the sweep window, together with the trial
            // list.
            newPopRewardWndComp.SetCommonReward(saoDangWnd.getSaoDangResultDate().SaoDangisWin,MiscData.Instance().LstShiLian);
        }
        else if (type == BattleType.eDungeon)
        {
            DungeonWnd dunwnd = GameApp.GetUIManager().GetWnd(UIWndName.DungeonWnd) as DungeonWnd;
            // Dungeon fights read the win flag and the award list from DungeonWnd statics; the
            // window instance fetched above is not used for this.
            newPopRewardWndComp.SetCommonReward(DungeonWnd.isThisDungeonWin(), DungeonWnd.ResponeAward);
        }
        else if (type == BattleType.eDreamlandBoss)
        {
            newPopRewardWndComp.SetDreamlandReward(BattleResultData.Instance().IsLastBattleWin(),
                BattleResultData.Instance().PveAwardList, BattleResultData.Instance().DreamlandDeadCardsInThisBattle);
        }
        else
        {
            // Level fights: when either the runtime or the table data is missing, the panel shows
            // a loss with no rewards and the method stops.
            perLevelData = LevelData.Instance().GetDataByID(levelWnd.levelDBData.ID);
            perDBLevelData = DBManager.GetDBLevel().GetLevelDBDataByID(levelWnd.levelDBData.ID);

            if(perLevelData == null || perDBLevelData == null)
            {
                Debuger.LogError("Level data set error, Data is null ? answer:"
                    + (null == perLevelData)
                    + ", DbData is null? answer:"
                    + (null == perDBLevelData));

                newPopRewardWndComp.SetNoneReward(false);
                return;
            }
            // Gold and exp start from the base values for a win. The first newly finished tier in
            // easy, normal, hard order then adds its own gold, exp and card. For example, a win
            // with a new easy tier gives Gold + EasyGold and nIdx 0. nIdx is 0, 1 or 2 for the
            // tier, or -1 when no tier is new.
            int levelGold = 0;
            int levelExp = 0;
            int levelCardID = 0;
            int levelCardLv = 0;

            int nIdx = -1;
            bool bWin = false;
            isNeedReturnPushMap = false;
            if (perLevelData != null)
            {
                bWin = perLevelData.bWin;
                if (bWin && perDBLevelData != null)
                {
                    levelGold = perDBLevelData.Gold;
                    levelExp = perDBLevelData.Exp;
                }

                if (perLevelData.bEasyConditionFinished && perLevelData.bEasyNew)
                {
                    nIdx = 0;

                    if (perDBLevelData != null)
                    {
                        levelGold += perDBLevelData.EasyGold;
                        levelExp += perDBLevelData.EasyExp;

                        levelCardID = perDBLevelData.EasyCardID;
                        levelCardLv = perDBLevelData.EasyCardLevel;
                    }
                    // Only the easy and hard tiers set isNeedReturnPushMap; a new normal tier
                    // leaves it false.
                    isNeedReturnPushMap = true;
                }
                else if (perLevelData.bNormalConditionFinished && perLevelData.bNormalNew)
                {
                    nIdx = 1;
                    if (perDBLevelData != null)
                    {
                        levelGold += perDBLevelData.NormalGold;
                        levelExp += perDBLevelData.NormalExp;

                        levelCardID = perDBLevelData.NormalCardID;
                        levelCardLv = perDBLevelData.NormalCardLevel;
                    }
                }
                else if (perLevelData.bHardConditionFinished && perLevelData.bHardNew)
                {
                    nIdx = 2;
                    if (perDBLevelData != null)
                    {
                        levelGold += perDBLevelData.HardGold;
                        levelExp += perDBLevelData.HardExp;

                        levelCardID = perDBLevelData.HardCardID;
                        levelCardLv = perDBLevelData.HardCardLevel;
                    }
                    isNeedReturnPushMap = true;
                }
            }
            // The older result board is filled as well, with the raw nIdx.
            resultComp.SetResult(bWin, nIdx, type == BattleType.eNormal);

            if(type == BattleType.eContest)
            {
                newPopRewardWndComp.SetNoneReward(bWin);
            }
            else
            {
                // When all three tiers were already done and none is new, nIdx drops from -1 to
                // -2, so the panel receives -1. When no tier is new and some are unfinished, it
                // receives 0. A new easy, normal or hard tier gives 1, 2 or 3.
                if (perLevelData.bHardConditionFinished && 
                    perLevelData.bNormalConditionFinished && 
                    perLevelData.bEasyConditionFinished && 
                    nIdx == -1)
                {
                    nIdx--;
                }
                // Exp is multiplied by the battle result's ExpScale, so 100 exp at a scale of 2
                // shows as 200; gold is not scaled.
                newPopRewardWndComp.SetLevelReward(bWin, nIdx+1, levelGold, levelExp * BattleResultData.Instance().ExpScale, levelCardID,(int)(perLevelData.unID));
            }
        }
    }

    /// <summary>
    /// 显示奖励弹出框的时候的回调
    /// </summary>
    /// <param name="tween"></param>
    private void OnPopRewardWndBoardInFinished(UITweener tween)
    {
        // Fills and slides in the older result and earn boards. Level rewards follow the same tier
        // rules as SetBattleResult; friend and monster fights take their win flag from their own
        // sources, and the two boards chain their animations.
        BattleScene battleScene = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
        BattleType type = battleScene.GetBattleType();
        tipsLbl.enabled = true;
        NGUITools.SetActive(resultComp.gameObject, true);
        NGUITools.SetActive(earnComp.gameObject, true);

        LevelWnd levelWnd = GameApp.GetUIManager().GetWnd(UIWndName.LevelWnd) as LevelWnd;
        PerLevelData perLevelData = null;
        LevelDBData perDBLevelData = null;
        // Friend and monster fights skip the level lookups, so perLevelData stays null, nIdx stays
        // -1 and bWin is set below.
        if (type == BattleType.eFightFriend || type == BattleType.eMonster_FromExplore
            || type == BattleType.eMonster_FromInfoPanel)
        {
            ;
        }
        else
        {
            perLevelData = LevelData.Instance().GetDataByID(levelWnd.levelDBData.ID);
            perDBLevelData = DBManager.GetDBLevel().GetLevelDBDataByID(levelWnd.levelDBData.ID);
        }

        int levelGold = 0;
        int levelExp = 0;
        int levelCardID = 0;
        int levelCardLv = 0;

        int nIdx = -1;
        bool bWin = false;
        isNeedReturnPushMap = false;
        if (perLevelData != null)
        {
            bWin = perLevelData.bWin;
            if (bWin && perDBLevelData != null)
            {
                levelGold = perDBLevelData.Gold;
                levelExp = perDBLevelData.Exp;
            }

            if (perLevelData.bEasyConditionFinished && perLevelData.bEasyNew)
            {
                nIdx = 0;
                if (perDBLevelData != null)
                {
                    levelGold += perDBLevelData.EasyGold;
                    levelExp += perDBLevelData.EasyExp;

                    levelCardID = perDBLevelData.EasyCardID;
                    levelCardLv = perDBLevelData.EasyCardLevel;
                }
                isNeedReturnPushMap = true;
            }
            else if (perLevelData.bNormalConditionFinished && perLevelData.bNormalNew)
            {
                nIdx = 1;
                if (perDBLevelData != null)
                {
                    levelGold += perDBLevelData.NormalGold;
                    levelExp += perDBLevelData.NormalExp;

                    levelCardID = perDBLevelData.NormalCardID;
                    levelCardLv = perDBLevelData.NormalCardLevel;
                }
            }
            else if (perLevelData.bHardConditionFinished && perLevelData.bHardNew)
            {
                nIdx = 2;
                if (perDBLevelData != null)
                {
                    levelGold += perDBLevelData.HardGold;
                    levelExp += perDBLevelData.HardExp;

                    levelCardID = perDBLevelData.HardCardID;
                    levelCardLv = perDBLevelData.HardCardLevel;
                }
                isNeedReturnPushMap = true;
            }
        }

        if (type == BattleType.eFightFriend)
        {
            bWin = SocialWnd.Instance.IsLastFriendFightWin;
        }
        else if (type == BattleType.eMonster_FromExplore
            || type == BattleType.eMonster_FromInfoPanel)
        {
            bWin = BattleResultData.Instance().IsLastBattleWin();
            Debuger.Log("Result is win ?" + bWin);
        }

        Debuger.Log("==============>type:" + type);
        resultComp.SetResult(bWin, nIdx, type == BattleType.eNormal);

        if (type == BattleType.eMonster_FromExplore || type == BattleType.eMonster_FromInfoPanel)
        {

            // Monster card ids are handed to the earn board and then reset to -1, so the next
            // fight starts without ids.
            earnComp.SetCardReward(cardRewardA, cardRewardB);

            cardRewardA = -1;
            cardRewardB = -1;
        }
        else if (type == BattleType.eContest || type == BattleType.eFightOffline || type == BattleType.eFightFriend)
        {
            earnComp.SetCardReward(-1, -1);
        }
        else
        {
            // The final flag is true only when a new tier was found.
            earnComp.SetReward(levelGold, levelExp, levelCardID, levelCardLv, nIdx != -1);
        }

        float animDuration = 0.5f;
        float animDelay = 0f;
        // Each board is moved one screen width off to its side and then tweened back into place
        // over 0.5 s with ease-out-back. The tween ignores the time scale, so the battle speed-up
        // does not shorten it.
        Vector3 localPos = resultComp.transform.localPosition;
        Vector3 localPosOffscreen = localPos;
        localPosOffscreen.x -= Screen.width;
        resultComp.transform.localPosition = localPosOffscreen;
        iTween.MoveTo(resultComp.gameObject, iTween.Hash(
            "position", localPos, "time", animDuration, "delay", animDelay, "islocal", true, "easetype", iTween.EaseType.easeOutBack,
            "oncomplete", "StartAnim",
            "ignoretimescale", true));
        // Chain: the result board finishes, then the earn board's StartAnim runs, then its end
        // calls OnAllAnimFinished.
        resultComp.OnAnimEnd = new PopRewardResultComponent.VoidDelegate(this.earnComp.StartAnim);

        localPos = earnComp.transform.localPosition;
        localPosOffscreen = localPos;
        localPosOffscreen.x += Screen.width;
        earnComp.transform.localPosition = localPosOffscreen;
        iTween.MoveTo(earnComp.gameObject, iTween.Hash(
            "position", localPos, "time", animDuration, "delay", animDelay, "islocal", true, "easetype", iTween.EaseType.easeOutBack,
            "ignoretimescale", true));

        earnComp.OnAnimEnd = new PopRewardEarnComponent.VoidDelegate(OnAllAnimFinished);


    }

    private void OnAllAnimFinished()
    {
        // Clicks and replay are accepted only after both boards have arrived.
        BoxCollider prc = goPopWnd.GetComponent<BoxCollider>();
        prc.enabled = true;
        NGUITools.SetActive(resultComp.goBtnReplay, true);
    }

    /// <summary>
    /// 战斗开始动画播放完毕
    /// </summary>
    private void OnBattleBeginTweenFinished(UITweener tween)
    {
        // Ends the battle-start banner; the popup stays hidden until the result.
        NGUITools.SetActive(goPopWnd, false);
    }

    /// <summary>
    /// 隐藏奖励弹出器
    /// </summary>
    private void HideRewardPopWnd()
    {
        // Returns the older reward boards to their hidden start. The content is parked off-screen
        // at x -1722 with its collider off, and the boards and the replay button are hidden.
        NGUITools.SetActive(goPopWnd, false);
        NGUITools.SetActive(goPopRewardBack, false);
        goPopRewardContent.transform.localPosition = new Vector3(-1722, 0, -3);
        BoxCollider bc = goPopRewardContent.GetComponent<BoxCollider>();
        bc.enabled = false;
        goPopRewardBack = goPopRewardWnd.transform.Find("PopRewardBack").gameObject;

        NGUITools.SetActive(resultComp.gameObject, false);
        NGUITools.SetActive(earnComp.gameObject, false);
        NGUITools.SetActive(resultComp.goBtnReplay, false);
    }

    /// <summary>
    /// 进入序章
    /// </summary>
    void CallBackEnterPrologue()
    {
        // Maps the battle type to the scene id passed when changing to the login scene. Types not
        // listed keep eBattle.
        BattleScene battleScene = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
        PreviousSceneEnum preSceneEnum = PreviousSceneEnum.eBattle;
        switch (battleScene.GetBattleType())
        {
            case BattleType.eNormal:
                preSceneEnum = PreviousSceneEnum.eBattle;
                break;
            case BattleType.eContest:
                preSceneEnum = PreviousSceneEnum.eContestBattle;
                break;
            case BattleType.eMonster_FromExplore:
                preSceneEnum = PreviousSceneEnum.eMonsterBattle_FromExplore;
                break;
            case BattleType.eMonster_FromInfoPanel:
                preSceneEnum = PreviousSceneEnum.eMonsterBattle_FromInfoPanel;
                break;
            case BattleType.eFightOffline:
                preSceneEnum = PreviousSceneEnum.eRobSilverEggBattle;
                break;
            case BattleType.eFightFriend:
                preSceneEnum = PreviousSceneEnum.eFriendBattle;
                break;
        }
        bPopConditionReward = false;

        // The window closes and the camera mode flag is cleared before the scene change.
        CloseWnd();
        //关闭相机模块焦点
        GameApp.GetCameraManager().ClearCameraModeFlag();
        GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, preSceneEnum);
    }

    public void ZhanShuGetEnd(GameObject go)
    {
        // Behaves exactly like a click on the popup; the sender is passed through.
        OnPopWndClick(go);
    }

    public void ResetCardRewardState()
    {
        cardRewardA = -1;
        cardRewardB = -1;
    }

    /// <summary>
    /// 点击弹出框的时候
    /// </summary>
    private void OnPopWndClick(GameObject go)
    {
        // When the reward panel's check returns true, the click stops here and leaves the window
        // and the scene as they are.
        if (newPopRewardWndComp.CheckAfterFinishOperate())
        {
            return;
        }

        // Card ids are cleared before leaving, whichever route is taken.
        cardRewardA = -1;
        cardRewardB = -1;
        
        BattleScene battleScene = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
        // Each battle type leaves by its own route. Most change to the login scene with a
        // type-specific id, while tower and dreamland boss fights return to explore instead.
        if (battleScene.GetBattleType() == BattleType.eFightFriend)
        {
            CloseWnd();
            //关闭相机模块焦点
            GameApp.GetCameraManager().ClearCameraModeFlag();
            // 切换场景
            GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eFriendBattle);
        }
        else if(battleScene.GetBattleType() == BattleType.eFightRank)
        {
            CloseWnd();
            GameApp.GetCameraManager().ClearCameraModeFlag();
            GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eBattleRank);
        }
        else if (battleScene.GetBattleType() == BattleType.eFightChat)
        {
            CloseWnd();
            GameApp.GetCameraManager().ClearCameraModeFlag();
            GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eBattleChat);
        }
        else if (battleScene.GetBattleType() == BattleType.eClimbTower)
        {
            CloseWnd();
            ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
            scene.ReturnExplore(PreviousSceneEnum.eTowerBattle);
        }
        else if (battleScene.GetBattleType() == BattleType.eDreamlandBoss)
        {
            CloseWnd();
            ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
            scene.ReturnExplore(PreviousSceneEnum.eDreamlandBossBattle);
        }
        else if (battleScene.GetBattleType() == BattleType.eGuildBoss)
        {
            CloseWnd();
            GameApp.GetCameraManager().ClearCameraModeFlag();
            GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eGuildBossBattle);
        }
        else if (battleScene.GetBattleType() == BattleType.eMop)
        {
            CloseWnd();
            GameApp.GetCameraManager().ClearCameraModeFlag();
            GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eMop);
            Debuger.Log("GoMopWnd))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))"
                +GameApp.GetScenesManager().GetLoginScene().SceneName);
        }
        else if (battleScene.GetBattleType() == BattleType.eDungeon)
        {
            CloseWnd();
            GameApp.GetCameraManager().ClearCameraModeFlag();
            GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eDungeon);
        }
        else
        {
            // Remaining types (normal, contest, monster, offline and so on): on a won level, a
            // story level whose story has not played yet runs the story first, with
            // CallBackEnterPrologue as its continuation. Any other win goes straight to that
            // callback.
            LevelWnd levelWnd = GameApp.GetUIManager().GetWnd(UIWndName.LevelWnd) as LevelWnd;
            PerLevelData perLevelData = LevelData.Instance().GetDataByID(levelWnd.levelDBData.ID);
            if (perLevelData != null && perLevelData.bWin)
            {
                LevelDBData perDBLevelData = DBManager.GetDBLevel().GetLevelDBDataByID((int)perLevelData.unID);
                if (perDBLevelData.StoryType == (byte)StoryType.LEVEL_STORY && perLevelData.bStory == false)   // 剧情关卡才弹出，且只弹出一次
                {
                    GameApp.GetPrologueMgr().EnterPrologue(perDBLevelData.StoryName, CallBackEnterPrologue);
                    perLevelData.bStory = true;
                }
                else
                {
                    CallBackEnterPrologue();
                }
            }
            else
            {
                // On a loss, or when no level data exists, the route depends on the type.
                // returnByNewWay marks routes that have already left through explore, so the final
                // scene change is skipped for them.
                PreviousSceneEnum nextSceneEnum = PreviousSceneEnum.eBattle;
                bool returnByNewWay = false;
                switch (battleScene.GetBattleType())
                {
                    case BattleType.eNormal:
                        nextSceneEnum = PreviousSceneEnum.eBattle;
                        break;
                    case BattleType.eContest:
                        nextSceneEnum = PreviousSceneEnum.eContestBattle;
                        ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                        scene.ReturnExplore(PreviousSceneEnum.eContestBattle);
                        returnByNewWay = true;
                        break;
                    case BattleType.eMonster_FromExplore:
                        nextSceneEnum = PreviousSceneEnum.eMonsterBattle_FromExplore;
                        {
                            // A monster fight from explore returns to explore and, when more
                            // monsters are queued, starts the next encounter straight away.
                            ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                            exploreScene.ReturnExplore(nextSceneEnum);

                            //连续战斗
                            if (!exploreScene.GetExtraDataInfo().IsEmpty())
                            {
                                ExploreWnd.EncounterMonster(ExploreParam.eEncounterMonster_FromExplore,
                                    exploreScene.GetExtraDataInfo().GetNextMonsterMapId());
                            }
                        }
                        returnByNewWay = true;
                        break;
                    case BattleType.eMonster_FromInfoPanel:
                        nextSceneEnum = PreviousSceneEnum.eMonsterBattle_FromInfoPanel;
                        {
                            // From the info panel: a queued next monster starts directly.
                            // Otherwise, a panel opened from explore returns there. Otherwise, the
                            // default scene change runs with the info-panel id.
                            ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;

                            //连续战斗
                            if (!exploreScene.GetExtraDataInfo().IsEmpty())
                            {
                                ExploreWnd.EncounterMonster(ExploreParam.eEncounterMonster_FromInfoPanel,
                                    exploreScene.GetExtraDataInfo().GetNextMonsterMapId());
                                returnByNewWay = true;
                            }
                            //从掠夺界面来的
                            else if (UIBoxMonInfo.IsOpenFromExplore())
                            {
                                Debuger.Log("Jump back to explore!!!");
                                exploreScene.ReturnExplore(PreviousSceneEnum.eExplore_InfoPanel_Battle);
                                returnByNewWay = true;
                            }
                        }
                        break;
                    case BattleType.eFightOffline:
                        nextSceneEnum = PreviousSceneEnum.eRobSilverEggBattle;
                        break;
                    case BattleType.eFightFriend:
                        nextSceneEnum = PreviousSceneEnum.eFriendBattle;
                        break;

                }

                CloseWnd();
                // Replay data is released only on this path, after the window closes and before
                // the scene change.
                GameApp.GetReplayManager().Release();
                GameApp.GetCameraManager().ClearCameraModeFlag();
                if (!returnByNewWay)
                {
                    // 切换场景
                    GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, nextSceneEnum);
                }
            }
        }
    }

    /// <summary>
    /// 初始化加速字体
    /// </summary>
    void InitSpeedupLabel()
    {
        if (SpeedupSprite == null)
        {
            SpeedupSprite = WndRootGameobject.transform.Find("BattleWnd/Anchor-BottomLeft/SpeedupBtn/NumSprite").GetComponent<UISprite>();
        }

        // Turns the saved speed into the sprite: 2 gives "01", 3 gives "02" and 4 gives "03".
        // Under the speed/skip rule and outside the prologue, a saved 3 needs level 3 or VIP 2,
        // and a saved 4 needs VIP 4. Otherwise the speed resets to 2 × Revise_TimeScale and the
        // preference is rewritten. Other saved values leave the sprite name unchanged.
        float fTimeScale = PlayerPrefs.GetFloat("BaseTimeScale", 2.0f);
        Debuger.Log("InitSpeedupLabel" + fTimeScale);
        if (fTimeScale.Equals(2.0f))
        {
            SpeedupSprite.spriteName = "01";
        }
        else if (fTimeScale.Equals(3.0f))
        {
            if (GameApp.Instance().BattleUseSpeedupSkipRule
                && (GameApp.GetScenesManager().CurrentScene as PrologueScene) == null
                && GameApp.GetMainRole() != null
                && GameApp.GetMainRole().Level < 3
                && GameApp.GetMainRole().VIPLevel < 2)
            {
                Time.timeScale = 2.0f * GlobalSetting.Revise_TimeScale;
                PlayerPrefs.SetFloat("BaseTimeScale", 2.0f);
                SpeedupSprite.spriteName = "01";
            }
            else
            {
                SpeedupSprite.spriteName = "02";
            }
        }
        else if (fTimeScale.Equals(4.0f))
        {
            if (GameApp.Instance().BattleUseSpeedupSkipRule
                && (GameApp.GetScenesManager().CurrentScene as PrologueScene) == null
                && GameApp.GetMainRole() != null
                && GameApp.GetMainRole().VIPLevel < 4)
            {
                Time.timeScale = 2.0f * GlobalSetting.Revise_TimeScale;
                PlayerPrefs.SetFloat("BaseTimeScale", 2.0f);
                SpeedupSprite.spriteName = "01";
            }
            else
            {
                SpeedupSprite.spriteName = "03";
            }
        }

        SpeedupSprite.MakePixelPerfect();
    }

    // for new broken battle method
    public void CheckTimeScale()
    {
        // Reverses the mapping: the sprite name sets both the saved speed and the live scale, and
        // any name other than "01" or "02" means 4. Unlike the click handler, it does not apply
        // Revise_TimeScale.
        if (SpeedupSprite == null && WndRootGameobject != null)
        {
            SpeedupSprite = WndRootGameobject.transform.Find("BattleWnd/Anchor-BottomLeft/SpeedupBtn/NumSprite").GetComponent<UISprite>();
        }

        if (SpeedupSprite.spriteName.Equals("01"))
        {
            PlayerPrefs.SetFloat("BaseTimeScale", 2.0f);
            Time.timeScale = 2.0f;
        }
        else if (SpeedupSprite.spriteName.Equals("02"))
        {
            PlayerPrefs.SetFloat("BaseTimeScale", 3.0f);
            Time.timeScale = 3.0f;
        }
        else
        {
            PlayerPrefs.SetFloat("BaseTimeScale", 4.0f);
            Time.timeScale = 4.0f;
        }
    }

    /// <summary>
    /// 加速按钮单击
    /// </summary>
    /// <param name="go"></param>
    private void OnSpeedupBtnClicked(GameObject go)
    {
        // Cycles the speed 2 → 3 → 4 → 2, based on the saved preference rather than the live
        // scale. Each step writes the live scale (times Revise_TimeScale), the preference and the
        // sprite together.
        tweenSpeedBtn.Reset();
        float fTimeScale = PlayerPrefs.GetFloat("BaseTimeScale", 2.0f);
        if (fTimeScale < 3.0f)
        {
            // Under the rule and outside the prologue, moving to 3 needs the entry-18 open level.
            // Below it, a notice shows and nothing changes.
            if (GameApp.Instance().BattleUseSpeedupSkipRule
                && (GameApp.GetScenesManager().CurrentScene as PrologueScene) == null)
            {
                DBSystemOpenData opendata = DBManager.GetDBFileMerge().GetSystemOpen(18);
                if (GameApp.GetMainRole().Level >= opendata.PlayerLevel)
                {
                    Time.timeScale = 3.0f * GlobalSetting.Revise_TimeScale;
                    PlayerPrefs.SetFloat("BaseTimeScale", 3.0f);
                    SpeedupSprite.spriteName = "02";
                }
                else
                {
                    GameApp.GetUIManager().PopNotifyMessageWnd(opendata.LocalID.ToString(), true);
                }
            }
            else
            {
                Time.timeScale = 3.0f * GlobalSetting.Revise_TimeScale;
                PlayerPrefs.SetFloat("BaseTimeScale", 3.0f);
                SpeedupSprite.spriteName = "02";
            }
        }
        else if (fTimeScale < 4.0f)
        {
            if (GameApp.Instance().BattleUseSpeedupSkipRule
                && (GameApp.GetScenesManager().CurrentScene as PrologueScene) == null)
            {
                // Moving to 4 needs VIP 3. Without it, a notice shows and the speed wraps back to
                // 2.
                if (GameApp.GetMainRole().VIPLevel >= 3)
                {
                    Time.timeScale = 4.0f * GlobalSetting.Revise_TimeScale;
                    PlayerPrefs.SetFloat("BaseTimeScale", 4.0f);
                    SpeedupSprite.spriteName = "03";
                }
                else
                {
                    GameApp.GetUIManager().PopNotifyMessageWnd("177", true);

                    Time.timeScale = 2.0f * GlobalSetting.Revise_TimeScale;
                    PlayerPrefs.SetFloat("BaseTimeScale", 2.0f);
                    SpeedupSprite.spriteName = "01";
                }
            }
            else
            {
                Time.timeScale = 4.0f * GlobalSetting.Revise_TimeScale;
                PlayerPrefs.SetFloat("BaseTimeScale", 4.0f);
                SpeedupSprite.spriteName = "03";
            }

        }
        else if (fTimeScale.Equals(4.0f))
        {
            // Exactly 4 wraps back to 2. A saved value above 4 matches no branch, so only the
            // sprite is made pixel-perfect again.
            Time.timeScale = 2.0f * GlobalSetting.Revise_TimeScale;
            PlayerPrefs.SetFloat("BaseTimeScale", 2.0f);
            SpeedupSprite.spriteName = "01";
        }

        SpeedupSprite.MakePixelPerfect();
    }

    /// <summary>
    /// 跳过按钮单击
    /// </summary>
    /// <param name="go"></param>
    private void OnSkipBtnClicked(GameObject go)
    {
        // Tips are hidden and the pulse is reset even when the gate below then refuses the skip.
        ShowBattleTips(false);
        tweenSkipBtn.Reset();
        // Uses the same fight-type gate as Update, but reads fresh level data instead of the
        // cached field. Inside the gate, a player below the entry-17 open level gets a notice and
        // the skip stops there.
        if (GameApp.Instance().BattleUseSpeedupSkipRule && !bReplay)
        {
            LevelWnd levelWnd = GameApp.GetUIManager().GetWnd(UIWndName.LevelWnd) as LevelWnd;
            PerLevelData tempPerLevelData = LevelData.Instance().GetDataByID(levelWnd.FightLevelID);

            bool condition = (GameApp.GetReplayManager().CurGameFightType == enGameFightType.GAME_FIGHT_TYPE_PVE
                              && ((tempPerLevelData != null
                                && tempPerLevelData.bEasyConditionFinished && tempPerLevelData.bEasyNew)
                                || tempPerLevelData == null || tempPerLevelData.bEasyConditionFinished == false))
                            || GameApp.GetReplayManager().OfflineReportType == enOfflineFightType.OFFLINE_FIGHT_TYPE_LEVEL
              || GameApp.GetReplayManager().CurGameFightType == enGameFightType.GAME_FIGHT_TYPE_Dungeon;
            if (condition)
            {
                DBSystemOpenData opendata = DBManager.GetDBFileMerge().GetSystemOpen(17);
                if (GameApp.GetMainRole().Level < opendata.PlayerLevel)
                {
                    GameApp.GetUIManager().PopNotifyMessageWnd(opendata.LocalID.ToString(), true);
                    return;
                }
            }
        }

        // Pending skill-name and power-compare effects are destroyed before the replay is ended.
        EffectComp.ForceDestroy();
        BattlePreAppearComp.ForceDestroy();

        // Ends the replay only once: the button is disabled as part of the same step.
        // EnableSkipBtn can re-arm it.
        if (uiSkipBtn.enabled)
        {
            uiSkipBtn.enabled = false;
            GameApp.GetReplayManager().EndReplay();
        }

        LoginScene loginScene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
        // On first login, the prologue window is flagged as passed through, whether or not the
        // replay was ended above.
        if (loginScene.mIsFirstLogin)
        {
            PrologueWnd wnd = GameApp.GetUIManager().GetWnd(UIWndName.PrologueWnd) as PrologueWnd;
            wnd.isGoThrough = true;
        }
    }

    /// <summary>
    /// 重播按钮单击
    /// </summary>
    private void OnReplayButtonClick(GameObject go)
    {
        // bReplay makes Update and the skip handler ignore the skip gate. The HUD is shown again,
        // and the panel is reset with its operation shield hidden before the replay starts.
        bReplay = true;
        SetBattleWndHide(true);
		newPopRewardWndComp.ReadyAnim();
		newPopRewardWndComp.goButtonOperShield.SetActive(false);
        GameApp.GetReplayManager().Replay();
    }
}
