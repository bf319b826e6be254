// Plain stand-in for the game's servers: reads its data file (profile.xml): the server list, the
// accounts, the player profile (values, lists, records) and the rows of replies and pushes.
// Struct, field and id names are resolved through reflection on the game assembly.
using System;
using System.IO;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml;

public class ServerData
{
    public static readonly Assembly GameAssembly = typeof(TMsgNote).Assembly;

    /// <summary>The ServerList element, served over HTTP.</summary>
    public XmlElement ServerList;
    public List<ServerAccount> Accounts = new List<ServerAccount>();
    /// <summary>Profile values by name (profile.NAME).</summary>
    public Dictionary<string, string> Values = new Dictionary<string, string>();
    /// <summary>Profile lists and records by name: the bytes of each item.</summary>
    public Dictionary<string, List<byte[]>> Items = new Dictionary<string, List<byte[]>>();
    public List<ReplyRow> Replies = new List<ReplyRow>();
    public Dictionary<string, ReplyRow> Pushes = new Dictionary<string, ReplyRow>();

    public ServerData(string path, Action<string> log)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(path);
        XmlElement root = doc.DocumentElement;

        ServerList = root["ServerList"];
        foreach (XmlElement e in Children(root["Accounts"]))
        {
            ServerAccount account = new ServerAccount();
            account.Account = e.GetAttribute("account");
            account.Password = e.GetAttribute("password");
            account.UserId = uint.Parse(e.GetAttribute("userId"), CultureInfo.InvariantCulture);
            account.Name = e.GetAttribute("name");
            account.HasCharacter = e.GetAttribute("hasCharacter") == "1";
            if (e.HasAttribute("guideStep"))
                account.GuideStep = e.GetAttribute("guideStep");
            Accounts.Add(account);
        }
        foreach (XmlElement e in Children(root["Profile"]))
        {
            string name = e.GetAttribute("name");
            if (e.Name == "Value")
            {
                Values[name] = e.GetAttribute("value");
            }
            else if (e.Name == "List")
            {
                Type type = Type.GetType("System." + e.GetAttribute("type"), true);
                List<byte[]> items = new List<byte[]>();
                foreach (string s in e.GetAttribute("value").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    items.Add(NumberBytes(ToFieldType(s, type)));
                Items[name] = items;
            }
            else if (e.Name == "Records")
            {
                Type type = GameType(e.GetAttribute("struct"));
                List<byte[]> items = new List<byte[]>();
                foreach (XmlElement r in Children(e))
                {
                    object record = Activator.CreateInstance(type);
                    foreach (XmlAttribute a in r.Attributes)
                        SetField(record, a.Name, a.Value);
                    items.Add(CLIENT_PROTOCOL_DEFINE.StructToBytes(record));
                }
                Items[name] = items;
            }
            else if (e.Name == "File")
            {
                // A file of bytes beside the data file, sent whole (e.g. a protobuf battle report).
                Items[name] = new List<byte[]> { File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), e.GetAttribute("value"))) };
            }
        }
        // The rows of profile.xml, then those of each job's file in replies/ beside it.
        List<XmlElement> rows = new List<XmlElement>(Children(root["Replies"]));
        string repliesDir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), "replies");
        if (Directory.Exists(repliesDir))
        {
            string[] files = Directory.GetFiles(repliesDir, "*.xml");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                XmlDocument replies = new XmlDocument();
                replies.XmlResolver = null;
                replies.Load(file);
                rows.AddRange(Children(replies.DocumentElement));
            }
        }
        foreach (XmlElement e in rows)
        {
            try
            {
                ReplyRow row = ReadRow(e);
                if (e.Name == "Push")
                    Pushes[row.Name] = row;
                else
                    Replies.Add(row);
            }
            catch (Exception ex)
            {
                log("row skipped: " + e.OuterXml + " : " + ex.Message);
            }
        }
    }

    ReplyRow ReadRow(XmlElement e)
    {
        ReplyRow row = new ReplyRow();
        if (e.Name == "Push")
        {
            row.Name = e.GetAttribute("name");
        }
        else
        {
            row.Name = e.GetAttribute("request");
            row.RequestId = (ushort)(int)Enum.Parse(typeof(MSG_CMD_DEFINE), row.Name);
        }
        if (e.HasAttribute("requestStruct"))
            row.RequestStruct = GameType(e.GetAttribute("requestStruct"));
        row.When = e.GetAttribute("when");
        row.Do = e.GetAttribute("do");
        if (e.HasAttribute("id"))
        {
            row.IdName = e.GetAttribute("id");
            object id = EnumValue(row.IdName);
            if (id == null)
                throw new Exception("no enum member " + row.IdName);
            row.Id = Convert.ToUInt16(id);
            row.ReplyStruct = GameType(e.GetAttribute("struct"));
        }
        if (e.HasAttribute("errno"))
            row.Errno = e.GetAttribute("errno");
        if (EnumName(row.Errno) && EnumValue(row.Errno) == null)
            throw new Exception("no enum member " + row.Errno);
        if (e.HasAttribute("then"))
            row.Then = e.GetAttribute("then").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (XmlElement c in Children(e))
        {
            if (c.Name == "Field")
            {
                if (row.ReplyStruct.GetField(c.GetAttribute("name").Split('.')[0]) == null)
                    throw new Exception(row.ReplyStruct.Name + " has no field " + c.GetAttribute("name"));
                row.Fields.Add(new KeyValuePair<string, string>(c.GetAttribute("name"), c.GetAttribute("value")));
            }
            else if (c.Name == "Tail")
            {
                row.Tails.Add(c.GetAttribute("value"));
            }
        }
        return row;
    }

    static IEnumerable<XmlElement> Children(XmlElement parent)
    {
        if (parent == null)
            yield break;
        foreach (XmlNode n in parent.ChildNodes)
        {
            if (n is XmlElement)
                yield return (XmlElement)n;
        }
    }

    public ServerAccount FindAccount(string account)
    {
        return Accounts.Find(a => a.Account == account);
    }

    public ServerAccount FindAccount(uint userId)
    {
        return Accounts.Find(a => a.UserId == userId);
    }

    public ServerAccount AddAccount(string account, string password)
    {
        ServerAccount added = new ServerAccount();
        added.Account = account;
        added.Password = password;
        added.Name = string.Empty;
        foreach (ServerAccount a in Accounts)
            added.UserId = Math.Max(added.UserId, a.UserId);
        added.UserId++;
        Accounts.Add(added);
        return added;
    }

    public static Type GameType(string name)
    {
        Type type = GameAssembly.GetType(name);
        if (type == null)
            throw new Exception("no type " + name + " in the game assembly");
        return type;
    }

    /// <summary>True for "Type.Member" where Type names an enum or a class of the game.</summary>
    public static bool EnumName(string expr)
    {
        int dot = expr.IndexOf('.');
        return dot > 0 && GameAssembly.GetType(expr.Substring(0, dot)) != null;
    }

    /// <summary>The number of "Enum.Member" (or "Class.CONST"), or null.</summary>
    public static object EnumValue(string expr)
    {
        int dot = expr.IndexOf('.');
        if (dot <= 0)
            return null;
        Type type = GameAssembly.GetType(expr.Substring(0, dot));
        if (type == null)
            return null;
        string member = expr.Substring(dot + 1);
        if (type.IsEnum)
        {
            if (!Enum.IsDefined(type, member))
                return null;
            return Convert.ToInt64(Enum.Parse(type, member), CultureInfo.InvariantCulture);
        }
        FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Static);
        return field == null ? null : field.GetValue(null);
    }

    public static void SetField(object boxedStruct, string name, object value)
    {
        // A field of a nested struct: "outer.inner".
        int dot = name.IndexOf('.');
        if (dot > 0)
        {
            object inner = GetField(boxedStruct, name.Substring(0, dot));
            if (inner == null)
                throw new Exception(boxedStruct.GetType().Name + " has no field " + name.Substring(0, dot));
            SetField(inner, name.Substring(dot + 1), value);
            SetField(boxedStruct, name.Substring(0, dot), inner);
            return;
        }
        FieldInfo field = boxedStruct.GetType().GetField(name);
        if (field == null)
            throw new Exception(boxedStruct.GetType().Name + " has no field " + name);
        Setters.GetOrAdd(field, MakeSetter)(boxedStruct, ToFieldType(value, field.FieldType));
    }

    /// <summary>The value of a field of a boxed struct, or null when it has no such field.</summary>
    public static object GetField(object boxedStruct, string name)
    {
        FieldInfo field = boxedStruct.GetType().GetField(name);
        return field == null ? null : Getters.GetOrAdd(field, MakeGetter)(boxedStruct);
    }

    // Fields are read and written through compiled accessors, not FieldInfo.GetValue/SetValue:
    // on arm64 the reflection path faults (SIGBUS) on the unaligned fields of the game's Pack=1
    // structs (e.g. TCardInfo.unCardUUID at offset 4).
    static readonly ConcurrentDictionary<FieldInfo, Action<object, object>> Setters = new ConcurrentDictionary<FieldInfo, Action<object, object>>();
    static readonly ConcurrentDictionary<FieldInfo, Func<object, object>> Getters = new ConcurrentDictionary<FieldInfo, Func<object, object>>();

    static Action<object, object> MakeSetter(FieldInfo field)
    {
        ParameterExpression box = Expression.Parameter(typeof(object));
        ParameterExpression value = Expression.Parameter(typeof(object));
        Expression target = Expression.Field(Expression.Unbox(box, field.DeclaringType), field);
        return Expression.Lambda<Action<object, object>>(Expression.Assign(target, Expression.Convert(value, field.FieldType)), box, value).Compile();
    }

    static Func<object, object> MakeGetter(FieldInfo field)
    {
        ParameterExpression box = Expression.Parameter(typeof(object));
        Expression source = Expression.Field(Expression.Unbox(box, field.DeclaringType), field);
        return Expression.Lambda<Func<object, object>>(Expression.Convert(source, typeof(object)), box).Compile();
    }

    public static object ToFieldType(object value, Type type)
    {
        if (type.IsInstanceOfType(value))
            return value;
        if (type == typeof(string))
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        if (type == typeof(bool))
            return value is string ? ((string)value == "1" || (string)value == "true") : Convert.ToBoolean(value);
        if (type.IsEnum)
            return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Little-endian bytes of a number.</summary>
    public static byte[] NumberBytes(object value)
    {
        switch (Type.GetTypeCode(value.GetType()))
        {
            case TypeCode.Byte: return new byte[] { (byte)value };
            case TypeCode.SByte: return new byte[] { (byte)(sbyte)value };
            case TypeCode.Int16: return BitConverter.GetBytes((short)value);
            case TypeCode.UInt16: return BitConverter.GetBytes((ushort)value);
            case TypeCode.Int32: return BitConverter.GetBytes((int)value);
            case TypeCode.UInt32: return BitConverter.GetBytes((uint)value);
            case TypeCode.Int64: return BitConverter.GetBytes((long)value);
            case TypeCode.UInt64: return BitConverter.GetBytes((ulong)value);
        }
        throw new Exception("not a number type: " + value.GetType().Name);
    }
}
