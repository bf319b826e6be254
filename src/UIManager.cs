/*
 * Builds the persistent NGUI root and keeps its camera, then places UI prefabs under it and drives
 * named windows. Init must run first, because AddUI needs that camera to parent, layer and
 * position new objects. InitDBWnd creates a window object for each row of the window table and
 * registers it in BaseWnd.DicWnd, and Update and FixedUpdate forward each frame to those windows.
 * The open, close and pop helpers fetch a window by name, set its fields and then call the
 * window's own open or close. The fade helpers load their prefab through AddUI on first use and
 * reuse the kept object afterwards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class UIManager : MonoBehaviour
{
	private Camera m_UICamera = null;
    
    private GameObject buttonGroupPrefab = null;

    private GameObject goSceneFadeTexture = null;

	public GameObject goFadeInOut = null;

    /// <summary>
    /// UI objects created by AddUI, grouped by the layer they were placed on; DeleteUI removes and
    /// destroys entries.
    /// </summary>
    public Dictionary<eUILayer, List<GameObject>> DicUIAdd = new Dictionary<eUILayer ,List<GameObject>>();
    /// <summary>
    /// Spacing in local z between UI layers: AddUI sets z to -(layer × DeltaLayer), so a layer with
    /// value 3 sits at z -600.
    /// </summary>
    public int DeltaLayer = 200;
    public delegate void AddUIDelegate(GameObject go);

    /// <summary>
    /// Sets the root's manual height from the platform and screen height. On iPhone, screens 768 or
    /// 1536 pixels high get 720 and all others 640. On Android only screens under 768 are set to
    /// 640, and taller ones keep the prefab's value. Every other platform gets 640. go must contain
    /// a UIRoot, since the result is used without a null check.
    /// </summary>
    public static void SetUIRootHeight(GameObject go)
    {
        UIRoot uiRoot = go.GetComponentInChildren<UIRoot>();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Screen.height == 768 || Screen.height == 1536)
            {
                uiRoot.manualHeight = 720;
            }
            else
            {
                uiRoot.manualHeight = 640;
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (Screen.height < 768)
            {
                uiRoot.manualHeight = 640;
            }
        }
        else
        {
            uiRoot.manualHeight = 640;
        }
    }
    
    /// <summary>
    /// DontDestroyOnLoad keeps the manager across scene loads, like the root built in InitUIRoot.
    /// </summary>
    public void Init()
    {
        InitUIRoot();
        UnityEngine.Object.DontDestroyOnLoad(transform);
    }

    /// <summary>
    /// No HUD target and a zero offset, so the new UI is not attached to any scene object.
    /// </summary>
    public void AddUI(AddUIDelegate callBack, string prefabPath, bool forceCenter, bool modal, eUILayer layer)
    {
        AddUI(callBack, prefabPath, forceCenter, modal, layer, null, Vector2.zero);
    }

    /// <summary>
    /// Starts an async load and returns at once. The object is built later in LoopResource and
    /// handed to callBack, so callers must not expect it on return. A null path only logs a
    /// warning, and callBack is never called.
    /// </summary>
    public void AddUI(AddUIDelegate callBack, string prefabPath, bool forceCenter, bool modal, eUILayer layer, Transform target, Vector2 vecOffset,bool bUpdateWithTarget = true,bool bActive = true)
    {
        if (prefabPath != null)
        {
            GameApp.GetResourceManager().LoadAsync(prefabPath);
            StartCoroutine(LoopResource(callBack, prefabPath, forceCenter, modal, layer, target, vecOffset, bUpdateWithTarget, bActive));
        }
        else
        {
            Debuger.LogWarning("AddUI(prefabPath is null)");
        }
    }

    IEnumerator LoopResource(AddUIDelegate callBack, string prefabPath, bool forceCenter, bool modal, eUILayer layer, Transform target, Vector2 vecOffset,bool bUpdateWithTarget, bool bActive)
    {
        // Polls once per frame until the resource manager reports the prefab loaded; a load that
        // never completes leaves this coroutine waiting.
        while(!GameApp.GetResourceManager().IsResLoaded(prefabPath))
        {
            yield return null;
        }
        
        // Without the UI camera, which is null before Init, nothing is instantiated and callBack
        // is not called.
        if (m_UICamera != null)
        {
            Transform parent = null;
            parent = m_UICamera.gameObject.transform.Find("Anchor");
            GameObject child = UnityEngine.Object.Instantiate(GameApp.GetResourceManager().GetResource(prefabPath)) as GameObject;
            Vector3 originalPosition = child.transform.localPosition;
            if (child != null)
            {
                if (modal)
                {
                    // A modal UI gets a widget collider of 2000 by 1000 on its root.
                    BoxCollider bc = NGUITools.AddWidgetCollider(child);
                    bc.center = Vector3.one;
                    bc.size = new Vector3(2000, 1000, 0);
                }

                // Puts the clone and its children on the UI camera's layer so that camera renders
                // it, then parents it under the camera's Anchor child.
                NGUITools.SetLayer(child, m_UICamera.gameObject.layer);
                Transform t = child.transform;
                t.parent = parent;

                
                // With a target, AddHUDToTarget (reused if the prefab already has one) receives
                // the target, the offset and the follow flag.
                if (target != null)
                {
                    AddHUDToTarget hud = child.GetComponent<AddHUDToTarget>();
                    if (hud == null)
                    {
                        hud = child.AddComponent<AddHUDToTarget>();
                    }

                    hud.target = target;
                    hud.offSet = vecOffset;
                    hud.updateWithTarget = bUpdateWithTarget;
                }

                
                // Layer values of 10 and above are clamped to UILayer9, so the depth offset stays
                // within ten layers.
                if ((int)layer >= 10)
                {
                    Debuger.LogWarning("UILayer reached the max num");
                    layer = eUILayer.UILayer9;
                }

                // Only z comes from the layer: forceCenter zeroes x and y, and otherwise the
                // prefab's own x and y are kept.
                float childLayer = 0.0f - (int)layer * DeltaLayer;
                
                if (forceCenter)
                {
                    t.localPosition = new Vector3(0.0f, 0.0f, childLayer);
                }
                else
                {
                    t.localPosition = new Vector3(originalPosition.x, originalPosition.y, childLayer);
                }
                
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;


                // Registered before callBack runs, so DeleteUI can already find the object from
                // inside the callback.
                if (DicUIAdd.ContainsKey(layer))
                {
                    DicUIAdd[layer].Add(child);
                }
                else { List<GameObject> ls = new List<GameObject>(); ls.Add(child); DicUIAdd.Add(layer, ls); }


                // callBack runs before the label fonts are swapped and before the final active
                // state is set.
                if (callBack != null)
                {
                    callBack(child);
                }

                UILabel[] labels = child.GetComponentsInChildren<UILabel>();

                // Labels on inactive children are not returned by GetComponentsInChildren and keep
                // their font.
                foreach (UILabel label in labels)
                {
                    if (GameApp.GetLocalization() != null)
                    {
                        label.font = GameApp.GetLocalization().ReferenceFont;
                    }
                } 

                // With bActive false the object is still built and registered, but hidden.
                child.SetActive(bActive);
            }
        }
        else
        {
            Debuger.LogWarning("AddUI(Instantiate Prefab is null)");
        }
    }
    
    /// <summary>
    /// Searches every layer's list and destroys the object wherever it is found. The break right
    /// after Remove leaves the inner foreach at once, so it does not go on over a list that was
    /// just changed; the outer loop still scans the remaining layers.
    /// </summary>
    public bool DeleteUI(GameObject goUI)
    {
        foreach (List<GameObject> ui in DicUIAdd.Values)
        {
            foreach (GameObject g in ui)
            {
                if (object.Equals(g, goUI))
                {
                    ui.Remove(g);
                    UnityEngine.Object.Destroy(g);
                    break;
                }
            }
        }
        return false;
    }

    public Camera GetUICamera()
    {
        return m_UICamera;
    }

	/// <summary>
	/// Sets the UI camera's clear flags; m_UICamera is null until Init has run.
	/// </summary>
	public void SetUICameraDepth(CameraClearFlags flag)
	{
		m_UICamera.clearFlags = flag;
	}

    /// <summary>
    /// Overwrites only the alpha of each widget under gameObject and keeps its colour; widgets on
    /// inactive children are not reached.
    /// </summary>
    public void SetAlpha(GameObject gameObject, float alpha)
    {
        if (gameObject == null)
        {
            Debuger.LogWarning("GameObject is null!");
            return;
        }

        UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget w in widgets)
        {
            Color c = w.color;

            c.a = alpha;
            w.color = c;
        }
    }


    /// <summary>
    /// Copies the modal flag, centring and layer onto the window, then opens it. The opener is
    /// stored only when the window has none yet, so an opener set by an earlier call is kept.
    /// </summary>
    public void OpenWnd(string strWndName, string strOpenerWndName, bool bModal, bool bForceCenter, eUILayer layer = eUILayer.MaxLayer)
    {
        BaseWnd wnd = BaseWnd.GetWndByName(strWndName);

        if (null == wnd)
        {
            Debuger.LogWarning("Open Window " + strWndName + "fail!");
            return;
        }

        wnd.m_bModal = bModal;
        wnd.m_bForceCenter = bForceCenter;
        wnd.m_CurLayer = layer;

        if(string.IsNullOrEmpty(wnd.OpenerWndName))
        {
            wnd.OpenerWndName = strOpenerWndName;
        }

        wnd.OpenWnd();
    }
    /// <summary>
    /// Leaves the opener alone and hands the window two delegates for showing and hiding an icon.
    /// </summary>
    public void OpenWnd(string strWndName, UIDelegate.VoidDelegate deleShowActive, UIDelegate.VoidDelegate deleHideActive, bool bModal, bool bForceCenter, eUILayer layer = eUILayer.MaxLayer)
    {
        BaseWnd wnd = BaseWnd.GetWndByName(strWndName);

        if (null == wnd)
        {
            Debuger.LogWarning("Open Window " + strWndName + "fail!");
            return;
        }

        wnd.m_bModal = bModal;
        wnd.m_bForceCenter = bForceCenter;
        wnd.m_CurLayer = layer;
        wnd.DeleShowIconActive = deleShowActive;
        wnd.DeleHideIconActive = deleHideActive;

        wnd.OpenWnd();
    }

    public void OpenWnd(string strWndName, bool bModal, bool bForceCenter, eUILayer layer = eUILayer.MaxLayer)
    {
        BaseWnd wnd = BaseWnd.GetWndByName(strWndName);

        if (null == wnd)
        {
            Debuger.LogWarning("Open Window " + strWndName + "fail!");
            return;
        }

        wnd.m_bModal = bModal;
        wnd.m_bForceCenter = bForceCenter;
        wnd.m_CurLayer = layer;

        wnd.OpenWnd();
    }

    /// <summary>
    /// Short forms: what the caller leaves out comes from the window's row in the window table.
    /// </summary>
    public void OpenWnd(string strWndName)
    {
        // Example: OpenWnd("X") passes an empty opener, then the table's Modal, then its
        // ForceCenter, and ends in the first overload with layer MaxLayer.
        OpenWnd(strWndName, string.Empty);
    }

    public void OpenWnd(string strWndName, string strOpenerWndName)
    {
        OpenWnd(strWndName, strOpenerWndName, GetWndData(strWndName).Modal);
    }

    public void OpenWnd(string strWndName, bool bModal)
    {
        // Goes to the overload without an opener, so the window's stored opener is not touched.
        OpenWnd(strWndName, bModal, GetWndData(strWndName).ForceCenter);
    }

    public void OpenWnd(string strWndName, string strOpenerWndName, bool bModal)
    {
        OpenWnd(strWndName, strOpenerWndName, bModal, GetWndData(strWndName).ForceCenter);
    }

    /// <summary>
    /// A name missing from the table gives an empty row, and the open then fails with a warning.
    /// </summary>
    private UIWndData GetWndData(string strWndName)
    {
        UIWndData data = null;
        if (!DBManager.GetDBWnd().GetUIWndData().TryGetValue(strWndName, out data))
        {
            data = new UIWndData();
        }
        return data;
    }

    /// <summary>
    /// Closes only an open window; a closed one is left as it is, and an unknown name logs a
    /// warning.
    /// </summary>
    public void CloseWnd(string strWndName)
    {
        BaseWnd wnd = BaseWnd.GetWndByName(strWndName);

        if (null == wnd)
        {
            Debuger.LogWarning("Close Window " + strWndName + "fail!");
            return;
        }

        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }
    //关闭WND延时，主要用于切换类WND
    public void CloseWndOnlyForDelay(string strWndName)
    {
        BaseWnd wnd = BaseWnd.GetWndByName(strWndName);

        if (null == wnd)
        {
            Debuger.LogWarning("Close Window " + strWndName + "fail!");
            return;
        }

        if (wnd.IsOpen())
        {
            wnd.CloseWndOnlyForDelay();
        }
    }
    /// <summary>
    /// No open or closed check here; the window's own SwitchWnd decides what happens.
    /// </summary>
    public void SwitchWnd(string strWndName)
    {
        BaseWnd wnd = BaseWnd.GetWndByName(strWndName);

        if (null == wnd)
        {
            Debuger.LogWarning("Open Window " + strWndName + "fail!");
            return;
        }

        wnd.SwitchWnd();
    }

    /// <summary>
    /// Walks the window table rather than DicWnd, so only windows listed there are closed, and each
    /// one only if it is open.
    /// </summary>
    public void CloseAllWnd()
    {
        foreach (UIWndData wndData in DBManager.GetDBWnd().GetUIWndData().Values)
        {
            BaseWnd wnd = BaseWnd.GetWndByName(wndData.WndName);
            
            if (wnd != null && wnd.IsOpen())
            {
                wnd.CloseWnd();
            }
        }
    }

    /// <summary>
    /// Names in wndNames are matched exactly against each row's WndName; every other open window in
    /// the table is closed.
    /// </summary>
    public void CloseAllWndExcept(string[] wndNames)
    {
        foreach (UIWndData wndData in DBManager.GetDBWnd().GetUIWndData().Values)
        {
            bool needClose = true;

            for (int i = 0; i < wndNames.Length; ++i )
            {
                if (wndData.WndName == wndNames[i])
                {
                    needClose = false;
                    break;
                }
            }

            if (!needClose)
                continue;


            BaseWnd wnd = BaseWnd.GetWndByName(wndData.WndName);

            if (wnd != null && wnd.IsOpen())
            {
                wnd.CloseWnd();
            }
        }
    }


    /// <summary>
    /// Returns null with a warning for an unknown name. The pop helpers below cast the result and
    /// use it directly, so the window names they use must exist.
    /// </summary>
    public BaseWnd GetWnd(string strWndName)
    {
        BaseWnd wnd = BaseWnd.GetWndByName(strWndName);

        if (null == wnd)
        {
            Debuger.LogWarning("Get Window " + strWndName + "fail!");
            return null;
        }

        return wnd;
    }


    /// <summary>
    /// Looked up once and cached; while the lookup returns null it is tried again on the next call.
    /// </summary>
    public GameObject GetButtonGroupPrefab()
    {

        if (null == buttonGroupPrefab)
        {
            buttonGroupPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/ButtonGroup") as GameObject;
        }

        return buttonGroupPrefab;
    }

    /// <summary>
    /// The first call only requests the fade prefab, modal on MaxLayer, and OnFadeInOutLoaded keeps
    /// the result. Later calls restart the fade on the kept object.
    /// </summary>
    public void StartFadeInOut()
    {
		if (goFadeInOut == null)
		{
			GameApp.GetUIManager().AddUI(OnFadeInOutLoaded
                , "LogicPrefab/UI/Wnd/FadeInOutWnd/FadeInOutWnd", false, true, eUILayer.MaxLayer);
		}
		else
		{
			goFadeInOut.GetComponent<FadeInOut>().StartFade();
		}
    }
	
	/// <summary>
	/// Switches the fade to fade-out only while it is waiting; any other status, or no fade object
	/// yet, is left unchanged.
	/// </summary>
	public void StartFadeOut()
	{
		if (goFadeInOut != null)
		{
			FadeInOut fio = goFadeInOut.GetComponent<FadeInOut>();
			if (fio != null && fio.Status == FadeInOut.FadeStatus.FadeWaiting )
			{
				fio.Status = FadeInOut.FadeStatus.FadeOut;
			}
		}
	}

	/// <summary>
	/// Adds the FadeInOut component that StartFadeInOut and StartFadeOut read afterwards.
	/// </summary>
	public void OnFadeInOutLoaded(GameObject go)
	{
		goFadeInOut = go;
		if (goFadeInOut != null)
		{
			goFadeInOut.AddComponent<FadeInOut>();
		}
	}

    /// <summary>
    /// The first call loads the SceneFade prefab on UILayer9, and OnSceneFadeLoaded then fades it
    /// over a fixed 1.5 s rather than fTime. Later calls show the kept object, set every widget to
    /// alpha 1 and tween it to 0 over fTime.
    /// </summary>
    public void FadeChangeScene(float fTime = 1.0f, bool bFadeOut = true)
    {
        if (null == goSceneFadeTexture)
        {
            GameApp.GetUIManager().AddUI(OnSceneFadeLoaded, "LogicPrefab/UI/Common/SceneFade", false, true, eUILayer.UILayer9);
        } 
        else
        {
            goSceneFadeTexture.SetActive(true);
            SetAlpha(goSceneFadeTexture, 1);
            TweenAlpha tween = TweenAlpha.Begin(goSceneFadeTexture, fTime, 0);
            tween.onFinished = OnFadeSceneFinished;
        }
    }
    private void OnSceneFadeLoaded(GameObject go)
    {
        goSceneFadeTexture = go;

        // Scales the fade object to 2000 by 1500.
        go.transform.localScale = new Vector3(2000, 1500, 0);
        TweenAlpha.Begin(go, 1.5f, 0).onFinished = OnFadeSceneFinished;

    }
    private void OnFadeSceneFinished(UITweener tween)
    {
        // Hides the fade object when the tween ends; the next FadeChangeScene makes it visible
        // again.
        goSceneFadeTexture.SetActive(false);
    }

    /// <summary>
    /// Closes the box first if it is open, so the new texts and callbacks take effect when it
    /// reopens. Button text ids default to 1 and 2. The box opens modal and centred; while PVPWnd
    /// is open its root is moved to the PVP third-view camera. Returns the box's root object.
    /// </summary>
    public GameObject PopExitGameMsgBoxWnd(ExitGameMsgBoxWnd.VoidDelegate callBackOk,
        ExitGameMsgBoxWnd.VoidDelegate callBackCancel,
        string strTextId,
        string strTitleText = "",
        string strOkId = "1",
        string strCancelId = "2",
        ExitGameMsgBoxWnd.VoidDelegate callBackClose = null)
    {
        ExitGameMsgBoxWnd wnd = GetWnd("ExitGameMsgBoxWnd") as ExitGameMsgBoxWnd;
        if (wnd.IsOpen())
            wnd.CloseWnd();
        wnd.onOkClicked = null;
        wnd.onOkClicked = callBackOk;
        wnd.onCancelClicked = callBackCancel;

        wnd.onCloseClicked = callBackClose;
        wnd.textId = strTextId;
        wnd.okTextId = strOkId;
        wnd.cancelTextId = strCancelId;
        wnd.titleText = strTitleText;

        OpenWnd("ExitGameMsgBoxWnd", true, true);

        PVPWnd _pvpw = GetWnd("PVPWnd") as PVPWnd;
        if (_pvpw.IsOpen())
        {
            _pvpw.MoveObjectToThireViewCamera(wnd.WndRootGameobject);
        }

        return wnd.WndRootGameobject;

    }

    /// <summary>
    /// HUD的弹框 ok cancel
    /// </summary>
    public GameObject PopOkCancelMsgBoxWnd(OkCancelMsgBoxWnd.VoidDelegate callBackOk,
        OkCancelMsgBoxWnd.VoidDelegate callBackCancel,
        string strTextId,
        string strTitleText = "",
        string strOkId = "1",
        string strCancelId = "2")
    {
        // As in PopExitGameMsgBoxWnd, except that the move to the PVP third-view camera also needs
        // PVPWnd to be active, and the root's local position is then set to z -1600 in every case.
        OkCancelMsgBoxWnd wnd = GetWnd("OkCancelMsgBoxWnd") as OkCancelMsgBoxWnd;

        if (wnd.IsOpen())
            wnd.CloseWnd();
        wnd.onOkClicked = null;
        wnd.onOkClicked = callBackOk;
        wnd.onCancelClicked = callBackCancel;
        wnd.textId = strTextId;
        wnd.okTextId = strOkId;
        wnd.cancelTextId = strCancelId;
        wnd.titleText = strTitleText;

        OpenWnd("OkCancelMsgBoxWnd", true, true);
        PVPWnd _pvpw = GetWnd("PVPWnd") as PVPWnd;
        if ((_pvpw.IsOpen() && _pvpw.IsActive()))
        {
            _pvpw.MoveObjectToThireViewCamera(wnd.WndRootGameobject);
        }
        wnd.WndRootGameobject.transform.localPosition = new Vector3(0, 0, -1600);
        return wnd.WndRootGameobject;
    }

    /// <summary>
    /// HUD的弹框 ok
    /// </summary>
    public GameObject PopOkMsgBoxWnd(OkMsgBoxWnd.VoidDelegate callBackOk,
        string strTextId,
        string strTitleText = "",
        string strOkId = "1")
    {
        // Does not close an already open box first; it only replaces the callback and texts, then
        // opens it.
        OkMsgBoxWnd wnd = GetWnd("OkMsgBoxWnd") as OkMsgBoxWnd;

        wnd.onOkClicked = callBackOk;
        wnd.textId = strTextId;
        wnd.okTextId = strOkId;
        wnd.titleText = strTitleText;

        OpenWnd("OkMsgBoxWnd", true, true);
        return wnd.WndRootGameobject;
    }

    /// <summary>
    /// 底部的tip提示
    /// </summary>
    public void PopTipsWnd(string strTextId, bool bDefaultColor = false, bool modal = false)
    {
        // textId is set in every case. A closed window is opened, modal as asked and centred, and
        // TryPop then shows the text; an open one only gets TryPop; in any other status nothing is
        // shown.
        OperationTipsWnd wnd = GetWnd("OperationTipsWnd") as OperationTipsWnd;
        wnd.textId = strTextId;

        if (wnd.IsClose())
        {
            OpenWnd("OperationTipsWnd", modal, true);
            wnd.TryPop(bDefaultColor);
        }
        else if (wnd.IsOpen())
        {
            wnd.TryPop(bDefaultColor);
        }
    }

    public GameObject PopTouchTipsWnd(TouchTipsWnd.VoidDelegate callBackTouch, string strTextId,
        string strTitleText = "",
        string touchTipsTextId = "3")
    {
        // The timer is reset before opening. Outside PVP the root gets z -1600; with PVPWnd open
        // it is instead moved to the third-view camera, placed at (-96, -128, -200) and given that
        // camera.
        TouchTipsWnd wnd = GetWnd("TouchTipsWnd") as TouchTipsWnd;
        wnd.onScreenTouched = callBackTouch;
        wnd.textId = strTextId;
        //点击继续
        wnd.touchTipsId = touchTipsTextId;
        wnd.titleText = strTitleText;
        wnd.ResetTimer();
        OpenWnd("TouchTipsWnd", true, true);

        if (wnd.WndRootGameobject != null)
        {
            wnd.WndRootGameobject.transform.localPosition = new Vector3(0, 0, -1600);
        }

        {
            PVPWnd pvp = GetWnd("PVPWnd") as PVPWnd;
            if (pvp.IsOpen())
            {
                pvp.MoveObjectToThireViewCamera(wnd.WndRootGameobject);

                wnd.WndRootGameobject.transform.localPosition = new Vector3(-96, -128, -200);

                Camera pvpCamera = pvp.thirdViewCamera.GetComponentInChildren<Camera>();
                wnd.SetCamera(pvpCamera);
            }
        }
        return wnd.WndRootGameobject;



    }
    
    /// <summary>
    /// 提示：已经完成的系统---新手引导
    /// </summary>
    public void PopNotifyMessageWnd(string strTextId, bool modal = true, NotifyMessageWnd.VoidDelegate fadeOutCallback = null)
    {
        // A closed window is opened centred on UILayer8 before PopNotify; otherwise PopNotify runs
        // on the window in its current status. With PVPWnd open, the root is then moved to the PVP
        // third-view camera.
        NotifyMessageWnd wnd = GetWnd("NotifyMessageWnd") as NotifyMessageWnd;
        if (wnd.IsClose())
        {
            Debuger.Log("NotifyMessageWnd is close , opening and pop.");
            OpenWnd("NotifyMessageWnd", modal, true, eUILayer.UILayer8);
            wnd.PopNotify(strTextId, modal, fadeOutCallback);
        }
        else
        {
            Debuger.Log("NotifyMessageWnd is close , pop it.");
            wnd.PopNotify(strTextId, modal, fadeOutCallback);
        }


        PVPWnd _pvpw = GetWnd("PVPWnd") as PVPWnd;
        if (_pvpw.IsOpen())
        {
            _pvpw.MoveObjectToThireViewCamera(wnd.WndRootGameobject);
        }

        Debuger.Log("======================================================================= Notify Wnd State: " + wnd.GetWndStatus());
    }
    /// <summary>
    /// 充值 + dele
    /// </summary>
    /// <param name="dele"></param>
    public void PopRechargeWnd(UIDelegate.VoidDelegate dele)
    {
        // Passes null for both icon delegates.
        FirstChargeConfirmWnd wnd = GetWnd("FirstChargeConfirmWnd") as FirstChargeConfirmWnd;
        wnd.OpenChargeWnd(dele, null, null);
    }


    /// <summary>
    /// 充值。无参
    /// </summary>
    public void PopRechargeWnd()
    {
        FirstChargeConfirmWnd wnd = GetWnd("FirstChargeConfirmWnd") as FirstChargeConfirmWnd;
        wnd.OpenChargeWnd();
    }

    public void PopRechargeWnd(UIDelegate.VoidDelegate dele, UIDelegate.VoidDelegate deleShowIcon, UIDelegate.VoidDelegate deleHideIcon)
    {
        FirstChargeConfirmWnd wnd = GetWnd("FirstChargeConfirmWnd") as FirstChargeConfirmWnd;
        wnd.OpenChargeWnd(dele, deleShowIcon, deleHideIcon);

    }

    /// <summary>
    /// Loads the UIRoot prefab from Resources, builds it at the origin and keeps it across scene
    /// loads. The first Camera among its children becomes the UI camera that AddUI relies on. With
    /// ShowFPS on, that camera gets a ShowFPS component, added only if it is missing.
    /// </summary>
    private void InitUIRoot()
    {
        string strUIRootPath = "Persistance/UI/UIRoot";

        GameObject uiRoot = Instantiate(Resources.Load(strUIRootPath), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
        UnityEngine.Object.DontDestroyOnLoad(uiRoot);

        SetUIRootHeight(uiRoot);


        m_UICamera = uiRoot.GetComponentInChildren<Camera>();
        if (GameApp.Instance().ShowFPS)
        {
            ShowFPS showFps = m_UICamera.GetComponent<ShowFPS>();
            if (showFps == null)
            {
                showFps = m_UICamera.gameObject.AddComponent<ShowFPS>();
            }
        }
    }

    /// <summary>
    /// Creates each window by reflection from its WndName, so a table name must be a class in this
    /// assembly that derives from BaseWnd; names giving no such class are skipped. Init runs on
    /// each created window; a name already in DicWnd logs a warning and the first entry stays.
    /// </summary>
    public void InitDBWnd()
    {
        foreach (UIWndData wndData in DBManager.GetDBWnd().GetUIWndData().Values)
        {
            BaseWnd wnd = Assembly.GetExecutingAssembly().CreateInstance(wndData.WndName) as BaseWnd;
            if (wnd != null)
            {
                wnd.Init(wndData);
                
                if (BaseWnd.DicWnd.ContainsKey(wndData.WndName))
                {
                    Debuger.LogWarning("DicWnd.ContainsKey " + wndData.WndName);
                }
                else
                {
                    BaseWnd.DicWnd.Add(wndData.WndName, wnd);                    
                }
            }
        }
    }

    void Update()
    {
        // Forwards the frame to every registered window that has a root object; windows without
        // one are skipped. FixedUpdate below does the same for the fixed step.
        foreach (BaseWnd wnd in BaseWnd.DicWnd.Values)
        {
            if (wnd.WndRootGameobject != null)
            {
                wnd.Update();
            }
        }
    }

    void FixedUpdate()
    {
        foreach (BaseWnd wnd in BaseWnd.DicWnd.Values)
        {
            if (wnd.WndRootGameobject != null)
            {
                wnd.FixedUpdate();
            }
        }
    }

    
}
