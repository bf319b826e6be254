/*
 * Drives a shop window whose item list comes from the RoleMystericalShop singleton and whose
 * prices come from DBManager tables. Init caches child widgets, and SetVisible subscribes to shop
 * and role events and rebuilds the grid. A refresh request disables the button and opens a waiting
 * window. The shop's refreshed event then slides the old grid out, rebuilds it, slides it back in
 * and re-enables the button. Buying goes through a confirm box to the owner's OnConfirm, then
 * RequestBuy. Update counts down to the next free refresh every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Init must run before SetVisible or Update, since every other method uses the widgets it caches.
/// </summary>
public class MysteryShopComponent : MonoBehaviour
{
    public UIDelegate.VoidDelegate DeleHiddenForIconOpen;
    public UIDelegate.VoidDelegate DeleShowForIconClose;
    public UIDelegate.VoidDelegate OnConfirm;
    public UIDelegate.UintDelegate OnShowCard;
    public UIDelegate.VoidDelegate DeleOpenRecharge;

    /// <summary>
    /// Seconds left until the next free refresh, as a float so Update can subtract Time.deltaTime.
    /// At zero or below it is reloaded from the server time point.
    /// </summary>
    float _nexttime = 0.0f;

    UIGrid _grid;
    UIDraggablePanel _panel;
    GameObject _itemPrefareObj;
    /// <summary>
    /// The highlighted grid item that buy, confirm and success handling act on. It is cleared on
    /// every rebuild and reassigned by _AddItem.
    /// </summary>
    MysteryShopTemplate _selectedItem;

    List<MysteryShopTemplate> _list = new List<MysteryShopTemplate>();
    /// <summary>
    /// Items keyed by slot ID; a second item with the same slot ID replaces the first.
    /// </summary>
    Dictionary<int, MysteryShopTemplate> _dic = new Dictionary<int, MysteryShopTemplate>();

    /// <summary>
    /// Subscription counter kept at 0 or 1, so repeated SetVisible calls never attach or detach the
    /// handlers twice.
    /// </summary>
    int _regCount = 0;

    UILabel _refleshCostLabel;      // 购买费
    UILabel _yuanBaoLabel;          // 元宝
    UILabel _refleshLingLabel;      // 领数
    UILabel _leftRefleshChangeNumLabel;     // 免费次数
    UISprite _refleshYuanBaoSprite;     // 元宝图标
    UILabel _refleshYuanBaoCaption;     // 元宝数值
    UILabel _jiangHunNumLabel;          // 卡魂
    UILabel _nextRefleshTimeLabel;      // 下次刷新时间
    UILabel _faBaoJinHuaNumLabel;


    GameObject _refleshBtn;

    /// <summary>
    /// Resting local position of the grid; the slide animations start and end here.
    /// </summary>
    Vector3 _endPosition = new Vector3(-167, -75, 0f);
    /// <summary>
    /// Scroll panel position and clip range that _Reposition restores, so a rebuilt list always
    /// starts from the same scroll state.
    /// </summary>
    Vector3 _pannelPos = new Vector3(-22.0f, 135.0f, -1.0f);
    Vector4 _panelSize = new Vector4(36.0f, -184.5f, 794.0f, 356.0f);
    /// <summary>
    /// Base position that the animation step callbacks add their offsets to.
    /// </summary>
    Vector3 _position = new Vector3();

    /// <summary>
    /// True between a refresh request made here and the end of its animation or an error. It
    /// decides whether a refreshed event animates or rebuilds at once.
    /// </summary>
    bool _isRefleshing = false;

    GameObject _colider;
    UILabel _JinBiNumLabel;         // 金币

    public void Init()
    {
        // transform.Find returns null for a missing path, so a renamed child makes the chained
        // GetComponent throw here.
        _grid = transform.Find("Panel/MainGrid").GetComponent<UIGrid>();
        _panel = transform.Find("Panel").GetComponent<UIDraggablePanel>();
        _itemPrefareObj = transform.Find("Template").gameObject;

        _refleshCostLabel = transform.Find("FeatInfo/LabelGroup/Level/Label").GetComponent<UILabel>();
        _yuanBaoLabel = transform.Find("FeatInfo/LabelGroup/Yuanbao/Label").GetComponent<UILabel>();
        _refleshLingLabel = transform.Find("FeatInfo/LabelGroup/Ring/Label").GetComponent<UILabel>();
        _nextRefleshTimeLabel = transform.Find("FeatInfo/LabelGroup/FeatNum/Label").GetComponent<UILabel>();
        _leftRefleshChangeNumLabel = transform.Find("FeatInfo/LabelGroup/FreeTime/Label").GetComponent<UILabel>();
        _refleshYuanBaoSprite = transform.Find("FeatInfo/LabelGroup/Level/FeatSprite").GetComponent<UISprite>();
        _refleshYuanBaoCaption = transform.Find("FeatInfo/LabelGroup/Level/CaptionR").GetComponent<UILabel>();

        _jiangHunNumLabel = transform.Find("FrameTop/NumLabel").GetComponent<UILabel>();
        _faBaoJinHuaNumLabel = transform.Find("FrameJinHua/NumLabel").GetComponent<UILabel>();

        _refleshBtn = transform.Find("FeatInfo/ShopBtn").gameObject;

        _colider = transform.Find("Colider").gameObject;
        _JinBiNumLabel = transform.Find("FrameJinbi/NumLabel").gameObject.GetComponent<UILabel>();
        UIEventListener.Get(_refleshBtn).onClick = _RefleshBtnOnClick;
        _JinBiNumLabel.text = GameApp.GetMainRole().Gold.ToString();
    }

    public void SetVisible(bool isVisible)
    {
        // Only the 0→1 and 1→0 transitions change subscriptions; a duplicate show or hide leaves
        // them as they are.
        if (isVisible && _regCount == 0)
        {
            RegDelegate();
            _regCount++;
        }
        else if (!isVisible && _regCount == 1)
        {
            RemoveDelegate();
            _regCount--;
        }

        // Each show rebuilds the grid and all counters, even when already subscribed.
        if (isVisible)
        {
            _Reflesh();
        }
    }

    public void RegDelegate()
    {
        RoleMystericalShop.Instance().OnError += _Error;
        RoleMystericalShop.Instance().OnRefleshTimedChanged += _SetFreeTimeNum;
        RoleMystericalShop.Instance().OnTimedChanged += _SetNextFreeTime;
        RoleMystericalShop.Instance().OnSuccess += _ShowSuccess;

        RoleMystericalShop.Instance().OnRefleshedCall += _StartFlowOut;
        // Both the card-soul event and the shop-token event write to the same _jiangHunNumLabel.
        GameApp.GetMainRole().OnCardSoulChanged += _SetJianHunNum;
        GameApp.GetMainRole().OnMYSTICAL_SHOP_TOKEN_Changed += _SetJianHunNum;

        GameApp.GetMainRole().OnEQUIP_DISTILLATChanged += _SetFaBaoJinHuaNum;

    }

    void _Reflesh()
    {
        _BindItem();
        _SetNum();
    }

    /// <summary>
    /// Handler for the shop's refreshed event. If this view did not start the refresh, it rebuilds
    /// at once with no animation. Otherwise it tweens the grid left and rebuilds when the tween
    /// ends.
    /// </summary>
    void _StartFlowOut()
    {
        _yuanBaoLabel.text = GameApp.GetMainRole().DiamondNum.ToString();
        _CloseWaitingWnd();
        _Reposition();

        // Resetting the base first makes AnimStep2 slide from the rest point. At value 1 the grid
        // sits at x = -167 - 960 = -1127.
        _position = _endPosition;
        if (!_isRefleshing)
        {
            _Reflesh();
            return;
        }
        iTween.ValueTo(gameObject,
            iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", 0.2f,
            "easetype", iTween.EaseType.easeInCirc,
            "onupdatetarget", gameObject,
            "onupdate", "AnimStep2",
            "oncompletetarget", gameObject,
            "oncomplete", "AnimStep3",
            "ignoretimescale", false
            ));
    }

    void _Reposition()
    {
        // Stopping the spring, coroutines and momentum first keeps an in-progress drag from moving
        // the panel after its position is restored.
        _panel.DisableSpring();
        _panel.StopAllCoroutines();
        _panel.momentumAmount = 0.0f;
        _panel.transform.localPosition = _pannelPos;
        _panel.panel.clipRange = _panelSize;
        _panel.ResetPosition();
        _grid.Reposition();
    }

    /// <summary>
    /// Starts the grid 372 units below its rest point and tweens it upward. AnimStep5 then snaps it
    /// to _endPosition.
    /// </summary>
    void _SetFlowIn()
    {
        _grid.transform.localPosition = _endPosition + new Vector3(0, -372, 0.0f);
        _position = _endPosition + new Vector3(0, -372, 0.0f);
        iTween.ValueTo(gameObject,
            iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", 0.2f,
            "easetype", iTween.EaseType.easeInOutCirc,
            "onupdatetarget", gameObject,
            "onupdate", "AnimStep4",
            "oncompletetarget", gameObject,
            "oncomplete", "AnimStep5",
            "ignoretimescale", false
            ));
    }


    void AnimStep2(float value)
    {
        _grid.transform.localPosition = _position + new Vector3(-value * 960, 0, 0.0f);
    }

    void AnimStep3()
    {
        _Reflesh();
        _SetFlowIn();
    }

    void AnimStep4(float value)
    {
        // Only y is animated, while x and z keep their current values. At value 1, y = -75 - 372 +
        // 400 = -47, which AnimStep5 then corrects to -75.
        _grid.transform.localPosition = new Vector3(_grid.transform.localPosition.x, _position.y, _grid.transform.localPosition.z) + new Vector3(0, value * 400, 0.0f); ;
    }

    /// <summary>
    /// Final step of a refresh: it snaps the grid into place, re-enables the refresh button through
    /// _EndReflesh, and restores the scroll panel.
    /// </summary>
    void AnimStep5()
    {
        _grid.transform.localPosition = _endPosition;
        _panel.ResetPosition();
        _grid.Reposition();

        _EndReflesh();
        _Reposition();
    }

    /// <summary>
    /// Must detach exactly the handlers RegDelegate attached. Otherwise the singletons keep calling
    /// into this component after it is hidden.
    /// </summary>
    public void RemoveDelegate()
    {
        RoleMystericalShop.Instance().OnError -= _Error;
        RoleMystericalShop.Instance().OnRefleshTimedChanged -= _SetFreeTimeNum;
        RoleMystericalShop.Instance().OnTimedChanged -= _SetNextFreeTime;
        RoleMystericalShop.Instance().OnSuccess -= _ShowSuccess;

        RoleMystericalShop.Instance().OnRefleshedCall -= _StartFlowOut;
        GameApp.GetMainRole().OnCardSoulChanged -= _SetJianHunNum;
        GameApp.GetMainRole().OnMYSTICAL_SHOP_TOKEN_Changed -= _SetJianHunNum;

        GameApp.GetMainRole().OnEQUIP_DISTILLATChanged -= _SetFaBaoJinHuaNum;
    }

    public void RequestBuy()
    {
        if (_selectedItem == null)
        {
            return;
        }

        // The open waiting window acts as a lock, so a second tap during a pending purchase sends
        // no second request.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().BuyPrestigeShopItem(_selectedItem.SlotData.iSlotID);
            // The Colider object stays shown until _ShowSuccessMessage or _Error hides it.
            _SetColiderEnable(true);
        }

      
    }

    public void PopupConfirm()
    {
        if (_selectedItem == null)
        {
            return;
        }

        string confirmText = _GetConfirmText(_selectedItem.Data);

        // The OK button goes to _OnConfirm, which forwards to the owner's OnConfirm delegate.
        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(_OnConfirm, null, confirmText, string.Empty, "1", "2");
    }

    void Update()
    {
        _RefleshTime();
    }

    void _OnConfirm()
    {
        if (OnConfirm != null)
        {
            OnConfirm();
        }
    }

    /// <summary>
    /// Returns an empty string for null data. Otherwise it fills the localized template with the
    /// selected item's reward name and data.GoodsNum.
    /// </summary>
    string _GetConfirmText(DBMystericalShopItemData data)
    {
        if (data == null)
        {
            return string.Empty;
        }

        uint haveCardNum = ChipCardData.Instance().GetChipCardNum(data.ID);
        string itemName = _selectedItem.GetRewardName();

        string template = GameApp.GetLocalization().GetText("UILocal", "50438");
        return string.Format(template, itemName, data.GoodsNum);
    }


    void _SetFaBaoJinHuaNum(uint num)
    {
        _faBaoJinHuaNumLabel.text = num.ToString();
    }
    void _SetLeftLingNum(uint num)
    {
        _refleshLingLabel.text = num.ToString();
    }

    /// <summary>
    /// The cost comes from the shop base table, not the item. _SetPos then runs because the label
    /// width changes with the digit count.
    /// </summary>
    void _SetCostNum()
    {
        uint cost = DBManager.GetDBFileMerge().MystericalShopBaseDataData.RefreshCostValue;
        _refleshCostLabel.text = cost.ToString();

        _SetPos();
    }


    /// <summary>
    /// Places the currency sprite after the cost label at labelX + 1.5 × label width, and the
    /// caption half a sprite width further. Example: a relative width of 2 at scale 20 is 40 units,
    /// so the sprite goes to labelX + 60.
    /// </summary>
    void _SetPos()
    {

        float captionSize = _refleshCostLabel.relativeSize.x * _refleshCostLabel.transform.localScale.x;
        float pSize = _refleshYuanBaoSprite.transform.localScale.x;

        _refleshYuanBaoSprite.transform.localPosition = new Vector3(captionSize + captionSize / 2f, 0, 0f) +
            new Vector3(_refleshCostLabel.transform.localPosition.x, _refleshYuanBaoSprite.transform.localPosition.y, _refleshYuanBaoSprite.transform.localPosition.z);

        _refleshYuanBaoCaption.transform.localPosition = new Vector3(pSize / 2f, 0, 0f) +
            new Vector3(_refleshYuanBaoSprite.transform.localPosition.x, _refleshYuanBaoCaption.transform.localPosition.y, _refleshYuanBaoCaption.transform.localPosition.z);
    }

    void _SetYuanBaoNum(uint num)
    {
        _yuanBaoLabel.text = num.ToString();
    }

    /// <summary>
    /// Shows "left/total", where total is 2 plus the VIP level's JuBaoGeNum. Example: 1 left with
    /// JuBaoGeNum 3 shows "1/5".
    /// </summary>
    void _SetFreeTimeNum(uint num)
    {
        uint realNum = num;
        realNum = realNum > 0 ? realNum : 0;
        _leftRefleshChangeNumLabel.text = realNum.ToString() + "/" + ( 2 + DBManager.GetDBVIP().GetVIPDataByLevel(GameApp.GetMainRole().VIPLevel).JuBaoGeNum).ToString();
    }

    void _SetJianHunNum(uint num)
    {
        _jiangHunNumLabel.text = num.ToString();
    }

    void _SetNextFreeTime(uint time)
    {
        _nexttime = time;
    }

    /// <summary>
    /// Hours are not wrapped at 24. Example: 3725 gives "01:02:05", and 90000 gives "25:00:00".
    /// </summary>
    string _GetTimeString(uint secondes)
    {
        uint hour = 0;
        uint minite = 0;
        uint secondesPart = 0;

        string FORMAT_STRING = "{0}:{1}:{2}";

        uint tempSecondes = secondes;

        secondesPart = tempSecondes % 60;
        tempSecondes /= 60;

        minite = tempSecondes % 60;
        tempSecondes /= 60;

        hour = tempSecondes;

        string hourStr = hour.ToString("D2");
        string miniteStr = minite.ToString("D2");
        string secondesStr = secondesPart.ToString("D2");

        return string.Format(FORMAT_STRING, hourStr, miniteStr, secondesStr);
    }

    /// <summary>
    /// Destroys the old items, then clones the template once for each shop entry whose good ID
    /// exists in the mystical shop table; other entries are skipped.
    /// </summary>
    void _BindItem()
    {
        _Destroy();

        // The template is turned on while cloning so the copies start active, then hidden again at
        // the end.
        NGUITools.SetActive(_itemPrefareObj.gameObject, true);

        List<RoleMysticalShopItem> arr = new List<RoleMysticalShopItem>();
        RoleMystericalShop.Instance().TryGetDataList(ref arr);

        for (int i = 0; i < arr.Count; i++)
        {
            uint key = (uint)arr[i].iGoodID;
            if (DBManager.DBMysticalShop().Data.Data.ContainsKey(key))
            {
                DBMystericalShopItemData data = DBManager.DBMysticalShop().Data.Data[key];
                _AddItem(arr[i], data);
            }
        }

        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
    }

    /// <summary>
    /// Indexes outside the grid's children are ignored and leave the selection unchanged.
    /// </summary>
    void _Focus(int index)
    {
        if (index >= 0 && index < _grid.transform.childCount)
        {
            if (_selectedItem != null)
            {
                _selectedItem.SetSelected(false);
            }
            _selectedItem = _grid.transform.GetChild(index).GetComponent<MysteryShopTemplate>();

            _selectedItem.SetSelected(true);
        }
    }

    /// <summary>
    /// Adds one clone under the grid, wires its callbacks and decides whether it becomes the
    /// selection.
    /// </summary>
    void _AddItem(RoleMysticalShopItem slotData, DBMystericalShopItemData data)
    {
        GameObject grid = _grid.gameObject;
        GameObject itemObj = NGUITools.AddChild(grid, _itemPrefareObj);
        itemObj.name = data.ID.ToString("D2");
        MysteryShopTemplate shopItem = itemObj.GetComponent<MysteryShopTemplate>();
        shopItem.Init();
        // Renames the same GameObject to (5 - RareGoods) as two digits plus the slot ID as four.
        // Example: RareGoods 3 and slot 12 give "020012".
        shopItem.name = (5 - data.RareGoods).ToString("D2") + slotData.iSlotID.ToString("D4");
        shopItem.OnShowInfo = _OnShowCard;
        shopItem.OnSelectedChanged = _OnItemSelected;
        shopItem.OnSuccessShow = _StartSuccessShow;

        UIEventListener.Get(itemObj).onClick = _OnItemSelected;

        shopItem.SetSelected(false);
        shopItem.SetData(slotData, data);
        // The first item is selected. A later item takes over if its RareGoods is higher. Failing
        // that, it takes over if its slot ID is lower, whatever its rarity. Example: the selection
        // has rarity 2 in slot 5, and a rarity-1 item in slot 3 replaces it.
        if (_selectedItem == null)
        {
            _selectedItem = shopItem;
            _selectedItem.SetSelected(true);
        }
        else
        {
            if (data.RareGoods > _selectedItem.Data.RareGoods)
            {
                _selectedItem.SetSelected(false);
                _selectedItem = shopItem;
                _selectedItem.SetSelected(true);
            }
            else
            {
                if (slotData.iSlotID < _selectedItem.SlotData.iSlotID)
                {
                    _selectedItem.SetSelected(false);
                    _selectedItem = shopItem;
                    _selectedItem.SetSelected(true);
                }
            }
            
        }
        _list.Add(shopItem);
        _dic[slotData.iSlotID] = shopItem;
        // Repositions after every single add, so the layout is current after each clone.
        _grid.Reposition();
    }
    void _OnShowCard(uint id)
    {
        if (OnShowCard != null)
        {
            OnShowCard(id);
        }
    }

    /// <summary>
    /// Fills rewardData from a shop row. GoodsID and GoodsParam are appended only when above zero,
    /// and GoodsNum always, so the list gets one to three entries. Example: ID 0, param 5, num 2
    /// gives [5, 2].
    /// </summary>
    void _ConvertDBMystericalShopItemDataToRewardItem(DBMystericalShopItemData data, ref DBRewardRuleItemData rewardData)
    {
        rewardData.type = (byte)data.GoodsType;
        if (data.GoodsID > 0)
        {
            rewardData.paramList.Add((int)data.GoodsID);
        }
        if (data.GoodsParam > 0)
        {
            rewardData.paramList.Add((int)data.GoodsParam);
        }
        rewardData.paramList.Add((int)data.GoodsNum);
    }

    /// <summary>
    /// Loads every counter label from the current role and shop state. It also reloads the
    /// free-refresh countdown.
    /// </summary>
    void _SetNum()
    {
        _SetJianHunNum(GameApp.GetMainRole().CARD_SOUL);
        _SetFreeTimeNum(RoleMystericalShop.Instance().LeftRefleshedTimes);
        _SetYuanBaoNum((uint)GameApp.GetMainRole().DiamondNum);
        _SetCostNum();
        _SetLeftLingNum(GameApp.GetMainRole().MYSTICAL_SHOP_TOKEN);

        _SetNextFreeTime(_GetTime());

        _SetFaBaoJinHuaNum(GameApp.GetMainRole().EQUIP_DISTILLATE);
    }

    /// <summary>
    /// Returns seconds until the next free refresh. The uint difference is cast to int, so a point
    /// already passed gives a negative value. In that case it moves the point forward by one
    /// FreeRefreshTime, stores it and returns 0.
    /// </summary>
    uint _GetTime()
    {
        uint time = RoleMystericalShop.Instance().NextRefleshTimePoint;
        uint FREE_REFRESH_TIME = DBManager.GetDBFileMerge().MystericalShopBaseDataData.FreeRefreshTime;

        int left = (int)(time - GlobalSetting.UServerTime);
        if (left < 0)
        {
            // Example: point 1000, server time 1010 and period 3600 store 4600 and return 0. The
            // next call then finds 3590 seconds left.
            time += FREE_REFRESH_TIME;
            RoleMystericalShop.Instance().UpdateRefleshTime(time);
            return 0;
        }
        else
        {
            return (uint)left;
        }
    }

    /// <summary>
    /// Click handler for each item: it clears the old highlight and highlights the clicked object's
    /// template.
    /// </summary>
    void _OnItemSelected(GameObject go)
    {
        if (_selectedItem != null)
        {
            _selectedItem.SetSelected(false);
        }
        _selectedItem = go.GetComponent<MysteryShopTemplate>();
        _selectedItem.SetSelected(true);
    }

    void _StartRotateEffect()
    {
        iTween.ValueTo(gameObject,
            iTween.Hash(
            "from", 0f,
            "to", 1f,
            "time", 0.2f,
            "easetype", iTween.EaseType.easeInCirc,
            "onupdatetarget", gameObject,
            "onupdate", "_RotateProcessing",
            "oncompletetarget", gameObject,
            "oncomplete", "_EndRotateEffect",
            "ignoretimescale", false
            ));
    }

    /// <summary>
    /// Spins this whole component's transform once around X as value goes from 0 to 1, and only
    /// while an item is selected.
    /// </summary>
    void _RotateProcessing(float value)
    {
        if (_selectedItem != null)
        {
            transform.localRotation = Quaternion.Euler(new Vector3(360 * value, 0f, 0f));
        }
    }

    void _EndRotateEffect()
    {

    }

    /// <summary>
    /// Reached through the item's OnSuccessShow callback. It reloads the slot from the shop, shows
    /// the reward window and updates the selected item in place.
    /// </summary>
    void _StartSuccessShow(uint id)
    {
        RoleMysticalShopItem data = new RoleMysticalShopItem();
        if (RoleMystericalShop.Instance().TryGetData(id, ref data))
        {
            _ShowSuccessMessage((uint)data.iGoodID);
            _selectedItem.SetData(data);
            _selectedItem.Reflesh();
        }
    }
    /// <summary>
    /// Purchase success from the shop. It refreshes currency labels, closes the waiting window and
    /// starts the selected item's rotation.
    /// </summary>
    void _ShowSuccess(uint id)
    {
        _yuanBaoLabel.text = GameApp.GetMainRole().DiamondNum.ToString();
        _CloseWaitingWnd();

        _UpdateCardChip(_selectedItem.Data.Reward);

        _selectedItem.StartRotate();

        _JinBiNumLabel.text = GameApp.GetMainRole().Gold.ToString();
    }

    void _UpdateCardChip(DBRewardRuleItemData data)
    {
        if (data == null)
        {
            return;
        }
        if (data.type != 10)  // 卡片碎片
        {
            return;
        }
        if (data.paramList.Count < 2)
        {
            return;
        }


    }

    /// <summary>
    /// Shows the reward window only if the key is in the table. It hides the Colider in every case.
    /// </summary>
    void _ShowSuccessMessage(uint key)
    {
        List<DBRewardRuleItemData> reward = new List<DBRewardRuleItemData>();
        DBMystericalShopItemData data = new DBMystericalShopItemData();
        if (DBManager.DBMysticalShop().Data.Data.ContainsKey(key))
        {
            data = DBManager.DBMysticalShop().Data.Data[key];

            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "LevelRewardWnd", true, true, eUILayer.MaxLayer);

            string rewardTitle = GameApp.GetLocalization().GetText("UILocal", "50439");
            reward.Add(data.Reward);
            ActiveRewardWnd.Instance.Show(rewardTitle, reward, ActiveRewardWnd.WinStyle.Blue);
        }
        _SetColiderEnable(false);
    }

    /// <summary>
    /// Every error closes the waiting window, hides the Colider and re-enables refresh. Type 171
    /// opens the recharge window instead of a message.
    /// </summary>
    void _Error(uint type)
    {
        _CloseWaitingWnd();

        string text = string.Empty;
        if (type == 171)    // 元宝数量不足
        {
            GameApp.GetUIManager().PopRechargeWnd(_CloseWin,_showWhenIconHidden,_hideWhenIconShow);
        }
        else if (type >= 168 && type <= 179)
        {
            // Codes 168–179 map to consecutive localization keys. Example: type 170 gives 50441 -
            // 168 + 170 = 50443. Codes outside this range show nothing.
            uint key = 50441 - 168 + type;
            text = GameApp.GetLocalization().GetText("UILocal", key.ToString());
            GameApp.GetUIManager().PopNotifyMessageWnd(text, true, null);
        }
        _SetColiderEnable(false);
        _EndReflesh();
    }
    void _CloseWin()
    {
        if (DeleOpenRecharge != null)
        {
            DeleOpenRecharge();
        }
    }
    void _CloseWaitingWnd()
    {
        // The cast result is used without a null check, so "WaitingWnd" must be registered as a
        // WaitingWnd.
        WaitingWnd win = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (win.IsOpen())
        {
            win.CloseWnd();
        }
    }

    void _PopRefleshConfirm()
    {
        string itemName = _selectedItem.GetRewardName();
        string confirmText = GameApp.GetLocalization().GetText("UILocal", "50456");

        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(_OnConfirmReflesh, null, confirmText, string.Empty, "1", "2");
    }

    /// <summary>
    /// A free refresh or a held token is used before spending currency. Only when neither is
    /// available does the diamond balance have to cover RefreshCostValue; otherwise the recharge
    /// window opens.
    /// </summary>
    void _OnConfirmReflesh()
    {
        if (_IsEnableFreeReflesh() || _IsHaveLing())
        {
            _RequestReflesh();
            return;
        }

        if (!_IsEnoughYuanBaoToReflesh())
        {
            GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
            return;
        }
        _RequestReflesh();
    }

    void _RequestReflesh()
    {
        // The same waiting-window lock as RequestBuy; _StartReflesh marks this view as the
        // refresh's origin.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqFreshMysticalShop();

            _StartReflesh();
        }
    }

    void _SetColiderEnable(bool bActive)
    {
        NGUITools.SetActive(_colider, bActive);
    }

    void _RefleshBtnOnClick(GameObject go)
    {
        // If any rare, unbought item is shown, a confirmation comes first, because the refresh
        // replaces the list.
        if (_IsContainRareNoBuy())
        {
            _PopRefleshConfirm();
        }
        else
        {
            _Reposition();
            _OnConfirmReflesh();
        }
    }

    bool _IsContainRareNoBuy()
    {
        for (int i = 0; i<  _list.Count; i++)
        {
            // An item counts only when RareGoods is above zero and uiBuyState is 0.
            if (_list[i].Data.RareGoods > 0 && _list[i].SlotData.uiBuyState == 0)
            {
                return true;
            }
        }

        return false;
    }

    void _StartReflesh()
    {
       
        // Turning off the button's collider blocks further clicks until _EndReflesh, called from
        // AnimStep5 or _Error.
        _refleshBtn.GetComponent<BoxCollider>().enabled = false;

        _isRefleshing = true;
    }
    void _EndReflesh()
    {
        _refleshBtn.GetComponent<BoxCollider>().enabled = true;
        _isRefleshing = false;
    }

    #region Checker

    bool _IsHaveLing()
    {
        // Any token count other than zero allows a refresh.
        return GameApp.GetMainRole().MYSTICAL_SHOP_TOKEN != 0;
    }

    bool _IsEnoughYuanBaoToReflesh()
    {
        return GameApp.GetMainRole().DiamondNum >= DBManager.GetDBFileMerge().MystericalShopBaseDataData.RefreshCostValue;
    }

    bool _IsEnableFreeReflesh()
    {
        if (RoleMystericalShop.Instance().LeftRefleshedTimes > 0)
        {
            return true;
        }

        return false;
    }

    #endregion

    /// <summary>
    /// Walks the list backwards and destroys each item's GameObject. _dic is left as it is.
    /// </summary>
    void _Destroy()
    {
        for (int i = _list.Count - 1; i >= 0 ; i--)
        {
            NGUITools.Destroy(_list[i].gameObject);
        }
        _list.Clear();
        _selectedItem = null;
    }

    void _RefleshTime()
    {
        // Counts down by frame time. Once it reaches zero or below, it reloads the remaining time
        // from _GetTime.
        if (_nexttime > 0)
        {
            _nexttime -= Time.deltaTime;
        }
        else
        {
            _nexttime = _GetTime();
        }

        // The cast truncates toward zero, so 2.7 seconds displays as 2.
        uint uiTime = (uint)_nexttime;
        _BindNextTime(uiTime);
    }

    void _BindNextTime(uint time)
    {
        _nextRefleshTimeLabel.text = _GetTimeString(time);
    }
    void _hideWhenIconShow()
    {
        if (DeleHiddenForIconOpen != null)
        {
            DeleHiddenForIconOpen();
        }
    }
    void _showWhenIconHidden()
    {
        if (DeleShowForIconClose != null)
        {
            DeleShowForIconClose();
        }
    }
}
