/*
 * Shows a blocking wait overlay while a server reply is pending. Opening records the start time
 * and starts the panel's pet animation. Update closes the window once OnReceiveClose has been
 * called and at least 2 seconds have passed since opening, then fires the one-shot callback. If
 * fTimeout seconds pass first, it closes and offers a tip whose callback leaves to the menu. Guide
 * flags set by callers are reported to GuideWnd just before closing.
 */
using UnityEngine;

public class WaitingWnd : BaseWnd
{
    public WaitingWndPanel WaitingComp;
    private const float fContinueTime = 2.0f;
    //wait msg result
    public event WaitingCallback m_WaitingCallback = null;
    //fail callback
    public event FailedCallBack FailedCallBackEvent = null;
    //show
    public bool bSpecial = false;
    public bool bIsLongSpecial = false;
    public delegate void WaitingCallback();
    public delegate void FailedCallBack();

    /// <summary>
    /// Time the window opened; a value of 0 means no wait is running and turns off both checks in
    /// Update.
    /// </summary>
    private float fStart = 0.0f;
    private bool bReceiveClose = false;
    private bool SetGuideStartSucess = false;
    private bool SetGuideSucess = false;

    public float fTimeout = 30.0f;

    public void SetStartGuideDetect()
    {
        SetGuideStartSucess = true;
    }

    public void SetGuideDetect()
    {
        SetGuideSucess = true;
    }

    protected override void  OnOpen()
    {
        WaitingWndInit();
    }

    protected override void OnClose()
    {
        bReceiveClose = false;
        FailedCallBackEvent = null;
        base.OnClose();
        CloseWaiting();
    }
    /// <summary>
    /// Each guide flag is reported once and cleared, so it has to be set again for the next wait.
    /// </summary>
    protected override void OnBeforeClose()
    { 
        GuideWnd Wnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
        if(SetGuideSucess)
        {
            Wnd.WaitingSucess();
            SetGuideSucess = false;
        }
        if(SetGuideStartSucess)
        {
            Wnd.StarWaitingSucess();
            SetGuideStartSucess = false;
        }
    }

    public void OnReceiveClose()
    {
        bReceiveClose = true;
    }

    public override void Update()
    {
        // Minimum display time: opened at t = 10 with the close request at t = 10.5, the window
        // closes on the first frame after t = 12.
        if (fStart > 0.0f && bReceiveClose && (Time.time - fStart) > fContinueTime)
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");

            bSpecial = false;
            fStart = 0.0f; // 重置等待时间
            bReceiveClose = false;

            if (m_WaitingCallback != null)
            {
                m_WaitingCallback();
                // Cleared after firing, so a callback runs at most once.
                m_WaitingCallback = null;
            }
        }

        // Timeout path: the pending callback is dropped without running, and the tip's confirm
        // action is ReLogin.
        if (fStart > 0.0f && (Time.time - fStart) > fTimeout)
        {
            bReceiveClose = false;
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
            fStart = 0.0f;

            GameApp.GetUIManager().PopTouchTipsWnd(ReLogin, "66", string.Empty, "3");

            this.m_WaitingCallback = null;
        } 
    }

    private void ReLogin()
    {
        // Skipped when the login scene is current and its login window is open; otherwise MenuWnd
        // performs its exit.
        if ((GameApp.GetScenesManager().CurrentScene as LoginScene) && GameApp.GetUIManager().GetWnd("LoginWnd") != null && GameApp.GetUIManager().GetWnd("LoginWnd").IsOpen())
        {
            //如果在登陆界面则不需要处理
            return;
        }

        MenuWnd Wnd = GameApp.GetUIManager().GetWnd("MenuWnd") as MenuWnd;
        Wnd.SafeExit();
    }

    private void WaitingWndInit()
    {
        if (WndRootGameobject.GetComponentInChildren<WaitingWndPanel>() != null)
        {
            WaitingComp = WndRootGameobject.GetComponentInChildren<WaitingWndPanel>();
            // Both branches call Open(true), so the panel always waits fWait before showing the
            // pet; special waits set that delay to 1 second.
            if (bSpecial)
            {
                if (bIsLongSpecial)
                {
                    WaitingComp.fWait = 1.0f;
                    bIsLongSpecial = false;
                }
                else
                {
                    WaitingComp.fWait = 1.0f;
                }
                WaitingComp.Open(true);
            }
            else
            {
                WaitingComp.Open(true);
            }
            fStart = Time.time;
        }
    }

    private void OpenWaiting()
    {
    }

    private void CloseWaiting()
    {
        if (WaitingComp != null)
        {
            WaitingComp.transform.Find("Root").gameObject.SetActive(false);
            if (WaitingComp.tempPet != null)
            {
                WaitingComp.tempPet.Release();
                WaitingComp.tempPet = null;
            }
        }
    }

    /// <summary>
    /// Replaces any earlier callback instead of adding to it.
    /// </summary>
    public void SetCallback(WaitingCallback callback)
    {
        m_WaitingCallback = callback;
    }

    public void SetLoadingFailCallBack(FailedCallBack FailCallBack)
    {
        FailedCallBackEvent = FailCallBack;
    }

}
