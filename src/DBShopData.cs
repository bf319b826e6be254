/*
 * Loads a shop goods table from an XML resource and groups its rows by the type attribute for
 * lookup. LoadData hands the file name to the resource manager together with _LoadDataCallback.
 * The callback turns each child element of the root into a DBShopData and appends it to its type's
 * list. GetPVPRewardListByType then reads that dictionary, so it returns null until the callback
 * has run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// One goods row, filled from the same-named XML attributes except conditionID, which is read from
/// conditionLocal.
/// </summary>
public class DBShopData
{
    public int id = 0;
    public int type = 0;
    public int rewardid = 0;
    public int cost1 = 0;
    public int cost2 = 0;
    public int rewardtype = 0;
    public int param1 = 0;
    public int num = 0;
    public int goodslocalid = 0;
    public int top = 0;
    public int bottom = 0;
    public int top2 = 0;
    public int bottom2 = 0;
    /// <summary>
    /// levelid and conditionID are parsed as unsigned, so a negative value in the file throws
    /// during the load.
    /// </summary>
    public uint levelid = 0;
    public uint conditionID = 0;
}

/// <summary>
/// Shop goods grouped by their type attribute; each group keeps file order.
/// </summary>
public class DBShop
{
    /// <summary>
    /// Keyed by type; a key exists only once at least one row with that type has been read, so no
    /// list is ever empty.
    /// </summary>
    private Dictionary<int, List<DBShopData>> m_DicShopData = new Dictionary<int, List<DBShopData>>();

    public DBShop()
    {

    }

    #region 公共方法

    /// <summary>
    /// Returns the list for one shop type, or null when that type has no goods or the table is not
    /// loaded. The returned list is the stored one, so changes to it affect later lookups.
    /// </summary>
    public List<DBShopData> GetPVPRewardListByType(int type)
    {
        List<DBShopData> result = null;
        m_DicShopData.TryGetValue(type, out result);
        return result;
    }

    #endregion

    /// <summary>
    /// The table is filled only when the callback runs, not when this method returns.
    /// </summary>
    public void LoadData(string strFilename)
    {
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, _LoadDataCallback);
    }

    /// <summary>
    /// Nothing clears the dictionary first, so a second load appends its rows to the lists already
    /// stored.
    /// </summary>
    void _LoadDataCallback(UnityEngine.Object dataObj)
    {
        XmlDocument xDoc = new XmlDocument();
        TextAsset txtAsset = dataObj as TextAsset;
        // A resource that is not a TextAsset leaves the table as it was, with only a warning
        // logged.
        if (txtAsset == null)
        {
            Debug.LogWarning("Load ShopData DB Failed!");
            return;
        }

        xDoc.Load(new System.IO.StringReader(txtAsset.text));
        XmlElement xRoot = xDoc.DocumentElement;
        XmlNodeList xNl = xRoot.ChildNodes;
        foreach (XmlNode xNode in xNl)
        {
            // Text, comment and whitespace children of the root are skipped, so only elements
            // become rows.
            if ((xNode as XmlElement) == null)
                continue;

            XmlElement xEL = (XmlElement)xNode;
            DBShopData shopData = new DBShopData();
            // These attributes are required; an absent one makes ToInt32 throw and stops the load.
            shopData.id = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("id"));
            shopData.type = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("type"));
            shopData.rewardid = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("rewardid"));
            shopData.cost1 = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("cost1"));
            shopData.cost2 = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("cost2"));
            shopData.rewardtype = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("rewardtype"));
            shopData.param1 = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("param1"));
            shopData.num = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("num"));
            shopData.goodslocalid = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("goodslocalid"));
            shopData.top = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("top"));
            shopData.bottom = System.Xml.XmlConvert.ToInt32(xEL.GetAttribute("bottom"));
            string conditionLocal = xEL.GetAttribute("conditionLocal");
            // conditionLocal, top2, bottom2 and levelid are optional; absent or empty values
            // become 0.
            shopData.conditionID = !string.IsNullOrEmpty(conditionLocal) ? System.Xml.XmlConvert.ToUInt32(conditionLocal) : 0;
            string top2Attr = xEL.GetAttribute("top2");
            shopData.top2 = !string.IsNullOrEmpty(top2Attr) ? System.Xml.XmlConvert.ToInt32(top2Attr) : 0;
            string bottom2Attr = xEL.GetAttribute("bottom2");
            shopData.bottom2 = !string.IsNullOrEmpty(bottom2Attr) ? System.Xml.XmlConvert.ToInt32(bottom2Attr) : 0;
            string lvlid = xEL.GetAttribute("levelid");
            shopData.levelid = string.IsNullOrEmpty(lvlid) ? 0 : System.Xml.XmlConvert.ToUInt32(lvlid);
            // For example, rows of type 3, 5 and 3 give two keys, and the list for 3 holds the
            // first and third rows in file order.
            if (m_DicShopData.ContainsKey(shopData.type))
            {
                m_DicShopData[shopData.type].Add(shopData);
            }
            else
            {
                List<DBShopData> tmpDatas = new List<DBShopData>();
                tmpDatas.Add(shopData);
                m_DicShopData.Add(shopData.type, tmpDatas);
            }
        }
    }


}
