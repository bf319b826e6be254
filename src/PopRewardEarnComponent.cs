/*
 * Plays the reward panel's animations in one of two modes. SetReward prepares gold and exp
 * counters, one reward card and an optional treasure box. SetCardReward prepares up to two cards
 * with the counters hidden. StartAnim then picks a chain in which each step starts a tween. The
 * tween's completion, called by name through iTween or as an NGUI onFinished delegate, starts the
 * next step, until FinishAnim raises OnAnimEnd. A setup method must run before StartAnim, since
 * the mode flags, card controls and box state come from it.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// core components of reward earning panel
/// </summary>

public class PopRewardEarnComponent : MonoBehaviour
{
    public delegate void VoidDelegate();

    public UILabel lblGoldNum;
    public UILabel lblExpNum;
    /// <summary>
    /// The card SetReward creates in texCardSlot; null when SetReward is given card 0.
    /// </summary>
    CardTemplateControl rewardCardControl;    //活跃的卡牌组件

    public Transform texCardSlot;
    public Transform texCardSlotA;
    public Transform texCardSlotB;

    public GameObject goTreatureBox;
    public UISprite sprtBoxBackground;
    public Animation treatureBoxAnim;

    public ParticleSystem particles1;
    public ParticleSystem particles2;
    public ParticleSystem particles3;
    public ParticleSystem particles4;

    public GameObject boxArea;
    public GameObject goExpInfo;
    public GameObject goGoldInfo;

    int goldNum;
    int expNum;
    int cardId;
    int cardLevel;

    /// <summary>
    /// SetReward sets these from whether each value is non-zero, and the box flag from
    /// isMissionComplete. They decide which chain steps run.
    /// </summary>
    bool isHaveGoldAnim;
    bool isHaveExpAnim;
    bool isHaveCardAnim;
    bool isHaveOpenBoxAnim;
    /// <summary>
    /// True only from the box landing until its first opening, so a tap and the automatic open
    /// can't both run the opening.
    /// </summary>
    bool isBoxCanClick;
    /// <summary>
    /// Chooses between the two-card chain and the counter and box chains in StartAnim.
    /// </summary>
    bool isCardsRewardsMode;

    int cardRewardA;
    int cardRewardB;
    CardTemplateControl cardControlA;
    CardTemplateControl cardControlB;

    public VoidDelegate OnAnimEnd;
    
    //通用的功能接口
    void Start()
    {
        // The box backdrop starts fully transparent; BoxAnimStep1 fades it in.
        sprtBoxBackground.alpha = 0f;
    }

    public void SetReward(int gold, int exp, int card, int cardLevel, bool isMissionComplete)
    {
        isCardsRewardsMode = false;

        goldNum = gold;
        expNum = exp;
        cardId = card;
        this.cardLevel = cardLevel;
        isHaveOpenBoxAnim = isMissionComplete;

        // A zero amount means no animation of that kind; card 0 also makes SetCard create nothing.
        this.isHaveGoldAnim = (0 != gold) ? true : false;
        this.isHaveExpAnim = (0 != exp) ? true : false;
        this.isHaveCardAnim = (0 != card) ? true : false;

        // Counters start at 0 and count up in AnimStep1To2.
        lblExpNum.text = "0";
        lblGoldNum.text = "0";
        isBoxCanClick = false;

        //创建宠物卡牌游戏物体到界面
        rewardCardControl = SetCard(cardId, texCardSlot);

        //异常界面改变
        NGUITools.SetActive(goExpInfo, true);
        NGUITools.SetActive(goGoldInfo, true);
        // Both info rows are moved to x = 0, keeping their y and z.
        Vector3 v3 = goExpInfo.transform.localPosition;
        v3.x = 0;
        goExpInfo.transform.localPosition = v3;
        v3 = goGoldInfo.transform.localPosition;
        v3.x = 0;
        goGoldInfo.transform.localPosition = v3;

        //treature box control
        sprtBoxBackground.alpha = 0f;
        // Rewinds to the first BoxOpen frame, parks the box at a y equal to the screen height and
        // hides it, ready for BoxAnimStep2 to drop it in.
        treatureBoxAnim.Stop();
        treatureBoxAnim.Rewind("BoxOpen");
        goTreatureBox.transform.localPosition = new Vector3(0, Screen.height, 0);
        NGUITools.SetActive(goTreatureBox, false);
        // Clicks on boxArea are ignored by OnBoxClicked until isBoxCanClick is set.
        UIEventListener.Get(boxArea).onClick = OnBoxClicked;
    }


    /// <summary>
    /// 获得奖励，会有两张卡
    /// </summary>
    /// <param name="cardA">赢家的卡牌id</param>
    /// <param name="cardB">输家的卡牌id</param>
    public void SetCardReward(int cardA, int cardB)
    {
        isCardsRewardsMode = true;
        cardRewardA = cardA;
        cardRewardB = cardB;
        // -1 marks a missing card: SetCard isn't called for that slot, and the card steps skip it.
        if (cardA != -1)
        {
            cardControlA = SetCard(cardA, texCardSlotA);
        }
        if (cardB != -1)
        {
            cardControlB = SetCard(cardB, texCardSlotB);
        }

        // The counters play no part in this mode.
        NGUITools.SetActive(goExpInfo, false);
        NGUITools.SetActive(goGoldInfo, false);

        sprtBoxBackground.alpha = 0f;
        treatureBoxAnim.Stop();
        treatureBoxAnim.Rewind("BoxOpen");
        goTreatureBox.transform.localPosition = new Vector3(0, Screen.height, 0);
        NGUITools.SetActive(goTreatureBox, false);
        UIEventListener.Get(boxArea).onClick = OnBoxClicked;
    }

    CardTemplateControl SetCard(int dbID, Transform cardSlot)
    {
        // Children are collected before any is destroyed, so the destroy loop doesn't walk a child
        // list that changes under it.
        GameObject[] objList = new GameObject[cardSlot.childCount];
        for (int i = 0; i < cardSlot.childCount; i++)
        {
            objList[i] = cardSlot.GetChild(i).gameObject;
        }
        for (int i = 0; i < objList.Length; i++)
        {
            NGUITools.Destroy(objList[i]);
            objList[i] = null;
        }

        // Id 0 only clears the slot.
        if (0 == dbID)
            return null;

        //创建宠物卡牌游戏物体到界面
        var go = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        var goChild = NGUITools.AddChild(cardSlot.gameObject, go);
        var cardComp = goChild.GetComponent<CardTemplateControl>();
        // The card is built from the pet's card data at 0.85. Alpha 0 keeps it hidden until its
        // animation reveals it.
        cardComp.CardInit(DBManager.GetDBPet().GetPetData(dbID).Card, false, false, 0.85f);

        cardComp.Card.alpha = 0f;
        return cardComp;
    }

    void OnBoxClicked(GameObject go)
    {
        // Only the first trigger after the box lands opens it.
        if (!isBoxCanClick)
            return;
        isBoxCanClick = false;

        //触发式的效果
        treatureBoxAnim.Play("BoxOpen");
        particles1.Play();
        particles2.Play();
        particles3.Play();
        particles4.Play();

        // Particles stop 2.5 s after opening, and BoxAnimStep4 follows 1 s later.
        StartCoroutine(BoxAnimStep3To4());
    }

    public void StartAnim()
    {
        // Card mode ends at once when both cards are -1. Otherwise no gold and no exp ends the
        // panel at once, whatever card or box was set. The box flag runs BoxAnimStep1 through 7
        // before AnimStep1; without it, AnimStep1 runs directly.
        if (isCardsRewardsMode)
        {
            if (cardRewardA == -1 && cardRewardB == -1)
                FinishAnim();
            else
                CardAnimStep1();
        }
        else
        {
            if (!isHaveExpAnim && !isHaveGoldAnim)
                FinishAnim();
            else if (isHaveOpenBoxAnim)
                BoxAnimStep1();
            else
                AnimStep1();
        }
    }


    void CardAnimStep1()
    {
        if (cardRewardA != -1)
        {
            cardControlA.Card.transform.localScale = cardControlA.Card.transform.localScale;
            cardControlA.Card.transform.localPosition = Vector3.zero;
            // The card's current scale is the target and it starts three times larger. A scale of
            // 80 starts at 240 and shrinks back over 0.5 s, even when Time.timeScale is 0.
            Vector3 targetSize = cardControlA.Card.transform.localScale;
            Vector3 sourceSize = targetSize * 3f;

            cardControlA.Card.transform.localScale = sourceSize;
            iTween.ScaleTo(
                cardControlA.Card.gameObject,
                iTween.Hash("scale", targetSize,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.easeInCirc,
                            "oncompletetarget", this.gameObject,
                            "oncomplete", "CardAnimStep2",
                            "onupdatetarget", this.gameObject,
                            "onupdate", "CardAnimStep1To2",
                            "ignoretimescale", true));
        }
        else
        {
            CardAnimStep2();
        }
    }

    /// <summary>
    /// Runs on every tween update: the card turns opaque once its x scale drops below 200, so it
    /// appears partway through the shrink.
    /// </summary>
    void CardAnimStep1To2()
    {
        if (cardControlA.Card.transform.localScale.x < 200)
        {
            cardControlA.Card.alpha = 1f;
        }
    }

    void CardAnimStep2()
    {
        // Same drop-in as card A. It runs after A's tween completes, or at once when A is missing.
        if (cardRewardB != -1)
        {
            cardControlB.Card.transform.localScale = cardControlB.Card.transform.localScale;
            cardControlB.Card.transform.localPosition = Vector3.zero;
            Vector3 targetSize = cardControlB.Card.transform.localScale;
            Vector3 sourceSize = targetSize * 3f;

            cardControlB.Card.transform.localScale = sourceSize;
            iTween.ScaleTo(
                cardControlB.Card.gameObject,
                iTween.Hash("scale", targetSize,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.easeInCirc,
                            "oncompletetarget", this.gameObject,
                            "oncomplete", "CardAnimStep3",
                            "onupdatetarget", this.gameObject,
                            "onupdate", "CardAnimStep2To3",
                            "ignoretimescale", true));
        }
        else
        {
            CardAnimStep3();
        }
    }

    void CardAnimStep2To3()
    {
        if (cardControlB.Card.transform.localScale.x < 200)
        {
            cardControlB.Card.alpha = 1f;
        }
    }


    void CardAnimStep3()
    {
        FinishAnim();
    }

    //------------宝箱动画相关的函数----------------------
    void BoxAnimStep1()
    {
        // Fades the backdrop in over 0.5 s, then BoxAnimStep2 drops the box.
        TweenAlpha tweenAlpha = TweenAlpha.Begin(sprtBoxBackground.gameObject, 0.5f, 1f);
        tweenAlpha.onFinished += BoxAnimStep2;
        tweenAlpha.ignoreTimeScale = true;
    }

    void BoxAnimStep2(UITweener tween)
    {
        NGUITools.SetActive(goTreatureBox, true);
        // Moves the box from its parked height to the centre with a bounce, then lets it idle.
        iTween.MoveTo(goTreatureBox, iTween.Hash("position", Vector3.zero,
                "time", 0.5f,
                "delay", 0.0f,
                "islocal", true,
                "easetype", iTween.EaseType.easeOutBounce,
                "oncompletetarget", gameObject,
                "oncomplete", "BoxAnimStep3",
                "ignoretimescale", true));
    }

    void BoxAnimStep3()
    {
        // From here a tap can open the box, and AutoOpenBox opens it anyway after 0.3 s.
        treatureBoxAnim.Play("BoxIdle");
        isBoxCanClick = true;
        StartCoroutine(AutoOpenBox());
    }

    //0.3的速度可以看清宝箱摇动的情况
    IEnumerator AutoOpenBox()
    {
        yield return new WaitForSeconds(0.3f);
        // Null is passed because OnBoxClicked never reads its argument. If a tap already opened
        // the box, the guard makes this call do nothing.
        OnBoxClicked(null);
    }

    IEnumerator BoxAnimStep3To4()
    {
        yield return new WaitForSeconds(2.5f);

        particles1.Stop();
        particles2.Stop();
        particles3.Stop();
        particles4.Stop();

        yield return new WaitForSeconds(1f);
        BoxAnimStep4();
    }

    void BoxAnimStep4()
    {
        if (isHaveCardAnim)
        {
            // The card starts at the box's world position. It doubles in scale and fades in while
            // moving to the local point matching the world origin, at z -280. The scale tween's
            // end calls BoxAnimStep5.
            rewardCardControl.Card.transform.position = boxArea.transform.position;
            TweenScale tweenScale = TweenScale.Begin(rewardCardControl.Card.gameObject, 0.5f, rewardCardControl.Card.transform.localScale * 2);
            tweenScale.onFinished += BoxAnimStep5;
            tweenScale.ignoreTimeScale = true;
            TweenAlpha tweenAlpha = TweenAlpha.Begin(rewardCardControl.Card.gameObject, 0.2f, 1f);
            tweenAlpha.ignoreTimeScale = true;

            Vector3 vstart = rewardCardControl.Card.transform.localPosition;
            vstart.z = -280;
            rewardCardControl.Card.transform.localPosition = vstart;
            vstart = rewardCardControl.transform.InverseTransformPoint(Vector3.zero);
            vstart.z = -280;
            TweenPosition tweenPos = TweenPosition.Begin(rewardCardControl.Card.gameObject, 0.5f, vstart);
            tweenPos.ignoreTimeScale = true;
        }
        else
        {
            //----------如果宝箱中没有卡牌--------------
            BoxAnimStep6(null);
        }
    }

    void BoxAnimStep5(UITweener tween)
    {
        // After a 0.5 s pause the card rises 100 units and fades out; the end of the rise calls
        // BoxAnimStep6.
        Vector3 localPos = rewardCardControl.Card.transform.localPosition;
        localPos.y += 100;
        TweenPosition tweenPos = TweenPosition.Begin(rewardCardControl.Card.gameObject, 0.5f, localPos);
        tweenPos.delay = 0.5f;
        tweenPos.onFinished += BoxAnimStep6;
        tweenPos.ignoreTimeScale = true;

        TweenAlpha tweenA = TweenAlpha.Begin(rewardCardControl.Card.gameObject, 0.5f, 0);
        tweenA.delay = 0.5f;
        tweenA.ignoreTimeScale = true;

    }

    void BoxAnimStep6(UITweener tween)
    {
        // Hides and re-parks the box, then fades the backdrop out before the counters start.
        NGUITools.SetActive(goTreatureBox, false);
        goTreatureBox.transform.localPosition = new Vector3(0, Screen.height, 0);

        TweenAlpha tweenAlpha = TweenAlpha.Begin(sprtBoxBackground.gameObject, 0.5f, 0f);
        tweenAlpha.ignoreTimeScale = true;
        tweenAlpha.onFinished += BoxAnimStep7;
    }

    void BoxAnimStep7(UITweener tween)
    {
        AnimStep1();
    }

    //--------------------奖励领取相关的动画-------------------------------
    void AnimStep1()
    {
        // Tweens a value from 0 to 1 over 1 s. AnimStep1To2 receives it on every update, and
        // AnimStep3 runs at the end.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1.0f,
            "easetype", iTween.EaseType.easeOutCubic,
            "onupdatetarget", this.gameObject, "onupdate", "AnimStep1To2",
            "oncompletetarget", this.gameObject, "oncomplete", "AnimStep3",
            "ignoretimescale", true));
    }

    void AnimStep1To2(float value)
    {
        // Each label shows the truncated share: with gold 250 at value 0.5 it reads 125.
        lblGoldNum.text = ((int)(this.goldNum * value)).ToString();
        lblExpNum.text = ((int)(this.expNum * value)).ToString();
    }

    void AnimStep3()
    {
        // Writes the exact totals, so the labels end on the full amounts whatever the last update
        // showed.
        lblGoldNum.text = goldNum.ToString();
        lblExpNum.text = expNum.ToString();

        AnimStep6(null);
    }

    void AnimStep6(UITweener tween)
    {
        if (isHaveCardAnim)
        {
            // After the box, BoxAnimStep4 has doubled the card, so halving restores its size: 60
            // doubled to 120 returns to 60, then drops in from 180.
            if (isHaveOpenBoxAnim)
                rewardCardControl.Card.transform.localScale = rewardCardControl.Card.transform.localScale / 2;
            rewardCardControl.Card.transform.localPosition = Vector3.zero;
            Vector3 targetSize = rewardCardControl.Card.transform.localScale;
            Vector3 sourceSize = targetSize * 3;

            rewardCardControl.Card.transform.localScale = sourceSize;
            iTween.ScaleTo(
                rewardCardControl.Card.gameObject,
                iTween.Hash("scale", targetSize,
                            "time", 0.5f,
                            "easetype", iTween.EaseType.easeInCirc,
                            "oncompletetarget", this.gameObject,
                            "oncomplete", "FinishAnim",
                            "onupdatetarget", this.gameObject,
                            "onupdate", "AnimStep6To7",
                            "ignoretimescale", true));
        }
        else
        {
            //----------如果没有获得到卡牌----------
            FinishAnim();
        }
    }

    void AnimStep6To7()
    {
        // The card turns opaque once its x scale drops below 160 during the shrink.
        if (rewardCardControl.Card.transform.localScale.x < 160)
        {
            rewardCardControl.Card.alpha = 1f;
        }
    }

    void FinishAnim()
    {
        if (null != OnAnimEnd)
            OnAnimEnd();
    }
}
