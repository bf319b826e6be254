/*
 * Plays the card animation that shows a skill moving from one level to the next. SetInfoStart
 * fills the labels and icon, moves the object to its start position and hides it.
 * SetAnimationStart shows it and restarts its TweenPosition. GoldExpAndCardAnimStep3 then chains
 * iTween steps by their oncomplete names through NoRewardAnimStep4 and _EndCrash, which raises the
 * callback given to SetInfoStart.
 */
using UnityEngine;

public class JiNengTeXiao : MonoBehaviour
{
	public delegate void TexiaoCallBack();

	public UnityEngine.GameObject myCard;

	public UISprite SkillIcon;

	public UILabel Skill1Label;

	public UILabel Skill2Label;

	public UILabel Skillinfo;

	public GameObject SheXian;

	public event TexiaoCallBack TexiaoCallBackEvent;

	public void SetInfoStart(string myPetSkill, int NowLevel, TexiaoCallBack TexiaoCallBackEvents)
	{
		// Assigning the event replaces any earlier subscriber, so only the callback from the
		// latest SetInfoStart runs when the animation ends.
		TexiaoCallBackEvent = TexiaoCallBackEvents;
		string skillName = GameApp.GetLocalization().GetText("SkillNameLocal", myPetSkill);
		// The last two digits of the skill ID plus the current level give the shown level. For
		// example, ID 1203 at level 1 shows 3 on the first label and 4 on the second.
		int shownLevel = int.Parse(myPetSkill.Substring(myPetSkill.Length - 2, 2)) + NowLevel;
		Skill1Label.text = skillName + (shownLevel - 1).ToString();
		Skill2Label.text = skillName + shownLevel.ToString();
		Skillinfo.text = GameApp.GetLocalization().GetText("SkillNoteLocal", int.Parse(myPetSkill) + NowLevel);
		SkillIcon.atlas = DBManager.GetDBPetSkill().SkillAtlas.GetComponent<UIAtlas>();
		SkillIcon.spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(myPetSkill)).Icon;
		base.gameObject.transform.localPosition = new Vector3(0f, 850f, -800f);
		base.gameObject.SetActive(value: false);
	}

	public void SetAnimationStart()
	{
		myCard.gameObject.SetActive(value: false);
		base.gameObject.SetActive(value: true);
		base.gameObject.GetComponent<TweenPosition>().enabled = true;
		base.gameObject.GetComponent<TweenPosition>().Reset();
	}

	public void GoldExpAndCardAnimStep3()
	{
		SheXian.SetActive(value: true);
		myCard.gameObject.SetActive(value: true);
		Vector3 normalScale = new Vector3(1f, 1f, 1f);
		myCard.transform.localScale = normalScale * 4f;
		iTween.ScaleTo(myCard.gameObject, iTween.Hash("scale", normalScale, "time", 0.2f, "easetype", iTween.EaseType.easeInCirc, "oncompletetarget", base.gameObject, "oncomplete", "NoRewardAnimStep4", "ignoretimescale", true));
	}

	private void NoRewardAnimStep4()
	{
		GameApp.GetAudioManager().PlayUIAudio("18", 0f);
		iTween.PunchScale(base.gameObject, iTween.Hash("x", -0.8f, "y", -0.8f, "time", 0.5f, "delay", 0f, "oncompletetarget", base.gameObject, "oncomplete", "_EndCrash"));
	}

	private void _EndCrash()
	{
		AllEndCallBack();
	}

	private void AllEndCallBack()
	{
		this.TexiaoCallBackEvent();
	}

	public void HideTupo()
	{
		SheXian.SetActive(value: false);
		base.gameObject.SetActive(value: false);
	}
}
