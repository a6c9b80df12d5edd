// Stand-in for Unity's asset classes (TextAsset, Sprite, Texture, Texture2D, AudioClip) and
// ScriptableObject. Only what Resources and src/ need here; the rendering and audio stand-ins add members.
using System;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        // Decoded as UTF-8 (or by its byte order mark), the mark itself left out.
        public string text => new System.IO.StreamReader(new System.IO.MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd();
        public override string ToString() => text;
    }

    public partial class Sprite : Object { }
    public partial class Texture : Object { }
    public partial class Texture2D : Texture { }
    public partial class AudioClip : Object { }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            var awake = type.GetMethod("Awake", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            awake?.Invoke(so, null);
            return so;
        }
    }
}
