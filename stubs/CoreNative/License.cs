// Stands in for the native licensing library (DalsaTix.Core.Native.License) that signs the licence
// element sent with Message Connector calls, which cannot be had here. It makes no element: every
// request is refused, so no call that needs a licence element goes out.
using System;

namespace DalsaTix.Core.Native
{
    public static class License
    {
        public static byte[] GetLicenseElement(string function)
        {
            throw Refused(function);
        }

        public static byte[] GetLicenseElement(string function, string userName, string password)
        {
            throw Refused(function);
        }

        public static byte[] GetLicenseElement(string function, string userName, string password, int licenseBits)
        {
            throw Refused(function);
        }

        /// <summary>The element as the text lines a SOAP base64Binary header carries.</summary>
        public static string[] ToStringArray(byte[] element)
        {
            return element == null ? new string[0] : new[] { Convert.ToBase64String(element) };
        }

        private static UnauthorizedAccessException Refused(string function)
        {
            return new UnauthorizedAccessException("No licence element for '" + function + "': the native licensing library is not available.");
        }
    }
}
