/*
 * Draws one ornament card from an OrnamentProperty: icon from the ornament atlas, rank backing
 * sprite, localized name, tick mark and outer frame. An optional reference transform lets Update
 * hide the card's visuals once the card drifts farther than a set distance from its recorded
 * position, and show them again when it returns.
 */
using UnityEngine;

public class ShiPinTemplate : MonoBehaviour
{

    public UISprite IconSpr;                          //饰品Icon
    public UILabel ShiPinNameLabel;                      //饰品名字的描述标签
    public UISprite RankDiBan;                        //品质底板
    public UISprite GouXuan;                          //勾选状态
    public UISprite backLightSpr;                  //外部框框
    public ulong ShiPinUlongID;
    public OrnamentProperty myShiPin;
    private Transform DisappearObj;
    private float HideDis;
    private Vector3 TempDisAppearPos;

    /// <summary>
    /// Reads icon, rank and name from the ornament's database record. The backing sprite name is
    /// "rank" plus the rank, so rank 3 gives "rank3". A non-null disapperObj turns on the distance
    /// check in Update.
    /// </summary>
    public void SetShiPinData(OrnamentProperty sendShiPin, Transform disapperObj = null)
    {
        IconSpr.enabled = true;
        myShiPin = sendShiPin;
        ShiPinUlongID = myShiPin.UUID;
        IconSpr.atlas = AtlasManager.GetInstance().GetAtlasByID("ShiPinAtlas").GetComponent<UIAtlas>();
        IconSpr.spriteName = myShiPin.DBData().IconName;
        IconSpr.MakePixelPerfect();
        RankDiBan.spriteName = "rank" + myShiPin.DBData().Rank.ToString();
        // The name uses the record's LocalID as a localization key.
        ShiPinNameLabel.text = GameApp.GetLocalization().GetText("UILocal", (int)sendShiPin.DBData().LocalID);
        DisappearObj = disapperObj;
    }

    public void setNoData()
    {
        IconSpr.enabled = false;
    }
    public void SetName()
    {
        if (myShiPin != null)
        {
            ShiPinNameLabel.text = GameApp.GetLocalization().GetText("UILocal", (int)myShiPin.DBData().LocalID);
        }
    }

    /// <summary>
    /// Builds the card from a database ID alone, for reward display. It makes a new property with a
    /// fixed UUID and that DBID; unlike SetShiPinData, it does not call MakePixelPerfect.
    /// </summary>
    public void NewShiPin(int DBID, Transform disapperObj = null)
    {
        IconSpr.enabled = true;
        myShiPin = new OrnamentProperty();
        myShiPin.UUID = 99999999999;
        myShiPin.DBID = (uint)DBID;
        IconSpr.atlas = AtlasManager.GetInstance().GetAtlasByID("ShiPinAtlas").GetComponent<UIAtlas>();
        IconSpr.spriteName = myShiPin.DBData().IconName;
        RankDiBan.spriteName = "rank" + myShiPin.DBData().Rank.ToString();
        ShiPinNameLabel.text = GameApp.GetLocalization().GetText("UILocal", (int)myShiPin.DBData().LocalID);
        DisappearObj = disapperObj;
    }

    public void SetDisAppearObj(Transform DisAppearObj, float hideDist)
    {
        // Records the reference point: this card's x and z with the reference's y. Update measures
        // the card's distance from that point.
        TempDisAppearPos = new Vector3(this.transform.position.x, DisAppearObj.transform.position.y, this.transform.position.z);
        DisappearObj = DisAppearObj;
        this.HideDis = hideDist;
    }

    public void SetTopShow(bool isShow)
    {
        if (isShow == true)
        {
            backLightSpr.gameObject.SetActive(true);
        }
        else
        {
            backLightSpr.gameObject.SetActive(false);
        }
    }

    public void SetSelect(bool isSelect)
    {
        if (isSelect == true)
        {
            GouXuan.gameObject.SetActive(true);
        }
        else
        {
            GouXuan.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Drops atlas and data references when the card is destroyed. backLightSpr and GouXuan are
    /// null-checked here.
    /// </summary>
    void OnDestroy()
    {
        IconSpr.atlas = null;
        RankDiBan.atlas = null;
        if (backLightSpr != null)
        {
            backLightSpr.atlas = null;
        }
        if (GouXuan != null)
        {
            GouXuan.atlas = null;
        }
        DisappearObj = null;
        myShiPin = null;
    }

    private void Update()
    {
        // Without a reference object, the card always stays visible.
        if (DisappearObj == null)
        {
            return;
        }
        // Example: with HideDis 300 and the card moved 350 units from the recorded point, the
        // icon, frame, tick, backing and name are hidden. IconSpr.enabled acts as the
        // current-state flag, so each change is applied once, not every frame.
        if (Vector3.Distance(TempDisAppearPos, this.transform.position) > HideDis)  //如果看不见就隐藏
        {
            if (myShiPin != null)
            {
                if (IconSpr.enabled == true)
                {
                    IconSpr.enabled = false;
                    backLightSpr.enabled = false;
                    GouXuan.enabled = false;
                    RankDiBan.gameObject.SetActive(false);
                    ShiPinNameLabel.gameObject.SetActive(false);
                }
            }

        }
        else
        {
            if (myShiPin != null)
            {
                if (IconSpr.enabled == false)
                {
                    IconSpr.enabled = true;
                    backLightSpr.enabled = true;
                    GouXuan.enabled = true;
                    RankDiBan.gameObject.SetActive(true);
                    ShiPinNameLabel.gameObject.SetActive(true);
                }
            }

        }
    }
}
