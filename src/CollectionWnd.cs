/*
 * Controls the collection window and its three modes: handbook, achievement and glory reward.
 * Opening looks up the frame, handbook and glory reward components under the window root, hides
 * the template objects, shows the panel for the current mode and syncs the frame's tab checkboxes.
 * Panel switches go through SetCurrPanel, which records the previous mode for GotoPreviousWnd. A
 * pending mode from SetWantOpenPanel takes over on the next open. A static list of achievement
 * IDs, shared by all instances, answers IsNewAchievement. Exiting closes the window and
 * reactivates whichever window opened it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionWnd : BaseWnd
{
    /// <summary>
    /// These integer values are stored in wantOpenWnd, where -1 stands for no pending mode.
    /// </summary>
    public enum CollectionWndStatus
    {
        eCWS_HANDBOOK = 0,
        eCWS_ACHIEVEMENT =1,
        eCWS_GLORY_REWARD = 2,
    }

    private CollectionFrameWndComponent frameWndComp = null ;
    public CollectionFrameWndComponent FrameWndComp
    {
        get { return frameWndComp; }
    }
    private HandbookWndComponent handbookWndComp = null ;
    public HandbookWndComponent HandbookWndComp
    {
        get { return handbookWndComp; }
    }
    private GloryRewardWndComponent gloryRewardWndComp = null ;
    public GloryRewardWndComponent GloryRewardWndComp
    {
        get { return gloryRewardWndComp; }
    }

    /// <summary>
    /// Reset to handbook in OnClose, so each open starts on the handbook unless SetWantOpenPanel or
    /// SetCurrPanel picks another mode.
    /// </summary>
    private CollectionWndStatus curentWnd = CollectionWndStatus.eCWS_HANDBOOK;
    public CollectionWndStatus CurentWnd
    {
        get
        {
            return curentWnd;
        }
        set
        {
            curentWnd = value;
        }
    }
    /// <summary>
    /// No initializer, so it starts as the enum's zero value, eCWS_HANDBOOK.
    /// </summary>
    private CollectionWndStatus preWnd;

    //所达成所有英雄图鉴的荣耀点
    private int currentGloryPoints = 0;

    /// <summary>
    /// Stays null until assigned. While null, UpdateOldAchievments ignores new IDs and
    /// IsNewAchievement reports nothing as new.
    /// </summary>
    static private uint[] _achievements;

    /// <summary>
    /// Static, so it can be set before any window exists. OnOpen uses it once and sets it back to
    /// -1.
    /// </summary>
    static private int wantOpenWnd = -1;
    override protected void OnOpen()
    {
        if(sLastOpenWndName == "MenuWnd")
        {
            Debug.Log("^%#%################################################################################################################");
            GameApp.GetUIManager().GetWnd("MenuWnd").WndRootGameobject.SetActive(false);
        }
        // This runs after the caller's choice of mode. When SetCurrPanel reaches OnOpen on a
        // closed window, a pending value replaces the mode it just assigned.
        if(wantOpenWnd != -1)
        {
            curentWnd = (CollectionWndStatus)wantOpenWnd;
            wantOpenWnd = -1;
        }
        // References are fetched again on every open, before any component is used. The tab sync
        // below needs frameWndComp to be set.
        AddReference();
        SetPrefabDisplay(false);
        _PanelDisplay();

        frameWndComp.SetCurrTab(curentWnd);     //change collection ui Checkbox status

        _SetCollectionFrameDisplay(curentWnd);
    }

    /// <summary>
    /// Each of the two panels is shown only when it matches the mode, and each request goes out
    /// only when its panel is shown. In achievement mode both panels are hidden, because neither
    /// branch matches.
    /// </summary>
    private void _PanelDisplay()
    {
        //set hand book wnd
        if(curentWnd == CollectionWndStatus.eCWS_HANDBOOK)
        {
            if(null != handbookWndComp)
            {
                handbookWndComp.gameObject.SetActive(true);
                handbookWndComp.InitRightBtns();
                GameApp.GetNetManager().SendReqAllIllustrations();
            }
        }
        else
        {
            if(null != handbookWndComp)
            {
                handbookWndComp.gameObject.SetActive(false);
            }
        }
        if(curentWnd == CollectionWndStatus.eCWS_GLORY_REWARD)
        {
            if(null != gloryRewardWndComp)
            {
                gloryRewardWndComp.gameObject.SetActive(true);
                gloryRewardWndComp.InitRightBtns();
                GameApp.GetNetManager().SendReqAllFameRewards();
            }
        }
        else
        {
            if(null != gloryRewardWndComp)
            {
                gloryRewardWndComp.gameObject.SetActive(false);
            }
        }
    }
    private void _SetCollectionFrameDisplay(CollectionWndStatus type)
    {
        // The frame holds the tabs and glory labels, so it is hidden only in glory reward mode.
        // Handbook and achievement modes keep it visible.
        if(type == CollectionWndStatus.eCWS_GLORY_REWARD)
        {
            frameWndComp.gameObject.SetActive(false);
        }
        else
        {
            frameWndComp.gameObject.SetActive(true) ;
        }
    }
    public void SetPrefabDisplay(bool isShow)
    {
        // These objects act as templates for cloning, so OnOpen hides them. All four children must
        // exist, since Find's result is used directly.
        WndRootGameobject.transform.Find("AchievementBoard").gameObject.SetActive(isShow);
        WndRootGameobject.transform.Find("AchievementMenuBtnTemp").gameObject.SetActive(isShow);
        WndRootGameobject.transform.Find("GloryRewardItem").gameObject.SetActive(isShow);
        WndRootGameobject.transform.Find("SingleCollectionCard").gameObject.SetActive(isShow);
    }

    private void AddReference()
    {
        frameWndComp = (WndRootGameobject.transform.Find("FrameWnd")).GetComponent<CollectionFrameWndComponent>();
        handbookWndComp = (WndRootGameobject.transform.Find("HandbookWnd")).GetComponent<HandbookWndComponent>();
        gloryRewardWndComp = (WndRootGameobject.transform.Find("GloryRewardWnd")).GetComponent<GloryRewardWndComponent>();
    }

    /// <summary>
    /// Saves the old mode before changing it. On an open window only the panels and frame refresh,
    /// and the tab checkboxes are not touched. On a closed window the full OnOpen path runs.
    /// </summary>
    public void SetCurrPanel(CollectionWndStatus type)
    {
        preWnd = CurentWnd;
        curentWnd = type;
        if (IsOpen() || IsOpening())
        {
            _PanelDisplay();

            _SetCollectionFrameDisplay(curentWnd);
        }
        else
        {
            OnOpen();
        }
    }
    public static void SetWantOpenPanel(CollectionWndStatus type)
    {
        wantOpenWnd = (int)type;
    }
    /// <summary>
    /// The new value triggers a refresh only when the window is open and showing the handbook. In
    /// other modes the value is just stored.
    /// </summary>
    public void SetCurrentGlory(int currentGlory)
    {
        currentGloryPoints = currentGlory;
        if (IsOpen() || IsOpening())
        {
            switch(curentWnd)
            {
                case CollectionWndStatus.eCWS_HANDBOOK:
                    {
                        handbookWndComp.UpdateCardSet();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Ignored unless the glory reward panel is the one showing. The component then rebuilds its
    /// reward list from this array.
    /// </summary>
    public void SetOpenGloryRewards(uint[] glorys)
    {
        if (IsOpen() || IsOpening())
        {
            if(curentWnd == CollectionWndStatus.eCWS_GLORY_REWARD)
            {
                gloryRewardWndComp.SetOpenFrameReward(glorys);
            }
        }
    }
    /// <summary>
    /// Returns early until _achievements is set. A new ID is copied into a grown array, which
    /// replaces the stored list.
    /// </summary>
    public static void UpdateOldAchievments(uint achievementID)
    {
        if (_achievements == null)
        {
            return;
        }

        bool isExist = false;
        for (int i = 0; i < _achievements.Length; i++)
        {
            if (_achievements[i] == achievementID)
            {
                isExist = true;
                break;
            }
        }
        if (!isExist)
        {
            // Example: with three stored IDs, the new array has length 4 and the new ID goes at
            // index 3. The old array is never changed in place.
            uint[] newAchievements = new uint[_achievements.Length + 1];
            _achievements.CopyTo(newAchievements, 0);
            newAchievements[_achievements.Length] = achievementID;
            _achievements = newAchievements;
        }
    }

    /// <summary>
    /// Returns false while the list is null. Otherwise it returns true only for an ID that is not
    /// in the list.
    /// </summary>
    public static bool IsNewAchievement(uint achievementID)
    {
        if(_achievements == null)
        {
            return false;
        }
        for (int i = 0; i < _achievements.Length; i++)
        {
            if (_achievements[i] == achievementID)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// SetCurrPanel records the current mode as the new previous one. So going from handbook to
    /// glory reward and back leaves preWnd at glory reward, and a second call returns there again.
    /// </summary>
    public void GotoPreviousWnd()
    {
        SetCurrPanel(preWnd);
    }
    public void OnBtnExitClicked(GameObject go)
    {
        // The delayed close is used only when HUDWnd and PushMapWnd are both open and PushMapWnd's
        // root is inactive in the hierarchy.
        if(GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen()
            && !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
        {
            CloseWndOnlyForDelay();
        }
        else
        {
            CloseWnd();
        }
        if(!string.IsNullOrEmpty(sLastOpenWndName))
        {
            if (sLastOpenWndName == "MenuWnd")
            {
                GameApp.GetUIManager().GetWnd("MenuWnd").SetActive(true);
            }
            else if (sLastOpenWndName == "HUDWnd")
            {
                if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
                {
                    GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
                }

                if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                {
                    GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                }
            }
            // Cleared after the restore, so a later exit does not reactivate the same window a
            // second time.
            sLastOpenWndName = string.Empty;
        }
    }

    override protected void OnClose()
    {
        base.OnClose();
        // Runs after the base close, so the next open falls back to handbook mode.
        curentWnd = CollectionWndStatus.eCWS_HANDBOOK;
    }
    
}
