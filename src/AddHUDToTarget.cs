using UnityEngine;

/// <summary>
/// Keeps a UI object over a 3D target: the target's position plus offSet goes through the main
/// camera's viewport into UI camera space, keeping the object's own depth. With updateWithTarget
/// off the position is set once, and again on each UpdatePos call.
/// </summary>
public class AddHUDToTarget : MonoBehaviour
{
    public Transform target;
    public Vector3 offSet;
    public bool updateWithTarget = true;

    void Start()
    {
        UpdatePos();
    }

    void LateUpdate()
    {
        if (updateWithTarget)
        {
            UpdatePos();
        }
    }

    public void UpdatePos()
    {
        if (target == null)
        {
            return;
        }
        Vector3 v3 = Camera.main.WorldToViewportPoint(target.position + offSet);
        float z = transform.position.z;
        Vector3 v2 = GameApp.GetUIManager().GetUICamera().ViewportToWorldPoint(new Vector3(v3.x, v3.y, 0.5f));
        transform.position = new Vector3(v2.x, v2.y, z);
    }
}
