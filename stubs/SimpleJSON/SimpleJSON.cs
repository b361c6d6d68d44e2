// Stand-in for SimpleJSON (small working JSON tree): JSON.Parse gives nodes read by key, Value and enumeration of children.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode : IEnumerable<JSONNode>
    {
        readonly List<JSONNode> children = new List<JSONNode>();
        Dictionary<string, JSONNode> keys;
        string value;

        public JSONNode this[string key] => keys != null && keys.TryGetValue(key, out var n) ? n : new JSONNode();
        public string Value => value ?? "";
        public IEnumerator<JSONNode> GetEnumerator() => children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public static JSONNode Parse(string json)
        {
            using (var doc = JsonDocument.Parse(json)) return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Array:
                    var a = new JSONNode();
                    foreach (var item in e.EnumerateArray()) a.children.Add(From(item));
                    return a;
                case JsonValueKind.Object:
                    var o = new JSONNode { keys = new Dictionary<string, JSONNode>() };
                    foreach (var p in e.EnumerateObject()) { var n = From(p.Value); o.keys[p.Name] = n; o.children.Add(n); }
                    return o;
                case JsonValueKind.String: return new JSONNode { value = e.GetString() };
                case JsonValueKind.Null: return new JSONNode();
                // Numbers and booleans keep their raw JSON text as Value here, so 1.50 reads
                // "1.50", while SimpleJSON parses a number to a double and gives "1.5".
                default: return new JSONNode { value = e.GetRawText() };
            }
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json) => JSONNode.Parse(json);
    }
}
