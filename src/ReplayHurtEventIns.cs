/*
 * Applies one hurt event to its target pet. Begin finds the pet and hands timing to the base class
 * with no end interval, and OnBegin does the work. OnBegin may first play a heavy-injury skill.
 * Then, for each attribute change, it pops the HP or ATK difference over the pet and writes the
 * change into the pet's fight properties. Finally it refreshes the pet's slot in BattleWnd and
 * dispatches GE_BATTLE_BY_HIT when the HP difference is negative.
 */
using UnityEngine;
using battle;
/// <summary>
/// 战斗播放实例
/// </summary>
public class ReplayHurtEventIns : ReplayEventInsBase
{
    private Pet pet;

    public ReplayHurtEventIns()
    {
    }

    public HurtReplayEvent OwnData
    {
        get
        {
            return Data as HurtReplayEvent;
        }
    }

    public override void Begin()
    {
        // A zero interval makes the event end on the first Update after the frame that ran
        // OnBegin.
        EndInterval = 0.0f;

        pet = GameApp.GetReplayManager().GetPetByPosition(OwnData.targetPos);
        if (pet == null)
        {
            Debuger.LogWarning("<ReplayDeadEventIns Data Error> Target not exist, TargetPos = " + OwnData.targetPos);
			return;
        }
        base.Begin();
    }

    public override void OnBegin()
    {
        base.OnBegin();
		// Begin returns early without a pet and leaves bBegin false, so the base Update can still
		// call this method; this check stops the work there.
		if (pet == null)
		{
			return;
		}
		
		//重伤处理
		HeavyInjuryEvent();

        int currentHP = 0;
        int currentATK = 0;
        int originalATT = 0;
		foreach( AffectedCardAttr sAffects in OwnData.stAffectslist )
		{
			// The difference is taken before UpdateCardInfo writes this entry, so it measures the
			// change this event makes; the order inside the loop matters.
			int diff = pet.FightProperty.GetDifferByCurrent(sAffects);
			
			if( sAffects.uAttrType == (uint)enFightCardAttrType.FIGHT_CARD_ATTR_HP )
			{
				// If several HP or ATK entries arrive, only the last one's values reach UpdateSlot
				// and the hit check.
				currentHP = diff;
				if( diff != 0 )
				{
					pet.PopBloodComp.SetBloodNum( diff, string.Empty, ePopBloodType.Default );
                }
            }
            else if (sAffects.uAttrType == (uint)enFightCardAttrType.FIGHT_CARD_ATTR_ATK)
            {
                currentATK = diff;
                if (diff != 0)
                {
                    pet.PopBloodComp.SetBloodNum(diff, "ATK", ePopBloodType.Default);
                }
                originalATT = pet.FightProperty.GetDifferByOriginal(sAffects);
            }
			
			//更新伤害到属性上
			pet.FightProperty.UpdateCardInfo(sAffects);
		}
        (GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd).UpdateSlot(OwnData.targetPos, currentHP, currentATK, originalATT);

		// 血量改变抛出事件
		if( currentHP < 0 )
		{
			MLEvent ev = new MLEvent((int)GameEvent.GE_BATTLE_BY_HIT);
			GameEvent.DispatchEvent(pet, ev);				
		}

        
    }


	/// <summary>
	/// 重伤处理
	/// </summary>
	private void HeavyInjuryEvent()
	{
		// Runs before the attribute loop, so it sees the pet's state as it was before this hurt's
		// changes.
		if( pet.FightProperty.GetCardCurPropByType( enFightCardAttrType.FIGHT_CARD_ATTR_HINJURE ) > 0 ) //宠物有重伤状态
		{
			if (OwnData.hurtByWhichSkillID == 22 || OwnData.hurtByWhichSkillID == 23 || OwnData.hurtByWhichSkillID == 48 || OwnData.hurtByWhichSkillID == 49) // 普通技能
			{
				ReplayActionInfoBase actionInfo = new ReplayActionInfoBase();
				actionInfo.actionType = ReplayActionInfoBase.eActionType.Action_None;
				actionInfo.targetList.Add( OwnData.targetPos );

				pet.SkillComp.UseSkill( 60, actionInfo );
			}
		}	
	}
	
}
