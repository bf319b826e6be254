/*
 * Draws one item slot as a background sprite, an icon in FaBaoSpr and an "xN" count, with one Set
 * method per item kind. Each setter records a kind code in ThisType and the shown item's id and
 * count in defineID and defineNum, turns the count widgets on and turns level and star widgets
 * off. The static ChoseFabao tracks the single highlighted slot across all instances. Once
 * SetDisAppearObj has been called, Update hides the slot's sprites while it is farther than a set
 * distance from a recorded point and shows them again when it returns.
 */
using UnityEngine;
using System.Collections.Generic;
public class ItemEquipUnit : MonoBehaviour
{
    public UILabel LevelLabel;
    public UISprite LevelIcon;
    public UISprite StarIcon;
    public UISprite alreadyBattleBtn;
    public UILabel FaBaoNameLabel;
    public UISprite FaBaoSpr;
    public UISprite SelectSpr;
    public UILabel NumLabel;
    public UISprite NumDiBanSpr;
    public ShenQiPackageData myFaBao;
    /// <summary>
    /// Child sprites collected on the first setter call and toggled by Update.
    /// GetComponentsInChildren without includeInactive skips inactive children, and the array is
    /// never refreshed, so only sprites active at that moment are toggled.
    /// </summary>
    private UISprite[] HideSpr;
    private Transform DisappearObj;
    private float HideDis;
    private Vector3 TempDisAppearPos;
    public UISprite backSpr;
    public UISprite coverSPr;
    /// <summary>
    /// Kind code written by each setter: 47 for treasure, 41 for ornament, 10 for fragment, 42 for
    /// box; setDaoJu stores the item id itself.
    /// </summary>
    public int ThisType;
    public int defineID;
    public int defineNum;
    /// <summary>
    /// Static, so all slots share one highlighted slot.
    /// </summary>
    static public ItemEquipUnit ChoseFabao = null;

    //设置装备的背景和icon
    public void SetEquipInfo(ShenQiPackageData SenfShenQi, float IconScale = 1f)
    {
        if (coverSPr != null)
        {
            coverSPr.gameObject.SetActive(true);
        }
        ThisType = 47;
        if (HideSpr == null)
        {
            HideSpr = this.gameObject.GetComponentsInChildren<UISprite>();
        }
        myFaBao = SenfShenQi;
        backSpr.spriteName = "Color5";

        FaBaoSpr.atlas = AtlasManager.GetInstance().
            GetAtlasByID("ShenQiIconAtlas").GetComponent<UIAtlas>();
        FaBaoSpr.spriteName = myFaBao.myShenQi.Icon;
        FaBaoSpr.MakePixelPerfect();
        // IconScale multiplies the x and y scale after MakePixelPerfect; the default of 1 leaves
        // the scale as MakePixelPerfect set it.
        FaBaoSpr.transform.localScale = new Vector3(FaBaoSpr.transform.localScale.x * IconScale,
            FaBaoSpr.transform.localScale.y * IconScale, 1);
        FaBaoSpr.transform.localPosition = new Vector3(0, 0, -2);
        LevelLabel.enabled = false;
        StarIcon.enabled = false;
        LevelIcon.enabled = false;
        NumLabel.enabled = true;
        NumDiBanSpr.enabled = true;
        // The count is the fragment count held in the treasure data.
        NumLabel.text = "x" + myFaBao.SuiPianNum_.ToString();
        defineNum = myFaBao.SuiPianNum_;
    }
    /// <summary>
    /// Clears the data reference and the atlas references on several sprites when the slot is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        myFaBao = null;
        FaBaoSpr.atlas = null;
        NumDiBanSpr.atlas = null;
        LevelIcon.atlas = null;
        StarIcon.atlas = null;
        alreadyBattleBtn.atlas = null;
        
    }
    //设置饰品
    public void SetShiPin(OrnamentProperty myShiPin, int thisShiPinNum, float IconScale = 1f)
    {
        if (coverSPr != null)
        {
            coverSPr.gameObject.SetActive(false);
        }
        // A null ornament hides the icon and returns early, leaving the background, count and type
        // from whatever was shown before.
        if (myShiPin == null)
        {
            FaBaoSpr.enabled = false;
            return;
        }
        else if (!FaBaoSpr.enabled)
        {
            FaBaoSpr.enabled = true;
        }
        ThisType = 41;

        if (HideSpr == null)
        {
            HideSpr = this.gameObject.GetComponentsInChildren<UISprite>();
        }
        // Background sprite is named by rank; rank 3 gives "rank3".
        backSpr.spriteName = "rank" + myShiPin.DBData().Rank.ToString();

        FaBaoSpr.atlas = AtlasManager.GetInstance().
            GetAtlasByID("ShiPinAtlas").GetComponent<UIAtlas>();
        FaBaoSpr.spriteName = myShiPin.DBData().IconName;
        FaBaoSpr.MakePixelPerfect();
        FaBaoSpr.transform.localScale = new Vector3(FaBaoSpr.transform.localScale.x * IconScale,
            FaBaoSpr.transform.localScale.y * IconScale, 1);

        NumLabel.enabled = true;
        NumDiBanSpr.enabled = true;
        defineNum = thisShiPinNum;
        defineID = (int)myShiPin.DBID;
        NumLabel.text = "x" + defineNum.ToString();

        LevelLabel.enabled = false;
        StarIcon.enabled = false;
        LevelIcon.enabled = false;
    }
    //设置碎片数量
    public void SetSuiPianIcon(int SuipianID, float IconScale)
    {
        // Id 0 means no fragment, and the method returns before changing anything.
        if (SuipianID == 0)
        {
            return;
        }
        if (!FaBaoSpr.enabled)
        {
            FaBaoSpr.enabled = true;
        }
        ThisType = 10;
        defineID = SuipianID;
        if (HideSpr == null)
        {
            HideSpr = this.gameObject.GetComponentsInChildren<UISprite>();
        }
        // The background changes only when the id is in the package table; otherwise the previous
        // background stays.
        if (DBPackage.packageDBData.ContainsKey(SuipianID))
        {
            backSpr.spriteName = DBPackage.packageDBData[SuipianID].IconName;
        }
        if (coverSPr != null)
        {
            coverSPr.gameObject.SetActive(true);
        }
        FaBaoSpr.atlas = packageItemComponent.Instance.IconAtlas;
        // Both branches look up the card that this fragment maps to. ChipType 0 uses the card's
        // icon as is, and any other value appends "SuiPian", so an icon named Icon becomes
        // "IconSuiPian".
        if (DBManager.GetDBPet().GetPetData(
            (int)DBManager.GetDBCardChip().GetCardIDByChipID((uint)SuipianID)).ChipType == 0)
        {
            FaBaoSpr.spriteName = DBManager.GetDBPet().GetPetData(
                (int)DBManager.GetDBCardChip().GetCardIDByChipID((uint)SuipianID)).Icon;
        }
        else
        {
            FaBaoSpr.spriteName = DBManager.GetDBPet().GetPetData(
                (int)DBManager.GetDBCardChip().GetCardIDByChipID((uint)SuipianID)).Icon + "SuiPian";
        }
        FaBaoSpr.MakePixelPerfect();

        NumLabel.enabled = true;
        NumDiBanSpr.enabled = true;
        // Count comes from ChipCardData, not from a parameter.
        defineNum = (int)ChipCardData.Instance().GetChipCardNum((uint)SuipianID);
        NumLabel.text = "x" + defineNum.ToString();

        LevelLabel.enabled = false;
        StarIcon.enabled = false;
        LevelIcon.enabled = false;
    }
    //设置道具数量
    public void setDaoJu(int sendThisType, float IconScale = 1f)
    {
        if (coverSPr != null)
        {
            coverSPr.gameObject.SetActive(false);
        }
        // Id 0 returns after hiding the cover, before any other change.
        if (sendThisType == 0)
        {
            return;
        }
        else if (!FaBaoSpr.enabled)
        {
            FaBaoSpr.enabled = true;
        }
        ThisType = sendThisType;

        if (HideSpr == null)
        {
            HideSpr = this.gameObject.GetComponentsInChildren<UISprite>();
        }

        if (DBPackage.packageDBData.ContainsKey(sendThisType))
        {
            backSpr.spriteName = DBPackage.packageDBData[sendThisType].IconName;
        }
        // The icon is drawn from the same atlas as the background.
        FaBaoSpr.atlas = backSpr.atlas;
        // The lookup yields sprite-name and count pairs; only exactly one pair is drawn. Any other
        // count returns early, keeping the icon and count shown before.
        if (packageItemComponent.GetPackageItemSprNameAndNum(sendThisType).Count != 1)
        {
            return;
        }
        foreach (KeyValuePair<string, int> kv in packageItemComponent.GetPackageItemSprNameAndNum(sendThisType))
        {
            FaBaoSpr.spriteName = kv.Key;
            FaBaoSpr.MakePixelPerfect();
            FaBaoSpr.transform.localScale = new Vector3(FaBaoSpr.transform.localScale.x * IconScale,
            FaBaoSpr.transform.localScale.y * IconScale, 1);

            defineNum = kv.Value;
        }
        NumLabel.enabled = true;
        NumDiBanSpr.enabled = true;
        NumLabel.text = "x" + defineNum.ToString();
        LevelLabel.enabled = false;
        StarIcon.enabled = false;
        LevelIcon.enabled = false;
    }

    //设置战宠碎片宝箱
    public void SetBox(BoxSingleData thisBox, int thisBoxNum, float IconScale = 1f)
    {
        if (coverSPr != null)
        {
            coverSPr.gameObject.SetActive(false);
        }
        if (thisBox == null)
        {
            FaBaoSpr.enabled = false;
            return;
        }
        else if (!FaBaoSpr.enabled)
        {
            FaBaoSpr.enabled = true;
        }
        ThisType = 42;

        if (HideSpr == null)
        {
            HideSpr = this.gameObject.GetComponentsInChildren<UISprite>();
        }
        // BoxID must be a key of packageDBData. The background comes from that package record, and
        // the icon comes from the ornament atlas.
        backSpr.spriteName = DBPackage.packageDBData[(int)thisBox.BoxID].IconName;

        FaBaoSpr.atlas = AtlasManager.GetInstance().
            GetAtlasByID("ShiPinAtlas").GetComponent<UIAtlas>();
        FaBaoSpr.spriteName = thisBox.DBData().IconName;
        FaBaoSpr.MakePixelPerfect();
        FaBaoSpr.transform.localScale = new Vector3(FaBaoSpr.transform.localScale.x * IconScale,
            FaBaoSpr.transform.localScale.y * IconScale, 1);

        NumLabel.enabled = true;
        NumDiBanSpr.enabled = true;
        defineNum = thisBoxNum;
        defineID = (int)thisBox.BoxID;
        NumLabel.text = "x" + defineNum.ToString();

        LevelLabel.enabled = false;
        StarIcon.enabled = false;
        LevelIcon.enabled = false;
    }
    //设置选中图标
    public void setLight()
    {
        // The first call on any slot makes it the chosen one. If slot A is chosen and slot B calls
        // this, A is unhighlighted and B becomes ChoseFabao.
        if (ChoseFabao == null)
        {
            ChoseFabao = this;
        }
        if (ChoseFabao == this)
        {
            SelectSpr.enabled = true;
        }
        else
        {
            ChoseFabao.SetNotLight();
            ChoseFabao = this;
            SelectSpr.enabled = true;
        }
    }
    public void SetNotLight()
    {
        SelectSpr.enabled = false;
    }

    public void SetDisAppearObj(Transform DisAppearObj, float hideDist,
        bool Canlarge = false, float lagerNum = 0.4f)
    {
        // The reference point keeps this slot's current x and z and takes its y from DisAppearObj.
        TempDisAppearPos = new Vector3(transform.position.x, DisAppearObj.position.y,
            transform.position.z);
        DisappearObj = DisAppearObj;
        HideDis = hideDist;
    }

    void Update()
    {
        if (DisappearObj == null)
        {
            return;
        }
        // Plain 3D distance from the reference point. With HideDis 300 and a slot that has moved
        // 350 units away, the slot is hidden.
        if (Vector3.Distance(TempDisAppearPos,
            transform.position) > HideDis)
        {
            // backSpr.enabled serves as the shown or hidden flag, so objects are toggled only when
            // the state changes rather than every frame.
            if (backSpr.enabled)
            {
                backSpr.enabled = false;
                // LevelLabel is a label, not one of the collected sprites, so it is handled on its
                // own. On return it is reactivated only if its enabled flag is set, which every
                // setter clears.
                LevelLabel.gameObject.SetActive(false);
                foreach (UISprite ui in HideSpr)
                {
                    if (ui != null)
                    {
                        ui.gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (!backSpr.enabled)
            {
                backSpr.enabled = true;
                if (LevelLabel.enabled)
                {
                    LevelLabel.gameObject.SetActive(true);
                }
                foreach (UISprite ui in HideSpr)
                {
                    if (ui != null)
                    {
                        ui.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
