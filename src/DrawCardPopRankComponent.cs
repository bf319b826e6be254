/*
 * Fills and shows a ranking popup for one draw-card type. Show rebuilds the rows from
 * RoleDrawCardData for _type and writes that type's time value into the number label. Between
 * RegDelegate and RemoveDelegate, time-change events keep the label current. Clicking the backdrop
 * only raises OnClick and leaves closing to the owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawCardPopRankComponent : MonoBehaviour
{
    public ObjDelegate OnClick;

    private DrawCardRankTemplate _temp;
    private UIGrid _grid;
    private UILabel _titleLabel;
    private GameObject _itemTemp;
    private GameObject _zhezhao;

    private UILabel _numLabel;
    private UILabel _numCaption;
    private List<DBDrawCardRankData> _list = new List<DBDrawCardRankData>();
    private Dictionary<uint, DrawCardRankTemplate> _dic = new Dictionary<uint, DrawCardRankTemplate>();
    /// <summary>
    /// Serves as the lookup key until SetType replaces it.
    /// </summary>
    private uint _type = 11;

    public delegate void ObjDelegate(GameObject go);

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
        RoleDrawCardData.Instance().OnTimeChange -= _onTimeChanged;
    }

    private void _onTimeChanged(uint time)
    {
        _numLabel.text = time.ToString();
    }

    private void _Destroy()
    {
        // Collects the keys first, then destroys each row by key, then clears the map.
        List<uint> keyList = new List<uint>();
        foreach (uint key in _dic.Keys)
        {
            keyList.Add(key);
        }
        for (int i = 0; i < keyList.Count; i++)
        {
            uint key = keyList[i];
            NGUITools.Destroy(_dic[key].gameObject);
        }
        _dic.Clear();
        keyList.Clear();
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
        {
            OnClick(go);
        }
    }

    private void _Bind()
    {
        _Destroy();
        // Rows are built only when data exists; the template is active only while it is being
        // cloned.
        if (RoleDrawCardData.Instance().TryGetData(_type, ref _list))
        {
            NGUITools.SetActive(_itemTemp, true);
            for (int i = 0; i < _list.Count; i++)
            {
                _AddItem(_list[i]);
            }
            NGUITools.SetActive(_itemTemp, false);
        }
        // The time label is refreshed even when there are no rows.
        uint second = RoleDrawCardData.Instance().GetTime(_type);
        _onTimeChanged(second);
    }

    private void _AddItem(DBDrawCardRankData data)
    {
        // Keeps one row per rank: a repeated rank reuses its row and takes the later record's
        // data.
        if (!_dic.ContainsKey(data.Rank))
        {
            GameObject go = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);
            DrawCardRankTemplate tem = go.GetComponent<DrawCardRankTemplate>();
            tem.Init();
            // Names the row by its zero-padded rank, so rank 7 becomes 0007.
            tem.name = data.Rank.ToString("D4");
            _grid.Reposition();
            _dic[data.Rank] = tem;
        }

        _dic[data.Rank].SetData(data);
    }

    private void _Hide()
    {
        NGUITools.SetActive(transform.gameObject, false);
    }

    private void _SetPos()
    {
        // Places the number label 5 units past the caption's x plus half the caption's text width.
        float with = _numCaption.relativeSize.x * _numCaption.transform.localScale.x / 2;
        _numLabel.transform.localPosition = new Vector3(_numCaption.transform.localPosition.x + with + 5
            , _numLabel.transform.localPosition.y, _numLabel.transform.localPosition.z);
    }
}
