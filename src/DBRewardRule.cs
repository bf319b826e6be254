/*
 * Reward rules loaded from XML: each rule ID owns an ordered list of items, and each item is a
 * type byte plus up to three integer parameters. DBRewardRule parses the rule file, and it also
 * loads a second file that maps award types to sort IDs through a resource-manager callback.
 * DBRewrdClass is a lazily created singleton with its own rule dictionary, filled only through
 * SetData. DBRewardRuleManager turns item types into display names using localization, pet,
 * card-chip, box and ShenQi data, and derives type codes from fixed ID ranges.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;
public class DBRewardRuleItemData
{
    public byte type;
    public List<int> paramList = new List<int>();
    /// <summary>
    /// Overwrites the last parameter, which GetNum reads back. On an empty list the index is -1 and
    /// the List indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public void SetNum(int num) { paramList[paramList.Count - 1] = num; }
    /// <summary>
    /// Reads the last parameter, wherever it sits: [5, 3] gives 3, [5] gives 5, and an empty list
    /// gives 0.
    /// </summary>
    public int GetNum() {
        if (paramList.Count == 0)
            return 0;
        else
            return paramList[paramList.Count - 1]; 
    }
}


public class DBRewardRuleData
{
    /// <summary>
    /// Taken from the rule element's "id" attribute; it is 0 when that attribute is absent.
    /// </summary>
    public uint ID;
    public List<DBRewardRuleItemData> ruleList = new List<DBRewardRuleItemData>();
}


public class DBRewardRule
{
    private Dictionary<uint, DBRewardRuleData> m_dic = new Dictionary<uint, DBRewardRuleData>();
    private Dictionary<int, int> m_dicRewardSort = new Dictionary<int, int>();

    public DBRewardRule()
    {

    }
    /// <summary>
    /// 尝试列出的对应的数据链表
    /// </summary>
    /// <param name="list"></param>
    public void TryList(ref List<DBRewardRuleData> list)
    {
        // Appends to the caller's list in dictionary enumeration order without clearing it first,
        // so a second call adds every rule again.
        foreach (DBRewardRuleData data in m_dic.Values)
        {
            list.Add(data);
        }
    }

    /// <summary>
    /// On a miss, data keeps whatever the caller passed in and the method returns false.
    /// </summary>
    public bool TryGetData(uint id, ref DBRewardRuleData data)
    {
        if (m_dic.ContainsKey(id))
        {
            data = m_dic[id];
            return true;
        }
        return false;
    }

    public void LoadData(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // A missing resource logs a warning naming the file and leaves rules loaded earlier in
        // place.
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (textAsset == null)
        {
            string error = "Load {0} DB Failed!";
            error = string.Format(error, fileName);
            Debug.LogWarning(error);
            return;
        }
        xmlDoc.Load(new System.IO.StringReader(textAsset.text));
        XmlElement root = xmlDoc.DocumentElement;
        XmlNodeList nodeList = root.ChildNodes;
        for (int i = 0; i < nodeList.Count; i++)
        {
            XmlElement element = nodeList[i] as XmlElement;
            // The as-cast already yields null for non-element nodes, so this check skips text and
            // comment nodes.
            if (element is XmlElement == false)
                continue;

            // Passes the raw node; _LoadRank casts it to XmlElement again.
            _LoadRank(nodeList[i]);

        }
        root = null;
        xmlDoc = null;
    }

    private void _LoadRank(XmlNode pnode)
    {
        XmlElement element = pnode as XmlElement;
        // Rule elements without an id all land under key 0, where each one replaces the one
        // before.
        uint id = (uint)CommonFunc.XmlGetValue(element, "id", 0);
        XmlNodeList nodeList = element.ChildNodes;
        XmlElement rulenode;
        DBRewardRuleData ruleData = new DBRewardRuleData();
        ruleData.ID = id;
        for (int i = 0; i < nodeList.Count; i++)
        {
            rulenode = nodeList[i] as XmlElement;
            if (rulenode == null)
                continue;
            DBRewardRuleItemData item = new DBRewardRuleItemData();
            item.type = (byte)CommonFunc.XmlGetValue(rulenode, "type", 0);            
            // Each param attribute is appended only when present, so positions shift: with param1
            // absent and param2="5", paramList[0] is 5. Convert.ToInt32 throws on non-numeric
            // text, which aborts the load.
            string param = CommonFunc.XmlGetValue(rulenode, "param1", string.Empty);
            if (!string.IsNullOrEmpty(param))
                item.paramList.Add(Convert.ToInt32(param));
            param = CommonFunc.XmlGetValue(rulenode, "param2", string.Empty);
            if (!string.IsNullOrEmpty(param))
                item.paramList.Add(Convert.ToInt32(param));

            param = CommonFunc.XmlGetValue(rulenode, "param3", string.Empty);
            if (!string.IsNullOrEmpty(param))
                item.paramList.Add(Convert.ToInt32(param));

            // ruleList keeps the items in the order of the child elements in the file.
            ruleData.ruleList.Add(item);

        }
        // Indexer assignment means a repeated rule id replaces the earlier rule entirely instead
        // of merging the items.
        m_dic[id] = ruleData;
    }

    #region LoadAwardSortConfig
    public void LoadAwardSortData(string strFilename)
    {
        // Parsing happens in LoadAwardSortCallback once the resource manager delivers the asset.
        GameApp.GetResourceManager().Load(strFilename, LoadManager.ResType.XML,LoadAwardSortCallback);
    }

    private void LoadAwardSortCallback(UnityEngine.Object dataObj)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)dataObj;
        if (textAsset == null)
        {
            Debug.LogWarning("Load AwardSort DB Failed!");
            return;
        }

        xmlDoc.Load(new System.IO.StringReader(textAsset.text));
        XmlElement root = xmlDoc.DocumentElement;
        XmlNodeList petNodeList = root.ChildNodes;
        foreach (XmlNode node in petNodeList)
        {
            XmlElement element = node as XmlElement;
            if (element == null)
                continue;

            int awardType = CommonFunc.XmlGetValue(element, "type", 0);
            int awardId = CommonFunc.XmlGetValue(element, "id", 0);
            // A repeated type overwrites the earlier mapping, and elements with neither attribute
            // map type 0 to id 0.
            m_dicRewardSort[awardType] = awardId;
        }
    }
    /// <summary>
    /// Unknown types return 0, the same value as an explicit mapping to 0.
    /// </summary>
    public int GetSortIdByAwardType(int awardType)
    {
        int id = 0;
        if (m_dicRewardSort.TryGetValue(awardType, out id))
        {
            return id;
        }
        return 0;
    }

    #endregion
}

/// <summary>
/// Singleton: Instance builds the object on first use, and the constructor registers itself only
/// while no instance exists. The constructor is private, so Instance is the only way to create one.
/// </summary>
public class DBRewrdClass
{

    private static DBRewrdClass m_Instance;
    /// <summary>
    /// Separate from DBRewardRule's dictionary and filled only through SetData.
    /// </summary>
    private Dictionary<uint, DBRewardRuleData> m_dic = new Dictionary<uint, DBRewardRuleData>();

    private DBRewrdClass()
    {
        if (m_Instance != null)
            return;
        m_Instance = this;
    }

    public static DBRewrdClass Instance()
    {
        if (m_Instance == null)
            new DBRewrdClass();
        return m_Instance;
    }

    public void SetData(uint id, DBRewardRuleData data)
    {
        // Replaces any rule already stored under id. DBRewardRuleData is a class, so the stored
        // value is the caller's object, not a copy.
        m_dic[id] = data;
    }

    public bool TryGetData(uint id, ref DBRewardRuleData data)
    {
        if (m_dic.ContainsKey(id))
        {
            data = m_dic[id];
            return true;
        }
        return false;
    }
}
public class DBRewardRuleManager
{
    /// <summary>
    /// 是否是卡，或者碎片
    /// </summary>
    /// <param name="rewardtype"></param>
    /// <returns></returns>
    public static bool IsCardOrChip(int rewardtype)
    {
        // Accepts types 10 and 6, while IsChip accepts only 10.
        return rewardtype == 10 || rewardtype == 6;
    }
    /// <summary>
    /// 是否是碎片
    /// </summary>
    /// <param name="rewardtype"></param>
    /// <returns></returns>
    public static bool IsChip(int rewardtype)
    {
        return rewardtype == 10;
    }

    /// <summary>
    /// 得到带名字符的字符串
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string GetNameWithStars(DBRewardRuleItemData data)
    {
        //如果是碎片，需要特殊处理
        if (data.type == 10)
        {
            //碎片的名字直接用星级加上碎片的名字
            string strchip = GameApp.GetLocalization().GetText("UILocal", "50109");
            // For type 10, paramList[0] is the chip ID. The chip record supplies CardID, and the
            // pet record supplies Name and Rank. The name fills the first template, then the rank
            // and that text fill the second. An unknown chip ID returns an empty string; every
            // other type goes to GetName.
            DBCardChipData chipdata = new DBCardChipData();
            if (DBManager.GetDBCardChip().TryGetDBCardChipData((uint)data.paramList[0], ref chipdata))
            {
                DBPetData pet = DBManager.GetDBPet().GetPetData((int)chipdata.CardID);
                strchip = string.Format(strchip, pet.Name);

                string fmt = GameApp.GetLocalization().GetText("UILocal", "50269");
                strchip = string.Format(fmt, pet.Rank, strchip);
                return strchip;
            }
            else
            {
                return string.Empty;
            }            
        }
        else
        {
            return GetName(data);
        }
    }

    public static uint GetChipIDOfCard(uint cardid)
    {
        // The two conversions are inverses through a fixed offset: card 100005 gives chip 800005,
        // and GetCardIDOfChip(800005) gives 100005 back.
        return cardid + 700000;
    }
    public static uint GetCardIDOfChip(uint chipID)
    {
        return chipID-700000;
    }

    /// <summary>
    /// Maps an item's type to a display name, mostly by localization key. Types not listed use key
    /// 1100 plus the type, so type 7 gives "1107". Types 12 and 28 return an empty string. Several
    /// cases read paramList[0] and need at least one parameter.
    /// </summary>
    public static string GetName(DBRewardRuleItemData data)
    {
        string name = string.Empty;
        switch (data.type)
        {
            case 9:
                // Type 9 picks one of three keys by its first parameter: 14, 15, or any other
                // value.
                if (data.paramList[0] == 14)
                {
                    name = GameApp.GetLocalization().GetText("UILocal", "50283");
                }
                else if (data.paramList[0] == 15)
                {
                    name = GameApp.GetLocalization().GetText("UILocal", "50284");
                }
                else
                {
                    name = GameApp.GetLocalization().GetText("UILocal", "50285");
                }
                break;
            case 10:

                name = GameApp.GetLocalization().GetText("UILocal", "50109");

                // Uses the same offset as GetCardIDOfChip. When no pet matches, the template is
                // returned without formatting.
                uint cardid = (uint)( data.paramList[0] - 700000);

                DBPetData pet = DBManager.GetDBPet().GetPetData((int)cardid);
                if (pet != null)
                {
                    name = string.Format(name, pet.Name);
                }
                break;
            case 6:
                string fmt = GameApp.GetLocalization().GetText("UILocal", "50269");
                string fmtDefault = GameApp.GetLocalization().GetText("UILocal", "50481");
                DBPetData petData = DBManager.GetDBPet().GetPetData(data.paramList[0]);
                if (petData != null)
                {

                    int type = 0;
                    int rank = 0;

                    // The second parameter is read as a rank only when there are exactly three
                    // parameters. A rank above 1 switches to the three-argument template: [id, 3,
                    // n] formats fmtDefault with 3 appended, while [id, 1, n] or two parameters
                    // use fmt.
                    if (data.paramList.Count == 3)
                    {
                        rank = data.paramList[1];
                        if (rank > 1)
                            type = 1;
                    }

                    if (type == 0)
                    {
                        // The displayed rank is capped at 5: a pet of Rank 7 shows 5, and a pet of
                        // Rank 4 shows 4.
                        if (petData.Rank > 5)
                            name = string.Format(fmt, 5, petData.Name);
                        else
                            name = string.Format(fmt, petData.Rank, petData.Name);
                    }

                    else
                    {
                        if (petData.Rank > 5)
                            name = string.Format(fmtDefault, 5, petData.Name, rank);
                        else
                            name = string.Format(fmtDefault, petData.Rank, petData.Name, rank);
                    }
                }
                // If no pet matches the first parameter, the name stays empty.
                break;
            case 12:
                //经验符
                break;
            case 18:
                //碎銀幣
                name = GameApp.GetLocalization().GetText("UILocal", "1121");
                break;
            case 26:
                //碎魂币
                name = GameApp.GetLocalization().GetText("UILocal", "1122");
                break;
            case 19:
                //友情点
                name = GameApp.GetLocalization().GetText("UILocal", "1123");
                break;
            case 20:
                //精排点
                name = GameApp.GetLocalization().GetText("UILocal", "1124");
                break;
            case 21:
                //通用排位积分
                name = GameApp.GetLocalization().GetText("UILocal", "1125");
                break;
            case 22:
                //现有点数
                name = GameApp.GetLocalization().GetText("UILocal", "1126");
                break;
            case 23:
                //荣誉点
                name = GameApp.GetLocalization().GetText("UILocal", "1127");
                break;
            case 24:
                //灵气
                name = GameApp.GetLocalization().GetText("UILocal", "1128");
                break;
            case 25:
                //仙数
                name = GameApp.GetLocalization().GetText("UILocal", "1129");
                break;
            case 28:
                //体力
                break;
            case 29:
                //扫荡符
                if (data.paramList[0] == 1)
                {
                    name = GameApp.GetLocalization().GetText("UILocal", "1131");
                }
                else
                {
                    name = GameApp.GetLocalization().GetText("UILocal", "1132");
                }
                break;
            case 30:
                //卡牌分解结果
                name = GameApp.GetLocalization().GetText("UILocal", "1133");
                break;
            case 31:
                //突破石
                name = GameApp.GetLocalization().GetText("UILocal", "1135");
                break;
            case 32:
                //突破符//Ntype=37	0点突破提示
                name = GameApp.GetLocalization().GetText("UILocal", "1137");
                break;
            case 33:
                //技能提升符
                name = GameApp.GetLocalization().GetText("UILocal", "1138");
                break;
            case 34:
                //初级突破石
                name = GameApp.GetLocalization().GetText("UILocal", "1134");
                break;
            case 35:
                //突破石//Ntype=34	洗练时的初级石头不足	//UI文件中 保留
                name = GameApp.GetLocalization().GetText("UILocal", "1136");
                break;
            case 36:
                name = GameApp.GetLocalization().GetText("UILocal", "28119");
                break;
            case 37:
                //0点突破提示
                name = GameApp.GetLocalization().GetText("UILocal", "1139");
                break;
            case 38:
                //送魂牌
                name = GameApp.GetLocalization().GetText("UILocal", "962075");
                break;
            case 41:
                //卡盒
                name = GameApp.GetLocalization().GetText("UILocal", data.paramList[0]);
                break;
            case 42:
                //宝箱
                name = GameApp.GetLocalization().GetText("UILocal", (int)BoxData.Instance().BoxDBData[(uint)data.paramList[0]].NameID);
                break;
            case 39:
                //代表精力
                name = GameApp.GetLocalization().GetText("UILocal", "10279");
                break;
            case 43:
                //礼包类别
                name = GameApp.GetLocalization().GetText("UILocal", data.paramList[0] + 28513);
                break;
            case 44:
                //魂石名称
                name = GameApp.GetLocalization().GetText("UILocal", "10485");
                break;
            case 47:
                //神器
                name = DBManager.GetDBShenQi().GetBasicDataByShenQiID(data.paramList[0]).Name;
                break;
            case 45:
                //修为
                name = GameApp.GetLocalization().GetText("UILocal", "28575");
                break;
            default:
                // type is a byte, so the key always lies between "1100" and "1355".
                name = GameApp.GetLocalization().GetText("UILocal", (1100 + data.type).ToString());
                break;
        }
        return name;
    }

    /// <summary>
    /// 可以用ID来决定类型
    /// </summary>
    /// <param name="id"></param>
    public static bool TryCheckType(uint id,ref byte type )
    {
        // Derives a type from the range the ID falls in. The first three ranges compute type as an
        // offset and return false. The last three assign a fixed type and return true. IDs outside
        // every range return false with type unchanged, so false alone doesn't say whether type
        // was set. Example: 200003 gives 21 and 201003 gives 24.
        if (id >= 200001 && id <= 201000)
        {
            type = (byte)((id - 200001) + 19);
            return false;
        }
        else if (id >= 201001 && id < 202000)
        {
            type = (byte)((id - 201001) + 22);
            return false;
        }
        else if (id >= 202000 && id <= 203000)
        {
            type = (byte)((id - 202000) + 26);
            return false;
        }
        else if (id >= 900001 && id <= 999999)
        {
            type = 28;
            return true;
        }
        else if (id >= 100001 && id <= 199999)
        {
            type = 6;
            return true;
        }

        else if (id >= 800001 && id <= 899999)
        {
            type = 10;
            return true;
        }

        return false;
    }
}
