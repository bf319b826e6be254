/*
 * Moves a Pet's model with constant-acceleration motion. Vertical motion runs while VerticalSpeed
 * is nonzero and stops when the owner reports it is on the ground. Horizontal motion on x and z
 * runs while HorizonSpeed is nonzero. The setters seed speeds and accelerations, Update advances
 * them by Time.deltaTime, and Reset zeroes them all and moves the model to its parent's position.
 */
using UnityEngine;

/// <summary>
/// Role移动组件，包括垂直抛物线以及水平位移。
/// </summary>
public class MovementComponent : IEventHandler
{
    private float VerticalSpeed = 0.0f;  // 垂直方向初速度
    /// <summary>
    /// Default downward acceleration. Reset sets it to 0, so after a Reset a later jump needs
    /// SetVerticalAlpha before it will fall.
    /// </summary>
    private float VerticalAlpha = -25.0f;  // 垂直方向加速度

    private Vector2 HorizonSpeed = Vector2.zero;  // 水平方向初速度
    private Vector2 HorizonAlpha = Vector2.zero;  // 水平方向加速度

    public Pet GetOwner()
    {
        return m_PsGameObject as Pet;
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;

        // vertical
        if (VerticalSpeed != 0.0f)
        {
            float newY = m_PsGameObject.m_ObjInstance.transform.position.y;
            // Example: with speed 10, alpha -25 and dt 0.02, y rises by 0.2 - 0.005 = 0.195 and
            // the speed becomes 9.5.
            newY += VerticalSpeed * deltaTime + 0.5f * VerticalAlpha * deltaTime * deltaTime;
            VerticalSpeed += VerticalAlpha * deltaTime;

            SetPosition(m_PsGameObject.m_ObjInstance.transform.position.x, newY, m_PsGameObject.m_ObjInstance.transform.position.z);

            // end of the movement ?
            if (GetOwner().OnGround())
            {
                GetOwner().SetOnGround();
                VerticalSpeed = 0;
            }
        }
        // horizon
        if (HorizonSpeed != Vector2.zero)
        {
            float newX = m_PsGameObject.m_ObjInstance.transform.position.x;
            newX += HorizonSpeed.x * deltaTime + 0.5f * HorizonAlpha.x * deltaTime * deltaTime;

            float newZ = m_PsGameObject.m_ObjInstance.transform.position.z;
            newZ += HorizonSpeed.y * deltaTime + 0.5f * HorizonAlpha.y * deltaTime * deltaTime;

            // The vector's y component carries z, because the Vector2 holds the x-z plane.
            HorizonSpeed += HorizonAlpha * deltaTime;

            SetPosition(newX, m_PsGameObject.m_ObjInstance.transform.position.y, newZ);
        }
    }

    #region settings
    public void SetVerticalSpeed( float speed )
    {
        VerticalSpeed = speed;
    }
    public void SetVerticalAlpha( float alpha )
    {
        VerticalAlpha = alpha;
    }
    public void SetHorizonSpeed( Vector2 speed )
    {
        HorizonSpeed = speed;
    }
    public void SetHorizonSpeed( float x , float z)
    {
        HorizonSpeed = new Vector2( x , z );
    }
    public void SetHorizonAlpha( Vector2 alpha )
    {
        HorizonAlpha = alpha;
    }
    public void SetPosition(Vector3 pos)
    {
        if (m_PsGameObject.m_ObjInstance != null)
        {
            m_PsGameObject.m_ObjInstance.transform.position = pos;
        }
    }
    public void SetPosition(float x, float y, float z)
    {
        if (m_PsGameObject.m_ObjInstance != null)
        {
            m_PsGameObject.m_ObjInstance.transform.position = new Vector3(x, y, z);
        }
    }
    public void SetFaceDir(Vector3 forward)
    {
        if (m_PsGameObject.m_ObjInstance != null)
        {
            m_PsGameObject.m_ObjInstance.transform.forward = forward;
        }
    }

    //主要用于战斗中，当移动完毕之后，移动组件全部清零
    #endregion

    public void Reset()
    {
        HorizonSpeed = Vector2.zero;
        HorizonAlpha = Vector2.zero;
        VerticalSpeed = 0;
        VerticalAlpha = 0;
        // Expects the model to have a parent transform; the model is moved onto that parent's
        // position.
        SetPosition(GetOwner().m_ObjInstance.transform.parent.transform.position);
    }
}
