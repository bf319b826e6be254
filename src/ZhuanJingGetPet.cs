/*
 * Shows one card's 3D model and stats in a panel, either an owned card found by unique id (getPet)
 * or a template card built from a database id (GetDBPet). Both paths release the previous model,
 * spawn and place the new one under RenwuPosition, wire click, press and preview handlers, then
 * fill labels, skills and the experience bar. SetDbPetInfo stores the starting level, attack and
 * hp plus the preview's targets, which SetInfoUpdate later animates through iTween callbacks
 * called by name. LateUpdate turns the model while it is pressed and returns it to Idle after a
 * clicked action.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZhuanJingGetPet : MonoBehaviour
{
    public delegate void ClickPlayPetDelegete();
    public delegate void GetPetDelegete(ulong ID);
    public delegate void GetDBPetDelegete(int ID);

  
    #region Public Fields
    /// <summary>
    /// Set in Awake and cleared in SetClose; ZhuanJingRenWuWnd fills it from its children when it
    /// is empty.
    /// </summary>
    public static ZhuanJingGetPet Instance;

    public GameObject CardFromButton;
    public GameObject choseStar_Button;

    public GameObject StarSpr;

    public UILabel StarName;

    /// <summary>
    /// Unique id of the owned card on display; GetDBPet resets it to 0 when it shows a database
    /// card.
    /// </summary>
    public ulong ActiveID;

    //数据库专轮
    public int DBActiveID = 0;

    public GameObject ClickObj;

    public GameObject target;

    public Transform RenwuPosition;

    /// <summary>
    /// Uniform scale given to each model when it spawns, so SetHeight only affects models spawned
    /// afterwards.
    /// </summary>
    public float modleTall = 200;

    public UILabel LV;
    public UILabel COST;
    public UILabel HP;
    public UILabel ATK;
    public UILabel CurrentExp;
    /// <summary>
    /// The x scale of this transform is the bar's fill: 155 is full and a value near 0 is empty.
    /// </summary>
    public Transform ExpUpon;

    public Transform skillParent;
    public Transform backTrans;



    public UISprite JingJieNum;
    public UISprite RaceSpr;
    public UILabel ATkADDLabel;
    #endregion

    private float x;

    /// <summary>
    /// True only while ClickObj is held down, as set by isActiveDrag; LateUpdate turns the model
    /// only then.
    /// </summary>
    private bool canDrag = false;

    /// <summary>
    /// Pet whose model is on screen; it is released before being replaced and in SetClose.
    /// </summary>
    public Pet IndexPet;

    /// <summary>
    /// Last level-up preview, kept so SetInfoUpdate can tween the level toward its Level.
    /// </summary>
    public PreviewLevelUpData DBTempPreviewData;

    private RenWuPreviewSkill[] allPreviewSkill;


    /// <summary>
    /// Actions that test picks from at random; if the model lacks the picked clip, nothing plays.
    /// </summary>
    string[] clickAnimNames = { "Buff", "MagATK", "PhyATK", "Victory" };

    public event ClickPlayPetDelegete OnClickPet;
    public event GetPetDelegete OnClickPreview;
    public event GetDBPetDelegete DBOnClickPreview;
    /// <summary>
    /// Set after an action is queued, so LateUpdate can restart Idle once all animation has
    /// stopped.
    /// </summary>
    private bool showIdle = false;

    /// <summary>
    /// Values captured before a preview or a breakthrough, used as the start points of the tweens.
    /// </summary>
    private int OrLevel = 0;
    private int OrAtk = 0;
    private int OrHp = 0;
    private int OrLeveMax = 0;

    /// <summary>
    /// Attack and hp computed for the previewed level, used as the tween end points.
    /// </summary>
    private int levelUpAtk = 0;
    private int levelUpHp = 0;

    /// <summary>
    /// NGUI color tag put in front of each bonus, so the part after '+' shows in that color.
    /// </summary>
    string strAddColor = "[ffc600]";

    void Awake()
    {
        Instance = this;

        OnClickPet += test;
        // Skill slots are gathered once; setSkill and isShowSkillInfo index 0 to 2, so skillParent
        // needs at least three.
        allPreviewSkill = skillParent.GetComponentsInChildren<RenWuPreviewSkill>();
    }
	
    public void SetClose()
    {
        // IndexPet must be set here, since it is released without a check.
        IndexPet.Release();
        IndexPet = null;
        // Cleared so the window's next open registers whichever panel it finds.
        Instance = null;

        OnClickPet -= test;
        target = null;
    }

    /// <summary>
    /// 点击播放
    /// </summary>
    void test()
    {
        // Fires only from rest, so a click during another action is ignored and actions don't
        // stack.
        if (IndexPet != null && IndexPet.m_ObjInstance.GetComponent<Animation>().IsPlaying("Idle"))
        {
            // With int bounds Random.Range leaves out the upper one, so 0 to 3 can pick any of the
            // four names.
            string tempAniName = clickAnimNames[Random.Range(0, 4)];
            if (!IndexPet.m_ObjInstance.GetComponent<Animation>().GetClip(tempAniName))
            {
                return;
            }
            IndexPet.m_ObjInstance.GetComponent<Animation>().CrossFade(tempAniName);

            // Idle is queued behind the action, so the model goes back to rest once the action
            // ends.
            IndexPet.m_ObjInstance.GetComponent<Animation>().CrossFadeQueued("Idle");
            showIdle = true;
        }
    }

    /// <summary>
    /// 强化成功后播放动作
    /// </summary>
    /// <param name="TempAni"></param>
    public void PlayBuff(string TempAni)
    {      
        // Plays only from Idle, like test, but with a clip the caller picks; a name the model
        // lacks is ignored.
        if (IndexPet.m_ObjInstance.GetComponent<Animation>().IsPlaying("Idle"))
        {
            if (!IndexPet.m_ObjInstance.GetComponent<Animation>().GetClip(TempAni))
            {
                return;
            }
            IndexPet.m_ObjInstance.GetComponent<Animation>().CrossFade(TempAni);
            // Queues Idle behind the action, so the model returns to rest after it.
            IndexPet.m_ObjInstance.GetComponent<Animation>().CrossFadeQueued("Idle");
            showIdle = true;
        }
    }

    public  void SetHeight(float modleHeight)
    {
        modleTall = modleHeight;
    }

    public void getPet(ulong ID)
    {
        Pet pet = CardData.Instance().GetCardByUniqueID(ID);
        // Bonus totals start at zero, take the degree bonus if the card has one, then add the
        // ShenQi bonus on top.
        int addAtk = 0;
        int addhp = 0;
        // One flag per skill slot; GetTotalAddValue may overwrite them, and with no degree they
        // stay 0 so setSkill shows the base skills.
        List<int> degrreJiNeng = new List<int>();
        for (int i = 0; i < 3;i++)
        {
            degrreJiNeng.Add(0);
        }
        
        //计算专精
        if (pet.DBData.IsDegree == 1)
        {
            CardDegreeData.Instance().GetTotalAddValue((uint)pet.DBData.ID, ref addhp, ref addAtk, ref degrreJiNeng,false);
            JingJieNum.gameObject.SetActive(true);
            JingJieNum.spriteName = "+"+CardDegreeData.Instance().GetCardZhuanJingDegree((uint)pet.DBData.ID).ToString();
            // Puts the degree badge after the name at 22 plus 10 per character: a 4-character name
            // places it at x 62.
            JingJieNum.transform.localPosition = new Vector3(22 + GameApp.GetLocalization().GetText("CardNameLocal", pet.DBData.NameID).Length * 10, 428, 0);
        }
        else
        {
            JingJieNum.gameObject.SetActive(false);
        }
        int shenQiAtk = 0;
        int shenQiHp = 0;
        List<int> squardJiNeng1 = new List<int>();
        ShenQiData.Instance().ComputeAllAttackHpValue(pet.DBData.ID, ref shenQiAtk, ref shenQiHp, ref squardJiNeng1);
        addAtk += shenQiAtk;
        addhp += shenQiHp;
        
        //同一张卡不需再次渲染
        if (ID == ActiveID)
        {
            // Same card as before: only the texts and skills are refreshed, and the model,
            // handlers and OrLeveMax stay as they are.
            Pet tempPet = CardData.Instance().GetCardByUniqueID(ID);
            COST.text = pet.BreakThroughNum.ToString();
            LV.text = tempPet.Level.ToString() + "/" + tempPet.PropertyValue.MaxLevel.ToString();            
            HP.text = pet.PropertyValue.HP.ToString() + "+" + strAddColor + addhp;
            ATK.text = pet.PropertyValue.ATK.ToString() + "+" + strAddColor  + addAtk;
            setSkill(tempPet,degrreJiNeng);
            return;
        }

        if (IndexPet != null)
        {
            IndexPet.Release();
        }

        ActiveID = ID;
        // Resetting the database id means any later GetDBPet call spawns a fresh model instead of
        // taking its refresh path.
        DBActiveID = 0;

        LV.text = pet.Level.ToString() + "/" + pet.PropertyValue.MaxLevel.ToString();
        // Kept so SetTupoInfoUpdate can tween from this cap to the new one after a breakthrough.
        OrLeveMax = (int)pet.PropertyValue.MaxLevel;
        COST.text = pet.BreakThroughNum.ToString();
        HP.text = pet.PropertyValue.HP.ToString() + "+" + strAddColor + addhp;
        ATK.text = pet.PropertyValue.ATK.ToString() + "+" + strAddColor + addAtk;
        ATkADDLabel.text = string.Empty + pet.DBData.ZiZhi;
        RaceSpr.spriteName = "Race" + pet.DBData.Race.ToString();
        pet.CreateInstance(GlobalSetting.Layer.NONE);
        IndexPet = pet;
        target = pet.m_ObjInstance;

        // No model was created: the labels are set, but handlers, skills and experience keep their
        // earlier state.
        if (pet.m_ObjInstance == null)
        {
            return;
        }

        target.transform.parent = RenwuPosition;

        target.transform.localScale = new Vector3(modleTall, modleTall, modleTall);

        target.transform.localPosition = new Vector3(0, 0, 70);
        target.transform.localEulerAngles = new Vector3(0, 180, 0);
        // GetComponentsInChildren includes the root, and child objects keep their own layer, so
        // each one is set to 8 separately.
        Transform[] tform = target.GetComponentsInChildren<Transform>();
        foreach (var trans in tform)
        {
            trans.gameObject.layer = 8;
        }

        StarName.text = GameApp.GetLocalization().GetText("CardNameLocal", pet.DBData.NameID);
        
        // These assignments replace any earlier handler, so calling this again doesn't stack
        // listeners.
        UIEventListener.Get(ClickObj).onClick = ActiveOBj;
        UIEventListener.Get(choseStar_Button).onClick = ActivePreview;

        UIEventListener.Get(ClickObj).onPress = isActiveDrag;
        
        UIEventListener.Get(CardFromButton).onClick = OnCardFromBtnClicked;

        SetStar(pet.DBData.Rank);
        SetDiBan(pet.DBData.Race, pet.DBData.Rank);

        setSkill(pet,degrreJiNeng);
        setExp(pet);
        // Plays a random action right after spawning, if the model is already playing Idle.
        test();
    }

    /// <summary>
    /// 数据库网AB数据，将完成数据库预览的流程
    /// </summary>
    /// <param name="ID"></param>
    public void GetDBPet(int ID)
    {
        //同一张卡不需再次渲染
        if (ID == DBActiveID)
        {
            // Same database card: a new Pet is built only to refresh the labels, and the model on
            // screen stays.
            SetDbPet(new Pet(ID, 0));
            return;
        }

        if (IndexPet != null)
        {
            IndexPet.Release();
        }

        DBActiveID = ID;
        ActiveID = 0;

        Pet pet = new Pet(ID, 0);
        pet.CreateInstance(GlobalSetting.Layer.NONE);
        IndexPet = pet;
        target = pet.m_ObjInstance;

        if (pet.m_ObjInstance == null)
        {
            return;
        }

        target.transform.parent = RenwuPosition;

        target.transform.localScale = new Vector3(modleTall, modleTall, modleTall);

        target.transform.localPosition = new Vector3(0, 0, 70);
        target.transform.localEulerAngles = new Vector3(0, 180, 0);
        Transform[] tform = target.GetComponentsInChildren<Transform>();
        foreach (var trans in tform)
        {
            trans.gameObject.layer = 8;
        }

        StarName.text = GameApp.GetLocalization().GetText("CardNameLocal", pet.DBData.NameID);

        UIEventListener.Get(ClickObj).onClick = ActiveOBj;
        UIEventListener.Get(choseStar_Button).onClick = DBActivePreview;

        UIEventListener.Get(ClickObj).onPress = isActiveDrag;

        SetStar(pet.DBData.Rank);
        SetDiBan(pet.DBData.Race, pet.DBData.Rank);

        // Fills the labels from the pet that was just spawned, so they match the model.
        SetDbPet(IndexPet);
        test();
    }

    void SetDbPet(Pet tempPet)
    {
        //默认level:1，jingjie:1
        int level = 1;
        // Both the level and the jingjie value passed to the stat lookups are 1.
        int jingjie = level;
        int addAtk = 0;
        int addhp = 0;
        List<int> degrreJiNeng = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            degrreJiNeng.Add(0);
        }

        //计算专精
        if (tempPet.DBData.IsDegree == 1)
        {
            CardDegreeData.Instance().GetTotalAddValue((uint)tempPet.DBData.ID, ref addhp, ref addAtk, ref degrreJiNeng,false);
            JingJieNum.gameObject.SetActive(true);
            JingJieNum.spriteName = "+"  + CardDegreeData.Instance().GetCardZhuanJingDegree((uint)IndexPet.DBData.ID).ToString();
            JingJieNum.transform.localPosition = new Vector3(22 + GameApp.GetLocalization().GetText("CardNameLocal", tempPet.DBData.NameID).Length * 10, 428, 0);
        }
        else
        {
            JingJieNum.gameObject.SetActive(false);
        }
        // Template cards show fixed caps in their text: level out of 100 and breakthroughs out of
        // 6.
        LV.text = level.ToString() + "/100";
        COST.text = tempPet.BreakThroughNum.ToString() + "/6";
        HP.text = DBManager.GetDBPet().GetMonsterRealHp(tempPet.DBData, jingjie, -1, 100).ToString() + "+" + strAddColor +addhp;
        ATK.text = DBManager.GetDBPet().GetMonsterRealAtk(tempPet.DBData, jingjie, -1, 100).ToString() + "+" + strAddColor + addAtk;
        ATkADDLabel.text = string.Empty + tempPet.DBData.ZiZhi;
        RaceSpr.spriteName = "Race" + tempPet.DBData.Race.ToString();
        // Set before setExp, so the experience bar is worked out for level 1.
        tempPet.Level = (uint)level;

        setSkill(tempPet, degrreJiNeng);
        setExp(tempPet);
    }

    public void setExp(Pet apet)
    {
        // Level 100 counts as maxed: the bar is full and the next level's requirement is never
        // looked up.
        if (apet.Level == 100)
        {
            CurrentExp.text = "MAX";
            ExpUpon.localScale = new Vector3(155, ExpUpon.localScale.y, ExpUpon.localScale.z);
            return;
        }

        //防止出现为0宽
        if (apet.CurExp == 0)
        {
            // The requirement looked up is the one for reaching Level + 1 at the card's rank.
            CurrentExp.text = "0/" + DBManager.GetDBCardLevelup().GetLevelUpExpByRank((int)apet.Level + 1, apet.DBData.Rank);
            ExpUpon.localScale = new Vector3(0.001f, ExpUpon.localScale.y, ExpUpon.localScale.z);
            return;
        }

        CurrentExp.text = apet.CurExp + "/" + DBManager.GetDBCardLevelup().GetLevelUpExpByRank((int)apet.Level + 1, apet.DBData.Rank);
        // Share of the next level's requirement: 30 of 120 gives 0.25 and a bar 38.75 wide.
        float exp = (float)(apet.CurExp) / (DBManager.GetDBCardLevelup().GetLevelUpExpByRank((int)apet.Level + 1, apet.DBData.Rank));
        ExpUpon.localScale = new Vector3(155 * exp, ExpUpon.localScale.y, ExpUpon.localScale.z);
    }

    public void SetOnlyNotAddData()
    {
        // Shows stats worked out for the current level, without the '+bonus' part the other
        // setters add.
        LV.text = IndexPet.Level + "/" + IndexPet.PropertyValue.MaxLevel;
        

        HP.text = DBManager.GetDBPet().GetBagCardRealHp(IndexPet, (int)IndexPet.Level).ToString();
        ATK.text = DBManager.GetDBPet().GetBagCardRealAtk(IndexPet, (int)IndexPet.Level).ToString();
    }

    public void SetDbPetInfo(PreviewLevelUpData newLevelUpData)
    {
        DBTempPreviewData = newLevelUpData;
        // Shows the experience bar's parent, so the preview's progress is visible.
        ExpUpon.parent.gameObject.SetActive(true);
        
        int level = newLevelUpData.Level;
        int addAtk = 0;
        int addhp = 0;
        List<int> degrreJiNeng = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            degrreJiNeng.Add(0);
        }

        //计算专精
        if (IndexPet.DBData.IsDegree == 1)
        {
            CardDegreeData.Instance().GetTotalAddValue((uint)IndexPet.DBData.ID, ref addhp, ref addAtk, ref degrreJiNeng,false);
        }

        // The labels keep the current values; the previewed values go to QiangHuaTemplate as
        // differences and are tweened later by SetInfoUpdate.
        LV.text = IndexPet.Level + "/" + IndexPet.PropertyValue.MaxLevel;
        OrLevel = (int)IndexPet.Level;

        HP.text = IndexPet.PropertyValue.HP.ToString();
        // Stats at the previewed level: previewing level 12 from 10, with hp 500 now and 560 at
        // level 12, sends +2 levels and +60 hp.
        levelUpHp = DBManager.GetDBPet().GetBagCardRealHp(IndexPet, level);
        OrHp = (int)IndexPet.PropertyValue.HP;

        ATK.text = IndexPet.PropertyValue.ATK.ToString();
        levelUpAtk = DBManager.GetDBPet().GetBagCardRealAtk(IndexPet, level);
        OrAtk = (int)IndexPet.PropertyValue.ATK;

        CurrentExp.text = newLevelUpData.ThisTimeCurrentExp + "/" + newLevelUpData.ThisTimeMaxExp;


        // The label above already shows the real 0, and raising it to 1 here only makes the bar
        // show a sliver instead of nothing.
        if (newLevelUpData.ThisTimeCurrentExp == 0)
        {
            newLevelUpData.ThisTimeCurrentExp = 1;
        }

        // A max of 0 is drawn as a full bar, which also keeps the division below from dividing by
        // zero.
        if (newLevelUpData.ThisTimeMaxExp != 0)
        {

            if (newLevelUpData.ThisTimeCurrentExp == 0)
            {
                ExpUpon.transform.localScale = new Vector3(1, ExpUpon.transform.localScale.y, ExpUpon.transform.localScale.z);
            }
            else
            {
                // For example 1 of 200 gives a width of 0.775.
                ExpUpon.transform.localScale = new Vector3((float)newLevelUpData.ThisTimeCurrentExp / (float)newLevelUpData.ThisTimeMaxExp * 155, ExpUpon.transform.localScale.y, ExpUpon.transform.localScale.z);
            }
        }
        else
        {
            ExpUpon.transform.localScale = new Vector3(155, ExpUpon.transform.localScale.y, ExpUpon.transform.localScale.z);
        }

        setSkill(IndexPet, degrreJiNeng);

        QiangHuaTemplate.Instance.SetPreInfo(newLevelUpData.Level - OrLevel, levelUpAtk - OrAtk, levelUpHp - OrHp);
    }

    public void SetInfoUpdate()
    {
        // The labels go back to the stored starting values first, so the tweens count up from the
        // old numbers.
        LV.text = OrLevel + "/" + IndexPet.PropertyValue.MaxLevel;       
        ATK.text = OrAtk.ToString();
        HP.text = OrHp.ToString();
        // iTween calls LevelUpdate, ATKUpdate and HpUpdate by name on this object each update,
        // starting after 0.8 s and running for 0.6 s. Renaming those methods stops the labels from
        // moving.
        iTween.ValueTo(gameObject, iTween.Hash("delay", 0.8f, "from", OrLevel, "to", DBTempPreviewData.Level, "time", 0.6f, "onupdate", "LevelUpdate"));       
        iTween.ValueTo(gameObject, iTween.Hash("delay", 0.8f, "from", OrAtk, "to", levelUpAtk, "time", 0.6f, "onupdate", "ATKUpdate"));
        iTween.ValueTo(gameObject, iTween.Hash("delay", 0.8f, "from", OrHp, "to", levelUpHp, "time", 0.6f, "onupdate", "HpUpdate"));
    }

    public void SetTupoInfoUpdate()
    {
        LV.text = IndexPet.Level + "/" + OrLeveMax;
        // The tween reads OrLeveMax before it is overwritten, and updating it right away makes the
        // next breakthrough start from the new cap.
        iTween.ValueTo(gameObject, iTween.Hash("delay", 0.2f, "from", OrLeveMax, "to", (int)IndexPet.PropertyValue.MaxLevel, "time", 0.5f, "onupdate", "MaxLevelUpdate"));
        OrLeveMax = (int)IndexPet.PropertyValue.MaxLevel;
        COST.text = IndexPet.BreakThroughNum.ToString();
    }

    /// <summary>
    /// Tween callbacks, reached by name from SetInfoUpdate and SetTupoInfoUpdate.
    /// </summary>
    void LevelUpdate(int Num)
    {
        LV.text = Num.ToString() + "/" + IndexPet.PropertyValue.MaxLevel;
    }

    void ATKUpdate(int Num)
    {
        ATK.text = Num.ToString();
    }

    void HpUpdate(int Num)
    {
        HP.text = Num.ToString();
    }

    void MaxLevelUpdate(int Num)
    {
        LV.text = IndexPet.Level + "/" + Num;
    }

    void setSkill(Pet apet, List<int> DegreeJiNeng)
    {
        // Cards found in the owned-card dictionary build skill ids from their own upgrade counts;
        // other cards use the breakthrough table's per-slot offset for their BreakThroughNum.
        if (CardData.Instance().GetCardDic().ContainsKey(apet.m_NetObjectID))
        {
            allPreviewSkill[0].SetSkillOpen(true);
            // Id is the base id plus the offset, plus 1 when the slot's flag is 1: Skill1ID "3001"
            // with 2 upgrades and flag 1 gives 3004.
            if (DegreeJiNeng[0] == 1)
            {
                allPreviewSkill[0].GetSkill((int.Parse(apet.DBData.Skill1ID) + (int)apet.uFirstSkillUpCount + 1), false);
            }
            else
            {
                allPreviewSkill[0].GetSkill((int.Parse(apet.DBData.Skill1ID) + (int)apet.uFirstSkillUpCount), false);
            }
            
            // Slots 1 and 2 open when their flag is 1 or 100, but only a flag of 1 also raises the
            // skill id.
            if (DegreeJiNeng[1] == 1 || DegreeJiNeng[1] == 100)
            {
                allPreviewSkill[1].SetSkillOpen(true);     
            }
            else
            {
                allPreviewSkill[1].SetSkillOpen(false);     
            }
            if (DegreeJiNeng[1] == 1)
            {
                allPreviewSkill[1].GetSkill((int.Parse(apet.DBData.Skill2ID) + (int)apet.uSecondSkillUpCount + 1), true); 
            }
            else
            {
                allPreviewSkill[1].GetSkill((int.Parse(apet.DBData.Skill2ID) + (int)apet.uSecondSkillUpCount), false);  
            }
            if (DegreeJiNeng[2] == 1 || DegreeJiNeng[2] == 100)
            {
                allPreviewSkill[2].SetSkillOpen(true);     
            }
            else
            {
                allPreviewSkill[2].SetSkillOpen(false);     
            }
            if (DegreeJiNeng[2] == 1)
            {
                allPreviewSkill[2].GetSkill((int.Parse(apet.DBData.Skill3ID) + (int)apet.uThirdSkillUpCount + 1), true);  
            }
            else
            {
                allPreviewSkill[2].GetSkill((int.Parse(apet.DBData.Skill3ID) + (int)apet.uThirdSkillUpCount), false);    
            }
        }
        else
        {
            allPreviewSkill[0].SetSkillOpen(true);
            if (DegreeJiNeng[0] == 1)
            {
                // The flag is 1 in this branch, so adding it raises the id by exactly 1.
                allPreviewSkill[0].GetSkill((int.Parse(apet.DBData.Skill1ID) + DBManager.GetDBPet().GetDicPetTupoSkillData()[(int)apet.BreakThroughNum].tupoSkill[0] + DegreeJiNeng[0]), true);
            }
            else
            {
                allPreviewSkill[0].GetSkill((int.Parse(apet.DBData.Skill1ID) + DBManager.GetDBPet().GetDicPetTupoSkillData()[(int)apet.BreakThroughNum].tupoSkill[0]), true);
            }
            
            if (DegreeJiNeng[1] == 1 || DegreeJiNeng[1] == 100)
            {
                allPreviewSkill[1].SetSkillOpen(true);  
            }
            else
            {
                allPreviewSkill[1].SetSkillOpen(false);  
            } 
            if (DegreeJiNeng[1] == 1)
            {
                allPreviewSkill[1].GetSkill((int.Parse(apet.DBData.Skill2ID) + DBManager.GetDBPet().GetDicPetTupoSkillData()[(int)apet.BreakThroughNum].tupoSkill[1] + DegreeJiNeng[1]), true);    
            }
            else
            {
                allPreviewSkill[1].GetSkill((int.Parse(apet.DBData.Skill2ID) + DBManager.GetDBPet().GetDicPetTupoSkillData()[(int)apet.BreakThroughNum].tupoSkill[1]), false);  
            }
            if (DegreeJiNeng[2] == 1 || DegreeJiNeng[2] == 100)
            {
                allPreviewSkill[2].SetSkillOpen(true);
            }
            else
            {
                allPreviewSkill[2].SetSkillOpen(false);
            }
            if (DegreeJiNeng[2] == 1)
            {
                allPreviewSkill[2].GetSkill((int.Parse(apet.DBData.Skill3ID) + DBManager.GetDBPet().GetDicPetTupoSkillData()[(int)apet.BreakThroughNum].tupoSkill[2] + DegreeJiNeng[2]), true);  
            }
            else
            {
                allPreviewSkill[2].GetSkill((int.Parse(apet.DBData.Skill3ID) + DBManager.GetDBPet().GetDicPetTupoSkillData()[(int)apet.BreakThroughNum].tupoSkill[2]), false);    
            }
        }
 
    }

    void SetStar(int NumID)
    {
        if (NumID > 5)
        {
            NumID = 5;
        }

        UISprite[] tform = this.StarSpr.GetComponentsInChildren<UISprite>();

        foreach (var trans in tform)
        {
            trans.enabled = false;
        }
    }

    public void SetPanelPosition(float x, float y)
    {
        // Moves the panel in x and y and keeps its depth.
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }

    void LateUpdate()
    {
        if(IndexPet == null)
        {
            return;
        }

        if (IndexPet.m_ObjInstance == null)
        {
            return;
        }

        // Horizontal mouse movement this frame; only a move past -1 or 1 turns the model, at 390
        // degrees per second in the matching direction.
        x = Input.GetAxis("Mouse X");
        if (canDrag && target)
        {
            if (x < -1)
            {
                // Turns about the model's own position on this panel's up axis, so it spins in
                // place.
                target.transform.transform.RotateAround(target.transform.transform.position, transform.up, Time.deltaTime * 390.0f); 
            }

            if (x > 1)
            {
                target.transform.transform.RotateAround(target.transform.transform.position, transform.up, Time.deltaTime * -390.0f); 
            } 
        }

        // Once a clicked action and its queued Idle have ended and nothing is playing, Idle starts
        // again.
        if (showIdle && IndexPet.m_ObjInstance != null && !IndexPet.m_ObjInstance.GetComponent<Animation>().isPlaying && IndexPet.m_ObjInstance.GetComponent<Animation>().GetClip("Idle") != null)
        {
            IndexPet.m_ObjInstance.GetComponent<Animation>().Play("Idle");
            showIdle = false;
        }
        
    }
    
    /// <summary>
    /// 点击obj
    /// </summary>
    /// <param name="go"></param>
    void ActiveOBj(GameObject go)
    {
        // Forwards the click only while a model exists; Awake subscribes test, so a click plays a
        // random action.
        if (OnClickPet!=null && target != null)
        {
            OnClickPet();
        }
    }

    /// <summary>
    /// 预览
    /// </summary>
    /// <param name="go"></param>
    void ActivePreview(GameObject go)
    {
        // Listeners are told first, and then the preview window opens for the same card.
        if (target != null)
        {
            if (OnClickPreview != null)
            {
                OnClickPreview(ActiveID);
            }
            PreviewUlong(ActiveID);
        }
    }

    /// <summary>
    /// 卡片为例预览
    /// </summary>
    /// <param name="go"></param>
    void DBActivePreview(GameObject go)
    {
        if (target != null)
        {
            if (DBOnClickPreview != null)
            {
                DBOnClickPreview(IndexPet.DBData.ID);
            }

            // Previews by database id, so owned and template cards reach different PreviewWnd
            // setups.
            PreviewDB(IndexPet.DBData.ID);
        }
    }

    /// <summary>
    /// 卡片来源
    /// </summary>
    /// <param name="go"></param>
    void OnCardFromBtnClicked(GameObject go)
    {
        // The window is opened first, then fetched, so Init runs on the open window.
        GameApp.GetUIManager().OpenWnd("CardFromWnd");
        CardFromWnd wnd = GameApp.GetUIManager().GetWnd("CardFromWnd") as CardFromWnd;
        wnd.Init(IndexPet);
    }

    /// <summary>
    /// 激活拖拽
    /// </summary>
    /// <param name="go"></param>
    void isActiveDrag(GameObject go, bool isActive)
    {
        if (isActive)
        {
            canDrag = true;
        }
        else
        {
            canDrag = false;
        }
    }

    #region Help Func

	void SetDiBan(int Race, int Rank)
    {
    }


    /// <summary>
    /// 卡牌为例的预览
    /// </summary>
    /// <param name="DBID"></param>
    void PreviewDB(int DBID)
    {
        PreviewWnd tempPreviewWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;

        // The preview window is opened only if it is closed, but it is set up again for this card
        // every time.
        if (tempPreviewWnd.IsClose())
        {
            GameApp.GetUIManager().OpenWnd("PreviewWnd");
        }

        tempPreviewWnd.InitWndStr(string.Empty, string.Empty, "CardZhuanJingWnd");

        tempPreviewWnd.PreviewDBInit(DBID, false);

        // Hides the window that holds this panel while the preview is showing.
        if (GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").SetActive(false);
        }
    }


    /// <summary>
    /// 卡牌为例的预览
    /// </summary>
    /// <param name="UID"></param>
    void PreviewUlong(ulong UID)
    {
        PreviewWnd tempPreviewWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;

        if (tempPreviewWnd.IsClose())
        {
            GameApp.GetUIManager().OpenWnd("PreviewWnd");
        }

        tempPreviewWnd.InitWndStr(string.Empty, string.Empty, "CardZhuanJingWnd");

        tempPreviewWnd.PreviewWndInit(UID);

        if (GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").SetActive(false);
        }
    }


    /// <summary>
    /// 主界面技能预览是否可见
    /// </summary>
    /// <param name="isShow"></param>
    public void isShowSkillInfo(bool isShow)
    {
        // Relies on the three slots gathered in Awake.
        allPreviewSkill[0].gameObject.SetActive(isShow);
        allPreviewSkill[1].gameObject.SetActive(isShow);
        allPreviewSkill[2].gameObject.SetActive(isShow);
    }

    #endregion
}
