/*
 * Drives an eight-slot reward turntable window: it builds the slots from a template, fills them
 * with the reward group that _type selects, and animates a highlight around them during a spin.
 * InitView looks up the widgets, builds the slots and registers this component's handlers as
 * callbacks on TurntableData.Instance. SetData picks the group, and SetVisible or InitData then
 * fill the board. A spin click checks the player's currency, sends the request and opens
 * WaitingWnd. The server reply arrives through UpdateTurntable, which sets endIndex so that
 * MoveNext can stop on that slot. FinishRotate then merges the won rewards into ActiveRewardWnd.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TurntableWndComponent : MonoBehaviour
{
    /// <summary>
    /// The handler receives the id that a reward slot passes when it is clicked.
    /// </summary>
    public delegate void UintDelegate(uint id);

    /// <summary>
    /// _OnClick forwards each slot click here; it is skipped when nothing is assigned.
    /// </summary>
    public UintDelegate OnClick;

    private UILabel labelLeftDay;
    private UILabel labelPopmsg;
    private UILabel labelLeftTime;
    private UILabel labelNeedOne;
    private UILabel labelNeedMore;
    private UILabel labelFreeOrNeed;
    private UILabel labelHelpIntro;
    private GameObject diamondSprite;
    private UILabel labelFreeTime;
    private UILabel labelGoldOne;
    private UISprite spriteGoldOne;
    private UILabel labelGoldMore;
    private UISprite spriteGoldMore;
    private UILabel labelRankButton;
    private UILabel labelRewardButton;
    private UILabel labelFreeButton;
    private UILabel labelOneButton;
    private UILabel labelMoreButton;
    private UILabel labelTime;

    //-- 棋盘

    private UIGrid gridTurnTable;
    //-- 模板图标
    private GameObject templateTable;

    //-- 转盘
    private GameObject goMoveObject;

    /// <summary>
    /// Holds the slot icons in grid order, one per created template child. An entry stays null if
    /// its child has no RewardTemplate node.
    /// </summary>
    private DailySignInReardIconTemplate[] rewardTables = new DailySignInReardIconTemplate[8];

    /// <summary>
    /// Counts highlight steps and grows without limit during a spin. Every use reduces it modulo 8,
    /// and each spin click also wraps it back into 0..7 before starting.
    /// </summary>
    private int moveIndex = 0;
    /// <summary>
    /// Holds the slots in walking order rather than grid order. Entries 0..3 are grid slots 0..3,
    /// and entries 4..7 are grid slots 7, 6, 5 and 4, so stepping through them traces a loop around
    /// the board.
    /// </summary>
    private GameObject[] moveStepGo = new GameObject[8];
    /// <summary>
    /// Tween duration, in seconds, of the current highlight step. MoveNext grows it every step and
    /// resets it to 0.001 while no result is known.
    /// </summary>
    private float finishTime = 0.001f;
    /// <summary>
    /// Growth factor per step: each step's duration is 1.1 times the previous one.
    /// </summary>
    private float currentSpeed = 0.1f;
    /// <summary>
    /// True from BeginToRotate until FinishRotate. OnStepFinish only chains another step while this
    /// is set, and OnClickFree ignores clicks while it is set.
    /// </summary>
    private bool isRotate = false;

    //-- 奖励、排行
    private TurntableRewardComponent viewRewardWnd;
    private TurntableRankComponent viewRankWnd;

    /// <summary>
    /// Minutes left until the free refresh, as shown by SetFreeFreshTime.
    /// </summary>
    private int freeFreshTime = 120;
    /// <summary>
    /// Seconds left in the current minute of the refresh countdown; Update ticks freeFreshTime down
    /// each time this runs out.
    /// </summary>
    private float timer = 60.0f;
    /// <summary>
    /// Negative x position at which the scrolling message wraps back to zero; RestartScrollPopMsg
    /// derives it from the label width.
    /// </summary>
    private float scrollOffset = 0.0f;

    /// <summary>
    /// Loads the board for whatever _type holds when Unity first starts the component, so SetData
    /// should come earlier if a non-zero activity is meant.
    /// </summary>
    void Start()
    {
        InitData();
    }

    /// <summary>
    /// Runs the per-minute refresh countdown and scrolls the message banner every frame.
    /// </summary>
    void Update()
    {
        if (isStartTimer == false)
        {
            // Accumulates frame time. When a full 60 seconds have passed, one minute is taken off
            // freeFreshTime and the label shows the value clamped at 0.
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                timer = 60.0f;
                freeFreshTime--;
                SetFreeFreshTime(freeFreshTime < 0 ? 0 : freeFreshTime);
            }
        }
        //-- 弹出信息移动
        ScrollPopMsg();
    }
    /// <summary>
    /// Slot in walking order (an index into moveStepGo) where the spin must stop, or -1 when none
    /// is known. While it is 0 or more, both spin buttons ignore clicks.
    /// </summary>
    private int endIndex = -1;
    /// <summary>
    /// The countdown in Update runs only while this is false.
    /// </summary>
    bool isStartTimer = false;
    /// <summary>
    /// Set once the spin result has arrived. MoveNext may stop only when this is set and the step
    /// index matches endIndex.
    /// </summary>
    bool isGetRewardResult = false;
    /// <summary>
    /// Empty GameObject with no visual components that MoveNext tweens from slot to slot. The tween
    /// only paces the steps, because its oncomplete calls OnStepFinish.
    /// </summary>
    GameObject goEmpty = null;

    /// <summary>
    /// Selects the activity id used as the key for TurntableData group lookups, the activity info
    /// lookup and the network requests.
    /// </summary>
    public void SetData(int actID)
    {
        _type = actID;
    }

    private int _regCount = 0;
    private int _type = 0;

    /// <summary>
    /// When shown, rebinds the buttons, updates the rank and reward buttons' visibility and reloads
    /// the board and the countdown for the current _type. UpdateFresh also plays the flip animation
    /// on each filled slot.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        if (isVisible && _regCount == 0)
        {
            _regCount++;
        }
        else if(_regCount == 1)
        {
            _regCount--;
        }
        if (isVisible)
        {
            _BindButtons();
            _SetRankButtonVisible();
            InitData();
            UpdateFresh();
        }
    }

    /// <summary>
    /// Caches every widget by its path under this transform, so it must run before any other method
    /// can update labels. It then builds the eight slots and hooks this component's handlers into
    /// TurntableData, replacing any handlers registered earlier.
    /// </summary>
    public void InitView()
    {
        labelLeftDay = transform.Find("TurntableWnd/LabelLeftDay").GetComponent<UILabel>();
        labelPopmsg = transform.Find("TurntableWnd/PopPanel/LabelPopmsg").GetComponent<UILabel>();
        labelLeftTime = transform.Find("TurntableWnd/LabelLeftTime").GetComponent<UILabel>();
        labelNeedOne = transform.Find("TurntableWnd/LabelNeedOne").GetComponent<UILabel>();
        labelNeedMore = transform.Find("TurntableWnd/LabelNeedMore").GetComponent<UILabel>();
        labelFreeOrNeed = transform.Find("TurntableWnd/LabelFreeOrNeed").GetComponent<UILabel>();
        labelHelpIntro = transform.Find("TurntableWnd/LabelHelpIntro").GetComponent<UILabel>();

        labelFreeTime = transform.Find("TurntableWnd/LabelFreeTime").GetComponent<UILabel>();
        labelGoldOne = transform.Find("TurntableWnd/LabelGoldOne").GetComponent<UILabel>();
        labelGoldMore = transform.Find("TurntableWnd/LabelGoldMore").GetComponent<UILabel>();

        labelRankButton = transform.Find("TurntableWnd/ButtonRank/Label").GetComponent<UILabel>();
        labelRewardButton = transform.Find("TurntableWnd/ButtonReward/Label").GetComponent<UILabel>();
        labelFreeButton = transform.Find("TurntableWnd/ButtonFree/Label").GetComponent<UILabel>();
        labelOneButton = transform.Find("TurntableWnd/ButtonOne/Label").GetComponent<UILabel>();
        labelMoreButton = transform.Find("TurntableWnd/ButtonMore/Label").GetComponent<UILabel>();

        labelTime = transform.Find("TurntableWnd/LabelTime").GetComponent<UILabel>();
        templateTable = transform.Find("TurntableWnd/TemplateTable").gameObject;
        gridTurnTable = transform.Find("TurntableWnd/Turntable").GetComponent<UIGrid>();

        goMoveObject = transform.Find("TurntableWnd/YellowBackSprite").gameObject;
        diamondSprite = transform.Find("TurntableWnd/SpriteDiamond").gameObject;

        // The reward and rank popups start hidden; OnClickReward and OnClickRank show them.
        viewRewardWnd = transform.Find("PopViewRewardWnd").GetComponent<TurntableRewardComponent>();
        spriteGoldOne = transform.Find("TurntableWnd/SpriteGoldOne").GetComponent<UISprite>();
        spriteGoldMore = transform.Find("TurntableWnd/SpriteGoldMore").GetComponent<UISprite>();
        if (null != viewRewardWnd)
        {
            NGUITools.SetActive(viewRewardWnd.gameObject, false);
        }

        viewRankWnd = transform.Find("PopViewRankWnd").GetComponent<TurntableRankComponent>();
        if (null != viewRankWnd)
        {
            NGUITools.SetActive(viewRankWnd.gameObject, false);
        }


        _InitBords();
        _BindButtons();
        _SetRankButtonVisible();
        // AwardFresh reloads the board after a refresh, and CardReward delivers spin results to
        // UpdateTurntable. FreshFreeTime updates the free-refresh display, TurntablePopMsg
        // rebuilds the banner, and FreshFreeStatus opens the recharge window.
        TurntableData.Instance.AwardFresh = UpdateFresh;
        TurntableData.Instance.CardReward = UpdateTurntable;
        TurntableData.Instance.FreshFreeTime = UpdataFreshTime;
        TurntableData.Instance.TurntablePopMsg = UpdataPopMsg;
        TurntableData.Instance.FreshFreeStatus = _OnError;
    }

    /// <summary>
    /// Sets the localized captions and click handlers for the free, single and ten-spin buttons.
    /// Each button is found as the parent of its label, so a missing label also leaves its button
    /// unbound.
    /// </summary>
    private void _BindButtons()
    {
        if (null != labelFreeButton && null != labelFreeButton.transform.parent)
        {
            labelFreeButton.text = GameApp.GetLocalization().GetText("UILocal", "60001");
            UIEventListener.Get(labelFreeButton.transform.parent.gameObject).onClick = OnClickFree;
        }
        if (null != labelOneButton && null != labelOneButton.transform.parent)
        {
            labelOneButton.text = GameApp.GetLocalization().GetText("UILocal", "60009");
            UIEventListener.Get(labelOneButton.transform.parent.gameObject).onClick = OnClickTurnOne;
        }
        if (null != labelMoreButton && null != labelMoreButton.transform.parent)
        {
            labelMoreButton.text = GameApp.GetLocalization().GetText("UILocal", "60010");
            UIEventListener.Get(labelMoreButton.transform.parent.gameObject).onClick = OnClickTurnMore;
        }

        if (null != labelFreeOrNeed)
        {
            labelFreeOrNeed.text = GameApp.GetLocalization().GetText("UILocal", "60005");
        }

        if (null != labelTime)
        {
            labelTime.text = GameApp.GetLocalization().GetText("UILocal", "60006");
        }
    }

    /// <summary>
    /// Clones templateTable eight times under the grid and wires each RewardTemplate to _OnClick.
    /// Each clone's SpriteRedBack is stored at its walking-order position; for example, clone 5
    /// goes to moveStepGo[11 - 5] = moveStepGo[6].
    /// </summary>
    private void _InitBords()
    {
        if (null != templateTable && null != gridTurnTable)
        {
            for (int i = 0; i < 8; ++i)
            {
                GameObject go = NGUITools.AddChild(gridTurnTable.gameObject, templateTable);
                go.name = "Tab" + i;

                Transform itemTran = go.transform.Find("RewardTemplate");
                if (null != itemTran)
                {
                    rewardTables[i] = itemTran.GetComponent<DailySignInReardIconTemplate>();
                    rewardTables[i].Init();
                    rewardTables[i].OnClick = _OnClick;
                }

                var spriteTran = go.transform.Find("SpriteRedBack");
                if (null != spriteTran)
                {
                    if (i < 4)
                    {
                        moveStepGo[i] = spriteTran.gameObject;
                    }
                    else
                    {
                        moveStepGo[11 - i] = spriteTran.gameObject;
                    }
                }
            }
            // Lays out the new children only after all eight have been added.
            gridTurnTable.Reposition();
        }
    }

    /// <summary>
    /// The rank and reward buttons are shown only when the group data exists and its mIsRankShow
    /// flag is set; otherwise both stay hidden.
    /// </summary>
    private void _SetRankButtonVisible()
    {
        bool isRankShow = false;
        DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
        if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
        {
            isRankShow = groupData.mIsRankShow;
        }
        
        if (null != labelRankButton && null != labelRankButton.transform.parent)
        {
            labelRankButton.text = GameApp.GetLocalization().GetText("UILocal", "60011");
            UIEventListener.Get(labelRankButton.transform.parent.gameObject).onClick = OnClickRank;
            NGUITools.SetActive(labelRankButton.transform.parent.gameObject, isRankShow);
        }
        if (null != labelRewardButton && null != labelRewardButton.transform.parent)
        {
            labelRewardButton.text = GameApp.GetLocalization().GetText("UILocal", "60012");
            UIEventListener.Get(labelRewardButton.transform.parent.gameObject).onClick = OnClickReward;
            NGUITools.SetActive(labelRewardButton.transform.parent.gameObject, isRankShow);
        }
    }

    /// <summary>
    /// Registered as TurntableData's FreshFreeStatus callback, and opens the recharge window with
    /// the same three callbacks the click handlers use.
    /// </summary>
    private void _OnError()
    {
        GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
    }

    /// <summary>
    /// Does nothing when no group data exists for _type. Otherwise it fills the slots without
    /// flipping and shows the single and ten-spin prices with their currency icons. It also
    /// refreshes the free-refresh display, the help text and the countdown, hides the highlight and
    /// rebuilds the banner.
    /// </summary>
    public void InitData()
    {
        DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
        if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
        {
            if (null != templateTable)
            {
                NGUITools.SetActive(templateTable.gameObject, false);
            }
            //-- 棋盘奖励
            SetTurntableData(groupData.mEightAwardList, false);

            // The ten-spin price shown below is always ten times the single price, matching the
            // check in OnClickTurnMore.
            if (null != labelGoldOne)
            {
                labelGoldOne.text = groupData.mTurntableBuy.mNeedNum.ToString();
            }

            if (null != labelGoldMore)
            {
                labelGoldMore.text = (groupData.mTurntableBuy.mNeedNum * 10).ToString();
            }

            if (null != spriteGoldOne)
            {
                if (groupData.mTurntableBuy.mType == (uint)RewardType.AT_DIAMOND)
                {
                    spriteGoldOne.spriteName = "yuanbao70";
                }
                else
                {
                    spriteGoldOne.spriteName = "jinbi70";
                }

                // Places the currency icon 15 units past the label's scaled width; a label 40 wide
                // at scale 1 puts the icon 55 units to the right of the label's position. This
                // block reads labelGoldOne without a null check, so it needs that label whenever
                // spriteGoldOne exists.
                float distance = labelGoldOne.relativeSize.x * labelGoldOne.transform.localScale.x + 15;
                Vector3 pos = spriteGoldOne.transform.localPosition;
                pos.x = labelGoldOne.transform.localPosition.x + distance;
                spriteGoldOne.transform.localPosition = pos;
            }

            if (null != spriteGoldMore)
            {
                if (groupData.mTurntableBuy.mType == (uint)RewardType.AT_DIAMOND)
                {
                    spriteGoldMore.spriteName = "yuanbao70";
                }
                else
                {
                    spriteGoldMore.spriteName = "jinbi70";
                }
                float distance = labelGoldMore.relativeSize.x * labelGoldMore.transform.localScale.x + 15;
                Vector3 pos = spriteGoldMore.transform.localPosition;
                pos.x = labelGoldMore.transform.localPosition.x + distance;
                spriteGoldMore.transform.localPosition = pos;
            }

            // Shows either the remaining free refreshes or the refresh cost.
            UpdataFreshTime();

            _SetInfo();

            int _RefreshCD = 0;
            int minut = GlobalSetting.ServerTime.Minute;
            _RefreshCD = (int)groupData.mTurntableFresh.mFreshCD;
            // Aligns the countdown to the server clock. For example, with a CD of 30 and a server
            // minute of 47, 47 % 30 = 17, which leaves 13 minutes. mFreshCD must be nonzero
            // because it is used as the modulus.
            freeFreshTime = _RefreshCD - (GlobalSetting.ServerTime.Minute % _RefreshCD);
            this.SetFreeFreshTime(freeFreshTime);
            // Restarts the sub-minute timer so the first tick comes a full 60 seconds after this
            // point.
            timer = 60.0f;
            // Moves the highlight to the current step index and hides it until a spin starts.
            SetYellowSpriteShow(false);
            List<string> popMsgList = groupData.popMsgList;
            UpdataPopMsg();
            if (goMoveObject != null)
            {
                // Creates the tween target used by MoveNext, parented next to goMoveObject so both
                // share the same local space. A new object is created on each call that reaches
                // this point.
                goEmpty = new GameObject();
                goEmpty.transform.parent = goMoveObject.transform.parent;
                goEmpty.name = "MoveObject";
            }

        }
    }

    /// <summary>
    /// Writes the activity description into the help label and works out the seconds left until the
    /// first duration entry ends. The count falls back to 43200 when there is no duration entry and
    /// is clamped to 0 once the end time has passed.
    /// </summary>
    private void _SetInfo()
    {
        DBActivitiesBaseData.ActInfo info = DBActivitiesBaseData.Instance().GetActInfoByActType(_type);
        string Description = string.Empty;
        Description = info.actDesc;

        this.SetHelpInfo(Description);//写说明

        uint leftSecond = 43200;
        if (info.actDuration != null && info.actDuration.Count >0) 
        {
            TimeSpan leftTime = info.actDuration[0].timeTo - GlobalSetting.ServerTime;
            if (leftTime.TotalSeconds > 0)
            {
                leftSecond = (uint)leftTime.TotalSeconds;
            }
            else
                leftSecond = 0;
        }
        SetLeftDay(leftSecond);
    }

    private void SetLeftDay(uint second)
    {
        if (null != labelLeftDay)
        {
            labelLeftDay.text = string.Empty;
        }
    }

    private void SetPopMsg(string popMsg)
    {
        if (null != labelPopmsg)
        {
            labelPopmsg.text = popMsg;
        }
        RestartMovePop();
    }

    private void RestartMovePop()
    {

    }

    private void SetHelpInfo(string helpInfo)
    {
        if (null != labelHelpIntro)
        {
            labelHelpIntro.text = helpInfo;
        }
    }

    /// <summary>
    /// Fills the "param1" placeholder in the localized template with the minutes left.
    /// </summary>
    private void SetFreeFreshTime(int leftTime)
    {
        if (null != labelLeftTime)
        {
            string tips = GameApp.GetLocalization().GetText("UILocal", "60004");
            labelLeftTime.text = tips.Replace("param1", leftTime.ToString());
        }
    }
    /// <summary>
    /// These three callbacks are raised through _hideWhenIconShow, _showWhenIconHidden and
    /// _CloseWin, which are passed to every PopRechargeWnd call; each is skipped when unassigned.
    /// </summary>
    public UIDelegate.VoidDelegate DeleHiddenForIconOpen;
    public UIDelegate.VoidDelegate DeleShowForIconClose;
    public UIDelegate.VoidDelegate DeleOpenRecharge;
    /// <summary>
    /// Fills min(8, rewardList.Count) slots in grid order. A reward with an empty paramList leaves
    /// its slot's previous content in place.
    /// </summary>
    private void SetTurntableData(List<DBRewardRuleItemData> rewardList, bool rotate = true)
    {
        for (int index = 0; index < rewardTables.Length && index < rewardList.Count; index++)
        {
            if (rewardTables[index] != null)
            {
                if (rewardList[index].paramList.Count > 0)
                {
                    rewardTables[index].SetData(rewardList[index], string.Empty);
                }
                if (rotate)
                {
                    // When flipping, each slot turns once around its local x axis in 0.35 s. Each
                    // finished tween calls FreshCardComplete, which resets the rotation of all
                    // slots.
                    iTween.RotateBy(rewardTables[index].gameObject, iTween.Hash("x", 1.0f, "time", 0.35f, "isLocal", true, "oncomplete", "FreshCardComplete", "oncompletetarget", this.gameObject));
                }

            }
        }
    }

    /// <summary>
    /// Starts the highlight walk only when the yellow highlight object exists. The walk then
    /// continues through OnStepFinish until FinishRotate clears isRotate.
    /// </summary>
    private void BeginToRotate()
    {
        if(null != goMoveObject)
        {
            isRotate = true;
            SetYellowSpriteShow(true);
            MoveNext();
        }
        
    }

    /// <summary>
    /// Advances the highlight by one slot. Step times grow from 0.001 s by 10% each step, passing
    /// 0.3 s on about the 60th step (0.001 × 1.1^60 ≈ 0.30). Past that point, a missing result
    /// resets the speed to fast, and a known result lets the steps keep slowing until the highlight
    /// reaches endIndex.
    /// </summary>
    private void MoveNext()
    {
        // Sets the slot being left back to the first sprite name; the newly reached slot gets the
        // second one further down.
        EffectTable(moveIndex, "tongguandiban(9)");
        finishTime = finishTime  + finishTime * currentSpeed;
        if (finishTime > 0.3f)
        {
            // The comparison is made before the increment, so the spin stops with the highlight on
            // the slot it already occupies.
            if (isGetRewardResult == true && endIndex == moveIndex % 8)
            {
                FinishRotate();
                return;
            }
            if (endIndex < 0)
            {
                finishTime = 0.001f;
            }
        }
        
        ++moveIndex;
        // Tweens the invisible pacing object toward the next slot for finishTime seconds; its
        // completion calls OnStepFinish on this object.
        iTween.MoveTo(goEmpty, iTween.Hash(
            "position", moveStepGo[moveIndex % 8].transform.position,
            "time", finishTime,
            "oncomplete", "OnStepFinish", "oncompletetarget", this.gameObject)
            );
        EffectTable(moveIndex, "tongguandiban2(9)");
        SetYellowSpriteShow(true);
        GameApp.GetAudioManager().PlayUIAudio("162", 0.0f);
    }

    /// <summary>
    /// Indexes with modulo 8, so any non-negative step count maps onto a slot.
    /// </summary>
    private void EffectTable(int tableIndex, string spriteName)
    {
        UISprite sp = moveStepGo[tableIndex % 8].GetComponent<UISprite>();
        if (null != sp)
        {
            sp.spriteName = spriteName;
        }
    }

    /// <summary>
    /// iTween calls this when a step finishes. It chains the next step only while a spin is
    /// running, so clearing isRotate ends the loop after the current tween.
    /// </summary>
    private void OnStepFinish()
    {
        if (isRotate == true)
        {
            MoveNext();           
        }
    }

    /// <summary>
    /// Ends a spin and gathers the won rewards. Each index in mRewardCardList that falls inside the
    /// eight-item list adds its reward to a merged set, and duplicates of the same key have their
    /// amounts summed. A window appears only if something was merged. Resetting endIndex to -1 at
    /// the end unlocks the spin buttons.
    /// </summary>
    private void FinishRotate()
    {
        isRotate = false;
        EffectTable(moveIndex, "tongguandiban(9)");
        DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
        if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
        {
            List<int> rewardCardList = groupData.mRewardCardList;
            List<DBRewardRuleItemData> groupDataList = groupData.mEightAwardList;
            Dictionary<long, DBRewardRuleItemData> Temp = new Dictionary<long, DBRewardRuleItemData>();
            Temp.Clear();
            foreach (var item in rewardCardList)                
            {
                int iRCL = item;
                if (iRCL >= 0 && iRCL < groupDataList.Count)
                {
                    DBRewardRuleItemData DataItem = groupDataList[iRCL];
                    byte ResSecondType = DataItem.type;
                    long rewardKey = ResSecondType;
                    // For these types, paramList[0] together with the type becomes the dictionary
                    // key, so different items of the same type stay as separate entries.
                    if (ResSecondType == 6 || ResSecondType == 9 || ResSecondType == 10 || ResSecondType == 29 || ResSecondType == 41 || ResSecondType == 42)
                    {
                        if (DataItem.paramList.Count > 0)
                        {
                            // Because the type is a byte, it stays in the low 8 bits while
                            // paramList[0] + 1 goes above them. For example, type 9 with param 5
                            // gives 6 × 256 + 9 = 1545, which cannot collide with a plain type key
                            // below 256 when the param is non-negative.
                            rewardKey = ((long)DataItem.paramList[0] + 1) * 256 + ResSecondType;
                        }
                    }
                    if (Temp.ContainsKey(rewardKey) == true)
                    {
                        // Repeated rewards with the same key add their amounts to the entry that
                        // already exists.
                        Temp[rewardKey].SetNum(Temp[rewardKey].GetNum() + DataItem.GetNum());
                    }
                    else
                    {
                        // Builds a new item from the type and a copy of the params, so the group's
                        // own reward list is not modified. It is stored only when it has params.
                        DBRewardRuleItemData tempItem = new DBRewardRuleItemData();
                        tempItem.type = DataItem.type;
                        tempItem.paramList.AddRange(DataItem.paramList);
                        if (tempItem.paramList.Count > 0)
                        {
                            Temp.Add(rewardKey, tempItem);
                        }
                    }
                }
            }
            if (Temp.Count > 0)
            {
                // Opens the shared reward window on the top layer, but shows the merged list only
                // if the window actually reports itself open.
                GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
                if (GameApp.GetUIManager().GetWnd("ActiveRewardWnd").IsOpen())
                {
                    string titleText = GameApp.GetLocalization().GetText("UILocal", "50268");
                    ActiveRewardWnd.Instance.Show(titleText, new List<DBRewardRuleItemData>(Temp.Values), ActiveRewardWnd.WinStyle.Blue);
                }
            }

           
            endIndex = -1;
        }
    }

    /// <summary>
    /// Always snaps the yellow highlight to the current step's slot before showing or hiding it.
    /// </summary>
    private void SetYellowSpriteShow(bool show)
    {
        if(null != goMoveObject)
        {
            goMoveObject.transform.position = moveStepGo[moveIndex % 8].transform.position;
            NGUITools.SetActive(goMoveObject, show);
        }
    }

    /// <summary>
    /// Shows the rank popup, with a click on its body closing it again. The rows are built from
    /// mTurntableRank in list order, numbered from 1, with the player's own spin count as the
    /// header value.
    /// </summary>
    private void OnClickRank(GameObject go)
    {
        if (null != viewRankWnd)
        {
            NGUITools.SetActive(viewRankWnd.gameObject, true);
            UIEventListener.Get(viewRankWnd.gameObject).onClick = OnCloseRank;

            string titleText = GameApp.GetLocalization().GetText("UILocal", "60011");
            viewRankWnd.SetTitle(titleText);

            DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
            if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
            {
                viewRankWnd.SetPlayerRank(groupData.mTurnCardTime.ToString());

                List<DBDrawCardRankData> rankDataList = new List<DBDrawCardRankData>();
                uint rank = 1;
                foreach (var rankItem in groupData.mTurntableRank)
                {
                    DBDrawCardRankData itemData = new DBDrawCardRankData();
                    itemData.Name = rankItem.mUserName;
                    itemData.Rank = rank++;
                    itemData.Times = rankItem.mTurnTime;
                    rankDataList.Add(itemData);
                }
                viewRankWnd.InitView();
                viewRankWnd.SetData(rankDataList);
            }
        }
    }

    /// <summary>
    /// Shows the reward popup only when group data exists, then fills it with the rank-based reward
    /// list; clicking the popup hides it.
    /// </summary>
    private void OnClickReward(GameObject go)
    {
        if (null != viewRewardWnd)
        {
            DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
            if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
            {
                NGUITools.SetActive(viewRewardWnd.gameObject, true);
                UIEventListener.Get(viewRewardWnd.gameObject).onClick = OnCloseReward;

                string titleText = GameApp.GetLocalization().GetText("UILocal", "60012");
                viewRewardWnd.InitView();
                viewRewardWnd.SetTitle(titleText);
                viewRewardWnd.SetReward(groupData.mTurntabelAward.RankList);
            }
        }
    }

    private void _CloseWin()
    {
        if (DeleOpenRecharge != null)
        {
            DeleOpenRecharge();
        }
    }

    private void _hideWhenIconShow()
    {
        if (DeleHiddenForIconOpen != null)
        {
            DeleHiddenForIconOpen();
        }
    }

    private void _showWhenIconHidden()
    {
        if (DeleShowForIconClose != null)
        {
            DeleShowForIconClose();
        }
    }


    /// <summary>
    /// Requests a board refresh. Once the free refreshes are used up and the player cannot pay the
    /// cost, it opens the recharge window for a diamond cost or a tip for a gold cost. If the group
    /// data is missing, the request is sent without any check.
    /// </summary>
    private void OnClickFree(GameObject go)
    {
        if (isRotate)
        {
            return;
        }
        DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
        if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
        {
            if (groupData.mFreshUseTime >= groupData.mTurntableFresh.mFreeTimes &&
                GameApp.GetMainRole().DiamondNum < groupData.mTurntableFresh.mBuyCost &&
                groupData.mTurntableFresh.mType == (uint)RewardType.AT_DIAMOND)
            {
                GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
                return;
            }

            if (groupData.mFreshUseTime >= groupData.mTurntableFresh.mFreeTimes &&
                GameApp.GetMainRole().Gold < groupData.mTurntableFresh.mBuyCost &&
                groupData.mTurntableFresh.mType == (uint)RewardType.AT_GOLD)
            {
                string titleText = GameApp.GetLocalization().GetText("UILocal", "60015");
                GameApp.GetUIManager().PopTouchTipsWnd(null, titleText, string.Empty, "3");
                return;
            }
        }

        GameApp.GetNetManager().SendGSReqFreshTurnTable((uint)_type);

        // Opens the waiting window only if it is closed, so repeated requests do not stack it.
        WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitWnd.IsClose())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    /// <summary>
    /// Single spin. It checks that the player can pay one spin price, then starts the highlight
    /// walk right away and sends mode 0. The stop slot is filled in later by UpdateTurntable.
    /// </summary>
    private void OnClickTurnOne(GameObject go)
    {
        if (endIndex >= 0)
        {
            return;
        }

        DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
        if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
        {
            if (groupData.mTurntableBuy.mType == (uint)RewardType.AT_DIAMOND &&
                GameApp.GetMainRole().DiamondNum < groupData.mTurntableBuy.mNeedNum)
            {
                GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
                return;
            }

            if (groupData.mTurntableBuy.mType == (uint)RewardType.AT_GOLD &&
                GameApp.GetMainRole().Gold < groupData.mTurntableBuy.mNeedNum)
            {
                string titleText = GameApp.GetLocalization().GetText("UILocal", "60015");
                GameApp.GetUIManager().PopTouchTipsWnd(null, titleText, string.Empty, "3");
                return;
            }

            isGetRewardResult = false;
            // Wraps the step counter into 0..7 so the walk starts from the slot where the last
            // spin stopped.
            moveIndex = moveIndex % 8;
            BeginToRotate();
            //转一次
            GameApp.GetNetManager().SendGSTReqDoActiTurnTable((uint)_type, 0);
            WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (waitWnd.IsClose())
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
        }
    }

    /// <summary>
    /// Ten-spin. It checks for ten times the single price, hides the highlight and sends mode 1
    /// without animating. The result arrives as several cards, and UpdateTurntable handles those
    /// with a notice followed by FinishRotate.
    /// </summary>
    private void OnClickTurnMore(GameObject go)
    {
        if (endIndex >= 0)
        {
            return;
        }
        DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
        if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
        {
            if (groupData.mTurntableBuy.mType == (uint)RewardType.AT_DIAMOND &&
                GameApp.GetMainRole().DiamondNum < groupData.mTurntableBuy.mNeedNum * 10)
            {
                GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
                return;
            }

            if (groupData.mTurntableBuy.mType == (uint)RewardType.AT_GOLD &&
                GameApp.GetMainRole().Gold < groupData.mTurntableBuy.mNeedNum * 10)
            {
                string titleText = GameApp.GetLocalization().GetText("UILocal", "60015");
                GameApp.GetUIManager().PopTouchTipsWnd(null, titleText, string.Empty, "3");
                return;
            }

            //转十次
            isGetRewardResult = false;
            moveIndex = moveIndex % 8;
            string FinalText = GameApp.GetLocalization().GetText("UILocal", string.Empty);
            SetYellowSpriteShow(false);
            GameApp.GetNetManager().SendGSTReqDoActiTurnTable((uint)_type, 1);
            WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (waitWnd.IsClose())
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
        }
    }


    private void OnCloseReward(GameObject go)
    {
        if (null != viewRewardWnd)
        {
            NGUITools.SetActive(viewRewardWnd.gameObject, false);
        }
    }

    private void OnCloseRank(GameObject go)
    {
        if (null != viewRankWnd)
        {
            NGUITools.SetActive(viewRankWnd.gameObject, false);
        }
    }

    /// <summary>
    /// TurntableData's AwardFresh callback. It reloads the eight slots with the flip animation and
    /// realigns the refresh countdown to the server minute, using the same formula as InitData.
    /// </summary>
    private void UpdateFresh()
    {
        DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
        if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
        {                        
            SetTurntableData(groupData.mEightAwardList);
            int _RefreshCD = 0;
            int minut = GlobalSetting.ServerTime.Minute;
            _RefreshCD = (int)groupData.mTurntableFresh.mFreshCD;
            freeFreshTime = _RefreshCD - (GlobalSetting.ServerTime.Minute % _RefreshCD);
            SetFreeFreshTime(freeFreshTime);
        }
    }

    /// <summary>
    /// Called once per finished flip tween, and each call resets every slot's rotation. It needs
    /// all eight slot entries to be present.
    /// </summary>
    private void FreshCardComplete()
    {
        for (int i = 0; i < rewardTables.Length; ++i )
        {
            rewardTables[i].transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// TurntableData's CardReward callback. A single card sets the stop slot, converting its grid
    /// index to walking order the same way _InitBords does, so card 6 becomes step 5. Several cards
    /// show a notice whose callback runs FinishRotate. No cards ends the spin at once.
    /// </summary>
    private void UpdateTurntable()
    {
        isGetRewardResult = true;
        DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
        if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
        {
            if (groupData.mRewardCardList.Count == 1)
            {
                isGetRewardResult = true;
                //-- 获得派发卡牌
                endIndex = groupData.mRewardCardList[0];
                if (endIndex >= 4)
                {
                    endIndex = 11 - endIndex;
                }
            }
            else if (groupData.mRewardCardList.Count > 1)
            {
                isGetRewardResult = true;
                endIndex = -1;

                string tips = GameApp.GetLocalization().GetText("UILocal", "60014");
                GameApp.GetUIManager().PopNotifyMessageWnd(tips, true, FinishRotate);
            }
            else
            {
                // With an empty card list FinishRotate merges nothing, so it only stops the walk
                // and resets endIndex.
                FinishRotate();
            }
        }
    }

    /// <summary>
    /// Does nothing unless all four widgets exist. While free refreshes remain it shows how many
    /// are left; for example, 3 free and 1 used shows 2, with the currency icon hidden. Once they
    /// are used up it shows the buy cost and the icon. The uint subtraction runs only after the
    /// less-than check.
    /// </summary>
    private void UpdataFreshTime()
    {
        if (null != labelFreeTime && null != labelTime && null != diamondSprite && null != labelFreeOrNeed)
        {
            DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
            if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
            {
                if (groupData.mFreshUseTime < groupData.mTurntableFresh.mFreeTimes)
                {
                    uint leftTime = groupData.mTurntableFresh.mFreeTimes;
                    labelFreeTime.text = (leftTime - groupData.mFreshUseTime).ToString();
                    labelTime.text = GameApp.GetLocalization().GetText("UILocal", "60006");
                    labelFreeOrNeed.text = GameApp.GetLocalization().GetText("UILocal", "60005");
                    NGUITools.SetActive(diamondSprite, false);
                }
                else
                {
                    labelFreeTime.text = groupData.mTurntableFresh.mBuyCost.ToString();
                    labelTime.text = string.Empty;
                    labelFreeOrNeed.text = GameApp.GetLocalization().GetText("UILocal", "60007");
                    NGUITools.SetActive(diamondSprite, true);
                }

                if (groupData.mTurntableFresh.mType == (uint)RewardType.AT_DIAMOND)
                {
                    diamondSprite.GetComponent<UISprite>().spriteName = "yuanbao70";
                }
                else
                {
                    diamondSprite.GetComponent<UISprite>().spriteName = "jinbi70";
                }
            }
        }
    }

    /// <summary>
    /// Joins the banner messages from the last list entry back to the first, each followed by ten
    /// spaces, then shows the result and restarts its scroll from the start.
    /// </summary>
    private void UpdataPopMsg()
    {
        DBTurntableNeedGroupData groupData = new DBTurntableNeedGroupData();
        if (TurntableData.Instance.TryGetGroupData(_type, ref groupData))
        {
            string popString = string.Empty;
            for (int index = groupData.popMsgList.Count - 1; index >= 0; --index )
            {
                popString += (groupData.popMsgList[index] + "          ");
            }
            SetPopMsg(popString);
            RestartScrollPopMsg();
        }
    }

    /// <summary>
    /// Moves the label back to the origin and sets the wrap point to its scaled width plus 560. A
    /// label 400 wide at scale 1 wraps at -960, which takes 16 s at the scroll speed.
    /// </summary>
    private void RestartScrollPopMsg()
    {
        if(null != labelPopmsg)
        {
            labelPopmsg.transform.localPosition = Vector3.zero;
            scrollOffset = -(labelPopmsg.relativeSize.x * labelPopmsg.transform.localScale.x + 560);
        }
    }

    /// <summary>
    /// Called every frame from Update. It moves the banner left at 60 units per second and jumps it
    /// back to zero once it passes scrollOffset.
    /// </summary>
    private void ScrollPopMsg()
    {
        if(null != labelPopmsg)
        {
            Vector3 pos = labelPopmsg.transform.localPosition;
            if (pos.x < scrollOffset)
            {
                labelPopmsg.transform.localPosition = Vector3.zero;
            }
            else
            {
                pos.x -= Time.deltaTime * 60;
                labelPopmsg.transform.localPosition = pos;
            }
        }
    }

    private void _OnClick(uint id)
    {
        if (null != OnClick)
        {
            OnClick(id);
        }
    }
    /// <summary>
    /// Builds eight rewards of type 1 with params 100 to 107 and registers them with TurntableData
    /// under key 14000.
    /// </summary>
    private void _TestData()
    {
        List<DBRewardRuleItemData> rewardList = new List<DBRewardRuleItemData>();
        for (int index = 0; index < 8; index++)
        {
            DBRewardRuleItemData item = new DBRewardRuleItemData();
            item.type = 1;
            item.paramList.Add(100 + index);
            rewardList.Add(item);
        }
        TurntableData.Instance.AddAward(14000, rewardList);
    }
}
