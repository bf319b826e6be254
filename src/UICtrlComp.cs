/*
 * Slides a button by a fixed offset at constant speed over a given time, disabling it during the
 * move and re-enabling it when the time is up. A new move is ignored while one is running.
 */
using UnityEngine;

public class UICtrlComp : MonoBehaviour
{
    Vector3 mPosition = Vector3.zero;
    /// <summary>
    /// Upward shift of 10 units in y; MoveIn applies it as given and MoveOut applies its negative.
    /// </summary>
    Vector3 mOffset = new Vector3(0,10,0);

    GroupBtnItem mBtnItem;
    GameObject mTargetObject;

    UICtrlMode mCtrlMode;
    float mDuration;
    float mTimer;    
    Vector3 mSpeed = Vector3.zero;
    /// <summary>
    /// True after MoveIn and false after MoveOut.
    /// </summary>
    bool mbDstIn = true;
   
    /// <summary>
    /// Captures the button's object and its world position at construction.
    /// </summary>
    public UICtrlComp(GroupBtnItem targetBtn)
    {
        mBtnItem = targetBtn;
        mTargetObject = targetBtn.GetObject();
        mPosition = mTargetObject.transform.position;
    }

    void Update()
    {
        if (mCtrlMode == UICtrlMode.eMoving)
        {
            UpdateMove();
        }
    }

    void UpdateMove()
    {
        if (mTimer < mDuration)
        {
            mBtnItem.Enabled(false);

            // The speed is the offset divided by the duration. Example: a duration of 0.5 gives a
            // speed of (0, 20, 0) per second.
            mTargetObject.transform.position += mSpeed * Time.deltaTime;
            mTimer += Time.deltaTime;
        }
        else
        {
            mCtrlMode = UICtrlMode.eNull;

            mBtnItem.Enabled(true);
        }
    }

    void MoveIn(float duration)
    {
        // A non-positive duration would divide by zero or reverse the motion, and starting during
        // a move would discard the running timer, so both cases return early.
        if (duration <= 0 ||
            mCtrlMode == UICtrlMode.eMoving)
            return;

        mTimer = 0.0f;
        mDuration = duration;
        mCtrlMode = UICtrlMode.eMoving;
        mSpeed = mOffset / mDuration;
        mbDstIn = true;
    }

    void MoveOut(float duration)
    {
        if (duration <= 0 ||
            mCtrlMode == UICtrlMode.eMoving)
            return;

        mTimer = 0.0f;
        mDuration = duration;
        mCtrlMode = UICtrlMode.eMoving;
        mSpeed = -mOffset / mDuration;
        mbDstIn = false;
    }
}
