/*
 * Plays card reveal and dismissal tweens with iTween and reports their end through one stored
 * callback. ShowCard and HideCard each overwrite mOnCompleteCallback and then schedule tweens
 * whose onComplete is sent by name to this component's OnComplete, which calls the stored callback
 * if there is one. Since there is one callback field, only the callback from the latest ShowCard
 * or HideCard call on a given component fires.
 */
using System;
using UnityEngine;

public class ShowCardComp : MonoBehaviour
{
    public delegate void OnCompleteCallback();

    /// <summary>
    /// Passed to iTween RotateBy, which counts in full turns, so each rotate tween spins the card
    /// once around y.
    /// </summary>
    private const float RotateSpeed = 1f;
    private OnCompleteCallback mOnCompleteCallback;

    private void ShowShineEffect(GameObject cardObj, float duration)
    {
        // Spawns the effect under the card on the UI layer and destroys it 0.5 seconds later. Its
        // world position is set after it is parented.
        UnityEngine.Object prefab = GameApp.GetResourceManager().Load("LogicPrefab/Effect/SheXian");
        GameObject effect = UnityEngine.Object.Instantiate(prefab) as GameObject;

        CommonFunc.SetLayer(effect.transform, (int)GlobalSetting.Layer.UILayer);
        
        effect.transform.parent = cardObj.transform;
        effect.transform.localScale = new Vector3(1, 1, 1);
        effect.transform.position = new Vector3(0f, 0f, 0.1f);
        UnityEngine.Object.Destroy(effect, 0.5f);
    }

    /// <summary>
    /// Special cards run three phases chained by delays. From 0 to 0.3 s the card scales to 2 and
    /// moves to (0, -0.1). From 0.3 to 0.8 s it holds there with the shine. From 0.8 to 1.1 s it
    /// scales back to 1, turns again and moves to the target, and the callback fires at 1.1 s.
    /// Normal cards do all of this in one 0.5 s phase and fire on the end of the scale tween. z
    /// stays at the initial value throughout.
    /// </summary>
    public void ShowCard(GameObject cardObject, Vector3 initalPositon, Vector3 targetPosition, bool bSpecialCard, OnCompleteCallback compCallback = null)
    {
        mOnCompleteCallback = compCallback;

        if (bSpecialCard)
        {
            cardObject.transform.position = new Vector3(initalPositon.x, initalPositon.y, initalPositon.z);

            float timeOffset = 0f;
            float duration1 = 0.3f;
            iTween.ScaleTo(cardObject, iTween.Hash("scale", new Vector3(2f, 2f, 2f), "time", duration1, "isLocal", true));
            iTween.RotateBy(cardObject, iTween.Hash("y", RotateSpeed, "time", duration1, "isLocal", true));
            iTween.MoveTo(cardObject, iTween.Hash("position", new Vector3(0f, -0.1f, initalPositon.z), "time", duration1));

            timeOffset = duration1;
            float duration2 = 0.5f;
            // Moving to the point it already holds keeps the card still for the 0.5 s middle
            // phase.
            iTween.MoveTo(cardObject, iTween.Hash("position", new Vector3(0f, -0.1f, initalPositon.z), "delay", timeOffset, "time", duration2));
            ShowShineEffect(cardObject, duration2);

            timeOffset += duration2;
            float duration3 = 0.3f;
            iTween.ScaleTo(cardObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "delay", timeOffset, "time", duration3, "isLocal", true));
            iTween.RotateBy(cardObject, iTween.Hash("y", RotateSpeed, "delay", timeOffset, "time", duration3, "isLocal", true));
            iTween.MoveTo(cardObject, iTween.Hash("position", new Vector3(targetPosition.x, targetPosition.y, initalPositon.z), "delay", timeOffset, "time", duration3, "onComplete", "OnComplete", "onCompleteTarget", this.gameObject));
        }
        else
        {
            cardObject.transform.position = new Vector3(initalPositon.x, initalPositon.y, initalPositon.z);

            float duration1 = 0.5f;
            iTween.ScaleTo(cardObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", duration1, "isLocal", true, "onComplete", "OnComplete", "onCompleteTarget", this.gameObject));
            iTween.RotateBy(cardObject, iTween.Hash("y", RotateSpeed, "time", duration1, "isLocal", true));
            iTween.MoveTo(cardObject, iTween.Hash("position", new Vector3(targetPosition.x, targetPosition.y, initalPositon.z), "time", duration1));
        }
    }

    /// <summary>
    /// Runs 0.1 s tweens. With bMoveOut the card shrinks to zero, turns once and moves to world (1,
    /// 1, 0); otherwise it only scales to 1. In both cases the callback fires on the end of the
    /// scale tween.
    /// </summary>
    public void HideCard(GameObject cardObject, bool bMoveOut, OnCompleteCallback compCallback = null)
    {
        mOnCompleteCallback = compCallback;

        float duration = 0.1f;
        if (bMoveOut)
        {
            iTween.ScaleTo(cardObject, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", duration, "isLocal", true, "onComplete", "OnComplete", "onCompleteTarget", this.gameObject));
            iTween.RotateBy(cardObject, iTween.Hash("y", RotateSpeed, "time", duration, "isLocal", true));
            iTween.MoveTo(cardObject, iTween.Hash("position", new Vector3(1f, 1f, 0f), "time", duration));
        }
        else
        {
            iTween.ScaleTo(cardObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", duration, "isLocal", true, "onComplete", "OnComplete", "onCompleteTarget", this.gameObject));
        }
    }

    /// <summary>
    /// Called by name through iTween's onComplete, with onCompleteTarget set to this component's
    /// GameObject. A null callback is ignored.
    /// </summary>
    private void OnComplete()
    {
        if (mOnCompleteCallback != null)
        {
            mOnCompleteCallback();
        }
    }
}
