// Stand-in for MiniJSON (the small JSON encoder for Unity): encodes Hashtables, lists, strings,
// numbers, booleans and null as JSON text, and decodes JSON (through Newtonsoft.Json) to Hashtables,
// ArrayLists, strings, doubles, booleans and null.
using System.Collections;
using System.Globalization;
using System.Text;

public static class MiniJSON
{
    public static string jsonEncode(object json)
    {
        var builder = new StringBuilder();
        Encode(json, builder);
        return builder.ToString();
    }

    /// <summary>The JSON text as Hashtables, ArrayLists, strings, doubles and booleans; null when it does not parse.</summary>
    public static object jsonDecode(string json)
    {
        try
        {
            return Decode(Newtonsoft.Json.Linq.JToken.Parse(json));
        }
        catch (Newtonsoft.Json.JsonException)
        {
            return null;
        }
    }

    static object Decode(Newtonsoft.Json.Linq.JToken token)
    {
        var obj = token as Newtonsoft.Json.Linq.JObject;
        if (obj != null)
        {
            var table = new Hashtable();
            foreach (var property in obj.Properties()) table[property.Name] = Decode(property.Value);
            return table;
        }
        var array = token as Newtonsoft.Json.Linq.JArray;
        if (array != null)
        {
            var list = new ArrayList();
            foreach (var item in array) list.Add(Decode(item));
            return list;
        }
        var value = ((Newtonsoft.Json.Linq.JValue)token).Value;
        return value is long || value is double ? System.Convert.ToDouble(value, CultureInfo.InvariantCulture) : value;
    }

    static void Encode(object value, StringBuilder builder)
    {
        if (value == null) builder.Append("null");
        else if (value is bool) builder.Append((bool)value ? "true" : "false");
        else if (value is string || value is char) EncodeString(value.ToString(), builder);
        else if (value is IDictionary)
        {
            builder.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                if (!first) builder.Append(',');
                first = false;
                EncodeString(entry.Key.ToString(), builder);
                builder.Append(':');
                Encode(entry.Value, builder);
            }
            builder.Append('}');
        }
        else if (value is IEnumerable)
        {
            builder.Append('[');
            bool first = true;
            foreach (object item in (IEnumerable)value)
            {
                if (!first) builder.Append(',');
                first = false;
                Encode(item, builder);
            }
            builder.Append(']');
        }
        else builder.Append(System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
    }

    static void EncodeString(string text, StringBuilder builder)
    {
        builder.Append('"');
        foreach (char c in text)
        {
            if (c == '"' || c == '\\') builder.Append('\\').Append(c);
            else if (c < ' ') builder.Append("\\u").Append(((int)c).ToString("x4"));
            else builder.Append(c);
        }
        builder.Append('"');
    }
}
