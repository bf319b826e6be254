/*
 * A short-lived window that runs one callback after a small delay and then closes itself. While it
 * is open, the combat and HUD windows stay visible. OnOpen resets the timer and re-activates those
 * windows if they are open but hidden. Update adds up frame time, fires the callback once the time
 * passes DelayIndex, and closes the window after a further margin. OnClose sets the delay used by
 * the next opening and checks those two windows again.
 */
using UnityEngine;

public class DelayBackWnd : BaseWnd
{

	public delegate void CallBack();
	private float DelayTime;		

    private const float GlobalDelayTime = 0.5f;
	private float DelayIndex = 0.25f;

    public event CallBack CallBackEvent;

    #region
    protected override void OnOpen() {
        Transform centerA = WndRootGameobject.transform.Find("Anchor-Center");
        centerA.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        DelayTime = 0f;
		if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen()&& !GameApp.GetUIManager().GetWnd("ZhandouWnd").WndRootGameobject.activeInHierarchy)
		{
			GameApp.GetUIManager().GetWnd("ZhandouWnd").SetActive(true);
		}
		if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
		{
			HUDWnd hud = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
		}  
    }

	public override void Update()
	{		
		DelayTime += Time.deltaTime;	

		if (DelayTime > this.DelayIndex)
		{
            if(CallBackEvent != null)
            {
                CallBackEvent();
                CallBackEvent = null;   //设定一次生命周期内，只调用一次
            }       
        }        

        if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // 战斗切机黑屏，暂时解决方案
            if (DelayTime > DelayIndex + 0.8f)
            {
                CloseWnd();
            }
        }
		else if (DelayTime > DelayIndex +0.5f)
		{
			CloseWnd();
		}
	}

    public void SetCallBack(CallBack singleCallBack)
    {
        // Assigning replaces any callback already registered instead of adding to it.
        this.CallBackEvent = singleCallBack;
    }

	protected override void OnClose()
	{
		// GlobalDelayTime * 0.5 is 0.25, the same as the starting DelayIndex, so every opening
		// waits equally long.
		DelayIndex = GlobalDelayTime * 0.5f;
		if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("ZhandouWnd").WndRootGameobject.activeInHierarchy)
		{
			GameApp.GetUIManager().GetWnd("ZhandouWnd").SetActive(false);
		}
		if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
		{
			GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
		} 
	}
    #endregion
}
