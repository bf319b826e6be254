/*
 * Positions this object horizontally beside a reference label, either every frame when isAutoStick
 * is set or on demand through Stick. The distance is the label's width, relativeSize.x times
 * scale.x, plus an optional offset; SLM_STICK_LEFT adds it to the label's x and SLM_STICK_RIGHT
 * subtracts it.
 */
using UnityEngine;

public class StickyLabel : MonoBehaviour
{
	public enum StickyLabelMode
	{
		SLM_STICK_LEFT = 0x00,
		SLM_STICK_RIGHT,
	}

	public UILabel nextLabel;
	public StickyLabelMode mode = StickyLabelMode.SLM_STICK_RIGHT;
	public bool isAutoStick = false;

	void Update( ) 
	{
		if (isAutoStick) Stick();
	}	
	
	public void Stick(int offset = 0)
	{
		if (null != nextLabel)
		{
			Vector3 vec3 = transform.localPosition;
			if (mode == StickyLabelMode.SLM_STICK_LEFT)
			{
				vec3.x = nextLabel.transform.localPosition.x + ((nextLabel.relativeSize.x * nextLabel.transform.localScale.x) + offset);
			}
			else if (mode == StickyLabelMode.SLM_STICK_RIGHT)
			{
				vec3.x = nextLabel.transform.localPosition.x - ((nextLabel.relativeSize.x * nextLabel.transform.localScale.x) + offset);
			}
			transform.localPosition = vec3;
		}
	}
}
