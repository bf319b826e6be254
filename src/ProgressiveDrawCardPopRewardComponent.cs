/*
 * Runs a popup listing reward rows. Init resolves widgets and routes the mask click to OnClick.
 * SetData destroys old rows and stores new data, and Show then builds one row per RankList entry,
 * keyed by its top value.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

public class ProgressiveDrawCardPopRewardComponent :  MonoBehaviour
{

    public delegate void ObjDelegate(GameObject go);
    /// <summary>
    /// Called on a mask click. The owning panel sets it to a handler that hides this popup.
    /// </summary>
    public ObjDelegate OnClick;


    DBProgressiveSpecialPackageSingleRank _data;
    /// <summary>
    /// Rows keyed by top value. A repeated top in RankList adds no second row.
    /// </summary>
    Dictionary<uint, ProgressiveDrawCardRewardTemplate> _dic = new Dictionary<uint, ProgressiveDrawCardRewardTemplate>();
    ProgressiveDrawCardRewardTemplate _temp;

    private UIGrid _grid;

    private UILabel _titleLabel;

    private GameObject _itemTemp;

    private GameObject _zhezhao;

    public void Init ()
	{
        _grid = base.transform.Find("Panel/Grid").GetComponent<UIGrid>();

        _itemTemp = base.transform.Find("RewardItemTemplate").gameObject;

        _titleLabel = base.transform.Find("NameLabel").GetComponent<UILabel>();

        _zhezhao = base.transform.Find("Zhezhao").gameObject;

        UIEventListener.Get(_zhezhao).onClick = _CloseOnClick;

        NGUITools.SetActive(_itemTemp, false);
	}

    /// <summary>
    /// Destroys every row object and empties the dictionary, so Show can rebuild from scratch.
    /// </summary>
    void _Destroy()
    {
        List<uint> keys = new List<uint>();

        foreach (uint key in _dic.Keys)
        {
            uint keyR = key;

            keys.Add(keyR);
        }

        for (int i = 0; i < keys.Count; i++)
        {
            uint rowKey = keys[i];

            NGUITools.Destroy(_dic[rowKey].gameObject);
        }

        _dic.Clear();

        keys.Clear();
    }

    public void SetTitle(string title)
    {
        _titleLabel.text = title;
    }

    public void SetData(DBProgressiveSpecialPackageSingleRank data)
    {
        _Destroy();

        _data = data;
    }

    #region UI



    public void Show()
    {
        _Bind();
    }


    void _CloseOnClick(GameObject go)
    {
        if (OnClick != null)
        {
            OnClick(go);
        }
    }

	#endregion

    /// <summary>
    /// Reads _data, so SetData must come before Show. The template is active only while cloning.
    /// </summary>
    void _Bind()
    {
        NGUITools.SetActive(_itemTemp, true);

        for (int i = 0; i < _data.RankList.Count; i++)
        {

            _AddItem(_data.RankList[i]);

        }

        NGUITools.SetActive(_itemTemp, false);
    }

    void _AddItem(DBProgressiveDrawCardData data)
    {
        if (!_dic.ContainsKey(data.top))
        {
            GameObject rowObj = NGUITools.AddChild(_grid.gameObject, _itemTemp.gameObject);

            ProgressiveDrawCardRewardTemplate row = rowObj.GetComponent<ProgressiveDrawCardRewardTemplate>();

            row.Init();

            // Names the row with the top value padded to four digits; for example, 7 becomes
            // "0007".
            row.name = data.top.ToString("D4");

            row.SetData(data);

            _grid.Reposition();

            _dic[data.top] = row;

        }

    }


    void _Hide()
    {
        NGUITools.SetActive(this.transform.gameObject, false);
    }
}
