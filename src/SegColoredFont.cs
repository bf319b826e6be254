/*
 * Holds one coloured span of a floating panel's text: a font colour plus the start and end
 * character positions where ExploreFloatPanel inserts colour tags.
 */
using UnityEngine;

public class SegColoredFont{
    public FontMgr.eFontColor mFontColor;
    public int mStartPos;
    public int mEndPos;
    public SegColoredFont()
    {
        mFontColor = FontMgr.eFontColor.White;
        mStartPos = -1;
        mEndPos = -1;
    }
    public SegColoredFont(FontMgr.eFontColor fontColor, int startP, int endP)
    {
        mFontColor = fontColor;
        mStartPos = startP;
        mEndPos = endP;
    }
    /// <summary>
    /// ExploreFloatPanel.Popup uses this copy constructor to keep copies of its own.
    /// </summary>
    public SegColoredFont(SegColoredFont otherItem)
    {
        mFontColor = otherItem.mFontColor;
        mStartPos = otherItem.mStartPos;
        mEndPos = otherItem.mEndPos;
    }
}
