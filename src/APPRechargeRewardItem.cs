/*
 * Renders one reward icon cell. Init caches its labels and icon and hooks its click, SetData fills
 * them from a recharge icon record, and clicks on card or chip rewards report a card ID through
 * OnClick.
 */
using UnityEngine;

public class APPRechargeRewardItem : MonoBehaviour {
    public UintDelegate OnClick;
    private UILabel _numLabel;
    private UILabel _multiLabel;
    private UILabel _nameLabel;

    private GameObject _priceObj;

    private DBRechargeIconData _data;
    private CommIconControl _icon;

    public void Init()
    {
        _multiLabel = transform.Find("Price/MultiLabel").GetComponent<UILabel>();
        _numLabel = transform.Find("Price/NumLabel").GetComponent<UILabel>();
        _nameLabel = transform.Find("TitleLabel").GetComponent<UILabel>();
        _icon = transform.Find("Icon").GetComponent<CommIconControl>();

        _icon.Init();

        _priceObj = transform.Find("Price").gameObject;

        UIEventListener.Get(gameObject).onClick = _OnClick;

    }
    /// <summary>
    /// The reward params list the ID first only when it is positive, then the count: ID 7 with
    /// count 3 gives [7, 3], and ID 0 with count 100 gives [100]. Type 5 hides the price block and
    /// clears the count.
    /// </summary>
    public void SetData(DBRechargeIconData data)
    {
        _numLabel.text = data.Num.ToString();
        _nameLabel.text = data.Name;
        _data = data;

        DBRewardRuleItemData icondata = new DBRewardRuleItemData();
        icondata.type = (byte)data.Type;
        if (data.ID > 0)
        {
            icondata.paramList.Add(data.ID);
        }
        icondata.paramList.Add((int)data.Num);
        _icon.SetData(icondata);

        if (_data.Type == 5)
        {
            _numLabel.text = string.Empty;
            NGUITools.SetActive(_priceObj, false);
        }
    }

    /// <summary>
    /// Only card and chip rewards respond. A chip is looked up to find its card, so the listener
    /// always receives a card ID, and an unknown chip sends nothing.
    /// </summary>
    private void _OnClick(GameObject go)
    {
        if (_data != null && OnClick != null && _isCardOrChip(_data.Type))
        {
            if (_isChip(_data.Type))
            {
                var item = new DBCardChipData();
                if (DBManager.GetDBCardChip().TryGetDBCardChipData((uint)_data.ID, ref item))
                {
                    OnClick(item.CardID);
                }
            }
            else
            {
                OnClick((uint)_data.ID);
            }
        }
    }

    private bool _isCardOrChip(int rewardtype)
    {
        return DBRewardRuleManager.IsCardOrChip(rewardtype);
    }

    private bool _isChip(int rewardtype)
    {
        return DBRewardRuleManager.IsChip(rewardtype);
    }

    public delegate void UintDelegate(uint go);
}
