/*
 * Plain data holders: an exp and card pair, and a rank row of top and bottom counts and card
 * fields, all zero by default.
 */
using UnityEngine;

public class DBRecyclingExp
{

    public int mExp = 0;

    public int mCard = 0;

}

public class DBRecyclingRank
{
    public int mRank = 0;

    public int mType = 0;

    public int mNumTop = 0;

    public int mNumBottom = 0;

    public int mChipsTop = 0;

    public int mChipsButtom = 0;

    public int mCardIndex = 0;

    public int mCardNum = 0;

}
