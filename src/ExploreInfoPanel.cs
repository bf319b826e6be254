/*
 * Runs a click-through info panel for one exploration event. Show activates the window, lets
 * InitStage pick the last stage index (1 for the silver and gold boxes, 0 for the other types it
 * lists) and calls SwitchToNextStage to enter stage 0. Each stage disables the board, the labels
 * and the icon, then fills and re-enables what that event needs. Some stages instead open another
 * window whose callback is SwitchToNextStage. Board clicks also advance the stage once
 * mStageDuration has passed. When the stage index goes past the last stage, Update hides the
 * panel, restores its layout and runs the hide callback once.
 */
using UnityEngine;

public class ExploreInfoPanel
{
    public delegate void InfoPanelHideCallback();
    private GameObject mWndRootObject;
    private UISprite mBoardSprite;
    private UILabel mTextLabel;
    private UISprite mIconSprite;
    private UILabel mDescLabel;

    private Vector3 mTextPosition = Vector3.zero;
    private Vector3 mBoardScale = new Vector3(1f, 1f, 1f);
    private float mBoardAlpha = 1f;
    private ExploreEventType mEventType = ExploreEventType.eNormal;
    private float mDuration = -1;
    private float mDurationTimer = 0f;
    /// <summary>
    /// Time spent in the current stage; a board click can only advance after it reaches
    /// mStageDuration.
    /// </summary>
    private float mStageTimer = 0;
    private float mStageDuration = 0;
    /// <summary>
    /// Current stage, -1 before the first one. The panel passes through stages 0 to mMsgStageNums
    /// and hides once the index goes one past that.
    /// </summary>
    private int mMsgStage = -1;
    private int mMsgStageNums = 0;
    private ExploreMsgData mMsgData = null;
    private InfoPanelHideCallback mInfoPanelHideCallback = null;

    /// <summary>
    /// Finds the child widgets by name and saves the label's world position and the board's scale
    /// and alpha. Reset puts these back after stages shrink the board or move the label. The
    /// board's click handler is hooked here, and the panel starts hidden.
    /// </summary>
    public ExploreInfoPanel(GameObject rootObj)
    {
        mWndRootObject = rootObj;
        Transform childTrans = null;
        childTrans = mWndRootObject.transform.Find("Label");
        if (childTrans != null)
        {
            mTextLabel = childTrans.gameObject.GetComponent<UILabel>();
            mTextPosition = mTextLabel.transform.position;
        }
        childTrans = mWndRootObject.transform.Find("InfoLabel");
        if (childTrans != null)
        {
            mDescLabel = childTrans.gameObject.GetComponent<UILabel>();
        }
        childTrans = mWndRootObject.transform.Find("InfoIcon");
        if (childTrans != null)
        {
            mIconSprite = childTrans.gameObject.GetComponent<UISprite>();
        }
        childTrans = mWndRootObject.transform.Find("Board");
        if (childTrans != null)
        {
            mBoardSprite = childTrans.gameObject.GetComponent<UISprite>();
            mBoardScale = mBoardSprite.transform.localScale;
            mBoardAlpha = mBoardSprite.alpha;
            UIEventListener.Get(childTrans.gameObject).onClick = OnClicked;
        }
        Show(false);
    }

    /// <summary>
    /// Ignores clicks until the current stage has run for mStageDuration seconds. With the default
    /// of -1 from Show, every click advances, because the timer is never below -1.
    /// </summary>
    void OnClicked(GameObject go)
    {
        if (mStageTimer < mStageDuration)
        {
            return;
        }
        SwitchToNextStage();
    }
    /// <summary>
    /// Restores the saved layout and sets the stage to -1 with no further stages.
    /// </summary>
    private void Reset()
    {
        mDuration = -1;
        mDurationTimer = 0f;
        mMsgStageNums = 0;
        mMsgStage = -1;
        mBoardSprite.transform.localScale = mBoardScale;
        mBoardSprite.alpha = mBoardAlpha;
        mTextLabel.transform.position = mTextPosition;
        mDescLabel.enabled = true;
        mIconSprite.enabled = true;
    }
    /// <summary>
    /// The hide callback is cleared after it runs, so a later hide does not call it again.
    /// </summary>
    private void Show(bool bShow)
    {
        mWndRootObject.SetActive(bShow);
        if (!bShow)
        {
            Reset();
            if (mInfoPanelHideCallback != null)
            {
                mInfoPanelHideCallback();
                mInfoPanelHideCallback = null;
            }
        }
    }

    public bool IsShow()
    {
        // True only when the root exists and is active itself; parent activity is not considered.
        return mWndRootObject && mWndRootObject.activeSelf;
    }

    /// <summary>
    /// Hides on the first frame after a stage switch has pushed mMsgStage past mMsgStageNums.
    /// Otherwise it adds to the stage time that OnClicked checks.
    /// </summary>
    public void Update()
    {
        if (mMsgStage > mMsgStageNums)
        {
            Show(false);
            return;
        }
        mStageTimer += Time.deltaTime;
    }

    /// <summary>
    /// Advances one stage and rebuilds the panel for it. It does nothing while the ExploreWnd
    /// window is missing or closed, so the stage stays put. Every widget is disabled first, and
    /// each case below re-enables only what it fills. A case that enables nothing, such as eNormal,
    /// leaves the panel blank.
    /// </summary>
    private void SwitchToNextStage()
    {
        ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
        if (wnd == null || wnd.IsClose())
        {
            return;
        }
        mMsgStage++;
        mDuration = -1;
        mDurationTimer = 0;
        mStageTimer = 0f;
        mBoardSprite.enabled = false;
        mTextLabel.enabled = false;
        mIconSprite.enabled = false;
        mDescLabel.enabled = false;
        // An event ID with no matching case only advances the stage and leaves every widget
        // disabled.
        switch ((ExploreEventType)mMsgData.mEventID)
        {
            case (ExploreEventType.eNormal):
                {
                    mTextLabel.text = string.Empty;
                    mDescLabel.text = string.Empty;
                    break;
                }
            case (ExploreEventType.eDebris):
                {
                    // Only stage 0 builds the message. When the touch tip calls back, the stage
                    // becomes 1, nothing is set up, and Update then hides the panel.
                    if (mMsgData.mEventData != null && mMsgStage == 0)
                    {
                        DebrisEventData data = (DebrisEventData)mMsgData.mEventData;
                        int debrisType = data.mDebrisType;
                        int debrisOp = data.mDebrisOp;
                        int debrisID = data.mDebrisID;
                        string debrisText = string.Empty;
                        string descText = string.Empty;
                        // Localisation keys come from adding debrisType or debrisOp to a base key.
                        // For example, debrisOp 1 selects keys 30102, 30104 and 30106. The param1
                        // placeholder in the result text is replaced by the debris ID.
                        string debrisResult = GameApp.GetLocalization().GetText("UILocal", (30107 + debrisType).ToString());
                        string debrisParam = debrisResult.Replace("param1", debrisID.ToString());
                        // Fills the format text with the main role's current and maximum silver
                        // fragment counts.
                        string debrisNum = string.Format(GameApp.GetLocalization().GetText("UILocal", "10106"), GameApp.GetMainRole().CurrentSilverFragmentNum, GameApp.GetMainRole().MaxSilverFragmentNum);
                        debrisText = GameApp.GetLocalization().GetText("UILocal", (30101 + debrisOp).ToString()) +
                            debrisParam + GameApp.GetLocalization().GetText("UILocal", (30103 + debrisOp).ToString()) + "\n" +
                            GameApp.GetLocalization().GetText("UILocal", (30105 + debrisOp).ToString()) + "\n" + debrisNum;
                        descText = debrisResult.Replace("param1", debrisID.ToString());
                        mTextLabel.text = debrisText;
                        mDescLabel.text = descText;
                        // The labels stay disabled. The text appears in a touch tips window whose
                        // callback advances the stage.
                        GameApp.GetUIManager().PopTouchTipsWnd(SwitchToNextStage, debrisText, string.Empty, "3");
                    }
                    break;
                }
            case ExploreEventType.eFriend:
                {
                    FriendEventData data = (FriendEventData)mMsgData.mEventData;
                    // Moves the label onto the board and flattens the board to 30% of its saved
                    // height. Most single-message cases below share this layout, and Reset undoes
                    // both changes.
                    mTextLabel.transform.position = mBoardSprite.transform.position;
                    mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.3f, mBoardScale.z);
                    mDescLabel.enabled = false;
                    mIconSprite.enabled = false;
                    string strPrefix = GameApp.GetLocalization().GetText("UILocal", "30110");
                    string strPostfix = GameApp.GetLocalization().GetText("UILocal", "30111");
                    // The bracketed hex codes are label colour markup: the friend name is drawn in
                    // red, then the colour switches back to white.
                    string eventText = strPrefix + " [FF0000]" + data.mFriendName + "[FFFFFF]" + strPostfix;
                    mTextLabel.text = eventText;
                    mBoardSprite.enabled = true;
                    mTextLabel.enabled = true;
                    break;
                }
            case ExploreEventType.eContest:
                {
                    ContestEventData data = (ContestEventData)mMsgData.mEventData;
                    mTextLabel.transform.position = mBoardSprite.transform.position;
                    mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.3f, mBoardScale.z);
                    mDescLabel.enabled = false;
                    mIconSprite.enabled = false;
                    string contestFormat = GameApp.GetLocalization().GetText("UILocal", "30133");
                    string eventText = contestFormat.Replace("param1", data.mFriendName);
                    mTextLabel.text = eventText;
                    mBoardSprite.enabled = true;
                    mTextLabel.enabled = true;
                    break;
                }
            case ExploreEventType.eContestPost:
                {
                    // Unlike the other cases, this one keeps the saved label position and the full
                    // board size, and it enables all four widgets.
                    if (mMsgData.mEventData != null)
                    {
                        ContestEventData cData = (ContestEventData)mMsgData.mEventData;
                        string eventText = string.Empty;
                        string str2 = string.Empty;
                        string strPostfix = GameApp.GetLocalization().GetText("UILocal", "30122");
                        string strResult2 = "[FF0000]" + cData.mFriendName + "[FFFFFF]";
                        // The debris ID follows a localised prefix and is coloured red like the
                        // name.
                        string debrisParam = "[FF0000]" + GameApp.GetLocalization().GetText("UILocal", "30108") + cData.mDebrisID + "[FFFFFF]";
                        eventText = strResult2 + strPostfix + debrisParam;
                        mTextLabel.text = eventText;
                        mDescLabel.text = debrisParam;
                        mBoardSprite.enabled = true;
                        mTextLabel.enabled = true;
                        mIconSprite.enabled = true;
                        mDescLabel.enabled = true;
                    }
                    break;
                }
            case (ExploreEventType.eMonster):
                {
                    MonsterEventData mData = (MonsterEventData)mMsgData.mEventData;
                    mTextLabel.transform.position = mBoardSprite.transform.position;
                    mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.3f, mBoardScale.z);
                    mDescLabel.enabled = false;
                    mIconSprite.enabled = false;
                    string monsterName = GameApp.GetLocalization().GetText("CardNameLocal", mData.mMonsterBaseInfo.mDBPetData.NameID);
                    string monsterResult1 = GameApp.GetLocalization().GetText("UILocal", "30134");
                    string eventText = monsterResult1.Replace("param1", monsterName);
                    mTextLabel.text = eventText;

                    // When the card name lookup returns the literal "no string", the name ID and
                    // the card's ID are written to the log.
                    if ("no string" == monsterName)
                    {
                        Debuger.Log(string.Format("QQQQQQQQQQQQQQQQQQQQQQQQQQQQQQQQQQQQ => Card name is missing , Name id is {0}, card dbid is {1}", mData.mMonsterBaseInfo.mDBPetData.NameID, mData.mMonsterBaseInfo.mDBPetData.ID));
                    }
                    mBoardSprite.enabled = true;
                    mTextLabel.enabled = true;
                    break;
                }
            case ExploreEventType.eMonsterEx:
                {
                    mTextLabel.transform.position = mBoardSprite.transform.position;
                    mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.3f, mBoardScale.z);
                    mDescLabel.enabled = false;
                    mIconSprite.enabled = false;
                    string monsterResult1 = GameApp.GetLocalization().GetText("UILocal", "30134");
                    // This case fills in a fixed placeholder name instead of reading event data.
                    string eventText = monsterResult1.Replace("param1", "XXX");
                    mTextLabel.text = eventText;
                    mBoardSprite.enabled = true;
                    mTextLabel.enabled = true;
                    break;
                }
            case (ExploreEventType.eCopperBox):
                {

                    // The board is enabled but set to alpha 0, and the label text is empty, so
                    // nothing visible is drawn.
                    BoxEventData mData = (BoxEventData)mMsgData.mEventData;
                    int boxType = (int)mData.mBoxType - 1;
                    mTextLabel.transform.position = mBoardSprite.transform.position;
                    mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.3f, mBoardScale.z);
                    mDescLabel.enabled = false;
                    mIconSprite.enabled = false;
                    mTextLabel.text = string.Empty;
                    mBoardSprite.enabled = true;
                    mBoardSprite.alpha = 0;
                    break;
                }
            case (ExploreEventType.eSilverBox):
                {
                    string eventText = string.Empty;
                    // Two stages run here. Stage 0 shows a notify message whose callback enters
                    // stage 1. Stage 1 shows a touch tips window whose callback enters stage 2,
                    // which is past mMsgStageNums of 1, so Update hides the panel.
                    switch (mMsgStage)
                    {
                        case (0):
                            {
                                mTextLabel.transform.position = mBoardSprite.transform.position;
                                mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.3f, mBoardScale.z);
                                mDescLabel.enabled = false;
                                mIconSprite.enabled = false;
                                mTextLabel.enabled = false;
                                string boxTip = GameApp.GetLocalization().GetText("TipsLocal", "109");
                                GameApp.GetUIManager().PopNotifyMessageWnd(boxTip, true, SwitchToNextStage);
                                break;
                            }
                        case (1):
                            {
                                mTextLabel.transform.position = mBoardSprite.transform.position;
                                // In the second stage the board is flattened to half height
                                // instead of 30%.
                                mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.5f, mBoardScale.z);
                                mDescLabel.enabled = false;
                                mIconSprite.enabled = false;
                                mTextLabel.enabled = false;
                                string boxResult = GameApp.GetLocalization().GetText("TipsLocal", "110");
                                GameApp.GetUIManager().PopTouchTipsWnd(SwitchToNextStage, boxResult, string.Empty, "3");
                                break;
                            }
                    }
                    // The label text is cleared; the messages for this event are shown by the
                    // popped windows.
                    mTextLabel.text = eventText;
                    break;
                }
            case (ExploreEventType.eGoldBox):
                {
                    string eventText = string.Empty;
                    switch (mMsgStage)
                    {
                        case (0):
                            {
                                mTextLabel.transform.position = mBoardSprite.transform.position;
                                mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.3f, mBoardScale.z);
                                mDescLabel.enabled = false;
                                mIconSprite.enabled = false;
                                mTextLabel.enabled = false;
                                string boxTip = GameApp.GetLocalization().GetText("TipsLocal", "111");
                                // Same flow as the silver box, except that false is passed as the
                                // notify window's second argument.
                                GameApp.GetUIManager().PopNotifyMessageWnd(boxTip, false, SwitchToNextStage);
                                break;
                            }
                        case (1):
                            {
                                mTextLabel.transform.position = mBoardSprite.transform.position;
                                mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.5f, mBoardScale.z);
                                mDescLabel.enabled = false;
                                mIconSprite.enabled = false;
                                mTextLabel.enabled = false;
                                string boxResult = GameApp.GetLocalization().GetText("TipsLocal", "112");
                                GameApp.GetUIManager().PopTouchTipsWnd(SwitchToNextStage, boxResult, string.Empty, "3");
                                break;
                            }
                    }
                    mTextLabel.text = eventText;
                    break;
                }
            case (ExploreEventType.eClimbTower):
                {
                    // Same layout and text pattern as eFriend, reading friendName from the tower
                    // event data; eAutoExplore below does the same with its own data.
                    TowerEventData mData = (TowerEventData)mMsgData.mEventData;
                    mTextLabel.transform.position = mBoardSprite.transform.position;
                    mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.3f, mBoardScale.z);
                    mDescLabel.enabled = false;
                    mIconSprite.enabled = false;
                    string strPrefix = GameApp.GetLocalization().GetText("UILocal", "30110");
                    string strPostfix = GameApp.GetLocalization().GetText("UILocal", "30111");
                    string eventText = strPrefix + " [FF0000]" + mData.friendName + "[FFFFFF]" + strPostfix;
                    mTextLabel.text = eventText;
                    mBoardSprite.enabled = true;
                    mTextLabel.enabled = true;
                    break;
                }
            case (ExploreEventType.eAutoExplore):
                {
                    AutoEventData mData = (AutoEventData)mMsgData.mEventData;
                    mTextLabel.transform.position = mBoardSprite.transform.position;
                    mBoardSprite.transform.localScale = new Vector3(mBoardScale.x, mBoardScale.y * 0.3f, mBoardScale.z);
                    mDescLabel.enabled = false;
                    mIconSprite.enabled = false;
                    string strPrefix = GameApp.GetLocalization().GetText("UILocal", "30110");
                    string strPostfix = GameApp.GetLocalization().GetText("UILocal", "30111");
                    string eventText = strPrefix + " [FF0000]" + mData.friendName + "[FFFFFF]" + strPostfix;
                    mTextLabel.text = eventText;
                    mBoardSprite.enabled = true;
                    mTextLabel.enabled = true;
                    break;
                }
            case (ExploreEventType.eAccessory):
                {
                    // Opens the accessory window when it is absent or closed. It then gets the
                    // last added ornament, and SwitchToNextStage as its callback.
                    if (mMsgData.mEventData != null && mMsgStage == 0)
                    {
                        if (AccessoryWnd.Instance == null || AccessoryWnd.Instance.IsOpen() == false)
                            GameApp.GetUIManager().OpenWnd(AccessoryWnd.WND_NAME, true, true, eUILayer.MaxLayer);
                        AccessoryWnd.Instance.InitReward(CardDegreeData.Instance().LastAddedOrnament, SwitchToNextStage);
                    }
                    break;
                }
            case (ExploreEventType.eDreamLand):
                {
                    DreamLandEventData mData = mMsgData.mEventData as DreamLandEventData;
                    if (mData != null)
                    {
                        // Only encounter type 1 opens a window and passes SwitchToNextStage. The
                        // other types set up nothing, so no callback from here advances the stage.
                        switch (mData.encounterType)
                        {
                            case 1:
                                if (DreamlandChallengeWnd.Instance == null || DreamlandChallengeWnd.Instance.IsOpen() == false)
                                    GameApp.GetUIManager().OpenWnd(DreamlandChallengeWnd.WND_NAME, true, true, eUILayer.MaxLayer);
                                DreamlandChallengeWnd.Instance.Init(SwitchToNextStage);
                                break;
                            case 2:
                                break;
                            case 3:
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Starting at -1 makes the first SwitchToNextStage enter stage 0. An event type not listed
    /// keeps whatever mMsgStageNums already held.
    /// </summary>
    private void InitStage()
    {
        mMsgStage = -1;
        switch ((ExploreEventType)mMsgData.mEventID)
        {
            case (ExploreEventType.eNormal):
            case (ExploreEventType.eDebris):
            case (ExploreEventType.eFriend):
            case (ExploreEventType.eContest):
            case (ExploreEventType.eCopperBox):
            case (ExploreEventType.eMonster):
            case (ExploreEventType.eMonsterEx):
            case (ExploreEventType.eClimbTower):
            case (ExploreEventType.eAutoExplore):
            case (ExploreEventType.eAccessory):
            case (ExploreEventType.eDreamLand):
                {
                    mMsgStageNums = 0;
                    break;
                }
            case (ExploreEventType.eSilverBox):
                {
                    mMsgStageNums = 1;
                    break;
                }
            case (ExploreEventType.eGoldBox):
                {
                    mMsgStageNums = 1;
                    break;
                }
        }
    }

    /// <summary>
    /// stageDuration is stored after stage 0 has been entered. From then on it gates board clicks.
    /// </summary>
    public void Show(ExploreMsgData msgData, float stageDuration = -1, float duration = -1, InfoPanelHideCallback hideCallback = null)
    {
        mMsgData = msgData;
        if (mWndRootObject)
        {
            mWndRootObject.SetActive(true);
        }
        mInfoPanelHideCallback = hideCallback;
        InitStage();
        SwitchToNextStage();
        mStageDuration = stageDuration;
    }
}
