/*
 * Holds one box's values as public fields with no behaviour; the helper panel's box Init reads its
 * identifier, type and countdown.
 */
using System;

public class EventBoxRecord
{
    public UInt64 mBoxUUID;
    public byte mBoxState;
    public byte mHelpState;

    public UInt32 mBoxType;
    public UInt32 mFindTime;
    public UInt32 mFindUserID;
    public UInt32 mTotalCountDown;
    public UInt32 mCountDown;
    public UInt32 mHelpListSize;

    public string mFindUserName;

    public byte mMapID;
}
