/*
 * Wraps one scene object that swings about the world X axis through its child named Pivot. It
 * keeps a running angle, so rotations can be applied either as steps or as absolute targets.
 */
using UnityEngine;

internal class SceneModule
{
	private GameObject mModuleObj;

	private GameObject mPivotObj;

	private float mAngle;

	/// <summary>
	/// Offset from the pivot to the module, captured once in SetupPivot; TranslateTo reuses it
	/// unchanged after rotations.
	/// </summary>
	private Vector3 mRelativePosition = Vector3.zero;

	public SceneModule(GameObject moduleObj)
	{
		this.mModuleObj = moduleObj;
		this.SetupPivot();
	}

	public void TranslateTo(Vector3 position)
	{
		this.mModuleObj.transform.position = position + this.mRelativePosition;
	}

	public void RotateStep(float stepAngle)
	{
		this.mAngle += stepAngle;
		this.mModuleObj.transform.RotateAround(this.mPivotObj.transform.position, new Vector3(1f, 0f, 0f), stepAngle);
	}

	public float GetAngle()
	{
		return this.mAngle;
	}

	/// <summary>
	/// Rotates by the difference to the target, e.g. from 10 to -5 it turns by -15, so the stored
	/// angle and the transform stay in step.
	/// </summary>
	public void SetAngle(float angle)
	{
		this.mModuleObj.transform.RotateAround(this.mPivotObj.transform.position, new Vector3(1f, 0f, 0f), angle - this.mAngle);
		this.mAngle = angle;
	}

	protected void SetupPivot()
	{
		string name = "Pivot";
		Transform pivot = CommonFunc.Find(this.mModuleObj.transform, ref name);
		if (pivot != null)
		{
			this.mPivotObj = pivot.gameObject;
			this.mRelativePosition = this.mModuleObj.transform.position - this.mPivotObj.transform.position;
		}
	}

	/// <summary>
	/// Rotates on top of the current pose and overwrites mAngle, so the two agree only when the
	/// module starts unrotated.
	/// </summary>
	public void Init(float angle)
	{
		this.mAngle = angle;
		this.mModuleObj.transform.RotateAround(this.mPivotObj.transform.position, new Vector3(1f, 0f, 0f), angle);
	}
}
