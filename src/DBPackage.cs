/*
 * Loads package item, item-tip and shop tables from XML resources into static collections, and
 * shows a localized tip window for an award type. LoadData first reloads the tip list through
 * LoadItemTipData, then rebuilds the package map. LoadHuanJingProDuct is called separately and
 * fills the shop map from two lists under the DreamLandlShop root, turning each row's award
 * columns into a reward record through _tAwardToDBRewardRuleItemData. PopItemTip reads only the
 * tip list, so it shows nothing until a load has filled it. Because the three collections are
 * static, every instance reads and replaces the same data.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.IO;

//背包数据
public class DBPackage
{
    /// <summary>
    /// Package entries are keyed by Rewardparam1, or by PackageType when Rewardparam1 is 0. The map
    /// is static, so all instances share one copy, and each LoadData call clears it.
    /// </summary>
    public static Dictionary<int, DbPackageItemUnit> packageDBData = new Dictionary<int, DbPackageItemUnit>();

    /// <summary>
    /// Tip rows are kept in file order, and several rows may share one award type. PopItemTip scans
    /// the list linearly to choose among them.
    /// </summary>
    public static List<DBItemTipUnit> DBItemTipLi = new List<DBItemTipUnit>();

    /// <summary>
    /// Shop goods are keyed by GoodID. When the same ID appears more than once, the first row read
    /// is the one kept.
    /// </summary>
    public static Dictionary<int, DBHuanJingProduct> HuanJingProductDic = new Dictionary<int, DBHuanJingProduct>();

    public void LoadData(string fileName)
    {
        // The tip path is fixed and is loaded before the package file is checked, so the tip list
        // is refreshed even when fileName cannot be found.
        LoadItemTipData("DB/ItemTips");

        // The map is cleared before the resource lookup, so a missing file or root leaves it empty
        // rather than holding stale entries.
        packageDBData.Clear();
        XmlDocument doc = new XmlDocument();
        TextAsset xmlText = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (xmlText == null)
        {
            Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
            return;
        }

        doc.Load(new StringReader(xmlText.text));
        // SelectSingleNode with a bare name matches only a document element called PackageBasic.
        // Otherwise the method logs and returns with an empty map.
        XmlElement root = (XmlElement)doc.SelectSingleNode("PackageBasic");
        if (root == null)
        {
            Debug.Log("Custom Camera Config File Not Found!!!");
            return;
        }
        foreach (XmlNode node in root)
        {
            if (node.NodeType == XmlNodeType.Comment)
            {
                continue;
            }
            XmlElement elem = (XmlElement)node;
            DbPackageItemUnit unit = new DbPackageItemUnit();
            unit.ID = CommonFunc.XmlGetValue<int>(elem, "ID", 0);
            unit.NameID = CommonFunc.XmlGetValue<int>(elem, "NameID", 0);
            unit.LocalID = CommonFunc.XmlGetValue<int>(elem, "LocalID", 0);
            unit.PackageType = CommonFunc.XmlGetValue<int>(elem, "PackageType", 0);
            unit.Rewardparam1 = CommonFunc.XmlGetValue<int>(elem, "Rewardparam1", 0);
            unit.Rewardtype = CommonFunc.XmlGetValue<int>(elem, "Rewardtype", 0);
            unit.IconName = CommonFunc.XmlGetValue<string>(elem, "IconName", "");
            // Key choice: a row with Rewardparam1 = 0 and PackageType = 4 is stored under 4, while
            // a row with Rewardparam1 = 1001 is stored under 1001 whatever its PackageType.
            // Dictionary.Add throws on a repeated key, which stops the load and leaves later rows
            // unread.
            if (unit.Rewardparam1 == 0)
            {
                packageDBData.Add(unit.PackageType, unit);
            }
            else
            {
               packageDBData.Add(unit.Rewardparam1, unit);
            }
            
        }
    }

    public void LoadItemTipData(string fileName)
    {
        // The list is cleared first, so a failed load leaves no tips and PopItemTip returns early.
        DBItemTipLi.Clear();

        XmlDocument doc = new XmlDocument();
        TextAsset xmlText = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (xmlText == null)
        {
            Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
            return;
        }

        doc.Load(new StringReader(xmlText.text));
        XmlElement root = (XmlElement)doc.SelectSingleNode("ItemTips");
        if (root == null)
        {
            Debug.Log("Custom Camera Config File Not Found!!!");
            return;
        }
        foreach (XmlNode node in root)
        {
            if (node.NodeType == XmlNodeType.Comment)
            {
                continue;
            }
            XmlElement elem = (XmlElement)node;
            DBItemTipUnit unit = new DBItemTipUnit();
            // awardtype is the value PopItemTip matches against sendType. param1 matters only when
            // several rows share the same awardtype.
            unit.ItemType = CommonFunc.XmlGetValue<int>(elem, "awardtype", 0);
            unit.Param1 = CommonFunc.XmlGetValue<int>(elem, "param1", 0);
            // Both values are numeric keys into the UILocal localization table and are resolved
            // only when a tip is shown.
            unit.TitleLocal = CommonFunc.XmlGetValue<int>(elem, "titletips", 0);
            unit.ItemLocal = CommonFunc.XmlGetValue<int>(elem, "tips", 0);
            
            DBItemTipLi.Add(unit);
        }
    }

    /// <summary>
    /// Shows a tip for sendType in two passes: it first counts the rows with that award type, then
    /// decides how to pick. With exactly one match, that row is shown whatever Param is. With
    /// several matches, only rows whose Param1 equals Param are shown, and each such row opens its
    /// own window. With no match, nothing happens.
    /// </summary>
    public void PopItemTip(int sendType, int Param)
    {
        int matchCount = 0;
        if (DBItemTipLi.Count == 0)
        {
            return;
        }
        foreach (DBItemTipUnit unit in DBItemTipLi)
        {
            if (unit.ItemType == sendType)
            {
                matchCount++;
            }
        }

        if (matchCount == 1)
        {
            foreach (DBItemTipUnit unit in DBItemTipLi)
            {
                if (unit.ItemType == sendType)
                {
                    // The title text and body text are joined with ^ into one string passed to the
                    // tips window.
                    GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", unit.TitleLocal) + "^" + GameApp.GetLocalization().GetText("UILocal", unit.ItemLocal), "", "3");
                }
            }
        }

        // Example: rows (type 3, param1 10) and (type 3, param1 20) give matchCount 2.
        // PopItemTip(3, 20) then shows only the second row, and PopItemTip(3, 30) shows nothing.
        if (matchCount > 1)
        {
            foreach (DBItemTipUnit unit in DBItemTipLi)
            {
                if (unit.ItemType == sendType && unit.Param1 == Param)
                {
                    GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", unit.TitleLocal) + "^" + GameApp.GetLocalization().GetText("UILocal", unit.ItemLocal), "", "3");
                }
            }
        }

    }

    /// <summary>
    /// Reads List1 and then List2 under the DreamLandlShop root into HuanJingProductDic, and either
    /// list may be absent. An ID already present is skipped, so a good listed in both lists keeps
    /// its List1 values.
    /// </summary>
    public void LoadHuanJingProDuct(string fileName)
    {
        HuanJingProductDic.Clear();
        XmlDocument doc = new XmlDocument();
        TextAsset xmlText = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (xmlText == null)
        {
            Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
            return;
        }

        doc.Load(new StringReader(xmlText.text));
        XmlNode xmlNode = doc.SelectSingleNode("DreamLandlShop");
        if (xmlNode == null)
        {
            Debug.Log("Custom Camera Config File Not Found!!!");
            return;
        }
        // Each row's award columns go into a TAward and then through
        // _tAwardToDBRewardRuleItemData, so zero params are dropped before the product is stored.
        if (xmlNode.SelectSingleNode("List1") != null)
        {
            foreach (XmlNode node in xmlNode.SelectSingleNode("List1"))
            {
                if (node.NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                XmlElement elem = (XmlElement)node;
                DBHuanJingProduct unit = new DBHuanJingProduct();
                unit.GoodID = CommonFunc.XmlGetValue<int>(elem, "ID", 0);
                unit.Cost = CommonFunc.XmlGetValue<int>(elem, "Cost", 0);
                unit.CostType = CommonFunc.XmlGetValue<int>(elem, "CostType", 0);
                unit.RareGoods = CommonFunc.XmlGetValue<int>(elem, "RareGoods", 0);
                TAward award = new TAward();
                award.m_nType = (uint)CommonFunc.XmlGetValue<int>(elem, "type", 0);
                award.m_nParam1 = (uint)CommonFunc.XmlGetValue<int>(elem, "param1", 0);
                award.m_nParam2 = (uint)CommonFunc.XmlGetValue<int>(elem, "param2", 0);
                award.m_nParam3 = (uint)CommonFunc.XmlGetValue<int>(elem, "param3", 0);

                unit.myReward = _tAwardToDBRewardRuleItemData(award);
                if (!HuanJingProductDic.ContainsKey(unit.GoodID))
                {
                    HuanJingProductDic.Add(unit.GoodID, unit);
                }        
            }
        }

        // List2 uses the same row layout as List1, and its rows only add IDs that are not already
        // taken.
        if (xmlNode.SelectSingleNode("List2") != null)
        {
            foreach (XmlNode node in xmlNode.SelectSingleNode("List2"))
            {
                if (node.NodeType == XmlNodeType.Comment)
                {
                    continue;
                }
                XmlElement elem = (XmlElement)node;
                DBHuanJingProduct unit = new DBHuanJingProduct();
                unit.GoodID = CommonFunc.XmlGetValue<int>(elem, "ID", 0);
                unit.Cost = CommonFunc.XmlGetValue<int>(elem, "Cost", 0);
                unit.CostType = CommonFunc.XmlGetValue<int>(elem, "CostType", 0);
                unit.RareGoods = CommonFunc.XmlGetValue<int>(elem, "RareGoods", 0);
                TAward award = new TAward();
                award.m_nType = (uint)CommonFunc.XmlGetValue<int>(elem, "type", 0);
                award.m_nParam1 = (uint)CommonFunc.XmlGetValue<int>(elem, "param1", 0);
                award.m_nParam2 = (uint)CommonFunc.XmlGetValue<int>(elem, "param2", 0);
                award.m_nParam3 = (uint)CommonFunc.XmlGetValue<int>(elem, "param3", 0);

                unit.myReward = _tAwardToDBRewardRuleItemData(award);
                if (!HuanJingProductDic.ContainsKey(unit.GoodID))
                {
                    HuanJingProductDic.Add(unit.GoodID, unit);
                }
            }
        }
        
    }

    /// <summary>
    /// Copies the award type, narrowed to a byte, and appends each param greater than zero in the
    /// order param1, param2, param3. Zero params are omitted rather than kept as placeholders, so
    /// positions shift: params (0, 7, 9) give paramList [7, 9], and (5, 0, 0) give [5].
    /// </summary>
    private DBRewardRuleItemData _tAwardToDBRewardRuleItemData(TAward data)
    {
        var item = new DBRewardRuleItemData();
        item.type = (byte)data.m_nType;

        if (data.m_nParam1 > 0) item.paramList.Add((int)data.m_nParam1);
        if (data.m_nParam2 > 0) item.paramList.Add((int)data.m_nParam2);
        if (data.m_nParam3 > 0) item.paramList.Add((int)data.m_nParam3);
        return item;
    }
}
