// Stand-in for the Firebase Unity SDK's app (namespace Firebase): the dependency check always
// finds everything in place. Like the SDK it answers with a Task, so ContinueWith runs on the
// thread pool.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther,
    }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.Run(() => DependencyStatus.Available);
        }
    }
}
