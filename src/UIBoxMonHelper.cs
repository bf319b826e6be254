/*
 * Panel listing box helpers or monster attackers. AddHelper and AddAttacker only queue HelperItem
 * entries with no visible object. Each frame, Update creates the missing rows under the focus
 * control, offsets each by its list index and names it by user ID so a focused row can be mapped
 * back to its item. Update also reconfigures the three buttons of the BoxMonHelperWnd group every
 * frame. The focus callbacks track the selected row, and the buttons send friend requests, show
 * player info or close the window. Refresh destroys all rows and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

public class UIBoxMonHelper : BaseUIPanel
{
  public GameObject[]     TabPanels = new GameObject[2];
  public GameObject       ReturnBtn;
  public GameObject       ListParent;              // List node that contains helpers;
  public GameObject       GridObject;

  List<HelperItem>        mHelperList = new List<HelperItem>();
  UIGrid                  mGrid;
  FocusOnTarget           mFocusCtrl;
  GameObject              mItemPrefab;
  float                   mCellHeight;
   
  GameObject              mSelectedItem;
  ButtonGroup             mBtnGroup;
  bool                    isRequestAllHelper = false;
  /// <summary>
  /// Set in Awake, so it refers to the most recently awakened panel.
  /// </summary>
  public static UIBoxMonHelper Instance;
  public bool IsRequestAllHelper
  {
      get { return isRequestAllHelper;}
  }

  void Awake()
  {
    Instance = this;
  }

  // Use this for initialization
  void Start()
  {
    mFocusCtrl = ListParent.GetComponent<FocusOnTarget>();
    if (mFocusCtrl != null)
    {
      mFocusCtrl.OnItemFocused       = OnItemFocused;
      mFocusCtrl.OnItemCancelFocused = OnItemCanceledFocus;
    }

    mGrid = GridObject.GetComponent<UIGrid>();
    // The grid cell height is scaled down by 320 and used as the per-row world offset; for example
    // a cell height of 160 gives 0.5 per row.
    mCellHeight = mGrid.cellHeight / 320f;
  }

  void Update()
  {
    int row = 0;
    // row counts every item, existing or new, so a newly created row is offset by its list index;
    // item 3 with a 0.5 offset sits 1.5 lower.
    for (int item_i = 0; item_i < mHelperList.Count; item_i++)
    {
      if (mHelperList[item_i].IsNull())
      {
        Object tmpHelperTemp = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/HelperTemplate");
        GameObject tmpHelper = tmpHelperTemp as GameObject;
        GameObject newHelper = NGUITools.AddChild(mFocusCtrl.gameObject, tmpHelper);
        newHelper.transform.position -= new Vector3(0, mCellHeight * row, 0);
        mHelperList[item_i].SetObject(newHelper);
        // The user ID as the object name is what GetSelectedItem parses back to find the item.
        newHelper.name = mHelperList[item_i].GetHelperID().ToString();
      }
      else
      {
        mHelperList[item_i].Update();
      }
      row++;
    }

    UpdateBtnGroup();
  }

  private void UpdateBtnGroup()
  {
    // Looked up lazily and retried each frame until the window exists.
    if (mBtnGroup == null)
    {
      BoxMonHelperWnd wnd = GameApp.GetUIManager().GetWnd("BoxMonHelperWnd") as BoxMonHelperWnd;
      if (wnd != null)
      {
        mBtnGroup = wnd.GetButtonGroup();
      }
    }

    if (mBtnGroup != null)
    {
      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_CENTER).SetButtonIcon("ShenQingHaoYou");
      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_CENTER).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_CENTER).SetButtonText("30617");
      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_CENTER).SetClickedEventListener(OnReqFriendBtnClicked);

      // The center button is enabled only when the focused row still resolves to a list entry.
      if (GetSelectedItem() != null)
      {
        mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_CENTER).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
      }
      else
      {
        mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_CENTER).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
      }

      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LEFT).SetButtonIcon("QuanBuShenQing");
      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LEFT).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LEFT).SetButtonText("30618");
      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LEFT).SetClickedEventListener(OnReqFriendAllBtnClicked);

      if (mHelperList.Count > 0)
      {
        mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LEFT).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
      }
      else
      {
        mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LEFT).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
      }

      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT).SetButtonIcon("FanHui");
      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT).SetButtonText("30015");
      mBtnGroup.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RIGHT).SetClickedEventListener(OnReturnBtnClicked);
    }
  }
  void OnItemFocused(GameObject item)
  {
    UISprite background = item.transform.Find("Background").GetComponent<UISprite>();
    background.spriteName = "LiTiDiBanXuanZhongTai";
    // Selection persists after focus is cancelled, because OnItemCanceledFocus only restores the
    // sprite.
    mSelectedItem = item;
  }

  void OnItemCanceledFocus(GameObject item)
  {
    UISprite background = item.transform.Find("Background").GetComponent<UISprite>();
    background.spriteName = "LiTiDiBan";
  }

  public override void Refresh()
  {
    // mSelectedItem is not reset here, but a destroyed row compares equal to null, so
    // GetSelectedItem then returns null.
    for (int helper_i = 0; helper_i < mHelperList.Count; helper_i++ )
      mHelperList[helper_i].Remove();

    mHelperList.Clear();
  }

  public void AddAttacker(TMonsterATKEDList atkRecord)
  {
    HelperItem newHelper = new HelperItem();
    // isKiller becomes true only for the value 1. uUserLevel goes into the vipLevel argument,
    // which HelperItem.SetObject later passes on as userLevel.
    newHelper.Init(true, atkRecord.unUserID, atkRecord.szPlayerName, atkRecord.unCaptainDBID, atkRecord.uUserLevel,
                   atkRecord.uVipLevel, atkRecord.unTeamLevel, atkRecord.unDamage, atkRecord.uCapatinCardLevel, (1 == atkRecord.isKiller), OnDetailInfoBtnClicked);
    Debuger.Log("================================ Add Monster Attacker-User: " + atkRecord.unUserID + ", DBID: "  + atkRecord.unCaptainDBID + ", Name: " + atkRecord.szPlayerName + ", Dmg: " + atkRecord.unDamage);
    mHelperList.Add(newHelper);

  }

  public void AddHelper(TBoxHelpedUserList record)
  {
    HelperItem newHelper = new HelperItem();
    newHelper.Init(record, OnDetailInfoBtnClicked);
    mHelperList.Add(newHelper);
  }

  HelperItem GetSelectedItem()
  {
    if (mSelectedItem != null)
    {
      // The name was set from the user ID in Update, so it parses; the search returns the first
      // item with that ID.
      ulong userID = ulong.Parse(mSelectedItem.name);

      for (int helper_i = 0; helper_i < mHelperList.Count; helper_i++)
      {
        if (mHelperList[helper_i].GetHelperID() == userID)
        {
          return mHelperList[helper_i];
        }
      }
    }

    return null;
  }

  void SendReqAddFriend(uint friendID, bool bPopMsg = true)
  {
    // Never invites the player's own ID; the tip is shown only when bPopMsg is true.
    if (GameApp.GetNetManager().m_UserID != friendID)
    {
      GameApp.GetNetManager().SendReqInviteFriend_GS(friendID);
    }
    else if (bPopMsg)
    {
      string strTips = GameApp.GetLocalization().GetText("TipsLocal", "79");

      GameApp.GetUIManager().PopNotifyMessageWnd(strTips, true, null);
    }

  }

  void ShowPlayerInfo(uint friendID, string friendName, uint dbID)
  {
    GameApp.GetUIManager().OpenWnd("CharInfoWnd", true, true, eUILayer.MaxLayer);
    // For the player's own ID, the main role's name and captain DB id are used instead of the
    // row's values.
    if (friendID == GameApp.GetMainRole().UserID)
    {
        UICharInfo.Instance.Init(true, GameApp.GetMainRole().UserID, GameApp.GetMainRole().PlayerName,
                                 (uint)CardData.Instance().GetCaptainDBID(), string.Empty, false);
    }
    else
    {
      UICharInfo.Instance.Init(false, friendID, friendName, dbID, string.Empty, false);
    }
    Debuger.Log("================================= Player Info: " + friendID + ", " + friendName + ", " + dbID);
  }

  void OnDetailInfoBtnClicked(GameObject go)
  {
    Debuger.Log("================================OnDetailInfoBtnClicked");
    HelperItem tmpItem = GetSelectedItem();
    if (tmpItem != null)
    {
      ShowPlayerInfo(tmpItem.GetHelperID(), tmpItem.GetHelperName(), tmpItem.GetHelperDBID());
      Debuger.Log("=============================================== Helper: " + tmpItem.GetHelperID() + ", " + GameApp.GetMainRole().UserID);
    }
  }

  void OnReqFriendBtnClicked(GameObject go)
  {
    Debuger.Log("================================OnReqFriendBtnClicked");
    HelperItem tmpItem = GetSelectedItem();
    if (tmpItem != null)
    {
      SendReqAddFriend(tmpItem.GetHelperID());
    }
    // IsRequestAllHelper reports false after a single request and true after a request to all.
    isRequestAllHelper = false;
  }

  void OnReqFriendAllBtnClicked(GameObject go)
  {
    Debuger.Log("================================OnReqFriendAllBtnClicked");
    // Each request is sent with bPopMsg false, so inviting your own ID adds no extra popup and
    // only one summary tip appears. With an empty list nothing is sent and only the flag is set.
    if (mHelperList.Count > 0)
    {
      for (int helper_i = 0; helper_i < mHelperList.Count; helper_i++)
      {
        SendReqAddFriend(mHelperList[helper_i].GetHelperID(), false);
      }
      string msg = GameApp.GetLocalization().GetText("TipsLocal", "78");
      GameApp.GetUIManager().PopNotifyMessageWnd(msg, true, null);
    }
    else
    {
      for (int helper_i = 0; helper_i < mHelperList.Count; helper_i++)
      {
        SendReqAddFriend(mHelperList[helper_i].GetHelperID());
      }
    }
    isRequestAllHelper = true;
  }

  void OnReturnBtnClicked(GameObject go)
  {
    GameApp.GetUIManager().CloseWnd("BoxMonHelperWnd");
  }
}
