/*
 * Shows one pet card in a preview panel. getPet fills the level, cost, HP and ATK labels. It
 * spawns the pet's model, or a LuoMo object for ID 0, under RenwuPosition on the UI layer, and
 * wires the click, press and preview handlers. Instance is a static pointer set in Awake and
 * cleared in SetClose. SetDbPetInfo shows a level-up preview and stores the before and after
 * numbers that SetInfoUpdate later counts up with iTween; SetTupoInfoUpdate does the same for max
 * level. LateUpdate turns the model while it is pressed and returns it to Idle after click
 * animations.
 */
using UnityEngine;

public class UIGetPet : MonoBehaviour
{
    public delegate void GetPetDelegete(ulong ID);
    public delegate void GetDBPetDelegete(int ID, PreviewLevelUpData tempData);
    public event GetPetDelegete OnClickPet;
    public event GetPetDelegete OnClickPreview;
    public event GetDBPetDelegete DBOnClickPreview;
    public static UIGetPet Instance;
    public GameObject choseStar_Button;
    public GameObject StarSpr;
    public UILabel StarName;
    /// <summary>
    /// The pet currently loaded. getPet compares against it to refresh only the labels when the
    /// same pet is asked for again.
    /// </summary>
    public ulong ActiveID;
    public GameObject ClickObj;
    public GameObject target;
    public Transform RenwuPosition;
    public UISprite[] dibanSpr = new UISprite[2];
    public UILabel LV;
    public UILabel COST;
    public UILabel HP;
    public UILabel ATK;
    public UILabel ATKType;
    public UILabel CurrentExp;
    /// <summary>
    /// Applied as the model's uniform scale on all three axes, not only its height.
    /// </summary>
    public float modleTall = 200;
    public Transform ExpUpon;
    public Transform skillParent;
    public Transform backTrans;
    private float x;
    private bool canDrag;
    private string[] clickAnimNames = new string[4] { "Buff", "MagATK", "PhyATK", "Victory"};
    /// <summary>
    /// The loaded pet; it is released when getPet switches to another ID.
    /// </summary>
    public Pet IndexPet;
    public PreviewLevelUpData DBTempPreviewData;
    private bool showIdle;
    public GameObject LuoMoPrefab;
    /// <summary>
    /// Only the LuoMo object spawned for ID 0 is tracked here, so DestroyPlaceholder never removes
    /// a real pet model.
    /// </summary>
    private GameObject placeholderObj;

    // 突破是升级伪代码
    int OrLevel;
    int OrAtk;
    int OrHp;
    int OrLeveMax;
    int levelUpAtk;
    int levelUpHp;

    void Awake()
    {
        Instance = this;
        // Subscribing test to both events makes every model or preview-button click also try a
        // random animation, alongside any outside handlers.
        OnClickPet += new UIGetPet.GetPetDelegete(test);
        OnClickPreview += new UIGetPet.GetPetDelegete(test);
        LuoMoPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/Pet/P-M-LuoMo") as GameObject;
    }

    public void SetClose()
    {
        IndexPet = null;

        Instance = null;
        // Removing a new delegate for the same method and target drops the one added in Awake,
        // because delegate equality compares method and target.
        OnClickPet -= new UIGetPet.GetPetDelegete(test);
        OnClickPreview -= new UIGetPet.GetPetDelegete(test);

        target = null;
    }

    void test(ulong id)
    {
        // Id 0 means no pet. Clicks are acted on only while Idle plays, so clicks during another
        // animation are ignored. Range(0, 4) on ints excludes 4, giving indices 0–3.
        if (id != 0)
        {
            if (IndexPet.m_ObjInstance.GetComponent<Animation>().IsPlaying("Idle"))
            {
                string TempAni = clickAnimNames[UnityEngine.Random.Range(0, 4)];

                if (!IndexPet.m_ObjInstance.GetComponent<Animation>().GetClip(TempAni))
                {
                    return;
                }

                IndexPet.m_ObjInstance.GetComponent<Animation>().CrossFade(TempAni);
                // Idle is queued after the clip, and showIdle lets LateUpdate restart Idle if the
                // animation stops with nothing playing.
                IndexPet.m_ObjInstance.GetComponent<Animation>().CrossFadeQueued("Idle");
                showIdle = true;
            }
        }
    }

    /// <summary>
    /// 播放Buff动作
    /// </summary>
    /// <param name="TempAni">动作名称</param>
    public void PlayBuff(string TempAni)
    {
        // Same path as test, but with a chosen clip name; a missing clip plays nothing.
        if (IndexPet.m_ObjInstance.GetComponent<Animation>().IsPlaying("Idle"))
        {
            if (!IndexPet.m_ObjInstance.GetComponent<Animation>().GetClip(TempAni))
            {
                return;
            }

            IndexPet.m_ObjInstance.GetComponent<Animation>().CrossFade(TempAni);
            IndexPet.m_ObjInstance.GetComponent<Animation>().CrossFadeQueued("Idle");
            showIdle = true;
        }
    }

    public void SetHeight(float modleHeight, bool SetScale = false)
    {
        // SetScale also applies a fixed backing size and skill-row position; the new modleTall
        // affects only models spawned afterwards.
        if (SetScale)
        {
            backTrans.localScale = new Vector3(334, 500, 1);
            skillParent.localPosition = new Vector3(0, 288, 0);
        }

        modleTall = modleHeight;
    }

    public void getPet(ulong ID)
    {
        // ID 0 branch: shows dashes, replaces any earlier LuoMo object so repeated calls don't
        // stack, and wires only the preview button. ActiveID and IndexPet keep their earlier
        // values.
        if (ID == 0)
        {
            LV.text = "-/-";
            COST.text = "--";
            HP.text = "--";
            ATK.text = "--";

            DestroyPlaceholder();
            target = NGUITools.AddChild(RenwuPosition.gameObject, LuoMoPrefab);
            placeholderObj = target;
            target.transform.parent = RenwuPosition;
            // Scaled by modleTall, pushed to z -130 and turned 180 degrees about y.
            target.transform.localScale = new Vector3(modleTall, modleTall, modleTall);
            target.transform.localPosition = new Vector3(0, 0, -130);
            target.transform.localEulerAngles = new Vector3(0, 180, 0);
            Transform[] placeholderTransforms = target.GetComponentsInChildren<Transform>();
            // Every child is moved to the UI layer so the UI camera draws it.
            foreach (Transform o in placeholderTransforms)
                o.gameObject.layer = (int)GlobalSetting.Layer.UILayer;

            StarName.text = GameApp.GetLocalization().GetText("UILocal", 22010);
            UIEventListener.Get(choseStar_Button).onClick = ActivePreview;
            return;
        }

        DestroyPlaceholder();
        // Same pet again: refreshes level, HP, ATK type and ATK from current card data and keeps
        // the model. COST is untouched, and the exp row is hidden.
        if (ID == ActiveID)
        {
            Pet currentPet = CardData.Instance().GetCardByUniqueID(ID);

            LV.text = currentPet.Level.ToString() + "/" + currentPet.PropertyValue.MaxLevel.ToString();

            // HP text is written only when the base HP is non-zero; otherwise the label keeps its
            // earlier text.
            if (currentPet.DBData.HP_Value != 0)
                HP.text = currentPet.PropertyValue.HP.ToString();

            // A non-zero ATK_Type picks one localized text, and zero picks the other.
            if (DBManager.GetDBPet().GetPetData(currentPet.DBData.ID).ATK_Type != 0)
            {
                ATKType.text = GameApp.GetLocalization().GetText("UILocal", 20015);
            }
            else
            {
                ATKType.text = GameApp.GetLocalization().GetText("UILocal", 20014);
            }
            ATK.text = currentPet.PropertyValue.ATK.ToString();

            ExpUpon.parent.gameObject.SetActive(false);
            return;
        }

        if (IndexPet != null)
        {
            // The previous pet is released before the new one is loaded.
            IndexPet.Release();
        }

        ActiveID = ID;

        Pet pet = CardData.Instance().GetCardByUniqueID(ID);

        LV.text = pet.Level.ToString() + "/" +pet.PropertyValue.MaxLevel.ToString();
        // Saved as the starting point for SetTupoInfoUpdate's count-up.
        OrLeveMax = (int)pet.PropertyValue.MaxLevel;

        if (pet.DBData.Cost != 0)
            COST.text = pet.BreakThroughNum.ToString();

        if (pet.DBData.HP_Value != 0)
            HP.text = pet.PropertyValue.HP.ToString();

        if (DBManager.GetDBPet().GetPetData(pet.DBData.ID).ATK_Type != 0)
        {
            ATKType.text = GameApp.GetLocalization().GetText("UILocal", 20015);
        }
        else
        {
            ATKType.text = GameApp.GetLocalization().GetText("UILocal", 20014);
        }
        ATK.text = pet.PropertyValue.ATK.ToString();

        pet.CreateInstance(GlobalSetting.Layer.NONE);

        IndexPet = pet;

        target = pet.m_ObjInstance;
        // If no model was created, the method stops here: labels, IndexPet and target are set, but
        // the name, stars, skills and handlers are not.
        if (pet.m_ObjInstance == null)
            return;
        target.transform.parent = RenwuPosition;
        target.transform.localScale = new Vector3(modleTall, modleTall, modleTall);
        target.transform.localPosition = new Vector3(0, 0, -130);
        target.transform.localEulerAngles = new Vector3(0, 180, 0);
        Transform[] childTransforms = target.GetComponentsInChildren<Transform>();
        foreach (Transform o in childTransforms)
            o.gameObject.layer = (int)GlobalSetting.Layer.UILayer;

        StarName.text = GameApp.GetLocalization().GetText("CardNameLocal", pet.DBData.NameID);

        // A click goes through ActiveOBj to OnClickPet; press and release toggle dragging through
        // isActiveDrag.
        UIEventListener.Get(ClickObj).onClick = ActiveOBj;

        UIEventListener.Get(choseStar_Button).onClick = ActivePreview;
        UIEventListener.Get(ClickObj).onPress = isActiveDrag;

        SetStar(pet.DBData.Rank);
        SetDiBan(pet.DBData.Race, pet.DBData.Rank);

        setSkill(pet);

        // Plays a random click animation if Idle is already running.
        test(ID);
    }

    private void DestroyPlaceholder()
    {
        if (placeholderObj != null)
        {
            Destroy(placeholderObj);
            placeholderObj = null;
        }
    }

    public void SetDbPetInfo(PreviewLevelUpData newLevelUpData)
    {
        // Kept for SetInfoUpdate and DBActivePreview.
        DBTempPreviewData = newLevelUpData;

        ExpUpon.parent.gameObject.SetActive(true);

        int level = newLevelUpData.Level;
        // Reads like "12/40>>" + the green colour code + "15/40", showing the current level and
        // the previewed level.
        LV.text = IndexPet.Level + "/" + IndexPet.PropertyValue.MaxLevel + ">>" + FontMgr.FontColor_Green + newLevelUpData.Level.ToString() + "/" + IndexPet.PropertyValue.MaxLevel;

        OrLevel = (int)IndexPet.Level; 
        if (IndexPet.DBData.HP_Value != 0)
            HP.text = DBManager.GetDBPet().GetBagCardRealHp(IndexPet, level).ToString();
        // levelUpHp is always stored, even when the HP label is left alone because the base HP is
        // zero.
        levelUpHp = DBManager.GetDBPet().GetBagCardRealHp(IndexPet, level);
        OrHp = IndexPet.PropertyValue.HP;
        ATK.text = DBManager.GetDBPet().GetBagCardRealAtk(IndexPet, level).ToString();
        levelUpAtk = DBManager.GetDBPet().GetBagCardRealAtk(IndexPet, level);
        OrAtk = IndexPet.PropertyValue.ATK;

        CurrentExp.text = newLevelUpData.ThisTimeCurrentExp + "/" + newLevelUpData.ThisTimeMaxExp;

        // The label was written first, so it still shows 0. The bar then gets 1 exp of width, and
        // the caller's object is changed.
        if (newLevelUpData.ThisTimeCurrentExp == 0)
            newLevelUpData.ThisTimeCurrentExp = 1;
        // Bar width = exp ratio * 316; 50/200 gives 79. A max of 0 gives the full 316.
        if (newLevelUpData.ThisTimeMaxExp != 0)
            ExpUpon.transform.localScale = new Vector3((float)newLevelUpData.ThisTimeCurrentExp / (float)newLevelUpData.ThisTimeMaxExp * 316, ExpUpon.transform.localScale.y, ExpUpon.transform.localScale.z);
        else
            ExpUpon.transform.localScale = new Vector3(316, ExpUpon.transform.localScale.y, ExpUpon.transform.localScale.z);

        // Skills are shown for the previewed level.
        setSkill(IndexPet, newLevelUpData.Level);
    }

    //突破是升级伪代码
    public void SetInfoUpdate()
    {
        // Labels reset to the before values, then after 0.8 s each counts to its target over 0.6
        // s. SetDbPetInfo must have run first, or DBTempPreviewData is empty.
        LV.text = OrLevel + "/" + IndexPet.PropertyValue.MaxLevel;
        ATK.text = OrAtk.ToString();
        HP.text = OrHp.ToString();
        
        iTween.ValueTo(base.gameObject, iTween.Hash("delay", 0.8f, "from", OrLevel, "to", DBTempPreviewData.Level, "time", 0.6f, "onupdate", "LevelUpdate"));
        iTween.ValueTo(base.gameObject, iTween.Hash("delay", 0.8f, "from", OrAtk, "to", levelUpAtk, "time", 0.6f, "onupdate", "ATKUpdate"));
        iTween.ValueTo(base.gameObject, iTween.Hash("delay", 0.8f, "from", OrHp, "to", levelUpHp, "time", 0.6f, "onupdate", "HpUpdate"));
    }

    public void SetTupoInfoUpdate()
    {
        LV.text = IndexPet.Level + "/" + OrLeveMax;
        // Counts from the old max to the current one (for example 40 to 50). OrLeveMax is then
        // updated so the next call starts from the new max.
        iTween.ValueTo(base.gameObject, iTween.Hash("delay", 0.2f, "from", OrLeveMax, "to", (int)IndexPet.PropertyValue.MaxLevel, "time", 0.5f, "onupdate", "MaxLevelUpdate"));
        OrLeveMax = (int)IndexPet.PropertyValue.MaxLevel;

        COST.text = IndexPet.BreakThroughNum.ToString();
    }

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

    void setSkill(Pet apet, int Inlevel = 0)
    {
        RenWuPreviewSkill[] skill_arr = skillParent.GetComponentsInChildren<RenWuPreviewSkill>();
        int tempLevelBreak;
        if (Inlevel == 0)
        {
            tempLevelBreak = (int)apet.Level / 10;
            tempLevelBreak *= 10;
        }
        else
        {
            tempLevelBreak = Inlevel / 10;
            tempLevelBreak *= 10;
        }

        if (CardData.Instance().GetCardDic().ContainsKey(apet.m_NetObjectID))
        {//满级的宠物显示技能信息需要花掉，所以判断
            // Cards in CardData add their own per-slot up counts to the skill ID; others add the
            // stage offsets from the table. At least three RenWuPreviewSkill children are
            // expected.
            skill_arr[0].GetSkill(int.Parse(apet.DBData.Skill1ID.ToString()) + apet.uFirstSkillUpCount, false);
            skill_arr[1].GetSkill(int.Parse(apet.DBData.Skill2ID.ToString()) + apet.uSecondSkillUpCount, false);
            skill_arr[2].GetSkill(int.Parse(apet.DBData.Skill3ID.ToString()) + apet.uThirdSkillUpCount, false);
        }
        else
        {
            skill_arr[0].GetSkill(int.Parse(apet.DBData.Skill1ID.ToString()) + DBManager.GetDBPet().GetDicPetTupoSkillData()[apet.BreakThroughNum].tupoSkill[0], false);
            skill_arr[1].GetSkill(int.Parse(apet.DBData.Skill2ID.ToString()) + DBManager.GetDBPet().GetDicPetTupoSkillData()[apet.BreakThroughNum].tupoSkill[1], false);
            skill_arr[2].GetSkill(int.Parse(apet.DBData.Skill3ID.ToString()) + DBManager.GetDBPet().GetDicPetTupoSkillData()[apet.BreakThroughNum].tupoSkill[2], false);
        }
    }

    private void SetStar(int NumID)
    {
        // Capped at 5. All stars are turned off, then the first NumID are turned on, and the row
        // shifts left 12.5 per extra star to stay centred: 3 stars gives x -25.
        if (NumID > 5)
            NumID = 5;
        UISprite[] star_Arr = StarSpr.GetComponentsInChildren<UISprite>();
        foreach (var o in star_Arr)
        {
            o.enabled = false;
        }
        for (int i = 0; i < NumID; i++)
        {
            star_Arr[i].enabled = true;
        }
        StarSpr.transform.localPosition = new Vector3(-12.5f * (NumID - 1), 0, -2);
    }

    public void SetPanelPosition(float x, float y)
    {
        // Only x and y move; z is kept.
        this.transform.localPosition = new Vector3(x, y, this.transform.localPosition.z);
    }

    void LateUpdate()
    {
        if (IndexPet == null)
        {
            return;
        }

        if (IndexPet.m_ObjInstance == null)
        {
            return;
        }

        // The model turns only when the mouse X axis goes past ±1, at 390 degrees per second about
        // the panel's up axis. x < -1 gives a positive angle.
        x = Input.GetAxis("Mouse X");
        if (canDrag && target)
        {
            if (x < -1)
            {
                target.transform.transform.RotateAround(target.transform.transform.position, this.transform.up, Time.deltaTime* 390);
            }
            if (x > 1)
            {
                target.transform.transform.RotateAround(target.transform.transform.position, this.transform.up, Time.deltaTime * -390);
            }
        }

        // Once a click animation has stopped and nothing plays, Idle restarts if the clip exists,
        // and the flag clears.
        if (showIdle && IndexPet.m_ObjInstance != null)
        {
            if (!IndexPet.m_ObjInstance.GetComponent<Animation>().isPlaying)
            {
                if (IndexPet.m_ObjInstance.GetComponent<Animation>().GetClip("Idle"))
                {
                    IndexPet.m_ObjInstance.GetComponent<Animation>().Play("Idle");
                    showIdle = false;
                }
            }
        }
    }

    void ActiveOBj(GameObject go)
    {
        // Fires only with a subscriber and a target. After the ID 0 branch, target is the LuoMo
        // object and ActiveID still holds the last loaded pet.
        if (OnClickPet != null)
        {
            if (target != null)
            {
                OnClickPet(ActiveID);
            }
        }
    }

    void ActivePreview(GameObject go)
    {
        if (OnClickPreview != null)
        {
            if (target != null)
            {
                OnClickPreview(ActiveID);
            }
        }
    }

    void DBActivePreview(GameObject go)
    {
        if (DBOnClickPreview != null)
        {
            if (target != null)
            {
                DBOnClickPreview(IndexPet.DBData.ID, DBTempPreviewData);
            }
        }
    }

    private void isActiveDrag(GameObject go, bool isActive)
    {
        // Pressing enables dragging and releasing disables it, which LateUpdate reads each frame.
        if (isActive)
        {
            canDrag = true;
        }
        else
        {
            canDrag = false;
        }
    }

    private void SetDiBan(int Race, int Rank)
    {
        // Sprite name = localized text for 1004 + Race, plus a suffix. Rank 1 and Rank 2 both give
        // "1", and Rank 4 gives "3". Both sprites get the same name.
        string tempStr = GameApp.GetLocalization().GetText("UILocal", 1004 + Race);
        tempStr += (Rank == 1) ? "1" : (Rank - 1).ToString();
        dibanSpr[0].spriteName = tempStr;
        dibanSpr[1].spriteName = tempStr;
    }
}
