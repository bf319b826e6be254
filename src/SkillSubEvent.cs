/*
 * Starts one event of the owning skill a set number of times, driven by Update each frame until
 * the count runs out or Break is called. The first firing comes after a delay counted from
 * construction, and later firings come no more often than every IntervalSeconds.
 */
using UnityEngine;

public class SkillSubEvent
{
    SkillSubEventData Data = null;
    SkillEvent EventOwner = null;
    float DelayTime = 0.0f;
    float BeginEventTime = 0.0f;
    public bool IsEnd = false;
    int Num = 1;

	public SkillSubEvent(SkillSubEventData data , SkillEvent skillEvent)
    {
        Data = data;
        EventOwner = skillEvent;
        DelayTime = Time.time + Data.Seconds;
        // Starting at −IntervalSeconds makes the interval test pass as soon as the delay is over.
        BeginEventTime = -Data.IntervalSeconds;
        Num = Data.Num;
    }

    public void Init()
    {

    }

    public void Update()
    {
        if (IsEnd)
            return;
        // Example: with Seconds 1, IntervalSeconds 0.5 and Num 3, built at time 10, the event
        // fires on the first frame after 11. It then fires after each 0.5 s gap and ends when the
        // counter reaches zero on the third firing.
        if (Time.time > DelayTime && Time.time > BeginEventTime + Data.IntervalSeconds)
        {
            BeginEventTime = Time.time;
            EventOwner.SkillOwner.BeginEvent(EventOwner, Data.ID);
            Num -= 1;
            if (Num == 0)
                IsEnd = true;
        }
    }

    public void Break()
    {
        IsEnd = true;
    }
}
