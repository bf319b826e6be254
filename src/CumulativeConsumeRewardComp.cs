/*
 * Shows a popup of reward rows for ranking tiers. Init caches the widgets and hides the row
 * template. SetData destroys the existing rows and stores a DBSpecialPackageSingleRank, and Show
 * then clones one DrawCardRewardTemplate row per RankList entry. Clicking Zhezhao reports through
 * OnClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class CumulativeConsumeRewardComp : MonoBehaviour {

    public CumulativeConsumeRewardComp.ObjDelegate OnClick;

    private DBSpecialPackageSingleRank _data;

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
        
        UIEventListener.Get(_zhezhao).onClick = _CloseOnClick;

        NGUITools.SetActive(_itemTemp, false);
    }

    private void _Destroy()
    {
        List<uint> rowKeys = new List<uint>();

        foreach (uint key in _dic.Keys)
        {
            rowKeys.Add(key);
        }

        for (int i = 0; i < rowKeys.Count; i++ )
        {
            uint key = rowKeys[i];
            NGUITools.Destroy(_dic[key].gameObject);
        }
        _dic.Clear();
        rowKeys.Clear();
    }

    public void SetTitle(string title)
    {
        _titleLabel.text = title;
    }

    /// <summary>
    /// Rows are removed here rather than in Show, so calling Show twice for the same data adds
    /// nothing new.
    /// </summary>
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
        if(OnClick != null)
        {
            OnClick(go);
        }
    }

    private void _Bind()
    {
        // The template is active only while cloning, so each copy starts active. Show needs
        // SetData first, since _data is read here.
        NGUITools.SetActive(_itemTemp, true);

        for (int i = 0; i < _data.RankList.Count; i++)
        {     
            _AddItem(_data.RankList[i]);
        }     

        NGUITools.SetActive(_itemTemp, false);
    }

    private void _AddItem(DBDrawCardData data)
    {
        // Rows are keyed by top. A repeated top within RankList keeps the first row, and existing
        // rows are not given new data.
        if( !_dic.ContainsKey(data.top) )
        {
            GameObject go = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);
            DrawCardRewardTemplate com = go.GetComponent<DrawCardRewardTemplate>();
            com.Init();
            // Four-digit zero padding keeps name order numeric; for example, top 3 becomes 0003.
            go.name = data.top.ToString("D4");
            com.SetData(data);
            _grid.Reposition();

            _dic[data.top] = com;
        }
    }

    private void _Hide()
    {
        NGUITools.SetActive(transform.gameObject, false);
    }

    public delegate void ObjDelegate(GameObject go);
}
