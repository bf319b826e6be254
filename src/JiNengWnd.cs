/*
 * Runs the pet skill upgrade window for the pet whose ID is in the static MySKillRoleID. OnOpen
 * builds the button bar and click hooks, then calls Init. Init reads the pet's three skill IDs and
 * the level limits for its level band, fills the three JiNengUnit rows, maps each skill ID to its
 * row for cost lookups, and reselects the skill shown before. The upgrade button checks gold and
 * scrolls against the selected row's costs, blocks repeat sends, opens WaitingWnd and sends the
 * request. A successful reply closes WaitingWnd with SetBegainAgain as its callback, which re-runs
 * Init and plays JiNengPanel's level-up animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class JiNengWnd : BaseWnd
{
	private JiNengPanel MyJiNengPanel;

	private ButtonGroup btnSet;

	public static ulong MySKillRoleID;

	private int SetSendSkillID;

	private Pet MyPet;

	private int ShowNum;

	private GameObject ShowSingle;

	private GameObject ShowSinglePrefab;

	private List<int> SendSkillList = new List<int>();

	private bool CanSendJiNeng = true;

	private int[] willSkillLi = new int[3];

	private Dictionary<int, JiNengUnit> everyPrise = new Dictionary<int, JiNengUnit>();

	protected override void OnOpen()
	{
		Transform anchorCenter = WndRootGameobject.transform.Find("Anchor-Center");
		anchorCenter.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
		MyJiNengPanel = WndRootGameobject.GetComponentInChildren<JiNengPanel>();
		// The button bar is created once and kept; later opens only set its buttons again.
		if (null == btnSet)
		{
			btnSet = NGUITools.AddChild(WndRootGameobject.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
			btnSet.SetDraggable(false);
		}
		btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "20469", "shengji", SendJiNengShenJi, 24f, 1f, false);
		btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", CloseThis, 24f, 1f, false);
		MyJiNengPanel.ReplaceSpr.atlas = btnSet.NormalAtlas;
		MyJiNengPanel.ReplaceSpr.spriteName = "TiHuan";
		UIEventListener.Get(MyJiNengPanel.MyJiNengUnit[0].gameObject).onClick += OnClickJiNeng1;
		UIEventListener.Get(MyJiNengPanel.MyJiNengUnit[1].gameObject).onClick += OnClickJiNeng2;
		UIEventListener.Get(MyJiNengPanel.MyJiNengUnit[2].gameObject).onClick += OnClickJiNeng3;
		UIEventListener.Get(MyJiNengPanel.ReplaceButton).onClick += SelectRole;
		Init();
	}

	private void Init()
	{
		if (ShowSinglePrefab == null)
		{
			ShowSinglePrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle") as GameObject;
		}
		MyJiNengPanel.JiBiLabel.text = GameApp.GetMainRole().Gold.ToString();
		MyJiNengPanel.CanJuanLabel.text = GameApp.GetMainRole().m_scrollCount.ToString();
		// A zero ID means no pet is set, so the window closes at once instead of loading one.
		if (MySKillRoleID == 0)
		{
			CloseThis(MyJiNengPanel.gameObject);
			return;
		}
		SendSkillList.Clear();
		MyPet = CardData.Instance().GetCardByUniqueID(MySKillRoleID);
		SendSkillList.Add(int.Parse(MyPet.DBData.Skill1ID));
		SendSkillList.Add(int.Parse(MyPet.DBData.Skill2ID));
		SendSkillList.Add(int.Parse(MyPet.DBData.Skill3ID));
		// The pet level is rounded down to a multiple of 10 to choose text keys. Level 37 gives
		// 30, so keys 31 to 33 hold each skill's skillCases text and key 34 holds the three
		// comma-separated level limits.
		int textKeyBase = (int)MyPet.Level / 10;
		textKeyBase *= 10;
		string[] levelCaps = GameApp.GetLocalization().GetText("SkillOpenLocal", textKeyBase + 4).Split(',');
		everyPrise.Clear();
		Debuger.Log("********************************************************************" + MyPet.m_NetObjectID + "level" + MyPet.uFirstSkillUpCount);
		MyJiNengPanel.MyJiNengUnit[0].GetSkill(int.Parse(MyPet.DBData.Skill1ID), GameApp.GetLocalization().GetText("SkillOpenLocal", textKeyBase + 1), GameApp.GetLocalization().GetText("SkillNoteLocal", int.Parse(MyPet.DBData.Skill1ID) + MyPet.uFirstSkillUpCount), MyPet.uFirstSkillUpCount, int.Parse(levelCaps[0]));
		MyJiNengPanel.MyJiNengUnit[1].GetSkill(int.Parse(MyPet.DBData.Skill2ID), GameApp.GetLocalization().GetText("SkillOpenLocal", textKeyBase + 2), GameApp.GetLocalization().GetText("SkillNoteLocal", int.Parse(MyPet.DBData.Skill2ID) + MyPet.uSecondSkillUpCount), MyPet.uSecondSkillUpCount, int.Parse(levelCaps[1]));
		MyJiNengPanel.MyJiNengUnit[2].GetSkill(int.Parse(MyPet.DBData.Skill3ID), GameApp.GetLocalization().GetText("SkillOpenLocal", textKeyBase + 3), GameApp.GetLocalization().GetText("SkillNoteLocal", int.Parse(MyPet.DBData.Skill3ID) + MyPet.uThirdSkillUpCount), MyPet.uThirdSkillUpCount, int.Parse(levelCaps[2]));
		// Skill IDs are the dictionary keys, so if two skills share an ID, the later row is kept.
		everyPrise[int.Parse(MyPet.DBData.Skill1ID)] = MyJiNengPanel.MyJiNengUnit[0];
		everyPrise[int.Parse(MyPet.DBData.Skill2ID)] = MyJiNengPanel.MyJiNengUnit[1];
		everyPrise[int.Parse(MyPet.DBData.Skill3ID)] = MyJiNengPanel.MyJiNengUnit[2];
		// The limits are kept so the click handlers can enable or disable the upgrade button
		// without parsing the text again.
		for (int i = 0; i < 3; i++)
		{
			willSkillLi[i] = int.Parse(levelCaps[i]);
		}
		// Reselecting the row shown before keeps the same skill active after a refresh, because
		// ShowNum survives until OnClose resets it.
		if (ShowNum == 0)
		{
			OnClickJiNeng1(MyJiNengPanel.MyJiNengUnit[ShowNum].gameObject);
		}
		if (ShowNum == 1)
		{
			OnClickJiNeng2(MyJiNengPanel.MyJiNengUnit[ShowNum].gameObject);
		}
		if (ShowNum == 2)
		{
			OnClickJiNeng3(MyJiNengPanel.MyJiNengUnit[ShowNum].gameObject);
		}
		SetPet(MySKillRoleID);
	}

	private void OnClickJiNeng1(GameObject go)
	{
		// Slots whose ID is below 1000 have no skill and ignore the click.
		if (!(SendSkillList[0] < 1000))
		{
			ShowNum = 0;
			SetSendSkillID = SendSkillList[0];
			MyJiNengPanel.MyJiNengUnit[0].skillNextInfo.transform.parent.gameObject.SetActive(value: true);
			MyJiNengPanel.MyJiNengUnit[1].skillNextInfo.transform.parent.gameObject.SetActive(value: false);
			MyJiNengPanel.MyJiNengUnit[2].skillNextInfo.transform.parent.gameObject.SetActive(value: false);
			// Rows below the selected one move down to make room for its next-level panel.
			// Selecting the first row pushes rows two and three to -330 and -395.
			MyJiNengPanel.MyJiNengUnit[1].gameObject.transform.localPosition = new Vector3(0f, -330f, 0f);
			MyJiNengPanel.MyJiNengUnit[2].gameObject.transform.localPosition = new Vector3(0f, -395f, 0f);
			// Preparing the animation on selection means it already shows this skill if an upgrade
			// follows.
			MyJiNengPanel.MyJiNengTeXiao.SetInfoStart(SetSendSkillID.ToString(), MyPet.uFirstSkillUpCount, TexiaoCallBack);
			SetSendButtonActive(MyPet.uFirstSkillUpCount, willSkillLi[0]);
		}
	}

	private void OnClickJiNeng2(GameObject go)
	{
		if (!(SendSkillList[1] < 1000))
		{
			ShowNum = 1;
			SetSendSkillID = SendSkillList[1];
			MyJiNengPanel.MyJiNengUnit[0].skillNextInfo.transform.parent.gameObject.SetActive(value: false);
			MyJiNengPanel.MyJiNengUnit[1].skillNextInfo.transform.parent.gameObject.SetActive(value: true);
			MyJiNengPanel.MyJiNengUnit[2].skillNextInfo.transform.parent.gameObject.SetActive(value: false);
			MyJiNengPanel.MyJiNengUnit[1].gameObject.transform.localPosition = new Vector3(0f, -65f, 0f);
			MyJiNengPanel.MyJiNengUnit[2].gameObject.transform.localPosition = new Vector3(0f, -395f, 0f);
			MyJiNengPanel.MyJiNengTeXiao.SetInfoStart(SetSendSkillID.ToString(), MyPet.uSecondSkillUpCount, TexiaoCallBack);
			SetSendButtonActive(MyPet.uSecondSkillUpCount, willSkillLi[1]);
		}
	}

	private void OnClickJiNeng3(GameObject go)
	{
		if (!(SendSkillList[2] < 1000))
		{
			ShowNum = 2;
			SetSendSkillID = SendSkillList[2];
			MyJiNengPanel.MyJiNengUnit[0].skillNextInfo.transform.parent.gameObject.SetActive(value: false);
			MyJiNengPanel.MyJiNengUnit[1].skillNextInfo.transform.parent.gameObject.SetActive(value: false);
			MyJiNengPanel.MyJiNengUnit[2].skillNextInfo.transform.parent.gameObject.SetActive(value: true);
			MyJiNengPanel.MyJiNengUnit[1].gameObject.transform.localPosition = new Vector3(0f, -65f, 0f);
			MyJiNengPanel.MyJiNengUnit[2].gameObject.transform.localPosition = new Vector3(0f, -130f, 0f);
			MyJiNengPanel.MyJiNengTeXiao.SetInfoStart(SetSendSkillID.ToString(), MyPet.uThirdSkillUpCount, TexiaoCallBack);
			SetSendButtonActive(MyPet.uThirdSkillUpCount, willSkillLi[2]);
		}
	}

	private void SetSendButtonActive(int nowLevel, int SkillWillLevel)
	{
		// The upgrade button is enabled only while the current level is below the limit. For
		// example, level 2 with limit 3 enables it, and level 3 disables it.
		if (nowLevel < SkillWillLevel)
		{
			btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
		}
		else
		{
			btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
		}
	}

	private void CloseThis(GameObject go)
	{
		// Clearing the static ID makes the next open without a pet close itself in Init.
		MySKillRoleID = 0uL;
		GameApp.GetUIManager().CloseWnd("JiNengWnd");
	}

	public void TexiaoCallBack()
	{
		// MengBan's click is hooked only when the animation ends, so the return tween cannot start
		// while it plays.
		UIEventListener.Get(MyJiNengPanel.MengBan).onClick += MyJiNengPanel.CallShengjiBack;
	}

	private void SendJiNengShenJi(GameObject go)
	{
		// Costs come from the row mapped to the selected skill ID. Gold is checked before scrolls,
		// so only the first shortage is reported.
		if (GameApp.GetMainRole().Gold < everyPrise[SetSendSkillID].costGold)
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "60", string.Empty, "3");
		}
		else if (GameApp.GetMainRole().m_scrollCount < everyPrise[SetSendSkillID].costScoll)
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "179", string.Empty, "3");
		}
		else if (CanSendJiNeng)
		{
			// CanSendJiNeng stays false until LoadFailCallBACK or SetBegainAgain sets it back, so
			// further presses send nothing.
			CanSendJiNeng = false;
			OpenWainting();
			Debuger.Log(SetSendSkillID + "SetSendSkillIDSetSendSkillIDSetSendSkillIDSetSendSkillIDSetSendSkillIDSetSendSkillID");
			GameApp.GetNetManager().SendReqSkillLevelUp((uint)SetSendSkillID, MyPet.m_NetObjectID);
		}
	}

	public void LoadFailCallBACK()
	{
		CanSendJiNeng = true;
	}

	private void OpenWainting()
	{
		// WaitingWnd is set up only if it is not already open, with LoadFailCallBACK given as its
		// loading-fail callback.
		if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
		{
			WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			waitingWnd.bSpecial = true;
			waitingWnd.SetLoadingFailCallBack(LoadFailCallBACK);
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}
	}

	/// <summary>
	/// On a warning reply, WaitingWnd is closed with LoadFailCallBACK as its callback, which only
	/// sets CanSendJiNeng back to true.
	/// </summary>
	public void ResponeWarning()
	{
		if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
		{
			WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			waitingWnd.SetCallback(LoadFailCallBACK);
			waitingWnd.OnReceiveClose();
		}
	}

	/// <summary>
	/// On a successful reply the callback is SetBegainAgain instead, which also refreshes the rows
	/// and plays the animation.
	/// </summary>
	public void JiNengRespone()
	{
		if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
		{
			WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			waitingWnd.SetCallback(SetBegainAgain);
			waitingWnd.OnReceiveClose();
		}
	}

	private void SetBegainAgain()
	{
		CanSendJiNeng = true;
		Init();
		// Init runs first, so the rows show the new level before the animation starts. ShowSingle
		// exists by now because Init always ends with SetPet.
		MyJiNengPanel.GoShenJi(ShowSingle.GetComponent<ZuDuiGetPet>());
	}

	private void SetPet(ulong PetID)
	{
		// The pet view is created once and then reused, and Preview is subscribed only on
		// creation, so the handler is added once.
		if (ShowSingle == null)
		{
			ShowSingle = NGUITools.AddChild(MyJiNengPanel.gameObject, ShowSinglePrefab);
			ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID, 0);
			ShowSingle.transform.localPosition = new Vector3(-375f, -276f, 0f);
			ShowSingle.GetComponent<ZuDuiGetPet>().OnClickPreview += Preview;
		}
		else
		{
			ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID, 0);
		}
	}

	private void Preview(ulong ID)
	{
		// The pet ID is copied to SelectJiNengPanel.TempID before closing, and the preview window
		// is given the window names it works with.
		SelectJiNengPanel.TempID = MySKillRoleID;
		GameApp.GetUIManager().CloseWnd("JiNengWnd");
		GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
		PreviewWnd.mInstance.PreviewWndInit(ID);
		PreviewWnd.mInstance.InitWndStr("SelectJiNengWnd", "JiNengWnd", string.Empty);
	}

	public void SelectRole(GameObject go)
	{
		SelectJiNengPanel.TempID = MySKillRoleID;
		GameApp.GetUIManager().CloseWnd("JiNengWnd");
		GameApp.GetUIManager().OpenWnd("SelectJiNengWnd", true, true, eUILayer.MaxLayer);
	}

	/// <summary>
	/// Resets the selection and send state, so the next open starts at the first skill.
	/// MySKillRoleID is left as it is.
	/// </summary>
	protected override void OnClose()
	{
		MyPet = null;
		CanSendJiNeng = true;
		ShowNum = 0;
		SetSendSkillID = 0;
		SendSkillList.Clear();
	}
}
