using UnityEngine;

/// <summary>
/// Sits on the "LogicPrefab/UI/Common/PauseController" object that ReplayManager.EnablePauseBattle
/// creates. While activatePause is set the replay flow (ReplayManager.Update) stands still; the
/// callers keep Time.timeScale at 1 meanwhile so the opened window still runs.
/// </summary>
public class PauseController : MonoBehaviour
{
    private bool mActivatePause = false;

    public bool activatePause
    {
        get
        {
            return mActivatePause;
        }
        set
        {
            mActivatePause = value;
            ReplayManager replayMgr = GameApp.GetReplayManager();
            if (replayMgr != null)
            {
                replayMgr.enabled = !mActivatePause;
            }
        }
    }
}
