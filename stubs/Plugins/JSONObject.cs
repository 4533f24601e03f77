// Replacement for the global JSONObject plug-in (no registry serves it): a small JSON tree the game builds with AddField/Add and writes as text, or reads back from text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SimpleJSON;

/// <summary>
/// One JSON value. An OBJECT holds named fields (AddField), an ARRAY holds elements (Add); Add on
/// an empty OBJECT turns it into an ARRAY, since its elements then have no names.
/// </summary>
public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    private Type type;
    private readonly List<string> keys = new List<string>();
    private readonly List<JSONObject> list = new List<JSONObject>();
    private string text; // the string of a STRING, the number text of a NUMBER
    private bool flag;   // the value of a BOOL

    public JSONObject(Type t)
    {
        type = t;
        if (t == Type.STRING) text = string.Empty;
        else if (t == Type.NUMBER) text = "0";
    }

    /// <summary>
    /// Reads JSON text. Empty or malformed text gives a NULL value (Count 0), or, when strict,
    /// a FormatException.
    /// </summary>
    public JSONObject(string json, bool strict = false)
    {
        JSONNode node = JSONNode.Parse(json);
        if (ReferenceEquals(node, null))
        {
            if (strict) throw new FormatException("Not JSON text: " + (json == null ? "null" : "'" + json + "'"));
            type = Type.NULL;
            return;
        }
        CopyFrom(node);
    }

    private static JSONObject FromNode(JSONNode node)
    {
        JSONObject o = new JSONObject(Type.NULL);
        o.CopyFrom(node);
        return o;
    }

    private void CopyFrom(JSONNode node)
    {
        if (node is JSONClass obj)
        {
            type = Type.OBJECT;
            foreach (KeyValuePair<string, JSONNode> f in obj.Fields)
            {
                keys.Add(f.Key);
                list.Add(FromNode(f.Value));
            }
        }
        else if (node.IsArray)
        {
            type = Type.ARRAY;
            foreach (JSONNode child in node.Children) list.Add(FromNode(child));
        }
        else if (node.IsString) { type = Type.STRING; text = node.Value; }
        else if (node.IsNumber) { type = Type.NUMBER; text = node.Value; }
        else if (node.IsNull) type = Type.NULL;
        else { type = Type.BOOL; flag = node.Value == "true"; }
    }

    private static JSONObject StringValue(string s)
    {
        if (s == null) return new JSONObject(Type.NULL);
        JSONObject o = new JSONObject(Type.STRING);
        o.text = s;
        return o;
    }

    private static JSONObject NumberValue(int n)
    {
        JSONObject o = new JSONObject(Type.NUMBER);
        o.text = n.ToString(CultureInfo.InvariantCulture);
        return o;
    }

    /// <summary>Number of fields of an OBJECT or elements of an ARRAY; 0 otherwise.</summary>
    public int Count { get { return list.Count; } }

    /// <summary>The element (or field value) at that position.</summary>
    public JSONObject this[int index]
    {
        get { return list[index]; }
    }

    /// <summary>Adds a named string field (null writes JSON null).</summary>
    public void AddField(string name, string val)
    {
        AddNamed(name, StringValue(val));
    }

    /// <summary>Adds a named number field.</summary>
    public void AddField(string name, int val)
    {
        AddNamed(name, NumberValue(val));
    }

    /// <summary>Appends an element (null appends JSON null).</summary>
    public void Add(JSONObject obj)
    {
        AddElement(obj ?? new JSONObject(Type.NULL));
    }

    /// <summary>Appends a number element.</summary>
    public void Add(int val)
    {
        AddElement(NumberValue(val));
    }

    private void AddNamed(string name, JSONObject value)
    {
        if (name == null) throw new ArgumentNullException(nameof(name));
        if (type == Type.NULL || (type == Type.ARRAY && list.Count == 0)) type = Type.OBJECT;
        if (type != Type.OBJECT) throw new InvalidOperationException("AddField on a JSON " + type + ".");
        keys.Add(name);
        list.Add(value);
    }

    private void AddElement(JSONObject value)
    {
        if (type == Type.NULL || (type == Type.OBJECT && list.Count == 0)) type = Type.ARRAY;
        if (type != Type.ARRAY) throw new InvalidOperationException("Add on a JSON " + type + " that has named fields.");
        list.Add(value);
    }

    /// <summary>The value as compact JSON text.</summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        WriteTo(sb);
        return sb.ToString();
    }

    private void WriteTo(StringBuilder sb)
    {
        switch (type)
        {
            case Type.NULL: sb.Append("null"); break;
            case Type.BOOL: sb.Append(flag ? "true" : "false"); break;
            case Type.NUMBER: sb.Append(text); break;
            case Type.STRING: JSONNode.WriteString(sb, text); break;
            case Type.ARRAY:
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    list[i].WriteTo(sb);
                }
                sb.Append(']');
                break;
            case Type.OBJECT:
                sb.Append('{');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    JSONNode.WriteString(sb, keys[i]);
                    sb.Append(':');
                    list[i].WriteTo(sb);
                }
                sb.Append('}');
                break;
        }
    }
}
