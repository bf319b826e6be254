
//每一次消息特有的数据，全部放在这里！
public class ContestEventData : BaseExploreEventData
{
    public int mEncounterMode;
    public int mFriendID;
    public string mFriendName = string.Empty;
    public long[] mCharIDs = { -1, -1, -1 };      //该好友的队长及替补队长的charID(索引0是队长)
    public string mGreetingWords = string.Empty;
    public ContestEventOp mEventResult;

    public int mDebrisID;
	
	public bool mbWin;
    public int mFriendLevel;

    public ContestEventData()
    {
    }

    /// <summary>
    /// Reorders the three IDs so the captain is always at index 0 and the other two keep their
    /// original order; for example, capatinPos 2 turns (a, b, c) into (c, a, b). Any other position
    /// leaves the array as it was.
    /// </summary>
    public void SetCharID(int id, string name, int capatinPos, uint charID0, uint charID1, uint charID2, string greetingWords, int friendLevel)
    {
        mFriendID = id;
        mFriendName = name;
        mFriendLevel = friendLevel;
        switch (capatinPos)
        {
            case 0:
                {
                    mCharIDs[0] = charID0;
                    mCharIDs[1] = charID1;
                    mCharIDs[2] = charID2;
                }
                break;
            case 1:
                {
                    mCharIDs[0] = charID1;
                    mCharIDs[1] = charID0;
                    mCharIDs[2] = charID2;
                }
                break;
            case 2:
                {
                    mCharIDs[0] = charID2;
                    mCharIDs[1] = charID0;
                    mCharIDs[2] = charID1;
                }
                break;
        }

        mGreetingWords = greetingWords;
    }

    public bool IsCharIDValid()
    {
        // True when any ID is positive; the initial -1 values and the zeros written by
        // ResetCharIDs both give false.
        return mCharIDs[0] > 0 || mCharIDs[1] > 0 || mCharIDs[2] > 0;
    }

    public void ResetCharIDs()
    {
        // Zeroes every slot, so a later IsCharIDValid returns false until SetCharID stores
        // positive IDs.
        for (int i = 0; i < mCharIDs.Length; ++i)
        {
            mCharIDs[i] = 0;
        }
    }
}
