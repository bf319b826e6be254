/*
 * Shows one accessory's stats in a popup and offers actions that depend on the mode passed to
 * Intialize. Mode 0 wires an equip button that invokes OnEquipListener and closes the popup. Mode
 * 1 makes the same button only close it. Mode 2 shows the no-equip panel with buttons that lead to
 * exploration or refining. SetData fills the labels and icon and uses the rim name to pick which
 * of the two route buttons is visible, while OnEnterExplore separately starts exploration on the
 * highest map whose star requirement is met.
 */
using UnityEngine;

public class CardEquipPopComponent : MonoBehaviour
{
    public delegate void CallBackListener();
    public UILabel EquipName, EquipNum, AddBlood, AddAttack, ExtraAddInfo, PopBtnLabel;
    public UISprite EquipSprite, EquipBackSprite;
    public GameObject TouchClose;
    public GameObject ClickButton;
    public GameObject ExploreButton;
    public GameObject LianHuaButton;
    public GameObject NoEquipPoint;
    public GameObject EquipPoint;

    public CallBackListener OnEquipListener;
    public CallBackListener OnItemListener;
    private int m_iType;

    public void Intialize(int type = 0)
    {
        m_iType = type;
        //装备部分
        if (type == 0)
        {
            NGUITools.SetActive(NoEquipPoint, false);
            NGUITools.SetActive(EquipPoint, true);
            PopBtnLabel.text = GameApp.GetLocalization().GetText("UILocal", "60509");
            ExtraAddInfo.text = GameApp.GetLocalization().GetText("UILocal", "60508");
            UIEventListener.Get(TouchClose).onClick = OnTouchClose;
            UIEventListener.Get(ClickButton).onClick = OnClickEquip;
        }
        else if (type == 1)
        {
            NGUITools.SetActive(NoEquipPoint, false);
            NGUITools.SetActive(EquipPoint, true);
            PopBtnLabel.text = GameApp.GetLocalization().GetText("UILocal", "60516");
            ExtraAddInfo.text = GameApp.GetLocalization().GetText("UILocal", "60517");
            UIEventListener.Get(TouchClose).onClick = OnTouchClose;
            UIEventListener.Get(ClickButton).onClick = OnTouchClose;
        }
        else if (type == 2)
        {
            // Mode 2 binds only the two route buttons; TouchClose and ClickButton keep any
            // handlers they already had.
            NGUITools.SetActive(NoEquipPoint, true);
            NGUITools.SetActive(EquipPoint, false);
            UIEventListener.Get(ExploreButton).onClick = OnGoExplore;
            UIEventListener.Get(LianHuaButton).onClick = OnGoLianHua;

            HUDWnd h = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
            // The explore button's background sprite depends on the HUD window's
            // IsFirstExploreOpen flag.
            if (!h.IsFirstExploreOpen)
                ExploreButton.transform.Find("Background").GetComponent<UISprite>().spriteName = "quseanniu";
            else
                ExploreButton.transform.Find("Background").GetComponent<UISprite>().spriteName = "lanseanniu";
        }

    }
    public void SetData(string name, string num, string blood, string attack, string icon, string rim)
    {
        if (EquipName != null)
            EquipName.text = name;
        if (EquipNum != null)
            EquipNum.text = num;
        if (AddBlood != null)
            AddBlood.text = "+" + blood;
        if (AddAttack != null)
            AddAttack.text = "+" + attack;
        if (EquipSprite != null)
        {
            // The icon switches to the "ShiPinAtlas" atlas when that atlas is found; otherwise the
            // sprite name is applied on the current atlas.
            GameObject atlas = AtlasManager.GetInstance().GetAtlasByID("ShiPinAtlas");
            if (atlas != null)
                EquipSprite.atlas = atlas.GetComponent<UIAtlas>();
            EquipSprite.spriteName = icon;
            EquipSprite.MakePixelPerfect();
        }
        if (EquipBackSprite != null)
            EquipBackSprite.spriteName = rim;

        // A rim of "Color3" shows the explore route; any other rim shows the refine route.
        if (rim.Equals("Color3"))
        {
            LianHuaButton.SetActive(false);
            ExploreButton.SetActive(true);
        }
        else
        {
            LianHuaButton.SetActive(true);
            ExploreButton.SetActive(false);
        }
    }
    public void ClosePop()
    {
        NGUITools.SetActive(gameObject, false);
    }
    public void OpenPop()
    {
        NGUITools.SetActive(gameObject, true);
    }

    private void OnTouchClose(GameObject go)
    {
        NGUITools.SetActive(gameObject, false);
    }
    private void OnClickEquip(GameObject go)
    {
        if (OnEquipListener != null)
            OnEquipListener();
        ClosePop();
    }

    private void OnGoExplore(GameObject go)
    {
        LoginScene Scene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
      
        
        // Acts only when the scene manager returns a LoginScene. The equip name, with its colour
        // markup removed, is stored in MiscData before the switch to the sub-scene.
        if (null != Scene)
        {
            MiscData.Instance().StrEqipNameNeedExplore = CommonFunc.DeleteAllColorString(EquipName.text);
            Scene.GoSubScene("LoginScene", PreviousSceneEnum.eLogin3D);
        }
    }

    public bool OnEnterExplore()
    {
        PushMapWnd PushMap = GameApp.GetUIManager().GetWnd("PushMapWnd") as PushMapWnd;
        int i = LevelData.Instance().GetMaxMapID();
        ExploreDBData data = null;
        bool isMapOpen = false;
        // Walks map IDs down from the highest reached map to 1 and stops at the first map that has
        // explore data and enough stars. For example, if map 5 needs 12 stars but has 10, and map
        // 4 needs 8 and has 9, map 4's explore entry is used.
        for (; i > 0; i--)
        {
            data = DBManager.GetDBExplore().GetExploreDBDataByMapID(i);
            if (data != null && PushMap.CountMapStar(i) >= data.NeedStarNum)
            {
                isMapOpen = true;
                break;
            }
        }
        // If no map qualifies, notification "228" is shown and false is returned without entering
        // exploration.
        if (!isMapOpen)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("228", true);
            return false;
        }

        ExploreScene Scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        Scene.Explore(data.ID, false);
        return true;
    }

    private void OnGoLianHua(GameObject go)
    {
        ClosePop();
        ShiPinLianHuaWnd wnd = GameApp.GetUIManager().GetWnd("ShiPinLianHuaWnd") as ShiPinLianHuaWnd;
        // Acts only when the refining window exists and is closed. The card window is closed if it
        // is open, the culling mask is set, and then the refining window opens on the top layer.
        if (wnd != null && !wnd.IsOpen())
        {
            BaseWnd ZhuanJingWnd = GameApp.GetUIManager().GetWnd("CardZhuanJingWnd");
            if (ZhuanJingWnd != null && ZhuanJingWnd.IsOpen())
                GameApp.GetUIManager().CloseWnd("CardZhuanJingWnd");
            GameApp.GetScenesManager().SetCullingMask();
            if (!GameApp.GetUIManager().GetWnd("ShiPinLianHuaWnd").IsOpen())
                GameApp.GetUIManager().OpenWnd("ShiPinLianHuaWnd", true, true, eUILayer.MaxLayer);
        }

    }
}
