/*
 * Declares the psapi GetPerformanceInfo call and the sequential structure it fills, whose IntPtr
 * fields match the native pointer-sized counts.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.CEBPM.CPUServer.Common
{
    /// <summary>
    /// The PERFORMANCE_INFORMATION structure of psapi; the counts are in pages.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PerformanceInformation
    {
        /// <summary>
        /// Set this to the structure's byte size (Marshal.SizeOf) before the call, and pass the
        /// same value as the size argument.
        /// </summary>
        public int Size;
        public IntPtr CommitTotal;
        public IntPtr CommitLimit;
        public IntPtr CommitPeak;
        public IntPtr PhysicalTotal;
        public IntPtr PhysicalAvailable;
        public IntPtr SystemCache;
        public IntPtr KernelTotal;
        public IntPtr KernelPaged;
        public IntPtr KernelNonPaged;
        /// <summary>
        /// Multiply a page count by this to get bytes.
        /// </summary>
        public IntPtr PageSize;
        public int HandlesCount;
        public int ProcessCount;
        public int ThreadCount;
    }

    internal static class NativeMethods
    {
        [DllImport("psapi.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetPerformanceInfo(out PerformanceInformation performanceInformation, [In] int size);
    }
}
