using System.Collections.Generic;
using Facebook.MiniJSON;

namespace LannoLin.JSON
{
    /// <summary>
    /// A JSON array read from text (Facebook.MiniJSON does the parsing). Items come back as JSONObject,
    /// JSONArray, string, long, double, bool or null; ToString gives the array's JSON text.
    /// </summary>
    public class JSONArray
    {
        List<object> items;

        internal JSONArray(List<object> items)
        {
            this.items = items;
        }

        /// <summary>Null when the text is not a JSON array.</summary>
        public static JSONArray Parse(string text)
        {
            List<object> items = Json.Deserialize(text) as List<object>;
            if (items == null)
                return null;
            return new JSONArray(items);
        }

        public object this[int index]
        {
            get { return Wrap(items[index]); }
        }

        public override string ToString()
        {
            return Json.Serialize(items);
        }

        internal static object Wrap(object value)
        {
            if (value is Dictionary<string, object>)
                return new JSONObject((Dictionary<string, object>)value);
            if (value is List<object>)
                return new JSONArray((List<object>)value);
            return value;
        }
    }
}
