/*
 * Builds one VIP tier panel. Init caches its child widgets and wires the click handlers. SetLevel
 * then fills in everything keyed by the stored tier: icons, localized rights list, gift-box
 * prices, buy-button state, reward icon, opened tag and caption. Box and buy-button clicks report
 * back through the two ushort delegates, which the owner assigns before Init. The buy path checks
 * the player's tier and gift ownership before sending the purchase request. Card and icon clicks
 * open the preview window on the top layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPLevelWelfareItem : MonoBehaviour

{    public delegate void UInt16Delegate(ushort id);
     /// <summary>
     /// Invoked with the tier right after a purchase request is sent; VIPWelfareComponent uses it
     /// to record which tier was bought.
     /// </summary>
     public UInt16Delegate deleBuyClick;//购买回调
     /// <summary>
     /// Invoked with the tier when the gift box is clicked; if it is null, the click does nothing.
     /// </summary>
     public UInt16Delegate showVipBox;
     public UILabel ComponentTitleLabel;
     public UILabel WelfareTitleLabel;
     public UILabel WelfareContentLabel;
     public UILabel RewardTitleLabel;
     public UILabel RewardJinBiLabel;
     public UILabel RewardYBLabel;
     GameObject RewardCardObj;

     private LevelVIPIcon _vipIconLeft;      //左VIP等级图标
     private LevelVIPIcon _vipIconRight;     //右VIP等级图标
     private UILabel _vipLabel;              //VIP等级
     private int _vipLevel;                  //VIP等级
     private GameObject _itemTem;            //条目模板
     private UIGrid _grid;            //条目Grid
     private UILabel _vipPrice;              //VIP礼包价格
     private UILabel _originalPrice;         //原始价钱
     private GameObject _purchaseBtn;        //购买按钮
     private GameObject _boxObj;             //宝箱物体
     private UIGrid _rewardGrid;      //物品Grid
     private GameObject _rewardTemp;         //物品模板
     private UILabel _purchaseBtnCaption;       //按钮文字
     private GameObject _openedObj;             //开启标记
     private UISprite _delSprite;            //删除线
     private CommIconControl _icon;          //图标
     private UILabel _vipRightCaption;       //权限文字

     private void _AddEventLister()
     {
          UIEventListener.Get(_boxObj).onClick = _ShowBoxClick;
          UIEventListener.Get(_purchaseBtn).onClick = _BoxBuyBtnClick;
     }


     /// <summary>
     /// 添加额外奖励，在这里只有卡牌
     /// </summary>
     /// <param name="id"></param>
     public void AddActivity(int id)
     {
          // Adds a card under RightTran/CardReward, built from the pet record for id, then re-lays
          // out that grid. The id is stored on the card so _Preview can read it back. Each call
          // adds another card.
          GameObject grid = transform.Find("RightTran/CardReward").gameObject;
          CardTemplateControl card = NGUITools.AddChild(grid, RewardCardObj).GetComponent<CardTemplateControl>();
          card.CardInit(DBManager.GetDBPet().GetPetData(id).Card, false, true, 0.85f);
          grid.GetComponent<UIGrid>().Reposition();
          card.gameObject.AddComponent<UIBindData>().UserData = id;
          UIEventListener.Get(card.gameObject).onClick += _Preview;
     }

     void _Preview(GameObject go)
     {
          // The VIP window is deactivated before the preview opens at MaxLayer. The preview is
          // then given the card id that AddActivity stored.
          if (GameApp.GetUIManager().GetWnd("VIPWnd").IsOpen())
          {
               GameApp.GetUIManager().GetWnd("VIPWnd").SetActive(false);
          }
          GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
          PreviewWnd.mInstance.PreviewDBInit((int)go.GetComponent<UIBindData>().UserData, false);

          PreviewWnd.mInstance.InitWndStr("VIPWnd", "VIPWnd", "VIPWnd");
     }

     /// <summary>
     /// 设置VIP权限列表
     /// </summary>
     private void _SetVIPRights()
     {
          // With no rights record for the tier, the list stays empty. Each right is a localization
          // key looked up in the UILocal table. The template is active only while cloning, so
          // every row starts active, and it is hidden again afterwards.
          VIPRightsData data = DBManager.GetDBVIP().GetVIPRights(_vipLevel);
          if (data == null)
          {
               return;
          }

          List<string> rights = data.Rights;
          NGUITools.SetActive(_itemTem.gameObject, true);
          for (int i = 0; i < rights.Count; i++)
          {
               string rightStr = rights[i];
               string rightText = GameApp.GetLocalization().GetText("UILocal", rightStr);
               _AddItem(rightText);
          }
          NGUITools.SetActive(_itemTem.gameObject, false);
     }

     private void _AddItem(string itemReward)
     {
          // Each call adds one row under _grid and writes the text into that row's TitleLabel
          // child.
          GameObject rewards = NGUITools.AddChild(_grid.gameObject, _itemTem);

          UILabel itemContent = rewards.transform.Find("TitleLabel").GetComponent<UILabel>();
          if (itemContent != null)
          {
               itemContent.text = itemReward;
          }
     }

     public void SetLevel(int level)
     {
          // _vipLevel is stored first because every helper called below reads it instead of taking
          // a parameter.
          _vipLevel = level;
          _vipIconLeft.SetData(level);
          _vipIconRight.SetData(level);
          _vipLabel.text = string.Format("VIP{0}", level);
          _SetVIPRights();
          _SetPrice();
          _SetTitle();
          _SetRewards();
          SetBuyStatus();
          _BindIcon();
          _SetRightCaption();

          // The opened tag shows when this tier is at or below the player's tier. A player at tier
          // 5 sees it on tiers 1 to 5, and it is hidden on tier 6 and up.
          NGUITools.SetActive(_openedObj, level <= GameApp.GetMainRole().VIPLevel);
     }

     void _SetPrice()
     {
          // Both prices come from the same tier record. The strike-through width is
          // (relativeSize.x + 1) * (scale.x + 1). For example, relativeSize.x 2.5 and scale.x 20
          // give 3.5 * 21 = 73.5, so the line grows with the printed original price.
          _vipPrice.text = DBManager.GetDBVIP().GetVIPDataByID(_vipLevel).buy.ToString();
          _originalPrice.text = DBManager.GetDBVIP().GetVIPDataByID(_vipLevel).OriginalPrice.ToString();
          float scaleWidth = (_originalPrice.relativeSize.x + 1) * (_originalPrice.transform.localScale.x + 1);
          _delSprite.transform.localScale = new Vector3(scaleWidth, _delSprite.transform.localScale.y, _delSprite.transform.localScale.z);
     }

     public void SetBuyStatus()
     {
          // This method is public so the owner can refresh the button after a purchase. An owned
          // gift switches both the caption key and the button sprite; otherwise the other pair is
          // used.
          if (RoleVIPGifts.Instance().HaveGift((ushort)_vipLevel))
          {
               _purchaseBtnCaption.text = GameApp.GetLocalization().GetText("UILocal", "50165");
               _purchaseBtn.transform.Find("PriceSprite").GetComponent<UISprite>().spriteName = "quseanniu";
          }
          else
          {
               _purchaseBtnCaption.text = GameApp.GetLocalization().GetText("UILocal", "62");
               _purchaseBtn.transform.Find("PriceSprite").GetComponent<UISprite>().spriteName = "hongseanniu";
          }
     }

     //绑定图标
     private void _BindIcon()
     {
          // Only the first rule of the tier's reward is shown. If the rule lookup fails or the
          // rule list is empty, the icon is left uninitialized and has no click handler.
          VIPLevelRewardData vd = DBManager.GetDBVIP().GetVIPDataByID(_vipLevel);
          DBRewardRuleData rd = new DBRewardRuleData();
          if (DBManager.GetDBRewardRule().TryGetData(vd.RewardID, ref rd))
          {
               if (rd.ruleList.Count > 0)
               {
                    _icon.Init();
                    _icon.OnClick = _ClickPreview;
                    _icon.SetData(rd.ruleList[0]);
               }
          }
     }
     private void _ClickPreview(uint cardID)
     {
          // Unlike _Preview, this leaves the VIP window open and reaches the preview through
          // GetWnd rather than through the static instance.
          GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
          PreviewWnd wnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
          wnd.PreviewDBInit((int)cardID, false);
          wnd.InitWndStr("VIPWnd", "VIPWnd", "VIPWnd");
     }

     void _SetTitle()
     {
     }

     void _SetRewards()
     {
     }

     public void Init()
     {
          // All paths are relative to this item's transform. Init must run before SetLevel,
          // because SetLevel dereferences these fields.
          _vipIconLeft = transform.Find("LeftFrame/LevelIconTemplate").GetComponent<LevelVIPIcon>();
          _vipIconRight = transform.Find("RightFrame/LevelIconTemplate").GetComponent<LevelVIPIcon>();
          _icon = transform.Find("RightFrame/Box/Icon").GetComponent<CommIconControl>();
          _vipLabel = transform.Find("RightFrame/RightLabel").GetComponent<UILabel>();
          _delSprite = transform.Find("RightFrame/Box/Price/DelSprite").GetComponent<UISprite>();
          _grid = transform.Find("LeftFrame/ItemList/Grid").GetComponent<UIGrid>();
          _vipPrice = transform.Find("RightFrame/Box/Price/NPriceLabel").GetComponent<UILabel>();
          _originalPrice = transform.Find("RightFrame/Box/Price/OPriceLabel").GetComponent<UILabel>();
          _itemTem = transform.Find("ContentTemplate").gameObject;
          _boxObj = transform.Find("RightFrame/Box").gameObject;
          _purchaseBtn = transform.Find("RightFrame/PurchaseBtn").gameObject;
          _rewardGrid = transform.Find("RightFrame/ItemList/Grid").GetComponent<UIGrid>();
          _openedObj = transform.Find("LeftFrame/OpenTag").gameObject;
          _purchaseBtnCaption = transform.Find("RightFrame/PurchaseBtn/PriceLabel").GetComponent<UILabel>();
          _vipRightCaption = transform.Find("LeftFrame/RightLabel").GetComponent<UILabel>();

          // The tier icons cache their own children here, before SetLevel calls their SetData.
          _vipIconLeft.Init();
          _vipIconRight.Init();
          _AddEventLister();
          NGUITools.SetActive(_itemTem.gameObject, false);
     }

     void _ShowMessage()
     {
          // The null check lets the item work even if the owner never assigned the delegate.
          if (showVipBox != null)
          {
               showVipBox((ushort)_vipLevel);
          }
     }

     void _ShowBoxClick(GameObject go)
     {

          _ShowMessage();
     }

     void _BoxBuyBtnClick(GameObject go)
     {
          // There are three outcomes. Below the tier, a tip is shown. With the tier reached and
          // the gift already owned, a different tip is shown. Otherwise the request is sent. While
          // WaitingWnd is open, further clicks send nothing.
          if (GameApp.GetMainRole().VIPLevel >= _vipLevel)
          {
               if (RoleVIPGifts.Instance().HaveGift((ushort)_vipLevel))
               {
                    string str = GameApp.GetLocalization().GetText("UILocal", "50161");
                    GameApp.GetUIManager().PopTouchTipsWnd(null, str, string.Empty, "3");
               }
               else
               {
                    if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
                    {
                         GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
                         // The waiting window opens first, and deleBuyClick fires right after the
                         // request, so the owner records the tier as the request is sent.
                         GameApp.GetNetManager().ReqBuyVipBox((ushort)_vipLevel);
                         if (deleBuyClick != null)
                         {
                              deleBuyClick((ushort)_vipLevel);
                         }
                    }
               }
          }
          else
          {
               string str = GameApp.GetLocalization().GetText("UILocal", "50159");
               GameApp.GetUIManager().PopTouchTipsWnd(null, str, string.Empty, "3");
          }
     }

     //设置权限提示文字
     private void _SetRightCaption()
     {
          // Caption keys are consecutive from 50527, so tier 3 uses key "50530".
          string vipKey = (50527 + _vipLevel).ToString();
          _vipRightCaption.text = GameApp.GetLocalization().GetText("UILocal", vipKey);
     }
}
