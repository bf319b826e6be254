/*
 * Blinks the first child: hidden for HideTime seconds, then shown for ShowTime, repeating. While
 * isStop is true the child stays shown, and StartActive and StopActive switch between the two
 * modes.
 */
using UnityEngine;

public class UIHideShowExchangeComponent : MonoBehaviour
{
    public float DelayTime = 0;
    private float _totalTime;
    public float HideTime = 1.0f;
    public float ShowTime = 1.0f;
    public bool isStop = true;

    void Update () {
        if (transform.childCount == 0) {
            return;
        }

        if (isStop) {
            transform.GetChild(0).gameObject.SetActive(true);
            return;
        }

        _totalTime += Time.deltaTime;
        // Wraps the timer into one cycle. With both times set to 1, a timer of 2.3 becomes 0.3 and
        // the child hides.
        if (_totalTime > ShowTime + HideTime) {
            _totalTime -= ShowTime + HideTime;
        }

        // At exactly HideTime neither branch runs, and the child keeps its current state.
        if (_totalTime < HideTime) {
            transform.GetChild(0).gameObject.SetActive(false);
        } else if (_totalTime > HideTime) {
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void StartActive(){
        isStop = false;
    }

    public void StopActive()
    {
        isStop = true;
    }
}
