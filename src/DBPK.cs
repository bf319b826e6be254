/*
 * Loads rank brackets for PVP rewards and for prestige from an XML resource and answers lookups by
 * rank. LoadData hands the file to the resource manager with _LoadDataCallback as the callback.
 * The callback reads the PVPReward and Prestige sections under the root and appends one entry per
 * element child to two lists. The lookups scan those lists in order and treat top and bottom as an
 * inclusive range, so when ranges overlap, the one earlier in the file wins. Until the callback
 * has run, every lookup finds nothing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// top and bottom bound an inclusive rank range. The lookups test rank &gt;= top and rank &lt;=
/// bottom, so a row with top above bottom never matches. The three type, cardid and num triples
/// come straight from attributes of the same names.
/// </summary>
public class DBPVPRewardData
{
    public int top;
    public int bottom;
    public int type1;
    public int cardid1;
    public int num1;
    public int type2;
    public int cardid2;
    public int num2;
    public int type3;
    public int cardid3;
    public int num3;
}

/// <summary>
/// Uses the same inclusive top-to-bottom range as DBPVPRewardData and maps it to the single num
/// that GetPrestigeByRank returns.
/// </summary>
public class DBPrestige
{
    public int top;
    public int bottom;
    public int num;
}

public class DBPK
{
    private List<DBPVPRewardData> m_PVPRewardDataList = new List<DBPVPRewardData>();
    private List<DBPrestige> m_PrestigeList = new List<DBPrestige>();

    public DBPK()
    {
    }
	
	/// <summary>
	/// Returns the live list, not a copy, so a caller that changes it also changes later rank
	/// lookups.
	/// </summary>
	public List<DBPVPRewardData> GetPVPRewardList()
    {
        return m_PVPRewardDataList;
    }

    /// <summary>
    /// Ranges are checked in file order and the first match wins. A single-rank range shows just
    /// the rank, e.g. "3"; a wider range shows e.g. "4-10". A rank outside every range gives an
    /// empty string.
    /// </summary>
    public string GetRankInterval(int rank)
    {
        string interval = string.Empty;
        for (int i = 0; i < m_PVPRewardDataList.Count; i++)
        {
            if (rank >= m_PVPRewardDataList[i].top && rank <= m_PVPRewardDataList[i].bottom)
            {
                if (m_PVPRewardDataList[i].top == m_PVPRewardDataList[i].bottom)
                {
                    // In this branch top, bottom and rank are equal, so printing rank gives the
                    // same text as printing top.
                    interval = rank.ToString();
                }
                else
                {
                    interval = m_PVPRewardDataList[i].top.ToString() + "-" + m_PVPRewardDataList[i].bottom.ToString();
                }
                break;
            }
        }
        return interval;
    }

    /// <summary>
    /// Returns null when the rank is outside every range.
    /// </summary>
    public DBPVPRewardData GetRewardDataByRank(int rank)
    {
        for (int i = 0; i < m_PVPRewardDataList.Count; i++)
        {
            if (rank >= m_PVPRewardDataList[i].top && rank <= m_PVPRewardDataList[i].bottom)
            {
                return m_PVPRewardDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns 0 when the rank falls in no prestige range.
    /// </summary>
    public int GetPrestigeByRank(int rank)
    {
        for (int i = 0; i < m_PrestigeList.Count; i++)
        {
            if (rank >= m_PrestigeList[i].top && rank <= m_PrestigeList[i].bottom)
            {
                return m_PrestigeList[i].num;
            }
        }
        return 0;
    }

    /// <summary>
    /// The load may finish asynchronously, so the lists stay empty until the callback runs.
    /// </summary>
    public void LoadData(string strFilename)
    {
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML, _LoadDataCallback);
    }

    private void _LoadDataCallback(UnityEngine.Object dataObj)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset Xmltext = dataObj as TextAsset;
        // Both a null object and an object that is not a TextAsset end here, and the lists are
        // left unchanged.
        if (Xmltext == null)
        {
            Debug.LogWarning("Load PK DB Failed!");
            return;
        }

        // Entries are appended, never cleared, so loading twice doubles the lists.
        xmlDoc.Load(new StringReader(Xmltext.text));
        XmlElement root = xmlDoc.DocumentElement;

        XmlNodeList nodeList = root.ChildNodes;
        // Top-level elements are matched by exact name, and any other name is skipped. A PVPReward
        // or Prestige section may appear more than once, and each one adds its rows.
        foreach (XmlNode s in nodeList)
        {
            if (!(s is XmlElement))
            {
                continue;
            }

            XmlElement node = (XmlElement)s;
            if (node.Name.Equals("PVPReward"))
            {
                XmlNodeList clist = node.ChildNodes;
                foreach (XmlNode childNode in clist)
                {
                    if (!(childNode is XmlElement))
                    {
                        continue;
                    }
                    XmlElement childNode1 = (XmlElement)childNode;
                    // Each element child becomes one row, whatever its own name is.
                    DBPVPRewardData pvpDBPvp = new DBPVPRewardData();
                    // XmlConvert.ToInt32 throws on a missing attribute, because GetAttribute
                    // returns an empty string for it, so every attribute listed here is required.
                    pvpDBPvp.top = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("top"));
                    pvpDBPvp.bottom = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("bottom"));

                    // A failed conversion on any attribute throws before this row is added. That
                    // aborts the rest of the load, and rows added earlier stay in the lists.
                    pvpDBPvp.type1 = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("type1"));
                    pvpDBPvp.cardid1 = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("cardid1"));
                    pvpDBPvp.num1 = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("num1"));

                    pvpDBPvp.type2 = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("type2"));
                    pvpDBPvp.cardid2 = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("cardid2"));
                    pvpDBPvp.num2 = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("num2"));

                    pvpDBPvp.type3 = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("type3"));
                    pvpDBPvp.cardid3 = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("cardid3"));
                    pvpDBPvp.num3 = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("num3"));

                    m_PVPRewardDataList.Add(pvpDBPvp);
                }
            }
            //声望
            if (node.Name.Equals("Prestige"))
            {
                XmlNodeList clist = node.ChildNodes;
                foreach (XmlNode childNode in clist)
                {
                    if (!(childNode is XmlElement))
                    {
                        continue;
                    }
                    XmlElement childNode1 = (XmlElement)childNode;
                    DBPrestige prestiges = new DBPrestige();
                    prestiges.top = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("top"));
                    prestiges.bottom = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("bottom"));
                    // This num is what GetPrestigeByRank returns for any rank from top to bottom.
                    prestiges.num = System.Xml.XmlConvert.ToInt32(childNode1.GetAttribute("num"));
                    m_PrestigeList.Add(prestiges);
                }
            }


        }
    }

}
