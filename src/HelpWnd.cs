/*
 * Help window that lists one title button per help entry, shows the selected entry's text in a
 * scrollable label, and returns to the previous window on back. Opening builds the title list and
 * the back button. Indices are 1-based throughout, and _dic maps each index to its button so that
 * selection and scrolling can find it. Closing destroys the button group, so the next open creates
 * a fresh one.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpWnd : BaseWnd {
    UIGrid TitleGrid;
    GameObject goTitleItemPrefab;
    public UILabel LabContent;
    public GameObject goBack;

    ButtonGroup btnSet;

    UIDraggablePanel _panel;

    GameObject _selectObj;

    /// <summary>
    /// Keys are help indices from 1 up to the help count.
    /// </summary>
    Dictionary<int, GameObject> _dic = new Dictionary<int, GameObject>();

    UIDraggablePanel _titlePanel;
    UIBoxColliderPosUpdate _colliderPosUpdate;

    /// <summary>
    /// Base position and clip of the title panel; _Focus offsets both from these values.
    /// </summary>
    Vector3 _startPos = new Vector3(-358, -33.5f, -1.0f);
    Vector4 _startClip = new Vector4(0, 0, 204f, 533f);    

    protected override void OnOpen()
    {
        HelpWndInit();
    }

    protected override void OnClose()
    {
        base.OnClose();

        NGUITools.Destroy(btnSet.gameObject);
        btnSet = null;
    }

    /// <summary>
    /// Child lookups run only while their fields are null, so reopening the window reuses them.
    /// </summary>
    public void HelpWndInit()
    {
        if (TitleGrid == null)
        {
            TitleGrid = WndRootGameobject.transform.Find("HelpTitlePanel/TitleList").GetComponent<UIGrid>();
        }
        if (goTitleItemPrefab == null)
        {
            goTitleItemPrefab = WndRootGameobject.transform.Find("TiltleItem").gameObject;
        }
        if(LabContent == null)
        {
            LabContent = WndRootGameobject.transform.Find("Content/Content/Label").GetComponent<UILabel>();
        }

        if (_panel == null)
        {
            _panel = WndRootGameobject.transform.Find("Content").GetComponent<UIDraggablePanel>();
        }

        if (_titlePanel == null)
        {
            _titlePanel = WndRootGameobject.transform.Find("HelpTitlePanel").GetComponent<UIDraggablePanel>();
        }

        if (_colliderPosUpdate == null)
        {
            _colliderPosUpdate = WndRootGameobject.transform.Find("Content/Content").GetComponent<UIBoxColliderPosUpdate>();
            _colliderPosUpdate.Init();
        }

        for (int i = 1; i <= DBManager.GetDBHelp().GetHelpCount(); i++)
        {
            GameObject titleItem = NGUITools.AddChild(TitleGrid.gameObject, goTitleItemPrefab);
            titleItem.GetComponent<HelpBtn>().m_nIndex = i;
            titleItem.transform.Find("Label").GetComponent<UILabel>().text = DBManager.GetDBHelp().GetHelpInfo(i).sTitle;
            UIEventListener.Get(titleItem).onClick = _SetSelected;

            // The first title starts highlighted and its text is shown below; all other titles
            // start dimmed.
            if (i == 1)
            {
                _SetSelected(titleItem);
            }
            else
            {
                titleItem.GetComponent<HelpBtn>().SetSelected(false);
            }

            _dic[i] = titleItem;           
        }
        // Hidden only after the loop, because clones copy the template's active state.
        NGUITools.SetActive(goTitleItemPrefab, false);
        LabContent.text = DBManager.GetDBHelp().GetHelpInfo(1).sContent;


        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", OnBack, 24f, 1f, false);
        btnSet.GetButtonByPos(4).SetClickedSound("1");
    }

    /// <summary>
    /// Resets the content scroll, shows the text, moves the highlight and scrolls the title list
    /// toward the entry. An index with no button keeps the old highlight.
    /// </summary>
    public void SetHelpInfo(int nIndex)
    {
        Debuger.Log("SetHelpInfo:" + nIndex);
        _Reposition();

        LabContent.text = DBManager.GetDBHelp().GetHelpInfo(nIndex).sContent;
        _Selected(nIndex);

        _Focus(nIndex);
    }

    /// <summary>
    /// Changes only the text; the clicked HelpBtn sets its own highlight.
    /// </summary>
    public void SetHelpInfo2(int nIndex)
    {
        _Reposition();

        LabContent.text = DBManager.GetDBHelp().GetHelpInfo(nIndex).sContent;
    }

    public void OnBack(GameObject go)
    {
        _OpenWin();

        CloseWnd();
    }

    void _SetSelected(GameObject go)
    { 
        if(_selectObj!=null)
        {
            _selectObj.GetComponent<HelpBtn>().SetSelected(false);
        }
        _selectObj = go;
        _selectObj.GetComponent<HelpBtn>().SetSelected(true); 
    }

    void _Selected(int index)
    {
        if (!_dic.ContainsKey(index))
        {
            return;
        }

        if(_selectObj != null)
        {
            _selectObj.GetComponent<HelpBtn>().SetSelected(false);
        }
        _selectObj = _dic[index];
        _selectObj.GetComponent<HelpBtn>().SetSelected(true);
    }

    void _Reposition()
    {
        if(_panel != null)
        {
            _panel.ResetPosition();
        }
    }

    /// <summary>
    /// Indices up to 9 give 0; above that the offset is the index minus 9, so 12 gives 3.
    /// </summary>
    void _Compute(ref int index)
    {
        if(index > 9)
        {
            index = index - 9;
        }
        else
        {
            index = 0;
        }
    }

    /// <summary>
    /// The title panel moves up by idx rows while its clip moves down by the same amount, which
    /// keeps the visible window in place. With cellHeight 50 and index 12, idx is 3: y goes from
    /// -33.5 to 116.5 and clip y to -150. An idx at or beyond the count minus one skips the scroll.
    /// </summary>
    void _Focus(int index)
    {
        int idx =index;
        _Compute(ref idx);
        Debuger.Log("idx:" + idx + "," + index);

        if(_dic.Count == 0)
        {
            return;
        }

        if(idx < 0 || idx >= (_dic.Count - 1))
        {
            return;
        }

        _titlePanel.transform.localPosition = _startPos + new Vector3(0, TitleGrid.cellHeight * idx, 0);
        _titlePanel.panel.clipRange = _startClip + new Vector4(0, -idx * TitleGrid.cellHeight, 0, 0);
    }

    /// <summary>
    /// Returns to the opener, else to the last opened window, else to the HUD.
    /// </summary>
    void _OpenWin()
    {
        Debuger.Log("_OpenWin:" + OpenerWndName + "," + sLastOpenWndName);
        if ( !string.IsNullOrEmpty(OpenerWndName) )
        {
            _SetWndActive(OpenerWndName);
            return;
        }       

        if (!string.IsNullOrEmpty(sLastOpenWndName))
        {
            _SetWndActive(sLastOpenWndName);
            return;
        }

        _SetWndActive("HUDWnd");
    }

    /// <summary>
    /// A window that is already open is reactivated; otherwise it is opened at the top layer.
    /// </summary>
    void _SetWndActive(string winName)
    {
        if (string.IsNullOrEmpty(winName))
        {
            return;
        }	

        if (GameApp.GetUIManager().GetWnd(winName).IsOpen())
        {
            GameApp.GetUIManager().GetWnd(winName).SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd(winName, true, true, eUILayer.MaxLayer);
        }     
    }
    
}
