/*
 * Every frame, moves this label so it sits just after preLabel, either to its right (XX) or below
 * it (YY). The offset is preLabel's relativeSize times its local scale, applied in full or in half
 * depending on which side of the label its pivot is on.
 */
using UnityEngine;

public class LabelPosAdapt : MonoBehaviour
{
    public UILabel preLabel;
    public Direction direction;
    public enum Direction
    {
        XX,
        YY,
    }


	void Update () 
    {
        // Starts from preLabel's position, so preLabel must be assigned.
        Vector3 cVec3 = preLabel.transform.localPosition;
        if (direction == Direction.XX)
        {
            if (preLabel.pivot == UIWidget.Pivot.BottomLeft ||
                preLabel.pivot == UIWidget.Pivot.Left ||
                preLabel.pivot == UIWidget.Pivot.TopLeft)
            {
                // With a left pivot, preLabel's position is its left edge, so the full width is
                // added. For example, x 10 with relativeSize.x 4 and scale.x 20 gives x 90. A
                // centre pivot adds half the width, and a right pivot adds nothing.
                cVec3.x += preLabel.relativeSize.x * preLabel.transform.localScale.x;
            }
            else if (preLabel.pivot == UIWidget.Pivot.Bottom ||
                preLabel.pivot == UIWidget.Pivot.Center ||
                preLabel.pivot == UIWidget.Pivot.Top)
            {
                cVec3.x += preLabel.relativeSize.x * preLabel.transform.localScale.x * 0.5f;
            }

            UILabel uiLabel = this.gameObject.GetComponent<UILabel>();
            // Shifts y down by half the difference in scale: a preLabel scale y of 30 against 20
            // here moves it by 5. This needs a UILabel on this object.
            cVec3.y -= (preLabel.transform.localScale.y - uiLabel.transform.localScale.y) * 0.5f;

        }
        else
        {
            if (preLabel.pivot == UIWidget.Pivot.TopLeft ||
               preLabel.pivot == UIWidget.Pivot.Top ||
               preLabel.pivot == UIWidget.Pivot.TopRight)
            {
                // A top pivot subtracts the full height, a middle pivot half, and a bottom pivot
                // nothing; x stays at preLabel's x.
                cVec3.y -= preLabel.relativeSize.y * preLabel.transform.localScale.y;
            }
            else if (preLabel.pivot == UIWidget.Pivot.Left ||
                preLabel.pivot == UIWidget.Pivot.Center ||
                preLabel.pivot == UIWidget.Pivot.Right)
            {
                cVec3.y -= preLabel.relativeSize.y * preLabel.transform.localScale.y * 0.5f;
            }
        }
        

        this.gameObject.transform.localPosition = cVec3;
	}
}
