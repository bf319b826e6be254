/*
 * Shows up to twelve monster cards in four teams of three, each row with its HP and attack.
 * MonstersDetailWndComponent builds the four MonsterGroup panels and their three MonsterInfoItem
 * rows once. It then feeds each row a card id and level from a LevelDBData. Each row computes HP
 * and attack from the pet database, scales them by percent factors taken from tower data or from
 * an open LevelWnd or SaoDangWnd, and adds degree bonuses. InitGuildBossInfo reuses that path,
 * then overwrites HP and attack with live guild boss values. Clicking a card opens PreviewWnd and
 * hides the window beneath until the preview closes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Team header that swaps its background sprite and localized title by a 1-based team number.
/// </summary>
public class MonsterGroup : MonoBehaviour {
    public UISprite sprtBackground;
    public UILabel lblTitle;

    /// <summary>
    /// Indexed by team number minus one; the four entries match the four teams that
    /// MonstersDetailWndComponent lays out.
    /// </summary>
    public string[] teamBgsSprtName = new string[] {
        "diban2(9)",
        "diban22(9)",
        "diban23(9)",
        "diban24(9)"
    };

    /// <summary>
    /// Keys looked up in the "UILocal" table, indexed the same way as teamBgsSprtName.
    /// </summary>
    public string[] teamTitlesTextId = new string[] {
        "20001",
        "20002",
        "20003",
        "20004"
    };

    /// <summary>
    /// teamNum must be 1 to 4: team 1 reads index 0 and team 4 reads index 3, while any other value
    /// falls outside both arrays.
    /// </summary>
    public void SetTeamNum(int teamNum)
    {
        sprtBackground.spriteName = teamBgsSprtName[teamNum - 1];
        lblTitle.text = GameApp.GetLocalization().GetText("UILocal", teamTitlesTextId[teamNum - 1]);
    }
}

/// <summary>
/// One monster row: a card preview, HP shown as a number or as a percent bar, and attack with its
/// type icon; goEmptyInfo replaces all three when the slot has no monster.
/// </summary>
public class MonsterInfoItem : MonoBehaviour {
    public UISprite sprtBackground;
    public GameObject goATKInfo;
    public GameObject goHPInfo;
    public GameObject goCardInfo;
    public GameObject goEmptyInfo;
    public GameObject goCardRoot;
    public UILabel lblHp;
    public GameObject goHpPercent;
    public UILabel lblHpPercent;
    public UISlider sldHpPercent;
    public UILabel lblATK;
    public UISprite icoAtkType;

    /// <summary>
    /// Created on the first non-empty SetMonsterInfo and reused by every later call on this row.
    /// </summary>
    private CardTemplateControl cardControl;
    private int monsterId;
    private int monsterLevel;
    private int cardDegree = 0;

    /// <summary>
    /// Percent factors where 100 means unscaled; kept as fields along with cardDegree so
    /// OnCardClicked can hand PreviewWnd the same scaling this row used.
    /// </summary>
    private int atkFactor = 100;
    private int hpFactor = 100;

    /// <summary>
    /// Holds the maxHp from the last SetHp call: -1 after the computed path in SetMonsterInfo, or a
    /// real maximum after a percent-mode call.
    /// </summary>
    private int maxHpValue;

    /// <summary>
    /// Scaling source is chosen in order: towerData if given, else an open LevelWnd, else an open
    /// SaoDangWnd, else factors stay 100, tupoNum stays -1 and cardDegree stays 0.
    /// </summary>
    public void SetMonsterInfo(int id, int level, TowerLevelData towerData = null) {
        int TUPO_NONE = -1;
        int tupoNum = TUPO_NONE;
        // 基础属性加成过程。
        int baseAtkFactor = 100;
        int baseHpFactor = 100;
        // Rows are reused across InitMonsterInfo calls, so the factors are reset here; otherwise a
        // previous level's multipliers would carry into this monster.
        atkFactor = 100;
        hpFactor = 100;
        int zhuangShuShenQiAddHpFactor = 0;
        int zhuangShuShenQiAddAttackFactor = 0;

        cardDegree = 0;

        monsterId = id;
        monsterLevel = level;

        // Id 0 marks an empty slot; the row only switches to its placeholder and the card preview
        // is left untouched.
        if (id == 0) {
            SetMonsterInfoVisible(false);
            
            return;
        }

        SetMonsterInfoVisible(true);

        // create the card preview
        if (null == cardControl) {
            // Loading, instantiating and the click hookup happen together inside the null check,
            // so the handler is registered exactly once per row.
            GameObject previewCardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
            cardControl = NGUITools.AddChild(goCardRoot, previewCardPrefab).GetComponent<CardTemplateControl>();

            UIEventListener.Get(cardControl.gameObject).onClick = OnCardClicked;
        }

        // set card data
        cardControl.CardInit(DBManager.GetDBPet().GetPetData(monsterId).Card, false, true, 0.95f);
        // The new Pet supplies DBData (rank, attack type) used below and gives OnCardClicked the
        // level to preview.
        cardControl.myPet = new Pet(monsterId);
        cardControl.myPet.Level = (uint)monsterLevel;
        // set card level
        cardControl.lV.text = monsterLevel.ToString();

        // if using tower data
        if (towerData != null) {
            // In tower mode the level passed in is replaced by one picked from the card's rank,
            // and ATKAdd and HPAdd become the percent factors.
            monsterLevel = towerData.GetLevelByRank(cardControl.myPet.DBData.Rank);
            cardControl.myPet.Level = (uint)monsterLevel;
            cardControl.lV.text = monsterLevel.ToString();

            Vector3 textLevelPos = cardControl.lV.transform.localPosition;
            // This position change is never reverted in the other branch, so the label keeps z -30
            // on later calls for the same row.
            textLevelPos.z = -30f;
            // modify level num label position
            cardControl.lV.transform.localPosition = textLevelPos;
				
            atkFactor = towerData.ATKAdd;
            hpFactor = towerData.HPAdd;

            cardDegree = towerData.Degree;
        } else {
            // 关卡
            LevelWnd levelWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
            // 征服
            SaoDangWnd saoDangWnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
            // 设置攻击、血量系数
            int completeLevelCount = 0;

            // The number of finished conditions picks the multiplier pair: 0 uses Multi1, 1 uses
            // Multi2, 2 or 3 use Multi3. For example, easy and normal finished gives 2, so
            // ATKMulti3 and HPMulti3. A null perLevel leaves the count at 0.
            if (levelWnd != null && levelWnd.IsOpen()) {
                PerLevelData perLevel = LevelData.Instance().GetDataByID(levelWnd.levelDBData.ID);
                if (perLevel != null) {
                    if (perLevel.bEasyConditionFinished) {
                        completeLevelCount += 1;
                    }

                    if (perLevel.bNormalConditionFinished) {
                        completeLevelCount += 1;
                    }

                    if (perLevel.bHardConditionFinished) {
                        completeLevelCount += 1;
                    }
                }

                if (completeLevelCount == 0) {
                    atkFactor = levelWnd.levelDBData.ATKMulti1;
                    hpFactor = levelWnd.levelDBData.HPMulti1;
                } else if (completeLevelCount == 1) {
                    atkFactor = levelWnd.levelDBData.ATKMulti2;
                    hpFactor = levelWnd.levelDBData.HPMulti2;
                } else {
                    atkFactor = levelWnd.levelDBData.ATKMulti3;
                    hpFactor = levelWnd.levelDBData.HPMulti3;
                }
               
                // tupoNum feeds CalcHP and CalcATK, and cardDegree feeds the degree bonus lookup
                // below.
                tupoNum = levelWnd.levelDBData.Tupo;

                cardDegree = levelWnd.levelDBData.Degree;

                // 增加装属性。
                List<int> RadarValues = new List<int>();
                // Writes flat attack and HP bonuses into the two ref ints; they are added after
                // percent scaling, not scaled themselves.
                ShenQiData.Instance().ComputeMonAllAttackHpValue(id, level, levelWnd.levelDBData.ZhuanShuShenQi, levelWnd.levelDBData.ShenQi1, levelWnd.levelDBData.ShenQi2, ref zhuangShuShenQiAddAttackFactor, ref zhuangShuShenQiAddHpFactor, ref RadarValues);
            } else if (saoDangWnd != null && saoDangWnd.IsOpen()) {
                // This path has a single multiplier pair with no condition count, and no ShenQi
                // bonus, so those bonuses stay 0.
                atkFactor = saoDangWnd.shiLianDbData.ATKMulti;
                hpFactor = saoDangWnd.shiLianDbData.HPMulti;

                tupoNum = saoDangWnd.shiLianDbData.Tupo;
                
                cardDegree = saoDangWnd.shiLianDbData.Degree;
            }
        }

        // Degree comes from whichever source was chosen above, or 0 when there was none.
        cardControl.SetJingJieFakeLevel((uint)cardDegree);

        // Final HP is CalcHP at base factor 100, times hpFactor / 100, plus degree_hp_add and the
        // ShenQi HP bonus; attack is built the same way. Integer division truncates after
        // multiplying. For example, base 1234 at hpFactor 150 gives 185100 / 100 = 1851, and a
        // degree bonus of 200 makes 2051.
        int degree_atk_add = 0;
        int degree_hp_add = 0;

        // Degree bonuses are flat totals for the given degree and stay 0 when the card has no
        // degree data.
        CardDegreeLevelData degreeData = CardDegreeData.Instance().GetCardDegreeLevelData((uint)monsterId);
        if (degreeData != null) {
            degree_atk_add = (int)degreeData.GetTotalAttack(cardDegree);
            degree_hp_add = (int)degreeData.GetTotalBlood(cardDegree);
        }

        // set max hp value
        SetHp(CalcHP(monsterId, monsterLevel, tupoNum, baseHpFactor) * hpFactor / 100 + degree_hp_add + zhuangShuShenQiAddHpFactor, false, -1);
        // set attack power value
        SetATK(cardControl.myPet.DBData.ATK_Type, CalcATK(monsterId, monsterLevel, tupoNum, baseAtkFactor) * atkFactor / 100 + degree_atk_add + zhuangShuShenQiAddAttackFactor);

        // Logs raw values next to factors and bonuses; CalcHP and CalcATK run a second time here
        // to get the unscaled numbers.
        Debuger.Log(string.Format("Card : {0} Hp factor : {1}-{2}, origin HP value : {3} Degree hp add : {4}, ATK factor : {5}-{6}, origin ATK value : {7} Degree atk add : {8}.", id, baseHpFactor, hpFactor, CalcHP(monsterId, monsterLevel, tupoNum, baseHpFactor), degree_hp_add, baseAtkFactor, atkFactor, CalcATK(monsterId, monsterLevel, tupoNum, baseAtkFactor), degree_atk_add));
    }

    /// <summary>
    /// Exactly one of the two states is shown: the three info blocks or the empty placeholder.
    /// </summary>
    public void SetMonsterInfoVisible(bool isVisible) {
        NGUITools.SetActive(goHPInfo, isVisible);
        NGUITools.SetActive(goATKInfo, isVisible);
        NGUITools.SetActive(goCardInfo, isVisible);
        NGUITools.SetActive(goEmptyInfo, !isVisible);
    }

    /// <summary>
    /// Number mode is the default and shows lblHp. Percent mode needs maxHp of 0 or more; a
    /// negative maxHp logs a warning and returns before anything changes. In percent mode, hp 450
    /// of maxHp 1000 gives 0.45, so "45%" and a slider value of 0.45.
    /// </summary>
    public void SetHp(int hp, bool isPercentMode = false, int maxHp = -1) {
        if (isPercentMode && maxHp < 0) {
            Debuger.LogWarning("Max hp set incorrect!");

            return;
        }
        // Stored in both modes, so the computed path in SetMonsterInfo leaves -1 here.
        maxHpValue = maxHp;

        lblHp.enabled = !isPercentMode;

        if (goHpPercent) {
            goHpPercent.SetActive(isPercentMode);
        }
        
        if (null != lblHp) {
            lblHp.text = hp.ToString();
        }

        // 进度条
        float percent = (float)hp / maxHp;
        // The cast truncates, so 0.999 shows as 99%, not 100%.
        int percentNum = (int)(percent * 100);

        if (lblHpPercent) {
            lblHpPercent.text = percentNum + "%";
        }

        if (sldHpPercent) {
            sldHpPercent.sliderValue = percent;
        }
    }

    /// <summary>
    /// Type 0 and 1 pick the two icons; any other value, such as the -1 guild bosses pass, keeps
    /// the current sprite but still resizes it.
    /// </summary>
    public void SetATK(int type, int atk) {
        if (null != icoAtkType) {
            if (type == 0) {
                icoAtkType.spriteName = "ATK01";
            } else if (type == 1) {
                icoAtkType.spriteName = "ATK02";
            }
            icoAtkType.MakePixelPerfect();
        }

        if (null != lblATK) {
            lblATK.text = atk.ToString();
        }
    }

    /// <summary>
    /// Returns 0 for id 0 or an id missing from the pet database; otherwise the database applies
    /// level, tupoNum (-1 when there is none) and the percent factor.
    /// </summary>
    private int CalcHP(int cardId, int level, int tupoNum = -1, int factor = 100) {
        if (cardId == 0) {
            return 0;
        }

        var pet = DBManager.GetDBPet().GetPetData(cardId);

        if (pet != null) {
            return DBManager.GetDBPet().GetMonsterRealHp(pet, level, tupoNum, factor);
        }

        return 0;
    }

    /// <summary>
    /// Same lookup and zero fallbacks as CalcHP, but for attack.
    /// </summary>
    private int CalcATK(int cardId, int level, int tupoNum = -1, int factor = 100) {
        if (cardId == 0) {
            return 0;
        }

        var pet = DBManager.GetDBPet().GetPetData(cardId);

        if (pet != null) {
            return DBManager.GetDBPet().GetMonsterRealAtk(pet, level, tupoNum, factor);
        }

        return 0;
    }

    /// <summary>
    /// Opens PreviewWnd for the clicked card, then hides each of LevelWnd, SaoDangWnd and
    /// TowerLevelInfoWnd that is open and sets OnPreviewWndClosed to show it again. A later branch
    /// replaces the callback an earlier one set.
    /// </summary>
    void OnCardClicked(GameObject go) {
        CardTemplateControl card = go.GetComponent<CardTemplateControl>();

        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true);

        PreviewWnd.mInstance.SetDBPetLevel((int)card.myPet.Level);
        PreviewWnd.mInstance.PreviewDBInit(card.myPet.DBData.ID);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, string.Empty);

        // Passing the row's own factors and degree lets the preview use the same scaling as the
        // row.
        PreviewWnd.mInstance.AddMonstValue(atkFactor, hpFactor, (uint)card.myPet.DBData.ID, cardDegree);

        // 显示军团副本战怪兽信息时候 注入当前怪兽总战力和HP
        if (TowerLevelInfoWnd.Instance != null && TowerLevelInfoWnd.Instance.IsOpen() && TowerLevelInfoWnd.Instance.CurrentWnd == TowerLevelInfoWnd.TowerLevelInfoWndStatus.eTLIWS_GUILD_MONSTERS_INFO) {
            Debuger.Log("Set!!!");
            // maxHpValue only holds a real maximum after a percent-mode SetHp, such as the ones
            // InitGuildBossInfo makes.
            PreviewWnd.mInstance.SetHpAtk(lblATK.text, maxHpValue.ToString());
        }
        
        // 关卡战斗
        LevelWnd levelWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
        if (levelWnd.IsOpen()) {
            levelWnd.WndRootGameobject.SetActive(false);
            PreviewWnd.mInstance.OnPreviewWndClosed = delegate() {
                // The window is fetched again when the preview closes instead of being captured
                // now.
                LevelWnd curLevelWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
                curLevelWnd.WndRootGameobject.SetActive(true);
            };
        }

        // 征服
        SaoDangWnd saoDangWnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
        if (saoDangWnd.IsOpen()) {
            saoDangWnd.WndRootGameobject.SetActive(false);
            PreviewWnd.mInstance.OnPreviewWndClosed = delegate() {
                SaoDangWnd curSaoDangWnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
                curSaoDangWnd.WndRootGameobject.SetActive(true);
            };
        }

        // 军团副本
        TowerLevelInfoWnd towerWnd = GameApp.GetUIManager().GetWnd("TowerLevelInfoWnd") as TowerLevelInfoWnd;
        if (towerWnd.IsOpen()) {
            towerWnd.WndRootGameobject.SetActive(false);
            // ExploreWnd是底层窗体 需要关闭或设为不可见
            if (ExploreWnd.Instance != null && ExploreWnd.Instance.IsOpen()) {
                ExploreWnd.Instance.WndRootGameobject.SetActive(false);
            }
            PreviewWnd.mInstance.OnPreviewWndClosed = delegate() {
                TowerLevelInfoWnd curtowerWnd = GameApp.GetUIManager().GetWnd("TowerLevelInfoWnd") as TowerLevelInfoWnd;
                curtowerWnd.WndRootGameobject.SetActive(true);
                // ExploreWnd是底层窗体 关闭预览窗体后需要打开或恢复显示
                if (ExploreWnd.Instance != null && ExploreWnd.Instance.IsOpen()) {
                    ExploreWnd.Instance.WndRootGameobject.SetActive(true);
                }
            };
        }

        GameApp.GetAudioManager().PlayUIAudio("4", 0f);
    }
}

/// <summary>
/// Lays out four teams of three monster rows and fills them from a level record or from guild boss
/// data.
/// </summary>
public class MonstersDetailWndComponent : MonoBehaviour {
    public GameObject goMonsterTeamTemplate;
    public GameObject goMonsterInfoTemplate;

    /// <summary>
    /// One team header together with its three rows, top-to-bottom order matching Card1 to Card3
    /// within a team.
    /// </summary>
    struct MonsterTeamInfo
    {
    	public MonsterGroup team;
    	public MonsterInfoItem[] monsters;
    }

    /// <summary>
    /// Last level record shown; compared by reference to skip rebuilding the same record.
    /// </summary>
    private LevelDBData dbData;
    private MonsterTeamInfo[] monstersInfo;
    private TowerLevelData towerData;

    /// <summary>
    /// Only the same object is skipped, even if tlData differs. Card N goes to team (N-1)/3, row
    /// (N-1)%3, so Card5 lands in team 1, row 1.
    /// </summary>
    public void InitMonsterInfo(LevelDBData lvData, TowerLevelData tlData = null) {
        if (dbData == lvData) {
            return;
        }
        towerData = tlData;

        InitMonsterInfoCardLayout();

        monstersInfo[0].team.SetTeamNum(1);
        monstersInfo[0].monsters[0].SetMonsterInfo(lvData.Card1ID, lvData.Card1Level, tlData);
        monstersInfo[0].monsters[1].SetMonsterInfo(lvData.Card2ID, lvData.Card2Level, tlData);
        monstersInfo[0].monsters[2].SetMonsterInfo(lvData.Card3ID, lvData.Card3Level, tlData);

        monstersInfo[1].team.SetTeamNum(2);
        monstersInfo[1].monsters[0].SetMonsterInfo(lvData.Card4ID, lvData.Card4Level, tlData);
        monstersInfo[1].monsters[1].SetMonsterInfo(lvData.Card5ID, lvData.Card5Level, tlData);
        monstersInfo[1].monsters[2].SetMonsterInfo(lvData.Card6ID, lvData.Card6Level, tlData);

        monstersInfo[2].team.SetTeamNum(3);
        monstersInfo[2].monsters[0].SetMonsterInfo(lvData.Card7ID, lvData.Card7Level, tlData);
        monstersInfo[2].monsters[1].SetMonsterInfo(lvData.Card8ID, lvData.Card8Level, tlData);
        monstersInfo[2].monsters[2].SetMonsterInfo(lvData.Card9ID, lvData.Card9Level, tlData);

        monstersInfo[3].team.SetTeamNum(4);
        monstersInfo[3].monsters[0].SetMonsterInfo(lvData.Card10ID, lvData.Card10Level, tlData);
        monstersInfo[3].monsters[1].SetMonsterInfo(lvData.Card11ID, lvData.Card11Level, tlData);
        monstersInfo[3].monsters[2].SetMonsterInfo(lvData.Card12ID, lvData.Card12Level, tlData);

        // Set only after every row is filled.
        dbData = lvData;
    }

    /// <summary>
    /// Needs twelve GuildBossInfo entries. A new LevelDBData is built each call, so InitMonsterInfo
    /// never skips it. tlData is null, so factors come from an open LevelWnd or SaoDangWnd if there
    /// is one, and the live values below then overwrite the computed ones.
    /// </summary>
    public void InitGuildBossInfo() {
        LevelDBData data = new LevelDBData();
        data.Card1ID = (int)GuildData.Instance().GuildBossInfo[0].m_cardDBID;
        data.Card2ID = (int)GuildData.Instance().GuildBossInfo[1].m_cardDBID;
        data.Card3ID = (int)GuildData.Instance().GuildBossInfo[2].m_cardDBID;
        data.Card4ID = (int)GuildData.Instance().GuildBossInfo[3].m_cardDBID;
        data.Card5ID = (int)GuildData.Instance().GuildBossInfo[4].m_cardDBID;
        data.Card6ID = (int)GuildData.Instance().GuildBossInfo[5].m_cardDBID;
        data.Card7ID = (int)GuildData.Instance().GuildBossInfo[6].m_cardDBID;
        data.Card8ID = (int)GuildData.Instance().GuildBossInfo[7].m_cardDBID;
        data.Card9ID = (int)GuildData.Instance().GuildBossInfo[8].m_cardDBID;
        data.Card10ID = (int)GuildData.Instance().GuildBossInfo[9].m_cardDBID;
        data.Card11ID = (int)GuildData.Instance().GuildBossInfo[10].m_cardDBID;
        data.Card12ID = (int)GuildData.Instance().GuildBossInfo[11].m_cardDBID;
        data.Card1Level = GuildData.Instance().GuildBossInfo[0].m_level;
        data.Card2Level = GuildData.Instance().GuildBossInfo[1].m_level;
        data.Card3Level = GuildData.Instance().GuildBossInfo[2].m_level;
        data.Card4Level = GuildData.Instance().GuildBossInfo[3].m_level;
        data.Card5Level = GuildData.Instance().GuildBossInfo[4].m_level;
        data.Card6Level = GuildData.Instance().GuildBossInfo[5].m_level;
        data.Card7Level = GuildData.Instance().GuildBossInfo[6].m_level;
        data.Card8Level = GuildData.Instance().GuildBossInfo[7].m_level;
        data.Card9Level = GuildData.Instance().GuildBossInfo[8].m_level;
        data.Card10Level = GuildData.Instance().GuildBossInfo[9].m_level;
        data.Card11Level = GuildData.Instance().GuildBossInfo[10].m_level;
        data.Card12Level = GuildData.Instance().GuildBossInfo[11].m_level;

        // 设置怪兽信息
        InitMonsterInfo(data);

        // 设置血量和攻击力
        monstersInfo[0].monsters[0].SetHp((int)GuildData.Instance().GuildBossInfo[0].m_HP, true, (int)GuildData.Instance().GuildBossInfo[0].m_maxHP);
        // Boss index i maps to team i / 3 and row i % 3, the same order as Card1 to Card12, so
        // each live HP lands on its own card in percent mode.
        monstersInfo[0].monsters[1].SetHp((int)GuildData.Instance().GuildBossInfo[1].m_HP, true, (int)GuildData.Instance().GuildBossInfo[1].m_maxHP);
        monstersInfo[0].monsters[2].SetHp((int)GuildData.Instance().GuildBossInfo[2].m_HP, true, (int)GuildData.Instance().GuildBossInfo[2].m_maxHP);

        monstersInfo[1].monsters[0].SetHp((int)GuildData.Instance().GuildBossInfo[3].m_HP, true, (int)GuildData.Instance().GuildBossInfo[3].m_maxHP);
        monstersInfo[1].monsters[1].SetHp((int)GuildData.Instance().GuildBossInfo[4].m_HP, true, (int)GuildData.Instance().GuildBossInfo[4].m_maxHP);
        monstersInfo[1].monsters[2].SetHp((int)GuildData.Instance().GuildBossInfo[5].m_HP, true, (int)GuildData.Instance().GuildBossInfo[5].m_maxHP);

        monstersInfo[2].monsters[0].SetHp((int)GuildData.Instance().GuildBossInfo[6].m_HP, true, (int)GuildData.Instance().GuildBossInfo[6].m_maxHP);
        monstersInfo[2].monsters[1].SetHp((int)GuildData.Instance().GuildBossInfo[7].m_HP, true, (int)GuildData.Instance().GuildBossInfo[7].m_maxHP);
        monstersInfo[2].monsters[2].SetHp((int)GuildData.Instance().GuildBossInfo[8].m_HP, true, (int)GuildData.Instance().GuildBossInfo[8].m_maxHP);

        monstersInfo[3].monsters[0].SetHp((int)GuildData.Instance().GuildBossInfo[9].m_HP, true, (int)GuildData.Instance().GuildBossInfo[9].m_maxHP);
        monstersInfo[3].monsters[1].SetHp((int)GuildData.Instance().GuildBossInfo[10].m_HP, true, (int)GuildData.Instance().GuildBossInfo[10].m_maxHP);
        monstersInfo[3].monsters[2].SetHp((int)GuildData.Instance().GuildBossInfo[11].m_HP, true, (int)GuildData.Instance().GuildBossInfo[11].m_maxHP);

        // Type -1 keeps the icon that SetMonsterInfo chose, and only the attack number is
        // replaced.
        monstersInfo[0].monsters[0].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[0].m_ATK);
        monstersInfo[0].monsters[1].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[1].m_ATK);
        monstersInfo[0].monsters[2].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[2].m_ATK);

        monstersInfo[1].monsters[0].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[3].m_ATK);
        monstersInfo[1].monsters[1].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[4].m_ATK);
        monstersInfo[1].monsters[2].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[5].m_ATK);

        monstersInfo[2].monsters[0].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[6].m_ATK);
        monstersInfo[2].monsters[1].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[7].m_ATK);
        monstersInfo[2].monsters[2].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[8].m_ATK);

        monstersInfo[3].monsters[0].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[9].m_ATK);
        monstersInfo[3].monsters[1].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[10].m_ATK);
        monstersInfo[3].monsters[2].SetATK(-1, (int)GuildData.Instance().GuildBossInfo[11].m_ATK);
    }

	/// <summary>
	/// Built once. Team 0 reuses the two templates themselves; teams 1 to 3 clone
	/// goMonsterTeamTemplate after team 0 has added its rows to it, so team 0 must be built first.
	/// </summary>
	private void InitMonsterInfoCardLayout()
	{
		// init monster team layout
        if (monstersInfo == null) {
            monstersInfo = new MonsterTeamInfo[4];

            for (int i = 0; i < monstersInfo.Length; i++) {
                if (i == 0) {
                    monstersInfo[i].team = goMonsterTeamTemplate.GetComponent<MonsterGroup>();

                    // create monster Info Item
                    monstersInfo[i].monsters = new MonsterInfoItem[3];
                    for (int j = 0; j < monstersInfo[i].monsters.Length; j++) {
                        // Rows fill in reverse: j 0 makes index 2 from the template at base y,
                        // then clones for index 1 and index 0 stack upward. With a background
                        // scale y of 100, index 1 sits at +104 and index 0 at +208.
                        int index = monstersInfo[i].monsters.Length - 1 - j;

                        if (j == 0) {
                            monstersInfo[i].monsters[index] = goMonsterInfoTemplate.GetComponent<MonsterInfoItem>();
                        } else {
                            // Clones are parented under the team template, so later team clones
                            // carry them along.
                            monstersInfo[i].monsters[index] = NGUITools.AddChild(monstersInfo[i].team.gameObject, goMonsterInfoTemplate).GetComponent<MonsterInfoItem>();
                        }

                        Vector3 itemPos = goMonsterInfoTemplate.transform.localPosition;
                        itemPos.y += j * (4 + monstersInfo[i].monsters[index].sprtBackground.transform.localScale.y);
                        monstersInfo[i].monsters[index].transform.localPosition = itemPos;
                        // These names are what later teams look up with Find.
                        monstersInfo[i].monsters[index].name = "Monster" + index;
                    }
                } else {
                    monstersInfo[i].team = NGUITools.AddChild(gameObject, goMonsterTeamTemplate).GetComponent<MonsterGroup>();

                    // create monster Info Item
                    monstersInfo[i].monsters = new MonsterInfoItem[3];
                    for (int j = 0; j < monstersInfo[i].monsters.Length; j++) {
                        // Rows are found by the names given while building team 0, copied into
                        // each clone.
                        monstersInfo[i].monsters[j] = monstersInfo[i].team.transform.Find("Monster" + j).GetComponent<MonsterInfoItem>();
                    }
                }

                // Teams are spaced by background width plus 6; with scale x 200 they sit at +0,
                // +206, +412 and +618.
                Vector3 pos = goMonsterTeamTemplate.transform.localPosition;
                pos.x += i * (monstersInfo[i].team.sprtBackground.transform.localScale.x + 6);
                monstersInfo[i].team.transform.localPosition = pos;
            }
        }

	}
}
