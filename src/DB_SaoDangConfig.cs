/*
 * Loads two sweep tables from XML resources when they are first needed: per-level sweep entries
 * keyed by LevelID, and a buy price table keyed by ID. Each getter checks whether its dictionary
 * is empty and, if so, runs the matching loader with a fixed resource path before returning the
 * live dictionary. Each loader clears its dictionary and reads an already loaded text asset
 * synchronously. It requires a root element with a fixed name, skips comment nodes and turns every
 * other child element into one entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// One sweep entry. CardRankList and SuiPianList keep the raw space-separated tokens, while
/// RenShengList is parsed to ints.
/// </summary>
public class DB_SaoDangSingle
{
    public int ID;
    public int LevelID;
    public int MinGold;
    public int MinExp;
    public int MinScoll;           
    public List<string> CardRankList = new List<string>();
    public List<string> SuiPianList = new List<string>();
    public List<int> RenShengList = new List<int>();
}

public class DBSaoDang 
{
    /// <summary>
    /// Set only by loadDataforbuySaoDang. That loader clears the price table but not this field, so
    /// the field keeps its previous value when a reload adds no entries.
    /// </summary>
    public int HighBuyMopPrice;
    /// <summary>
    /// Public, so code that reads this field directly instead of calling a getter can see it empty
    /// before the first load.
    /// </summary>
    public Dictionary<int, DB_SaoDangSingle> DBSaoDangConfigDic = new Dictionary<int,DB_SaoDangSingle>();
    /// <summary>
    /// Maps a buy ID to its diamond price.
    /// </summary>
    public Dictionary<int, int> buySaoDangDic = new Dictionary<int, int>();

    public DBSaoDang()
    {
    }

    /// <summary>
    /// Loads lazily on first use. An empty file makes every call retry the load.
    /// </summary>
    public Dictionary<int, DB_SaoDangSingle> GetSaoDangConfigDic()
    {
        if (DBSaoDangConfigDic.Count == 0)
            LoadData("DB/Scenes/EliteLevelBasic");
        return DBSaoDangConfigDic;
    }

    /// <summary>
    /// The lookup key is LevelID, the same key LoadData uses. Passing an entry's ID finds it only
    /// when its ID and LevelID match. An unknown level returns null.
    /// </summary>
    public DB_SaoDangSingle GetSaoDangConfigBuyLevelID(int LevelID)
    {
        if (DBSaoDangConfigDic.Count == 0)
            LoadData("DB/Scenes/EliteLevelBasic");
        if (DBSaoDangConfigDic.ContainsKey(LevelID))
        {
            return DBSaoDangConfigDic[LevelID];
        }

        return null;
    }

    public Dictionary<int, int> GetbuySaoDangDic()
    {
        if (this.buySaoDangDic.Count == 0)
            this.loadDataforbuySaoDang("DB/Scenes/EliteLevelBuy");
        return this.buySaoDangDic;
    }



    public void LoadData(string fileName)
    {
        // Clearing first makes a reload replace the table. When the asset or the root is missing,
        // the table stays empty and the lazy getters try again on their next call.
        DBSaoDangConfigDic.Clear();
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (textAsset == null)
        {
            Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
            return;
        }

        xmlDoc.Load(new StringReader(textAsset.text));

        // SelectSingleNode with a bare name matches only a document element named EliteLevelBasic.
        // Any other root name logs and leaves the table empty.
        XmlElement root = (XmlElement)xmlDoc.SelectSingleNode("EliteLevelBasic");  //根节点
        if (root == null)
        {
            Debug.Log("Custom Camera Config File Not Found!!!");
            return;
        }
        foreach (XmlNode node in root)
        {
            if (node.NodeType == XmlNodeType.Comment)
                continue;
            // Any non-comment node is cast to XmlElement, so whitespace or other node kinds under
            // the root would throw.
            XmlElement element = (XmlElement)node;
            DB_SaoDangSingle data = new DB_SaoDangSingle();
            // Missing attributes default to 1, not 0.
            data.ID = CommonFunc.XmlGetValue(element, "ID", 1);
            data.LevelID = CommonFunc.XmlGetValue(element, "LevelID", 1);
            data.MinExp = CommonFunc.XmlGetValue(element, "MinEXP", 1);
            data.MinGold = CommonFunc.XmlGetValue(element, "MinGold", 1);
            data.MinScoll = CommonFunc.XmlGetValue(element, "MinScroll", 1);

            string cardList = CommonFunc.XmlGetValue(element, "Card", string.Empty);
            // Split(' ') keeps empty tokens when spaces are doubled. In the Ginseng field those
            // empty tokens make int.Parse throw.
            if (cardList.Contains(" "))
            {                
                // For example, Card "3 5" gives the tokens "3" and "5". A value with no space is
                // stored whole as one token, and an empty value adds nothing.
                string[] carkRanks = cardList.Split(' ');
                foreach (string s in carkRanks)
                {                    
                    data.CardRankList.Add(s);                         
                }                
            }
            else if (cardList != string.Empty)
            {
                data.CardRankList.Add(cardList);
            }

            string chips = CommonFunc.XmlGetValue(element, "Fragment", string.Empty);
            if (chips.Contains(" "))
            {
                string[] chipIdAndNum = chips.Split(' ');
                foreach ( string s in chipIdAndNum) 
                {
                    data.SuiPianList.Add(s);                         
                }
            }
            else if (chips != string.Empty)
            {
                data.SuiPianList.Add(chips);
            }

            string renshengs = CommonFunc.XmlGetValue(element, "Ginseng", string.Empty);
            if (renshengs.Contains(" "))
            {
                string[] singleRenshengStr = renshengs.Split(' ');
                foreach (string s in singleRenshengStr) 
                {
                    // For example, Ginseng "2 4" gives 2 and 4. A non-numeric token makes
                    // int.Parse throw FormatException and ends the load.
                    data.RenShengList.Add(int.Parse(s));
                }
                
            }
            else if (renshengs != string.Empty)
            {
                data.RenShengList.Add(int.Parse(renshengs));
            }
            // Keyed by LevelID, not ID. A repeated LevelID throws and stops the load.
            DBSaoDangConfigDic.Add(data.LevelID, data);
        }        
    }

    public void loadDataforbuySaoDang(string fileName)
    {
        // Cleared before reading so that a reload replaces every entry. A missing asset or
        // EliteLevelBuy root leaves the table empty, so GetbuySaoDangDic retries on its next call.
        this.buySaoDangDic.Clear();
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (textAsset == null)
        {
            Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
            return;
        }

        xmlDoc.Load(new StringReader(textAsset.text));

        XmlElement root = (XmlElement)xmlDoc.SelectSingleNode("EliteLevelBuy");  //根节点
        if (root == null)
        {
            Debug.Log("Custom Camera Config File Not Found!!!");
            return;
        }
        foreach (XmlNode node in root)
        {
            if (node.NodeType == XmlNodeType.Comment)
                continue;
            XmlElement element = (XmlElement)node;

            // The first price for an ID wins. HighBuyMopPrice ends up as the price of the last new
            // ID in file order, not necessarily the largest.
            if (!this.buySaoDangDic.ContainsKey(CommonFunc.XmlGetValue(element, "ID", 0)))
            {
                Debug.Log(CommonFunc.XmlGetValue(element, "ID", 0) + "^^^^^^^^^^^^^^" + CommonFunc.XmlGetValue(element, "diamond", 0));
                // Unlike LoadData, this loader defaults missing attributes to 0, so an element
                // without an ID is keyed as 0 and one without a diamond attribute is priced at 0.
                this.buySaoDangDic.Add(CommonFunc.XmlGetValue(element, "ID", 0), CommonFunc.XmlGetValue(element, "diamond", 0));
                this.HighBuyMopPrice = CommonFunc.XmlGetValue(element, "diamond", 0);
            }
        }
    }

}
