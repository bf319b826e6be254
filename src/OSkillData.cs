/*
 * Turns skill definition XML into a tree of plain data objects. SkillData owns a dictionary of
 * SkillEventData keyed by each event's index attribute. It is filled either from an element the
 * caller passes in or from a text asset loaded by skill name through the resource manager. Each
 * SkillEventData sends every recognised child element to the matching SkillDataBase subclass. That
 * subclass's Init reads its attributes and builds any nested position and direction objects. Every
 * Init shown here returns at once on a null element, and nested objects come only from the first
 * child element with their tag, so repeated tags are ignored.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Holds the delay read from an influence element. DelaySeconds stays 0 when Init gets null or the
/// element has no delaySeconds attribute.
/// </summary>
public class SkillInfluenceData : SkillDataBase
{
    public float DelaySeconds;
    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        DelaySeconds = CommonFunc.XmlGetValue<float>(xmlElem , "delaySeconds" , 0f);
    }
}

/// <summary>
/// Action settings for one event, read from its action element. The third argument of each
/// XmlGetValue call is the fallback used when the attribute is absent.
/// </summary>
public class SkillActionData : SkillDataBase
{
    public string Name = string.Empty;
    public string Value = string.Empty;
    public float ActionDuration;
    public Vector3 Velocity = Vector3.zero;
    /// <summary>
    /// The initializer value 1 survives only when Init returns early on a null element. A parsed
    /// element without tForV yields 0 instead, so the two paths disagree.
    /// </summary>
    public float SpeedDuration = 1f;
    public string AutoAim = string.Empty;
    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        Name = CommonFunc.XmlGetValue<string>(xmlElem, "name", "Idle");
        Value = CommonFunc.XmlGetValue<string>(xmlElem, "value", "self");
        // The attribute is named t, and the value is stored as ActionDuration.
        ActionDuration = CommonFunc.XmlGetValue<float>(xmlElem, "t", 0f);
        Velocity = CommonFunc.XmlGetVector3Value(xmlElem, "velocity");
        SpeedDuration = CommonFunc.XmlGetValue<float>(xmlElem, "tForV", 0f);
        AutoAim = CommonFunc.XmlGetValue<string>(xmlElem, "autoAim", "always");
    }
}

/// <summary>
/// Camera settings read from an event's child element whose tag is exactly Camera, with a capital
/// C.
/// </summary>
public class SkillCameraData : SkillDataBase
{
    public string Value = string.Empty;
    public int id;
    public float t;
    public int transition;
    public float speed;
    public Vector3 Offset = Vector3.zero;
    public int rotation;

    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        // With no value attribute the result is custom, while the field initializer is an empty
        // string for a null element.
        Value = CommonFunc.XmlGetValue<string>(xmlElem, "value", "custom");
        id = CommonFunc.XmlGetValue<int>(xmlElem, "id", 0);
        t = CommonFunc.XmlGetValue<float>(xmlElem, "t", 0f);
        transition = CommonFunc.XmlGetValue<int>(xmlElem, "transition", 0);
        // Offset comes from the offset attribute through XmlGetVector3Value, which takes no
        // fallback argument here.
        Offset = CommonFunc.XmlGetVector3Value(xmlElem, "offset");
        speed = CommonFunc.XmlGetValue<float>(xmlElem, "speed", 0f);
        rotation = CommonFunc.XmlGetValue<int>(xmlElem, "rotation", 0);
    }
}

/// <summary>
/// Circle parameters plus the position and direction parsed from its first pos and dir children. A
/// field stays null when no such child exists.
/// </summary>
public class SkillCirclePosData : SkillDataBase
{
    public float Radius;
    public float AngleV0;
    public float AngleOffset;
    public float LifeSeconds;
    public SkillPosData Pos;
    public SkillDirData Dir;

    #region Hash

    private static Dictionary<string, int> __Hash_EInit;

    #endregion
    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        // The radius comes from the short attribute name r.
        Radius = CommonFunc.XmlGetValue<float>(xmlElem, "r", 0f);
        AngleV0 = CommonFunc.XmlGetValue<float>(xmlElem, "angleV0", 0f);
        AngleOffset = CommonFunc.XmlGetValue<float>(xmlElem, "angleOffset", 0f);
        LifeSeconds = CommonFunc.XmlGetValue<float>(xmlElem, "lifeSeconds", 0f);
        // Only element children are inspected, so comments and text nodes are skipped. Any tag
        // other than dir or pos is ignored.
        foreach (XmlNode node in xmlElem.ChildNodes)
        {
            if (!(node is XmlElement))
            {
                continue;
            }
            switch (node.Name)
            {
                case "dir":
                    {
                        // The null check makes the first dir child win, so a second dir element is
                        // skipped. Calling Init again re-reads the attributes above but keeps the
                        // existing Dir and Pos.
                        if (null == Dir)
                        {
                            Dir = new SkillDirData();
                            Dir.Init(node as XmlElement);
                        }
                    }
                    break;
                case "pos":
                    {
                        if (null == Pos)
                        {
                            Pos = new SkillPosData();
                            Pos.Init(node as XmlElement);
                        }
                    }
                    break;
            }
        }
    }
}

#region 技能基础数据

/// <summary>
/// Per-skill container. ID, name and time come from the constructor and the events from XML.
/// Because the parameterless constructor is private, instances can only be built with the
/// three-argument one.
/// </summary>
public class SkillData
{
    public int ID;
    public string Name = string.Empty;
    public float Time;
    /// <summary>
    /// Keyed by each event element's index attribute. A missing index counts as 0, so several
    /// events without an index collide and only the first is kept.
    /// </summary>
    public Dictionary<int, SkillEventData> DicEvents = new Dictionary<int, SkillEventData>();
    public SkillData(int id, string name, float time)
    {
        ID = id;
        Name = name;
        Time = time;
    }
    private SkillData()
    {
    } 
    /// <summary>
    /// Synchronous path: the caller passes the element that directly contains events. Nothing
    /// happens when that element has no events child. Calling this again adds only indices not yet
    /// present and never replaces stored events.
    /// </summary>
    public void LoadData(XmlElement xmlRoot)
    {
        // This is a relative XPath, so only a direct events child of xmlRoot is found.
        XmlNode node = xmlRoot.SelectSingleNode("events");
        if(!(node is XmlElement))
        {
			return;
        }
		foreach(XmlNode cnode in node.ChildNodes)
		{
			// Only element children named event are parsed, and anything else inside events is
			// skipped.
			if(!(cnode is XmlElement) || cnode.Name != "event")
			{
				continue;
			}
			int index = CommonFunc.XmlGetValue<int>(cnode as XmlElement, "index", 0);
			// For example, events with index 1, 3 and 3 give two entries, and the second 3 is
			// dropped because the first already holds the key.
			if(!DicEvents.ContainsKey(index))
			{
				SkillEventData data = new SkillEventData();
				data.Init(cnode as XmlElement);
				DicEvents.Add(index, data);
			}
		}
    }

    /// <summary>
    /// Asynchronous-style path: asks the resource manager for the XML asset at DB/Skills/ followed
    /// by Name. DicEvents is filled only in _LoadDataCallback, so events read before the callback
    /// has run are not there yet.
    /// </summary>
    public void LoadData()
    {
        GameApp.GetResourceManager().Load("DB/Skills/" + Name, LoadManager.ResType.XML, _LoadDataCallback);
    }

    /// <summary>
    /// Parses the loaded asset and fills DicEvents with the same first-index-wins rule as the
    /// synchronous overload.
    /// </summary>
    void _LoadDataCallback(UnityEngine.Object dataObj)
    {
        XmlDocument xmldoc = new XmlDocument();
        // A null object passes the cast and reaches the log branch. An object of any other type
        // makes the cast throw before that check.
        TextAsset xmlAsset = (TextAsset)dataObj;
        if (xmlAsset == null)
        {
            Debuger.LogError("<Load Skill XML Failed>:filename = DB/Skills/" + Name);
            return;
        }
        xmldoc.Load(new System.IO.StringReader(xmlAsset.text));
        XmlElement rootElement = xmldoc.DocumentElement;

        // Unlike the synchronous overload, events are looked up under client/events starting from
        // the document root.
        XmlNode node = rootElement.SelectSingleNode("client/events");
        if (!(node is XmlElement))
        {
            return;
        }
        foreach (XmlNode cnode in node.ChildNodes)
        {
            if (!(cnode is XmlElement) || cnode.Name != "event")
            {
                continue;
            }
            int index = CommonFunc.XmlGetValue<int>(cnode as XmlElement, "index", 0);
            if (!DicEvents.ContainsKey(index))
            {
                SkillEventData data = new SkillEventData();
                data.Init(cnode as XmlElement);
                DicEvents.Add(index, data);
            }
        }
    }

	/// <summary>
	/// Returns null and logs a warning when no event has that index, so callers must check the
	/// result before using it.
	/// </summary>
	public SkillEventData GetEventData(int index)
	{
		SkillEventData data = null;
		if(!DicEvents.TryGetValue(index, out data))
		{
			Debuger.LogWarning("<SkillData.GetEventData Failed> index = " + index);
		}
		return data;
	}
}

/// <summary>
/// Common base for every parsed piece. The base Init does nothing, and each subclass overrides it
/// to read its own element.
/// </summary>
public class SkillDataBase
{
    public virtual void Init(XmlElement xmlElem)
    {

    }
}

/// <summary>
/// Direction settings. The pos1 and pos2 children each give one position, taken from the first
/// matching child, and stay null when absent.
/// </summary>
public class SkillDirData : SkillDataBase
{
    public string Value = string.Empty;
    public int DirIndex;
    public Vector3 Offset = Vector3.zero;
    public bool AutoChange;
    public SkillPosData Pos1;
    public SkillPosData Pos2;

    #region Hash

    private static Dictionary<string, int> __Hash_EInit;

    #endregion
    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        // Falls back to self when there is no value attribute, the same fallback SkillActionData
        // uses.
        Value = CommonFunc.XmlGetValue<string>(xmlElem, "value", "self");
        DirIndex = CommonFunc.XmlGetValue<int>(xmlElem, "dirIndex", 0);
        Offset = CommonFunc.XmlGetVector3Value(xmlElem, "offset");
        // The generic type is inferred as bool from the false fallback, so AutoChange is false
        // when the attribute is missing.
        AutoChange = CommonFunc.XmlGetValue(xmlElem, "autoChange", false);
        foreach (XmlNode node in xmlElem.ChildNodes)
        {
            if (!(node is XmlElement))
            {
                continue;
            }
            // Tags other than pos1 and pos2 are ignored. The null checks keep the first occurrence
            // of each if an element repeats them.
            switch (node.Name)
            {
                case "pos1":
                    {
                        if (null == Pos1)
                        {
                            Pos1 = new SkillPosData();
                            Pos1.Init(node as XmlElement);
                        }
                    }
                    break;
                case "pos2":
                    {
                        if (null == Pos2)
                        {
                            Pos2 = new SkillPosData();
                            Pos2.Init(node as XmlElement);
                        }
                    }
                    break;
            }
        }
    }
}

/// <summary>
/// Single effect settings, plus a position and direction from the first pos and dir children.
/// </summary>
public class SkillEffectData : SkillDataBase
{
    public string Name = string.Empty;
    public float LifeSeconds;
    public float DelaySecomds;
    public float Scale = 1f;
    public string SelfAdaptingOfScale = "none";
    public SkillPosData Pos;
    public SkillDirData Dir;

    #region Hash

    private static Dictionary<string, int> __Hash_EInit;

    #endregion
    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        Name = CommonFunc.XmlGetValue<string>(xmlElem, "name", string.Empty);
        LifeSeconds = CommonFunc.XmlGetValue<float>(xmlElem, "lifeSeconds", 0f);
        // The delaySeconds attribute is stored in the field spelled DelaySecomds.
        DelaySecomds = CommonFunc.XmlGetValue<float>(xmlElem, "delaySeconds", 0f);
        // Scale falls back to 1, matching the field initializer, so both the null and the parsed
        // path give 1.
        Scale = CommonFunc.XmlGetValue<float>(xmlElem, "scale", 1f);
        // The attribute name starts with a lower-case s (selfadaptingOfScale). The value is none
        // when it is absent, matching the initializer.
        SelfAdaptingOfScale = CommonFunc.XmlGetValue<string>(xmlElem, "selfadaptingOfScale", "none");
        // Enumerating the element itself walks its child nodes, the same as ChildNodes used
        // elsewhere.
        foreach (XmlNode node in xmlElem)
        {
            if (!(node is XmlElement))
            {
                continue;
            }
            switch (node.Name)
            {
                case "pos":
                    {
                        if (null == Pos)
                        {
                            Pos = new SkillPosData();
                            Pos.Init(node as XmlElement);
                        }
                    }
                    break;
                case "dir":
                    {
                        if (null == Dir)
                        {
                            Dir = new SkillDirData();
                            Dir.Init(node as XmlElement);
                        }
                    }
                    break;
            }
        }
    }
}

/// <summary>
/// One event of a skill. Init dispatches each child element by exact tag name to the matching
/// field, so an event holds at most one of each kind plus a list of sub-events. Fields for absent
/// tags stay null and must be checked by whoever reads them.
/// </summary>
public class SkillEventData : SkillDataBase
{
    public int Index;
    public SkillTargetData Target;
    public SkillPosData Pos;
    public SkillP2PPosData P2PPos;
    public SkillCirclePosData CirclePos;
    public SkillDirData Dir;
    public SkillActionData Action;
    public SkillMoveData Move;
    public SkillEffectData Effect;
    public SkillP2PEffectData P2PEffect;
    public SkillParalodaEffectData ParalodaEffect;
    public SkillCameraData CameraData;
    public SkillP2PCameraData P2PCameraData;
    public SkillTrifleData Trifles;
    public SkillInfluenceData Influence;
    public List<SkillSubEventData> LstSubEvent;

    #region Hash

    private static Dictionary<string, int> __Hash_EEvents;

    #endregion
    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        // Index is stored here and is also the key SkillData uses for this event, because both
        // read the same attribute.
        Index = CommonFunc.XmlGetValue<int>(xmlElem, "index", 0);
        foreach (XmlNode node in xmlElem)
        {
            if (!(node is XmlElement))
            {
                continue;
            }

            // Tag matching is case-sensitive. Camera starts with a capital letter while the other
            // tags start lower-case, and unknown tags are ignored.
            switch (node.Name)
            {
                case "target":
                    {
                        if (null == Target)
                        {
                            Target = new SkillTargetData();
                            Target.Init(node as XmlElement);
                        }
                    }
                    break;
                case "pos":
                    {
                        if (null == Pos)
                        {
                            Pos = new SkillPosData();
                            Pos.Init(node as XmlElement);
                        }
                    }
                    break;
                case "p2pPos":
                    {
                        if (null == P2PPos)
                        {
                            P2PPos = new SkillP2PPosData();
                            P2PPos.Init(node as XmlElement);
                        }
                    }
                    break;
                case "circlePos":
                    {
                        if (null == CirclePos)
                        {
                            CirclePos = new SkillCirclePosData();
                            CirclePos.Init(node as XmlElement);
                        }
                    }
                    break;

                case "dir":
                    {
                        if (null == Dir)
                        {
                            Dir = new SkillDirData();
                            Dir.Init(node as XmlElement);
                        }
                    }
                    break;
                case "action":
                    {
                        if (null == Action)
                        {
                            Action = new SkillActionData();
                            Action.Init(node as XmlElement);
                        }
                    }
                    break;

                case "move":
                    {
                        if (null == Move)
                        {
                            Move = new SkillMoveData();
                            Move.Init(node as XmlElement);
                        }
                    }
                    break;

                case "effect":
                    {
                        if (null == Effect)
                        {
                            Effect = new SkillEffectData();
                            Effect.Init(node as XmlElement);
                        }
                    }
                    break;
                case "p2pEffect":
                    {
                        if (null == P2PEffect)
                        {
                            P2PEffect = new SkillP2PEffectData();
                            P2PEffect.Init(node as XmlElement);
                        }
                    }
                    break;
                // The parabolaEffect tag fills the ParalodaEffect field.
                case "parabolaEffect":
                    {
                        if (null == ParalodaEffect)
                        {
                            ParalodaEffect = new SkillParalodaEffectData();
                            ParalodaEffect.Init(node as XmlElement);
                        }
                    }
                    break;
                // Only the exact tag Camera matches; a lower-case camera element falls through and
                // is ignored.
                case "Camera":
                    {
                        if (null == CameraData)
                        {
                            CameraData = new SkillCameraData();
                            CameraData.Init(node as XmlElement);
                        }
                    }
                    break;
                case "p2pCamera":
                    {
                        if (null == P2PCameraData)
                        {
                            P2PCameraData = new SkillP2PCameraData();
                            P2PCameraData.Init(node as XmlElement);
                        }
                    }
                    break;
                // The clientTrifles tag fills Trifles.
                case "clientTrifles":
                    {
                        if (null == Trifles)
                        {
                            Trifles = new SkillTrifleData();
                            Trifles.Init(node as XmlElement);
                        }
                    }
                    break;
                case "influence":
                    {
                        if (null == Influence)
                        {
                            Influence = new SkillInfluenceData();
                            Influence.Init(node as XmlElement);
                        }
                    }
                    break;
                // Only the first subEvents element is read. Inside it, each subEvent child is
                // parsed in document order and other children are skipped. An empty subEvents
                // element still leaves a non-null, empty list.
                case "subEvents":
                    {
                        if (null == LstSubEvent)
                        {
                            LstSubEvent = new List<SkillSubEventData>();
                            foreach (XmlNode cnode in node.ChildNodes)
                            {
                                if (!(cnode is XmlElement) || cnode.Name != "subEvent")
                                {
                                    continue;
                                }
                                SkillSubEventData subEventData = new SkillSubEventData();
                                subEventData.Init(cnode as XmlElement);
                                LstSubEvent.Add(subEventData);
                            }
                        }
                    }
                    break;
            }
        }
    }
}

/// <summary>
/// Movement settings from an event's move element.
/// </summary>
public class SkillMoveData : SkillDataBase
{
    public string Pos = string.Empty;
    public float Seconds;
    /// <summary>
    /// Stored from the v0 attribute, and 20 on both the null path and the missing-attribute path.
    /// </summary>
    public float SpeedXZ = 20f;
    /// <summary>
    /// The initializer value 1 holds only when Init gets null. A parsed element without h gives 5.
    /// </summary>
    public float Height = 1f;
    /// <summary>
    /// -1 is both the initializer and the parse fallback, so it means no endEventIndex was given.
    /// </summary>
    public int EndEventIndex = -1;
    public Vector3 Offset = Vector3.zero;

    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        // The pos attribute is kept as a string, target when absent.
        Pos = CommonFunc.XmlGetValue<string>(xmlElem, "pos", "target");
        Seconds = CommonFunc.XmlGetValue<float>(xmlElem, "seconds", 0f);
        SpeedXZ = CommonFunc.XmlGetValue<float>(xmlElem, "v0", 20f);
        Height = CommonFunc.XmlGetValue<float>(xmlElem, "h", 5f);
        EndEventIndex = CommonFunc.XmlGetValue<int>(xmlElem, "endEventIndex", -1);
        Offset = CommonFunc.XmlGetVector3Value(xmlElem, "offset");
    }
}

/// <summary>
/// Camera sequence for point-to-point events: an end index plus ordered sub-camera entries.
/// </summary>
public class SkillP2PCameraData : SkillDataBase
{
    public int endEventIndex;
    public List<SkillP2PSubCameraData> LstSubCameraList;

    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        // This falls back to 0, not the -1 that SkillMoveData and SkillP2PEffectData use.
        endEventIndex = CommonFunc.XmlGetValue<int>(xmlElem, "endEventIndex", 0);
        // The list is built only on the first Init. Every element child becomes a sub-camera
        // whatever its tag, kept in document order.
        if (null == LstSubCameraList)
        {
            LstSubCameraList = new List<SkillP2PSubCameraData>();
            foreach (XmlNode cnode in xmlElem)
            {
                if (!(cnode is XmlElement))
                {
                    continue;
                }
                SkillP2PSubCameraData cameraData = new SkillP2PSubCameraData();
                cameraData.Init(cnode as XmlElement);
                LstSubCameraList.Add(cameraData);
            }
        }
    }
}

/// <summary>
/// Effect between two positions, taken from the first pos1 and pos2 children. The attributes v0 and
/// a are stored as V0 and Alpha.
/// </summary>
public class SkillP2PEffectData : SkillDataBase
{
    public string Name = string.Empty;
    public float V0;
    public float Alpha;
    public int EndEventIndex = -1;
    public float DelaySecomds;
    public float Scale = 1f;
    public string SelfAdaptingOfScale = "none";
    public SkillPosData Pos1;
    public SkillPosData Pos2;

    #region Hash

    private static Dictionary<string, int> __Hash_EInit;

    #endregion
    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        Name = CommonFunc.XmlGetValue<string>(xmlElem, "name", string.Empty);
        V0 = CommonFunc.XmlGetValue<float>(xmlElem, "v0", 0f);
        Alpha = CommonFunc.XmlGetValue<float>(xmlElem, "a", 0f);
        // -1 is both the initializer and the fallback when endEventIndex is missing.
        EndEventIndex = CommonFunc.XmlGetValue<int>(xmlElem, "endEventIndex", -1);
        DelaySecomds = CommonFunc.XmlGetValue<float>(xmlElem, "delaySeconds", 0f);
        Scale = CommonFunc.XmlGetValue<float>(xmlElem, "scale", 1f);
        SelfAdaptingOfScale = CommonFunc.XmlGetValue<string>(xmlElem, "selfadaptingOfScale", "none");

        foreach (XmlNode cnode in xmlElem)
        {
            if (!(cnode is XmlElement))
            {
                continue;
            }
            switch (cnode.Name)
            {
                case "pos1":
                    {
                        if (null == Pos1)
                        {
                            Pos1 = new SkillPosData();
                            Pos1.Init(cnode as XmlElement);
                        }
                    }
                    break;
                case "pos2":
                    {
                        if (null == Pos2)
                        {
                            Pos2 = new SkillPosData();
                            Pos2.Init(cnode as XmlElement);
                        }
                    }
                    break;
            }
        }
    }
}

/// <summary>
/// Point-to-point position settings with two endpoints from the first pos1 and pos2 children.
/// </summary>
public class SkillP2PPosData : SkillDataBase
{
    public float V0;
    public float Alpha;
    /// <summary>
    /// -1 is both the initializer and the fallback in Init, so it marks a missing lifeSeconds.
    /// </summary>
    public float LifeSeconds = -1f;
    public SkillPosData Pos1;
    public SkillPosData Pos2;

    #region Hash

    private static Dictionary<string, int> __Hash_EInit;

    #endregion
    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        V0 = CommonFunc.XmlGetValue<float>(xmlElem, "v0", 0f);
        Alpha = CommonFunc.XmlGetValue<float>(xmlElem, "a", 0f);
        LifeSeconds = CommonFunc.XmlGetValue<float>(xmlElem, "lifeSeconds", -1f);
        foreach (XmlNode node in xmlElem.ChildNodes)
        {
            if (!(node is XmlElement))
            {
                continue;
            }
            switch (node.Name)
            {
                case "pos1":
                    {
                        if (null == Pos1)
                        {
                            Pos1 = new SkillPosData();
                            Pos1.Init(node as XmlElement);
                        }
                    }
                    break;
                case "pos2":
                    {
                        if (null == Pos2)
                        {
                            Pos2 = new SkillPosData();
                            Pos2.Init(node as XmlElement);
                        }
                    }
                    break;
            }
        }
    }
}

/// <summary>
/// One entry of a point-to-point camera sequence. Both id and t are 0 when absent.
/// </summary>
public class SkillP2PSubCameraData : SkillDataBase
{
    public int id;
    public float t;
    public override void Init(XmlElement xmlElem)
    {
        if (null == xmlElem)
        {
            return;
        }
        id = CommonFunc.XmlGetValue<int>(xmlElem, "id", 0);
        t = CommonFunc.XmlGetValue<float>(xmlElem, "t", 0f);
    }
}
#endregion
