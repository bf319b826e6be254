/*
 * Tracks the card collider inside this trigger: the entering card gets TempBigger(0.95f), the card
 * it replaces or that leaves gets TempBigger(0.78f) and has its UITexture child recentred, and the
 * entering card's CardId goes to UIGetPet in RenWuWnd.
 */
using UnityEngine;

public class CardTemplateTurnOn : MonoBehaviour
{
    /// <summary>
    /// Last card collider that entered; exit does not clear it, so the same card entering again
    /// takes the first branch.
    /// </summary>
    private Collider me;

    private void OnTriggerEnter(Collider other)
    {
        if (other == me)
        {
            if (other.GetComponentInChildren<UITexture>() != null)
            {
                other.GetComponent<CardTemplateControl>().TempBigger(0.95f);
            }
        }
        else
        {
            // The previous card is reset before the new one is checked, so a collider without
            // CardTemplateControl still resets it but leaves me unchanged.
            if (me != null && me.GetComponentInChildren<UITexture>() != null)
            {
                me.GetComponent<CardTemplateControl>().TempBigger(0.78f);
                me.GetComponentInChildren<UITexture>().transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            if ((bool)other.GetComponent<CardTemplateControl>())
            {
                other.GetComponent<CardTemplateControl>().TempBigger(0.95f);
                me = other;
                // When RenWuWnd is already open only the pet is swapped; panel position and height
                // are set only when the window is opened here.
                if (GameApp.GetUIManager().GetWnd("RenWuWnd").IsOpen())
                {
                    UIGetPet.Instance.getPet(other.GetComponent<CardTemplateControl>().CardId);
                    return;
                }
                GameApp.GetUIManager().OpenWnd("RenWuWnd", false, true, eUILayer.MaxLayer);
                UIGetPet.Instance.SetPanelPosition(-196f, -210f);
                UIGetPet.Instance.SetHeight(150f, false);
                UIGetPet.Instance.getPet(other.GetComponent<CardTemplateControl>().CardId);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if ((bool)other.GetComponent<CardTemplateControl>())
        {
            other.GetComponent<CardTemplateControl>().TempBigger(0.78f);
            other.GetComponentInChildren<UITexture>().transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }
}
