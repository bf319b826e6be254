/*
 * Runs a prayer panel driven by DBActivitiesBaseData.WorshipData. TryLoadWorshipInfo loads the
 * data once, either from cache or by asking the server. ReloadWorshipInfo derives today's prayer
 * count, remaining rounds, gold and cooldown from it. Update chooses one of four countdown
 * messages each frame and enables the button from the role's IsCanPrayGuanYin flag, except during
 * cooldown. A click sends the request, opens the waiting window and plays the prayer animation.
 * ReturnPrayResult shows the result only within the 10-second window the coroutine keeps open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;




public class GuanYinWndComponent : MonoBehaviour
{
    public UILabel lblDescription;
    public UILabel lblCountDown;
    public GameObject goPrayButton;
    public UISprite sprtPrayButtonBack;
    public UILabel lblButtonText;
    public Animation animGuanYin;
    public UILabel lblGoldNum;
    public UILabel lblInfo;
    public ParticleSystem blessingEffect;

    /// <summary>
    /// Set after the first attempt, whether data came from cache or a request was sent, so later
    /// calls send nothing.
    /// </summary>
    bool isWorshipDataLoaded;
    TimeSpan timeToPray = TimeSpan.Zero;
    DateTime prevTimePray;
    int todayDoNum;
    /// <summary>
    /// Starts true. SetPrayButtonState returns early when the state is unchanged, so the first
    /// false call is the first that restyles the button.
    /// </summary>
    bool prayButtonState = true;
    bool isPraying;

    UITexture _uiGuanyinBG;

    void Start()
    {
        UIEventListener.Get(goPrayButton).onClick += OnButtonPrayClicked;
    }

    /// <summary>
    /// Checks run in priority order: total DoNum of 9 or more, then 3 or more prayers today, then
    /// cooldown over, then counting down. In the countdown branch the label shows the span from the
    /// last frame before it is recomputed. When no clip is playing, the animation returns to Idle
    /// and the blessing effect stops.
    /// </summary>
    void Update()
    {
        if (DBActivitiesBaseData.Instance().WorshipData.DoNum >= 9)
        {
            lblCountDown.text = string.Format(GameApp.GetLocalization().GetText("UILocal","10146"));
            SetPrayButtonState(GameApp.GetMainRole().IsCanPrayGuanYin);
        }
        else if (todayDoNum >= 3)
        {
            lblCountDown.text = string.Format(GameApp.GetLocalization().GetText("UILocal","10147"));
            SetPrayButtonState(GameApp.GetMainRole().IsCanPrayGuanYin);
        }
        else if (timeToPray.TotalSeconds <= 0)
        {
            lblCountDown.text = GameApp.GetLocalization().GetText("UILocal","10148");
            SetPrayButtonState(GameApp.GetMainRole().IsCanPrayGuanYin);
        }
        else
        {
            lblCountDown.text = string.Format(GameApp.GetLocalization().GetText("UILocal","10151"), timeToPray.Minutes, timeToPray.Seconds);
            timeToPray = GetTimeSpanToNextPray();
            SetPrayButtonState(false);
        }

        if (null != animGuanYin && !animGuanYin.isPlaying && animGuanYin.GetClip("Idle") != null)
        {
            animGuanYin.Play("Idle");

            if (blessingEffect.isPlaying)
            {
                blessingEffect.Stop();
            }
        }
    }

    public void TryLoadWorshipInfo()
    {
        if (isWorshipDataLoaded)
        {
            return;
        }

        if (DBActivitiesBaseData.Instance().IsWorshipDataReady)
        {
            ReloadWorshipInfo();
        }
        else
        {
            GameApp.GetNetManager().SendReqActBodyWorship();
        }

        isWorshipDataLoaded = true;
    }

    /// <summary>
    /// For example, with WorshipTimeLimit 3 and DoNum 4, todayDoNum is 4 % 3 = 1 and remainCount is
    /// 3 - 1 - 1 = 1. With DoNum 3 and the last prayer today, todayDoNum becomes 3 and remainCount
    /// is 3 - 1 - 1 + 1 = 2. If that prayer was on an earlier day, todayDoNum stays 0 and there is
    /// no cooldown.
    /// </summary>
    public void ReloadWorshipInfo()
    {
        prevTimePray = SocialData.SecondsToLocalTime(DBActivitiesBaseData.Instance().WorshipData.DoTime);
        todayDoNum = DBActivitiesBaseData.Instance().WorshipData.DoNum % DBActivitiesBaseData.Instance().WorshipTimeLimit;
        int remainCount = (3 - DBActivitiesBaseData.Instance().WorshipData.DoNum / DBActivitiesBaseData.Instance().WorshipTimeLimit);
        remainCount--;

        if (todayDoNum == 0)
        {
            if(GlobalSetting.ServerTime.Date == prevTimePray.Date)
            {
                todayDoNum = DBActivitiesBaseData.Instance().WorshipTimeLimit;

                remainCount++;
            }
        }

        string buttonText = GameApp.GetLocalization().GetText("UILocal", "10152");
        buttonText = string.Format(buttonText, todayDoNum, DBActivitiesBaseData.Instance().WorshipTimeLimit);
        lblButtonText.text = buttonText;

        string info = GameApp.GetLocalization().GetText("UILocal", "10149");
        info = string.Format(info, remainCount);
        lblInfo.text = info;

        int goldNum = 0;
        // Gold is looked up by DoNum only after at least one prayer. Otherwise 0 is shown.
        if (DBActivitiesBaseData.Instance().WorshipData.DoNum > 0)
        {
            goldNum = DBActivitiesBaseData.Instance().GetWorshipInfoById(DBActivitiesBaseData.Instance().WorshipData.DoNum).gold;
        }

        lblGoldNum.text = goldNum.ToString();

        timeToPray = GetTimeSpanToNextPray();
    }

    /// <summary>
    /// Zero when no prayer counts for today. Otherwise it adds the cd of entry DoNum + 1 to the
    /// last prayer time. With a prayer at 10:00, cd 30 and now 10:12, the span is 18 minutes, and
    /// from 10:30 on it is zero.
    /// </summary>
    TimeSpan GetTimeSpanToNextPray()
    {
        TimeSpan span;
        if (todayDoNum == 0)
        {
            span = TimeSpan.Zero;
        }
        else
        {
            int cdMinute = DBActivitiesBaseData.Instance().GetWorshipInfoById(DBActivitiesBaseData.Instance().WorshipData.DoNum + 1).cd;
            DateTime now = GlobalSetting.ServerTime;
            DateTime preTime = prevTimePray.AddMinutes(cdMinute);
            if (now > preTime)
            {
                span = TimeSpan.Zero;
            }
            else
            {
                span = preTime - now;
            }
        }
        return span;
    }

    void SetPrayButtonState(bool state)
    {
        if (prayButtonState == state)
        {
            return;
        }
        sprtPrayButtonBack.spriteName = state ? "LanSeAnNiu1" : "quseanniu";
        // Turning off the collider and UIButton stops clicks as well as changing the look.
        goPrayButton.collider.enabled = state;
        goPrayButton.GetComponent<UIButton>().enabled = state;
        sprtPrayButtonBack.color = Color.white;

        prayButtonState = state;
    }

    /// <summary>
    /// Ignored while the waiting window is open, so repeated taps send one request. The attack clip
    /// and blessing effect play only if the clip exists, and Update stops the effect once the
    /// animation ends.
    /// </summary>
    void OnButtonPrayClicked(GameObject go)
    {
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);

            GameApp.GetNetManager().SendReqDoActWorship();

            isPraying = true;
            StartCoroutine(WaitPrayResultCoroutine());

            if (animGuanYin.GetClip("MagATK"))
            {
                animGuanYin.Play("MagATK");
                blessingEffect.Play();
            }
        }
    }

    IEnumerator WaitPrayResultCoroutine()
    {
        yield return new WaitForSeconds(10);
        isPraying = false;
    }

    void _CloseWaitingWnd()
    {
        WaitingWnd Wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (Wnd.IsOpen())
        {
            Wnd.CloseWnd();
        }
    }

    /// <summary>
    /// Always closes the waiting window, but shows the text only while isPraying is still set,
    /// which is within 10 seconds of the click.
    /// </summary>
    public void ReturnPrayResult(string textId)
    {
        _CloseWaitingWnd(); 
        if (isPraying)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(textId, true, null);
            isPraying = false;
        }
    }
	    

    /// <summary>
    /// Looks up the backboard only while the cached reference is null. If the resource load returns
    /// null, the existing texture stays.
    /// </summary>
    private void _SetGuanYinBG()
    {
        if (_uiGuanyinBG == null)
        {
            _uiGuanyinBG = transform.Find("GuanYinBackboard").GetComponent<UITexture>();
            Texture2D tex = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Activities/guanyinbg") as Texture2D;
            if (tex != null)
            {
                _uiGuanyinBG.mainTexture = tex;
            }
		}
    }
}
