/*
 * Drives one battle-replay slot widget that shows a pet's level, attack, attack-change arrow, HP
 * bar and "current/max" HP label. InitComp fills the slot either from the pet the replay manager
 * holds at the slot's position or, when not dynamic, from static pet data looked up by DBID;
 * UpdateSlot later refreshes it from the pet's FightProperty. HP changes are animated with
 * iTween.ValueTo, which calls OnCurUpdate, OnMaxUpdate, OnBloodAddUpdate or OnBloodDecreaseUpdate
 * by name with each interpolated value. The HP label text doubles as state, because later updates
 * parse it to find where each tween starts.
 */
using System;
using UnityEngine;

public class BattleSlotComponent : MonoBehaviour
{
    /// <summary>
    /// Up and down arrow positions differ only by a 2-unit vertical offset.
    /// </summary>
    private Vector3 vecATKUpLocalPos = new Vector3(111f, 2f, 0f);
    private Vector3 vecATKDownLocalPos = new Vector3(111f, -2f, 0f);
    public UISprite BackGround;
    private uint CurHP;
    public GameObject goBGEffectGreen;
    public GameObject goBGEffectRed;
    public UISprite ATKType;
    public UISprite ATKValueSymbol;
    public UILabel ATKNumLabel;
    public UILabel LVLabel;
    public UILabel CurMaxBloodLabel;
    public UISlider BloodProgress;
    public UISprite mask;
    private uint MaxHP;
    public UISprite progressBackground;
    private uint PetPos;
    private Pet pet;
    public UISprite Icon;
    private float timeScaleBeforePause;
    /// <summary>
    /// Full-width scale of the trailing HP bar, captured in InitComp; its drawn width is always a
    /// fill fraction times this x.
    /// </summary>
    private Vector3 vec3ProgressBackgound;

    private void OnBloodAddUpdate(object value)
    {
        // Receives the interpolated fill fraction each tween step.
        this.BloodProgress.sliderValue = (float)value;
    }

    private void OnBloodDecreaseUpdate(object value)
    {
        // For example, value 0.5 with a captured x of 200 gives a trailing bar 100 wide.
        this.progressBackground.transform.localScale = new Vector3(((float)value) * this.vec3ProgressBackgound.x, this.vec3ProgressBackgound.y, this.vec3ProgressBackgound.z);
    }

    private void OnCurUpdate(object value)
    {
        // When the animated number reaches 0, the dead mask follows the pet's real
        // FightProperty.HP, not the shown value, so pet must be set.
        int shownHP = Convert.ToInt32(value);
        this.CurMaxBloodLabel.text = shownHP.ToString() + "/" + this.MaxHP.ToString();
        if (shownHP == 0)
        {
            this.SetDeadMask(this.pet.FightProperty.HP);
        }
    }

    private void OnMaxUpdate(object value)
    {
        int shownMaxHP = Convert.ToInt32(value);
        // Only the max part animates; the current part shows the stored CurHP.
        this.CurMaxBloodLabel.text = this.CurHP.ToString() + "/" + shownMaxHP.ToString();
    }

    private void OnDestroy()
    {
        if (this.pet != null)
        {
            // Releases the pet reference taken from the replay manager in InitComp.
            this.pet.Release();
            this.pet = null;
        }
    }

    private void OnPreviewWndClosedCallback()
    {
        // Unpauses the replay and restores the stored time scale, then clears the stored value.
        GameApp.GetReplayManager().EnablePauseBattle(false);
        Time.timeScale = this.timeScaleBeforePause;
        this.timeScaleBeforePause = 0f;
    }

    public void OnPunchScaleComplete()
    {
        if (this.goBGEffectGreen.activeSelf)
        {
            this.goBGEffectGreen.SetActive(false);
        }
        if (this.goBGEffectRed.activeSelf)
        {
            this.goBGEffectRed.SetActive(false);
        }
        // Hides both flash effects and returns the slot to unit scale.
        base.gameObject.transform.localScale = Vector3.one;
    }

    public void SetBackGround(bool isAttack)
    {
        if (isAttack)
        {
            // Either value of isAttack assigns the same sprite.
            this.BackGround.spriteName = "zhandoukuang01(9)";
        }
        else
        {
            this.BackGround.spriteName = "zhandoukuang01(9)";
        }
    }

    private void SetBG(int race)
    {
        this.BackGround.spriteName = "zhandoudiban";

    }

    /// <summary>
    /// With bInitValue the label is written outright from hp and MaxHP; otherwise the shown number
    /// before '/' is parsed and tweened to hp. For example, label "120/300" and hp 80 tweens 120
    /// down to 80 through OnCurUpdate.
    /// </summary>
    private void SetCurBlood(uint hp, bool bInitValue = false)
    {
        this.CurHP = hp;
        if (bInitValue)
        {
            this.CurMaxBloodLabel.text = hp + "/" + this.MaxHP;
        }
        else
        {
            string[] strArray = this.CurMaxBloodLabel.text.Split(new char[] { '/' });
            int shownHP = Convert.ToInt32(strArray[0]);
            if (shownHP < 0)
            {
                shownHP = 0;
            }
            if (shownHP != hp)
            {
                iTween.ValueTo(base.gameObject, iTween.Hash(new object[] { "from", shownHP, "to", (int)hp, "easeType", iTween.EaseType.linear, "onupdate", "OnCurUpdate" }));
            }
        }
    }

    private void SetATKNumLabel(uint atk)
    {
        this.ATKNumLabel.text = atk.ToString();
    }

    private void SetATKType(int atkType)
    {
        if (atkType == 0)
        {
            this.ATKType.spriteName = "ATK01";
        }
        else
        {
            this.ATKType.spriteName = "ATK02";
        }
        // Label width in parent units is its relative size times its scale; the attack-type icon
        // sits that width plus 10 left of the label's x, so label 50 with width 30 puts the icon
        // at 10.
        float labelWidth = this.ATKNumLabel.relativeSize.x * this.ATKNumLabel.transform.localScale.x;
        this.ATKType.transform.localPosition = new Vector3(this.ATKNumLabel.transform.localPosition.x - (labelWidth + 10f), this.ATKType.transform.localPosition.y, this.ATKType.transform.localPosition.z);
        this.ATKType.MakePixelPerfect();
    }

    private void SetATKValueSymbol(int differATKOriginal)
    {
        // A zero difference leaves the arrow as it was; InitComp hides it.
        if (differATKOriginal != 0)
        {
            this.ATKValueSymbol.enabled = true;
            if (differATKOriginal > 0)
            {
                this.ATKValueSymbol.spriteName = "up";
                this.ATKValueSymbol.transform.localPosition = this.vecATKUpLocalPos;
            }
            else
            {
                this.ATKValueSymbol.spriteName = "down";
                this.ATKValueSymbol.transform.localPosition = this.vecATKDownLocalPos;
            }
        }
    }

    public void SetBGEffectGreenActive(bool isActive)
    {
        this.goBGEffectGreen.SetActive(isActive);
    }

    public void SetBGEffectRedActive(bool isActive)
    {
        this.goBGEffectRed.SetActive(isActive);
    }

    private void SetBloodProgress(uint hp, uint maxHP)
    {
        // A max of 0 is treated as 1, and the ratio is capped at 1, so hp 30 of 120 gives 0.25.
        if (maxHP == 0)
        {
            maxHP = 1;
        }
        float to = ((float)hp) / ((float)maxHP);
        if (to > 1f)
        {
            to = 1f;
        }
        // Compares against the old CurHP, so this must run before SetCurBlood stores the new
        // value.
        if (hp < this.CurHP)
        {
            float from = this.BloodProgress.sliderValue;
            if (to == 0f)
            {
                // An empty bar is shown as 0.002 instead of 0.
                to = 0.002f;
            }
            // On loss the front bar jumps to the new fill while the trailing background shrinks
            // from the old fill, leaving a lagging strip.
            this.BloodProgress.sliderValue = to;
            iTween.ValueTo(base.gameObject, iTween.Hash(new object[] { "from", from, "to", to, "easeType", iTween.EaseType.linear, "onupdate", "OnBloodDecreaseUpdate" }));
        }
        else
        {
            // On gain or no change the front bar tweens up and the trailing background snaps to
            // the new width.
            iTween.ValueTo(base.gameObject, iTween.Hash(new object[] { "from", this.BloodProgress.sliderValue, "to", to, "easeType", iTween.EaseType.linear, "onupdate", "OnBloodAddUpdate" }));
            this.progressBackground.transform.localScale = new Vector3(to * this.vec3ProgressBackgound.x, this.vec3ProgressBackgound.y, this.vec3ProgressBackgound.z);
        }
    }

    private void SetDeadMask(uint hp)
    {
        // The mask shows only at exactly 0 HP.
        if (hp > 0)
        {
            this.mask.enabled = false;
        }
        else
        {
            this.mask.enabled = true;
        }
    }

    private void SetIcon(string strIcon)
    {
        this.Icon.spriteName = strIcon;
    }

    private void SetLevel(uint level)
    {
        if (this.pet != null)
        {
            // Also writes the level back to the live pet when one is held.
            this.pet.Level = level;
        }
        this.LVLabel.text = level.ToString();
    }

    /// <summary>
    /// Mirrors SetCurBlood for the part after '/'; the label must already contain '/', or indexing
    /// the split array throws.
    /// </summary>
    private void SetMaxBlood(uint maxHP, bool bInitValue = false)
    {
        this.MaxHP = maxHP;
        if (bInitValue)
        {
            this.CurMaxBloodLabel.text = this.CurHP + "/" + maxHP;
        }
        else
        {
            string[] strArray = this.CurMaxBloodLabel.text.Split(new char[] { '/' });
            int shownMaxHP = Convert.ToInt32(strArray[1]);
            if (shownMaxHP < 0)
            {
                shownMaxHP = 0;
            }
            if (shownMaxHP != maxHP)
            {
                iTween.ValueTo(base.gameObject, iTween.Hash(new object[] { "from", shownMaxHP, "to", (int)maxHP, "easeType", iTween.EaseType.linear, "onupdate", "OnMaxUpdate" }));
            }
        }
    }

    /// <summary>
    /// CurHP is set before SetBloodProgress, so the first bar update sees no loss and takes the
    /// gain branch.
    /// </summary>
    public void InitComp(ReplayInitPetInfo initPet, bool bDynamic = true)
    {
        this.PetPos = initPet.PosIndex;
        this.CurHP = initPet.HP;
        if (bDynamic)
        {
            if (this.pet == null)
            {
                this.pet = GameApp.GetReplayManager().GetPetByPosition(this.PetPos);
            }
            // Captured before any SetBloodProgress call, since both bar branches scale from it.
            this.vec3ProgressBackgound = new Vector3(this.progressBackground.transform.localScale.x, this.progressBackground.transform.localScale.y, this.progressBackground.transform.localScale.z);
            this.goBGEffectGreen.SetActive(false);
            this.goBGEffectRed.SetActive(false);
            this.ATKValueSymbol.enabled = false;
            this.SetLevel(initPet.Level);
            this.SetATKNumLabel(initPet.ATK);
            this.SetBloodProgress(initPet.HP, initPet.MaxHP);
            // Max goes in before current so each initial label write uses the right other half;
            // CurHP is already set above.
            this.SetMaxBlood(initPet.MaxHP, true);
            this.SetCurBlood(initPet.HP, true);
            this.SetDeadMask(initPet.HP);
            this.SetIcon(this.pet.DBData.Icon);
            this.SetBG(this.pet.DBData.Race);
            this.SetATKType(this.pet.DBData.ATK_Type);
        }
        else
        {
            this.vec3ProgressBackgound = new Vector3(this.progressBackground.transform.localScale.x, this.progressBackground.transform.localScale.y, this.progressBackground.transform.localScale.z);
            this.goBGEffectGreen.SetActive(false);
            this.goBGEffectRed.SetActive(false);
            this.ATKValueSymbol.enabled = false;
            this.SetLevel(initPet.Level);
            // Here the label is written before MaxHP is set; SetMaxBlood below rewrites it with
            // the computed max.
            this.SetCurBlood(initPet.HP, true);
            this.SetDeadMask(initPet.HP);
            DBPetData pet = DBManager.GetDBPet().GetPetData((int)initPet.DBID);
            // If no data exists for the DBID, attack, HP bar, max HP, icon, background and attack
            // type stay unset.
            if (pet != null)
            {
                this.SetATKNumLabel((uint)DBManager.GetDBPet().GetMonsterRealAtk(pet, (int)initPet.Level, -1, 100));
                this.SetBloodProgress(initPet.HP, (uint)DBManager.GetDBPet().GetMonsterRealHp(pet, (int)initPet.Level, -1, 100));
                this.SetMaxBlood((uint)DBManager.GetDBPet().GetMonsterRealHp(pet, (int)initPet.Level, -1, 100), true);

                this.SetIcon(pet.Icon);
                this.SetBG(pet.Race);
                this.SetATKType(pet.ATK_Type);

            }
        }
    }

    /// <summary>
    /// Needs the pet from a dynamic InitComp; the bar is updated before SetCurBlood because it
    /// compares against the previous CurHP.
    /// </summary>
    public void UpdateSlot(int differATK)
    {
        this.SetATKNumLabel(this.pet.FightProperty.ATK);
        this.SetATKValueSymbol(differATK);
        this.SetBloodProgress(this.pet.FightProperty.HP, this.pet.FightProperty.MaxHP);
        this.SetMaxBlood(this.pet.FightProperty.MaxHP, false);
        this.SetCurBlood(this.pet.FightProperty.HP, false);
        this.SetATKType(this.pet.DBData.ATK_Type);
    }
}
