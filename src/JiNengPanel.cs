/*
 * Runs the skill level-up animation on a pet view that the window supplies. GoShenJi stores the
 * ZuDuiGetPet and its target, hides ReplaceButton, tweens the target forward and larger, and
 * brings MengBan in front. When the move ends, QiangHuaOperate spawns the effect, plays the pet's
 * buff and starts the JiNengTeXiao animation. CallShengjiBack is hooked to MengBan's click and
 * tweens the target back. QiangHuaResponeEnd then moves MengBan behind, shows ReplaceButton and
 * destroys the effect. The steps are chained through iTween oncomplete messages sent to this
 * object, so those method names must match the strings.
 */
using UnityEngine;

public class JiNengPanel : MonoBehaviour
{
	public UILabel JiBiLabel;

	public UILabel CanJuanLabel;

	public GameObject ReplaceButton;

	public UISprite ReplaceSpr;

	public JiNengUnit[] MyJiNengUnit = new JiNengUnit[3];

	public JiNengTeXiao MyJiNengTeXiao;

	public GameObject MengBan;

	private GameObject QiangHuaEffectPrefab;

	private GameObject QiangHuaEffectInstance;

	private GameObject MyTarget;

	private ZuDuiGetPet myZuduiGet;

	private void Start()
	{
		if (QiangHuaEffectPrefab == null)
		{
			// The prefab is loaded once in Start, and QiangHuaOperate instantiates it later, so it
			// must be loaded before the first level-up.
			QiangHuaEffectPrefab = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/QiangHuaEffect");
		}
	}

	private void OnDestroy()
	{
		myZuduiGet = null;
		MyTarget = null;
		QiangHuaEffectPrefab = null;
	}

	public void GoShenJi(ZuDuiGetPet GetPet)
	{
		myZuduiGet = GetPet;
		MyTarget = GetPet.target;
		QiangHuaExcuteRespone();
	}

	private void QiangHuaExcuteRespone()
	{
		Debuger.Log("11111111111111111111111111111111111111111111111111111111111111111111111");
		GameApp.GetAudioManager().PlayUIAudio("71", 0.8f);
		ReplaceButton.SetActive(value: false);
		iTween.MoveTo(MyTarget, iTween.Hash("position", new Vector3(370f, -20f, -330f), "time", 0.8f, "islocal", true, "oncomplete", "QiangHuaOperate", "oncompletetarget", base.gameObject));
		iTween.ScaleTo(MyTarget, iTween.Hash("scale", new Vector3(300f, 300f, 300f), "time", 0.8f, "islocal", true));
		MengBan.transform.localPosition = new Vector3(0f, 0f, -250f);
		MengBan.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 255f);
		Debuger.Log("22222222222222222222222222222222222222222222222222222222222222222222222222222222");
	}

	private void QiangHuaOperate()
	{
		QiangHuaEffectInstance = NGUITools.AddChild(base.gameObject, QiangHuaEffectPrefab);
		QiangHuaEffectInstance.transform.localPosition += new Vector3(30f, -280f, -695f);
		QiangHuaEffectInstance.transform.localScale = new Vector3(35f, 35f, 35f);
		myZuduiGet.PlayBuff("Buff");
		MyJiNengTeXiao.SetAnimationStart();
		Debuger.Log("4444444444444444444444444444444444444444444444444444444444444444444444444444444444444");
	}

	public void CallShengjiBack(GameObject go)
	{
		MyJiNengTeXiao.HideTupo();
		// Clearing MengBan's click handler keeps a second click from starting the return tween
		// again.
		UIEventListener.Get(MengBan).onClick = null;
		MengBan.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
		iTween.MoveTo(MyTarget, iTween.Hash("position", new Vector3(0f, 0f, -100f), "delay", 0.4f, "time", 0.8f, "islocal", true, "oncomplete", "QiangHuaResponeEnd", "oncompletetarget", base.gameObject));
		iTween.ScaleTo(MyTarget, iTween.Hash("scale", new Vector3(150f, 150f, 150f), "delay", 0.3f, "time", 0.8f, "islocal", true));
		// UIGetPet.Instance goes through Unity's bool conversion, so a destroyed instance is
		// skipped as well as a null one.
		if ((bool)UIGetPet.Instance)
		{
			UIGetPet.Instance.SetInfoUpdate();
		}
	}

	private void QiangHuaResponeEnd()
	{
		MengBan.transform.localPosition = new Vector3(0f, 0f, 1f);
		ReplaceButton.SetActive(value: true);
		Object.DestroyImmediate(QiangHuaEffectInstance);
		Debuger.Log("555555555555555555555555555555555555555555555555555555555555555555555555");
	}
}
