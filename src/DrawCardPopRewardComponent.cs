/*
 * Shows a popup that lists reward tiers, with one row per tier. Init finds the grid, the hidden
 * row template, the title label and the backdrop, and makes a backdrop click raise OnClick.
 * SetData destroys the old rows and stores the new data. Show then clones one row for each
 * RankList entry. Call Init first, then SetData before Show, because building the rows reads the
 * stored data.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawCardPopRewardComponent : MonoBehaviour
{

    public delegate void ObjDelegate(GameObject go);
    public ObjDelegate OnClick;

    private DBSpecialPackageSingleRank _data;

    /// <summary>
    /// Maps each row to its tier's top value, so each top value gets at most one row.
    /// </summary>
    private Dictionary<uint, DrawCardRewardTemplate> _dic = new Dictionary<uint, DrawCardRewardTemplate>();

    private DrawCardRewardTemplate _temp;
    private UIGrid _grid;
    private UILabel _titleLabel;

    private GameObject _itemTemp;
    private GameObject _zhezhao;
    public void Init()
    {
        _grid = transform.Find("Panel/Grid").GetComponent<UIGrid>();
        _itemTemp = transform.Find("RewardItemTemplate").gameObject;

        _titleLabel = transform.Find("NameLabel").GetComponent<UILabel>();

        _zhezhao = transform.Find("Zhezhao").gameObject;
        UIEventListener.Get(_zhezhao).onClick = new UIEventListener.VoidDelegate(_CloseOnClick);

        NGUITools.SetActive(_itemTemp, false);
    }

    private void _Destroy()
    {
        // Destroys every row object and then empties the map, so the next Show builds the list
        // again from nothing.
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

    public void SetData(DBSpecialPackageSingleRank data)
    {
        _Destroy();
        _data = data;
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
        // The template is switched on only while it is cloned, so the copies start active while
        // the template itself stays hidden.
        NGUITools.SetActive(_itemTemp, true);
        for (int i = 0; i < _data.RankList.Count; i++)
        {

            _AddItem(_data.RankList[i]);
        }
        NGUITools.SetActive(_itemTemp, false);
    }
    private void _AddItem(DBDrawCardData data)
    {
        // An entry whose top value already has a row is skipped. For example, two entries with top
        // 3 produce one row, and it shows the first entry.
        if (!_dic.ContainsKey(data.top))
        {

            GameObject clone = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);
            DrawCardRewardTemplate rewardTemplate = clone.GetComponent<DrawCardRewardTemplate>();
            rewardTemplate.Init();
            // Pads the name to four digits, so 7 becomes "0007" and name order follows numeric
            // order up to 9999.
            rewardTemplate.name = data.top.ToString("D4");

            rewardTemplate.SetData(data);
            _grid.Reposition();
            _dic[data.top] = rewardTemplate;

        }
    }

    private void _Hide()
    {
        NGUITools.SetActive(this.transform.gameObject, false);
    }

}
