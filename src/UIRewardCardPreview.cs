/*
 * Preview list of reward cards. InitCards copies the given parameters and makes one RewardCardItem
 * per card. Each frame Update gives every item that lacks a scene object a new template object,
 * placed one row lower per index, and pushes stats into the objects of the rest. RewardCardItem
 * loads name, stats and texture in its constructor, and clicking its focused object opens a larger
 * preview for cards that are not special.
 */
using System.Collections.Generic;

using System;
using ProtoBuf;
using UnityEngine;

public class RewardCardItem
{
    GameObject mObject;
    RewardCardTemplateControl mCardCtrl;

    bool mbIsRemoved = false;

    bool mbAskedData = false;

    bool mbIsSelected = false;

    FocusOnTarget mFocusCtrl;

    #region DataField

    UInt32 mCardDBID;
    string mStrTex = string.Empty;
    string mStrName = string.Empty;
    int mAtk;
    int mCost;
    int mHp;
    string mStrOp = string.Empty;
    bool mbSuper;
    bool mbIsChip;
    int mLevel = 1;
    #endregion
    /// <summary>
    /// Special card ids get zero stats, a name from CommonFunc and their id as texture name. Other
    /// ids read cost, HP, attack, name and card texture from a Pet built with the id and 0, and
    /// chips get an extra localized suffix on the name.
    /// </summary>
    public RewardCardItem(UInt32 dbID, bool bSpecialCard, bool isChip)
    {
        mCardDBID = dbID;
        if (CommonFunc.IsSpecialCard((int)dbID))
        {
            mCost = 0;
            mHp = 0;
            mAtk = 0;
            mStrName = CommonFunc.GetSpecialCardNameString((int)dbID);
            mStrTex = dbID.ToString();

        }
        else
        {
            Pet pet = new Pet((int)dbID, 0);
            mCost = pet.DBData.Cost;
            mHp = pet.DBData.HP_Value;
            mAtk = pet.DBData.ATK_Value;
            mStrName = GameApp.GetLocalization().GetText("CardNameLocal", pet.DBData.NameID) + (isChip ? GameApp.GetLocalization().GetText("UILocal", "10160") : string.Empty);
            mStrTex = pet.DBData.Card;
        }
        mbIsChip = isChip;
    }

    public void Init(FocusOnTarget focusCtrl)
    {
        mFocusCtrl = focusCtrl;
    }

    public void SetSelected(bool bSelected)
    {
        mbIsSelected = bSelected;
    }
    /// <summary>
    /// True means the item still needs a scene object; the panel's Update then creates one instead
    /// of calling Update.
    /// </summary>
    public bool IsNull()
    {
        return !mbIsRemoved && mObject == null;
    }

    public bool IsRemoved()
    {
        return mbIsRemoved;
    }
    /// <summary>
    /// Requires a live object; its local position is handed to the focus control so the remaining
    /// list can close the gap.
    /// </summary>
    public void Remove()
    {
        Vector3 missingPosition = mObject.transform.localPosition;

        UnityEngine.Object.Destroy(mObject);

        if (mFocusCtrl != null)
        {
            mFocusCtrl.MissingItemPosition = missingPosition;
            mFocusCtrl.AdjustAfterMissingItem();
        }
    }

    public void SetObject(GameObject obj)
    {
        if (obj != null)
        {
            mObject = obj;
            mCardCtrl = mObject.GetComponent<RewardCardTemplateControl>();

            FocusableContents focus = mObject.GetComponent<FocusableContents>();

            if (focus != null)
            {
                // Clicking the already focused object opens the preview.
                focus.OnFocusedItemClicked = OnOpBtnClicked;
            }
        }
    }

    public bool IsObjectEqual(GameObject obj)
    {
        if (mObject != null)
        {
            // Matches by object name only; returns false while no object is set.
            return mObject.name == obj.name;
        }
        return false;
    }

    void OnOpBtnClicked(GameObject go)
    {
        // Special cards have no preview.
        if (CommonFunc.IsSpecialCard((int)mCardDBID))
            return;

        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.InitCards(new CardShowParam[] { new CardShowParam(mCardDBID) });
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, string.Empty);

        Debuger.Log("================================================ OpBtnClicked");
    }

    void DataToCtrls()
    {
        if (mCardCtrl != null)
        {
            mCardCtrl.SetAtk(mAtk.ToString());
            mCardCtrl.SetCost(mCost.ToString());
            mCardCtrl.SetHp(mHp.ToString());
            mCardCtrl.SetItemName(mStrName);
            mCardCtrl.SetSuper(mbSuper ? "SUPER" : string.Empty);
            mCardCtrl.SetTex(mStrTex, CommonFunc.IsSpecialCard((int)mCardDBID));

            mCardCtrl.SetLevel(mLevel.ToString(),CommonFunc.IsSpecialCard((int)mCardDBID));
            mCardCtrl.Sprt_Chip.enabled = mbIsChip;
        }
    }

    /// <summary>
    /// Copies data to the controls every frame; an item flagged removed that still has an object is
    /// destroyed here.
    /// </summary>
    public void Update()
    {
        DataToCtrls();

        if (mbIsRemoved && mObject != null)
        {
            Remove();
        }
    }
}
public class UIRewardCardPreview : BaseUIPanel
{
    public static UIRewardCardPreview Instance;

    public GameObject ReturnBtn;

    public GameObject ListParent;

    public GameObject GridObject;
    UIGrid mGrid;

    FocusOnTarget mFocusCtrl;

    private GameObject mItemPrefab;

    float mCellHeight;

    List<RewardCardItem> mCardItemList = new List<RewardCardItem>();

    CardShowParam[] mCardList;

    ButtonGroup mBtnGroup;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        mFocusCtrl = ListParent.GetComponent<FocusOnTarget>();
        if (mFocusCtrl != null)
        {
            mFocusCtrl.OnItemFocused = OnItemFocused;
            mFocusCtrl.OnItemCancelFocused = OnItemCanceledFocus;
        }

        mGrid = GridObject.GetComponent<UIGrid>();

        // Row step: cell height divided by 320, e.g. 128 gives 0.4.
        mCellHeight = mGrid.cellHeight / 320.0f;
    }
    void OnItemFocused(GameObject item)
    {
        UISprite spBackground = item.transform.Find("Background").GetComponent<UISprite>();
        spBackground.spriteName = "LiTiDiBanXuanZhongTai";
    }

    void OnItemCanceledFocus(GameObject item)
    {
        UISprite spBackground = item.transform.Find("Background").GetComponent<UISprite>();
        spBackground.spriteName = "LiTiDiBan";
    }

    void OnReturnBtnClicked(GameObject go)
    {
        Debuger.Log("=============================================OnReturnBtnClicked");
        GameApp.GetUIManager().CloseWnd("RewardCardPreviewWnd");
    }

    void AddCard(UInt32 dbID, bool bSpecialCard, bool isChip)
    {
        RewardCardItem _tmp = new RewardCardItem(dbID, bSpecialCard, isChip);
        _tmp.Init(mFocusCtrl);
        mCardItemList.Add(_tmp);
    }

    // Update is called once per frame
    void Update()
    {
        // Rows are numbered over all items, so item i is placed i * mCellHeight below the spawn
        // position.
        int _IdleIndex = 0;
        for (int i = 0; i < mCardItemList.Count; i++)
        {
            if (mCardItemList[i].IsNull())
            {
                GameObject prefabLoading = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/RewardCardTemplate") as GameObject;
                GameObject inst = NGUITools.AddChild(mFocusCtrl.gameObject, prefabLoading);
                inst.transform.position -= new Vector3(0, mCellHeight * _IdleIndex, 0);

                mCardItemList[i].SetObject(inst);
            }
            else
            {
                mCardItemList[i].Update();
            }
            _IdleIndex++;
        }

        UpdateBtnGroup();
    }

    void UpdateBtnGroup()
    {
        // Borrows BoxMonInfoWnd's button group and sets only the return button at position 4,
        // again every frame.
        if (mBtnGroup == null)
        {
            BoxMonInfoWnd wnd = GameApp.GetUIManager().GetWnd("BoxMonInfoWnd") as BoxMonInfoWnd;
            if (wnd != null)
            {
                mBtnGroup = wnd.GetButtonGroup();
            }
        }

        if (mBtnGroup != null)
        {
            mBtnGroup.GetButtonByPos(4).SetButtonIcon("FanHui");
            mBtnGroup.GetButtonByPos(4).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
            mBtnGroup.GetButtonByPos(4).SetButtonText("30015");
        }
    }
    public override void Refresh()
    {

    }

    /// <summary>
    /// Items are appended rather than replaced, so two calls show both sets while mCardList holds
    /// only the latest array.
    /// </summary>
    public void InitCards(CardShowParam[] cardList)
    {
        mCardList = new CardShowParam[cardList.Length];
        for (int i = 0; i < mCardList.Length; i++)
        {
            mCardList[i] = cardList[i];
            AddCard(mCardList[i].mDBId, mCardList[i].mbSpecialCard, mCardList[i].mIsChip);
        }


    }
}
