using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    /// <summary>
    /// Conversion between SecureString and plain text, needed for native logon calls.
    /// </summary>
    public static class SecureStringConverter
    {
        /// <summary>
        /// Converts the value of text within a System.Security.SecureString object into a System.String.
        /// PreConditions: securePassword is not null.
        /// </summary>
        /// <param name="securePassword">A System.Security.SecureString object that contains a password to convert to a System.String.</param>
        /// <returns>A System.String containing the value of the password.</returns>
        public static string ToNormalString(SecureString securePassword)
        {
            if (securePassword == null)
            {
                throw new ArgumentNullException("securePassword");
            }

            IntPtr uniStringPointer = IntPtr.Zero;
            try
            {
                // The unmanaged copy is zeroed and freed in finally, but the returned managed
                // string stays in memory.
                uniStringPointer = Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return Marshal.PtrToStringUni(uniStringPointer);
            }
            finally
            {
                // A zero pointer is accepted here, so the finally block is fine when the
                // conversion itself throws.
                Marshal.ZeroFreeGlobalAllocUnicode(uniStringPointer);
            }
        }

        public static SecureString ToSecureString(string password)
        {
            SecureString secureString = new SecureString();
            // A null password throws NullReferenceException here; the result is not made
            // read-only.
            foreach (char character in password)
            {
                secureString.AppendChar(character);
            }
            return secureString;
        }
    }
}
