/*
 * Keeps a group of explore objects orbiting the origin about the X axis and fades them as one.
 * mAngle holds the total rotation applied so far, so objects added later are turned by the same
 * amount and stay in step. UpdateAdvance moves the group each frame only while movement is
 * enabled. Update runs the fade: FadeIn or FadeOut stores a mode, a duration and a callback, and
 * UpdateFade then ramps transparency until the timer runs out. At that point the callback fires
 * once, and for an auto-destroy fade-out the objects are released. The class also resolves three
 * spawn-point transforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseExploreObjMgr
{
    // The explore object height dif with ground.
    public static float mObjectHeightOffest = 1.2f;

    public delegate void FadeOffCallback();

    protected ExploreSceneMgr mExploreSceneMgr;
    /// <summary>
    /// Three slots, filled from the first three children of the spawn parent and indexed by
    /// ExploreSpawnType cast to int.
    /// </summary>
    protected Transform[] mSpawnPoints = new Transform[3];
    protected List<BaseExploreObject> mExploreObjects = new List<BaseExploreObject>();

    protected float mSpeed = 2;
    /// <summary>
    /// A multiplier on mSpeed in UpdateRotate. SetSpeed sets it together with the speed.
    /// </summary>
    protected float mTimeEpsilon = 1;
    /// <summary>
    /// The total rotation applied to the group. AddExploreObj turns each new object by this amount
    /// so it lines up with objects that have already moved.
    /// </summary>
    protected float mAngle;

    protected bool mbIsFading;
    protected FadeMode mFadeMode;
    protected float mFadeTimer;
    protected float mFadeDuration = 1f;
    protected bool mbFadeAutoDestroy;
    private FadeOffCallback mFadeOutCallback;
    private FadeOffCallback mFadeInCallback;

    protected bool mbMoveEnabled = true;
    /// <summary>
    /// When FadeOut sets this, every fade frame uses transparency 1.
    /// </summary>
    protected bool mbForceOpaque;

    protected enum FadeMode
    {
        eFadeIn,
        eFadeOut,
    }

    public BaseExploreObjMgr(ExploreSceneMgr exploreSceneMgr, GameObject spawnPoints, float speed = 1f)
    {
        mExploreSceneMgr = exploreSceneMgr;
        mSpeed = speed;

        if (spawnPoints != null)
        {
            // The spawn parent is expected to have at least three children. GetChild is called for
            // indices 0, 1 and 2.
            for (int i = 0; i < mSpawnPoints.Length; i++)
            {
                mSpawnPoints[i] = spawnPoints.transform.GetChild(i);
            }
        }
    }

    public void SetFadeOutFunc(FadeOffCallback fadeOutCallback)
    {
        mFadeOutCallback = fadeOutCallback;
    }

    public void SetFadeInFunc(FadeOffCallback fadeInCallback)
    {
        mFadeInCallback = fadeInCallback;
    }

    public Transform GetSpawnPoint(ExploreSpawnType spawnType)
    {
        int typeIndex = (int)spawnType;

        // A type value outside the three slots gives null instead of throwing.
        if (typeIndex >= 0 && typeIndex < mSpawnPoints.Length)
        {
            return mSpawnPoints[typeIndex];
        }
        else
        {
            return null;
        }
    }

    public Transform GetSpawnPoint(int index)
    {
        if (index >= 0 && index < mSpawnPoints.Length)
        {
            return mSpawnPoints[index];
        }
        else
        {
            return null;
        }
    }

    public Transform GetMainObjTrans()
    {
        // Entries that have no instance are skipped. The result is null if the list is empty or no
        // entry has an instance.
        for (int i = 0; i < mExploreObjects.Count; i++)
        {
            if (mExploreObjects[i].GetInstance() != null)
            {
                return mExploreObjects[i].GetInstance().transform;
            }
        }
        return null;
    }

    public Transform GetMainObjTopTrans()
    {
        // Gives the same transform as GetMainObjTrans.
        return GetMainObjTrans();
    }

    public void RemoveAll()
    {
        for (int i = 0; i < mExploreObjects.Count; i++)
        {
            if (mExploreObjects[i] != null)
            {
                mExploreObjects[i].Release();
            }
        }

        // The list is cleared after releasing, so GetObjectNums returns 0 afterwards.
        mExploreObjects.Clear();
    }

    public void AddExploreObj(BaseExploreObject explorObj)
    {
        mExploreObjects.Add(explorObj);
        // The new object is turned by the whole current angle. For example, with mAngle at 35 it
        // is rotated by 35 and matches the others.
        explorObj.RotateAround(Vector3.zero, new Vector3(1f, 0f, 0f), mAngle);
    }

    private void RotateStep(float stepAngle)
    {
        // mAngle and every object's rotation change by the same step, which keeps mAngle equal to
        // the rotation the objects actually have.
        mAngle += stepAngle;

        for (int i = 0; i < mExploreObjects.Count; i++)
        {
            mExploreObjects[i].RotateAround(Vector3.zero, new Vector3(1f, 0f, 0f), stepAngle);
        }
    }

    private void UpdateRotate()
    {
        // The step is negative, so the group turns the opposite way to a positive angle. For
        // example, deltaTime 0.02, speed 2 and epsilon 1.75 give a step of -0.07.
        RotateStep(-Time.deltaTime * mSpeed * mTimeEpsilon);
    }

    public int GetObjectNums()
    {
        return mExploreObjects.Count;
    }

    public float GetAngle()
    {
        return mAngle;
    }

    public void PlayDefaultAnim()
    {
        for (int i = 0; i < mExploreObjects.Count; i++)
        {
            if (mExploreObjects[i] != null)
            {
                mExploreObjects[i].PlayDefaultAnim();
            }
        }
    }

    public List<BaseExploreObject> GetObjects()
    {
        return mExploreObjects;
    }

    public void ResetPosition(float angle = 35f, bool moveEnabled = true)
    {
        // The list is cleared without Release, so SetAngle has no objects to turn and only sets
        // mAngle. Objects added later are then rotated to the new angle.
        mExploreObjects.Clear();
        SetAngle(angle);
        mbMoveEnabled = moveEnabled;
    }

    public void SetAngle(float angle)
    {
        for (int i = 0; i < mExploreObjects.Count; i++)
        {
            // Each object is turned by the difference so that its absolute angle becomes the
            // target. For example, mAngle 10 and angle 35 turn each object by 25.
            mExploreObjects[i].RotateAround(Vector3.zero, new Vector3(1f, 0f, 0f), angle - mAngle);
        }

        mAngle = angle;
    }

    public void SetTransparent(float transparent, bool autoDestroy)
    {
        for (int i = 0; i < mExploreObjects.Count; i++)
        {
            mExploreObjects[i].SetTransparent(transparent, false);
        }
    }

    public virtual void UpdateAdvance()
    {
        if (mbMoveEnabled == true)
        {
            UpdateRotate();
        }
    }

    public void SetSpeed(float speed, float timeEpsilon)
    {
        mTimeEpsilon = timeEpsilon;
        mSpeed = speed;
    }

    /// <summary>
    /// This replaces the stored callback, even with null, and resets the timer, so calling it
    /// during a fade restarts that fade.
    /// </summary>
    public void FadeIn(float duration = 1f, FadeOffCallback fadeInCallback = null)
    {
        mbForceOpaque = false;
        mFadeMode = FadeMode.eFadeIn;
        mbIsFading = true;
        mFadeDuration = duration;
        mFadeTimer = 0f;
        mbFadeAutoDestroy = false;
        mFadeInCallback = fadeInCallback;
    }

    public void FadeOut(float duration = 1f, bool autoDestroy = true, FadeOffCallback fadeOutCallback = null, bool forceOpaque = false)
    {
        mbForceOpaque = forceOpaque;
        mFadeMode = FadeMode.eFadeOut;
        mbIsFading = true;
        mFadeDuration = duration;
        mFadeTimer = 0f;
        mbFadeAutoDestroy = autoDestroy;
        mFadeOutCallback = fadeOutCallback;
    }

    private void UpdateFade()
    {
        if (mbIsFading == true)
        {
            // The timer is advanced after the value is applied. The last value set is therefore
            // timer/duration taken just below the duration, so a fade never reaches exactly 1 or
            // 0.
            if (mFadeTimer < mFadeDuration)
            {
                // For example, with duration 1 and timer 0.25, fade-in gives 0.25 and fade-out
                // gives 0.75.
                float transparent = mFadeTimer / mFadeDuration;
                if (mFadeMode == FadeMode.eFadeOut)
                {
                    transparent = 1f - mFadeTimer / mFadeDuration;
                }
                if (mbForceOpaque == true)
                {
                    transparent = 1f;
                }
                
                SetTransparent(transparent, mbFadeAutoDestroy);
                mFadeTimer += Time.deltaTime;
            }
            else
            {
                // The flag is cleared first, so the completion branch runs only once per fade.
                mbIsFading = false;

                switch (mFadeMode)
                {
                    case FadeMode.eFadeIn:
                        if (mFadeInCallback != null)
                        {
                            mFadeInCallback();
                        }
                        break;

                    case FadeMode.eFadeOut:
                        if (mbFadeAutoDestroy == true)
                        {
                            for (int i = 0; i < mExploreObjects.Count; i++)
                            {
                                mExploreObjects[i].Release();
                            }
                        }

                        if (mFadeOutCallback != null)
                        {
                            mFadeOutCallback();
                        }
                        break;

                    default:
                        break;
                }

                // Both callbacks are cleared, so each one fires at most once per fade.
                mFadeInCallback = null;
                mFadeOutCallback = null;
            }
        }
    }

    /// <summary>
    /// Only the fade runs here. Rotation is driven separately through UpdateAdvance.
    /// </summary>
    public virtual void Update()
    {
        UpdateFade();
    }

    public virtual void BeginExplore()
    {

    }

    public virtual void EndExplore()
    {

    }
}
