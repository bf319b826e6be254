/*
 * Shows one helper panel in either box mode or monster mode, chosen by which Init overload last
 * received a non-null record. Init stores the record's id and countdown, starts the timer from the
 * real-time clock, fills in the icon and name, lays out the labels beside the name and sends a
 * network request for the related user list. Each Update recomputes the remaining seconds from
 * elapsed real time and writes the countdown labels, or a fixed localized text when time has run
 * out or the monster is defeated or has escaped. In monster mode Update reads the record that Init
 * stored.
 */
using System;
using UnityEngine;

public class UIPanelAtkHlp : MonoBehaviour
{
    #region 单实例
    /// <summary>
    /// Set in Awake to the most recently awakened panel.
    /// </summary>
    static public UIPanelAtkHlp Instance;
    #endregion

    #region 通用UI
    /// <summary>
    /// Only one of these is active at a time; InitIconAndName picks it by mode.
    /// </summary>
    public GameObject BoxInfoObj;
    public GameObject MonInfoObj;
    #endregion

    #region Box界面UI
    public UISprite BoxIcon;
    public UILabel BoxItemName;
    public UILabel BoxCountDown;
    public UILabel BoxCountDownR;
    #endregion

    #region Mon界面UI
    public UISprite MonIocn;
    public UILabel MonItemName;
    public UILabel MonCountDown;
    public UILabel MonCountDownR;
    public UILabel MonBlood;
    public UISprite MonBloodSlot;
    #endregion

    public GameObject ListParent;
    public GameObject GridObject;
    public GameObject[] FuncBtns = new GameObject[4];
    public GameObject MonSliderObj;

    /// <summary>
    /// Identifier sent with the helped-user list request.
    /// </summary>
    ulong mBoxID;
    EventBoxType mBoxType = EventBoxType.eCopper;
    float mCountDown;                                                             //当前剩余时间
    float mTotalCountDown;                                                        //总计可摇时间
    /// <summary>
    /// Whole seconds elapsed since mRealStartTime, truncated.
    /// </summary>
    int mCountDownTimer;                                                        //当前倒计时
    /// <summary>
    /// Real time keeps the countdown running even when Time.timeScale is 0.
    /// </summary>
    float mRealStartTime;                                                         //开始计时时间

    #region 怪物助手界面相关
    UInt64 mMonsterID;                                                        //生成怪物的ID
    /// <summary>
    /// Stays null until the monster Init runs.
    /// </summary>
    EventMonsterRecord mMonsterRecord = null;
    Vector3 mBloodSlotBaseScale;                                              //血条初始缩放
    /// <summary>
    /// Ensures mBloodSlotBaseScale is captured only once.
    /// </summary>
    bool mBloodSlotScaleSaved = false;
    #endregion

    #region 面板类型
    /// <summary>
    /// Chooses the branch taken by Update and InitIconAndName.
    /// </summary>
    AtkHlpPanelType mPanelType;
    #endregion

    #region 通用处理部分
    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        UpdateCountDown();

        switch (mPanelType)
        {
            case AtkHlpPanelType.eBoxHelper:

                // mCountDown is clamped at 0, so this branch is taken exactly when time has run
                // out; it blanks the day label and shows the open text.
                if ((int)mCountDown <= 0)
                {
                    BoxCountDown.text = string.Empty;
                    BoxCountDownR.text = GameApp.GetLocalization().GetText("UILocal", 30123);  //开启
                }
                else
                {
                    UInt32 dayCount = 0;
                    string timeString = string.Empty;

                    // The helper fills dayCount and timeString by reference; the day count goes to
                    // BoxCountDown and the time string plus suffix to BoxCountDownR.
                    CommonFunc.TrySecondsToString((UInt32)mCountDown, ref dayCount, ref timeString);

                    BoxCountDown.text = dayCount.ToString();
                    BoxCountDownR.text = timeString + GameApp.GetLocalization().GetText("UILocal", 30124);   //可开启
                }
                break;
            case AtkHlpPanelType.eMonAttacker:

                // A defeated or escaped monster shows a fixed state text whatever time is left;
                // only undefeated or attacked monsters show the countdown, and any other state
                // leaves the labels unchanged.
                switch ((EventMonsterState)mMonsterRecord.mState)
                {
                    case EventMonsterState.eDefeated:
                        MonCountDownR.text = GameApp.GetLocalization().GetText("UILocal", 30401);   //已击败
                        MonCountDown.text = string.Empty;
                        break;
                    case EventMonsterState.eEscaped:
                        MonCountDownR.text = GameApp.GetLocalization().GetText("UILocal", 30402);   //逃走
                        MonCountDown.text = string.Empty;
                        break;
                    case EventMonsterState.eUnDefeated:
                    case EventMonsterState.eAttacked:
                        if ((int)mCountDown <= 0)
                        {
                            MonCountDown.text = string.Empty;
                            MonCountDownR.text = GameApp.GetLocalization().GetText("UILocal", 30132);
                        }
                        else
                        {
                            UInt32 dayCount = 0;
                            string timeString = string.Empty;

                            CommonFunc.TrySecondsToString((UInt32)mCountDown, ref dayCount, ref timeString);

                            MonCountDown.text = dayCount.ToString();
                            MonCountDownR.text = timeString + GameApp.GetLocalization().GetText("UILocal", 30131);
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Example: a total of 90, started at real time 10.0, with the clock now at 40.7, gives a timer
    /// of (int)30.7 = 30 and a countdown of 60. Once the elapsed time exceeds the total, Max holds
    /// the countdown at 0 instead of letting it go negative.
    /// </summary>
    void UpdateCountDown()  //更新倒计时
    {
        mCountDownTimer = (int)(Time.realtimeSinceStartup - mRealStartTime);
        mCountDown = Mathf.Max(0, mTotalCountDown - mCountDownTimer);
    }
    #endregion

    #region 血量及计时器初始化
    /// <summary>
    /// Writes the "cur/max" text, then scales the bar by cur/max; for example, 30/120 scales the
    /// bar to a quarter of its original width.
    /// </summary>
    void InitBloodSlot(int curHp, int maxHp)
    {
        if (MonBloodSlot != null)
        {
            MonBlood.text = curHp.ToString() + "/" + maxHp.ToString();
            // The text above already used the unclamped value. Clamping keeps the width above
            // zero, and at 1 hp or less the bar is made transparent, so a monster with exactly 1
            // hp also shows an empty bar.
            curHp = Mathf.Max(1, curHp);
            MonBloodSlot.alpha = curHp == 1 ? 0 : 1;
            // Scales the width saved on the first call, so repeated calls do not compound; maxHp
            // of 0 would divide by zero.
            if (!mBloodSlotScaleSaved)
            {
                mBloodSlotBaseScale = MonBloodSlot.transform.localScale;
                mBloodSlotScaleSaved = true;
            }
            // The float times int product is evaluated first, so the division by maxHp is floating
            // point rather than integer.
            MonBloodSlot.transform.localScale = new Vector3(mBloodSlotBaseScale.x * curHp / maxHp, MonBloodSlot.transform.localScale.y, MonBloodSlot.transform.localScale.z);
        }
    }

    /// <summary>
    /// Resets the clock: mTotalCountDown is the starting value, and mRealStartTime is the reference
    /// from which UpdateCountDown measures elapsed time.
    /// </summary>
    void InitCountDown(UInt32 countDown)
    {
        mCountDown = countDown;
        mTotalCountDown = countDown;
        mRealStartTime = Time.realtimeSinceStartup;
    }
    #endregion

    #region 初始化Wnd
    /// <summary>
    /// Writes the name to both name labels in either mode, then lays out both rows; the mode
    /// decides which info object is visible and which sprite gets the icon.
    /// </summary>
    void InitIconAndName(string icon, string name)
    {
        Debuger.Log("InitIconAndName:" + name);
        switch (mPanelType)
        {
            case AtkHlpPanelType.eBoxHelper:
                MonInfoObj.SetActive(false);
                BoxInfoObj.SetActive(true);
                BoxIcon.spriteName = icon;
                break;
            case AtkHlpPanelType.eMonAttacker:
                MonInfoObj.SetActive(true);
                BoxInfoObj.SetActive(false);
                MonIocn.spriteName = icon;
                break;
        }

        BoxItemName.text = name;
        MonItemName.text = name;
        // Both layouts read label sizes, so they must run after the new name text is set.
        _SetPos();
        _SetBoxPos();
    }

    /// <summary>
    /// Places the slider 5 units past the name's scaled width, the day label a fixed 293 after the
    /// slider, and the time label at the day label's width minus 25. Example: a name at x 0 with
    /// width 100 puts the slider at 105 and the day label at 398.
    /// </summary>
    void _SetPos()
    {
        float nameWidth = MonItemName.relativeSize.x * MonItemName.transform.localScale.x;
        Debuger.Log("_SetPos:" + nameWidth);
        MonSliderObj.transform.localPosition = new Vector3(MonItemName.transform.localPosition.x + nameWidth + 5, MonSliderObj.transform.localPosition.y, MonSliderObj.transform.localPosition.z);

        MonCountDown.transform.localPosition = new Vector3(MonSliderObj.transform.localPosition.x + 293, MonCountDown.transform.localPosition.y, MonCountDown.transform.localPosition.z);

        float countDownWidth = MonCountDown.relativeSize.x * MonCountDown.transform.localScale.x;
        MonCountDownR.transform.localPosition = new Vector3(MonCountDown.transform.localPosition.x + countDownWidth - 25, MonCountDownR.transform.localPosition.y, MonCountDownR.transform.localPosition.z);
    }

    /// <summary>
    /// Chains the box row: the day label goes right after the name's scaled width, taking its y and
    /// z from the name label, and the time label goes after the day label's width.
    /// </summary>
    void _SetBoxPos()
    {
        float nameWidth = BoxItemName.relativeSize.x * BoxItemName.transform.localScale.x;
        BoxCountDown.transform.localPosition = new Vector3(BoxItemName.transform.localPosition.x + nameWidth, BoxItemName.transform.localPosition.y, BoxItemName.transform.localPosition.z);

        float countDownWidth = BoxCountDown.relativeSize.x * BoxCountDown.transform.localScale.x;
        BoxCountDownR.transform.localPosition = new Vector3(BoxCountDown.transform.localPosition.x + countDownWidth, BoxCountDownR.transform.localPosition.y, BoxCountDownR.transform.localPosition.z);
    }
    #endregion

    #region 宝箱帮助界面
    /// <summary>
    /// A null record is ignored, which leaves the mode and state from any earlier Init.
    /// </summary>
    public void Init(EventBoxRecord boxData)
    {
        if (boxData != null)
        {
            mPanelType = AtkHlpPanelType.eBoxHelper;

            mBoxID = boxData.mBoxUUID;
            mBoxType = (EventBoxType)boxData.mBoxType;
            InitCountDown(boxData.mCountDown);

            string icon = string.Empty;
            string name = string.Empty;

            // Only gold and silver set an icon and name; any other type, copper included, passes
            // empty strings on.
            switch (mBoxType)
            {
                case EventBoxType.eGold:
                    icon = "GoldBox";
                    name = GameApp.GetLocalization().GetText("UILocal", 30115);  //黄金宝箱
                    break;
                case EventBoxType.eSilver:
                    icon = "SilverBox";
                    name = GameApp.GetLocalization().GetText("UILocal", 30114);  //白银宝箱
                    break;
            }

            InitIconAndName(icon, name);

            GameApp.GetNetManager().SendReqGetBoxHelpedUserList(mBoxID);  //发送获得已经帮助过的队友列表的请求
        }
    }
    #endregion

    #region 怪物帮助界面
    /// <summary>
    /// Keeps a reference to the record itself, whose state Update reads every frame; the icon and
    /// localized name come from the pet table entry for the record's card id.
    /// </summary>
    public void Init(EventMonsterRecord monData)
    {
        if (monData != null)
        {
            mMonsterRecord = monData;

            mPanelType = AtkHlpPanelType.eMonAttacker;

            mMonsterID = monData.mMonsterUUID;

            InitCountDown(monData.mCountDown);

            DBPetData petData = DBManager.GetDBPet().GetPetData((int)monData.mCardDBID);
                
            string icon = string.Empty;
            string name = string.Empty;
                
            icon = petData.Icon;
            name = GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID);

            InitIconAndName(icon, name);
            // The record's hp values are cast to int before the bar is scaled.
            InitBloodSlot((int)mMonsterRecord.mCurrentHP, (int)mMonsterRecord.mMaxHp);

            GameApp.GetNetManager().SendReqGetMonsterAttactedList(mMonsterID);  //发送获得已经帮助过的队友列表的请求
        }
    }
    #endregion
}
