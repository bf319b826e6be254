/*
 * Runs the VIP draw panel from static data written by ChouJiangNormal.GetBaseDate: the pool IDs,
 * the price and the featured ID. ChouJiangNormal.ChangeVip shows this frame and calls Init once;
 * Init fills up to four pool icons, hooks their preview clicks and shows the featured pet when one
 * is set. The buy handler checks level, VIP level and diamonds before sending a type 3 draw
 * request, whose result appears in ChouJiangWnd's reward window. OnDestroy clears the pool list
 * and Instance, so the next panel needs fresh data and a fresh Init.
 */
using UnityEngine;

public class ChouJiangVip : MonoBehaviour
{
    public static System.Collections.Generic.List<uint> VipsDBID = new System.Collections.Generic.List<uint>();
    public GameObject buyVipButton;
    public static string introText = string.Empty;
    public GameObject NormalFrame;
    public UILabel buyOnePriceLabel;
    public static uint buyVipPrice = 0;
    private uint sendType = 0;
    public GameObject RealNormalButton;
    public GameObject FakeVipButton;

    public static uint VipOneShowID = 0;
    /// <summary>
    /// Icon slots kept in the same order as VipsDBID; previewPointCard maps a clicked icon back to
    /// its ID through this order.
    /// </summary>
    public System.Collections.Generic.List<UISprite> iconSpriLi = new System.Collections.Generic.List<UISprite>();

    static public ChouJiangVip Instance = null;

    public ZuDuiGetPet myGetPet;

    private System.Collections.Generic.List<CardTemplateControl> allVipcardTemli = new System.Collections.Generic.List<CardTemplateControl>();

    /// <summary>
    /// Clearing the static VipsDBID leaves it for GetBaseDate to refill before a later Init reads
    /// it.
    /// </summary>
    void OnDestroy()
    {
		VipsDBID.Clear();
		foreach(CardTemplateControl item in allVipcardTemli){
			DestroyImmediate(item.gameObject);
		}
		allVipcardTemli.Clear();
        UIEventListener.Get(buyVipButton).onClick = null;
        Instance = null;
    }
    public void Init()
    {
        Instance = this;

        // Slots 1 to 3 are filled only when the list has that index: with three IDs, slots 1 and 2
        // get icons, and slot 3 keeps its scene sprite and gets no click handler.
        for(int i=1;i<4;i++){
            if(VipsDBID.Count >=(i+1)){
				iconSpriLi[i].spriteName = DBManager.GetDBPet().GetPetData((int)VipsDBID[i]).Icon;
                UIEventListener.Get(iconSpriLi[i].gameObject).onClick = previewPointCard;
            }
        }
		// Slot 0 is set unconditionally, so VipsDBID needs at least one entry here.
		iconSpriLi[0].spriteName = DBManager.GetDBPet().GetPetData((int)VipsDBID[0]).Icon;
        UIEventListener.Get(iconSpriLi[0].gameObject).onClick = previewPointCard;
        UIEventListener.Get(RealNormalButton).onClick += QieHuanNormal;
		
		buyOnePriceLabel.text = "X" +  buyVipPrice.ToString();
		UIEventListener.Get(buyVipButton).onClick += buyVipCard;

        // VipOneShowID stays 0 until GetBaseDate sets it to the first pool ID.
        if (VipOneShowID != 0)
        {
            ShowRenwu();
        }
    }
    public void QieHuanNormal(GameObject go)
    {
        gameObject.SetActive(false);
        NormalFrame.SetActive(true);
    }

    public void ShowRenwu()
    {
        myGetPet.GetPetByDBID((int)VipOneShowID, 1300, 250, 180);
        myGetPet.SetforbitDrag();
        if (VipOneShowID != 0)
        {
            myGetPet.DBOnClickPreview += ReSelect;
        }
        else
        {
            myGetPet.DBOnClickPreview -= ReSelect;
        }
    }
    /// <summary>
    /// Opens a preview of the clicked icon's pet; nothing happens while a preview is already open.
    /// </summary>
    void previewPointCard(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("PreviewWnd").IsOpen() == false)
        {
            GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
            PreviewWnd.mInstance.SetDBPetLevel(1);
            PreviewWnd.mInstance.PreviewDBInit((int)VipsDBID[iconSpriLi.IndexOf(go.GetComponent<UISprite>())], false);
            PreviewWnd mPreviewWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
            mPreviewWnd.InitWndStr(string.Empty, string.Empty, string.Empty);
        }
    }
    /// <summary>
    /// Receives the pet ID from the myGetPet preview event that ShowRenwu wires.
    /// </summary>
    private void ReSelect(int ID)
    {
        if (GameApp.GetUIManager().GetWnd("PreviewWnd").IsOpen() == false)
        {
            GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
            PreviewWnd.mInstance.SetDBPetLevel(1);
            PreviewWnd.mInstance.PreviewDBInit(ID, false);
            PreviewWnd mPreviewWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
            mPreviewWnd.InitWndStr(string.Empty, string.Empty, string.Empty);
        }
    }
    void buyVipCard(GameObject go)
    {
        // Checks run in the order level, VIP level, diamonds; each failure stops with its own
        // message, and the first two append the required level.
        if (GameApp.GetMainRole().Level < ChouJiangNormal.forbitPlayerLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("TipsLocal", 29272) + ChouJiangNormal.forbitPlayerLevel.ToString(), true);
            return;
        }
        if (GameApp.GetMainRole().VIPLevel < ChouJiangNormal.forbitVipLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("TipsLocal", 29273) + ChouJiangNormal.forbitVipLevel.ToString(), true);
            return;
        }
        if (GameApp.GetMainRole().DiamondNum < buyVipPrice)
        {
            PopRechargeWnd();
            return;
        }
        // Type 3 results skip the card animation in ChouJiangNormal.ResponeAward and go to
        // ChouJiangWnd's reward window.
        sendType = (uint)3;
        GameApp.GetNetManager().SendTReqMyDrawCard(sendType);
    }
    /// <summary>
    /// Same recharge flow as in ChouJiangNormal: an open window is reactivated, and a new one gets
    /// its type.
    /// </summary>
    void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        Debuger.Log("_OpenRechargeWnd:");
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", true, true, eUILayer.MaxLayer);
            IOSRechargeWnd mIOSRechargeWnd = (GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd);
            mIOSRechargeWnd.SetType(type);
        }
    }

    public void SetChongZhi(GameObject go)
    {
        _OpenRechargeWin();
    }

    void _OpenRechargeWin()
    {
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }
    public void PopRechargeWnd()
    {
        GameApp.GetUIManager().PopRechargeWnd(_OpenRechargeWin, null, null);
    }
}
