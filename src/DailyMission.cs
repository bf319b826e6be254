/*
 * One daily mission's index, type, claimed flag and progress count.
 */
using UnityEngine;

public class DailyMission {
	public int mMissionIndex;
	public int mTypeIndex;
	public int mIsGot;
	public int mPassNum;
}
