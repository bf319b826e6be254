/*
 * Shows a ranking list in which each row gives a player's name, level, damage value, rank icon and
 * a three-card team. DreamlandRankWnd clones a hidden DreamlandRankItem template for each row
 * received through CreateRankList and focuses a row while adding. It also opens the reward window,
 * asks the server for a list of the other rank type, and, when yesterday's reward status is 1,
 * sends a request for that reward on open.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the rank list, filled once by Init from a server row and the team cards built for it.
/// </summary>
public class DreamlandRankItem : MonoBehaviour
{
    public RankIconTemplate rankIcon;
    public UILabel lblPlayerName;
    public UILabel lblPlayerLevel;
    public UILabel lblDamage;
    public UILabel lblChallengeTime;
    private uint userId;
    /// <summary>
    /// One head texture per team slot, filled by index from the team array given to Init.
    /// </summary>
    public UITexture[] teamCardShow = new UITexture[3];
    public void Init(AckGetUserIndicatorRankMsgRow rankInfo, Card[] teamInfo)
    {
        userId = rankInfo.mUserID;
        lblPlayerName.text = rankInfo.mUserName;
        rankIcon.Init();
        // The rank is given for both SetInfo arguments.
        rankIcon.SetInfo(rankInfo.mRank, rankInfo.mRank);
        lblPlayerLevel.text = rankInfo.mRoleLevel.ToString();
        lblDamage.text = rankInfo.mRankValue.ToString();

        // An empty or missing team only logs; the head textures keep whatever they showed before.
        if (teamInfo == null || teamInfo.Length == 0)
        {
            Debuger.Log("Team info incorrect.");
        }
        else
        {
            for (int i = 0; i < teamInfo.Length; ++i)
            {
                SetHeadImg(teamCardShow[i], (int)teamInfo[i].m_uOriginalID);
            }
        }
    }

    /// <summary>
    /// Loads the card image named by the pet data, or disables the texture when the pet ID or the
    /// image cannot be found; a null texture slot is left alone.
    /// </summary>
    private void SetHeadImg(UITexture texture, int dbid)
    {
        DBPetData tempData = DBManager.GetDBPet().GetPetData(dbid);
        Texture progressIconTexture = tempData != null ? (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + tempData.Card)) as Texture : null;
        if (null != texture)
        {
            if (null == progressIconTexture)
            {
                texture.enabled = false;
            }
            else
            {
                texture.enabled = true;
                texture.mainTexture = progressIconTexture;
            }
        }
    }
}

public class DreamlandRankWnd : BaseWnd
{
    private ButtonGroup btnGroup;
    private UIGrid gridGuildRankList;
    private FocusOnTarget focusControl;
    private UILabel lblMyRankPos;
    private DreamlandRankItem rankItemTemplate;
    /// <summary>
    /// The player's own rank message from the last CreateRankList call.
    /// </summary>
    private AckGetUserIndicatorRankMsg myRankInfo;
    private DreamlandRankItem selectedGuildRankItem;
    private List<DreamlandRankItem> rankList = new List<DreamlandRankItem>();
    /// <summary>
    /// 0 or 1; selects the button text in SetRankType and which type the switch button asks for.
    /// </summary>
    private byte currentRankType = 1;
    private static DreamlandRankWnd instance = null;
    public static DreamlandRankWnd Instance
    {
        get { return instance; }
    }

    public AckGetUserIndicatorRankMsg MyRankInfo
    {
        get { return myRankInfo; }
    }

    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "71", "RongYuJiangLi", OnCheckRewardButtonClicked, 24, 1.1f);
        btnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "72", "PaiMingTuBiao", OnSwitchRankListButtonClicked, 24, 1);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1);
        // The switch button is created but hidden, so a rank list can only be requested by code.
        btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
        if (instance == null)
        {
            instance = this;
        }
        AddReference();
        AddEventListener();

        // The guild boss attack rank is shown until CreateRankList replaces it with selfRank.
        lblMyRankPos.text = GuildData.Instance().GuildBossAtkRank.ToString();
        currentRankType = 1;

        // Status 1 shows a waiting indicator and sends a yesterday reward request with type 4.
        if (DreamLandData.Instance().DreamlandInfo.m_getYesterdayRankStatus == 1)
        {
            CommonFunc.SimplyWaiting(true);
            GameApp.GetNetManager().SendReqGetYesterdayIndicatorRankRewardMsg(4);
        }

        Debuger.Log("Yesterday reward state : " + DreamLandData.Instance().DreamlandInfo.m_getYesterdayRankStatus);

    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }

    private void AddReference()
    {
        if (!gridGuildRankList)
        {
            gridGuildRankList = WndRootGameobject.transform.Find("Anchor-Center/RankPanel/RankList").GetComponent<UIGrid>();
        }

        if (!focusControl)
        {
            focusControl = WndRootGameobject.transform.Find("Anchor-Center/RankPanel/RankList").GetComponent<FocusOnTarget>();
        }

        if (!lblMyRankPos)
        {
            lblMyRankPos = WndRootGameobject.transform.Find("Anchor-Center/RankInfo/RankNum").GetComponent<UILabel>();
        }

        if (!rankItemTemplate)
        {
            rankItemTemplate = WndRootGameobject.transform.Find("Anchor-Center/RankItemTemplate").GetComponent<DreamlandRankItem>();
            rankItemTemplate.gameObject.SetActive(false);
        }
    }

    private void AddEventListener()
    {
        //focus
        focusControl.OnItemFocused = new FocusOnTarget.OnFocusChange(OnItemFocused);
        focusControl.OnItemCancelFocused = new FocusOnTarget.OnFocusChange(OnItemCanceledFocus);
    }

    /// <summary>
    /// Type 0 shows text "78" on the switch button; any other value shows "72".
    /// </summary>
    public void SetRankType(byte rankType)
    {
        if (rankType == 0)
        {
            btnGroup.GetButtonByPos(1).SetButtonText("78");
        }
        else
        {
            btnGroup.GetButtonByPos(1).SetButtonText("72");
        }
        currentRankType = rankType;
    }

    /// <summary>
    /// Adds rows to the existing grid without clearing it; call ClearRankList first to replace the
    /// list.
    /// </summary>
    public void CreateRankList(AckGetUserIndicatorRankMsg selfRankInfo, List<AckGetUserIndicatorRankMsgRow> otherRankInfoList)
    {
        myRankInfo = selfRankInfo;
        lblMyRankPos.text = (selfRankInfo.selfRank).ToString();
        for (int i = 0; i < otherRankInfoList.Count; ++i)
        {
            AddRankItem(otherRankInfoList[i]);
        }
    }

    public void AddRankItem(AckGetUserIndicatorRankMsgRow rankInfo)
    {
        DreamlandRankItem rankItemInstance = NGUITools.AddChild(gridGuildRankList.gameObject, rankItemTemplate.gameObject).GetComponent<DreamlandRankItem>();
        rankItemInstance.gameObject.SetActive(true);
        rankItemInstance.name = rankInfo.mRank.ToString("d10");
        gridGuildRankList.Reposition();
        // Slots 0 to 2 hold the left, middle and right cards of the row's team, with levels
        // narrowed to a byte.
        Card[] tem = new Card[3];
        tem[0].m_uOriginalID = rankInfo.mCardDBIDLeft;
        tem[0].m_uLv = (byte)rankInfo.mCardLevelLeft;
        tem[1].m_uOriginalID = rankInfo.mCardDBIDMiddle;
        tem[1].m_uLv = (byte)rankInfo.mCardLevelMiddle;
        tem[2].m_uOriginalID = rankInfo.mCardDBIDRight;
        tem[2].m_uLv = (byte)rankInfo.mCardLevelRight;
        rankItemInstance.Init(rankInfo, tem);
        rankList.Add(rankItemInstance);
        // The player's own row is focused; among other rows only rank 1 is. When rows come in rank
        // order, the own row's Focus call comes after rank 1's.
        if (GameApp.GetMainRole().UserID == rankInfo.mUserID)
        {
            if (rankInfo.mUserID == GameApp.GetMainRole().UserID)
            {
                focusControl.Focus(rankItemInstance.gameObject);
            }
        }
        else
        {
            if (rankInfo.mRank == 1)
            {
                focusControl.Focus(rankItemInstance.gameObject);
            }
        }
    }

    // ==========
    // UI事件响应
    // ==========

    private void OnCheckRewardButtonClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("DreamlandRankAwardWnd", true, true, eUILayer.MaxLayer);

    }

    /// <summary>
    /// Requests the other type, 0 to 1 or 1 to 0. currentRankType changes only through SetRankType,
    /// not here.
    /// </summary>
    private void OnSwitchRankListButtonClicked(GameObject go)
    {
        byte tempNewType = 0;
        if (currentRankType == 0)
        {
            tempNewType = 1;
        }
        else
        {
            tempNewType = 0;
        }
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqGetGuildRank_GS(tempNewType);
    }

    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }

    /// <summary>
    /// Rows already destroyed test false and are skipped before the list is emptied.
    /// </summary>
    public void ClearRankList()
    {
        for (int i = 0; i < rankList.Count; ++i)
        {
            if (rankList[i])
            {
                NGUITools.Destroy(rankList[i].gameObject);
                rankList[i] = null;
            }
        }
        rankList.Clear();
    }
    /// <summary>
    /// Highlights the focused row's "Background" sprite and keeps it as the selected row.
    /// </summary>
    private void OnItemFocused(GameObject item)
    {
        UISprite background = item.transform.Find("Background").GetComponent<UISprite>();
        background.spriteName = "LiTiDiBanXuanZhongTai";


        selectedGuildRankItem = item.GetComponent<DreamlandRankItem>();
        if (null != selectedGuildRankItem)
        {
        }
    }

    private void OnItemCanceledFocus(GameObject item)
    {
        UISprite background = item.transform.Find("Background").GetComponent<UISprite>();
        background.spriteName = "LiTiDiBan";
    }
}
