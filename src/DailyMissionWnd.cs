/*
 * Lists the daily missions, except type 28, as reusable MissionTemplate rows and lets the player
 * claim a finished one. OnOpen builds the view once, fills the rows and subscribes to
 * MissionData's daily-mission and protoss events; OnClose removes the subscriptions and every row.
 * A claim runs OnClickGet, which starts the row's flip animation and collects the rewards; when
 * the flip ends, OnAnimFinished sends the reward request. Each daily-mission event rebuilds the
 * rows in CreateTaskTable, which shows and clears any pending rewardList and re-allows claiming.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class DailyMissionWnd : BaseWnd
{
    UIGrid gridParent;
    GameObject goMisstionTemplate;
    UILabel titleLabel;
    UILabel spiritNumLabel;
    ButtonGroup rightBottonGroup;
    List<MissionTemplate> templateList = new List<MissionTemplate>();
    MissionTemplate selectedMission = null;
    /// <summary>
    /// Guards InitView so the lookups and the button group are made once per open; OnClose resets
    /// it.
    /// </summary>
    bool initialized;
    /// <summary>
    /// Set by a claim and cleared only at the end of CreateTaskTable, so a second claim is ignored
    /// until the next rebuild.
    /// </summary>
    bool isClickGet = false;
    /// <summary>
    /// Rewards waiting to be shown. OnClickGet and StarSoulProgress fill it; CreateTaskTable shows
    /// it in ActiveRewardWnd and then empties it.
    /// </summary>
    public List<DBRewardRuleItemData> rewardList = new List<DBRewardRuleItemData>();
    StarSoulProgress starSoulControl;
    GameObject QieHuanLevelRewardButton;
    public GameObject isShowLevelRewardNotify;
    public GameObject QieHuanLevelAward;

    protected override void OnOpen()
    {
        base.OnOpen();
        InitView();
        InitData();
        // The initial fill has already happened directly above; from here on, changes arrive
        // through these handlers, which OnClose removes again.
        MissionData.Instance().OnDelegateDailyMission += FreshDailyMission;
        MissionData.Instance().OnDelegateProtoss += OnSetProtoss;
        // Shows the current protoss total and initialises the star soul bar right away rather than
        // waiting for the event.
        OnSetProtoss(MissionData.Instance().TotalProtoss);

    }

    protected override void OnClose()
    {
        base.OnClose();
        initialized = false;
        // Destroys every row so the next open starts with an empty templateList.
        foreach (MissionTemplate item in templateList)
        {
            NGUITools.Destroy(item.gameObject);
        }
        templateList.Clear();
        rewardList.Clear();
        MissionData.Instance().OnDelegateDailyMission -= FreshDailyMission;
        MissionData.Instance().OnDelegateProtoss -= OnSetProtoss;
    }

    #region 自身函数

    /// <summary>
    /// 初始化界面
    /// </summary>
    public void InitView()
    {
        if (!initialized)
        {
            titleLabel = WndRootGameobject.transform.Find("FrameWnd/Anchor-Top/TitleBoard/MissionTab/Label").GetComponent<UILabel>();
            gridParent = WndRootGameobject.transform.Find("MissionWnd/Anchor-Center/Mission/Panel/MainGrid").GetComponent<UIGrid>();
            goMisstionTemplate = WndRootGameobject.transform.Find("MissionWnd/Anchor-Center/Mission/Template").gameObject;
            spiritNumLabel = WndRootGameobject.transform.Find("MissionWnd/Anchor-TopRight/XiangMoLing/Value").GetComponent<UILabel>();
            QieHuanLevelAward = WndRootGameobject.transform.Find("FrameWnd/Anchor-Top/TitleBoard/LevelUpTab").gameObject;
            isShowLevelRewardNotify = WndRootGameobject.transform.Find("FrameWnd/Anchor-Top/TitleBoard/Notify").gameObject;

            if (titleLabel != null)
            {
                titleLabel.text = GameApp.GetLocalization().GetText("UILocal", "60201");
            }
            starSoulControl = WndRootGameobject.transform.Find("MissionWnd/Anchor-Center/StarSoulProgress").GetComponent<StarSoulProgress>();
            // The left button of this group claims the selected mission; the right one goes back.
            rightBottonGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            rightBottonGroup.SetDraggable(false);
            rightBottonGroup.SetAutoZoomInFirstButton(false);
            rightBottonGroup.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_LEFT, ButtonGroup.ButtonColor.eBC_RED,
                "50170", "LingQu", OnClickGet, 24, 1.0f);
            rightBottonGroup.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT,
                ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", OnClickBack, 24, 1.0f);


            UIEventListener.Get(QieHuanLevelAward).onClick = QieHuanLevelReward;

            initialized = true;

            // The notify dot mirrors whether a level reward can be claimed. It is checked only
            // when the view is built on each open.
            if (DBManager.GetDBLevelReward().isCanGetReward())       //展示领取奖励的红点
            {
                isShowLevelRewardNotify.SetActive(true);
            }
            else
            {
                isShowLevelRewardNotify.SetActive(false);
            }
        }
    }

    public void QieHuanLevelReward(GameObject go)
    {
        // Closes this window first, then opens LevelUpRewardWnd on the top layer.
        GameApp.GetUIManager().CloseWnd("DailyMissionWnd");
        GameApp.GetUIManager().OpenWnd("LevelUpRewardWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
    }

    public void InitData()
    {
        FreshDailyMission();
    }

    /// <summary>
    /// 生成每日任务的内容
    /// </summary>
    public void CreateTaskTable()
    {
        // 读取数据表
        List<DailyMission> tTable = MissionData.Instance().GetDailyListExceptType(28);// 28破界任务单独处理
        // Declared outside the loop so that afterwards it equals the mission count and marks where
        // surplus rows begin.
        int i = 0;
        // The template must be active while it is cloned, so each clone is active and runs
        // MissionTemplate.Awake, which looks up its child widgets before SetData. The template is
        // hidden again after the grid is laid out.
        goMisstionTemplate.SetActive(true);
        for (i = 0; i < tTable.Count; i++)
        {
            // Rows are reused by index and created only when the list is shorter than the mission
            // table.
            if (i >= templateList.Count)
            {	// 活动不够用，新生成活动显示
                GameObject missionObj = NGUITools.AddChild(gridParent.gameObject, goMisstionTemplate);
                MissionTemplate cManager = missionObj.GetComponent<MissionTemplate>();
                cManager.OnClickSelected = OnClickSelected;
                cManager.OnAnimiFinished = OnAnimFinished;
                templateList.Add(cManager);
            }
            // Names run 100, 101, and so on. Having three digits, they sort as strings in table
            // order; for example 102 sorts before 110, whereas 2 and 10 would sort the other way.
            templateList[i].gameObject.name = (100 + i).ToString();
            DBDailyMission dailyMission = DBManager.GetDBMission().GetDailyMission(tTable[i].mMissionIndex);

            if (dailyMission != null)
            {
                // Reset first because rows are reused. Only card rewards set it again below, so
                // gold and protoss rows pass 0 to ClickPreview, which ignores it.
                templateList[i].CardIndex = 0;

                // The reward kind is chosen in the order gold, protoss, card. SetData's first
                // argument is 0 for gold, 1 for protoss and the card id otherwise, and an mIsGot
                // above 0 counts as claimed.
                if (dailyMission.mGold > 0)
                {
                    string note = GameApp.GetLocalization().GetText("UILocal", dailyMission.mNote);
                    templateList[i].SetData(0, dailyMission.mGold, dailyMission.mExp, note, tTable[i].mPassNum, dailyMission.Num, (tTable[i].mIsGot > 0 ? true : false));
                }
                else if (dailyMission.mProtoss > 0)
                {
                    string note = GameApp.GetLocalization().GetText("UILocal", dailyMission.mNote);
                    templateList[i].SetData(1, dailyMission.mProtoss, dailyMission.mExp, note, tTable[i].mPassNum, dailyMission.Num, (tTable[i].mIsGot > 0 ? true : false));
                }
                else if (dailyMission.mCardNum > 0)
                {
                    string note = GameApp.GetLocalization().GetText("UILocal", dailyMission.mNote);
                    templateList[i].CardIndex = dailyMission.mCardID;
                    templateList[i].SetData(dailyMission.mCardID, dailyMission.mCardNum, dailyMission.mExp, note, tTable[i].mPassNum, dailyMission.Num, (tTable[i].mIsGot > 0 ? true : false));
                    templateList[i].OnIconClickDelegate = ClickPreview;
                }
                templateList[i].MissionIndex = tTable[i].mMissionIndex;
            }
        }

        //删除多余的控件
        List<MissionTemplate> delTemplates = new List<MissionTemplate>();
        // Continues from the last filled index; for example, 3 missions with 5 rows destroys rows
        // 3 and 4. The rows are removed from the list afterwards so it does not shrink while being
        // indexed.
        for (; i < templateList.Count; i++)
        {
            NGUITools.Destroy(templateList[i].gameObject);
            delTemplates.Add(templateList[i]);
        }
        foreach (MissionTemplate item in delTemplates)
        {
            templateList.Remove(item);
        }
        delTemplates.Clear();

        gridParent.Reposition();
        goMisstionTemplate.SetActive(false);

        // Clicking the first row goes through OnClickSelected, which sets the claim button's state
        // for that row.
        if (templateList.Count > 0)
        {
            templateList[0].OnClick();
        }
        // 任务领取
        if (rewardList.Count > 0)
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "DailyMissionWnd", true, true, eUILayer.MaxLayer);
            // Show is called only if the window actually opened.
            if (GameApp.GetUIManager().GetWnd("ActiveRewardWnd").IsOpen())
            {
                string title = GameApp.GetLocalization().GetText("UILocal", "50268");
                ActiveRewardWnd.Instance.Show(title, rewardList, ActiveRewardWnd.WinStyle.Blue);
            }
            GameApp.GetNetManager().SendGSTReqMajorTaskInfo();
            rewardList.Clear();
        }
        // Re-allows claiming after every rebuild.
        isClickGet = false;
    }
    #endregion


    #region 定义按钮
    /// <summary>
    /// 预览
    /// </summary>
    /// <param name="cardID"></param>
    void ClickPreview(int cardID)
    {
        // Only positive ids open the preview; gold and protoss rows pass 0.
        if (cardID > 0)
        {
            GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
            PreviewWnd preview = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
            preview.PreviewDBInit(cardID, false);
            preview.InitWndStr("DailyMissionWnd", "DailyMissionWnd", "DailyMissionWnd");
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    /// <param name="go"></param>
    public void OnClickGet(GameObject go)
    {
        // Needs both a selected row and no pending claim; the flag stays set until CreateTaskTable
        // runs again.
        if (selectedMission != null && !isClickGet)
        {
            rewardList.Clear();

            DBDailyMission dailyMission = DBManager.GetDBMission().GetDailyMission(selectedMission.MissionIndex);
            if (dailyMission != null)
            {
                // The reward request itself is sent from OnAnimFinished once this flip ends.
                selectedMission.StartRotation();

                DBRewardRuleItemData rewardItem = new DBRewardRuleItemData();
                if (dailyMission.mGold > 0)
                {
                    rewardItem.type = (byte)RewardType.AT_GOLD;
                    rewardItem.paramList.Add(dailyMission.mGold);
                }
                else if (dailyMission.mProtoss > 0)
                {
                    rewardItem.type = (byte)RewardType.AT_Protoss;
                    rewardItem.paramList.Add(dailyMission.mProtoss);
                }
                else if (dailyMission.mCardNum > 0)
                {
                    rewardItem.type = (byte)RewardType.AT_CARD;
                    rewardItem.paramList.Add(dailyMission.mCardID);
                    rewardItem.paramList.Add(dailyMission.mCardNum);
                }
                // The mission's table rewardList is queued here for ActiveRewardWnd on the next
                // rebuild.
                rewardList.AddRange(dailyMission.rewardList);

            }
            isClickGet = true;
        }

    }

    /// <summary>
    /// 点击某一任务
    /// </summary>
    /// <param name="go">go.name=选中的任务id</param>
    public void OnClickSelected(GameObject go)
    {
        // 将服务器上的数据进行显示
        if (selectedMission != null)
        {
            selectedMission.SetSelected(false);
        }
        // Replaced before the null check, so a GameObject without a MissionTemplate clears the
        // selection.
        selectedMission = go.GetComponent<MissionTemplate>();
        if (selectedMission != null && rightBottonGroup != null)
        {
            selectedMission.SetSelected(true);
            // 达成领奖要求
            if (selectedMission.CanGet())
            {
                rightBottonGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LEFT).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                rightBottonGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LEFT).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }
        }

    }
    public void OnClickBack(GameObject go)
    {
        // Reactivates PushMapWnd and HUDWnd if they are open, then closes this window.
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
        }
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
        }
        GameApp.GetUIManager().CloseWnd("DailyMissionWnd");
    }

    /// <summary>
    /// 设置显示灵力值
    /// </summary>
    /// <param name="num"></param>
    public void OnSetProtoss(int num)
    {
        if (spiritNumLabel != null)
        {
            spiritNumLabel.text = num.ToString();
        }

        if(null != starSoulControl)
        {
            // Re-initialised on every protoss change so the star soul bar's progress and button
            // follow the new state.
            starSoulControl.Init();
        }
    }

    public void OnAnimFinished()
    {
        // Uses whichever row is selected when the animation ends and requests its reward by
        // mission id and type.
        DBDailyMission dailyMission = DBManager.GetDBMission().GetDailyMission(selectedMission.MissionIndex);
        if (dailyMission != null)
        {
            GameApp.GetNetManager().SendGSTReqMajorEveryDayTaskReward((uint)dailyMission.mID, (uint)dailyMission.mType);
        }
    }

    public void FreshDailyMission()
    {
        // Bound to MissionData's daily-mission event, so every change rebuilds the whole list.
        CreateTaskTable();        
    }

    #endregion
}
#region 每日任务模板

/// <summary>
/// One daily mission row. It resolves its child widgets in Awake, renders a mission through
/// SetData, reports clicks through its delegates and plays a one-turn flip that ends by calling
/// OnAnimiFinished.
/// </summary>
public class MissionTemplate : MonoBehaviour
{
    public delegate void DelegateSelected(GameObject go);

    public delegate void DelegateClickCard(int cardID);

    public delegate void VoidDelegate();

    public VoidDelegate OnAnimiFinished;
    // 任务的id
    int mMissionIndex;

    // Icon
    UISprite mSpriteIcon;
    // 可领取
    GameObject mGoCanGet;
    // 已领取
    GameObject mGoGeted;
    // x
    GameObject mGoX;
    // 可领取
    bool mCanGet = false;
    UILabel mGetNumLabel;
    UILabel mGetRewardLabel;
    UILabel mGetNeedLabel;
    UILabel mGetProcessLabel;

    //bkg
    UISprite mBackGroundSprite;

    public DelegateSelected OnClickSelected;
    public DelegateClickCard OnIconClickDelegate;
    /// <summary>
    /// Card id passed on icon clicks; 0 for rows that are not card rewards.
    /// </summary>
    public int CardIndex { get; set;}
    /// <summary>
    /// AWAKE
    /// </summary>
    void Awake()
    {
        // Runs on instantiation, so the widget references exist before any SetData call.
        InitView();
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    void InitView()
    {
        mSpriteIcon = transform.Find("Icon/Icon/NormalSprite").GetComponent<UISprite>();
        mGoCanGet = transform.Find("Icon/Tag").gameObject;
        mGoGeted = transform.Find("GotTag").gameObject;
        mGetNumLabel = transform.Find("Icon/Text/NumLabel").GetComponent<UILabel>();
        mGoX = transform.Find("Icon/Text/MulLabel").gameObject;
        mGetRewardLabel = transform.Find("remarkInfo/Rewrd/rewardLabel").GetComponent<UILabel>();
        mGetNeedLabel = transform.Find("remarkInfo/Condition/conditionLabel").GetComponent<UILabel>();
        mGetProcessLabel = transform.Find("remarkInfo/Process/processLabel").GetComponent<UILabel>();
        mBackGroundSprite = transform.Find("BackGround").GetComponent<UISprite>();
        UIEventListener.Get(mSpriteIcon.gameObject).onClick = OnIconClick;
        CardIndex = 0;
    }

    public void OnIconClick(GameObject go)
    {
        if (OnIconClickDelegate != null)
        {
            OnIconClickDelegate(CardIndex);
        }
    }

    /// <summary>
    /// 点击
    /// </summary>
    public void OnClick()
    {
        // Notifies the owner first, which deselects the previous row, then highlights this one.
        if (OnClickSelected != null)
        {
            OnClickSelected(gameObject);
        }
        SetSelected(true);
    }

    /// <summary>
    /// 任务条件达成？
    /// </summary>
    /// <returns></returns>
    public bool CanGet()
    {
        return mCanGet;
    }

    /// <summary>
    /// 选中？
    /// </summary>
    /// <param name="selected"></param>
    public void SetSelected(bool selected)
    {
        if (mBackGroundSprite != null)
        {
            if (selected)
            {
                mBackGroundSprite.spriteName = "xuanzhongdiban(9)";
            }
            else
            {
                mBackGroundSprite.spriteName = "LiTiDiBan";
            }
        }
    }

    /// <summary>
    /// 动画播放1
    /// </summary>
    private void AnimStep1()
    {
        // iTween calls _SetRotate and AnimStep3 by name, so renaming either breaks the animation.
        // The value runs from 0 to 1 linearly over 0.5 s and follows the time scale.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "_SetRotate", "oncompletetarget", gameObject, "oncomplete", "AnimStep3", "ignoretimescale", false));
    }
    /// <summary>
    /// 动画播放3
    /// </summary>
    private void AnimStep3()
    {
        // Snaps to 1 (360°, the same pose as 0), so the row ends upright whatever the last frame
        // was.
        _SetRotate(1f);
        if (OnAnimiFinished != null)
        {
            OnAnimiFinished();
        }
    }

    /// <summary>
    /// 开始旋转
    /// </summary>
    public void StartRotation()
    {
        AnimStep1();
    }

    /// <summary>
    /// 设置旋转
    /// </summary>
    /// <param name="xvalue"></param>
    private void _SetRotate(float xvalue)
    {
        // Maps 0..1 onto a full turn around x; 0.25 gives 90°.
        transform.localRotation = Quaternion.Euler(new Vector3(360f * xvalue, 0, 0));
    }

    #region 属性

    public int MissionIndex
    {
        get { return mMissionIndex; }
        set { mMissionIndex = value; }
    }
    #endregion

    #region 设置显示
    /// <summary>
    /// 设置显示
    /// </summary>
    /// <param name="item">0金币，1灵力，其他为卡牌id</param>
    /// <param name="itemNum">奖励数量</param>
    /// <param name="exp">问题公式今后可能变化，系统给值</param>
    /// <param name="note">任务说明</param>
    /// <param name="currentNum">目前数量</param>
    /// <param name="maxNum">需要数量</param>
    /// <param name="isGot">是否领取过</param>
    public void SetData(int item, int itemNum, int exp, string note, int currentNum, int maxNum, bool isGot)
    {
        if (mGetProcessLabel != null)
        {
            // Progress is clamped for both display and checks; for example, 7 of 5 becomes 5/5.
            if (currentNum > maxNum)
            {
                currentNum = maxNum;
            }
            mGetNeedLabel.text = note;
            mGetProcessLabel.text = currentNum + "/" + maxNum;
            mGoCanGet.SetActive(true);
            // The claimable tag shows only for a complete, unclaimed mission.
            if (isGot || (currentNum < maxNum))
            {
                 mGoCanGet.SetActive(false);
            }
            mCanGet = false;
            mGoGeted.SetActive(false);
            // Three outcomes: complete and claimed shows GotTag; complete and unclaimed allows
            // claiming; incomplete leaves both off, even when isGot is true.
            if (isGot && (currentNum >= maxNum))
            {
                mGoGeted.SetActive(true);
                mCanGet = false;
            }
            else if (currentNum >= maxNum)
            {
                mGoGeted.SetActive(false);
                mCanGet = true;
            }
            
            // 0 and 1 pick the gold and protoss icons from ItemAtlas. Any other value is a pet id
            // looked up in the pet table; an unknown id keeps the previous sprite and reward text.
            if (item == 0)
            {
                mSpriteIcon.atlas = AtlasManager.GetInstance().GetAtlasByID("ItemAtlas").GetComponent<UIAtlas>();
                mSpriteIcon.spriteName = "jinbidaoju";
                mGetRewardLabel.text = itemNum.ToString() + GameApp.GetLocalization().GetText("UILocal", "1101") + "," + exp.ToString() + GameApp.GetLocalization().GetText("UILocal", "1108");

            }
            else if (item == 1)
            {
                mSpriteIcon.atlas = AtlasManager.GetInstance().GetAtlasByID("ItemAtlas").GetComponent<UIAtlas>();
                mSpriteIcon.spriteName = "XingLing";
                mGetRewardLabel.text = itemNum.ToString() + GameApp.GetLocalization().GetText("UILocal", "60200") + "," + exp.ToString() + GameApp.GetLocalization().GetText("UILocal", "1108");
            }
            else
            {
                mSpriteIcon.atlas = AtlasManager.GetInstance().GetAtlasByID("IconAtlas").GetComponent<UIAtlas>();
                DBPetData petData = DBManager.GetDBPet().GetPetData(item);
                if (petData != null)
                {
                    mSpriteIcon.spriteName = petData.Icon;
                    string rankAndName = GameApp.GetLocalization().GetText("UILocal", "50269");
                    mGetRewardLabel.text = string.Format(rankAndName, petData.Rank, petData.Name);
                }
            }
            // Resets the background to the unselected sprite, so SetData also drops any highlight.
            mBackGroundSprite.spriteName = "LiTiDiBan";
            mGetNumLabel.text = itemNum.ToString();
            // Places the multiply sign left of the number by half the number's scaled width plus
            // 4; for example, width 3 at scale 20 gives x = -34.
            float relativeWidth = mGetNumLabel.relativeSize.x * mGetNumLabel.transform.localScale.x / 2 + 4;
            mGoX.transform.localPosition = new Vector3(-relativeWidth, mGetNumLabel.transform.localPosition.y, mGoX.transform.localPosition.z);
        }

    }

    #endregion
}
#endregion 每日任务模板
