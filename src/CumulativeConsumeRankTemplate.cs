/*
 * Displays one ranking row. Init finds the rank, name and amount labels under remarkInfo, and
 * SetData stores the entry and writes its Rank, Money and Name into them.
 */
using UnityEngine;

public class CumulativeConsumeRankTemplate : MonoBehaviour {
    private UILabel _rankLabel; 
    private UILabel _noLeftLabel;
    private UILabel _noRightLabel;
    private UILabel _nameLabel; 
    private UILabel _timesLabel; 
    private UILabel _timesCaption;
    /// <summary>
    /// The last entry passed to SetData, which _BindItem reads.
    /// </summary>
    private DBCumulativeConsumeRankData _data;

    private Vector3 _pos = new Vector3(0,0,0);
	// Use this for initialization
	public void Init ()
    {
        _noLeftLabel           = transform.Find("remarkInfo/Caption/NOCaptionLeft").GetComponent<UILabel>();
        _rankLabel               = transform.Find("remarkInfo/Caption/NOLabel").GetComponent<UILabel>();
        _noRightLabel          = transform.Find("remarkInfo/Caption/NOCaptionRight").GetComponent<UILabel>();
        _nameLabel             = transform.Find("remarkInfo/PlayerName").GetComponent<UILabel>();
        _timesLabel            = transform.Find("remarkInfo/TimesLabel").GetComponent<UILabel>();
        _timesCaption          = transform.Find("remarkInfo/TimesCaption").GetComponent<UILabel>();
	}

    /// <summary>
    /// Init must have run first, since this writes to the labels it caches. Each call overwrites
    /// the row's text with the new entry.
    /// </summary>
    public void SetData(DBCumulativeConsumeRankData data)
    {
        _data = data;
        _BindItem();
    }

    private void _BindItem()
    {
        _rankLabel.text = _data.Rank.ToString();
        _timesLabel.text = _data.Money.ToString();
        _nameLabel.text = _data.Name.ToString();
    }
}
