/*
 * Stores team setups in one static dictionary keyed by an int; each SingleGroup holds a captain
 * UUID, a name, and lists of pet and FaBao UUIDs.
 */
using UnityEngine;

using System.Collections.Generic;

public class SingleGroup
{
    public ulong CaptainCardUUID;
    public string groupName;
    public List<ulong> thisTeamPetLi = new List<ulong>();
    public List<ulong> thisTeamFaBaoLi = new List<ulong>();

}

public class GroupData : MonoBehaviour {

    public static Dictionary<int, SingleGroup> myGroupData = new Dictionary<int, SingleGroup>();

}
