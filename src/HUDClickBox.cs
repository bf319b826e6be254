/*
 * Turns single taps on 3D scene objects into HUD navigation: Update raycasts a new touch and
 * passes the hit object to OnClickEnter, whose name ("100" to "105") picks the destination.
 * OnClickEnter checks the HUD and chat windows and the feature unlock flags, then hides the HUD
 * and starts a camera flight with OnCallBackEnter as its finish callback. OnCallBackEnter reads
 * the stored mEnterType to open the matching scene or window, sometimes through a fade callback.
 * mComplateCout gates clicks and is advanced by OnCompleteMove, which also refreshes the HUD
 * arrow.
 */
using System;
using UnityEngine;

public class HUDClickBox : MonoBehaviour
{
    private bool mIsInit             = false;

    private string mEnterType        = string.Empty;

    // 标识是否第一次打开
    private bool mIsOpen             = true;
	
	/// <summary>
	/// OnClickEnter acts only while this is at least 4. After a value below 4 is set through
	/// ComplateCout, clicks are ignored until enough OnCompleteMove calls bring it back to 4, which
	/// also refreshes the HUD arrow.
	/// </summary>
	private int mComplateCout        = 4;

    // 此物品的坐标变化所需要的时间
    private float moveTime           = 0.1f;
    // 此物品的坐标变化的像素距离
    private float moveDis            = 1.5f;

    private GameObject mPosObject;

    // 计算所需要的参数
    private UISprite mSpriteName;
    private Vector3 originalEulerAngles;
    private Vector3 originalPos;
    private Quaternion originalRotation;
    private Quaternion toRotation;
    private Vector3 movetoPos;

    private float mouseX = 0f;
    private float rotateAngle;    //The extent of each frame rotating animation
    

    void Awake()
    {
        InitView();
    }

    void Update()
    {
        // A tap over an NGUI widget, or while one is selected, returns early so it never also
        // raycasts into the 3D scene.
        if (UICamera.hoveredObject != null || UICamera.selectedObject != null)
        {
            return;
        }
        if (Input.touchCount == 1 && Camera.mainCamera != null)
        {
            mouseX = Input.GetAxis("Mouse X");
            // Only the Began phase counts, so a held or dragged finger triggers one entry at most.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // 发送一条射线
                Ray ray = Camera.mainCamera.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // The name of the hit collider's GameObject is the entry key that OnClickEnter
                    // and OnCallBackEnter switch on.
                    OnClickEnter(hit.collider.gameObject);
                }
            }
        }
    }


    public void InitView()
    {
        // mIsInit makes this run once even though Awake calls it and it is public.
        if (!mIsInit)              //获取物体和表盘初始位置
        {
            // 设置call out的最后停止的坐标
            movetoPos = new Vector3(-5.04375f, 31.49609f, -14.9436f);
            toRotation = Quaternion.Euler(new Vector3(12.64718f, 363.4465f, 359.8845f));
            // 设置call out的最开始的坐标
            originalPos = new Vector3(22.37892f, 31.49609f, -14.9436f);
            originalRotation = Quaternion.Euler(new Vector3(12.64718f, 340.94f, 359.8845f));

            // This replaces the initial 1.5 with a speed. The positions differ only in x (22.37892
            // to -5.04375), a distance of 27.42267, so dividing by 0.1 gives about 274.2 units per
            // second.
            moveDis = Vector3.Distance(originalPos, movetoPos)/moveTime;
            // The rotations differ only in yaw (340.94 versus 363.4465, which is 3.4465), about
            // 22.5 degrees, so this is roughly 225 degrees per second.
            rotateAngle = Quaternion.Angle(originalRotation, toRotation)/moveTime;
            mIsInit = true;
        }
    }

    #region 显示UI细节按钮状态

    public void UpButtonState()
    {
        // A feature whose HUD flag is false gets its lock icon shown (active true), and an open
        // feature gets it hidden.
        HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        //pvp
        if (!wnd.SetOpenPVP)
        {
            SetState(true, "101");
        }
        else
        {
            SetState(false, "101");
        }
        //tower
        if (!wnd.SetOpenTower)
        {
            SetState(true, "102");
        }
            
        else
        {
            SetState(false, "102");
        }
        //gongxun
        if (!wnd.setOpenGongXun)
        {
            SetState(true, "103");
        }
        else
        {
            SetState(false, "103");           
        }
        //explore
        if (!wnd.IsFirstExploreOpen)
        {
            SetState(true, "104");
        }
        else
        {
            SetState(false, "104");
        }
    }

    /// <summary>
    /// active是锁定图标是否显示
    /// </summary>
    /// <param name="active"></param>
    /// <param name="name"></param>
    public void SetState(bool active, string name)
    {
        //查找对象
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Respawn");
        // Every object tagged Respawn is scanned and matched by the exact name "Suo" + name. A
        // matched object must have at least one child, because GetChild(0) throws when there is
        // none.
        foreach (GameObject obj in objs)
        {
            if (obj.name.Equals("Suo" + name))
            {
                //对象包含子对象
                obj.transform.GetChild(0).gameObject.SetActive(active);
            }
        }
        
    }
    #endregion

    private void _RequestGetWeekRankReward()
    {
        // The weekly tower rank reward is requested from the server only when RoleTowerReward
        // reports it can be claimed.
        if (_IsEnableGetWeekRankReward())
        {
            GameApp.GetNetManager().ReqGetTowerRankReward();
        }

    }

    bool _IsEnableGetWeekRankReward()
    {
        return RoleTowerReward.Instance().IsEnableWeek();
    }

    //上覆动作特效
    public void EnterEffect(bool active)
    {
        //判断是否为空
        if (Camera.main != null)
        {
            // This toggles the first child of the main camera only when there is one, so a camera
            // with no children is left alone.
            if (Camera.main.transform.childCount > 0)
            {
                Camera.main.transform.GetChild(0).gameObject.SetActive(active);
            }
        }
    }


    #region NonuseLogic

    public void OnClickEnter(GameObject go)
    {       
        // The click sound plays before any check, so it sounds even when the click is then
        // rejected.
        GameApp.GetAudioManager().PlayUIAudio("0");

        HUDWnd wndHud = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        ChatWnd wndSub = GameApp.GetUIManager().GetWnd("ChatWnd") as ChatWnd;

		// The HUD must exist, be active and accept clicks, the chat window must not be both open
		// and active, and the counter must have reached 4.
		if (wndHud != null && wndHud.IsActive() && wndHud.IsClick)
        {
			if(!wndSub.IsOpen() || !wndSub.IsActive())
			{
				if(ComplateCout >= 4)
				{
					// The name and object are stored before the checks below, so an unknown name
					// still overwrites them, although isLink stays false and nothing else happens.
					mEnterType = go.name;
					mPosObject = go;		

					bool isLink = false;
					if (mEnterType.Equals("100"))
					{
						// 主城
						isLink = true;
					}
					else if (mEnterType.Equals("101"))
					{
						// PVP战场
						HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
						if(!wnd.SetOpenPVP)
						{
							// A locked entry shows its notice and returns before the HUD is hidden
							// or the camera moves.
							GameApp.GetUIManager().PopNotifyMessageWnd("225");
							return;
						}

						isLink = true;
					}
					else if (mEnterType.Equals("102"))
					{
						// 爬塔战场
						HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
						if(!wnd.SetOpenTower)
						{
							GameApp.GetUIManager().PopNotifyMessageWnd("226");
							return;
						}

						isLink = true;
					 // A tower entry also sends the weekly rank reward request, alongside the
					 // camera flight.
					 _RequestGetWeekRankReward();

					}
					else if (mEnterType.Equals("103"))
					{
						// 功勋战场
						HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
				
						if (!wnd.setOpenGongXun)
						{
							// A locked 103 entry is refused only while the player is flagged
							// NewBie; otherwise it proceeds.
							if(GameApp.Instance().NewBie)
							{
								string tip = GameApp.GetLocalization().GetText("UILocal","50099");		
								GameApp.GetUIManager().PopNotifyMessageWnd(tip);
								return;
							}
						}

						isLink = true;
					}
					else if (mEnterType.Equals("104"))
					{
						isLink = true;
					}
					else if (mEnterType.Equals("105"))
					{
						// 探索
						HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
						if(!wnd.IsFirstExploreOpen)
						{
							if(GameApp.Instance().NewBie)
							{
								GameApp.GetUIManager().PopNotifyMessageWnd("40004");
								return;
							}
						}

						isLink = true;
					}

					if (isLink)
					{
						HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
						if (wnd != null && wnd.IsOpen())
						{
							wnd.SetActive(false);
						}

						if( mPosObject != null )
						{             
							GameApp.GetCameraManager().initCameraPosition();
							// The finish callback is assigned before StartFlyToObjet, so
							// OnCallBackEnter is set when the flight completes.
							GameApp.GetCameraManager().onFinishCallBack = new CameraManager.OnFinishCallBack(OnCallBackEnter);
							GameApp.GetCameraManager().StartFlyToObjet(mPosObject, new Vector3(0, 0, 0), 35f, 1f, 0.7f);
						}										
					}
				}
			}			
        }
    }

    /// <summary>
    /// 给特效设定回调函数，以实现符合逻辑的动作集合
    /// </summary>
    public void OnCallBackEnter()
    {       
        GameApp.GetAudioManager().PlayUIAudio("158");
        // mEnterType still holds the name chosen at click time, which selects the action after the
        // flight.
        if (mEnterType.Equals("100"))
        {
            LoginScene ls = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
            if (null != ls)
            {
                PushMapWnd wnd = GameApp.GetUIManager().GetWnd("PushMapWnd") as PushMapWnd;
                // The push map focus is reset to 0 before the login scene switches to its 3D
                // sub-scene.
                wnd.FocusID = 0;
                ls.GoSubScene("LoginScene", PreviousSceneEnum.eLogin3D);
            }
        }
        else if (mEnterType.Equals("101"))
        {
            OnFadeOpenPvP();
        }
        else if (mEnterType.Equals("102"))
        {
			WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			// The waiting window is opened in special mode only if it is closed, and the best
			// tower request is sent in either case.
			if (wnd.IsClose())
			{
                wnd.bSpecial = true;
				GameApp.GetUIManager().OpenWnd("WaitingWnd");
			}
			GameApp.GetNetManager().SendReqGetBestTower_GS();
        }
        else if (mEnterType.Equals("103"))
        {
            GameApp.GetUIManager().StartFadeInOut();
            // The fade-out handler is attached only when the fade object exists. Without it the
            // fade starts but no window opens afterwards.
            if (GameApp.GetUIManager().goFadeInOut != null)
            {
                GameApp.GetUIManager().goFadeInOut.GetComponent<FadeInOut>().OnFadeOut = new FadeInOut.FadeFinish(OnFadeOpenRank);
            }
        }
        else if (mEnterType.Equals("104"))
        {
            GameApp.GetUIManager().StartFadeInOut();
            if (GameApp.GetUIManager().goFadeInOut != null)
            {
                GameApp.GetUIManager().goFadeInOut.GetComponent<FadeInOut>().OnFadeOut = new FadeInOut.FadeFinish(OnFadeOpenGrow);
            }
        }
        else if (mEnterType.Equals("105"))
        {
            OnEnterExplore();
        }
    }

    public void OnFadeOpenPvP()
    {
        HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        if (wnd != null)
        {
            // The HUD is flagged as the origin of the PvP open before the rank request goes out,
            // and PVPWnd records "HUD" as the window it came from.
            wnd.IsHudOpenPvP = true;
        }
        else
        {
            Debug.LogWarning("Can Not Find HUD");
        }
		GameApp.GetNetManager().ReqPvPRank();
         
        PVPWnd mWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
        if (mWnd != null)
        {
            mWnd.FromWnd = "HUD";
        }

		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (waitingWnd.IsClose())
		{
            waitingWnd.bSpecial = true;
			GameApp.GetUIManager().OpenWnd("WaitingWnd");
		}
    }
    
    public void OnFadeOpenGrow()
    {
    }

	public void OnFadeOpenRank()
	{
		HUDWnd hudwnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
		// The HUD is hidden before the monster info window opens on its exploit tab.
		if (hudwnd.IsOpen())
		{
			hudwnd.SetActive(false);
		}
		
		GameApp.GetUIManager().OpenWnd("MonstersInfoWnd");
		MonstersInfoWnd.Instance.SwitchTab(MonstersInfoWnd.MonstersInfoWndStatus.eMIWS_EXPLOIT_INFO);
	}

    public void OnEnterExplore()
    {
        PushMapWnd pmw = GameApp.GetUIManager().GetWnd("PushMapWnd") as PushMapWnd;
        int mapid = LevelData.Instance().GetMaxMapID();
        ExploreDBData dbdata = null;
        bool bfind = false;
        // The search runs downward from the highest map ID and stops at the first map with an
        // explore entry whose star requirement the player meets. For example, with a maximum of 5
        // where map 5 has no entry, map 4 needs 30 stars but has 25, and map 3 needs 20 and has
        // 22, map 3's entry is explored.
        for (; mapid > 0; mapid--)
        {
            dbdata = DBManager.GetDBExplore().GetExploreDBDataByMapID(mapid);
            if (dbdata != null)
            {
                if (pmw.CountMapStar(mapid) >= dbdata.NeedStarNum)
                {
                    bfind = true;
                    break;
                }
            }
        }
        // When no map qualifies, dbdata may still hold the last entry checked, so bfind (not
        // dbdata) decides whether exploration starts.
        if (!bfind)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("228");
            return;
        }

        ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        scene.Explore(dbdata.ID, false);
    }
#endregion
	
	public int ComplateCout
	{
		get
		{
			return mComplateCout;
		}
		set
		{
			mComplateCout = value;			
		}
	}
	
	/// <summary>
    /// desc：所有的物体动画结束后执行的动作（本来想单独写，无奈很多类型的平滑特效太难模拟出来，所有只能选择复制）
    /// </summary>
    public void OnCompleteMove()
    {
		// When this reaches 4 the HUD road state is refreshed and the guide arrow shown or hidden.
		mComplateCout++;
		if (mComplateCout >= 4)
		{
			HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
			if (wnd != null)
			{
				bool isRoadOpen = wnd.UpdateRoadState();
				// The arrow shows only below level 20, once the guide step has reached
				// OpenGuideReward, and while the road is not open.
				if (GameApp.GetMainRole().Level < 20 && DBGuide.GameNowGuideStep >= DBGuide.OpenGuideReward && !isRoadOpen) //HUD上是否显示红点
				{
					wnd.ShowArrow(true);
				}
				else
				{
					wnd.ShowArrow(false);
				}
			}
		}
    }	
}
