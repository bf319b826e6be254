/*
 * Plays back recorded fights as a per-frame state machine driven from Update. PlayOfflineFight
 * loads a protobuf report asynchronously; its callback clears earlier data, feeds each match to
 * InitReplayMatch, and enters the battle sub-scene. Play or Replay then sets ReplayDataReady, and
 * Update steps through the camera and UI delays into Playing. Battle events arriving through
 * OnEvent advance the debut and match instances. OnMatchEnd moves CurMatchIndex forward and either
 * turns to the next match or calls EndReplay. CurMatchIndex indexes the per-match lists in
 * ReplayMatchData, and for later matches the previous match's result decides which side is
 * rebuilt.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using com.elvodor;
using battle;

public class ReplayManager : MonoBehaviour
{
    /// <summary>
    /// Normal order is ReplayDataReady, DelayCamera, DelayUI, Playing. Between matches it goes
    /// TurnMatch, DelayTurnMatch, then back to ReplayDataReady. At the end it goes either
    /// VictoryShow, DelayVictoryShow, End, or straight to End, and End drops back to None.
    /// </summary>
    public enum ReplayState
    {
        None,
        ReplayDataReady,        //战斗数据已填充
        DelayCamera,            //剧情动画或者平行摄像机动画
        DelayUI,                //显示对战双方的载入信息界面
        Playing,                //开始战斗
        TurnMatch,              //换场景
        DelayTurnMatch,         //等待换场景
        VictoryShow,        //没到开始位置
        DelayVictoryShow,   //延时到开始位置
        End,                    //播放结束
    }

    public delegate void OfflineReportEndCallback();

    /// <summary>
    /// Updated every Playing frame by UpdateEvent and dropped once IsEnd is true. Replay, EndReplay
    /// and Release end every remaining event and clear the list.
    /// </summary>
    public List<ReplayEventInsBase> LstReplayEvent = new List<ReplayEventInsBase>();

    public ReplayState CurState = ReplayState.None;

    /// <summary>
    /// Holds parallel per-match lists appended by InitReplayMatch and emptied by UnInit, plus the
    /// current attack and defend side info.
    /// </summary>
    public ReplayMatchInfo ReplayMatchData = new ReplayMatchInfo();
    public PsBattleCreature AttackCreature = null;
    public PsBattleCreature DefendCreature = null;
    /// <summary>
    /// Zero means the opening match, which uses the intro show and fade-in path. For a later match,
    /// MatchResultList[CurMatchIndex - 1] chooses which side is reloaded.
    /// </summary>
    public int CurMatchIndex = 0;

    public ReplayDebutIns debutIns = new ReplayDebutIns();
    public ReplayMatchIns CurMatchIns = new ReplayMatchIns();

    public const float COUNTER_SKILL_T1 = 1f;
    public const float COUNTER_SKILL_T4 = 1.5f;
    public const float COUNTER_SKILL_T5 = 1.5f;

    /// <summary>
    /// An absolute Time.time deadline, not a duration. For example, entering TurnMatch at Time.time
    /// 10 stores 12.5, and the state moves on at the first frame after 12.5.
    /// </summary>
    float DelayReplaySeconds = 0;
    CameraManager camMgr;
    public BattleCameraMove cameraMoveComp;

    /// <summary>
    /// INVALID means the fight is not an offline report. EndReplay branches on this value, and
    /// EnableCameraMove does nothing while it is PROLOGUE.
    /// </summary>
    public enOfflineFightType OfflineReportType = enOfflineFightType.OFFLINE_FIGHT_TYPE_INVALID;

    /// <summary>
    /// Called by EndReplay only for the lesson and level report types.
    /// </summary>
    public OfflineReportEndCallback mOfflineReportEndCallback = null;
    /// <summary>
    /// Kept because the report loads asynchronously and _LoadDataCallback needs the scene name
    /// later.
    /// </summary>
    private string _sceneName = string.Empty;

    /// <summary>
    /// Holds the BaseTimeScale preference as it was just before BeginSpeedupSuperSkill overwrites
    /// it with 5.
    /// </summary>
    public float BeginSpeedupSuperSkillTimescale = 0f;

    /// <summary>
    /// Created on the first EnablePauseBattle call and reused after that.
    /// </summary>
    private PauseController pauseController = null;

    //除了普通战役之外的单据情况下 由于unity的原因 需要设定自己下一个界面 取名不一定
    private string strBattlePreAppearUIOtherName = "";
    public string BattlePreAppearUIOtherName
    {
        get { return strBattlePreAppearUIOtherName; }
        set
        {
            strBattlePreAppearUIOtherName = value;
        }
    }

    /// <summary>
    /// EndReplay checks for the dreamland boss type to pass a team pet list to the victory show.
    /// PlayOfflineFight resets it to INVALID.
    /// </summary>
    private enGameFightType mCurGameFightType = enGameFightType.GAME_FIGHT_TYPE_INVALID;
    public enGameFightType CurGameFightType
    {
        get { return mCurGameFightType; }
        set
        {
            mCurGameFightType = value;
        }
    }


    /// <summary>
    /// Converts one match report into entries in ReplayMatchData. Call it once per match, in match
    /// order.
    /// </summary>
    public void InitReplayMatch(MatchFightReport info)
    {
        List<FightCardInfo> tmpList = new List<FightCardInfo>();
        FightCardInfo tmpInfo;
        for (int i = 0; i < info.fightCardInfos.Count; ++i)
        {
            Debuger.Log("##ipos" + info.fightCardInfos[i].iPos +
                "##uRace" + info.fightCardInfos[i].uRace +
                "##uCardID" + info.fightCardInfos[i].uCardID +
                "##uCardGID" + info.fightCardInfos[i].uCardGID);
            tmpInfo = info.fightCardInfos[i];
            // Cards flagged dead are left out, so they never reach InitCardInfo.
            if(tmpInfo.bIsDead == 1)
            {
                continue;
            }
            tmpList.Add(info.fightCardInfos[i]);
        }

        // The card list is appended only if it has at least one card. The debut and match are
        // likewise appended only when non-empty. The result entry, by contrast, is always
        // appended.
        if (tmpList.Count > 0)
        {
            ReplayMatchData.FightCardInfoList.Add(tmpList);
        }

        ReplayDebut td = new ReplayDebut();
        td.Init(info);
        if (td.DebutNum > 0)
            ReplayMatchData.ReplayDebutList.Add(td);

        ReplayMatch tm = new ReplayMatch();
        tm.Init(info);
        if(tm.TotalRound>0)
            ReplayMatchData.ReplayMatchList.Add(tm);

        Debuger.Log("TotalRound" + tm.TotalRound+"total match ###################       "+ ReplayMatchData.ReplayMatchList.Count);

        // A SelfWin of 2 maps to Self_Win and 3 maps to Self_Fail. Any other value, for example 0,
        // is recorded as Both_Fail.
        if (tm.SelfWin == 2)
        {
            ReplayMatchData.MatchResultList.Add(MatchResult.Self_Win);
        }
        else if (tm.SelfWin == 3)
        {
            ReplayMatchData.MatchResultList.Add(MatchResult.Self_Fail);
        }
        else
        {
            ReplayMatchData.MatchResultList.Add(MatchResult.Both_Fail);
        }

        // Cached here for use by DelayCamera and by the forced path in EndReplay.
        if (camMgr == null)
        {
            camMgr = GameApp.GetCameraManager();
        }
    }

    /// <summary>
    /// Resets the replay data and the debut and match instances, but leaves the creatures alone;
    /// Release frees those before calling this.
    /// </summary>
    public void UnInit()
    {
        ReplayMatchData.UnInit();
        CurMatchIndex = 0;
        debutIns = new ReplayDebutIns();
        CurMatchIns = new ReplayMatchIns();
        LstReplayEvent.Clear();
    }

    /// <summary>
    /// Routes battle events to the current debut or match instance. DEBUT_START is routed to
    /// OnDebutEnd, which starts the match. The method returns true for every event.
    /// </summary>
    public bool OnEvent(MLEvent mlEvent)
    {
        switch ((uint)mlEvent.m_iEventID)
        {
            case (uint)BattleEvents.ON_PLAYER_BATTLE_MATCH_END:
                {
                    OnMatchEnd();
                    break;
                }
            case (uint)BattleEvents.ON_PLAYER_BATTLE_GROUP_END:
                {
                    OnPetEnd();
                    break;
                }
            case (uint)BattleEvents.ON_PLAYER_BATTLE_DEBUT_START:
                {
                    OnDebutEnd();
                    break;
                }
            case (uint)BattleEvents.ON_PLAYER_BATTLE_DEBUT_GROUP_END:
                {
                    OnDebutPetEnd();
                    break;
                }
            case (uint)BattleEvents.ON_PLAYER_BATTLE_DEBUT_END:
                {
                    debutIns.OnDebutSkillEnd();
                    break;
                }
            case (uint)BattleEvents.ON_PLAYER_BATTLE_DEBUT_RUNE_END:
                {
                    debutIns.OnDebutRuneEnd();
                    break;
                }
            case (uint)BattleEvents.ON_PLAYER_BATTLE_ATTACK_PRE_ACTION_END:
                {
                    CurMatchIns.OnPreActionEnd();
                    break;
                }
            case (uint)BattleEvents.ON_PLAYER_BATTLE_ATTACK_IN_ACTION_END:
                {
                    CurMatchIns.OnInActionEnd();
                    break;
                }
            case (uint)BattleEvents.ON_PLAYER_BATTLE_ATTACK_POST_ACTION_END:
                {
                    CurMatchIns.OnPostActionEnd();
                    break;
                }
            default:
                break;
        }
        return true;
    }

    void Update()
    {
        switch (CurState)
        {
            case ReplayState.None:
                {
                    break;
                }
            case ReplayState.TurnMatch:
                {
                    // Adds a 2.5 second pause before the next match is set up.
                    DelayReplaySeconds = Time.time + 2.5f;
                    CurState = ReplayState.DelayTurnMatch;
                    break;
                }
            case ReplayState.DelayTurnMatch:
                {
                    UpdateTurnMatchDelay();
                    break;
                }
            case ReplayState.ReplayDataReady:
                {
                    
                    // Must run before BeginBattleShow or InitCreature, because both read the side
                    // info that this fills.
                    InitCardInfo();
                    // For the first match, creatures are built only after the intro show finishes,
                    // in DelayCamera. Later matches rebuild the changed side now and pass SetRound
                    // 9001 after a Self_Fail, or 9002 otherwise.
                    if (CurMatchIndex == 0)
                    {
                        BeginBattleShow();
                    }
                    else
                    {
                        InitCreature();
                        if (ReplayMatchData.MatchResultList[CurMatchIndex - 1] == MatchResult.Self_Fail)
                            GameApp.GetCameraManager().SetRound(9001);
                        else
                            GameApp.GetCameraManager().SetRound(9002);
                    }
                    CurState = ReplayState.DelayCamera;
                    break;
                }
            case ReplayState.DelayCamera:
                {
                    // A break here leaves the state unchanged, so the same check repeats on the
                    // next frame until the show or camera play ends.
                    if (CurMatchIndex == 0)
                    { //开场 剧情需要更长的延时
                        if (StartShow.GetInstance().IsStarShowEnd() == false)
                            break;
                    }
                    else
                    {
                        if (camMgr.EndCustomCameraPlay() == false)
                            break;
                    }
                    BattleWnd wnd = GameApp.GetUIManager().GetWnd(UIWndNameType.BattleWnd) as BattleWnd;
                    if (CurMatchIndex == 0)
                    { //开场 淡进淡出
                        InitCreature();

                        StartShow.GetInstance().ClearBattleEnd();
                        // Both sides fade in for the first match. After that, only the side that
                        // changed appears: attack after Self_Fail, defend after Self_Win, and both
                        // after Both_Fail.
                        wnd.BattlePreAppearComp.BeginAppearUI(true, 1, 1.7f, true, ReplayMatchData.DefendCreatureInfo);
                        wnd.BattlePreAppearComp.BeginAppearUI(false, 0, 1.7f, true, ReplayMatchData.AttackCreatureInfo);
                    }
                    else
                    {
                        if (ReplayMatchData.MatchResultList[CurMatchIndex - 1] == MatchResult.Self_Fail)
                            wnd.BattlePreAppearComp.BeginAppearUI(false, 0, 1.5f, false, ReplayMatchData.AttackCreatureInfo);
                        else if (ReplayMatchData.MatchResultList[CurMatchIndex - 1] == MatchResult.Self_Win)
                            wnd.BattlePreAppearComp.BeginAppearUI(true, 0, 1.5f, false, ReplayMatchData.DefendCreatureInfo);
                        else
                        {
                            wnd.BattlePreAppearComp.BeginAppearUI(false, 0, 1.5f, false, ReplayMatchData.AttackCreatureInfo);
                            wnd.BattlePreAppearComp.BeginAppearUI(true, 0, 1.5f, false, ReplayMatchData.DefendCreatureInfo);
                        }
                    }
                    
                    // Gives the appear UI 2.5 seconds before UpdateDelay switches to Playing.
                    DelayReplaySeconds = Time.time + 2.5f;
                    CurState = ReplayState.DelayUI;
                    break;
                }
            case ReplayState.DelayUI:
                {
                    UpdateDelay();
                    break;
                }
            case ReplayState.Playing:
                {
                    UpdatePlaying();
                    UpdateEvent();
                    break;
                }
            case ReplayState.VictoryShow:
                {
                    DelayReplaySeconds = Time.time + 2f;
                    CurState = ReplayState.DelayVictoryShow;
                    break;
                }
            case ReplayState.DelayVictoryShow:
                {
                    UpdateDelayVictoryShow();
                    break;
                }
            case ReplayState.End:
                {
                    // Restores normal speed, clears pets, and pops the result window. Setting the
                    // state to None makes this run once.
                    Time.timeScale = 1;
                    GameApp.GetWorldManager().ClearAllPet();
                    BattleWnd wnd = GameApp.GetUIManager().GetWnd(UIWndNameType.BattleWnd) as BattleWnd;
                    wnd.PopWnd(PopWndType.Result);
                    CurState = ReplayState.None;
                    break;
                }
            default:
                break;
        }
    }
    /// <summary>
    /// Camera movement is enabled and the state set before BeginDebut. BeginDebut may start the
    /// match directly if there is no debut.
    /// </summary>
    void UpdateDelay()
    {
        if (Time.time > DelayReplaySeconds)
        {
            EnableCameraMove(true);
            CurState = ReplayState.Playing;
            BeginDebut();
        }
    }

    void UpdatePlaying()
    {
        debutIns.Update();
        CurMatchIns.Update();
    }

    void UpdateTurnMatchDelay()
    {
        if (Time.time > DelayReplaySeconds)
        {
            CurState = ReplayState.ReplayDataReady;
        }
    }

    void UpdateDelayVictoryShow()
    {
        if (Time.time > DelayReplaySeconds)
        {
            CurState = ReplayState.End;
        }
    }

    /// <summary>
    /// Iterates backwards so RemoveAt does not shift entries that are still to be visited. An event
    /// that has ended is removed without a final Update.
    /// </summary>
    void UpdateEvent()
    {
        for (int i = LstReplayEvent.Count-1; i >=0; i--)
        {
            if (LstReplayEvent[i].IsEnd)
            {
                LstReplayEvent.RemoveAt(i);
                continue;
            }
            LstReplayEvent[i].Update();
        }
    }

    /// <summary>
    /// Uses CurMatchIndex as it stands; UnInit, Replay and EndReplay are the shown places that
    /// reset it to 0.
    /// </summary>
    public void Play()
    {
        CurState = ReplayState.ReplayDataReady;

        for (int i = 0; i < ReplayMatchData.MatchResultList.Count; ++i)
        {
            Debuger.Log("result" + ReplayMatchData.MatchResultList[i] + "\n");
        }
    }

    /// <summary>
    /// The report path is built as "DB/OfflineFightReport/" plus the name; for example, reportName
    /// "a" loads "DB/OfflineFightReport/a". A null endCallback keeps whatever callback was set
    /// before.
    /// </summary>
    public void PlayOfflineFight(string reportName, enOfflineFightType type, string sceneName = "nantianmen", OfflineReportEndCallback endCallback = null)
    {
        _sceneName = sceneName;
        string fileName = "DB/OfflineFightReport/" + reportName;

        GameApp.GetResourceManager().Load(fileName, LoadManager.ResType.XML, _LoadDataCallback);

        OfflineReportType = type;

        GameApp.GetReplayManager().CurGameFightType = enGameFightType.GAME_FIGHT_TYPE_INVALID;

        if (endCallback != null)
            mOfflineReportEndCallback = endCallback;
    }

    /// <summary>
    /// Deserializes a GameFightReport from the TextAsset bytes. Release runs before the matches are
    /// added, so data from an earlier replay is not mixed in. If the asset is null, only a warning
    /// is logged and no scene change happens.
    /// </summary>
    void _LoadDataCallback(UnityEngine.Object dataObj)
    {
        TextAsset xml = (TextAsset)dataObj;
        if (xml != null)
        {
            MemoryStream stream = new MemoryStream(xml.bytes);

            ProtobufSerializer serializer = new ProtobufSerializer();
            //读取序章报告
            GameFightReport info = serializer.Deserialize(stream, null, typeof(GameFightReport)) as GameFightReport;
            
            Release();

            for (int i = 0; i < info.matchFightReport.Count; i++)
            {
                GameApp.GetReplayManager().InitReplayMatch(info.matchFightReport[i]);
            }

            stream.Close();

            GameApp.GetWorldManager().PushLogText("ReplayManager PlayOfflineFight GoSubScene");
            // 进场景设置为自动释放资源模式, 离场景设置为不自动释放资源模式. 这样，子场景资源自动释放，后面的代码不用去处理资源释放才能换背景代码。
            BattleScene scene = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
            scene.GoSubScene(_sceneName);
        }
        else
        {
            Debuger.LogWarning("Load fightreport error!");
        }
    }

    /// <summary>
    /// Splits cards by iPos: below 4 goes to the attack side and the rest to the defend side. For
    /// example, iPos 3 goes to attack and 4 to defend. After the first match, only the side
    /// matching the previous result is cleared and refilled.
    /// </summary>
    void InitCardInfo()
    {
        List<FightCardInfo> cardInfos = ReplayMatchData.FightCardInfoList[CurMatchIndex];
        int i = 0;
        if (CurMatchIndex == 0)
        {
            ReplayMatchData.AttackCreatureInfo.Clear();
            ReplayMatchData.DefendCreatureInfo.Clear();
            for (i = 0; i < cardInfos.Count; ++i)
            {
                FightCardInfo info = cardInfos[i];
                if (info.iPos < 4)
                {
                    ReplayMatchData.AttackCreatureInfo.Init(info);
                }
                else
                {
                    ReplayMatchData.DefendCreatureInfo.Init(info);
                }
            }
        }
        else
        {
            if (ReplayMatchData.MatchResultList[CurMatchIndex - 1] == MatchResult.Self_Fail)
            {
                ReplayMatchData.AttackCreatureInfo.Clear();
                for (i = 0; i < cardInfos.Count; ++i)
                {
                    FightCardInfo info = cardInfos[i];
                    if (info.iPos < 4)
                    {
                        ReplayMatchData.AttackCreatureInfo.Init(info);
                    }
                }
            }
            else if (ReplayMatchData.MatchResultList[CurMatchIndex - 1] == MatchResult.Self_Win)
            {
                ReplayMatchData.DefendCreatureInfo.Clear();
                for (i = 0; i < cardInfos.Count; ++i)
                {
                    FightCardInfo info = cardInfos[i];
                    if (info.iPos > 3)
                    {
                        ReplayMatchData.DefendCreatureInfo.Init(info);
                    }
                }
            }
            else
            {
                ReplayMatchData.AttackCreatureInfo.Clear();
                ReplayMatchData.DefendCreatureInfo.Clear();
                for (i = 0; i < cardInfos.Count; ++i)
                {
                    FightCardInfo info = cardInfos[i];
                    if (info.iPos < 4)
                    {
                        ReplayMatchData.AttackCreatureInfo.Init(info);
                    }
                }
                for (i = 0; i < cardInfos.Count; ++i)
                {
                    FightCardInfo info = cardInfos[i];
                    if (info.iPos > 3)
                    {
                        ReplayMatchData.DefendCreatureInfo.Init(info);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first match creates both creatures, opens BattleWnd if it is closed, and builds the
    /// blood templates. Later matches release and recreate only the side that InitCardInfo
    /// refilled, using the same result test.
    /// </summary>
    void InitCreature()
    {
        BattleWnd wnd = GameApp.GetUIManager().GetWnd(UIWndNameType.BattleWnd) as BattleWnd;
        if (CurMatchIndex == 0)
        {
            AttackCreature = new PsBattleCreature();
            AttackCreature.Create(ReplayMatchData.AttackCreatureInfo);
            AttackCreature.Instantiate(true);

            DefendCreature = new PsBattleCreature();
            DefendCreature.Create(ReplayMatchData.DefendCreatureInfo);
            DefendCreature.Instantiate(false);

            if (wnd.IsClose())
            {
                GameApp.GetUIManager().OpenWnd(UIWndNameType.BattleWnd, true, true, eUILayer.MaxLayer);
                // For a prologue report with the skip rule on, the speed-up button is hidden.
                if ((OfflineReportType == enOfflineFightType.OFFLINE_FIGHT_TYPE_PROLOGUE) && (GameApp.Instance().BattleUseSpeedupSkipRule))
                {
                    wnd.ShowSpeedupBtn(false);
                }
            }

            wnd.InitBloodTemplate(ReplayMatchData.AttackCreatureInfo, true);
            wnd.InitBloodTemplate(ReplayMatchData.DefendCreatureInfo, false);

            InitPopBlood();
        }
        else
        {
            if (ReplayMatchData.MatchResultList[CurMatchIndex - 1] == MatchResult.Self_Fail)
            {
                AttackCreature.Release();
                AttackCreature.Create(ReplayMatchData.AttackCreatureInfo);
                AttackCreature.Instantiate(true);

                wnd.ReInitBloodTemplate(ReplayMatchData.AttackCreatureInfo, true);
            }
            else if (ReplayMatchData.MatchResultList[CurMatchIndex - 1] == MatchResult.Self_Win)
            {
                DefendCreature.Release();
                DefendCreature.Create(ReplayMatchData.DefendCreatureInfo);
                DefendCreature.Instantiate(false);

                wnd.ReInitBloodTemplate(ReplayMatchData.DefendCreatureInfo, false);
            }
            else
            {
                AttackCreature.Release();
                AttackCreature.Create(ReplayMatchData.AttackCreatureInfo);
                AttackCreature.Instantiate(true);

                wnd.ReInitBloodTemplate(ReplayMatchData.AttackCreatureInfo, true);

                DefendCreature.Release();
                DefendCreature.Create(ReplayMatchData.DefendCreatureInfo);
                DefendCreature.Instantiate(false);
                wnd.ReInitBloodTemplate(ReplayMatchData.DefendCreatureInfo, false);
            }

            InitPopBlood();
        }
    }

    /// <summary>
    /// Restarts from the first match. Because both creatures are released and nulled, InitCreature
    /// later takes the index 0 path and creates them fresh.
    /// </summary>
    public void Replay()
    {
        if (VictoryShow.Instance != null)
        {
            VictoryShow.GetInstance().ClearBattleEnd();
        }
        if (AttackCreature != null)
        {
            AttackCreature.StopAction();
            AttackCreature.Release(true);
            AttackCreature = null;
        }
        if (DefendCreature != null)
        {
            DefendCreature.StopAction();
            DefendCreature.Release(false);
            DefendCreature = null;
        }
        CurMatchIndex = 0;
        foreach (ReplayEventInsBase evt in LstReplayEvent)
        {
            evt.End(true);
        }
        LstReplayEvent.Clear();
        CurState = ReplayState.ReplayDataReady;

        // The time scale comes from the saved preference, defaulting to 2. A stored value above 4
        // is reset to 2 and saved; for example, a stored 5 becomes 2.
        Time.timeScale = PlayerPrefs.GetFloat("BaseTimeScale", 2f);
        if (Time.timeScale > 4f)
        {
            Time.timeScale = 2f;
            PlayerPrefs.SetFloat("BaseTimeScale", 2f);
        }
        BattleWnd wnd = GameApp.GetUIManager().GetWnd(UIWndNameType.BattleWnd) as BattleWnd;
        wnd.EnableSkipBtn(true);
    }

    /// <summary>
    /// Does nothing in the skill test scene or when the state is already End. With force true, it
    /// also ends the debut and match instances and clears camera flags.
    /// </summary>
    public void EndReplay(bool force = false)
    {
        if (GlobalSetting.bSkillTestScene)
            return;

        if (CurState == ReplayState.End)
            return;

        if (force && StartShow.Instance != null)
            StartShow.GetInstance().ClearBattleEnd();

        EnableCameraMove(false);
        
        foreach (ReplayEventInsBase evt in LstReplayEvent)
        {
            evt.End(force);
        }
        LstReplayEvent.Clear();
        CurMatchIndex = 0;

        if (force)
        {
            debutIns.End(force);
            CurMatchIns.End(force);

            camMgr.ClearCameraModeFlag();
        }

        if (AttackCreature != null)
        {
            AttackCreature.StopAction();
        }

        if (DefendCreature != null)
        {
            DefendCreature.StopAction();
        }

        GameApp.GetEffectManager().ClearAllEffects();
        // Offline reports finish here: the prologue enters the next story, lesson and level
        // reports run the callback, and the state returns to None.
        if (OfflineReportType != enOfflineFightType.OFFLINE_FIGHT_TYPE_INVALID)
        {
            if (OfflineReportType == enOfflineFightType.OFFLINE_FIGHT_TYPE_PROLOGUE)//回放战斗重场景结束
            {
                SelectCharWnd selectCharWnd = GameApp.GetUIManager().GetWnd(UIWndNameType.SelectCharWnd) as SelectCharWnd;

                FlowGraph mgr = GameApp.GetPrologueMgr();
                // 剧情播放完毕， 进 2.2序章
                mgr.EnterPrologue("story0_2", new FlowGraph.PrologueCallback(selectCharWnd.Prologue2EndCallback));
            }
            else if (OfflineReportType == enOfflineFightType.OFFLINE_FIGHT_TYPE_LESSON
                || OfflineReportType == enOfflineFightType.OFFLINE_FIGHT_TYPE_LEVEL)//教程、啥的
            {
                if (mOfflineReportEndCallback != null)
                    mOfflineReportEndCallback();
            }

            CurState = ReplayState.None;
            OfflineReportType = enOfflineFightType.OFFLINE_FIGHT_TYPE_INVALID;
        }
        else
        {
            //胜利界面数据加载淡出
            if (ReplayMatchData.MatchResultList[ReplayMatchData.MatchResultList.Count - 1] == MatchResult.Self_Win)
            {
                if (AttackCreature != null)
                {
                    AttackCreature.Release(true);
                    AttackCreature = null;
                }

                if (DefendCreature != null)
                {
                    DefendCreature.Release(false);
                    DefendCreature = null;
                }

                VictoryShow.GetInstance();
                if (mCurGameFightType == enGameFightType.GAME_FIGHT_TYPE_DREAMLANDBOSS)
                {
                    VictoryShow.GetInstance().SetVictoryShowPet(DreamLandData.Instance().GetDreamlandTeamPetList());
                }
                VictoryShow.GetInstance().StartInit();
                CurState = ReplayState.VictoryShow;
            }
            else
            {
                CurState = ReplayState.End;
            }
        }
    }

    /// <summary>
    /// Ends events forcefully and frees both creatures before UnInit clears the data, then removes
    /// all pets from the world.
    /// </summary>
    public void Release()
    {
        foreach (ReplayEventInsBase evt in LstReplayEvent)
        {
            evt.End(true);
        }
        LstReplayEvent.Clear();
        if (AttackCreature != null)
        {
            AttackCreature.Release(true);
            AttackCreature = null;
        }

        if (DefendCreature != null)
        {
            DefendCreature.Release(false);
            DefendCreature = null;
        }
        UnInit();
        GameApp.GetWorldManager().ClearAllPet();
    }

    /// <summary>
    /// If any debuts exist, the one at CurMatchIndex is played; otherwise the match begins
    /// directly.
    /// </summary>
    public void BeginDebut()
    {
        if (ReplayMatchData.ReplayDebutList.Count > 0)
        {
            debutIns.Init(ReplayMatchData.ReplayDebutList[CurMatchIndex]);
            debutIns.Begin();
        }
        else
        {
            BeginMatch();
        }
    }

    /// <summary>
    /// Does nothing when no match was recorded.
    /// </summary>
    public void BeginMatch()
    {
        Debuger.Log("$$$$$$$$$$$$$$$BeginMatch BeginMatch" + ReplayMatchData.ReplayMatchList.Count);
        if (ReplayMatchData.ReplayMatchList.Count > 0)
        {
            CurMatchIns.Init(ReplayMatchData.ReplayMatchList[CurMatchIndex]);
            CurMatchIns.Begin();
        }
    }

    /// <summary>
    /// Positions 1 to 3 map to attack slots 0 to 2, and 4 to 6 map to defend slots 0 to 2; for
    /// example, pos 5 gives defend slot 1. An out-of-range position or a missing creature returns
    /// null.
    /// </summary>
    public Pet GetPetByPosition(uint pos)
    {
        if (pos < 1 || pos > 6)
        {
            return null;
        }

        if (pos < 4)
        {
            if (AttackCreature != null)
            {
                return AttackCreature.SquComp.m_CombatPets[(int)(pos - 1)];
            }
            else
            {
                return null;
            }
        }
        else
        {
            if (DefendCreature != null)
            {
                return DefendCreature.SquComp.m_CombatPets[(int)(pos - 4)];
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// For example, with two matches the index goes from 1 to 2, which reaches the count and ends
    /// the replay. A lower index goes to TurnMatch with camera movement off.
    /// </summary>
    public void OnMatchEnd()
    {
        CurMatchIndex++;
        if (CurMatchIndex >= ReplayMatchData.ReplayMatchList.Count)
        {
            EndReplay(false);
        }
        else
        {
            CurState = ReplayState.TurnMatch;
            EnableCameraMove(false);
        }
    }

    /// <summary>
    /// Restores the time scale from the saved preference and lets an open BattleWnd recheck it
    /// before the next pet begins.
    /// </summary>
    public void OnPetEnd()
    {
        Time.timeScale = PlayerPrefs.GetFloat("BaseTimeScale", 2f);
        BattleWnd wnd = GameApp.GetUIManager().GetWnd(UIWndNameType.BattleWnd) as BattleWnd;
        if (wnd.IsOpen())
        {
            wnd.CheckTimeScale();
        }
        CurMatchIns.BeginPet();
    }

    public void OnDebutEnd()
    {
        BeginMatch();
    }

    public void OnDebutPetEnd()
    {
        debutIns.BeginDebutPet();
    }

    /// <summary>
    /// Reads three combat slots per side, so both creatures must already exist.
    /// </summary>
    public void InitPopBlood()
    {
        Pet pet;

        for (int i = 0; i < 3; ++i)
        {
            pet = AttackCreature.SquComp.m_CombatPets[i];
            if (pet != null && pet.PopBloodComp != null)
            {
                pet.PopBloodComp.InitOrUpdate();
            }

            pet = DefendCreature.SquComp.m_CombatPets[i];
            if (pet != null && pet.PopBloodComp != null)
            {
                pet.PopBloodComp.InitOrUpdate();
            }
        }
    }

    public void UpdatePopBloodPos()
    {
        Pet pet;

        for (int i = 0; i < 3; ++i)
        {
            pet = AttackCreature.SquComp.m_CombatPets[i];
            if (pet != null && pet.PopBloodComp != null)
            {
                pet.PopBloodComp.ResetPos();
            }

            pet = DefendCreature.SquComp.m_CombatPets[i];
            if (pet != null && pet.PopBloodComp != null)
            {
                pet.PopBloodComp.ResetPos();
            }
        }
    }

    /// <summary>
    /// Does nothing without a main camera or during the prologue. The component is found, or added
    /// if absent, then cached.
    /// </summary>
    public void EnableCameraMove(bool bEnable)
    {
        if (Camera.main == null || OfflineReportType == enOfflineFightType.OFFLINE_FIGHT_TYPE_PROLOGUE)
            return;

        if (cameraMoveComp == null)
        {
            cameraMoveComp = Camera.main.transform.gameObject.GetComponent<BattleCameraMove>();
            if (cameraMoveComp == null)
                cameraMoveComp = Camera.main.transform.gameObject.AddComponent<BattleCameraMove>();
        }
        cameraMoveComp.bCanMoveCamera = bEnable;
    }

    /// <summary>
    /// The first call loads and instantiates the prefab and marks it DontDestroyOnLoad so it
    /// survives scene loads.
    /// </summary>
    public void EnablePauseBattle(bool pause)
    {
        if(pauseController == null)
        {
            UnityEngine.Object pauseObj = GameApp.GetResourceManager().Load("LogicPrefab/UI/Common/PauseController");
            GameObject go = UnityEngine.Object.Instantiate(pauseObj) as GameObject;
            GameObject.DontDestroyOnLoad(go);

            pauseController = go.GetComponent<PauseController>();
        }
        
        pauseController.activatePause = pause;
    }

    /// <summary>
    /// Saves the current preference (0 if it was never set), stores 5, and sets the time scale to 5
    /// times the revise factor; for example, a factor of 1 gives 5.
    /// </summary>
    public void BeginSpeedupSuperSkill()
    {
        BeginSpeedupSuperSkillTimescale = PlayerPrefs.GetFloat("BaseTimeScale");
        PlayerPrefs.SetFloat("BaseTimeScale", 5f);
        Time.timeScale = 5f * GlobalSetting.Revise_TimeScale;
    }

    /// <summary>
    /// Collects pet DBIDs as ints, defenders first, for the intro show.
    /// </summary>
    void BeginBattleShow()
    {
        List<int> defendPetId = new List<int>();
        List<int> attackPetId = new List<int>();
        int i = 0;
        for (i = 0; i < ReplayMatchData.DefendCreatureInfo.ReplayInitPetList.Count; ++i)
        {
            defendPetId.Add((int)ReplayMatchData.DefendCreatureInfo.ReplayInitPetList[i].DBID);
        }
        for (i = 0; i < ReplayMatchData.AttackCreatureInfo.ReplayInitPetList.Count; ++i)
        {
            attackPetId.Add((int)ReplayMatchData.AttackCreatureInfo.ReplayInitPetList[i].DBID);
        }

        StartShow.GetInstance().StartShowInit(defendPetId, attackPetId);
    }

    #region 组白板演用
    /// <summary>
    /// Sums HP across the whole side; for example, 300 of 1200 gives 0.25. With no creature the
    /// result is 0 divided by 1, which is 0.
    /// </summary>
    public float GetAttackHPRatio()
    {
        //使用浮点运算时，float存放整数时需要照顾到float类型不能像int一系列类型那样精确控制小数点，最后去掉小数点
        float ratio = (float)GetAttackCurTotalHP() / (float)GetAttackMaxTotalHP();
        return ratio;
    }

    public float GetDefendHPRatio()
    {
        //使用浮点运算时，float存放整数时需要照顾到float类型不能像int一系列类型那样精确控制小数点，最后去掉小数点
        float ratio = (float)GetDefendCurTotalHP() / (float)GetDefendMaxTotalHP();
        
        return ratio;
    }

    int GetAttackCurTotalHP()
    {
        if (AttackCreature == null)
        {
            return 0;
        }
        return AttackCreature.GetCurTotalHP();
    }

    /// <summary>
    /// Returns 1 when there is no creature, so the ratio's divisor is not zero.
    /// </summary>
    public int GetAttackMaxTotalHP()
    {
        if (AttackCreature == null)
        {
            return 1;
        }
        return AttackCreature.GetMaxTotalHP();
    }

    public int GetDefendCurTotalHP()
    {
        if (DefendCreature == null)
        {
            return 0;
        }
        return DefendCreature.GetCurTotalHP();
    }

    int GetDefendMaxTotalHP()
    {
        if (DefendCreature == null)
        {
            return 1;
        }
        return DefendCreature.GetMaxTotalHP();
    }
    #endregion


}
