/*
 * A popup with the same child lookups as the recharge ranking, but its rows use
 * DrawCardRankTemplate and DBDrawCardRankData. RegDelegate subscribes _onTimeChanged to
 * RoleDrawCardData.OnTimeChange, so the banner label shows each value that is pushed, as plain
 * text. RemoveDelegate must be paired with it to unsubscribe. Rows added through _AddItem are
 * cloned from the hidden template, parented to the grid and kept in _dic by rank, and _Destroy
 * removes all of them. A click on Zhezhao is passed on through OnClick.
 */
using System.Collections.Generic;
using UnityEngine;

public class CumulativeRechargeRewardComp : MonoBehaviour
{
    public delegate void ObjDelegate(GameObject go);

    public ObjDelegate OnClick;
    private DrawCardRankTemplate _temp;
    private UIGrid _grid;
    private UILabel _titleLabel;
    private GameObject _itemTemp;
    private GameObject _zhezhao;
    private UILabel _numLabel;
    private UILabel _numCaption;
    private Dictionary<uint, DrawCardRankTemplate> _dic = new Dictionary<uint, DrawCardRankTemplate>();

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
        RoleDrawCardData.Instance().OnTimeChange += _onTimeChanged;
    }

    public void RemoveDelegate()
    {
        // Call this before the component goes away; otherwise the singleton's event keeps calling
        // this instance's handler.
        RoleDrawCardData.Instance().OnTimeChange -= _onTimeChanged;
    }

    void _onTimeChanged(uint time)
    {
        _numLabel.text = time.ToString();
    }

    void _Destroy()
    {
        // Destroys every row object, then empties the map, so the next _AddItem for any rank
        // creates a fresh row.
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

    public void Show()
    {
        _Bind();
    }

    void _CloseOnClick(GameObject go)
    {
        if (OnClick != null)
            OnClick(go);
    }

    void _Bind()
    {
    }

    void _AddItem(DBDrawCardRankData data)
    {
        if (!_dic.ContainsKey(data.Rank))
        {
            GameObject go = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);
            var item = go.GetComponent<DrawCardRankTemplate>();
            item.Init();
            // Pads the rank to four digits, e.g. rank 12 gives "0012".
            item.name = data.Rank.ToString("D4");
            _grid.Reposition();
            _dic[data.Rank] = item;
        }
        // Runs for new and existing rows alike, so a repeated rank replaces the data shown.
        _dic[data.Rank].SetData(data);
    }

    void _Hide()
    {
        NGUITools.SetActive(transform.gameObject, false);
    }

    void _SetPos()
    {
        var XX = _numCaption.relativeSize.x * _numCaption.transform.localScale.x / 2;
        _numLabel.transform.localPosition = new Vector3(_numCaption.transform.localPosition.x + XX + 5, _numLabel.transform.localPosition.y, _numLabel.transform.localPosition.z);
    }
}
