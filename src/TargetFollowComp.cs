/*
 * Moves its object at a constant speed toward a target transform plus a fixed offset plus a random
 * offset. The random offset shrinks to about zero over 0.8 to 1 second, which curves the path.
 * Within 0.1 units it spawns a disappear effect once and, if requested, destroys itself. Update
 * does nothing until Init has set a target.
 */
using UnityEngine;

public class TargetFollowComp : MonoBehaviour
{
    private float mSpeed = 0.1f;
    private Vector3 mOffset = Vector3.zero;
    private bool mbAutoDestroy;
    private Vector3 mTargetOffset = Vector3.zero;
    private Vector3 mTargetSpeed = Vector3.zero;

    #region MonoBehaviour
    public Transform mTarget; //目标，父亲节点

    private float mDuration;
    private float mTimer;
    private bool mbShowDisappear;

    public void Init(Transform target,float speed,Vector3 offset,bool autoDestroy = false)
    {
        mTarget = target;
        mSpeed = speed;
        mOffset = offset;
        mbAutoDestroy = autoDestroy;

        mTimer = 0f;
        mDuration = Random.Range(0.8f,1.0f);
        // The random offset starts up to 5 units to either side, 3 to 7 units up and 10 to 20
        // units along -z. Dividing it by the duration gives the per-second rate that brings it to
        // about zero by the end.
        mTargetOffset = new Vector3(Random.Range(-5f,5f),Random.Range(3f,7f),Random.Range(-10f,-20f));
        mTargetSpeed = mTargetOffset/mDuration;
    }

    private void UpdateTargetOffset()
    {
            if (mTimer < mDuration)
            {
                // The last step covers a whole frame, so the offset can end slightly past zero,
                // and it stays fixed after that.
                mTargetOffset -= mTargetSpeed*Time.deltaTime;
            }
            mTimer += Time.deltaTime;
    }

    private Vector3 GetTargetPos()
    {
        if (mTarget != null)
        {
            return mTarget.position + mTargetOffset + mOffset;
        }
        return Vector3.zero;
    }

    void Update()
    {
        if (mTarget != null && this.gameObject != null)
        {
            UpdateTargetOffset();

            //修改位置
            Vector3 targetPos = GetTargetPos();
            Vector3 diff = targetPos - transform.position;
            // Arrival means being within 0.1 units. The flag limits the disappear effect to one
            // spawn even when the object is not auto-destroyed and stays near the target.
            if (diff.magnitude < 0.1f)
            {
                if (!mbShowDisappear )
                {
                    mbShowDisappear = true;

                    Object GO = GameApp.GetResourceManager().Load("LogicPrefab/Effect/SilverFragment_Disappear");
                    GameObject appearEffectGO = Instantiate(GO) as GameObject;
                    appearEffectGO.transform.position = this.gameObject.transform.position;
                    Destroy(appearEffectGO,1f);
                }

                if (mbAutoDestroy)
                {
                    Destroy(this.gameObject);
                }
            }
            else
            {
                diff.Normalize();
                transform.position += diff*mSpeed*Time.deltaTime;
            }
        }
    }
    #endregion
}
