/*
 * Reads the recharge XML into two in-memory lists. Children of root-level "Icon" elements become
 * DBRechargeIconData entries, and children of root-level "other" elements become DBRecharegeData
 * entries. TryGetData searches the money list by Index, and the two TryGet*List methods hand out
 * the lists themselves. LoadData appends without clearing, so loading twice duplicates entries.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class DBRechargeIconData
{
    public int      Type;
    public int      ID;
    public long     Num;
    public string   Name;
}
public class DBRecharegeData
{
	public uint Index;
	public uint Diamond;
	public float RMB;
	public bool IFDouble;
	public string Icon;
	public string localID;
	public uint plus;

}
public class DBRecharge
{
	public delegate void UIntDelegate( uint errorCord , uint id);
	public UIntDelegate OnChanged;
	private List<DBRecharegeData> _moneyList=new List<DBRecharegeData>();//充值界面的数据
    private List<DBRechargeIconData> _iconList = new List<DBRechargeIconData>();
    /// <summary>
    /// Linear search returning the first match. The uint Index and int ID are compared as long, so
    /// a negative ID never matches.
    /// </summary>
    public bool TryGetData(int ID,ref DBRecharegeData data)
    {
        for (int i = 0; i < _moneyList.Count;i++ )
        {
            if (_moneyList[i].Index == ID)
            {
                data = _moneyList[i];
                return true;
            }
        }
        return false;
    }

    public bool TryGetMoneyList(ref List<DBRecharegeData> list)
    {
        // Returns the internal list itself, always with true, even when it is empty.
        list = _moneyList;
        return true;
    }

    public bool TryGetIconList(ref List<DBRechargeIconData> list)
    {
        list = _iconList;
        return true;
    }
    
    public void LoadData( string fileName )
	{
		XmlDocument myXmlDocument = new XmlDocument();
		myXmlDocument.XmlResolver = null;
        UnityEngine.TextAsset textAsset = (UnityEngine.TextAsset)( GameApp.GetResourceManager().GetResource( fileName ) );
        if (textAsset == null)
		{
            UnityEngine.Debug.LogWarning("Load MoneyIcon DB Failed!");
			return;
		}
        myXmlDocument.Load(new System.IO.StringReader(textAsset.text));
		// The root element's name is not checked; only its children's names are matched.
		XmlElement Rootnode =myXmlDocument.DocumentElement;
		XmlNodeList nodes = Rootnode.ChildNodes;
		
		
		foreach( XmlNode node in nodes )
		{
			// Skips comments, text and other non-element nodes.
			if( !( node is XmlElement ) )
				continue;

            XmlElement element = node as XmlElement;
            // Names are matched case-sensitively, so "icon" or "Other" would be ignored.
            if (element.Name == "Icon")
            {
                _LoadReward(node);
            }
            if (element.Name == "other")
            {
                _LoadRecharge(node);
            }
		}
		Rootnode=null;
		myXmlDocument=null;
	}
    private void _LoadRecharge(XmlNode pNode)
    {
        XmlNodeList nodes = pNode.ChildNodes;
        foreach (XmlNode node in nodes)
        {
            if (!(node is XmlElement))
                continue;
            DBRecharegeData data = new DBRecharegeData();
            data.Index = CommonFunc.XmlGetValue<uint>(node as XmlElement, "ID");
            data.Diamond = CommonFunc.XmlGetValue<uint>(node as XmlElement, "diamond");
            data.RMB = CommonFunc.XmlGetValue<float>(node as XmlElement, "RMB");
            byte tempbyte = CommonFunc.XmlGetValue<byte>(node as XmlElement, "IfDouble");//byte类型的数据默认值0
            // Any nonzero IfDouble value counts as true.
            data.IFDouble = (tempbyte > 0);
            data.Icon = CommonFunc.XmlGetValue<string>(node as XmlElement, "Icon");
            data.localID = CommonFunc.XmlGetValue<string>(node as XmlElement, "localID");
            data.plus = CommonFunc.XmlGetValue<uint>(node as XmlElement, "plus");
            // Appended rather than replaced, so every LoadData call adds to _moneyList.
            _moneyList.Add(data);
        }
    }
    private void _LoadReward(XmlNode pNode)
    {
        XmlNodeList nodes = pNode.ChildNodes;
        foreach (XmlNode node in nodes)
        {
            if (!(node is XmlElement))
                continue;
            DBRechargeIconData data = new DBRechargeIconData();
            data.Name =  CommonFunc.XmlGetValue<string>(node as XmlElement, "name");
            data.ID = CommonFunc.XmlGetValue<int>(node as XmlElement, "id");
            data.Type = CommonFunc.XmlGetValue<int>(node as XmlElement, "type");
            // The int read here is widened to the long Num field.
            data.Num = CommonFunc.XmlGetValue<int>(node as XmlElement, "num");
            _iconList.Add(data);
        }
    }
}
