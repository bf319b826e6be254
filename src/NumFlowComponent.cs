/*
 * Rolls a label's digits like an odometer from an old number to a new one, one step at a time
 * about every 15 milliseconds, with a tick sound on each step. SetNum computes a step count for
 * each digit and enables the component. Update advances the digits, and once no digit moves it
 * disables itself and invokes Callback.
 */
using UnityEngine;
using System;
/// <summary>
/// 数字变动控件
/// </summary>
public class NumFlowComponent : MonoBehaviour
{
    
    float _deltTime = 0.0f;
    /// <summary>
    /// 原始的字符串
    /// </summary>
    char[] oldCharArr;
    /// <summary>
    /// 原始的字符串比较字符数组
    /// </summary>
    char[] newCharArr;
    /// <summary>
    /// 标志 flow  圈数
    /// </summary>
    int[] flowCount;

    char[] currCharArr;
    int _count = 0;

    public delegate void NumFlowComplateCallback();

    public NumFlowComplateCallback Callback;

    // Use this for initialization
    void Start()
    {
        // If SetNum has not been called, there is nothing to roll, so Update stays off.
        if (flowCount == null)
        {
            this.enabled = false;
        }
    }

    public void SetNum(int oldValue, int newValue)
    {
        string oldStr = oldValue.ToString();
        string newStr = newValue.ToString();

        if (oldStr.Length > newStr.Length)
        {
            // The shorter number is zero-padded to the longer one's length, so old 9 and new 12
            // become 09 and 12.
            newStr = newValue.ToString("D" + oldStr.Length);
        }
        else if (oldStr.Length < newStr.Length)
        {
            oldStr = oldValue.ToString("D" + newStr.Length);
        }

        oldCharArr = oldStr.ToCharArray();
        newCharArr = newStr.ToCharArray();

        if (oldCharArr.Length != newCharArr.Length)
        {
            return;
        }

        flowCount = new int[oldCharArr.Length];
        for (int i = 0; i < oldCharArr.Length; i++)
        {
            int oldC = System.Convert.ToInt32(oldCharArr[i].ToString());
            int newC = System.Convert.ToInt32(newCharArr[i].ToString());

            if (oldC <= newC)
            {
                // Each digit makes a full lap plus the distance forward, so 3 to 7 takes 14 steps.
                // A digit that must wrap takes 20 - old + new steps, so 8 to 2 takes 14. After n
                // steps a digit reads (old + n) % 10, which equals the new digit.
                flowCount[i] = (10 - oldC) + newC;
            }
            else
            {
                flowCount[i] = (20 - oldC) + newC;
            }
        }

        _count = 0;
        _deltTime = 0.0f;

        // currCharArr and oldCharArr are the same array, so changes made in Update also appear in
        // oldCharArr.
        currCharArr = oldCharArr;
        this.enabled = true;
    }

    void Update()
    {
        _deltTime += Time.deltaTime;
        // At most one step runs per frame, and leftover time carries over. At low frame rates the
        // roll slows down instead of skipping steps.
        if (_deltTime < 0.015f)
        {
            return;
        }

        _deltTime -= 0.015f;

        string addStr = string.Empty;
        bool end = false;
        for (int i = 0; i < flowCount.Length; i++)
        {
            // A digit moves while its target count is above the current step. end is true if any
            // digit moved on this step.
            if (flowCount[i] > _count)
            {
                end = true;
                int cValue = (System.Convert.ToInt32(currCharArr[i].ToString()) + 1) % 10;
                currCharArr[i] = cValue.ToString().ToCharArray()[0];
            }

            addStr += currCharArr[i];
        }

        if (!end)
        {
            this.enabled = false;
        }

        this.GetComponent<UILabel>().text = addStr;
        _count += 1;
        GameApp.GetAudioManager().PlayUIAudio("10", 0f);

        // On the final step the digits are written unchanged and the tick plays once more before
        // Callback fires.
        if (!end && Callback != null)
        {
            Callback();
        }
    }

}
