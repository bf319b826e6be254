/*
 * Adapts a Pet to the explore-object interface. The constructor creates the pet model, removes its
 * blood popup, resets its scale, attaches a shadow, parks the decal, and moves the model onto the
 * spawn point. Later calls rotate, fade, scale and animate that model. Release hands the model
 * back to the pet and destroys the shadow.
 */
using UnityEngine;

internal class ExplorePet : BaseExploreObject
{
    private Pet mPet = null;
    private GameObject mShadow = null;
    /// <summary>
    /// PlayAnim indexes this array by the integer value of ExplorePetAnim, so the entries must stay
    /// in the enum's order; the third entry is empty.
    /// </summary>
    private string[] mStrAnims = new string[3]{"Run", "Idle", string.Empty};
    private string mStrAnim_Advance = "Run";
    private string mStrAnim_Idle = "Idle";

    public ExplorePet(Pet pet, Transform sapwnPoint) : base(sapwnPoint)
    {
        mPet = pet;
        if (null != mPet)
        {
            mPet.Create();
            if (null != mPet.PopBloodComp)
            {
                GameObject.Destroy(mPet.PopBloodComp);
            }
            if (null != mPet.ScaleComp)
            {
                // A duration of 0 applies scale 1 at once.
                mPet.ScaleComp.SetScale(1f, 0);
            }
			
			if (null != mPet && null != mPet.m_ObjInstance)
			{
				// Unlike ExploreObj, only the model root is checked for an Animation.
				mAnimation = mPet.m_ObjInstance.GetComponent<Animation>();
				///load shadow
				Object shadowPrefab = GameApp.GetResourceManager().Load("LogicPrefab/Other/Shadow");
				mShadow = Object.Instantiate(shadowPrefab) as GameObject;
				mShadow.transform.parent = mPet.m_ObjInstance.transform;
				mShadow.transform.localPosition = new Vector3(0f, 0.05f, 0.1f);
				mShadow.transform.localScale = new Vector3(0.025f, 0.025f, 0.025f);
                //贴图
                mPet.DecalComp.GetGameObject().transform.parent = mPet.m_ObjInstance.transform; 
                mPet.DecalComp.GetGameObject().transform.localPosition = new Vector3(0f, 0.05f, 0.1f);
                // Zero scale keeps the decal attached at the shadow's offset but makes it
                // invisible.
                mPet.DecalComp.GetGameObject().transform.localScale = new Vector3(0f, 0f, 0f);
				
				mPet.m_ObjInstance.transform.parent = sapwnPoint;
				mPet.m_ObjInstance.transform.position = sapwnPoint.position;
				mPet.m_ObjInstance.transform.localRotation = Quaternion.identity;
			}
        }
    }

    public override void SetScale(float scale, float duration)
    {
        mPet.ScaleComp.SetScale(scale, duration);
    }

    public override void Release()
    {
		// Clearing mPet turns RotateAround, SetTransparent, TurnAround and FaceOpposite into
		// no-ops afterwards, and makes GetInstance return null.
		if (null != mPet && null != mPet.m_ObjInstance)
		{
            mPet.Release();
            mPet = null;
			
			GameObject.Destroy(mShadow);
		}
    }

    public override void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        if (null != mPet && null != mPet.m_ObjInstance)
        {
			mPet.m_ObjInstance.transform.RotateAround(point, axis, angle);
        }
    }

    public override void SetTransparent(float transparent, bool autoDestroy = false)
    {
		if(null != mPet && null != mPet.m_ObjInstance)
        {
            mPet.SetTransparent(transparent);
			
			// The shadow fades faster than the pet: 0.5 gives 0.25. With autoDestroy, any value
			// below about 0.316 (square under 0.1) destroys the shadow instead of fading it.
			float realTransparent = transparent * transparent;
			if (null != mShadow)
			{
				if(realTransparent < 0.1f && autoDestroy)
				{
					GameObject.Destroy(mShadow);
				}
				else
				{
					mShadow.renderer.material.SetFloat("_Transparent", realTransparent);
				}
			}
        }
    }
	
	public void PlayAnim(ExplorePetAnim animIndex, float speed = 1.0f)
	{
		int index = (int)animIndex;
       // The clip is set to loop at the given speed and then cross-faded to; an index outside the
       // array or a missing clip is ignored.
       if (null != mAnimation && index >= 0  && index < mStrAnims.Length && mAnimation[mStrAnims[index]] != null )
       {
           mAnimation[mStrAnims[index]].speed = speed;
           mAnimation[mStrAnims[index]].wrapMode = WrapMode.Loop;
           mAnimation.CrossFade(mStrAnims[index]);
       }
	}

	public void FaceOpposite()
	{
		if (null != mPet && null != mPet.m_ObjInstance)
		{
			// This two-argument Transform.RotateAround takes radians about the given world axis,
			// so PI turns the model half a circle.
			mPet.m_ObjInstance.transform.RotateAround(mPet.m_ObjInstance.transform.up, Mathf.PI);
		}
	}
    public void TurnAround(float angleDelta)
    {
        if (null != mPet && null != mPet.m_ObjInstance)
        {
            mPet.m_ObjInstance.transform.RotateAround(mPet.m_ObjInstance.transform.up, angleDelta);
        }
    }

    public void CorrectRotate()
    {
    }



    public override GameObject GetInstance()
    {
        if (null != mPet)
        {
            return mPet.m_ObjInstance;
        }
        return null;
    }
}
