using DalsaTix.Core.Model.ActiveDirectory;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace DalsaTix.Core.ActiveDirectory
{
    /// <summary>
    /// Resolves a security identifier to its account name on a given server (LookupAccountSid).
    /// </summary>
    public class LookupAccount
    {
        private const int ErrorInsufficientBuffer = 122;

        private enum SidNameUse
        {
            User = 1,
            Group,
            Domain,
            Alias,
            WellKnownGroup,
            DeletedAccount,
            Invalid,
            Unknown,
            Computer,
            Label,
        }

        /// <summary>
        /// Looks up the account of the SID on the server. A failed lookup is returned in ErrorInfo.
        /// </summary>
        /// <param name="serverName">The server to ask, null for the local machine.</param>
        /// <param name="sid">The binary SID.</param>
        public AccountInformation LookupAccountName(string serverName, byte[] sid)
        {
            uint nameLength = 256;
            uint domainLength = 256;
            StringBuilder name = new StringBuilder((int)nameLength);
            StringBuilder domain = new StringBuilder((int)domainLength);
            SidNameUse use;
            bool found = LookupAccountSid(serverName, sid, name, ref nameLength, domain, ref domainLength, out use);
            if (!found && Marshal.GetLastWin32Error() == ErrorInsufficientBuffer)
            {
                name.EnsureCapacity((int)nameLength);
                domain.EnsureCapacity((int)domainLength);
                found = LookupAccountSid(serverName, sid, name, ref nameLength, domain, ref domainLength, out use);
            }

            if (!found)
            {
                return new AccountInformation(string.Empty, string.Empty, string.Empty, new Win32Exception(Marshal.GetLastWin32Error()).Message);
            }

            string accountType = use == SidNameUse.User ? "user" : "group";
            return new AccountInformation(domain.ToString(), name.ToString(), accountType, null);
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountSid(string lpSystemName, [MarshalAs(UnmanagedType.LPArray)] byte[] sid, StringBuilder lpName, ref uint cchName, StringBuilder referencedDomainName, ref uint cchReferencedDomainName, out SidNameUse peUse);
    }
}
