/*
 * Animates the uniform scale of a Pet's model. SetScale either applies a scale at once or stores a
 * per-second delta and a duration. Update then steps the x scale by that delta until the duration
 * runs out, and snaps to the target at the end. A target of 100 means a return to the original
 * scale, which is read from the model on the first call.
 */
using UnityEngine;

public class ModelScaleComponent : IEventHandler 
{
    public float m_TargetScale;
    public float m_ScaleDuration;
    private float m_ScaleDelta;
    private float m_OriginalScale;
    public Pet Owner
    {
        get
        {
            return m_PsGameObject as Pet;
        }
    }

    public void SetScale(float targetScale, float time)
    {
        if (Owner.m_ObjInstance == null)
            return;

        // Zero marks the original scale as not yet read. It is set back to zero after an immediate
        // restore to 100, so the next call reads the current scale again.
        if (m_OriginalScale == 0)
        {
            m_OriginalScale = Owner.m_ObjInstance.transform.localScale.x;
        }

        if (time <= 0)
        {
            if (targetScale == 100)
            {
                Owner.m_ObjInstance.transform.localScale = new Vector3(m_OriginalScale, m_OriginalScale, m_OriginalScale);
                m_OriginalScale = 0;
            }
            else
            {
                Owner.m_ObjInstance.transform.localScale = new Vector3(targetScale, targetScale, targetScale);
            }
 
            m_ScaleDuration = 0.0f;
            m_ScaleDelta = 0.0f;
        }
        else
        {
            if (targetScale == 100)
            {
                m_TargetScale = m_OriginalScale;
            }
            else
            {
                m_TargetScale = targetScale;
            }
            
            m_ScaleDuration = time;
            // Example: going from scale 1 to 2 over 0.5 s gives a delta of 2 per second.
            m_ScaleDelta = (m_TargetScale - Owner.m_ObjInstance.transform.localScale.x) / time;
        }
    }
    void Update()
    {
        if (m_ScaleDuration > 0)
        {
            if (Owner == null)
            {
                m_ScaleDuration = 0.0f;
                return;
            }
            m_ScaleDuration -=  Time.deltaTime;
            float scale = Owner.m_ObjInstance.transform.localScale.x + m_ScaleDelta * Time.deltaTime;
            // The last step snaps to m_TargetScale, so frame timing cannot leave the scale short
            // of the target or past it.
            if (m_ScaleDuration <= 0.0f)
            {
                m_ScaleDuration = 0.0f;
                scale = m_TargetScale;
            }
            Owner.m_ObjInstance.transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
