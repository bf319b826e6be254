/*
 * Loads tutorial-guide configuration from XML text assets into in-memory tables: guide steps
 * grouped by guide ID, level story talks, intro dialogues split by an isBeforeScroll flag, and a
 * time table keyed by ID. Each public Get method loads its table only when the table is empty,
 * then returns the same collection on later calls. LoadGuideData first makes sure the level talk
 * table is loaded, and every loader clears its target before filling it, so a reload replaces
 * rather than appends. A missing required attribute or element makes a parse or cast throw, and a
 * repeated ID makes Dictionary.Add throw.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System;


/// <summary>
/// One step of a guide, filled by LoadGuideData from one child element of a guide group; fields
/// with no matching XML attribute or child keep their defaults.
/// </summary>
public class GuideUnit
{
    public int GuideID;
    /// <summary>
    /// -1 means the group element had no SubGuideID; otherwise every step in the group carries the
    /// same value.
    /// </summary>
    public int NextGuide = -1;
    public Vector3 leftBottomPos;
    public Vector3 rightTopPos;
    /// <summary>
    /// TextID, TextPosition and ifLight come from the Talkone element, while the fields suffixed 1
    /// come from Talktwo.
    /// </summary>
    public int TextID;
    public int TextID1;
    public Vector3 TextPosition;
    public Vector3 TextPosition1;
    public List<SingleEffect> EffectList = new List<SingleEffect>();
    public string ExcuteWnd = string.Empty;
    /// <summary>
    /// Filled from the sceneName attribute, while ForceScene below is filled from the OpenWnd
    /// attribute.
    /// </summary>
    public string OpenWnd = string.Empty;
    public string ForceScene = string.Empty;
    public string ExcuteButton = string.Empty;
    public string FindButton = string.Empty;
    public string GuideType;
    public string GuideTypeValue;
    /// <summary>
    /// Parsed from the Requirement element's SortConfig attribute as three space-separated numbers.
    /// </summary>
    public Vector3 SortConfig = Vector3.zero;
    /// <summary>
    /// Taken from the SubEvents element's id attribute; stays 0 when that element or attribute is
    /// absent.
    /// </summary>
    public int NextID;
    /// <summary>
    /// Set to 1 whenever the step has a CompleteEventID attribute; the attribute's value is not
    /// read.
    /// </summary>
    public int SendGuideToSever;
    public int NewHandleEventID;
    /// <summary>
    /// WillWating and IsClose become true only when their attribute parses to exactly 1.
    /// </summary>
    public bool WillWating;
    public float DelayTime;
    public bool IsClose;
    public bool CanDragCard;
    public string DragStartCard = string.Empty;
    public string DragEndCard = string.Empty;
    public int TalkOneFaceCardID;
    public int TalkTwoFaceCardID;
    public string TipUILocalID = string.Empty;
    public int ifLight;
    public int ifLight1;
    public int[] ChoseCard;
    public string isNormalFake = string.Empty;
    public bool isOpenEgg;
    public string AniCross1 = string.Empty;
    public string AniCross2 = string.Empty;
    public int PushMapNeedLevelID;
    public string closeWnd = string.Empty;
    public bool hideback;
    public bool enableBox;
    public int StarMapID;
    public int StarNum;
    public int GuideOver; // Record That the Guide Is Finish
    public int needplayerlevel;
    public bool waitforbattle;
    public bool DisAbleDrag;
}
/// <summary>
/// Effect entry from a step's Effects element; position and angle are each parsed from three
/// space-separated numbers.
/// </summary>
public class SingleEffect
{
    public string EffectName;
    public Vector3 EffectPos;
    public Vector3 EffectAngle;
}

/// <summary>
/// One intro dialogue from the Intro asset; loadIntroData puts it in the before list when
/// isBeforeScroll is 0 and in the after list when it is 1.
/// </summary>
public class xuZhangSingleGuide
{
    public int IntroID;
    public int isBeforeScroll;
    public int TalkOneFaceCardID;
    public int TalkTwoFaceCardID;
    public int ifLight1;
    public int ifLight2;
    public int TextID1;
    public int TextID2;
    public Vector3 TextPosition1;
    public Vector3 TextPosition2;
}


/// <summary>
/// One exchange in a level story talk; the fields suffixed 1 come from Talkone and those suffixed 2
/// from Talktwo, and an absent element leaves its fields at zero.
/// </summary>
public class LevelTalkUnit
{
    public int TextID1;
    public int TextID2;
    public Vector3 TextPosition1;
    public Vector3 TextPosition2;
    public int TalkOneFaceCardID;
    public int TalkTwoFaceCardID;
    public int ifLight1;
    public int ifLight2;
}

/// <summary>
/// Static fields are shared by every instance, while the guide, time and intro tables belong to
/// each instance, so separate instances load their own copies of those.
/// </summary>
public class DBGuide
{
#region member
    /// <summary>
    /// LoadTimePriZ resets this to 0, then sets it from the open element's guideid attribute.
    /// </summary>
    public static int OpenGuideReward;
    public static int GameNowGuideStep = -1;
    /// <summary>
    /// LoadGuideData appends to this list and checks Contains first, because the list is never
    /// cleared there.
    /// </summary>
    public static List<int> otherLineDic = new List<int>(); // 设置不按顺序解锁的提示框 id
    public static List<int> otherLineHasDone = new List<int>(); // 设置不按顺序解锁的提示框  已完成的id
    /// <summary>
    /// Static, so GetLevelTalkDic on any instance sees data loaded by another; keyed by the level
    /// element's ID attribute.
    /// </summary>
    public static Dictionary<int, List<LevelTalkUnit>> myLevelTalkData = new Dictionary<int, List<LevelTalkUnit>>();
    /// <summary>
    /// Cleared together with myLevelTalkData whenever level talks are reloaded.
    /// </summary>
    public static List<int> alreadyLevelTalk = new List<int>();

    /// <summary>
    /// Guide groups keyed by the group element's ID, each holding its steps in document order.
    /// </summary>
    private Dictionary<int, List<GuideUnit>> myGuideList = new Dictionary<int, List<GuideUnit>>();

    /// <summary>
    /// Maps a row's id to its time value from the TimePrize asset.
    /// </summary>
    private Dictionary<int, float> GuideDuiHuanDic = new Dictionary<int, float>();

    public List<xuZhangSingleGuide> BeforeScrollIntroDic = new List<xuZhangSingleGuide>();
    public List<xuZhangSingleGuide> AfterScrollIntroDic = new List<xuZhangSingleGuide>();
#endregion

#region foo
    public List<xuZhangSingleGuide> GetBeforeScrollIntroDic()
    {
        // One load fills both intro lists from the same asset, so this also populates
        // AfterScrollIntroDic; if the asset has no before entries, every call reloads it.
        if (BeforeScrollIntroDic.Count == 0)
        {
            loadIntroData("DB/DBGuide/Intro");
            return BeforeScrollIntroDic;
        }
        else
        {
            return BeforeScrollIntroDic;
        }
    }

    public List<xuZhangSingleGuide> GetAfterScrollIntroDic()
    {
        if (AfterScrollIntroDic.Count == 0)
        {
            loadIntroData("DB/DBGuide/Intro");
            return AfterScrollIntroDic;
        }
        else
        {
            return AfterScrollIntroDic;
        }
    }

    public Dictionary<int, float> GetGuideDuiHuanDic()
    {
        // An empty table counts as not loaded, so a TimePrize asset with no rows is reread on each
        // call.
        if (GuideDuiHuanDic.Count > 0)
        {
            return GuideDuiHuanDic;
        }
        LoadTimePriZ("DB/TimePrize");
        return GuideDuiHuanDic;
    }

    public Dictionary<int, List<GuideUnit>> GetGuideDoc()
    {
        if (myGuideList.Count > 0)
        {
            return myGuideList;
        }
        LoadGuideData("DB/DBGuide/DBGuideDoc");

        return myGuideList;
    }

    public Dictionary<int, List<LevelTalkUnit>> GetLevelTalkDic()
    {
        if (myLevelTalkData.Count > 0)
        {
            return myLevelTalkData;
        }
        LoadLevelTalkData("DB/LevelStoryTalk");
        return myLevelTalkData;
    }

    public void LoadLevelTalkData(string path)
    {
        // Whatever is recorded in alreadyLevelTalk is discarded along with the talk data on every
        // reload.
        alreadyLevelTalk.Clear();
        myLevelTalkData.Clear();
        XmlDocument mXmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(path);
        // On a missing asset the table stays empty, so the next GetLevelTalkDic call tries again.
        if (textAsset == null)
        {
            Debug.Log("Camera Config File Not Found!!!");
            return;
        }
        mXmlDoc.Load(new StringReader(textAsset.text));
        XmlNode LevelStoryTalk = mXmlDoc.SelectSingleNode("LevelStoryTalk");
        if (LevelStoryTalk == null)
        {
            return;

        }
        // Each non-comment child of the root is one level: its ID attribute becomes the key, and
        // each of its non-comment children becomes one LevelTalkUnit in document order.
        foreach (XmlNode xn1 in LevelStoryTalk.ChildNodes)
        {
            if (xn1.NodeType != XmlNodeType.Comment)
            {
                XmlElement xn1Element = (XmlElement)xn1;
                List<LevelTalkUnit> InsertValue = new List<LevelTalkUnit>();
                foreach (XmlNode xChild in xn1.ChildNodes)
                {
                    if (xChild.NodeType != XmlNodeType.Comment)
                    {
                        XmlElement xEvent = null;
                        LevelTalkUnit tempUnit = new LevelTalkUnit();
                        // Talkone and Talktwo are each optional, but when present their UIface,
                        // TextID and iflight attributes must parse as integers; textPosition may
                        // be left out.
                        if (xChild.SelectSingleNode("Talkone") != null)
                        {
                            xEvent = (XmlElement)xChild.SelectSingleNode("Talkone");
                            tempUnit.TalkOneFaceCardID = int.Parse(xEvent.GetAttribute("UIface"));
                            tempUnit.TextID1 = int.Parse(xEvent.GetAttribute("TextID"));

                            if (xEvent.HasAttribute("textPosition"))
                            {
                                tempUnit.TextPosition1 = StrToVector(xEvent.GetAttribute("textPosition"));
                            }
                            tempUnit.ifLight1 = int.Parse(xEvent.GetAttribute("iflight"));
                        }
                        if (xChild.SelectSingleNode("Talktwo") != null)
                        {
                            xEvent = (XmlElement)xChild.SelectSingleNode("Talktwo");
                            tempUnit.TalkTwoFaceCardID = int.Parse(xEvent.GetAttribute("UIface"));
                            tempUnit.TextID2 = int.Parse(xEvent.GetAttribute("TextID"));

                            if (xEvent.HasAttribute("textPosition"))
                            {
                                tempUnit.TextPosition2 = StrToVector(xEvent.GetAttribute("textPosition"));
                            }
                            tempUnit.ifLight2 = int.Parse(xEvent.GetAttribute("iflight"));
                        }
                        InsertValue.Add(tempUnit);
                    }
                }
                // A repeated level ID makes Add throw, leaving the table partly filled.
                myLevelTalkData.Add(int.Parse(xn1Element.GetAttribute("ID")), InsertValue);
            }
        }
    }

    public bool LoadGuideData(string path)
    {
        // Loads level talks first, so they are available whenever guides are.
        GetLevelTalkDic();

        // GuideWnd's static myGuideList is emptied alongside this instance's table before the
        // rebuild.
        GuideWnd.myGuideList.Clear();
        myGuideList.Clear();
        XmlDocument mXmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(path);
        // A missing asset returns true with an empty table, while a missing GuideDoc root returns
        // false.
        if (textAsset == null)
        {
            Debug.Log("Camera Config File Not Found!!!");
            return true;
        }
        mXmlDoc.Load(new StringReader(textAsset.text));
        XmlNode eventsXn = mXmlDoc.SelectSingleNode("GuideDoc");
        if (eventsXn == null)
        {
            return false;

        }
        foreach (XmlNode xn1 in eventsXn.ChildNodes)
        {
            if (xn1.NodeType != XmlNodeType.Comment)
            {
                XmlElement xn1Element = (XmlElement)xn1;
                XmlElement xEvent = null;

                List<GuideUnit> InsertValue = new List<GuideUnit>();
                // Each non-comment child of a group element is one step, and every step starts
                // from a fresh GuideUnit.
                foreach (XmlNode xChild in xn1.ChildNodes)
                {
                    if (xChild.NodeType != XmlNodeType.Comment)
                    {

                        xEvent = (XmlElement)xChild;
                        GuideUnit myNewUnit = new GuideUnit();
                        // SubGuideID is an attribute of the group, not of the step, so all steps
                        // of the group get the same NextGuide.
                        if (xn1Element.GetAttribute("SubGuideID") != string.Empty)
                        {
                            myNewUnit.NextGuide = int.Parse(xn1Element.GetAttribute("SubGuideID"));
                        }
                        // These flags are set by presence alone: CompleteEventID, IfOpenEgg and
                        // waitforbattle count as set even when their value is empty or 0.
                        if (xEvent.HasAttribute("CompleteEventID"))
                        {
                            myNewUnit.SendGuideToSever = 1;
                        }
                        if (xEvent.HasAttribute("IfOpenEgg"))
                        {
                            myNewUnit.isOpenEgg = true;
                        }
                        if (xEvent.HasAttribute("TipUILocalID"))
                        {
                            myNewUnit.TipUILocalID = xEvent.GetAttribute("TipUILocalID");
                        }
                        if (xEvent.HasAttribute("levelid"))
                        {
                            myNewUnit.PushMapNeedLevelID = int.Parse(xEvent.GetAttribute("levelid"));
                        }
                        if (xEvent.HasAttribute("starmapid"))
                        {
                            myNewUnit.StarMapID = CommonFunc.XmlGetValue<int>(xEvent, "starmapid", 0);
                        }
                        if (xEvent.HasAttribute("starnum"))
                        {
                            myNewUnit.StarNum = CommonFunc.XmlGetValue<int>(xEvent, "starnum", 0);
                        }
                        if (xEvent.HasAttribute("waitforbattle"))
                        {
                            myNewUnit.waitforbattle = true;
                        }

                        // The id, WillWating, IsClose and DelayTime attributes are required; a
                        // missing one makes its parse throw.
                        myNewUnit.GuideID = int.Parse(xEvent.GetAttribute("id"));
                        myNewUnit.ExcuteWnd = xEvent.GetAttribute("ExcuteWnd");
                        myNewUnit.OpenWnd = xEvent.GetAttribute("sceneName");
                        myNewUnit.FindButton = xEvent.GetAttribute("FindButton");
                        myNewUnit.ForceScene = xEvent.GetAttribute("OpenWnd");

                        int wait = int.Parse(xEvent.GetAttribute("WillWating"));
                        if (wait == 1)
                        {
                            myNewUnit.WillWating = true;
                        }

                        int close = int.Parse(xEvent.GetAttribute("IsClose"));
                        if (close == 1)
                        {
                            myNewUnit.IsClose = true;
                        }
                        if (xEvent.HasAttribute("needplayerlevel"))
                        {
                            myNewUnit.needplayerlevel = int.Parse(xEvent.GetAttribute("needplayerlevel"));
                        }

                        myNewUnit.DelayTime = float.Parse(xEvent.GetAttribute("DelayTime"));

                        // From here xEvent is reused as a cursor over child elements, so every
                        // attribute of the step itself must be read above this line. The Shade
                        // child must exist and carry pos1 and pos2.
                        xEvent = (XmlElement)xEvent.SelectSingleNode("Shade");
                        myNewUnit.leftBottomPos = StrToVector(xEvent.GetAttribute("pos1"));
                        myNewUnit.rightTopPos = StrToVector(xEvent.GetAttribute("pos2"));
                        //XmlElement DragSwitch
                        if (xChild.SelectSingleNode("DragSwitch") != null)
                        {
                            // Only an enable value of exactly "1" turns dragging on and records
                            // the hold and loosen object names; any other value leaves both names
                            // empty.
                            xEvent = (XmlElement)xChild.SelectSingleNode("DragSwitch");
                            if (xEvent.GetAttribute("enable") == "1")
                            {
                                myNewUnit.CanDragCard = true;
                                myNewUnit.DragStartCard = xEvent.GetAttribute("HoldObject");
                                myNewUnit.DragEndCard = xEvent.GetAttribute("LoosenObject");
                            }
                            else
                            {
                                myNewUnit.CanDragCard = false;
                            }
                        }

                        //isNormalFake
                        if (xChild.SelectSingleNode("isNormalFake") != null)
                        {
                            xEvent = (XmlElement)xChild.SelectSingleNode("isNormalFake");
                            myNewUnit.isNormalFake = xEvent.GetAttribute("id");
                        }
                        //hideback
                        if (xChild.SelectSingleNode("hideback") != null)
                        {
                            // hideback, guideover and enableBox only need to exist as children;
                            // their content is not read.
                            myNewUnit.hideback = true;
                        }
                        if (xChild.SelectSingleNode("guideover") != null)
                        {
                            myNewUnit.GuideOver = 1;
                        }
                        //closeWnd
                        if (xChild.SelectSingleNode("closewnd") != null)
                        {
                            xEvent = (XmlElement)xChild.SelectSingleNode("closewnd");
                            myNewUnit.closeWnd = xEvent.GetAttribute("wnd");
                        }

                        //XmlElement Talkone
                        if (xChild.SelectSingleNode("Talkone") != null)
                        {
                            xEvent = (XmlElement)xChild.SelectSingleNode("Talkone");
                            myNewUnit.TalkOneFaceCardID = int.Parse(xEvent.GetAttribute("UIface"));
                            myNewUnit.TextID = int.Parse(xEvent.GetAttribute("TextID"));

                            if (xEvent.HasAttribute("textPosition"))
                            {
                                myNewUnit.TextPosition = StrToVector(xEvent.GetAttribute("textPosition"));
                            }

                            myNewUnit.ifLight = int.Parse(xEvent.GetAttribute("iflight"));

                            if (xEvent.HasAttribute("ani"))
                            {
                                myNewUnit.AniCross1 = xEvent.GetAttribute("ani");
                            }
                        }

                        //XmlElement Talktwo
                        if (xChild.SelectSingleNode("Talktwo") != null)
                        {
                            xEvent = (XmlElement)xChild.SelectSingleNode("Talktwo");
                            myNewUnit.TalkTwoFaceCardID = int.Parse(xEvent.GetAttribute("UIface"));
                            myNewUnit.TextID1 = int.Parse(xEvent.GetAttribute("TextID"));
                            if (xEvent.HasAttribute("textPosition"))
                            {
                                myNewUnit.TextPosition1 = StrToVector(xEvent.GetAttribute("textPosition"));
                            }
                            myNewUnit.ifLight1 = int.Parse(xEvent.GetAttribute("iflight"));

                            if (xEvent.HasAttribute("ani"))
                            {
                                myNewUnit.AniCross2 = xEvent.GetAttribute("ani");
                            }
                        }
                        //XmlElement Effects
                        xEvent = (XmlElement)xChild.SelectSingleNode("Effects"); ;
                        // The Effects child must exist. Entries whose Name is empty are skipped,
                        // and each kept entry needs pos and dir strings with three numbers.
                        foreach (XmlNode innerXn in xEvent.ChildNodes)
                        {
                            if (innerXn.NodeType != XmlNodeType.Comment)
                            {
                                XmlElement innerxEvent = (XmlElement)innerXn;
                                if (innerxEvent.GetAttribute("Name") != string.Empty)
                                {
                                    SingleEffect mySingleEffect = new SingleEffect();
                                    mySingleEffect.EffectName = innerxEvent.GetAttribute("Name");
                                    mySingleEffect.EffectPos = StrToVector(innerxEvent.GetAttribute("pos"));
                                    mySingleEffect.EffectAngle = StrToVector(innerxEvent.GetAttribute("dir"));
                                    myNewUnit.EffectList.Add(mySingleEffect);
                                }
                            }
                        }
                        //XmlElement NewHandEvent
                        if (xChild.SelectSingleNode("NewHandEvent") != null)
                        {
                            xEvent = (XmlElement)xChild.SelectSingleNode("NewHandEvent");
                            myNewUnit.NewHandleEventID = int.Parse(xEvent.GetAttribute("id"));
                        }
                        if (xChild.SelectSingleNode("enableBox") != null)
                        {
                            myNewUnit.enableBox = true;
                        }

                        // XmlElement Requirement
                        xEvent = (XmlElement)xChild.SelectSingleNode("Requirement");
                        // The Requirement child must exist; Type, value and ExcuteButton are
                        // copied as plain strings.
                        myNewUnit.GuideType = xEvent.GetAttribute("Type");
                        myNewUnit.GuideTypeValue = xEvent.GetAttribute("value");
                        myNewUnit.ExcuteButton = xEvent.GetAttribute("ExcuteButton");

                        if (xEvent.HasAttribute("DisAbleDrag") && xEvent.GetAttribute("DisAbleDrag") == "1")
                        {
                            myNewUnit.DisAbleDrag = true;
                        }

                        // SortConfig is required and must hold three space-separated numbers.
                        myNewUnit.SortConfig = StrToVector(xEvent.GetAttribute("SortConfig"));

                        //XmlElement SubEvents
                        if (xChild.SelectSingleNode("SubEvents") != null)
                        {
                            xEvent = (XmlElement)xChild.SelectSingleNode("SubEvents");
                            if (xEvent.GetAttribute("id") != string.Empty)
                            {
                                myNewUnit.NextID = int.Parse(xEvent.GetAttribute("id"));
                            }
                        }

                        InsertValue.Add(myNewUnit);



                    }
                }
                // A group marked line="false" is recorded in the static otherLineDic; the Contains
                // check stops repeated loads from adding its ID twice.
                if (xn1Element.GetAttribute("line") == "false" && !otherLineDic.Contains(int.Parse(xn1Element.GetAttribute("ID"))))
                {
                    otherLineDic.Add(int.Parse(xn1Element.GetAttribute("ID")));
                }
                // A repeated group ID makes Add throw, leaving the table partly built.
                myGuideList.Add(int.Parse(xn1Element.GetAttribute("ID")), InsertValue);
            }
        }

        return true;
    }


    public bool LoadTimePriZ(string path)
    {
        // The table and OpenGuideReward are both reset before parsing, so a missing asset leaves
        // them empty and at 0.
        GuideDuiHuanDic.Clear();
        OpenGuideReward = 0;
        XmlDocument mXmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(path);
        if (textAsset == null)
        {
            Debug.Log("Camera Config File Not Found!!!");
            return true;
        }
        mXmlDoc.Load(new StringReader(textAsset.text));
        XmlNode TimePriz = mXmlDoc.SelectSingleNode("TimePrize");
        if (TimePriz == null)
        {
            return false;
        }

        XmlElement xEvent = null;
        // The open element is required, and its guideid sets OpenGuideReward.
        xEvent = (XmlElement)TimePriz.SelectSingleNode("open");
        OpenGuideReward = int.Parse(xEvent.GetAttribute("guideid"));

        // Each row element maps its integer id to a float time; a repeated id makes Add throw.
        XmlNodeList columns = TimePriz.SelectNodes("row");
        foreach (XmlNode allRow in columns)
        {
            xEvent = (XmlElement)allRow;
            int id = int.Parse(xEvent.GetAttribute("id"));
            // float.Parse follows the current culture's number format.
            float time = float.Parse(xEvent.GetAttribute("time"));
            GuideDuiHuanDic.Add(id, time);
        }
        return true;
    }

    /// <summary>
    /// Private loader behind both intro getters; it clears and refills both lists from one pass
    /// over the asset's Event elements.
    /// </summary>
    bool loadIntroData(string path)
    {
        BeforeScrollIntroDic.Clear();
        AfterScrollIntroDic.Clear();
        XmlDocument mXmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(path);
        if (textAsset == null)
        {
            Debug.Log("Camera Config File Not Found!!!");
            return true;
        }
        mXmlDoc.Load(new StringReader(textAsset.text));
        XmlNode Intro = mXmlDoc.SelectSingleNode("Intro");
        if (Intro == null)
        {
            return false;
        }
        // Unlike the other loaders, this one requires Talkone, Talktwo and their textPosition
        // attributes.
        XmlNodeList Event = Intro.SelectNodes("Event");
        foreach (XmlNode s in Event)
        {
            if (s.NodeType != XmlNodeType.Comment)
            {
                XmlElement xEvent = (XmlElement)s;
                xuZhangSingleGuide tempData = new xuZhangSingleGuide();
                tempData.IntroID = int.Parse(xEvent.GetAttribute("id"));
                tempData.isBeforeScroll = int.Parse(xEvent.GetAttribute("isBeforeScroll"));

                XmlElement Talkone = (XmlElement)s.SelectSingleNode("Talkone");
                tempData.TalkOneFaceCardID = int.Parse(Talkone.GetAttribute("UIface"));
                tempData.TextID1 = int.Parse(Talkone.GetAttribute("TextID"));
                tempData.TextPosition1 = StrToVector(Talkone.GetAttribute("textPosition"));
                tempData.ifLight1 = int.Parse(Talkone.GetAttribute("iflight"));

                XmlElement Talktwo = (XmlElement)s.SelectSingleNode("Talktwo");
                tempData.TalkTwoFaceCardID = int.Parse(Talktwo.GetAttribute("UIface"));
                tempData.TextID2 = int.Parse(Talktwo.GetAttribute("TextID"));
                tempData.TextPosition2 = StrToVector(Talktwo.GetAttribute("textPosition"));
                tempData.ifLight2 = int.Parse(Talktwo.GetAttribute("iflight"));

                // An isBeforeScroll value other than 0 or 1 is parsed but stored in neither list.
                if (tempData.isBeforeScroll == 0)
                {
                    BeforeScrollIntroDic.Add(tempData);
                }
                if (tempData.isBeforeScroll == 1)
                {
                    AfterScrollIntroDic.Add(tempData);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Reads the showTxt attribute of the chineseFont root from configs/chineseFont through
    /// Resources.Load instead of GameApp's resource manager, and returns an empty string when the
    /// asset is absent.
    /// </summary>
    public static string loadFontTextureStr()
    {
        string tempStr = string.Empty;
        XmlDocument mXmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load("configs/chineseFont");
        if (textAsset == null)
        {
            Debug.Log("showString not find!!!");
            return tempStr;
        }
        mXmlDoc.Load(new StringReader(textAsset.text));
        XmlElement allCh = (XmlElement)mXmlDoc.SelectSingleNode("chineseFont");
        tempStr = allCh.GetAttribute("showTxt");
        return tempStr;
    }
    #endregion

    #region ohter
    /// <summary>
    /// Parses three space-separated numbers, so "1 2.5 0" gives (1, 2.5, 0). Parts past the third
    /// are ignored, fewer than three parts throws, and a doubled space yields an empty part that
    /// float.Parse rejects.
    /// </summary>
    private Vector3 StrToVector(string Str)
    {
        Vector3 result;
        result = new Vector3();
        string[] parts = Str.Split(' ');
        result.x = float.Parse(parts[0]);
        result.y = float.Parse(parts[1]);
        result.z = float.Parse(parts[2]);
        return result;
    }
    #endregion
}
