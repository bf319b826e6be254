/*
 * Runs a short black-screen transition around PushMapWnd. When that window is flagged
 * WillChangeMap, the mask darkens over 0.2 s, and the map and guide windows are closed and unused
 * assets unloaded. The flag is then cleared and both windows reopen, so the new fade instance
 * brightens instead. Otherwise the mask brightens and the fade window closes itself after 0.3 s.
 */
using System;
using UnityEngine;

public class FadePushMapCom : MonoBehaviour
{
	public GameObject BlackObj;

	float countTime;
	 
	PushMapWnd newPushMapWnd;

	void Start()
	{
		newPushMapWnd =GameApp.GetUIManager().GetWnd("PushMapWnd") as PushMapWnd;

		if(newPushMapWnd.WillChangeMap)
		{
			BlackObj.GetComponent<UISprite>().color=new Color(0,0,0,0);
			// NGUI colours take 0–1 channels; an alpha of 1 is fully opaque.
			TweenColor.Begin(BlackObj , 0.2f, new Color(0,0,0,1));
			
		}
		else
		{
			BlackObj.GetComponent<UISprite>().color=new Color(0,0,0,1);
			TweenColor.Begin(BlackObj , 0.2f, new Color(0,0,0,0));
		}
		
		countTime=0.0f;
	}

	void FixedUpdate()
	{
		// Inside FixedUpdate, Unity's Time.deltaTime reports the fixed step, so this counts
		// fixed-step time.
		countTime +=Time.deltaTime;

		if(countTime>0.3f && newPushMapWnd.WillChangeMap &&GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
		{			
			GameApp.GetUIManager().CloseWnd("PushMapWnd");	
			
            if (GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen())
                GameApp.GetUIManager().CloseWnd("GuideWnd");

			GameApp.GetResourceManager().UnloadUnusedAssets();
			GC.Collect();
		}

		if(countTime>0.35f && newPushMapWnd.WillChangeMap)
		{
			newPushMapWnd.WillChangeMap=false;

			GameApp.GetUIManager().CloseWnd("FadePushMapWnd");	

			newPushMapWnd=null;
			BlackObj=null;
			
			GameApp.GetUIManager().OpenWnd("PushMapWnd" , false , true , eUILayer.MaxLayer);		
			GameApp.GetUIManager().OpenWnd("FadePushMapWnd", true ,true , eUILayer.MaxLayer);
		}
		else if (countTime > 0.3f && !newPushMapWnd.WillChangeMap)
		{
			GameApp.GetUIManager().CloseWnd("FadePushMapWnd");
			newPushMapWnd = null;
			BlackObj = null;
		}

	}
}
