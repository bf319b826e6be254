/*
 * Displays one rank entry. Init finds the labels by path, then SetData stores the entry and writes
 * its rank, times and name.
 */
using UnityEngine;

public class ProgressiveDrawCardRankTemplate :  MonoBehaviour
{
    private UILabel _rankLabel;

    private UILabel _noLeftLabel;

    private UILabel _noRightLabel;

    private UILabel _nameLabel;

    private UILabel _timesLabel;

    private UILabel _timesCaption;

    private DBProgressiveDrawCardRankData _data;

    private Vector3 _pos = new Vector3(0, 0, 0);

    public void Init ()
	{

        _noLeftLabel = base.transform.Find("remarkInfo/Caption/NOCaptionLeft").GetComponent<UILabel>();

        _rankLabel = base.transform.Find("remarkInfo/Caption/NOLabel").GetComponent<UILabel>();

        _noRightLabel = base.transform.Find("remarkInfo/Caption/NOCaptionRight").GetComponent<UILabel>();

        _nameLabel = base.transform.Find("remarkInfo/PlayerName").GetComponent<UILabel>();

        _timesLabel = base.transform.Find("remarkInfo/TimesLabel").GetComponent<UILabel>();

        _timesCaption = base.transform.Find("remarkInfo/TimesCaption").GetComponent<UILabel>();
	}

    /// <summary>
    /// Needs Init first, because _BindItem writes to labels that Init assigns.
    /// </summary>
    public void SetData(DBProgressiveDrawCardRankData data)
    {
        _data = data;

        _BindItem();
    }


    void _BindItem()
    {
        _rankLabel.text = _data.Rank.ToString();

        _timesLabel.text = _data.Times.ToString();

        _nameLabel.text = _data.Name.ToString();
    }
}
