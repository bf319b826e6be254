/*
 * Runs a chip-to-card exchange screen split into four race tabs. Init finds the widgets, wires the
 * tabs, builds the race 1 list and marks the component ready. Picking a tab rebuilds the list from
 * the chip table for that race, with a ChipItemTemplate for each row. The selected row is kept in
 * m_SelectItem, and each selection change tells ItemSelected whether that row can be exchanged.
 * PopupConfirm asks the player, RequestExchange sends the exchange, OnExchangeCallBack refreshes
 * the rows and tab markers, and ImitateCard plays a card animation that ends by opening the
 * preview window.
 */
using UnityEngine;
using System.Collections.Generic;


public class ChipExchangeComponent : MonoBehaviour
{
    public delegate void BoolDelegate( bool isActive );
    /// <summary>
    /// Receives whether the selected row can currently be exchanged, after every selection change
    /// and every successful exchange.
    /// </summary>
    public BoolDelegate ItemSelected;

    public delegate void VoidDelegate();
    /// <summary>
    /// Invoked when the player presses OK in the PopupConfirm box.
    /// </summary>
    public VoidDelegate OnConfirm;

	public GameObject EffectPre;
	GameObject cardPrefab;
	GameObject ChangeCardPre;

    /// <summary>
    /// Notify markers for the four tabs; index i belongs to the race i + 1 tab, as in
    /// UpdateExchangeNotify.
    /// </summary>
    UISprite[] NotifySprite = new UISprite[4];
    private bool _isInited = false;
    private ChipItemTemplate m_SelectItem = null;
    private UIGrid m_listGrid = null;
    private GameObject m_goItemTemplate = null;
    private UIPanel m_ListPanel = null;
    /// <summary>
    /// Rows spawned for the current race, kept in the same name order as the grid, so index 0 is
    /// the first row shown.
    /// </summary>
    private List<GameObject> m_GoItemTemplateList = new List<GameObject>();

    private GameObject m_goRenTab;
    private GameObject m_goXianTab;
    private GameObject m_goFoTab;
    private GameObject m_goYaoTab;

    /// <summary>
    /// Must run before the other methods, because m_ListPanel and the row template are looked up
    /// here and every list rebuild uses them.
    /// </summary>
    public void Init()
    {
        m_listGrid = transform.Find("Anchor-Center/rewardPanelWnd/MainView/MainGrid").GetComponent<UIGrid>();


        m_goItemTemplate = transform.Find("Anchor-Center/ItemTemplate").gameObject;
        m_goItemTemplate.SetActive(false);


        cardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        EffectPre = transform.Find("Shexian").gameObject;
        

        m_goRenTab = transform.Find("Anchor-Center/FrameLeft/Anchor/Button1").gameObject;
        NotifySprite[0] = m_goRenTab.transform.Find("Notify").GetComponent<UISprite>();
        if (m_goRenTab != null)
        {
            UIEventListener.Get(m_goRenTab).onSelect = OnTabSelected;
        }

        m_goXianTab = transform.Find("Anchor-Center/FrameLeft/Anchor/Button2").gameObject;
        NotifySprite[1] = m_goXianTab.transform.Find("Notify").GetComponent<UISprite>();
        if (m_goXianTab != null)
        {
            UIEventListener.Get(m_goXianTab).onSelect = OnTabSelected;
        }

        m_goFoTab = transform.Find("Anchor-Center/FrameLeft/Anchor/Button3").gameObject;
        NotifySprite[2] = m_goFoTab.transform.Find("Notify").GetComponent<UISprite>();
        if (m_goFoTab != null)
        {
            UIEventListener.Get(m_goFoTab).onSelect = OnTabSelected;
        }

        m_goYaoTab = transform.Find("Anchor-Center/FrameLeft/Anchor/Button4").gameObject;
        NotifySprite[3] = m_goYaoTab.transform.Find("Notify").GetComponent<UISprite>();
        if (m_goYaoTab != null)
        {
            UIEventListener.Get(m_goYaoTab).onSelect = OnTabSelected;
        }

        if (null == m_ListPanel)
        {
            m_ListPanel = transform.Find("Anchor-Center/rewardPanelWnd/MainView").GetComponent<UIPanel>();
        }

        InitItemList(1);

        _isInited = true;
        

        UpdateExchangeNotify();
	}

	void OnDestroy()
	{
        ClearItemList();
		cardPrefab=null;
        m_goItemTemplate = null;
	}


    public void SetActive(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }


    /// <summary>
    /// NGUI sends onSelect both when a tab gains selection and when it loses it; only the gain
    /// rebuilds the list. Any object other than the first three tabs maps to race 4.
    /// </summary>
    void OnTabSelected(GameObject go, bool active)
    {
        if (active)
        {
            if (go == m_goRenTab)
            {
                InitItemList(1);
            }
            else if (go == m_goXianTab)
            {
                InitItemList(2);
            }
            else if (go == m_goFoTab)
            {
                InitItemList(3);
            }
            else
            {
                InitItemList(4);
            }
        }
    }

    void InitItemList(uint iRace)
    {
        ResetListPanelPosition();

        // DestroyImmediate in ClearItemList removes the old rows at once, so Reposition below lays
        // out only the new ones.
        ClearItemList();

        List<DBCardChipData> rDatas = DBManager.GetDBCardChip().GetChipDataByRace(iRace);

        for (int i = 0; i < rDatas.Count; i++)
        {
            _AddItem(rDatas[i]);
        }

        // _AddItem names each row 99999 minus the chips owned, so more chips give a smaller name.
        // Counts of 12 and 5 give 99987 and 99994, and the 12-chip row sorts first. Up to 89999
        // chips every name has five digits, so string order matches numeric order.
        m_GoItemTemplateList.Sort(
            delegate(GameObject a, GameObject b)
            {
                return (a.name.CompareTo(b.name));
            }
        );

        // With sorted set, the grid orders its children by name too, matching the list order.
        m_listGrid.sorted = true;
        m_listGrid.Reposition();

        // Needs at least one chip entry for the race; the first row, normally the one with the
        // most chips, becomes the selection.
        m_SelectItem = m_GoItemTemplateList[0].GetComponent<ChipItemTemplate>();
        m_SelectItem.SetSelected(true);
        if (ItemSelected != null)
        {
            ItemSelected(m_SelectItem.IsEnable());
        }
    }


    private void _AddItem(DBCardChipData data)
    {
        GameObject go = NGUITools.AddChild(m_listGrid.gameObject, m_goItemTemplate);
        go.SetActive(true);

        ChipItemTemplate comp = go.GetComponent<ChipItemTemplate>();
        comp.Init();
        comp.SetData(data);
        go.name = (99999u - ChipCardData.Instance().GetChipCardNum(data.ID)).ToString();

        // Clicks on the row and clicks on the row's card head both land in OnItemSelected.
        UIEventListener.Get(go).onClick = OnItemSelected;
        comp.OnSelectedChanged = OnItemSelected;

        m_GoItemTemplateList.Add(go);
    }

    void OnItemSelected( GameObject go )
    {
        // Moves the highlight from the previous row to the clicked one; InitItemList sets
        // m_SelectItem once the rows exist.
        m_SelectItem.SetSelected(false);

        m_SelectItem = go.GetComponent<ChipItemTemplate>();
        m_SelectItem.SetSelected(true);
        if (ItemSelected != null)
        {
            ItemSelected(m_SelectItem.IsEnable());
        }
    }

    public void RequestExchange()
    {
        if( m_SelectItem == null )
        {
            return;
        }

        uint cardId = m_SelectItem.GetData().CardID;
        uint itemId = m_SelectItem.GetData().ID;
        
        // Sends the request when either the chip table check in _isEnable or the row's own
        // IsEnable passes; otherwise it only logs.
        if ( _isEnable( itemId ) || m_SelectItem.IsEnable() )
        {
            GameApp.GetNetManager().RequestChipExchange(cardId, m_SelectItem.GetData().Rank);
        }
        else
        {
            Debuger.Log("disable RequestExchange");
        }

    }

    public void PopupConfirm()
    {
        if( m_SelectItem == null )
        {
            return;
        }

        string content = _GetConfirmText(m_SelectItem.GetData());
        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(_OnConfirm, null, content, string.Empty, "1", "2");
    }

    void _OnConfirm()
    {
        if (OnConfirm != null )
        {
            OnConfirm();
        }
    }

    string _GetConfirmText(DBCardChipData data)
    {
        if( data == null )
        {
            return string.Empty;
        }

        // With enough chips, the text takes the card name and the required count. Otherwise it
        // also shows the chips owned, the race name and the shortfall. Example: 30 required, 18
        // owned and race 2 give a shortfall of 12 and race name key 50281.
        uint chipNum = ChipCardData.Instance().GetChipCardNum(data.ID);
        uint comNum = 0;

        string cardName = DBManager.GetDBPet().GetPetData((int)data.CardID).Name;
        string confirmText = string.Empty;

        if (chipNum >= data.RequiredNum)
        {
            confirmText = GameApp.GetLocalization().GetText("UILocal", "50080");
            confirmText = string.Format(confirmText, cardName, data.RequiredNum);
        }
        else
        {
            comNum = data.RequiredNum - chipNum;

            confirmText = GameApp.GetLocalization().GetText("UILocal", "50079");
            string raceName = GameApp.GetLocalization().GetText("UILocal", (50279 + data.Race).ToString());

            confirmText = string.Format(confirmText, cardName, chipNum, raceName, comNum);
        }
        return confirmText;
    }

    /// <summary>
    /// True when the player's chip record holds at least RequiredNum chips. chipNum starts at -1,
    /// and the uint/int compare widens both sides to long. A missing table entry (0 &lt;= -1) or a
    /// missing chip record therefore gives false, while 10 required with 12 held gives true.
    /// </summary>
    bool _isEnable(uint chipid)
    {
        uint chipSize = 0;
        int chipNum = -1;

        DBCardChipData data = new DBCardChipData();
        if (DBManager.GetDBCardChip().TryGetDBCardChipData(chipid, ref data))
        {
            chipSize = data.RequiredNum;

            RoleChipData cardChipData = new RoleChipData();
            bool ret = ChipCardData.Instance().TryGetChipCard(chipid, ref cardChipData);

            if (ret)
            {
                chipNum = cardChipData.usShortNum;
            }
        }

        if (chipSize <= chipNum)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A failed exchange changes nothing. On success every row rereads its chip counts, the
    /// selection is redrawn and reported, and the tab markers are recomputed.
    /// </summary>
    public void OnExchangeCallBack(bool status)
    {
        if( !status )
        {
            return;
        }

        bool isEnable = false;

        for (int i = 0; i < m_GoItemTemplateList.Count; i++)
        {
            ChipItemTemplate comp = m_GoItemTemplateList[i].GetComponent<ChipItemTemplate>();
            comp.Reflesh();
        }

        if (m_SelectItem != null)
        {
            m_SelectItem.SetSelected(true);
            isEnable = m_SelectItem.IsEnable();
        }

        if (ItemSelected != null)
        {
            ItemSelected(isEnable);
        }
		
        UpdateExchangeNotify();
    }

    public bool IsInited()
    {
        return _isInited;
    }

	/// <summary>
	/// Spawns a card for the given ID on this object, shows the Shexian effect and runs scale, spin
	/// and move tweens. The move lasts 0.95 s, the longest of the three, and its oncomplete calls
	/// PushPreview on this object.
	/// </summary>
	public void ImitateCard(uint cardid)
	{
		Pet pet = new Pet((int)cardid,0);
		ChangeCardPre = NGUITools.AddChild(gameObject, cardPrefab);
		ChangeCardPre.GetComponent<CardTemplateControl>().CardInit(false, false, 0.05f, pet,false);
		ChangeCardPre.transform.localPosition = new Vector3(0, 0, -26);
		EffectPre.SetActive(true);
		iTween.ScaleTo(ChangeCardPre, iTween.Hash("scale", new Vector3(2.5f, 2.5f, 0.1f), "time", 0.35f,"isLocal", true));
		iTween.RotateBy(ChangeCardPre, iTween.Hash("y", 1.0f, "time", 0.45f, "isLocal", true));
		iTween.MoveTo(ChangeCardPre, iTween.Hash("x", 0.0f, "time", 0.95f, "isLocal", true, "oncomplete", "PushPreview", "oncompletetarget", this.gameObject));

	}

	/// <summary>
	/// Opens the preview for the selected row's card, then removes the animated card and the
	/// effect; with no selection, both stay in place.
	/// </summary>
	void PushPreview()
	{
		if (m_SelectItem != null)
		{
			GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
			PreviewWnd wnd = PreviewWnd.mInstance;
			wnd.PreviewDBInit((int)m_SelectItem.GetData().CardID, false);
			wnd.InitWndStr("LevelRewardWnd", "LevelRewardWnd", "LevelRewardWnd");
			ReMoveCard();
		}
	}

	void ReMoveCard()
	{
	    EffectPre.SetActive(false);
		if (ChangeCardPre != null)
		{
			DestroyImmediate(ChangeCardPre);
			ChangeCardPre = null;
		}
	}

    void ClearItemList()
    {
        if (m_GoItemTemplateList.Count > 0)
        {
            for (int i = 0; i < m_GoItemTemplateList.Count; i++)
            {
                DestroyImmediate(m_GoItemTemplateList[i]);
            }
            m_GoItemTemplateList.Clear();
        }
    }

    private void ResetListPanelPosition()
    {
        // Puts the list panel's position and clip region back to fixed values, so a rebuilt list
        // does not keep the previous list's offset.
        m_ListPanel.transform.localPosition = new Vector3( -178, 178f, 0);
        m_ListPanel.clipRange = new Vector4( 175f, -176f, 730f, 509.3f);
    }

    /// <summary>
    /// Turns on each tab's Notify marker when ChipCardData reports its race's chip list as enabled;
    /// races 1 to 4 map to markers 0 to 3.
    /// </summary>
    private void UpdateExchangeNotify()
    {
        List<DBCardChipData> rDatas = DBManager.GetDBCardChip().GetChipDataByRace(1);
        bool isEnable = ChipCardData.Instance().IsChipDataListEnable(rDatas, false);
        NotifySprite[0].enabled = isEnable;

        rDatas = DBManager.GetDBCardChip().GetChipDataByRace(2);
        isEnable = ChipCardData.Instance().IsChipDataListEnable(rDatas, false);
        NotifySprite[1].enabled = isEnable;

        rDatas = DBManager.GetDBCardChip().GetChipDataByRace(3);
        isEnable = ChipCardData.Instance().IsChipDataListEnable(rDatas, false);
        NotifySprite[2].enabled = isEnable;

        rDatas = DBManager.GetDBCardChip().GetChipDataByRace(4);
        isEnable = ChipCardData.Instance().IsChipDataListEnable(rDatas, false);
        NotifySprite[3].enabled = isEnable;
    }

}
