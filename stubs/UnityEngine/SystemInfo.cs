// Stand-in for UnityEngine.SystemInfo: the machine this runs on stands for the Android player's device.
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static partial class SystemInfo
    {
        public static string operatingSystem => RuntimeInformation.OSDescription;

        // The board's product name where the system gives one (the device's model).
        public static string deviceModel
        {
            get
            {
                const string dmi = "/sys/class/dmi/id/product_name";
                try { if (File.Exists(dmi)) return File.ReadAllText(dmi).Trim(); }
                catch (IOException) { }
                catch (System.UnauthorizedAccessException) { }
                return "PC";
            }
        }
    }
}
