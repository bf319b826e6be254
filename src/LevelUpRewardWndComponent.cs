/*
 * Shows the level-up reward list. TryLoadRewardList sends the request and clears the cache.
 * CacheLvUpReward stores each level's awards, and MarkRewardListAsLoaded flags the cache ready.
 * Update then starts a coroutine that adds one row per frame, pausing while focusCtrl is pressed
 * or this object is inactive. When all rows exist, SetVisible(true) scrolls to the first claimable
 * row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelUpRewardWndComponent : MonoBehaviour
{
    public delegate void UintDelegate(uint id);
    public UintDelegate OnClick;

    public GameObject goLvUpRewardTemplate;
    public UIGrid gridRewardList;
    public FocusOnTarget focusCtrl;

    bool isRewardListLoaded;
    bool isRewardListDiplayed;
    bool isRewardListDisplayFinished;

    LevelUpRewardTemplate currentRequestingRewardItem;

    UIDraggablePanel DPanel;

    /// <summary>
    /// Base panel position and clip range. _Focus offsets both by whole cell heights.
    /// </summary>
    Vector3 _startPos = new Vector3(0.0f, -4.0f, -1.0f);
    Vector4 _startClip = new Vector4(0, 4.9f, 541, 475);

    /// <summary>
    /// Cached row data in display order. lvUpRewardItemSet holds the created rows in the same
    /// order, so indexes match.
    /// </summary>
    List<LevelUpRewardItemInfo> lvUpRewardsInfo = new List<LevelUpRewardItemInfo>();

    List<LevelUpRewardTemplate> lvUpRewardItemSet = new List<LevelUpRewardTemplate>();
    public LevelUpRewardTemplate CurrentRequestingRewardItem
    {
        get
        {
            return currentRequestingRewardItem;
        }
        set
        {
            currentRequestingRewardItem = value;
        }
    }

    struct LevelUpRewardItemInfo
    {
        public int level;
        public TAward[] awards;
        public int infoId;
    }




    void Start()
    {
        _Init();
        goLvUpRewardTemplate.SetActive(false);
        lvUpRewardItemSet.Clear();
    }

    void Update()
    {
        if (isRewardListDisplayFinished && !focusCtrl.IsPressed)
        {
            foreach (var item in lvUpRewardItemSet)
            {
                if (Mathf.Abs(ActivitiesWnd.Instance.WndRootGameobject.transform.InverseTransformPoint(item.transform.position).y) > 400)
                {
                    if (item.gameObject.activeSelf)
                        item.gameObject.SetActive(true);
                }
                else
                {
                    if (!item.gameObject.activeSelf)
                        item.gameObject.SetActive(true);
                }
            }
           
        }

        // isRewardListDiplayed makes the build start only once per load.
        if (isRewardListLoaded && !isRewardListDiplayed)
        {
            isRewardListDiplayed = true;
            isRewardListDisplayFinished = false;

            LoadAwardsOneByOne();
        }
    }

    public void SetVisible(bool isVisible)
    {
        if(isVisible)
            _TryFocus();
    }

    public void LoadAwardsOneByOne()
    {
        // The coroutine runs on the frame window's component. That lets it survive this object
        // being inactive, which is why the loop waits on activeInHierarchy.
        ActivitiesWnd.Instance.frameWndComp.StartCoroutine(LoadAwardsListCoroutine());
    }

    IEnumerator LoadAwardsListCoroutine()
    {
        for (int i = 0; i < lvUpRewardsInfo.Count; i++)
        {
            while (focusCtrl.IsPressed || !gameObject.activeInHierarchy)
            {
                yield return null;
            }
            AddLvUpReward(lvUpRewardsInfo[i].level, lvUpRewardsInfo[i].awards, lvUpRewardsInfo[i].infoId);
            yield return null;
        }

        SetVisible(true);
        isRewardListDisplayFinished = true;
    }

    /// <summary>
    /// Returns the first index with that level, or -1 when none matches.
    /// </summary>
    public int GetIndexOfLevel(int lv)
    {
        for (int i = 0; i < lvUpRewardsInfo.Count; i++)
        {
            if (lvUpRewardsInfo[i].level == lv)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns 0 for an index outside the cache.
    /// </summary>
    public int GetLevel(int index)
    {
        if (index < 0 || index >= lvUpRewardsInfo.Count)
        {
            return 0;
        }
        return lvUpRewardsInfo[index].level;
    }

    public void CacheLvUpReward(int lv, TAward[] award,int id)
    {
        lvUpRewardsInfo.Add(new LevelUpRewardItemInfo() { level = lv, awards = award , infoId = id});
    }

    /// <summary>
    /// Names are zero-padded, for example level 5 becomes "0005", so name order matches level order
    /// up to 9999. Click forwarding is wired before the row's icons are built.
    /// </summary>
    public LevelUpRewardTemplate AddLvUpReward(int lv, TAward[] award,int id)
    {
        LevelUpRewardTemplate newItem = NGUITools.AddChild(gridRewardList.gameObject, goLvUpRewardTemplate).GetComponent<LevelUpRewardTemplate>();
        newItem.gameObject.SetActive(true);

        newItem.lblLv.text = lv.ToString();
        newItem.name = lv.ToString("d4");
        newItem.OnIconClick = _OnClick;
        gridRewardList.Reposition();

        newItem.SetRewardInfo(lv, award, id);

        lvUpRewardItemSet.Add(newItem);
        return newItem;
    }

    public void MarkRewardListAsLoaded()
    {
        if (!isRewardListLoaded)
        {
            isRewardListLoaded = true;
        }
    }

    void _OnClick(uint id)
    {
        if (OnClick != null)
        {
            OnClick(id);
        }
    }

    void _Reposition()
    {
        if (DPanel != null && DPanel.panel != null)
        {
            gridRewardList.Reposition();
            DPanel.ResetPosition();
        }
    }

    /// <summary>
    /// Finds the first claimable row. Index 0 is already in view, so only a later row triggers a
    /// reposition and scroll.
    /// </summary>
    void _TryFocus()
    {
        if (DPanel == null)
        {
            return;
        }

        if (DPanel.panel == null)
        {
            return;
        }

        for (int i = 0; i < lvUpRewardItemSet.Count; i++)
        {
            if (lvUpRewardItemSet[i].IsEnable())
            {
                if (i > 0)
                {
                    _Reposition();
                    _Focus(i);
                }
                return;
            }
        }
    }

    void _Init()
    {
        if (DPanel == null)
        {
            Transform panel = transform.Find("Pivot/LvUpRewardInfoPanel");
            DPanel = panel.GetComponent<UIDraggablePanel>();
        }
    }

    /// <summary>
    /// Only indexes 0 through Count - 2 are scrolled to. With cellHeight 100 and index 3, the panel
    /// moves to y 296 and the clip centre to -295.1. The two opposite shifts keep the visible area
    /// over the grid.
    /// </summary>
    void _Focus(int index)
    {
        if (lvUpRewardItemSet.Count == 0)
        {
            return;
        }
        if (index < 0 || index >= lvUpRewardItemSet.Count - 1)
        {
            return;
        }
        DPanel.transform.localPosition = _startPos + new Vector3(0.0f, gridRewardList.cellHeight * index, 0.0f);
        DPanel.panel.clipRange = _startClip + new Vector4(0, - index * gridRewardList.cellHeight, 0, 0);
    }

    /// <summary>
    /// Skipped once the list is marked loaded. Otherwise it requests the data and empties the cache
    /// for the reply to refill.
    /// </summary>
    public void TryLoadRewardList()
    {
        if (isRewardListLoaded)
        {
            return;
        }

        GameApp.GetNetManager().SendReqActBodyLevelAward();

        lvUpRewardsInfo.Clear();
    }
}
