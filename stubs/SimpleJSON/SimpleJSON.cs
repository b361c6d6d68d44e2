// Stand-in for SimpleJSON (small working JSON tree): JSON.Parse gives nodes read by key or index, Value, AsInt, AsBool, Count and enumeration of children.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode : IEnumerable<JSONNode>
    {
        readonly List<JSONNode> children = new List<JSONNode>();
        Dictionary<string, JSONNode> keys;
        string value;

        public JSONNode this[string key] => keys != null && keys.TryGetValue(key, out var n) ? n : new JSONNode();
        public JSONNode this[int index] => index >= 0 && index < children.Count ? children[index] : new JSONNode();
        public string Value => value ?? "";
        public int AsInt => double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : 0;
        public bool AsBool => bool.TryParse(value, out var b) ? b : !string.IsNullOrEmpty(value);
        public int Count => children.Count;
        public JSONArray AsArray => this as JSONArray;
        public IEnumerable<JSONNode> Children => children;
        public IEnumerator<JSONNode> GetEnumerator() => children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public static implicit operator string(JSONNode node) => node?.Value;
        public override string ToString() => Value;

        public static JSONNode Parse(string json)
        {
            using (var doc = JsonDocument.Parse(json)) return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Array:
                    var a = new JSONArray();
                    foreach (var item in e.EnumerateArray()) a.children.Add(From(item));
                    return a;
                case JsonValueKind.Object:
                    var o = new JSONNode { keys = new Dictionary<string, JSONNode>() };
                    foreach (var p in e.EnumerateObject()) { var n = From(p.Value); o.keys[p.Name] = n; o.children.Add(n); }
                    return o;
                case JsonValueKind.String: return new JSONNode { value = e.GetString() };
                case JsonValueKind.Null: return new JSONNode();
                default: return new JSONNode { value = e.GetRawText() };
            }
        }
    }

    public class JSONArray : JSONNode { }

    public static class JSON
    {
        public static JSONNode Parse(string json) => JSONNode.Parse(json);
    }
}
