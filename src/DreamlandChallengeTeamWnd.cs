/*
 * Builds the team-setup screen for a dreamland challenge: a scrolling list of the player's
 * eligible cards, plus a preview of the player's team and the enemy bosses. One frame after
 * opening, LoadSelection filters and sorts the owned cards and hands them to ListAllCard.
 * ListAllCard only fills ShowPetList and raises beginToShow; Update then creates one card object
 * per frame until the list is drawn. Clicking a card goes through SelectSingle to SetSelectCard,
 * which adds it to or removes it from the team through teamPreview and DreamLandData. Dead members
 * cannot be added, and every card's state and the team score are redrawn from DreamLandData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DreamlandChallengeTeamWnd : BaseWnd
{
    private ButtonGroup btnGroup;
    private GameObject goCloseButton;
    private UIGrid gridCardCollection;
    private GameObject goSelectableCardPrefab;
    private GameObject goDisappearObj;
    private TeamPreviewComponent teamPreview;
    /// <summary>
    /// Only the first window to open is stored here; later opens leave it unchanged.
    /// </summary>
    private static DreamlandChallengeTeamWnd instance = null;
    private System.Action onCloseAction;

    /// <summary>
    /// Pets that pass LoadSelection's filter, sorted by rank score and with duplicates removed.
    /// </summary>
    private List<Pet> allPet = new List<Pet>();

    /// <summary>
    /// The queue that Update draws from, holding owned cards first and then cards not owned unless
    /// those were ignored.
    /// </summary>
    private List<Pet> ShowPetList = new List<Pet>();
    public static DreamlandChallengeTeamWnd Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// When true, Update keeps adding cards; DrawCount is the index of the next pet in ShowPetList
    /// to draw.
    /// </summary>
    private bool beginToShow = false;
    private int DrawCount = 0;

    /// <summary>
    /// Every card object created for the list; OnClose and ListAllCard release each card's pet and
    /// destroy its object.
    /// </summary>
    private List<CardTemplateControl> allListCard = new List<CardTemplateControl>();

    private CardTemplateControl currentSelectCard;

    private CardTemplateControl SingleCardTemplate;

	/// <summary>
	/// Difficulty 0 adds no enemies; otherwise LoadSelection reads boss info at index
	/// SelectedDifficulty - 1. It must be set before LoadSelection runs, one frame after OnOpen.
	/// </summary>
	private int selectedDifficulty = 0;

	public int SelectedDifficulty
	{
		get { return selectedDifficulty; }
		set { selectedDifficulty = value; }
	}

    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1.0f);
        btnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
        if (instance == null)
        {
            instance = this;
        }
        AddReference();
        AddEventListener();
        AttachUICamera();
        // The coroutine runs on the button group's component, so destroying btnGroup in OnClose
        // also stops it if it is still pending.
        btnGroup.StartCoroutine(DelayOneFrameLoadSelection());
    }

    /// <summary>
    /// Waits exactly one frame, then loads the card list and the enemy team.
    /// </summary>
    System.Collections.IEnumerator DelayOneFrameLoadSelection()
    {
        yield return null;
        LoadSelection();
    }

    public override void Update()
    {
        // Drawing pauses while the grid is inactive in the hierarchy and resumes where it stopped.
        if (beginToShow && goSelectableCardPrefab != null && gridCardCollection.gameObject.activeInHierarchy)
        {
            // With modulus 1 and a single loop pass, one card is created on each qualifying frame.
            if (Time.frameCount % 1 == 0)
            {
                for (int i = 0; i < 1; ++i)
                {
                    if (DrawCount + i < ShowPetList.Count)
                    {
                        GameObject go = NGUITools.AddChild(gridCardCollection.gameObject, goSelectableCardPrefab);
                        go.GetComponent<CardTemplateControl>().CardInit(true, true, 1f, ShowPetList[DrawCount + i]);
                        go.GetComponent<CardTemplateControl>().SetJingJie((uint)ShowPetList[DrawCount + i].DBData.ID);
                        UIEventListener.Get(go).onClick = SelectSingle;
                        go.GetComponent<CardTemplateControl>().SetDisAppearObj(goDisappearObj.transform, 3.5f, false, 0.4f);
                        DBPetData temData = go.GetComponent<CardTemplateControl>().myPet.DBData;
                        bool tempIsDead = DreamLandData.Instance().IsMemberDead((uint)temData.ID);
                        // A negative position means the pet is not placed in the dreamland team.
                        int localPos = DreamLandData.Instance().GetPetDreamlandPos(ShowPetList[DrawCount + i].m_NetObjectID);
                        if (localPos >= 0)
                        {
                            if (tempIsDead)
                            {
                                // A dead member still holding a slot is cleared from it with 0
                                // instead of being shown in the preview.
                                DreamLandData.Instance().SetTeamMember(localPos, 0);
                            }
                            else
                            {
                                // State 2 marks a team member, 5 an unselected card and 6 a dead
                                // card, matching SetSelectCard and RefreshCardSelectView.
                                go.GetComponent<CardTemplateControl>().setState(2);
                                teamPreview.AddSelfCard(localPos, ShowPetList[DrawCount + i]);
                            }
                        }
                        if (tempIsDead)
                        {
                            go.GetComponent<CardTemplateControl>().setState(6);
                        }
                        int heigestLevel = CardData.Instance().GetCardHighestLevel((uint)temData.ID);
                        string tempName = "";
                        // Two-digit prefix: CardFlash 1 gives 10 - Rank, otherwise 20 - Rank. For
                        // Rank 5 and ID 1234 that is "0500001234" when flashed and "1500001234"
                        // when not, so as strings flashed cards come first and higher ranks come
                        // earlier.
                        int tempCardFlash = temData.CardFlash == 1 ? (10 - temData.Rank) : (10 + (10 - temData.Rank));
                        tempName += tempCardFlash.ToString("d2");
                        tempName += temData.ID.ToString("d8");
                        go.name = tempName;
                        allListCard.Add(go.GetComponent<CardTemplateControl>());
                    }
                }
                DrawCount += 1;
                gridCardCollection.Reposition();
                // After the last pet the panel is clamped to its new content bounds and drawing
                // stops.
                if (DrawCount >= ShowPetList.Count)
                {
                    gridCardCollection.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
                    beginToShow = false;
                    DrawCount = 0;
                }
            }
        }
    }

    protected override void OnClose()
    {
        if (allListCard.Count > 0)
        {
            foreach (var card in allListCard)
            {
                GameObject go = card.gameObject;
                card.myPet.Release();
                NGUITools.Destroy(go);
            }
            allListCard.Clear();
        }

        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }

    /// <summary>
    /// Each lookup runs only while its field is unset, so reopening the window reuses the objects
    /// it already found.
    /// </summary>
    private void AddReference()
    {
        if (!goCloseButton)
        {
            goCloseButton = WndRootGameobject.transform.Find("Anchor-Center/TeamSettingPanel/CloseButton").gameObject;
        }

        if (!gridCardCollection)
        {
            gridCardCollection = WndRootGameobject.transform.Find("Anchor-Center/TeamSettingPanel/SelectArea/SelectPanel/SelectList").GetComponent<UIGrid>();
        }

        if (!goSelectableCardPrefab)
        {
            goSelectableCardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        }
        if (!goDisappearObj)
        {
            goDisappearObj = WndRootGameobject.transform.Find("Anchor-Center/TeamSettingPanel/SelectArea/DisappearObj").gameObject;
        }
        if (!teamPreview)
        {
            teamPreview = WndRootGameobject.transform.Find("Anchor-Center/TeamSettingPanel/PreviewArea").GetComponent<TeamPreviewComponent>();
        }
    }

    private void AddEventListener()
    {
        if (goCloseButton)
        {
            UIEventListener.Get(goCloseButton).onClick = OnExitButtonClicked;
        }
    }

    private void AttachUICamera()
    {
    }

    /// <summary>
    ///  交换布阵的两张卡片
    /// </summary>
    /// <param name="movedCard">移动的卡片</param>
    /// <param name="target">参照的卡片</param>
    /// <returns>是否交换成功</returns>
    public bool MoveCard(CardTemplateControl movedCard, TeamPreviewSlotComponent target)
    {
        if (!teamPreview)
        {
            return false;
        }

        return teamPreview.MoveSelfCard(movedCard, target);
    }

	/// <summary>
	/// Same as the slot overload, but the target is another card; returns false when no team
	/// preview was found.
	/// </summary>
	public bool MoveCard(CardTemplateControl movedCard, CardTemplateControl targetCard)
	{
		if (!teamPreview)
		{
			return false;
		}

		return teamPreview.MoveSelfCard(movedCard, targetCard);
	}

    /// <summary>
    ///  重置卡片的位置（不交换卡片位置）
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    public bool RepositionCard(CardTemplateControl card)
    {
        if (!teamPreview)
        {
            return false;
        }

        return teamPreview.RepositionCard(card);
    }

    /// <summary>
    /// Clears the current list and queues tempInt for Update to draw one card per frame. A highest
    /// level of -1 counts as not owned; those cards go after the owned ones, or are only counted in
    /// the log when ignoreNotOwned is true.
    /// </summary>
    public void ListAllCard(List<Pet> tempInt, bool ignoreNotOwned = false)
    {
        if (allListCard.Count > 0)
        {
            foreach (var card in allListCard)
            {
                GameObject go = card.gameObject;
                card.myPet.Release();
                NGUITools.Destroy(go);
            }
            allListCard.Clear();
        }
        gridCardCollection.Reposition();
        gridCardCollection.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
        beginToShow = true;
        DrawCount = 0;




        List<Pet> showList = new List<Pet>();
        List<Pet> notOwnedList = new List<Pet>();

        foreach (var c in tempInt)
        {
            if (CardData.Instance().GetCardHighestLevel((uint)c.DBData.ID) == -1)
            {
                notOwnedList.Add(c);
            }
            else
            {
                showList.Add(c);
            }
        }

        ShowPetList.Clear();
        ShowPetList.AddRange(showList);
        if (!ignoreNotOwned)
        {
            ShowPetList.AddRange(notOwnedList);
        }
        else
        {
            Debuger.Log("Ignored " + notOwnedList.Count);
        }
    }

    /// <summary>
    ///  设置选择的卡片
    /// </summary>
    /// <param name="card">选择的卡片</param>
    /// <param name="isFromPreview">是否从布阵界面选择</param>
    public void SetSelectCard(CardTemplateControl card, bool isFromPreview = false)
    {
        if (card == null)
        {
            return;
        }
        //切换选中状态
        if (DreamLandData.Instance().IsInDreamlandTeam(card.myPet.m_NetObjectID))
        {
            teamPreview.RemoveSelfCard(card.myPet);
        }
        else
        {
            //已死亡。无法增加
            DBPetData tempData = card.myPet.DBData;
            bool tempIsDead = DreamLandData.Instance().IsMemberDead((uint)tempData.ID);
            if (tempIsDead)
            {
                //提示死亡
                GameApp.GetUIManager().PopNotifyMessageWnd("357", true);
                return;
            }
            teamPreview.AddSelfCardAuto(card.myPet);
        }

		// 从布阵界面选择卡，不改变选中状态
		if (isFromPreview)
		{
			return;
		}

        //设置UI状态
        currentSelectCard = card;
        // State 6 for a dead card is applied after and overrides the 2/5 team state.
        currentSelectCard.setState(DreamLandData.Instance().IsInDreamlandTeam(currentSelectCard.myPet.m_NetObjectID) ? 2 : 5);
        if (DreamLandData.Instance().IsMemberDead((uint)currentSelectCard.myPet.DBData.ID))
        {
			currentSelectCard.setState(6);
        }

        //刷新战斗力
        if (teamPreview)
        {
            teamPreview.lblTeamScore.text = DreamLandData.Instance().GetDreamlandTeamScore().ToString();
        }
    }

    /// <summary>
    /// Redraws every listed card's state and the team score from DreamLandData. Use it after team
    /// changes made outside SetSelectCard.
    /// </summary>
    public void RefreshCardSelectView()
    {
        for (int i = 0; i < allListCard.Count; ++i)
        {
            allListCard[i].setState(DreamLandData.Instance().IsInDreamlandTeam(allListCard[i].myPet.m_NetObjectID) ? 2 : 5);

            if (DreamLandData.Instance().IsMemberDead((uint)allListCard[i].myPet.DBData.ID))
            {
                allListCard[i].setState(6);
            }
        }

        //刷新战斗力
        if (teamPreview)
        {
            teamPreview.lblTeamScore.text = DreamLandData.Instance().GetDreamlandTeamScore().ToString();
        }
    }

    /// <summary>
    /// A card qualifies with data present, a second skill that is neither empty nor "0", Rank above
    /// 3 and Level at least 20. Qualifying cards are sorted by rank score, highest first, because
    /// the comparison puts b before a.
    /// </summary>
    private void LoadSelection()
    {
        allPet.Clear();
        foreach (var v in CardData.Instance().GetCardDic())
        {
            if (v.Value.DBData != null && v.Value.DBData.Skill2ID != string.Empty && v.Value.DBData.Skill2ID != "0" && v.Value.DBData.Rank > 3 && v.Value.Level > 19)
            {
                allPet.Add(v.Value);
            }
        }
        List<Pet> sortedPet = new List<Pet>();
        allPet.Sort((a, b) =>
            {
                return (DBManager.GetDBRank().GetRankScoreByUUID(b.m_NetObjectID)).CompareTo(DBManager.GetDBRank().GetRankScoreByUUID(a.m_NetObjectID));
            });
        // Copies the list and skips any pet already copied, so a pet listed twice keeps its first,
        // higher-sorted place.
        for (int i = 0; i < allPet.Count; ++i)
        {
            if (sortedPet.Contains(allPet[i]))
            {
                continue;
            }
            sortedPet.Add(allPet[i]);
        }
        allPet = sortedPet;
        //构建出战卡队
        ListAllCard(sortText.ZuDuiSort(allPet), false);

        int tupoCount = 0;
		// The breakthrough count of the current dreamland entry is given to every boss, with 0
		// when no entry exists.
		DreamLandDbData dbData = DBManager.GetDbDreamLand().GetDreamlandDbDataById((int)DreamLandData.Instance().DreamlandInfo.m_dreamlandID);
        if (dbData != null)
        {
            tupoCount = dbData.Tupo;
        }

        //构建敌方
        if (selectedDifficulty > 0)
		{
			GSAckDreamlandBoss[] temBossInfo = DreamLandData.Instance().GetBossInfo(selectedDifficulty - 1);
			for (int i = 0; i < temBossInfo.Length; ++i)
			{
				// Each boss goes into enemy slot i in the order the boss info array gives.
				Pet bossCard = new Pet((int)temBossInfo[i].m_cardDBID, 0);
			    bossCard.Level = temBossInfo[i].m_level;
                bossCard.BreakThroughNum = (byte)tupoCount;
				teamPreview.AddEnemyCard(i, bossCard, temBossInfo[i]);
			}       
		}

		teamPreview.lblTeamScore.text = DreamLandData.Instance().GetDreamlandTeamScore().ToString();
	}

    void SelectSingle(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4", 0f);
        SetSelectCard(go.GetComponent<CardTemplateControl>());
    }

    public void Init(System.Action onCloseCallBack)
    {
        onCloseAction = onCloseCallBack;
    }

    /// <summary>
    /// Closes the window before calling the callback from Init.
    /// </summary>
    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
        if (onCloseAction != null)
        {
            onCloseAction();
        }
    }
}
