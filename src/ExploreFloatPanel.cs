/*
 * Shows a text bubble that floats above a scene object. The bubble appears after a delay, reveals
 * its text one character at a time and can hide itself after a set time. Popup stores the message
 * and arms the timers while the window is hidden. Each Update waits out the delay, calls ShowMsg
 * to size the background sprites, then grows the visible substring and re-applies the colour tags
 * for each segment. The bubble follows the object given to SetFollowTarget, and Show(false) resets
 * the layout, the timers and the target.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExploreFloatPanel
{
    public delegate void VoidDelegate();
    private GameObject mWndRootObject;
    private UISprite mSprite_Left;
    private UISprite mSprite_Right;
    private UISprite mSprite_Top;
    private UISprite mSprite_Bottom;
    private UILabel mTextLabel;
    private float mDurationTimer = 0f;
    private float mDelayTimer = 0f;

    private Vector3 mTextPosition = Vector3.zero;
    private Vector3 mBoardScale = new Vector3(1f, 1f, 1f);
    private Vector3 mCenterScale = new Vector3(1f, 1f, 1f);
    private Vector3 mSideScale = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// A value of -1 for mDuration or mDelay turns that timer off: Update only checks and advances
    /// a timer whose limit is above -1. So a duration of -1 keeps the bubble up until something
    /// else hides it.
    /// </summary>
    private float mDuration = -1;
    private float mDelay = -1;
    private float mBaseOffet = 8f;
    private string mStrText = string.Empty;
    private int mVoiceID = -1;
    private float mAlpha = 1f;
    private BaseExploreObjMgr mObjMgr = null;
    private Vector3 mOffset = Vector3.zero;
    private string mShowText = string.Empty;
    private float mShowTimer = 0;
    private float mShowDuration = 0;
    private float mShowDelta = 0.03f;
    private bool mbShowText = false;
    private bool mbShowed = false;
    private List<SegColoredFont> mSegColoredFonts = new List<SegColoredFont>();
    public VoidDelegate mCompleteCallback = null;
    private bool mbCompleteCallbackExed = false;
    private UILabel LblEmpty;


    /// <summary>
    /// Looks up each child by name; a missing child leaves its field null. The label's local
    /// position and the scales of the left and top sprites are saved as the defaults that Reset
    /// restores. The panel starts hidden.
    /// </summary>
    public ExploreFloatPanel(GameObject rootObj)
    {
        mWndRootObject = rootObj;
        Transform childTrans = null;
        childTrans = mWndRootObject.transform.Find("Label");
        if (childTrans != null)
        {
            mTextLabel = childTrans.gameObject.GetComponent<UILabel>();
            mTextPosition = mTextLabel.transform.localPosition;
        }
        childTrans = mWndRootObject.transform.Find("BG_Bottom");
        if (childTrans != null)
        {
            mSprite_Bottom = childTrans.gameObject.GetComponent<UISprite>();
        }
        childTrans = mWndRootObject.transform.Find("BG_Left");
        if (childTrans != null)
        {
            mSprite_Left = childTrans.gameObject.GetComponent<UISprite>();
            mSideScale = mSprite_Left.transform.localScale;
        }
        childTrans = mWndRootObject.transform.Find("BG_Right");
        if (childTrans != null)
        {
            mSprite_Right = childTrans.gameObject.GetComponent<UISprite>();
        }
        childTrans = mWndRootObject.transform.Find("BG_Top");
        if (childTrans != null)
        {
            mSprite_Top = childTrans.gameObject.GetComponent<UISprite>();
            mCenterScale = mSprite_Top.transform.localScale;
        }
        childTrans = mWndRootObject.transform.Find("LblEmpty");
        if (childTrans != null)
        {
            LblEmpty = childTrans.gameObject.GetComponent<UILabel>();
        }
        Show(false);
    }



    /// <summary>
    /// Puts the timers, alpha, sprite scales and label position back to the constructor's saved
    /// values and drops the follow target. A later Popup therefore needs SetFollowTarget again.
    /// </summary>
    private void Reset()
    {
        mDuration = -1;
        mDelay = -1;
        mDelayTimer = 0f;
        mDelayTimer = 0f;
        mAlpha = 1f;
        if (mSprite_Top)
        {
            mSprite_Top.transform.localScale = mCenterScale;
        }
        if (mSprite_Left)
        {
            mSprite_Left.transform.localScale = mSideScale;
        }
        if (mSprite_Right)
        {
            mSprite_Right.transform.localScale = mSideScale;
        }
        if (mTextLabel)
        {
            mTextLabel.transform.localPosition = mTextPosition;
        }
        mObjMgr = null;
        mOffset = Vector3.zero;
    }
    /// <summary>
    /// Without a target that has a top transform, Update hides and resets the panel, which also
    /// clears any pending delay. A popup only appears if this has been set.
    /// </summary>
    public void SetFollowTarget(BaseExploreObjMgr objMgr, Vector3 offset)
    {
        mObjMgr = objMgr;
        mOffset = offset;
    }
    public void Show(bool bShow)
    {
        if (mWndRootObject)
        {
            mWndRootObject.SetActive(bShow);
        }
        if (!bShow)
        {
            Reset();
        }
        mbShowText = bShow;
        mbShowed = bShow;
    }

    public void Update()
    {
        if (mbShowed)
        {
            if (mDuration > -1)
            {
                // The check runs before the increment, so the bubble hides on the first frame
                // after the timer has passed the limit.
                if (mDurationTimer > mDuration)
                {
                    Show(false);
                }
                mDurationTimer += Time.deltaTime;
            }
        }
        else
        {
            if (mDelay > -1)
            {
                if (mDelayTimer > mDelay)
                {
                    ShowMsg(mStrText);
                    Show(true);
                }
                mDelayTimer += Time.deltaTime;
            }
        }
        if (mObjMgr != null && mObjMgr.GetMainObjTopTrans() != null)
        {
            Vector3 viewportPos = Camera.main.WorldToViewportPoint(mObjMgr.GetMainObjTopTrans().position + mOffset);
            var z = mWndRootObject.transform.position.z;
            // Only x and y come from the UI camera, with a fixed depth of 0.5, so the root keeps
            // its own z.
            Vector3 uiPos = GameApp.GetUIManager().GetUICamera().ViewportToWorldPoint(new Vector3(viewportPos.x, viewportPos.y, 0.5f));
            mWndRootObject.transform.position = new Vector3(uiPos.x, uiPos.y, z);
        }
        else
        {
           Show(false);
        }
        LblEmpty.text = mShowText;
        if (mbShowed)
        {
            // Example: a 10-character text has mShowDuration 0.3 s. At mShowTimer 0.15, progress
            // is 0.5 and the first 5 characters show. Min caps the substring at the text length
            // once progress passes 1.
            float progress = mShowTimer / mShowDuration;
            mTextLabel.text = mShowText.Substring(0, Mathf.Min((int)(progress * mShowText.Length), mShowText.Length));
            // Runs once per Popup, on the first frame after the reveal time has been passed.
            if (progress > 1f && mbCompleteCallbackExed == false && mCompleteCallback != null)
            {
                mbCompleteCallbackExed = true;
                mCompleteCallback();
            }
            mShowTimer += Time.deltaTime;
        }
        ColorText();
    }
    /// <summary>
    /// Inserts a white tag at each segment's clamped end position and the segment's colour tag at
    /// its start, but only for segments whose start the visible text has reached. Working from the
    /// last segment down, end tag before start tag, keeps earlier indices valid when segments are
    /// listed in ascending order.
    /// </summary>
    private void ColorText()
    {
        for (int i = mSegColoredFonts.Count - 1; i >= 0; i--)
        {
            if (mTextLabel.text.Length > mSegColoredFonts[i].mStartPos)
            {
                mTextLabel.text = mTextLabel.text.Insert(Mathf.Min(mSegColoredFonts[i].mEndPos, mTextLabel.text.Length), FontMgr.GetFontColorStr(FontMgr.eFontColor.White));
                mTextLabel.text = mTextLabel.text.Insert(mSegColoredFonts[i].mStartPos, FontMgr.GetFontColorStr(mSegColoredFonts[i].mFontColor));
            }
        }
    }
    /// <summary>
    /// The alpha goes to all four background sprites. The label is not faded; it is switched off at
    /// alpha 0.7 or below.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        mAlpha = alpha;
        if (mTextLabel != null)
        {
            if (alpha > 0.7f)
            {
                mTextLabel.enabled = true;
            }
            else
            {
                mTextLabel.enabled = false;
            }
        }
        mSprite_Bottom.alpha = mAlpha;
        mSprite_Left.alpha = mAlpha;
        mSprite_Right.alpha = mAlpha;
        mSprite_Top.alpha = mAlpha;
    }

    /// <summary>
    /// Measures the full text to size the bubble, then empties the label so the reveal in Update
    /// starts from nothing.
    /// </summary>
    private void ShowMsg(string strText)
    {
        mbShowed = true;
        mShowText = strText;
        mTextLabel.text = strText;
        // Example: relativeSize (12, 1) with font size 20 gives unitSize (240, 20). With a centre
        // width of 100, each side is (240 - 100 - 32) / 2 = 54, and the sprites get height 20 + 8
        // = 28.
        Vector2 unitSize = mTextLabel.relativeSize * mTextLabel.font.dynamicFontSize;
        float sideSizeX = (unitSize.x - mCenterScale.x - 32f) * 0.5f;
        // Text with fewer characters than its measured width in units instead gets half a font
        // size per character on each side.
        if (mTextLabel.text.Length < mTextLabel.relativeSize.x)
        {
            sideSizeX = mTextLabel.text.Length * mTextLabel.font.dynamicFontSize * 0.5f;
        }
        mTextLabel.text = string.Empty;
        mSprite_Right.transform.localScale = new Vector3(sideSizeX, unitSize.y + mBaseOffet, mSprite_Right.transform.localScale.z);
        mSprite_Left.transform.localScale = new Vector3(sideSizeX, unitSize.y + mBaseOffet, mSprite_Left.transform.localScale.z);
        mSprite_Top.transform.localScale = new Vector3(mCenterScale.x, unitSize.y + mBaseOffet, mSprite_Top.transform.localScale.z);
        // Places the bottom sprite under the top sprite, 0.49 of the top sprite's new height below
        // it.
        mSprite_Bottom.transform.localPosition = new Vector3(mSprite_Top.transform.localPosition.x, mSprite_Top.transform.localPosition.y - mSprite_Top.transform.localScale.y * 0.49f, 0);
        if (mObjMgr != null && mObjMgr.GetMainObjTopTrans() != null)
        {
            Vector3 viewportPos = Camera.main.WorldToViewportPoint(mObjMgr.GetMainObjTopTrans().position + mOffset);
            var z = mWndRootObject.transform.position.z;
            Vector3 uiPos = GameApp.GetUIManager().GetUICamera().ViewportToWorldPoint(viewportPos);
            mWndRootObject.transform.position = new Vector3(uiPos.x, uiPos.y, z);
        }
        else
        {
            var z = mWndRootObject.transform.position.z;
            Vector3 uiPos = GameApp.GetUIManager().GetUICamera().ViewportToWorldPoint(new Vector3(0.5f, 0.6f, 0.5f));
            mWndRootObject.transform.position = new Vector3(uiPos.x, uiPos.y, z);
        }
    }

    /// <summary>
    /// Hides the root and arms a new message. Clearing mbShowed sends Update down the delay branch,
    /// and the segments are copied so later edits to the caller's array do not reach this panel.
    /// </summary>
    public void Popup(string strText, SegColoredFont[] segColoredFonts = null, VoidDelegate completeCallback = null, int voiceID = -1, float delay = 0f, float duration = -1)
    {
        if (mWndRootObject)
        {
            mWndRootObject.SetActive(false);
        }
        mStrText = strText;
        mVoiceID = voiceID;
        mDelay = delay;
        mDuration = duration;
        mDelayTimer = 0f;
        mDurationTimer = 0f;
        mShowDuration = strText.Length * mShowDelta;
        mShowTimer = 0f;
        mbShowed = false;
        mbShowText = false;
        mSegColoredFonts.Clear();
        if (segColoredFonts != null)
        {
            for (int i = 0; i < segColoredFonts.Length; i++)
            {
                mSegColoredFonts.Add(new SegColoredFont(segColoredFonts[i]));
            }
        }
        mCompleteCallback = completeCallback;
        mbCompleteCallbackExed = false;
    }
}
