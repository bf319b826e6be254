/*
 * Holds one star reward row as five integer fields, with no behaviour.
 */
using UnityEngine;

public class StarRewardData
{
	public int MapID;
	public int ID;
	public int CardID;
	public int CardLevel;
	public int StarCost;
}
