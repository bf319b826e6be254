/*
 * Static helpers for a Unity game client: measuring and checking text, turning second counts since
 * 1970 into day boundaries and localized duration strings, and setting widget values found by
 * child path under a GameObject. They also read typed values from XML attributes and from space-
 * or comma-separated strings, estimate how long a battle action takes to play, and build sort keys
 * and money strings. The day-boundary methods share GlobalSetting.UDayStart and the 86400-second
 * day from GetTotalSecondsOfADay. The duration strings share the UILocal table read through
 * GameApp. The class holds no fields, so no state carries over between calls.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;
using UnityEngine;

public class CommonFunc
{

    /// <summary>
    /// Returns false at the first char whose UTF-8 encoding is a single byte, so any ASCII char
    /// fails the test while every multibyte char passes, not only Chinese ones. An empty string
    /// skips the loop and returns true.
    /// </summary>
    public static bool IsChineseStr(string srcString)
    {
        for (int i = 0; i < srcString.Length; ++i)
        {
            byte[] lendth = System.Text.Encoding.UTF8.GetBytes(string.Empty + srcString[i]);
            if (lendth.Length <= 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>获取混合字符串的。
    /// 中文占2，英文数字算0.5
    /// </summary>
    public static int GetMixStringLength(string srcString)
    {
        // Counts 1 for each char that UTF-8 encodes in one byte and 2 for any longer char, so
        // "ab中" gives 1 + 1 + 2 = 4.
        int byteLength = 0;
        for (int i = 0; i < srcString.Length; ++i)
        {
            byte[] lendth = System.Text.Encoding.UTF8.GetBytes(string.Empty + srcString[i]);
            if (lendth.Length > 1)
            {
                byteLength += 2;
            }
            else
            {
                byteLength += 1;
            }
        }
        return byteLength;
    }

    /// <summary>
    /// 检查字符串是否符合要求
    /// </summary>
    /// <param name="strName"></param>
    /// <returns></returns>
    public static bool IsValidNameString(string strName)
    {
        return Regex.IsMatch(strName, @"^(?!_)(?!.*?_$)[a-zA-Z0-9_\u4e00-\u9fc3]+$");
    }

    /// <summary>
    /// Splits the count into hours, minutes and seconds, each padded to two digits. Hours are not
    /// wrapped at 24, so 3725 gives "01:02:05" and 90000 gives "25:00:00".
    /// </summary>
    public static string Seconds2String(uint sceonds)
    {
        uint Hour = sceonds / 3600;
        uint Minute = (sceonds / 60) % 60;
        uint _Seconds = sceonds % 60;

        string HourString = string.Empty;
        string MinuteString = string.Empty;
        string SecondString = string.Empty;

        if (Hour < 10)
            HourString = "0" + Hour.ToString();
        else
            HourString = Hour.ToString();

        if (Minute < 10)
            MinuteString = "0" + Minute.ToString();
        else
            MinuteString = Minute.ToString();

        if (_Seconds < 10)
            SecondString = "0" + _Seconds.ToString();
        else
            SecondString = _Seconds.ToString();

        return HourString + ":" + MinuteString + ":" + SecondString;

    }

    /// <summary>
    /// Pads to two digits: 5 becomes "05" and 12 stays "12".
    /// </summary>
    static string CheckData(int data)
    {
        return (data > 9 ? string.Empty : "0") + data.ToString();
    }

    /// <summary>
    /// Shifts the 1970-01-01 epoch into local time with TimeZone.CurrentTimeZone and then adds the
    /// seconds, so the result carries the local offset.
    /// </summary>
    public static DateTime SecondsToLocalTime(uint seconds)
    {
        return TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0)).AddSeconds(seconds);
    }

    public static uint DateTimeToUIntSeconds(DateTime fDate)
    {
        // The subtraction applies no zone conversion, so a DateTime is counted by its own
        // year-to-second fields whatever its Kind.
        System.DateTime base_date = new System.DateTime(1970,1,1,0,0,0);
        // TotalSeconds is a double, and the cast drops any fractional second.
        return (uint)(fDate - base_date).TotalSeconds;
    }

    public static int DateTimeToIntSeconds(DateTime fDate)
    {
        System.DateTime base_date = new System.DateTime(1970, 1, 1, 0, 0, 0);
        return (int)(fDate - base_date).TotalSeconds;
    }

    /// <summary>
    /// 获得固定时间的日开始时刻
    /// </summary>
    static uint _getDateBegin(uint datePoint)
    {
        // Converts the stamp to a local date and rebuilds midnight of that date. It then counts
        // midnight back through DateTimeToUIntSeconds, which reads midnight's wall-clock fields as
        // seconds since 1970.
        DateTime dateTime = SecondsToLocalTime(datePoint);
        DateTime beginDate = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0);
        uint nBegintime = DateTimeToUIntSeconds(beginDate);
        return nBegintime;
    }

    /// <summary>
    /// 从0点开始的统计时间。
    /// </summary>
    /// <returns></returns>
    static int _getZoneTailTime()
    {
        // UDayStart modulo one day is the offset into a day at which each day starts; a UDayStart
        // of 18000 or of 104400 both give 18000.
        uint zoneStart = GlobalSetting.UDayStart % GetTotalSecondsOfADay();
        return (int)zoneStart;
    }

    /// <summary>
    /// 从UDayStart到0点相差的时间
    /// </summary>
    /// <returns></returns>
    static int _getDelatDate()
    {
        // The rest of the day after that offset: an offset of 18000 gives 86400 - 18000 = 68400,
        // and an offset of 0 gives a full 86400.
        uint Delat = GetTotalSecondsOfADay() - GlobalSetting.UDayStart % GetTotalSecondsOfADay();
        return (int)Delat;
    }

    static public uint GetDayBeginForDelta(uint datePoint)
    {
        // Adds the remainder from _getDelatDate, then floors to a multiple of 86400. With an
        // offset of 18000, datePoint 100000 becomes 168400 and floors to 86400; with an offset of
        // 0, it becomes 186400 and floors to 172800.
        uint dayBegin = (uint)((long)datePoint + _getDelatDate());
        dayBegin = (dayBegin / GetTotalSecondsOfADay()) * GetTotalSecondsOfADay();
        return dayBegin;
    }

    /// <summary>
    /// 获得每天刷新的时间，每天根据该时间进行刷新
    /// </summary>
    static public uint GetDayBegin2(uint datePoint)
    {
        // A datePoint later than UDayStart returns UDayStart itself unrounded; only stamps at or
        // before it are rounded.
        if (datePoint > GlobalSetting.UDayStart)
            return GlobalSetting.UDayStart;
        // Moves the stamp back by the offset, floors to a whole day, then adds the offset back.
        // With an offset of 18000, datePoint 100000 gives 82000, floors to 0 and returns 18000;
        // datePoint 150000 gives 132000, floors to 86400 and returns 104400.
        uint dayBegin = (uint)((long)datePoint - _getZoneTailTime());
        dayBegin = (dayBegin / GetTotalSecondsOfADay()) * GetTotalSecondsOfADay();
        dayBegin = (uint)(dayBegin + _getZoneTailTime());
        return dayBegin;
    }

    static public uint GetDayBegin(uint datePoint)
    {
        if (datePoint > GlobalSetting.UDayStart)
            return GlobalSetting.UDayStart;
        // Adds the offset, floors to a whole day, then subtracts the remainder from _getDelatDate.
        // With an offset of 18000, datePoint 100000 gives 118000, floors to 86400 and returns
        // 86400 - 68400 = 18000. DatePoint 150000 gives 168000 and also returns 18000, where
        // GetDayBegin2 returns 104400.
        uint dayBegin = (uint)((long)datePoint + _getZoneTailTime());
        dayBegin = ((dayBegin / GetTotalSecondsOfADay()) * GetTotalSecondsOfADay()) - (uint)_getDelatDate();
        return dayBegin;
    }

    static public uint GetDayEnd(uint datePoint)
    {
        // Inherits GetDayBegin's clamp and rounding, then moves to the last second of that day, so
        // a begin of 18000 gives 104399.
        uint dayBegin = GetDayBegin(datePoint);
        uint dayEnd = dayBegin + GetTotalSecondsOfADay() - 1;
        return dayEnd;
    }

    /// <summary>
    /// The day-boundary helpers above take the day length from here; the duration-string helpers
    /// write 24 * 3600 and 3600 directly.
    /// </summary>
    static public uint GetTotalSecondsOfADay()
    {
        return 86400;
    }

    static public string SecondsToString(uint seconds)
    {
        return _GetTimeString(seconds);
    }

    static public string SecondsToString(uint seconds, TimeUnitEnum type)
    {
        return _GetTimeString(seconds, type);
    }

    /// <summary>
    /// Unlike SecondsToString, this hands back the rounded count and the unit text separately
    /// through the two ref arguments.
    /// </summary>
    static public void TrySecondsToString(uint seconds, ref uint time, ref string timeStr)
    {
        _TryGetTimeString(seconds, ref time, ref timeStr);
    }

    /// <summary>
    /// 根据秒数返回分钟和小时
    /// </summary>
    static void _TryGetTimeString(uint secondes, ref uint time, ref string timeStr)
    {
        // Picks the largest unit the value reaches (86400, 3600 or 60 seconds, else single
        // seconds) and rounds up in it. So 90000 gives 1 plus 1 for the remainder, which is 2;
        // 3601 gives 2 in the 3600 branch; and 59 stays 59.
        string timeString = string.Empty;
        uint time_val = 0;
        if (secondes >= (24 * 3600))
        {
            time_val = (uint)(secondes / (24 * 3600) + ((secondes % (24 * 3600)) > 0 ? 1 : 0));
            // Each branch fetches a different UILocal entry as the unit text.
            timeString = GameApp.GetLocalization().GetText("UILocal", "50239");
        }
        else if (secondes >= 3600)
        {
            time_val = (uint)(secondes / 3600 + ((secondes % 3600) > 0 ? 1 : 0));
            timeString = GameApp.GetLocalization().GetText("UILocal", "50240");
        }
        else if (secondes >= 60)
        {
            time_val = (uint)(secondes / 60 + ((secondes % 60) > 0 ? 1 : 0));
            timeString = GameApp.GetLocalization().GetText("UILocal", "50241");
        }
        else if (secondes >= 0)
        {
            time_val = secondes;
            timeString = GameApp.GetLocalization().GetText("UILocal", "50242");
        }
        else
        {
            time_val = secondes;
            timeString = GameApp.GetLocalization().GetText("UILocal", "50242");
        }
        // Formats with an empty argument, so a {0} placeholder in the text is removed and the
        // number comes back only through time.
        timeString = string.Format(timeString, "");
        timeStr = timeString;
        time = time_val;
    }

    static string _GetTimeString(uint seconds, TimeUnitEnum type)
    {
        // Rounds up in the unit the caller names instead of choosing one: 61 seconds gives 2 as
        // MINUTE, 1 as HOUR and 61 as SECOND.
        string timeString = string.Empty;
        uint time = 0;
        switch (type)
        {
            case TimeUnitEnum.DAY:
                time = (uint)(seconds / (24 * 3600) + ((seconds % (24 * 3600)) > 0 ? 1 : 0));
                timeString = GameApp.GetLocalization().GetText("UILocal", "50239");
                break;
            case TimeUnitEnum.HOUR:
                time = (uint)(seconds / 3600 + ((seconds % 3600) > 0 ? 1 : 0));
                timeString = GameApp.GetLocalization().GetText("UILocal", "50240");
                break;
            case TimeUnitEnum.MINUTE:
                time = (uint)(seconds / 60 + ((seconds % 60) > 0 ? 1 : 0));
                timeString = GameApp.GetLocalization().GetText("UILocal", "50241");
                break;
            case TimeUnitEnum.SECOND:
                time = seconds;
                timeString = GameApp.GetLocalization().GetText("UILocal", "50242");
                break;
        }
        // A type outside the four cases leaves time at 0 and the text empty, so the result is an
        // empty string.
        timeString = string.Format(timeString, time);
        return timeString;
    }

    /// <summary>
    /// 根据秒数返回分钟和小时
    /// </summary>
    static string _GetTimeString(uint secondes)
    {
        // Works like _TryGetTimeString but stops at 3600-second units, so 90000 gives 25 in the
        // hour branch, and the number is written into the text's {0} slot.
        string timeString = string.Empty;
        uint time = 0;
        if (secondes >= 3600)
        {
            time = (uint)(secondes / 3600 + ((secondes % 3600) > 0 ? 1 : 0));
            timeString = GameApp.GetLocalization().GetText("UILocal", "50240");
        }
        else if (secondes >= 60)
        {
            time = (uint)(secondes / 60 + ((secondes % 60) > 0 ? 1 : 0));
            timeString = GameApp.GetLocalization().GetText("UILocal", "50241");
        }
        else if (secondes >= 0)
        {
            time = secondes;
            timeString = GameApp.GetLocalization().GetText("UILocal", "50242");
        }
        else
        {
            time = secondes;
            timeString = GameApp.GetLocalization().GetText("UILocal", "50242");
        }
        timeString = string.Format(timeString, time);
        return timeString;
    }

    static public string SecondsToLocalTimeString(uint seconds)
    {
        string localTimeStr = string.Empty;
        // Uses the same conversion as SecondsToLocalTime and prints month/day hour:minute with
        // two-digit fields through CheckData, such as "03/07 09:05". The year and seconds are left
        // out.
        DateTime localtime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0)).AddSeconds(seconds);
        localTimeStr = (CheckData(localtime.Month) + "/" + CheckData(localtime.Day) + " " + CheckData(localtime.Hour) + ":" + CheckData(localtime.Minute));
        return localTimeStr;
    }

    // 根据父物体的transform查找底下含有名为name的物体
    static public Transform Find(Transform tsRoot, ref string name)
    {
        // A depth-first search that tests each node before its children, so the first match in
        // pre-order wins, which can be deeper than a match in a later branch. It returns null when
        // nothing matches, and the ref name is only read.
        if (tsRoot.name == name)
        {
            return tsRoot;
        }

        for (int i = 0; i < tsRoot.childCount; ++i)
        {
            Transform tsChild = Find(tsRoot.GetChild(i), ref name);
            if (tsChild != null)
            {
                return tsChild;
            }
        }
        return null;
    }

    /// 设置所有的孩子和它自己layer到制向的UILayer(比如：UI.BaseUI,3D.Default)
    /// 的值
    /// 2.配置上所有GameObject上的layer的默认值
    static public void SetLayer(Transform tsRoot, int layer)
    {
        // The recursion applies the layer to the whole subtree, root included.
        tsRoot.gameObject.layer = layer;
        for (int i = 0; i < tsRoot.childCount; ++i)
        {
            tsRoot.GetChild(i).gameObject.layer = layer;
            SetLayer(tsRoot.GetChild(i), layer);
        }
    }

    /// <summary>
    /// set progressbar value.
    /// 
    /// example: CommonFunc.SetProgressBarValue("Bk/Name_Lv/Exp",0.5f);CommonFunc.SetProgressBarValue(",0.5f);
    /// </summary>
    static public void SetProgressBarValue(GameObject go, string path, float value)
    {
        // Every Set* helper below follows this pattern: a null object, a path that Transform.Find
        // cannot resolve, or a missing component ends the call silently.
        if (go == null)
        {
            return;
        }

        Transform trans = null;
        // An empty path targets go itself; any other path is resolved below go's children, with
        // '/' separating the levels.
        if (path != string.Empty)
        {
            trans = go.transform.Find(path);
        }
        else
        {
            trans = go.transform;
        }
        if (trans == null)
        {
            return;
        }

        // The component is looked up by its type-name string and then cast with as before the
        // value is set.
        Component _Component = trans.gameObject.GetComponent("UISlider");
        if (_Component == null)
        {
            return;
        }
        (_Component as UISlider).sliderValue = value;
    }

    /// <summary>
    /// set label text
    /// 
    /// example: CommonFunc.SetLabelText("Bk/Name_Lv/Lv","12");
    /// </summary>
    static public void SetLabelText(GameObject go, string path, string text)
    {
        if (go == null)
        {
            return;
        }

        Transform trans = null;
        if (path != string.Empty)
        {
            trans = go.transform.Find(path);
        }
        else
        {
            trans = go.transform;
        }
        if (trans == null)
        {
            return;
        }

        Component _Component = trans.gameObject.GetComponent("UILabel");
        if (_Component == null)
        {
            return;
        }
        (_Component as UILabel).text = text;
    }

    static public void SetLabelColor(GameObject go, string path, Color color)
    {
        if (go == null)
        {
            return;
        }

        Transform trans = null;
        if (path != string.Empty)
        {
            trans = go.transform.Find(path);
        }
        else
        {
            trans = go.transform;
        }
        if (trans == null)
        {
            return;
        }

        Component _Component = trans.gameObject.GetComponent("UILabel");
        if (_Component == null)
        {
            return;
        }
        (_Component as UILabel).color = color;
    }

    /// <summary>
    /// Prepends the given string to the label's existing text and leaves the label's colour
    /// property alone, so repeated calls stack prefixes.
    /// </summary>
    static public void SetLabelColor(GameObject go, string path, string color)
    {
        if (go == null)
        {
            return;
        }

        Transform trans = null;
        if (path != string.Empty)
        {
            trans = go.transform.Find(path);
        }
        else
        {
            trans = go.transform;
        }
        if (trans == null)
        {
            return;
        }

        Component _Component = trans.gameObject.GetComponent("UILabel");
        if (_Component == null)
        {
            return;
        }
        (_Component as UILabel).text = color + (_Component as UILabel).text;
    }

    /// <summary>
    /// Only the sprite name changes here; SetAtlasAndSpriteName also replaces the atlas.
    /// </summary>
    static public void SetSpriteName(GameObject go, string path, string spriteName)
    {
        if (go == null)
        {
            return;
        }

        Transform trans = null;
        if (path != string.Empty)
        {
            trans = go.transform.Find(path);
        }
        else
        {
            trans = go.transform;
        }
        if (trans == null)
        {
            return;
        }

        Component _Component = trans.gameObject.GetComponent("UISprite");
        if (_Component == null)
        {
            return;
        }
        (_Component as UISprite).spriteName = spriteName;
    }

    /// <summary>
    /// Both renderer kinds are scanned because SkinnedMeshRenderer does not derive from
    /// MeshRenderer, so neither search finds the other's renderers. An empty only replaces every
    /// shader; otherwise a material changes only when its shader name equals only exactly.
    /// </summary>
    public static void SetShader(GameObject go, Shader newShader, string only = "")
    {
        // 设置3D模型中SkinnedMeshRenderer Shader
        Component[] skinnedRenders = go.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        // GetComponentsInChildren includes go itself and leaves out inactive children.
        foreach (SkinnedMeshRenderer rr in skinnedRenders)
        {
            for (int i = 0; i < rr.materials.Length; ++i)
            {
                if (string.IsNullOrEmpty(only) || rr.materials[i].shader.name == only)
                {
                    Debug.Log(string.Format("Replace shader {0} to {1}", rr.materials[i].shader.name, newShader.name));
                    // The loop goes through materials rather than sharedMaterials, so the change
                    // lands on this renderer's own material instances.
                    rr.materials[i].shader = newShader;
                }
            }
        }

        // 设置3D模型中MeshRenderer Shader
        MeshRenderer meshRender;
        Component[] meshRenders = go.GetComponentsInChildren(typeof(MeshRenderer));
        for (int i = 0; i < meshRenders.Length; ++i)
        {
            meshRender = meshRenders[i] as MeshRenderer;
            for (int j = 0; j < meshRender.materials.Length; ++j)
            {
                if (string.IsNullOrEmpty(only) || meshRender.materials[j].shader.name == only)
                {
                    Debug.Log(string.Format("Replace shader {0} to {1}", meshRender.materials[j].shader.name, newShader.name));
                    meshRender.materials[j].shader = newShader;
                }
            }
        }
    }

    /// <summary>
    /// Resources.Load gives null when nothing is found at the atlas path, and that null is still
    /// assigned before the sprite name is set.
    /// </summary>
    static public void SetAtlasAndSpriteName(GameObject go, string path, string atlas, string spriteName)
    {
        if (go == null)
        {
            return;
        }
        Transform trans = null;
        if (path != string.Empty)
        {
            trans = go.transform.Find(path);
        }
        else
        {
            trans = go.transform;
        }
        if (trans == null)
        {
            return;
        }

        Component _Component = trans.gameObject.GetComponent("UISprite");
        if (_Component == null)
        {
            return;
        }
        (_Component as UISprite).atlas = Resources.Load(atlas, typeof(UIAtlas)) as UIAtlas;
        (_Component as UISprite).spriteName = spriteName;
    }

    /// <summary>
    /// Unlike the Set* helpers, there is no empty-path branch: the path always goes through
    /// Transform.Find. The is check skips a component that is found by name but is not a
    /// UILocalize.
    /// </summary>
    static public void UILocalRefresh(GameObject go, string path, int id)
    {
        if (go == null)
        {
            return;
        }
        Transform trans = go.transform.Find(path);
        if (trans == null)
        {
            return;
        }

        Component _Component = trans.GetComponent("UILocalize");
        if (_Component == null || !(_Component is UILocalize))
        {
            return;
        }
        (_Component as UILocalize).Refresh(id);
    }
    /// <summary>
    /// Uses the same lookup as the overload above and passes filename through to Refresh.
    /// </summary>
    static public void UILocalRefresh(GameObject go, string path, string filename, int id)
    {
        if (go == null)
        {
            return;
        }
        Transform trans = go.transform.Find(path);
        if (trans == null)
        {
            return;
        }

        Component _Component = trans.GetComponent("UILocalize");
        if (_Component == null || !(_Component is UILocalize))
        {
            return;
        }
        (_Component as UILocalize).Refresh(filename, id);
    }

    /// <summary>
    /// Xml节点取值
    /// </summary>
    public static T XmlGetValue<T>(XmlElement elem, string propName, T defaultValue)
    {
        // A null element logs a warning and returns the default instead of throwing.
        if (elem == null)
        {
            Debug.LogWarning("<CommonFunc.XmlGetValue Error> elem == null, propName = " + propName);
            return defaultValue;
        }

        string val = elem.GetAttribute(propName);
        // GetAttribute returns an empty string for a missing attribute, so a missing attribute and
        // an empty one both give the default.
        if (val == String.Empty) return defaultValue;
        // Convert.ChangeType parses with the current culture and throws on text that does not fit
        // T; "12" with T = int gives 12.
        return (T)Convert.ChangeType(val, typeof(T));
    }

    public static T XmlGetValue<T>(XmlElement elem, string propName)
    {
        // A missing or empty attribute gives default(T), such as 0 for numbers or null for
        // strings.
        return XmlGetValue<T>(elem, propName, default(T));
    }

    /// <summary>
    /// Overload resolution prefers this method over the generic one when the third argument is a
    /// bool, so "0"/"1" flags work here. An explicit XmlGetValue&lt;bool&gt; call goes through
    /// Convert.ChangeType instead, which accepts only text such as "True" or "False".
    /// </summary>
    public static bool XmlGetValue(XmlElement elem, string propName, bool bDefaultValue)
    {
        if (elem == null)
        {
            Debug.LogWarning("<CommonFunc.XmlGetValue Error> elem == null, propName = " + propName);
            return bDefaultValue;
        }

        string bString = elem.GetAttribute(propName);
        // A missing attribute gives bDefaultValue; any other value than "0" is true.
        if (bString == String.Empty) return bDefaultValue;
        return (bString != "0") ? true : false;
    }

    /// <summary>
    /// Appends to the caller's list without clearing it; an empty or missing attribute adds
    /// nothing.
    /// </summary>
    public static void XmlGetGroupValue<T>(XmlElement elem, string propName, List<T> values)
    {
        if (elem == null)
        {
            Debug.LogWarning("<CommonFunc.XmlGetGroupValue Error> elem == null, propName = " + propName);
            return;
        }

        string xmlstr = elem.GetAttribute(propName);

        if (xmlstr.Length > 0)
        {
            // Each single space or comma is a separator, so "1, 2" splits into "1", "" and "2".
            // The empty token makes Convert.ChangeType throw for numeric T, so values need exactly
            // one separator between them.
            string[] splits = xmlstr.Split(new char[] { ' ', ',' });
            foreach (string s in splits)
            {
                values.Add((T)Convert.ChangeType(s, typeof(T)));
            }
        }
    }

    public static Vector3 XmlGetVector3Value(XmlElement xmlElem, string propName)
    {
        List<float> floatLst = new List<float>();
        CommonFunc.XmlGetGroupValue(xmlElem, propName, floatLst);
        Vector3 vec3 = Vector3.zero;
        // Fewer than three numbers give Vector3.zero, and numbers past the third are ignored.
        if (floatLst.Count >= 3)
            vec3 = new Vector3(floatLst[0], floatLst[1], floatLst[2]);
        return vec3;
    }

    /// <summary>
    /// Works on each axis separately, keeping cur or shifting it by one full turn (360, or 2π when
    /// isArc), whichever lands closest to last. For last.y 350 and cur.y 5, the distances are 15
    /// for 365, 345 for 5 and 705 for -355, so cur.y becomes 365. Ties keep cur because the tests
    /// are strict, and each call shifts an axis by at most one turn.
    /// </summary>
    public static void CorrectSuccEurlerAngle(ref Vector3 lastEulerAngle, ref Vector3 curEulerAngle,bool isArc = false)
    {
        float over = 360f;
        if (isArc)
        {
            over = 360f * Mathf.Deg2Rad;
        }
        float valAdd = Mathf.Abs((curEulerAngle.x + over) - lastEulerAngle.x);
        float valCur = Mathf.Abs(curEulerAngle.x - lastEulerAngle.x);
        float valSub = Mathf.Abs(curEulerAngle.x - over - lastEulerAngle.x);
        if (valAdd < valCur && valAdd < valSub)
        {
            curEulerAngle.x += over;
        }
        else if (valSub < valAdd && valSub < valCur)
        {
            curEulerAngle.x -= over;
        }
        valAdd = Mathf.Abs((curEulerAngle.y + over) - lastEulerAngle.y);
        valCur = Mathf.Abs(curEulerAngle.y - lastEulerAngle.y);
        valSub = Mathf.Abs(curEulerAngle.y - over - lastEulerAngle.y);
        if (valAdd < valCur && valAdd < valSub)
        {
            curEulerAngle.y += over;
        }
        else if (valSub < valAdd && valSub < valCur)
        {
            curEulerAngle.y -= over;
        }
        valAdd = Mathf.Abs((curEulerAngle.z + over) - lastEulerAngle.z);
        valCur = Mathf.Abs(curEulerAngle.z - lastEulerAngle.z);
        valSub = Mathf.Abs(curEulerAngle.z - over - lastEulerAngle.z);
        if (valAdd < valCur && valAdd < valSub)
        {
            curEulerAngle.z += over;
        }
        else if (valSub < valAdd && valSub < valCur)
        {
            curEulerAngle.z -= over;
        }
    }

    /// <summary>
    /// 用于拆分XML变量的<
    /// </summary>
    public static List<int> Ints(string szValue)
    {
        // Follows Vec's splitting rules; an empty string gives an empty list.
        List<int> vec = new List<int>();
        CommonFunc.Vec(szValue, vec);
        return vec;
    }

    public static List<float> Floats(string szValue)
    {
        List<float> vec = new List<float>();
        CommonFunc.Vec(szValue, vec);
        return vec;
    }

    /// <summary>
    /// Needs exactly three numbers; any other count, four included, gives Vector3.zero.
    /// </summary>
    public static Vector3 Point3(string szValue)
    {
        List<float> vec = new List<float>();
        CommonFunc.Vec(szValue, vec);
        if (vec.Count == 3)
            return new Vector3(vec[0], vec[1], vec[2]);
        return Vector3.zero;
    }

    /// <summary>
    /// Needs exactly two numbers; any other count returns (1, 1), not zero.
    /// </summary>
    public static Vector2 Point2(string szValue)
    {
        List<float> vec = new List<float>();
        CommonFunc.Vec(szValue, vec);
        if (vec.Count == 2)
            return new Vector2(vec[0], vec[1]);
        return new Vector2(1, 1);
    }
    /// <summary>
    /// 以逗号或空格做间隔拆分字符串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="szValue"></param>
    /// <param name="vec"></param>
    public static void Vec<T>(string szValue, List<T> vec)
    {
        // Uses the same separators as XmlGetGroupValue, so a doubled separator yields an empty
        // token that fails numeric conversion. Results are appended to vec.
        if (szValue.Length > 0)
        {
            string[] splits = szValue.Split(new char[] { ' ', ',' });
            foreach (string s in splits)
                vec.Add((T)Convert.ChangeType(s, typeof(T)));
        }
    }

    //更新技能播放时间，只考虑溅射技能，以下技能时间在原有基础上加五个公频,1.5秒
    //  伤害技能：40，41，101，104，105

    /// <summary>
    /// 通过EventID得到技能的播放时间
    /// </summary>
    /// <returns></returns>
    public static float GetSkillTimeByEventID(uint eventID)
    {
        // Resolves the event to a skill id through the report-event table, then reads that skill's
        // Time from the skill manager.
        int iSkillID = DBManager.GetDBReportEvent().GetAllSkillID((int)eventID);

        return GameApp.GetSkillManager().GetSkillData(iSkillID).Time;
    }

    /// <summary>
    /// 计算一个回合播放所用的时间,换数值
    /// targetInfo为单次攻击或技能
    /// </summary>
    /// <returns></returns>
    public static float ComputeTotalInfluenceTimeInAction(InRoundTargetsInfo targetInfo)
    {
        float fTotalTime = 0f;

        if (targetInfo == null)
            return fTotalTime;

        // A kill event overrides everything else, and the result is just that event's skill time.
        if (targetInfo.uKillEventID > 0)
        {
            fTotalTime = GetSkillTimeByEventID(targetInfo.uKillEventID);
            return fTotalTime;
        }
        else if (targetInfo.stcsList.Count > 0 && targetInfo.stcsList[0].uEventID == 29)
        {
            // When the first entry is event 29, the time is its skill time plus one event-30 skill
            // time per caster in that entry, so 3 casters give t29 + 3 × t30.
            fTotalTime = GetSkillTimeByEventID(29);
            //加上复活点个数*复活技能的播放时间
            if (targetInfo.stcsList[0].stCastersList.Count > 0)
            {
                fTotalTime += targetInfo.stcsList[0].stCastersList.Count * GetSkillTimeByEventID(30);
            }
            return fTotalTime;
        }

        //除了全屏死亡和群体复活，其他事件先统一计算，都播放一个技能（找到第一个受击技能Event，即uSelfSkill[0].dwEventID）+溅射技能等

        //播放单体或群体技能的时间,换数值
        fTotalTime = 1.0f;//单技能

        // Every other action starts from a flat 1.0 seconds, and a first entry with event 34 or 46
        // adds that event's skill time.
        if (targetInfo.stcsList.Count > 0)
        {
            //群疗特殊技能时间
            uint uEvtID = targetInfo.stcsList[0].uEventID;
            if (uEvtID == 34 || uEvtID == 46)
            {
                //加群疗技能时间
                fTotalTime += GetSkillTimeByEventID(uEvtID);
            }
        }

        //暂用uSelfSkill[0].dwEventID为组合技能判断依据
        bool bDamageSS = false;
        // bDamageSS is set at the first entry with event 40 or 41 and stays set. From then on,
        // counter skills in that entry and all later ones add nothing, while earlier entries still
        // add 1.5 each. For example, entry A with event 41 and a counter skill, then entry B with
        // event 101, gives 1.0 + 1.5 + 1.5 = 4.0.
        if (targetInfo.stSelfSkillsList.Count > 0)
        {
            for (int nIndex = 0; nIndex < targetInfo.stSelfSkillsList.Count; nIndex++)
            {
                // Event 39 adds its looked-up skill time, not a fixed 1.5.
                if (targetInfo.stSelfSkillsList[nIndex].uEventID == 39)
                {
                    fTotalTime += GetSkillTimeByEventID(39);
                }

                if (targetInfo.stSelfSkillsList[nIndex].uEventID == 40 || 
                    targetInfo.stSelfSkillsList[nIndex].uEventID == 41)
                {
                    //加飞溅技能时间
                    //加五个公频
                    fTotalTime += 1.5f;
                    bDamageSS = true;
                }

                if (targetInfo.stSelfSkillsList[nIndex].stCounterSkills.uEventID > 0
                    && !bDamageSS)
                {
                    //往前只算溅射技能播放时间  溅射技能时间统一加五个公频，目前的反震表现只是慢播第一个技能，(技能播放时间不变，播放速度为原来的75%  慢25%)，现在统一膨胀到1.5秒
                    fTotalTime += 1.5f;
                }

                //群攻技能数值不变，经检查，只存在唯一一个新技能大秋的技能，40，41,一个包含连击的技能有以下几个: animCrit= 104,生命剩余比技能, animThanatosFist = 105饮血剑客技能
                if (targetInfo.stSelfSkillsList[nIndex].uEventID == 101 
                    || targetInfo.stSelfSkillsList[nIndex].uEventID == 104
                    || targetInfo.stSelfSkillsList[nIndex].uEventID == 105)     
                {
                    //加五个公频1.5秒
                    fTotalTime += 1.5f;
                }
            }
        }

        return fTotalTime;
    }

    /// <summary>
    /// A main role below level 20 always gets "00:00", even when fullFormat asks for seconds.
    /// Otherwise CoolingTime is split into two-digit fields, so 3725 gives "01:02:05", or "01:02"
    /// without fullFormat.
    /// </summary>
    public static string GetCoolDownTime(bool fullFormat)
    {
        //minimum team level
        if (GameApp.GetMainRole().Level >= 20)
        {
            int h = (int)GameApp.GetMainRole().CoolingTime / (3600);
            int m = (int)(GameApp.GetMainRole().CoolingTime % 3600) / (60);
            int s = (int)GameApp.GetMainRole().CoolingTime % 60;

            string _h = (h > 9 ? string.Empty : "0") + h.ToString();
            string _m = (m > 9 ? string.Empty : "0") + m.ToString();
            string _s = (s > 9 ? string.Empty : "0") + s.ToString();
            if (fullFormat)//support "11:11:11
            {
                return _h + ":" + _m + ":" + _s;
            }
            else
            {
                return _h + ":" + _m;
            }
        }
        else
        {
            return "00:00";
        }
    }


    /// <summary>
    /// 判断是否是名将令和名将合
    /// </summary>
    /// <param name="dbid"></param>
    /// <returns></returns>
    public static bool IsSpecialCard(int dbid)
    {
        // The bounds are exclusive, so the accepted ids are 200001–200003, 201001–201004 and
        // 13–16.
        if ((dbid > 200000 && dbid < 200004) ||
           (dbid > 201000 && dbid < 201005) ||
           (dbid > 12 && dbid < 17))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 根据名将令或者名将合的id得到相应的名称
    /// </summary>
    /// <param name="dbid"></param>
    /// <returns></returns>
    public static string GetSpecialCardNameString(int dbid)
    {
        // Ids in the first two ranges map linearly onto UILocal keys: 200002 reads key 1124 and
        // 201003 reads key 1128. Ids 14 to 16 use fixed keys, and any other id returns "---".
        if ((dbid > 200000 && dbid < 200004))
        {
            return GameApp.GetLocalization().GetText("UILocal", dbid - 200000 + 1122);
        }
        if ((dbid > 201000 && dbid < 201005))
        {
            return GameApp.GetLocalization().GetText("UILocal", dbid - 201000 + 1125);
        }
        if ((dbid == 14))
        {
            return GameApp.GetLocalization().GetText("UILocal", "1130");
        }
        if ((dbid == 15))
        {
            return GameApp.GetLocalization().GetText("UILocal", "1118");
        }
        if ((dbid == 16))
        {
            return GameApp.GetLocalization().GetText("UILocal", "1119");
        }

        return "---";
    }


    /// <summary>
    /// 检查字符串是否为大小写字母 数字 下划线组合
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static bool IsNumAndChars(string text)
    {
        // The + requires at least one char, so an empty string fails here, unlike in IsNumString.
        Regex reg = new Regex("^[a-z0-9A-Z_]+$");
        Match match = reg.Match(text);
        return match.Success;
    }

    /// <summary>
    /// 是否为数字
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static bool IsNumString(string text)
    {
        // The * lets an empty string match, so "" returns true; only ASCII digits count, with no
        // sign or decimal point.
        return Regex.IsMatch(text, @"^[0-9]*$");
    }

    /// <summary>
    /// 等待消息文本框，全游戏说，只能有一个
    /// </summary>
    /// <param name="openOrClose">打开=true，关闭=false</param>
    public static void SimplyWaiting(bool openOrClose)
    {
        // One shared window is looked up by name. It opens only when closed and closes only when
        // open, so repeated calls with the same flag do nothing. bSpecial is set before OpenWnd,
        // so the window already holds it when it opens at MaxLayer.
        if (openOrClose)
        {
            WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (waitingWnd.IsClose())
            {
                waitingWnd.bSpecial = true;
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
        }
        else
        {
            WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (waitingWnd.IsOpen())
            {
                waitingWnd.CloseWnd();
            }
        }
    }

    /// <summary>
    /// 添加拉伸控件，适配UI大小
    /// </summary>
    /// <param name="go"></param>
    public static void AddStretch(GameObject go)
    {
        // An existing UIStretch is reused rather than a second one added.
        UIStretch uis = go.GetComponent<UIStretch>();
        if (null == uis)
            uis = go.AddComponent<UIStretch>();

        uis.uiCamera = GameApp.GetUIManager().GetUICamera();
        uis.style = UIStretch.Style.Both;
        // Both sizes are the local scale divided by 960 and 640, so a scale of (480, 320, 1) gives
        // (0.5, 0.5).
        uis.initialSize = new Vector2(go.transform.localScale.x / 960f, go.transform.localScale.y / 640f);
        uis.relativeSize = new Vector2(go.transform.localScale.x / 960f, go.transform.localScale.y / 640f);
    }

    /// <summary>
    /// 随机数生成工具
    /// </summary> 
    public static string getRandomizer(int intLength, bool booNumber, bool booSign, bool booSmallword, bool booBigword)
    {
        int iRadom;
        int i = 0;
        string strRadom = "";
        System.Random random = new System.Random();

        // Each pass draws one of four classes evenly, since Next's upper bound is exclusive and
        // gives 1 to 4. A disabled class adds nothing and the pass repeats, so at least one flag
        // must be true for the loop to end, and the enabled classes share the chances equally.
        // Each new char goes in front of the string.
        while (i < intLength)
        {
            iRadom = random.Next(1, 5);
            if (iRadom == 1 && booNumber)
            {
                iRadom = random.Next(0, 10);
                strRadom = iRadom.ToString() + strRadom;
                i = i + 1;
            }
            else if (iRadom == 2 && booSign)
            {
                // Symbol chars come from one of four code ranges chosen evenly: 33–47, 58–64,
                // 91–96 or 123–126.
                iRadom = random.Next(1, 5);
                if (iRadom == 1)
                {
                    iRadom = random.Next(33, 48);
                    strRadom = ((char)(iRadom)).ToString() + strRadom;
                    i = i + 1;
                }
                else if (iRadom == 2)
                {
                    iRadom = random.Next(58, 65);
                    strRadom = ((char)(iRadom)).ToString() + strRadom;
                    i = i + 1;
                }
                else if (iRadom == 3)
                {
                    iRadom = random.Next(91, 97);
                    strRadom = ((char)(iRadom)).ToString() + strRadom;
                    i = i + 1;
                }
                else if (iRadom == 4)
                {
                    iRadom = random.Next(123, 127);
                    strRadom = ((char)(iRadom)).ToString() + strRadom;
                    i = i + 1;
                }

            }
            else if (iRadom == 3 && booSmallword)
            {
                // Draws codes 97–122 here and 65–90 below, because the upper bound is exclusive.
                iRadom = random.Next(97, 123);
                strRadom = ((char)(iRadom)).ToString() + strRadom;
                i = i + 1;
            }
            else if (iRadom == 4 && booBigword)
            {
                iRadom = random.Next(65, 91);
                strRadom = ((char)(iRadom)).ToString() + strRadom;
                i = i + 1;
            }
        }
        return strRadom;
    }

    /// <summary>
    /// string 转换为16进制
    /// </summary>
    /// <param name="strOriginal">要进行转换的字符串</param>
    /// <returns>转换后的16进制字符串</returns>
    public static string StrToToHex(string strOriginal)
    {
        // Null and empty input both give an empty string.
        if (string.IsNullOrEmpty(strOriginal))
        {
            return string.Empty;
        }
        string strResult = string.Empty;
        // Each byte is written as two hex digits, so 0x0A becomes "0A" and the output can be split
        // back into bytes.
        byte[] arrByte = System.Text.Encoding.Default.GetBytes(strOriginal);
        // The bytes come from Encoding.Default, so the output depends on the runtime's default
        // encoding.
        for (int i = 0; i < arrByte.Length; ++i)
        {
            strResult += arrByte[i].ToString("X2");
        }
        return strResult;
    }

    /// <summary>
    /// 生成一个随机的脏假名字
    /// </summary>
    /// <returns></returns>
    public static string GetRandomName()
    {
        string strName = string.Empty;
        System.Random RandomValue = new System.Random();
        // Next's upper bound is exclusive, so each index runs from 0 to its table count minus 2.
        // The name is a Name1local entry followed by a Name2local entry.
        int name_1 = RandomValue.Next(0, GameApp.GetLocalization().GetNum("Name1local") - 1);
        int name_2 = RandomValue.Next(0, GameApp.GetLocalization().GetNum("Name2local") - 1);
        strName = GameApp.GetLocalization().GetText("Name1local", name_1) + GameApp.GetLocalization().GetText("Name2local", name_2);
        return strName;
    }

    /// <summary>
    /// 字符串中的颜色表达去掉
    /// </summary>
    /// <param name="strOriginal"></param>
    /// <returns></returns>
    public static string DeleteAllColorString(string strOriginal)
    {
        int length = 0;
        // Each pass cuts from the first '[' through the first ']', so "[abc]Hi[-]" becomes "Hi"
        // after two passes. The input must close each '[' with a later ']' and have no stray ']'
        // before it.
        while (strOriginal.IndexOf('[') != -1)
        {
            length = strOriginal.IndexOf(']') - strOriginal.IndexOf('[') + 1;
            strOriginal = strOriginal.Remove(strOriginal.IndexOf('['), length);
        }
        return strOriginal;
    }

    /// <summary>
    /// 获得通用奖励的排序字符串================================
    /// </summary>
    public static string GetCommonRewardNameString(DBRewardRuleItemData reward)
    {
        // Builds an ascending sort key from three fixed-width parts. The first is a three-digit
        // sort id for the reward type. The second is the amount subtracted from int.MaxValue in
        // ten digits, so larger amounts sort first. The third is a two-digit star value, so sort
        // id 5 with amount 100 gives "005" + "2147483547" + star.
        string sortKey = DBManager.GetDBRewardRule().GetSortIdByAwardType(reward.type).ToString("d3");

        sortKey = sortKey + (int.MaxValue - reward.GetNum()).ToString("d10");

        // Stays 0 for rewards that are not cards or chips, and for chips whose lookup fails.
        int starnum = 0;
        if (DBRewardRuleManager.IsCardOrChip(reward.type))
        {
            if (DBRewardRuleManager.IsChip(reward.type))
            {
                DBCardChipData chiptmpdata = new DBCardChipData();
                if (DBManager.GetDBCardChip().TryGetDBCardChipData((uint)reward.paramList[0], ref chiptmpdata))
                {
                    DBPetData petdata = DBManager.GetDBPet().GetPetData((int)chiptmpdata.CardID);

                    // A CardFlash of 1 gives 10 - Rank and anything else gives 20 - Rank, so Rank
                    // 3 gives 07 or 17. Flash cards and higher ranks therefore sort earlier.
                    starnum = petdata.CardFlash == 1 ? (10 - petdata.Rank) : (10 + (10 - petdata.Rank));
                }
            }
            else
            {
                DBPetData petdata = DBManager.GetDBPet().GetPetData(reward.paramList[0]);

                starnum = petdata.CardFlash == 1 ? (10 - petdata.Rank) : (10 + (10 - petdata.Rank));
            }
        }
        sortKey = sortKey + starnum.ToString("d2");
        return sortKey;
    }

    /// <summary>
    /// Treats the text as a count of hundredths: "1234" gives "12.34", "1200" gives "12" and "05"
    /// gives "0.05". Text containing '.' is returned unchanged, and text shorter than two chars
    /// gives "0".
    /// </summary>
    public static string GetMoneyFomat(string sendStr)
    {
        if (sendStr.Contains("."))
        {
            return sendStr;
        }
        else
        {
            if (sendStr.Length >= 2)
            {
                string Yuan = sendStr.Substring(0, sendStr.Length - 2);

                string Jiao = sendStr.Substring(sendStr.Length - 2, 2);

                if (Yuan == string.Empty)
                {
                    Yuan = "0";
                }

                if (Jiao == "00")
                {
                    return Yuan;
                }
                else
                {
                    return Yuan + "." + Jiao;
                }
            }
        }
        return "0";
    }
}
