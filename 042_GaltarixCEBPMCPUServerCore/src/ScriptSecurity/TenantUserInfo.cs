namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    using System;
    using System.Security;

    public class TenantUserInfo
    {
        private const string CurrentMachineNameAbbreviation = ".";

        public static TenantUserInfo CreateTenantUserInfo(string givenLogonName, SecureString userPassword)
        {
            var tenantUserInfo = new TenantUserInfo();
            tenantUserInfo.UserName = GetUserName(givenLogonName);
            tenantUserInfo.UpnName = GetUpnName(givenLogonName);
            tenantUserInfo.DomainName = GetDomainName(givenLogonName);
            tenantUserInfo.UserPassword = userPassword;
            // A UPN input yields a null DomainName, and IsLocalMachine(null) is false, so
            // "alice@corp" gives IsInDomain true. A plain "alice" gets the machine name as its
            // domain and gives false.
            tenantUserInfo.IsInDomain = !IsLocalMachine(tenantUserInfo.DomainName);

            return tenantUserInfo;
        }

        public static string GetUpnName(string givenLogonName)
        {
            if (IsUpnFormat(givenLogonName))
            {
                return givenLogonName;
            }

            return string.Empty;
        }

        public string UpnName { get; private set; }

        public static bool IsUpnFormat(string userName)
        {
            return userName.Contains("@");
        }

        public static string GetDomainName(string user)
        {
            if (user.Contains(@"\"))
            {
                // Only the first segment is the domain, so "a\b\c" gives "a".
                var domainUserParts = user.Split(new char[] { '\\' });
                var domainNamePart = domainUserParts[0];

                if (!IsLocalMachine(domainNamePart))
                {
                    return domainNamePart;
                }

                // "." and the machine name in any letter case both resolve to the actual machine
                // name.
                return Environment.MachineName;
            }

            if (IsUpnFormat(user))
            {
                return null;
            }

            return Environment.MachineName;
        }

        private static bool IsLocalMachine(string domainName)
        {
            // A null or empty domain is not the local machine, so such accounts count as domain
            // accounts.
            if (string.IsNullOrEmpty(domainName))
            {
                return false;
            }

            // The machine name is compared without regard to letter case.
            return domainName.Equals(CurrentMachineNameAbbreviation)
                || domainName.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        public static string GetUserName(string user)
        {
            // The backslash check runs first, so "DOM\bob@x" yields "bob@x". GetUpnName still
            // returns the whole string as the UPN for that input because it contains "@".
            if (IsDownLevelLogonName(user))
            {
                // The second segment is returned, so "a\b\c" gives "b".
                return user.Split(new char[] { '\\' })[1];
            }

            if (IsUpnFormat(user))
            {
                return user.Split(new char[] { '@' })[0];
            }

            return user;
        }

        private static bool IsDownLevelLogonName(string user)
        {
            return user.Contains(@"\");
        }

        public bool IsInDomain { get; private set; }

        public string DomainName { get; private set; }

        public string UserName { get; private set; }

        public SecureString UserPassword { get; private set; }

        public string Folder { get; set; }

        /// <summary>
        /// This is true only for inputs containing "@", because GetUpnName returns an empty string
        /// otherwise.
        /// </summary>
        public bool UsesUpnName()
        {
            return !string.IsNullOrEmpty(UpnName);
        }
    }
}
