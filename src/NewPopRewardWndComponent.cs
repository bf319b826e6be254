/*
 * Runs the end-of-battle result popup. Each Set*Reward method stores the amounts, card ids and a
 * private reward type, and lays out the board. ReadyAnim then resets every animated element and
 * destroys the items spawned for the previous showing, and StartAnim picks a chain of steps by
 * that type. Each chain does the same things in turn: it fades in a shade, drops the result board,
 * scales in the result sprite, optionally drops a chest that opens itself and flies the cards out,
 * and then shows the earnings. Steps are linked by tween onFinished delegates and by iTween
 * oncomplete method-name strings. Every chain ends in FinishAnim, which lifts the input shield.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector fields wire up the NGUI widgets. The private fields hold the last setter's input and
/// the card controls built from it. They stay set between showings until the next setter overwrites
/// them or ReadyAnim hides them.
/// </summary>
public class NewPopRewardWndComponent : MonoBehaviour
{
    /// <summary>
    /// Both _AddShareBtnEvent and _HideShareBtnEvent set this object inactive, so the button stays
    /// hidden for the whole showing.
    /// </summary>
    public GameObject ShareBtn;
    /// <summary>
    /// Each setter writes this last, after any nested SetExploitReward call. StartAnim, ReadyAnim,
    /// OnBoxClicked and CheckAfterFinishOperate read it to choose the layout and the step chain.
    /// </summary>
    private RewardType currentRewardType = RewardType.eRT_NONE;

    /// <summary>
    /// This private enum picks the animation chain. It is separate from global::RewardType, which
    /// types the DBRewardRuleItemData entries, and that is why the other one is always written with
    /// the global:: prefix.
    /// </summary>
    private enum RewardType
    {
        eRT_NONE,
        eRT_GOLD_EXP_AND_CARD,
        eRT_CARD_AND_CARD,
        eRT_EXPLOIT,
        eRT_PIECE,
        eRT_PIECE_AND_GEM,
        eRT_GUILD_BOSS,
        eRT_COMMON_REWARD,
        /// <summary>
        /// StartAnim animates this type through the exploit chain. A box opened during it continues
        /// through the single-card sequence, and CommonRewardAnimStep5 additionally builds the
        /// dead-card grid for it.
        /// </summary>
        eRT_Dreamland,
    }

    /// <summary>
    /// The full-screen backdrop, stretched in Start. ReadyAnim turns its collider off and
    /// FinishAnim turns it back on.
    /// </summary>
    public UISprite sprtShade = null;
    /// <summary>
    /// Active from ReadyAnim until FinishAnim, so taps cannot reach the buttons while a chain is
    /// running.
    /// </summary>
    public GameObject goButtonOperShield = null;
    public UILabel battleTips;
    public UILabel battleFailedTips;
    /// <summary>
    /// ReadyAnim parks the board at y 640 and deactivates it. Each step 2 activates it and slides
    /// it to its target position.
    /// </summary>
    public GameObject goResultBoard;
    /// <summary>
    /// SetBattleFailedInfoState toggles this group and wires the guide buttons inside it.
    /// </summary>
    public GameObject goBattleFailedGuideInfo;
    public GameObject goBtnBuyEgg;
    public GameObject goBtnStrong;
    public GameObject goBtnExplore;
    public GameObject goBtnExam;
    public GameObject goBtnEquip;
    public GameObject goBtnIllusion;
    /// <summary>
    /// Hidden by ReadyAnim and shown again by FinishAnim.
    /// </summary>
    public GameObject goReplayButton;
    public UISprite sprtResultBoardLeft = null;
    public UISprite sprtResultBoardRight = null;
    public UISprite sprtResult = null;
    public UISprite sprtMissionResult = null;
    /// <summary>
    /// The three slots are filled in order, left, middle and right, one per completed mission.
    /// sprtAnimStar is the single flying copy reused for each of them.
    /// </summary>
    public UISprite sprtLeftStar = null;
    public UISprite sprtMiddleStar = null;
    public UISprite sprtRightStar = null;
    public UISprite sprtAnimStar = null;
    /// <summary>
    /// goEarnBoard holds the counted labels used when commonRewardMode is off, and by the gem chain
    /// in either mode. goCommonEarnBoard holds the spawned rows and cells.
    /// </summary>
    public GameObject goEarnBoard;
    public GameObject goCommonEarnBoard;
    /// <summary>
    /// The x offset of this group is set by SetGemReward and by ReadyAnim, depending on the reward
    /// type.
    /// </summary>
    public GameObject goEarnInfoGroup;
    public GameObject goGoldInfo;
    public UISprite sprtEarnBoardUpLine = null;
    public UISprite sprtEarnBoardDownLine = null;
    public UILabel lblEarnBoardTitle = null;
    public GameObject goExpInfo;
    public GameObject goExploitInfo;
    public UISprite sprtGoldIcon = null;
    public UISprite sprtExpIcon = null;
    public UISprite sprtExploitIcon = null;
    public UILabel lblGoldMul = null;
    public UILabel lblExpMul = null;
    public UILabel lblExploitMul = null;
    public UILabel lblGoldNum = null;
    public UILabel lblExpNum = null;
    public UILabel lblExploitNum = null;
    /// <summary>
    /// The extra and VIP rows are switched on by SetExploitLayout(true) and then trimmed by
    /// SetExploitReward.
    /// </summary>
    public GameObject goExtraGoldRewardInfo;
    public GameObject goExtraExpRewardInfo;
    public GameObject goExtraExploitRewardInfo;
    public GameObject goVipExtraExploitRewardInfo;
    public UILabel lblExtraGoldNum = null;
    public UILabel lblExtraExpNum = null;
    public UILabel lblExtraExploitNum = null;
    public UILabel lblVIPExtraExploitNum = null;
    /// <summary>
    /// cardSlotL and cardSlotR take the first two cards. The two extra slots are filled only by
    /// SetGemReward. SetCard empties a slot before it fills it.
    /// </summary>
    public Transform cardSlotL = null;
    public Transform cardSlotR = null;
    public Transform cardSlotExtra1 = null;
    public Transform cardSlotExtra2 = null;
    /// <summary>
    /// A template cloned as a child of each chip card. The clone's SprtStateCopy is pointed at that
    /// card's sprite.
    /// </summary>
    public UISprite sprtChipMask = null;
    /// <summary>
    /// When hidden, the chest is parked at y Screen.height so that it can drop in from above the
    /// screen.
    /// </summary>
    public GameObject goBox = null;
    public UISprite sprtBoxAnimShade = null;
    public Animation animBox = null;
    /// <summary>
    /// These are played when the box opens and stopped after fBoxEffectTime by the matching
    /// Step3To4 coroutine.
    /// </summary>
    public ParticleSystem[] boxEffects = null;
    public Animation[] boxAnimEffects = null;
    /// <summary>
    /// The click target for opening the box, and the world position every card starts from when it
    /// flies out of the box.
    /// </summary>
    public GameObject boxArea = null;
    /// <summary>
    /// Clones of commonRewardTemplate go into gridCommonRewardList, and clones of
    /// baseRewardTemplate go into gridBaseRewardInfoList. Start deactivates both templates.
    /// </summary>
    public UIGrid gridCommonRewardList;
    public BlueRewardItemControl commonRewardTemplate;
    public UIGrid gridBaseRewardInfoList;
    public GameObject goRewardFxTemplate;
    public GameObject goRewardFxRoot;
    /// <summary>
    /// ReadyAnim hides this grid's parent and CheckAfterFinishOperate shows it, each by toggling
    /// that parent.
    /// </summary>
    public UIGrid gridDeadcardList;
    public BaseRewardInfoTemplate baseRewardTemplate;
    
    
    /// <summary>
    /// When false, every chain skips the chest and goes straight to its earnings step.
    /// </summary>
    public bool withBoxAnim = true;

    private bool isBattleWin = false;
    private int levelID = 0;
    /// <summary>
    /// On the mission chain this is the number of stars flown in, and it also chooses between the
    /// box, a skip and the mission-failed slide. The value -1 is set by SetLevelReward in common
    /// mode.
    /// </summary>
    private int newCompletedMisson = 0;
    /// <summary>
    /// Card database ids. SetCard treats 0 and -1 as "no card" and returns null for them.
    /// </summary>
    private int rewardCard1 = -1;
    private int rewardCard2 = -1;
    private int rewardCard3 = -1;
    private int rewardCard4 = -1;
    /// <summary>
    /// These drive the counting labels. A value of 0 still counts up, but stays at "0".
    /// </summary>
    private int rewardGoldNum = 0;
    private int rewardExtraGoldNum = 0;
    private int rewardExpNum = 0;
    private int rewardExtraExpNum = 0;
    private int rewardExploitNum = 0;
    private int rewardExtraExploitNum = 0;
    private int vipRewwardExtraExploitNum = 0;
    /// <summary>
    /// Set only by SetDreamlandReward. Its entries are cast to int and passed to
    /// AddCardWithoutClear.
    /// </summary>
    private uint[] deadCards;

    /// <summary>
    /// Once set, it stops CommonRewardAnimStep5 from adding the dead cards a second time.
    /// SetDreamlandReward clears it only when the grid has no children.
    /// </summary>
    private bool isDeadCardsInited = false;
    /// <summary>
    /// The entries CommonRewardAnimStep5 turns into base rows and item cells. A setter either
    /// replaces this with a new list or stores a reference to the caller's list.
    /// </summary>
    private List<DBRewardRuleItemData> rewardDataList = new List<DBRewardRuleItemData>();
    /// <summary>
    /// When true, the mission, card and exploit chains show their earnings through
    /// CommonRewardAnimStep5 instead of the counting labels. The gem chain does not check this
    /// flag.
    /// </summary>
    public bool commonRewardMode = true;
    /// <summary>
    /// These three lists own the objects spawned for one showing. ReadyAnim destroys those objects
    /// and clears the lists.
    /// </summary>
    private List<BlueRewardItemControl> commonRewardCtrls = new List<BlueRewardItemControl>();
    private List<GameObject> goRewardFXList = new List<GameObject>();
    private List<BaseRewardInfoTemplate> baseRewardCtrls = new List<BaseRewardInfoTemplate>();

    private int commonRewardAnimCounter;
    
    public UIAtlas normalAtlas;
    public UIAtlas grayResultBoardAtlas;
    /// <summary>
    /// The result sprite names, chosen by the battle outcome and reward type in each step 2.
    /// </summary>
    public string battleWinSprtName = "shengli";
    public string battleLoseSprtName = "shibai";
    public string battleMonsterLoseSprtName = "zhandoujiesuan";
    public string missionCompleteSprtName = "dacheng";
    /// <summary>
    /// Start copies resultBoardWinPos into resultBoardLosePos.
    /// </summary>
    public Vector3 resultBoardWinPos;
    public Vector3 resultBoardLosePos;

    /// <summary>
    /// Set by GoldExpAndCardAnimStep5 for the star now in flight and read by its EndCheck. It must
    /// not change between the two.
    /// </summary>
    private UISprite sprtTargetStar = null;
    private int starCounter = 0;
    /// <summary>
    /// Each control is null when its id was 0 or -1. Some checks use null comparison and others use
    /// Unity's bool conversion, which also treats a destroyed control as absent.
    /// </summary>
    private CardTemplateControl cardControlL;
    private CardTemplateControl cardControlR;
    private CardTemplateControl cardControl3;
    private CardTemplateControl cardControl4;
    /// <summary>
    /// True only from the moment the box lands until the first open, whether that open comes from a
    /// tap or from AutoOpenBox.
    /// </summary>
    private bool isBoxCanClick;
    /// <summary>
    /// Each flag decides whether a click on a battle-failed guide button acts. The collider stays
    /// enabled either way.
    /// </summary>
    private bool isExploreBtnEnabled;
    private bool isExamBtnEnabled;
    private bool isEquipBtnEnabled;
    private bool isIllusionBtnEnabled;

    //定时器
    private float fBoxEffectTime = 0.5f;                                //开宝箱特效的播放时间
    /// <summary>
    /// Each card takes fBoxCardFloatUpTime to reach the centre, waits fBoxCardStayCenterTime, then
    /// fades out over fBoxCardFadeOutTime: 0.25 + 0.5 + 0.1 = 0.85 s per card, after the 0.5 s
    /// fBoxEffectTime that starts the sequence.
    /// </summary>
    private float fBoxCardFloatUpTime = 0.25f;                          //碎片/卡牌飞出宝箱时间
    private float fBoxCardShowTime = 0.1f;                              //碎片/卡牌显示时间
    private float fBoxCardStayCenterTime = 0.5f;                        //碎片/卡牌停留在屏幕中央的时间
    private float fBoxCardFadeOutTime = 0.1f;                           //碎片/卡牌消失时间
    private float fExpAndGoldNumPulseTime = 0.5f;                       //金币/经验数值跳跃时间
    
    /// <summary>
    /// Called by Unity before the first frame. All three stretch targets and all three templates
    /// must be assigned in the inspector.
    /// </summary>
    private void Start()
    {
        AddStretch(sprtShade.gameObject);
        AddStretch(sprtBoxAnimShade.gameObject);
        AddStretch(goButtonOperShield);

        // The loss position is forced to equal the win position, so the board always lands in the
        // same place.
        resultBoardLosePos = resultBoardWinPos;
        // The templates are hidden so they do not show themselves. Their clones are activated one
        // by one in CommonRewardAnimStep5.
        commonRewardTemplate.gameObject.SetActive(false);
        goRewardFxTemplate.SetActive(false);
        baseRewardTemplate.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reuses an existing UIStretch if there is one, so calling this twice does not add a second
    /// component.
    /// </summary>
    private void AddStretch(GameObject go)
    {
        UIStretch stretch = go.GetComponent<UIStretch>();
        if (null == stretch)
        {
            stretch = go.AddComponent<UIStretch>();
        }
        // The stretch uses the UI camera, so the size follows that camera's view rather than the
        // main camera's.
        stretch.uiCamera = GameApp.GetUIManager().GetUICamera();
        stretch.style = UIStretch.Style.Both;
        // Sizes the stretch relative to a 960x640 reference plus a 0.1 margin. For example, a
        // local scale of 960 x 640 gives a relative size of 1.1 x 1.1, slightly overscanning the
        // screen.
        stretch.initialSize = new Vector2(go.transform.localScale.x / 960.0f + 0.1f, go.transform.localScale.y / 640.0f + 0.1f);
        stretch.relativeSize = new Vector2(go.transform.localScale.x / 960.0f + 0.1f, go.transform.localScale.y / 640.0f + 0.1f);
    }


    //数据接口
    public void SetNoneReward(bool battleWin)
    {
        // The card control fields are left as they were. The none chain never touches the cards.
        currentRewardType = RewardType.eRT_NONE;
        isBattleWin = battleWin;

        // Both helpers run so that card slots, rows and extra rows return to the wide two-row
        // layout after any earlier setter.
        SetCardTogether(false);
        SetExploitLayout(false);

        NGUITools.SetActive(goExpInfo, false);
        NGUITools.SetActive(goGoldInfo, false);
    }

    /// <summary>
    /// Shows gold, exp and a single card in the right slot. SetCardTogether(false) places that slot
    /// at x +210.
    /// </summary>
    public void SetLevelReward(bool battleWin, int completedMission, int gold, int exp, int cardDbid, int levelid)
    {
        currentRewardType = RewardType.eRT_GOLD_EXP_AND_CARD;

        levelID = levelid;
        isBattleWin = battleWin;
        newCompletedMisson = completedMission;
        rewardGoldNum = gold;
        rewardExpNum = exp;
        rewardCard2 = cardDbid;

        SetCardTogether(false);
        SetExploitLayout(false);

        // SetCard first empties the slot, so a card left from the previous showing is destroyed
        // even when cardDbid is 0 or -1.
        cardControlR = SetCard(rewardCard2, cardSlotR);

        NGUITools.SetActive(goExpInfo, true);
        NGUITools.SetActive(goGoldInfo, true);


        if (commonRewardMode)
        {
            rewardDataList = new List<DBRewardRuleItemData>();
            // Gold and exp entries carry one parameter, the amount. Card entries carry the id
            // followed by two 1s.
            DBRewardRuleItemData data = new DBRewardRuleItemData();
            data.type = (byte)global::RewardType.AT_GOLD;
            data.paramList.Add(gold);

            rewardDataList.Add(data);

            data = new DBRewardRuleItemData();
            data.type = (byte)global::RewardType.AT_EXP;
            data.paramList.Add(exp);
            rewardDataList.Add(data);
            if (cardControlR != null)
            {
                data = new DBRewardRuleItemData();
                data.type = (byte)global::RewardType.AT_CARD;
                data.paramList.Add(cardDbid);
                data.paramList.Add(1);
                data.paramList.Add(1);
                rewardDataList.Add(data);
            }

            // A zero mission count becomes -1 here. ExtraBoxAnimStep1 treats -1 as "skip the box"
            // and 0 as "play the mission-failed slide".
            if (newCompletedMisson == 0)
            {
                // This conversion sits inside the commonRewardMode block. With labels, a zero
                // count stays 0, so a won battle plays the mission-failed slide.
                newCompletedMisson = -1;
            }

            // After this line, the list shown in common mode is the one held by
            // BattleResultData.Instance().PveAwardList, stored by reference.
            rewardDataList = BattleResultData.Instance().PveAwardList;
        }
    }

    /// <summary>
    /// Shows two cards side by side with no gold or exp rows. SetCardTogether(true) places the
    /// slots at x -100 and +100.
    /// </summary>
    public void SetCardReward(bool battleWin, int card1Dbid, int card2Dbid)
    {
        currentRewardType = RewardType.eRT_CARD_AND_CARD;

        isBattleWin = battleWin;
        rewardCard1 = card1Dbid;
        rewardCard2 = card2Dbid;

        SetCardTogether(true);
        SetExploitLayout(false);

        cardControlL = SetCard(rewardCard1, cardSlotL);
        cardControlR = SetCard(rewardCard2, cardSlotR);

        NGUITools.SetActive(goExpInfo, false);
        NGUITools.SetActive(goGoldInfo, false);
    }

    public void SetExploitReward(bool battleWin,
        int gold,
        int exp,
        int exploit,
        int extraGold,
        int extraExp,
        int extraExploit,
        int vipExploit,
        int card1Dbid,
        bool card1IsChip,
        int card2Dbid,
        bool card2IsChip)
    {
        // This is the setter behind four reward types. SetPieceReward, SetGemReward and
        // SetGuildBossReward call it and then overwrite the type, icons or list entries, so any
        // change here reaches all four.
        currentRewardType = RewardType.eRT_EXPLOIT;

        isBattleWin = battleWin;
        rewardGoldNum = gold;
        rewardExpNum = exp;
        rewardExploitNum = exploit;
        rewardExtraGoldNum = extraGold;
        rewardExtraExpNum = extraExp;
        rewardExtraExploitNum = extraExploit;
        vipRewwardExtraExploitNum = vipExploit;
        rewardCard1 = card1Dbid;
        rewardCard2 = card2Dbid;

        SetCardTogether(true);
        // This must run after SetCardTogether. With true, it moves cardSlotL and cardSlotR to x
        // 176 and 268, overriding the ±100 placement set just before.
        SetExploitLayout(true);

        // Extra rows appear only on a win and only when at least one extra amount is non-zero.
        bool showExtra = battleWin;
        if (extraExp == 0 && extraGold == 0 && extraExploit == 0)
        {
            showExtra = false;
        }
        // This runs after SetExploitLayout(true), which switched all extra rows on, so it is what
        // finally decides their visibility.
        goExtraGoldRewardInfo.SetActive(showExtra);
        goExtraExpRewardInfo.SetActive(showExtra);
        goExtraExploitRewardInfo.SetActive(showExtra);
        // A VIP row pushes the lower divider down to -218. On a loss the extra rows are hidden, so
        // the VIP row moves up by 30 to close the gap.
        if (vipExploit > 0)
        {
            // The row's own y depends on the outcome, while the divider at -218 is the same for a
            // win and a loss.
            goVipExtraExploitRewardInfo.SetActive(true);
            sprtEarnBoardDownLine.transform.localPosition = new Vector3(0, -218, 0);
            if (battleWin)
            {
                goVipExtraExploitRewardInfo.transform.localPosition = new Vector3(0, -28, 0);
            }
            else
            {
                goVipExtraExploitRewardInfo.transform.localPosition = new Vector3(0, 2, 0);
            }
            
        }
        else
        {
            goVipExtraExploitRewardInfo.SetActive(false);
        }

        // SetExploitLayout activated this row. With exploit and extraExploit both 0 it is hidden
        // again, even when a VIP amount is shown.
        goExploitInfo.SetActive((exploit > 0) || (extraExploit > 0));

        // The chip flag decides whether the chip mask is cloned over the card.
        cardControlL = SetCard(rewardCard1, cardSlotL, card1IsChip);
        cardControlR = SetCard(rewardCard2, cardSlotR, card2IsChip);

        if (commonRewardMode)
        {
            rewardDataList = new List<DBRewardRuleItemData>();
            // Gold and exp entries hold base plus extra. For example, 100 gold + 20 extra gives a
            // single entry of 120.
            DBRewardRuleItemData data = new DBRewardRuleItemData();
            data.type = (byte)global::RewardType.AT_GOLD;
            data.paramList.Add(gold + extraGold);
            rewardDataList.Add(data);

            data = new DBRewardRuleItemData();
            data.type = (byte)global::RewardType.AT_EXP;
            data.paramList.Add(exp + extraExp);
            rewardDataList.Add(data);

            data = new DBRewardRuleItemData();
            data.type = (byte)global::RewardType.AT_Feat;
            // The list carries one combined exploit figure. For example, 10 base + 5 extra + 3 VIP
            // gives 18.
            data.paramList.Add(exploit + extraExploit + vipExploit);
            rewardDataList.Add(data);

            // A card entry is added only when SetCard produced a control, so the ids 0 and -1 add
            // nothing.
            if (cardControlL)
            {
                data = new DBRewardRuleItemData();
                // Chips carry two parameters (id and 1) and cards three (id, 1, 1), which is why
                // the third one is added only for cards.
                data.type = (byte)(card1IsChip ? global::RewardType.AT_EquipChip : global::RewardType.AT_CARD);
                data.paramList.Add(card1Dbid);
                data.paramList.Add(1);
                if (!card1IsChip)
                {
                    data.paramList.Add(1);
                }
                rewardDataList.Add(data);
            }
            
            if (cardControlR)
            {
                data = new DBRewardRuleItemData();
                data.type = (byte)(card2IsChip ? global::RewardType.AT_EquipChip : global::RewardType.AT_CARD);
                data.paramList.Add(card2Dbid);
                data.paramList.Add(1);
                if (!card2IsChip)
                {
                    data.paramList.Add(1);
                }
                rewardDataList.Add(data);
            }
        }
    }

    /// <summary>
    /// The piece count appears in the exploit row under the "canjuan" icon, and the exp row is
    /// hidden when exp is 0.
    /// </summary>
    public void SetPieceReward(
        bool battleWin,
        int gold,
        int exp,
        int pieceNum,
        int card1Dbid,
        bool card1IsChip,
        int card2Dbid,
        bool card2IsChip)
    {
        // Piece rewards reuse the exploit layout, with the piece count in the exploit slot and no
        // extras. The fields changed afterwards override what SetExploitReward set.
        SetExploitReward(
            battleWin,
            gold,
            exp,
            pieceNum,
            0,
            0,
            0,
            0,
            card1Dbid,
            card1IsChip,
            card2Dbid,
            card2IsChip);

        // This overrides the visibility SetExploitLayout gave the exp row. The gold row keeps it.
        goExpInfo.SetActive(exp > 0);

        // Set after the nested call, because SetExploitReward sets eRT_EXPLOIT.
        currentRewardType = RewardType.eRT_PIECE;

        // The spriteName is changed after SetExploitLayout, so the piece icon keeps the compact
        // layout's scale and position.
        sprtExploitIcon.spriteName = "canjuan";

        if (commonRewardMode)
        {
            // Relies on SetExploitReward having just added an AT_Feat entry, which it does only
            // when commonRewardMode is on. This call retypes that entry for pieces.
            var exploitData = rewardDataList.Find(item => item.type == (byte)global::RewardType.AT_Feat);
            // Find returns the first AT_Feat entry. SetExploitReward adds exactly one such entry
            // in common mode, so the lookup succeeds.
            exploitData.type = (byte)global::RewardType.AT_CanJuan;
        }
    }

	/// <summary>
	/// Spreads up to four cards and chips over four slots. Gold, exp and exploit come from
	/// baseRewards by position, and the card row is repositioned by count.
	/// </summary>
	public void SetGemReward(
        bool battleWin,
        BattleResultData.RewardItem[] baseRewards,
        int[] cardList,
        int[] chipList)
    {
        // A null list counts as zero entries, so both lists may be null.
        int cardCount = (cardList == null) ? 0 : cardList.Length;
        int chipCount = (chipList == null) ? 0 : chipList.Length;

        int allCount = cardCount + chipCount;

        // There are only four card slots. The number of cards plus chips must not exceed four, or
        // the index runs past the array. Unused slots stay 0, which SetCard treats as "no card".
        int[] unzipRewards = new int[4] { 0, 0, 0, 0, };

        bool[] unzipIsChip = new bool[4] { false, false, false, false };

        // When both lists are empty, all four slots stay 0 and every card control becomes null.
        if (allCount > 0)
        {
            int i = 0;

            // Cards fill the slots first, then chips. With 1 card and 2 chips the slots are card,
            // chip, chip, 0.
            if (cardList != null)
            {
                for (int j = 0; j < cardList.Length; j++)
                {
                    unzipRewards[i] = cardList[j];
                    unzipIsChip[i] = false;
                    ++i;
                }
            }

            if (chipList != null)
            {
                for (int j = 0; j < chipList.Length; j++)
                {
                    unzipRewards[i] = chipList[j];
                    unzipIsChip[i] = true;
                    ++i;
                }
            }
        }

		// These stay 0 unless baseRewards has enough entries. A 0 amount hides its row further
		// down.
		int gold = 0;
        int exp = 0;
        int exploit = 0;

        // baseRewards is read by position: index 0 goes to gold, 1 to exp, 2 to exploit. A shorter
        // array leaves the rest at 0, which hides those rows below.
        if (baseRewards != null)
        {
            if (baseRewards.Length > 0)
            {
                gold = baseRewards[0].num;
            }

            if (baseRewards.Length > 1)
            {
                exp = baseRewards[1].num;
            }

            if (baseRewards.Length > 2)
            {
                exploit = baseRewards[2].num;
            }
        }

        // Only the first two unpacked slots go through SetExploitReward. The other two are set up
        // directly below.
        SetExploitReward(
            battleWin,
            gold,
            exp,
            exploit,
            0,
            0,
            0,
            0,
            unzipRewards[0],
            unzipIsChip[0],
            unzipRewards[1],
            unzipIsChip[1]);		

        // Stored alongside cardControl3 and cardControl4, which the gem box and card steps read.
        rewardCard3 = unzipRewards[2];
        rewardCard4 = unzipRewards[3];

        // For an id of 0, SetCard clears the slot and returns null. With two rewards, for example,
        // both extra controls become null and their steps are skipped.
        cardControl3 = SetCard(rewardCard3, cardSlotExtra1, unzipIsChip[2]);
        cardControl4 = SetCard(rewardCard4, cardSlotExtra2, unzipIsChip[3]);

        // These replace the row visibility SetExploitReward gave. The VIP row is already hidden,
        // because vipExploit is passed as 0.
        goGoldInfo.SetActive(gold > 0);
        goExpInfo.SetActive(exp > 0);
        goExploitInfo.SetActive(exploit > 0);

        // Set after the nested call so the gem chain is chosen, not the exploit chain.
        currentRewardType = RewardType.eRT_PIECE_AND_GEM;

        // Icons are only looked up for rows that are shown. This keeps the baseRewards index
        // access inside the bounds checked above.
        if (gold > 0)
        {
            // The icon comes from the type of the entry, not its position. For example, an
            // exp-type entry at index 0 shows the EXP icon in the gold row.
            sprtGoldIcon.spriteName = GetIconNameByReward(baseRewards[0].type);
        }

        if (exp > 0)
        {
            sprtExpIcon.spriteName = GetIconNameByReward(baseRewards[1].type);
        }

        if (exploit > 0)
        {
            sprtExploitIcon.spriteName = GetIconNameByReward(baseRewards[2].type);
        }       

        // Card slots are laid out 92 units apart. Each slot is one step further forward in z so
        // later cards draw over earlier ones. The start x and the info-group x shift left as more
        // cards are shown, to keep the group balanced.
        if (allCount == 4)
        {
			// With four cards the slots sit at x -35, 57, 149 and 241, stepping back in z as they
			// go: 0, -1, -2, -3.
			goEarnInfoGroup.transform.localPosition = new Vector3(-56.0f, 0, 0);
			cardSlotL.transform.localPosition = new Vector3(-35.0f, -128.0f, 0);
			cardSlotR.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f, -128.0f, -1.0f);
			cardSlotExtra1.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f * 2.0f, -128.0f, -2.0f);
			cardSlotExtra2.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f * 3.0f, -128.0f, -3.0f);
        }
        else if (allCount == 3)
        {
			// With three, the slots sit at x 28, 120 and 212. The fourth slot is moved to 304 but
			// stays empty.
			goEarnInfoGroup.transform.localPosition = new Vector3(-5.0f, 0, 0);
			cardSlotL.transform.localPosition = new Vector3(28.0f, -128.0f, 0);
			cardSlotR.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f, -128.0f, -1.0f);
			cardSlotExtra1.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f * 2.0f, -128.0f, -2.0f);
			cardSlotExtra2.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f * 3.0f, -128.0f, -3.0f);
        }
        else if (allCount == 2)
        {
			// With two, the filled slots sit at x 76 and 168.
			goEarnInfoGroup.transform.localPosition = new Vector3(60.0f, 0, 0);
			cardSlotL.transform.localPosition = new Vector3(76.0f, -128.0f, 0);
			cardSlotR.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f, -128.0f, -1.0f);
			cardSlotExtra1.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f * 2.0f, -128.0f, -2.0f);
			cardSlotExtra2.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f * 3.0f, -128.0f, -3.0f);
        }
        else 
        {
			// With one card or none, the first slot sits at x 176, the same place
			// SetExploitLayout(true) uses.
			goEarnInfoGroup.transform.localPosition = new Vector3(128.0f, 0, 0);
			cardSlotL.transform.localPosition = new Vector3(176.0f, -128.0f, 0);
			cardSlotR.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f, -128.0f, -1.0f);
			cardSlotExtra1.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f * 2.0f, -128.0f, -2.0f);
			cardSlotExtra2.transform.localPosition = new Vector3(cardSlotL.transform.localPosition.x + 92.0f * 3.0f, -128.0f, -3.0f);
        }

	}

    /// <summary>
    /// No cards are shown, because both ids are passed as 0.
    /// </summary>
    public void SetGuildBossReward(bool battleWin, GSAckATKGuildBossMsg battleResult)
    {
        // Guild coin and contribution travel through the exp and exploit slots. The icons and list
        // types are swapped afterwards.
        SetExploitReward(battleWin, (int)battleResult.m_Gold, (int)battleResult.m_GuildCoin, (int)battleResult.m_GuildContribution,
            0, 0, 0, 0, 0, false, 0, false);

        // Set after the nested call so the exploit chain and the right-side info-group offset in
        // ReadyAnim apply.
        currentRewardType = RewardType.eRT_GUILD_BOSS;

        // The exp and exploit rows are reused for guild coin and contribution, so only their icons
        // change.
        sprtExpIcon.spriteName = "GongHuiBi";
        sprtExploitIcon.spriteName = "GongHuiGongXian";

        if (commonRewardMode)
        {
            // Both entries exist because SetExploitReward always adds AT_EXP and AT_Feat in
            // common mode. Here they are retyped to guild coin and guild contribution.
            var exploitData = rewardDataList.Find(item => item.type == (byte)global::RewardType.AT_EXP);
            // The variable is reused for both lookups. Each retype changes the entry inside
            // rewardDataList itself.
            exploitData.type = (byte)global::RewardType.AT_GuildCurrency;
            exploitData = rewardDataList.Find(item => item.type == (byte)global::RewardType.AT_Feat);
            exploitData.type = (byte)global::RewardType.AT_GuildDKP;
        }
    }

    /// <summary>
    /// Stores only the outcome and the list. The card controls from an earlier setter remain, and
    /// the common chain always ends in CommonRewardAnimStep5, whatever commonRewardMode is.
    /// </summary>
    public void SetCommonReward(bool battleWin, List<DBRewardRuleItemData> rewards)
    {
        currentRewardType = RewardType.eRT_COMMON_REWARD;

        isBattleWin = battleWin;

        // Kept by reference, so anything the caller changes before CommonRewardAnimStep5 runs
        // shows up on screen.
        rewardDataList = rewards;
    }

    /// <summary>
    /// Builds on SetCommonReward, then switches the type so StartAnim runs the exploit chain and
    /// CommonRewardAnimStep5 adds the dead cards.
    /// </summary>
    public void SetDreamlandReward(bool battleWin, List<DBRewardRuleItemData> rewards, uint[] thisBattleDeadCards)
    {
        SetCommonReward(battleWin, rewards);
        currentRewardType = RewardType.eRT_Dreamland;

        // Kept by reference and read later by CommonRewardAnimStep5.
        deadCards = thisBattleDeadCards;
        // Dead cards are rebuilt only when the grid is empty. Otherwise the flag left from the
        // previous build stops a second copy being added.
        if (gridDeadcardList.transform.childCount == 0)
        {
            isDeadCardsInited = false;
        }
        // A log call only; it has no effect on the flow.
        Debuger.Log("SetDreamland called!");
    }

    /// <summary>
    /// Maps four reward types to sprite names and returns string.Empty for any type not listed.
    /// </summary>
    private string GetIconNameByReward(global::RewardType type)
    {
        string resultString = string.Empty;

        switch (type)
        {
            case global::RewardType.AT_GOLD:
                resultString = "JinBi";
                break;
            case global::RewardType.AT_EXP:
                resultString = "EXP";
                break;
            case global::RewardType.AT_EquipChip:
                resultString = "fabaosuipian";
                break;
			case global::RewardType.AT_CanJuan:
				resultString = "canjuan";
				break;
            default:
                break;
        }

        return resultString;
    }

    //界面设置
    private void SetCardTogether(bool isTogether)
    {
        // Only the x values are replaced, so any y or z set by an earlier layout is kept.
        Vector3 targetPosL = cardSlotL.transform.localPosition;
        Vector3 targetPosR = cardSlotR.transform.localPosition;

        // Cards sit at ±210 when shown alone and ±100 when shown as a pair. Only x changes; y and
        // z are kept.
        float x = 210.0f;

        if (isTogether)
        {
            x = 100;
        }

        // For example, a pair gives L at -100 and R at +100, and a single card gives L at -210 and
        // R at +210.
        targetPosL.x = -x;
        targetPosR.x = x;

        cardSlotL.transform.localPosition = targetPosL;
        cardSlotR.transform.localPosition = targetPosR;
    }

    /// <summary>
    /// Switches between two fixed layouts: a compact one with three rows (true) and a larger one
    /// with two visible rows (false). Every setter calls it, so it resets row positions and
    /// extra-row visibility for each showing.
    /// </summary>
    private void SetExploitLayout(bool state)
    {
        // The exploit row follows the layout here. SetExploitReward can hide it again afterwards.
        goExploitInfo.SetActive(state);

        if (state)
        {
            sprtEarnBoardUpLine.transform.localPosition = new Vector3(0, -16, 0);
            sprtEarnBoardDownLine.transform.localPosition = new Vector3(0, -206, 0);
            lblEarnBoardTitle.transform.localPosition = new Vector3(0, -42, -1);

            // In the compact layout the rows are 44 apart (-82, -126, -170). In the other they are
            // 68 apart (-114, -182, -250).
            goGoldInfo.transform.localPosition = new Vector3(-240, -82, 0);
            goExpInfo.transform.localPosition = new Vector3(-240, -126, 0);
            goExploitInfo.transform.localPosition = new Vector3(-240, -170, 0);

            sprtGoldIcon.transform.localScale = new Vector3(40, 40, 1);
            sprtExpIcon.transform.localScale = new Vector3(40, 40, 1);
            sprtExploitIcon.transform.localScale = new Vector3(40, 40, 1);
            sprtGoldIcon.transform.localPosition = new Vector3(-25, 0, 0);
            sprtExpIcon.transform.localPosition = new Vector3(-25, 0, 0);
            sprtExploitIcon.transform.localPosition = new Vector3(-25, 0, 0);

            lblGoldMul.transform.localScale = new Vector3(20, 20, 1);
            lblExpMul.transform.localScale = new Vector3(20, 20, 1);
            lblExploitMul.transform.localScale = new Vector3(20, 20, 1);
            lblGoldMul.transform.localPosition = new Vector3(30, 0, 0);
            lblExpMul.transform.localPosition = new Vector3(30, 0, 0);
            lblExploitMul.transform.localPosition = new Vector3(30, 0, 0);

            lblGoldNum.transform.localScale = new Vector3(32, 32, 1);
            lblExpNum.transform.localScale = new Vector3(32, 32, 1);
            lblExploitNum.transform.localScale = new Vector3(32, 32, 1);
            lblGoldNum.transform.localPosition = new Vector3(110, 0, -1);
            lblExpNum.transform.localPosition = new Vector3(110, 0, -1);
            lblExploitNum.transform.localPosition = new Vector3(110, 0, -1);

            // All extra rows are switched on here. SetExploitReward, which runs after this, hides
            // the ones that are not needed.
            goExtraGoldRewardInfo.SetActive(true);
            goExtraExpRewardInfo.SetActive(true);
            goExtraExploitRewardInfo.SetActive(true);
            goVipExtraExploitRewardInfo.SetActive(true);

            // The card slots are placed 92 apart, the same spacing SetGemReward uses.
            cardSlotL.transform.localPosition = new Vector3(176.0f, -128.0f, 0);
            cardSlotR.transform.localPosition = new Vector3(268.0f, -128.0f, -1.0f);
        }
        else
        {
            // In the larger layout the exploit row is also placed, at -250, although
            // SetExploitLayout(false) hides it.
            sprtEarnBoardUpLine.transform.localPosition = new Vector3(0, -24, 0);
            sprtEarnBoardDownLine.transform.localPosition = new Vector3(0, -226, 0);
            lblEarnBoardTitle.transform.localPosition = new Vector3(0, -60, -1);

            goGoldInfo.transform.localPosition = new Vector3(-60, -114, 0);
            goExpInfo.transform.localPosition = new Vector3(-60, -182, 0);
            goExploitInfo.transform.localPosition = new Vector3(-60, -250, 0);

            // The icons grow from 40 to 50 and are recentred at zero. In the compact layout they
            // sit at x -25.
            sprtGoldIcon.transform.localScale = new Vector3(50, 50, 1);
            sprtExpIcon.transform.localScale = new Vector3(50, 50, 1);
            sprtExploitIcon.transform.localScale = new Vector3(50, 50, 1);
            sprtGoldIcon.transform.localPosition = Vector3.zero;
            sprtExpIcon.transform.localPosition = Vector3.zero;
            sprtExploitIcon.transform.localPosition = Vector3.zero;

            lblGoldMul.transform.localScale = new Vector3(26, 26, 1);
            lblExpMul.transform.localScale = new Vector3(26, 26, 1);
            lblExploitMul.transform.localScale = new Vector3(26, 26, 1);
            lblGoldMul.transform.localPosition = new Vector3(55, 0, 0);
            lblExpMul.transform.localPosition = new Vector3(55, 0, 0);
            lblExploitMul.transform.localPosition = new Vector3(55, 0, 0);

            lblGoldNum.transform.localScale = new Vector3(36, 36, 1);
            lblExpNum.transform.localScale = new Vector3(36, 36, 1);
            lblExploitNum.transform.localScale = new Vector3(36, 36, 1);
            lblGoldNum.transform.localPosition = new Vector3(156, 0, -1);
            lblExpNum.transform.localPosition = new Vector3(156, 0, -1);
            lblExploitNum.transform.localPosition = new Vector3(156, 0, -1);

            goExtraGoldRewardInfo.SetActive(false);
            goExtraExpRewardInfo.SetActive(false);
            goExtraExploitRewardInfo.SetActive(false);
            goVipExtraExploitRewardInfo.SetActive(false);
        }
    }

    // In order to display popwnd after some other wnd such as "Goldandgem" happened  
    public bool CheckAfterFinishOperate()
    {
        // Returns true only the first time after a Dreamland result. It swaps the earnings board
        // for the dead-card list; later calls return false.
        if (currentRewardType == RewardType.eRT_Dreamland && !gridDeadcardList.transform.parent.gameObject.activeSelf)
        {
            // Earn card general settings
            gridDeadcardList.transform.parent.gameObject.SetActive(true);
            // The earnings board is hidden so the dead-card grid replaces it instead of
            // overlapping it.
            NGUITools.SetActive(goCommonEarnBoard, false);

            // The grid was inactive until the line above, and the cards were added in
            // CommonRewardAnimStep5. Reposition lays them out now.
            gridDeadcardList.Reposition();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Resets every animated element to its starting state and destroys the objects spawned last
    /// time. It must run after a setter, because it reads currentRewardType and isBattleWin, and
    /// before StartAnim.
    /// </summary>
    public void ReadyAnim()
    {
        // Hidden at the start so the button cannot show during the animation.
        _HideShareBtnEvent();

        sprtShade.alpha = 0.0f;
        // y 640 parks the board off the top of the 640-high reference that AddStretch uses. Each
        // step 2 slides it down from there.
        goResultBoard.gameObject.transform.localPosition = new Vector3(0.0f, 640.0f, 0.0f);
        NGUITools.SetActive(goResultBoard.gameObject, false);

        // All stars start transparent. Each EndCheck makes one slot star opaque.
        sprtLeftStar.alpha = 0.0f;
        sprtMiddleStar.alpha = 0.0f;
        sprtRightStar.alpha = 0.0f;
        sprtAnimStar.alpha = 0.0f;
        sprtMissionResult.alpha = 0.0f;

        // Both earnings boards are hidden. The chosen chain shows one of them later.
        NGUITools.SetActive(goEarnBoard, false);
        NGUITools.SetActive(goCommonEarnBoard, false);

        // Layouts whose card slots sit on the right shift the info group to 180. Gem and Dreamland
        // keep the offset set during data setup.
        if (currentRewardType == RewardType.eRT_EXPLOIT && !isBattleWin
            || currentRewardType == RewardType.eRT_PIECE
            || currentRewardType == RewardType.eRT_GUILD_BOSS)
        {
            goEarnInfoGroup.transform.localPosition = new Vector3(180, 0, 0);
        }
        else if (currentRewardType == RewardType.eRT_PIECE_AND_GEM || currentRewardType == RewardType.eRT_Dreamland)
        {
        }
        else
        {
            goEarnInfoGroup.transform.localPosition = Vector3.zero;
        }

        // Cards from an earlier showing may still be opaque, so every control that is set is faded
        // out here. The chains fade them back in.
        if (null != cardControlL)
        {
            cardControlL.Card.alpha = 0.0f;
        }

        if (null != cardControlR)
        {
            cardControlR.Card.alpha = 0.0f;
        }

        if (null != cardControl3)
        {
            cardControl3.Card.alpha = 0.0f;
        }

        if (null != cardControl4)
        {
            cardControl4.Card.alpha = 0.0f;
        }

        // Both tips are hidden. Each step 2 turns them back on to suit the outcome.
        battleTips.enabled = false;
        battleFailedTips.enabled = false;

        // The guide group is hidden here. On a loss, step 2 shows it again and rewires its
        // buttons.
        SetBattleFailedInfoState(false);

        // With the collider off, the shade cannot take taps until FinishAnim turns it back on.
        sprtShade.GetComponent<Collider>().enabled = false;

        NGUITools.SetActive(goReplayButton.gameObject, false);

        // The shield blocks input for the whole animation. FinishAnim removes it and re-enables
        // the shade collider.
        goButtonOperShield.SetActive(true);

        // The box shade starts clear. Each ExtraBoxAnimStep1-style step fades it to 1 before the
        // box drops.
        sprtBoxAnimShade.alpha = 0.0f;
        // Rewinds the open clip so the box starts closed on each showing.
        animBox.Stop();
        animBox.Rewind("BoxOpen");
        // Parks the box above the top of the screen so it can drop in from there.
        goBox.transform.localPosition = new Vector3(20, Screen.height, 0);
        // The box stays inactive until ExtraBoxAnimStep2 or its exploit or gem twin activates it.
        NGUITools.SetActive(goBox, false);

        // Every previously spawned reward item, effect and base row is destroyed. This lets the
        // same window be reused for the next battle without stacking entries.
        UIEventListener.Get(boxArea).onClick = OnBoxClicked;
        // The listener is installed on every showing, but taps do nothing until the box has
        // landed.
        isBoxCanClick = false;
        for (int i = 0; i < commonRewardCtrls.Count; i++)
        {
            // The Unity bool test skips entries whose objects were already destroyed elsewhere.
            if (commonRewardCtrls[i])
            {
                NGUITools.Destroy(commonRewardCtrls[i].gameObject);
                commonRewardCtrls[i] = null;
            }
        }

        // Cleared so the next CommonRewardAnimStep5 starts from an empty list.
        commonRewardCtrls.Clear();
        for (int i = 0; i < goRewardFXList.Count; i++)
        {
            if (goRewardFXList[i])
            {
                NGUITools.Destroy(goRewardFXList[i]);
                goRewardFXList[i] = null;
            }
        }

        goRewardFXList.Clear();

        for (int i = 0; i < baseRewardCtrls.Count; i++)
        {
            if (baseRewardCtrls[i])
            {
                NGUITools.Destroy(baseRewardCtrls[i].gameObject);
                baseRewardCtrls[i] = null;
            }
        }

        // After this, all three spawn lists are empty.
        baseRewardCtrls.Clear();

        // Earn card general settings
        gridDeadcardList.transform.parent.gameObject.SetActive(false);

    }

    /// <summary>
    /// Requires ReadyAnim to have run, because the chains start from the state it sets.
    /// </summary>
    public void StartAnim()
    {
        _HideShareBtnEvent();

        // Piece, guild boss and Dreamland all share the exploit chain, which looks at
        // currentRewardType again where it differs.
        switch (currentRewardType)
        {
            case RewardType.eRT_NONE:
                NoRewardAnimStep1();
                break;
            case RewardType.eRT_GOLD_EXP_AND_CARD:
                GoldExpAndCardAnimStep1();
                break;
            case RewardType.eRT_CARD_AND_CARD:
                CardRewardAnimStep1();
                break;
            case RewardType.eRT_EXPLOIT:
                ExploitRewardAnimStep1();
                break;
            case RewardType.eRT_PIECE:
                ExploitRewardAnimStep1();
                break;
            case RewardType.eRT_GUILD_BOSS:
                ExploitRewardAnimStep1();
                break;
            case RewardType.eRT_PIECE_AND_GEM:
                GemRewardAnimStep1();
                break;
            case RewardType.eRT_COMMON_REWARD:
                CommonRewardAnimStep1();
                break;
            case RewardType.eRT_Dreamland:
                ExploitRewardAnimStep1();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fades the shade from its current alpha (0 after ReadyAnim) to 1 over 0.5 s, ignoring time
    /// scale. Its onFinished delegate then starts step 2.
    /// </summary>
    private void NoRewardAnimStep1()
    {
        TweenAlpha ta = TweenAlpha.Begin(sprtShade.gameObject, 0.5f, 1.0f);
        ta.ignoreTimeScale = true;
        ta.onFinished += NoRewardAnimStep2;
    }

    private void NoRewardAnimStep2(UITweener tween)
    {
        // The board is made active here, after the shade, so it first appears during its slide.
        NGUITools.SetActive(goResultBoard.gameObject, true);

        battleTips.enabled = true;
        // The "dunpai" sprites are used for a win, and the "dunpai2" ones otherwise.
        SetResultBoard(isBattleWin);
        PlayResultAudio();

        Vector3 targetPos;

        if (isBattleWin)
        {
            targetPos = resultBoardWinPos;

            sprtResult.spriteName = battleWinSprtName;
            sprtResult.MakePixelPerfect();
            // The win sprite starts hidden, and step 3 reveals it while it shrinks. The lose
            // sprite is shown at once.
            sprtResult.alpha = 0.0f;
        }
        else
        {
            targetPos = resultBoardLosePos;

            // Only a loss shows the failed tips and wires the guide buttons.
            battleFailedTips.enabled = true;
            SetBattleFailedInfoState(true);

            sprtResult.spriteName = battleLoseSprtName;
            sprtResult.MakePixelPerfect();
            sprtResult.alpha = 1.0f;
        }
		// Whichever branch ran, the board moves to resultBoardLosePos, which Start set equal to
		// resultBoardWinPos.
		targetPos = resultBoardLosePos;
        // iTween calls the "oncomplete" method by name on this gameObject, so renaming a step
        // method silently ends the chain there.
        iTween.MoveTo(
            goResultBoard,
            iTween.Hash
            (
                "position",
                targetPos,
                "time",
                0.3f,
                "delay", 0,
                "islocal",
                true,
                "easetype",
                iTween.EaseType.easeOutBack,
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "NoRewardAnimStep3",
                "ignoretimescale",
                true
            )
        );
    }

    /// <summary>
    /// A win plays the scale-in. A loss finishes at once, without stars, box or earnings.
    /// </summary>
    private void NoRewardAnimStep3()
    {
        if (isBattleWin)
        {
            Vector3 targetScale = sprtResult.transform.localScale;

            // For example, a sprite with a natural x scale of 300 starts at 1200 and becomes
            // visible once it drops below 800.
            sprtResult.transform.localScale = targetScale * 4.0f;

            iTween.ScaleTo(
                sprtResult.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.2f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "NoRewardAnimStep3To4",
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "NoRewardAnimStep4",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            // The audio plays after FinishAnim, and both run in the same frame.
            FinishAnim();
            PlayResultShowAudio();
        }
    }

    private void NoRewardAnimStep3To4()
    {
        // The result sprite starts at four times its size. It stays invisible until it has shrunk
        // below 800 on x, so the oversized first frames are not shown.
        if (sprtResult.transform.localScale.x < 800.0f)
        {
            sprtResult.alpha = 1.0f;
        }
    }

    /// <summary>
    /// By this point the scale tween has ended and the sprite is at its natural size.
    /// </summary>
    private void NoRewardAnimStep4()
    {
        sprtResult.alpha = 1.0f;

        PlayResultShowAudio();

        // This punch passes no ignoretimescale, so it follows Time.timeScale, unlike the moves and
        // scales before it.
        iTween.PunchScale(
            goResultBoard,
            iTween.Hash(
                "x",
                0.8f,
                "y",
                0.8f,
                "time",
                0.5f,
                "delay",
                0.0f,
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "NoRewardAnimStep5"
            )
        );
    }

    /// <summary>
    /// The last step of the no-reward chain. It only finishes.
    /// </summary>
    private void NoRewardAnimStep5()
    {
        FinishAnim();
    }

    /// <summary>
    /// Mission chain: shade, board, sprite, stars, box, earnings, right card, FinishAnim.
    /// </summary>
    private void GoldExpAndCardAnimStep1()
    {
        TweenAlpha ta = TweenAlpha.Begin(sprtShade.gameObject, 0.5f, 1.0f);
        ta.ignoreTimeScale = true;
        ta.onFinished += GoldExpAndCardAnimStep2;
    }

    /// <summary>
    /// Mirrors NoRewardAnimStep2, except that the win sprite depends on the completed-mission
    /// count.
    /// </summary>
    private void GoldExpAndCardAnimStep2(UITweener tween)
    {
        NGUITools.SetActive(goResultBoard.gameObject, true);

        battleTips.enabled = true;
        SetResultBoard(isBattleWin);
        PlayResultAudio();

        Vector3 targetPos;

        if (isBattleWin)
        {
            targetPos = resultBoardWinPos;

            // Only a positive count shows the mission-complete sprite. A count of -1 or 0 shows
            // the plain win sprite.
            if (newCompletedMisson > 0)
            {
                sprtResult.spriteName = missionCompleteSprtName;
                sprtResult.MakePixelPerfect();
            }
            else
            {
                sprtResult.spriteName = battleWinSprtName;
                sprtResult.MakePixelPerfect();
            }
            // Hidden until GoldExpAndCardAnimStep3To4 sees it shrink below 800.
            sprtResult.alpha = 0.0f;
        }
        else
        {
            targetPos = resultBoardLosePos;

            battleFailedTips.enabled = true;
            SetBattleFailedInfoState(true);

            sprtResult.spriteName = battleLoseSprtName;
            sprtResult.MakePixelPerfect();
            sprtResult.alpha = 1.0f;
        }

        iTween.MoveTo(
            goResultBoard,
            iTween.Hash
            (
                "position",
                targetPos,
                "time",
                0.3f,
                "delay", 0,
                "islocal",
                true,
                "easetype",
                iTween.EaseType.easeOutBack,
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "GoldExpAndCardAnimStep3",
                "ignoretimescale",
                true
            )
        );

        // Resets the star counter before step 5 counts up through the completed missions.
        starCounter = 0;
    }

    /// <summary>
    /// A loss finishes here, so no stars, box or earnings are shown.
    /// </summary>
    private void GoldExpAndCardAnimStep3()
    {
        if (isBattleWin)
        {
            Vector3 targetScale = sprtResult.transform.localScale;

            sprtResult.transform.localScale = targetScale * 4.0f;

            iTween.ScaleTo(
                sprtResult.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.2f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "GoldExpAndCardAnimStep3To4",
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "GoldExpAndCardAnimStep4",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            // FinishAnim runs before the audio is queued, in the same frame.
            FinishAnim();
            PlayResultShowAudio();
        }
    }

    /// <summary>
    /// Runs on each frame of the scale tween. The same 800 threshold applies as in
    /// NoRewardAnimStep3To4.
    /// </summary>
    private void GoldExpAndCardAnimStep3To4()
    {
        if (sprtResult.transform.localScale.x < 800.0f)
        {
            sprtResult.alpha = 1.0f;
        }
    }

    /// <summary>
    /// After the punch, step 5 begins the stars.
    /// </summary>
    private void GoldExpAndCardAnimStep4()
    {
        sprtResult.alpha = 1.0f;

        PlayResultShowAudio();

        iTween.PunchScale(
            goResultBoard,
            iTween.Hash(
                "x",
                0.8f,
                "y",
                0.8f,
                "time",
                0.5f,
                "delay",
                0.0f,
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "GoldExpAndCardAnimStep5"
            )
        );
    }

    /// <summary>
    /// The first call comes with starCounter at 0, set in step 2.
    /// </summary>
    private void GoldExpAndCardAnimStep5()
    {
        // Runs once per completed mission. Step5EndCheck increments the counter and calls back
        // here until the counter reaches newCompletedMisson. Only three star slots exist.
        if (starCounter < newCompletedMisson)
        {
            // Cleared first, so a failed lookup below leaves no stale star for EndCheck.
            sprtTargetStar = null;
            Vector3 targetPos = Vector3.zero;

            // For example, the left star starts 200 left of and 200 above its slot, the middle
            // star 200 above, and the right star 200 right and 200 above.
            if (starCounter == 0)
            {
                sprtTargetStar = sprtLeftStar;
                targetPos = sprtTargetStar.transform.localPosition;

                targetPos.x -= 200.0f;
                targetPos.y += 200.0f;
            }
            else if (starCounter == 1)
            {
                sprtTargetStar = sprtMiddleStar;
                targetPos = sprtTargetStar.transform.localPosition;

                targetPos.y += 200.0f;
            }
            else if (starCounter == 2)
            {
                sprtTargetStar = sprtRightStar;
                targetPos = sprtTargetStar.transform.localPosition;

                targetPos.x += 200.0f;
                targetPos.y += 200.0f;
            }
            else
            {
                // A count above 3 reaches this branch on the fourth pass and returns. Neither the
                // box nor FinishAnim runs, so the input shield stays up.
                Debuger.LogError("Animation parameter error!!!check level complete state..");
                return;
            }

            // Each star starts 20 times its size and 200 units up and out from its slot, then
            // shrinks and slides onto the slot over 0.5 s.
            Vector3 startScale = sprtTargetStar.transform.localScale * 20.0f;

            // The flying star is placed at the offset start position and rotated to match its
            // slot.
            sprtAnimStar.transform.localPosition = targetPos;
            sprtAnimStar.transform.localScale = startScale;
            sprtAnimStar.transform.localRotation = sprtTargetStar.transform.localRotation;
            sprtAnimStar.alpha = 0.0f;

            // Scale and move both run for 0.5 s with the same easing. Only the scale tween carries
            // callbacks.
            iTween.ScaleTo(
                sprtAnimStar.gameObject,
                iTween.Hash
                (
                    "scale",
                    sprtTargetStar.transform.localScale,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "GoldExpAndCardAnimStep5To5",
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "GoldExpAndCardAnimStep5EndCheck",
                    "ignoretimescale",
                    true
                )
            );

            // The move has no callback. It ends at the same moment as the scale, because both take
            // 0.5 s.
            iTween.MoveTo(
                sprtAnimStar.gameObject,
                iTween.Hash(
                    "position",
                    sprtTargetStar.transform.localPosition,
                    "islocal",
                    true,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeInCirc
                )
            );
        }
        else
        {
            // Reached once all stars are placed, or at once when the count is 0 or -1.
            ExtraBoxAnimStep1();
        }
    }

    /// <summary>
    /// Shows the flying star once its x scale drops below 800. With a slot scale of 60, for
    /// example, it starts at 1200 and appears a little after halfway.
    /// </summary>
    private void GoldExpAndCardAnimStep5To5()
    {
        if (sprtAnimStar.transform.localScale.x < 800.0f)
        {
            sprtAnimStar.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Places one star and loops. With a count of 2, for example, step 5 runs for stars 0 and 1 and
    /// then calls ExtraBoxAnimStep1.
    /// </summary>
    private void GoldExpAndCardAnimStep5EndCheck()
    {
        // The flying copy is swapped for the slot star so it can be reused for the next one.
        sprtAnimStar.alpha = 0.0f;
        sprtTargetStar.alpha = 1.0f;

        // Incremented before step 5 runs again, so the loop ends once the counter reaches
        // newCompletedMisson.
        starCounter += 1;

        // One sound per star landed.
        GameApp.GetAudioManager().PlayUIAudio("29", 0.0f);

        iTween.PunchScale(
            goResultBoard,
            iTween.Hash(
                "x",
                0.8f,
                "y",
                0.8f,
                "time",
                0.5f,
                "delay",
                0.0f
            )
        );

        // A direct call, so the next star starts in the same frame as this punch.
        GoldExpAndCardAnimStep5();
    }

    /// <summary>
    /// Follows the star loop and chooses between box, skip and slide by the completed-mission
    /// count.
    /// </summary>
    private void ExtraBoxAnimStep1()
    {
        // Positive counts open the chest, -1 skips straight to the earnings, and 0 plays the
        // mission-failed slide first.
        if (newCompletedMisson > 0)
        {
            // When withBoxAnim is false, a positive count skips the box and goes straight to the
            // earnings.
            if (withBoxAnim)
            {
                TweenAlpha ta = TweenAlpha.Begin(sprtBoxAnimShade.gameObject, 0.5f, 1.0f);
                ta.ignoreTimeScale = true;
                ta.onFinished += ExtraBoxAnimStep2;
            }
            else
            {
                GoldExpAndCardAnimStep6();
            }
        }
        else if (newCompletedMisson == -1)
        {
            GoldExpAndCardAnimStep6();
        }
        else
        {
            MissionFailedAnimStep1();
        }
    }

    /// <summary>
    /// Plays a short slide that shows the mission result sprite and then continues to the earnings.
    /// </summary>
    private void MissionFailedAnimStep1()
    {
        // The sprite starts 100 units below its placed position and tweens back up while fading
        // in.
        Vector3 posInitial = sprtMissionResult.transform.localPosition;
        Vector3 posSource = sprtMissionResult.transform.localPosition;
        posSource.y -= 100;
        sprtMissionResult.transform.localPosition = posSource;

        TweenPosition tpos = TweenPosition.Begin(sprtMissionResult.gameObject, 0.3f, posInitial);
        // Only the position tween continues the chain. The alpha tween runs alongside it.
        tpos.onFinished += MissionFailedAnimStep2;

        // The fade starts from the 0 that ReadyAnim set.
        TweenAlpha ta = TweenAlpha.Begin(sprtMissionResult.gameObject, 0.3f, 1.0f);
    }

    /// <summary>
    /// The slide moves on to the same earnings step the box path uses.
    /// </summary>
    private void MissionFailedAnimStep2(UITweener tween)
    {
        GoldExpAndCardAnimStep6();
    }

    /// <summary>
    /// Runs after the box shade has faded in.
    /// </summary>
    private void ExtraBoxAnimStep2(UITweener tween)
    {
        NGUITools.SetActive(goBox, true);
        // Drops the box from y Screen.height to -100, with a bounce at the end.
        iTween.MoveTo(
                goBox,
                iTween.Hash
                (
                    "position",
                    new Vector3(20, -100, 0),
                    "time",
                    0.5f,
                    "delay", 0f,
                    "islocal",
                    true,
                    "easetype",
                    iTween.EaseType.easeOutBounce,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "ExtraBoxAnimStep3",
                    "ignoretimescale",
                    true
                )
            );
    }

    /// <summary>
    /// The box idles and becomes clickable, and the coroutine opens it if nobody taps first.
    /// </summary>
    private void ExtraBoxAnimStep3()
    {
        // "BoxIdle" loops until OnBoxClicked plays "BoxOpen".
        animBox.Play("BoxIdle");
        // Only while this is true does OnBoxClicked act.
        isBoxCanClick = true;

        // The coroutine runs on this MonoBehaviour, so deactivating its gameObject stops it.
        StartCoroutine(AutoOpenBox());
    }
    /// <summary>
    /// Opens the box automatically 0.3 s after it lands. The isBoxCanClick check in OnBoxClicked
    /// stops a manual tap and the automatic open from both running.
    /// </summary>
    IEnumerator AutoOpenBox()
    {
        yield return new WaitForSeconds(0.3f);
        // The argument is null because OnBoxClicked does not read it.
        OnBoxClicked(null);
    }

    /// <summary>
    /// Started by OnBoxClicked for every reward type that is neither gem nor exploit-style.
    /// </summary>
    private IEnumerator ExtraBoxAnimStep3To4()
    {
        // Lets the opening effects play for fBoxEffectTime before stopping them and releasing the
        // cards.
        yield return new WaitForSeconds(fBoxEffectTime);
        // Stopping the particle systems is what ends the visible opening effects.
        for (int i = 0; i < boxEffects.Length; i++)
        {
            boxEffects[i].Stop();
        }

        for (int i = 0; i < boxAnimEffects.Length; i++)
        {
            boxAnimEffects[i].Stop();
        }
        // Continues with the card fly-out in the same frame.
        ExtraBoxAnimStep4();
    }

    /// <summary>
    /// Flies only the right card out of the box. The mission chain uses that one slot.
    /// </summary>
    private void ExtraBoxAnimStep4()
    {
        if (null != cardControlR)
        {
            // The card starts at the box, grows to double size and moves to the world origin
            // expressed in its parent's space. That is the centre of the screen, and z -280 keeps
            // it in front of the shade.
            cardControlR.Card.transform.position = boxArea.transform.position;

            // The doubled size is undone in ExtraBoxAnimStep6, so later steps start from the
            // card's normal size.
            TweenScale ts = TweenScale.Begin(cardControlR.Card.gameObject, fBoxCardFloatUpTime, cardControlR.Card.transform.localScale * 2.0f);
            ts.onFinished += ExtraBoxAnimStep5;
            ts.ignoreTimeScale = true;
            TweenAlpha ta = TweenAlpha.Begin(cardControlR.Card.gameObject, fBoxCardShowTime, 1.0f);
            ta.ignoreTimeScale = true;
            Vector3 v = cardControlR.Card.transform.localPosition;
            v.z = -280;
            cardControlR.Card.transform.localPosition = v;
            v = cardControlR.transform.InverseTransformPoint(Vector3.zero);
            v.z = -280;
            TweenPosition tp = TweenPosition.Begin(cardControlR.Card.gameObject, fBoxCardFloatUpTime, v);
            tp.ignoreTimeScale = true;

            GameApp.GetAudioManager().PlayUIAudio("26", 0.0f);
        }
        else
        {
            // With no card, the box still closes and the shade still fades.
            ExtraBoxAnimStep6(null);
        }

    }

    /// <summary>
    /// Called when the fly-out scale tween ends, with the card at the centre.
    /// </summary>
    private void ExtraBoxAnimStep5(UITweener tween)
    {
        Vector3 v = cardControlR.Card.transform.localPosition;
        v.y += 100;
        // After staying in the centre for fBoxCardStayCenterTime, the card rises 100 units while
        // fading out.
        TweenPosition tp = TweenPosition.Begin(cardControlR.Card.gameObject, fBoxCardFadeOutTime, v);
        // The delay holds the card at the centre before it rises and fades.
        tp.delay = fBoxCardStayCenterTime;
        tp.onFinished += ExtraBoxAnimStep6;
        tp.ignoreTimeScale = true;
        TweenAlpha ta = TweenAlpha.Begin(cardControlR.Card.gameObject, fBoxCardFadeOutTime, 0.0f);
        ta.delay = fBoxCardStayCenterTime;
        ta.ignoreTimeScale = true;

        // The box is hidden here while the card is still visible at the centre.
        NGUITools.SetActive(goBox, false);
        goBox.transform.localPosition = new Vector3(20, Screen.height, 0);
    }

    /// <summary>
    /// Reached either from step 5's tween or directly with null. The tween argument is not read.
    /// </summary>
    private void ExtraBoxAnimStep6(UITweener tween)
    {
        if (cardControlR)
        {
            // Halves the scale to undo the doubling from the fly-out, so later steps start from
            // the card's normal size.
            cardControlR.Card.transform.localScale = cardControlR.Card.transform.localScale / 2.0f;
        }

        NGUITools.SetActive(goBox, false);
        goBox.transform.localPosition = new Vector3(20, Screen.height, 0);

        // Only when the box shade has faded out does the chain continue to the earnings.
        TweenAlpha ta = TweenAlpha.Begin(sprtBoxAnimShade.gameObject, 0.5f, 0.0f);
        ta.ignoreTimeScale = true;
        ta.onFinished += ExtraBoxAnimStep7;
    }

    /// <summary>
    /// Joins the box path back to the earnings step.
    /// </summary>
    private void ExtraBoxAnimStep7(UITweener tween)
    {
        GoldExpAndCardAnimStep6();
    }

    /// <summary>
    /// In common mode this hands off to CommonRewardAnimStep5. Otherwise it counts up the gold and
    /// exp labels.
    /// </summary>
    private void GoldExpAndCardAnimStep6()
    {
        if (commonRewardMode)
        {
            CommonRewardAnimStep5();
        }
        else
        {
            // The label board is shown only in this branch. Common mode uses goCommonEarnBoard.
            NGUITools.SetActive(goEarnBoard, true);
            lblExpNum.text = "0";
            lblGoldNum.text = "0";

            // Unlike the other tweens, this count-up follows Time.timeScale.
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from",
                    0.0f,
                    "to",
                    1.0f,
                    "time",
                    fExpAndGoldNumPulseTime,
                    "easetype",
                    iTween.EaseType.easeOutCubic,
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "GoldExpAndCardAnimStep6To7",
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "GoldExpAndCardAnimStep7",
                    "ignoretimescale",
                    false
                )
            );

            // Plays once as the count-up starts.
            GameApp.GetAudioManager().PlayUIAudio("5", 0.0f);
        }
    }

    private void GoldExpAndCardAnimStep6To7(float value)
    {
        // Shows a truncated share of the total. For example, 301 gold at value 0.5 shows 150. The
        // complete step then writes the exact total.
        lblGoldNum.text = ((int)(rewardGoldNum * value)).ToString();
        // Called on each frame with value going from 0 to 1. The cast truncates, so a total of 7
        // at value 0.99 shows 6.
        lblExpNum.text = ((int)(rewardExpNum * value)).ToString();
    }

    /// <summary>
    /// Writes the exact totals, so rounding during the count-up cannot leave the labels short.
    /// </summary>
    private void GoldExpAndCardAnimStep7()
    {
        lblGoldNum.text = rewardGoldNum.ToString();
        lblExpNum.text = rewardExpNum.ToString();

        GoldExpAndCardAnimStep8();
    }

    /// <summary>
    /// Scales the right card into its slot. With no card, it goes straight to step 9.
    /// </summary>
    private void GoldExpAndCardAnimStep8()
    {
        if (null != cardControlR)
        {
            cardControlR.Card.transform.localScale = cardControlR.Card.transform.localScale;
            // The card goes back to the centre of its slot, undoing the position the fly-out left
            // it in.
            cardControlR.Card.transform.localPosition = Vector3.zero;

            Vector3 targetScale = cardControlR.Card.transform.localScale;

            // For example, a natural scale of 100 starts at 300 and becomes visible below 200,
            // once a third of the shrink is done.
            Vector3 startScale = targetScale * 3.0f;

            cardControlR.Card.transform.localScale = startScale;

            iTween.ScaleTo(
                cardControlR.Card.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "GoldExpAndCardAnimStep9",
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "GoldExpAndCardAnimStep8To9",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            GoldExpAndCardAnimStep9();
        }
    }

    private void GoldExpAndCardAnimStep8To9()
    {
        // A card starts at three times its size and becomes visible once it is below 200 on x.
        if (cardControlR.Card.transform.localScale.x < 200.0f)
        {
            cardControlR.Card.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Forces the card fully opaque in case the last update frame missed the 200 threshold.
    /// </summary>
    private void GoldExpAndCardAnimStep9()
    {
        if (null != cardControlR)
        {
            // Only reached when a card exists, so the sound plays once per card shown.
            cardControlR.Card.alpha = 1.0f;

            GameApp.GetAudioManager().PlayUIAudio("27", 0.0f);
        }

        FinishAnim();
    }

    private void GoldExpAndCardAnimStep10(UITweener tween)
    {
    }

    /// <summary>
    /// Two-card chain with no stars or box: shade, board, sprite, then left card and right card.
    /// </summary>
    private void CardRewardAnimStep1()
    {
        TweenAlpha ta = TweenAlpha.Begin(sprtShade.gameObject, 0.5f, 1.0f);
        ta.ignoreTimeScale = true;
        ta.onFinished += CardRewardAnimStep2;
        // A trace log numbered by step. It has no effect on the flow.
        Debuger.Log("XY Debuger:" + 1);
    }

    /// <summary>
    /// Mirrors the other step 2s, but plays the result audio after the sprite is set rather than
    /// before.
    /// </summary>
    private void CardRewardAnimStep2(UITweener tween)
    {
        NGUITools.SetActive(goResultBoard.gameObject, true);

        battleTips.enabled = true;
        SetResultBoard(isBattleWin);

        Vector3 targetPos;

        if (isBattleWin)
        {
            targetPos = resultBoardWinPos;

            sprtResult.spriteName = battleWinSprtName;
            sprtResult.MakePixelPerfect();
            sprtResult.alpha = 0.0f;
        }
        else
        {
            targetPos = resultBoardLosePos;

            battleFailedTips.enabled = true;
            SetBattleFailedInfoState(true);

            sprtResult.spriteName = battleLoseSprtName;
            sprtResult.MakePixelPerfect();
            sprtResult.alpha = 1.0f;
        }

        PlayResultAudio();

        iTween.MoveTo(
            goResultBoard,
            iTween.Hash
            (
                "position",
                targetPos,
                "time",
                0.3f,
                "delay", 0,
                "islocal",
                true,
                "easetype",
                iTween.EaseType.easeOutBack,
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "CardRewardAnimStep3",
                "ignoretimescale",
                true
            )
        );

        Debuger.Log("XY Debuger:" + 2);
    }

    /// <summary>
    /// A loss finishes here, so no cards are shown.
    /// </summary>
    private void CardRewardAnimStep3()
    {
        if (isBattleWin)
        {
            Vector3 targetScale = sprtResult.transform.localScale;

            sprtResult.transform.localScale = targetScale * 4.0f;

            iTween.ScaleTo(
                sprtResult.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.2f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "CardRewardAnimStep3To4",
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "CardRewardAnimStep4",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            FinishAnim();
            PlayResultShowAudio();
        }

        Debuger.Log("XY Debuger:" + 3);
    }

    private void CardRewardAnimStep3To4()
    {
        if (sprtResult.transform.localScale.x < 800.0f)
        {
            sprtResult.alpha = 1.0f;
        }
    }

    private void CardRewardAnimStep4()
    {
        sprtResult.alpha = 1.0f;

        PlayResultShowAudio();

        iTween.PunchScale(
            goResultBoard,
            iTween.Hash(
                "x",
                0.8f,
                "y",
                0.8f,
                "time",
                0.5f,
                "delay",
                0.0f,
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "CardRewardAnimStep5"
            )
        );

        Debuger.Log("XY Debuger:" + 4);
    }

    /// <summary>
    /// In common mode the cards are not scaled in. The shared item grid is shown instead.
    /// </summary>
    private void CardRewardAnimStep5()
    {
        if (commonRewardMode)
        {
            CommonRewardAnimStep5();
        }
        else
        {
            // Left card first, then the right one in step 7.
            NGUITools.SetActive(goEarnBoard, true);

            if (null != cardControlL)
            {
                cardControlL.Card.transform.localScale = cardControlL.Card.transform.localScale;
                cardControlL.Card.transform.localPosition = Vector3.zero;

                Vector3 targetScale = cardControlL.Card.transform.localScale;

                Vector3 startScale = targetScale * 3.0f;

                cardControlL.Card.transform.localScale = startScale;

                iTween.ScaleTo(
                    cardControlL.Card.gameObject,
                    iTween.Hash
                    (
                        "scale",
                        targetScale,
                        "time",
                        0.5f,
                        "easetype",
                        iTween.EaseType.easeInCirc,
                        "oncompletetarget",
                        gameObject,
                        "oncomplete",
                        "CardRewardAnimStep6",
                        "onupdatetarget",
                        gameObject,
                        "onupdate",
                        "CardRewardAnimStep5To6",
                        "ignoretimescale",
                        true
                    )
                );
            }
            else
            {
                // With no left card, the chain goes straight to the right card.
                CardRewardAnimStep7();
            }

            Debuger.Log("XY Debuger:" + 5);
        }
    }

    private void CardRewardAnimStep5To6()
    {
        if (cardControlL.Card.transform.localScale.x < 200.0f)
        {
            cardControlL.Card.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Plays the card sound only when a left card exists, then moves on.
    /// </summary>
    private void CardRewardAnimStep6()
    {
        if (cardControlL)
        {
            cardControlL.Card.alpha = 1.0f;

            GameApp.GetAudioManager().PlayUIAudio("27", 0.0f);
        }

        CardRewardAnimStep7();

        Debuger.Log("XY Debuger:" + 6);
    }

    /// <summary>
    /// With no right card, the chain finishes at once.
    /// </summary>
    private void CardRewardAnimStep7()
    {
        if (null != cardControlR)
        {
            cardControlR.Card.transform.localScale = cardControlR.Card.transform.localScale;
            cardControlR.Card.transform.localPosition = Vector3.zero;

            Vector3 targetScale = cardControlR.Card.transform.localScale;

            Vector3 startScale = targetScale * 3.0f;

            cardControlR.Card.transform.localScale = startScale;

            iTween.ScaleTo(
                cardControlR.Card.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "CardRewardAnimStep8",
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "CardRewardAnimStep7To8",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            // The card chain ends here when there is no right card.
            FinishAnim();
        }

        Debuger.Log("XY Debuger:" + 7);
    }

    private void CardRewardAnimStep7To8()
    {
        if (cardControlR.Card.transform.localScale.x < 200.0f)
        {
            cardControlR.Card.alpha = 1.0f;
        }
    }

    private void CardRewardAnimStep8()
    {
        if (cardControlR)
        {
            cardControlR.Card.alpha = 1.0f;

            GameApp.GetAudioManager().PlayUIAudio("27", 0.0f);
        }

        CardRewardAnimStep9();

        Debuger.Log("XY Debuger:" + 8);
    }

    /// <summary>
    /// Kept as a separate step so its trace log stays numbered.
    /// </summary>
    private void CardRewardAnimStep9()
    {
        FinishAnim();

        Debuger.Log("XY Debuger:" + 9);
    }

    private void CardRewardAnimStep10()
    {
    }

    /// <summary>
    /// Shared by exploit, piece, guild boss and Dreamland. Unlike the other chains, a loss here
    /// still reaches the earnings.
    /// </summary>
    private void ExploitRewardAnimStep1()
    {
        TweenAlpha ta = TweenAlpha.Begin(sprtShade.gameObject, 0.5f, 1.0f);
        ta.ignoreTimeScale = true;
        ta.onFinished += ExploitRewardAnimStep2;
    }

    /// <summary>
    /// Unlike the other step 2s, a loss here shows neither the failed tips nor the guide buttons.
    /// </summary>
    private void ExploitRewardAnimStep2(UITweener tween)
    {
        NGUITools.SetActive(goResultBoard.gameObject, true);

        battleTips.enabled = true;
        // For a non-piece loss, this is overridden below with the "dunpai" board.
        SetResultBoard(isBattleWin);

        Vector3 targetPos;

        if (isBattleWin)
        {
            targetPos = resultBoardWinPos;

            sprtResult.spriteName = battleWinSprtName;
            sprtResult.MakePixelPerfect();
            sprtResult.alpha = 0.0f;
        }
        else
        {
            // Losses in this flow land at the win position as well. Non-piece losses keep the
            // normal board with a separate sprite.
            targetPos = resultBoardWinPos;

            // A piece loss keeps the "dunpai2" board and the plain lose sprite.
            if (currentRewardType == RewardType.eRT_PIECE)
            {
                sprtResult.spriteName = battleLoseSprtName;
            }
            else
            {
                // The "dunpai" board is used with the battleMonsterLoseSprtName sprite.
                SetResultBoard(true);

                sprtResult.spriteName = battleMonsterLoseSprtName;
            }

            sprtResult.MakePixelPerfect();
            sprtResult.alpha = 1.0f;
        }

        // Plays after the sprite choice, the same order as the card chain.
        PlayResultAudio();

        iTween.MoveTo(
            goResultBoard,
            iTween.Hash
            (
                "position",
                targetPos,
                "time",
                0.3f,
                "delay", 0,
                "islocal",
                true,
                "easetype",
                iTween.EaseType.easeOutBack,
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "ExploitRewardAnimStep3",
                "ignoretimescale",
                true
            )
        );
    }

    /// <summary>
    /// A loss skips the scale-in and goes straight to the box step, which sends it to the earnings
    /// or to FinishAnim.
    /// </summary>
    private void ExploitRewardAnimStep3()
    {
        if (isBattleWin)
        {
            Vector3 targetScale = sprtResult.transform.localScale;

            sprtResult.transform.localScale = targetScale * 4.0f;

            iTween.ScaleTo(
                sprtResult.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.2f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "ExploitRewardAnimStep3To4",
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "ExploitRewardAnimStep4",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            // The loss path continues through ExtraExloitBoxAnimStep1 rather than ending here.
            ExtraExloitBoxAnimStep1();
            PlayResultShowAudio();
        }
    }

    private void ExploitRewardAnimStep3To4()
    {
        if (sprtResult.transform.localScale.x < 800.0f)
        {
            sprtResult.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Only reached on a win.
    /// </summary>
    private void ExploitRewardAnimStep4()
    {
        sprtResult.alpha = 1.0f;

        PlayResultShowAudio();

        // When the punch ends, the chain goes to the box step.
        iTween.PunchScale(
            goResultBoard,
            iTween.Hash(
                "x",
                0.8f,
                "y",
                0.8f,
                "time",
                0.5f,
                "delay",
                0.0f,
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "ExtraExloitBoxAnimStep1"
            )
        );
    }

    /// <summary>
    /// Chooses between the box, skipping to the earnings, or finishing. The choice depends on the
    /// outcome and on piece versus other types.
    /// </summary>
    private void ExtraExloitBoxAnimStep1()
    {
        // Only a win plays the box.
        if (isBattleWin)
        {
            if (withBoxAnim)
            {
                TweenAlpha ta = TweenAlpha.Begin(sprtBoxAnimShade.gameObject, 0.5f, 1.0f);
                ta.ignoreTimeScale = true;
                ta.onFinished += ExtraExloitBoxAnimStep2;
            }
            else
            {
                ExploitRewardAnimStep5();
            }
        }
        else
        {
            // A piece loss ends without the earnings board. Other exploit-style losses still show
            // it.
            if (currentRewardType == RewardType.eRT_PIECE)
            {
                FinishAnim();
            }
            else
            {
                ExploitRewardAnimStep5();
            }
        }
    }

    /// <summary>
    /// The same drop as ExtraBoxAnimStep2, continuing to the exploit-side step 3.
    /// </summary>
    private void ExtraExloitBoxAnimStep2(UITweener tween)
    {
        NGUITools.SetActive(goBox, true);
        iTween.MoveTo(
                goBox,
                iTween.Hash
                (
                    "position",
                    new Vector3(20, -100, 0),
                    "time",
                    0.5f,
                    "delay", 0f,
                    "islocal",
                    true,
                    "easetype",
                    iTween.EaseType.easeOutBounce,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "ExtraExloitBoxAnimStep3",
                    "ignoretimescale",
                    true
                )
            );
    }

    /// <summary>
    /// The box now idles and becomes clickable. OnBoxClicked then starts ExtraExloitBoxAnimStep3To4
    /// for exploit, piece and guild boss.
    /// </summary>
    private void ExtraExloitBoxAnimStep3()
    {
        animBox.Play("BoxIdle");
        isBoxCanClick = true;

        StartCoroutine(AutoOpenBox());
    }

    /// <summary>
    /// Waits for the opening effects, stops them, then flies the left card out.
    /// </summary>
    private IEnumerator ExtraExloitBoxAnimStep3To4()
    {
        yield return new WaitForSeconds(fBoxEffectTime);

        for (int i = 0; i < boxEffects.Length; i++)
        {
            boxEffects[i].Stop();
        }

        for (int i = 0; i < boxAnimEffects.Length; i++)
        {
            boxAnimEffects[i].Stop();
        }

        ExtraExloitBoxAnimStep4();
    }

    /// <summary>
    /// Left card first, then the right card in step 6. Each follows the float, stay and fade
    /// timing.
    /// </summary>
    private void ExtraExloitBoxAnimStep4()
    {
        if (null != cardControlL)
        {
            cardControlL.Card.transform.position = boxArea.transform.position;

            TweenScale ts = TweenScale.Begin(cardControlL.Card.gameObject, fBoxCardFloatUpTime, cardControlL.Card.transform.localScale * 2.0f);
            ts.onFinished += ExtraExloitBoxAnimStep5;
            ts.ignoreTimeScale = true;
            TweenAlpha ta = TweenAlpha.Begin(cardControlL.Card.gameObject, fBoxCardShowTime, 1.0f);
            ta.ignoreTimeScale = true;
            Vector3 v = cardControlL.Card.transform.localPosition;
            v.z = -280;
            cardControlL.Card.transform.localPosition = v;
            v = cardControlL.transform.InverseTransformPoint(Vector3.zero);
            v.z = -280;
            TweenPosition tp = TweenPosition.Begin(cardControlL.Card.gameObject, fBoxCardFloatUpTime, v);
            tp.ignoreTimeScale = true;

            GameApp.GetAudioManager().PlayUIAudio("26", 0.0f);
        }
        else
        {
            // With no left card, the chain moves on to the right card.
            ExtraExloitBoxAnimStep6(null);
        }

    }

    /// <summary>
    /// The same centre hold and rise as ExtraBoxAnimStep5, for the left card. Here the box stays
    /// visible.
    /// </summary>
    private void ExtraExloitBoxAnimStep5(UITweener tween)
    {
        Vector3 v = cardControlL.Card.transform.localPosition;
        v.y += 100;
        TweenPosition tp = TweenPosition.Begin(cardControlL.Card.gameObject, fBoxCardFadeOutTime, v);
        // The left card waits at the centre before it rises.
        tp.delay = fBoxCardStayCenterTime;
        tp.onFinished += ExtraExloitBoxAnimStep6;
        tp.ignoreTimeScale = true;
        TweenAlpha ta = TweenAlpha.Begin(cardControlL.Card.gameObject, fBoxCardFadeOutTime, 0.0f);
        ta.delay = fBoxCardStayCenterTime;
        ta.ignoreTimeScale = true;
    }

    /// <summary>
    /// Reached after the left card fades, or directly when there is none.
    /// </summary>
    private void ExtraExloitBoxAnimStep6(UITweener tween)
    {
        if (null != cardControlR)
        {
            cardControlR.Card.transform.position = boxArea.transform.position;

            TweenScale ts = TweenScale.Begin(cardControlR.Card.gameObject, fBoxCardFloatUpTime, cardControlR.Card.transform.localScale * 2.0f);
            ts.onFinished += ExtraExloitBoxAnimStep7;
            ts.ignoreTimeScale = true;
            TweenAlpha ta = TweenAlpha.Begin(cardControlR.Card.gameObject, fBoxCardShowTime, 1.0f);
            ta.ignoreTimeScale = true;
            Vector3 v = cardControlR.Card.transform.localPosition;
            v.z = -280;
            cardControlR.Card.transform.localPosition = v;
            v = cardControlR.transform.InverseTransformPoint(Vector3.zero);
            v.z = -280;
            TweenPosition tp = TweenPosition.Begin(cardControlR.Card.gameObject, fBoxCardFloatUpTime, v);
            tp.ignoreTimeScale = true;

            GameApp.GetAudioManager().PlayUIAudio("26", 0.0f);

            // The box is hidden as soon as the last card leaves it.
            NGUITools.SetActive(goBox, false);
            goBox.transform.localPosition = new Vector3(20, Screen.height, 0);
        }
        else
        {
            // With neither card present, this goes straight to halving the scales and fading the
            // shade.
            ExtraExloitBoxAnimStep8(null);
        }


    }

    /// <summary>
    /// When the right card finishes fading, the chain continues to step 8.
    /// </summary>
    private void ExtraExloitBoxAnimStep7(UITweener tween)
    {
        Vector3 v = cardControlR.Card.transform.localPosition;
        v.y += 100;
        TweenPosition tp = TweenPosition.Begin(cardControlR.Card.gameObject, fBoxCardFadeOutTime, v);
        tp.delay = fBoxCardStayCenterTime;
        tp.onFinished += ExtraExloitBoxAnimStep8;
        tp.ignoreTimeScale = true;
        TweenAlpha ta = TweenAlpha.Begin(cardControlR.Card.gameObject, fBoxCardFadeOutTime, 0.0f);
        ta.delay = fBoxCardStayCenterTime;
        ta.ignoreTimeScale = true;
    }

    /// <summary>
    /// Only a control that exists is halved. A card that never flew keeps its scale.
    /// </summary>
    private void ExtraExloitBoxAnimStep8(UITweener tween)
    {
        if (cardControlR)
        {
            // Both cards were doubled during the fly-out, so both are halved back here.
            cardControlR.Card.transform.localScale = cardControlR.Card.transform.localScale / 2.0f;
        }

        if (cardControlL)
        {
            cardControlL.Card.transform.localScale = cardControlL.Card.transform.localScale / 2.0f;
        }

        NGUITools.SetActive(goBox, false);
        goBox.transform.localPosition = new Vector3(20, Screen.height, 0);

        TweenAlpha ta = TweenAlpha.Begin(sprtBoxAnimShade.gameObject, 0.5f, 0.0f);
        ta.ignoreTimeScale = true;
        ta.onFinished += ExtraExloitBoxAnimStep9;
    }

    /// <summary>
    /// Joins the box path back to the exploit earnings.
    /// </summary>
    private void ExtraExloitBoxAnimStep9(UITweener tween)
    {
        ExploitRewardAnimStep5();
    }

    /// <summary>
    /// In common mode this hands off to CommonRewardAnimStep5. Otherwise it counts up all seven
    /// labels.
    /// </summary>
    private void ExploitRewardAnimStep5()
    {
        if (commonRewardMode)
        {
            CommonRewardAnimStep5();
        }
        else
        {
            // The labels are zeroed first, so a value left from the last showing does not flash
            // up.
            NGUITools.SetActive(goEarnBoard, true);
            lblExpNum.text = "0";
            lblGoldNum.text = "0";
            lblExploitNum.text = "0";
            lblExtraGoldNum.text = "0";
            lblExtraExpNum.text = "0";
            lblExtraExploitNum.text = "0";
            // The VIP label is reset here and is counted on a loss too.
            lblVIPExtraExploitNum.text = "0";

            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from",
                    0.0f,
                    "to",
                    1.0f,
                    "time",
                    fExpAndGoldNumPulseTime,
                    "easetype",
                    iTween.EaseType.easeOutCubic,
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "ExploitRewardAnimStep6To7",
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "ExploitRewardAnimStep6",
                    "ignoretimescale",
                    false
                )
            );

            GameApp.GetAudioManager().PlayUIAudio("5", 0.0f);
        }
    }

    /// <summary>
    /// Called on each frame with value going from 0 to 1. Each figure shows its truncated share of
    /// the total.
    /// </summary>
    private void ExploitRewardAnimStep6To7(float value)
    {
        lblGoldNum.text = ((int)(rewardGoldNum * value)).ToString();
        lblExpNum.text = ((int)(rewardExpNum * value)).ToString();
        lblExploitNum.text = ((int)(rewardExploitNum * value)).ToString();

        // On a loss the extra labels keep "0", and SetExploitReward hides their rows.
        if (isBattleWin)
        {
            lblExtraGoldNum.text = ((int)(rewardExtraGoldNum * value)).ToString();
            lblExtraExpNum.text = ((int)(rewardExtraExpNum * value)).ToString();
            lblExtraExploitNum.text = ((int)(rewardExtraExploitNum * value)).ToString();
        }

        // Counted whatever the outcome. SetExploitReward shows the row whenever the VIP amount is
        // positive.
        lblVIPExtraExploitNum.text = ((int)(vipRewwardExtraExploitNum * value)).ToString();
    }

    /// <summary>
    /// Writes the exact totals, then goes straight on to the cards.
    /// </summary>
    private void ExploitRewardAnimStep6()
    {
        lblGoldNum.text = rewardGoldNum.ToString();
        lblExpNum.text = rewardExpNum.ToString();
        lblExploitNum.text = rewardExploitNum.ToString();

        if (isBattleWin)
        {
            lblExtraGoldNum.text = rewardExtraGoldNum.ToString();
            lblExtraExpNum.text = rewardExtraExpNum.ToString();
            lblExtraExploitNum.text = rewardExtraExploitNum.ToString();
        }

        lblVIPExtraExploitNum.text = vipRewwardExtraExploitNum.ToString();

        ExploitRewardAnimStep7();
    }

    /// <summary>
    /// Left card first, then right. Each starts at three times its size.
    /// </summary>
    private void ExploitRewardAnimStep7()
    {
        if (null != cardControlL)
        {
            cardControlL.Card.transform.localScale = cardControlL.Card.transform.localScale;
            cardControlL.Card.transform.localPosition = Vector3.zero;

            Vector3 targetScale = cardControlL.Card.transform.localScale;

            Vector3 startScale = targetScale * 3.0f;

            cardControlL.Card.transform.localScale = startScale;

            iTween.ScaleTo(
                cardControlL.Card.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "ExploitRewardAnimStep8",
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "ExploitRewardAnimStep7To8",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            ExploitRewardAnimStep8();
        }
    }

    private void ExploitRewardAnimStep7To8()
    {
        if (cardControlL.Card.transform.localScale.x < 200.0f)
        {
            cardControlL.Card.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Finishes the left card, then starts the right card's scale-in.
    /// </summary>
    private void ExploitRewardAnimStep8()
    {
        if (cardControlL)
        {
            cardControlL.Card.alpha = 1.0f;

            GameApp.GetAudioManager().PlayUIAudio("27", 0.0f);
        }

        // With no right card, this goes straight to step 9, which finishes.
        if (null != cardControlR)
        {
            cardControlR.Card.transform.localScale = cardControlR.Card.transform.localScale;
            cardControlR.Card.transform.localPosition = Vector3.zero;

            Vector3 targetScale = cardControlR.Card.transform.localScale;

            Vector3 startScale = targetScale * 3.0f;

            cardControlR.Card.transform.localScale = startScale;

            iTween.ScaleTo(
                cardControlR.Card.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "ExploitRewardAnimStep9",
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "ExploitRewardAnimStep8To9",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            ExploitRewardAnimStep9();
        }
    }

    private void ExploitRewardAnimStep8To9()
    {
        if (cardControlR.Card.transform.localScale.x < 200.0f)
        {
            cardControlR.Card.alpha = 1.0f;
        }
    }

    /// <summary>
    /// The exploit chain ends here.
    /// </summary>
    private void ExploitRewardAnimStep9()
    {
        if (cardControlR)
        {
            cardControlR.Card.alpha = 1.0f;

            GameApp.GetAudioManager().PlayUIAudio("27", 0.0f);
        }

        FinishAnim();
    }

    private void ExploitRewardAnimStep10()
    {
    }

    private void ExploitRewardAnimStep11()
    {
    }

    private void ExploitRewardAnimStep12()
    {
    }

    private void ExploitRewardAnimStep13()
    {
    }

    private void ExploitRewardAnimStep14()
    {
    }

    private void ExploitRewardAnimStep15()
    {
    }

    /// <summary>
    /// Gem chain: shade, board, sprite, box with up to four cards, labels, then the four cards in
    /// order.
    /// </summary>
    private void GemRewardAnimStep1()
    {
        TweenAlpha ta = TweenAlpha.Begin(sprtShade.gameObject, 0.5f, 1.0f);
        ta.ignoreTimeScale = true;
        ta.onFinished += GemRewardAnimStep2;
    }

    /// <summary>
    /// Matches the common-style step 2, with failed tips on a loss.
    /// </summary>
    private void GemRewardAnimStep2(UITweener tween)
    {
        NGUITools.SetActive(goResultBoard.gameObject, true);

        battleTips.enabled = true;
        SetResultBoard(isBattleWin);

        Vector3 targetPos;

        if (isBattleWin)
        {
            targetPos = resultBoardWinPos;

            sprtResult.spriteName = battleWinSprtName;
            sprtResult.MakePixelPerfect();
            sprtResult.alpha = 0.0f;
        }
        else
        {
            // On a loss, step 3 finishes, so no box, labels or cards are shown.
            targetPos = resultBoardLosePos;

            battleFailedTips.enabled = true;
            SetBattleFailedInfoState(true);

            sprtResult.spriteName = battleLoseSprtName;
            sprtResult.MakePixelPerfect();
            sprtResult.alpha = 1.0f;
        }

        PlayResultAudio();

        iTween.MoveTo(
            goResultBoard,
            iTween.Hash
            (
                "position",
                targetPos,
                "time",
                0.3f,
                "delay", 0,
                "islocal",
                true,
                "easetype",
                iTween.EaseType.easeOutBack,
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "GemRewardAnimStep3",
                "ignoretimescale",
                true
            )
        );
    }

    /// <summary>
    /// Only a win goes on to step 4.
    /// </summary>
    private void GemRewardAnimStep3()
    {
        if (isBattleWin)
        {
            Vector3 targetScale = sprtResult.transform.localScale;

            sprtResult.transform.localScale = targetScale * 4.0f;

            iTween.ScaleTo(
                sprtResult.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.2f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "GemRewardAnimStep3To4",
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "GemRewardAnimStep4",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            // A gem loss ends here.
            FinishAnim();
            PlayResultShowAudio();
        }
    }

    private void GemRewardAnimStep3To4()
    {
        if (sprtResult.transform.localScale.x < 800.0f)
        {
            sprtResult.alpha = 1.0f;
        }
    }

    private void GemRewardAnimStep4()
    {
        sprtResult.alpha = 1.0f;

        PlayResultShowAudio();

        iTween.PunchScale(
            goResultBoard,
            iTween.Hash(
                "x",
                0.8f,
                "y",
                0.8f,
                "time",
                0.5f,
                "delay",
                0.0f,
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "ExtraGemBoxAnimStep1"
            )
        );
    }

    private void ExtraGemBoxAnimStep1()
    {
        // The box only plays on a win. On a loss, step 3 has already finished the animation.
        if (isBattleWin)
        {
            // With the box off, the chain goes straight to the labels.
            if (withBoxAnim)
            {
                TweenAlpha ta = TweenAlpha.Begin(sprtBoxAnimShade.gameObject, 0.5f, 1.0f);
                ta.ignoreTimeScale = true;
                ta.onFinished += ExtraGemBoxAnimStep2;
            }
            else
            {
                GemRewardAnimStep5();
            }
        }
    }

    /// <summary>
    /// The same drop as the other box steps, continuing to the gem step 3.
    /// </summary>
    private void ExtraGemBoxAnimStep2(UITweener tween)
    {
        NGUITools.SetActive(goBox, true);
        iTween.MoveTo(
                goBox,
                iTween.Hash
                (
                    "position",
                    new Vector3(20, -100, 0),
                    "time",
                    0.5f,
                    "delay", 0f,
                    "islocal",
                    true,
                    "easetype",
                    iTween.EaseType.easeOutBounce,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "ExtraGemBoxAnimStep3",
                    "ignoretimescale",
                    true
                )
            );
    }

    private void ExtraGemBoxAnimStep3()
    {
        animBox.Play("BoxIdle");
        isBoxCanClick = true;

        StartCoroutine(AutoOpenBox());
    }

    private IEnumerator ExtraGemBoxAnimStep3To4()
    {
        yield return new WaitForSeconds(fBoxEffectTime);

        for (int i = 0; i < boxEffects.Length; i++)
        {
            boxEffects[i].Stop();
        }

        for (int i = 0; i < boxAnimEffects.Length; i++)
        {
            boxAnimEffects[i].Stop();
        }

        ExtraGemBoxAnimStep4();
    }

    /// <summary>
    /// The cards fly out in the order L, R, 3, 4. Each missing control passes straight on to the
    /// next one.
    /// </summary>
    private void ExtraGemBoxAnimStep4()
    {
        if (null != cardControlL)
        {
            cardControlL.Card.transform.position = boxArea.transform.position;

            TweenScale ts = TweenScale.Begin(cardControlL.Card.gameObject, fBoxCardFloatUpTime, cardControlL.Card.transform.localScale * 2.0f);
            ts.onFinished += ExtraGemBoxAnimStep5;
            ts.ignoreTimeScale = true;
            TweenAlpha ta = TweenAlpha.Begin(cardControlL.Card.gameObject, fBoxCardShowTime, 1.0f);
            ta.ignoreTimeScale = true;
            Vector3 v = cardControlL.Card.transform.localPosition;
            v.z = -280;
            cardControlL.Card.transform.localPosition = v;
            v = cardControlL.transform.InverseTransformPoint(Vector3.zero);
            v.z = -280;
            TweenPosition tp = TweenPosition.Begin(cardControlL.Card.gameObject, fBoxCardFloatUpTime, v);
            tp.ignoreTimeScale = true;

            GameApp.GetAudioManager().PlayUIAudio("26", 0.0f);
        }
        else
        {
            // With no left card, the sequence moves on to the right card.
            ExtraGemBoxAnimStep6(null);
        }
    }

    private void ExtraGemBoxAnimStep5(UITweener tween)
    {
        Vector3 v = cardControlL.Card.transform.localPosition;
        v.y += 100;
        TweenPosition tp = TweenPosition.Begin(cardControlL.Card.gameObject, fBoxCardFadeOutTime, v);
        tp.delay = fBoxCardStayCenterTime;
        tp.onFinished += ExtraGemBoxAnimStep6;
        tp.ignoreTimeScale = true;
        TweenAlpha ta = TweenAlpha.Begin(cardControlL.Card.gameObject, fBoxCardFadeOutTime, 0.0f);
        ta.delay = fBoxCardStayCenterTime;
        ta.ignoreTimeScale = true;
    }

    /// <summary>
    /// The box stays visible until the last card, the fourth, flies out.
    /// </summary>
    private void ExtraGemBoxAnimStep6(UITweener tween)
    {
        if (null != cardControlR)
        {
            cardControlR.Card.transform.position = boxArea.transform.position;

            TweenScale ts = TweenScale.Begin(cardControlR.Card.gameObject, fBoxCardFloatUpTime, cardControlR.Card.transform.localScale * 2.0f);
            ts.onFinished += ExtraGemBoxAnimStep7;
            ts.ignoreTimeScale = true;
            TweenAlpha ta = TweenAlpha.Begin(cardControlR.Card.gameObject, fBoxCardShowTime, 1.0f);
            ta.ignoreTimeScale = true;
            Vector3 v = cardControlR.Card.transform.localPosition;
            v.z = -280;
            cardControlR.Card.transform.localPosition = v;
            v = cardControlR.transform.InverseTransformPoint(Vector3.zero);
            v.z = -280;
            TweenPosition tp = TweenPosition.Begin(cardControlR.Card.gameObject, fBoxCardFloatUpTime, v);
            tp.ignoreTimeScale = true;

            GameApp.GetAudioManager().PlayUIAudio("26", 0.0f);
        }
        else
        {
            // With no right card, the sequence goes on to the third card, not to the end.
            ExtraGemBoxExtraCardAnimStep1(null);
        }


    }

    /// <summary>
    /// When the right card finishes fading, the chain moves on to the third card.
    /// </summary>
    private void ExtraGemBoxAnimStep7(UITweener tween)
    {
        Vector3 v = cardControlR.Card.transform.localPosition;
        v.y += 100;
        TweenPosition tp = TweenPosition.Begin(cardControlR.Card.gameObject, fBoxCardFadeOutTime, v);
        tp.delay = fBoxCardStayCenterTime;
        // The delay holds the right card at the centre before it fades.
        tp.onFinished += ExtraGemBoxExtraCardAnimStep1;
        tp.ignoreTimeScale = true;
        TweenAlpha ta = TweenAlpha.Begin(cardControlR.Card.gameObject, fBoxCardFadeOutTime, 0.0f);
        ta.delay = fBoxCardStayCenterTime;
        ta.ignoreTimeScale = true;
    }

    /// <summary>
    /// The third card uses cardControl3, set by SetGemReward.
    /// </summary>
    private void ExtraGemBoxExtraCardAnimStep1(UITweener tween)
    {
        if (null != cardControl3)
        {
            cardControl3.Card.transform.position = boxArea.transform.position;

            TweenScale ts = TweenScale.Begin(cardControl3.Card.gameObject, fBoxCardFloatUpTime, cardControl3.Card.transform.localScale * 2.0f);
            ts.onFinished += ExtraGemBoxExtraCardAnimStep2;
            ts.ignoreTimeScale = true;
            TweenAlpha ta = TweenAlpha.Begin(cardControl3.Card.gameObject, fBoxCardShowTime, 1.0f);
            ta.ignoreTimeScale = true;
            Vector3 v = cardControl3.Card.transform.localPosition;
            v.z = -280;
            cardControl3.Card.transform.localPosition = v;
            v = cardControl3.transform.InverseTransformPoint(Vector3.zero);
            v.z = -280;
            TweenPosition tp = TweenPosition.Begin(cardControl3.Card.gameObject, fBoxCardFloatUpTime, v);
            tp.ignoreTimeScale = true;

            GameApp.GetAudioManager().PlayUIAudio("26", 0.0f);
        }
        else
        {
            // With no third card, the sequence moves on to the fourth.
            ExtraGemBoxExtraCardAnimStep3(null);
        }
    }

    private void ExtraGemBoxExtraCardAnimStep2(UITweener tween)
    {
        Vector3 v = cardControl3.Card.transform.localPosition;
        v.y += 100;
        TweenPosition tp = TweenPosition.Begin(cardControl3.Card.gameObject, fBoxCardFadeOutTime, v);
        tp.delay = fBoxCardStayCenterTime;
        tp.onFinished += ExtraGemBoxExtraCardAnimStep3;
        tp.ignoreTimeScale = true;
        TweenAlpha ta = TweenAlpha.Begin(cardControl3.Card.gameObject, fBoxCardFadeOutTime, 0.0f);
        ta.delay = fBoxCardStayCenterTime;
        ta.ignoreTimeScale = true;
    }

    /// <summary>
    /// The last card in the sequence.
    /// </summary>
    private void ExtraGemBoxExtraCardAnimStep3(UITweener tween)
    {
        if (null != cardControl4)
        {
            cardControl4.Card.transform.position = boxArea.transform.position;

            TweenScale ts = TweenScale.Begin(cardControl4.Card.gameObject, fBoxCardFloatUpTime, cardControl4.Card.transform.localScale * 2.0f);
            ts.onFinished += ExtraGemBoxExtraCardAnimStep4;
            ts.ignoreTimeScale = true;
            TweenAlpha ta = TweenAlpha.Begin(cardControl4.Card.gameObject, fBoxCardShowTime, 1.0f);
            ta.ignoreTimeScale = true;
            Vector3 v = cardControl4.Card.transform.localPosition;
            v.z = -280;
            cardControl4.Card.transform.localPosition = v;
            v = cardControl4.transform.InverseTransformPoint(Vector3.zero);
            v.z = -280;
            TweenPosition tp = TweenPosition.Begin(cardControl4.Card.gameObject, fBoxCardFloatUpTime, v);
            tp.ignoreTimeScale = true;

            GameApp.GetAudioManager().PlayUIAudio("26", 0.0f);

            // The box is hidden as the fourth card leaves. When there is no fourth card, step 8
            // hides it instead.
            NGUITools.SetActive(goBox, false);
            goBox.transform.localPosition = new Vector3(20, Screen.height, 0);
        }
        else
        {
            // With no fourth card, this goes straight to halving the scales and fading the shade.
            ExtraGemBoxAnimStep8(null);
        }
    }

    /// <summary>
    /// When the fourth card finishes fading, the chain moves on to step 8.
    /// </summary>
    private void ExtraGemBoxExtraCardAnimStep4(UITweener tween)
    {
        Vector3 v = cardControl4.Card.transform.localPosition;
        v.y += 100;
        TweenPosition tp = TweenPosition.Begin(cardControl4.Card.gameObject, fBoxCardFadeOutTime, v);
        tp.delay = fBoxCardStayCenterTime;
        // The final fade hands over to ExtraGemBoxAnimStep8.
        tp.onFinished += ExtraGemBoxAnimStep8;
        tp.ignoreTimeScale = true;
        TweenAlpha ta = TweenAlpha.Begin(cardControl4.Card.gameObject, fBoxCardFadeOutTime, 0.0f);
        ta.delay = fBoxCardStayCenterTime;
        ta.ignoreTimeScale = true;
    }

    /// <summary>
    /// Halves every card that exists, because each one flown was doubled. A card that never flew is
    /// not in the sequence only when its control is null.
    /// </summary>
    private void ExtraGemBoxAnimStep8(UITweener tween)
    {
        if (cardControlR)
        {
            cardControlR.Card.transform.localScale = cardControlR.Card.transform.localScale / 2.0f;
        }

        if (cardControlL)
        {
            cardControlL.Card.transform.localScale = cardControlL.Card.transform.localScale / 2.0f;
        }

        // The same halving for the two extra slots.
        if (cardControl3)
        {
            cardControl3.Card.transform.localScale = cardControl3.Card.transform.localScale / 2.0f;
        }

        if (cardControl4)
        {
            cardControl4.Card.transform.localScale = cardControl4.Card.transform.localScale / 2.0f;
        }

        NGUITools.SetActive(goBox, false);
        goBox.transform.localPosition = new Vector3(20, Screen.height, 0);

        TweenAlpha ta = TweenAlpha.Begin(sprtBoxAnimShade.gameObject, 0.5f, 0.0f);
        ta.ignoreTimeScale = true;
        ta.onFinished += ExtraGemBoxAnimStep9;
    }

    private void ExtraGemBoxAnimStep9(UITweener tween)
    {
        GemRewardAnimStep5();
    }

    /// <summary>
    /// The gem earnings always use the counting labels, whatever commonRewardMode is.
    /// </summary>
    private void GemRewardAnimStep5()
    {
        // The label board is shown here, with rows visible as SetGemReward decided.
        NGUITools.SetActive(goEarnBoard, true);
        lblExpNum.text = "0";
        lblGoldNum.text = "0";
        lblExploitNum.text = "0";
        lblExtraGoldNum.text = "0";
        lblExtraExpNum.text = "0";
        // The VIP label is neither reset nor counted in the gem chain. SetGemReward hides its row.
        lblExtraExploitNum.text = "0";

        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from",
                0.0f,
                "to",
                1.0f,
                "time",
                fExpAndGoldNumPulseTime,
                "easetype",
                iTween.EaseType.easeOutCubic,
                "onupdatetarget",
                gameObject,
                "onupdate",
                "GemRewardAnimStep6To7",
                "oncompletetarget",
                gameObject,
                "oncomplete",
                "GemRewardAnimStep6",
                "ignoretimescale",
                false
            )
        );

        GameApp.GetAudioManager().PlayUIAudio("5", 0.0f);
    }

    /// <summary>
    /// Same count-up as the exploit chain, without the VIP label.
    /// </summary>
    private void GemRewardAnimStep6To7(float value)
    {
        lblGoldNum.text = ((int)(rewardGoldNum * value)).ToString();
        lblExpNum.text = ((int)(rewardExpNum * value)).ToString();
        lblExploitNum.text = ((int)(rewardExploitNum * value)).ToString();

        // The extra amounts are always 0 here, because SetGemReward passes zero extras.
        if (isBattleWin)
        {
            lblExtraGoldNum.text = ((int)(rewardExtraGoldNum * value)).ToString();
            lblExtraExpNum.text = ((int)(rewardExtraExpNum * value)).ToString();
            lblExtraExploitNum.text = ((int)(rewardExtraExploitNum * value)).ToString();
        }
    }

    private void GemRewardAnimStep6()
    {
        lblGoldNum.text = rewardGoldNum.ToString();
        lblExpNum.text = rewardExpNum.ToString();
        lblExploitNum.text = rewardExploitNum.ToString();

        if (isBattleWin)
        {
            lblExtraGoldNum.text = rewardExtraGoldNum.ToString();
            lblExtraExpNum.text = rewardExtraExpNum.ToString();
            lblExtraExploitNum.text = rewardExtraExploitNum.ToString();
        }

        GemRewardAnimStep7();
    }

    /// <summary>
    /// Scales in the cards one after another: L, R, 3, 4.
    /// </summary>
    private void GemRewardAnimStep7()
    {
        if (null != cardControlL)
        {
            cardControlL.Card.transform.localScale = cardControlL.Card.transform.localScale;
            cardControlL.Card.transform.localPosition = Vector3.zero;

            Vector3 targetScale = cardControlL.Card.transform.localScale;

            Vector3 startScale = targetScale * 3.0f;

            cardControlL.Card.transform.localScale = startScale;

            iTween.ScaleTo(
                cardControlL.Card.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "GemRewardAnimStep8",
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "GemRewardAnimStep7To8",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            GemRewardAnimStep8();
        }
    }

    private void GemRewardAnimStep7To8()
    {
        if (cardControlL.Card.transform.localScale.x < 200.0f)
        {
            cardControlL.Card.alpha = 1.0f;
        }
    }

    private void GemRewardAnimStep8()
    {
        if (cardControlL)
        {
            cardControlL.Card.alpha = 1.0f;

            GameApp.GetAudioManager().PlayUIAudio("27", 0.0f);
        }

        if (null != cardControlR)
        {
            cardControlR.Card.transform.localScale = cardControlR.Card.transform.localScale;
            cardControlR.Card.transform.localPosition = Vector3.zero;

            Vector3 targetScale = cardControlR.Card.transform.localScale;

            Vector3 startScale = targetScale * 3.0f;

            cardControlR.Card.transform.localScale = startScale;

            iTween.ScaleTo(
                cardControlR.Card.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "GemRewardAnimStep9",
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "GemRewardAnimStep8To9",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            GemRewardAnimStep9();
        }
    }

    private void GemRewardAnimStep8To9()
    {
        if (cardControlR.Card.transform.localScale.x < 200.0f)
        {
            cardControlR.Card.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Finishes the right card, then starts the third one.
    /// </summary>
    private void GemRewardAnimStep9()
    {
        if (cardControlR)
        {
            cardControlR.Card.alpha = 1.0f;

            GameApp.GetAudioManager().PlayUIAudio("27", 0.0f);
        }

        // With no third card, this goes straight to step 10.
        if (null != cardControl3)
        {
            cardControl3.Card.transform.localScale = cardControl3.Card.transform.localScale;
            cardControl3.Card.transform.localPosition = Vector3.zero;

            Vector3 targetScale = cardControl3.Card.transform.localScale;

            Vector3 startScale = targetScale * 3.0f;

            cardControl3.Card.transform.localScale = startScale;

            iTween.ScaleTo(
                cardControl3.Card.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "GemRewardAnimStep10",
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "GemRewardAnimStep9To10",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            GemRewardAnimStep10();
        }
    }

    private void GemRewardAnimStep9To10()
    {
        if (cardControl3.Card.transform.localScale.x < 200.0f)
        {
            cardControl3.Card.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Finishes the third card, then starts the fourth.
    /// </summary>
    private void GemRewardAnimStep10()
    {
        if (cardControl3)
        {
            cardControl3.Card.alpha = 1.0f;

            GameApp.GetAudioManager().PlayUIAudio("27", 0.0f);
        }

        if (null != cardControl4)
        {
            cardControl4.Card.transform.localScale = cardControl4.Card.transform.localScale;
            cardControl4.Card.transform.localPosition = Vector3.zero;

            Vector3 targetScale = cardControl4.Card.transform.localScale;

            Vector3 startScale = targetScale * 3.0f;

            cardControl4.Card.transform.localScale = startScale;

            iTween.ScaleTo(
                cardControl4.Card.gameObject,
                iTween.Hash
                (
                    "scale",
                    targetScale,
                    "time",
                    0.5f,
                    "easetype",
                    iTween.EaseType.easeInCirc,
                    "oncompletetarget",
                    gameObject,
                    "oncomplete",
                    "GemRewardAnimStep11",
                    "onupdatetarget",
                    gameObject,
                    "onupdate",
                    "GemRewardAnimStep10To11",
                    "ignoretimescale",
                    true
                )
            );
        }
        else
        {
            GemRewardAnimStep11();
        }
    }

    private void GemRewardAnimStep10To11()
    {
        if (cardControl4.Card.transform.localScale.x < 200.0f)
        {
            cardControl4.Card.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Finishes the fourth card and ends the gem chain.
    /// </summary>
    private void GemRewardAnimStep11()
    {
        if (cardControl4)
        {
            cardControl4.Card.alpha = 1.0f;

            GameApp.GetAudioManager().PlayUIAudio("27", 0.0f);
        }

        // The gem chain ends here, whether or not a fourth card existed.
        FinishAnim();
    }

	/// <summary>
	/// Chain used by SetCommonReward. It ignores commonRewardMode and always ends in
	/// CommonRewardAnimStep5.
	/// </summary>
	private void CommonRewardAnimStep1()
	{
		TweenAlpha ta = TweenAlpha.Begin(sprtShade.gameObject, 0.5f, 1.0f);
		ta.ignoreTimeScale = true;
		ta.onFinished += CommonRewardAnimStep2;
	}

	/// <summary>
	/// Same structure as the other step 2s, continuing to CommonRewardAnimStep3.
	/// </summary>
	private void CommonRewardAnimStep2(UITweener tween)
	{
		NGUITools.SetActive(goResultBoard.gameObject, true);

		battleTips.enabled = true;
		SetResultBoard(isBattleWin);

		Vector3 targetPos;

		if (isBattleWin)
		{
			targetPos = resultBoardWinPos;

			sprtResult.spriteName = battleWinSprtName;
			sprtResult.MakePixelPerfect();
			sprtResult.alpha = 0.0f;
		}
		else
		{
			targetPos = resultBoardLosePos;

			battleFailedTips.enabled = true;
			SetBattleFailedInfoState(true);

			sprtResult.spriteName = battleLoseSprtName;
			sprtResult.MakePixelPerfect();
			sprtResult.alpha = 1.0f;
		}

		PlayResultAudio();

		iTween.MoveTo(
			goResultBoard,
			iTween.Hash
			(
				"position",
				targetPos,
				"time",
				0.3f,
				"delay", 0,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.easeOutBack,
				"oncompletetarget",
				gameObject,
				"oncomplete",
				"CommonRewardAnimStep3",
				"ignoretimescale",
				true
			)
		);
	}

	/// <summary>
	/// A loss finishes here without showing the reward list.
	/// </summary>
	private void CommonRewardAnimStep3()
	{
		if (isBattleWin)
		{
			Vector3 targetScale = sprtResult.transform.localScale;

			sprtResult.transform.localScale = targetScale * 4.0f;

			iTween.ScaleTo(
				sprtResult.gameObject,
				iTween.Hash
				(
					"scale",
					targetScale,
					"time",
					0.2f,
					"easetype",
					iTween.EaseType.easeInCirc,
					"onupdatetarget",
					gameObject,
					"onupdate",
					"CommonRewardAnimStep3To4",
					"oncompletetarget",
					gameObject,
					"oncomplete",
					"CommonRewardAnimStep4",
					"ignoretimescale",
					true
				)
			);
		}
		else
		{
			FinishAnim();
			PlayResultShowAudio();
		}
	}

	private void CommonRewardAnimStep3To4()
	{
		if (sprtResult.transform.localScale.x < 800.0f)
		{
			sprtResult.alpha = 1.0f;
		}
	}

	private void CommonRewardAnimStep4()
	{
		sprtResult.alpha = 1.0f;

		PlayResultShowAudio();

		iTween.PunchScale(
			goResultBoard,
			iTween.Hash(
				"x",
				0.8f,
				"y",
				0.8f,
				"time",
				0.5f,
				"delay",
				0.0f,
				"oncompletetarget",
				gameObject,
				"oncomplete",
				"CommonRewardAnimStep5"
			)
		);
	}

	/// <summary>
	/// The shared earnings step. Every chain except the gem chain reaches it in common mode, and
	/// the common chain reaches it always. It builds rows and cells from rewardDataList, lays them
	/// out, adds effects and dead cards, then pops the cells in.
	/// </summary>
	private void CommonRewardAnimStep5()
	{
		NGUITools.SetActive(goCommonEarnBoard, true);

		// The template's own scale is the size every cell grows to.
		Vector3 originScale = commonRewardTemplate.transform.localScale;

		Vector3 targetScale = commonRewardTemplate.transform.localScale;

		// Only x and y are zeroed, so z keeps the template's depth while each cell starts
		// invisible.
		originScale.x = originScale.y = 0f;

		// Gold, exp, exploit and prestige become base-info rows. Every other reward becomes an
		// item cell that starts at zero x and y scale and pops in later.
		for (int i = 0; i < rewardDataList.Count; i++)
		{
			if (rewardDataList[i].type == (byte)global::RewardType.AT_GOLD
				|| rewardDataList[i].type == (byte)global::RewardType.AT_EXP
				|| rewardDataList[i].type == (byte)global::RewardType.AT_Feat
				|| rewardDataList[i].type == (byte)global::RewardType.AT_Prestige)
			{
				// Only exploit is split into base, extra and VIP amounts. The other base rows get
				// a single amount.
				bool isExploit = rewardDataList[i].type == (byte)global::RewardType.AT_Feat;
				// AddChild clones the inactive template, so each clone is activated on the next
				// line.
				BaseRewardInfoTemplate baseRewardCtrl = NGUITools.AddChild(gridBaseRewardInfoList.gameObject, baseRewardTemplate.gameObject).GetComponent<BaseRewardInfoTemplate>();
				baseRewardCtrl.gameObject.SetActive(true);
				// For exploit, the split base, extra and VIP amounts come from the stored fields,
				// not from the list entry. The list entry holds their sum.
				baseRewardCtrl.InitData((global::RewardType)rewardDataList[i].type,
					isExploit ? rewardExploitNum : rewardDataList[i].GetNum(),
					isExploit ? rewardExtraExploitNum : 0,
					isExploit ? vipRewwardExtraExploitNum : 0);
				// The "d3" format pads the type to three digits, so type 5 becomes "005". Names
				// then sort as strings in numeric type order.
				baseRewardCtrl.name = rewardDataList[i].type.ToString("d3");

				// Each row runs its own count-up. CommonRewardAnimStep6 waits the same
				// fExpAndGoldNumPulseTime before finishing.
				baseRewardCtrl.StartAnim(fExpAndGoldNumPulseTime);

				// Added to the list that ReadyAnim later destroys.
				baseRewardCtrls.Add(baseRewardCtrl);
			}
			else
			{
				// Each non-base reward becomes its own cell, even when two entries have the same
				// type.
				BlueRewardItemControl rewardCtrl = NGUITools.AddChild(gridCommonRewardList.gameObject, commonRewardTemplate.gameObject).GetComponent<BlueRewardItemControl>();
				// Set before activation, so the cell never shows at full size.
				rewardCtrl.transform.localScale = originScale;
				rewardCtrl.gameObject.SetActive(true);
				rewardCtrl.Init();
				// SetData receives the list entry itself, and IsNeedFx later reads it back through
				// Data.
				rewardCtrl.SetData(rewardDataList[i]);
				// These names set the sort order applied below.
				rewardCtrl.name = GetCommonRewardNameString(rewardDataList[i]);

				commonRewardCtrls.Add(rewardCtrl);
			}
		}

		// Centred before Reposition, so the grid lays the rows out around its new origin.
		Vector3 v = gridBaseRewardInfoList.transform.localPosition;

		// Centres the row on the parent. For example, a cellWidth of 120 with 3 entries gives x =
		// -(120 * 2) / 2 = -120, so the middle cell sits at 0. With no entries the count is -1 and
		// the grid moves right by half a cell, which is harmless because nothing is drawn.
		v.x = -(gridBaseRewardInfoList.cellWidth * (baseRewardCtrls.Count - 1))/ 2.0f;
		gridBaseRewardInfoList.transform.localPosition = v;
		gridBaseRewardInfoList.Reposition();

		// The same centring as the base row. For example, 5 cells at a cellWidth of 100 give x
		// -200.
		v = gridCommonRewardList.transform.localPosition;
		v.x = -(gridCommonRewardList.cellWidth * (commonRewardCtrls.Count - 1)) / 2.0f;
		// The item row is pinned at y -140, and the effects root sits 50 below it and 2 further
		// back in z.
		v.y = -140f;
		gridCommonRewardList.transform.localPosition = v;
		gridCommonRewardList.Reposition();

		// Add particle fx
		for (int i = 0; i < commonRewardCtrls.Count; i++)
		{
			// Effects are created in list order at each cell's current local position. AdjustFxPos
			// corrects those positions a frame later.
			if (IsNeedFx(commonRewardCtrls[i].Data))
			{
				// Effects are spawned under goRewardFxRoot rather than the grid, so Reposition
				// does not move them.
				GameObject go = NGUITools.AddChild(goRewardFxRoot, goRewardFxTemplate).gameObject;
				go.SetActive(true);
				// Cells and effects share local coordinates, because goRewardFxRoot is placed
				// relative to the grid just below.
				go.transform.localPosition = commonRewardCtrls[i].transform.localPosition;
				goRewardFXList.Add(go);
			}
		}

		// The effects root follows the grid's x and sits 50 lower and 2 further back in z.
		Vector3 fxPos = gridCommonRewardList.transform.localPosition;
		fxPos.y -= 50f;
		fxPos.z += 2f;
		goRewardFxRoot.transform.localPosition = fxPos;

		// Sort by name
		commonRewardCtrls.Sort(delegate(BlueRewardItemControl a, BlueRewardItemControl b)
		{
			// The sort changes only the list order, which sets the pop-in order and the effect
			// matching in AdjustFxPos. The grid's child order is left as it was.
			return a.name.CompareTo(b.name);
		});

		// Earn card general settings
		if (currentRewardType == RewardType.eRT_Dreamland && !isDeadCardsInited)
		{
			// A null or empty array adds no cards, but still marks the list as initialised.
			if (deadCards != null && deadCards.Length > 0)
			{
				// Counts only the cards actually created, so centring ignores the ids 0 and -1.
				int cardShowCount = 0;
				for (int i = 0; i < deadCards.Length; i++)
				{
					// Alpha 1 makes each dead card visible at once. The grid itself stays hidden
					// until CheckAfterFinishOperate.
					if (AddCardWithoutClear((int)deadCards[i], gridDeadcardList.transform, false, 1f) != null)
					{
						cardShowCount++;
					}
				}

				// Centres the dead-card row using only the cards actually created. Ids 0 and -1
				// produce nothing.
				v = gridDeadcardList.transform.localPosition;
				v.x = -(gridDeadcardList.cellWidth * (cardShowCount - 1)) / 2.0f;
				v.y = -140f;
				gridDeadcardList.transform.localPosition = v;
			}

            // Set even when there were no dead cards, so a later showing skips this block until
            // SetDreamlandReward clears the flag.
            isDeadCardsInited = true;
		}

		// Play Animations
		if (commonRewardCtrls.Count > 0)
		{
			// Each item starts 0.1 s after the previous one. Only the last item's completion moves
			// on to step 6, so the sequence continues once.
			int PopFXIndex = 0;
			// For example, with 3 cells the delays are 0, 0.1 and 0.2 s, so the last cell finishes
			// at 0.7 s and starts step 6.
			for (int i = 0; i < commonRewardCtrls.Count; i++)
			{
				iTween.ScaleTo(
					commonRewardCtrls[i].gameObject,
					iTween.Hash
					(
						"easetype",
						iTween.EaseType.easeOutBack,
						"time",
						0.5f,
						"delay",
						0.1f * i,
						"scale",
						targetScale,
						"oncompletetarget",
						gameObject,
						"oncomplete",
						i == commonRewardCtrls.Count - 1 ? "CommonRewardAnimStep6" : string.Empty
					)
				);

				// PopFXIndex walks the effects in step with the cells that need one, and the bound
				// check guards against a mismatch.
				if (IsNeedFx(commonRewardCtrls[i].Data) && PopFXIndex < goRewardFXList.Count)
				{
					iTween.ScaleTo(
						goRewardFXList[PopFXIndex++],
						iTween.Hash
						(
							"easetype",
							iTween.EaseType.easeOutBack,
							"time",
							0.5f,
							"delay",
							0.1f * i,
							"scale",
							Vector3.one * 15f
						)
					);
				}
			}

			// Started after the tweens so the effects are corrected once the grid has placed its
			// children.
			StartCoroutine(AdjustFxPos());
		}
		else
		{
			// With no item cells, step 6 still runs, so the base rows' wait and FinishAnim happen.
			CommonRewardAnimStep6();
		}
	}

	/// <summary>
	/// Re-places each effect on its cell once the grid has laid the cells out.
	/// </summary>
	IEnumerator AdjustFxPos()
	{
		// Waits one frame because the grid's Reposition only places the children on the next
		// frame. Reading their positions earlier would put the effects at the old spots.
		yield return null;// 延迟一帧获取 按钮位置才会正确

		// Restarts the running index so the effects are matched again from the first one.
		int PopFXIndex = 0;

		// Adjust card fx pos
		for (int i = 0; i < commonRewardCtrls.Count; i++)
		{
			// Effects are matched to controls by a running index over the controls that need one.
			// This follows the order the controls are in after the name sort, which can differ
			// from the order the effects were created in, so their positions are set again here.
			if (IsNeedFx(commonRewardCtrls[i].Data) && PopFXIndex < goRewardFXList.Count)
			{
				goRewardFXList[PopFXIndex++].transform.localPosition = commonRewardCtrls[i].transform.localPosition;
			}
		}
	}

	/// <summary>
	/// Waits for the base rows when there are any, otherwise finishes at once.
	/// </summary>
	private void CommonRewardAnimStep6()
	{
		if(baseRewardCtrls.Count>0)
		{
            // Waits for the base-row count-ups, which run for fExpAndGoldNumPulseTime, before
            // finishing.
            StartCoroutine(DelayFinish(fExpAndGoldNumPulseTime));
        }
        else
        {
            FinishAnim();
        }

        
	}
    /// <summary>
    /// WaitForSeconds follows Time.timeScale, so a slowed game delays the finish.
    /// </summary>
    IEnumerator DelayFinish(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        FinishAnim();
    }
	/// <summary>
	/// The last step of every chain, and the point where the window takes input again.
	/// </summary>
	private void FinishAnim()
	{
        // A log call only.
        Debuger.Log("Finish Anim!!");
		// Opens the level-up window once and clears both counters so it does not open again.
		if (MiscData.Instance().LvUpGainAP > 0)
		{
			// Checked on every finish. Once the counters are cleared, later showings skip the
			// window.
			GameApp.GetUIManager().OpenWnd(AllWndName.LevelUpWnd, true);
			MiscData.Instance().LvUpGainAP = 0;
			GameApp.GetMainRole().lvUpGainAP = 0;
		}

        // Enabling the shade collider lets the shade take clicks only after the animation ends.
        sprtShade.GetComponent<Collider>().enabled = true;
        // The replay button comes back only at the end.
        NGUITools.SetActive(goReplayButton.gameObject, true);

        // Lifting the shield is what lets the player tap the board's buttons again.
        goButtonOperShield.SetActive(false);

        // ShareBtn stays hidden after this call, because _AddShareBtnEvent deactivates it.
        _AddShareBtnEvent();
    }

    /// <summary>
    /// Replaces whatever the slot holds with a new card built from dbID, and returns its control.
    /// It returns null for the ids 0 and -1.
    /// </summary>
    private CardTemplateControl SetCard(int dbID, Transform cardSlot, bool isChip = false)
    {
        // Destroy all children
        GameObject[] ChildToDestory = new GameObject[cardSlot.childCount];
        for (int i = 0; i < cardSlot.childCount; i++)
        {
            ChildToDestory[i] = cardSlot.GetChild(i).gameObject;
        }
        for (int i = 0; i < ChildToDestory.Length; i++)
        {
            NGUITools.Destroy(ChildToDestory[i]);
            ChildToDestory[i] = null;
        }

        //during guide ,there maybe not have the card static data
        if (dbID == 0 || dbID == -1)
            return null;

        // Stays -1 unless the id is special, and it decides which init call runs below.
        int specialCardId = -1;
        // Special cards are drawn on the captain's template and are never shown as chips.
        if (CommonFunc.IsSpecialCard(dbID))
        {
            specialCardId = dbID;
            dbID = CardData.Instance().GetCaptainDBID();
            isChip = false;
        }

        // The card prefab is loaded through the resource manager on every call.
        GameObject goPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;

        GameObject go = NGUITools.AddChild(cardSlot.gameObject, goPrefab);

        CardTemplateControl DataScript = go.GetComponent<CardTemplateControl>();




        if (specialCardId > 0)
        {
            // Only positive special ids take this path. Any other id needs pet data for its
            // database id.
            DataScript.SpecialCardInit(specialCardId.ToString(), false, false, 0.85f);
        }
        else
        {
            // A non-special id must resolve in the pet table, because .Card is read on the result
            // directly.
            DataScript.CardInit(DBManager.GetDBPet().GetPetData(dbID).Card, false, false, 0.85f);
        }
        // Cards are created invisible. The animation steps fade them in.
        DataScript.Card.alpha = 0.0f;

        // Chips get the mask overlay copied from the card sprite, placed at z -3 so it draws in
        // front.
        if (isChip)
        {
            SprtStateCopy chipCard = NGUITools.AddChild(DataScript.gameObject, sprtChipMask.gameObject).GetComponent<SprtStateCopy>();
            chipCard.texCopyTarget = DataScript.Card;
            Vector3 chipPos = chipCard.transform.localPosition;
            chipPos.z = -3.0f;
            chipCard.transform.localPosition = chipPos;
        }

        // The caller stores this as the slot's control.
        return DataScript;
    }

    /// <summary>
    /// Like SetCard, but it appends without clearing the slot and takes the starting alpha.
    /// CommonRewardAnimStep5 uses it to fill the dead-card grid.
    /// </summary>
    private CardTemplateControl AddCardWithoutClear(int dbID, Transform cardSlot, bool isChip = false, float alpha = 0)
    {
        //during guide ,there maybe not have the card static data
        if (dbID == 0 || dbID == -1)
            return null;

        // Special ids are redirected to the captain's template, as in SetCard.
        int specialCardId = -1;
        if (CommonFunc.IsSpecialCard(dbID))
        {
            specialCardId = dbID;
            dbID = CardData.Instance().GetCaptainDBID();
            isChip = false;
        }

        // Each call adds another child, so calling this twice for one id adds two cards.
        GameObject goPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        GameObject go = NGUITools.AddChild(cardSlot.gameObject, goPrefab);

        CardTemplateControl DataScript = go.GetComponent<CardTemplateControl>();

        if (specialCardId > 0)
        {
            DataScript.SpecialCardInit(specialCardId.ToString(), false, false, 0.85f);
        }
        else
        {
            DataScript.CardInit(DBManager.GetDBPet().GetPetData(dbID).Card, false, false, 0.85f);
        }
        // The default alpha of 0 hides the card. CommonRewardAnimStep5 passes 1.
        DataScript.Card.alpha = alpha;

        if (isChip)
        {
            SprtStateCopy chipCard = NGUITools.AddChild(DataScript.gameObject, sprtChipMask.gameObject).GetComponent<SprtStateCopy>();
            chipCard.texCopyTarget = DataScript.Card;
            Vector3 chipPos = chipCard.transform.localPosition;
            chipPos.z = -3.0f;
            chipCard.transform.localPosition = chipPos;
        }

        return DataScript;

    }

    /// <summary>
    /// Decides which item cells get a particle effect. Both the spawn loop and the position pass in
    /// AdjustFxPos must agree on it.
    /// </summary>
    private bool IsNeedFx(DBRewardRuleItemData data)
    {
        // Chips, national-treasure pieces, forever cards and jewel chips always get an effect.
        // Star cards get one only when their rank is above gold.
        if (data.type == (byte)global::RewardType.AT_EquipChip || data.type == (byte)global::RewardType.AT_NationalTreasurePiece ||
            data.type == (byte)global::RewardType.AT_ForeverCard || data.type == (byte)global::RewardType.AT_JewelChip)
        {
            return true;
        }

        if (data.type == (byte)global::RewardType.AT_CARD)
        {
            // For star cards, paramList[0] is the card id, matching how the Set*Reward methods
            // fill it.
            DBPetData petData = DBManager.GetDBPet().GetPetData(data.paramList[0]);
            // A card id with no pet data gets no effect.
            if (petData != null)
            {
                return petData.Rank > (short)PetRank.PR_Gold;
            }
        }

        return false;
    }

    /// <summary>
    /// Switches both halves of the board between two sprite names. ExploitRewardAnimStep2 passes
    /// true even on a non-piece loss.
    /// </summary>
    private void SetResultBoard(bool isNormal)
    {
        if (isNormal)
        {
            sprtResultBoardLeft.spriteName = "dunpai";
            sprtResultBoardRight.spriteName = "dunpai";
        }
        else
        {
            sprtResultBoardLeft.spriteName = "dunpai2";
            sprtResultBoardRight.spriteName = "dunpai2";
        }
    }

    /// <summary>
    /// Showing the group also sets each guide button's look and its enabled flag. Hiding it leaves
    /// the listeners in place, because the whole group is inactive.
    /// </summary>
    private void SetBattleFailedInfoState(bool isEnable)
    {
        // The group is toggled first, so the sprite changes below apply to an active hierarchy
        // when enabled.
        goBattleFailedGuideInfo.SetActive(isEnable);

        // The buttons are only reconfigured on enable, so their state comes from the moment of the
        // loss.
        if (isEnable)
        {
            if (null != goBtnBuyEgg)
            {
                UIEventListener.Get(goBtnBuyEgg).onClick = OnFailedBtnBuyEggClicked;
            }

            if (null != goBtnStrong)
            {
                UIEventListener.Get(goBtnStrong).onClick = OnFailedBtnStrongClicked;
            }

            if (null != goBtnExplore)
            {
                // Each button is expected to have children named "Background" and "Icon". Find
                // returns null for a missing child.
                UISprite background = goBtnExplore.transform.Find("Background").GetComponent<UISprite>();
                UISprite icon = goBtnExplore.transform.Find("Icon").GetComponent<UISprite>();
                HUDWnd wnd = GameApp.GetUIManager().GetWnd(AllWndName.HUDWnd) as HUDWnd;

                // The collider stays enabled in both states. Only the flag decides whether a click
                // acts, so a greyed button still takes the tap.
                if (GameApp.Instance().NewBie && !wnd.IsFirstExploreOpen)
                {
                    goBtnExplore.GetComponent<Collider>().enabled = true;
                    isExploreBtnEnabled = false;
                    background.spriteName = "FangAnNiuQuSe";
                    icon.spriteName = "TangSuo2";
                }
                else
                {
                    goBtnExplore.GetComponent<Collider>().enabled = true;
                    isExploreBtnEnabled = true;
                    background.spriteName = "FangAnNiu";
                    icon.spriteName = "TangSuo";
                }

                UIEventListener.Get(goBtnExplore).onClick = OnFailedBtnExploreClicked;
            }

            if (null != goBtnExam)
            {
                UISprite background = goBtnExam.transform.Find("Background").GetComponent<UISprite>();
                UISprite icon = goBtnExam.transform.Find("Icon").GetComponent<UISprite>();
                HUDWnd wnd = GameApp.GetUIManager().GetWnd(AllWndName.HUDWnd) as HUDWnd;

                // For exam, being in newbie mode alone greys the button.
                if (GameApp.Instance().NewBie)
                {
                    goBtnExam.GetComponent<Collider>().enabled = true;
                    isExamBtnEnabled = false;
                    background.spriteName = "FangAnNiuQuSe";
                    icon.spriteName = "ShiLian2";
                }
                else
                {
                    goBtnExam.GetComponent<Collider>().enabled = true;
                    isExamBtnEnabled = true;
                    background.spriteName = "FangAnNiu";
                    icon.spriteName = "ShiLian";
                }

                UIEventListener.Get(goBtnExam).onClick = OnFailedBtnExamClicked;
            }

            if (null != goBtnEquip)
            {
                UISprite background = goBtnEquip.transform.Find("Background").GetComponent<UISprite>();
                UISprite icon = goBtnEquip.transform.Find("Icon").GetComponent<UISprite>();

                // For example, a newbie whose highest map is 6 sees equip greyed, and one whose
                // highest map is 7 sees it active.
                if (GameApp.Instance().NewBie && LevelData.Instance().GetMaxMapID() < 7)
                {
                    goBtnEquip.GetComponent<Collider>().enabled = true;
                    isEquipBtnEnabled = false;
                    background.spriteName = "FangAnNiuQuSe";
                    icon.spriteName = "FaBao2";
                }
                else
                {
                    goBtnEquip.GetComponent<Collider>().enabled = true;
                    isEquipBtnEnabled = true;
                    background.spriteName = "FangAnNiu";
                    icon.spriteName = "FaBao";
                }

                UIEventListener.Get(goBtnEquip).onClick = OnFailedBtnEquipClicked;
            }

            if (null != goBtnIllusion)
            {
                UISprite background = goBtnIllusion.transform.Find("Background").GetComponent<UISprite>();
                UISprite icon = goBtnIllusion.transform.Find("Icon").GetComponent<UISprite>();
                HUDWnd wnd = GameApp.GetUIManager().GetWnd(AllWndName.HUDWnd) as HUDWnd;

                // Illusion is greyed for newbies only while the HUD's SetOpenTower is false.
                if (GameApp.Instance().NewBie && !wnd.SetOpenTower)
                {
                    goBtnIllusion.GetComponent<Collider>().enabled = true;
                    isIllusionBtnEnabled = false;
                    background.spriteName = "FangAnNiuQuSe";
                    icon.spriteName = "HuanJing2";
                }
                else
                {
                    goBtnIllusion.GetComponent<Collider>().enabled = true;
                    isIllusionBtnEnabled = true;
                    background.spriteName = "FangAnNiu";
                    icon.spriteName = "HuanJing";
                }

                // The listener is assigned with =, so repeated enables replace it instead of
                // stacking.
                UIEventListener.Get(goBtnIllusion).onClick = OnFailedBtnIllusionClicked;
            }
        }
    }

    /// <summary>
    /// The indexes run 1 to 6, in the order buy egg, strong, explore, exam, equip, illusion. They
    /// are stored on BattleWnd.
    /// </summary>
    private void OnFailedBtnBuyEggClicked(GameObject go)
    {
        FollowBattleFailedGuide(1);     // "Get Egg"
    }

    private void OnFailedBtnStrongClicked(GameObject go)
    {
        FollowBattleFailedGuide(2);
    }

    /// <summary>
    /// A greyed button still takes the tap, but does nothing.
    /// </summary>
    private void OnFailedBtnExploreClicked(GameObject go)
    {
        if (isExploreBtnEnabled)
        {
            FollowBattleFailedGuide(3);
        }
    }

    private void OnFailedBtnExamClicked(GameObject go)
    {
        if (isExamBtnEnabled)
        {
            FollowBattleFailedGuide(4);
        }
    }

    private void OnFailedBtnEquipClicked(GameObject go)
    {
        if (isEquipBtnEnabled)
        {
            FollowBattleFailedGuide(5);
        }
    }

    private void OnFailedBtnIllusionClicked(GameObject go)
    {
        if (isIllusionBtnEnabled)
        {
            FollowBattleFailedGuide(6);
        }
    }

    /// <summary>
    /// The index tells the battle window which guide button was pressed. Closing it and clearing
    /// the camera mode happen before the scene changes.
    /// </summary>
    private void FollowBattleFailedGuide(int index)
    {
        // If no BattleWnd is found, the click does nothing.
        BattleWnd wnd = GameApp.GetUIManager().GetWnd(AllWndName.BattleWnd) as BattleWnd;
        if (null != wnd)
        {
            // The index is stored before the window closes, so the battle window's code can read
            // which button was used.
            wnd.ClickedBattleFailedButtonIndex = index;
            wnd.CloseWnd();

            // The camera mode flag is cleared before any scene change below.
            GameApp.GetCameraManager().ClearCameraModeFlag();

            // 探险
            if (3 == index)
            {
                PushMapWnd pushMapWnd = GameApp.GetUIManager().GetWnd(AllWndName.PushMapWnd) as PushMapWnd;
                // The search starts from the highest map the player has reached.
                int maxMapID = LevelData.Instance().GetMaxMapID();
                ExploreDBData mapToEnter = null;
                bool enableMap = false;

                // Searches from the highest unlocked map downwards for the first map with enough
                // stars to enter. If none qualifies, a notice is shown instead.
                for (int i = maxMapID; i > 0; i--)
                {
                    // For example, with maxMapID 5, if map 5 needs 30 stars and 20 are counted,
                    // map 4 is checked next.
                    mapToEnter = DBManager.GetDBExplore().GetExploreDBDataByMapID(i);
                    if (mapToEnter != null)
                    {
                        if (pushMapWnd.CountMapStar(i) >= mapToEnter.NeedStarNum)
                        {
                            enableMap = true;
                            break;
                        }
                    }
                }

                if (!enableMap)
                {
                    // Shown when no map from maxMapID down to 1 has enough stars.
                    GameApp.GetUIManager().PopNotifyMessageWnd("126", true);
                }
                else
                {
                    // Enters the chosen map without changing scene, and focuses the push-map
                    // window on it.
                    ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                    scene.Explore(mapToEnter.ID, false);
                    // FocusID is set after Explore is called.
                    pushMapWnd.FocusID = mapToEnter.ID;
                }

            }
            else
            {
                // Every guide button except explore leaves through the login scene, tagged so it
                // knows the reason for the change.
                GameApp.GetScenesManager().ChangeScene(
                        GameApp.GetScenesManager().GetLoginScene().SceneName,
                        PreviousSceneEnum.eBattleFailedGuide
                    );
            }
        }
    }

    //动画接口
    private void OnBoxClicked(GameObject go)
    {
        // Cleared before anything else so a second click while opening is ignored.
        if (isBoxCanClick)
        {
            isBoxCanClick = false;
            // Starts the opening clip that ReadyAnim rewound.
            animBox.Play("BoxOpen");

            for (int i = 0; i < boxEffects.Length; i++)
            {
                boxEffects[i].Play();
            }

            for (int i = 0; i < boxAnimEffects.Length; i++)
            {
                // Each animation plays once rather than looping, so it ends on its own after the
                // opening.
                boxAnimEffects[i].wrapMode = WrapMode.Once;
                boxAnimEffects[i].Play();
            }

            // A log call only.
            Debuger.Log("Current reward type : " + currentRewardType);
            // The reward type decides which card sequence follows the opening. Everything that is
            // not gem or exploit-style uses the single right-card sequence.
            if (currentRewardType == RewardType.eRT_PIECE_AND_GEM)
            {
                // The gem coroutine flies out up to four cards.
                StartCoroutine(ExtraGemBoxAnimStep3To4());
            }
            else if (currentRewardType == RewardType.eRT_EXPLOIT
                || currentRewardType == RewardType.eRT_PIECE
                || currentRewardType == RewardType.eRT_GUILD_BOSS)
            {
                // The exploit coroutine flies out the left card and then the right.
                StartCoroutine(ExtraExloitBoxAnimStep3To4());
            }
            else
            {
                // This branch also covers eRT_Dreamland and eRT_COMMON_REWARD. A box opened for
                // those goes on through GoldExpAndCardAnimStep6, which in common mode calls
                // CommonRewardAnimStep5.
                StartCoroutine(ExtraBoxAnimStep3To4());
            }

            // The opening sound plays on every open, whether it was tapped or automatic.
            GameApp.GetAudioManager().PlayUIAudio("28", 0.0f);
        }
    }

    /// <summary>
    /// Chosen by outcome as the board drops in.
    /// </summary>
    private void PlayResultAudio()
    {
        if (isBattleWin)
        {
            GameApp.GetAudioManager().PlayUIAudio("22", 0.0f);
        }
        else
        {
            GameApp.GetAudioManager().PlayUIAudio("24", 0.0f);
        }
    }

    /// <summary>
    /// Chosen by outcome as the result sprite lands or the loss ends.
    /// </summary>
    private void PlayResultShowAudio()
    {
        if (isBattleWin)
        {
            GameApp.GetAudioManager().PlayUIAudio("23", 0.0f);
        }
        else
        {
            GameApp.GetAudioManager().PlayUIAudio("25", 0.0f);
        }
    }

    private void _ShareBtnOnClick(GameObject go)
    {
        string titleString = GameApp.GetLocalization().GetText("UILocal", "50403");
    }

    /// <summary>
    /// FinishAnim calls this and ReadyAnim calls _HideShareBtnEvent, so ShareBtn stays inactive
    /// before and after the animation.
    /// </summary>
    private void _AddShareBtnEvent()
    {
        NGUITools.SetActive(ShareBtn, false);
    }


    private void _HideShareBtnEvent()
    {
        NGUITools.SetActive(ShareBtn, false);
    }

    /// <summary>
    /// Closes the waiting window only if it is open, so it is called safely when the window is
    /// already closed.
    /// </summary>
    private void _CloseWaitingWnd()
    {
        // Read with no null check, so a WaitingWnd must be registered.
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd(AllWndName.WaitingWnd) as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }

    /// <summary>
    /// Turns the share result code into a reward popup or a notice, after closing the waiting
    /// window.
    /// </summary>
    private void _ShowSuccessMessage(uint errorcode)
    {
        // The waiting window is closed first, whatever the code is.
        _CloseWaitingWnd();
        Debuger.Log("_ShowSuccessMessage:");
        // Stays empty for codes of 2 and above, and then no reward window opens.
        List<DBRewardRuleItemData> itemlist = new List<DBRewardRuleItemData>();
        if (errorcode == 0)
        {
            DBRewardRuleItemData data = new DBRewardRuleItemData();
            data.type = (byte)global::RewardType.AT_DIAMOND;
            // The gem amount comes from the configured Money value, not from the callback's num.
            data.paramList.Add((int)DBManager.GetDBFileMerge().WeChatData.Money);
            itemlist.Add(data);
        }

        // Error code 0 grants gems plus the configured item, and 1 grants only the item. Code 2
        // produces an empty list and shows the already-shared notice.
        if (errorcode <= 1)
        {
            DBRewardRuleItemData itemReward = new DBRewardRuleItemData();
            // The item keeps the configured reward type.
            itemReward.type = DBManager.GetDBFileMerge().WeChatData.Data.type;

            // Copies every parameter except the last, then appends GetNum() in its place, so the
            // count always comes from GetNum.
            for (int index = 0; index < DBManager.GetDBFileMerge().WeChatData.Data.paramList.Count - 1; index++)
            {
                itemReward.paramList.Add(DBManager.GetDBFileMerge().WeChatData.Data.paramList[index]);
            }

            // For example, configured parameters [id, 5] give [id, GetNum()]. The last slot always
            // comes from GetNum.
            int itemCount = DBManager.GetDBFileMerge().WeChatData.Data.GetNum();
            itemReward.paramList.Add(itemCount);
            itemlist.Add(itemReward);
        }

        // Codes 0 and 1 both reach this branch, because each adds at least the item.
        if (itemlist.Count > 0)
        {
            // The reward window is opened over BattleWnd and filled straight away through its
            // Instance.
            GameApp.GetUIManager().OpenWnd(AllWndName.ActiveRewardWnd, AllWndName.BattleWnd, true);
            string titleString = GameApp.GetLocalization().GetText("UILocal", "50268");
            ActiveRewardWnd.Instance.Show(titleString, itemlist, ActiveRewardWnd.WinStyle.Blue);
        }
        else if (errorcode == 2)                    //已经分享过了
        {
            // Only code 2 shows the notice. Codes above 2 show nothing.
            string strText = GameApp.GetLocalization().GetText("UILocal", "50426");
            GameApp.GetUIManager().PopNotifyMessageWnd(strText, true);
        }
    }

    /// <summary>
    /// Must be paired with RemoveDelegate. Otherwise the SDK data keeps calling back into a
    /// destroyed window.
    /// </summary>
    public void RegDelegate()
    {
        // Subscribes with +=, so calling this twice makes each change run _ShowSuccessMessage
        // twice.
        SDKData.Instance().OnChanged += _OnChanged;
    }

    /// <summary>
    /// Removes one subscription.
    /// </summary>
    public void RemoveDelegate()
    {
        SDKData.Instance().OnChanged -= _OnChanged;
    }

    /// <summary>
    /// The SDK callback forwards only the error code. num is ignored.
    /// </summary>
    void _OnChanged(uint errorcode, uint num)
    {
        _ShowSuccessMessage(errorcode);
    }

    /// <summary>
    /// Delegates to CommonFunc. CommonRewardAnimStep5 sorts the item cells by the names it returns.
    /// </summary>
    private string GetCommonRewardNameString(DBRewardRuleItemData reward)
    {
        return CommonFunc.GetCommonRewardNameString(reward);
    }
}
