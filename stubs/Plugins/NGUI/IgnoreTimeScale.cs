// Small replacement of NGUI 2.x's IgnoreTimeScale, written from the game's calls; not NGUI's code. It
// measures time in real (unscaled) seconds, for tweens and panels that must move while the game is paused.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
    float mRealTime = 0f;
    float mRealDelta = 0f;
    bool mTimeStarted = false;

    /// <summary>Real seconds between the last two UpdateRealTimeDelta calls.</summary>
    public float realTimeDelta { get { return mRealDelta; } }

    protected virtual void OnEnable()
    {
        mTimeStarted = true;
        mRealDelta = 0f;
        mRealTime = Time.realtimeSinceStartup;
    }

    protected float UpdateRealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;
        mRealDelta = mTimeStarted ? Mathf.Max(0f, now - mRealTime) : 0f;
        mTimeStarted = true;
        mRealTime = now;
        return mRealDelta;
    }
}
