/*
 * Window wrapper for the card-draw panels. Opening it sets the culling mask and initializes the
 * ChouJiangNormal under its root; closing it resets the culling mask and the time scale. Server
 * draw results arrive through ResponeAward, which stores the new countdown and goal count before
 * passing the rewards to the panel.
 */
using UnityEngine;

public class ChouJiangWnd : BaseWnd
{
    public string realFromWnd = string.Empty;
    public string formWnd = string.Empty;

    #region BaseWnd
    protected override void OnOpen()
    {
        Transform Anchor = WndRootGameobject.transform.Find("Anchor-Center");
        Anchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        GameApp.GetScenesManager().SetCullingMask();
        ChouJiangInit();
	}
    protected override void OnClose()
    {
        base.OnClose();
        GameApp.GetScenesManager().ResetCullingMask();
        formWnd = string.Empty;
        Time.timeScale = 1;
    }
    #endregion
    /// <summary>
    /// Looks up the panel under the root only when no instance is registered, then runs its Init on
    /// every open.
    /// </summary>
    private void ChouJiangInit()
    {
        if (!ChouJiangNormal.Instance)
        {
            ChouJiangNormal.Instance = WndRootGameobject.GetComponentInChildren<ChouJiangNormal>();
        }
        ChouJiangNormal.Instance.Init();
    }

    public void ChoujiangWndPositinRejust()
    {
        WndRootGameobject.transform.localPosition = new Vector3(0, 0, -400);
        BackgroundGameobject.transform.localPosition = new Vector3(0, 0, -400);
    }
    /// <summary>
    /// Opens this window only while WaitingWnd is showing, closing that first; the HUD is then
    /// hidden, which CloseThis later checks for.
    /// </summary>
    public void getBaseData()
    {
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            WaitingWnd mWaitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            mWaitingWnd.CloseWnd();
            GameApp.GetUIManager().OpenWnd("ChouJiangWnd", true, true, eUILayer.MaxLayer);
            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
            {
                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
            }
        }
    }
    /// <summary>
    /// The data is dropped when no ChouJiangWndPanel instance exists.
    /// </summary>
    public void ChoujiangDataIn(int[] RaceList, uint[] CardList)
    {
        if (ChouJiangWndPanel.Instance)
        {
            ChouJiangWndPanel.Instance.DataInit(RaceList, CardList);
        }
    }
    public void ResponeAward(System.Collections.Generic.List<DBRewardRuleItemData> myAward, uint DesTime, uint RemainTime, uint thisType)
    {
        // Types 3, 4 and 5 show their rewards in ActiveRewardWnd, and ChouJiangNormal skips its
        // card animation for them.
        if (thisType == (uint)3 || thisType == (uint)4 || thisType == (uint)5)
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
            string mText = GameApp.GetLocalization().GetText("UILocal", "50268");
            ActiveRewardWnd.Instance.Show(mText, myAward, ActiveRewardWnd.WinStyle.Blue);
        }
        // The countdown and goal count change only after types 1 and 2, and they are stored before
        // forwarding, so the panel's refresh shows the new values.
        if (thisType == (uint)1 || thisType == (uint)2)
        {
            ChouJiangNormal.freeDesTimeSecond = DesTime;
        }
        if (thisType == (uint)1 || thisType == (uint)2)
        {
            ChouJiangNormal.remainGoalTime = RemainTime;
        }
        if (ChouJiangNormal.Instance)
        {
            ChouJiangNormal.Instance.ResponeAward(myAward, thisType);
        }
    }
}
