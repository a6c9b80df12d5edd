// Stand-in for the helpers of the Prime31 plug-ins (namespace Prime31): Json.jsonEncode writes
// JSON through System.Text.Json, Utils.logObject writes an object to the log as JSON.
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
    public static class Json
    {
        public static string jsonEncode(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            Debug.Log(Json.jsonEncode(obj));
        }
    }
}
