// Stand-in for the SimpleJSON library (global namespace, as the game uses it): a small working
// JSON reader with only the members the game calls (JSON.Parse, JSONNode[key], Value, AsArray).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONNode : IEnumerable
{
    /// <summary>
    /// A missing key gives null.
    /// </summary>
    public virtual JSONNode this[string aKey] { get { return null; } }

    public virtual string Value { get { return string.Empty; } }

    public virtual JSONArray AsArray { get { return this as JSONArray; } }

    public virtual IEnumerator GetEnumerator() { yield break; }
}

public class JSONData : JSONNode
{
    private string m_Data;

    public JSONData(string aData) { m_Data = aData; }

    public override string Value { get { return m_Data; } }
}

public class JSONClass : JSONNode
{
    private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

    public override JSONNode this[string aKey]
    {
        get
        {
            JSONNode node = null;
            // A key that is not there leaves node null, and null is returned. SimpleJSON instead
            // returns a placeholder node that only compares equal to null, so a chained lookup
            // such as node["a"]["b"] carries on there but throws NullReferenceException here.
            m_Dict.TryGetValue(aKey, out node);
            return node;
        }
    }

    public void Add(string aKey, JSONNode aItem) { m_Dict[aKey] = aItem; }

    public override IEnumerator GetEnumerator()
    {
        foreach (JSONNode node in m_Dict.Values) yield return node;
    }
}

public class JSONArray : JSONNode
{
    private List<JSONNode> m_List = new List<JSONNode>();

    public void Add(JSONNode aItem) { m_List.Add(aItem); }

    public override IEnumerator GetEnumerator()
    {
        foreach (JSONNode node in m_List) yield return node;
    }
}

public static class JSON
{
    /// <summary>
    /// Reads one JSON value; text that is not JSON gives null.
    /// </summary>
    public static JSONNode Parse(string aJSON)
    {
        int pos = 0;
        try
        {
            return ParseValue(aJSON, ref pos);
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    static void SkipSpace(string s, ref int pos)
    {
        while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
    }

    static JSONNode ParseValue(string s, ref int pos)
    {
        SkipSpace(s, ref pos);
        char c = s[pos];
        if (c == '{')
        {
            JSONClass obj = new JSONClass();
            pos++;
            SkipSpace(s, ref pos);
            if (s[pos] == '}') { pos++; return obj; }
            while (true)
            {
                SkipSpace(s, ref pos);
                string key = ParseString(s, ref pos);
                SkipSpace(s, ref pos);
                pos++; // ':'
                obj.Add(key, ParseValue(s, ref pos));
                SkipSpace(s, ref pos);
                if (s[pos++] == '}') return obj;
            }
        }
        if (c == '[')
        {
            JSONArray arr = new JSONArray();
            pos++;
            SkipSpace(s, ref pos);
            if (s[pos] == ']') { pos++; return arr; }
            while (true)
            {
                arr.Add(ParseValue(s, ref pos));
                SkipSpace(s, ref pos);
                if (s[pos++] == ']') return arr;
            }
        }
        if (c == '"')
        {
            return new JSONData(ParseString(s, ref pos));
        }
        int start = pos;
        while (pos < s.Length && ",}] \t\r\n".IndexOf(s[pos]) < 0) pos++;
        string token = s.Substring(start, pos - start);
        return token == "null" ? new JSONNode() : new JSONData(token);
    }

    static string ParseString(string s, ref int pos)
    {
        StringBuilder sb = new StringBuilder();
        pos++; // opening quote
        while (s[pos] != '"')
        {
            char c = s[pos++];
            if (c == '\\')
            {
                char e = s[pos++];
                switch (e)
                {
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber));
                        pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
            else
            {
                sb.Append(c);
            }
        }
        pos++; // closing quote
        return sb.ToString();
    }
}
