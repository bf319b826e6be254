/*
 * Drives the treasure-box sequence shown in the dreamland box window. The box drops in, opens,
 * pops out its rewards, then slides away, and the sequence restarts. ReadyAnim resets the scene.
 * StartAnim begins an iTween chain whose completion callbacks are called by method name, stepping
 * through AnimStep_OpenBox1, the open animation, a timed coroutine and the reward pop-out that
 * ends in AnimStep_AfterOpen3. The first round is free and opens by itself; once its rewards are
 * shown, a background click clears isFreeBox. After that each round waits for the open button,
 * which sends a server request; the window's HandleOpenBoxSuccess then calls OpenBox. StartAnim
 * sets isAnimating and a leave click clears it, and the window uses that flag to route background
 * clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DreamlandBoxAnimationControl : MonoBehaviour
{
	private bool isBoxCanClick;
	public UILabel lblTitle;
	// 宝箱内奖励列表
	public GameObject goBoxRewardTemplate;
	public UIGrid gridRewardList;
	// 宝箱动画相关
	public GameObject goTreasureBox;
	public Animation animBox;
	public UILabel lblOpenBoxPrice;
	// 提示
	public UILabel lblTips;
	// 按键区
	public GameObject goButtonArea;
	public GameObject goBoxClickArea;
	public GameObject goBtnLeave;
	public GameObject goBtnOpen;
	public Animation[] boxAnimEffects;
	public ParticleSystem[] boxEffects;

	// 动画属性
	private bool isAnimating;				// 处理界面动画播放中的不可点击状态
	private bool isRewardDispalyed;			// true时；若是第一次开启则清理掉现有的奖励列表，弹出下一轮随机奖励；若不是则直接关闭界面
	/// <summary>
	/// Local positions: the box starts above the view, bounces down to the center, and leaves 2000
	/// units to the right at the same height.
	/// </summary>
	private Vector3 boxHidePos = new Vector3(42f, 900f, -3f);
	private Vector3 boxCenterPos = new Vector3(42f, -190f, -3f);
	private Vector3 boxLeavePos = new Vector3(2042f, -190f, -3f);
	private float openBoxEffectTime = 0.5f;
	/// <summary>
	/// Horizontal gap between reward items; AnimStep_AfterOpen2 also uses it to center the row.
	/// </summary>
	private float rewardSpaceX = 140f;
	private List<BlueRewardItemControl> rewardCtrls = new List<BlueRewardItemControl>();
    private bool isFreeBox = true;

	public bool IsAnimating
	{
		get
		{
			return isAnimating;
		}
	}

	private void Start()
	{
		if (goBoxRewardTemplate)
		{
			goBoxRewardTemplate.SetActive(false);
		}
		if (goBoxClickArea)
		{
			UIEventListener.Get(goBoxClickArea).onClick = OnBoxClicked;
		}
		if (goBtnLeave)
		{
			UIEventListener.Get(goBtnLeave).onClick = OnBtnLeaveClicked;
		}
		if (goBtnOpen)
		{
			UIEventListener.Get(goBtnOpen).onClick = OnBtnOpenClicked;
		}
		RefreshOpenBoxCost();
	}

	public void RefreshOpenBoxCost()
	{
		if (lblOpenBoxPrice)
		{
			// The price comes from the database by the number of boxes already opened, as held in
			// DreamlandInfo.
			lblOpenBoxPrice.text = DBManager.GetDbDreamLand().GetOpenBoxPrice((int)DreamLandData.Instance().DreamlandInfo.m_openBoxCount).ToString();
		}
	}

	// 播放动画前重置动画外的部分
	public void ReadyAnim()
	{
		goTreasureBox.transform.localPosition = boxHidePos;
		NGUITools.SetActive(goTreasureBox, false);
		lblTips.enabled = false;
		goButtonArea.SetActive(false);
		isRewardDispalyed = false;
		ClearRewardList();
	}

	// 播放动画的根函数
	public void StartAnim()
	{
		isAnimating = true;
		NGUITools.SetActive(goTreasureBox, true);
		for (int i = 0; i < boxAnimEffects.Length; i++)
		{
			boxAnimEffects[i].gameObject.SetActive(false);
		}
		NGUITools.SetActive(goTreasureBox, true);
		// iTween resolves the "oncomplete" name on this gameObject, so renaming AnimStep_OpenBox1
		// silently breaks the chain. ignoretimescale keeps the drop moving even when time is
		// scaled.
		iTween.MoveTo(goTreasureBox, iTween.Hash("position", boxCenterPos, "time", 0.5f, "delay", 0f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce, "oncompletetarget", gameObject, "oncomplete", "AnimStep_OpenBox1", "ignoretimescale", true));
	}

	private void FinishAnim()
	{
		isAnimating = false;
	}

	// 清空奖励物品列表
	private void ClearRewardList()
	{
		for (int i = 0; i < rewardCtrls.Count; i++)
		{
			if (rewardCtrls[i])
			{
				NGUITools.Destroy(rewardCtrls[i].gameObject);
				rewardCtrls[i] = null;
			}
		}
		rewardCtrls.Clear();
	}

	// 箱子第一步动画函数，逐渐出现
	private void AnimStep_OpenBox1()
	{
		animBox.Play("BoxIdle");
		isBoxCanClick = true;
        // The free round opens itself after 0.3 s; a paid round shows the button area and waits
        // for input.
        if (isFreeBox)
        {
            StartCoroutine(AutoOpenBox());
        }
        else {
            lblTips.enabled = false;
            goButtonArea.SetActive(true);
        }
	}
    private IEnumerator AutoOpenBox() {
        yield return new WaitForSeconds(0.3f);
        this.OnBoxClicked(null);
    }

	// 箱子点击后调用，播放开启动画
	private void OnBoxClicked(GameObject go)
	{
		// Clicking the box opens it only during the free round; paid rounds open through OpenBox.
		if (isBoxCanClick && isFreeBox)
		{
			OpenBoxAnim();
		}
	}

	// 开启宝箱动画
	private void OpenBoxAnim()
	{
		// Clearing the flag first stops a repeated click from restarting the open animation.
		isBoxCanClick = false;
		animBox.Play("BoxOpen");
		for (int i = 0; i < boxEffects.Length; i++)
		{
			boxEffects[i].Play();
		}
		for (int i = 0; i < boxAnimEffects.Length; i++)
		{
			boxAnimEffects[i].gameObject.SetActive(true);
			boxAnimEffects[i].wrapMode = WrapMode.Once;
			boxAnimEffects[i].Play();
		}
		// 播放开箱音效
		StartCoroutine(AnimStep_AfterOpen1());
		GameApp.GetAudioManager().PlayUIAudio("28", 0f);
	}

	private IEnumerator AnimStep_AfterOpen1()
	{
		// 等动画播放结束
		yield return new WaitForSeconds(openBoxEffectTime);
		// 箱子光效停止
		for (int i = 0; i < boxEffects.Length; i++)
		{
			boxEffects[i].Stop();
		}
		// 光效范围关闭
		for (int i = 0; i < boxAnimEffects.Length; i++)
		{
			boxAnimEffects[i].Stop();
		}
		AnimStep_AfterOpen2();
	}

	private void AnimStep_AfterOpen2()
	{
		List<DBRewardRuleItemData> rewardList = DreamLandData.Instance().BoxRewardList;

		// 校准位置 : gridRewardList
		Vector3 gridPos = gridRewardList.transform.localPosition;
		// Centers the row on x = 0 under the grid. With 3 rewards and a spacing of 140, the start
		// is -140, so the items land at -140, 0 and 140. With an empty list nothing is spawned and
		// AnimStep_AfterOpen3 is never reached.
		gridPos.x = - (rewardSpaceX * (rewardList.Count-1) / 2);

		Vector3 startScale = goBoxRewardTemplate.transform.localScale;
		Vector3 endScale = goBoxRewardTemplate.transform.localScale;
		// Items grow from zero in x and y while keeping the template's z scale.
		startScale.x = 0f; startScale.y = 0f;
		// 奖励物品依次弹出
		Vector3 startPos = Vector3.zero;
		Vector3 endPos = startPos;
		startPos.y = -220f;
		for (int i = 0; i < rewardList.Count; i++)
		{
			BlueRewardItemControl rwCtrl = NGUITools.AddChild(gridRewardList.gameObject, goBoxRewardTemplate).GetComponent<BlueRewardItemControl>();
			rwCtrl.transform.localScale = startScale;
			rwCtrl.transform.localPosition = startPos;
			rwCtrl.gameObject.SetActive(true);
			rwCtrl.Init();
			rwCtrl.SetData(rewardList[i]);
			rewardCtrls.Add(rwCtrl);
			// Each item starts 0.1 s after the one before it and rises from y -220 to 0 while
			// scaling up.
			iTween.ScaleTo(rwCtrl.gameObject, iTween.Hash("easetype", iTween.EaseType.easeOutBack, "time", 0.5f, "delay", 0.1f * i, "scale", endScale));
			endPos.x = gridPos.x + i * rewardSpaceX;
			iTween.MoveTo(rwCtrl.gameObject, iTween.Hash("position", endPos, "islocal", true, "time", 0.5f, "delay", 0.1f * i,
				"easetype", iTween.EaseType.easeOutCubic, "oncompletetarget", gameObject, "oncomplete", i == rewardList.Count - 1 ? "AnimStep_AfterOpen3" : string.Empty));
		}
	}

	// 箱子开启后续动画
	private void AnimStep_AfterOpen3()
	{
		Debuger.Log("All rewards displayed!!");
		// Marks the round as finished, which lets OnBackgroundClicked send the box away.
		isRewardDispalyed = true;
		lblTips.enabled = true;
		goButtonArea.SetActive(false);
	}

	// 箱子过场动画函数，箱子拖行离开屏幕
	private void AnimStep_FadeBox1()
	{
		iTween.MoveTo(goTreasureBox, iTween.Hash("position", boxLeavePos, "time", 0.5f, "delay", 0f, "islocal", true,
			"easetype", iTween.EaseType.easeInBack, "oncompletetarget", gameObject, "oncomplete", "AnimStep_FadeBox2", "ignoretimescale", true));
	}

	// 箱子动画后段
	private void AnimStep_FadeBox2()
	{
		// The restart replays the whole chain. If isFreeBox has been cleared, the new round waits
		// for the open button instead of opening itself.
		ReadyAnim();
		StartAnim();
	}

	// 强制直接开启宝箱（用于玩家点击开启按钮）
	public void OpenBox()
	{
		// Skips the isBoxCanClick and isFreeBox checks, so the box opens whenever this is called.
		lblTips.enabled = false;
		goButtonArea.SetActive(false);
		OpenBoxAnim();
	}

	// 功能：若直接开启时可关闭界面；若是自动开启，第一次开启后点界面显示下一次获得对应物品，第二次开启时关闭界面
	public void OnBackgroundClicked(GameObject go)
	{
		// In both branches the box leaves only after the rewards are shown. The free branch also
		// switches every later round to paid.
		if (isFreeBox)
		{
			if (isRewardDispalyed)
			{
				isFreeBox = false;
				AnimStep_FadeBox1();
			}
		}
		else {
			if (isRewardDispalyed)
			{
				AnimStep_FadeBox1();
			}
		}
	}

	// 响应BtnBack的click
	private void OnBtnLeaveClicked(GameObject go)
	{
		Debuger.Log("OnBtnLeaveClicked");
		if (DreamlandBoxWnd.Instance != null && DreamlandBoxWnd.Instance.IsOpen())
		{
			// 解决关闭宝箱遮罩界面后，动画相关变量未复位的问题
			isAnimating = false;
			DreamlandBoxWnd.Instance.OnClickBackground(go);
		}
	}

	// 响应BtnOpen的click
	private void OnBtnOpenClicked(GameObject go)
	{
		Debuger.Log("OnBtnOpenClicked");

		// Shows a waiting state while the open request goes to the server.
		CommonFunc.SimplyWaiting(true);
		GameApp.GetNetManager().SendReqDreamlandOpenBox_GS(1u);
	}
}
