using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hermite spline through timed nodes, with Catmull-Rom tangents (each node's tangent is half the
/// step from its previous to its next node). GetHermiteAtTime samples the path at any time;
/// StartInterpolation runs the path's own clock in Update and calls the end callback when a ONCE
/// path reaches its last node. Only positions are interpolated: a rotation path is a second
/// interpolator whose positions carry the angles.
/// </summary>
public class SplineInterpolator : MonoBehaviour
{
    private List<Vector3> mPositions = new List<Vector3>();
    private List<float> mTimes = new List<float>();
    private List<Vector2> mEaseInOut = new List<Vector2>();
    private bool mAutoClose = false;

    private bool mRunning = false;
    private float mCurrentTime = 0f;
    private eWrapMode mWrapMode = eWrapMode.ONCE;
    private Action mEndCallback = null;

    public void Reset()
    {
        mPositions.Clear();
        mTimes.Clear();
        mEaseInOut.Clear();
        mAutoClose = false;
        mRunning = false;
        mCurrentTime = 0f;
        mEndCallback = null;
    }

    /// <summary>
    /// Nodes must be added in rising time. easeInOut (x = ease-in end, y = ease-out start, both
    /// 0..1 of the segment) slows the start and end of the segment that leaves this node; (0, 1)
    /// keeps it even.
    /// </summary>
    public void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
    {
        mPositions.Add(pos);
        mTimes.Add(timeInSeconds);
        mEaseInOut.Add(easeInOut);
    }

    /// <summary>
    /// Closes the path: the first node is repeated at joiningPointTime, and the tangents wrap
    /// around the ends.
    /// </summary>
    public void SetAutoCloseMode(float joiningPointTime)
    {
        if (mPositions.Count == 0)
        {
            return;
        }

        mAutoClose = true;
        mPositions.Add(mPositions[0]);
        mTimes.Add(joiningPointTime);
        mEaseInOut.Add(mEaseInOut[0]);
    }

    public void StartInterpolation(Action endCallback, bool bRotations, eWrapMode mode)
    {
        if (mPositions.Count < 2)
        {
            Debug.LogError("SplineInterpolator needs at least two nodes");
            return;
        }

        mEndCallback = endCallback;
        mWrapMode = mode;
        mCurrentTime = mTimes[0];
        mRunning = true;
    }

    void Update()
    {
        if (!mRunning)
        {
            return;
        }

        mCurrentTime += Time.deltaTime;
        if (mWrapMode == eWrapMode.ONCE && mCurrentTime >= mTimes[mTimes.Count - 1])
        {
            mRunning = false;
            if (mEndCallback != null)
            {
                mEndCallback();
            }
        }
    }

    /// <summary>
    /// Times before the first node or after the last give the end nodes; no nodes give zero.
    /// </summary>
    public Vector3 GetHermiteAtTime(float timeParam)
    {
        int count = mPositions.Count;
        if (count == 0)
        {
            return Vector3.zero;
        }
        if (count == 1 || timeParam <= mTimes[0])
        {
            return mPositions[0];
        }
        if (timeParam >= mTimes[count - 1])
        {
            return mPositions[count - 1];
        }

        int i = 0;
        while (i < count - 2 && timeParam >= mTimes[i + 1])
        {
            ++i;
        }

        float span = mTimes[i + 1] - mTimes[i];
        float t = span > 0f ? (timeParam - mTimes[i]) / span : 1f;
        t = Ease(t, mEaseInOut[i].x, mEaseInOut[i].y);

        Vector3 p0 = mPositions[i];
        Vector3 p1 = mPositions[i + 1];
        Vector3 m0 = GetTangent(i);
        Vector3 m1 = GetTangent(i + 1);

        float t2 = t * t;
        float t3 = t2 * t;
        return (2f * t3 - 3f * t2 + 1f) * p0
            + (t3 - 2f * t2 + t) * m0
            + (-2f * t3 + 3f * t2) * p1
            + (t3 - t2) * m1;
    }

    private Vector3 GetTangent(int index)
    {
        int last = mPositions.Count - 1;
        Vector3 prev;
        Vector3 next;
        if (index == 0)
        {
            // A closed path's first node is also its last, so it looks back past the join.
            prev = mAutoClose ? mPositions[last - 1] : mPositions[0];
        }
        else
        {
            prev = mPositions[index - 1];
        }

        if (index == last)
        {
            next = mAutoClose ? mPositions[1] : mPositions[last];
        }
        else
        {
            next = mPositions[index + 1];
        }

        return (next - prev) * 0.5f;
    }

    /// <summary>
    /// Sine ease-in up to k1, even speed up to k2, sine ease-out after; the result still runs 0..1.
    /// </summary>
    private static float Ease(float t, float k1, float k2)
    {
        if (k1 <= 0f && k2 >= 1f)
        {
            return t;
        }

        float halfPI = Mathf.PI * 0.5f;
        float f = k1 / halfPI + k2 - k1 + (1f - k2) / halfPI;
        float s;
        if (t < k1)
        {
            s = k1 / halfPI * (Mathf.Sin(t / k1 * halfPI - halfPI) + 1f);
        }
        else if (t < k2 || k2 >= 1f)
        {
            s = k1 / halfPI + t - k1;
        }
        else
        {
            s = k1 / halfPI + k2 - k1 + (1f - k2) / halfPI * Mathf.Sin((t - k2) / (1f - k2) * halfPI);
        }
        return s / f;
    }
}
