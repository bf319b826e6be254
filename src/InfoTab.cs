/*
 * Turns the state changes of the UICheckbox on the same object into tab events carrying the
 * object, the state and tabIndex; with no UICheckbox, nothing is wired.
 */
using UnityEngine;

public class InfoTab : MonoBehaviour
{
	public delegate void OnTabStateChange(GameObject go, bool state, int tabIndex);

	public int tabIndex;

	public UISprite sprtArrow;

	public OnTabStateChange onTabStateChange;

	private void Awake()
	{
		UICheckbox checkbox = GetComponent<UICheckbox>();
		if (null != checkbox)
		{
			checkbox.onStateChange = delegate(bool state)
			{
				if (onTabStateChange != null)
				{
					onTabStateChange(base.gameObject, state, tabIndex);
				}
			};
		}
	}
}
