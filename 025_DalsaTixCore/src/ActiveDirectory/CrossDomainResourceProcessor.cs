/*
 * Resolves directory members that belong to another domain and classifies resource paths as
 * cross-domain or child-domain. EnumerateCrossDomainMembers binds to an entry with the stored
 * credentials and reads its objectSid. It resolves that SID to an account on serverName through
 * LookupAccount, then has the wrapper search the account's own domain for a matching group or
 * person. Failures are not thrown to the caller: they go into the errors collection passed to the
 * constructor, so the caller sees them. IsCrossDomainResource compares the DC= tails of two paths,
 * and then the domain argument, using IsChildDomain to tell child domains apart.
 */
using DalsaTix.Core.Model.ActiveDirectory;
using System;
using System.DirectoryServices;
using System.Globalization;
using System.Text;

namespace DalsaTix.Core.ActiveDirectory
{
    public class CrossDomainResourceProcessor
    {
        /// <summary>
        /// While false, EnumerateCrossDomainMembers returns an empty result without contacting the
        /// directory.
        /// </summary>
        private bool refChasing = false;
        private string serverName = string.Empty;
        private string userName = string.Empty;
        private string password = string.Empty;
        /// <summary>
        /// With the parameterless constructor this stays 0 and is still appended to the foreign
        /// address as ":0".
        /// </summary>
        private int port;
        /// <summary>
        /// Receives both caught exceptions and SID lookup errors.
        /// </summary>
        private ActiveDirectoryContainerCollection errors = new ActiveDirectoryContainerCollection();
        private AuthenticationTypes authentication = AuthenticationTypes.Secure;

        public CrossDomainResourceProcessor()
        {
        }


        /// <summary>
        /// The syncErrors collection is kept by reference, so every error this instance records
        /// lands in the caller's collection.
        /// </summary>
        public CrossDomainResourceProcessor(bool refChase, string serverName, string userNameText, string passwordText, AuthenticationTypes authenticationType, int portNumber, ActiveDirectoryContainerCollection syncErrors)
        {
            this.refChasing = refChase;
            this.serverName = serverName;
            this.errors = syncErrors;
            this.userName = userNameText;
            this.password = passwordText;
            this.authentication = authenticationType;
            this.port = portNumber;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "for port")]
        public CrossDomainEnumerationResult EnumerateCrossDomainMembers(string adsPath, ActiveDirectoryWrapper activeDirectoryWrapper)
        {
            string dn = string.Empty;
            bool isGroup = false;

            // Any of these guards yields an empty dn and isGroup false.
            if (!this.refChasing || string.IsNullOrEmpty(adsPath) || activeDirectoryWrapper == null)
                return new CrossDomainEnumerationResult(dn, isGroup);

            try
            {
                using (DirectoryEntry entry = new DirectoryEntry(adsPath))
                {
                    entry.Username = this.userName;
                    entry.Password = this.password;
                    entry.AuthenticationType = this.authentication;
                    // This can throw, for example when objectSid is absent. The catch below then
                    // records the error against adsPath.
                    AccountInformation accountInfo = GetForeignSecurityPrincipalMemberDetails(entry);
                    if (accountInfo != null && !string.IsNullOrEmpty(accountInfo.DomainName))
                    {
                        string foreignServerAddress = "LDAP://" + accountInfo.DomainName;

                        foreignServerAddress = foreignServerAddress + ":" + this.port.ToString(CultureInfo.InvariantCulture);

                        string searchFilterText = string.Empty;
                        // Only an account type of "group", in any letter case, selects the group
                        // filter. Every other type is searched as a person.
                        if (accountInfo.AccountType.ToLower(CultureInfo.CurrentCulture) == "group")
                        {
                            searchFilterText = string.Format(CultureInfo.InvariantCulture, "(&(CN={0})(objectCategory=group))", EscapeLdapFilterValue(accountInfo.UserName));
                            isGroup = true;
                        }
                        else
                        {
                            searchFilterText = string.Format(CultureInfo.InvariantCulture, "(&(CN={0})(objectCategory=person))", EscapeLdapFilterValue(accountInfo.UserName));
                        }

                        dn = string.Format(CultureInfo.InvariantCulture, "{0}/CN={1}", foreignServerAddress, accountInfo.UserName);

                        // Search results are not returned through this method. Only dn and isGroup
                        // flow back to the caller.
                        activeDirectoryWrapper.Search(foreignServerAddress, searchFilterText, true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // dn and isGroup keep whatever was set before the failure, so a failed search
                // still returns the built dn.
                ActiveDirectoryContainer container = new ActiveDirectoryContainer(adsPath);
                container.SyncError = ex.Message;
                errors.Add(container);
            }

            return new CrossDomainEnumerationResult(dn, isGroup);
        }


        /// <summary>
        /// Returns true only when both paths are non-empty, the comma split succeeds and its right
        /// part equals parentAdsPathText exactly, compared case-sensitively.
        /// </summary>
        public bool IsChildDomain(string parentAdsPathText, string pathText)
        {
            if (!string.IsNullOrEmpty(parentAdsPathText) && !string.IsNullOrEmpty(pathText))
            {
                SplitPathResult splitResult = ActiveDirectoryHelper.GetTextFromAdsPath(pathText, ",", true);
                if (splitResult != null && !splitResult.CriteriaFound)
                    return false;

                if (splitResult != null && string.Compare(splitResult.RightString, parentAdsPathText, StringComparison.Ordinal) == 0)
                    return true;
            }

            return false;
        }

        public CrossDomainInfo IsCrossDomainResource(string newResourcePath, string parentResourcePath, string domain)
        {
            bool isCrossDomain = false;
            bool isChildDomain = false;

            if (!string.IsNullOrEmpty(newResourcePath) && !string.IsNullOrEmpty(parentResourcePath))
            {
                // Both paths are reduced to their DC= tail. If either path has none, it is
                // reported as neither cross-domain nor child.
                SplitPathResult splitResult1 = ActiveDirectoryHelper.GetTextFromAdsPath(parentResourcePath, "DC=", false);
                if (splitResult1 != null && !splitResult1.CriteriaFound)
                    return new CrossDomainInfo(false, false);


                SplitPathResult splitResult2 = ActiveDirectoryHelper.GetTextFromAdsPath(newResourcePath, "DC=", false);
                if (splitResult2 != null && !splitResult2.CriteriaFound)
                    return new CrossDomainInfo(false, false);

                // The tails differ, so the new resource lies in another domain. The child check is
                // then made against the parent's tail.
                if (string.Compare(splitResult1.RightString, splitResult2.RightString, StringComparison.Ordinal) != 0)
                {
                    isChildDomain = IsChildDomain(splitResult1.RightString, splitResult2.RightString);
                    isCrossDomain = true;
                }
                else if (string.Compare(domain, splitResult2.RightString, StringComparison.Ordinal) != 0)
                {
                    isChildDomain = IsChildDomain(domain, splitResult2.RightString);
                    isCrossDomain = true;
                }
            }

            return new CrossDomainInfo(isCrossDomain, isChildDomain);
        }

        private AccountInformation GetForeignSecurityPrincipalMemberDetails(DirectoryEntry entry)
        {
            // The cast assumes the attribute comes back as a byte array.
            byte[] objectSid = (byte[])entry.InvokeGet("objectSid");

            LookupAccount lookupAccount = new LookupAccount();
            AccountInformation accountInfo = lookupAccount.LookupAccountName(this.serverName, objectSid);
            // Lookup errors are recorded, but accountInfo is still returned. The caller then
            // proceeds only if DomainName is set.
            if (!string.IsNullOrEmpty(accountInfo.ErrorInfo))
                errors.AddError(accountInfo.ErrorInfo, entry.Path);

            return accountInfo;
        }

        /// <summary>
        /// Replaces LDAP filter special characters with backslash hex escapes, so "a*(b)" becomes
        /// "a\2a\28b\29". Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder builder = new StringBuilder(value.Length);
            foreach (char character in value)
            {
                switch (character)
                {
                    case '\\': builder.Append("\\5c"); break;
                    case '*': builder.Append("\\2a"); break;
                    case '(': builder.Append("\\28"); break;
                    case ')': builder.Append("\\29"); break;
                    case '\0': builder.Append("\\00"); break;
                    default: builder.Append(character); break;
                }
            }

            return builder.ToString();
        }
    }
}
