/*
 * Lets a one-finger horizontal swipe move the battle camera between its starting pose and a fixed
 * target pose during replay playback. When camera movement is off, a tap starts the super-skill
 * speed-up instead.
 */
using UnityEngine;

public class BattleCameraMove : MonoBehaviour
{
    [HideInInspector]
    public bool bCanMoveCamera;

    [HideInInspector]
    public bool bSuperSkillSpeedup;

    private Vector3 originalEulerAngles;

    private Vector3 originalPos;

    private Quaternion originalRotation;

    private Quaternion toRotation;

    private Vector3 movetoPos;

    private float mouseX;

    private float moveDis;

    private float rotateAngle;

    private float moveTime = 0.1f;

    void Awake()
    {
        originalEulerAngles = transform.localEulerAngles;

        originalPos = transform.position;

        originalRotation = Quaternion.Euler(originalEulerAngles);

        //move dest 
        movetoPos = new Vector3(-8.704293f, 7.18752f, 26.59833f);

        //rotate to dest angle 
        toRotation = Quaternion.Euler(new Vector3(7.954142f, 169.8276f, 0.6735845f));

        // Speeds are set so a full trip takes moveTime seconds of steps. For example, a distance
        // of 5 gives 50 units per second; with a fixed step of 0.02, each swipe frame moves 1 unit
        // and reaches the target in five frames.
        moveDis = Vector3.Distance(this.transform.position, movetoPos) / moveTime;

        rotateAngle = Quaternion.Angle(transform.rotation, toRotation) / moveTime;
    }

    void LateUpdate()
    {
        //only replay
        if (GameApp.GetReplayManager().CurState != ReplayManager.ReplayState.Playing)
        {
            return;
        }

        if (Input.touchCount == 1 && bCanMoveCamera)
        {
            mouseX = Input.GetAxis("Mouse X");

            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // Horizontal input within plus or minus 0.2 is ignored, so small jitter does not
                // move the camera. A left swipe moves toward the target and a right swipe back
                // toward the start.
                if (mouseX < -0.2f)
                {
                    transform.position = Vector3.MoveTowards(transform.position, movetoPos, Time.fixedDeltaTime * moveDis);
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, toRotation, Time.fixedDeltaTime * rotateAngle);
                }
                else if (mouseX > 0.2f)
                {
                    transform.position = Vector3.MoveTowards(transform.position, originalPos, Time.fixedDeltaTime * moveDis);

                    transform.rotation = Quaternion.RotateTowards(transform.rotation, originalRotation, Time.fixedDeltaTime * rotateAngle);
                }

                GameApp.GetReplayManager().UpdatePopBloodPos();
            }
        }

        //only speed up skill
        if (Input.GetMouseButtonDown(0) && !bCanMoveCamera && !bSuperSkillSpeedup && Time.timeScale < 5)
        {
            // Set before the call so later taps do nothing; it is not cleared here.
            bSuperSkillSpeedup = true;

            GameApp.GetReplayManager().BeginSpeedupSuperSkill();

            BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;

            if (battleWnd.IsOpen())
            {
                battleWnd.SetBattleTips("60298");
            }
        }
    }
}
