/*
 * Runs a staged card animation. SetInfoStart stores the pet, computes its current and next ATK and
 * HP, and fills the labels, skill row and card. It then parks the object hidden above the screen.
 * SetAnimationStart shows the object and restarts its TweenPosition. GoldExpAndCardAnimStep3
 * scales the card in and starts an iTween chain in which each step names the next by a method
 * string: NoRewardAnimStep4 punches, _EndCrash counts the numbers up, and AllEndCallBack fires the
 * caller's callback. Renaming those private methods breaks the chain, because iTween finds them by
 * name.
 */
using UnityEngine;

/// <summary>
/// 卡牌突破特效
/// </summary>
public class TupoTexiao : MonoBehaviour
{
    public delegate void TexiaoCallBack();
    /// <summary>
    /// SetInfoStart assigns this event rather than adding to it, so each run replaces the earlier
    /// handler. It must be non-null by the time AllEndCallBack runs.
    /// </summary>
    public event TexiaoCallBack TexiaoCallBackEvent;   // 特效播放结束后的回调

    public UILabel NowDengjiLabel;                     // 当前突破等级
    public UILabel PreDengjiLabel;                     // 突破以后的等级
    public UILabel NowAtkLabel;                        // 当前攻击力
    public UILabel PreAtkLabel;                        // 突破以后的攻击力
    public UILabel NowHpLabel;                         // 当前生命
    public UILabel PreHpLabel;                         // 突破以后的生命
    public UILabel SkillName;                          // 技能名
    public UILabel SkillNowLevel;                      // 当前技能等级
    public UILabel SkillPreLevel;                      // 突破后的技能等级
    public UISprite SkillIconSpr;                      // 技能图标
    public GameObject SheXian;                         // 金币和经验射线动画

    public CardTemplateControl myCard;

    private Pet Apet;                            // 当前的pet
    private int Level;                           // 当前pet等级
    private int NowMaxDengji;                    // 当前卡牌突破等级
    private int PreMaxDengJi;                    // 突破以后的等级
    /// <summary>
    /// NowATk/PreAtk and NowHp/PreHp are the endpoints that _EndCrash counts between.
    /// </summary>
    private int NowATk;                          // 当前攻击力
    private int PreAtk;                          // 突破后的攻击力
    private int NowHp;                           // 当前生命
    private int PreHp;                           // 突破后的生命

    /// <summary>
    /// 突破所需信息
    /// </summary>
    public void SetInfoStart(Pet myPet, TexiaoCallBack TexiaoCallBackEvents)
    {
        TexiaoCallBackEvent = TexiaoCallBackEvents;
        Apet = myPet;
        Level = (int)myPet.Level;

        // At stage 6, which the labels show as the top, the method returns before any label, card
        // or position is set, so the object keeps whatever state it had.
        if (myPet.BreakThroughNum == 6)
        {
            return;
        }

        // 计算攻击力
        NowATk = myPet.PropertyValue.ATK;
        // The next ATK is read from ZhuanJingGetPet.Instance.IndexPet rather than from myPet: base
        // + Add_list entry for the next stage + PlusLevel * ATK_Plus. For example, 100 + 20 + 3 *
        // 5 = 135. The list needs an entry at BreakThroughNum + 1.
        PreAtk = ZhuanJingGetPet.Instance.IndexPet.DBData.ATK_Value + ZhuanJingGetPet.Instance.IndexPet.DBData.ATK_Add_list[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + 1] + (int)ZhuanJingGetPet.Instance.IndexPet.PlusLevel() * ZhuanJingGetPet.Instance.IndexPet.DBData.ATK_Plus;
        // 计算生命
        NowHp = myPet.PropertyValue.HP;
        // Same formula for HP, using the HP base, HP_Add_list and HP_Plus.
        PreHp = ZhuanJingGetPet.Instance.IndexPet.DBData.HP_Value + ZhuanJingGetPet.Instance.IndexPet.DBData.HP_Add_list[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + 1] + (int)ZhuanJingGetPet.Instance.IndexPet.PlusLevel() * ZhuanJingGetPet.Instance.IndexPet.DBData.HP_Plus;

        // For BreakThroughNum 2, these read "2/6" and "3/6".
        NowDengjiLabel.text = myPet.BreakThroughNum + "/" + 6;
        PreDengjiLabel.text = (myPet.BreakThroughNum + 1) + "/" + 6;
        NowAtkLabel.text = NowATk.ToString();
        PreAtkLabel.text = NowATk.ToString();
        NowHpLabel.text = NowHp.ToString();
        PreHpLabel.text = PreHp.ToString();

        // Compares each skill slot's offset between this stage and the next; only slots whose
        // offset changes fill the row. If several change, the last index wins, because all slots
        // write the same labels. The table needs the next stage as a key, with at least as many
        // entries.
        for (int i = 0; i < DBManager.GetDBPet().GetDicPetTupoSkillData()[myPet.BreakThroughNum].tupoSkill.Count; i++)
        {
            if (DBManager.GetDBPet().GetDicPetTupoSkillData()[myPet.BreakThroughNum].tupoSkill[i] != DBManager.GetDBPet().GetDicPetTupoSkillData()[myPet.BreakThroughNum + 1].tupoSkill[i])
            {
                if (i == 0) 
                {
                    SkillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", myPet.DBData.Skill1ID.ToString());
                    // Shown level = the skill's base level + the stage offset. With base 1 and
                    // offsets 0 → 1, the labels read "1" and "2".
                    SkillNowLevel.text = (myPet.DBData.Skill1Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[myPet.BreakThroughNum].tupoSkill[i]).ToString();
                    SkillPreLevel.text = (myPet.DBData.Skill1Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[myPet.BreakThroughNum + 1].tupoSkill[i]).ToString();
                    // The icon is looked up by the skill ID, parsed back from its string form.
                    SkillIconSpr.spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(myPet.DBData.Skill1ID.ToString())).Icon;
                }
                if (i == 1) 
                {
                    SkillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", myPet.DBData.Skill2ID.ToString());
                    SkillNowLevel.text = (myPet.DBData.Skill2Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[myPet.BreakThroughNum].tupoSkill[i]).ToString();
                    SkillPreLevel.text = (myPet.DBData.Skill2Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[myPet.BreakThroughNum + 1].tupoSkill[i]).ToString();
                    SkillIconSpr.spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(myPet.DBData.Skill2ID.ToString())).Icon;
                }
                if (i == 2) 
                {
                    SkillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", myPet.DBData.Skill3ID.ToString());
                    SkillNowLevel.text = (myPet.DBData.Skill3Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[myPet.BreakThroughNum].tupoSkill[i]).ToString();
                    SkillPreLevel.text = (myPet.DBData.Skill3Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[myPet.BreakThroughNum + 1].tupoSkill[i]).ToString();
                    SkillIconSpr.spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(myPet.DBData.Skill3ID.ToString())).Icon;
                }
            }
        }

        myCard.CardInit(false, false, 1, Apet, false);
        myCard.SetFakeTuPo(Apet.BreakThroughNum + 1);//myPet不能变成突破后的样子，所以这里要设置一下顶层的突破等级
        

        // Parked at y 750, z -800 and hidden until SetAnimationStart turns it on.
        this.gameObject.transform.localPosition = new Vector3(0, 750, -800);
        this.gameObject.SetActive(false);
    }

    //特效播放准备起,在这里避免闪一下
    public void SetAnimationStart()
    {
        myCard.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        this.gameObject.GetComponent<TweenPosition>().enabled = true;
        // Reset rewinds the tween so each run replays it from its start.
        this.gameObject.GetComponent<TweenPosition>().Reset();
    }

    /// <summary>
    /// 突破动画第三步，突突突
    /// </summary>
    public void GoldExpAndCardAnimStep3()
    {
        SheXian.SetActive(true);
        myCard.gameObject.SetActive(true);
        Vector3 m_To = new Vector3(1.0f, 1.0f, 1.0f);
        // The card starts at four times its final scale and shrinks to 1 over 0.2 s;
        // ignoretimescale keeps this running even when Time.timeScale is 0.
        myCard.transform.localScale = m_To * 4;
        iTween.ScaleTo(myCard.gameObject, iTween.Hash("scale", m_To, "time", 0.2f, "easetype", iTween.EaseType.easeInCirc, 
            "oncompletetarget", this.gameObject, "oncomplete", "NoRewardAnimStep4", "ignoretimescale", true));
    }

    void NoRewardAnimStep4()
    {
        //播声音
        GameApp.GetAudioManager().PlayUIAudio("18", 0.0f);

        // A 0.5 s inward punch of -0.8 on x and y, then _EndCrash.
        iTween.PunchScale(this.gameObject,
            iTween.Hash("x", -0.8f,
                        "y", -0.8f,
                        "time", 0.5f,
                        "delay", 0.0f,
                        "oncompletetarget", this.gameObject,
                        "oncomplete", "_EndCrash"));
    }

    private void _EndCrash()
    {
        // ATK and HP count up in parallel over the same 1.5 s. Only the ATK tween carries
        // oncomplete, so the callback fires when that count finishes.
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", NowATk,
            "to", PreAtk,
            "time", 1.5f,
            "easetype", iTween.EaseType.easeInCirc,
            "onupdatetarget", this.gameObject,
            "onupdate", "ATKNumUp",
            "oncompletetarget", this.gameObject,
            "oncomplete", "AllEndCallBack"));
        iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", NowHp,
                "to", PreHp,
                "time", 1.5f,
                "easetype", iTween.EaseType.easeInCirc,
                "onupdatetarget", this.gameObject,
                "onupdate", "HpNumUp"));
    }

    private void ATKNumUp(int Value)
    {
        // Rewritten on every tick, so the label ends on PreAtk.
        PreAtkLabel.text = Value.ToString();
    }

    private void HpNumUp(int Value)
    {
        PreHpLabel.text = Value.ToString();
    }

    private void AllEndCallBack()
    {
        TexiaoCallBackEvent();
    }

    /// <summary>
    /// 隐藏自身
    /// </summary>
    public void HideTupo()
    {
        // Hides the rays and the object; the card's active state is left as step 3 set it.
        SheXian.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
