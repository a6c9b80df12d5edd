using System.Text.Json;
using System.Text.Json.Nodes;

namespace LannoLin.JSON
{
    /// <summary>
    /// A JSON array read from text (System.Text.Json does the parsing). Items come back as JSONObject,
    /// JSONArray, string, double, bool or null; ToString gives the array's JSON text.
    /// </summary>
    public class JSONArray
    {
        readonly JsonArray node;

        internal JSONArray(JsonArray node) { this.node = node; }

        /// <summary>Null when the text is not a JSON array.</summary>
        public static JSONArray Parse(string text)
        {
            try { return JsonNode.Parse(text) is JsonArray a ? new JSONArray(a) : null; }
            catch (JsonException) { return null; }
        }

        public object this[int index] => Wrap(node[index]);

        public override string ToString() => node.ToJsonString();

        internal static object Wrap(JsonNode v)
        {
            switch (v)
            {
                case null: return null;
                case JsonObject o: return new JSONObject(o);
                case JsonArray a: return new JSONArray(a);
                default:
                    var e = v.GetValue<JsonElement>();
                    switch (e.ValueKind)
                    {
                        case JsonValueKind.String: return e.GetString();
                        case JsonValueKind.Number: return e.GetDouble();
                        case JsonValueKind.True: return true;
                        case JsonValueKind.False: return false;
                        default: return null;
                    }
            }
        }
    }
}
