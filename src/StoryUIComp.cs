/*
 * A dialogue display driven by a per-frame stage machine, with StoryUIItem wrapping one element's
 * object, main label, sprite and optional sub label. Start builds three items (dialog, left name,
 * right name) and hides them. ShowFullscreenText loads the localized talk, arms the duration and
 * callback, and enables the machine. Update then handles the current StoryStage each frame and
 * moves on by incrementing the stage value in JumpToNextStage. Clicks during the reveal or
 * displayed stages advance one stage.
 */
using UnityEngine;

public class StoryUIItem
{
    private GameObject mObject;

    private UILabel mLabel;
    private UISprite mSprite;
    private UILabel mSubLabel;
    private UISprite mBackground;
    private UILabel LblEmpty;

    private bool mbUseSubLabel;

    /// <summary>
    /// World position captured at construction; ResetPos returns to it after any Move calls.
    /// </summary>
    private Vector3 mOrgPos = Vector3.zero;

    private float mEpsilon = 1.0f;

    /// <summary>
    /// Full text kept so SetEpsilon can reveal a growing prefix of it.
    /// </summary>
    private string mOrgText = string.Empty;

    public StoryUIItem(GameObject obj, UILabel label, UISprite sprite, UILabel subLabel, UISprite background,UILabel lblEmpty)
    {
        mObject = obj;
        mLabel = label;
        mSprite = sprite;
        mSubLabel = subLabel;
        mBackground = background;

        // Read before any Move, so the item should be built while its object is at rest.
        mOrgPos = mObject.transform.position;

        // Items start with the main label shown and the sprite hidden at zero alpha.
        UseSubLabel(false);
        LblEmpty = lblEmpty;

    }

    public void UseSubLabel(bool bUseSubLabel)
    {
        mbUseSubLabel = bUseSubLabel;
        // Sub-label mode hides the main label and shows the sprite at full alpha; normal mode does
        // the reverse and zeroes the sprite alpha.
        if (mbUseSubLabel)
        {
            mLabel.enabled = false;
            if (mSubLabel != null)
            {
                mSubLabel.enabled = true;
            }
            mSprite.enabled = true;
            mSprite.alpha = 1.0f;
        }
        else
        {
            mLabel.enabled = true;
            if (mSubLabel != null)
            {
                mSubLabel.enabled = false;
            }
            mSprite.enabled = false;
            mSprite.alpha = 0.0f;
        }
    }

    public void Active(bool bActive)
    {
        // Toggles the object, its label and its sprite; the sub label's enabled state is left as
        // it was.
        mObject.SetActive(bActive);
        mLabel.enabled = bActive;
        mSprite.enabled = bActive;
    }

    public void SetAlpha(float alpha)
    {
        mLabel.alpha = alpha;
        mSprite.alpha = alpha;
        mSubLabel.alpha = alpha;
    }

    public void Move(Vector3 moveDelta)
    {
        mObject.transform.position += moveDelta;
    }

    public void ResetPos()
    {
        mObject.transform.position = mOrgPos;
    }

    public void SetText(string strText, bool useEpsilon = false)
    {
        mOrgText = strText;

        // With useEpsilon the labels start empty for SetEpsilon to fill over time; otherwise the
        // full text shows at once.
        if (useEpsilon)
        {
            mLabel.text = string.Empty;
            mSubLabel.text = string.Empty;
        }
        else
        {
            mLabel.text = strText;
            mSubLabel.text = string.Empty;
        }
    }

    public void SetEpsilon(float epsilon)
    {
        // Shows the first Length*epsilon characters, truncated; for example, 10 characters at
        // epsilon 0.35 show 3. An epsilon above 1 would run past the string and throw.
        mLabel.text = mOrgText.Substring(0, (int)(mOrgText.Length * epsilon));

        string SubText = string.Empty;
        // Adds one placeholder wrapped in NGUI [RRGGBB] colour tags per hidden character; with 3
        // of 10 shown, seven follow the visible text in the sub label.
        for (int i = 0; i < mOrgText.Length - mLabel.text.Length; ++i)
        {
            SubText += "[000000]。[FFFFFF]";
        }

        mSubLabel.text = mLabel.text + SubText;
        // LblEmpty always gets the full text, whatever the reveal progress.
        LblEmpty.text = mOrgText;
    }
}

public class StoryUIComp : MonoBehaviour
{
    public GameObject Object_Dialog;
    public GameObject Object_Left;
    public GameObject Object_Right;

    public UILabel Label_Dialog;
    public UILabel Label_Left;
    public UILabel Label_Right;
    public UILabel Label_Text;

    public UISprite Sprite_Dialog;
    public UISprite Sprite_Left;
    public UISprite Sprite_Right;
    public UISprite Sprite_Background;

    public GameObject ClickObj;

    public UILabel LblEmpty;
    /// <summary>
    /// Seconds of reveal per character; InitString multiplies it by the text length, so 20
    /// characters take 2 seconds.
    /// </summary>
    private const float mCharFadeDelta = 0.1f;

    private LogicBaseFNode.NodeDoneCallback mStoryOverCallback;

    private StoryUIItem mDialogItem;
    private StoryUIItem mNameLeftItem;
    private StoryUIItem mNameRightItem;

    /// <summary>
    /// Starts at the enum's default value; Over resets it to eFlyingIn for the next run.
    /// </summary>
    private StoryStage mStoryStage;

    private float mFlyTime = 1.0f;
    private float mFlyTimer;
    private float mCharFadeTime;
    private float mCharFadeTimer;

    private bool mbFlyIn;

    private bool mbFlyOut;

    /// <summary>
    /// A value of zero or below makes the displayed stage wait for a click instead of a timer.
    /// </summary>
    private float mDuration = -1.0f;
    private float mDurationTimer;

    private bool mbEnabled;

    private int mTalkID = -1;

    private void Start()
    {
        // Clicks act only in the reveal and displayed stages.
        UIEventListener.Get(ClickObj).onClick = OnScreenClicked;

        // Only the dialog item gets a sub label; the name items pass null.
        mDialogItem = new StoryUIItem(Object_Dialog, Label_Dialog, Sprite_Dialog, Label_Text, Sprite_Background,LblEmpty);
        mNameLeftItem = new StoryUIItem(Object_Left, Label_Left, Sprite_Left, null, Sprite_Background, LblEmpty);
        mNameRightItem = new StoryUIItem(Object_Right, Label_Right, Sprite_Right, null, Sprite_Background, LblEmpty);

        // Hidden until ShowFullscreenText is called.
        Show(false);
    }

    private void Update()
    {
        // While disabled no stage runs, so the machine stays at the stage Over left it on.
        if (!mbEnabled)
        {
            return;
        }
        switch (mStoryStage)
        {
            case StoryStage.eFlyingIn:
                // With mbFlyIn false this stage advances on its first frame with no fade;
                // ShowFullscreenText always clears the flag.
                if (mbFlyIn)
                {
                    if (mFlyTimer < mFlyTime)
                    {
                        mFlyTimer += Time.deltaTime;
                        // Alpha rises toward 1 over mFlyTime, one second by default; the timer is
                        // increased first, so the last ratio can go slightly past 1.
                        float epsilon = mFlyTimer / mFlyTime;
                        SetItemsAlpha(epsilon);
                    }
                    else
                    {
                        JumpToNextStage();
                    }
                }
                else
                {
                    JumpToNextStage();
                }
                break;
            case StoryStage.eDisplaying:
                // Example: 20 characters give a 2 second reveal, and at 0.5 s SetEpsilon(0.25)
                // shows 5 characters. Only InitString resets this timer.
                if (mCharFadeTimer < mCharFadeTime)
                {
                    float epsilon = mCharFadeTimer / mCharFadeTime;
                    mDialogItem.SetEpsilon(epsilon);
                    mCharFadeTimer += Time.deltaTime;
                }
                else
                {
                    JumpToNextStage();
                }
                break;
            case StoryStage.eDisplayed:
                // Reapplies the full text every frame, which also completes a reveal cut short by
                // a click.
                mDialogItem.SetEpsilon(1.0f);

                if (mDuration > 0.0f)
                {
                    // Checked before the increment, so the stage ends on the first frame after
                    // more than mDuration seconds have built up.
                    if (mDurationTimer > mDuration)
                    {
                        JumpToNextStage();
                    }
                    mDurationTimer += Time.deltaTime;
                }

                break;
            case StoryStage.eFlyingOut:
                // Uses the same timer as fly-in; JumpToNextStage zeroed it when the previous stage
                // ended.
                if (mbFlyOut)
                {
                    if (mFlyTimer < mFlyTime)
                    {
                        mFlyTimer += Time.deltaTime;
                        float epsilon = mFlyTimer / mFlyTime;
                        SetItemsAlpha(1.0f - epsilon);
                    }
                    else
                    {
                        JumpToNextStage();
                    }
                }
                else
                {
                    JumpToNextStage();
                }
                break;
            case StoryStage.eCallback:
                // Over runs first, so a callback that starts a new text finds the machine reset
                // and is not undone afterwards.
                Over();
                if (mStoryOverCallback != null)
                {
                    mStoryOverCallback();
                }
                break;
            case StoryStage.eOver:
                Over();
                break;
        }
    }

    private void Over()
    {
        // Resets to the first stage and stops Update; the items stay visible because Show is not
        // called here.
        mStoryStage = StoryStage.eFlyingIn;
        mbEnabled = false;
    }

    private void JumpToNextStage()
    {
        // Every stage change clears the fly timer, so each fly stage starts from zero.
        mFlyTimer = 0.0f;
        mStoryStage++;
    }

    public void SetItemsAlpha(float alpha)
    {
        mDialogItem.SetAlpha(alpha);
        mNameLeftItem.SetAlpha(alpha);
        mNameRightItem.SetAlpha(alpha);
    }

    private void OnScreenClicked(GameObject go)
    {
        // Only the reveal and displayed stages react, each advancing one stage; fly stages and the
        // callback ignore clicks.
        switch (mStoryStage)
        {
            case StoryStage.eDisplaying:
                {
                    JumpToNextStage();
                    break;
                }
            case StoryStage.eDisplayed:
                {
                    JumpToNextStage();
                    break;
                }
        }
    }

    private void InitString(int charID, int talkID)
    {
        mTalkID = talkID;

        // A negative charID, as ShowFullscreenText passes, leaves the name items untouched.
        if (charID >= 0)
        {
            mNameLeftItem.SetText(GameApp.GetLocalization().GetText("StoryCharLocal", charID), false);
            mNameRightItem.SetText(GameApp.GetLocalization().GetText("StoryCharLocal", charID), false);
        }

        // 剧情文字
        string talk = GameApp.GetLocalization().GetText("StoryTalkLocal", talkID);
        // Loaded with useEpsilon true, so the dialog stays empty until the reveal stage fills it.
        mDialogItem.SetText(talk, true);

        // Reveal time grows with text length; an empty talk gives 0, and the reveal stage then
        // advances on its first frame.
        mCharFadeTime = mCharFadeDelta * talk.Length;
        mCharFadeTimer = 0.0f;
    }

    public void ShowFullscreenText(int talkID, float duration, LogicBaseFNode.NodeDoneCallback callback)
    {
        InitString(-1, talkID);

        // Full-screen text skips both fly stages.
        mbFlyIn = false;
        mbFlyOut = false;

        mDuration = duration;
        mDurationTimer = 0.0f;

        mStoryOverCallback = callback;

        mbEnabled = true;
        Show(true);
        // Switches the dialog to its sub label, where SetEpsilon writes the text with
        // placeholders.
        mDialogItem.UseSubLabel(true);
    }
   

    private void Show(bool bShow)
    {
        // Toggles only the three objects; labels and sprites keep their enabled states.
        Object_Dialog.SetActive(bShow);
        Object_Left.SetActive(bShow);
        Object_Right.SetActive(bShow);
    }
}
