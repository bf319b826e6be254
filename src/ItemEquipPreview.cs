/*
 * Fills a detail preview panel for one selected item. Each Set...Detail method handles one item
 * kind (treasure, fragment, package item, ornament or box), passes the icon work to the shared
 * ItemEquipUnit, and writes the name and description labels from localization tables. Every method
 * first hides all four stat rows and the character row, so rows from a previously shown item never
 * stay visible. Only the ornament path turns stat rows back on.
 */
using UnityEngine;
using System;

public class ItemEquipPreview : MonoBehaviour
{
    public ItemEquipUnit myFaBaoUnit;
    public UILabel CharName;
    public UILabel ItemName;
    public UILabel descripLabel;
    public UISprite descripSpr;
    /// <summary>
    /// Reset to zero by every detail method before the icon is set.
    /// </summary>
    int StartIndex;

    /// <summary>
    /// Four stat rows, where BasicValue[i] holds the value text for the row titled by
    /// TeamTiltleLabel[i]; a row is shown or hidden through the title label's parent object.
    /// </summary>
    public UILabel[] BasicValue = new UILabel[4];
    public UILabel[] TeamTiltleLabel = new UILabel[4];
    public UILabel[] CharValue = new UILabel[2];
    string[] colorStr = new string[] { "[ee2f5c]", "[57da34]" };
    public void SetFaBaoDetail(ShenQiPackageData myShenQi)
    {
        Debuger.Log("SetFaBaoDetailSetFaBaoDetailSetFaBaoDetail" + myShenQi.myShenQi.Icon);

        descripSpr.gameObject.SetActive(true);
        descripLabel.gameObject.SetActive(true);

        StartIndex = 0;

        myFaBaoUnit.SetEquipInfo(myShenQi, 1f);

        ItemName.text = myShenQi.myShenQi.Name;
        // Treasures all get one fixed localized description, not a per-item one.
        descripLabel.text = GameApp.GetLocalization().GetText("UILocal", 28566);

        for (int i = 0; i < 4; i++)
        {
            TeamTiltleLabel[i].transform.parent.gameObject.SetActive(false);
        }
        CharName.transform.parent.gameObject.SetActive(false);
    }
    public void SetSuiPianDetail(int SuiPianID)
    {
        descripSpr.gameObject.SetActive(true);
        descripLabel.gameObject.SetActive(true);

        StartIndex = 0;
        myFaBaoUnit.SetSuiPianIcon(SuiPianID, 1);
        // Name is the card's localized name, found through the fragment-to-card mapping, followed
        // by a fixed localized suffix.
        ItemName.text = GameApp.GetLocalization().GetText("CardNameLocal", (int)DBManager.GetDBCardChip().GetCardIDByChipID((uint)SuiPianID)) + GameApp.GetLocalization().GetText("UILocal", 1120);
        // Indexes packageDBData directly, so SuiPianID must be a key there.
        descripLabel.text = GameApp.GetLocalization().GetText("UILocal", DBPackage.packageDBData[SuiPianID].LocalID);
        for (int i = 0; i < 4; i++)
        {
            TeamTiltleLabel[i].transform.parent.gameObject.SetActive(false);
        }
        CharName.transform.parent.gameObject.SetActive(false);
    }
    public void SetItemDetail(int ItemID)
    {
        descripSpr.gameObject.SetActive(true);
        descripLabel.gameObject.SetActive(true);

        StartIndex = 0;
        myFaBaoUnit.setDaoJu(ItemID);

        // ItemID must be a key of packageDBData, for both the name and the description.
        ItemName.text = GameApp.GetLocalization().GetText("UILocal", DBPackage.packageDBData[ItemID].NameID);
        descripLabel.text = GameApp.GetLocalization().GetText("UILocal", DBPackage.packageDBData[ItemID].LocalID);
        for (int i = 0; i < 4; i++)
        {
            TeamTiltleLabel[i].transform.parent.gameObject.SetActive(false);
        }
        CharName.transform.parent.gameObject.SetActive(false);
    }
    public void SetShiPinDetail(uint ItemDBID, int Num)
    {
        // Ornaments have no description, so the sprite and label are hidden and the label text is
        // cleared.
        descripSpr.gameObject.SetActive(false);
        descripLabel.gameObject.SetActive(false);

        // A new OrnamentProperty carrying only the DBID is enough here, since the rank, icon, name
        // and stats are all read through DBData().
        OrnamentProperty thisShiPin = new OrnamentProperty();
        thisShiPin.DBID = ItemDBID;
        StartIndex = 0;
        myFaBaoUnit.SetShiPin(thisShiPin, Num, 1f);

        ItemName.text = GameApp.GetLocalization().GetText("UILocal", (int)thisShiPin.DBData().LocalID);
        descripLabel.text = String.Empty;

        for (int i = 0; i < 4; i++)
        {
            TeamTiltleLabel[i].transform.parent.gameObject.SetActive(false);
        }
        CharName.transform.parent.gameObject.SetActive(false);

        // Next free stat row, so nonzero stats fill rows from the top. If ATKAdd is 0 and HPAdd is
        // 50, HP goes in row 0 as "+50"; if both are nonzero, attack takes row 0 and HP takes row
        // 1.
        int UseTeamNum = 0;
        if (thisShiPin.DBData().ATKAdd != 0)
        {
            TeamTiltleLabel[UseTeamNum].transform.parent.gameObject.SetActive(true);
            TeamTiltleLabel[UseTeamNum].text =
                GameApp.GetLocalization().GetText("UILocal", 30622);
            BasicValue[UseTeamNum].text = "+" + thisShiPin.DBData().ATKAdd;
            UseTeamNum++;
        }
        if (thisShiPin.DBData().HPAdd != 0)
        {
            TeamTiltleLabel[UseTeamNum].transform.parent.gameObject.SetActive(true);
            TeamTiltleLabel[UseTeamNum].text =
                GameApp.GetLocalization().GetText("UILocal", 30623);
            BasicValue[UseTeamNum].text = "+" + thisShiPin.DBData().HPAdd;
        }
    }
    public void SetBoxDetail(uint ItemID)
    {
        descripSpr.gameObject.SetActive(true);
        descripLabel.gameObject.SetActive(true);

        BoxSingleData thisBox = new BoxSingleData();
        StartIndex = 0;
        // The count shown is the box record's BoxNum; ItemID must be a key of BoxDataDic.
        myFaBaoUnit.SetBox(BoxData.Instance().BoxDataDic[ItemID],
            (int)BoxData.Instance().BoxDataDic[ItemID].BoxNum, 1f);

        ItemName.text = GameApp.GetLocalization().GetText("UILocal",
            (int)BoxData.Instance().BoxDataDic[ItemID].DBData().NameID);
        descripLabel.text = GameApp.GetLocalization().GetText("UILocal",
            (int)BoxData.Instance().BoxDataDic[ItemID].DBData().LocalID);
        for (int i = 0; i < 4; i++)
        {
            TeamTiltleLabel[i].transform.parent.gameObject.SetActive(false);
        }
        CharName.transform.parent.gameObject.SetActive(false);
    }
}
