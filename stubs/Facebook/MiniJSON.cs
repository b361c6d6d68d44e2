// Stand-in for Facebook.MiniJSON (small working JSON): objects <-> Dictionary<string, object>, arrays <-> List<object>, numbers as long/double; other values are written as their ToString().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static object Deserialize(string json)
        {
            // A null string throws here, where MiniJSON returns null.
            using (var doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Read).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out var l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object o)
        {
            switch (o)
            {
                case null: sb.Append("null"); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case string or char: sb.Append(JsonSerializer.Serialize(o.ToString(), Plain)); break;
                case sbyte or byte or short or ushort or int or uint or long or ulong or float or double or decimal:
                    sb.Append(((IFormattable)o).ToString(null, CultureInfo.InvariantCulture)); break;
                case IDictionary d:
                    sb.Append('{');
                    var first = true;
                    foreach (DictionaryEntry kv in d) { if (!first) sb.Append(','); first = false; Write(sb, kv.Key.ToString()); sb.Append(':'); Write(sb, kv.Value); }
                    sb.Append('}'); break;
                case IEnumerable list:
                    sb.Append('[');
                    var sep = "";
                    foreach (var item in list) { sb.Append(sep); sep = ","; Write(sb, item); }
                    sb.Append(']'); break;
                default: Write(sb, o.ToString()); break;
            }
        }
    }
}
