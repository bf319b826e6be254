/// <summary>
/// Runs one pet's turn as up to three timed phases: pre-action, in-action and post-action, each
/// built from its list in ReplayPet. Init creates a controller only for lists that are not null.
/// Begin starts the pre-action phase, and the later phases start through BeginInAction and
/// BeginPostAction. A phase with no controller raises its end event at once, so the sequence still
/// moves on. End raises the group-end event once, guarded by IsEnd.
/// </summary>
public class ReplayPetIns : ReplayInsBase
{
    public ReplayPet Data;
    ReplayPreActionIns PreActionIns;
    ReplayInActionIns InActionIns;
    ReplayPostActionIns PostActionIns;

    public bool IsEnd = false;

    public ReplayPetIns(ReplayPet data)
    {
        Data = data;
    }

    /// <summary>
    /// Private, so a pet controller cannot be created without data.
    /// </summary>
    private ReplayPetIns()
    {

    }

    public override void Init()
    {
        // Without data no phase controllers exist, so Update does nothing and each Begin call
        // raises its phase's end event directly.
        if (Data == null)
            return;

        IsEnd = false;
        if (Data.PreActionDataList != null)
        {
            PreActionIns = new ReplayPreActionIns(Data.PreActionDataList, Data.PetPos);
            PreActionIns.Init();
        }

        if (Data.InActionDataList != null)
        {
            InActionIns = new ReplayInActionIns(Data.InActionDataList, Data.PetPos);
            InActionIns.Init();
        }

        if (Data.PostActionDataList != null)
        {
            PostActionIns = new ReplayPostActionIns(Data.PostActionDataList, Data.PetPos);
            PostActionIns.Init();
        }
    }

    public override void Begin()
    {
        BeginPreAction();
    }

    public override void Update()
    {
        // Every existing phase is updated each frame. Phases not yet begun return early on their
        // own IsBegin flag, so only the running phase moves forward.
        if (PreActionIns != null)
            PreActionIns.Update();

        if (InActionIns != null)
            InActionIns.Update();

        if (PostActionIns != null)
            PostActionIns.Update();
    }

    public override void End(bool force = false)
    {
        // A second End call does nothing in either mode.
        if (IsEnd)
            return;
        IsEnd = true;

        if (!force)
        {
            MLEvent stEvent = new MLEvent((int)BattleEvents.ON_PLAYER_BATTLE_GROUP_END);
            GameApp.GetReplayManager().OnEvent(stEvent);
        }
        else
        {
            // A forced stop ends each phase controller whose IsEnd flag is false, passing force
            // on.
            if (PreActionIns != null && !PreActionIns.IsEnd)
                PreActionIns.End(true);

            if (InActionIns != null && !InActionIns.IsEnd)
                InActionIns.End(true);

            if (PostActionIns != null && !PostActionIns.IsEnd)
                PostActionIns.End(true);
        }

    }

    public void BeginPreAction()
    {
        if (PreActionIns != null)
            PreActionIns.Begin();
        else
        {
            MLEvent stEvent = new MLEvent((int)BattleEvents.ON_PLAYER_BATTLE_ATTACK_PRE_ACTION_END);
            GameApp.GetReplayManager().OnEvent(stEvent);
        }
    }

    public void BeginInAction()
    {
        if (InActionIns != null)
            InActionIns.Begin();
        else
        {
            MLEvent stEvent = new MLEvent((int)BattleEvents.ON_PLAYER_BATTLE_ATTACK_IN_ACTION_END);
            GameApp.GetReplayManager().OnEvent(stEvent);
        }
    }

    public void BeginPostAction()
    {
        if (PostActionIns != null)
            PostActionIns.Begin();
        else
        {
            MLEvent stEvent = new MLEvent((int)BattleEvents.ON_PLAYER_BATTLE_ATTACK_POST_ACTION_END);
            GameApp.GetReplayManager().OnEvent(stEvent);
        }
    }
}
