/*
 * Lists every pet from CardData as a card in an NGUI scrolling grid, and the selected card's pet
 * is shown through ShowSingle's ZuDuiGetPet. init reads all pets, wires the sort and switch
 * buttons, and calls SortInit. SortInit sorts the pets with sortText and hands the result to
 * SelectRole. SelectRole destroys the old cards and queues the new list, which Update then builds
 * three cards at a time. Clicking a card calls SelectSingle, which restyles the old and new cards
 * and loads the pet into the detail view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class packageCardComponent : MonoBehaviour
{
    /// <summary>
    /// Static handle to the live component; init sets it and OnDestroy clears it.
    /// </summary>
    public static packageCardComponent Instance;
    /// <summary>
    /// Card prefab loaded by init; Update clones it for each pet.
    /// </summary>
    private GameObject prefabRole;
    public GameObject ListParent;

    /// <summary>
    /// Unsorted source list for SortInit, refilled from CardData on each init.
    /// </summary>
    private List<Pet> allPet = new List<Pet>();
    /// <summary>
    /// Cards currently built under ListParent; SelectRole and CleanCard destroy these.
    /// </summary>
    private List<CardTemplateControl> allListCard = new List<CardTemplateControl>();

    /// <summary>
    /// Currently highlighted card; null until Update picks the first card or the user clicks one.
    /// </summary>
    private CardTemplateControl SingleCardTemplate;
    public GameObject sortRace;
    public GameObject sortRank;
    public GameObject sortOther;

    public GameObject ShowSingle;
    public Transform DisappearObj;

    /// <summary>
    /// Staged-build state: InitSingleRoleSw turns building on, InitPet holds the queued pets,
    /// indexPlus is the next queue index, and TimeTipCount holds the seconds elapsed since the
    /// build started.
    /// </summary>
    private bool InitSingleRoleSw = false;
    private float TimeTipCount = 0;
    private int indexPlus = 0;
    private List<Pet> InitPet = new List<Pet>();


    public UILabel NowGold_;
    public UILabel NowYuanBao_;
    public UILabel NowShuliang_;
    public UILabel ShuLiangTilte_;

    public GameObject QieHuanItemObj;
    public GameObject ActiveComp;
    public GameObject disActiveComp;

    public void init()
    {
        NowGold_.text = GameApp.GetMainRole().Gold.ToString();
        NowYuanBao_.text = GameApp.GetMainRole().DiamondNum.ToString();


        Instance = this;

        // Removing a handler that was never added leaves the event unchanged, so this is harmless
        // when Preview was not subscribed.
        if (UIGetPet.Instance)
        {
            UIGetPet.Instance.OnClickPreview -= Preview;
        }


        prefabRole = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;

        UIEventListener.Get(sortRace).onClick = sortRaceOpen;
        UIEventListener.Get(sortRank).onClick = sortRankOpen;
        UIEventListener.Get(sortOther).onClick = sortOtherOpen;
        UIEventListener.Get(QieHuanItemObj).onClick = QieHuanItem;

        // Cleared first so a repeated init does not list pets twice.
        allPet.Clear();

        foreach (var item in CardData.Instance().GetCardDic())
        {
            allPet.Add(item.Value);
        }

        SortInit();
    }



    /// <summary>
    /// Hiding disActiveComp also pauses Update's card building until that panel is shown again.
    /// </summary>
    public void QieHuanItem(GameObject go)
    {
        disActiveComp.SetActive(false);
        ActiveComp.SetActive(true);
        PackageWnd instance = GameApp.GetUIManager().GetWnd("PackageWnd") as PackageWnd;
        instance.packageItemInit();
    }


    /// <summary>
    /// The three sort buttons pass index 0, 1 or 2 to sortWndInit; an already open SortWnd is only
    /// reinitialised, not opened again.
    /// </summary>
    void sortRaceOpen(GameObject go)
    { 
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(0, "PackageWnd");
            return;
        }

        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(0, "PackageWnd");
    }

    void sortRankOpen(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(1, "PackageWnd");
            return;
        }

        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(1, "PackageWnd");
    }

    void sortOtherOpen(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(2, "PackageWnd");
            return;
        }

        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(2, "PackageWnd");
    }

    /// <summary>
    /// Resets packageItemComponent.DaoJuType to 0 before it swaps RenWuWnd and SelectTuPoWnd for
    /// TuPoWnd.
    /// </summary>
    private void CloseThisWnd(GameObject go)
    {
        packageItemComponent.DaoJuType = 0;
        GameApp.GetUIManager().CloseWnd("RenWuWnd");
        GameApp.GetUIManager().CloseWnd("SelectTuPoWnd");
        GameApp.GetUIManager().OpenWnd("TuPoWnd", true, true, eUILayer.MaxLayer);

    }

    private void YesThisWnd(GameObject go)
    {

    }

    void OnDestroy()
    {
        // Cleared so other code cannot reach this destroyed component through Instance.
        Instance = null;
        allPet.Clear();
        if (ShowSingle != null)
        {
            ShowSingle = null;
        }
        prefabRole = null;
        SingleCardTemplate = null;
        foreach (var item in allListCard)
        {
            if (item != null)
            {
                DestroyImmediate(item);
            }
        }
        allListCard.Clear();
    }

    /// <summary>
    /// Updates the count label, destroys all current cards, and copies the list into InitPet, so
    /// later changes to tempInt do not affect the build.
    /// </summary>
    public void SelectRole(List<Pet> tempInt)
    {
        NowShuliang_.text = tempInt.Count.ToString();

        if (allListCard.Count > 0)
        {
            foreach (var item in allListCard)
            {
                DestroyImmediate(item.gameObject);
            }

            allListCard.Clear();
        }

        // Lays out the now-empty grid and pulls the scroll panel back inside its bounds so the
        // view does not stay scrolled past the content.
        ListParent.GetComponent<UIGrid>().Reposition();
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);

        InitPet.Clear();
        InitPet.AddRange(tempInt);
        InitSingleRoleSw = true;
        indexPlus = 0;
        TimeTipCount = 0;
    }

    void Preview(UInt64 ID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "PackageWnd");
        PreviewWnd.mInstance.PreviewWndInit(ID);
    }

    /// <summary>
    /// Returns the previous card to state 0, scale 1 and collider height 162. It then marks the
    /// clicked card with state 1, scale 1.1 and collider height 150, and shows its pet.
    /// </summary>
    void SelectSingle(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4", 0f);

        if (SingleCardTemplate != null)
        {
            SingleCardTemplate.setState(0);
            SingleCardTemplate.TempBigger(1f);
            SingleCardTemplate.setColliderScale(new Vector3(96, 162, 1));
        }

        SingleCardTemplate = go.GetComponent<CardTemplateControl>();
        SingleCardTemplate.setState(1);
        SingleCardTemplate.TempBigger(1.1f);
        SingleCardTemplate.setColliderScale(new Vector3(96, 150, 1));

        SetPet(SingleCardTemplate.CardId);
    }


    public void SortInit()
    {
        // Each button label is taken from a sortText string array indexed by that category's
        // current choice.
        sortRace.GetComponentInChildren<UILabel>().text = sortText.GetRaceStr()[sortText.CurrentRace];
        sortRank.GetComponentInChildren<UILabel>().text = sortText.GetStarStr()[sortText.CurrentRank];
        sortOther.GetComponentInChildren<UILabel>().text = sortText.GetOtherStr()[sortText.CurrentOther];

        // With no pets, SelectRole is skipped and any existing cards stay on screen.
        if (allPet.Count > 0)
        {
            // When all three choices are 0, PackageSort is used; any other combination goes
            // through totleSort.
            if (sortText.CurrentRace == 0 && sortText.CurrentRank == 0 && sortText.CurrentOther == 0)
            {
                SelectRole(sortText.PackageSort(allPet));
            }
            else
            {
                SelectRole(sortText.totleSort(allPet));
            }
        }

        // Only the race and rank choices pick the title text; the Other choice does not affect it.
        if (sortText.CurrentRace == 0 && sortText.CurrentRank == 0)
        {
            ShuLiangTilte_.text = GameApp.GetLocalization().GetText("UILocal", 28163);
        }
        else
        {
            ShuLiangTilte_.text = GameApp.GetLocalization().GetText("UILocal", 28164);
        }
    }

    /// <summary>
    /// Both branches load the pet with second argument 0. Only the branch where target is null also
    /// attaches Preview, so once target is non-null, repeated calls add no more handlers.
    /// </summary>
    void SetPet(UInt64 PetID)
    {
        if (ShowSingle.GetComponent<ZuDuiGetPet>().target == null)
        {
            ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID, 0);
            ShowSingle.GetComponent<ZuDuiGetPet>().OnClickPreview += Preview;
        }
        else
        {
            ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID, 0);
        }
    }

    void Update()
    {
        // While that panel is hidden the build pauses, and it resumes later from the saved
        // indexPlus.
        if (disActiveComp.activeInHierarchy == false)
        {
            return;
        }

        if (InitSingleRoleSw)
        {
            TimeTipCount += Time.deltaTime;
            // A batch starts once elapsed time passes indexPlus × 0.01 s; for example, the batch
            // starting at indexPlus 6 needs more than 0.06 s. At most one batch runs per frame.
            if (TimeTipCount > indexPlus * 0.01)
            {
                for (int i = 0; i < 3; i++)
                {
                    // The bounds check handles a short final batch; with 10 pets, the batch at
                    // indexPlus 9 builds only index 9.
                    if (indexPlus + i < InitPet.Count)
                    {
                        GameObject item = NGUITools.AddChild(ListParent, prefabRole);
                        item.GetComponent<CardTemplateControl>().CardInit(true, true, 1f, InitPet[indexPlus + i], true);
                        item.GetComponent<CardTemplateControl>().setColliderScale(new Vector3(106, 162, 1));
                        item.GetComponent<CardTemplateControl>().SetDisAppearObj(DisappearObj, 2f, false, 0.4f);
                        UIEventListener.Get(item).onClick = SelectSingle;
                        // Pets for which isInGroupData returns true get state 2.
                        if (InitPet[indexPlus + i].isInGroupData())
                        {
                            item.GetComponent<CardTemplateControl>().setState(2);
                        }
                        allListCard.Add(item.GetComponent<CardTemplateControl>());
                    }
                }
                indexPlus += 3;
                ListParent.GetComponent<UIGrid>().Reposition();
                // Auto-selects the first grid child, scaling it to 1.1 and showing its pet. Unlike
                // SelectSingle, this does not call setState or change the collider.
                if (SingleCardTemplate == null && allListCard.Count > 0)
                {
                    SingleCardTemplate = ListParent.GetComponentsInChildren<CardTemplateControl>()[0];

                    SingleCardTemplate.transform.localScale = new Vector3(1.1f, 1.1f, 1f);

                    SetPet(SingleCardTemplate.CardId);
                }
                if (indexPlus >= InitPet.Count)
                {
                    if (allListCard.Count == 0)
                    {
                        return;
                    }

                    // After the final batch, clamps the scroll panel and resets the counters so
                    // the next SelectRole starts from index 0.
                    ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
                    InitSingleRoleSw = false;
                    indexPlus = 0;
                    TimeTipCount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Stops the build, drops the prefab, ShowSingle and selection references, and destroys every
    /// card object; unlike OnDestroy, it leaves Instance set.
    /// </summary>
    public void CleanCard()
    {
        InitSingleRoleSw = false;
        allPet.Clear();
        if (ShowSingle != null)
        {
            ShowSingle = null;
        }
        prefabRole = null;
        SingleCardTemplate = null;
        if (allListCard.Count > 0)
        {
            foreach (var item in allListCard)
            {
                if (item != null)
                {
                    DestroyImmediate(item.gameObject);
                }
            }
        }
        allListCard.Clear();
    }
}
