/*
 * Keeps box config rows in BoxDBData and owned boxes in BoxDataDic, both keyed by box id on one
 * lazy singleton. BoxSingleData.DBData looks up its BoxID there and returns a freshly constructed
 * default row when the id is absent.
 */
using System.Collections.Generic;

public class BoxSingleData
{
    public uint BoxID;
    public uint BoxNum;
    public BoxSingleData()
    {
    }

    public ItemBoxRowConf DBData()
    {
        if (BoxData.Instance().BoxDBData.ContainsKey(BoxID))
        {
            return BoxData.Instance().BoxDBData[BoxID];
        }
        else
        {
            return new ItemBoxRowConf();
        }
    }
}

public class BoxData
{
    private static BoxData m_Instance = null;
    public Dictionary<uint, ItemBoxRowConf> BoxDBData = new Dictionary<uint, ItemBoxRowConf>();

    public Dictionary<uint, BoxSingleData> BoxDataDic = new Dictionary<uint, BoxSingleData>();

    private BoxData()
    {
        if (m_Instance != null)
            return;
        m_Instance = this;
    }

    public static BoxData Instance()
    {
        if (m_Instance == null)
            new BoxData();
        return m_Instance;
    }

}
