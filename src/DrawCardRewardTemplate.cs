/*
 * Fills one reward tier row. The row shows either a single rank or a "top-bottom" range, followed
 * by a line of reward icons cloned from a hidden "Icon" template. Init caches the labels,
 * initialises the template and records its position as the start of the icon line. SetData writes
 * the rank text and then adds the icons 90 units apart.
 */
using UnityEngine;
using System.Collections.Generic;


public class DrawCardRewardTemplate : MonoBehaviour
{
    private UILabel _rankLabel;
    private UILabel _noLeftLabel;
    private UILabel _noRightLabel;
    private DailySignInReardIconTemplate _itemTemplate;

    private DBDrawCardData _data;

    /// <summary>
    /// Maps each icon to its index in the award list.
    /// </summary>
    private Dictionary<ushort, DailySignInReardIconTemplate> _dic = new Dictionary<ushort, DailySignInReardIconTemplate>();

    private Vector3 _pos = new Vector3(0f, 0f, 0f);

    public void Init()
    {
        _itemTemplate = transform.Find("Icon").GetComponent<DailySignInReardIconTemplate>();

        _noLeftLabel = transform.Find("remarkInfo/Caption/NOCaptionLeft").GetComponent<UILabel>();
        _rankLabel = transform.Find("remarkInfo/Caption/NOLabel").GetComponent<UILabel>();
        _noRightLabel = transform.Find("remarkInfo/Caption/NOCaptionRight").GetComponent<UILabel>();

        _itemTemplate.Init();
        // This is the first icon's position, and every cloned icon is offset from it along x.
        _pos = _itemTemplate.transform.localPosition;
        NGUITools.SetActive(_itemTemplate.gameObject, false);
    }

    public void SetData(DBDrawCardData data)
    {
        Debuger.Log("SetData:" + data.top);
        _data = data;
        _BindItem();
    }

    private void _BindItem()
    {
        // A single rank shows the left caption beside the number. A range hides that caption and
        // moves the label 8 units left.
        if (_data.top == _data.bottom)
        {

            NGUITools.SetActive(_noLeftLabel.gameObject, true);
            _rankLabel.text = _data.top.ToString();
        }
        else
        {
            NGUITools.SetActive(_noLeftLabel.gameObject, false);
            // For example, top 4 and bottom 10 show as "4-10".
            string s = string.Format("{0}-{1}", _data.top, _data.bottom);
            _rankLabel.text = s;
            _rankLabel.transform.localPosition = new Vector3(_rankLabel.transform.localPosition.x - 8, _rankLabel.transform.localPosition.y, _rankLabel.transform.localPosition.z);
        }

	    _BindReward();
    }

    private void _SetNameLabel()
    {

    }

    private void _BindReward()
    {
        NGUITools.SetActive(_itemTemplate.gameObject, true);
        Debuger.Log("_data.AwardLlist.Count：" + _data.AwardLlist.Count);
        for (int i = 0; i < _data.AwardLlist.Count; i++)
        {

            // An index that already has an icon keeps it, so a repeated SetData only adds icons
            // for indices beyond those already present.
            if (!_dic.ContainsKey((ushort)i))
            {

                GameObject clone = NGUITools.AddChild(transform.gameObject, _itemTemplate.gameObject);
                DailySignInReardIconTemplate rewardIcon = clone.GetComponent<DailySignInReardIconTemplate>();
                rewardIcon.Init();
                rewardIcon.SetData(_data.AwardLlist[i], string.Empty);
                // Icons step 90 units to the right, so the third award (i = 2) sits at _pos.x +
                // 180.
                rewardIcon.transform.localPosition = new Vector3(_pos.x + i * 90, _pos.y, _pos.z);
                rewardIcon.transform.localScale = _itemTemplate.transform.localScale;
                _dic[(ushort)i] = rewardIcon;

            }
        }
        NGUITools.SetActive(_itemTemplate.gameObject, false);
    }

  

}
