/*
 * Finds and keeps the UIGrid component of the MainGrid child once Init is called.
 */
using UnityEngine;

public class FeatRewardComponet : MonoBehaviour
{
	private UIGrid _grid;

	private GameObject _itemPrefareObj;

	public void Init()
	{
		_grid = base.transform.Find("MainGrid").GetComponent<UIGrid>();
	}

	private void _AddItem(DBFeatChartRewardData data)
	{
	}
}
