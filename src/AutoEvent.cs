/*
 * Turns an explore result message into a text summary for the auto-explore log and keeps
 * auto-exploration going. AutoEventData holds the per-event details: the friend, character IDs
 * with the captain first, and fragment info. AutoEvent runs through the base stage machine with a
 * one-second pre-op. When the pre-op ends, ProcessMsg prints the summary, and then the event
 * either handles a pending cancel or requests the next explore of the same scene. Over clears the
 * friend character IDs in two places and consumes any pending cancel. Update fades the float panel
 * in as advance progress rises from 0.6 to 0.8.
 */
using UnityEngine;
using System.Text;

public class AutoEventData : BaseExploreEventData
{
    public int encounterMode; // auto=0 or manual=1 encounter
    /// <summary>
    /// friendID
    /// </summary>
    public int friendID;
    /// <summary>
    /// friend name
    /// </summary>
    public string friendName = string.Empty;
    /// <summary>
    /// gree words
    /// </summary>
    public string greetingWords = string.Empty;
    /// <summary>
    /// char ID
    /// </summary>
    public long[]charIDs = new long[]{ -1, -1, -1 };
    /// <summary>
    /// encounter type
    /// </summary>
    public int encounterType; // encounter with a friend card or not
    /// <summary>
    /// friend level.
    /// </summary>
    public int friendLevel;


    /// <summary>
    /// This message supplies the reward values and the event type that ProcessMsg reports. When it
    /// is null, ProcessMsg shows a notify message and prints no summary.
    /// </summary>
    public ExploreMsgData singleExploreData;

    /// <summary>
    /// ProcessMsg adds this to 10227 to build the localized debris name key, so the default 1 gives
    /// key 10228.
    /// </summary>
    public int mDebrisType = 1;
    public int mDebrisOp = 0; //获得碎片的操作,0 - 从小怪手里打出来的 , 1 - 讨伐中获得的
    /// <summary>
    /// Replaces the "param1" placeholder in the localized debris name.
    /// </summary>
    public int mDebrisID = 0;
    /// <summary>
    /// When true, ProcessMsg appends one extra localized line after the copper box result.
    /// </summary>
    public bool isChangeToSilverBox = false;


    #region 获取朋友ID

    /// <summary>
    /// Stores the friend and reorders the three character IDs so the one at capatinPos comes first
    /// and the other two keep their order. For example, capatinPos 2 with IDs 7, 8, 9 gives 9, 7,
    /// 8. A capatinPos outside 0 to 2 leaves charIDs unchanged. An empty greeting is replaced with
    /// a localized default text.
    /// </summary>
    public void SetCharID(int friendID, string name, int capatinPos,
                                 uint charID0, uint charID1, uint charID2, string greetingWords, int friendLevel)
    {
        this.friendID = friendID;
        this.friendName = name;
        this.friendLevel = friendLevel;
        switch (capatinPos)
        {
            case 0:
                {
                    charIDs[0] = charID0;
                    charIDs[1] = charID1;
                    charIDs[2] = charID2;
                    break;
                }
            case 1:
                {
                    charIDs[0] = charID1;
                    charIDs[1] = charID0;
                    charIDs[2] = charID2;
                    break;
                }
            case 2:
                {
                    charIDs[0] = charID2;
                    charIDs[1] = charID0;
                    charIDs[2] = charID1;
                    break;
                }

        }
        this.greetingWords = greetingWords.Length > 0 ? greetingWords : GameApp.GetLocalization().GetText("TipsLocal", "202");
    }

    public bool IsCharIDValid()
    {
        // True when any slot holds a positive ID. Both the initial -1 values and the 0 written by
        // ResetCharIDs count as no character.
        if (charIDs[0] > 0 || charIDs[1] > 0 || charIDs[2] > 0)
        {
            return true;
        }
        return false;
    }

    public void ResetCharIDs()
    {
        for (int Loop = 0; Loop < charIDs.Length; Loop++)
        {
            charIDs[Loop] = 0;
        }
    }

    #endregion
}

public class AutoEvent : BaseExploreEvent
{
    private AutoEventData eventData;

    /// <summary>
    /// 当前摄像机偏移值
    /// </summary>
    private float cameraOffset;
    private float cameraOffsetMaxmium = 6f;
    private float floatPanelOffset = 1.4f;

    private long[] charIDs = new long[] { -1, -1, -1 };

    private bool isCharInitialized = false;

    public AutoEvent(ExploreEventMgr eventMgr, BaseExploreObjMgr objMgr)
        : base(eventMgr, objMgr)
    {
        // Makes CanForceOver return true for this event type during the pre-op and check stages.
        mbCanForcedOver = true;
    }

    protected override void InitLocalEvent()
    {
        eventData = (AutoEventData)mMsgData.mEventData;

        // Run time 0 replaces the base -1 that GetEventRunTime returns, and the pre-op is
        // shortened from the base 1.7 seconds to 1.0.
        mRunTime = 0f;
        mPreOpTime = 1.0f;
    }

    /// <summary>
    /// Turning off mbPopBasicInfo makes PopExp skip the reward popup and its sound for this event.
    /// </summary>
    protected override void InitEvent()
    {
        //PopBasicInfo不要弹获得经验货币等数据
        mbPopBasicInfo = false;

        //设置远景位置，让远景占满整个屏幕
        mObjectMgr.ResetPosition(35f, true);

        //1.添加玩家角色
        InitChars();
    }

    private void InitChars()
    {
        //检查玩家的信息设置玩家的卡牌
        if (!isCharInitialized && eventData != null)
        {
        }
    }
    /// <summary>
    /// 遭遇全自动战斗
    /// </summary>
    public override void Over()
    {
        Debuger.Log("Auto event over.");
        // Friend character IDs are cleared both in this event's data and in the scene manager's
        // friend data, so neither copy carries over to the next event.
        base.Over();

        //释放战友卡数据
        if (eventData != null)
        {
            eventData.ResetCharIDs();
        }


        if (mEventMgr.GetExploreWnd() != null && mEventMgr.GetExploreWnd().GetExploreSceneMgr() != null)
        {
            mEventMgr.GetExploreWnd().GetExploreSceneMgr().mEventData_Friend.ResetCharIDs();
        }

        // A cancel requested during the run takes effect here: auto-exploring stops and the
        // request flag is cleared.
        if (AutoExploreData.Instance().IsAskedCancel)
        {
            AutoExploreData.Instance().IsAutoExploring = false;
            AutoExploreData.Instance().IsAskedCancel = false;

            Debuger.Log("Auto explore canceled!");
        }
    }

    public override void Update()
    {
        base.Update();

        
            //检查玩家Chars的设置
            InitChars();
        

        //根据前进进度设置浮动面板的透明度
        ExploreWnd wnd = mEventMgr.GetExploreWnd();
        if (wnd != null && wnd.IsOpen())
        {
            // Maps progress to alpha. Progress of 0.6 or less gives 0, 0.7 gives 0.5 and 0.8 gives
            // 1. Values above 0.8 give more than 1, since nothing clamps the result here.
            float progress = mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetAdvanceProgress();
            progress = Mathf.Max(0f, progress - 0.6f) / 0.2f;
            wnd.mExploreFloatPanel.SetAlpha(progress);
        }
    }

    private void PrepareParams()
    {
        cameraOffset = 0f;
    }

    /// <summary>
    /// 开始探索
    /// </summary>
    public override void BeginExplore()
    {
        // The base call switches the window to explore mode and sets the exploring stage before
        // the object manager starts its explore animation.
        base.BeginExplore();

        //获得需要用的固定值
        PrepareParams();

        //播放玩家动画
        if (mObjectMgr != null)
        {
            mObjectMgr.BeginExplore();
            mObjectMgr.PlayDefaultAnim();
        }
    }

    /// <summary>
    /// 结束探索
    /// </summary>
    public override void EndExplore()
    {
        base.EndExplore();

        //关闭动画
        if (mObjectMgr != null)
        {
            mObjectMgr.EndExplore();
            mObjectMgr.BeginExplore();
        }
    }

    /// <summary>
    /// 遭遇前置操作,相机移动动画等
    /// </summary>
    public override void BeginPreOp()
    {
        Debuger.Log("Auto event begin pre op.");
        base.BeginPreOp();
    }

    /// <summary>
    /// Auto Event Pre op ing...
    /// </summary>
    public override void PreOpIng()
    {
        base.PreOpIng();
    }

    public override void EndPreOp()
    {

        // The summary is printed first. Then auto-exploration either reacts to a pending cancel
        // through the button handler or asks the scene manager to explore the same scene again.
        // ForceOver jumps past this method, so none of this runs after a forced over.
        ProcessMsg();

        if (AutoExploreData.Instance().IsAutoExploring)
        {
            if (AutoExploreData.Instance().IsAskedCancel)
            {
                ExploreWnd.Instance.OnAutoExploreBtnClicked(null);
            }
            else
            {
                ExploreWnd.Instance.GetExploreSceneMgr().RequestToExplore(ExploreWnd.Instance.ExploreSceneID, true);
            }
        }

        base.EndPreOp();
    }

    public override bool IsFuncBtnEnabled()
    {
        // Same numeric stage comparison as the accessory event: the button is enabled from post-op
        // onward.
        return mStage >= ExploreEventStage.ePostOpIng;
    }

    #region Post Operation
    public override void BeginPostOp()
    {
        Debuger.Log("Auto event begin post op...");
        base.BeginPostOp();
    }

    public override void PostOpIng()
    {
        base.PostOpIng();
    }

    /// <summary>
    /// 移动镜头
    /// </summary>
    public void MoveCamera(float speed)
    {
        // The camera moves only when the new offset stays within -6 to 0. A step that would cross
        // a bound is dropped entirely rather than clamped. For example, an offset of -5.9 with a
        // step of -0.2 leaves the camera where it is.
        float moveValue = speed * Time.deltaTime;
        //镜头位置
        if (cameraOffset + moveValue >= -cameraOffsetMaxmium && cameraOffset + moveValue <= 0)
        {
            Camera.main.transform.position += new Vector3(0, 0, speed * Time.deltaTime);
            cameraOffset += moveValue;
        }
    }

    public override void EndPostOp()
    {
        Debuger.Log("Auto event end post op");
        base.EndPostOp();

        // Fades the scene objects over 0.5 seconds, then hides the float panel whose alpha Update
        // has been driving.
        mObjectMgr.FadeOut(0.5f, true, null, false);

        ExploreWnd wnd = mEventMgr.GetExploreWnd();
        if (wnd != null)
        {
            wnd.mExploreFloatPanel.Show(false);
        }
    }
    #endregion

    #region Event Msg Process
    private void ShineOut()
    {
        Object wGlow = GameApp.GetResourceManager().Load("LogicPrefab/Effect/WhiteGlowForExplore");
        GameObject whiteGlowGO = Object.Instantiate(wGlow) as GameObject;
        whiteGlowGO.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));
        Object.Destroy(whiteGlowGO, 4f);
        PushGameObject(whiteGlowGO);

        GameApp.GetAudioManager().PlayUIAudio("88", 0f);
    }

    /// <summary>
    /// 在遭遇前置操作完成后,打印消息
    /// </summary>
    private void ProcessMsg()
    {
        // Runs only while the explore window is open; otherwise nothing is printed for this event.
        if (ExploreWnd.Instance != null && ExploreWnd.Instance.IsOpen())
        {
            StringBuilder sb = new StringBuilder();
            ExploreMsgData DataMsg = eventData.singleExploreData;
            if (DataMsg == null)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("148", true, null);
                Debuger.Log("!!!!!!!!!!!!!!!!!!!!!!event msg data is null!");
                return;
            }
            ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
            // The scene name line is added only when the explore DB has an entry for the current
            // scene ID.
            ExploreDBData exData = DBManager.GetDBExplore().GetExploreDBDataByID(exploreScene.GetExploreInfo().SceneID);
            if (exData != null)
            {
                sb.AppendLine(string.Format(GameApp.GetLocalization().GetText("UILocal", "10221"), GameApp.GetLocalization().GetText("UILocal", exData.NameID)));
            }

            // Gold
            sb.AppendLine(string.Format(GameApp.GetLocalization().GetText("UILocal", "10222"), DataMsg.mBaseGold));
            // Exp
            sb.AppendLine(string.Format(GameApp.GetLocalization().GetText("UILocal", "10223"), DataMsg.mBaseExp));

            // Diamond
            if( DataMsg.mBaseDiamond>0)
            {
                // Diamonds are listed only when the amount is positive, whereas the gold and exp
                // lines are always added.
                sb.AppendLine(string.Format(GameApp.GetLocalization().GetText("UILocal", "10224"), DataMsg.mBaseDiamond));
            }
           

            // Each case appends the lines for its event type. Types whose case is empty add
            // nothing beyond the reward lines above.
            switch ((ExploreEventType)DataMsg.mEventID)
            {
                // 普通
                case ExploreEventType.eNormal:
                    break;
                // 碎片
                case ExploreEventType.eDebris:
                    string strObtain = null;
                    string strFragment = null;
                    int debrisType = eventData.mDebrisType;
                    int debrisOp = eventData.mDebrisOp;
                    int debrisID = eventData.mDebrisID;

                    // The name key is 10227 plus the debris type, so type 1 gives key 10228.
                    // "param1" in that text is then replaced with the debris ID.
                    string strDebrisName = GameApp.GetLocalization().GetText("UILocal", (10227 + debrisType).ToString());
                    string strDebris = strDebrisName.Replace("param1", debrisID.ToString());
                    // Op 0 selects one obtain template, and any other value selects the second
                    // one.
                    if (debrisOp == 0)
                    {
                        strObtain = GameApp.GetLocalization().GetText("UILocal", "10225");
                    }
                    else
                    {
                        strObtain = GameApp.GetLocalization().GetText("UILocal", "10226");
                    }
                    strFragment = GameApp.GetLocalization().GetText("UILocal", "10248");
                    strObtain = string.Format(strObtain, strDebris);
                    // The first count argument falls back to the maximum when the current count is
                    // 0.
                    strFragment = string.Format(strFragment, GameApp.GetMainRole().CurrentSilverFragmentNum == 0 ? GameApp.GetMainRole().MaxSilverFragmentNum : GameApp.GetMainRole().CurrentSilverFragmentNum, GameApp.GetMainRole().MaxSilverFragmentNum);
                    sb.AppendLine(strObtain);
                    sb.AppendLine(strFragment);
                    break;
                // 增加LP
                case ExploreEventType.eFriend:
                    string strMeetFr = null;

                    // Only the first positive total among AP, VP and EP is reported, checked in
                    // that order. The AP case also raises the main role's AP by one. When all
                    // three are zero, a plain line with just the friend name is used.
                    if (CardData.Instance().TotalGainedAP_Friend > 0)
                    {
                        strMeetFr = GameApp.GetLocalization().GetText("UILocal", "10231");
                        strMeetFr = string.Format(strMeetFr, eventData.friendName, CardData.Instance().GetGainedAP_Friend().ToString());
                        GameApp.GetMainRole().UpdateAP(GameApp.GetMainRole().AP + 1);
                    }
                    else if (CardData.Instance().TotalGainedVP_Friend > 0)
                    {
                        strMeetFr = GameApp.GetLocalization().GetText("UILocal", "10230");
                        strMeetFr = string.Format(strMeetFr, eventData.friendName, CardData.Instance().GetGainedVP_Friend().ToString());
                    }
                    else if (CardData.Instance().TotalGainedEp_Friend > 0)
                    {
                        strMeetFr = GameApp.GetLocalization().GetText("UILocal", "10501");
                        strMeetFr = string.Format(strMeetFr, eventData.friendName, CardData.Instance().GetGainedEP_Friend().ToString());
                    }
                    else
                    {
                        strMeetFr = GameApp.GetLocalization().GetText("UILocal", "10232");
                        strMeetFr = string.Format(strMeetFr, eventData.friendName);
                    }

                    sb.AppendLine(strMeetFr);

                    break;
                // 竞技场
                case ExploreEventType.eContest:
                    string strFriend = null;
                    string strContest = null;
                    string strContestEx = null;
                    // A win adds the friend line, the debris line and the fragment count line. A
                    // loss adds only the friend line.
                    bool isWin = exploreScene.GetLastContestResult();

                    debrisType = eventData.mDebrisType;
                    debrisOp = eventData.mDebrisOp;
                    debrisID = eventData.mDebrisID;

                    string strDebrisName2 = GameApp.GetLocalization().GetText("UILocal", (10227 + debrisType).ToString());
                    string strDebris2 = strDebrisName2.Replace("param1", debrisID.ToString());

                    if (isWin)
                    {
                        strFriend = GameApp.GetLocalization().GetText("UILocal", "10233");
                        strFriend = string.Format(strFriend, eventData.friendName);
                        strContest = GameApp.GetLocalization().GetText("UILocal", "10249");
                        strContest = string.Format(strContest, strDebris2);
                        strContestEx = GameApp.GetLocalization().GetText("UILocal", "10248");
                        strContestEx = string.Format(strContestEx, GameApp.GetMainRole().CurrentSilverFragmentNum == 0 ? GameApp.GetMainRole().MaxSilverFragmentNum : GameApp.GetMainRole().CurrentSilverFragmentNum, GameApp.GetMainRole().MaxSilverFragmentNum);
                        sb.AppendLine(strFriend);
                        sb.AppendLine(strContest);
                        sb.AppendLine(strContestEx);
                    }
                    else
                    {
                        strFriend = GameApp.GetLocalization().GetText("UILocal", "10234");
                        strFriend = string.Format(strFriend, eventData.friendName);
                        sb.AppendLine(strFriend);
                    }
                    break;
                // 铜宝箱
                case ExploreEventType.eCopperBox:
                    string strCopperBox = null;

                    if (CardData.Instance().IsGainedChip())
                    {
                        strCopperBox = GameApp.GetLocalization().GetText("UILocal", "10237");
                        CardData.GainChipData GainedChip = CardData.Instance().GetLastGainedChip();
                        // A card DB ID of 0 uses a localized fallback name instead of the pet data
                        // name.
                        bool isTrader = GainedChip.cardDBID == 0;
                        DBPetData petData = DBManager.GetDBPet().GetPetData((int)GainedChip.cardDBID);

                        strCopperBox = string.Format(strCopperBox, GainedChip.starType, isTrader ? GameApp.GetLocalization().GetText("UILocal", "10161") : petData.Name, GainedChip.count);
                    }
                    else if(CardData.Instance().IsGainedExp())
                    {
                        strCopperBox = GameApp.GetLocalization().GetText("UILocal", "10235");

                        // The template is formatted twice, first with the localized label and then
                        // with the amount. The amount appears only if the first pass leaves a
                        // placeholder for it.
                        strCopperBox = string.Format(strCopperBox, GameApp.GetLocalization().GetText("UILocal", "10239"));
                        strCopperBox = string.Format(strCopperBox, CardData.Instance().GetGainedExp());
                    }
                    else if (CardData.Instance().IsGainedGold())
                    {
                        strCopperBox = GameApp.GetLocalization().GetText("UILocal", "10235");

                        strCopperBox = string.Format(strCopperBox, GameApp.GetLocalization().GetText("UILocal", "10238"));
                        strCopperBox = string.Format(strCopperBox, CardData.Instance().GetGainedGold());
                    }
                    else
                    {
                        strCopperBox = GameApp.GetLocalization().GetText("UILocal", "10236");

                        ulong cardDBID = CardData.Instance().GetLastAddedCard();
                        Debuger.Log("Got last add card : " + cardDBID);
                        // When there is no last added card, the template is appended without
                        // formatting.
                        if (cardDBID > 0)
                        {
                            DBPetData petData = DBManager.GetDBPet().GetPetData((int)cardDBID);

                            strCopperBox = string.Format(strCopperBox, petData.Rank, petData.Name);
                        }
                    }

                    sb.AppendLine(strCopperBox);

                    if (eventData.isChangeToSilverBox)
                    {
                        sb.AppendLine(GameApp.GetLocalization().GetText("UILocal", "10240"));
                    }
                    break;
                // 怪兽
                case ExploreEventType.eMonster:
                    string strMonster = GameApp.GetLocalization().GetText("UILocal", "10241");
                    {
                        // Dequeuing removes one monster entry from the scene's extra data. When
                        // the queue is empty, the template is appended unformatted.
                        if(!exploreScene.GetExtraDataInfo().IsEmpty())
                        {
                            MonsterBaseInfo cardInfo = exploreScene.GetExtraDataInfo().DequeueMonsterInfo();
                            cardInfo.mDBPetData = DBManager.GetDBPet().GetPetData((int)cardInfo.GetCardDBID());

                            strMonster = string.Format(strMonster, cardInfo.mDBPetData.Name);
                        }                        
                    }
                    sb.AppendLine(strMonster);
                    break;
                // 饰品
                case ExploreEventType.eAccessory:
                    uint rank = CardDegreeData.Instance().LastAddedOrnament.DBData().Rank;
                    string[] typeColor = { FontMgr.FontColor_Green, FontMgr.FontColor_Blue1, FontMgr.FontColor_Purple, FontMgr.FontColor_Yellow, FontMgr.FontColor_EggGold };
                    string strOrnament = GameApp.GetLocalization().GetText("UILocal", (int)CardDegreeData.Instance().LastAddedOrnament.DBData().LocalID);
                    string strNewOrn = GameApp.GetLocalization().GetText("UILocal", "10410");
                    // The ornament's rank selects the colour, with rank 1 giving the first entry
                    // and rank 5 the last.
                    strNewOrn = string.Format(strNewOrn, strOrnament, typeColor[rank - 1]);
                    sb.AppendLine(strNewOrn);
                    break;
                // 银宝箱
                case ExploreEventType.eSilverBox:
                    break;
                // 金宝箱
                case ExploreEventType.eGoldBox:
                    break;
                // 怪兽还原
                case ExploreEventType.eMonsterEx:
                    break;
                // 空
                case ExploreEventType.eExplore:
                    break;
                // 表演节目
                case ExploreEventType.eShow:
                    break;
                // 挑战果
                case ExploreEventType.eContestPost:
                    break;
                // 大型怪
                case ExploreEventType.eMonsterNormal:
                    break;
                // 大型怪
                case ExploreEventType.eMonsterEncounter:
                    break;
                // 大型怪
                case ExploreEventType.eMonsterEncounter_FromPanel:
                    break;
            }

            // The trailing blank line separates this entry from the next one in the log.
            sb.AppendLine();//空行

            ExploreWnd.Instance.PrintAutoExploreMsg(sb.ToString());
        }
    }


    #endregion
}
