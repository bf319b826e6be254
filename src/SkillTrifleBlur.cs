/*
 * Configures a radial blur on the main camera when a skill event begins, using the duration,
 * fade-in, fade-out and strength read from XML.
 */
using System.Xml;
using UnityEngine;

public class SkillTrifleBlur : SkillTrifleBase
{
    public float DurationSeconds = 0.0f;
    public float BlurFadeOutSeconds = 0.0f;
    public float BlurFadeinSeconds = 1.0f;
    public float BlurScale = 1.0f;

    override public void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;
        DurationSeconds = CommonFunc.XmlGetValue<float>(xmlElem, "t", 0);
        // Attribute a is the fade-in and b the fade-out. The defaults of 1 match the field
        // initialisers, which also stay in place when the element is null.
        BlurFadeinSeconds = CommonFunc.XmlGetValue<float>(xmlElem, "a", 1);
        BlurFadeOutSeconds = CommonFunc.XmlGetValue<float>(xmlElem, "b", 0);
        BlurScale = CommonFunc.XmlGetValue<float>(xmlElem, "scale", 1);
    }

    override public void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);

        // PlayerPrefs.GetInt returns 0 for a missing key, so the blur is skipped unless
        // Performance has been set to a nonzero value.
        if (PlayerPrefs.GetInt("Performance") == 0)
        {
            return;
        }

        Camera tmpCamera = Camera.main;
        // The component is added once and reused, so each Begin overwrites the previous settings
        // and enables it again.
        if (tmpCamera.gameObject.GetComponent("RadialBlur") == null)
        {
            tmpCamera.gameObject.AddComponent("RadialBlur");
        }

        RadialBlur tmpBlur = tmpCamera.gameObject.GetComponent(typeof(RadialBlur)) as RadialBlur;
        if (tmpBlur != null)
        {
            tmpBlur.durationTime = DurationSeconds;
            tmpBlur.blurFadeinTime = BlurFadeinSeconds;
            tmpBlur.blurFadeOutTime = BlurFadeOutSeconds;
            tmpBlur._blurStrength = BlurScale;
            tmpBlur.enabled = true;
        }
    }

    override public void End()
    {
        base.End();


    }
}
