/*
 * Abstract base for objects shown during exploration: it keeps the spawn transform and an optional
 * Animation, while subclasses supply the instance, release it, and override the empty
 * transparency, rotation and scale hooks.
 */
using UnityEngine;

public abstract class BaseExploreObject
{
    protected Transform         mSpawnPoint;
    protected Animation         mAnimation;

    public BaseExploreObject(Transform spawnPoint)
    {
        mSpawnPoint = spawnPoint;
    }

    public virtual GameObject GetInstance()
    {
        return null;
    }

    public abstract void Release();
    
    public virtual void SetTransparent(float transparent, bool autoDestroy = false) {}

    public virtual void RotateAround(Vector3 point, Vector3 axis, float angle) {}
    public virtual void SetScale(float scale, float duration) {}

    public void PlayDefaultAnim()
    {
		// Does nothing when a subclass found no Animation.
		if( null != mAnimation )
		{
			mAnimation.Play();
		}
    }

    public Animation GetAnimation()
    {
        return mAnimation;
    }
}
