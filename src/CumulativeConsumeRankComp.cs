/*
 * Shows a popup of ranking rows for one activity. Init caches the widgets, hides the row template
 * and routes the Zhezhao click to OnClick. Show(actID) then destroys all existing rows, rebuilds
 * one row per entry from RoleCumulativeConsumRank, and writes the player's cumulative spend from
 * RoleCumulativeConsume into the number label.
 */
using UnityEngine;
using System.Collections.Generic;

public class CumulativeConsumeRankComp : MonoBehaviour {

    public CumulativeConsumeRankComp.ObjDelegate OnClick;

    private List<DBCumulativeConsumeRankData> _list = new List<DBCumulativeConsumeRankData>();

    /// <summary>
    /// Rank rows keyed by Rank; _Destroy empties this map on every Show.
    /// </summary>
    private Dictionary<uint, CumulativeConsumeRankTemplate> _dic = new Dictionary<uint, CumulativeConsumeRankTemplate>();

    private CumulativeConsumeRankTemplate _temp;

    private UIGrid _grid;
    private UILabel _titleLabel;
    private GameObject _itemTemp;
    private GameObject _zhezhao;

    private UILabel _numLabel; 
    private UILabel _numCaption; 
    private int _actID;

    public void Init()
    {
        _grid = transform.Find("Panel/Grid").GetComponent<UIGrid>();
        _itemTemp = transform.Find("RankItemTemplate").gameObject;
        _titleLabel = transform.Find("NameLabel").GetComponent<UILabel>();
        _zhezhao = transform.Find("Zhezhao").gameObject;
        _numLabel = transform.Find("Banner/Text/NumLabel").GetComponent<UILabel>();

        UIEventListener.Get(_zhezhao).onClick = _CloseOnClick;

        NGUITools.SetActive(_itemTemp, false);
    }

    public void RegDelegate()
    {
    }
    
    public void RemoveDelegate()
    {
    }

    private void _onTimeChanged(uint time)
    {
        _numLabel.text = time.ToString();
    }

    /// <summary>
    /// Collects the keys first, destroys each row's GameObject and then clears the map, so a
    /// rebuild never finds stale rows by rank.
    /// </summary>
    private void _Destroy()
    {
        List<uint> keys = new List<uint>();

        foreach (uint key in _dic.Keys)
        {
            keys.Add(key);
        }

        for (int i = 0; i < keys.Count; i++ )
        {
            uint key = keys[i];
            NGUITools.Destroy(_dic[key].gameObject);
        }
        _dic.Clear();
        keys.Clear();
    }

    public void SetTitle(string title)
    {
        _titleLabel.text = title;
    }

    public void Show(int actID)
    {
        _actID = actID;
        _Bind();  
    }

    /// <summary>
    /// Forwards the Zhezhao click to OnClick; with no listener set, nothing hides the popup.
    /// </summary>
    private void _CloseOnClick(GameObject go)
    {
        if(OnClick != null)
        {
            OnClick(go);
        }
    }

    private void _Bind()
    {
        _Destroy();
        // TryGetRankData fills _list by ref. When it returns false no rows are added, but the
        // spend amount below is still written.
        if(RoleCumulativeConsumRank.Instance().TryGetRankData(_actID,ref _list))
        {
            for (int i = 0; i < _list.Count; i++)
            {
                _AddItem(_list[i]);
            }
        }
        uint consumeAmount = RoleCumulativeConsume.Instance().GetCumulativeConsume(_actID);
        _OnRechargeAmountChanged(consumeAmount);
    }

    private void _OnRechargeAmountChanged(uint consumeAmount)
    {
        _numLabel.text = consumeAmount.ToString();
    }

    private void _AddItem(DBCumulativeConsumeRankData data)
    {
        // The template stays inactive here, so each clone is activated explicitly. A rank already
        // present only has its data replaced.
        if( !_dic.ContainsKey(data.Rank) )
        {
            GameObject go = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);
            CumulativeConsumeRankTemplate com = go.GetComponent<CumulativeConsumeRankTemplate>();
            com.Init();
            // Four-digit zero padding keeps name order numeric; for example, rank 7 becomes 0007.
            go.name = data.Rank.ToString("D4");
            go.SetActive(true);
            _grid.Reposition();
            _dic[data.Rank] = com;
        }
        _dic[data.Rank].SetData(data);
    }

    private void _Hide()
    {
        NGUITools.SetActive(transform.gameObject, false);
    }
    //手写排版
    private void  _SetPos()
    {
        float length = _numCaption.relativeSize.x * _numCaption.transform.localScale.x / 2f;
        _numLabel.transform.localPosition = new Vector3(_numCaption.transform.localPosition.x + length + 5f, _numLabel.transform.localPosition.y, _numLabel.transform.localPosition.z);
    }

    public delegate void ObjDelegate(GameObject go);
}
