/*
 * Detects a file's MIME type by passing the file name and at most its first 4096 bytes to urlmon's
 * FindMimeFromData, then returning the string that call allocates. A missing file raises
 * FileNotFoundException, and a failed HRESULT becomes the matching .NET exception. The native
 * string is copied before its memory is freed.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace DalsaTix.Core.Integration.Cmis
{
    public static class MimeManager
    {
        public static string GetMimeFromFile(string file)
        {
            if (!File.Exists(file))
            {
                throw new FileNotFoundException(file + " not found");
            }
            const int MaxContent = 4096;
            IntPtr outPtr;

            // The length is limited to MaxContent before the cast, so large files cannot
            // overflow. Only the first 4096 bytes are examined; for example, a
            // 10000-byte file sends 4096.
            int fileSize = (int)Math.Min(new FileInfo(file).Length, MaxContent);
            if (fileSize > MaxContent)
            {
                fileSize = MaxContent;
            }

            using (FileStream fs = File.OpenRead(file))
            {
                byte[] buf = new byte[fileSize];
                fs.Read(buf, 0, fileSize);

                // No bind context, proposed type or flags are given, so urlmon decides from the
                // name and bytes alone; a return of zero means success.
                int result = SafeNativeMethods.FindMimeFromData(IntPtr.Zero, file, buf, fileSize, null, 0, out outPtr, 0);

                if (result != 0)
                {
                    throw Marshal.GetExceptionForHR(result);
                }
            }
            // urlmon allocates the result with the COM task allocator, so it is copied into a
            // managed string first and then released with FreeCoTaskMem.
            string mimeType = Marshal.PtrToStringUni(outPtr);
            Marshal.FreeCoTaskMem(outPtr);

            return mimeType;
        }

        [SuppressUnmanagedCodeSecurity]
        internal static class SafeNativeMethods
        {
            /// <summary>
            /// SizeParamIndex 3 tells the marshaller that cbSize holds the length of pBuffer.
            /// </summary>
            [DllImport("urlmon.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
            internal extern static int FindMimeFromData(IntPtr pBC,
            [MarshalAs(UnmanagedType.LPWStr)] string pwzUrl,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeParamIndex = 3)]byte[] pBuffer,
            int cbSize,
            [MarshalAs(UnmanagedType.LPWStr)] string pwzMimeProposed,
            int dwMimeFlags,
            out IntPtr ppwzMimeOut,
            int dwReserved);
        }
    }
}
