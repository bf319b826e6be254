/*
 * A window wrapper around the box animation controller. OnOpen adds a hidden return button from
 * the shared button-group prefab, stores the first opened window as the static Instance, finds its
 * child objects by path, hooks the background click and resets the animation. Background clicks go
 * to the controller while it reports animating. Otherwise they close the window, run the callback
 * passed to Init and set DreamLandData's EventState to 0.
 */
using System;
using UnityEngine;

public class DreamlandBoxWnd : BaseWnd
{
	private ButtonGroup btnGroup;
	private System.Action onCloseAction;
	private UILabel lblTitle;
	private GameObject goBackgroundClickArea;
	private GameObject goBoxRewardTemplate;
	private UIGrid gridRewardList;
	private GameObject goTreasureBox;
	private DreamlandBoxAnimationControl animCtrl;

	private static DreamlandBoxWnd instance = null;
	public static DreamlandBoxWnd Instance
	{
		get
		{
			return instance;
		}
	}

	protected override void OnOpen()
	{
		btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
		btnGroup.SetDraggable(false);
		btnGroup.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT_DOWN, ButtonGroup.ButtonColor.eBC_GRAY,
			"8", "FanHui", OnExitButtonClicked, 24f, 1f, false);
		btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT_DOWN).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
        //BUG修改：编辑器会报错，isn't sorting the children of UIPanel by depth，功能无影响
		btnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT_DOWN).SetColliderDepthOffset(-4);

		// Only an empty instance is set here, and OnClose leaves it as it is, so Instance keeps
		// the first window that opened.
		if (instance == null)
		{
			instance = this;
		}
		AddReference();
		AddEventListener();
		AttachUICamera();
		ResetAnim();
	}

	protected override void OnClose()
	{
		NGUITools.Destroy(btnGroup.gameObject);
		btnGroup = null;
	}

	private void AddReference()
	{
		// Each lookup runs only while its field is unset, so reopening reuses earlier references.
		// The paths must match the prefab hierarchy.
		if (!lblTitle)
		{
			lblTitle = WndRootGameobject.transform.Find("Anchor-Center/Title/Label").GetComponent<UILabel>();
		}
		if (!goBackgroundClickArea)
		{
			goBackgroundClickArea = WndRootGameobject.transform.Find("Anchor-Center/Background").gameObject;
		}
		if (!goBoxRewardTemplate)
		{
			goBoxRewardTemplate = WndRootGameobject.transform.Find("Anchor-Center/Reward").gameObject;
		}
		if (!gridRewardList)
		{
			gridRewardList = WndRootGameobject.transform.Find("Anchor-Center/RewardList").GetComponent<UIGrid>();
		}
		if (!goTreasureBox)
		{
			goTreasureBox = WndRootGameobject.transform.Find("Anchor-Center/TreasureBox").gameObject;
		}
		if (!animCtrl)
		{
			// animCtrl has to be found here, because ResetAnim in OnOpen uses it without a check.
			animCtrl = WndRootGameobject.transform.Find("Anchor-Center").GetComponent<DreamlandBoxAnimationControl>();
		}
	}
	private void AddEventListener()
	{
		if (goBackgroundClickArea)
		{
			UIEventListener.Get(goBackgroundClickArea).onClick = OnClickBackground;
		}
	}

	private void AttachUICamera()
	{
	}

	public void Init(System.Action onCloseCallBack)
	{
		onCloseAction = onCloseCallBack;
	}

	public void ResetAnim()
	{
		animCtrl.ReadyAnim();
	}

	public void StartAnim()
	{
		animCtrl.StartAnim();
	}

	public void HandleOpenBoxSuccess()
	{
		// 刷新开箱子所需钻石数量
		animCtrl.RefreshOpenBoxCost();
		// The price label is re-read from the current open count before the box animation starts.
		animCtrl.OpenBox();
	}

	public void OnClickBackground(GameObject go)
	{
		if (animCtrl.IsAnimating)
		{
			animCtrl.OnBackgroundClicked(go);
		}
		else
		{
			OnExitButtonClicked(go);
		}
	}

	private void OnExitButtonClicked(GameObject go)
	{
		// The window closes before the callback runs and before EventState is reset.
		CloseWndOnlyForDelay();

		if (onCloseAction != null)
			onCloseAction();

		DreamLandData.Instance().EventState = 0;
	}
}
