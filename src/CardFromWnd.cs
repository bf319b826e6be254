/*
 * Shows where a pet card can be obtained: a title with the pet's icon, rank-capped name and chip
 * count, then either a list of trial levels cloned from a hidden template or a plain text note.
 * OnOpen caches the child widgets, and Init must follow it because it writes into those widgets.
 * Each level row is named after its trial id, so the click handler can read the id back from the
 * clicked object. OnClose drops every cached reference, so the next OnOpen looks the widgets up
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class CardFromWnd : BaseWnd
{
    private GameObject goCardFromTemplate;
    private UIGrid m_ListGrid;
    private GameObject m_ListRoot;
    private UILabel m_CardFromLocal;
    /// <summary>
    /// Rows cloned by AddCardFromTemplate; ClearCardFromList destroys them and empties this list
    /// before a rebuild or on return.
    /// </summary>
    private List<GameObject> m_CardFromTemplateList = new List<GameObject>();
    private DBCardFromBasicData m_CardFromBasicData;
    private UISprite m_TitleIcon;
    private UILabel m_TitleCardNameLbl;
    private UILabel m_CardChipLbl;
    private Pet m_CurPet;

    protected override void OnOpen()
    {
        var title = WndRootGameobject.transform.Find("ReturnButton");
        if (title != null)
        {
            UIEventListener.Get(title.gameObject).onClick = OnReturnClick;
        }

        // Each lookup runs only when its field is null, which after OnClose is every field, so the
        // widgets are found again on each open. The template is deactivated so the original never
        // shows as a row; only its clones are enabled.
        if (goCardFromTemplate == null)
        {
            goCardFromTemplate = WndRootGameobject.transform.Find("CardFromTemplate").gameObject;
            goCardFromTemplate.SetActive(false);
        }
        if ( null == m_ListRoot)
        {
            m_ListRoot = WndRootGameobject.transform.Find("ListPanel/List").gameObject;
        }
        if (null == m_ListGrid)
        {
            m_ListGrid = WndRootGameobject.transform.Find("ListPanel/List").GetComponent<UIGrid>();
        }
        if (m_CardFromLocal == null)
        {
            m_CardFromLocal = WndRootGameobject.transform.Find("CardFromLabel").GetComponent<UILabel>();
            // The text note starts hidden; Init enables it only when the pet has no level entries.
            m_CardFromLocal.enabled = false;
        }
        if (m_TitleIcon == null)
        {
            m_TitleIcon = WndRootGameobject.transform.Find("Title/Icon/icon").GetComponent<UISprite>();
        }
        if (m_TitleCardNameLbl == null)
        {
            m_TitleCardNameLbl = WndRootGameobject.transform.Find("Title/NameLabel").GetComponent<UILabel>();
        }
        if (m_CardChipLbl == null)
        {
            m_CardChipLbl = WndRootGameobject.transform.Find("Title/ChipNumLabel").GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// Fills the window for one pet and needs OnOpen to have run first, since it writes into the
    /// cached widgets. It returns early and leaves the previous content when pet is null or the
    /// card-from table has no row for the pet's DB id.
    /// </summary>
    public void Init(Pet pet)
    {
        if (pet == null)
        {
            Debuger.LogWarning("Init error!");
            return;
        }

        m_CurPet = pet;
        if (DBManager.GetDBCardFrom().GetBasicDataByID(m_CurPet.DBData.ID) == null)
        {
            Debuger.LogWarning("wrong dbid#" + m_CurPet.DBData.ID + "Please check CardFrom.xml");
            return;
        }

        m_CardFromBasicData = DBManager.GetDBCardFrom().GetBasicDataByID(m_CurPet.DBData.ID);

        m_TitleIcon.spriteName = m_CurPet.DBData.Icon;
        m_TitleIcon.MakePixelPerfect();

        int m_CurPetRank = 0;
        // The shown rank is capped at 5: a rank of 7 displays as 5, while a rank of 3 stays 3.
        m_CurPetRank = m_CurPet.DBData.Rank > 5 ? 5 : m_CurPet.DBData.Rank;
        m_TitleCardNameLbl.text = m_CurPetRank.ToString() + GameApp.GetLocalization().GetText("UILocal", "20576")
                                + GameApp.GetLocalization().GetText("CardNameLocal", m_CurPet.DBData.NameID);
        // The chip id is the pet's DB id offset by 700000, so 1001 becomes 701001; that one id is
        // used for both the owned count and the required count.
        int m_ChipID = m_CurPet.DBData.ID + 700000;
        int m_CurChipNum = ChipCardData.Instance().GetChipNum((uint)m_ChipID);
        int m_MaxChipNum = (int)DBManager.GetDBCardChip().GetChipRequiredNum((uint)m_ChipID);
        string m_ColorString = string.Empty;
        // The owned count is red while it is below the requirement. The trailing "[-]" closes the
        // colour tag, so "/required" keeps the label's own colour: with 3 owned of 10, the label
        // reads a red 3 followed by /10.
        if (m_CurChipNum < m_MaxChipNum)
        {
            m_ColorString = FontMgr.FontColor_Red;
        }
        else
        {
            m_ColorString = "[fffed3]";
        }
        m_CardChipLbl.text = m_ColorString + m_CurChipNum.ToString() + "[-]/" + m_MaxChipNum.ToString();
        // A non-empty level list produces clickable rows; otherwise the label shows the table's
        // free text instead.
        if (m_CardFromBasicData.LevelList.Count > 0)
        {
            m_CardFromLocal.enabled = false;
            AddCardFromTemplate();
        }
        else
        {
            m_CardFromLocal.enabled = true;
            m_CardFromLocal.text = m_CardFromBasicData.FromLocal;
        }
    }

    /// <summary>
    /// Drops every cached reference so the next OnOpen finds the widgets again; the row list is
    /// replaced with a new empty list.
    /// </summary>
    protected override void OnClose()
    {
        goCardFromTemplate = null;
        m_ListGrid = null;
        m_ListRoot = null;
        m_CardFromTemplateList = new List<GameObject>();
        m_CardFromLocal = null;
        m_CardFromBasicData = null;
        m_TitleIcon = null;
        m_TitleCardNameLbl = null;
        m_CardChipLbl = null;
        m_CurPet = null;
    }

    /// <summary>
    /// Rebuilds the rows, one per LevelList entry in list order, then has the grid lay them out. A
    /// missing trial entry logs and stops the loop, so later entries get no rows and Reposition is
    /// not reached.
    /// </summary>
    private void AddCardFromTemplate()
    {
        ClearCardFromList();
        for (int i = 0; i < m_CardFromBasicData.LevelList.Count; i++)
        {
            GameObject goCardFrom = NGUITools.AddChild(m_ListRoot, goCardFromTemplate);
            goCardFrom.SetActive(true);
            // Z is forced to -1, while x and y keep the values AddChild gave.
            goCardFrom.transform.localPosition = new Vector3(goCardFrom.transform.localPosition.x, goCardFrom.transform.localPosition.y, -1);
            // The name carries the trial id as text. OnShiLianClicked converts it back with
            // Convert.ToInt32, so it must stay a plain integer string.
            goCardFrom.name = m_CardFromBasicData.LevelList[i].ShiLianId.ToString();
            goCardFrom.transform.Find("Icon").GetComponent<UISprite>().spriteName = m_CurPet.DBData.Icon;
            goCardFrom.transform.Find("LevelNameLbl").GetComponent<UILabel>().text = m_CardFromBasicData.LevelList[i].GuanKaLocal;
            ShiLianLevelData m_ShiLianLevel = DBManager.GetDBShiLian().GetShiLianLevelDataById(m_CardFromBasicData.LevelList[i].ShiLianId);
            if (m_ShiLianLevel == null)
            {
                Debuger.LogWarning("Get ShiLianLevelData Failed!ShiLianID=" + m_CardFromBasicData.LevelList[i].ShiLianId);
                return;
            }
            // A row has three cases. No level record and too few stars both show the same red
            // localized note with no click handler; enough stars shows the count and makes the row
            // clickable.
            PerLevelData m_LevelData = LevelData.Instance().GetDataByID(m_ShiLianLevel.LevelBasicID);
            if (m_LevelData == null)
            {
                Debuger.Log("Get PerLevelData Failed!ShiLianID=" + m_CardFromBasicData.LevelList[i].ShiLianId + "#LevelBasicID=" + m_ShiLianLevel.LevelBasicID);
                goCardFrom.transform.Find("NoteLbl").GetComponent<UILabel>().text = FontMgr.FontColor_Red + GameApp.GetLocalization().GetText("UILocal", "10037");
            }
            else if (m_LevelData.GetStarNum() >= m_ShiLianLevel.LevelStar)
            {
                // The shown count is Times minus the m_uTimes value from MiscData: with Times 3
                // and m_uTimes 1, the note reads (2/3).
                int m_UsedTimes = m_ShiLianLevel.Times - (int)MiscData.Instance().GetShiLianInfo(m_ShiLianLevel.ID).m_uTimes;
                goCardFrom.transform.Find("NoteLbl").GetComponent<UILabel>().text = "(" + m_UsedTimes.ToString() + "/" + m_ShiLianLevel.Times.ToString() + ")";
                // Only rows that meet the star requirement respond to clicks.
                UIEventListener.Get(goCardFrom).onClick += OnShiLianClicked;
            }
            else
            {
                goCardFrom.transform.Find("NoteLbl").GetComponent<UILabel>().text = FontMgr.FontColor_Red + GameApp.GetLocalization().GetText("UILocal", "10037");
            }

            m_CardFromTemplateList.Add(goCardFrom);
        }

        m_ListGrid.Reposition();
    }

    /// <summary>
    /// Uses DestroyImmediate so the old rows are gone before new rows are added and the grid
    /// repositions in the same frame. A deferred Destroy would leave them as children until the
    /// frame ends.
    /// </summary>
    private void ClearCardFromList()
    {
        if (m_CardFromTemplateList.Count > 0)
        {
            for (int i = 0; i < m_CardFromTemplateList.Count; i++)
            {
                GameObject.DestroyImmediate(m_CardFromTemplateList[i]);
            }
            m_CardFromTemplateList.Clear();
        }
    }

    private void OnReturnClick(GameObject go)
    {
        // The rows are destroyed before the window closes.
        ClearCardFromList();
        CloseWnd();
    }

    /// <summary>
    /// Opens the trial preview focused on the clicked row's trial id, sets its opener name to a
    /// fixed window name, then closes this window. Nothing happens when the preview window is
    /// already open.
    /// </summary>
    private void OnShiLianClicked(GameObject go)
    {
        int m_LevelID = Convert.ToInt32(go.name);
        ShiLianPreviewWnd m_Wnd = GameApp.GetUIManager().GetWnd("ShiLianPreviewWnd") as ShiLianPreviewWnd;
        if (m_Wnd.IsClose())
        {
            GameApp.GetUIManager().OpenWnd("ShiLianPreviewWnd", true, true, eUILayer.MaxLayer);
            m_Wnd.FocusToShiLianLevel(m_LevelID);
            m_Wnd.OpenerWndName = "CardZhuanJingWnd";
            CloseWnd();
        }
    }
}
