/*
 * Each class is a skill effect step. Init reads its settings from the attributes of one XML
 * element and leaves the field defaults in place when the element is null. Begin calls the base
 * Begin and then applies one effect: a camera field-of-view change, showing or hiding layers, pet
 * scaling, a camera-move toggle, a name effect, a camera shake, a texture swap or a time-scale
 * change. Pets are found either as the skill owner or through the replay manager by position.
 * Settings take effect only if Init has run before Begin. End only passes on to the base class.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Changes the camera field of view, with 0 for any missing attribute.
/// </summary>
public class SkillTrifleFOV : SkillTrifleBase
{
    private float changeDuration = 0f;
    private float targetFOV = 0f;

    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;

        // "t" is the length of the change and "value" is the field of view to reach; Begin hands
        // both to the camera manager unchanged.
        changeDuration = CommonFunc.XmlGetValue<float>(xmlElem, "t", 0f);
        targetFOV = CommonFunc.XmlGetValue<float>(xmlElem, "value", 0);
    }

    public override void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);
        GameApp.GetCameraManager().SetCameraFovChange(targetFOV, changeDuration);
    }

    public override void End()
    {
        base.End();
    }
}

/// <summary>
/// Shows or hides a layer chosen by "type": the scene, a set of pets or the battle window.
/// </summary>
public class SkillTrifleHide : SkillTrifleBase
{
    public string type = string.Empty;
    public string obj = string.Empty;
    public string subObj = string.Empty;
    public int fade = 0;
    public float fadeSeconds = 0;

    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;

        type = CommonFunc.XmlGetValue<string>(xmlElem, "type", string.Empty);
        fade = CommonFunc.XmlGetValue<int>(xmlElem, "fade", 0);
        obj = CommonFunc.XmlGetValue<string>(xmlElem, "object", string.Empty);
        subObj = CommonFunc.XmlGetValue<string>(xmlElem, "subobject", string.Empty);
        fadeSeconds = CommonFunc.XmlGetValue<float>(xmlElem, "fadeSeconds", 0);
    }

    public override void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);

        // Only a fade value of exactly 1 turns fading on, so 0, 2 and -1 all give false. Likewise
        // only the exact string "self" makes the skill owner the reference pet; any other object
        // value, including empty, uses the event's target position.
        bool fade = this.fade == 1 ? true : false;
        bool oFlag = obj.Equals("self") ? true : false;

        // A type not listed here, or a subobject not listed under "character", does nothing.
        switch (type)
        {
            case "scene":
                LayerManager.Instance().showLayer(ShowLayer.Scene, null, fade, fadeSeconds);
                break;

            case "character":
                switch (subObj)
                {
                    case "own":
                        List<Pet> oList = new List<Pet>();
                        if (oFlag)
                        {
                            // "own" passes a one-item list holding the owner pet, or whatever the
                            // replay manager returns for the target position.
                            oList.Add(skillEvent.SkillOwner.PetOwner);
                        }
                        else
                        {
                            oList.Add((GameApp.GetReplayManager()).GetPetByPosition(skillEvent.TargetPos));
                        }
                        LayerManager.Instance().showLayer(ShowLayer.character, oList, fade, fadeSeconds);
                        break;

                    case "teammate":
                        if (oFlag)
                        {
                            LayerManager.Instance().showLayer(ShowLayer.character,
                                GetTeammateList(skillEvent.SkillOwner.PetOwner.ServerPetPos),
                                fade, fadeSeconds);
                        }
                        else
                        {
                            LayerManager.Instance().showLayer(ShowLayer.character,
                                GetTeammateList((int)skillEvent.TargetPos),
                                fade, fadeSeconds);
                        }
                        break;

                    case "others":
                        if (oFlag)
                        {
                            LayerManager.Instance().showLayer(ShowLayer.character,
                                GetOthersList(skillEvent.SkillOwner.PetOwner.ServerPetPos),
                                fade, fadeSeconds);
                        }
                        else
                        {
                            LayerManager.Instance().showLayer(ShowLayer.character,
                                GetOthersList((int)skillEvent.TargetPos),
                                fade, fadeSeconds);
                        }
                        break;
                }
                break;

            case "UI":
                BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
                // The UI case passes only the fade flag, and fadeSeconds is not used.
                battleWnd.SetBattleWndHide(fade);
                break;

            default: break;
        }
    }

    public override void End()
    {
        base.End();
    }

    /// <summary>
    /// Positions 1 to 3 form one group, and every other pos maps to positions 4 to 6. For pos 2 the
    /// result holds the pets at 1 and 3, and for pos 5 those at 4 and 6. For pos 0 or 7 all of 4 to
    /// 6 are tried, since none equals pos. Empty positions are skipped, so the list can be short or
    /// empty.
    /// </summary>
    private List<Pet> GetTeammateList(int pos)
    {
        List<Pet> outList = new List<Pet>();
        if (pos > 0 && pos < 4)
        {
            for (int i = 1; i < 4; ++i)
            {
                if (i == pos)
                {
                    continue;
                }
                Pet pet = (GameApp.GetReplayManager()).GetPetByPosition((uint)i);
                if (pet != null)
                {
                    outList.Add(pet);
                }
            }
        }
        else
        {
            for (int i = 4; i < 7; ++i)
            {
                if (i != pos)
                {
                    Pet pet = (GameApp.GetReplayManager()).GetPetByPosition((uint)i);
                    if (pet != null)
                    {
                        outList.Add(pet);
                    }
                }
            }
        }
        return outList;
    }

    /// <summary>
    /// Tries every position from 1 to 6 except pos and keeps the non-null pets. With pos 3 it can
    /// return up to five pets, and a pos outside 1 to 6 excludes nothing.
    /// </summary>
    private List<Pet> GetOthersList(int pos)
    {
        List<Pet> outList = new List<Pet>();
        for (int i = 1; i < 7; ++i)
        {
            if (i != pos)
            {
                Pet pet = (GameApp.GetReplayManager()).GetPetByPosition((uint)i);
                if (pet != null)
                {
                    outList.Add(pet);
                }
            }
        }
        return outList;
    }
}

/// <summary>
/// Rescales the target pet's model. A missing "value" defaults to 1, the same as the field's
/// starting value.
/// </summary>
public class SkillTrifleModelScale : SkillTrifleBase
{
    private float changeDuration = 0f;
    private float targetScale = 1f;

    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;

        changeDuration = CommonFunc.XmlGetValue<float>(xmlElem, "t", 0f);
        targetScale = CommonFunc.XmlGetValue<float>(xmlElem, "value", 1f);
    }

    public override void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);
        // Nothing happens when no pet stands at the target position.
        Pet pet = (GameApp.GetReplayManager()).GetPetByPosition(skillEvent.TargetPos);
        if (pet != null)
        {
            pet.ScaleComp.SetScale(targetScale, changeDuration);
        }
    }

    public override void End()
    {
        base.End();
    }
}

public class SkillTrifleMoveCamera : SkillTrifleBase
{
    private int move = 0;		// 0~~close 1~~open

    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;

        move = CommonFunc.XmlGetValue<int>(xmlElem, "move", 0);
    }

    public override void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);
        // Zero turns camera movement off, and any other number, not only 1, turns it on.
        bool cameraMoveEnabled = (move == 0) ? false : true;
        (GameApp.GetReplayManager()).EnableCameraMove(cameraMoveEnabled);
        BattleWnd bwnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
        // The tips change only while the battle window is open. Disabling movement shows the tip
        // and sets its text key, and enabling movement hides it.
        if (bwnd.IsOpen())
        {
            if (!cameraMoveEnabled)
            {
                bwnd.ShowBattleTips(true);
                bwnd.SetBattleTips("60299");
            }
            else
            {
                bwnd.ShowBattleTips(false);
            }
        }
    }

    public override void End()
    {
        base.End();
    }
}


/// <summary>
/// Starts a name effect from a text ID and chooses its direction flag.
/// </summary>
public class SkillTrifleNameArise : SkillTrifleBase
{

    public int TextID = 0;		// TextCol.txt 中的编号
    public int Reverse = 0;		// 反转(己方sprite从右往左，敌方从左往右)

    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;
        TextID = CommonFunc.XmlGetValue<int>(xmlElem, "id", 0);
        Reverse = CommonFunc.XmlGetValue<int>(xmlElem, "reverse", 0);
    }

    public override void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);
        BattleWnd bwnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
        // The flag depends on both the target position and Reverse. Below 4 it equals Reverse ==
        // 1, and from 4 up it is the opposite. So position 2 with Reverse 1 gives true, and
        // position 5 with Reverse 0 also gives true.
        if (skillEvent.TargetPos < 4)
        {
            if (Reverse == 1)
            {
                bwnd.EffectComp.BeginNameEffect(TextID, true);
            }
            else
            {
                bwnd.EffectComp.BeginNameEffect(TextID, false);
            }
        }
        else
        {
            if (Reverse == 1)
            {
                bwnd.EffectComp.BeginNameEffect(TextID, false);
            }
            else
            {
                bwnd.EffectComp.BeginNameEffect(TextID, true);
            }
        }
    }

    public override void End()
    {
        base.End();
    }
}

/// <summary>
/// Shakes the camera by Offset for Seconds.
/// </summary>
public class SkillTrifleShakeCamera : SkillTrifleBase
{
    private float Seconds = 0f;
    private Vector3 Offset = Vector3.zero;
    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;
        Seconds = CommonFunc.XmlGetValue<float>(xmlElem, "t", 0f);
        Offset = CommonFunc.XmlGetVector3Value(xmlElem, "offset");
    }

    public override void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);
        // The shake runs on a "CameraRoot" object, found by name or created on first use. The main
        // camera is moved under it so the camera follows the parent as it shakes.
        GameObject objparent = GameObject.Find("CameraRoot");
        if (objparent == null)
        {
            objparent = new GameObject("CameraRoot");
        }

        Camera.main.gameObject.transform.parent = objparent.transform;
        iTween.ShakePosition(objparent, Offset, Seconds);
    }


    public override void End()
    {
        base.End();
    }
}

/// <summary>
/// Swaps the textures on a pet's renderer, or resets them.
/// </summary>
public class SkillTrifleTexture : SkillTrifleBase
{
    public List<string> texList = new List<string>();
    public string type = string.Empty;

    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;

        CommonFunc.XmlGetGroupValue(xmlElem, "value", texList);
        type = CommonFunc.XmlGetValue<string>(xmlElem, "type", string.Empty);
    }

    public override void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);
        // A first entry of "reset" restores the renderer and ignores the rest of the list. Type
        // "self" targets the skill owner, and any other type targets the pet at the target
        // position.
        if (texList[0].Equals("reset"))
        {
            if (type.Equals("self"))
            {
                skillEvent.SkillOwner.PetOwner.RendererComp.Reset();
            }
            else
            {
                Pet pet = (GameApp.GetReplayManager()).GetPetByPosition(skillEvent.TargetPos);
                if (pet != null)
                {
                    pet.RendererComp.Reset();
                }
            }
        }
        else
        {
            List<Texture2D> texResList = new List<Texture2D>();
            foreach (string tex in texList)
            {
                // Textures are looked up under the "TextureForChange/" prefix. If any name is not
                // found, the method logs it and returns before touching the renderer, so a list of
                // three where only the second is missing changes nothing.
                Texture2D texRes = GameApp.GetResourceManager().GetResource("TextureForChange/" + tex) as Texture2D;
                if (texRes == null)
                {
                    UnityEngine.Debug.LogWarning("the texture you want to change is null! " + tex);
                    return;
                }
                texResList.Add(texRes);
            }

            if (type.Equals("self"))
            {
                skillEvent.SkillOwner.PetOwner.RendererComp.ChangeTex(texResList);
            }
            else
            {
                Pet pet = (GameApp.GetReplayManager()).GetPetByPosition(skillEvent.TargetPos);
                if (pet != null)
                {
                    pet.RendererComp.ChangeTex(texResList);
                }
            }
        }
    }

    public override void End()
    {
        base.End();
    }
}

/// <summary>
/// Scales game speed for the skill.
/// </summary>
public class SkillTrifleTimeScale : SkillTrifleBase
{
    public float value = 0f;

    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;
        value = CommonFunc.XmlGetValue<float>(xmlElem, "t", 0f);
    }

    public override void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);
        // The attribute "t" multiplies the stored base time scale, which defaults to 1 when none
        // is stored: base 1.5 with value 0.5 gives 0.75. If "t" is missing, value stays 0, which
        // stops scaled game time. The multiplier alone is also kept in GlobalSetting.
        Time.timeScale = PlayerPrefs.GetFloat("BaseTimeScale", 1f) * value;
        GlobalSetting.Revise_TimeScale = value;
    }

    public override void End()
    {
        base.End();
    }
}
