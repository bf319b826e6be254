/*
 * Gives replay events their timing. Init stores the data, and Begin either starts the event at
 * once or schedules it after delaySeconds. Update then runs OnBegin when the delay passes, and
 * sets IsEnd and calls End once EndInterval more has elapsed. EndInterval is read inside OnBegin,
 * so a subclass must set it before OnBegin runs.
 */
using UnityEngine;

/// <summary>
/// 播报事件调度实例
/// </summary>
public class ReplayEventInsBase
{
    public BaseReplayEvent Data;                   //对应的数据
    public bool IsEnd;                              //事件是否播放完成

    public float EndInterval;                       //事件结束的间隔时间
    public float EndTime;                           //事件结束的时间
    public float DelayTime;

    public bool bBegin;                             //事件是否开始播放

    public ReplayEventInsBase()
    {
    }

    public virtual void Init(BaseReplayEvent data)
    {
        Data = data;
    }

    public virtual void Begin()
    {
        IsEnd = false;
        bBegin = false;
        if (Data.delaySeconds == 0.0f)
        {
            OnBegin();
        }
        else
        {
            DelayTime = Time.time + Data.delaySeconds;
        }
    }

    public virtual void OnBegin() 
    {
        bBegin = true;
        EndTime = Time.time + EndInterval;
    }

    public virtual void Update()
    {
        //延时播放
        if (!bBegin)
        {
            // Example: delaySeconds 0.5 begun at t=3 starts after t=3.5, and with EndInterval 0.2
            // it ends on the first Update after about t=3.7. The frame that runs OnBegin returns
            // here, so the end check begins on the next frame.
            if (Time.time > DelayTime)
            {
                OnBegin();
            }

            return;
        }

        if (Time.time > EndTime)
        {
            IsEnd = true;
            End();
        }
    }

    public virtual void End(bool force = false)
    {
    }
}
