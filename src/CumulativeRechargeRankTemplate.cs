/*
 * Shows one row of the recharge ranking. Init caches the labels under remarkInfo, and SetData
 * stores a rank entry and writes its rank, its money formatted by CommonFunc.GetMoneyFomat, and
 * its name into them. Init has to run first because _BindItem writes to the cached labels.
 */
using UnityEngine;

public class CumulativeRechargeRankTemplate : MonoBehaviour
{
    private UILabel _rankLabel;     //排名
    private UILabel _noLeftLabel;   // 第  。
    private UILabel _noRightLabel;  //名
    private UILabel _nameLabel;
    private UILabel _timesLabel;
    private UILabel _timesCaption;

    /// <summary>
    /// The last entry passed to SetData, which _BindItem reads from.
    /// </summary>
    private DBCumulativeRechargeRankData _data;

    public void Init()
    {
        _noLeftLabel = transform.Find("remarkInfo/Caption/NOCaptionLeft").GetComponent<UILabel>();
        _rankLabel = transform.Find("remarkInfo/Caption/NOLabel").GetComponent<UILabel>();
        _noRightLabel = transform.Find("remarkInfo/Caption/NOCaptionRight").GetComponent<UILabel>();
        _nameLabel = transform.Find("remarkInfo/PlayerName").GetComponent<UILabel>();
        _timesLabel = transform.Find("remarkInfo/TimesLabel").GetComponent<UILabel>();
        _timesCaption = transform.Find("remarkInfo/TimesCaption").GetComponent<UILabel>();
    }

    public void SetData(DBCumulativeRechargeRankData data)
    {
        _data = data;

        _BindItem();
    }

    void _BindItem()
    {
        _rankLabel.text = _data.Rank.ToString();
        _timesLabel.text = CommonFunc.GetMoneyFomat(_data.Money.ToString());
        _nameLabel.text = _data.Name.ToString();
    }
}
