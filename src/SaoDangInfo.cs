/*
 * Holds inspector-assigned UI references for a result panel, plus a plain reward record.
 */
using UnityEngine;

public class SaoDangInfo : MonoBehaviour
{


    public UILabel TitleName_;
    public UILabel infoText_;
    public GameObject UnitPre;
    public UIGrid GuDingGruid;
    public UIGrid SuiJiGruid;
    public UILabel RemainSaodangNum;
    public UILabel lblAp;
    public GameObject buyButton;
}


public class SaoDangReward
{
    public bool SaoDangisWin;
    public int Exp;
    public int Gold;
    public int CanJuan;

    public int CardID;
    /// <summary>
    /// Starts at -1, unlike the other fields, which start at 0 or false.
    /// </summary>
    public int SuiPianID = -1;
    public int SuiPianRank;
    public int SuiPianNum;
}
