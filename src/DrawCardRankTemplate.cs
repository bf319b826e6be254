/*
 * Fills one row of the draw-card player ranking. Init finds the rank, name and count labels under
 * "remarkInfo". SetData stores an entry and writes its rank, times and name as text, so Init must
 * run first.
 */
using UnityEngine;

public class DrawCardRankTemplate : MonoBehaviour
{
    private UILabel _rankLabel;
    private UILabel _noLeftLabel;
    private UILabel _noRightLabel;
    private UILabel _nameLabel;
    private UILabel _timesLabel;
    private UILabel _timesCaption;

    private DBDrawCardRankData _data;

    private Vector3 _pos = new Vector3(0f, 0f, 0f);

    public void Init()
    {
        // These paths must match the row prefab. If a child is missing, Find returns null and the
        // GetComponent call throws.
        _noLeftLabel = transform.Find("remarkInfo/Caption/NOCaptionLeft").GetComponent<UILabel>();
        _rankLabel = transform.Find("remarkInfo/Caption/NOLabel").GetComponent<UILabel>();
        _noRightLabel = transform.Find("remarkInfo/Caption/NOCaptionRight").GetComponent<UILabel>();
        _nameLabel = transform.Find("remarkInfo/PlayerName").GetComponent<UILabel>();
        _timesLabel = transform.Find("remarkInfo/TimesLabel").GetComponent<UILabel>();
        _timesCaption = transform.Find("remarkInfo/TimesCaption").GetComponent<UILabel>();


    }

    public void SetData(DBDrawCardRankData data)
    {
        _data = data;
        _BindItem();
    }

    private void _BindItem()
    {

       
        // All three labels are rewritten on each SetData, so one row can be reused for different
        // entries.
        _rankLabel.text = _data.Rank.ToString();

        _timesLabel.text = _data.Times.ToString();

        _nameLabel.text = _data.Name.ToString();
    }
}
