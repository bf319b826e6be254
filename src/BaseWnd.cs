/*
 * Base class for UI windows. OpenWnd asks the UI manager for the window prefab and, optionally, a
 * shared background. The load callbacks store those objects and move the status from opening to
 * open. CloseCallBack deletes both objects and sets the status to closed, and each status change
 * runs an overridable hook that subclasses use for setup and teardown. A static layer counter
 * rises on each load and falls on each close, so later windows open one layer higher; three named
 * notice windows are left out of this count.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseWnd
{
    public GameObject WndRootGameobject;
    public GameObject BackgroundGameobject;
    public bool m_bModal;
    public bool m_bForceCenter;
    public eUILayer m_CurLayer;
    public enum eWndStatus
    {
        WS_CLOSE = 0,
        WS_OPENING,
        WS_OPEN
    }
    protected eWndStatus m_eWndStatus;

    public string m_strWndName;
    protected string m_strPrefabPath;
    protected bool m_bNeedAudio;
    protected bool m_bNeedBack;

    /// <summary>
    /// Lookup table read by GetWndByName and by OpenWnd's open-twice check; nothing in this class
    /// adds entries.
    /// </summary>
    public static Dictionary<string, BaseWnd> DicWnd = new Dictionary<string, BaseWnd>();
    /// <summary>
    /// Layer given to a window whose layer is unset (UILayer0 or MaxLayer). OnResLoaded raises it
    /// by one and CloseCallBack lowers it, so it follows how many windows are stacked.
    /// </summary>
    public static eUILayer sWndHighLayer = eUILayer.UILayer0;
    /// <summary>
    /// Set by a window before it hands off to another, so a later window with no opener can return
    /// to it.
    /// </summary>
    public static string sLastOpenWndName = string.Empty;

    public static BaseWnd GetWndByName(string strName)
    {
        if (DicWnd.ContainsKey(strName))
        {
            return DicWnd[strName];
        }
        
        return null;
    }

    string strBackgroundPath;
    /// <summary>
    /// Copies the name, prefab path and the audio and background flags; Modal and ForceCenter from
    /// the data are not read here.
    /// </summary>
    public virtual void Init(UIWndData data)
    {
        m_strWndName = data.WndName;
        m_strPrefabPath = data.PrefabPath;
        m_bNeedAudio = data.NeedAudio;
        m_bNeedBack = data.NeedBack;
        strBackgroundPath = "LogicPrefab/UI/Common/Background";
    }

    /// <summary>
    /// Name of the window to return to; the base OnClose clears it.
    /// </summary>
    public string OpenerWndName = string.Empty;

    public virtual void OpenWnd()
    {
        if ( null == m_strPrefabPath )
        {
            Debuger.LogWarning( "Open window " + m_strWndName + "fail!Please check PrefabPath" );
            return;
        }

        if ( DicWnd.ContainsKey( m_strWndName ) )
        {
            if ( DicWnd[ m_strWndName ].IsOpen() || DicWnd[ m_strWndName ].IsOpening() )
            {
                Debuger.LogWarning( "Can't Open window more than once! " + m_strWndName );
                return;
            }
        }

        // Example: with sWndHighLayer at UILayer0, the first such window is placed on UILayer0
        // and, once loaded, the counter moves one layer up, so the next window lands above it.
        if ( eUILayer.MaxLayer == m_CurLayer || eUILayer.UILayer0 == m_CurLayer )
        {
            m_CurLayer = sWndHighLayer;
        }

        // The status becomes opening before the load requests, so IsOpening and the duplicate
        // check see the pending load; WS_OPEN is set only in OnResLoaded.
        SetWndStatus( eWndStatus.WS_OPENING );

        // The background is requested before the window itself, on the same layer, centered and
        // not modal.
        if ( m_bNeedBack )
        {
            GameApp.GetUIManager().AddUI( new UIManager.AddUIDelegate( OnBackgroundLoaded ), strBackgroundPath, true, false, m_CurLayer );
        }
        GameApp.GetUIManager().AddUI( new UIManager.AddUIDelegate( OnResLoaded ), m_strPrefabPath, m_bForceCenter, m_bModal, m_CurLayer );
    }

    public virtual void CloseWnd()
    {
        CloseCallBack();
    }

    /// <summary>
    /// Hands the close to DelayBackWnd, opened on MaxLayer, which calls CloseCallBack later; if
    /// DelayBackWnd is already open nothing is done and this window stays open.
    /// </summary>
    public virtual void CloseWndOnlyForDelay()
    {
        if (false == GameApp.GetUIManager().GetWnd("DelayBackWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("DelayBackWnd", true, true, eUILayer.MaxLayer);
            DelayBackWnd wnd = (GameApp.GetUIManager().GetWnd("DelayBackWnd") as DelayBackWnd);
            wnd.SetCallBack(CloseCallBack);
        }
    }

    /// <summary>
    /// OnBeforeClose runs while the objects still exist. WS_CLOSE, and so OnClose, is set only when
    /// a root object existed, so a window whose prefab never arrived keeps its status and does not
    /// lower the layer counter.
    /// </summary>
    public void CloseCallBack()
    {
        OnBeforeClose();
        if ( null != BackgroundGameobject )
        {
            GameApp.GetUIManager().DeleteUI( BackgroundGameobject );
            BackgroundGameobject = null;
            //just for culling mask's bug fix
            GameApp.GetScenesManager().ResetCullingMask();
        }

        if ( null != WndRootGameobject )
        {
            GameApp.GetUIManager().DeleteUI( WndRootGameobject );
            WndRootGameobject = null;
            if (m_strWndName != "NotifyMessageWnd" && m_strWndName != "FlowNoticeWnd" && m_strWndName != "DelayBackWnd")
            { 
                // Matches the increment in OnResLoaded for the same three excluded names.
                sWndHighLayer -= 1;
            }
            SetWndStatus( eWndStatus.WS_CLOSE );
        }
    }

    /// <summary>
    /// A window in WS_OPENING matches neither branch and is left alone.
    /// </summary>
    public virtual void SwitchWnd()
    {
        if ( IsOpen() )
        {
            CloseWnd();
        }
        else if ( IsClose() )
        {
            OpenWnd();
        }
    }

    /// <summary>
    /// The field is set before the hook runs, so a hook that calls IsOpen or IsClose sees the new
    /// status.
    /// </summary>
    public virtual void SetWndStatus( eWndStatus e )
    {
        m_eWndStatus = e;
        switch ( e )
        {
            case eWndStatus.WS_CLOSE:
                OnClose();
                break;
            case eWndStatus.WS_OPENING:
                OnOpening();
                break;
            case eWndStatus.WS_OPEN:
                OnOpen();
                break;
        }
    }

    public virtual eWndStatus GetWndStatus() { return m_eWndStatus; }
    public virtual eUILayer GetWndLayer()
    {
        return m_CurLayer;
    }
    public virtual bool IsOpening() { return m_eWndStatus == eWndStatus.WS_OPENING; }
    public virtual bool IsOpen() { return m_eWndStatus == eWndStatus.WS_OPEN; }
    public virtual bool IsClose() { return m_eWndStatus == eWndStatus.WS_CLOSE; }

    public virtual void Update()
    { 
        
    }

    public virtual void FixedUpdate()
    { 
        
    }

    public virtual void SetDontDestroyOnLoad()
    {
        Object.DontDestroyOnLoad(WndRootGameobject);
    }

    // Windows destroy their pieces as a MonoBehaviour would.
    protected static void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }

    protected static void DestroyImmediate(Object obj)
    {
        Object.DestroyImmediate(obj);
    }
    bool WndActiveState;
    /// <summary>
    /// WndActiveState caches the last state set here, seeded from activeSelf on load. Repeated
    /// calls with the same value do nothing, and OnEnable fires only on a change to active.
    /// </summary>
    public virtual void SetActive(bool bActive)
    {
        if (WndActiveState != bActive)
        {
            WndActiveState = bActive;
            WndRootGameobject.SetActive(bActive);

            if (bActive)
            {
                OnEnable();
            }
        }
    }	

	public virtual void OnEnable()
	{
	}
    public virtual bool IsActive()
    {
        return WndRootGameobject.activeSelf;
    }

    //子类直接override以下几个函数编写相应逻辑
    protected virtual void OnOpening() { }
    protected virtual void OnOpen() { }
    protected virtual void OnClose()
    {
        OpenerWndName = string.Empty;
    }
    protected virtual void OnBeforeClose() { }

    /// <summary>
    /// Switches the atlas texture of the first UISprite under the background to point filtering;
    /// CloseCallBack undoes SetCullingMask with ResetCullingMask.
    /// </summary>
    void OnBackgroundLoaded(GameObject go)
    {
        BackgroundGameobject = go;
        BackgroundGameobject.GetComponentInChildren<UISprite>().atlas.spriteMaterial.mainTexture.filterMode = FilterMode.Point;
        //just for culling mask's bug fix
        GameApp.GetScenesManager().SetCullingMask();
    }

    /// <summary>
    /// A fixed suffix is appended to the root's name. WS_OPEN then triggers OnOpen, the first hook
    /// where subclasses can use WndRootGameobject.
    /// </summary>
    void OnResLoaded( GameObject go )
    {
        WndRootGameobject = go;
        WndActiveState = WndRootGameobject.activeSelf;
        WndRootGameobject.name += "_XIYOUWNDNAME";

        if (m_strWndName != "NotifyMessageWnd" && m_strWndName != "FlowNoticeWnd" && m_strWndName != "DelayBackWnd")
        {
            sWndHighLayer += 1;
        }
        SetWndStatus(eWndStatus.WS_OPEN);
    }

    /// <summary>
    /// When OperationTipsWnd is open, the top window is the one exactly one layer below it.
    /// Otherwise a window is top if its layer is at least one below the counter, e.g. a single open
    /// window on UILayer0 while the counter is one layer up.
    /// </summary>
    public bool IsTopWnd()
    {
        if (GameApp.GetUIManager().GetWnd("OperationTipsWnd").IsOpen())
        {
            return m_CurLayer == (GameApp.GetUIManager().GetWnd("OperationTipsWnd").m_CurLayer - 1);
        }
        else
        {
            return m_CurLayer >= sWndHighLayer - 1;
        }
    }
    public virtual void UpdateOnce()
    {
        
    }
    
    public UIDelegate.VoidDelegate DeleShowIconActive;
    public UIDelegate.VoidDelegate DeleHideIconActive;
}
