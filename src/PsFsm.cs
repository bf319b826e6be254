using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pet's state machine (Pet.FsmComp). Init builds the states and their links; events go to the
/// current state, and the first link of the current state whose event id matches (and whose
/// conditions pass) switches to its target state, which begins with that event.
/// </summary>
public class PsFsm : IEventHandler
{
    private Dictionary<string, PsFsmStateBase> DicStates = new Dictionary<string, PsFsmStateBase>();
    private PsFsmStateBase CurState = null;

    /// <summary>
    /// The battle pet machine ("FSM"). The links follow the events the battle sends to a pet:
    /// 103 from Skill (action name, target position, target slot: what StateSkill reads), 102
    /// from SquaresComp.StopAction, GameEvent.GE_BATTLE_BY_HIT when a hit lowers the HP,
    /// GameEvent.GE_BATTLE_PET_SKILL_FINISH from the dead event, and PetEvent.PET_EVENT_DEFAULT_END
    /// from a state whose action is over.
    /// </summary>
    public void Init(string fsmName)
    {
        DicStates.Clear();
        CurState = null;

        AddState(new StateIdle());
        AddState(new StateSkill());
        AddState(new StateHurt());
        AddState(new StateDeath());

        AddLink("StateIdle", 103, "StateSkill");
        AddLink("StateIdle", GameEvent.GE_BATTLE_BY_HIT, "StateHurt");
        AddLink("StateIdle", GameEvent.GE_BATTLE_PET_SKILL_FINISH, "StateDeath");

        AddLink("StateSkill", (int)PetEvent.PET_EVENT_DEFAULT_END, "StateIdle");
        AddLink("StateSkill", 102, "StateIdle");
        AddLink("StateSkill", 103, "StateSkill");
        AddLink("StateSkill", GameEvent.GE_BATTLE_BY_HIT, "StateHurt");
        AddLink("StateSkill", GameEvent.GE_BATTLE_PET_SKILL_FINISH, "StateDeath");

        AddLink("StateHurt", (int)PetEvent.PET_EVENT_DEFAULT_END, "StateIdle");
        AddLink("StateHurt", 102, "StateIdle");
        AddLink("StateHurt", 103, "StateSkill");
        AddLink("StateHurt", GameEvent.GE_BATTLE_BY_HIT, "StateHurt");
        AddLink("StateHurt", GameEvent.GE_BATTLE_PET_SKILL_FINISH, "StateDeath");
    }

    /// <summary>
    /// Ends the current state and begins the named one; an unknown name logs and keeps the current
    /// state.
    /// </summary>
    public void SetState(string stateName, MLEvent mlEvent = null)
    {
        PsFsmStateBase state = null;
        if (!DicStates.TryGetValue(stateName, out state))
        {
            Debug.LogWarning("<FSM Error> State not found, name = " + stateName);
            return;
        }

        if (CurState != null)
        {
            CurState.OnEnd();
        }
        CurState = state;
        CurState.OnBegin(mlEvent);
    }

    public override bool OnEvent(MLEvent mlevent)
    {
        if (CurState == null)
        {
            return false;
        }

        CurState.OnEvent(mlevent);
        string nextStateName = CurState.GetNextStateName(mlevent);
        if (nextStateName != string.Empty)
        {
            SetState(nextStateName, mlevent);
        }
        return true;
    }

    void Update()
    {
        if (CurState != null)
        {
            CurState.Update();
        }
    }

    private void AddState(PsFsmStateBase state)
    {
        state.Owner = m_PsGameObject;
        DicStates[state.GetStateName()] = state;
    }

    private void AddLink(string fromState, int eventId, string toState)
    {
        FsmLinkState link = new FsmLinkState();
        link.EventId = eventId;
        link.StateName = toState;
        DicStates[fromState].LstLinkState.Add(link);
    }
}
