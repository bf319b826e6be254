using Att;
using UnityEngine;
using Logic;

public class ShenQiPackageData
{
    public DBShenQiBasicData myShenQi;
    public int SuiPianNum_ = 0;
}
