/*
 * Runs a picker where the player chooses up to six ornament items of a single rank and hands the
 * choice back to the ShiPinLianHuaWnd window. init restores the earlier choice and rank from that
 * window and opens a rank tab. Each tab handler takes that rank's entries from CardDegreeData,
 * sorts them by ID and clears the old cards through sortInit. SelectRole then arms Update, which
 * spawns the cards in timed batches of three. Clicking a card toggles it in AllReadySelectRole and
 * shows its stats, and confirming writes the list and rank back to the other window.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectShiPinLianHuaPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned by SelectShiPinLianHuaWnd from the window root when unset, and set to null in
    /// OnDestroy.
    /// </summary>
    public static SelectShiPinLianHuaPanel Instance;
    /// <summary>
    /// Entries of the currently open rank, sorted by ascending ID, and the source list handed to
    /// SelectRole.
    /// </summary>
    private List<OrnamentProperty> allOrnamentProperty = new List<OrnamentProperty>();
    public UILabel[] TitleLabel = new UILabel[2];
    public UILabel[] ValueLabel = new UILabel[2];
    public GameObject prefabRole;
    public GameObject ListParent;
    /// <summary>
    /// Card whose details are shown in ShowSingle and whose top marker is on, so the marker can be
    /// moved when another card is shown.
    /// </summary>
    private ShiPinTemplate SingleCardTemplate;
    public GameObject sortRank1;
    public GameObject sortRank2;
    public GameObject sortRank3;
    public GameObject sortRank4;
    public ShiPinTemplate ShowSingle;
    /// <summary>
    /// Card components spawned by Update, destroyed by sortInit when the tab changes.
    /// </summary>
    private List<ShiPinTemplate> allListCard = new List<ShiPinTemplate>();
    public Transform DisappearObj;
    /// <summary>
    /// While true, Update keeps spawning cards from InitOrnamentProperty.
    /// </summary>
    private bool InitSingleRoleSw = false;
    /// <summary>
    /// Seconds since the current spawn run started, compared against indexPlus to pace the batches.
    /// </summary>
    private float TimeTipCount;
    /// <summary>
    /// Index of the next entry to spawn, advanced by three per batch.
    /// </summary>
    private int indexPlus;
    /// <summary>
    /// Snapshot of the entries being spawned, so Update works from its own copy.
    /// </summary>
    List<OrnamentProperty> InitOrnamentProperty = new List<OrnamentProperty>();
    /// <summary>
    /// IDs of the chosen items, capped at six by SelectSingle.
    /// </summary>
    List<ulong> AllReadySelectRole = new List<ulong>();
    /// <summary>
    /// Open rank tab, from 1 to 4, with 0 meaning no tab has been opened yet.
    /// </summary>
    uint allReadySelectType;
    public UILabel NumText;
    // 按钮组
    private ButtonGroup btnSet;
    /// <summary>
    /// Creates the shared button group as a sibling of this panel, not as a child, and wires slot 0
    /// to confirm and slot 4 to go back.
    /// </summary>
    void Awake()
    {
        if (null == btnSet)
        {
            GameObject buttonGroupObj = NGUITools.AddChild(gameObject.transform.parent.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab());
            btnSet = buttonGroupObj.GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

        btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "59", "QueDing", YesThisWnd, 24);
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", CloseThisWnd, 24);

    }

    /// <summary>
    /// Binds the four tabs, copies the previous choice from ShiPinLianHuaWnd, and opens a tab from
    /// its SendTye. For type 0 or 1 it opens the lowest rank that has any entry, checking 1, then
    /// 2, 3 and 4, and returns after the first match. Types 2 to 4 open that rank directly.
    /// </summary>
    public void init()
    {
        UIEventListener.Get(sortRank1).onClick = sortRank1Open;
        UIEventListener.Get(sortRank2).onClick = sortRank2Open;
        UIEventListener.Get(sortRank3).onClick = sortRank3Open;
        UIEventListener.Get(sortRank4).onClick = sortRank4Open;
        ShiPinLianHuaWnd LIHUA = GameApp.GetUIManager().GetWnd("ShiPinLianHuaWnd") as ShiPinLianHuaWnd;
        // Restored IDs make later cards show as selected and block switching tabs, once a tab is
        // open.
        AllReadySelectRole.AddRange(LIHUA.sendUlong);
        if (LIHUA.SendTye == 1 || LIHUA.SendTye == 0)
        {
            foreach (var TemP in CardDegreeData.Instance().GetOrnamentPropertyDic())
            {
                if (TemP.Value.DBData().Rank == 1)
                {
                    sortRank1Open(gameObject);
                    return;
                }
            }
            foreach (var TemP in CardDegreeData.Instance().GetOrnamentPropertyDic())
            {
                if (TemP.Value.DBData().Rank == 2)
                {
                    sortRank2Open(gameObject);
                    return;
                }
            }
            foreach (var TemP in CardDegreeData.Instance().GetOrnamentPropertyDic())
            {
                if (TemP.Value.DBData().Rank == 3)
                {
                    sortRank3Open(gameObject);
                    return;
                }
            }
            foreach (var TemP in CardDegreeData.Instance().GetOrnamentPropertyDic())
            {
                if (TemP.Value.DBData().Rank == 4)
                {
                    sortRank4Open(gameObject);
                    return;
                }
            }
        }
        if (LIHUA.SendTye == 2)
        {
            sortRank2Open(gameObject);
        }
        if (LIHUA.SendTye == 3)
        {
            sortRank3Open(gameObject);
        }
        if (LIHUA.SendTye == 4)
        {
            sortRank4Open(gameObject);
        }
    }
    /// <summary>
    /// Restyles the tabs so the open one uses the highlighted sprite at height 68, then destroys
    /// the previous tab's cards and refits the grid and scroll panel.
    /// </summary>
    void sortInit()
    {
        // Shrinks every tab back to height 48 first, so only the newly highlighted tab ends up
        // enlarged.
        RestSort();
        if (allReadySelectType == 1)
        {
            sortRank1.GetComponentInChildren<UISprite>().spriteName = "YeQianXuanZhong";
            sortRank1.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(180, 68, 1);
            sortRank2.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
            sortRank3.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
            sortRank4.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
        }
        if (allReadySelectType == 2)
        {
            sortRank1.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
            sortRank2.GetComponentInChildren<UISprite>().spriteName = "YeQianXuanZhong";
            sortRank2.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(180, 68, 1);
            sortRank3.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
            sortRank4.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
        }
        if (allReadySelectType == 3)
        {
            sortRank1.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
            sortRank2.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
            sortRank3.GetComponentInChildren<UISprite>().spriteName = "YeQianXuanZhong";
            sortRank3.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(180, 68, 1);
            sortRank4.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
        }
        if (allReadySelectType == 4)
        {
            sortRank1.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
            sortRank2.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
            sortRank3.GetComponentInChildren<UISprite>().spriteName = "BiaoTiAnNiu";
            sortRank4.GetComponentInChildren<UISprite>().spriteName = "YeQianXuanZhong";
            sortRank4.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(180, 68, 1);
        }
        if (allListCard.Count > 0)
        {
            for (int i = 0; i < allListCard.Count; i++)
            {
                DestroyImmediate(allListCard[i].gameObject);
            }
            allListCard.Clear();
        }
        ListParent.GetComponent<UIGrid>().Reposition();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
    }
    /// <summary>
    /// 重置排序
    /// </summary>
    void RestSort()
    {
        sortRank1.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(180, 48, 1);
        sortRank2.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(180, 48, 1);
        sortRank3.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(180, 48, 1);
        sortRank4.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(180, 48, 1);
    }
    /// <summary>
    /// The four tab handlers differ only in the rank they filter on. Re-clicking the open tab does
    /// nothing. Switching is refused with a notice while any item is chosen, but the "!= 0" test
    /// lets the first tab open even when init restored a choice.
    /// </summary>
    void sortRank1Open(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4", 0);
        if (allReadySelectType == 1)
        {
            return;
        }
        else
        {
            if (AllReadySelectRole.Count > 0 && allReadySelectType!=0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("29257", true, null);
                return;
            }
        }
        allReadySelectType = 1;
        InitSingleRoleSw = false;
        indexPlus = 0;
        TimeTipCount = 0;
        // Entries are rebuilt from the whole dictionary on each switch, keeping only those whose
        // DBData Rank matches this tab.
        allOrnamentProperty.Clear();
        foreach (var Temp in CardDegreeData.Instance().GetOrnamentPropertyDic())
        {
            if (Temp.Value.DBData().Rank == 1)
            {
                allOrnamentProperty.Add(Temp.Value);
            }
        }
        sortInit();
        if (allOrnamentProperty.Count > 0)
        {
            // Ascending by ID, so an entry with ID 5 is listed before one with ID 9.
            allOrnamentProperty.Sort((small, big) => (int)(small.DBData().ID - big.DBData().ID));

            SelectRole(allOrnamentProperty);
        }
        else
        {
            // With no entries for this rank, the detail view is blanked instead of starting a
            // spawn run.
            SetNoNoOrnamentProperty();
        }
    }
    void sortRank2Open(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4", 0);
        if (allReadySelectType == 2)
        {
            return;
        }
        else
        {
            if (AllReadySelectRole.Count > 0 && allReadySelectType != 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("29257", true, null);
                return;
            }
        }
        allReadySelectType = 2;
        InitSingleRoleSw = false;
        indexPlus = 0;
        TimeTipCount = 0;
        allOrnamentProperty.Clear();
        foreach (var Temp in CardDegreeData.Instance().GetOrnamentPropertyDic())
        {
            if (Temp.Value.DBData().Rank == 2)
            {
                allOrnamentProperty.Add(Temp.Value);
            }
        }
        sortInit();
        if (allOrnamentProperty.Count > 0)
        {
            allOrnamentProperty.Sort((small, big) => (int)(small.DBData().ID - big.DBData().ID));
            SelectRole(allOrnamentProperty);
        }
        else
        {
            SetNoNoOrnamentProperty();
        }
    }
    void sortRank3Open(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4", 0);
        if (allReadySelectType == 3)
        {
            return;
        }
        else
        {
            if (AllReadySelectRole.Count > 0 && allReadySelectType != 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("29257", true, null);
                return;
            }
        }
        allReadySelectType = 3;
        InitSingleRoleSw = false;
        indexPlus = 0;
        TimeTipCount = 0;
        allOrnamentProperty.Clear();
        foreach (var Temp in CardDegreeData.Instance().GetOrnamentPropertyDic())
        {
            if (Temp.Value.DBData().Rank == 3)
            {
                allOrnamentProperty.Add(Temp.Value);
            }
        }
        sortInit();
        if (allOrnamentProperty.Count > 0)
        {
            allOrnamentProperty.Sort((small, big) => (int)(small.DBData().ID - big.DBData().ID));

            SelectRole(allOrnamentProperty);
        }
        else
        {
            SetNoNoOrnamentProperty();
        }
    }
    void sortRank4Open(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4", 0);
        if (allReadySelectType == 4)
        {
            return;
        }
        else
        {
            if (AllReadySelectRole.Count > 0 && allReadySelectType != 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("29257", true, null);
                return;
            }
        }
        allReadySelectType = 4;
        InitSingleRoleSw = false;
        indexPlus = 0;
        TimeTipCount = 0;
        allOrnamentProperty.Clear();
        foreach (var Temp in CardDegreeData.Instance().GetOrnamentPropertyDic())
        {
            if (Temp.Value.DBData().Rank == 4)
            {
                allOrnamentProperty.Add(Temp.Value);
            }
        }
        sortInit();
        if (allOrnamentProperty.Count > 0)
        {
            allOrnamentProperty.Sort((small, big) => (int)(small.DBData().ID - big.DBData().ID));

            SelectRole(allOrnamentProperty);
        }
        else
        {
            SetNoNoOrnamentProperty();
        }
    }

    /// <summary>
    /// 关闭此界面
    /// </summary>
    /// <param name="go"></param>
    void CloseThisWnd(GameObject go)
    {
        allReadySelectType = 0;
        AllReadySelectRole.Clear();
        GameApp.GetUIManager().CloseWnd("SelectShiPinLianHuaWnd");
        GameApp.GetUIManager().OpenWnd("ShiPinLianHuaWnd", true, true, eUILayer.MaxLayer);
    }
    /// <summary>
    /// Replaces ShiPinLianHuaWnd's list with the current choice and stores the open rank as
    /// SendTye, which init reads on the next open.
    /// </summary>
    void YesThisWnd(GameObject go)
    {
        ShiPinLianHuaWnd LIHUA = GameApp.GetUIManager().GetWnd("ShiPinLianHuaWnd") as ShiPinLianHuaWnd;
        LIHUA.sendUlong.Clear();
        LIHUA.sendUlong.AddRange(AllReadySelectRole);
        LIHUA.SendTye = allReadySelectType;
        GameApp.GetUIManager().CloseWnd("SelectShiPinLianHuaWnd");
        GameApp.GetUIManager().OpenWnd("ShiPinLianHuaWnd", true, true, eUILayer.MaxLayer);
    }
    /// <summary>
    /// Drops the static reference and resets the choice so a new panel starts with no tab open.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
        allOrnamentProperty.Clear();
        AllReadySelectRole.Clear();
        allReadySelectType = 0;
        if (btnSet)
        {
            btnSet = null;
        }
        if (ShowSingle != null)
        {
            ShowSingle = null;
        }
        prefabRole = null;
        SingleCardTemplate = null;
        foreach (var shiPinTemplate in allListCard)
        {
            if (shiPinTemplate != null)
            {
                DestroyImmediate(shiPinTemplate);
            }
        }
        allListCard.Clear();
    }
    /// <summary>
    /// Starts a spawn run over a copy of the given entries and refreshes the counter, for example
    /// "[2/6]" when two items are chosen.
    /// </summary>
    public void SelectRole(List<OrnamentProperty> tempInt)
    {
        InitOrnamentProperty.Clear();
        InitOrnamentProperty.AddRange(tempInt);

        InitSingleRoleSw = true;
        indexPlus = 0;
        TimeTipCount = 0;
        NumText.text = "[" + AllReadySelectRole.Count + "/6]";
    }
    /// <summary>
    /// Toggles the clicked card's ID in the choice. Adding a seventh shows a notice instead. The
    /// clicked card becomes the detail card whatever the toggle did.
    /// </summary>
    void SelectSingle(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4", 0);
        if (AllReadySelectRole.Contains(go.GetComponent<ShiPinTemplate>().ShiPinUlongID))
        {
            AllReadySelectRole.Remove(go.GetComponent<ShiPinTemplate>().ShiPinUlongID);
            go.GetComponent<ShiPinTemplate>().SetSelect(false);
        }
        else
        {
            if (AllReadySelectRole.Count < 6)
            {
                AllReadySelectRole.Add(go.GetComponent<ShiPinTemplate>().ShiPinUlongID);
                go.GetComponent<ShiPinTemplate>().SetSelect(true);
            }
            else
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("29271", true, null);
            }
        }
        NumText.text = "[" + AllReadySelectRole.Count + "/6]";
        SetOrnamentProperty(go.GetComponent<ShiPinTemplate>());
    }
    /// <summary>
    /// Moves the top marker from the previous detail card to this one, then fills ShowSingle and
    /// the two stat rows.
    /// </summary>
    void SetOrnamentProperty(ShiPinTemplate OrnamentPropertyID)
    {
        if (SingleCardTemplate == null)
        {
            SingleCardTemplate = OrnamentPropertyID;
            SingleCardTemplate.SetTopShow(true);
        }
        else
        {
            SingleCardTemplate.SetTopShow(false);
            SingleCardTemplate = OrnamentPropertyID;
            SingleCardTemplate.SetTopShow(true);
        }
        ShowSingle.SetShiPinData(SingleCardTemplate.myShiPin, null);
        ShowSingle.SetName();
        // Both rows are hidden first, so a stat of zero leaves its row hidden.
        TitleLabel[0].transform.parent.gameObject.SetActive(false);
        TitleLabel[1].transform.parent.gameObject.SetActive(false);
        int index = 0;
        if (OrnamentPropertyID.myShiPin.DBData().ATKAdd != 0)
        {
            TitleLabel[index].transform.parent.gameObject.SetActive(true);
            TitleLabel[index].text = GameApp.GetLocalization().GetText("UILocal", 30622);
            ValueLabel[index].text = FontMgr.FontColor_Red + "+" + OrnamentPropertyID.myShiPin.DBData().ATKAdd;
            index++;
        }
        // HP takes the next free row, so with ATKAdd 0 and HPAdd 50 it goes in row 0, while with
        // both nonzero it goes in row 1.
        if (OrnamentPropertyID.myShiPin.DBData().HPAdd != 0)
        {
            TitleLabel[index].transform.parent.gameObject.SetActive(true);
            TitleLabel[index].text = GameApp.GetLocalization().GetText("UILocal", 30623);
            ValueLabel[index].text = FontMgr.FontColor_Green + "+" + OrnamentPropertyID.myShiPin.DBData().HPAdd;
        }
    }
    /// <summary>
    /// Clears the detail view and hides both stat rows when the open rank has no entries.
    /// </summary>
    private void SetNoNoOrnamentProperty()
    {
        ShowSingle.setNoData();
        TitleLabel[0].transform.parent.gameObject.SetActive(false);
        TitleLabel[1].transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Spawns cards in batches of three, with each batch due once elapsed time passes indexPlus ×
    /// 0.01 seconds. With 10 entries, batches start at indexPlus 0, 3, 6 and 9, so they are due
    /// after more than 0, 0.03, 0.06 and 0.09 seconds. The run ends when indexPlus reaches 12.
    /// </summary>
    void Update()
    {
        if (InitSingleRoleSw)
        {
            TimeTipCount += Time.deltaTime;
            if (TimeTipCount > indexPlus * 0.01)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Guards the last batch, which may hold fewer than three entries.
                    if (indexPlus + j < InitOrnamentProperty.Count)
                    {
                        GameObject go = NGUITools.AddChild(ListParent, prefabRole);
                        go.GetComponent<ShiPinTemplate>().SetShiPinData(InitOrnamentProperty[indexPlus + j], null);
                        go.GetComponent<ShiPinTemplate>().SetDisAppearObj(DisappearObj, 2f);
                        UIEventListener.Get(go).onClick = SelectSingle;
                        // Marks cards whose UUID is already in the choice, such as IDs restored
                        // from ShiPinLianHuaWnd.
                        if (AllReadySelectRole.Contains(InitOrnamentProperty[indexPlus + j].UUID))
                        {
                            go.GetComponent<ShiPinTemplate>().SetSelect(true);
                        }
                        allListCard.Add(go.GetComponent<ShiPinTemplate>());
                    }
                }
                indexPlus += 3;
                ListParent.GetComponent<UIGrid>().Reposition();
                // Shows the details of the first spawned card while no card is shown yet.
                if (SingleCardTemplate == null && ListParent.GetComponentsInChildren<ShiPinTemplate>().Length > 0)
                {
                    SetOrnamentProperty(ListParent.GetComponentsInChildren<ShiPinTemplate>()[0]);
                    SingleCardTemplate = ListParent.GetComponentsInChildren<ShiPinTemplate>()[0];
                }
                // After the final batch, refits the scroll panel and resets the counters so the
                // run stops.
                if (indexPlus >= InitOrnamentProperty.Count)
                {
                    if (allListCard.Count == 0)
                    {
                        return;
                    }
                    ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
                    InitSingleRoleSw = false;
                    indexPlus = 0;
                    TimeTipCount = 0;
                }
            }
        }
    }
}
