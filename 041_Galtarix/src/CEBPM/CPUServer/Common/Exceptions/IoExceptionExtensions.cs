/*
 * Tells whether an IOException came from a full disk by reading its HResult and comparing the low
 * 16 bits with a fixed error code.
 */
using System;
using System.IO;
using System.Linq;

namespace Galtarix.CEBPM.CPUServer.Common.Exceptions
{
    public static class IoExceptionExtensions
    {
        private const int ErrorDiskFullCode = 112;
        private const int ErrorMask = 0xFFFF;

        public static bool NotEnoughSpace(this IOException exception)
        {
            // An HResult such as 0x80070070 masks to 0x0070, which is 112, so it counts as a full
            // disk.
            int errorCode = HResult(exception) & ErrorMask;
            return errorCode == ErrorDiskFullCode;
        }

        private static int HResult(IOException exception)
        {
            // Looks the property up on the runtime type, public or not, and reads the first one
            // named HResult.
            var hResultProperty = exception.GetType()
                                           .GetProperties(System.Reflection.BindingFlags.Public
                                                          | System.Reflection.BindingFlags.NonPublic
                                                          | System.Reflection.BindingFlags.Instance)
                                           .First(p => p.Name.Equals("HResult"));
            return (int)hResultProperty.GetValue(exception, null);
        }
    }
}
