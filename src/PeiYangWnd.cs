/*
 * Runs a hub window whose panel buttons lead to card-selection windows, greying the icons of
 * features that a newbie player's level has not yet unlocked. OnOpen finds the PeiYangPanelInfo
 * under the root, builds a back button group once, fills the gold and scroll labels and attaches
 * one click handler per button. The four card handlers re-check the level gate, filter CardData's
 * card dictionary, pop a message when nothing qualifies, and otherwise reset the shared sortText
 * filters, close this window and open their target window on the max layer. OpenJingJie hands over
 * to HUDWnd instead. OnOpen sets the scene culling mask, CloseThis resets it, and OnClose destroys
 * the button group.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PeiYangWnd : BaseWnd
{
    private PeiYangPanelInfo myPeiYangPanel;
    /// <summary>
    /// Back button group cloned from the UI manager's prefab; OnClose destroys it and resets the
    /// field to null, so the null check in OnOpen builds a fresh one on the next open.
    /// </summary>
    private ButtonGroup     btnSet;

    protected override void OnOpen()
    {
		Transform anchorTrans = WndRootGameobject.transform.Find("Anchor-Center");
        UIAnchor anchor = anchorTrans.GetComponent<UIAnchor>();
        // The centre anchor is given the UI camera to position itself against.
        anchor.uiCamera = GameApp.GetUIManager().GetUICamera();

		myPeiYangPanel = WndRootGameobject.GetComponentInChildren<PeiYangPanelInfo>();

        // 封装单独按钮组
        if (null == btnSet) {
            btnSet = NGUITools.AddChild(WndRootGameobject.gameObject,
                GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }
        // Slot 4 of the group becomes a gray button wired to CloseThis, so going back runs the
        // opener-aware close logic rather than a plain close.
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "28551", "FanHui",
             new UIEventListener.VoidDelegate(CloseThis), 24, 1, false);

        // Values are read once at open time; nothing in this window refreshes them while it stays
        // open.
        myPeiYangPanel.JiBiLabel.text = GameApp.GetMainRole().Gold.ToString();
        myPeiYangPanel.CanJuanLabel.text = GameApp.GetMainRole().m_scrollCount.ToString();

        // Each Open* handler sets its own listener to null after switching to another window, and
        // OnOpen attaches it again on the next open.
        UIEventListener.Get(myPeiYangPanel.QiangHuaBut).onClick += OpenQiangHua;

        UIEventListener.Get(myPeiYangPanel.TupoBut).onClick += OpenTupo;
        // Level gate: a newbie whose level is below the PlayerLevel of the system-open entry gets
        // the gray atlas on this icon, and OpenTupo repeats the same check on click. E.g. with
        // PlayerLevel 10, a level-8 newbie sees a gray icon.
        if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(3).PlayerLevel)
        {
            myPeiYangPanel.TupoBut.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.GrayAtlas; 
        }

        UIEventListener.Get(myPeiYangPanel.JiNengBut).onClick += OpenJingJie;
        if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(11).PlayerLevel)
        {
            myPeiYangPanel.JiNengBut.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.GrayAtlas; 
        }

        if (myPeiYangPanel.FengJieBut != null)
        {
            // These two buttons are optional on the panel and use assignment, which replaces any
            // listener already attached instead of adding another.
            UIEventListener.Get(myPeiYangPanel.FengJieBut).onClick = OpenFenJie;
            if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(14).PlayerLevel)
            {
                myPeiYangPanel.FengJieBut.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.GrayAtlas; 
            }
        }
        if (myPeiYangPanel.HuanYuanBut != null)
        {
            UIEventListener.Get(myPeiYangPanel.HuanYuanBut).onClick = OpenHuanYuan;
            if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(13).PlayerLevel)
            {
                myPeiYangPanel.HuanYuanBut.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.GrayAtlas; 
            }
        }

		// Paired with ResetCullingMask at the end of CloseThis.
		GameApp.GetScenesManager ().SetCullingMask ();
    }

    /// <summary>
    /// Picks how to close from the state of other windows, and only the first matching branch runs:
    /// an open AthleticsWnd is reactivated before this window closes; an open ZhandouWnd or HUDWnd
    /// whose root is inactive in the hierarchy gets CloseWndOnlyForDelay before CloseWnd; otherwise
    /// this is a plain close.
    /// </summary>
    public void CloseThis(GameObject go) {
        if (GameApp.GetUIManager().GetWnd("AthleticsWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("AthleticsWnd").SetActive(true);
            GameApp.GetUIManager().CloseWnd("PeiYangWnd");
        }
        else if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen() && !(GameApp.GetUIManager().GetWnd("ZhandouWnd").WndRootGameobject.activeInHierarchy))
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("PeiYangWnd");
            GameApp.GetUIManager().CloseWnd("PeiYangWnd");
        }
        else if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && !(GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy))
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("PeiYangWnd");
            GameApp.GetUIManager().CloseWnd("PeiYangWnd");
        }
        else
        {
            GameApp.GetUIManager().CloseWnd("PeiYangWnd");
        }
		// Runs after every branch, undoing the culling mask set in OnOpen.
		GameApp.GetScenesManager ().ResetCullingMask();
    }
    /// <summary>
    /// The collected keys are only used to detect the empty case; they are not passed to
    /// SelectRoleWnd.
    /// </summary>
    void OpenQiangHua(GameObject go)
    {
        List<ulong> qiangHuaList = new List<ulong>();
		foreach (KeyValuePair<ulong, Pet> pair in CardData.Instance().GetCardDic())
		{
            // A card qualifies when it has DB data, a nonzero key, a Skill2ID that is neither
            // empty nor "0", and a level other than its MaxLevel.
            if (pair.Value.DBData != null && pair.Key != 0 
                && pair.Value.DBData.Skill2ID != string.Empty
                && pair.Value.DBData.Skill2ID != "0"
                && pair.Value.Level != pair.Value.PropertyValue.MaxLevel)
			{ 
                qiangHuaList.Add(pair.Key);
			}
        }
        if (qiangHuaList.Count == 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28124", true,null);
            return;
        }

        // Unlike the other card handlers, this one sets CurrentOther to 0, and only after the
        // empty check has passed.
        sortText.CurrentRace = 0;
        sortText.CurrentRank = 0;
        sortText.CurrentOther = 0;

        // When SelectRoleWnd is already open nothing happens, and the listener stays attached.
        if (GameApp.GetUIManager().GetWnd("SelectRoleWnd").IsClose())
        {
            GameApp.GetUIManager().CloseWnd("PeiYangWnd");
            // Static flag on SelectRolePanel, set before OpenWnd so the new window starts with it
            // false.
            SelectRolePanel.CanSelectAll = false;
            GameApp.GetUIManager().OpenWnd("SelectRoleWnd", true, true, eUILayer.MaxLayer);
            UIEventListener.Get(myPeiYangPanel.QiangHuaBut).onClick = null;
        }
    }

	void OpenTupo (GameObject go)
	{
        // Same gate as in OnOpen: a locked click shows the message for the entry's LocalID, keeps
        // the icon gray and stops. An unlocked click restores the normal atlas, which also clears
        // a gray icon left from when the player was still below the level at open time.
        if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(3).PlayerLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(3).LocalID.ToString(), true, null);
            go.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.GrayAtlas;
            return;
        }
        else
        {
            go.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.NormalAtlas;
        }

        // The sort fields are set before the empty check, so they change even when the handler
        // then returns with a message.
        sortText.CurrentRace = 0;
        sortText.CurrentRank = 0;
		sortText.CurrentOther = 2;

		List<ulong> upGradeList = new List<ulong>();
		foreach (KeyValuePair<ulong, Pet> pair in CardData.Instance().GetCardDic())
		{
			// Any card with DB data and a nonzero key counts, so message "235" appears only when
			// the dictionary holds no such card.
			if (pair.Value.DBData != null && pair.Key != 0 )
			{ 
                upGradeList.Add(pair.Key);
			}
		}

		if (upGradeList.Count == 0)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("235", true,null);
			return;
		}
	
        if (GameApp.GetUIManager().GetWnd("SelectTuPoWnd").IsClose())
        {
            GameApp.GetUIManager().CloseWnd("PeiYangWnd");
			GameApp.GetUIManager().OpenWnd("SelectTuPoWnd", true, true, eUILayer.MaxLayer);
			UIEventListener.Get(myPeiYangPanel.TupoBut).onClick = null;
		}
	}

	void OpenJingJie (GameObject go)
	{
        if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(11).PlayerLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(11).LocalID.ToString(), true, null);
            go.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.GrayAtlas;
            return;
        }
        else
        {
            go.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.NormalAtlas;
        }

        // The HUDWnd reference is taken before this window closes and then asked to open its view
        // with the clicked button. This path closes with CloseWnd, not CloseThis, so CloseThis's
        // branches do not run.
        HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        CloseWnd();

        hudWnd.OnOpenZhuanJing(go);
	}

    void OpenFenJie(GameObject go)
    {
        if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(14).PlayerLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(14).LocalID.ToString(), true, null);
            go.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.GrayAtlas;
            return;
        }
        else
        {
            go.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.NormalAtlas;
        }

        sortText.CurrentRace = 0;
        sortText.CurrentRank = 0;
        sortText.CurrentOther = 2;

        List<ulong> fenJieList = new List<ulong>();
        foreach (KeyValuePair<ulong, Pet> pair in CardData.Instance().GetCardDic())
        {
            // Eligible cards are exactly level 1, not in group data, DB Rank at least 4, with
            // neither Skill2ID nor Skill3ID equal to "0", and a DB ID that is not one of the three
            // listed. E.g. a level-1, rank-4 card that is in a group is skipped.
            if (pair.Value.DBData != null
                && pair.Value.Level == 1
                && !pair.Value.isInGroupData()
                && pair.Value.DBData.Rank >= 4
                && !pair.Value.DBData.Skill2ID.Equals("0") && !pair.Value.DBData.Skill3ID.Equals("0")
                && pair.Value.DBData.ID != 101501 && pair.Value.DBData.ID != 101410 && pair.Value.DBData.ID != 101308)
            { 
                fenJieList.Add(pair.Key);
            }
        }
        if (fenJieList.Count == 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("237", true,null);
            return;
        }

        SelectCardWnd window = (GameApp.GetUIManager().GetWnd("SelectCardWnd") as SelectCardWnd);
        if (window != null)
        {
            // The select type is set on the shared SelectCardWnd before the open check, so it
            // changes even when that window is already open and no switch happens.
            window.SetSelectType(SelectCardPanel.SelectCardType.FenJie);
            if (window.IsClose())
            {
                GameApp.GetUIManager().CloseWnd("PeiYangWnd");
                GameApp.GetUIManager().OpenWnd("SelectCardWnd", true, true, eUILayer.MaxLayer);
                UIEventListener.Get(myPeiYangPanel.FengJieBut).onClick = null;
            }
        }
    }

    void OpenHuanYuan(GameObject go)
    {
        if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(13).PlayerLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(13).LocalID.ToString(), true, null);
            go.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.GrayAtlas;
            return;
        }
        else
        {
            go.transform.Find("IconTouXiang").GetComponent<UISprite>().atlas = btnSet.NormalAtlas;
        }

        sortText.CurrentRace = 0;
        sortText.CurrentRank = 0;
        sortText.CurrentOther = 2;

        List<ulong> huanYuanList = new List<ulong>();
        foreach (KeyValuePair<ulong, Pet> pair in CardData.Instance().GetCardDic())
        {
            // Uses the same group and ID exclusions as OpenFenJie, but requires level 10 or higher
            // and has no rank or skill condition; a level-10 card outside any group qualifies.
            if (pair.Value.DBData != null
                && pair.Value.Level >= 10
                && !pair.Value.isInGroupData()
                && pair.Value.DBData.ID != 101501  && pair.Value.DBData.ID != 101410 && pair.Value.DBData.ID != 101308)
            {
                huanYuanList.Add(pair.Key);
            }
        }
        if (huanYuanList.Count == 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("238", true, null);
            return;
        }

        SelectCardWnd window = (GameApp.GetUIManager().GetWnd("SelectCardWnd") as SelectCardWnd);
        if (window != null)
        {
            // Puts the shared SelectCardWnd in HuanYuan mode; OpenFenJie uses the same window in
            // FenJie mode.
            window.SetSelectType(SelectCardPanel.SelectCardType.HuanYuan);
            if (window.IsClose())
            {
                GameApp.GetUIManager().CloseWnd("PeiYangWnd");
                GameApp.GetUIManager().OpenWnd("SelectCardWnd", true, true, eUILayer.MaxLayer);
                UIEventListener.Get(myPeiYangPanel.HuanYuanBut).onClick = null;
            }
        }
    }
    /// <summary>
    /// Destroys the button group and clears the field so OnOpen's null check builds a new one on
    /// the next open.
    /// </summary>
    protected override void OnClose()
    {
        if (btnSet) {
            GameObject.DestroyImmediate(btnSet);
        }
        btnSet = null;
    }
}
