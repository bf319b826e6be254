/*
 * Relays an animation-end event to OperationTipsWnd, passing this GameObject, but only while that
 * window is open.
 */
using UnityEngine;

public class AnimationEndComponent : MonoBehaviour
{
    public void AniEnd()
    {
        OperationTipsWnd ui = GameApp.GetUIManager().GetWnd("OperationTipsWnd") as OperationTipsWnd;

        if (ui.IsOpen())
        {
            ui.AnimationEnd(this.gameObject);
        }
    }
}
