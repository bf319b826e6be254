/*
 * Runs the item pane of a package window. Tab buttons pick a category, the list of item tiles is
 * rebuilt from game data, a tapped tile is highlighted and shown in a preview, and a use button
 * sends the matching request. The tab handlers only destroy the old tiles and set the Init* flags;
 * Update then builds the tiles. In the all-items view each finished phase sets the next flag, so
 * the treasure, ornament, fragment and item phases run through the sequential if blocks in one
 * call. The static DaoJuType, OregainType and saved panel state outlive the window, so init can
 * reopen the right tab and Update can reselect and rescroll to an item that was just used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class packageItemComponent : MonoBehaviour
{
    /// <summary>
    /// Values compared with ItemEquipUnit.ThisType in SelectSingle and UseDaoJu. They choose which
    /// preview is filled and whether the use button appears.
    /// </summary>
    private const int PACKAGE_PRODUCT_TYPE_RANGE_TREASURE = 47;
    private const int PACKAGE_PRODUCT_TYPE_FRAGMENT_OR_CARD = 10;
    private const int PACKAGE_PRODUCT_TYPE_TREASURE_FRAGMENT = 28;
    private const int PACKAGE_PRODUCT_TYPE_XIAN_YU = 41;
    private const int PACKAGE_PRODUCT_TYPE_BOX = 42;

    /// <summary>
    /// Values of DbPackageItemUnit.Rewardtype. The fragment phase keeps REWARD_TYPE_CHIPS rows, and
    /// the item phase skips rows of any of these three types.
    /// </summary>
    private const int REWARD_TYPE_RES = 1;
    private const int REWARD_TYPE_CHIPS = 2;
    private const int REWARD_TYPE_DEFAULT_ACTOR = 4;

    public GameObject prefabRole;
    public GameObject ListParent;
    public ItemEquipPreview ItemEquipPreviewInstance;
    /// <summary>
    /// Assigned in init, so it refers to the component that was initialized last.
    /// </summary>
    static public packageItemComponent Instance = null; 
    /// <summary>
    /// The tile that is currently highlighted. When it is null, or is a destroyed tile (which Unity
    /// compares equal to null), the next tile built becomes the default selection.
    /// </summary>
    private ItemEquipUnit showItemEquipIndex = null;

    //按钮
    public GameObject SortAll;
    public GameObject sortFaBao;
    public GameObject sortSuiPian;
    public GameObject sortDaoJu;
    public GameObject sortShiPin;

    public Transform DisappearObj;

    /// <summary>
    /// Every tile created by Update. Tab handlers, CleanBox and OnDestroy use it to destroy the
    /// tiles, and its count is shown as the total.
    /// </summary>
    List<ItemEquipUnit> allListItem = new List<ItemEquipUnit>();
    /// <summary>
    /// Treasure entries with a nonzero chip count. SortInit and sortFaBaoOpen rebuild it from
    /// ShenQiData, and Update turns it into tiles.
    /// </summary>
    public List<ShenQiPackageData> MyShenQiPackageLi = new List<ShenQiPackageData>();
    /// <summary>
    /// SortInit and sortShiPinOpen fill it, and the ornament phase of Update reads it, creating one
    /// tile per key.
    /// </summary>
    Dictionary<uint, int> ShiPinEveryPackage = new Dictionary<uint, int>(); //key：饰品的definceid  value:这类饰品有多少个    通过这个先做出一个饰品包里的矩阵

    /// <summary>
    /// Build flags read by Update. Each flag is cleared once its phase has built tiles. InitAllShow
    /// marks the chained all-items view, in which each phase turns on the next one.
    /// </summary>
    bool InitSingleRoleSw = false;
    bool InitAllShow = false;
    bool InitSuiPianShow = false;
    bool InitItemShow = false;
    bool InitShiPinSw = false;

    public UIAtlas IconAtlas;
    public UILabel GoldLabel;                                         //金币
    public UILabel YuanBaoLabel;                                      //元宝
    public UILabel SumNumLabel;                                        //总数
    public UILabel TitleLabel;                                        //标题

    public GameObject qieHuanFaBaoBtn;                                //切换到法宝背包
    public GameObject qieHuanDaoFaBaoObj;                              //切换到法宝界面
    private ButtonGroup btnSet = null;

    public GameObject ClickUseItem;
    /// <summary>
    /// Static. It is set by sortAllOpen, sortSuiPianOpen, sortDaoJuOpen and sortShiPinOpen, and
    /// init checks it together with DaoJuType to pick the tab when the window reopens.
    /// </summary>
    public static byte OregainType;//获取道具途径

    /// <summary>
    /// Static id of the last used item. 0 means none. UseDaoJu stores the potion type or the box id
    /// here. Update's item phase changes it to 99999 once the matching tile is selected, and
    /// afterwards resets it to 0 after restoring the scroll position.
    /// </summary>
    public static int DaoJuType;
    /// <summary>
    /// Scroll panel position and clip range captured in UseDaoJu, so that Update can put the list
    /// back where it was after the window is rebuilt.
    /// </summary>
    public static Vector3 NowPanelPosition;
    public static Vector4 NowPanelClipRange;
    /// <summary>
    /// Must run before the tabs are used. It loads the icon atlas if none is set, publishes
    /// Instance, shows the gold and diamond totals and wires every button. It opens the item tab
    /// only when a used item is pending (DaoJuType nonzero) and the last route was TypeItem;
    /// otherwise it opens the all-items view.
    /// </summary>
    public void init()
    {
        if (IconAtlas == null)
        {
            GameObject atlasObj = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Icon/IconAtlas");
            IconAtlas = atlasObj.GetComponent<UIAtlas>();
        }

        Instance = this;

        GoldLabel.text = GameApp.GetMainRole().Gold.ToString();
        YuanBaoLabel.text = GameApp.GetMainRole().DiamondNum.ToString();

        // When that window exists, detaches Preview from UIGetPet's preview event, so this
        // component does not handle those clicks.
        if (UIGetPet.Instance)
        {
            UIGetPet.Instance.OnClickPreview -= Preview;
        }

        UIEventListener.Get(SortAll).onClick = sortAllOpen;
        UIEventListener.Get(sortFaBao).onClick = sortFaBaoOpen;
        UIEventListener.Get(sortSuiPian).onClick = sortSuiPianOpen;
        UIEventListener.Get(sortDaoJu).onClick = sortDaoJuOpen;
        UIEventListener.Get(sortShiPin).onClick = sortShiPinOpen;
        UIEventListener.Get(qieHuanFaBaoBtn).onClick = qieHuanFaBao;
        UIEventListener.Get(ClickUseItem).onClick = UseDaoJu;
        // DaoJuType is nonzero only between a use request and the rebuild that matches it. This
        // branch therefore reopens a tab where that item is listed.
        if (DaoJuType != 0)
        {
            if (OregainType == (byte)CardDegreeData.OregainType.TypeItem)
            {
                sortDaoJuOpen(this.gameObject);
            }
            else
            {
                sortAllOpen(this.gameObject);
            }
        }
        else
        {
            sortAllOpen(this.gameObject);
        }
    }

    /// <summary>
    /// Switches to the treasure view: shows its object, hides the preview's parent and has
    /// PackageWnd initialize its card pane. Hiding the preview also pauses Update, which returns
    /// early while the preview is inactive.
    /// </summary>
    private void qieHuanFaBao(GameObject go)
    {
        qieHuanDaoFaBaoObj.SetActive(true);
        ItemEquipPreviewInstance.transform.parent.gameObject.SetActive(false);
        PackageWnd packWnd = GameApp.GetUIManager().GetWnd("PackageWnd") as PackageWnd;
        packWnd.packageCardInit();
    }

    /// <summary>
    /// Resets every tab sprite to a scale of 128 by 68. Each tab handler calls this first and then
    /// shrinks only its own tab to 118 by 59, so one tab at a time looks selected.
    /// </summary>
    private void QieHuanScaleOrent()
    {
        SortAll.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(128, 68, 1f);
        sortFaBao.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(128, 68, 1f);
        sortSuiPian.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(128, 68, 1f);
        sortDaoJu.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(128, 68, 1f);
        sortShiPin.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(128, 68, 1f);
    }

    /// <summary>
    /// All-items tab. Unlike the other tabs it builds no data itself: it clears the tiles, marks
    /// InitAllShow and calls SortInit, which decides where Update's chain starts.
    /// </summary>
    private void sortAllOpen(GameObject go)
    {
        QieHuanScaleOrent();
        // DestroyImmediate removes the tiles at once. The Reposition below then lays out an empty
        // grid, and the old selection compares equal to null for the next build.
        if (allListItem.Count > 0)
        {
            foreach (ItemEquipUnit unit in allListItem)
            {
                GameObject.DestroyImmediate(unit.gameObject);
            }
            allListItem.Clear();
        }
        ListParent.GetComponent<UIGrid>().Reposition();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().DisableSpring();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().DisableSpring();
        SortAll.GetComponentInChildren<UISprite>().spriteName = ("YeQianXuanZhong2");
        SortAll.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(118, 59, 1f);
        sortFaBao.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortSuiPian.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortDaoJu.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortShiPin.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        
        InitAllShow = true;
        InitSuiPianShow = false;
        InitItemShow = false;
        InitSingleRoleSw = false;
        InitShiPinSw = false;
        // Records the all-items view as the current route; init reads this together with
        // DaoJuType.
        OregainType = (byte)CardDegreeData.OregainType.TypeEqShow;
        SortInit();
    }

    /// <summary>
    /// Treasure tab. It rebuilds MyShenQiPackageLi from the chip counts, skipping zero counts, and
    /// sets only InitSingleRoleSw. Update then builds the treasure tiles and stops, because
    /// InitAllShow is false.
    /// </summary>
    private void sortFaBaoOpen(GameObject go)
    {
        QieHuanScaleOrent();
        sortFaBao.GetComponentInChildren<UISprite>().spriteName = ("YeQianXuanZhong2");
        sortFaBao.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(118, 59, 1f);
        SortAll.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortSuiPian.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortDaoJu.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortShiPin.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        if (allListItem.Count > 0)
        {
            foreach (ItemEquipUnit unit in allListItem)
            {
                GameObject.DestroyImmediate(unit.gameObject);
            }
            allListItem.Clear();
        }
        ListParent.GetComponent<UIGrid>().Reposition();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().DisableSpring();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
        // Cleared first so that a repeated tap does not duplicate entries.
        MyShenQiPackageLi.Clear();

        foreach (KeyValuePair<uint, uint> piece in ShenQiData.Instance().GetShenQiChipDic())
        {
            if (piece.Value > 0)
            {
                ShenQiPackageData shenQi = new ShenQiPackageData();
                shenQi.myShenQi = DBManager.GetDBShenQi().GetBasicDataByShenQiID((int)piece.Key);
                shenQi.SuiPianNum_ = (int)piece.Value;
                MyShenQiPackageLi.Add(shenQi);
            }
        }
        TitleLabel.text = GameApp.GetLocalization().GetText("UILocal", 28168);
        // The total is the number of treasures that have chips, not the sum of their chip counts.
        SumNumLabel.text = MyShenQiPackageLi.Count.ToString();
        InitSuiPianShow = false;
        InitItemShow = false;
        InitAllShow = false;
        InitSingleRoleSw = true;
        InitShiPinSw = false;
    }

    /// <summary>
    /// Fragment tab. It sets InitSuiPianShow for Update and shows a total computed here, separately
    /// from the tiles Update will create.
    /// </summary>
    private void sortSuiPianOpen(GameObject go)
    {
        QieHuanScaleOrent();
        sortSuiPian.GetComponentInChildren<UISprite>().spriteName = ("YeQianXuanZhong2");
        sortSuiPian.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(118, 59, 1f);
        SortAll.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortFaBao.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortDaoJu.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortShiPin.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        if (allListItem.Count > 0)
        {
            foreach (ItemEquipUnit unit in allListItem)
            {
                GameObject.DestroyImmediate(unit.gameObject);
            }
            allListItem.Clear();
        }
        ListParent.GetComponent<UIGrid>().Reposition();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().DisableSpring();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
        InitItemShow = false;
        InitAllShow = false;
        InitSingleRoleSw = false;
        InitShiPinSw = false;
        InitSuiPianShow = true;

        // The sum of the three common chip pools that GetPackageItemSprNameAndNum reads for
        // YingXiongFragment, BaozhuFragment and ShenQiFragment, plus all card chips. For example,
        // pools of 3, 0 and 5 plus 12 card chips show 20.
        uint ChipNumuiPian = 0;
        ChipNumuiPian += ChipCardData.Instance().GetCommChipNum(4);
        ChipNumuiPian += ChipCardData.Instance().GetCommChipNum(5);
        ChipNumuiPian += ChipCardData.Instance().GetCommChipNum(6);
        ChipNumuiPian += ChipCardData.Instance().GetAllCardChipNum();
        TitleLabel.text = GameApp.GetLocalization().GetText("UILocal", 28169);
        SumNumLabel.text = ChipNumuiPian.ToString();
        OregainType = (byte)CardDegreeData.OregainType.TypeSuiPian;
    }

    /// <summary>
    /// Item tab. It sets only InitItemShow, so Update builds the box tiles and the package rows,
    /// then writes the item title and count.
    /// </summary>
    private void sortDaoJuOpen(GameObject go)
    {
        QieHuanScaleOrent();
        sortDaoJu.GetComponentInChildren<UISprite>().spriteName = ("YeQianXuanZhong2");
        sortDaoJu.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(118, 59, 1f);
        sortSuiPian.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        SortAll.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortFaBao.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortShiPin.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        if (allListItem.Count > 0)
        {
            foreach (ItemEquipUnit unit in allListItem)
            {
                GameObject.DestroyImmediate(unit.gameObject);
            }
            allListItem.Clear();
        }
        ListParent.GetComponent<UIGrid>().Reposition();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().DisableSpring();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
        InitItemShow = true;
        InitSuiPianShow = false;
        InitAllShow = false;
        InitSingleRoleSw = false;
        InitShiPinSw = false;
        OregainType = (byte)CardDegreeData.OregainType.TypeItem;
    }

    /// <summary>
    /// Ornament tab. It recounts ornaments per DBID the same way SortInit does, then sets
    /// InitShiPinSw so that Update builds one tile per DBID.
    /// </summary>
    private void sortShiPinOpen(GameObject go)
    {
        QieHuanScaleOrent();
        sortDaoJu.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortSuiPian.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        SortAll.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortFaBao.GetComponentInChildren<UISprite>().spriteName = ("FangAnNiu");
        sortShiPin.GetComponentInChildren<UISprite>().spriteName = ("YeQianXuanZhong2");
        sortShiPin.GetComponentInChildren<UISprite>().transform.localScale = new Vector3(118, 59, 1f);
        if (allListItem.Count > 0)
        {
            foreach (ItemEquipUnit unit in allListItem)
            {
                GameObject.DestroyImmediate(unit.gameObject);
            }
            allListItem.Clear();
        }
        ListParent.GetComponent<UIGrid>().Reposition();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().DisableSpring();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
        ShiPinEveryPackage.Clear();
        List<OrnamentProperty> ornamentPropertyList = new List<OrnamentProperty>();
        foreach (var v in CardDegreeData.Instance().GetOrnamentPropertyDic())
        {
            ornamentPropertyList.Add(v.Value);
        }
        // An ascending sort by DBID followed by a reverse gives descending order, so keys are
        // inserted from the largest DBID to the smallest. For DBIDs 5, 3, 5 the list becomes 5, 5,
        // 3 and the map holds 5 → 2 and 3 → 1.
        ornamentPropertyList.Sort((OrnamentProperty small, OrnamentProperty big) => { return (int)(small.DBID - big.DBID); });
        ornamentPropertyList.Reverse();
        foreach (OrnamentProperty item in ornamentPropertyList)//先把饰品矩阵按最大的definceid到最小的definceid算出来
        {
            if (!ShiPinEveryPackage.ContainsKey(item.DBID))
            {
                ShiPinEveryPackage.Add(item.DBID, 1);
            }
            else
            {
                ShiPinEveryPackage[item.DBID]++;
            }
        }
        InitShiPinSw = true;
        InitSuiPianShow = false;
        InitAllShow = false;
        InitSingleRoleSw = false;
        InitItemShow = false;
        TitleLabel.text = GameApp.GetLocalization().GetText("UILocal", 28376);
        // The label counts individual ornaments, while the grid shows one tile per distinct DBID.
        // In the example above the label shows 3 and two tiles appear.
        SumNumLabel.text = CardDegreeData.Instance().GetOrnamentPropertyDic().Count.ToString();
        OregainType = (byte)CardDegreeData.OregainType.TypeShiPin;
    }

    /// <summary>
    /// Drops the held references and destroys the ItemEquipUnit components still in the list before
    /// clearing it.
    /// </summary>
    void OnDestroy()
    {
        if (btnSet)
        {
            btnSet = null;
        }
        prefabRole = null;
        showItemEquipIndex = null;
        foreach (ItemEquipUnit e in allListItem)
        {
            if (e != null)
            {
                GameObject.DestroyImmediate(e);
            }
        }
        allListItem.Clear();
    }

    /// <summary>
    /// Opens PreviewWnd on the top layer and initializes it with the given id and window strings.
    /// </summary>
    void Preview(ulong ID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.PreviewWndInit(ID);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "SelectTuPoWnd");
    }

    /// <summary>
    /// Click handler for a tile; Update also calls it for default and restored selections. It plays
    /// a UI sound, moves the highlight from the previous tile to this one, and fills the preview
    /// according to the tile's ThisType.
    /// </summary>
    private void SelectSingle(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4", 0f);
        // The use button is hidden first. It is shown again only for treasures, the ApPoution item
        // and boxes.
        ClickUseItem.SetActive(false);
        if (showItemEquipIndex != null)
        {
            showItemEquipIndex.SetNotLight();
        }
        showItemEquipIndex = go.GetComponent<ItemEquipUnit>();
        showItemEquipIndex.setLight();

        if (showItemEquipIndex.ThisType == PACKAGE_PRODUCT_TYPE_RANGE_TREASURE)
        {
            ItemEquipPreviewInstance.SetFaBaoDetail(showItemEquipIndex.myFaBao);
            ClickUseItem.SetActive(true);
        }

        else if (showItemEquipIndex.ThisType == PACKAGE_PRODUCT_TYPE_FRAGMENT_OR_CARD)
        {
            // Fragment tiles show fragment detail by defineID and get no use button.
            ItemEquipPreviewInstance.SetSuiPianDetail(showItemEquipIndex.defineID);
        }
        else if (showItemEquipIndex.ThisType != PACKAGE_PRODUCT_TYPE_FRAGMENT_OR_CARD && showItemEquipIndex.ThisType != PACKAGE_PRODUCT_TYPE_TREASURE_FRAGMENT &&
            showItemEquipIndex.ThisType != PACKAGE_PRODUCT_TYPE_XIAN_YU && showItemEquipIndex.ThisType != PACKAGE_PRODUCT_TYPE_BOX)
        {
            // Reached by any type other than the treasure type handled above and the four excluded
            // constants. Of these, only ApPoution gets the use button.
            ItemEquipPreviewInstance.SetItemDetail(showItemEquipIndex.ThisType);
            if (showItemEquipIndex.ThisType == (int)CardDegreeData.JingHuaSuiPianType.ApPoution)
            {
                ClickUseItem.SetActive(true);
            }
        }
        else
        {
            // Only XIAN_YU and BOX are handled here. For PACKAGE_PRODUCT_TYPE_TREASURE_FRAGMENT
            // neither branch matches, so such a tile is only highlighted.
            if (showItemEquipIndex.ThisType == PACKAGE_PRODUCT_TYPE_XIAN_YU)
            {
                ItemEquipPreviewInstance.SetShiPinDetail((uint)showItemEquipIndex.defineID, showItemEquipIndex.defineNum);
            }
            else if (showItemEquipIndex.ThisType == PACKAGE_PRODUCT_TYPE_BOX)
            {
                ItemEquipPreviewInstance.SetBoxDetail((uint)showItemEquipIndex.defineID);
                ClickUseItem.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Prepares data for the all-items chain: rebuilds the ornament counts and the treasure list,
    /// then picks the first phase.
    /// </summary>
    public void SortInit()  //接收的数据进行排序
    {

        // Same counting as sortShiPinOpen: DBIDs in descending order, each mapped to the number of
        // ornaments that share it.
        ShiPinEveryPackage.Clear();
        List<OrnamentProperty> ornamentPropertyList = new List<OrnamentProperty>();
        foreach (var v in CardDegreeData.Instance().GetOrnamentPropertyDic())
        {
            ornamentPropertyList.Add(v.Value);
        }
        ornamentPropertyList.Sort((OrnamentProperty small, OrnamentProperty big) => { return (int)(small.DBID - big.DBID); });
        ornamentPropertyList.Reverse();
        foreach (OrnamentProperty item in ornamentPropertyList)//先把饰品矩阵按最大的definceid到最小的definceid算出来
        {
            if (!ShiPinEveryPackage.ContainsKey(item.DBID))
            {
                ShiPinEveryPackage.Add(item.DBID, 1);
            }
            else
            {
                ShiPinEveryPackage[item.DBID]++;
            }
        }


        // Keeps only treasures with a positive chip count; the dictionary key is used as the
        // treasure id for the DB lookup.
        MyShenQiPackageLi.Clear();

        foreach (KeyValuePair<uint, uint> piece in ShenQiData.Instance().GetShenQiChipDic())
        {
            if (piece.Value > 0)
            {
                ShenQiPackageData dt = new ShenQiPackageData();
                dt.myShenQi = DBManager.GetDBShenQi().GetBasicDataByShenQiID((int)piece.Key);
                dt.SuiPianNum_ = (int)piece.Value;
                MyShenQiPackageLi.Add(dt);
            }
        }

        // If there are treasures, Update starts at the treasure phase, which then passes on to
        // ornaments. If there are none, the ornament phase is started directly, but only when the
        // all-items view asked for it.
        if (MyShenQiPackageLi.Count > 0)
        {
            InitSingleRoleSw = true;
        }
        else
        {
            if (InitAllShow)
            {
                InitShiPinSw = true;
            }
        }
    }

    /// <summary>
    /// Builds pending tiles. Nothing happens while the preview is inactive, so flags set while the
    /// pane is hidden wait until it is shown. The phases run in the order treasure, ornament,
    /// fragment, item. In the all-items view each phase sets the next flag before the following if
    /// tests it, so the whole chain completes in the same call.
    /// </summary>
    void Update()
    { 
        if (!(ItemEquipPreviewInstance.gameObject.activeInHierarchy))
        {
            return;
        }
        // Treasure phase: one tile per MyShenQiPackageLi entry, wired to SelectSingle and recorded
        // in allListItem.
        if (InitSingleRoleSw)
        {
            foreach (ShenQiPackageData item in MyShenQiPackageLi)
            {
                GameObject fabaoIteam = NGUITools.AddChild(ListParent, prefabRole);
                fabaoIteam.GetComponent<ItemEquipUnit>().SetEquipInfo(item, 1f);
                fabaoIteam.GetComponent<ItemEquipUnit>().SetDisAppearObj(DisappearObj, 2, false, 0.4f);//2j特效
                UIEventListener.Get(fabaoIteam).onClick = SelectSingle;
                allListItem.Add(fabaoIteam.GetComponent<ItemEquipUnit>());
            }
            ListParent.GetComponent<UIGrid>().Reposition();
            // Selects the first tile when nothing valid is selected, so the preview is not left
            // empty after a rebuild.
            if (showItemEquipIndex == null)
            {
                if (allListItem.Count > 0)
                {
                    showItemEquipIndex = allListItem[0];
                    SelectSingle(this.showItemEquipIndex.gameObject);
                }
            }
            ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
            InitSingleRoleSw = false;
            // In the all-items view the chain continues with ornaments within this same call.
            if (InitAllShow)
            {
                InitShiPinSw = true;
            }
        }

        // Ornament phase. Each tile gets a placeholder OrnamentProperty carrying only the DBID,
        // plus the count from ShiPinEveryPackage.
        if (InitShiPinSw)
        {

            foreach (KeyValuePair<uint, int> item in ShiPinEveryPackage)
            {
                OrnamentProperty op = new OrnamentProperty();
                op.DBID = item.Key;
                GameObject fabaoIteam = NGUITools.AddChild(ListParent, prefabRole);
                fabaoIteam.GetComponent<ItemEquipUnit>().SetShiPin(op, item.Value, 1f);
                fabaoIteam.GetComponent<ItemEquipUnit>().SetDisAppearObj(DisappearObj, 2, false, 0.4f);//2j特效
                UIEventListener.Get(fabaoIteam).onClick = SelectSingle;
                allListItem.Add(fabaoIteam.GetComponent<ItemEquipUnit>());
                if (showItemEquipIndex == null)
                {
                    if (allListItem.Count > 0)
                    {
                        showItemEquipIndex = allListItem[0];
                        SelectSingle(this.showItemEquipIndex.gameObject);
                    }
                }
            }
            ListParent.GetComponent<UIGrid>().Reposition();
            ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
            InitShiPinSw = false;
            // Next come the fragments.
            if (InitAllShow)
            {
                InitSuiPianShow = true;
            }
        }
        /***遍历碎片的数据****/
        if (InitSuiPianShow)
        {
            // Fragment phase. It scans every package DB row and can add up to two tiles per row.
            // One tile is for the three common fragment types when their count is nonzero. The
            // other is for a chip reward row whose role chip record has a positive usShortNum.
            foreach (KeyValuePair<int, DbPackageItemUnit> item in DBPackage.packageDBData)
            {
                if (item.Value.PackageType == (int)CardDegreeData.JingHuaSuiPianType.YingXiongFragment || item.Value.PackageType == (int)CardDegreeData.JingHuaSuiPianType.BaozhuFragment || item.Value.PackageType == (int)CardDegreeData.JingHuaSuiPianType.ShenQiFragment)
                {
                    // GetPackageItemSprNameAndNum returns null for a zero count, which keeps the
                    // tile out of the list.
                    if (GetPackageItemSprNameAndNum(item.Value.PackageType) != null)
                    {
                        GameObject fabaoIteam = NGUITools.AddChild(ListParent, prefabRole);
                        fabaoIteam.GetComponent<ItemEquipUnit>().setDaoJu(item.Value.PackageType, 1f);
                        fabaoIteam.GetComponent<ItemEquipUnit>().SetDisAppearObj(DisappearObj, 2, false, 0.4f);//2j特效
                        UIEventListener.Get(fabaoIteam).onClick = SelectSingle;
                        allListItem.Add(fabaoIteam.GetComponent<ItemEquipUnit>());
                        if (showItemEquipIndex == null)
                        {
                            if (allListItem.Count > 0)
                            {
                                showItemEquipIndex = allListItem[0];
                                SelectSingle(this.showItemEquipIndex.gameObject);
                            }
                        }
                    }
                }

                // The role chip record is looked up by Rewardparam1. Rows with no record, or with
                // a zero count, add nothing.
                if (item.Value.Rewardtype == REWARD_TYPE_CHIPS && ChipCardData.Instance().GetRoleChipDataBySuiPianID((uint)item.Value.Rewardparam1) != null)
                {
                    if (ChipCardData.Instance().GetRoleChipDataBySuiPianID((uint)item.Value.Rewardparam1).usShortNum > 0)
                    {
                        GameObject fabaoIteam = NGUITools.AddChild(ListParent, prefabRole);
                        fabaoIteam.GetComponent<ItemEquipUnit>().SetSuiPianIcon(item.Value.Rewardparam1, 1f);
                        fabaoIteam.GetComponent<ItemEquipUnit>().SetDisAppearObj(DisappearObj, 2, false, 0.4f);//2j特效
                        UIEventListener.Get(fabaoIteam).onClick = SelectSingle;
                        allListItem.Add(fabaoIteam.GetComponent<ItemEquipUnit>());
                        if (showItemEquipIndex == null)
                        {
                            if (allListItem.Count > 0)
                            {
                                showItemEquipIndex = allListItem[0];
                                SelectSingle(this.showItemEquipIndex.gameObject);
                            }
                        }
                    }
                }
            }
            ListParent.GetComponent<UIGrid>().Reposition();
            ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
            InitSuiPianShow = false;

            // Items follow, as the last phase.
            if (InitAllShow)
            {
                InitItemShow = true;
            }
        }
        /***遍历道具的数据****/
        if (InitItemShow)
        {
            // Item phase, first part: one tile per box in BoxData, showing its BoxNum.
            foreach (KeyValuePair<uint, BoxSingleData> item in BoxData.Instance().BoxDataDic)
            {
                GameObject fabaoIteam = NGUITools.AddChild(ListParent, prefabRole);
                fabaoIteam.GetComponent<ItemEquipUnit>().SetBox(item.Value, (int)item.Value.BoxNum, 1f);
                fabaoIteam.GetComponent<ItemEquipUnit>().SetDisAppearObj(DisappearObj, 2, false, 0.4f);//2j特效
                UIEventListener.Get(fabaoIteam).onClick = SelectSingle;
                allListItem.Add(fabaoIteam.GetComponent<ItemEquipUnit>());
                if (showItemEquipIndex == null)
                {
                    if (allListItem.Count > 0)
                    {
                        showItemEquipIndex = allListItem[0];
                        SelectSingle(this.showItemEquipIndex.gameObject);
                    }
                }

                // When a box was just used, its tile is reselected after the rebuild. Setting
                // 99999 then marks the match, so later tiles cannot reselect and the restore step
                // below runs.
                if (DaoJuType != 99999 && DaoJuType == (long)item.Value.BoxID)
                {
                    DaoJuType = 99999;
                    showItemEquipIndex = fabaoIteam.GetComponent<ItemEquipUnit>();
                    SelectSingle(this.showItemEquipIndex.gameObject);
                }
            };

            // Second part: package rows of the other reward types. Each is shown only when
            // GetPackageItemSprNameAndNum knows the row key and reports a nonzero count.
            foreach (KeyValuePair<int, DbPackageItemUnit> item in DBPackage.packageDBData)
            {
                // Skips resource, chip and default-actor rows; chip rows appear in the fragment
                // phase instead.
                if (item.Value.Rewardtype != REWARD_TYPE_CHIPS && item.Value.Rewardtype != REWARD_TYPE_RES && item.Value.Rewardtype != REWARD_TYPE_DEFAULT_ACTOR)
                {
                    if (GetPackageItemSprNameAndNum(item.Key) != null)
                    {
                        GameObject fabaoIteam = NGUITools.AddChild(ListParent, prefabRole);
                        fabaoIteam.GetComponent<ItemEquipUnit>().setDaoJu(item.Key, 1f);
                        fabaoIteam.GetComponent<ItemEquipUnit>().SetDisAppearObj(DisappearObj, 2, false, 0.4f);//2j特效
                        UIEventListener.Get(fabaoIteam).onClick = SelectSingle;
                        allListItem.Add(fabaoIteam.GetComponent<ItemEquipUnit>());
                        if (showItemEquipIndex == null)
                        {
                            if (allListItem.Count > 0)
                            {
                                showItemEquipIndex = allListItem[0];
                                SelectSingle(this.showItemEquipIndex.gameObject);
                            }
                        }

                        // Same reselection for the AP potion, whose DaoJuType is its type value
                        // and so matches the row key.
                        if (DaoJuType != 99999 && DaoJuType == item.Key)
                        {
                            DaoJuType = 99999;
                            showItemEquipIndex = fabaoIteam.GetComponent<ItemEquipUnit>();
                            SelectSingle(this.showItemEquipIndex.gameObject);
                        }
                    }
                }
            }
            ListParent.GetComponent<UIGrid>().Reposition();
            ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
            InitItemShow = false;

            // The count covers every tile built in this view, across all phases that ran. In the
            // all-items view InitAllShow is cleared here, ending the chain, and only the item tab
            // sets its own title.
            if (InitAllShow)
            {
                SumNumLabel.text = allListItem.Count.ToString();
                InitAllShow = false;
            }
            else
            {
                TitleLabel.text = GameApp.GetLocalization().GetText("UILocal", 28170);
                SumNumLabel.text = allListItem.Count.ToString();
            }
            // Restores the scroll panel position and clip range saved by UseDaoJu, then clears
            // DaoJuType so the next open starts fresh. If no tile matched, DaoJuType keeps its
            // value and nothing is restored.
            if (DaoJuType == 99999)
            {
                ListParent.transform.parent.localPosition = NowPanelPosition;
                ListParent.transform.parent.GetComponent<UIPanel>().clipRange = NowPanelClipRange;
                DaoJuType = 0;
            } 
        }
    }

    /// <summary>
    /// Maps a resource or fragment type to a one-entry dictionary from a name string to the
    /// player's current amount. The result is null for an unlisted type and also when the amount is
    /// 0, so callers use it both as a name lookup and as a has-any test. For example, GoldCOq with
    /// GoldEgg at 2 gives {"JinNiuDan": 2}, and with GoldEgg at 0 gives null.
    /// </summary>
    public static Dictionary<string, int> GetPackageItemSprNameAndNum(int type)
    {
        Dictionary<string, int> dict = new Dictionary<string, int>();
        switch (type)
        {
            case (int)CardDegreeData.JingHuaSuiPianType.YingXiongFragment:
                {
                    dict.Add("suipian14", (int)ChipCardData.Instance().GetCommChipNum(4));
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.BaozhuFragment:
                {
                    dict.Add("suipian15", (int)ChipCardData.Instance().GetCommChipNum(5));
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.ShenQiFragment:
                {
                    dict.Add("suipian16", (int)ChipCardData.Instance().GetCommChipNum(6));
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.GoldCOq:
                {
                    dict.Add("JinNiuDan", (int)GameApp.GetMainRole().GoldEgg);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.SliverCOq:
                {
                    dict.Add("YinNiuDan", (int)GameApp.GetMainRole().SilverEgg);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.ComCOq:
                {
                    dict.Add("TongNiuDan", (int)GameApp.GetMainRole().CopperEgg);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.ApPoution:
                {
                    dict.Add("TiLiYaoShui", (int)GameApp.GetMainRole().ApRestorePotionNum);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.Ap:
                {
                    dict.Add("TiLi", (int)GameApp.GetMainRole().AP);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.IPrestige:
                {
                    dict.Add("RongYu", (int)GameApp.GetMainRole().IPrestige);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.KillMons:
                {
                    dict.Add("XiangMoLing", (int)GameApp.GetMainRole().KILL_MONS_FORGE);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.CoolingTime:
                {
                    dict.Add("JingLi", (int)GameApp.GetMainRole().CoolingTime);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.ScrollCount:
                {
                    dict.Add("MiJiCangJun", (int)GameApp.GetMainRole().m_scrollCount);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.StoneGeneral:
                {
                    dict.Add("LvSeXianShi", (int)GameApp.GetMainRole().m_stoneGeneral);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.StoneAdvanced:
                {
                    dict.Add("LanSeXianShi", (int)GameApp.GetMainRole().m_stoneAdvanced);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.StoneSuper:
                {
                    dict.Add("ZiSeXianShi", (int)GameApp.GetMainRole().m_stoneSuper);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.CrystalGreen:
                {
                    dict.Add("LvShuiJing", (int)GameApp.GetMainRole().m_crystalGreen);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.CrystalBlue:
                {
                    dict.Add("LanShuiJing", (int)GameApp.GetMainRole().m_crystalBlue);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.CrystalPurple:
                {
                    dict.Add("ZiShuiJing", (int)GameApp.GetMainRole().m_crystalPurple);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.CrystalGold:
                {
                    dict.Add("HuangShuiJing", (int)GameApp.GetMainRole().m_crystalGold);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.EquipChips:
                {
                    dict.Add("FaBaoSuiPian", (int)GameApp.GetMainRole().m_equipChipsCount);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.SilverBox:
                {
                    dict.Add("YinBaoHe", (int)GameApp.GetMainRole().SilverBox);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.GoldBox:
                {
                    dict.Add("JinBaoHe", (int)GameApp.GetMainRole().GoldBox);
                    break;
                }

            case (int)CardDegreeData.JingHuaSuiPianType.XLSZ:
                {
                    dict.Add("XingLing", (int)MissionData.Instance().TotalProtoss);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.JiangHun:
                {
                    dict.Add("JiangHun", (int)GameApp.GetMainRole().CARD_SOUL);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.ShuaXinLing:
                {
                    dict.Add("ShuaXinLing", (int)GameApp.GetMainRole().MYSTICAL_SHOP_TOKEN);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.JingHua:
                {
                    dict.Add("FaBaoJingHua", (int)GameApp.GetMainRole().EQUIP_DISTILLATE);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.EggScore:
                {
                    dict.Add("NiuDanJiFen", (int)GameApp.GetMainRole().EggExchangeScore);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.GuildCoin:
                {
                    dict.Add("GongHuiBi", (int)GuildData.Instance().GuildCoin);
                    break;
                }
            case (int)CardDegreeData.JingHuaSuiPianType.DrawCardTicket:
                {
                    dict.Add("ChouKaJuan", (int)GameApp.GetMainRole().m_drawCardTicketGold);
                    break;
                }
            default:
                {
                    dict = null;
                    break;
                }
        }
        // Each case adds exactly one entry, so ContainsValue(0) tests that single amount.
        if (dict != null && dict.ContainsValue(0))
        {
            dict = null;
        }
        return dict;
    }

    /// <summary>
    /// Use-button handler acting on the selected tile. The AP potion and box paths send a request,
    /// open WaitingWnd, and save DaoJuType and the scroll state so Update can reselect and restore
    /// the list.
    /// </summary>
    public void UseDaoJu(GameObject go)
    {
        if (showItemEquipIndex.ThisType == (int)CardDegreeData.JingHuaSuiPianType.ApPoution)
        {
            // At full AP no request is sent; only a notice window opens.
            if (GameApp.GetMainRole().AP >= GameApp.GetMainRole().MaxAP)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("16", true, null);
            }
            else
            {
                GameApp.GetNetManager().SendReqAddAp_GS(2);
                if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
                {
                    GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
                }
                // Stores the potion type so the item phase can match it against the package row
                // key.
                DaoJuType = (int)CardDegreeData.JingHuaSuiPianType.ApPoution;
                NowPanelPosition = ListParent.transform.parent.localPosition;
                NowPanelClipRange = ListParent.transform.parent.GetComponent<UIPanel>().clipRange;
            }
        }

        if (showItemEquipIndex.ThisType == PACKAGE_PRODUCT_TYPE_BOX)
        {
            GameApp.GetNetManager().SendReqUseItemBox((uint)showItemEquipIndex.defineID);
            if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
            // The box id becomes DaoJuType so the item phase can match it against BoxID.
            DaoJuType = (int)showItemEquipIndex.defineID;
            NowPanelPosition = ListParent.transform.parent.localPosition;
            NowPanelClipRange = ListParent.transform.parent.GetComponent<UIPanel>().clipRange;
        }
        // Cleans the PackageWnd data before closing it, then opens CardZhuanJingWnd on the top
        // layer.
        if (showItemEquipIndex.ThisType == PACKAGE_PRODUCT_TYPE_RANGE_TREASURE)  //进入到法宝transfer界面（关闭包裹wnd）防止切换包裹卡冻住
        {
            PackageWnd packWnd = GameApp.GetUIManager().GetWnd("PackageWnd") as PackageWnd;
            packWnd.CleanData();
            GameApp.GetUIManager().CloseWnd("PackageWnd");
            GameApp.GetUIManager().OpenWnd("CardZhuanJingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    /// <summary>
    /// Handles the response to the AP request. It closes WaitingWnd if open, closes and reopens
    /// PackageWnd, and has packageCardComponent switch to the item pane. The static fields set by
    /// UseDaoJu remain for init and Update to use.
    /// </summary>
    public void ResponeApGet()
    {
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }
        GameApp.GetUIManager().CloseWnd("PackageWnd");
        GameApp.GetUIManager().OpenWnd("PackageWnd", true, true, eUILayer.MaxLayer);
        packageCardComponent.Instance.QieHuanItem(this.gameObject);
    }
    /// <summary>
    /// Handles the response to opening a box. It reopens the window the same way as ResponeApGet,
    /// but cleans the PackageWnd data first. The rewards are then listed in ActiveRewardWnd when
    /// the list is not empty.
    /// </summary>
    public void ResponeGetBoxReWard(List<DBRewardRuleItemData> awardLi)
    {
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }
        PackageWnd packWnd = GameApp.GetUIManager().GetWnd("PackageWnd") as PackageWnd;
        packWnd.CleanData();
        GameApp.GetUIManager().CloseWnd("PackageWnd");
        GameApp.GetUIManager().OpenWnd("PackageWnd", true, true, eUILayer.MaxLayer);
        packageCardComponent.Instance.QieHuanItem(this.gameObject);
        if (awardLi.Count > 0)
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
            string Title = GameApp.GetLocalization().GetText("UILocal", ("50268"));
            ActiveRewardWnd.Instance.Show(Title, awardLi, ActiveRewardWnd.WinStyle.Blue);
        }
    }

    /// <summary>
    /// Clears the treasure list and destroys every tile's game object, leaving allListItem empty.
    /// prefabRole and the selection are set to null along with it.
    /// </summary>
    public void CleanBox()
    {
        MyShenQiPackageLi.Clear();
        if (btnSet)
        {
            btnSet = null;
        }
        prefabRole = null;
        showItemEquipIndex = null;
        if (allListItem.Count > 0)
        {
            foreach (ItemEquipUnit e in allListItem)
            {
                if (e != null)
                {
                    GameObject.DestroyImmediate(e.gameObject);
                }
            }
        }
        allListItem.Clear();
    }
}
