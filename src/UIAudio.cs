/*
 * Plays the UI sound keyed by sName on press, or on release when PlayAudioWhenMouseUP is set, so
 * each click sounds only once.
 */
using UnityEngine;


public class UIAudio : MonoBehaviour
{
    public string sName = "0";
    public bool PlayAudioWhenMouseUP = false;
    public void OnPress(bool isPressed)
    {
        if (isPressed == true && PlayAudioWhenMouseUP == false)
        {
            GameApp.GetAudioManager().PlayUIAudio(sName, 0f);
        }
        else if (isPressed == false && PlayAudioWhenMouseUP == true)
        {
            GameApp.GetAudioManager().PlayUIAudio(sName, 0f);
        }
    }
}
