/*
 * Each LateUpdate, turns this object toward the main camera, or toward the UI manager's camera
 * when no main camera exists, then adds 90 degrees of pitch to the resulting rotation.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour {

    private Camera cameraLookAt;

    private Transform temtrans;

    void LateUpdate()
    {
        // The camera is cached once found, and Unity's null check clears the cache after that
        // camera is destroyed, so it is looked up again.
        if (this.cameraLookAt == null)
        {
            this.cameraLookAt = UnityEngine.Camera.main;
            if (UnityEngine.Camera.main == null)
            {
                this.cameraLookAt = GameApp.GetUIManager().GetUICamera();
            }
        }
        if (this.cameraLookAt == null)
        {
            return;
        }
        if (this.transform == null)
        {
            return;
        }
        this.transform.LookAt(cameraLookAt.transform);
        Vector3 eulerAngles = this.transform.eulerAngles;
        this.transform.rotation = Quaternion.Euler(new Vector3(eulerAngles.x + 90f, eulerAngles.y, eulerAngles.z));
    }
}
