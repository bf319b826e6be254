/*
 * Plain holder for a character's friend IDs, name and two flags.
 */
using UnityEngine;

public class CharInitData
{
    public uint mFriendID = 0;
    public uint mFriendDBID = 0;
    public string mFriendName;
    public bool mbSelfChar = false;
    public bool mbFriend = false;
}
