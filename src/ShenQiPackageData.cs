/*
 * Pairs a DBShenQiBasicData record with a SuiPianNum_ count that starts at zero.
 */
using UnityEngine;

public class ShenQiPackageData
{
    public DBShenQiBasicData myShenQi;
    public int SuiPianNum_ = 0;
}
