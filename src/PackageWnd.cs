/*
 * Backpack window. On open it anchors the center panel to the UI camera, adds a back button if
 * none exists, and initializes the card list. The card and item list components sit in static
 * Instance slots that are filled from the window's children when empty and cleared on close.
 * Closing picks a delayed or immediate close depending on whether the map or HUD window is open
 * but hidden, then reactivates those windows and resets the camera culling mask.
 */
using UnityEngine;

public class PackageWnd : BaseWnd
{
    public ButtonGroup btnSet;
    protected override void OnOpen()
    {
        Transform LeftGrid = WndRootGameobject.transform.Find("Anchor-Center");
        LeftGrid.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
		
        // OnClose sets btnSet to null, so the next open adds a new button.
        if( null == btnSet)
        {
            btnSet = NGUITools.AddChild( LeftGrid.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab() ).GetComponent<ButtonGroup>();
            btnSet.SetDraggable( false );
            btnSet.SetButton( 4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", new UIEventListener.VoidDelegate( CloseThisWnd ), 24, 1f,false );
        }
        // Only the card list is initialized on open; the item list is initialized through
        // packageItemInit.
        packageCardInit();

    }
    public void packageCardInit()
    {
        // The lookup searches the window's children, so the window root must already exist.
        if (!packageCardComponent.Instance)
        {
            packageCardComponent.Instance = WndRootGameobject.GetComponentInChildren<packageCardComponent>();
        }
        packageCardComponent.Instance.init();
    }
    public void packageItemInit()
    {
        if (!packageItemComponent.Instance)
        {
            packageItemComponent.Instance = WndRootGameobject.GetComponentInChildren<packageItemComponent>();
        }
        packageItemComponent.Instance.init();
    }
    public override void UpdateOnce()
    {
        // Re-sorts only the components whose Instance slot is currently set.
        if (packageCardComponent.Instance)
        {
            packageCardComponent.Instance.SortInit();
        }
        if (packageItemComponent.Instance)
        {
            packageItemComponent.Instance.SortInit();
        }
    }
    void CloseThisWnd(GameObject go)
    {
        // A delayed close is used when the map window, or else the HUD window, is open but its
        // root is inactive in the hierarchy; otherwise the window closes at once.
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() && 
            (!GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy))
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("PackageWnd");
        }
        else if(GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && 
            (!GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy))
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("PackageWnd");
        }
        else
        {
            GameApp.GetUIManager().CloseWnd("PackageWnd");
        }
        // Any open map or HUD window is made active again after this window closes.
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
        }
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
        }
        GameApp.GetScenesManager().ResetCullingMask();
    }

    protected override void OnClose()
    {
        if( btnSet )
        {
            btnSet = null;
        }
        packageCardComponent.Instance = null;
        packageItemComponent.Instance = null;
    }

    /// <summary>
    /// Each component is looked up and cleaned only when its Instance slot is empty at the time of
    /// the call.
    /// </summary>
    public void CleanData()
    {
        if (!packageItemComponent.Instance)
        {
            packageItemComponent.Instance = WndRootGameobject.GetComponentInChildren<packageItemComponent>();
            packageItemComponent.Instance.CleanBox();
        }
        if (!packageCardComponent.Instance)
        {
            packageCardComponent.Instance =
                WndRootGameobject.GetComponentInChildren<packageCardComponent>();
            packageCardComponent.Instance.CleanCard();
        }
    }
}
