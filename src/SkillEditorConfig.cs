/*
 * Runs a debug battle for previewing one skill. An on-screen panel builds replay data for three
 * attacking and three defending pets and a match with a single action, then spawns the creatures
 * and plays the skill again on request. The buttons have to be pressed in order. InitPets creates
 * the ReplayMatchData that InitMatch appends to and that CreatePets reads. The third button only
 * restarts what the second one began. Pressing X hides or shows the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEditorConfig : MonoBehaviour {

    /// <summary>
    /// InitPets reads both arrays only at indices 0 to 2, so each needs at least three entries. An
    /// entry of -1 leaves that slot empty.
    /// </summary>
    public int[] AttackPetIDs = { 100001, 100003, 100004}; 	//UID: 0--2
    public int[] DefendPetIDs = { 100005, 100006, 100003 }; 	//UID: 9--11

    public string _________________________________________________________________________0 = string.Empty;
    /// <summary>
    /// WhoUseSkill is the position of the casting pet, UseWhichSkill is the event ID put on its
    /// action, and targetPos is the position it aims at. With the defaults, position 1 is
    /// AttackPetIDs[0] and position 5 is DefendPetIDs[1], because defender i sits at i + 4.
    /// </summary>
    public int WhoUseSkill = 1;
    public int UseWhichSkill = 400001;
    public int targetPos = 5;

    #region 界面设定
    /// <summary>
    /// 是否显示按钮
    /// </summary>
    private bool bShowBtn = true;
    #endregion

    #region 界面初始化
    void Awake()
    {
        DontDestroyOnLoad(gameObject);  //该对象跨场景
    }

    void Update()
    {
        //支持按键显示、不显示按钮
        if (Input.GetKeyDown(KeyCode.X))
        {
            if (bShowBtn)
            {
                bShowBtn = false;
            }
            else
            {
                bShowBtn = true;
            }
        }
    }

    void OnGUI()
    {
        int height = 70;

        // Returning before any GUI.Button call means no button is drawn or reacts while the panel
        // is hidden.
        if (!bShowBtn)
            return;

        // The buttons are stacked 50 pixels apart, starting 70 pixels down. This first one
        // prepares the data, the stand positions and the battle window before any creature exists.
        if (GUI.Button(new Rect(0, height, 100, 50), "初始化"))
        {
            InitPets();
            InitMatch();

            GameApp.GetScenesManager().InitStandPosition();
            GameApp.GetScenesManager().SetSquareVisible(true);
            GameApp.GetUIManager().OpenWnd("BattleWnd", true, true, eUILayer.MaxLayer);
        }

        if (GUI.Button(new Rect(0, height + 50, 100, 50), "实例化"))
        {
            // This button needs the match data from the first button, because CreatePets builds
            // both creatures from its attack and defend info.
            CreatePets();
            GameApp.GetReplayManager().BeginDebut();
            GameApp.GetReplayManager().CurState = ReplayManager.ReplayState.Playing;
        }

        if (GUI.Button(new Rect(1, height + 100, 100, 50), "再次播放技能"))
        {
            // Index 0 is the only match InitMatch adds, so resetting to it replays the same skill.
            GameApp.GetReplayManager().CurMatchIndex = 0;
            GameApp.GetReplayManager().BeginMatch();
            GameApp.GetReplayManager().CurState = ReplayManager.ReplayState.Playing;
        }
    }
    #endregion

    /// <summary>
    /// UI部分初始化
    /// </summary>
    public void InitPets()
    {
        //方便该类创建生物
        GameApp.GetReplayManager().ReplayMatchData = new ReplayMatchInfo();

        //攻击方:
        for (int i = 0; i != 3; ++i)
        {
            // A fresh ReplayMatchInfo is created on every call, so pressing the button again
            // replaces the pet lists instead of adding to them. Attacker i gets UniqueID i and
            // position i + 1, so AttackPetIDs[2] becomes UniqueID 2 at position 3, with HP 100.
            if (AttackPetIDs[i] != -1)
            {
                ReplayInitPetInfo tmpInfo = new ReplayInitPetInfo();
                tmpInfo.DBID = (uint)AttackPetIDs[i];
                tmpInfo.UniqueID = (uint)i;
                tmpInfo.PosIndex = (uint)(i + 1);
                tmpInfo.HP = (uint)100;
                GameApp.GetReplayManager().ReplayMatchData.AttackCreatureInfo.ReplayInitPetList.Add(tmpInfo);
            }
        }
        //防守方:
        for (int i = 0; i != 3; ++i)
        {
            if (DefendPetIDs[i] != -1)
            {
                ReplayInitPetInfo tmpInfo = new ReplayInitPetInfo();
                tmpInfo.DBID = (uint)DefendPetIDs[i];
                // Defender i gets UniqueID i + 9 and position i + 4, so DefendPetIDs[0] sits at
                // position 4 with UniqueID 9.
                tmpInfo.UniqueID = (uint)(i + 9);
                tmpInfo.PosIndex = (uint)(i + 4);
                tmpInfo.HP = (uint)100;
                GameApp.GetReplayManager().ReplayMatchData.DefendCreatureInfo.ReplayInitPetList.Add(tmpInfo);
            }
        }
    }

    public void CreatePets()
    {
        //创建生物:
        GameApp.GetReplayManager().AttackCreature = new PsBattleCreature();
        // The two sides are built from their own info lists and differ only in the flag passed to
        // Instantiate.
        GameApp.GetReplayManager().AttackCreature.Create(GameApp.GetReplayManager().ReplayMatchData.AttackCreatureInfo);
        GameApp.GetReplayManager().AttackCreature.Instantiate(true);

        GameApp.GetReplayManager().DefendCreature = new PsBattleCreature();
        GameApp.GetReplayManager().DefendCreature.Create(GameApp.GetReplayManager().ReplayMatchData.DefendCreatureInfo);
        GameApp.GetReplayManager().DefendCreature.Instantiate(false);
    }

    /// <summary>
    /// UI部分初始化
    /// </summary>
    public void InitMatch()
    {
        GameApp.GetReplayManager().debutIns.Init(null);

        {
            // Builds match 0 with one pet at WhoUseSkill holding one pre-action: event
            // UseWhichSkill aimed at targetPos. The target is recorded both as an affect entry
            // with no affects, counters or death info and in the plain target list. The match is
            // appended to the ReplayMatchData made by InitPets, so InitPets must run first, as the
            // first button does.
            ReplayMatch data1 = new ReplayMatch();
            data1.MatchIndex = 0;
            ReplayPet pet = new ReplayPet();
            pet.PetPos = (uint)WhoUseSkill;

            pet.PreActionDataList = new List<ReplayPreActionInfo>();
            ReplayPreActionInfo act = new ReplayPreActionInfo();
            act.eventID = (uint)UseWhichSkill;
            act.actionType = ReplayActionInfoBase.eActionType.Action_Pre;
            PreRoundTargetsInfo tar = new PreRoundTargetsInfo();
            tar.uPos = (uint)targetPos;
            tar.stAffects = null;
            tar.stCountSkills = null;
            tar.stDeadInfo = null;
            act.affectTargetList.Add(tar);
            act.targetList.Add(tar.uPos);
            pet.PreActionDataList.Add(act);

            data1.ReplayPetList.Add(pet);

            GameApp.GetReplayManager().ReplayMatchData.ReplayMatchList.Add(data1);
        }


    }
}
