/*
 * Animates one digit reel from the digit it shows to a target digit in three chained iTween
 * phases. First comes a one-second accelerating spin of 20 digits, then a linear spin whose length
 * grows with rollDelay, then a four-second slowing spin that lands on the target. Each phase
 * shifts goNums by a fraction of numSpaceY and rewrites the three labels, so the strip never moves
 * more than one digit spacing; the labels carry the changing values. StartRoll begins a roll, a
 * call made during a roll is ignored, and OnRollEnd snaps to the target and raises OnRollingEnd.
 */
using UnityEngine;
using System.Collections;

public class NumSlot : MonoBehaviour
{
  
    public GameObject goNums;
    public float numSpaceY = 80f;
    public UILabel lblUpNum;
    public UILabel lblMiddleNum;
    public UILabel lblDownNum;
    public bool isMoveUp;
    public int baseRollNumCount = 50;
    public int Step1RollNumCount = 20;
    public int Step2RollNumCount = 200;
    public float startDelay;
    public float rollDelay;
    public UnityEngine.Animation animFlash;
    public string flashAnimName = "huodong_01";

    public delegate void VoidDelegate();
    public VoidDelegate OnRollingStart;
    public VoidDelegate OnRollingEnd;
    public bool isMute = true; //声音播放开关，如果为false则滚动时会产生滚动的数字音效


    /// <summary>
    /// The digit currently shown; SetCurrentNum keeps it within 0 to 9.
    /// </summary>
    private int currentNum;
    private int fromNum;
    private int targetNum;
    private bool isRolling;
    private float simulateMovement;
    private float targetMovement;

    

    /// <summary>
    /// The last phase passes 50 digits plus the wrapped distance. Moving down from 3 to 7 gives
    /// delta 4, so 54 digits, which is 4320 units at numSpaceY 80; it ends on 3 + 54 = 57, shown as
    /// 7. Moving up, delta -4 wraps to 6, and 3 - 56 also wraps to 7.
    /// </summary>
    public void StartRoll(int num)
    {
        if (!isRolling)
        {
            isRolling = true;
            if (OnRollingStart != null)
            {
                OnRollingStart();
            }
        }
        else
        {
            Debug.Log("num is rolling!!!");
            return;
        }


        targetNum = num;
        fromNum = currentNum;
        int delta = isMoveUp ? (fromNum - targetNum) : (targetNum - fromNum);

        targetMovement = numSpaceY * (baseRollNumCount
                                    + ProcessOverBound(delta, 0, 10)
                                    );
        simulateMovement = 0;

        // The phase callbacks are looked up by their string names, so renaming RollingStep1 or
        // RollingStep1End breaks the chain of phases.
        iTween.ValueTo(gameObject, iTween.Hash("delay", startDelay,
                                               "time", 1.0f,
                                               "from", 0.0f,
                                               "to", 1.0f,
                                               "easetype", iTween.EaseType.easeInCirc,
                                               "onupdatetarget", gameObject,
                                               "onupdate", "RollingStep1",
                                               "oncompletetarget", gameObject,
                                               "oncomplete", "RollingStep1End"
                                               ));


    }

    void RollingStep1(float value)
    {
        // Each phase counts from fromNum again rather than from where the previous phase stopped.
        // Because 20 digits wraps back to fromNum, the shown digit does not jump when phase 2
        // starts.
        simulateMovement = value * Step1RollNumCount * numSpaceY;
        float extraMoveY = simulateMovement % numSpaceY;
        int changeNum = (int)(simulateMovement / numSpaceY);

        var localPos = goNums.transform.localPosition;
        // The remainder within one spacing becomes the strip offset, upward or downward depending
        // on the roll direction.
        localPos.y = extraMoveY * (isMoveUp ? 1 : -1);
        goNums.transform.localPosition = localPos;
        SetCurrentNum(fromNum + changeNum * (isMoveUp ? -1 : 1));
    }

    void RollingStep1End()
    {
        iTween.ValueTo(gameObject, iTween.Hash("delay", 0,
                                               "time", 2.0f + rollDelay,
                                               "from", 0.0f,
                                               "to", 1.0f,
                                               "easetype", iTween.EaseType.linear,
                                               "onupdatetarget", gameObject,
                                               "onupdate", "RollingStep2",
                                               "oncompletetarget", gameObject,
                                               "oncomplete", "RollingStep2End"
                                               ));
    }

    void RollingStep2(float value)
    {
        // The extra digits grow with rollDelay and are rounded down to a multiple of 10, e.g.
        // rollDelay 0.33 gives 33, then 30, so this phase also ends on fromNum.
        int extraStep = (int)((rollDelay / 2.0f) * Step2RollNumCount);
        extraStep = extraStep / 10 * 10;

        simulateMovement = value * (Step2RollNumCount + extraStep ) * numSpaceY;
        float extraMoveY = simulateMovement % numSpaceY;
        int changeNum = (int)(simulateMovement / numSpaceY);

        var localPos = goNums.transform.localPosition;
        localPos.y = extraMoveY * (isMoveUp ? 1 : -1);
        goNums.transform.localPosition = localPos;
        SetCurrentNum(fromNum + changeNum * (isMoveUp ? -1 : 1));
    }
    void RollingStep2End()
    {
        iTween.ValueTo(gameObject, iTween.Hash("delay", 0,
                                               "time", 4.0f,
                                               "from", 0.0f,
                                               "to", 1.0f,
                                               "easetype", iTween.EaseType.easeOutCirc,
                                               "onupdatetarget", gameObject,
                                               "onupdate", "RollingStep3",
                                               "oncompletetarget", gameObject,
                                               "oncomplete", "OnRollEnd"
                                               ));
    }


    void RollingStep3(float value)
    {
        simulateMovement = value * targetMovement;
        float extraMoveY = simulateMovement % numSpaceY;
        int changeNum = (int)(simulateMovement / numSpaceY);

        var localPos = goNums.transform.localPosition;
        localPos.y = extraMoveY * (isMoveUp ? 1 : -1);
        goNums.transform.localPosition = localPos;
        SetCurrentNum(fromNum + changeNum * (isMoveUp ? -1 : 1));
    }

    /// <summary>
    /// Uses the same mapping as RollingStep3, spanning the full targetMovement.
    /// </summary>
    void OnRolling(float value)
    {
        simulateMovement = value * targetMovement;
        float extraMoveY = simulateMovement % numSpaceY;
        int changeNum = (int)(simulateMovement / numSpaceY);

        var localPos = goNums.transform.localPosition;
        localPos.y = extraMoveY * (isMoveUp ? 1 : -1);
        goNums.transform.localPosition = localPos;
        SetCurrentNum(fromNum + changeNum * (isMoveUp ? -1 : 1));
    }

    /// <summary>
    /// Snapping sets the exact target digit and a zero offset, whatever position the last tween
    /// frame left.
    /// </summary>
    void OnRollEnd()
    {
        SetCurrentNum(targetNum);
        goNums.transform.localPosition = Vector3.zero;

        isRolling = false;

        PlayFlashAnimOnce();

        if(OnRollingEnd != null)
        {
            OnRollingEnd();
        }
    }

    /// <summary>
    /// Wraps any input into 0 to 9 and shows its neighbours, e.g. 0 shows 9 below and 1 above. The
    /// click sound plays only when isMute is false and the digit actually changes.
    /// </summary>
    public void SetCurrentNum(int num)
    {

        int tempNum = ProcessOverBound(num, 0, 10);

//音效播放
        if (!isMute)
        {
            if (tempNum != currentNum)
            {
                GameApp.GetAudioManager().PlayUIAudio("10", 0f);
            }
        }
        currentNum = tempNum;
        lblDownNum.text = ProcessOverBound(currentNum - 1, 0, 10).ToString();
        lblMiddleNum.text = currentNum.ToString();
        lblUpNum.text = ProcessOverBound(currentNum + 1, 0, 10).ToString();
    }

    public void PlayFlashAnimOnce()
    {
        animFlash[flashAnimName].speed = 1.2f;
        animFlash[flashAnimName].wrapMode = WrapMode.Once;
        animFlash[flashAnimName].normalizedTime = 0f;
        animFlash.Play(flashAnimName);
    }

    public void PlayFlashAnimLoop()
    {
        animFlash[flashAnimName].speed = 1f;
        animFlash[flashAnimName].wrapMode = WrapMode.Loop;
        animFlash[flashAnimName].normalizedTime = 0f;
        animFlash.Play(flashAnimName);
    }

    /// <summary>
    /// Switching to a non-looping mode and jumping to the clip's end lets the flash stop there.
    /// </summary>
    public void StopFlashAnim()
    {
        animFlash[flashAnimName].wrapMode = WrapMode.Once;
        animFlash[flashAnimName].normalizedTime = 1f;
    }

    /// <summary>
    /// Loops the flash for three seconds, then stops it; it has this effect only when started as a
    /// coroutine.
    /// </summary>
    IEnumerator FlashAnimLoop()
    {
        animFlash[flashAnimName].speed = 1f;
        animFlash[flashAnimName].wrapMode = WrapMode.Loop;
        animFlash.Play(flashAnimName);
        yield return new WaitForSeconds(3f);
        StopFlashAnim();
    }
    /// <summary>
    /// Wraps value into [min, max) and requires max to be greater than min; e.g. -13 with bounds 0
    /// and 10 becomes -3 after one loop pass, then 7.
    /// </summary>
    int ProcessOverBound(int value, int min, int max)
    {
        value -= min;
        int maxMinusMin = max - min;

        while (value < 0)
        {
            value += maxMinusMin;
        }

        value %= maxMinusMin;

        return value + min;
    }
}
