/*
 * Turns a Pet's model toward a point and, optionally, back again. Begin stores the target and the
 * current rotation and enters RotateToward. Update then slerps toward the target until within 1
 * degree. If a wait was given, it switches to RotateBack once Time.time passes the deadline and
 * slerps to the saved rotation. Reset snaps straight back to the saved rotation.
 */
using UnityEngine;

public class RotateComponent : IEventHandler
{
    public enum RotateStates
    {
        RotateToward,
        RotateBack,
        RotateEnd,
    };

    public Vector3 TargetPosition;
    /// <summary>
    /// These act as slerp rate factors, not as seconds; Begin overwrites them with its speed
    /// arguments.
    /// </summary>
    public float TowardTime = 2.0f;
    public float BackTime = 2.0f;
    public float SecondsToBack;
    public Quaternion mOldRotation;

    // 转动状态
    private RotateStates mState = RotateStates.RotateEnd;
    private Quaternion _lookRotation;
    private Vector3 _direction;

    // 是否要延时返回
    private bool bWaitToBack = false;

    public Pet GetOwner()
    {
        return m_PsGameObject as Pet;
    }

    #region api
    public void Begin(Vector3 targetPos, float fWaitToBack = 0.0f, float towardSpeed = 20.0f, float backSpeed = 20.0f)
    {
        TargetPosition = targetPos;

		if( fWaitToBack == 0.0f )
		{
			bWaitToBack = false;
		}
		else
		{
			bWaitToBack = true;
			// An absolute deadline in Time.time. A wait of zero means the model stays facing the
			// target.
			SecondsToBack = Time.time + fWaitToBack;
		}

		mOldRotation = m_PsGameObject.m_ObjInstance.transform.rotation;
        mState = RotateStates.RotateToward;
        TowardTime = towardSpeed;
        BackTime = backSpeed;
    }

    public void Reset()
    {
        m_PsGameObject.m_ObjInstance.transform.rotation = mOldRotation;
    }
    #endregion

    #region update
    private void Update()
    {
        if (m_PsGameObject == null)
            return;

        Transform objTrans = m_PsGameObject.m_ObjInstance.transform;
        if (mState == RotateStates.RotateToward)
        {
            _direction = (TargetPosition - objTrans.position).normalized;
            _lookRotation = Quaternion.LookRotation(_direction);
            // Slerping by deltaTime times the rate covers a fraction of the remaining angle on
            // each call, so the turn eases out. Example: rate 20 at 0.02 s covers 40%.
            objTrans.rotation = Quaternion.Slerp(objTrans.rotation, _lookRotation, Time.deltaTime * TowardTime);
            float angle = Quaternion.Angle(_lookRotation, objTrans.rotation);
            if (angle < 1.0f)
            {
                mState = RotateStates.RotateEnd;
            }
        }
        else if (mState == RotateStates.RotateBack)
        {
            _lookRotation = mOldRotation;

            objTrans.rotation = Quaternion.Slerp(objTrans.rotation, _lookRotation, Time.deltaTime * BackTime);
            float angle = Quaternion.Angle(_lookRotation, objTrans.rotation);
            if (angle < 1.0f)
            {
                // Snaps exactly to the saved rotation to remove the last sub-degree gap.
                m_PsGameObject.m_ObjInstance.transform.rotation = mOldRotation;
                mState = RotateStates.RotateEnd;
            }
        }

        // The deadline is checked in every state, so the turn back starts when time is up even if
        // the turn toward the target has not finished.
        if (bWaitToBack)
        {
            if (Time.time > SecondsToBack)
            {
                mState = RotateStates.RotateBack;
                bWaitToBack = false;
            }
        }
    }
    #endregion
}
