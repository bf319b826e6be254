/*
 * Keeps one event box record and keeps its list card (a BoxTemplateControl on a GameObject) and/or
 * a SingleBox panel in step with it. Data comes in through an Init overload, or later through
 * UpdateBasicInfo once AskData has requested it. Each Update (and each IsCanRemove) runs
 * CountDown, which works out the remaining seconds from server time, and then DataToCtrls, which
 * pushes the record to the controls. DataToCtrls then calls SetupState, which picks the operation
 * state from box state, help state and whether the box came from a friend. That state decides what
 * a click, ExecuteOp, Apply and Help do. When SetupState sets mbIsRemoved, Update stops.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EventBoxItem
{
    /// <summary>
    /// The list card. It is null until SetObject is called, and Remove sets it back to null.
    /// </summary>
    public GameObject mObject;
    /// <summary>
    /// Found on mObject in SetObject; it stays null while no card object has been set.
    /// </summary>
    BoxTemplateControl mBoxCtrl;
    /// <summary>
    /// Set only by the Init overload that takes an EventBoxInfo.
    /// </summary>
    SingleBox mSingleBoxCtrl;

    /// <summary>
    /// Created with the item and never reassigned in this class. GetBox hands out this same
    /// instance, so changes a caller makes to it are seen here.
    /// </summary>
    EventBoxRecord mRecord = new EventBoxRecord();
    bool mbIsCountdownStart = false;
    /// <summary>
    /// Set by SetupState when a finished box needs no more action. Once it is true, Update does
    /// nothing and IsCanRemove returns true; nothing in this class clears it.
    /// </summary>
    bool mbIsRemoved = false;
    /// <summary>
    /// Makes AskData send at most one request for the life of the item.
    /// </summary>
    bool mbAskedData = false;
    /// <summary>
    /// Chooses between the own-box and friend-box branches in SetupState. UpdateBasicInfo
    /// overwrites it by comparing the finder with the main role.
    /// </summary>
    bool mbFromFriend = false;

    /// <summary>
    /// Called for record-state operations. When it is null, a click does nothing, but ExecuteOp
    /// opens the helper window instead.
    /// </summary>
    CheckInfoCallback mCheckInfoCallback = null;

    float mHelpDeltaTime = 0;

    public delegate void CheckInfoCallback();

    /// <summary>
    /// Only a selected item reacts to clicks in OnOpBtnClicked.
    /// </summary>
    bool mbIsSelected = false;

    /// <summary>
    /// Both are optional and set only by the first Init overload. Remove and UpdateBasicInfo use
    /// them to lay the list out again.
    /// </summary>
    FocusOnTarget mFocusCtrl;
    UIGrid mGrid;

    /// <summary>
    /// Becomes true once find time and countdown are known, through the EventBoxInfo Init or
    /// UpdateBasicInfo. Until then CountDown does nothing and SetObject writes a placeholder into
    /// the name.
    /// </summary>
    bool mbIsDataInited;
    /// <summary>
    /// Worked out by SetupState or SetupStateForNotify; it holds the enum's default until one of
    /// them runs.
    /// </summary>
    EventBoxOpState mOpState;
    bool mbCanGet = false;

    /// <summary>
    /// Counts Updates made while a card object exists. The card hidden by SetObject is shown on the
    /// second such Update.
    /// </summary>
    int mUpdateCounter = 0;

    /// <summary>
    /// IsRefreshed needs both this flag and mbIsDataInited.
    /// </summary>
    bool mbIsStateSetup;

    /// <summary>
    /// State of the delayed Apply: DelayApply arms it and UpdateDelayApply advances it and fires
    /// it.
    /// </summary>
    float mApplyTimer;
    bool mbIsApplying;
    float mApplyDelay;

    public EventBoxOpState OpState
    {
        get { return mOpState; }
    }

    /// <summary>
    /// Sets only the ids and states; find time, countdown and finder stay unset until
    /// UpdateBasicInfo fills them. It also keeps the focus control and grid so that Remove and
    /// UpdateBasicInfo can lay the list out again.
    /// </summary>
    public void Init(ulong boxID, byte boxState, byte helpState, byte type,
                     bool bFromFriend,
                     CheckInfoCallback checkInfoCallback,
                     FocusOnTarget focusCtrl,
                     UIGrid grid)
    {
        mRecord.mBoxUUID = boxID;

        mRecord.mBoxState = boxState;
        mRecord.mHelpState = helpState;
        mRecord.mBoxType = type;

        mbFromFriend = bFromFriend;
        mCheckInfoCallback = checkInfoCallback;

        mFocusCtrl = focusCtrl;
        mGrid = grid;
    }

    /// <summary>
    /// The same as the overload above but with no focus control or grid, so Remove and
    /// UpdateBasicInfo skip the relayout.
    /// </summary>
    public void Init(ulong boxID, byte boxState, byte helpState, byte type,
                     bool bFromFriend,
                     CheckInfoCallback checkInfoCallback)
    {
        mRecord.mBoxUUID = boxID;

        mRecord.mBoxState = boxState;
        mRecord.mHelpState = helpState;
        mRecord.mBoxType = type;

        mbFromFriend = bFromFriend;
        mCheckInfoCallback = checkInfoCallback;
    }

    /// <summary>
    /// Copies a full EventBoxInfo and binds the SingleBox panel. Because it marks the data as
    /// initialised, CountDown can run on the next Update without a server request.
    /// </summary>
    public void Init(EventBoxInfo boxInfo, SingleBox singleBoxCtrl, CheckInfoCallback checkInfoCallback)
    {
        // Init data
        mbFromFriend = boxInfo.mbFromFriend;
        mRecord.mBoxState = boxInfo.mBoxState;
        mRecord.mBoxType = boxInfo.mBoxType;
        mRecord.mBoxUUID = boxInfo.mBoxUUID;
        mRecord.mCountDown = boxInfo.mCountDown;
        mRecord.mFindTime = boxInfo.mFindTime;
        mRecord.mFindUserID = boxInfo.mFindUserID;
        mRecord.mFindUserName = boxInfo.mFindUserName;
        mRecord.mHelpListSize = boxInfo.mHelpListSize;
        mRecord.mHelpState = boxInfo.mHelpState;
        mRecord.mTotalCountDown = boxInfo.mTotalCountDown;

        mSingleBoxCtrl = singleBoxCtrl;
        mCheckInfoCallback = checkInfoCallback;

        mbIsCountdownStart = true;
        mbIsDataInited = true;
    }

    /// <summary>
    /// Returns a new snapshot with the fields the EventBoxInfo Init reads, plus the map id.
    /// </summary>
    public EventBoxInfo GetBoxInfo()
    {
        EventBoxInfo boxInfo = new EventBoxInfo();

        boxInfo.mbFromFriend = mbFromFriend;
        boxInfo.mBoxState = mRecord.mBoxState;
        boxInfo.mBoxType = mRecord.mBoxType;
        boxInfo.mBoxUUID = mRecord.mBoxUUID;
        boxInfo.mCountDown = mRecord.mCountDown;
        boxInfo.mFindTime = mRecord.mFindTime;
        boxInfo.mFindUserID = mRecord.mFindUserID;
        boxInfo.mFindUserName = mRecord.mFindUserName;
        boxInfo.mHelpListSize = mRecord.mHelpListSize;
        boxInfo.mHelpState = mRecord.mHelpState;
        boxInfo.mTotalCountDown = mRecord.mTotalCountDown;
        boxInfo.mMapId = mRecord.mMapID;

        return boxInfo;
    }

    /// <summary>
    /// Runs a countdown and a UI refresh first, so a box that has just finished or been rewarded
    /// can set mbIsRemoved during this call.
    /// </summary>
    public bool IsCanRemove()
    {
        CountDown();
        DataToCtrls();

        return mbIsRemoved;
    }

    /// <summary>
    /// True only for a live item whose card was never set or has been removed. Unity's == also
    /// treats a destroyed GameObject as null.
    /// </summary>
    public bool IsNull()
    {
        return (mbIsRemoved == false) && (mObject == null);
    }

    public bool IsRemoved()
    {
        return mbIsRemoved;
    }

    public void SetSelected(bool bSelected)
    {
        mbIsSelected = bSelected;
    }

    /// <summary>
    /// A null argument is ignored and the previous card is kept. The new card gets the click hook
    /// and the sort name, and is hidden until Update shows it.
    /// </summary>
    public void SetObject(GameObject obj)
    {
        if (obj != null)
        {
            mObject = obj;
            mBoxCtrl = mObject.GetComponent<BoxTemplateControl>();

            FocusableContents cat = mObject.GetComponent<FocusableContents>();
            if (cat != null)
            {
                // Clicks on the focused card go to OnOpBtnClicked, which acts only while this item
                // is selected.
                cat.OnFocusedItemClicked = OnOpBtnClicked;
            }

            // The name sorts the grid newest first: subtracting the find time from 16 nines and
            // padding to 16 digits makes a later time give a smaller string; find time 100 gives
            // "9999999999999899-" plus the UUID.
            // Before basic info arrives a 16-character placeholder stands in for the key.
            mObject.name = (mbIsDataInited ? (9999999999999999 - mRecord.mFindTime).ToString("d16") : "xxxxxxxxxxxxxxxx") + "-" + mRecord.mBoxUUID.ToString();
            // Stays hidden until the second Update made with the object set.
            mObject.SetActive(false);
        }
    }

    public EventBoxRecord GetBox()
    {
        return mRecord;
    }

    public bool IsUserEqual(uint userID)
    {
        return (mRecord.mFindUserID == userID);
    }

    /// <summary>
    /// Compares by name, which holds the sort key and the UUID, so two objects for the same box
    /// match. obj is read without a null check when mObject is set.
    /// </summary>
    public bool IsObjectEqual(GameObject obj)
    {
        if (mObject != null)
        {
            return mObject.name == obj.name;
        }

        return false;
    }

    public bool IsItemEqual(ulong uiID)
    {
        if (mRecord != null)
        {
            return (mRecord.mBoxUUID == uiID);
        }
        return false;
    }

    /// <summary>
    /// Returns false when there is no card, whether it was never set or already removed. The card's
    /// local position is read before Destroy and handed to the focus control, so it can adjust
    /// around the gap.
    /// </summary>
    public bool Remove()
    {
        if (mObject == null)
        {
            return false;
        }

        Debuger.Log("=========================================== Remove Card");
        if (mGrid != null)
        {
            mGrid.Reposition();
        }
        Vector3 missedPos = mObject.transform.localPosition;

        GameObject.Destroy(mObject);
        // Clearing the field makes IsNull true and later Remove calls return false; Unity itself
        // destroys the object only at the end of the frame.
        mObject = null;

        if (mFocusCtrl != null)
        {
            mFocusCtrl.MissingItemPosition = missedPos;
            mFocusCtrl.AdjustAfterMissingItem();
        }

        return true;
    }

    /// <summary>
    /// Sets both the total and the remaining time to the given seconds. The next CountDown still
    /// measures from mFindTime, so it recomputes the remaining time as that time plus this new
    /// total, minus the elapsed time.
    /// </summary>
    public void RefreshCountDown(uint coutdown)
    {
        mbIsCountdownStart = true;
        mRecord.mTotalCountDown = coutdown;
        mRecord.mCountDown = coutdown;
    }

    /// <summary>
    /// Called on every Update. It pushes icon, find time, finder, help count and item name to
    /// whichever controls exist, then works out the operation state. A box type outside the three
    /// cases leaves the item name as it was.
    /// </summary>
    void DataToCtrls()
    {
        if (mRecord != null)
        {
            if (mBoxCtrl != null)
            {
                mBoxCtrl.SetIcon((EventBoxType)mRecord.mBoxType);
                // mFindTime is in seconds; it is turned into local time before display.
                mBoxCtrl.SetFindTime(CommonFunc.SecondsToLocalTimeString(mRecord.mFindTime));
                mBoxCtrl.SetFinderName(mRecord.mFindUserName);
                mBoxCtrl.SetHelpTimes(mRecord.mHelpListSize);
                switch ((EventBoxType)mRecord.mBoxType)
                {
                    case EventBoxType.eGold:
                        mBoxCtrl.SetItemName(FontMgr.FontColor_Silver + GameApp.GetLocalization().GetText("UILocal", 30115) + FontMgr.FontColor_White);
                        break;
                    case EventBoxType.eSilver:
                        mBoxCtrl.SetItemName(FontMgr.FontColor_Silver + GameApp.GetLocalization().GetText("UILocal", 30114) + FontMgr.FontColor_White);
                        break;
                    case EventBoxType.eCopper:
                        mBoxCtrl.SetItemName(FontMgr.FontColor_Copper + GameApp.GetLocalization().GetText("UILocal", 30113) + FontMgr.FontColor_White);
                        break;
                }
            }

            if (mSingleBoxCtrl != null)
            {
                mSingleBoxCtrl.SetIcon((EventBoxType)mRecord.mBoxType);
                mSingleBoxCtrl.SetFindTime(CommonFunc.SecondsToLocalTimeString(mRecord.mFindTime));
                mSingleBoxCtrl.SetFinderName(mRecord.mFindUserName);
                mSingleBoxCtrl.SetHelpTimes(mRecord.mHelpListSize);
                switch ((EventBoxType)mRecord.mBoxType)
                {
                    case EventBoxType.eGold:
                        mSingleBoxCtrl.SetItemName(FontMgr.FontColor_Silver + GameApp.GetLocalization().GetText("UILocal", 30115) + FontMgr.FontColor_White);
                        break;
                    case EventBoxType.eSilver:
                        mSingleBoxCtrl.SetItemName(FontMgr.FontColor_Silver + GameApp.GetLocalization().GetText("UILocal", 30114) + FontMgr.FontColor_White);
                        break;
                    case EventBoxType.eCopper:
                        mSingleBoxCtrl.SetItemName(FontMgr.FontColor_Copper + GameApp.GetLocalization().GetText("UILocal", 30113) + FontMgr.FontColor_White);
                        break;
                }
            }

            SetupState();
        }
    }

    /// <summary>
    /// Box state 0 (running): an own box gets record; a friend box gets help when not helped, get
    /// when not rewarded, and record otherwise. Box state 1 (finished): an own box gets get when
    /// not rewarded, or record plus removal when rewarded. A friend box gets get when helped or not
    /// rewarded, and record plus removal when not helped or already rewarded. Any other value keeps
    /// the previous state.
    /// </summary>
    void SetupState()
    {
        // Get state
        if (mRecord.mBoxState == 0)
        {
            if (mbFromFriend == false)
            {
                mOpState = EventBoxOpState.eRecord;
            }
            else
            {
                switch ((EventBoxHelpState)mRecord.mHelpState)
                {
                    case EventBoxHelpState.eHelped:
                        mOpState = EventBoxOpState.eRecord;
                        break;
                    case EventBoxHelpState.eNoHelp:
                        mOpState = EventBoxOpState.eToHelp;
                        break;
                    case EventBoxHelpState.eNoReward:
                        mOpState = EventBoxOpState.eToGet;
                        break;

                    case EventBoxHelpState.eRewarded:
                        mOpState = EventBoxOpState.eRecord;
                        break;
                }
            }

            if (mBoxCtrl != null)
            {
                mBoxCtrl.SetStatus(CommonFunc.SecondsToString(mRecord.mCountDown) + GameApp.GetLocalization().GetText("UILocal", 30124));
            }

            if (mSingleBoxCtrl != null)
            {
                string strTxt = CommonFunc.Seconds2String(mRecord.mCountDown) + GameApp.GetLocalization().GetText("UILocal", 30124);
                // Drops the first character of the Seconds2String text for the single panel, while
                // the list card shows the SecondsToString text whole.
                strTxt = strTxt.Substring(1, strTxt.Length - 1);
                mSingleBoxCtrl.SetStatus(strTxt);
            }
        }
        else if (mRecord.mBoxState == 1)
        {
            // Stays empty for own boxes in the helped or no-help state, so their status text ends
            // up empty.
            string explainString = string.Empty;

            if (mbFromFriend == false)
            {
                switch ((EventBoxHelpState)mRecord.mHelpState)
                {
                    case EventBoxHelpState.eHelped:
                    case EventBoxHelpState.eNoHelp:
                        break;
                    case EventBoxHelpState.eNoReward:
                        mOpState = EventBoxOpState.eToGet;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30307);
                        break;

                    case EventBoxHelpState.eRewarded:
                        mOpState = EventBoxOpState.eRecord;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30128);
                        // Once this is set, Update stops and IsCanRemove tells the owner that the
                        // item can be dropped.
                        mbIsRemoved = true;
                        break;
                }

                if (mBoxCtrl != null)
                {
                    mBoxCtrl.SetStatus(CommonFunc.SecondsToString(mRecord.mCountDown) + GameApp.GetLocalization().GetText("UILocal", 30124));
                }

                if (mSingleBoxCtrl != null)
                {
                    string statusText = CommonFunc.Seconds2String(mRecord.mCountDown) + GameApp.GetLocalization().GetText("UILocal", 30124);
                    statusText = statusText.Substring(1, statusText.Length - 1);
                    mSingleBoxCtrl.SetStatus(statusText);
                }
            }
            else
            {
                switch ((EventBoxHelpState)mRecord.mHelpState)
                {
                    case EventBoxHelpState.eHelped:
                        mOpState = EventBoxOpState.eToGet;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30307);
                        break;
                    case EventBoxHelpState.eNoHelp:
                        mOpState = EventBoxOpState.eRecord;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30307);
                        mbIsRemoved = true;
                        break;

                    case EventBoxHelpState.eNoReward:
                        mOpState = EventBoxOpState.eToGet;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30307);
                        break;
                    case EventBoxHelpState.eRewarded:
                        mOpState = EventBoxOpState.eRecord;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30307);
                        mbIsRemoved = true;
                        break;
                }
            }

            // This runs for own boxes as well as friend boxes, so for an own box it replaces the
            // countdown status set just above.
            if (mBoxCtrl != null)
            {
                mBoxCtrl.SetStatus(explainString);
            }

            if (mSingleBoxCtrl != null)
            {
                mSingleBoxCtrl.SetStatus(explainString);
            }
        }

        // The button label follows the operation state. In the record state own boxes and friend
        // boxes use different texts.
        if (mBoxCtrl != null)
        {
            switch (mOpState)
            {
                case EventBoxOpState.eRecord:
                    if (mbFromFriend)
                    {
                        mBoxCtrl.SetOp(GameApp.GetLocalization().GetText("UILocal", 30130));
                    }
                    else
                    {
                        mBoxCtrl.SetOp(GameApp.GetLocalization().GetText("UILocal", 30126));
                    }
                    break;
                case EventBoxOpState.eToGet:
                    mBoxCtrl.SetOp(GameApp.GetLocalization().GetText("UILocal", 30127));
                    break;
                case EventBoxOpState.eToHelp:
                    mBoxCtrl.SetOp(GameApp.GetLocalization().GetText("UILocal", 30125));
                    break;
            }
        }

        if (mSingleBoxCtrl != null)
        {
            switch (mOpState)
            {
                case EventBoxOpState.eRecord:
                    if (mbFromFriend)
                    {
                        mSingleBoxCtrl.SetOp(mOpState, GameApp.GetLocalization().GetText("UILocal", 30130));
                    }
                    else
                    {
                        mSingleBoxCtrl.SetOp(mOpState, GameApp.GetLocalization().GetText("UILocal", 30126));
                    }
                    break;
                case EventBoxOpState.eToGet:
                    mSingleBoxCtrl.SetOp(mOpState, GameApp.GetLocalization().GetText("UILocal", 30127));
                    break;
                case EventBoxOpState.eToHelp:
                    mSingleBoxCtrl.SetOp(mOpState, GameApp.GetLocalization().GetText("UILocal", 30125));
                    break;
            }
        }

        if (mSingleBoxCtrl != null)
        {
            // Hands all three states to the single panel so it can choose its own visuals.
            mSingleBoxCtrl.SetBoxStatus((EventBoxState)(mRecord.mBoxState), mOpState, (EventBoxHelpState)(mRecord.mHelpState));
        }

        // Together with mbIsDataInited, this makes IsRefreshed return true.
        mbIsStateSetup = true;
    }
    /// <summary>
    /// to sync the ui state when a notification arrives.
    /// </summary>
    public void SetupStateForNotify()
    {
        // Get state
        if (mRecord.mBoxState == 0)
        {
            if (mbFromFriend == false)
            {
                mOpState = EventBoxOpState.eRecord;
            }
            else
            {
                switch ((EventBoxHelpState)mRecord.mHelpState)
                {
                    case EventBoxHelpState.eHelped:
                        mOpState = EventBoxOpState.eRecord;
                        break;
                    case EventBoxHelpState.eNoHelp:
                        mOpState = EventBoxOpState.eToHelp;
                        break;
                    case EventBoxHelpState.eNoReward:
                        mOpState = EventBoxOpState.eToGet;
                        break;
                    case EventBoxHelpState.eRewarded:
                        mOpState = EventBoxOpState.eRecord;
                        break;
                }
            }

            if (mBoxCtrl != null)
            {
                mBoxCtrl.SetStatus(CommonFunc.SecondsToString(mRecord.mCountDown) + GameApp.GetLocalization().GetText("UILocal", 30124));
            }

            if (mSingleBoxCtrl != null)
            {
                string strTxt = CommonFunc.Seconds2String(mRecord.mCountDown) + GameApp.GetLocalization().GetText("UILocal", 30124);
                strTxt = strTxt.Substring(1, strTxt.Length - 1);
                mSingleBoxCtrl.SetStatus(strTxt);
            }
        }
        else if (mRecord.mBoxState == 1)
        {
            // The same finished-box handling as in SetupState, including setting mbIsRemoved for
            // finished boxes that need no more action.
            string explainString = string.Empty;

            if (mbFromFriend == false)
            {
                switch ((EventBoxHelpState)mRecord.mHelpState)
                {
                    case EventBoxHelpState.eHelped:
                    case EventBoxHelpState.eNoHelp:
                        break;
                    case EventBoxHelpState.eNoReward:
                        mOpState = EventBoxOpState.eToGet;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30307);
                        break;

                    case EventBoxHelpState.eRewarded:
                        mOpState = EventBoxOpState.eRecord;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30128);
                        mbIsRemoved = true;
                        break;
                }

                if (mBoxCtrl != null)
                {
                    mBoxCtrl.SetStatus(CommonFunc.SecondsToString(mRecord.mCountDown) + GameApp.GetLocalization().GetText("UILocal", 30124));
                }

                if (mSingleBoxCtrl != null)
                {
                    string statusText = CommonFunc.Seconds2String(mRecord.mCountDown) + GameApp.GetLocalization().GetText("UILocal", 30124);
                    statusText = statusText.Substring(1, statusText.Length - 1);
                    mSingleBoxCtrl.SetStatus(statusText);
                }
            }
            else
            {
                switch ((EventBoxHelpState)mRecord.mHelpState)
                {
                    case EventBoxHelpState.eHelped:
                        mOpState = EventBoxOpState.eToGet;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30307);
                        break;
                    case EventBoxHelpState.eNoHelp:
                        mOpState = EventBoxOpState.eRecord;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30307);
                        mbIsRemoved = true;
                        break;

                    case EventBoxHelpState.eNoReward:
                        mOpState = EventBoxOpState.eToGet;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30307);
                        break;
                    case EventBoxHelpState.eRewarded:
                        mOpState = EventBoxOpState.eRecord;
                        explainString = GameApp.GetLocalization().GetText("UILocal", 30307);
                        mbIsRemoved = true;
                        break;
                }
            }

            if (mBoxCtrl != null)
            {
                mBoxCtrl.SetStatus(explainString);
            }

            if (mSingleBoxCtrl != null)
            {
                mSingleBoxCtrl.SetStatus(explainString);
            }
        }

        if (mBoxCtrl != null)
        {
            switch (mOpState)
            {
                case EventBoxOpState.eRecord:
                    if (mbFromFriend)
                    {
                        mBoxCtrl.SetOp(GameApp.GetLocalization().GetText("UILocal", 30130));
                    }
                    else
                    {
                        mBoxCtrl.SetOp(GameApp.GetLocalization().GetText("UILocal", 30126));
                    }
                    break;
                case EventBoxOpState.eToGet:
                    mBoxCtrl.SetOp(GameApp.GetLocalization().GetText("UILocal", 30127));
                    break;
                case EventBoxOpState.eToHelp:
                    mBoxCtrl.SetOp(GameApp.GetLocalization().GetText("UILocal", 30125));
                    break;
            }
        }

        if (mSingleBoxCtrl != null)
        {
            switch (mOpState)
            {
                case EventBoxOpState.eRecord:
                    if (mbFromFriend)
                    {
                        mSingleBoxCtrl.SetOp(mOpState, GameApp.GetLocalization().GetText("UILocal", 30130));
                    }
                    else
                    {
                        mSingleBoxCtrl.SetOp(mOpState, GameApp.GetLocalization().GetText("UILocal", 30126));
                    }
                    break;
                case EventBoxOpState.eToGet:
                    mSingleBoxCtrl.SetOp(mOpState, GameApp.GetLocalization().GetText("UILocal", 30127));
                    break;
                case EventBoxOpState.eToHelp:
                    mSingleBoxCtrl.SetOp(mOpState, GameApp.GetLocalization().GetText("UILocal", 30125));
                    break;
            }
        }

        if (mSingleBoxCtrl != null)
        {
            mSingleBoxCtrl.SetBoxStatus((EventBoxState)(mRecord.mBoxState), mOpState, (EventBoxHelpState)(mRecord.mHelpState));
        }

        mbIsStateSetup = true;
    }

    /// <summary>
    /// to get opstate for notifying
    /// </summary>
    public EventBoxOpState GetOpStateForNotify()
    {
        return mOpState;
    }

    /// <summary>
    /// to get information if the box is from my friend, for notifying
    /// </summary>
    public bool GetIsFromFriendForNotify()
    {
        return mbFromFriend;
    }

    /// <summary>
    /// to execute operation for notifying
    /// </summary>
    public void ExecuteOp()
    {
        switch (mOpState)
        {
            case EventBoxOpState.eRecord:
                if (mCheckInfoCallback != null)
                {
                    mCheckInfoCallback();
                }
                else
                {
                    CheckBoxHelperInfo();
                }
                break;
            case EventBoxOpState.eToGet:
                DelayApply(0.15f);
                break;
            case EventBoxOpState.eToHelp:
                AskToHelp();
                break;
        }
    }

    /// <summary>
    /// Only arms the delay. Apply runs later from UpdateDelayApply, which only Update calls, so
    /// nothing fires once the item is removed.
    /// </summary>
    void DelayApply(float delay)
    {
        mbIsApplying = true;
        mApplyDelay = delay;
    }

    /// <summary>
    /// The timer is compared before this frame's time is added. Starting from zero with 0.1 s
    /// frames and a 0.15 s delay: 0 fails, 0.1 fails, and 0.2 fires on the third call.
    /// </summary>
    void UpdateDelayApply()
    {
        if (mbIsApplying)
        {
            if (mApplyTimer > mApplyDelay)
            {
                mbIsApplying = false;
				// Apply returns 1 when it has sent the claim and 0 when the box is not in the get
				// state; only a result of 1 reaches BoxInfoWnd.
				int ret = Apply(false);
				if (ret != 0 && BoxInfoWnd.Instance != null)
				{
					BoxInfoWnd.Instance.AddShowCardEvent(ret);
				}
            }

            mApplyTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Opens the helper window at the top layer, then fills UIPanelAtkHlp with this item's record.
    /// </summary>
    void CheckBoxHelperInfo()
    {
        // Debug
        Debuger.Log("======================================@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@ TODO CheckBoxHeplerInfo");
        GameApp.GetUIManager().OpenWnd("BoxMonHelperWnd", true, true, eUILayer.MaxLayer);
        if (GetBox() != null)
        {
            UIPanelAtkHlp.Instance.Init(GetBox());
        }
    }

    /// <summary>
    /// Does nothing unless the item is selected. In the record state it calls only the callback,
    /// and a reward claim is applied at once and reported to UIPanelBox.
    /// </summary>
    void OnOpBtnClicked(GameObject go)
    {
        // Debug
        Debuger.Log("============================================== BoxState: "
                + mRecord.mBoxState + ", HelpState: "
                + mRecord.mHelpState + ", OpState: "
                + mOpState + ", FromFriend: "
                + mbFromFriend);
        Debuger.Log("======================================== OnOpBtnClicked");
        if (mbIsSelected == false)
        {
            return;
        }

        switch (mOpState)
        {
            case EventBoxOpState.eRecord:
                if (mCheckInfoCallback != null)
                {
                    mCheckInfoCallback();
                }
                break;
            case EventBoxOpState.eToGet:
                {
					int ret = Apply(false);
					if (ret != 0)
					{
						UIPanelBox.Instance.AddShowCardEvent(ret);
					}
                }
                break;
            case EventBoxOpState.eToHelp:
                AskToHelp();
                break;
        }
    }

    public ulong GetBoxID()
    {
        return mRecord.mBoxUUID;
    }

    /// <summary>
    /// Does nothing once the item is removed, which also stops any pending delayed Apply.
    /// </summary>
    public void Update()
    {
        if (mbIsRemoved == false)
        {
            CountDown();
            DataToCtrls();

            if (mObject != null)
            {
                mUpdateCounter++;
                // The counter keeps going up, so once it reaches 2 the card is activated again on
                // every Update.
                if (mUpdateCounter >= 2)
                {
                    mObject.SetActive(true);
                }
            }

            UpdateDelayApply();
        }
    }

    /// <summary>
    /// Runs only with a positive total, initialised data and server time in sync. Example: find
    /// time 1000, total 600, server time 1250 gives 600 − 250 = 350 seconds left. At 1600 or later
    /// the box is marked finished instead.
    /// </summary>
    void CountDown()
    {
        if (mRecord != null)
        {
            if (mRecord.mTotalCountDown > 0
                && mbIsDataInited
                && GlobalSetting.IsServerTimeSynchronized)
            {
                if (GlobalSetting.ServerTime.CompareTo(CommonFunc.SecondsToLocalTime(mRecord.mFindTime + mRecord.mTotalCountDown)) >= 0)
                {
                    // The next SetupState takes the finished branch; mCountDown keeps its last
                    // computed value.
                    mRecord.mBoxState = 1; // Finish
                }
                else
                {
                    TimeSpan span = GlobalSetting.ServerTime - CommonFunc.SecondsToLocalTime(mRecord.mFindTime);
                    // The cast to uint drops the fraction of the elapsed seconds.
                    mRecord.mCountDown = mRecord.mTotalCountDown - (uint)span.TotalSeconds;
                    mHelpDeltaTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Fills the record from the box-info reply and resets the remaining time to the full
    /// countdown; CountDown then measures it again from the find time.
    /// </summary>
    public void UpdateBasicInfo(TAckMsgGetBoxOrMonsterInfo boxInfo)
    {
        mRecord.mTotalCountDown = boxInfo.unCountdown;
        mRecord.mCountDown = boxInfo.unCountdown;
        mRecord.mFindTime = boxInfo.unFindTime;
        mRecord.mFindUserID = boxInfo.unFindUserID;
        mRecord.mHelpListSize = boxInfo.unHelperCount;
        mRecord.mFindUserName = boxInfo.szName;
        mRecord.mMapID = boxInfo.uMapID;
        
        if (mObject != null)
        {
            // Swaps a 16-character placeholder in the object name for the find-time sort key, then
            // re-sorts the grid when there is one.
            mObject.name = mObject.name.Replace("xxxxxxxxxxxxxxxx", (9999999999999999 - mRecord.mFindTime).ToString("d16"));
            // Only the first Init overload supplies a grid; without one the list is not re-sorted
            // here.
            if (mGrid != null)
            {
                mGrid.Reposition();
            }
        }

        mbIsDataInited = true;
        // Overrides the flag passed to Init: a box counts as from a friend whenever someone other
        // than the main role found it.
        mbFromFriend = (boxInfo.unFindUserID != GameApp.GetMainRole().UserID);

        Debuger.Log("======================================== Update basic info: Id"
                + boxInfo.unBoxOrMonsterUUID + ","
                + boxInfo.unFindTime + ","
                + boxInfo.unFindUserID + ","
                + boxInfo.unCountdown + ","
                + boxInfo.szName
                + ", FromFriend: " + mbFromFriend 
                + ",Map id:" + boxInfo.uMapID + ", "+mRecord.mMapID);
    }

    /// <summary>
    /// Sends gold for gold boxes and silver for any other type, copper included. Help, by contrast,
    /// sends the raw type.
    /// </summary>
    void AskToHelp()
    {
        byte monsterType = (byte)(EventBoxType.eSilver);
        switch ((EventBoxType)mRecord.mBoxType)
        {
            case EventBoxType.eGold:
                monsterType = (byte)EventBoxType.eGold;
                break;
            case EventBoxType.eSilver:
                monsterType = (byte)EventBoxType.eSilver;
                break;
        }
        GameApp.GetNetManager().SendReqJoinHelperList(monsterType, mRecord.mBoxUUID);
    }

    public bool IsRefreshed()
    {
        return mbIsDataInited && mbIsStateSetup;
    }

    public bool IsDataAsked()
    {
        return mbAskedData;
    }

    /// <summary>
    /// Sends the request at most once for the life of the item.
    /// </summary>
    public void AskData()
    {
        if (mbAskedData == false)
        {
            mbAskedData = true;
            GameApp.GetNetManager().SendReqGetBoxInfo(mRecord.mBoxUUID);
        }
    }

    /// <summary>
    /// Changes only the help state; the operation state and removal follow on the next SetupState.
    /// </summary>
    public void Reward()
    {
        mRecord.mHelpState = (byte)EventBoxHelpState.eRewarded; // Rewarded
    }

	/// <summary>
	/// Sends nothing and returns 0 unless the state is get. Otherwise it maps gold to 2, silver to
	/// 1 and any other type to 2. It then sends the reward claim followed by the delete request and
	/// returns 1.
	/// </summary>
	public int Apply(bool bCheck)
    {
        if (mOpState != EventBoxOpState.eToGet)
        {
            Debuger.Log("================================================================================" +
                    "||||||||||||||||||||||||||||||||||||||||||||||||" +
                    " Box Can't be got with state: " + mOpState);
            return 0;
        }

        byte boxType = 2;
        switch ((EventBoxType)mRecord.mBoxType)
        {
            case EventBoxType.eGold:
                boxType = 2;
                break;
            case EventBoxType.eSilver:
                boxType = 1;
                break;
        }

		GameApp.GetNetManager().SendReqGetExploreReward(boxType, mRecord.mBoxUUID);
		GameApp.GetNetManager().SendReqDelTheBoxInfo(mRecord.mBoxUUID);
		GuideWnd guideWnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
		// When the guide window's sendHandleEventID is 205, this also sends that event, clears the
		// gained chips and sets the id to 0, so that step is sent only once.
		if (guideWnd != null && guideWnd.sendHandleEventID == 205)
		{
			GameApp.GetNetManager().SendReqNewhandEventInfo(205, mRecord.mBoxUUID);
			CardData.Instance().ClearGainedChipList();
			guideWnd.sendHandleEventID = 0;
		}
		// Turns on the waiting indicator; ShowCardEvent.ProcessCard turns it off once every
		// expected reward has been counted.
		CommonFunc.SimplyWaiting(true);
		return 1;
    }

    /// <summary>
    /// A local update after joining the helper list. Each join adds one helper and takes 600
    /// seconds off the total, so a total of 3600 becomes 3000. Setting the help state to no-reward
    /// makes a friend's box move to the get state on the next SetupState.
    /// </summary>
    public void JoinHelp()
    {
        Debuger.Log("=================================================Join Help List");
        mRecord.mHelpListSize ++;
        mRecord.mTotalCountDown -= 600;

        mRecord.mHelpState = (byte)EventBoxHelpState.eNoReward;
    }

    /// <summary>
    /// Sends the request and returns 1 only in the help state, using the raw box type; otherwise it
    /// returns 0.
    /// </summary>
    public int Help()
    {
        if (mOpState == EventBoxOpState.eToHelp)
        {
            GameApp.GetNetManager().SendReqJoinHelperList((byte)mRecord.mBoxType, mRecord.mBoxUUID);
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns 1 or 0 rather than bool; it reflects the state from the last SetupState.
    /// </summary>
    public int CanHelp()
    {
        return mOpState == EventBoxOpState.eToHelp ? 1 : 0;
    }

    /// <summary>
    /// Returns 1 only in the get state, the same condition under which Apply sends its claim.
    /// </summary>
    public int CanApply()
    {
        return mOpState == EventBoxOpState.eToGet ? 1 : 0;
    }
}
