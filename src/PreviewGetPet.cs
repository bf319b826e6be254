/*
 * Drives a preview panel for a single pet card. It fills the level, cost, HP, attack, race, star,
 * skill and experience widgets from a Pet, clones or creates the pet's 3D model under
 * RenwuPosition, and lets the player spin the model by dragging or play a random animation by
 * clicking it. A pet arrives through getPet (an owned card by unique ID), getPetByDB (a table
 * entry at the level given to SetPetLevel) or SetDreamlandPet (attack and HP supplied by the
 * caller), and each of these releases the previous IndexPet first. InitWndStr records which
 * windows to hide and reopen, and GoToback closes the preview and either runs the one-shot static
 * return callback or restores those windows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//设置妖精预览的界面
public class PreviewGetPet : MonoBehaviour
{
    /// <summary>
    /// Callback stored by InitWndStr. GoToback invokes it only when no static return callback is
    /// set, and clears it in either case.
    /// </summary>
    private UIDelegate.VoidDelegate _OnCall;

    //选择武将
    public GameObject choseStar_Button;

    ///星星
    public GameObject StarSpr = null;

    /// <summary>
    /// Shows the localized card name, looked up through the pet's NameID.
    /// </summary>
    public UILabel StarName = null;

    //妖精的ID 1号位
    public ulong ActiveID = 0;

    /// <summary>
    /// Receives clicks and presses: clicks go to ActiveOBj, which plays a random animation, and
    /// presses toggle drag rotation through isActiveDrag.
    /// </summary>
    public GameObject ClickObj = null;

    //模型物体
    public GameObject target = null;

    /// <summary>
    /// Parent transform for the model; each loader re-parents target here and then sets its local
    /// scale, position and rotation.
    /// </summary>
    public Transform RenwuPosition = null;
    //等级
    public UILabel LV = null;

    //花费
    public UILabel COST = null;

    //生命
    public UILabel HP = null;

    //攻击
    public UILabel ATK = null;

    /// <summary>
    /// Shows one of two localized strings, 20015 when the table entry's ATK_Type is nonzero and
    /// 20014 when it is zero.
    /// </summary>
    public UILabel ATKType = null;

    /// <summary>
    /// Shows the experience text, as current/required, "0/required" or "MAX".
    /// </summary>
    public UILabel exp = null;

    /// <summary>
    /// In the loaders this shows the table entry's ZiZhi value, not an attack bonus;
    /// AddDBMonstValue sets it to "0".
    /// </summary>
    public UILabel ATkADDLabel = null;
    /// <summary>
    /// Shows the total bonus HP added on top of the base HP, written with a leading "+".
    /// </summary>
    public UILabel HpADDLabel = null;

    //种族标志
    public UISprite RaceSpr = null;

    //出战按钮
    public GameObject Cancel = null;

    /// <summary>
    /// Parent whose PreviewSkill children receive the three skills; setSkill indexes the first
    /// three of them.
    /// </summary>
    public GameObject skillParent = null;

    //经验条
    public Transform ExpBar = null;



    /// <summary>
    /// Window names given to InitWndStr. ReActiveWnd is hidden while the preview is shown and shown
    /// again by GoToback, and GobackWnd is opened on return.
    /// </summary>
    private string ReselectWnd = "";
    private string GobackWnd = "";
    private string ReActiveWnd = "";
    /// <summary>
    /// Horizontal mouse axis, read each frame in LateUpdate to decide the rotation direction.
    /// </summary>
    private float x = 0;
    /// <summary>
    /// True while ClickObj is held down, set through its onPress listener.
    /// </summary>
    private bool canDrag = false;
    /// <summary>
    /// Clips PlayActionRandom chooses from; a clip the model lacks is simply not played.
    /// </summary>
    private string[] clickAnimNames = new string[] { "Buff", "MagATK", "PhyATK", "Victory" };

    public Pet IndexPet = null;


    /// <summary>
    /// Signature for the click events, which pass ActiveID.
    /// </summary>
    public delegate void GetPetDelegete(ulong ID);

    /// <summary>
    /// Static handle to the live panel, set in Awake and cleared in OnDestroy.
    /// </summary>
    public static PreviewGetPet Instance = null;

    public event GetPetDelegete OnClickPet;
    public event GetPetDelegete OnClickPreview;

    /// <summary>
    /// Set when a click animation starts so that LateUpdate can cross-fade back to Idle once
    /// nothing is playing.
    /// </summary>
    private bool showIdle = false;

    public delegate void ReturnCallback();

    /// <summary>
    /// Static and one-shot: GoToback calls it at most once and then clears it. While it is set it
    /// replaces the usual reactivate and reopen steps.
    /// </summary>
    public static event ReturnCallback mOnReturnCallback;

    /// <summary>
    /// Button bar created lazily by SetBtnGroup. Slot 4 is the back button, and its GameObject is
    /// passed to GoToback by goQiangHua.
    /// </summary>
    ButtonGroup btnSet = null;

    /// <summary>
    /// Level used for table-based previews. SetPetLevel sets it, and GoToback resets it to 1.
    /// </summary>
    int tempLevel = 1;

    //法宝的ATK
    public UILabel FaBaoATK_ = null;

    //法宝的Hp
    public UILabel FaBaoHp_ = null;

    //法宝的前端 label
    public UILabel FaBaoLabel1 = null;

    //法宝的前端 label
    public UILabel FaBaoLabel2 = null;

    /// <summary>
    /// Two background sprites that SetDiBan always gives the same sprite name.
    /// </summary>
    public UISprite[] dibanSpr = new UISprite[2];

    public UISprite JingJieNum;

    public UISprite JingJieIconSpr;

    /// <summary>
    /// Subscribes the random animation to OnClickPet, so a click on ClickObj (through ActiveOBj)
    /// animates the model.
    /// </summary>
    void Awake()
    {
        Instance = this;
        OnClickPet += PlayActionRandom;
    }

    /// <summary>
    /// Creates the button bar only once, as a sibling of this panel under the same parent. Slot 4
    /// becomes a gray back button that calls GoToback.
    /// </summary>
    void SetBtnGroup()
    {
        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(gameObject.transform.parent.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
            btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", GoToback);
        }
    }

    /// <summary>
    /// Clears the static Instance, unsubscribes the click handler and destroys the model at once.
    /// </summary>
    void OnDestroy()
    {
        IndexPet = null;
        Instance = null;
        OnClickPet -= PlayActionRandom;
        DestroyImmediate(target);
        target = null;
        ReActiveWnd = string.Empty;
        ReselectWnd = string.Empty;
        GobackWnd = string.Empty;
        btnSet = null;
    }

    /// <summary>
    /// Replaces any return callback already stored; since the field is static, the callback is
    /// shared by every instance.
    /// </summary>
    public void SetReturnCallback(ReturnCallback returnCallback)
    {
        mOnReturnCallback = returnCallback;
    }

    /// <summary>
    /// Plays only while the model is in Idle, so clicking during another clip does nothing.
    /// IndexPet and target must already be set. The id argument is not read.
    /// </summary>
    private void PlayActionRandom(ulong id)
    {
        if (IndexPet.DBData.ID != 0 && target.GetComponent<Animation>().IsPlaying("Idle"))
        {
            // Random.Range with int arguments excludes the upper bound, so 0..3 covers all four
            // names in clickAnimNames.
            string tempName = clickAnimNames[UnityEngine.Random.Range(0, 4)];
            // A missing clip returns early, before showIdle is set, so LateUpdate does not force a
            // return to Idle.
            if (!target.GetComponent<Animation>().GetClip(tempName))
                return;

            target.GetComponent<Animation>().CrossFade(tempName);
            // Lets LateUpdate switch back to Idle once this clip has finished.
            showIdle = true;
        }
    }

    #region 初始化，选择，返回，关闭

    /// <summary>
    /// Saves the window names and callback, then hides ReActiveWnd if it is open. GoToback shows it
    /// again on return.
    /// </summary>
    public void InitWndStr(string reselctWnd, string GobacksWnd, string thisReActiveWnd, UIDelegate.VoidDelegate callback)
    {
        _OnCall = callback;

        ReselectWnd = reselctWnd;
        GobackWnd = GobacksWnd;
        ReActiveWnd = thisReActiveWnd;

        if (ReActiveWnd != string.Empty && GameApp.GetUIManager().GetWnd(ReActiveWnd).IsOpen())
        {
            GameApp.GetUIManager().GetWnd(ReActiveWnd).SetActive(false);
        }

        // Only these source windows get the back-button bar from here; the loaders also call
        // SetBtnGroup.
        if (ReActiveWnd == "SelectZuDuiWnd" || GobackWnd == "ZuDuiWnd" || ReActiveWnd == "PackageWnd" || ReActiveWnd == "CardZhuanJingWnd")
        {
            SetBtnGroup();
        }

        if (ReselectWnd == GobackWnd)
        {
            return;
        }
    }

    //添加法宝属性
    public void AddFaBaoInfo(int ATKValue, int HPValue)
    {
        // A zero bonus leaves the ATK labels untouched. A nonzero bonus right-aligns the base
        // value, shows "+value", and places FaBaoLabel1 just after it. For example, "+120" is 4
        // characters, giving an offset of 4*16+2 = 66 units.
        if (ATKValue != 0)
        {
            ATK.pivot = UIWidget.Pivot.Right;
            ATK.transform.localPosition = new Vector3(-97, -74, -2);
            FaBaoATK_.gameObject.SetActive(true);
            FaBaoATK_.text = "+" + ATKValue.ToString();
            FaBaoLabel1.gameObject.SetActive(true);
            FaBaoLabel1.transform.localPosition = FaBaoATK_.transform.localPosition + new Vector3((FaBaoATK_.text.Length * 16 + 2), 0, 0);
        }

        // Same layout as the attack bonus, applied to the HP labels and FaBaoLabel2.
        if (HPValue != 0)
        {
            HP.pivot = UIWidget.Pivot.Right;
            HP.transform.localPosition = new Vector3(-97, -132, -2);
            FaBaoHp_.gameObject.SetActive(true);
            FaBaoHp_.text = "+" + HPValue.ToString();
            FaBaoLabel2.gameObject.SetActive(true);
            FaBaoLabel2.transform.localPosition = FaBaoHp_.transform.localPosition + new Vector3((FaBaoHp_.text.Length * 16 + 2), 0, 0);
        }
    }

    //强化
    void goQiangHua(GameObject thisgo)
    {
        // The ID is read before GoToback runs, then stored as QiangHuaTemplate.SelectedRoleID for
        // the enhancement window. btnSet must already exist.
        ulong ID = IndexPet.m_NetObjectID;
        GoToback(btnSet.GetButtonByPos(4).gameObject);
        // Closes the team window the preview came from and tells QiangHuaWnd which window to
        // return to.
        if (GobackWnd == "ZuDuiWnd")
        {
            if (GameApp.GetUIManager().GetWnd("ZuDuiWnd").IsOpen()) GameApp.GetUIManager().CloseWnd("ZuDuiWnd");
            QiangHuaWnd wnd = GameApp.GetUIManager().GetWnd("QiangHuaWnd") as QiangHuaWnd;
            wnd.FromWnd = "ZuDuiWnd";
        }
        if (ReActiveWnd == "SelectZuDuiWnd")
        {
            if (GameApp.GetUIManager().GetWnd("SelectZuDuiWnd").IsOpen()) GameApp.GetUIManager().CloseWnd("SelectZuDuiWnd");
            QiangHuaWnd wnd = GameApp.GetUIManager().GetWnd("QiangHuaWnd") as QiangHuaWnd;
            wnd.FromWnd = "SelectZuDuiWnd";
        }
        QiangHuaTemplate.SelectedRoleID = ID;
        // Opens the enhancement window only if it is not already open.
        if (GameApp.GetUIManager().GetWnd("QiangHuaWnd").IsClose()) GameApp.GetUIManager().OpenWnd("QiangHuaWnd", true, true, eUILayer.MaxLayer);
    }

    /// <summary>
    /// Closes the preview first. The static callback, when present, is consumed and takes the place
    /// of reactivating ReActiveWnd, calling _OnCall and opening GobackWnd.
    /// </summary>
    public void GoToback(GameObject go)
    {
        tempLevel = 1;
        GameApp.GetUIManager().CloseWnd("PreviewWnd");
        if (mOnReturnCallback != null)
        {
            mOnReturnCallback();
            mOnReturnCallback = null;
        }
        else
        {
            if (ReActiveWnd != string.Empty && GameApp.GetUIManager().GetWnd(ReActiveWnd).IsOpen())  GameApp.GetUIManager().GetWnd(ReActiveWnd).SetActive(true);

            if (_OnCall != null) _OnCall();

            if (GobackWnd != string.Empty) GameApp.GetUIManager().OpenWnd(GobackWnd, true, true, eUILayer.MaxLayer);
        }
        _OnCall = null;
    }

    /// <summary>
    /// Removes this pet from TeamWndPanel.BattleInfo, whose keys are slot numbers and whose values
    /// are pet IDs. The last remaining member cannot leave: with fewer than 2 entries, message "32"
    /// is shown and nothing changes.
    /// </summary>
    void ZuDuiGetOffBattle(GameObject go)
    {
        int battlePos = 0;
        if (TeamWndPanel.BattleInfo.Count < 2)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("32", true);
            return;
        }
        // Scans every slot and keeps the last slot that holds this pet's ID. battlePos stays 0
        // when none matches.
        foreach (KeyValuePair<int, ulong> tempPair in TeamWndPanel.BattleInfo)
        {
            if (tempPair.Value == IndexPet.m_NetObjectID)
            {
                battlePos = tempPair.Key;
            }
        }
        // If the leaving pet is the captain, captaincy passes to the first other slot in
        // enumeration order before removal.
        if (TeamWndPanel.BattleInfo[battlePos] == TeamWndPanel.CapPetID)
        {
            foreach (KeyValuePair<int, ulong> tempPair in TeamWndPanel.BattleInfo)
            {
                if (tempPair.Key != battlePos)
                {
                    TeamWndPanel.CapPetID = tempPair.Value;
                    break;
                }
            }
        }
        TeamWndPanel.BattleInfo.Remove(battlePos);
        battlePos = 0;
        GoToback(btnSet.GetButtonByPos(3).gameObject);
    }

    /// <summary>
    /// Clears the pending selection of the enhancement or breakthrough window being returned to, so
    /// that window does not keep this pet selected, then swaps the preview for GobackWnd.
    /// </summary>
    public void GoCancel(GameObject go)
    {
        if (GobackWnd == "QiangHuaWnd")
        {
            QiangHuaTemplate.SelectedRoleID = 0;
        }
        if (GobackWnd == "TuPoWnd")
        {
            TuPoPanel.ToPoRoleID = 0;
        }
        GameApp.GetUIManager().CloseWnd("PreviewWnd");
        GameApp.GetUIManager().OpenWnd(GobackWnd, true, true, eUILayer.MaxLayer);
    }
    #endregion


    #region 接口（外部可以调用的接口）

    //获取 选中的示例妖精 更新 根据他的ID
    public void getPet(ulong ID)
    {
        // Fills the panel from an owned card looked up by unique ID. The order matters: IndexPet
        // is assigned before PlayActionRandom, which reads IndexPet.DBData.
        SetBtnGroup();

        if (IndexPet != null)
        {
            IndexPet.Release();
            IndexPet = null;
        }

        ActiveID = ID;
        Pet tempPet = CardData.Instance().GetCardByUniqueID(ID);
        
        // Bonus totals start at zero, and the three skill flags start at 0 and are filled only for
        // cards with IsDegree == 1. Cards without it hide the JingJie icon and number.
        int temp_atk_all = 0;
        int temp_hp_all = 0;
        List<int> tempDegreeJiNeng = new List<int>();
        for (int i = 0; i < 3; i++ )
            tempDegreeJiNeng.Add(0);
        
        if (tempPet.DBData.IsDegree == 1)
        {
            CardDegreeData.Instance().GetTotalAddValue((uint)tempPet.DBData.ID, ref temp_hp_all, ref temp_atk_all, ref tempDegreeJiNeng);
        }
        else
        {
            JingJieIconSpr.gameObject.SetActive(false);
            JingJieNum.gameObject.SetActive(false);
        }

        int temp_atk_47 = 0;
        int temp_hp_47 = 0;
        List<int> temp_47Zhudong = new List<int>();

        // Adds a second bonus source on top of the degree bonus. Both feed the HP and ATK totals
        // and the "+HP" label.
        ShenQiData.Instance().ComputeAllAttackHpValue(tempPet.DBData.ID, ref temp_atk_47, ref temp_hp_47, ref temp_47Zhudong);

        temp_atk_all += temp_atk_47;
        temp_hp_all += temp_hp_47;

        LV.text = tempPet.Level + "/" + tempPet.PropertyValue.MaxLevel;
        
        // Shows the breakthrough count out of 6.
        COST.text = tempPet.BreakThroughNum + "/6";
        HP.text = (tempPet.PropertyValue.HP + temp_hp_all).ToString();
        HpADDLabel.text = "+" + temp_hp_all.ToString() ;

        if (DBManager.GetDBPet().GetPetData(tempPet.DBData.ID).ATK_Type != 0)
        {
            ATKType.text = GameApp.GetLocalization().GetText("UILocal", 20015);
        }
        else
        {
            ATKType.text = GameApp.GetLocalization().GetText("UILocal", 20014);
        }
        ATK.text = (tempPet.PropertyValue.ATK + temp_atk_all).ToString();
        ATkADDLabel.text = "" + tempPet.DBData.ZiZhi;
        //种族背景
        RaceSpr.spriteName = "Race" + tempPet.DBData.Race;
        //添加模型
        if (target != null && target != tempPet.m_ObjInstance)
            Destroy(target);
        if (tempPet.m_ObjInstance != null)
            target = (GameObject)Instantiate(tempPet.m_ObjInstance);
        else
        {
            tempPet.CreateInstance(GlobalSetting.Layer.NONE);
            target = tempPet.m_ObjInstance;
        }

        IndexPet = tempPet;
        target.transform.parent = RenwuPosition;
        // Fixed transform for the panel's model; getPetByDB shrinks it for isZhanShu, and layer 8
        // is applied to every child.
        target.transform.localScale = new Vector3(320, 320, 320);
        target.transform.localPosition = new Vector3(0, -35, -260);
        target.transform.localEulerAngles = new Vector3(0, 180, 0);

        var allNode = target.GetComponentsInChildren<Transform>();
        foreach (Transform node in allNode)
        {
            node.gameObject.layer = 8;
        }

        // The JingJie number sprite is named "+" followed by the card's degree.
        if (JingJieNum != null)
        {
            JingJieNum.spriteName = "+" + CardDegreeData.Instance().GetCardZhuanJingDegree((uint)IndexPet.DBData.ID);
        }

        tempPet.RendererComp.MoveToTransparentQueue(); 
        StarName.text = GameApp.GetLocalization().GetText("CardNameLocal", tempPet.DBData.NameID);

        // Assigning onClick and onPress replaces earlier handlers, so repeated loads do not stack
        // listeners.
        UIEventListener.Get(ClickObj).onClick = ActiveOBj;
        UIEventListener.Get(ClickObj).onPress = isActiveDrag;

        SetDiBan(tempPet.DBData.Race, tempPet.DBData.Rank);

        PlayActionRandom(ActiveID);

        SetStar(tempPet.DBData.Rank);

        setSkill(tempPet, tempDegreeJiNeng);
        setExp(tempPet);
    }

    /// <summary>
    /// Must be called before getPetByDB, because SetDbPetInfo reads tempLevel.
    /// </summary>
    public void SetPetLevel(int level)
    {
        tempLevel = level;
    }

    //get dbPet by id
    public void getPetByDB(int ID, bool isZhanShu = false)
    {
        if (IndexPet != null)
        {
            IndexPet.Release();
            IndexPet = null;
        }

       Pet tempPet= new Pet(ID,0);

       SetDbPetInfo(tempPet);


       tempPet.CreateInstance(GlobalSetting.Layer.NONE);
       IndexPet = tempPet;
       target = tempPet.m_ObjInstance;
       target.transform.parent = RenwuPosition;
       target.transform.localScale = new Vector3(320, 320, 320);
       target.transform.localPosition = new Vector3(0, -35, -260);
       target.transform.localEulerAngles = new Vector3(0, 180, 0);

       var allNode = target.GetComponentsInChildren<Transform>();
       foreach (Transform node in allNode)
       {
           node.gameObject.layer = 8;
       }

       if (JingJieNum != null)
       {
           JingJieNum.spriteName = "+" + CardDegreeData.Instance().GetCardZhuanJingDegree((uint)IndexPet.DBData.ID);
       }

       tempPet.RendererComp.MoveToTransparentQueue(); 
       StarName.text = GameApp.GetLocalization().GetText("CardNameLocal", tempPet.DBData.NameID);

       // With isZhanShu set, the model gets no click or drag listeners, no background sprites and
       // no button bar, and is drawn at 280 scale with depth -160 instead of 320 and -260.
       if (!isZhanShu)
       {
           UIEventListener.Get(ClickObj).onClick = ActiveOBj;
           UIEventListener.Get(ClickObj).onPress = isActiveDrag;
       }

       if (!isZhanShu)
       {
           SetDiBan(tempPet.DBData.Race, tempPet.DBData.Rank);
       }

       SetInitExp(tempPet);

       if (isZhanShu)
       {
           target.transform.localScale = new Vector3(280, 280, 23);
           target.transform.localPosition = new Vector3(0, -35, -160);
       }
       else 
       {
           SetBtnGroup();
       }
       SetStar(tempPet.DBData.Rank);
    }


    //给妖精数值赋值（通用的）
    private void SetDbPetInfo(Pet tempPet)
    {
        int level = tempLevel;

        int temp_atk_all = 0;
        int temp_hp_all = 0;
        List<int> tempDegreeJiNeng = new List<int>();
        for (int i = 0; i < 3; i++)
            tempDegreeJiNeng.Add(0);

        if (tempPet.DBData.IsDegree == 1)
        {
            CardDegreeData.Instance().GetTotalAddValue((uint)tempPet.DBData.ID, ref temp_hp_all, ref temp_atk_all, ref tempDegreeJiNeng);
        }
        else
        {
            JingJieIconSpr.gameObject.SetActive(false);
            JingJieNum.gameObject.SetActive(false);
        }

        LV.text = tempLevel.ToString();
        COST.text = tempPet.BreakThroughNum + "/6";
         
        HP.text = (DBManager.GetDBPet().GetMonsterRealHp(tempPet.DBData, level, -1, 100) + temp_hp_all).ToString();
        HpADDLabel.text = "+" + temp_hp_all.ToString();

        if (DBManager.GetDBPet().GetPetData(tempPet.DBData.ID).ATK_Type != 0)
        {
            ATKType.text = GameApp.GetLocalization().GetText("UILocal", 20015);
        }
        else
        {
            ATKType.text = GameApp.GetLocalization().GetText("UILocal", 20014);
        }
        ATK.text = (DBManager.GetDBPet().GetMonsterRealAtk(tempPet.DBData, level, -1, 100) + temp_atk_all).ToString();
        ATkADDLabel.text = "" + tempPet.DBData.ZiZhi;
        //种族背景
        RaceSpr.spriteName = "Race" + tempPet.DBData.Race;
        // Stored on the pet so that the experience lookup and the skills see the previewed level.
        tempPet.Level = (uint)(tempLevel);
        setSkill(tempPet, tempDegreeJiNeng);
    }

    /// <summary>
    /// Fills the first three PreviewSkill children from Skill1ID to Skill3ID. The description key
    /// is the skill ID plus its upgrade count, plus 1 more when the degree flag is 1. For example,
    /// ID 5000 with 2 upgrades and flag 1 reads text 5003. Flags other than 1, including the 100
    /// set by AddDBMonstValue, take the else branch.
    /// </summary>
    private void setSkill(Pet apet, List<int> degreeJiNeng)
    {
        PreviewSkill[] temps = skillParent.GetComponentsInChildren<PreviewSkill>();
        if (degreeJiNeng[0] == 1)
        {
            temps[0].GetSkill(int.Parse(apet.DBData.Skill1ID), GetSkillNowCase(apet.BreakThroughNum, 0), GameApp.GetLocalization().GetText("SkillNoteLocal", int.Parse(apet.DBData.Skill1ID) + apet.uFirstSkillUpCount + 1), apet.uFirstSkillUpCount, apet.uFirstSkillUpCount, 0, degreeJiNeng[0]);
        }
        else
        {
            temps[0].GetSkill(int.Parse(apet.DBData.Skill1ID), GetSkillNowCase(apet.BreakThroughNum, 0), GameApp.GetLocalization().GetText("SkillNoteLocal", int.Parse(apet.DBData.Skill1ID) + apet.uFirstSkillUpCount), apet.uFirstSkillUpCount, apet.uFirstSkillUpCount, 0, degreeJiNeng[0]);
        }
        if (degreeJiNeng[1] == 1)
        {
            temps[1].GetSkill(int.Parse(apet.DBData.Skill2ID), GetSkillNowCase(apet.BreakThroughNum, 1), GameApp.GetLocalization().GetText("SkillNoteLocal", int.Parse(apet.DBData.Skill2ID) + apet.uSecondSkillUpCount + 1), apet.uSecondSkillUpCount, apet.uSecondSkillUpCount, 1, degreeJiNeng[1]);
        }
        else
        {
            temps[1].GetSkill(int.Parse(apet.DBData.Skill2ID), GetSkillNowCase(apet.BreakThroughNum, 1), GameApp.GetLocalization().GetText("SkillNoteLocal", int.Parse(apet.DBData.Skill2ID) + apet.uSecondSkillUpCount), apet.uSecondSkillUpCount, apet.uSecondSkillUpCount, 1, degreeJiNeng[1]);
        }
        if (degreeJiNeng[2] == 1)
        {
            temps[2].GetSkill(int.Parse(apet.DBData.Skill3ID), GetSkillNowCase(apet.BreakThroughNum, 2), GameApp.GetLocalization().GetText("SkillNoteLocal", int.Parse(apet.DBData.Skill3ID) + apet.uThirdSkillUpCount + 1), apet.uThirdSkillUpCount, apet.uThirdSkillUpCount, 2, degreeJiNeng[2]);
        }
        else
        {
            temps[2].GetSkill(int.Parse(apet.DBData.Skill3ID), GetSkillNowCase(apet.BreakThroughNum, 2), GameApp.GetLocalization().GetText("SkillNoteLocal", int.Parse(apet.DBData.Skill3ID) + apet.uThirdSkillUpCount), apet.uThirdSkillUpCount, apet.uThirdSkillUpCount, 2, degreeJiNeng[2]);
        }

    }


    /// <summary>
    /// Shows "0/required" for the next level and an almost empty bar; the table previews have no
    /// current experience.
    /// </summary>
    private void SetInitExp(Pet apet)
    {
        exp.text = "0/" + DBManager.GetDBCardLevelup().GetLevelUpExpByRank((int)apet.Level + 1, apet.DBData.Rank);
        ExpBar.localScale = new Vector3(0.001f, ExpBar.localScale.y, ExpBar.localScale.z);
    }

    /// <summary>
    /// Level 100 shows MAX with the full bar width of 308. Otherwise the bar is CurExp over the
    /// requirement for Level+1, times 308; for example, 50 of 200 gives 0.25 and a width of 77.
    /// Zero experience uses 0.001 as the width.
    /// </summary>
    private void setExp(Pet apet)
    {
        if (apet.Level == 100)
        {
            exp.text = "MAX";
            ExpBar.localScale = new Vector3(308, ExpBar.localScale.y, ExpBar.localScale.z);
            return;
        }
        if (apet.CurExp == 0)
        {
            exp.text = "0/" + DBManager.GetDBCardLevelup().GetLevelUpExpByRank((int)apet.Level+1,apet.DBData.Rank);
            ExpBar.localScale = new Vector3(0.001f, ExpBar.localScale.y, ExpBar.localScale.z);
            return;
        }
        exp.text = apet.CurExp + "/" + DBManager.GetDBCardLevelup().GetLevelUpExpByRank((int)apet.Level + 1, apet.DBData.Rank);
        float tempPos = (float)apet.CurExp/DBManager.GetDBCardLevelup().GetLevelUpExpByRank((int)apet.Level + 1, apet.DBData.Rank);
        ExpBar.localScale = new Vector3(308 * tempPos, ExpBar.localScale.y, ExpBar.localScale.z);
    }

    /// <summary>
    /// Builds the background sprite name from localized text 1004+Race plus a rank suffix. Rank 1
    /// and 2 both give "1", and Rank 4 gives "3".
    /// </summary>
    private void SetDiBan(int Race,int Rank)
    {
        string tempStr = GameApp.GetLocalization().GetText("UILocal", 1004+Race);
        if (Rank == 1)
        {
            tempStr += "1";
        }
        else
        {
            tempStr += (Rank - 1).ToString();
        }
        dibanSpr[0].spriteName = tempStr;
        dibanSpr[1].spriteName = tempStr;
    }

    /// <summary>
    /// Clamps the count to 5, hides every child sprite and enables the first NumID. The row then
    /// shifts left by 15 per extra star, so 3 stars place it at x = -30.
    /// </summary>
    private void SetStar(int NumID)
    {
        if (NumID > 5)
        {
            NumID = 5;
        }

        UISprite[] starSprites = StarSpr.GetComponentsInChildren<UISprite>();
        foreach (UISprite star in starSprites)
        {
            star.enabled = false;
        }

        for (int j = 0; j < NumID; j++)
            starSprites[j].enabled = true;

        StarSpr.transform.localPosition = new Vector3(-15 * (NumID - 1), -63, 0);
    }

    public void SetPanelPosition(float x, float y)
    {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }

    #endregion

    /// <summary>
    /// Rotates the model only while ClickObj is pressed. Mouse X movement beyond ±0.2 spins the
    /// model about the panel's up axis at 390 degrees per second, so small movements are ignored.
    /// </summary>
    private void LateUpdate()
    {
        x = Input.GetAxis("Mouse X");
        if (canDrag && target)
        {
            if (x < -0.2)
            {
                target.transform.transform.RotateAround(target.transform.transform.position, transform.up, Time.deltaTime * 390);
            }
            if (x > 0.2)
            {
                target.transform.transform.RotateAround(target.transform.transform.position, transform.up, Time.deltaTime * -390);
            }
        }

        // Returns to Idle only after a click animation has set showIdle and no clip is playing any
        // more, provided the model has an Idle clip.
        if (showIdle && !target.GetComponent<Animation>().isPlaying && target.GetComponent<Animation>().GetClip("Idle") != null)
        {
            target.GetComponent<Animation>().CrossFade("Idle");
            showIdle = false;
        }

    }

    /// <summary>
    /// Raises OnClickPet with the current ActiveID, but only when a model exists.
    /// </summary>
    private void ActiveOBj(GameObject go)
    {
        if (OnClickPet != null && target != null)
        {
            OnClickPet(ActiveID);
        }
    }

    /// <summary>
    /// Same pattern as ActiveOBj, for the OnClickPreview event.
    /// </summary>
    private void ActivePreview(GameObject go)
    {
        if (OnClickPreview != null && target != null)
        {
            OnClickPreview(ActiveID);
        }
    }

    private void isActiveDrag(GameObject go, bool isActive)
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

    /// <summary>
    /// Recomputes HP and ATK at tempLevel scaled by percentage rates; for example, a base HP of
    /// 1000 at hprate 150 gives 1500. It then adds degree bonuses for fakedegreelev and rebuilds
    /// the skill flags. IndexPet must already be loaded.
    /// </summary>
    public void AddDBMonstValue(int atkrate,int hprate, uint dbidgo,int fakedegreelev)
    {
        int temphp = (DBManager.GetDBPet().GetMonsterRealHp(IndexPet.DBData, tempLevel, -1, 100) * hprate / 100);
        int tempatk = (DBManager.GetDBPet().GetMonsterRealAtk(IndexPet.DBData, tempLevel, -1, 100) * atkrate / 100);

        int temp_atk = 0;
        int temp_hp = 0;
        CardDegreeLevelData tempData = CardDegreeData.Instance().GetCardDegreeLevelData(dbidgo);

        List<int> tempDegreeJiNeng = new List<int>();
        // Three zero flags are added here only when no degree data exists; otherwise the flags are
        // built below.
        for (int i = 0; tempData == null && i < 3; i++)
        {
            tempDegreeJiNeng.Add(0);
        }
        if (tempData != null)
        {
            temp_atk = (int)tempData.GetTotalAttack(fakedegreelev);
            temp_hp = (int)tempData.GetTotalBlood(fakedegreelev);
            // Appends a 1 for each of degree levels 1 to 10 that is reached and of type jiNeng,
            // then pads the list with zeros to three entries.
            for (int i = 1; i < 11; i++)//遍历所有精阶
            {

                if (fakedegreelev >= tempData.GetDeg(i)[0] && tempData.GetDeg(i)[1] == (uint)ECardDegType.jiNeng)
                {
                    tempDegreeJiNeng.Add(1);
                }
            }
            for (int i = tempDegreeJiNeng.Count; i < 3; i++)
            {
                tempDegreeJiNeng.Add(0);
            }
            // A reached jiNengBoLang level marks the skill at index tempdegree[2]-1 with 100, but
            // only if that slot is still 0, so a 1 set above is never overwritten.
            for (int i = 1; i < 11; ++i)//遍历所有精阶
            {
                uint[] tempdegree = tempData.GetDeg(i);
                if (fakedegreelev >= tempdegree[0] && tempdegree[1] == (uint)ECardDegType.jiNengBoLang
                    && tempDegreeJiNeng[(int)tempdegree[2] - 1] == 0
                    )
                {
                    tempDegreeJiNeng[(int)tempdegree[2] - 1] = 100;
                }
            }
        }

        setSkill(IndexPet, tempDegreeJiNeng);

        HP.text = (temphp + temp_hp).ToString();
        ATK.text = (tempatk + temp_atk).ToString();
        ATkADDLabel.text = "0";
        
        // Shows the JingJie icon and number for degree cards using the simulated fakedegreelev
        // rather than the card's stored degree.
        if (IndexPet.DBData.IsDegree == 1)
        {
            JingJieIconSpr.gameObject.SetActive(true);
            JingJieNum.gameObject.SetActive(true);
            JingJieNum.spriteName = "+" + fakedegreelev;
        }
    }

    public void SetATKAndHP(string atk,string hp)
    {
        ATK.text = atk;
        HP.text = hp;
    }

    /// <summary>
    /// Works like getPet, but shows the caller's atk, hp and degree instead of the computed totals.
    /// The computed bonuses still drive the "+HP" label and the skill flags. ActiveID is not
    /// updated here.
    /// </summary>
    public void SetDreamlandPet(Pet tempPet, int atk, int hp, int degree)
    {
        SetBtnGroup();

        if (IndexPet != null)
        {
            IndexPet.Release();
            IndexPet = null;
        }

        int temp_atk_all = 0;
        int temp_hp_all = 0;
        List<int> tempDegreeJiNeng = new List<int>();
        for (int i = 0; i < 3; i++ )
            tempDegreeJiNeng.Add(0);

        if (tempPet.DBData.IsDegree == 1)
        {
            // The extra true argument changes how the degree bonus is computed compared with
            // getPet.
            CardDegreeData.Instance().GetTotalAddValue((uint)tempPet.DBData.ID, ref temp_hp_all, ref temp_atk_all, ref tempDegreeJiNeng,true);
        }
        else
        {
            JingJieIconSpr.gameObject.SetActive(false);
            JingJieNum.gameObject.SetActive(false);
        }

        int temp_atk_47 = 0;
        int temp_hp_47 = 0;
        List<int> temp_47Zhudong = new List<int>();

        ShenQiData.Instance().ComputeAllAttackHpValue(tempPet.DBData.ID, ref temp_atk_47, ref temp_hp_47, ref temp_47Zhudong);

        temp_atk_all += temp_atk_47;
        temp_hp_all += temp_hp_47;

        LV.text = tempPet.Level + "/" + tempPet.PropertyValue.MaxLevel;
        COST.text = tempPet.BreakThroughNum + "/6";

        HP.text = hp.ToString();
        HpADDLabel.text = "+" + temp_hp_all.ToString();

        if (DBManager.GetDBPet().GetPetData(tempPet.DBData.ID).ATK_Type != 0)
        {
            ATKType.text = GameApp.GetLocalization().GetText("UILocal", 20015);
        }
        else
        {
            ATKType.text = GameApp.GetLocalization().GetText("UILocal", 20014);
        }
        ATK.text = atk.ToString();
        ATkADDLabel.text = "" + tempPet.DBData.ZiZhi;
        RaceSpr.spriteName = "Race" + tempPet.DBData.Race;
        if (target != null && target != tempPet.m_ObjInstance)
            Destroy(target);
        if (tempPet.m_ObjInstance != null)
            target = (GameObject)Instantiate(tempPet.m_ObjInstance);
        else
        {
            tempPet.CreateInstance(GlobalSetting.Layer.NONE);
            target = tempPet.m_ObjInstance;
        }

        IndexPet = tempPet;
        target.transform.parent = RenwuPosition;
        target.transform.localScale = new Vector3(320, 320, 320);
        target.transform.localPosition = new Vector3(0, -35, -260);
        target.transform.localEulerAngles = new Vector3(0, 180, 0);

        var allNode = target.GetComponentsInChildren<Transform>();
        foreach (Transform node in allNode)
        {
            node.gameObject.layer = 8;
        }

        if (JingJieNum != null)
        {
            JingJieNum.spriteName = "+" + degree;
        }
        tempPet.RendererComp.MoveToTransparentQueue(); 
        StarName.text = GameApp.GetLocalization().GetText("CardNameLocal", tempPet.DBData.NameID);

        UIEventListener.Get(ClickObj).onClick = ActiveOBj;
        UIEventListener.Get(ClickObj).onPress = isActiveDrag;

        SetDiBan(tempPet.DBData.Race, tempPet.DBData.Rank);

        PlayActionRandom(ActiveID);

        SetStar(tempPet.DBData.Rank);

        setSkill(tempPet, tempDegreeJiNeng);
        setExp(tempPet);
    }

    /// <summary>
    /// Maps each breakthrough skill for slot whatSkill to the TupoNum of the first table entry that
    /// holds it. It then returns prefix 28399 + TupoNum + suffix 28500 for the first entry whose
    /// TupoNum is still above nowBreak, or text 28501 when every one has been reached.
    /// </summary>
    public string GetSkillNowCase(int nowBreak,int whatSkill)
    {
        Dictionary<int, DBTupoSkillData> tempDic = DBManager.GetDBPet().GetDicPetTupoSkillData();

        Dictionary<int, int> tempSkillLevel = new Dictionary<int, int>();

        foreach (KeyValuePair<int, DBTupoSkillData> p in tempDic)
        {
            // Duplicate skill IDs keep the first TupoNum seen, because later ones are skipped.
            if (!tempSkillLevel.ContainsKey(p.Value.tupoSkill[whatSkill]))
            {
                tempSkillLevel.Add(p.Value.tupoSkill[whatSkill], p.Value.TupoNum);
            }
        }
        foreach (KeyValuePair<int, int> s in tempSkillLevel)
        {
            if (nowBreak < s.Value)
            {
                return GameApp.GetLocalization().GetText("UILocal", 28399) + s.Value + GameApp.GetLocalization().GetText("UILocal", 28500);
            }
        }

        return GameApp.GetLocalization().GetText("UILocal", 28501);
    }

    #region ClearData

    /// <summary>
    /// Resets the enhancement and breakthrough selections, and cancels a pending team change when
    /// the team window is open.
    /// </summary>
    void ClearAllData()
    {
        ZuDuiWnd ChuZhanPanel = GameApp.GetUIManager().GetWnd("ZuDuiWnd") as ZuDuiWnd;
        SelectZuDuiWnd SelectZhanDuiPanel = GameApp.GetUIManager().GetWnd("SelectZuDuiWnd") as SelectZuDuiWnd;
        QiangHuaWnd QianghuaPanel = GameApp.GetUIManager().GetWnd("QiangHuaWnd") as QiangHuaWnd;
        SelectRoleWnd SelectQiangHuaPanel = GameApp.GetUIManager().GetWnd("SelectRoleWnd") as SelectRoleWnd;
        TuPoWnd TupoPanel = GameApp.GetUIManager().GetWnd("TuPoWnd") as TuPoWnd;
        SelectTuPoWnd SelectTupoPanel = GameApp.GetUIManager().GetWnd("SelectTuPoWnd") as SelectTuPoWnd;
        CardZhuanJingWnd CardZhuanjingPanel = GameApp.GetUIManager().GetWnd("CardZhuanJingWnd") as CardZhuanJingWnd;
        CardSplitWnd CardChaiFenPanel = GameApp.GetUIManager().GetWnd("CardSplitWnd") as CardSplitWnd;
        CardRestoreWnd CardHuoYuanPanel = GameApp.GetUIManager().GetWnd("CardRestoreWnd") as CardRestoreWnd;
        SelectCardWnd ActiveSelectCardPanel = GameApp.GetUIManager().GetWnd("SelectCardWnd") as SelectCardWnd;
        PackageWnd PackagePanel = GameApp.GetUIManager().GetWnd("PackageWnd") as PackageWnd;
        QiangHuaTemplate.SelectedRoleID = 0;
        QiangHuaTemplate.SelectedNumIDList.Clear();
        TuPoPanel.ToPoRoleID = 0;
        if (ChuZhanPanel.IsOpen())
        {
            TeamWndPanel.Instance.CancelSendChangeTeam();
        }

    }
    #endregion


}
