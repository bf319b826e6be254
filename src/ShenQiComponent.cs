/*
 * Fills a panel for one Pet's three slots (ZhuanShu, ShenQi1, ShenQi2) from ShenQiData and the
 * DBManager tables, and turns button clicks into SendReqShenQiMakeMsg requests. Init must run
 * first, because it wires the click handlers and caches the button sprites and labels that
 * SetProperty writes. SetShenQiProperty then supplies the Pet and shows the ZhuanShu slot.
 * SetProperty is the single refresh path: it records the selected slot and recomputes the
 * ownership flags, needChipNum and the two tips IDs. The click handlers read those shared fields
 * to either pop a notice or send a request. Callers pass an operation code to
 * UpdateCurShenQiProperty so that the CardZhuanJingWnd tuPo component and the stat-change
 * animations react to the refresh.
 */
using UnityEngine;

/// <summary>
/// 卡片神器界面组件
/// </summary>

public class ShenQiComponent : MonoBehaviour
{
    /// <summary>
    /// Selects which of the three slots SetProperty shows. ShenQi_None is set only by Init, so no
    /// slot matches it and the first slot click after Init always triggers a refresh.
    /// </summary>
    public enum eShenQiType
    {
        ShenQi_None = 0,
        ShenQi_ZhuanShu,
        ShenQi_1,
        ShenQi_2
    }

    /// <summary>
    /// Used as the denominator of tuPoLabel. The rank-sprite, chip and growth branches below handle
    /// TupoNum values 0 through 3 only.
    /// </summary>
    private const int TuPoMaxNum = 3;

    /// <summary>
    /// Set by SetShenQiProperty. SetProperty and every click handler dereference it, so a Pet must
    /// be supplied before the panel is shown or clicked.
    /// </summary>
    private Pet CurPet = null;
    private eShenQiType m_CurShenQiType = eShenQiType.ShenQi_None;
    /// <summary>
    /// Each flag is true when ShenQiInfo reports a nonzero ShenQiID for that slot. SetProperty
    /// rewrites all three on every refresh, and OnTuPoClicked reads them to choose operation 1 or
    /// 2.
    /// </summary>
    private bool isOwnerZhuanShuShenQi = false;
    private bool isOwnerShenQi1 = false;
    private bool isOwnerShenQi2 = false;

    /// <summary>
    /// Copy of the ownership flag for the slot selected in the last SetProperty call. It decides
    /// whether the strong buttons are greyed.
    /// </summary>
    private bool isOwnerCurSelectShenQi = false;

    //界面控件
    public UILabel nameLabel;  //名称
    public UILabel lvlLabel;   //等级
    public UILabel tuPoLabel;  //突破数
    public UILabel tuPoTipsLabel;           //突破提示
    public UILabel attackLabel;             //攻击力
    public UILabel attackGrowLabel;         //攻击成长
    public UILabel hpLabel;                 //生命
    public UILabel hpGrowLabel;             //生命成长
    public UISprite rankSprite;             //星级
    public UILabel strongMoneyLabel;        //培养需要的银币
    public UILabel ChipLabel;               //神器碎片进度信息
    public UISlider ChipProgress;           //神器碎片进度条
    public Transform PlayerPos;             //人物位置
    public GameObject tuPoBtn;              //突破按钮
    public UILabel tuPoBtnLabel;            //突破按钮文字
    public GameObject strongBtn;            //培养按钮
    public GameObject oneKeyStrongBtn;      //一键培养按钮
    public GameObject GoZhuanShuShenQiCao;  //专属神器
    public UISprite SpriteZhuanShuShenQiRank;   //专属神器槽位 品阶颜色
    public UISprite SpriteZhuanShuShenQiSelect; //专属神器槽位 被选中
    public UISprite SpriteZhuanShuShenQiIcon;   //专属神器槽位 神器图标
    public GameObject GoShenQiCao1;             //神器1
    public UISprite SpriteShenQi1Rank;   //神器1槽位 品阶颜色
    public UISprite SpriteShenQi1Select; //神器1槽位 被选中
    public UISprite SpriteShenQi1Icon;   //神器1槽位 神器图标
    public GameObject GoShenQiCao2;             //神器2
    public UISprite SpriteShenQi2Rank;   //神器2槽位 品阶颜色
    public UISprite SpriteShenQi2Select; //神器2槽位 被选中
    public UISprite SpriteShenQi2Icon;   //神器2槽位 神器图标

    public UIAtlas NormalAtlas;      //Icon普通图
    public UIAtlas GreyedAtlas;      //Icon灰色图
    public GameObject GoTuPoEffect;  //神器突破进度条满时特效
    public Animator HPEffectAnimator;   //生命值变化特效
    public Animator AttackEffectAnimator;   //攻击力变化特效

    //按钮控制
    private UISprite tuPoBtnSprite;
    private UISprite strongBtnSprite;
    private UISprite oneKeyStrongBtnSprite;
    private UILabel strongBtnLabel;
    private UILabel oneKeyStrongBtnLabel;

    /// <summary>
    /// When one of these is non-empty, the matching click handler pops it as a notice instead of
    /// sending a request. SetProperty sets or clears both on every refresh.
    /// </summary>
    private string strTuPoTipsID = string.Empty;
    private string strStrongTipsID = string.Empty;

    /// <summary>
    /// Chips required for the selected slot's next step. The value 0 means no further step remains,
    /// so ChipLabel shows "MAX" and the tuPo effect stays hidden.
    /// </summary>
    private int needChipNum = 0;

    /// <summary>
    /// Outline colours for button labels, built in Init. They are visible only because Init sets
    /// the Outline effect style on the strong labels.
    /// </summary>
    private Color btnNormalColorEffect;
    private Color btnGreyColorEffect;

    /// <summary>
    /// NGUI inline colour prefixes. They are prepended to button text to switch between the normal
    /// and greyed look.
    /// </summary>
    private string btnNormalColor = "[52220d]";
    private string btnGreyColor = "[181818]";

    /// <summary>
    /// Localized button captions, fetched once in Init. SetProperty prepends a colour prefix on
    /// every refresh.
    /// </summary>
    private string strBtnStrongLabel;
    private string strBtnOneKeyStrongLabel;

    /// <summary>
    /// 控件初始化
    /// </summary>
    public void Init()
    {
        // Puts the selection in the None state so that no slot click is treated as a repeat.
        m_CurShenQiType = eShenQiType.ShenQi_None;

        // Plain assignment replaces any earlier delegate, so calling Init again does not stack
        // handlers.
        UIEventListener.Get(GoZhuanShuShenQiCao).onClick = OnZhuanShuShenQiClicked;
        UIEventListener.Get(GoShenQiCao1).onClick = OnShenQi1Clicked;
        UIEventListener.Get(GoShenQiCao2).onClick = OnShenQi2Clicked;
        UIEventListener.Get(tuPoBtn).onClick = OnTuPoClicked;
        UIEventListener.Get(strongBtn).onClick = OnStrongClicked;
        UIEventListener.Get(oneKeyStrongBtn).onClick = OnOneKeyStrongClicked;

        // Each button needs a child named "AnNiuBack" carrying a UISprite. SetProperty swaps that
        // sprite between "FangAnNiu" and "FangAnNiuQuSe".
        tuPoBtnSprite = tuPoBtn.transform.Find("AnNiuBack").GetComponent<UISprite>();
        strongBtnSprite = strongBtn.transform.Find("AnNiuBack").GetComponent<UISprite>();
        oneKeyStrongBtnSprite = oneKeyStrongBtn.transform.Find("AnNiuBack").GetComponent<UISprite>();

        // Unity Color takes channels from 0 to 1, so byte values are divided by 255. For example,
        // 167/255 is about 0.655.
        btnNormalColorEffect = new Color(1.0f, 254.0f / 255.0f, 167.0f / 255.0f, 1.0f);
        btnGreyColorEffect = new Color(167.0f / 255.0f, 167.0f / 255.0f, 167.0f / 255.0f, 1.0f);

        // Each strong button also needs a child named "LabelAnNiu" with a UILabel.
        strongBtnLabel = strongBtn.transform.Find("LabelAnNiu").GetComponent<UILabel>();
        oneKeyStrongBtnLabel = oneKeyStrongBtn.transform.Find("LabelAnNiu").GetComponent<UILabel>();

        strongBtnLabel.effectStyle = UILabel.Effect.Outline;
        oneKeyStrongBtnLabel.effectStyle = UILabel.Effect.Outline;

        // The captions are read once here. Changing the language after Init does not update them.
        strBtnStrongLabel = GameApp.GetLocalization().GetText("UILocal", "20019");
        strBtnOneKeyStrongLabel = GameApp.GetLocalization().GetText("UILocal", "10025");

        // Starts hidden. ShowTuPoEffect and the operType 3/4 branch of SetProperty are the only
        // places that turn these effects on.
        GoTuPoEffect.SetActive(false);

        HPEffectAnimator.gameObject.SetActive(false);
        AttackEffectAnimator.gameObject.SetActive(false);
    }
    /// <summary>
    /// 设置当前卡片的神器界面属性
    /// </summary>
    /// <param name="pet"></param>
    public void SetShenQiProperty(Pet pet)
    {
        // A Pet with the same DBData.ID as the current one is ignored. Reselecting the same card
        // therefore keeps the slot the player had selected.
        if (CurPet != null && CurPet.DBData.ID == pet.DBData.ID)
        {
            return;
        }

        CurPet = pet;

        // A newly supplied Pet always opens on the ZhuanShu slot.
        SetProperty(eShenQiType.ShenQi_ZhuanShu);
    }

    public void UpdateCurShenQiProperty(int operType)
    {
        // Refreshes the slot that is already selected. Code 2 opens the tuPo popup, codes 3 and 4
        // play the stat animations, and any other code only refreshes.
        SetProperty(m_CurShenQiType, operType);
    }

    void OnDestroy()
    {
        if (CurPet != null)
        {
            CurPet = null;
        }
    }

    /// <summary>
    /// 界面更新
    /// </summary>
    /// <param name="type"></param>
    private void SetProperty(eShenQiType type, int operType = 0)
    {
        // Stored before anything else, so the slot counts as selected even if the method returns
        // early when data is null.
        m_CurShenQiType = type;
        //ShenQi
        CardShenQiInfo ShenQiInfo = ShenQiData.Instance().GetShenQiInfoByCardDBID((uint)CurPet.DBData.ID);

        if (ShenQiInfo == null)
        {
            SpriteZhuanShuShenQiIcon.atlas = GreyedAtlas;
            SpriteShenQi1Icon.atlas = GreyedAtlas;
            SpriteShenQi2Icon.atlas = GreyedAtlas;
            isOwnerZhuanShuShenQi = false;
            isOwnerShenQi1 = false;
            isOwnerShenQi2 = false;

            SpriteZhuanShuShenQiRank.spriteName = "ZhuangBeiCao1";
            SpriteShenQi1Rank.spriteName = "ZhuangBeiCao1";
            SpriteShenQi2Rank.spriteName = "ZhuangBeiCao1";
        }
        else
        {
            // A ShenQiID of 0 means the slot is not owned, so its icon is drawn from GreyedAtlas.
            if (ShenQiInfo.ZhuanJingShenQiInfo.ShenQiID == 0)
            {
                SpriteZhuanShuShenQiIcon.atlas = GreyedAtlas;
                isOwnerZhuanShuShenQi = false;
            }
            else
            {
                SpriteZhuanShuShenQiIcon.atlas = NormalAtlas;
                isOwnerZhuanShuShenQi = true;
            }
            if (ShenQiInfo.ShenQi1Info.ShenQiID == 0)
            {
                isOwnerShenQi1 = false;
                SpriteShenQi1Icon.atlas = GreyedAtlas;
            }
            else
            {
                isOwnerShenQi1 = true;
                SpriteShenQi1Icon.atlas = NormalAtlas;
            }
            if (ShenQiInfo.ShenQi2Info.ShenQiID == 0)
            {
                isOwnerShenQi2 = false;
                SpriteShenQi2Icon.atlas = GreyedAtlas;
            }
            else
            {
                isOwnerShenQi2 = true;
                SpriteShenQi2Icon.atlas = NormalAtlas;
            }

            // Picks the rank frame from TupoNum: 0 gives "ShenQiRankWhite", 1 gives "Color3", 2
            // gives "Color2" and 3 gives "Color4". For example, TupoNum 2 shows "Color2". Any
            // value above 3 leaves the frame from the previous refresh.
            if (ShenQiInfo.ZhuanJingShenQiInfo.ShenQiID == 0)
            {
                SpriteZhuanShuShenQiRank.spriteName = "ZhuangBeiCao1";
            }
            else if (ShenQiInfo.ZhuanJingShenQiInfo.TupoNum == 0)
            {
                SpriteZhuanShuShenQiRank.spriteName = "ShenQiRankWhite";
            }
            else if (ShenQiInfo.ZhuanJingShenQiInfo.TupoNum == 1)
            {
                SpriteZhuanShuShenQiRank.spriteName = "Color3";
            }
            else if (ShenQiInfo.ZhuanJingShenQiInfo.TupoNum == 2)
            {
                SpriteZhuanShuShenQiRank.spriteName = "Color2";
            }
            else if (ShenQiInfo.ZhuanJingShenQiInfo.TupoNum == 3)
            {
                SpriteZhuanShuShenQiRank.spriteName = "Color4";
            }

            if (ShenQiInfo.ShenQi1Info.ShenQiID == 0)
            {
                SpriteShenQi1Rank.spriteName = "ZhuangBeiCao1";
            }
            else if (ShenQiInfo.ShenQi1Info.TupoNum == 0)
            {
                SpriteShenQi1Rank.spriteName = "ShenQiRankWhite";
            }
            else if (ShenQiInfo.ShenQi1Info.TupoNum == 1)
            {
                SpriteShenQi1Rank.spriteName = "Color3";
            }
            else if (ShenQiInfo.ShenQi1Info.TupoNum == 2)
            {
                SpriteShenQi1Rank.spriteName = "Color2";
            }
            else if (ShenQiInfo.ShenQi1Info.TupoNum == 3)
            {
                SpriteShenQi1Rank.spriteName = "Color4";
            }

            if (ShenQiInfo.ShenQi2Info.ShenQiID == 0)
            {
                SpriteShenQi2Rank.spriteName = "ZhuangBeiCao1";
            }
            else if (ShenQiInfo.ShenQi2Info.TupoNum == 0)
            {
                SpriteShenQi2Rank.spriteName = "ShenQiRankWhite";
            }
            else if (ShenQiInfo.ShenQi2Info.TupoNum == 1)
            {
                SpriteShenQi2Rank.spriteName = "Color3";
            }
            else if (ShenQiInfo.ShenQi2Info.TupoNum == 2)
            {
                SpriteShenQi2Rank.spriteName = "Color2";
            }
            else if (ShenQiInfo.ShenQi2Info.TupoNum == 3)
            {
                SpriteShenQi2Rank.spriteName = "Color4";
            }
        }

        // Icon names come from the Pet's configured slot IDs, not from ShenQiInfo. An unowned slot
        // therefore still shows its icon, only taken from GreyedAtlas. MakePixelPerfect then
        // resizes each sprite to match its new atlas and sprite.
        SpriteZhuanShuShenQiIcon.spriteName = DBManager.GetDBShenQi().GetBasicDataByShenQiID(CurPet.DBData.ZhuanShuShenQi).Icon;
        SpriteShenQi1Icon.spriteName = DBManager.GetDBShenQi().GetBasicDataByShenQiID(CurPet.DBData.ShenQi1).Icon;
        SpriteShenQi2Icon.spriteName = DBManager.GetDBShenQi().GetBasicDataByShenQiID(CurPet.DBData.ShenQi2).Icon;

        SpriteZhuanShuShenQiIcon.MakePixelPerfect();
        SpriteShenQi1Icon.MakePixelPerfect();
        SpriteShenQi2Icon.MakePixelPerfect();

        // These defaults stay in effect for an unowned slot: level 1, tuPoNum 0, grey tips and the
        // base name colour.
        DBShenQiBasicData data = null;
        string tipsColor = FontMgr.FontColor_Grey;
        string nameColor = FontMgr.Yellow_MeiNiang;
        uint tuPoNum = 0;
        uint shenQiLevel = 1;
        //根据类型刷新不同神器项
        switch (type)
        {
            // Exactly one Select sprite is enabled, which marks the chosen slot.
            case eShenQiType.ShenQi_ZhuanShu:
                data = DBManager.GetDBShenQi().GetBasicDataByShenQiID(CurPet.DBData.ZhuanShuShenQi);
                SpriteZhuanShuShenQiSelect.enabled = true;
                SpriteShenQi1Select.enabled = false;
                SpriteShenQi2Select.enabled = false;
                // Unowned slot: the button shows localized text 40036 in grey, and the chip target
                // is ChipNeed0, the amount needed to unlock.
                if (isOwnerZhuanShuShenQi == false)
                {
                    tuPoBtnLabel.text = btnGreyColor + GameApp.GetLocalization().GetText("UILocal", "40036");
                    tuPoBtnLabel.effectColor = btnGreyColorEffect;
                    needChipNum = data.ChipNeed0;
                    SpriteZhuanShuShenQiRank.spriteName = "ZhuangBeiCao1";
                    isOwnerCurSelectShenQi = false;
                }
                else
                {
                    isOwnerCurSelectShenQi = true;
                    // Owned slot: TupoNum sets the next chip target and the name colour. TupoNum 0
                    // targets ChipNeed1, 1 targets ChipNeed2 with a green name, and 2 targets
                    // ChipNeed3 with a blue name. At TupoNum 3 the target is 0, so the chip label
                    // reads MAX, the tips turn green and the name turns purple.
                    tuPoNum = ShenQiInfo.ZhuanJingShenQiInfo.TupoNum;
                    shenQiLevel = ShenQiInfo.ZhuanJingShenQiInfo.Level;
                    tuPoBtnLabel.text = btnNormalColor + GameApp.GetLocalization().GetText("UILocal", "20020");
                    tuPoBtnLabel.effectColor = btnNormalColorEffect;
                    if (ShenQiInfo.ZhuanJingShenQiInfo.TupoNum == 0)
                    {
                        needChipNum = data.ChipNeed1;
                        SpriteZhuanShuShenQiRank.spriteName = "ShenQiRankWhite";
                    }
                    else if (ShenQiInfo.ZhuanJingShenQiInfo.TupoNum == 1)
                    {
                        needChipNum = data.ChipNeed2;
                        SpriteZhuanShuShenQiRank.spriteName = "Color3";
                        nameColor = FontMgr.Green_MeiNiang;
                    }
                    else if (ShenQiInfo.ZhuanJingShenQiInfo.TupoNum == 2)
                    {
                        needChipNum = data.ChipNeed3;
                        SpriteZhuanShuShenQiRank.spriteName = "Color2";
                        nameColor = FontMgr.Blue_MeiNiang;
                    }
                    else if (ShenQiInfo.ZhuanJingShenQiInfo.TupoNum == 3)
                    {
                        tipsColor = FontMgr.FontColor_Green;
                        SpriteZhuanShuShenQiRank.spriteName = "Color4";
                        nameColor = FontMgr.Purple_MeiNiang;
                        needChipNum = 0;
                    }
                }
                break;
            // Same steps as the ZhuanShu case, using CurPet.DBData.ShenQi1 and
            // ShenQiInfo.ShenQi1Info.
            case eShenQiType.ShenQi_1:
                data = DBManager.GetDBShenQi().GetBasicDataByShenQiID(CurPet.DBData.ShenQi1);
                SpriteZhuanShuShenQiSelect.enabled = false;
                SpriteShenQi1Select.enabled = true;
                SpriteShenQi2Select.enabled = false;
                if (isOwnerShenQi1 == false)
                {
                    isOwnerCurSelectShenQi = false;
                    tuPoBtnLabel.text = btnGreyColor + GameApp.GetLocalization().GetText("UILocal", "40036");
                    tuPoBtnLabel.effectColor = btnGreyColorEffect;
                    needChipNum = data.ChipNeed0;
                    SpriteShenQi1Rank.spriteName = "ZhuangBeiCao1";
                }
                else
                {
                    isOwnerCurSelectShenQi = true;
                    tuPoNum = ShenQiInfo.ShenQi1Info.TupoNum;
                    shenQiLevel = ShenQiInfo.ShenQi1Info.Level;
                    tuPoBtnLabel.text = btnNormalColor + GameApp.GetLocalization().GetText("UILocal", "20020");
                    tuPoBtnLabel.effectColor = btnNormalColorEffect;
                    if (ShenQiInfo.ShenQi1Info.TupoNum == 0)
                    {
                        needChipNum = data.ChipNeed1;
                        SpriteShenQi1Rank.spriteName = "ShenQiRankWhite";
                    }
                    else if (ShenQiInfo.ShenQi1Info.TupoNum == 1)
                    {
                        needChipNum = data.ChipNeed2;
                        SpriteShenQi1Rank.spriteName = "Color3";
                        nameColor = FontMgr.Green_MeiNiang;
                    }
                    else if (ShenQiInfo.ShenQi1Info.TupoNum == 2)
                    {
                        needChipNum = data.ChipNeed3;
                        SpriteShenQi1Rank.spriteName = "Color2";
                        nameColor = FontMgr.Blue_MeiNiang;
                    }
                    else if (ShenQiInfo.ShenQi1Info.TupoNum == 3)
                    {
                        tipsColor = FontMgr.FontColor_Green;
                        SpriteShenQi1Rank.spriteName = "Color4";
                        nameColor = FontMgr.Purple_MeiNiang;
                        needChipNum = 0;
                    }
                }
                break;
            // Same steps as the ZhuanShu case, using CurPet.DBData.ShenQi2 and
            // ShenQiInfo.ShenQi2Info.
            case eShenQiType.ShenQi_2:
                data = DBManager.GetDBShenQi().GetBasicDataByShenQiID(CurPet.DBData.ShenQi2);
                SpriteZhuanShuShenQiSelect.enabled = false;
                SpriteShenQi1Select.enabled = false;
                SpriteShenQi2Select.enabled = true;
                if (isOwnerShenQi2 == false)
                {
                    tuPoBtnLabel.text = btnGreyColor + GameApp.GetLocalization().GetText("UILocal", "40036");
                    tuPoBtnLabel.effectColor = btnGreyColorEffect;
                    needChipNum = data.ChipNeed0;
                    SpriteShenQi2Rank.spriteName = "ZhuangBeiCao1";
                    isOwnerCurSelectShenQi = false;
                } 
                else
                {
                    isOwnerCurSelectShenQi = true;
                    tuPoNum = ShenQiInfo.ShenQi2Info.TupoNum;
                    shenQiLevel = ShenQiInfo.ShenQi2Info.Level;
                    tuPoBtnLabel.text = btnNormalColor + GameApp.GetLocalization().GetText("UILocal", "20020");
                    tuPoBtnLabel.effectColor = btnNormalColorEffect;
                    if (ShenQiInfo.ShenQi2Info.TupoNum == 0)
                    {
                        needChipNum = data.ChipNeed1;
                        SpriteShenQi2Rank.spriteName = "ShenQiRankWhite";
                    }
                    else if (ShenQiInfo.ShenQi2Info.TupoNum == 1)
                    {
                        needChipNum = data.ChipNeed2;
                        SpriteShenQi2Rank.spriteName = "Color3";
                        nameColor = FontMgr.Green_MeiNiang;
                    }
                    else if (ShenQiInfo.ShenQi2Info.TupoNum == 2)
                    {
                        needChipNum = data.ChipNeed3;
                        SpriteShenQi2Rank.spriteName = "Color2";
                        nameColor = FontMgr.Blue_MeiNiang;
                    }
                    else if (ShenQiInfo.ShenQi2Info.TupoNum == 3)
                    {
                        tipsColor = FontMgr.FontColor_Green;
                        SpriteShenQi2Rank.spriteName = "Color4";
                        nameColor = FontMgr.Purple_MeiNiang;
                        needChipNum = 0;
                    }
                }
                break;
        }

        // With no table row the method logs and stops. Slot icons, frames and ownership flags are
        // already updated, but the labels and buttons keep their previous values.
        if (data == null)
        {
            Debuger.LogWarning("ShenQiComponent SetProperty Wrong #" + type);
            return;
        }

        //名称
        nameLabel.text = nameColor + data.Name;
        //突破等级以及突破
        lvlLabel.text = shenQiLevel.ToString() + "/" + CurPet.PropertyValue.MaxLevel.ToString();
        // For example, "2/3" after two steps.
        tuPoLabel.text = tuPoNum.ToString() + "/" + TuPoMaxNum.ToString();
        int AtkValue = 0;
        int HpValue = 0;
        // tuPoNum picks the growth column. An unowned slot keeps tuPoNum 0, so it shows ATKAdd0
        // and HPAdd0.
        switch (tuPoNum)
        {
            case 0:
                {
                    AtkValue = data.ATKAdd0;
                    HpValue = data.HPAdd0;
                }
                break;
            case 1:
                {
                    AtkValue = data.ATKAdd1;
                    HpValue = data.HPAdd1;
                }
                break;
            case 2:
                {
                    AtkValue = data.ATKAdd2;
                    HpValue = data.HPAdd2;
                }
                break;
            case 3:
                {
                    AtkValue = data.ATKAdd3;
                    HpValue = data.HPAdd3;
                }
                break;
        }
        //攻击力和生命
        int totalAtk = ShenQiData.Instance().ComputeAttackHpValue(AtkValue, data.ATK, (int)shenQiLevel);
        int totalHp = ShenQiData.Instance().ComputeAttackHpValue(HpValue, data.HP, (int)shenQiLevel);

        attackLabel.text = totalAtk.ToString();
        attackGrowLabel.text = AtkValue.ToString();
        hpLabel.text = totalHp.ToString();
        hpGrowLabel.text = HpValue.ToString();

        //神器碎片信息
        uint shenqiChipNum = ShenQiData.Instance().GetChipNumByShenQiID((uint)data.ID);
        if (needChipNum > 0)
        {
            ChipLabel.text = shenqiChipNum.ToString() + "/" + needChipNum.ToString();
        }
        else
        {
            ChipLabel.text = "MAX";
        }

        //突破仅限显示
        string TuPo3Tips = SetTuPo3Tips(tipsColor, data.SkillNum);
        SetRankNumSprite(data.Rank);
        // The progress bar and the full-bar effect use the same chip count and target.
        SetProgressBar((int)shenqiChipNum, needChipNum);
        ShowTuPoEffect((int)shenqiChipNum,needChipNum);

        //培养需要的银币
        int strongMoneyNum = DBManager.GetDBShenQi().GetNeedMoneyByCurLevel(data.ID, (int)shenQiLevel);
        if (!isOwnerCurSelectShenQi)
        {
            strongMoneyLabel.text = "0";
            strongBtnSprite.spriteName = "FangAnNiuQuSe";
            oneKeyStrongBtnSprite.spriteName = "FangAnNiuQuSe";
            strongBtnLabel.text = btnGreyColor + strBtnStrongLabel;
            strongBtnLabel.effectColor = btnGreyColorEffect;
            oneKeyStrongBtnLabel.text = btnGreyColor + strBtnOneKeyStrongLabel;
            oneKeyStrongBtnLabel.effectColor = btnGreyColorEffect;
            strStrongTipsID = "176";
        }
        else if (GameApp.GetMainRole().Gold < strongMoneyNum)
        {
            strongMoneyLabel.text = FontMgr.FontColor_Red + strongMoneyNum.ToString();
            strongBtnSprite.spriteName = "FangAnNiuQuSe";
            oneKeyStrongBtnSprite.spriteName = "FangAnNiuQuSe";
            strongBtnLabel.text = btnGreyColor+strBtnStrongLabel;
            strongBtnLabel.effectColor = btnGreyColorEffect;
            oneKeyStrongBtnLabel.text = btnGreyColor+strBtnOneKeyStrongLabel;
            oneKeyStrongBtnLabel.effectColor = btnGreyColorEffect;
            strStrongTipsID = "159";
        }
        else
        {
            strongMoneyLabel.text = strongMoneyNum.ToString();
            strongBtnSprite.spriteName = "FangAnNiu";
            oneKeyStrongBtnSprite.spriteName = "FangAnNiu";
            strongBtnLabel.text = btnNormalColor+strBtnStrongLabel;
            strongBtnLabel.effectColor = btnNormalColorEffect;
            oneKeyStrongBtnLabel.text = btnNormalColor + strBtnOneKeyStrongLabel;
            oneKeyStrongBtnLabel.effectColor = btnNormalColorEffect;
            strStrongTipsID = string.Empty;
        }

        //突破
        if (ShenQiData.Instance().GetChipNumByShenQiID((uint)data.ID) < needChipNum)
        {
            strTuPoTipsID = "158";
            tuPoBtnSprite.spriteName = "FangAnNiuQuSe";
            tuPoBtnLabel.effectColor = btnGreyColorEffect;
            // For an unowned slot, the grey caption (text 40036) was already written above. Only
            // an owned slot needs its 20020 caption rewritten in grey.
            if (isOwnerCurSelectShenQi)
            {
                tuPoBtnLabel.text = btnGreyColor + GameApp.GetLocalization().GetText("UILocal", "20020");
            }
        }
        else
        {
            strTuPoTipsID = string.Empty;
            tuPoBtnSprite.spriteName = "FangAnNiu";
            tuPoBtnLabel.effectColor = btnNormalColorEffect;
        }

        //通知神器界面 
        CardZhuanJingWnd cardWnd = GameApp.GetUIManager().GetWnd("CardZhuanJingWnd") as CardZhuanJingWnd;
        if (operType == 2 && cardWnd.GetTuPoComponent() != null)
        {
            cardWnd.GetTuPoComponent().SetCurData((int)tuPoNum, totalAtk, AtkValue, totalHp, HpValue, TuPo3Tips, data.Icon);
            cardWnd.GetTuPoComponent().OpenPop();
        }
        else if (cardWnd.GetTuPoComponent() != null)
        {
            cardWnd.GetTuPoComponent().SetPreData((int)tuPoNum, totalAtk, AtkValue, totalHp, HpValue);
        }

        // After a strong request (3 or 4), each animation plays only if its growth value is
        // positive. The object is activated first because Init left it inactive.
        if (operType == 3 || operType == 4)
        {
            if (HpValue > 0)
            {
                HPEffectAnimator.gameObject.SetActive(true);
                HPEffectAnimator.Play(0);
            }
            if (AtkValue > 0)
            {
                AttackEffectAnimator.gameObject.SetActive(true);
                AttackEffectAnimator.Play(0);
            }
        }
    }

    /// <summary>
    /// 神器按钮的响应
    /// </summary>
    /// <param name="go"></param>
    private void OnZhuanShuShenQiClicked(GameObject go)
    {
        // Clicking the slot that is already selected does nothing, which avoids a redundant
        // refresh.
        if (m_CurShenQiType == eShenQiType.ShenQi_ZhuanShu)
        {
            return;
        }
        SetProperty(eShenQiType.ShenQi_ZhuanShu);
    }

    private void OnShenQi1Clicked(GameObject go)
    {
        if (m_CurShenQiType == eShenQiType.ShenQi_1)
        {
            return;
        }
        SetProperty(eShenQiType.ShenQi_1);
    }
    private void OnShenQi2Clicked(GameObject go)
    {
        if (m_CurShenQiType == eShenQiType.ShenQi_2)
        {
            return;
        }
        SetProperty(eShenQiType.ShenQi_2);
    }

    /// <summary>
    /// A pending tips ID shows a notice instead of sending. Otherwise the request carries the
    /// slot's configured ID, with operation 1 if the slot is unowned or 2 if it is owned.
    /// </summary>
    private void OnTuPoClicked(GameObject go)
    {
        if (string.IsNullOrEmpty(strTuPoTipsID) == false)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(strTuPoTipsID);
            return;
        }

        int operType = 0;//（复用小通知文本框的  0：神器未解锁 1:解锁神器 2:突破神器 3:培养神器 4:一键培养神器）
        uint operObj = 0;

        switch(m_CurShenQiType)
        {
            case eShenQiType.ShenQi_ZhuanShu:
                operType = (isOwnerZhuanShuShenQi == false) ? 1 : 2;
                operObj = (uint)CurPet.DBData.ZhuanShuShenQi;
                break;
            case eShenQiType.ShenQi_1:
                operType = (isOwnerShenQi1 == false) ? 1 : 2;
                operObj = (uint)CurPet.DBData.ShenQi1;
                break;
            case eShenQiType.ShenQi_2:
                operType = (isOwnerShenQi2 == false) ? 1 : 2;
                operObj = (uint)CurPet.DBData.ShenQi2;
                break;
        }

        //发消息
        GameApp.GetNetManager().SendReqShenQiMakeMsg((uint)CurPet.DBData.ID, operObj, (uint)operType);

        //显示菊花
        CommonFunc.SimplyWaiting(true);
    }

    /// <summary>
    /// Shares strStrongTipsID with the one-key button, so both are blocked by the same condition
    /// set in SetProperty.
    /// </summary>
    private void OnStrongClicked(GameObject go)
    {
        if (string.IsNullOrEmpty(strStrongTipsID) == false)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd (strStrongTipsID);
            return;
        }

        uint operObj = 0;

        switch (m_CurShenQiType)
        {
            case eShenQiType.ShenQi_ZhuanShu:
                operObj = (uint)CurPet.DBData.ZhuanShuShenQi;
                break;
            case eShenQiType.ShenQi_1:
                operObj = (uint)CurPet.DBData.ShenQi1;
                break;
            case eShenQiType.ShenQi_2:
                operObj = (uint)CurPet.DBData.ShenQi2;
                break;
        }

        //发消息
        GameApp.GetNetManager().SendReqShenQiMakeMsg((uint)CurPet.DBData.ID, operObj, (uint)3);

        //显示菊花
        CommonFunc.SimplyWaiting(true);
    }

    /// <summary>
    /// Same gate and slot lookup as OnStrongClicked, but it sends operation code 4.
    /// </summary>
    private void OnOneKeyStrongClicked(GameObject go)
    {
        if (string.IsNullOrEmpty(strStrongTipsID) == false)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(strStrongTipsID);
            return;
        }

        uint operObj = 0;

        switch (m_CurShenQiType)
        {
            case eShenQiType.ShenQi_ZhuanShu:
                operObj = (uint)CurPet.DBData.ZhuanShuShenQi;
                break;
            case eShenQiType.ShenQi_1:
                operObj = (uint)CurPet.DBData.ShenQi1;
                break;
            case eShenQiType.ShenQi_2:
                operObj = (uint)CurPet.DBData.ShenQi2;
                break;
        }

        //发消息
        GameApp.GetNetManager().SendReqShenQiMakeMsg((uint)CurPet.DBData.ID, operObj, (uint)4);

        //显示菊花
        CommonFunc.SimplyWaiting(true);
    }

    //进度条
    private void SetProgressBar(int cur, int total)
    {
        // A target of 0 means the slot is maxed, so the bar shows full. Otherwise the ratio is
        // capped at 1. For example, 5/20 gives 0.25 and 30/20 gives 1.0.
        float per = 0.0f;
        if (total == 0)
        {
            per = 1.0f;
        }
        else
        {
            per = (float)cur / (float)total;
        }

        if (per > 1.0f)
        {
            per = 1.0f;
        }

        ChipProgress.sliderValue = per;
    }

    //突破进度条已满时显示特效
    private void ShowTuPoEffect(int cur, int total)
    {
        // Requires a nonzero target. At a target of 0 the bar is full but the effect stays hidden.
        if (total > 0 && cur >= total)
        {
            GoTuPoEffect.SetActive(true);
        }
        else
        {
            GoTuPoEffect.SetActive(false);
        }
    }

    //设置星级Icon
    private void SetRankNumSprite(int rank)
    {
        // Ranks up to 3 use a sprite named by the number, for example rank 2 uses "2".
        if (rank <= 3)
        {
            rankSprite.spriteName = rank.ToString();
        }
        else
        {
            rankSprite.spriteName = "5"; //策划要求3星以上 都只显示5星级
        }
    }

    //突破信息
    private string SetTuPo3Tips(string strColor, int skillIndex)
    {
        // SkillNum values 1 to 3 pick the matching skill ID from the Pet. Any other value falls
        // back to Skill1ID.
        string TuPo3 = string.Empty;
        switch (skillIndex)
        {
            case 1:
                TuPo3 = GameApp.GetLocalization().GetText("SkillNameLocal", CurPet.DBData.Skill1ID);
                break;
            case 2:
                TuPo3 = GameApp.GetLocalization().GetText("SkillNameLocal", CurPet.DBData.Skill2ID);
                break;
            case 3:
                TuPo3 = GameApp.GetLocalization().GetText("SkillNameLocal", CurPet.DBData.Skill3ID);
                break;
            default:
                TuPo3 = GameApp.GetLocalization().GetText("SkillNameLocal", CurPet.DBData.Skill1ID);
                break;
        }
        // The skill name replaces the "param1" placeholder in localized text 40029. The label gets
        // the colour prefix, but the returned string does not.
        string tuPo3 = GameApp.GetLocalization().GetText("UILocal", "40029").Replace("param1",TuPo3);
        tuPoTipsLabel.text = strColor + tuPo3;
       return tuPo3;
    }
}
