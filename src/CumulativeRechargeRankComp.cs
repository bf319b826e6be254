/*
 * Shows the recharge ranking for one category. Show stores the category and calls _Bind, which
 * destroys the rows already built, asks RoleCumulativeRechargeRank for that category's entries and
 * adds one row per entry. It then writes the amount from RoleCumulativeReward into the banner
 * label. Rows are cloned from a hidden template child into the grid and kept in _dic by rank, so a
 * repeated rank reuses its row and only updates its data. Init must run before Show, because it
 * finds every child reference and wires the Zhezhao click to OnClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class CumulativeRechargeRankComp : MonoBehaviour
{
    public delegate void ObjDelegate(GameObject go);

    public ObjDelegate OnClick;
    private CumulativeRechargeRankTemplate _temp;
    private UIGrid _grid;
    private UILabel _titleLabel;
    private GameObject _itemTemp;
    private GameObject _zhezhao;
    private UILabel _numLabel;
    private UILabel _numCaption;
    private int _type;

    private List<DBCumulativeRechargeRankData> _list = new List<DBCumulativeRechargeRankData>();
    /// <summary>
    /// Holds one row per rank number. _Destroy empties it on each rebind, so it only ever holds
    /// rows of the current category.
    /// </summary>
    private Dictionary<uint, CumulativeRechargeRankTemplate> _dic = new Dictionary<uint, CumulativeRechargeRankTemplate>();

    public void Init()
    {
        _grid = transform.Find("Panel/Grid").GetComponent<UIGrid>();
        _itemTemp = transform.Find("RankItemTemplate").gameObject;
        _titleLabel = transform.Find("NameLabel").GetComponent<UILabel>();
        _zhezhao = transform.Find("Zhezhao").gameObject;
        _numLabel = transform.Find("Banner/Text/NumLabel").GetComponent<UILabel>();
        UIEventListener.Get(_zhezhao).onClick = _CloseOnClick;
        // The template stays inactive so only its clones appear; each clone is switched on in
        // _AddItem.
        NGUITools.SetActive(_itemTemp, false);
    }

    public void RegDelegate()
    {
    }

    public void RemoveDelegate()
    {
    }

    void _onTimeChanged(uint time)
    {
        _numLabel.text = CommonFunc.GetMoneyFomat(time.ToString());
    }

    void _Destroy()
    {
        // Keys are copied out first because destroying while enumerating _dic.Keys would modify
        // the collection being iterated.
        var keys = new List<uint>();
        foreach (var key in _dic.Keys)
            keys.Add(key);
        for (int i = 0; i < keys.Count; i++)
        {
            NGUITools.Destroy(_dic[keys[i]].gameObject);
        }
        _dic.Clear();
        keys.Clear();
    }

    public void SetTitle(string title)
    {
        _titleLabel.text = title;
    }

    public void Show(int type)
    {
        _type = type;
        _Bind();
    }

    void _CloseOnClick(GameObject go)
    {
        if (OnClick != null)
            OnClick(go);
    }

    void _Bind()
    {
        _Destroy();
        // If TryGetRankData returns false, no rows are built, but the amount label below is still
        // refreshed.
        if (RoleCumulativeRechargeRank.Instance().TryGetRankData(_type, ref _list))
        {
            for (int i = 0; i < _list.Count; i++)
            {
                _AddItem(_list[i]);
            }
        }

        uint amount = RoleCumulativeReward.Instance().GetRechargeAmount(_type);
        _OnRechargeAmountChanged(amount);
    }

    void _AddItem(DBCumulativeRechargeRankData data)
    {
        if (!_dic.ContainsKey(data.Rank))
        {
            GameObject go = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);
            var item = go.GetComponent<CumulativeRechargeRankTemplate>();
            item.Init();
            // Pads the rank to four digits, e.g. rank 7 becomes "0007", so the child names compare
            // in the same order as the ranks up to 9999.
            item.name = data.Rank.ToString("D4");
            item.gameObject.SetActive(true);
            // Repositions after each new row so the grid lays the new child out at once.
            _grid.Reposition();
            _dic[data.Rank] = item;
        }

        // Runs for both new and existing rows, so a duplicate rank overwrites the data shown by
        // the earlier entry.
        _dic[data.Rank].SetData(data);
    }

    void _Hide()
    {
        NGUITools.SetActive(transform.gameObject, false);
    }

    void _OnRechargeAmountChanged(uint rechargeAmount)
    {
        _numLabel.text = rechargeAmount.ToString();
    }

    void _SetPos()
    {
        var XX = _numCaption.relativeSize.x * _numCaption.transform.localScale.x / 2;
        _numLabel.transform.localPosition = new Vector3(_numCaption.transform.localPosition.x + XX + 5, _numLabel.transform.localPosition.y, _numLabel.transform.localPosition.z);
    }
}
