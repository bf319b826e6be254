/*
 * Builds and drives a hub window whose buttons lead to the ranking, dream-land, daily-challenge
 * and trial screens. OnOpen tags PVPWnd.FromWnd, sets up the shared back-button group, skins the
 * panel's button sprites and wires the click handlers. Each entry handler first checks a
 * system-open level gate for newbie players and shows that row's notice when the gate fails.
 * CloseThis and OnClose undo what OnOpen set: the culling mask, the PVPWnd tag and hidden sibling
 * windows. ShowAllHongDian scans owned cards for any that can be equipped, combined or broken
 * through.
 */
using System.Collections.Generic;
using UnityEngine;

public class AthleticsWnd : BaseWnd
{
	private AthleticsPanelInfo athleticsPanel;

	private ButtonGroup btnSet;

	/// <summary>
	/// Sprite names applied by index to athleticsPanel.buttonSprt in OnOpen, so the panel must not
	/// have more than four button sprites.
	/// </summary>
	private string[] buttonStr = new string[]
	{
		"TiaoZhan",
		"TanSuo",
		"TiaoZhan",
		"jingyingshilian"
	};

	public AthleticsWnd()
	{
	}

	protected override void OnOpen()
	{
		PVPWnd pVPWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
		pVPWnd.FromWnd = "pvp";
		UnityEngine.Transform anchorCenter = this.WndRootGameobject.transform.Find("Anchor-Center");
		anchorCenter.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
		this.athleticsPanel = this.WndRootGameobject.GetComponentInChildren<AthleticsPanelInfo>();
		// The button group is created only once and reused on later opens, so its prefab instance
		// survives closing.
		if (null == this.btnSet)
		{
			this.btnSet = NGUITools.AddChild(this.WndRootGameobject.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
			this.btnSet.SetDraggable(false);
		}
		// Slot 4 becomes the back button, which routes to CloseThis.
		this.btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "28551", "FanHui", new UIEventListener.VoidDelegate(this.CloseThis), 24f, 1f, false);
		this.RefreshNotify();
		for (int i = 0; i < this.athleticsPanel.buttonSprt.Length; i++)
		{
			this.athleticsPanel.buttonSprt[i].atlas = this.btnSet.NormalAtlas;
			this.athleticsPanel.buttonSprt[i].spriteName = this.buttonStr[i];
			this.athleticsPanel.buttonSprt[i].MakePixelPerfect();
		}
		this.athleticsPanel.ShiLianSpr.atlas = this.btnSet.NormalAtlas;
		UIEventListener.Get(this.athleticsPanel.rankButton).onClick += new UIEventListener.VoidDelegate(this.OpenRank);
		UIEventListener.Get(this.athleticsPanel.dreamLandButton).onClick += new UIEventListener.VoidDelegate(this.OpenMonInfoWnd);
		UIEventListener.Get(this.athleticsPanel.robFragmentButton).onClick += new UIEventListener.VoidDelegate(this.OpenDailyChallenge);
		UIEventListener.Get(this.athleticsPanel.ShiLianButton).onClick += new UIEventListener.VoidDelegate(this.OpenNewDreamLand);
		// Paired with ResetCardRewardState's neighbour ResetCullingMask in CloseThis, which
		// restores the mask when the window closes.
		GameApp.GetScenesManager().SetCullingMask();
	}

	public override void OnEnable()
	{
		this.RefreshNotify();
	}

	public void Peiyang(UnityEngine.GameObject go)
	{
		// Opens the card window only if it is closed, then hides this window rather than closing
		// it.
		if (GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").IsClose())
		{
			GameApp.GetUIManager().OpenWnd("CardZhuanJingWnd", true, true, eUILayer.MaxLayer);
			this.SetActive(false);
		}
	}

	private void CloseThis(UnityEngine.GameObject go)
	{
		// When PushMapWnd or HUDWnd is open but its root is inactive, the delayed close path is
		// used; otherwise the window closes directly.
		if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
		{
			GameApp.GetUIManager().CloseWndOnlyForDelay("AthleticsWnd");
		}
		else if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
		{
			GameApp.GetUIManager().CloseWndOnlyForDelay("AthleticsWnd");
		}
		else
		{
			GameApp.GetUIManager().CloseWnd("AthleticsWnd");
		}
		// Any open PushMapWnd or HUDWnd is reactivated after the close, since they may have been
		// hidden while this window was shown.
		if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
		}
		if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
		}
		GameApp.GetScenesManager().ResetCullingMask();
	}

	protected override void OnClose()
	{
		PVPWnd pVPWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
		// Clears the "pvp" tag that OnOpen wrote, so PVPWnd no longer sees itself as reached from
		// here.
		pVPWnd.FromWnd = string.Empty;
		if (GameApp.GetUIManager().GetWnd("ChatWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("ChatWnd").SetActive(true);
		}
	}

	private void OpenRank(UnityEngine.GameObject go)
	{
		// Level gate: only newbie players below system-open row 6's PlayerLevel are blocked, and
		// they get that row's localized notice.
		if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(6).PlayerLevel)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(6).LocalID.ToString(), true, null);
			return;
		}
		TowerData.Instance().IsQuitFromTower = true;
		// The rank request is sent before the waiting window opens. If WaitingWnd is already open,
		// it is left as is.
		GameApp.GetNetManager().ReqPvPRank(false);
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (waitingWnd.IsClose())
		{
			waitingWnd.bSpecial = true;
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}
	}

	public void RefreshNotify()
	{
	}

	public void OpenExplore(UnityEngine.GameObject go)
	{
		if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.SYSTEM_EXPLORATION).PlayerLevel)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.SYSTEM_EXPLORATION).LocalID.ToString(), true, null);
			return;
		}
		ZhandouWnd zhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
		// Walks down from the highest map to map 1 and stops at the first map that has explore
		// data and enough stars. Example: with maxMapID 5, if map 5 has no data and map 4 needs 30
		// stars but has 24, then map 3 needing 20 stars with 21 is picked.
		int maxMapID = LevelData.Instance().GetMaxMapID();
		ExploreDBData exploreDBData = null;
		bool foundMap = false;
		while (maxMapID > 0)
		{
			exploreDBData = DBManager.GetDBExplore().GetExploreDBDataByMapID(maxMapID);
			if (exploreDBData != null && zhandouWnd.CountMapStar(maxMapID) >= exploreDBData.NeedStarNum)
			{
				foundMap = true;
				break;
			}
			maxMapID--;
		}
		// Reached when no map down to 1 qualifies, including when GetMaxMapID returns 0 or less.
		if (!foundMap)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("126", true, null);
			return;
		}
		ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		exploreScene.Explore(exploreDBData.ID, false);
		zhandouWnd.FocusID = exploreDBData.ID;
	}

	public void OpenMonInfoWnd(UnityEngine.GameObject go)
	{
		HUDWnd hUDWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
		hUDWnd.playerInfoWnd.OnMonInfoBtnClicked(go);
		// The static flag is set after the HUD click handler has run.
		UIBoxMonInfo.sOpenByAthleticsWnd = true;
	}

	public void OpenDailyChallenge(UnityEngine.GameObject go)
	{
		if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(7).PlayerLevel)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(7).LocalID.ToString(), true, null);
			return;
		}
		if (!GameApp.GetUIManager().GetWnd("DungeonWnd").IsOpen())
		{
			GameApp.GetUIManager().OpenWnd("DungeonWnd", true, true, eUILayer.MaxLayer);
			// Only the root object is hidden, so this window stays open underneath DungeonWnd.
			this.WndRootGameobject.SetActive(false);
		}
	}

	private void _RequestGetWeekRankReward()
	{
		// The tower week reward request is sent only when RoleTowerReward reports the week reward
		// as available.
		if (this._IsEnableGetWeekRankReward())
		{
			GameApp.GetNetManager().ReqGetTowerRankReward();
		}
	}

	private bool _IsEnableGetWeekRankReward()
	{
		return RoleTowerReward.Instance().IsEnableWeek();
	}

	public void OpenShiLian(UnityEngine.GameObject go)
	{
		if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.SHILIAN_LEVEL_UNLOCK).PlayerLevel)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.SHILIAN_LEVEL_UNLOCK).LocalID.ToString(), true, null);
			return;
		}
		HUDWnd hUDWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
		if (GameApp.GetUIManager().GetWnd("ShiLianPreviewWnd").IsClose())
		{
			// This window closes before the preview opens, and only when the preview is not
			// already open.
			base.CloseWnd();
			GameApp.GetUIManager().OpenWnd("ShiLianPreviewWnd", true, true, eUILayer.MaxLayer);
		}
	}

	public void OpenNewDreamLand(UnityEngine.GameObject go)
	{
		if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(20).PlayerLevel)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(20).LocalID.ToString(), true, null);
			return;
		}
		ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		exploreScene.EnterDreamLand();
	}

	public bool ShowAllHongDian()
	{
		// Returns true at the first card that meets any of three checks. It returns false only
		// when no card qualifies or the dictionary is empty.
		foreach (KeyValuePair<ulong, Pet> current in CardData.Instance().GetCardDic())
		{
			if (CardDegreeData.Instance().IsCardCanEquip((uint)current.Value.DBData.ID, current.Value.Level))
			{
				return true;
			}
			if (ShenQiData.Instance().IsCardCanHeChengTuPo(current.Value))
			{
				return true;
			}
			// The breakthrough check applies only to cards above level 10, and only once the role
			// reaches system-open row 10's level.
			if (current.Value.Level > 10u && GameApp.GetMainRole().Level >= DBManager.GetDBFileMerge().GetSystemOpen(10).PlayerLevel)
			{
				uint sameCardCount = 0u;
				// Counts other cards with the same DBData.ID, excluding this one by m_NetObjectID.
				// With three copies, each copy gets sameCardCount = 2.
				foreach (KeyValuePair<ulong, Pet> otherCard in CardData.Instance().GetCardDic())
				{
					if (otherCard.Value.DBData.ID == current.Value.DBData.ID && otherCard.Value.m_NetObjectID != current.Value.m_NetObjectID)
					{
						sameCardCount += 1u;
					}
				}
				// BreakThroughNum below 6 keeps the lookup at index BreakThroughNum + 1 within
				// 1..6. Example: at breakthrough 2, if row 3 needs 2 cards and two duplicates
				// exist, the result is true.
				if (current.Value.BreakThroughNum < 6 && (long)((ulong)sameCardCount) >= DBManager.GetDBPet().GetDicPetTuPoDBData()[current.Value.BreakThroughNum + 1].NeedCardNum)
				{
					return true;
				}
			}
		}
		return false;
	}
}
