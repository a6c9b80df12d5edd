using System.Text.Json;
using System.Text.Json.Nodes;

namespace LannoLin.JSON
{
    /// <summary>
    /// A JSON object read from text (System.Text.Json does the parsing). Values come back as
    /// JSONObject, JSONArray, string, double, bool or null; ToString gives the object's JSON text.
    /// </summary>
    public class JSONObject
    {
        readonly JsonObject node;

        internal JSONObject(JsonObject node) { this.node = node; }

        /// <summary>Null when the text is not a JSON object.</summary>
        public static JSONObject Parse(string text)
        {
            try { return JsonNode.Parse(text) is JsonObject o ? new JSONObject(o) : null; }
            catch (JsonException) { return null; }
        }

        /// <summary>Null when the key is missing or its value is null.</summary>
        public object GetValue(string key) => node.TryGetPropertyValue(key, out var v) ? JSONArray.Wrap(v) : null;

        /// <summary>
        /// Whether the key flags a result: false when it is missing, null, false, "false" or 0; true
        /// for any other value (true, a message, an error object).
        /// </summary>
        public bool GetBoolean_Result(string key)
        {
            switch (GetValue(key))
            {
                case null: return false;
                case bool b: return b;
                case string s: return !s.Equals("false", System.StringComparison.OrdinalIgnoreCase);
                case double d: return d != 0;
                default: return true;
            }
        }

        public override string ToString() => node.ToJsonString();
    }
}
