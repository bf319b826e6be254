/*
 * Plays a story sequence in two modes chosen by the static count of SetText calls: text typed
 * character by character into an unrolling scroll, and dialogue panels that each show a speaker
 * model with a name and a line. SetText loads the text, the dialogue entries and the finishing
 * callback. FixedUpdate advances the typing on a clock, and taps on TipCollider, routed to
 * TipUponWord, release a pause, speed the typing up or advance the sequence. On the first call the
 * scroll types first and the dialogue follows; on the second call the dialogue plays first and the
 * scroll opens after it. When both are done the callback runs and the object destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class openMapJuanZhou : MonoBehaviour
{
    /// <summary>
    /// Static, so it counts SetText calls across all instances; the values 1 and 2 select the
    /// before-scroll and after-scroll modes, and other values match neither branch.
    /// </summary>
    public static int BeLoadTime = 0;

    public delegate void CallBackMethed();
    /// <summary>
    /// Set by SetText and invoked when the sequence ends, each time just before the object destroys
    /// itself.
    /// </summary>
    public event CallBackMethed myCallBack;
    /// <summary>
    /// Page layout in character cells: 7 per column and 11 columns, so a page holds 77; cell n
    /// starts a new column when n % 7 is 0.
    /// </summary>
    const int mColumnSize = 7;
    const int mColumnNums = 11;
    const int mPageSize = 77;

    public Transform JuanZhouLeft;

    
    public Transform JuanZhouRight;
    /// <summary>
    /// True while FixedUpdate is typing; during that time taps release a pause or speed up the
    /// typing instead of advancing the sequence.
    /// </summary>
    bool TextMoveEnable;

   

    
   
    /// <summary>
    /// Seconds on the typing clock; the next character is due once it passes CountIndex *
    /// CutTimeSpeed + 0.8.
    /// </summary>
    float TimeDis;
   
    /// <summary>
    /// Cell index of the next character, counted across pages; markup undoes its own increment so
    /// it takes no cell.
    /// </summary>
    int CountIndex;
    /// <summary>
    /// Raw character count including markup, used only for the end-of-text time thresholds.
    /// </summary>
    int MaxCount;
    /// <summary>
    /// All labels under LabelParent; text is appended only to the first, while CheckPage clears
    /// every one.
    /// </summary>
    UILabel[] myUIlabelArray;

    public GameObject FadeButton;
    public GameObject LabelParent;
    /// <summary>
    /// 剧情对白
    /// </summary>
    public UILabel IntroWard1;
    public UILabel IntroWard2;
    public UILabel NameText1;
    public UILabel NameText2;
    public Transform Modle1Pos;
    public Transform Modle2Pos;

    Pet Apet1;
    Pet Apet2;
    GameObject Modle1;
    GameObject Modle2;
    public BoxCollider TipCollider;
    /// <summary>
    /// Characters still to type, consumed from the front by ProcessString.
    /// </summary>
    List<char> allWords = new List<char>();
    /// <summary>
    /// Dialogue entries still to show; bothTalkOver displays the head entry, and each use removes
    /// it.
    /// </summary>
    List<xuZhangSingleGuide> thisTimeXunZhangDic = new List<xuZhangSingleGuide>();

    /// <summary>
    /// Colour tag put in front of every emitted character so each keeps the last colour read; it is
    /// replaced when a six-digit hex tag is parsed.
    /// </summary>
    string mLastColorEncode = "[ffffff]";
    /// <summary>
    /// Set once the last cell of a page is reached; FixedUpdate stops typing until a tap clears it.
    /// </summary>
    bool mbIsPageFull = false;
    void Awake()
    {
        // In the prologue scene, hides the prologue window background if that object exists.
        if (GameApp.GetScenesManager().CurrentScene as PrologueScene)
        {
            if (GameObject.Find("PrologueWnd/Anchor-Center/Background")) 
            {
                GameObject.Find("PrologueWnd/Anchor-Center/Background").SetActive(false);
            }
        }    
    }
     void OnDestory()
    {
        if (GameApp.GetScenesManager().CurrentScene as PrologueScene)
        {
            goScene.SetActive(true);
        }
        JuanZhouLeft = null;
        JuanZhouRight = null;
        TipCollider = null;
        myCallBack = null;
    }
    GameObject goScene;
    /// <summary>
    /// Tap handler registered in SetText. In mode 1, while text is typing, a tap releases a
    /// full-page pause or else switches to the fast speed; once typing is done, the first tap rolls
    /// the scroll away and later taps step through the dialogue. Mode 2 steps through the dialogue
    /// first, then opens the scroll, and closes everything after typing ends.
    /// </summary>
    void TipUponWord(GameObject go)
    {
        if (BeLoadTime == 1)
        {
            if (TextMoveEnable)
            {
                // During a full-page pause a tap only resumes typing; CheckPage clears the next
                // page when the next character falls due.
                if (allWords.Count > 0 && mbIsPageFull)
                {
                    mbIsPageFull = false;
                    return;
                }

                // The first other tap sets 0.005 s per cell and puts the clock exactly at the
                // current character's due time, so the rest appears almost at once; the guard
                // stops later taps from resetting the clock. For example, at CountIndex 20 TimeDis
                // becomes 0.1 + 0.8 = 0.9, and cell 21 is due at 0.905.
                if (CutTimeSpeed != 0.005f)
                {
                    CutTimeSpeed = 0.005f;
                    TimeDis = CountIndex * CutTimeSpeed + (0.8f);
                }
                return;
            }
            else
            {
                // If LabelParent still exists, the scroll has not been closed yet: this tap
                // destroys the text and the button and tweens the x scale of both halves to 1 over
                // 0.3 s. The halves are destroyed 0.4 s later, after the tween ends.
                if (LabelParent)
                {
                    DestroyImmediate(LabelParent);
                    LabelParent = null;
                    DestroyImmediate(FadeButton);
                    FadeButton = null;

                    TweenScale.Begin(JuanZhouLeft.gameObject, 0.3f, new Vector3(1f, 321f, 1f));
                    TweenScale.Begin(JuanZhouRight.gameObject, 0.3f, new Vector3(1f, 321f, 1f));
                    Object.Destroy(JuanZhouLeft.gameObject, 0.4f);
                    Object.Destroy(JuanZhouRight.gameObject, 0.4f);


                    // SetText already loaded the head entry into the panels while they were
                    // hidden. Here that entry is removed, and only the panels of speakers that
                    // have text are revealed; if neither speaker has text, the sequence ends.
                    if (thisTimeXunZhangDic.Count > 0)
                    {
                        thisTimeXunZhangDic.RemoveAt(0);
                        if (IntroWard1.text.Length == 0 && IntroWard2.text.Length == 0)
                        {
                            myCallBack();
                            DestroyImmediate(gameObject);
                        }
                        else
                        {
                            if (IntroWard1.text.Length != 0)
                            {
                                Modle1Pos.parent.gameObject.SetActive(true);
                            }
                            if (IntroWard2.text.Length != 0)
                            {
                                Modle2Pos.parent.gameObject.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        myCallBack();
                        DestroyImmediate(gameObject);
                    }

                }
                else
                {
                    // With the scroll gone, each tap shows the head entry and removes it, so the
                    // list drains one entry per tap; an empty list ends the sequence.
                    if (thisTimeXunZhangDic.Count > 0)
                    {
                        bothTalkOver();
                        thisTimeXunZhangDic.RemoveAt(0);
                    }
                    else
                    {
                        myCallBack();
                        DestroyImmediate(gameObject);
                    }
                }
            }
        }
        // Mode 2 runs the dialogue first: while entries remain, each tap shows and removes the
        // head entry without touching the scroll.
        if (BeLoadTime == 2)
        {
            if (thisTimeXunZhangDic.Count > 0)
            {
                bothTalkOver();
                thisTimeXunZhangDic.RemoveAt(0);
                return;
            }
            // SetText hid the scroll halves, so this is the first tap after the dialogue. If there
            // is text, the halves reopen to x scale 270 over 0.5 s and typing starts with the
            // panels hidden; if there is none, the sequence ends.
            if (JuanZhouLeft.gameObject.activeInHierarchy == false)
            {
                if (allWords.Count > 0)
                {
                    JuanZhouLeft.gameObject.SetActive(true);
                    JuanZhouRight.gameObject.SetActive(true);

                    TweenScale.Begin(JuanZhouLeft.gameObject, 0.5f, new Vector3(270f, 321f, 1f));
                    TweenScale.Begin(JuanZhouRight.gameObject, 0.5f, new Vector3(270f, 321f, 1f));
                    TextMoveEnable = true;
                    Modle1Pos.parent.gameObject.SetActive(false);
                    Modle2Pos.parent.gameObject.SetActive(false);
                }
                else
                {
                    myCallBack();
                    DestroyImmediate(gameObject);
                }
            }

            // The same tap falls through to here after opening the scroll, so it also switches to
            // the fast speed. TimeDis = CountIndex * 0.005 + 0.2 leaves about 0.6 s before the
            // next character: at CountIndex 0 the clock is 0.2 and the first character is due past
            // 0.8.
            if (TextMoveEnable)
            {
                if (allWords.Count > 0 && mbIsPageFull)
                {
                    mbIsPageFull = false;
                    return;
                }

                if (CutTimeSpeed != 0.005f)
                {
                    CutTimeSpeed = 0.005f;
                    TimeDis = CountIndex * CutTimeSpeed + (0.2f);
                }
                return;
            }
            else
            {
                // Typing has finished: the scroll halves close and are destroyed as in mode 1, and
                // the sequence ends at once because the dialogue has already played.
                if (LabelParent)
                {
                    DestroyImmediate(LabelParent);
                    LabelParent = null;
                    DestroyImmediate(FadeButton);
                    FadeButton = null;

                    TweenScale.Begin(JuanZhouLeft.gameObject, 0.3f, new Vector3(1f, 321f, 1f));
                    TweenScale.Begin(JuanZhouRight.gameObject, 0.3f, new Vector3(1f, 321f, 1f));
                    Object.Destroy(JuanZhouLeft.gameObject, 0.4f);
                    Object.Destroy(JuanZhouRight.gameObject, 0.4f);


                    myCallBack();
                    DestroyImmediate(gameObject);
                }
            }

        }
    }

    /// <summary>
    /// Runs before each character is appended. It flags the page as full when the character about
    /// to be written takes the page's last cell (CountIndex 76, 153, ...), and it empties all
    /// labels when CountIndex starts a page (0, 77, ...). For example, after cell 76 is written
    /// CountIndex becomes 77; typing then waits for a tap, and the next call clears the page.
    /// </summary>
    void CheckPage()
    {
        if (CountIndex > 0 && (CountIndex + 1) % mPageSize == 0)
            mbIsPageFull = true;

        if (CountIndex % mPageSize == 0)
        {
            for (int i = 0; i < myUIlabelArray.Length; ++i)
            {
                myUIlabelArray[i].text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Accepts 0-9 and a-f in either case; used to recognise colour tags.
    /// </summary>
    bool IsHexChar(char charValue)
    {
        return (charValue >= '0' && charValue <= '9') ||
            (charValue >= 'a' && charValue <= 'f') ||
                (charValue >= 'A' && charValue <= 'F');
    }

    /// <summary>
    /// Takes the next character off allWords and returns it with the current colour prefix;
    /// allWords must not be empty, which FixedUpdate checks first. Escape and tag sequences consume
    /// further characters and adjust CountIndex so that they fill no cell or skip cells.
    /// </summary>
    string ProcessString()
    {
        string retString = string.Empty;
        char wordChar = allWords[0];
        allWords.RemoveAt(0);

        retString = wordChar.ToString();
        switch (wordChar)
        {
            // A backslash also consumes the character after it; only a backslash followed by n is
            // treated as a line break.
            case '\\':
                {
                    wordChar = allWords[0];

                    allWords.RemoveAt(0);

                    if (wordChar == 'n')
                    {
                        retString =
                            string.Empty;

                        // A break in mid-column jumps to the cell before the next column start, so
                        // FixedUpdate's increment lands on that start. For example, CountIndex 10
                        // gives (10 / 7 + 1) * 7 - 1 = 13, and the increment to 14 opens a new
                        // column. At 75 the jump gives 76, the page's last cell, so the page is
                        // flagged as full.
                        if (CountIndex % mColumnSize != 0)
                        {
                            CountIndex = (CountIndex / mColumnSize + 1) * mColumnSize - 1;
                            if ((CountIndex + 1) % mPageSize == 0)
                                mbIsPageFull = true;
                        }
                        else
                        {
                            // At a column start the break is absorbed: the decrement cancels the
                            // coming increment, so no empty column is left.
                            --CountIndex;
                        }

                        // Moves the clock forward so that the cells skipped by the jump, each
                        // adding CutTimeSpeed to the due time, do not stall the next character.
                        TimeDis += (0.5f);
                    }
                }
                break;
            case '[':
                {
                    // A colour tag is [ followed by six hex digits and ]; the lookahead needs at
                    // least seven remaining characters. Anything else falls through, and the [ is
                    // shown as text.
                    if (allWords.Count >= 7)
                        if ((allWords[6] == ']') &&
                            (IsHexChar(allWords[0])) &&
                                (IsHexChar(allWords[1])) &&
                                    (IsHexChar(allWords[2])) &&
                                        (IsHexChar(allWords[3])) &&
                                            (IsHexChar(allWords[4])) &&
                                                (IsHexChar(allWords[5]))
                           )
                        {
                            retString = "[" + allWords[0] + allWords[1] + allWords[2] + allWords[3] + allWords[4] + allWords[5] + "]";
                            allWords.RemoveAt(0);
                            allWords.RemoveAt(0);
                            allWords.RemoveAt(0);

                            allWords.RemoveAt(0);
                            allWords.RemoveAt(0);
                            allWords.RemoveAt(0);
                            allWords.RemoveAt(0);

                            // The tag takes no cell; since it also becomes the colour prefix, the
                            // returned string holds the tag twice.
                            --CountIndex;
                            mLastColorEncode = retString;
                        }
                }
                break;
        }

        return mLastColorEncode + retString;
    }
    /// <summary>
    /// Seconds per cell: 0.12 at the start, and 0.005 once a tap asks to speed up.
    /// </summary>
    float CutTimeSpeed = 0.12f;

    /// <summary>
    /// Entry point: it increments BeLoadTime to choose the mode, loads the matching dialogue list,
    /// localises the text when it is a key, queues its characters and sets up the scroll and the
    /// panels. LabelParent, FadeButton, TipCollider, the scroll halves and the model anchors must
    /// be assigned before the call.
    /// </summary>
    public void SetText(string SumWords, List<string> BottonWords, openMapJuanZhou.CallBackMethed callMethed)
    {
        BeLoadTime++;

        thisTimeXunZhangDic.Clear();

        if (BeLoadTime == 1)
        {
            thisTimeXunZhangDic.AddRange(DBManager.GetDBGuide().GetBeforeScrollIntroDic());
        }
        if (BeLoadTime == 2)
        {
             thisTimeXunZhangDic.AddRange(DBManager.GetDBGuide().GetAfterScrollIntroDic());  

        }



        // The text is looked up as a key in the LevelStorylocal table; any result other than the
        // table's not-found string replaces it, and otherwise the text is used as given.
        if (GameApp.GetLocalization().GetText("LevelStorylocal", SumWords) != "no string")
        {
            SumWords = GameApp.GetLocalization().GetText("LevelStorylocal", SumWords);
        }


        // Assigning onClick replaces any handler already on the collider.
        UIEventListener.Get(TipCollider.gameObject).onClick = TipUponWord;
        FadeButton.SetActive(false);

        myCallBack = callMethed;
        myUIlabelArray = LabelParent.GetComponentsInChildren<UILabel>();


        foreach (char charArrayIndex in SumWords)
        {
            allWords.Add(charArrayIndex);
        }

        // This count includes markup characters, so the end thresholds in FixedUpdate fall a
        // little after the last visible character.
        MaxCount = allWords.Count;


        // Mode 1 opens the scroll and starts typing at once; mode 2 keeps the scroll hidden until
        // TipUponWord has run through the dialogue.
        if (BeLoadTime == 1)
        {
            TextMoveEnable = true;
            TweenScale.Begin(JuanZhouLeft.gameObject, 0.5f, new Vector3(270f, 321f, 1f));
            TweenScale.Begin(JuanZhouRight.gameObject, 0.5f, new Vector3(270f, 321f, 1f));
        }
        if (BeLoadTime == 2)
        {
            TextMoveEnable = false;
            JuanZhouLeft.gameObject.SetActive(false);
            JuanZhouRight.gameObject.SetActive(false);
        }


        // Cleared before bothTalkOver runs, so a speaker with no text ID keeps an empty label; the
        // emptiness checks in TipUponWord rely on this.
        IntroWard1.text = string.Empty;
        IntroWard2.text = string.Empty;
        if (thisTimeXunZhangDic.Count > 0)
        {
            bothTalkOver();
            // In mode 1 the head entry is loaded now but stays hidden until the scroll closes.
            if (BeLoadTime == 1)
            {
                Modle1Pos.parent.gameObject.SetActive(false);
                Modle2Pos.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            // With no dialogue, both panels are shown with their labels emptied.
            Modle1Pos.parent.gameObject.SetActive(true);
            Modle2Pos.parent.gameObject.SetActive(true);
            thisTimeXunZhangDic.Clear();
        }
    }

    /// <summary>
    /// Replaces the speaker models with those of the head entry of thisTimeXunZhangDic, or only
    /// removes them when the list is empty. A text ID of 0 hides that speaker's panel and leaves
    /// its labels untouched.
    /// </summary>
    void bothTalkOver()
    {
        if (Modle1 != null)
        {
            DestroyImmediate(Modle1);
        }
        Apet1 = null;
        if (Modle2 != null)
        {
            DestroyImmediate(Modle2);
        }
        Apet2 = null;
        if (thisTimeXunZhangDic.Count > 0)
        {
            xuZhangSingleGuide tempGuiSingleData = thisTimeXunZhangDic[0];
            if (tempGuiSingleData.TextID1 == 0)
            {
                Modle1Pos.parent.gameObject.SetActive(false);
            }
            else
            {
                Modle1Pos.parent.gameObject.SetActive(true);
                string tempString = GameApp.GetLocalization().GetText("StoryTalkLocal", tempGuiSingleData.TextID1);
                // The localised string must have the form name^line; the part after the first ^
                // becomes the line, and a string without any ^ makes wordsArray[1] throw.
                string[] wordsArray = tempString.Split('^');
                NameText1.text = wordsArray[0];
                IntroWard1.text = wordsArray[1];
                // Builds the speaker model on the UI layer and parents it to the anchor, then
                // offsets it, scales it by 230 and turns it 180 degrees about y.
                Apet1 = new Pet(tempGuiSingleData.TalkOneFaceCardID);
                Apet1.CreateInstance(GlobalSetting.Layer.UILayer);
                Modle1 = Apet1.m_ObjInstance;
                Modle1.transform.parent = Modle1Pos;
                Modle1.transform.localPosition = new Vector3(10, -60, 30);
                // An ifLight1 of 1 puts the panel at z 0, and any other value puts it at z 500,
                // with x and y taken from the entry.
                if (tempGuiSingleData.ifLight1 == 1)
                {
                    Modle1Pos.parent.localPosition = new Vector3(tempGuiSingleData.TextPosition1.x, tempGuiSingleData.TextPosition1.y, 0);
                }
                else
                {
                    Modle1Pos.parent.localPosition = new Vector3(tempGuiSingleData.TextPosition1.x, tempGuiSingleData.TextPosition1.y, 500);
                }
                Modle1.transform.localScale = new Vector3(230, 230, 230);
                Modle1.transform.localEulerAngles = new Vector3(0, 180, 0);
            }


            // The second speaker is handled the same way, with its model's x offset mirrored to
            // -10.
            if (tempGuiSingleData.TextID2 == 0)
            {
                Modle2Pos.parent.gameObject.SetActive(false);
            }
            else
            {
                Modle2Pos.parent.gameObject.SetActive(true);
                string tempString = GameApp.GetLocalization().GetText("StoryTalkLocal", tempGuiSingleData.TextID2);
                string[] wordsArray = tempString.Split('^');
                NameText2.text = wordsArray[0];
                IntroWard2.text = wordsArray[1];
                Apet2 = new Pet(tempGuiSingleData.TalkTwoFaceCardID);
                Apet2.CreateInstance(GlobalSetting.Layer.UILayer);
                Modle2 = Apet2.m_ObjInstance;
                Modle2.transform.parent = Modle2Pos;
                Modle2.transform.localPosition = new Vector3(-10, -60, 30);

                if (tempGuiSingleData.ifLight2 == 1)
                {
                    Modle2Pos.parent.transform.localPosition = new Vector3(tempGuiSingleData.TextPosition2.x, tempGuiSingleData.TextPosition2.y, 0); ;
                }
                else
                {
                    Modle2Pos.parent.transform.localPosition = new Vector3(tempGuiSingleData.TextPosition2.x, tempGuiSingleData.TextPosition2.y, 500); ;
                }
                Modle2.transform.localScale = new Vector3(230, 230, 230);
                Modle2.transform.localEulerAngles = new Vector3(0, 180, 0);
            }

        }

    }

    /// <summary>
    /// Drives the typing at the physics step: inside FixedUpdate, Time.deltaTime is the fixed step,
    /// and at most one character is added per step.
    /// </summary>
    void FixedUpdate()
    {
        if (TextMoveEnable == false)
            return;
        // A full-page pause also holds the clock; the pause ends on a tap, or once no characters
        // remain.
        if (mbIsPageFull && allWords.Count > 0)
            return;
        mbIsPageFull = false;

        TimeDis += Time.deltaTime;
        // Character n is due after n * CutTimeSpeed + 0.8 s; at 0.12 s per cell, cell 0 is due at
        // 0.8 and cell 10 at 2.0.
        if ((TimeDis > CountIndex * CutTimeSpeed + (0.8f)) && allWords.Count > 0)
        {
            CheckPage();
            myUIlabelArray[0].text += ProcessString();
           
            CountIndex++;
        }
        // Once the last character's time has passed, the button appears once with a sound and
        // scales up over 0.05 s.
        if ((TimeDis > MaxCount * CutTimeSpeed + (0.8f)) && allWords.Count == 0 && FadeButton.activeInHierarchy == false)
        {
            GameApp.GetAudioManager().PlayUIAudio("201");

            FadeButton.SetActive(true);
            TweenScale.Begin(FadeButton, 0.05f, Vector3.one);
        }
        // 0.3 s later typing stops and the counters reset, so taps now reach the closing branches
        // of TipUponWord. For example, 50 characters at 0.12 s show the button past 6.8 s and stop
        // typing past 7.1 s.
        if ((TimeDis > MaxCount * CutTimeSpeed + (1.1f)) && allWords.Count == 0)
        {
            TextMoveEnable = false;
            TimeDis = 0;
            CountIndex = 0;
        }
    }
}
