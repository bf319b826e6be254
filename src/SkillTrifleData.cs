/*
 * Builds an ordered list of small skill side effects from the trifle child elements of one XML
 * element, choosing the class by the name attribute. Each trifle reads its own settings in Init
 * before it is stored. The list is later started or ended as a whole for a skill event.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class SkillTrifleData : SkillDataBase
{
    /// <summary>
    /// The order matches the XML, and Begin and End run in that order.
    /// </summary>
    public List<SkillTrifleBase> LstTrifles = new List<SkillTrifleBase>();

    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
        {
            return;
        }
        // Enumerating an XmlElement walks its child nodes. Text, comments and elements not named
        // exactly "trifle" are skipped. Init appends, so calling it twice on the same data doubles
        // every trifle.
        foreach (var element in xmlElem)
        {
            if ((element is XmlElement) == false)
                continue;

            if (((XmlElement) (element)).Name != "trifle")
                continue;

            string tmpType = CommonFunc.XmlGetValue<string>(element as XmlElement, "name", string.Empty);
            SkillTrifleBase tmpTrifle = null;

            // Eleven names map to classes. The match is case-sensitive, and a missing or unknown
            // name adds nothing.
            switch (tmpType)
            {
                case "ShakeCamera":
                    {
                        tmpTrifle = new SkillTrifleShakeCamera();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                case "Hide":
                    {
                        tmpTrifle = new SkillTrifleHide();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                case "TimeScale":
                    {
                        tmpTrifle = new SkillTrifleTimeScale();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                case "Blur":
                    {
                        tmpTrifle = new SkillTrifleBlur();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                case "Texture":
                    {
                        tmpTrifle = new SkillTrifleTexture();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                case "ModelScale":
                    {
                        tmpTrifle = new SkillTrifleModelScale();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                case "FOV":
                    {
                        tmpTrifle = new SkillTrifleFOV();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                case "SkillNameArise":
                    {
                        tmpTrifle = new SkillTrifleNameArise();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                case "AutoAim":
                    {
                        tmpTrifle = new SkillTrifleAutoAim();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                case "MoveCamera":
                    {
                        tmpTrifle = new SkillTrifleMoveCamera();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                case "BipBack":
                    {
                        tmpTrifle = new SkillTrifleBipBack();
                        tmpTrifle.Init(element as XmlElement);
                        LstTrifles.Add(tmpTrifle);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Every trifle receives the same event, in list order. AutoAim and Blur read the event or
    /// global settings at this point rather than in Init.
    /// </summary>
    public void BeginTrifles(SkillEvent skillEvent)
    {
        foreach (SkillTrifleBase tmpTrifle in LstTrifles)
        {
            tmpTrifle.Begin(skillEvent);
        }
    }

    /// <summary>
    /// For the AutoAim, BipBack and Blur trifles, this reaches only the empty base End.
    /// </summary>
    public void EndTrifles()
    {
        foreach (SkillTrifleBase tmpTrifle in LstTrifles)
        {
            tmpTrifle.End();
        }
    }
}
