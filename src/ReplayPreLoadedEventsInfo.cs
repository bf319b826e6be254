/*
 * Turns battle fight-report messages into replay-side objects. ReplayMatch walks a match report's
 * round reports into ReplayPet entries, and each ReplayPet holds pre-round, in-round and
 * post-round actions. Each action builds per-target details (attribute changes, counter skills,
 * passive skills and deaths) by calling the matching child type's Init. Debut data is built the
 * same way through ReplayDebut and ReplayDebutPet. Action types derive from ReplayActionInfoBase,
 * which carries a type tag, an event id and a list of target positions kept in step with each
 * subclass's target-detail list.
 */
using System.Collections.Generic;
using battle;


/// <summary>
/// Replay copy of one debut target: its position, the attribute changes it received and an optional
/// counter skill. counterSkill is always allocated, so a target without one keeps uEventID 0 and an
/// empty list.
/// </summary>
public class DebutAffectTargetInfo
{
    public List<AffectedCardAttr> AffectedCardAttrList = new List<AffectedCardAttr>();
    public DebutCounterSkillInfo counterSkill = new DebutCounterSkillInfo();
    public uint targetPos;

    /// <summary>
    /// Appends to AffectedCardAttrList rather than replacing it, so one Init per instance yields a
    /// list matching target.affects one to one.
    /// </summary>
    public void Init(DebutAffectTarget target)
    {
        targetPos = target.iPos;
        for (var index = 0; index < target.affects.Count; index++)
        {
            // Each attribute becomes a new AffectedCardAttr with its type and new value copied
            // field by field.
            AffectedCardAttr Attr = new AffectedCardAttr();
            Attr.uAttrType = target.affects[index].uAttrType;
            Attr.uNewAttr = target.affects[index].uNewAttr;
            AffectedCardAttrList.Add(Attr);
        }
        // The counter skill is optional in the report; when it is null, counterSkill keeps its
        // defaults.
        if (target.counterSkill != null)
        {
            counterSkill.uEventID = target.counterSkill.uEventId;
            // Unlike the loop above, the report's affects collection is assigned directly rather
            // than rebuilt entry by entry.
            counterSkill.AffectedCardAttrList = target.counterSkill.affects;
        }

    }
    /// <summary>
    /// Logs the position, then one line per attribute change; the counter skill is not logged.
    /// </summary>
    public void Print()
    {
        string Mark = "**********";
        UnityEngine.Debug.Log("AffectedCardAttr" + Mark + "targetPos" + targetPos);
        foreach (var attrmodel in AffectedCardAttrList)
        {
            UnityEngine.Debug.Log(Mark + "uAttrType" + attrmodel.uAttrType + "uNewAttr = " + attrmodel.uNewAttr);
        }
    }
}
/// <summary>
/// Event id and attribute changes of a counter skill fired during debut; DebutAffectTargetInfo.Init
/// fills it.
/// </summary>
public class DebutCounterSkillInfo
{
    public uint uEventID;
    public List<AffectedCardAttr> AffectedCardAttrList = new List<AffectedCardAttr>();
}

/// <summary>
/// Adds a list of counter-caster entries to the shared action fields.
/// </summary>
public class InRoundCounterSkillTargetsInfo : ReplayActionInfoBase
{
    public List<InRoundCCCastersInfo> ccCasterInfoList = new List<InRoundCCCastersInfo>();
}

/// <summary>
/// Shared shape of every replay action. Each subclass Init sets actionType to its own value and
/// rebuilds targetList from its targets in report order.
/// </summary>
public class ReplayActionInfoBase
{
    public enum eActionType
    {
        Action_None,
        Action_Rebut_Skill,
        Action_Rebut_Rune,
        Action_Pre,
        Action_In,
        Action_Post,
        Action_Debut_CountSkill,
        Action_Pre_CountSkill,
        Action_DeadPassiveSkill,
        Action_In_CounterSkill_Effect,
        Action_In_CCCaster_Effect,
        Action_In_SelfPassiveSkill_Effect,
        Action_In_CounterPassiveSkill_Effect,
    }
    public eActionType actionType;
    public uint eventID;
    public List<uint> targetList = new List<uint>();
    public List<List<AffectedCardAttr>> AffectedCardAttrList = new List<List<AffectedCardAttr>>();
    /// <summary>
    /// Returns the targetList field itself, so a caller that modifies the result changes the
    /// action.
    /// </summary>
    public virtual List<uint> GetTargetPosList()
    {
        return targetList;
    }
}

/// <summary>
/// Replay copy of one card death: a position, the rune events triggered and the passive skills
/// fired on death. Both lists are null until Init runs.
/// </summary>
public class ReplayCardDeadInfo
{
    public uint uDeadPos;
    public List<uint> uRunesEventsList;
    public List<DeadPassiveSkillInfo> stSkillsList;

    /// <summary>
    /// Creates fresh lists on every call, so a repeated Init replaces earlier content. uDeadPos is
    /// filled from the report's uEventId field.
    /// </summary>
    public void Init(CardDeadInfo cd)
    {
        uRunesEventsList = new List<uint>();
        stSkillsList = new List<DeadPassiveSkillInfo>();
        uDeadPos = cd.uEventId;
        int i = 0;
        for (i = 0; i < cd.uRunesEvents.Count; i++)
        {
            uRunesEventsList.Add(cd.uRunesEvents[i]);
        }
        for (i = 0; i < cd.skills.Count; i++)
        {
            DeadPassiveSkillInfo pSkill = new DeadPassiveSkillInfo();
            pSkill.Init(cd.skills[i]);
            stSkillsList.Add(pSkill);
        }
    }
    /// <summary>
    /// The null checks are needed because the lists exist only after Init; existing lists are
    /// emptied, not dropped.
    /// </summary>
    public void Clear()
    {
        if (uRunesEventsList != null)
        {
            uRunesEventsList.Clear();
        }

        if (stSkillsList != null)
        {
            stSkillsList.Clear();
        }
    }
}

/// <summary>
/// One passive skill fired when a card dies, with the targets it changed; each target is built
/// through DeadAffectTargetInfo.Init.
/// </summary>
public class DeadPassiveSkillInfo
{
    public uint uEventID;
    public List<DeadAffectTargetInfo> stTargetsList;

    public void Init(DeadPassiveSkill ps)
    {
        uEventID = ps.uEventId;
        stTargetsList = new List<DeadAffectTargetInfo>();
        for (var index = 0; index < ps.targets.Count; index++)
        {
            DeadAffectTargetInfo tempDeadAffectTargetInfo = new DeadAffectTargetInfo();
            tempDeadAffectTargetInfo.Init(ps.targets[index]);
            stTargetsList.Add(tempDeadAffectTargetInfo);
        }
    }
}

/// <summary>
/// Position and attribute changes for one target of a death skill; stAffects is null until Init.
/// </summary>
public class DeadAffectTargetInfo
{
    public uint uPos;
    public List<AffectedCardAttr> stAffects;

    public void Init(DeadAffectTarget at)
    {
        stAffects = new List<AffectedCardAttr>();
        uPos = at.iPos;
        for (var index = 0; index < at.affects.Count; index++)
        {
            AffectedCardAttr attr = new AffectedCardAttr();
            attr.uAttrType = at.affects[index].uAttrType;
            attr.uNewAttr = at.affects[index].uNewAttr;
            stAffects.Add(attr);
        }
    }
}

/// <summary>
/// Collects the debut reports of one match fight report. DebutNum counts the entries added and
/// never resets. For example, Init with two reports and then with three more leaves DebutNum at 5
/// and five pets in the list.
/// </summary>
public class ReplayDebut
{
    public int DebutNum = 0;
    public List<ReplayDebutPet> ReplayDebutPetList = new List<ReplayDebutPet>();

    public void Init(MatchFightReport info)
    {
        for (var index = 0; index < info.debutMatchReports.Count; index++)
        {
            DebutNum++;
            ReplayDebutPet pet = new ReplayDebutPet();
            pet.Init(info.debutMatchReports[index]);
            ReplayDebutPetList.Add(pet);
        }
    }
}

/// <summary>
/// Debut data for one pet position: the debut skills it cast and the runes that triggered.
/// </summary>
public class ReplayDebutPet
{
    public uint debutPetPos;
    public List<ReplayDebutSkillInfo> DebutSkillInfoList = new List<ReplayDebutSkillInfo>();
    public List<ReplayDebutRuneInfo> DebutRuneInfoList = new List<ReplayDebutRuneInfo>();

    /// <summary>
    /// Clears both lists first, so re-running Init replaces earlier content instead of appending to
    /// it.
    /// </summary>
    public void Init(DebutMatchReport info)
    {
        debutPetPos = info.iPos;
        DebutSkillInfoList.Clear();
        DebutRuneInfoList.Clear();
        for (var index = 0; index < info.debutSkills.Count; index++)
        {
            ReplayDebutSkillInfo SkillInfo = new ReplayDebutSkillInfo();
            SkillInfo.Init(info.debutSkills[index]);
            DebutSkillInfoList.Add(SkillInfo);
        }
        for (var index = 0; index < info.debutRunes.Count; index++)
        {

            // Rune entries with event id 0 are skipped; runes with ids 0, 12 and 0 yield one
            // ReplayDebutRuneInfo, for 12. Skills are not filtered this way.
            if (info.debutRunes[index].uEventID > 0)
            {
                ReplayDebutRuneInfo RuneInfo = new ReplayDebutRuneInfo();
                RuneInfo.Init(info.debutRunes[index]);
                DebutRuneInfoList.Add(RuneInfo);
            }
        }
    }
    
}

/// <summary>
/// A rune triggered at debut, tagged Action_Rebut_Rune, with full details for each target.
/// </summary>
public class ReplayDebutRuneInfo : ReplayActionInfoBase
{
    public List<DebutAffectTargetInfo> affectTargetList = new List<DebutAffectTargetInfo>();
    /// <summary>
    /// Builds one DebutAffectTargetInfo per report target and records its position, so
    /// targetList[i] equals affectTargetList[i].targetPos.
    /// </summary>
    public void Init(DebutRuneInfo info)
    {
        Debuger.LogWarning("ReplayDebutRuneInfo ReplayDebutRuneInfo" + info.uEventID);
        eventID = info.uEventID;
        actionType = eActionType.Action_Rebut_Rune;
        targetList.Clear();
        for (var index = 0; index < info.targets.Count; index++)
        {
            DebutAffectTargetInfo tempTarget = new DebutAffectTargetInfo();
            tempTarget.Init(info.targets[index]);
            affectTargetList.Add(tempTarget);
            targetList.Add(tempTarget.targetPos);
        }
    }
    /// <summary>
    /// Linear scan that returns the first target at pos. With duplicate positions, later entries
    /// are never returned; when nothing matches, the result is null.
    /// </summary>
    public DebutAffectTargetInfo GetTargetInfoByPos(uint pos)
    {
        foreach (var target in affectTargetList)
        {
            if (target.targetPos == pos)
            {
                return target;
            }
        }
        return null;
    }
    public override List<uint> GetTargetPosList()
    {
        return targetList;
    }
    public void Print()
    {
        string mark = "**********";
        Debuger.Log(mark + "ReplayDebutRuneInfo");
        foreach (var target in affectTargetList)
        {
            target.Print();
        }
    }
}

/// <summary>
/// Same layout as the rune info but for debut skills, tagged Action_Rebut_Skill; no event-id filter
/// applies to skills.
/// </summary>
public class ReplayDebutSkillInfo : ReplayActionInfoBase
{
    public List<DebutAffectTargetInfo> affectTargetList = new List<DebutAffectTargetInfo>();
    /// <summary>
    /// Keeps targetList parallel to affectTargetList, in report order.
    /// </summary>
    public void Init(DebutSkillInfo info)
    {
        eventID = info.uEventId;
        actionType = eActionType.Action_Rebut_Skill;
        targetList.Clear();
        for (var index = 0; index < info.targets.Count; index++)
        {
            DebutAffectTargetInfo tempTarget = new DebutAffectTargetInfo();
            tempTarget.Init(info.targets[index]);
            affectTargetList.Add(tempTarget);
            targetList.Add(tempTarget.targetPos);
        }
    }
    /// <summary>
    /// Same lookup rule as the rune info: the first match, or null.
    /// </summary>
    public DebutAffectTargetInfo GetTargetInfoByPos(uint pos)
    {
        foreach (var target in affectTargetList)
        {
            if (target.targetPos == pos)
            {
                return target;
            }
        }
        return null;
    }
    public override List<uint> GetTargetPosList()
    {
        return targetList;
    }
    public void Print()
    {
        string mark = "**********";
        UnityEngine.Debug.Log("ReplayDebutSkillInfo" + mark + "eventID" + eventID);
        foreach (var target in affectTargetList)
        {
            target.Print();
        }
    }

}
/// <summary>
/// Base of the replay event types below: a target position and a delay in seconds. Print does
/// nothing here, and none of the subclasses below override it.
/// </summary>
public class BaseReplayEvent
{
    public uint targetPos;
    public float delaySeconds;
    public virtual void Print()
    {

    }
}

/// <summary>
/// Death event. actionType starts as Action_None, and deadInfo is allocated, but its lists stay
/// null until deadInfo.Init runs.
/// </summary>
public class DeadReplayEvent : BaseReplayEvent
{
    public ReplayActionInfoBase.eActionType actionType = ReplayActionInfoBase.eActionType.Action_None;
    public ReplayCardDeadInfo deadInfo = new ReplayCardDeadInfo();
}


/// <summary>
/// Counter skill event raised during debut, with its event id and attribute changes.
/// </summary>
public class DebutCounterSkillEvent : BaseReplayEvent
{
    public uint uEventID;
    public List<AffectedCardAttr> attrList = new List<AffectedCardAttr>();
}

/// <summary>
/// Hurt event carrying the id of the skill that caused it and the attribute changes to apply.
/// </summary>
public class HurtReplayEvent : BaseReplayEvent
{
    public int hurtByWhichSkillID;
    public List<AffectedCardAttr> stAffectslist = new List<AffectedCardAttr>();
}

public class InRoundCCCastersEvent : BaseReplayEvent
{
    public List<InRoundCCCastersInfo> ccCasterInfoList = new List<InRoundCCCastersInfo>();
}

/// <summary>
/// Event carrying the counter skills fired in a round; each entry holds its own casters and
/// changes.
/// </summary>
public class InRoundCounterSkillEvent : BaseReplayEvent
{
    public List<InRoundCounterSkillInfo> counterSkillInfoList = new List<InRoundCounterSkillInfo>();

}

public class InRoundSelfPassiveSkillEvent : BaseReplayEvent
{
    public List<InRoundSelfPassiveSkillInfo> selfPassiveSkillInfoList = new List<InRoundSelfPassiveSkillInfo>();
}

public class KillReplayEvent : BaseReplayEvent
{
    public uint killEventID;
}

/// <summary>
/// Same fields as DebutCounterSkillEvent, used for counter skills before a round.
/// </summary>
public class PreRoundCounterSkillEvent : BaseReplayEvent
{
    public uint uEventID;
    public List<AffectedCardAttr> attrList = new List<AffectedCardAttr>();
}

/// <summary>
/// In-round action, tagged Action_In. Its targets carry counter skills, self passive skills,
/// attribute changes and deaths.
/// </summary>
public class ReplayInActionInfo : ReplayActionInfoBase
{
    public List<InRoundTargetsInfo> affectTargetList = new List<InRoundTargetsInfo>();
    /// <summary>
    /// Rebuilds targetList from each target's uPos in report order, parallel to affectTargetList.
    /// </summary>
    public void Init(InRoundAction info)
    {
        eventID = info.uEventId;
        actionType = eActionType.Action_In;
        targetList.Clear();
        for (var index = 0; index < info.targets.Count; index++)
        {
            InRoundTargetsInfo tempTarget = new InRoundTargetsInfo();
            tempTarget.Init(info.targets[index]);
            affectTargetList.Add(tempTarget);
            targetList.Add(tempTarget.uPos);
        }
    }

    /// <summary>
    /// Returns the first target whose uPos equals pos, or null.
    /// </summary>
    public InRoundTargetsInfo GetTargetInfoByPos(uint pos)
    {
        foreach (var target in affectTargetList)
        {
            if (target.uPos == pos)
            {
                return target;
            }
        }
        return null;
    }
    public void Print()
    {
        string mark = "**********";
        Debuger.Log("ReplayInActionInfo" + mark + "eventID" + eventID);
        foreach (var target in affectTargetList)
        {
            target.Print();
        }
    }
}

/// <summary>
/// Everything that happened to one target of an in-round action. All four lists are null before
/// Init and non-null, though possibly empty, after it.
/// </summary>
public class InRoundTargetsInfo
{
    public uint uPos;
    public uint uKillEventID;
    public List<InRoundCounterSkillInfo> stcsList;
    public List<InRoundSelfPassiveSkillInfo> stSelfSkillsList;
    public List<AffectedCardAttr> stAffectsList;
    public List<ReplayCardDeadInfo> stDeadInfoList;

    public void Init(InRoundTargets target)
    {
        uPos = target.iPos;
        // uKillEventID is taken from the target's own event id.
        uKillEventID = target.uEventId;
        stcsList = new List<InRoundCounterSkillInfo>();
        for (var index = 0; index < target.counterSkills.Count; index++)
        {
            InRoundCounterSkillInfo csi = new InRoundCounterSkillInfo();
            csi.Init(target.counterSkills[index]);
            stcsList.Add(csi);
        }
        stSelfSkillsList = new List<InRoundSelfPassiveSkillInfo>();
        for (var index = 0; index < target.selfSkills.Count; index++)
        {
            InRoundSelfPassiveSkillInfo pssi = new InRoundSelfPassiveSkillInfo();
            pssi.Init(target.selfSkills[index]);
            stSelfSkillsList.Add(pssi);
        }
        stAffectsList = new List<AffectedCardAttr>();
        for (var index = 0; index < target.affects.Count; index++)
        {
            AffectedCardAttr attr = new AffectedCardAttr();
            attr.uAttrType = target.affects[index].uAttrType;
            attr.uNewAttr = target.affects[index].uNewAttr;
            stAffectsList.Add(attr);
        }
        stDeadInfoList = new List<ReplayCardDeadInfo>();
        for (var index = 0; index < target.deadInfos.Count; index++)
        {
            ReplayCardDeadInfo info = new ReplayCardDeadInfo();
            info.Init(target.deadInfos[index]);
            stDeadInfoList.Add(info);
        }

    }
    /// <summary>
    /// Logs only the position and attribute changes; counter skills, passives and deaths are not
    /// logged.
    /// </summary>
    public void Print()
    {
        string mark = "**********";
        Debuger.LogWarning("InRoundTargetsInfo" + mark + "target" + uPos);
        foreach (var attr in stAffectsList)
        {
            Debuger.Log("InRoundTargets" + mark + "type" + attr.uAttrType + "newAttr" + attr.uNewAttr + "\n");
        }
    }
}

/// <summary>
/// A counter skill triggered on a target: its event id, its position, the casters involved and its
/// attribute changes.
/// </summary>
public class InRoundCounterSkillInfo
{
    public uint uEventID;
    public List<InRoundCCCastersInfo> stCastersList;
    public uint uPos;
    public List<AffectedCardAttr> stAffectsList;

    /// <summary>
    /// One index variable serves both loops, and each loop resets it to 0.
    /// </summary>
    public void Init(InRoundCounterSkill cs)
    {
        int i = 0;
        uEventID = cs.uEventId;
        stCastersList = new List<InRoundCCCastersInfo>();
        for (i = 0; i < cs.casters.Count; i++)
        {
            InRoundCCCastersInfo ccci = new InRoundCCCastersInfo();
            ccci.Init(cs.casters[i]);
            stCastersList.Add(ccci);
        }
        uPos = cs.iPos;
        stAffectsList = new List<AffectedCardAttr>();
        for (i = 0; i < cs.affects.Count; i++)
        {
            AffectedCardAttr attr = new AffectedCardAttr();
            attr.uAttrType = cs.affects[i].uAttrType;
            attr.uNewAttr = cs.affects[i].uNewAttr;
            stAffectsList.Add(attr);
        }
    }
}

/// <summary>
/// A caster's position and event id, with the attribute changes it produced.
/// </summary>
public class InRoundCCCastersInfo
{
    public uint uPos;
    public uint uEventID;
    public List<AffectedCardAttr> stAffectsList;

    public void Init(InRoundCCCasters cc)
    {
        uPos = cc.iPos;
        uEventID = cc.uEventId;
        stAffectsList = new List<AffectedCardAttr>();
        for (var index = 0; index < cc.affects.Count; index++)
        {
            AffectedCardAttr attr = new AffectedCardAttr();
            attr.uAttrType = cc.affects[index].uAttrType;
            attr.uNewAttr = cc.affects[index].uNewAttr;
            stAffectsList.Add(attr);
        }
    }
}

/// <summary>
/// A passive skill a target fires on itself, with at most one attached counter passive.
/// </summary>
public class InRoundSelfPassiveSkillInfo
{
    public uint uEventID;
    public InRoundCounterPassiveSkillInfo stCounterSkills;
    public List<AffectedCardAttr> stAffectsList;
    public uint targetPos;

    public void Init(InRoundSelfPassiveSkill ps)
    {
        uEventID = ps.uEventId;
        // stCounterSkills is always allocated. When the report has none, Init is never called on
        // it, so it keeps uEventID 0 and a null stAffectsList.
        stCounterSkills = new InRoundCounterPassiveSkillInfo();
        if (ps.counterSkills != null)
        {
            stCounterSkills.Init(ps.counterSkills);
        }
        stAffectsList = new List<AffectedCardAttr>();
        for (var index = 0; index < ps.affects.Count; index++)
        {
            AffectedCardAttr attr = new AffectedCardAttr();
            attr.uAttrType = ps.affects[index].uAttrType;
            attr.uNewAttr = ps.affects[index].uNewAttr;
            stAffectsList.Add(attr);
        }
        // targetPos is set to 0 here and is not read from the report.
        targetPos = 0;
    }
}


/// <summary>
/// Event id and attribute changes of a counter passive attached to a self passive skill.
/// </summary>
public class InRoundCounterPassiveSkillInfo
{
    public uint uEventID;
    public List<AffectedCardAttr> stAffectsList;

    public void Init(InRoundCounterPassiveSkill cps)
    {
        uEventID = cps.uEventId;
        stAffectsList = new List<AffectedCardAttr>();
        for (var index = 0; index < cps.affects.Count; index++)
        {
            AffectedCardAttr attr = new AffectedCardAttr();
            attr.uAttrType = cps.affects[index].uAttrType;
            attr.uNewAttr = cps.affects[index].uNewAttr;
            stAffectsList.Add(attr);
        }
    }
}


/// <summary>
/// Starting roster of one side. Init adds exactly one pet per call, so it runs once for each
/// FightCardInfo.
/// </summary>
public class ReplayInitCreatureInfo
{
    public List<ReplayInitPetInfo> ReplayInitPetList = new List<ReplayInitPetInfo>();
    public void Init(FightCardInfo pet)
    {
        ReplayInitPetInfo info = new ReplayInitPetInfo();
        info.Init(pet);
        ReplayInitPetList.Add(info);
    }
    /// <summary>
    /// The count check only skips an empty list; clearing an empty list would give the same result.
    /// </summary>
    public void Clear()
    {
        if (ReplayInitPetList.Count > 0)
        {
            ReplayInitPetList.Clear();
        }
    }
    /// <summary>
    /// Returns the first pet whose PosIndex equals index, or null when none match.
    /// </summary>
    public ReplayInitPetInfo GetPetByPosIndex(uint index)
    {
        foreach (var pet in ReplayInitPetList)
        {
            if (pet.PosIndex == index)
            {
                return pet;
            }
        }
        return null;
    }
    public void Print()
    {
        UnityEngine.Debug.LogWarning("ReplayInitCreature");
        foreach (var info in ReplayInitPetList)
        {
            info.Print();
        }
        UnityEngine.Debug.LogWarning("End ReplayInitCreature");
    }



}
/// <summary>
/// Root container for a replay: the attacking and defending rosters, debut data, matches, raw card
/// lists and results.
/// </summary>
public class ReplayMatchInfo
{
    public ReplayInitCreatureInfo AttackCreatureInfo = new ReplayInitCreatureInfo();
    public ReplayInitCreatureInfo DefendCreatureInfo = new ReplayInitCreatureInfo();
    public List<ReplayDebut> ReplayDebutList = new List<ReplayDebut>();


    public List<ReplayMatch> ReplayMatchList = new List<ReplayMatch>();
    public List<List<FightCardInfo>> FightCardInfoList = new List<List<FightCardInfo>>();
    public List<MatchResult> MatchResultList = new List<MatchResult>();


    /// <summary>
    /// Replaces every member with a new instance instead of clearing it, so any reference taken
    /// earlier still sees the old contents.
    /// </summary>
    public void UnInit()
    {
        AttackCreatureInfo = new ReplayInitCreatureInfo();
        DefendCreatureInfo = new ReplayInitCreatureInfo();
        ReplayDebutList = new List<ReplayDebut>();


        ReplayMatchList = new List<ReplayMatch>();
        FightCardInfoList = new List<List<FightCardInfo>>();
        MatchResultList = new List<MatchResult>();
    }
    /// <summary>
    /// Logs both rosters and each match; debut data, card lists and results are not logged.
    /// </summary>
    public void Print()
    {
        AttackCreatureInfo.Print();
        DefendCreatureInfo.Print();

        foreach (var match in ReplayMatchList)
        {
            match.Print();
        }
    }

}
/// <summary>
/// Starting state of one card, copied from a FightCardInfo.
/// </summary>
public class ReplayInitPetInfo
{
    public ulong UniqueID;
    public uint DBID;
    public uint PosIndex;
    public int Race;
    public uint HP;
    public uint MaxHP;
    public uint ATK;
    public uint InjureLvl;
    public uint Level;

    public bool bIsDead;




    public void Init(FightCardInfo initPetInfo)
    {
        UniqueID = initPetInfo.uCardGID;
        DBID = initPetInfo.uCardID;
        PosIndex = (uint)initPetInfo.iPos;
        Race = initPetInfo.uRace;
        // Only a value of exactly 1 marks the card dead; 0 or any other value gives false.
        bIsDead = initPetInfo.bIsDead == 1 ? true : false;

        // cardAttr is read by fixed index: 0 is HP, 1 MaxHP, 2 ATK, 3 InjureLvl and 4 Level. It
        // must hold at least five entries, or the reads past its end throw.
        HP = initPetInfo.cardAttr[0];
        MaxHP = initPetInfo.cardAttr[1];
        ATK = initPetInfo.cardAttr[2];
        InjureLvl = initPetInfo.cardAttr[3];
        Level = initPetInfo.cardAttr[4];


    }
    public void Print()
    {
        string strMark = "*****";
        UnityEngine.Debug.Log(strMark + "ReplayInitPetInfo" + strMark + "UniqueID = " + UniqueID
            + "  ;  DBID = " + DBID
            + "  ;  PosIndex = " + PosIndex
            + "  ;  Level = " + Level
            + "  ;  ATK = " + ATK
            + "  ;  HP = " + HP
            + "  ;  InjureLvl = " + InjureLvl
            + "  ;  uRace = " + Race
            + "  ;  MaxHP = " + MaxHP
            );
    }


}
/// <summary>
/// One match: the round count, the win value from the report and one ReplayPet per round report.
/// </summary>
public class ReplayMatch
{
    public uint MatchIndex;
    public int TotalRound;
    public uint SelfWin;


    public List<ReplayPet> ReplayPetList = new List<ReplayPet>();

    /// <summary>
    /// TotalRound is the number of round reports, and ReplayPetList gains one entry per report in
    /// the same order, so ReplayPetList[i] is built from round report i. MatchIndex is not set
    /// here.
    /// </summary>
    public void Init(MatchFightReport match)
    {
        TotalRound = match.roundFightReports.Count;
        SelfWin = match.iWin;
        Debuger.Log("TotalRound" + TotalRound
            + "match.iWin" + match.iWin
            );
        for (var index = 0; index < match.roundFightReports.Count; index++)
        {
            Debuger.Log("match.stRounds##index" + index + "#pos" + match.roundFightReports[index].iPos);
            ReplayPet pet = new ReplayPet();
            pet.Init(match.roundFightReports[index]);
            ReplayPetList.Add(pet);
        }


    }
    public void Print()
    {
        Debuger.LogWarning("ReplayMatch.  TotalRound = " + TotalRound);
        foreach (var roundinfo in ReplayPetList)
        {
            roundinfo.Print();
        }
        Debuger.LogWarning("ReplayRound");

    }
}

/// <summary>
/// Actions of one round for one pet position, split into pre-round, in-round and post-round phases.
/// </summary>
public class ReplayPet
{
    public uint PetPos;
    public uint RoundNum;

    public List<ReplayPreActionInfo> PreActionDataList;
    public List<ReplayInActionInfo> InActionDataList;
    public List<ReplayPostActionInfo> PostActionDataList;

    public void Init(RoundFightReport report)
    {
        PetPos = report.iPos;
        // RoundNum comes from the report's uNewRound field.
        RoundNum = report.uNewRound;
        int i = 0;
        PreActionDataList = new List<ReplayPreActionInfo>();
        for (i = 0; i < report.preActions.Count; i++)
        {
            ReplayPreActionInfo preInfo = new ReplayPreActionInfo();
            preInfo.Init(report.preActions[i]);
            PreActionDataList.Add(preInfo);
        }
        // The in-round action is a single object in the report. The list is created only when that
        // object exists and then holds exactly one entry; otherwise InActionDataList stays null.
        if (report.inActions != null)
        {
            InActionDataList = new List<ReplayInActionInfo>();
            ReplayInActionInfo info = new ReplayInActionInfo();
            info.Init(report.inActions);
            InActionDataList.Add(info);
        }
        PostActionDataList = new List<ReplayPostActionInfo>();
        for (i = 0; i < report.postActions.Count; i++)
        {
            ReplayPostActionInfo postInfo = new ReplayPostActionInfo();
            postInfo.Init(report.postActions[i]);
            PostActionDataList.Add(postInfo);
        }
    }
    public void Print()
    {
        string strMark = "*****";
        Debuger.Log(strMark + "ReplayPet" + strMark + "  ;  PetPos = " + PetPos);
        int i = 0;
        for (i = 0; i < PreActionDataList.Count; i++)
        {
            PreActionDataList[i].Print();
        }
        // This null check matches Init, which leaves InActionDataList null when the round has no
        // in-round action.
        if (InActionDataList != null)
        {
            for (i = 0; i < InActionDataList.Count; i++)
            {
                InActionDataList[i].Print();
            }
        }
        for (i = 0; i < PostActionDataList.Count; i++)
        {
            PostActionDataList[i].Print();
        }
    }
}

/// <summary>
/// Post-round action, tagged Action_Post. Its targets carry attribute changes and deaths.
/// </summary>
public class ReplayPostActionInfo : ReplayActionInfoBase
{
    public List<PostRoundTargetsInfo> affectTargetList = new List<PostRoundTargetsInfo>();
    public void Init(PostRoundAction info)
    {
        eventID = info.uEventId;
        actionType = eActionType.Action_Post;
        targetList.Clear();
        for (var index = 0; index < info.targets.Count; index++)
        {
            PostRoundTargetsInfo tempTarget = new PostRoundTargetsInfo();
            tempTarget.Init(info.targets[index]);
            affectTargetList.Add(tempTarget);
            targetList.Add(tempTarget.uPos);
        }
    }

    /// <summary>
    /// Returns the first target whose uPos equals pos, or null.
    /// </summary>
    public PostRoundTargetsInfo GetTargetInfoByPos(uint pos)
    {
        foreach (var target in affectTargetList)
        {
            if (target.uPos == pos)
            {
                return target;
            }
        }
        return null;
    }
    public void Print()
    {
        string mark = "**********";
        UnityEngine.Debug.Log("ReplayPostActionInfo" + mark + "eventID" + eventID);
        foreach (var target in affectTargetList)
        {
            target.Print();
        }
    }
}

/// <summary>
/// Attribute changes and deaths for one target of a post-round action; both lists are null until
/// Init.
/// </summary>
public class PostRoundTargetsInfo
{
    public uint uPos;
    public List<AffectedCardAttr> stAffects;
    public List<ReplayCardDeadInfo> stDeadInfo;

    public void Init(PostRoundTargets target)
    {
        uPos = target.iPos;
        stAffects = new List<AffectedCardAttr>();
        int i = 0;
        for (i = 0; i < target.affects.Count; i++)
        {
            AffectedCardAttr attr = new AffectedCardAttr();
            attr.uAttrType = target.affects[i].uAttrType;
            attr.uNewAttr = target.affects[i].uNewAttr;
            stAffects.Add(attr);
        }
        stDeadInfo = new List<ReplayCardDeadInfo>();
        for (i = 0; i < target.deadinfos.Count; i++)
        {
            ReplayCardDeadInfo info = new ReplayCardDeadInfo();
            info.Init(target.deadinfos[i]);
            stDeadInfo.Add(info);
        }
    }
    /// <summary>
    /// Logs the position and attribute changes only; death details are not logged.
    /// </summary>
    public void Print()
    {
        string mark = "**********";
        UnityEngine.Debug.LogWarning("PostRoundTargets" + mark + "target" + uPos);
        foreach (var attr in stAffects)
        {
            UnityEngine.Debug.Log("PostRoundTargets" + mark + "type" + attr.uAttrType + "newAttr" + attr.uNewAttr + "\n");
        }
    }
}
/// <summary>
/// Pre-round action, tagged Action_Pre, with the same target bookkeeping as the post-round action.
/// </summary>
public class ReplayPreActionInfo : ReplayActionInfoBase
{
    public List<PreRoundTargetsInfo> affectTargetList = new List<PreRoundTargetsInfo>();
    public void Init(PreRoundAction info)
    {
        eventID = info.uEventId;
        actionType = eActionType.Action_Pre;
        targetList.Clear();
        for (var index = 0; index < info.targets.Count; index++)
        {
            PreRoundTargetsInfo tempTarget = new PreRoundTargetsInfo();
            tempTarget.Init(info.targets[index]);
            affectTargetList.Add(tempTarget);
            targetList.Add(tempTarget.uPos);
        }
    }

    /// <summary>
    /// Returns the first target whose uPos equals pos, or null.
    /// </summary>
    public PreRoundTargetsInfo GetTargetInfoByPos(uint pos)
    {
        foreach (var target in affectTargetList)
        {
            if (target.uPos == pos)
            {
                return target;
            }
        }
        return null;
    }
    public void Print()
    {
        string mark = "**********";
        Debuger.Log("ReplayPreActionInfo" + mark + "eventID" + eventID);
        foreach (var target in affectTargetList)
        {
            target.Print();
        }
    }
}
