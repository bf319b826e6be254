/*
 * Lets a UI card be lifted out of its parent, follow the pointer, and on release be matched
 * against whatever lies in front of it. NGUI calls OnPress and OnDrag. The first OnDrag moves the
 * card under DragDropRoot.root and 400 units further along negative z, later calls move it, and
 * releasing the press calls Drop. Drop casts a ray along the card's forward axis and lets the
 * guide window override or cancel the hit. It then hands the card to the team-selection panel, the
 * challenge-team window or a plain DragDropContainer, whichever applies first. When a
 * UIcenterPosition sits among the parents, drags go through its DragState, and gobackPos records
 * where a detached card returns.
 */
using UnityEngine;

/// <summary>
/// NGUI's dragging functionality could be useful, but it doesn't allow to drag and drop objects onto each other. With a few key differences to NGUI's dragging, we can easily make such functionality.
/// </summary>
[AddComponentMenu("NGUI/Examples/Drag and Drop Item")]
public class DragDropItem : MonoBehaviour
{
    public GameObject prefab;

    Transform mTrans;
    /// <summary>
    /// Separates the first OnDrag, which lifts the card, from later ones that move it; OnPress
    /// clears it on release.
    /// </summary>
    bool mIsDragging = false;
    /// <summary>
    /// Parent the card had before it was moved under DragDropRoot.root; Drop restores it when no
    /// container is hit.
    /// </summary>
    Transform mParent;

    UIcenterPosition UIcenter;

    /// <summary>
    /// Vector3.one means no return position is stored; OnDrag stores the card's local position here
    /// when a rightward drag detaches it, and Drop resets it after use.
    /// </summary>
    private Vector3 gobackPos = Vector3.one;


    /// <summary>
    /// Update the table, if present.
    /// </summary>

    void UpdateTable()
    {
        UITable table = NGUITools.FindInParents<UITable>(gameObject);
        if (table != null) table.repositionNow = true;
    }

    /// <summary>
    /// When the drag operation completes, find the container the object was dragged onto and make it a container.
    /// </summary>

    void Drop()
    {
        // Only a lifted card is dropped: a card at z 0 reaches -400 after its first OnDrag and
        // passes, while a press released without dragging leaves it at 0 and returns here.
        if (transform.localPosition.z > -300)
            return;

        Collider col = UICamera.lastHit.collider;



        RaycastHit hit;
        bool isPhysics3d = false;
        // For objects whose name contains "tom" the ray starts half the card's world height
        // higher; either ray reaches up to 19000 units and only hits colliders on layer 8.
        if (gameObject.name.Contains("tom"))
        {
            isPhysics3d = Physics.Raycast(gameObject.transform.position + new Vector3(0f, gameObject.GetComponent<CardTemplateControl>().Card.transform.lossyScale.y / 2, 0), gameObject.transform.forward, out hit, 19000f, 1 << 8);
        }
        else
        {
            isPhysics3d = Physics.Raycast(gameObject.transform.position, gameObject.transform.forward, out hit, 19000f, 1 << 8);
        }

        col = hit.collider;
        Debuger.Log("Hit : " + (col != null ? col.name : "null"));
        GuideWnd mGuideWnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;

        // When the guide window rejects the hit, its DragEndObj, if any, replaces the target and
        // is confirmed again; without one the drop counts as landing on nothing.
        if (col != null && !mGuideWnd.ComfirmDrag(gameObject.name, col.gameObject.name))//如果是非指引状态，col不等于null，那先在指引里面解析拖动情况
        {
            if(mGuideWnd.DragEndObj() != null)
            {
                Debuger.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@"+ mGuideWnd.DragEndObj());
                col = mGuideWnd.DragEndObj().GetComponent<BoxCollider>();
                mGuideWnd.ComfirmDrag(gameObject.name, col.gameObject.name);
            }
            else
            {
                Debuger.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@nullnullnullnullnullnullnullnull");
                col = null;  //如果是指引状态下是不允许其余卡牌拖动的
            }
        }  

        //队伍位置回归
        if (UIcenter != null && gobackPos != Vector3.one)
        {
            UIcenter.DragState = 0;
            // With a target the card goes to the team panel together with its old position;
            // without one it snaps back to gobackPos.
            if (SelectZuDuiPanel.Instance && col != null)
            {
                SelectZuDuiPanel.Instance.NewAddCard(col.gameObject, gameObject.GetComponent<CardTemplateControl>().CardId, gameObject.GetComponent<CardTemplateControl>(), UIcenter.transform,gobackPos);
                gobackPos = Vector3.one;
                return;
            }
            if (SelectZuDuiPanel.Instance && col == null)
            {
                transform.localPosition = gobackPos;
                GameApp.GetAudioManager().PlayUIAudio("43");
                gobackPos = Vector3.one;

                return;
            }
        }

        if (SelectZuDuiPanel.Instance)
        { 
            // A hit passes the target object with false, while no hit passes the card itself with
            // true.
            if (col != null)
            {
                SelectZuDuiPanel.Instance.DelectCard(col.gameObject, gameObject.GetComponent<CardTemplateControl>().CardId, gameObject.GetComponent<CardTemplateControl>(), false);
            }
            else
            {
                SelectZuDuiPanel.Instance.DelectCard(gameObject, gameObject.GetComponent<CardTemplateControl>().CardId, gameObject.GetComponent<CardTemplateControl>(),true);
            }
        }
        else if( DreamlandChallengeTeamWnd.Instance != null && DreamlandChallengeTeamWnd.Instance.IsOpen())
        {
            if (col != null)
            {
                // Targets are told apart by name: "SelfPos" objects are slots, "SelfCard" objects
                // are other cards; any other hit, or none, sends the card back through
                // RepositionCard.
                if( col.name.Contains("SelfPos"))
                {
                    DreamlandChallengeTeamWnd.Instance.MoveCard(gameObject.GetComponent<CardTemplateControl>(), col.GetComponent<TeamPreviewSlotComponent>());
                }
                else if( col.name.Contains("SelfCard"))
                {
                    DreamlandChallengeTeamWnd.Instance.MoveCard(gameObject.GetComponent<CardTemplateControl>(), col.GetComponent<CardTemplateControl>());
                }
                else
                {
                    DreamlandChallengeTeamWnd.Instance.RepositionCard(gameObject.GetComponent<CardTemplateControl>());
                }
            }
            else
            {
                DreamlandChallengeTeamWnd.Instance.RepositionCard(gameObject.GetComponent<CardTemplateControl>());
            }
        }
        else
        {
            DragDropContainer container = (col != null) ? col.gameObject.GetComponent<DragDropContainer>() : null;

            // If the container is valid, set this object as its child
            if (container != null)
            {
                mTrans.parent = container.transform;

                Vector3 pos = mTrans.localPosition;
                // Keeps the card at the lifted depth inside its new container.
                pos.z = -400;
                mTrans.localPosition = pos;
            }
            // We are now hovering over something that is not a valid container
            else
            {
                mTrans.parent = mParent;
            }   
            UpdateTable();
            NGUITools.MarkParentAsChanged(gameObject);
        }
    }

    void Awake()
    {
        mTrans = transform;

        UIcenter = NGUITools.FindInParents<UIcenterPosition>(gameObject);
        // Without a UIcenterPosition among the parents, drags are never gated and no panel setting
        // is touched.
        if(UIcenter == null)
        {
            return;
        }
        // With one, this card gates its own drags and the panel is told not to drag.
        isAffectDrag = true;
        UIcenter.CanPanelDrag = false;
    }

    bool isAffectDrag = false;
    void OnDrag(Vector2 delta)
    {
        if (isAffectDrag && UIcenter != null)
        {
            // A drag detaches the card only while DragState is 0, for a rightward move whose
            // horizontal part exceeds the vertical part times DragDropAffectPrecent; with a factor
            // of 2, delta (10, 4) passes since 10 > 8, but (10, 6) fails since 10 < 12.
            if (UIcenter.DragState == 0 && Mathf.Abs(delta.x) > Mathf.Abs(delta.y) * UIcenter.DragDropAffectPrecent && delta.x > 0)
            {
                gobackPos = transform.localPosition;
                UIcenter.DragState = -1;
                GameApp.GetAudioManager().PlayUIAudio("41");
            }

            // Until a detach sets DragState to -1, drag events end here and the card stays put.
            if (UIcenter.DragState >= 0)
            { 
                return;
            }
        }

        // Touch IDs of -2 and below never move the card.
        if (enabled && UICamera.currentTouchID > -2)
        {
            if (!mIsDragging)
            {
                mIsDragging = true;      
                // We want to be at the top since we're dragging this object.
                if (mTrans.parent != DragDropRoot.root)
                {
                    // The original parent is stored only when the card is not already under the
                    // root, so a second lift cannot overwrite it with the root.
                    mParent = mTrans.parent;
                    mTrans.parent = DragDropRoot.root;
                }

                Vector3 pos = mTrans.localPosition + new Vector3(0, 0, -400);
                mTrans.localPosition = pos;
            }
            else
                mTrans.localPosition += new Vector3(delta.x, delta.y, 0) * 660 / Screen.height;
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            Collider col = collider;
            // The collider is off while pressed and back on at release, before Drop runs.
            if (col != null) col.enabled = !isPressed;

            if (!isPressed)
            {
                // Cleared before Drop so the next drag starts with a fresh lift.
                mIsDragging = false;
                Drop();
            }
        }
    }
}
