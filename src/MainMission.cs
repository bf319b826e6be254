/*
 * One main mission's index and state; a positive state counts toward ComplateMainLast.
 */
using UnityEngine;

public class MainMission {
	public int mMissionIndex;
	public int mState;
}
