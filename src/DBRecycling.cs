/*
 * Loads recycling configuration from an XML resource into four stores: a list of exp/card pairs,
 * rank records keyed by rank, restore costs keyed by rank, and a single restore percentage.
 * LoadData walks the root's children once and dispatches each element by its name to the matching
 * parser, and the Add methods build the records. The Get and Find methods and RestorePercent read
 * the stores afterwards. Nothing is cleared before loading, so a second LoadData appends the exp
 * entries again and logs an error for every rank it has already seen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class DBRecycling
{
    /// <summary>
    /// Set from the "num" attribute of a "percent" element and 0 until one is read; a later
    /// "percent" element replaces an earlier one.
    /// </summary>
    private int mRestorePercent;
    private List<DBRecyclingExp> mRecyclingExpList = new List<DBRecyclingExp>();
    /// <summary>
    /// Keyed by rank; AddRecyclingRank keeps the first record for a rank and rejects later ones.
    /// </summary>
    private Dictionary<int, DBRecyclingRank> mRecyclingRankList = new Dictionary<int, DBRecyclingRank>();
    private Dictionary<int, int> mRestoreCost = new Dictionary<int, int>();

    public DBRecycling()
    {
    }

    public void LoadData(string strFilename)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // A missing resource only logs a warning and returns, so any data loaded earlier stays as
        // it was.
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(strFilename);
        if (textAsset == null)
        {
            Debug.LogWarning("Load Recycling DB Failed!");
            return;
        }
        xmlDoc.Load(new System.IO.StringReader(textAsset.text));

        XmlElement root = xmlDoc.DocumentElement;
        XmlNodeList mapNodeList = root.ChildNodes;
        foreach (XmlNode node in mapNodeList)
        {
            // Text, comment and whitespace nodes are skipped, so only named elements reach the
            // name checks below.
            if (node is XmlElement == false) continue;

            if ("exp" == node.Name)
            {
                XmlNodeList expNodeList = node.ChildNodes;
                foreach (XmlNode expNode in expNodeList)
                {
                    XmlElement expElement = expNode as XmlElement;
                    if (expElement == null) continue;

                    int exp = CommonFunc.XmlGetValue(expElement, "exp", 0);
                    int card = CommonFunc.XmlGetValue(expElement, "card", 0);

                    AddRecyclingExp(exp, card);
                }
            }
            else if ("rank" == node.Name)
            {
                XmlNodeList busyNodeList = node.ChildNodes;
                foreach (XmlNode resNode in busyNodeList)
                {
                    XmlElement resElement = resNode as XmlElement;
                    if (resElement == null) continue;

                    int rank = CommonFunc.XmlGetValue(resElement, "rank", 0);
                    int type = CommonFunc.XmlGetValue(resElement, "type", 0);
                    int top = CommonFunc.XmlGetValue(resElement, "numtop", 0);
                    int bottom = CommonFunc.XmlGetValue(resElement, "numbottom", 0);
                    int chipsLow = CommonFunc.XmlGetValue(resElement, "chipslow", 0);
                    int chipsHigh = CommonFunc.XmlGetValue(resElement, "chipshigh", 0);
                    int card = CommonFunc.XmlGetValue(resElement, "card", 0);
                    int cardNum = CommonFunc.XmlGetValue(resElement, "cardnum", 0);

                    // An attribute missing from the element falls back to 0 through the default
                    // passed to XmlGetValue.
                    AddRecyclingRank(rank, type, top, bottom, chipsLow, chipsHigh, card, cardNum);
                }
            }
            else if ("percent" == node.Name)
            {
                XmlElement element = node as XmlElement;
                mRestorePercent = CommonFunc.XmlGetValue(element, "num", 0);
            }
            else if ("diamond" == node.Name)
            {
                XmlNodeList diamondList = node.ChildNodes;
                foreach (XmlNode cost in diamondList)
                {
                    XmlElement element = cost as XmlElement;
                    if (element == null) continue;

                    int rank = CommonFunc.XmlGetValue(element, "rank", 0);
                    int value = CommonFunc.XmlGetValue(element, "cost", 0);
                    // Adding and then assigning means a repeated rank ends up with the last cost
                    // in file order.
                    if (mRestoreCost.ContainsKey(rank) == false)
                    {
                        mRestoreCost.Add(rank, value);
                    }
                    mRestoreCost[rank] = value;
                }
            }
        }

        root = null;
        xmlDoc = null;
    }

    public void AddRecyclingExp(int exp, int card)
    {
        DBRecyclingExp tmpExp = new DBRecyclingExp();
        tmpExp.mExp = exp;
        tmpExp.mCard = card;
        mRecyclingExpList.Add(tmpExp);
    }
    
    public void AddRecyclingRank(int rank, int type, int top, int bottom, int chipsLow, int chipsHigh, int card, int cardNum)
    {
        DBRecyclingRank tmpRank = new DBRecyclingRank();
        tmpRank.mRank = rank;
        tmpRank.mType = type;
        tmpRank.mNumTop = top;
        tmpRank.mNumBottom = bottom;
        // chipshigh fills mChipsTop and chipslow fills mChipsButtom.
        tmpRank.mChipsTop = chipsHigh;
        tmpRank.mChipsButtom = chipsLow;
        tmpRank.mCardIndex = card;
        tmpRank.mCardNum = cardNum;

        // A duplicate rank is logged and dropped rather than thrown, so the stored record is
        // always the first one added.
        if (mRecyclingRankList.ContainsKey(rank) == false)
        {
            mRecyclingRankList.Add(rank, tmpRank);
        }
        else
        {
            Debug.LogError("DBRecycling Error");
        }
    }

    /// <summary>
    /// Returns the field itself, so a caller that modifies the list changes the loaded
    /// configuration.
    /// </summary>
    public List<DBRecyclingExp> GetDBRecyclingExp()
    {
        return mRecyclingExpList;
    }

    /// <summary>
    /// Returns null for an unknown rank, so callers must check the result before using it.
    /// </summary>
    public DBRecyclingRank FindRecyclingRank(int rank)
    {
        if (mRecyclingRankList.ContainsKey(rank))
        {
            return mRecyclingRankList[rank];
        }
        return null;
    }

    /// <summary>
    /// An unknown rank gives 0, which looks the same as a cost of 0 written in the file.
    /// </summary>
    public int FindRestoreCost(int rank)
    {
        if (mRestoreCost.ContainsKey(rank))
        {
            return mRestoreCost[rank];
        }
        return 0;
    }

    public int RestorePercent
    {
        get { return mRestorePercent; }
    }

    public Dictionary<int, DBRecyclingRank> GetDBRecyclingRank()
    {
        return mRecyclingRankList;
    }
}
