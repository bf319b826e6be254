/*
 * Turns every child of a scene root into a SceneModule and spins them about the X axis as a ring
 * of segments. Each segment that passes the lower angle is recycled to the back of the ring.
 * Movement stays paused until Resume is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SceneModuleMgr
{
	private List<SceneModule> mSceneList = new List<SceneModule>();

	private const float mAngleMaximum = -27f;

	private const float mAngleThreshold = -30f;

	private int mLastIndex;

	private float mLength = 10f;

	private float mRadius;

	private float mSpeed = 1f;

	private float mAngle;

	private bool mbIsPaused = true;

	private float mTimeEpsilon = 1f;

	public void Init(GameObject sceneObjs, float radius = 37f, float length = 10f, float speed = 1f)
	{
		this.mRadius = radius;
		this.mLength = length;
		this.mSpeed = speed;
		if (sceneObjs != null)
		{
			for (int i = 0; i < sceneObjs.transform.childCount; i++)
			{
				SceneModule item = new SceneModule(sceneObjs.transform.GetChild(i).gameObject);
				this.mSceneList.Add(item);
			}
		}
		// Step angle in degrees between neighbours: twice the angle that half a segment length
		// subtends at the radius. With the defaults, length 10 and radius 37, atan(5/37) is about
		// 0.1343 rad; doubled that is 0.2687, and times 57.29578 it gives about 15.39 degrees.
		this.mAngle = (float)Math.Atan((double)(this.mLength * 0.5f / this.mRadius)) * 2f * 57.29578f;
		for (int j = 0; j < this.mSceneList.Count; j++)
		{
			// Module j starts at -27 plus j steps, e.g. -27, -11.61 and 3.78 for three modules
			// with the defaults.
			this.mSceneList[j].Init(-27f + this.mAngle * (float)j);
		}
		// The last child starts as the back of the ring; with no children this is -1.
		this.mLastIndex = this.mSceneList.Count - 1;
	}

	public void Update()
	{
		if (!this.mbIsPaused)
		{
			for (int i = 0; i < this.mSceneList.Count; i++)
			{
				// Each frame turns every module by the same negative angle in degrees: deltaTime
				// times speed times the time factor.
				this.mSceneList[i].RotateStep(-Time.deltaTime * this.mSpeed * this.mTimeEpsilon);
			}
			for (int j = 0; j < this.mSceneList.Count; j++)
			{
				// A module at or below -30 degrees is set one step behind the current back module
				// and becomes the new back, e.g. a module at -30.1 with the back at 15.0 jumps to
				// about 30.39.
				if (this.mSceneList[j].GetAngle() <= -30f)
				{
					this.mSceneList[j].SetAngle(this.mSceneList[this.mLastIndex].GetAngle() + this.mAngle);
					this.mLastIndex = j;
				}
			}
		}
	}

	public void SetSpeed(float speed, float timeEpsilon)
	{
		this.mSpeed = speed;
		this.mTimeEpsilon = timeEpsilon;
	}

	public void Pause()
	{
		this.mbIsPaused = true;
	}

	public void Resume()
	{
		this.mbIsPaused = false;
	}
}
