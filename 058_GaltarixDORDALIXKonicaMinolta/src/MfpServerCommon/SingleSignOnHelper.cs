namespace Galtarix.DORDALIX.Security
{
    /// <summary>User names the device passes on single sign-on: "DOMAIN\user" or "user@domain".</summary>
    public static class SingleSignOnHelper
    {
        public static void ParseDomain(string input, out string domain, out string userName)
        {
            domain = string.Empty;
            userName = input ?? string.Empty;
            int backslash = userName.IndexOf('\\');
            if (backslash >= 0)
            {
                domain = userName.Substring(0, backslash);
                userName = userName.Substring(backslash + 1);
                return;
            }
            int at = userName.LastIndexOf('@');
            if (at >= 0)
            {
                domain = userName.Substring(at + 1);
                userName = userName.Substring(0, at);
            }
        }

        /// <summary>The short (NetBIOS-style) name of a domain: "corp.example.com" gives "corp".</summary>
        public static string TrimDomain(string domain)
        {
            string trimmed = (domain ?? string.Empty).Trim().TrimEnd('\\');
            int dot = trimmed.IndexOf('.');
            // Trailing backslashes are removed first. A leading dot (dot at 0) or no dot returns
            // the whole trimmed text.
            return dot > 0 ? trimmed.Substring(0, dot) : trimmed;
        }
    }
}
