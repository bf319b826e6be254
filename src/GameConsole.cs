using UnityEngine;

/// <summary>
/// The in-game debug console on the "GameApp" object: lines logged through it are shown only when
/// debugShow is on.
/// </summary>
public class GameConsole : MonoBehaviour
{
    public bool debugShow = false;

    public void Log(string strLog)
    {
        if (debugShow)
        {
            Debug.Log(strLog);
        }
    }
}
