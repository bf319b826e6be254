/*
 * Shows a week or month card price. Init caches the price and currency labels that SetData then
 * fills and lays out, so Init must come first.
 */
using UnityEngine;

public class AppRechargeCardsTemplate : MonoBehaviour {
    private UILabel _priceLabel;
    private UILabel _currencyLabel;

    private DBMonthCardItemData _data;


    public void SetData(DBMonthCardItemData data)
    {
        _data = data;
        _BindItem();
    }

    private void _BindItem()
    {
        _priceLabel.text = "$" + CommonFunc.GetMoneyFomat(_data.Cost.ToString());

        _SetPos();
    }

    /// <summary>
    /// The price label is pinned at x 10, and the currency label sits left of centre by half the
    /// price label's scaled width. A relative width of 4 at scale 20 gives 80, so the currency x is
    /// -40.
    /// </summary>
    private void _SetPos()
    {

        _priceLabel.transform.localPosition = new Vector3(10f, _priceLabel.transform.localPosition.y, _priceLabel.transform.localPosition.z);
        float _wid = _priceLabel.relativeSize.x * _priceLabel.transform.localScale.x / 2;
        _currencyLabel.transform.localPosition = new Vector3(-_wid, _currencyLabel.transform.localPosition.y, _currencyLabel.transform.localPosition.z);
    }

    public void Init()
    {
        _priceLabel = transform.Find("Price/NumLabel").GetComponent<UILabel>();
        _currencyLabel = transform.Find("Price/MultiLabel").GetComponent<UILabel>();
    }
}
