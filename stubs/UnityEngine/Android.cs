// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass). This is not an Android
// player, so there is no Java side: calls do nothing and return the type's default value.
namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        internal AndroidJavaObject() { }

        public T Call<T>(string methodName, params object[] args) => default;
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public T GetStatic<T>(string fieldName) => default;
    }
}
