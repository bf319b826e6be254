/*
 * Holds one purchasable entry as display-ready strings plus its table index, and renders it in a
 * widget showing price, diamonds, icon and a three-times badge. Init caches the child widgets and
 * hooks the price button, SetItem fills them, and a click passes the stored entry to OnBuyRequest.
 */
using UnityEngine;

/// <summary>
/// Read-only after construction; the constructor sets every value once.
/// </summary>
public class IOSRechargeItemData
{
    public IOSRechargeItemData(int index, string price, string gold, string goldplus, string title, string pic)
    {
        _price = price;
        _gold = gold;
        _goldplus = goldplus;
        _title = title;
        _pic = pic;
        _idx = index;
    }

    public string Price { get { return _price; } }
    public string Gold { get { return _gold; } }
    public string GoldPlus { get { return _goldplus; } }
    public string Title { get { return _title; } }
    public string Pic { get { return _pic; } }
    public int Index { get { return _idx; } }

    private string _price { get; set; }
    private string _gold { get; set; }
    private string _goldplus { get; set; }
    private string _title { get; set; }
    private string _pic;
    private int _idx;
}



public class AppRechargeItem : MonoBehaviour
{
    public IntDelegate OnBuyRequest;

    private UILabel _priceLabel;
    private UILabel _goldLabel;
    private UILabel _goldPlusLable;
    private UILabel _titleLable;
    private UISprite _iconSprite;
    private UISprite _bg;
    private UISprite _bgSprite;
    private UISprite _youHuiSprite;
    private UISprite _priceSprite;
    private UISprite _3TimeSprite;

    private GameObject _buyObj;
    private IOSRechargeItemData _data;

    public void Init()
    {
        _priceLabel = transform.Find("Price/PriceLabel").GetComponent<UILabel>();
        _goldLabel = transform.Find("Gold/GoldLabel").GetComponent<UILabel>();
        _goldPlusLable = transform.Find("YouHui/GoldPlusLabel").GetComponent<UILabel>();
        _iconSprite = transform.Find("IconSprite").GetComponent<UISprite>();
        _3TimeSprite = transform.Find("3Time/3TimeSprite").GetComponent<UISprite>();
        _buyObj = transform.Find("Price").gameObject;

        UIEventListener.Get(_buyObj).onClick = _RechargeBtnOnClick;
    }

    /// <summary>
    /// Init must have run, since every cached widget is written here. An empty plus value leaves
    /// its label blank, and "10" becomes "10%".
    /// </summary>
    public void SetItem(IOSRechargeItemData data)
    {
        _data = data;
        _priceLabel.text = GameApp.GetLocalization().GetText("UILocal", "50297") + data.Price.ToString();
        _goldPlusLable.text = string.IsNullOrEmpty(data.GoldPlus) ? string.Empty : string.Format("{0}%", data.GoldPlus);
        _goldLabel.text = data.Gold;
        _iconSprite.spriteName = data.Pic;
        _iconSprite.MakePixelPerfect();

        bool is3Times = _IsEnable3Times();
        NGUITools.SetActive(_3TimeSprite.gameObject, is3Times);

        var goldplus = transform.Find("YouHui").gameObject;
        goldplus.SetActive(false);

        _3TimeSprite.MakePixelPerfect();
    }

    /// <summary>
    /// The badge shows only when the table row marks the entry as doubled and the entry has not
    /// been bought; a missing row counts as not doubled. The index is narrowed to ushort for the
    /// purchase check.
    /// </summary>
    private bool _IsEnable3Times()
    {
        bool three = false;
        var item = new DBRecharegeData();
        if (DBManager.GetDBRecharge().TryGetData(_data.Index, ref item))
        {
            three = item.IFDouble;
        }
        bool bought = false;
        bought = RoleRecharge.Instance().IsBought((ushort)_data.Index);
        return three && !bought;
    }

    /// <summary>
    /// With no listener set, clicks are ignored. Otherwise the entry from the last SetItem call is
    /// passed, or null if no bind has happened yet.
    /// </summary>
    private void _RechargeBtnOnClick(GameObject go)
    {
        if (null != OnBuyRequest)
        {
            OnBuyRequest(_data);
        }
    }

    public IOSRechargeItemData Data
    {
        get { return _data; }
    }

    public delegate void IntDelegate(IOSRechargeItemData data);
}
