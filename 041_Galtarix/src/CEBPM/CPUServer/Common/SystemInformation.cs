using System;
using System.Runtime.InteropServices;

namespace Galtarix.CEBPM.CPUServer.Common
{
    public static class SystemInformation
    {
        /// <summary>
        /// Physical memory available on the system in Megabytes.
        /// Returns -1 if information is not available.
        /// </summary>
        public static long PhysicalAvailableMemoryInMb
        {
            get
            {
                PerformanceInformation pi = new PerformanceInformation();

                if (NativeMethods.GetPerformanceInfo(out pi, Marshal.SizeOf(pi)))
                {
                    // Counts are in pages, so pages times page size gives bytes, and division by
                    // 1048576 gives whole megabytes, e.g. 262144 pages of 4096 bytes is 1024.
                    return (Convert.ToInt64((((IntPtr)pi.PhysicalAvailable).ToInt64() * ((IntPtr)pi.PageSize).ToInt64()) / 1048576));
                }

                // -1 signals that GetPerformanceInfo failed; callers must test for it before
                // comparing sizes.
                return -1;
            }
        }

        /// <summary>
        /// Total physical memory on the system in Megabytes.
        /// Returns -1 if information is not available.
        /// </summary>
        public static long TotalMemoryInMb
        {
            get
            {
                PerformanceInformation pi = new PerformanceInformation();

                if (NativeMethods.GetPerformanceInfo(out pi, Marshal.SizeOf(pi)))
                {
                    // Same page-to-megabyte conversion as above, using the total page count.
                    return (Convert.ToInt64((((IntPtr)pi.PhysicalTotal).ToInt64() * ((IntPtr)pi.PageSize).ToInt64()) / 1048576));
                }

                return -1;
            }
        }
    }
}
