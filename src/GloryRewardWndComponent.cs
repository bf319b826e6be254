/*
 * Builds the glory reward list. SetOpenFrameReward stores the opened reward IDs, clears the grid
 * and adds one row for each frame reward database entry by cloning the hidden "GloryRewardItem"
 * template from CollectionWnd. Each row's enable flag is the frame component's IsConditionMeet
 * result for that entry's condition. InitRightBtns adds a return button, and clicking it destroys
 * the button group and sends CollectionWnd back to its previous mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class GloryRewardWndComponent : MonoBehaviour
{
    public UIGrid gridRewardsSet = null;
    private GameObject goGloryRewardItemPrefab = null;
    /// <summary>
    /// Replaced on each SetOpenFrameReward call. _GloryRewardIsOpen searches it.
    /// </summary>
    private uint[] _openFrameReward = null;

    //test data
    public int CurrentGloryPoints {get ; set;}
    public int MaxGloryPoints { get; set; }
    private ButtonGroup _buttonGroup = null;
    // Use this for initialization
    private void Start()
    {
        AddReference();
        AddEventListener();
        AttachUICamera();
    }

    private void AddReference()
    {
        // The template is looked up only once. It also runs at the start of LoadGloryRewards, in
        // case that call comes before Start.
        if (null == goGloryRewardItemPrefab)
        {
            goGloryRewardItemPrefab = GameApp.GetUIManager().GetWnd("CollectionWnd").WndRootGameobject.transform.Find("GloryRewardItem").gameObject;
        }
    }

    private void AttachUICamera()
    {
        SetUICameraForAnchor("Anchor-Center");
        SetUICameraForAnchor("Anchor-Right");
        SetUICameraForAnchor("Anchor-Top");
    }

    private void AddEventListener()
    {
    }

    private void OnBtnReturnClicked(GameObject go)
    {
        CollectionWnd wnd = GameApp.GetUIManager().GetWnd("CollectionWnd") as CollectionWnd;
        if (wnd != null)
        {
            wnd.GotoPreviousWnd();
        }
    }

    private void LoadGloryRewards()
    {
        AddReference();
        _ClearGloryRewards();
        Dictionary<int, FrameRewardData> frameRewardData = DBManager.GetDBFrameReward().GetFrameRewardDBData();
        // Counts entries in dictionary enumeration order, starting at 0. The count becomes each
        // row's name.
        int sortId = 0;
        foreach (KeyValuePair<int, FrameRewardData> pair in frameRewardData)
        {
            CollectionWnd wnd = GameApp.GetUIManager().GetWnd("CollectionWnd") as CollectionWnd;
            AddGloryRewardItem(sortId, pair.Value.Type, pair.Value.Num, pair.Value.Condition, wnd.FrameWndComp.IsConditionMeet(pair.Value.Condition));
            sortId++;
        }

        // Runs after all rows are added, so the grid lays them out in a single pass.
        gridRewardsSet.Reposition();
    }

    public void SetOpenFrameReward(uint[] arr)
    {
        _openFrameReward = arr;
        LoadGloryRewards();
    }

    /// <summary>
    /// Linear search. A null or empty array gives false for any ID.
    /// </summary>
    private bool _GloryRewardIsOpen(int id)
    {
        if (_openFrameReward == null || _openFrameReward.Length == 0)
        { 
            return false;
        }
        
        for(int i = 0; i < _openFrameReward.Length; ++i)
        {
            if (_openFrameReward[i] == id)
            { 
                return true;
            }
        }

        return false;
    }

    private void AddGloryRewardItem(int sortId, int rewardType, int rewardNum, int condition, bool enable)
    {
        // The template is activated so the clone starts active, then deactivated again so the
        // template stays hidden in the window.
        goGloryRewardItemPrefab.SetActive(true);
        GloryRewardItem item = NGUITools.AddChild(gridRewardsSet.gameObject, goGloryRewardItemPrefab).GetComponent<GloryRewardItem>();
        goGloryRewardItemPrefab.SetActive(false);
        item.SetRewardInfo(rewardType, rewardNum, condition, enable);
        // Zero-padded to ten digits, so sortId 7 becomes "0000000007". As strings, the names then
        // sort in the same order as the numbers.
        item.gameObject.name = sortId.ToString("d10");
    }

    private void AddEmptyRewardItem(int sortId)
    {
        goGloryRewardItemPrefab.SetActive(true);
        GloryRewardItem item = NGUITools.AddChild(gridRewardsSet.gameObject, goGloryRewardItemPrefab).GetComponent<GloryRewardItem>();
        goGloryRewardItemPrefab.SetActive(false);
        item.SetEmptyReward();
        item.gameObject.name = sortId.ToString("d10");
    }

    private void _ClearGloryRewards()
    {
        // The children are collected first so the destroy loop does not index a child list that
        // destruction may change.
        GameObject[] childs = new GameObject[gridRewardsSet.transform.childCount];
        for (int i = 0; i < gridRewardsSet.transform.childCount; ++i )
        {
            childs[i] = gridRewardsSet.transform.GetChild(i).gameObject;
        }

        for (int i = 0; i < childs.Length; ++i)
        { 
            NGUITools.Destroy(childs[i]);
        }
    }
    private void SetUICameraForAnchor(string anchorObjectName)
    {
        Transform anchorTransform = transform.Find(anchorObjectName);
        if (null != anchorTransform)
        {
            UIAnchor uiAnchor = anchorTransform.GetComponent<UIAnchor>();
            if (null != uiAnchor)
            {
                uiAnchor.uiCamera = GameApp.GetUIManager().GetUICamera();
            }
        }
    }

    private void SetLabelContent(UILabel label, string content)
    {
        if (null != label)
        {
            label.text = content;
        }
    }
    public void InitRightBtns()
    {
        // The group is created only once per life. A return click nulls it, so the next call
        // creates it again.
        if (null == _buttonGroup)
        {
            _buttonGroup = NGUITools.AddChild(gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            _buttonGroup.transform.position += new Vector3(0.0f, 0.0f, -0.1f);
        }

        _buttonGroup.SetDraggable(false);        
        // Only position 4 is set up, as the return button.
        _buttonGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", null, 24.0f, 1.0f, false);

        _buttonGroup.GetButtonByPos(4).SetClickedEventListener(_OnReturnBtnClicked);
    }

    private void _OnReturnBtnClicked(GameObject go)
    {
        // The group is destroyed before the mode switch, so the next InitRightBtns call adds a new
        // one.
        DestroyButtonGroup();
        CollectionWnd wnd = GameApp.GetUIManager().GetWnd("CollectionWnd") as CollectionWnd;
        if (wnd != null)
        {
            wnd.GotoPreviousWnd();
        }
    }

    /// <summary>
    /// Expects a group created by InitRightBtns, because _buttonGroup is dereferenced without a
    /// null check.
    /// </summary>
    public void DestroyButtonGroup()
    {
        NGUITools.Destroy(_buttonGroup.gameObject);
        _buttonGroup = null;
    }
}
