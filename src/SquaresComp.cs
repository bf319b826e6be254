/*
 * Holds the three pet slots of one battle side and drives them as a group. Init fills slots from
 * replay data. CreatePets builds each pet's model at its side's stand position and registers it
 * with the world manager. ReleasePets later deletes the pets there by the same side-based index.
 * ReInit, StopAction and SetVisible loop over occupied slots, and the slot-editing and sum methods
 * work on m_CombatPets directly.
 */
using UnityEngine;
using System;

public class SquaresComp: IEventHandler
{
    /// <summary>
    /// Slot i holds the pet at stand i + 1 of its side; null marks an empty slot.
    /// </summary>
    public Pet[] m_CombatPets = new Pet[3];//站位上的宠物实体

    #region  public functions
    public int GetSquaredPetNum()
    {
        int Num = 0;
        for (int i = 0; i < 3; ++i)
        {
            if (m_CombatPets[i] != null)
            {
                Num++;
            }
        }
        return Num;
    }

    public void Init(ReplayInitCreatureInfo replayInfo = null)
    {
        if (replayInfo == null)
        {
            return;
        }

        foreach (var replayPetInfo in replayInfo.ReplayInitPetList)
        {
            // Server positions 1..3 and 4..6 both map to slots 0..2; for example, PosIndex 5 gives
            // (5 - 1) % 3 = 1. A later entry for an already filled slot is skipped, so the first
            // one listed wins.
            int CurrIndex = ((int)replayPetInfo.PosIndex - 1) % 3;
            if (m_CombatPets[CurrIndex] != null)
            {
                continue;
            }

            m_CombatPets[CurrIndex] = new Pet((int)replayPetInfo.DBID, replayPetInfo.UniqueID);
            m_CombatPets[CurrIndex].ServerPetPos = (int)replayPetInfo.PosIndex;
            m_CombatPets[CurrIndex].FightProperty.Init(replayPetInfo);
        }
    }

    public void ReInit()
    {
        for (int i = 0; i < 3; ++i)
        {
            if (m_CombatPets[i] != null)
            {
                m_CombatPets[i].FightProperty.ReInit();
                m_CombatPets[i].FsmComp.SetState("StateIdle", null);

                m_CombatPets[i].PopBloodComp.ReInit();

                m_CombatPets[i].MovementComp.Reset();
            }
        }
    }
    
    public void StopAction()
    {
        for (int i = 0; i < 3; ++i)
        {
            if (m_CombatPets[i] != null)
            {
                MLEvent Mlevent = new MLEvent(102);
                GameEvent.DispatchEvent(m_CombatPets[i], Mlevent);
            }
        }
    }

   public void CreatePets(bool isAttack)
    {
        for (int i = 0; i < 3; ++i)
        {
            // Pets already created are skipped, so calling this again builds only pets added since
            // the last call.
            if (m_CombatPets[i] != null && !m_CombatPets[i].IsCreated())
            {
                m_CombatPets[i].Create();

                string mSquarePrefixStr = isAttack ? "A" : "B";
                // Stand points are named by side letter and 1-based slot, so an attacker in slot 0
                // stands at "A1" and a defender in slot 2 at "B3".
                Transform standTransform = GameApp.GetScenesManager().GetStandPosition(mSquarePrefixStr + (i + 1));
                m_CombatPets[i].AttachToSquare(standTransform);

                CapsuleCollider collider = m_CombatPets[i].m_ObjInstance.AddComponent<CapsuleCollider>();
                collider.height = 2.0f;
                collider.center = new Vector3(0, 0.5f, 0);
                GameApp.GetWorldManager().AddPet(m_CombatPets[i].ServerPetPos, m_CombatPets[i]);
            }
        } 
    }

    public bool UsePet(int index, Pet pet)
    {
        if(index >= 3)
        {
            return false;
        }
        m_CombatPets[index] = pet;
        return true;
    }

    public bool UnusePet(int index)
    {
        if(index >= 3)
        {
            return false;
        }
        m_CombatPets[index] = null;
        return true;
    }

    public bool RelpacePet(int index, Pet pet)
    {
        if(index >= 3)
        {
            return false;
        }
        m_CombatPets[index] = pet;
        return true;
    }

    public bool ExchangePet(int index1, int index2)
    {
        if(index1 >= 3 || index2 >= 3)
        {
            return false;
        }
        // Swaps through a temporary, so exchanging a slot with itself leaves it unchanged.
        Pet pet = m_CombatPets[index2];
        m_CombatPets[index2] = m_CombatPets[index1];
        m_CombatPets[index1] = pet;
        return true;
    }

    public void SetVisible(bool value)
    {
        for (int i = 0; i != 3; ++i)
        {
            if (m_CombatPets[i] != null && m_CombatPets[i].IsCreated())
            {
                m_CombatPets[i].RendererComp.SetVisible(value);
            }
        }
    }

    public void ReleasePets(bool isAttack)
    {
        for (int i = 0; i < 3; ++i)
        {
            if (m_CombatPets[i] != null)
            {
                // World-manager indices are 1..3 for the attacking side and 4..6 for the other.
                // The slot is cleared whether or not it held a pet.
                int index = isAttack ? i + 1 : i + 4;
                GameApp.GetWorldManager().DeletePetImmediately(index);
            }
            m_CombatPets[i] = null;
        }
    }

    public Transform GetTargetFrontTrans(Pet pet)
    {
        // Reads the digit after the side letter and wraps it into 1..3. For example, "B5" gives 5
        // % 3 = 2, so the stand "B2" is returned, and a multiple of three maps to 3.
        int tarNum = Convert.ToInt32(pet.SquarePos.Substring(1, 1));
        int result = tarNum % 3;
        if (result == 0)
        {
            result = 3;
        }
        string squarePosStr = pet.SquarePos.Substring(0, 1) + result;
        return GameApp.GetScenesManager().GetStandPosition(squarePosStr);
    }

    public int GetCombatPower()
    {
        float CombatPower = 0;
        for (int i = 0;i < 3;i++) {
            Pet pet = m_CombatPets[i];
            if (pet != null) {
                CombatPower += GetSingleCombatPower(pet);
            }
        }
        return (int)CombatPower;
    }
       

    public int GetSingleCombatPower(Pet pet)
    {
        float CombatPower = 0;
        return (int)CombatPower;
    }

    public int GetSumCombatATK()
    {
        int sum = 0;
        for (int i = 0;i < 3;i++) {
            // Empty slots are skipped.
            if (m_CombatPets[i] != null) {
                sum += m_CombatPets[i].PropertyValue.ATK;
            }
        }
        return sum;
    }   
    #endregion

}
