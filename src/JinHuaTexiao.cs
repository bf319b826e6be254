/*
 * Plays a stat-change animation for one pet. SetInfoStart fills the labels and card and parks the
 * object inactive, SetAnimationStart activates it and restarts its TweenPosition, and
 * GoldExpAndCardAnimStep3 drops the card in from four times its size. iTween then chains by method
 * name to NoRewardAnimStep4 and _EndCrash, which runs five 1.5 s counters whose update handlers
 * rewrite the labels. When the level counter finishes, the callback given to SetInfoStart fires,
 * and HideTupo hides everything again.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class JinHuaTexiao : MonoBehaviour {
	public delegate void TexiaoCallBack();

	public UILabel NowDengjiLabel;

	public UILabel PreDengjiLabel;

	public UILabel NowAtkLabel;

	public UILabel PreAtkLabel;

	public UILabel NowHpLabel;

	public UILabel PreHpLabel;

	public UILabel Add_ATKLabelNow;

	public UILabel Add_ATKLabelPre;

	public UILabel Add_HPLabelNow;

	public UILabel Add_HPLabelPre;

	public GameObject SheXian;

	public CardTemplateControl myCard;

	private Pet Apet;

	private int Level;

	private int NowMaxDengji;

	private int PreMaxDengJi;

	private int NowATk;

	private int PreAtk;

	private int NowHp;

	private int PreHp;

	private int Add_atk_now;

	private int Add_atk_pre;

	private int Add_hp_now;

	private int Add_hp_pre;

	/// <summary>
	/// Assigned rather than added to by SetInfoStart, so each run replaces any earlier callback.
	/// </summary>
	public event JinHuaTexiao.TexiaoCallBack TexiaoCallBackEvent;

	public void SetInfoStart(Pet myPet, int level, int maxLevel, JinHuaTexiao.TexiaoCallBack TexiaoCallBackEvents)
	{
		// num / 2 is integer division, so every growth lookup below reads index 0 of the add
		// lists.
		int num = 1;
		this.TexiaoCallBackEvent = TexiaoCallBackEvents;
		this.Apet = myPet;
		this.Level = (int)myPet.Level;
		this.NowMaxDengji = level;
		this.PreMaxDengJi = maxLevel;
		this.NowATk = myPet.PropertyValue.ATK;
		// Base value plus one growth step per level above 1; e.g. ATK_Value 100, level 5 and
		// growth 10 give 100 + 4 × 10 = 140.
		this.PreAtk = myPet.DBData.ATK_Value + ((int)myPet.Level - 1) * myPet.DBData.ATK_Add_list[num / 2];
		this.NowHp = myPet.PropertyValue.HP;
		this.PreHp = myPet.DBData.HP_Value + ((int)myPet.Level - 1) * myPet.DBData.HP_Add_list[num / 2];
		this.NowDengjiLabel.text = string.Concat(this.Level, "/", this.NowMaxDengji);
		// Starts as level/level; the level counter later rewrites the second number, going from
		// the level argument to maxLevel.
		this.PreDengjiLabel.text = string.Concat(this.Level, "/", this.Level);
		Debug.LogWarning(string.Concat(new object[]
		{
			"hp",
			this.NowATk,
			"hpPre",
			this.PreAtk,
			"hp",
			this.NowHp,
			"hpPre",
			this.PreHp
		}));
		this.NowAtkLabel.text = this.PreAtk.ToString();
		this.PreAtkLabel.text = this.PreAtk.ToString();
		this.NowHpLabel.text = this.PreHp.ToString();
		this.PreHpLabel.text = this.PreHp.ToString();
		this.Add_atk_now = myPet.DBData.ATK_Add_list[num / 2];
		// The growth labels later count down from this value to zero.
		this.Add_atk_pre = 0;
		this.Add_ATKLabelNow.text = myPet.DBData.ATK_Add_list[num / 2].ToString();
		this.Add_ATKLabelPre.text = myPet.DBData.ATK_Add_list[num / 2].ToString();
		this.Add_hp_now = myPet.DBData.HP_Add_list[num / 2];
		this.Add_hp_pre = 0;
		this.Add_HPLabelNow.text = myPet.DBData.HP_Add_list[num / 2].ToString();
		this.Add_HPLabelPre.text = myPet.DBData.HP_Add_list[num / 2].ToString();
		this.myCard.CardInit(false, false, 1f, this.Apet, false);
		// Parked off-screen and inactive until SetAnimationStart.
		base.gameObject.transform.localPosition = new Vector3(0f, 750f, -800f);
		base.gameObject.SetActive(false);
	}

	public void SetAnimationStart()
	{
		this.myCard.gameObject.SetActive(false);
		base.gameObject.SetActive(true);
		// Reset rewinds the tween so every run plays it from the start.
		base.gameObject.GetComponent<TweenPosition>().enabled = true;
		base.gameObject.GetComponent<TweenPosition>().Reset();
	}

	public void GoldExpAndCardAnimStep3()
	{
		this.SheXian.SetActive(true);
		this.myCard.gameObject.SetActive(true);
		Vector3 to = new Vector3(1f, 1f, 1f);
		this.myCard.transform.localScale = to * 4f;
		// Runs at 0.2 s ignoring timescale, then iTween calls NoRewardAnimStep4 on this object by
		// name.
		iTween.ScaleTo(this.myCard.gameObject, iTween.Hash(new object[]
		{
			"scale",
			to,
			"time",
			0.2f,
			"easetype",
			iTween.EaseType.easeInCirc,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"NoRewardAnimStep4",
			"ignoretimescale",
			true
		}));
	}

	/// <summary>
	/// Reached only through iTween's name lookup, so renaming it breaks the chain; punches the
	/// scale by −0.8 for 0.5 s, then calls _EndCrash.
	/// </summary>
	private void NoRewardAnimStep4()
	{
		GameApp.GetAudioManager().PlayUIAudio("18", 0f);
		iTween.PunchScale(base.gameObject, iTween.Hash(new object[]
		{
			"x",
			-0.8f,
			"y",
			-0.8f,
			"time",
			0.5f,
			"delay",
			0f,
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"_EndCrash"
		}));
	}

	private void _EndCrash()
	{
		// All five counters share the duration and easing, but only this one has a completion
		// handler, so the callback fires when it ends.
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this.NowMaxDengji,
			"to",
			this.PreMaxDengJi,
			"time",
			1.5f,
			"easetype",
			iTween.EaseType.easeInCirc,
			"onupdatetarget",
			base.gameObject,
			"onupdate",
			"LevelNumUp",
			"oncompletetarget",
			base.gameObject,
			"oncomplete",
			"AllEndCallBack"
		}));
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this.PreAtk,
			"to",
			this.NowATk,
			"time",
			1.5f,
			"easetype",
			iTween.EaseType.easeInCirc,
			"onupdatetarget",
			base.gameObject,
			"onupdate",
			"ATKNumUp"
		}));
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this.PreHp,
			"to",
			this.NowHp,
			"time",
			1.5f,
			"easetype",
			iTween.EaseType.easeInCirc,
			"onupdatetarget",
			base.gameObject,
			"onupdate",
			"HpNumUp"
		}));
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this.Add_atk_now,
			"to",
			this.Add_atk_pre,
			"time",
			1.5f,
			"easetype",
			iTween.EaseType.easeInCirc,
			"onupdatetarget",
			base.gameObject,
			"onupdate",
			"Atk_addUp"
		}));
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this.Add_hp_now,
			"to",
			this.Add_hp_pre,
			"time",
			1.5f,
			"easetype",
			iTween.EaseType.easeInCirc,
			"onupdatetarget",
			base.gameObject,
			"onupdate",
			"Hp_addUp"
		}));
	}

	/// <summary>
	/// iTween onupdate handler, called by name with the current tweened value.
	/// </summary>
	private void LevelNumUp(int Value)
	{
		this.PreDengjiLabel.text = this.Level + "/" + Value;
	}

	private void ATKNumUp(int Value)
	{
		this.PreAtkLabel.text = Value.ToString();
	}

	private void HpNumUp(int Value)
	{
		this.PreHpLabel.text = Value.ToString();
	}

	private void Atk_addUp(int Value)
	{
		this.Add_ATKLabelPre.text = Value.ToString();
	}

	private void Hp_addUp(int Value)
	{
		this.Add_HPLabelPre.text = Value.ToString();
	}

	/// <summary>
	/// End of the chain; invokes whatever callback SetInfoStart stored.
	/// </summary>
	private void AllEndCallBack()
	{
		this.TexiaoCallBackEvent();
	}

	/// <summary>
	/// The stored callback and values remain until the next SetInfoStart.
	/// </summary>
	public void HideTupo()
	{
		this.SheXian.SetActive(false);
		base.gameObject.SetActive(false);
	}
}
