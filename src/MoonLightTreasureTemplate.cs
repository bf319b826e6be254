/*
 * Drives one treasure-box panel. It shows how many boxes can still be bought, the price, how many
 * the player owns and a row of reward icons, and it turns the buy and open buttons into shop and
 * network requests. Init must run first to cache the child widgets; SetData then binds a
 * DBMoonLightTreasureData, and Reflesh updates the counts later. Buying opens ShopWnd with four
 * bundle options, and its confirm callback either starts a recharge through the three Dele
 * callbacks or passes the box index and count to deleRequest. Opening shows WaitingWnd and sends a
 * network request for the box index, which is type minus one.
 */
using UnityEngine;
using System.Collections.Generic;





public class MoonLightTreasureTemplate : MonoBehaviour
{
    public UIDelegate.VoidDelegate DeleOpenRecharge;
    public UIDelegate.VoidDelegate DeleHiddenForIconOpen;
    public UIDelegate.VoidDelegate DeleShowForIconClose;
    public UIDelegate.UintDelegate OnClick;

    private UILabel _priceLabel;
    private UILabel _enableBuyNumLabel;
    private DBMoonLightTreasureData _data;
    private GameObject _btnBuy;
    private GameObject _btnOpen;
    private UILabel _enableCaptionL;
    private UILabel _enableCaptionR;
    private UILabel _boxNumLabel;

    /// <summary>
    /// _length is the total row width shared by the reward icons, and _maxCount is the icon count
    /// at which the row starts with no offset; see _getWidth and _getStartPos.
    /// </summary>
    private float _length = 250f;
    private int _maxCount = 5;
    private CommIconControl _itemCtrlTemp;
    private GameObject _rewardRoot;
    private List<CommIconControl> _rewardsList = new List<CommIconControl>();

    public void Init()
    {
        _enableBuyNumLabel = transform.Find("Caption/NumLabel").GetComponent<UILabel>();
        _priceLabel = transform.Find("Price/NumLabel").GetComponent<UILabel>();
        _enableCaptionL = transform.Find("Caption/CaptionL").GetComponent<UILabel>();
        _enableCaptionR = transform.Find("Caption/CaptionR").GetComponent<UILabel>();
        _btnBuy = transform.Find("Buttons/OKButton").gameObject;
        _btnOpen = transform.Find("Buttons/CancelButton").gameObject;
        _boxNumLabel = transform.Find("OwnNum/NumLabel").GetComponent<UILabel>();
        _itemCtrlTemp = transform.Find("IconTemplate").GetComponent<CommIconControl>();
        _rewardRoot = transform.Find("Description/Content/RewardsRoot").gameObject;

        // The template stays hidden; the visible icons are clones made in _AddRewardsItem.
        NGUITools.SetActive(_itemCtrlTemp.gameObject, false);

        UIEventListener.Get(_btnBuy).onClick = _BtnBuyOnClick;
        UIEventListener.Get(_btnOpen).onClick = _BtnOpenOnClick;
    }

    public delegate void UIntDelegate(uint id, uint num);
    /// <summary>
    /// Receives the box index (type minus one) and the chosen count; the buy button does nothing
    /// while this is unset.
    /// </summary>
    public UIntDelegate deleRequest;

    /// <summary>
    /// 绑定数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(DBMoonLightTreasureData data)
    {
        // Rebuilds the whole panel, including the reward icons, whereas Reflesh only updates the
        // two counts.
        _data = data;
        _Bind();
        _SetBoxNum();

        _BindRewards();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void Reflesh()
    {
        // Updates only the remaining-purchase count and the owned-box count; the price and reward
        // icons keep what SetData set.
        uint enableNum = MoonLightTreasureManager.GetRemainEnableNum(_data);
        _SetEnableNum(enableNum);

        _SetBoxNum();
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void _Bind()
    {
        uint enableNum = MoonLightTreasureManager.GetRemainEnableNum(_data);
        _SetEnableNum(enableNum);
        _SetPrice(_data.cost);
    }

    private void _SetBoxNum()
    {
        // Type 1 shows the role's GoldBox count and type 2 its SilverBox count; any other type
        // leaves the label unchanged.
        if (_data.type == 1u)
        {
            _SetBoxNum(GameApp.GetMainRole().GoldBox);
        }
        else if (_data.type == 2u)
        {
            _SetBoxNum(GameApp.GetMainRole().SilverBox);
        }
    }

    private void _SetBoxNum(int num)
    {
        _boxNumLabel.text = num.ToString();
    }

    private void _SetEnableNum(uint num)
    {
        _enableBuyNumLabel.text = num.ToString();
        // The number label's width changes with its text, so the caption row is laid out again
        // after every update.
        _SetPosition();
    }

    private void _SetPrice(uint num)
    {
        _priceLabel.text = num.ToString();
    }

    private void _OnClick(uint id)
    {
        if (null != OnClick)
        {
            OnClick(id);
        }
    }

    private void _BtnBuyOnClick(GameObject go)
    {
        if(deleRequest != null)
        {
            _RequestGet();
        }
    }

    private void _RequestGet()
    {
        string platformType = GameApp.GetLocalization().GetText("UILocal", "1131");
        GameApp.GetUIManager().OpenWnd("ShopWnd", true, true, eUILayer.MaxLayer);
        //是否是绑定钻石购买宝盒；
        if (_data.type == 2)
        {
            platformType = GameApp.GetLocalization().GetText("UILocal", "1132");
            ShopWnd.Instance.SetShopType(platformType);
        }
        else
        {
            platformType = GameApp.GetLocalization().GetText("UILocal", "1131");
            ShopWnd.Instance.SetShopType(platformType);
        }
        // Slots 0 to 3 are given cost times 1, 3, 10 and 20 together with those same counts; with
        // a cost of 50 the totals are 50, 150, 500 and 1000.
        ShopWnd.Instance.SetConsumeData(0, (int)_data.cost, 1, 1);
        ShopWnd.Instance.SetConsumeData(1, (int)_data.cost * 3, 3, 1);
        ShopWnd.Instance.SetConsumeData(2, (int)_data.cost * 10, 10, 1);
        ShopWnd.Instance.SetConsumeData(3, (int)_data.cost * 20, 20, 1);
       
        // The shop's confirmation returns to OnBuyItemConfirm with a price and a count.
        ShopWnd.Instance.OnPayConfirm = new ShopWnd.ConsumeDelegate(OnBuyItemConfirm);
    }

    private void _CloseWin()
    {
        if (null != DeleOpenRecharge)
        {
            DeleOpenRecharge();
        }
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

    /// <summary>
    /// When prize exceeds the role's DiamondNum, the recharge popup opens with callbacks that reach
    /// the owner through DeleOpenRecharge, DeleHiddenForIconOpen and DeleShowForIconClose, and the
    /// shop stays open. Otherwise deleRequest gets type minus one (type 1 sends 0, type 2 sends 1)
    /// and the shop closes.
    /// </summary>
    private void OnBuyItemConfirm(int prize, int num)
    {
        int allPrize = prize * num;
        if (prize > GameApp.GetMainRole().DiamondNum )
        {
            GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _hideWhenIconShow, _showWhenIconHidden);
            return;
        }

        if (deleRequest != null)
        {
            deleRequest((uint)(_data.type - 1), (uint)(num));
        }
        ShopWnd.Instance.CloseWnd();
    }

    private void _SetPosition()
    {
        // Each width is the label's relativeSize.x times its scale.x. The number sits 5 units
        // right of the left caption and the right caption 5 units right of the number, all at the
        // left caption's y and z; for example, a left caption at x -100 with width 80 puts the
        // number at -15, and a number width of 20 puts the right caption at 10.
        float widthCaterionL = _enableCaptionL.relativeSize.x * _enableCaptionL.transform.localScale.x;
        float widthNumA = _enableBuyNumLabel.relativeSize.x * _enableBuyNumLabel.transform.localScale.x;

        _enableBuyNumLabel.transform.localPosition = new Vector3(_enableCaptionL.transform.localPosition.x + widthCaterionL + 5f, _enableCaptionL.transform.localPosition.y, _enableCaptionL.transform.localPosition.z);
        _enableCaptionR.transform.localPosition = new Vector3(_enableBuyNumLabel.transform.localPosition.x + widthNumA + 5f, _enableBuyNumLabel.transform.localPosition.y, _enableBuyNumLabel.transform.localPosition.z);
    }

    /// <summary>
    /// 请求开启月光宝盒
    /// </summary>
    /// <param name="go"></param>
    private void _BtnOpenOnClick(GameObject go)
    {
        // While WaitingWnd is open, clicks are ignored, which blocks repeated requests; types 1
        // and 2 are requested as index 0 and 1.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqOpenMoonBox(_data.type-1);
        }
    }

    private void _BindRewards()
    {
        // Old icons are destroyed first so repeated SetData calls do not stack extra rows.
        _Destroy();
        for (int i = 0; i < _data.Rewards.Count; i++)
        {
            _AddRewardsItem(_data.Rewards[i], i);
        }
    }

    private void _AddRewardsItem(DBRewardRuleItemData data, int idx)
    {
        CommIconControl go = NGUITools.AddChild(_rewardRoot, _itemCtrlTemp.gameObject).GetComponent<CommIconControl>();
        NGUITools.SetActive(go.gameObject, true);
        go.Init();
        go.SetData(data);
        go.OnClick = _OnClick;
        go.transform.localScale = new Vector4(1, 1, 1);
        // x is idx times _getWidth plus _getStartPos, and y is 0.
        go.transform.localPosition = new Vector3(idx * _getWidth() + _getStartPos(), 0);
        _rewardsList.Add(go);
    }

    private float _getStartPos()
    {
        // The offset is (_maxCount minus count) times 25 divided by count in integer arithmetic.
        // Three rewards give 50 / 3 = 16, and with a width of 250 / 3 the icons sit at about 16,
        // 99.3 and 182.7. Five rewards give an offset of 0 and x values of 0, 50, 100, 150 and
        // 200; more than five give a negative offset.
        int spaceCount = _maxCount - _data.Rewards.Count;
        if (spaceCount == 0)
        {
            return 0;
        }
        else
        {
            return spaceCount * 25 / _data.Rewards.Count;
        }
    }

    /// <summary>
    /// 获取宽度
    /// </summary>
    /// <returns></returns>
    private float _getWidth()
    {
        // The zero branch prevents division by zero; _BindRewards never gets here with no rewards,
        // because its loop does not run.
        int count = _data.Rewards.Count;
        if (count == 0)
        {
            return 0;
        }
        else
        {
            return _length / (count);
        }
    }

    private void _Destroy()
    {
        // Each icon's GameObject is destroyed before the list is cleared.
        for (int i = _rewardsList.Count - 1; i >= 0; i--)
        {
            NGUITools.Destroy(_rewardsList[i].gameObject);
        }
        _rewardsList.Clear();
    }
}
