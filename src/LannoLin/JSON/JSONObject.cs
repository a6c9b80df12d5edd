using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace LannoLin.JSON
{
    /// <summary>
    /// A JSON object read from text (Facebook.MiniJSON does the parsing). Values come back as
    /// JSONObject, JSONArray, string, long, double, bool or null; ToString gives the object's JSON text.
    /// </summary>
    public class JSONObject
    {
        Dictionary<string, object> values;

        internal JSONObject(Dictionary<string, object> values)
        {
            this.values = values;
        }

        /// <summary>Null when the text is not a JSON object.</summary>
        public static JSONObject Parse(string text)
        {
            Dictionary<string, object> values = Json.Deserialize(text) as Dictionary<string, object>;
            if (values == null)
                return null;
            return new JSONObject(values);
        }

        /// <summary>Null when the key is missing or its value is null.</summary>
        public object GetValue(string key)
        {
            object value;
            if (!values.TryGetValue(key, out value))
                return null;
            return JSONArray.Wrap(value);
        }

        /// <summary>
        /// Whether the key flags a result: false when it is missing, null, false, "false" or 0; true
        /// for any other value (true, a message, an error object).
        /// </summary>
        public bool GetBoolean_Result(string key)
        {
            object value = GetValue(key);
            if (value == null)
                return false;
            if (value is bool)
                return (bool)value;
            if (value is string)
                return !((string)value).Equals("false", StringComparison.OrdinalIgnoreCase);
            if (value is long || value is double)
                return Convert.ToDouble(value) != 0;
            return true;
        }

        public override string ToString()
        {
            return Json.Serialize(values);
        }
    }
}
