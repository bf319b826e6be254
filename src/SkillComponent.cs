/*
 * Runs a pet's active skills. UseSkill creates a Skill, adds it to LstSkill and saves the local
 * position of the model's Bip01 child. Update advances each unfinished skill and removes the
 * finished ones, and Bip01Reset puts Bip01 back at the saved position.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillComponent : IEventHandler
{
    private int index = 0;
    public List<Skill> LstSkill = new List<Skill>();
    List<Skill> LstEndedSkill = new List<Skill>();

    // 可见
    public bool Visible = true; 

    public Pet GetOwner()
    {
        return m_PsGameObject as Pet;
    }

    private Vector3 vecBip01Pos = new Vector3();
    public Skill UseSkill(int id, ReplayActionInfoBase data)
    {
        Skill skill = new Skill(id, GetOwner(), data);
        LstSkill.Add(skill);

        if (GetOwner() != null && GetOwner().m_ObjInstance != null)
        {
            // Only the position at the start of the latest skill is kept; Find expects the model
            // to have a "Bip01" child.
            vecBip01Pos = GetOwner().m_ObjInstance.transform.Find("Bip01").localPosition;
        }

        return skill;
    }
    public void Bip01Reset()
    {
        GetOwner().m_ObjInstance.transform.Find("Bip01").localPosition = vecBip01Pos;
    }
    private void Update()
    {
        // Finished skills are collected during the loop and removed only after it, so the list is
        // not changed while it is being indexed.
        for (index = 0; index < LstSkill.Count; ++index)
        {
            if (LstSkill[index].IsEnd())
            {
                LstEndedSkill.Add(LstSkill[index]);
            }
            else
            {
                LstSkill[index].Update();
            }
        }

        if (LstEndedSkill.Count != 0)
        {
            for (int i = 0; i < LstEndedSkill.Count; ++i)
                LstSkill.Remove(LstEndedSkill[i]);

            LstEndedSkill.Clear();
        }
    }
}
