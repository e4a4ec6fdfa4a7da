// Engine stand-in: UnityEngine.SystemInfo, what the device says about itself: a stand-in device
// with this machine's memory.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "StandIn"; }
        }

        public static string deviceName
        {
            get { return "StandIn"; }
        }

        // megabytes of memory this process may use
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }
}
