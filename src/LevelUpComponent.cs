/*
 * Drives the level-up panel. It stores the previous and new values for level, battle slots, friend
 * cap and max cost, shows the old values, and plays a chain of tweens that ends with the four
 * labels rolling to the new numbers. The tween steps hand off to each other by method name through
 * iTween and NGUI callbacks: GoldExpAndCardAnimStep1 leads through Step2, Step3 and
 * NoRewardAnimStep4 to _EndCrash, which starts a NumFlowComponent on each label. SetInfo and
 * SetStartInfo must both run before _EndCrash, because it reads both value sets. OnAnimEnd is
 * raised after the roll-up wait and also from FinishAnim once AnimStep3 has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class LevelUpComponent : MonoBehaviour
{
    /// <summary>
    /// 等级标签
    /// </summary>
    public UILabel LblLevel;
    /// <summary>
    /// 上阵人数标签
    /// </summary>
    public UILabel LblJoinBattleCountUP;
    /// <summary>
    /// 好友上限人数标签
    /// </summary>
    public UILabel LblFriendCountUP;
    /// <summary>
    /// 卡片最大费用标签
    /// </summary>
    public UILabel LblMaxCost;
    /// <summary>
    /// 箭头列表
    /// </summary>
    public List<GameObject> Arrawist = new List<GameObject>();

    /// <summary>
    /// Target values from SetInfo. AnimStep3 shows them, and each number roll in _EndCrash ends on
    /// them.
    /// </summary>
    private int _level;
    private int _joinbattlecount;
    private int _friendcocunt;
    private int _maxcost;
    /// <summary>
    /// Starting values from SetStartInfo. The rolls in _EndCrash begin from these.
    /// </summary>
    private int _prelevel;
    private int _prejoinbattlecount;
    private int _prefriendcocunt;
    private int _premaxcost;
    /// <summary>
    /// 爆炸特效
    /// </summary>
    public GameObject Arual;
    /// <summary>
    /// 火花特效
    /// </summary>
    public GameObject HuoHua;
    /// <summary>
    /// 标题背景
    /// </summary>
    public GameObject TitleBG;

    public delegate void VoidDelegate();
    /// <summary>
    /// Invoked with no arguments when an animation path completes, and LevelUpWnd sets it to enable
    /// click-to-close. It may be null, so both callers check it first.
    /// </summary>
    public VoidDelegate OnAnimEnd;

    /// <summary>
    /// 停止箭头闪动
    /// </summary>
    private void _StopArraws()
    {
        // Disables the blinking component on each arrow and forces both the Jiantou child and the
        // arrow object on. This leaves every arrow showing steadily instead of frozen in whatever
        // blink state it was in.
        foreach(GameObject go in this.Arrawist)
        {
            UIHideShowExchangeComponent com = go.GetComponent<UIHideShowExchangeComponent>();
            com.enabled = false;
            com.transform.FindChild("Jiantou").gameObject.SetActive(true);
            com.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 设置升级界面信息
    /// </summary>
    /// <param name="level">玩家当前等级</param>
    /// <param name="joinbattlecount">上阵人数</param>
    /// <param name="friendcocunt">好友上限人数</param>
    /// <param name="maxcost">卡片最大带费用</param>
    public void SetInfo(int level, int joinbattlecount, int friendcocunt, int maxcost)
    {
        this._level = level;
        this._joinbattlecount = joinbattlecount;
        this._maxcost = maxcost;
        // A friend count of zero or less is stored as 1, so the roll never targets 0 for this
        // label. The other values are kept exactly as given.
        this._friendcocunt = friendcocunt > 0 ? friendcocunt : 1;
        // The labels are reset to 0 here. When SetStartInfo runs afterwards, it overwrites them
        // with the old values.
        this.LblLevel.text = "0";
        this.LblJoinBattleCountUP.text = "0";
        this.LblFriendCountUP.text = "0";
        this.LblMaxCost.text = "0";
    }

    public void SetStartInfo(int level, int joinbattlecount, int friendcocunt, int maxcost)
    {
        this._prelevel = level;
        this._prejoinbattlecount = joinbattlecount;
        this._premaxcost = maxcost;
        this._prefriendcocunt = friendcocunt > 0 ? friendcocunt : 1;
        this.LblLevel.text = level.ToString();
        this.LblJoinBattleCountUP.text = joinbattlecount.ToString();
        this.LblFriendCountUP.text = friendcocunt.ToString();
        this.LblMaxCost.text = maxcost.ToString();
    }

    public void StartAnim()
    {
        this._StartCrash();
    }

    private void AnimStep1()
    {
        // Tweens a float from 0 to 1 over half a second. It calls AnimStep2 by name with each
        // value and AnimStep3 when done. Because ignoretimescale is false, the tween follows
        // Time.timeScale.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInCirc, "onupdatetarget", gameObject, "onupdate", "AnimStep2", "oncompletetarget", gameObject, "oncomplete", "AnimStep3", "ignoretimescale", false));
    }

    private void AnimStep2(float value)
    {
        Debuger.Log(value);

        // Each label shows a value derived from the tween progress by _GetNum, not an
        // interpolation between the start and target values.
        this.LblLevel.text = this._GetNum(value, this._prelevel).ToString();
        this.LblJoinBattleCountUP.text = this._GetNum(value, this._prejoinbattlecount).ToString();
        this.LblFriendCountUP.text = this._GetNum(value, this._prefriendcocunt).ToString();
        this.LblMaxCost.text = this._GetNum(value, this._premaxcost).ToString();
    }

    private int _GetNum(float num,int orinum)
    {
        // Splits orinum into decimal digits, least significant first, so 42 gives [2, 4]. Zero or
        // negative input leaves the list empty, and the method returns 0.
        List<int> digits = new List<int>();
        int remaining = orinum;
        while (remaining > 0 )
        {
            Debuger.Log(remaining);
            int digit = remaining % 10;
            remaining = remaining / 10;

            digits.Add(digit);
        }
        int numa = 0;
        for (int i = digits.Count - 1; i >= 0; i--)
        {
            // Walks the digits from the most significant one. _getNum ignores its second argument
            // and returns floor(num * 10), so with num 0.55 each pass computes 5 * 10 + 5, and 42
            // ends as 55.
            numa = _getNum(num, numa) * 10 + _getNum(num, digits[i]);
            
            Debuger.Log(numa);
        }


        return numa;
    }


    private int _getNum(float value, int orinum)
    {
        int allcount = 10;

        // Maps the 0 to 1 tween value to a step from 0 to 10. For example, 0.37 gives 3 and 1.0
        // gives 10.
        return Mathf.FloorToInt(value * allcount);

    }

    private void AnimStep3()
    {
        Debuger.Log("AnimStep3");
        //最终显示为 level
        this.LblLevel.text = this._level.ToString();
        // The labels end on the stored targets, including the clamped friend count.
        this.LblJoinBattleCountUP.text = this._joinbattlecount.ToString();
        this.LblFriendCountUP.text = this._friendcocunt.ToString();
        this.LblMaxCost.text = this._maxcost.ToString();

        //停止闪动
        this.FinishAnim();
    }

    private void _StartCrash()
    {
        Debuger.Log("_StartCrash");
        // TitleBG is switched off and then immediately switched back on in the next step, and UI
        // clip 17 plays.
        this._InitTitleG();
        this.TitleBG.SetActive(true);
        GameApp.GetAudioManager().PlayUIAudio("17", 0f);
    }

    private void _EndCrash()
    {
        Debuger.Log("_EndCrash");
        // Freezes the title's scale tween before the numbers start rolling.
        this.TitleBG.GetComponent<TweenScale>().enabled = false;

        //等级界面特效
        this.LblLevel.gameObject.GetComponent<NumFlowComponent>().SetNum(this._prelevel, this._level);
        // Each label rolls from its SetStartInfo value to its SetInfo value. Every label must
        // carry a NumFlowComponent, or GetComponent returns null here.
        this.LblJoinBattleCountUP.gameObject.GetComponent<NumFlowComponent>().SetNum(this._prejoinbattlecount, this._joinbattlecount);
        this.LblFriendCountUP.gameObject.GetComponent<NumFlowComponent>().SetNum(this._prefriendcocunt, this._friendcocunt);
        this.LblMaxCost.gameObject.GetComponent<NumFlowComponent>().SetNum(this._premaxcost, this._maxcost);

        // OnAnimEnd is raised by the coroutine after a fixed 0.9 seconds, not by the
        // NumFlowComponent callbacks.
        base.StartCoroutine(this.WaitToFinish());
        //等待文字动态效果 绘制结束
    }

    private IEnumerator WaitToFinish()
    {
        yield return new WaitForSeconds(0.9f);

        this.OnFinish();
    }

    private void OnFinish()
    {
        if (this.OnAnimEnd != null)
        {
            this.OnAnimEnd();
        }
    }

    public void StartPosition()
    {
        this._startPosition();
    }

    private void _SetFontAlpha(float value)
    {
        // Only the sprite named Title under TitleBG fades. It is hidden at start and made opaque
        // once the title shrinks in.
        this.TitleBG.transform.Find("Title").GetComponent<UISprite>().alpha = value;
    }

    /// <summary>
    /// 初始化位子
    /// </summary>
    private void _startPosition()
    {
        Debuger.Log("_startPosition");
        this._SetFontAlpha(0.0f);

        // Reuses an existing TweenPosition or adds one, then plays it once from 640 units above
        // down to the panel's current local position. This must therefore run while the panel sits
        // at its resting place.
        TweenPosition tween = transform.GetComponent<TweenPosition>();
        if (tween == null)
        {
            tween = transform.gameObject.AddComponent<TweenPosition>();
        }
        tween.style = UITweener.Style.Once;
        tween.steeperCurves = true;
        tween.from = new Vector3(0f, 640f, transform.localPosition.z);
        tween.to = transform.localPosition; ;
        // Sends the position tween's events to this object.
        tween.eventReceiver = this.gameObject;
        tween.enabled = true;
        this._InitTitleG();
        // Starts the title step right away instead of waiting for the slide to finish.
        this.StartAnim();

    }

    private void FinishAnim()
    {
        this._StopArraws();
        //当动画结束后的回调
        if (this.OnAnimEnd != null)
        {
            this.OnAnimEnd();
        }
    }

    private void _AttachScale(GameObject go)
    {
        TweenScale tween = go.GetComponent<TweenScale>();
        // Sends the given object's scale tween events to this object.
        tween.eventReceiver = this.gameObject;
    }

    private void _StartBGScale()
    {
        TweenScale tween = transform.GetComponent<TweenScale>();
        tween.enabled = true;
    }

    private void _InitTitleG()
    {
        this.TitleBG.SetActive(false);
    }

    /// <summary>
    /// 物品获得的动画结束后显示标题
    /// </summary>
    private void GoldExpAndCardAnimStep3()
    {
        Debuger.Log("GoldExpAndCardAnimStep3");
        Arual.SetActive(true);
        Vector3 to = new Vector3(1, 1, 1);
        // The title starts at four times its size and shrinks to 1 in 0.2 seconds, ignoring time
        // scale.
        this.TitleBG.transform.localScale = to * 4;
        iTween.ScaleTo(TitleBG.gameObject, iTween.Hash(new object[]
            {
                                                              
                "scale",to, 
                "time", 0.2f, 
                "easetype", iTween.EaseType.easeInCirc, 
                "onupdatetarget", gameObject,
                "onupdate", "GoldExpAndCardAnimStep3To4",
                "oncompletetarget", gameObject,
                "oncomplete", "NoRewardAnimStep4",
                "ignoretimescale", true
                
            }));
    }

    private void GoldExpAndCardAnimStep3To4()
    {
        Debuger.Log("GoldExpAndCardAnimStep3To4");


        // Once the shrinking scale drops below 3.5, the title sprite becomes fully opaque. Before
        // that it keeps the alpha set by _startPosition.
        if (this.TitleBG.transform.localScale.x < 3.5f)
        {
            this._SetFontAlpha(1.0f);
        }
    }

    public void ReadyAnim()
    {
        // Parks the panel 640 units up and hides it, matching the point the slide-in tweens start
        // from.
        transform.localPosition = new Vector3(0f, 640f, 0f);
        transform.gameObject.SetActive(false);
    }

    private void GoldExpAndCardAnimStep2(UITweener tween)
    {
        Debuger.Log("GoldExpAndCardAnimStep2");
        // Activates the panel through NGUITools so it is visible during the 0.75 second slide to
        // the local origin. easeOutBack overshoots slightly before settling.
        NGUITools.SetActive(this.gameObject, true);

        Vector3 toPos = new Vector3(0f, 0f, 0f);

        iTween.MoveTo(this.gameObject, iTween.Hash(new object[]
                                                {
                                                    "position", toPos,
                                                    "time", 0.75f,
                                                    "delay", 0,
                                                    "islocal", true,
                                                    "easetype", iTween.EaseType.easeOutBack,
                                                    "oncompletetarget", this.gameObject,
                                                    "oncomplete", "GoldExpAndCardAnimStep3",
                                                    "ignoretimescale", true
                                                }));

    }

    private void GoldExpAndCardAnimStep1()
    {
        Debuger.Log("GoldExpAndCardAnimStep1");
        // Fades alpha to 1 in half a second. When the fade finishes, NGUI calls
        // GoldExpAndCardAnimStep2 with the tween.
        TweenAlpha tween = TweenAlpha.Begin(this.gameObject, 0.5f, 1f);
        tween.ignoreTimeScale = true;
        tween.onFinished += this.GoldExpAndCardAnimStep2;
    }

  
    private void NoRewardAnimStep4()
    {
        Debuger.Log("NoRewardAnimStep4");
        // Plays UI clip 18, then punch-shrinks the whole panel and springs it back. When the punch
        // completes, _EndCrash starts the number roll.
        GameApp.GetAudioManager().PlayUIAudio("18", 0f);
        iTween.PunchScale(this.gameObject, iTween.Hash(new object[]
            {
                "x", -0.8f,
                "y", -0.8f,
                "time", 0.5f,
                "delay", 0f,
                "oncompletetarget", this.gameObject,
                "oncomplete", "_EndCrash"
            }));
    }
   
}
