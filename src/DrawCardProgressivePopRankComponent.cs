/*
 * Shows a popup that ranks players for one progressive draw-card type, along with a number that
 * follows the type's time value. Init caches the grid, the row template, the title and the number
 * label, and makes a backdrop click raise OnClick. RegDelegate and RemoveDelegate subscribe and
 * unsubscribe the label update with the RoleProgressiveDrawCardData singleton. Show rebuilds the
 * rows from that singleton for the current type and then writes the current time. Call SetType
 * before Show to pick a type other than the default.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawCardProgressivePopRankComponent : MonoBehaviour
{

    public delegate void ObjDelegate(GameObject go);
    public ObjDelegate OnClick;

    private List<DBProgressiveDrawCardRankData> _list = new List<DBProgressiveDrawCardRankData>();
    private Dictionary<uint, ProgressiveDrawCardRankTemplate> _dic = new Dictionary<uint, ProgressiveDrawCardRankTemplate>();

    private ProgressiveDrawCardRankTemplate _temp;
    private UIGrid _grid;
    private UILabel _titleLabel;

    private GameObject _itemTemp;
    private GameObject _zhezhao;

    private UILabel _numLabel;
    private UILabel _numCaption;

    /// <summary>
    /// This type key is used for both the rank list lookup and the time lookup. It stays 19 until
    /// SetType changes it.
    /// </summary>
    private uint _type = 19;

    public void Init()
    {
        _grid = transform.Find("Panel/Grid").GetComponent<UIGrid>();
        _itemTemp = transform.Find("RankItemTemplate").gameObject;

        _titleLabel = transform.Find("NameLabel").GetComponent<UILabel>();

        _zhezhao = transform.Find("Zhezhao").gameObject;

        _numLabel = transform.Find("Banner/Text/NumLabel").GetComponent<UILabel>();
        UIEventListener.Get(_zhezhao).onClick = new UIEventListener.VoidDelegate(_CloseOnClick);

        NGUITools.SetActive(_itemTemp, false);
    }


    /// <summary>
    /// Pair this with RemoveDelegate. Until then, the singleton's event keeps a reference to this
    /// component's handler.
    /// </summary>
    public void RegDelegate()
    {
        RoleProgressiveDrawCardData.Instance().OnTimeChange += _onTimeChanged;

    }
    public void RemoveDelegate()
    {
        RoleProgressiveDrawCardData.Instance().OnTimeChange -= _onTimeChanged;

    }

    /// <summary>
    /// Writes the raw value as a plain number, for example 42 shows as "42".
    /// </summary>
    private void _onTimeChanged(uint time)
    {
        _numLabel.text = time.ToString();
    }
    private void _Destroy()
    {
        List<uint> keys = new List<uint>();
        foreach (uint key in _dic.Keys)
        {
            keys.Add(key);
        }
        for (int i = 0; i < keys.Count; i++)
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

    public void SetType(uint type)
    {
        _type = type;
    }

    public void Show()
    {
        _Bind();
    }

    private void _CloseOnClick(GameObject go)
    {
        if (OnClick != null)
            OnClick(go);
    }

    private void _Bind()
    {
        // Clears old rows on every Show, so rows from a previous type or an earlier list do not
        // stay behind.
        _Destroy();
        // When no data exists for the type, no rows are built, but the time label below is still
        // refreshed.
        if (RoleProgressiveDrawCardData.Instance().TryGetData(_type, ref _list))
        {
            NGUITools.SetActive(_itemTemp, true);
            for (int i = 0; i < _list.Count; i++)
            {
                _AddItem(_list[i]);
            }
            NGUITools.SetActive(_itemTemp, false);
        }

        uint time = RoleProgressiveDrawCardData.Instance().GetTime(_type);
        _onTimeChanged(time);

    }
    private void _AddItem(DBProgressiveDrawCardRankData data)
    {
        // A row is created only for a rank not seen yet. A later entry with the same rank writes
        // its data onto that same row, so the last entry wins.
        if (!_dic.ContainsKey(data.Rank))
        {

            GameObject clone = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);
            ProgressiveDrawCardRankTemplate row = clone.GetComponent<ProgressiveDrawCardRankTemplate>();
            row.Init();
            row.name = data.Rank.ToString("D4");
            _grid.Reposition();
            _dic[data.Rank] = row;

        }

        _dic[data.Rank].SetData(data);
    }

    private void _Hide()
    {
        NGUITools.SetActive(this.transform.gameObject, false);
    }

    private void _SetPos()
    {
        float offset = _numCaption.relativeSize.x * _numCaption.transform.localScale.x / 2;
        _numLabel.transform.localPosition = new Vector3(_numCaption.transform.localPosition.x + offset + 5, _numLabel.transform.localPosition.y,_numLabel.transform.localPosition.z);
    }
}
