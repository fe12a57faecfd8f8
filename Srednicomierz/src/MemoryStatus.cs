/*
 * Reads the platform memory status through the native GlobalMemoryStatus call in coredll and
 * reports the available virtual memory in megabytes.
 */
using System.Runtime.InteropServices;

namespace Srednicomierz
{
    class MemoryStatus
    {
        public struct MemoryStatStruct
        {
            internal uint dwLength;
            public int MemoryLoad;
            public int TotalPhysical;
            public int AvailablePhysical;
            public int TotalPageFile;
            public int AvailablePageFile;
            public int TotalVirtual;
            public int AvailableVirtual;
        };


        [DllImport("coredll", EntryPoint = "GlobalMemoryStatus")]
        public static extern void GlobalMemoryStatus(out MemoryStatStruct status);

        public static double GetFreeMemory()
        {
            MemoryStatStruct memStatus;
            GlobalMemoryStatus(out memStatus);
            // Divides the byte count by 1024*1024 as a double so the result is not truncated; for
            // example, 3,145,728 bytes gives 3.0.
            return memStatus.AvailableVirtual / (1024.0 * 1024.0);
        }
    }
}
