/*
 * Wraps one object spawned for a prologue, either a character built from a card ID or an effect
 * prefab, and keeps its Animation and the transform used as its float point. FlowGraphObjectMgr
 * owns these by integer ID. Graph steps create, animate, move and release them through it, and
 * RemoveAll releases and forgets every one.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlowGraphObject
{
    private int mUiniqueID;
    private Pet mCharInstance;
    private GameObject mObjInstance;
    private Transform mFloatDummy;
    private Animation mAnimation;

    public FlowGraphObject(int id, int cardID, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        // Character path: the pet is built from the card ID and instanced on the NONE layer, then
        // placed with Euler angles in degrees.
        mCharInstance = new Pet(cardID, 0ul);
        if (mCharInstance != null)
        {
            mCharInstance.CreateInstance(GlobalSetting.Layer.NONE);
            mAnimation = mCharInstance.m_ObjInstance.GetComponent<Animation>();
            mCharInstance.m_ObjInstance.transform.position = position;
            mCharInstance.m_ObjInstance.transform.rotation = Quaternion.Euler(rotation);
            mCharInstance.m_ObjInstance.transform.localScale = scale;
            string strFloatDummy = "Dummy_Top";
            // The float point is the child transform named Dummy_Top, looked up under the
            // character.
            mFloatDummy = CommonFunc.Find(mCharInstance.m_ObjInstance.transform, ref strFloatDummy);
        }

    }
    public FlowGraphObject(int id, string strObjRes, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        // Effect path: the prefab name is resolved under LogicPrefab/Effect. Effects get no
        // Animation here, so PlayAnim does nothing and GetAnimTime returns 0 for them, and their
        // float point is the root transform.
        Object prefab = GameApp.GetResourceManager().Load("LogicPrefab/Effect/" + strObjRes);
        mObjInstance = Object.Instantiate(prefab) as GameObject;
        mObjInstance.transform.position = position;
        mObjInstance.transform.rotation = Quaternion.Euler(rotation);
        mObjInstance.transform.localScale = scale;
        mFloatDummy = mObjInstance.transform;
    }

    public void PlayAnim(string animName, WrapMode wrapMode)
    {
        // An unknown clip name is ignored.
        if (mAnimation != null && mAnimation[animName] != null)
        {
            mAnimation[animName].wrapMode = wrapMode;
            mAnimation.CrossFade(animName); 
            // After the clip ends, Idle is queued so the character goes back to Idle.
            mAnimation.CrossFadeQueued("Idle");
        }
    }

    public float GetAnimTime(string animName)
    {
        if (mAnimation != null && mAnimation[animName] != null)
        {
            // This is the clip length in seconds, or 0 when there is no such clip, and it can
            // serve as a wait time.
            return mAnimation[animName].length;
        }
        return 0;
    }

    public void Transform(Vector3 position, Vector3 eulerAngle, Vector3 scale)
    {
        // Both branches are checked, though each object holds only one of the two instances.
        if (mObjInstance != null)
        {
            mObjInstance.transform.position = position;
            mObjInstance.transform.rotation = Quaternion.Euler(eulerAngle);
        }
        if (mCharInstance != null)
        {
            mCharInstance.m_ObjInstance.transform.position = position;
            mCharInstance.m_ObjInstance.transform.rotation = Quaternion.Euler(eulerAngle);
        }
    }

    /// <summary>
    /// Destruction waits delay seconds, and the references stay set.
    /// </summary>
    public void Release(float delay=0)
    {
        if (mCharInstance != null)
        {
            Object.DestroyObject(mCharInstance.m_ObjInstance,delay);
        }
        if (mObjInstance != null)
        {
            Object.Destroy(mObjInstance,delay);
        }
    }

    public Transform GetFloatDummy()
    {
        return mFloatDummy;
    }

}

public class FlowGraphObjectMgr
{
    private Dictionary<int, FlowGraphObject> mFlowGraphObjs = new Dictionary<int, FlowGraphObject>();

    public void CreateChar(int id,int cardID, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        // A repeated ID is logged and the existing object is kept.
        if (mFlowGraphObjs.ContainsKey(id) == false)
        {
            FlowGraphObject newObj = new FlowGraphObject(id,cardID,position,rotation,scale);
            mFlowGraphObjs.Add(id,newObj);
        }
        else
        {
            Debug.LogError("==================================== Invalid ID for the object!");
        }
    }

    public void CreateObject(int id, string strObjRes, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        if (mFlowGraphObjs.ContainsKey(id) == false)
        {
            FlowGraphObject newObj = new FlowGraphObject(id,strObjRes,position,rotation,scale);
            mFlowGraphObjs.Add(id,newObj);
        }
        else
        {
            Debug.LogError("==================================== Invalid ID for the object!");
        }
    }

    public FlowGraphObject GetObject(int id)
    {
        FlowGraphObject curObj = null;
        // This is null for an unknown ID.
        mFlowGraphObjs.TryGetValue(id,out curObj);
        return curObj;
    }

    public void PlayAnim(int id, string animName, WrapMode wrapMode)
    {
        if (mFlowGraphObjs.ContainsKey(id))
        {
            FlowGraphObject curObj = mFlowGraphObjs[id];
            curObj.PlayAnim(animName,wrapMode);
        }
        else
        {
            Debug.LogError("==================================== Invalid ID for the object!");
        }
    }

    /// <summary>
    /// Release leaves the entry in the dictionary, so the ID stays taken until RemoveAll.
    /// </summary>
    public void Remove(int id,float delay)
    {
        FlowGraphObject curObj = null;
        if (mFlowGraphObjs.TryGetValue(id, out curObj))
        {
            curObj.Release(delay);
        }
    }

    public void RemoveAll()
    {
        // Every object is released with no delay before the map is emptied, including ones Remove
        // already scheduled.
        foreach(KeyValuePair<int,FlowGraphObject> i in mFlowGraphObjs)
        {
            i.Value.Release(0);
        }
        mFlowGraphObjs.Clear();
    }
}
