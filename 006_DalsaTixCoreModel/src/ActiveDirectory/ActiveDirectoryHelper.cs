namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System;
    using System.DirectoryServices;
    using System.Globalization;
    using System.Security.Principal;
    using Agility.Common.Validation;
    using DalsaTix.Common.Utilities;

    /// <summary>
    /// Static Helper object for Active Directory.
    /// </summary>
    public static class ActiveDirectoryHelper
    {
        /// <summary>
        /// Gets the left string and right string from the ads path.
        /// </summary>
        /// <param name="adsPath">The ads path.</param>
        /// <param name="criteria">The criteria.</param>
        /// <param name="trimRightString">if set to <c>true</c> [trim right string].</param>
        /// <returns>The resulting SplitPathResult object.</returns>
        public static SplitPathResult GetTextFromAdsPath(string adsPath, string criteria, bool trimRightString)
        {
            // Both arguments must be non-empty. Every caller in this class passes through these
            // checks.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("adsPath", adsPath);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("criteria", criteria);

            var rightPart = string.Empty;
            var leftPart = string.Empty;
            // Only the first occurrence of criteria is used, matched ordinally and with case
            // sensitivity.
            var criteriaPos = adsPath.IndexOf(criteria, StringComparison.Ordinal);
            if (criteriaPos >= 0)
            {
                // The right part starts at the criteria itself, and the left part is everything
                // before it.
                rightPart = adsPath.Substring(criteriaPos);
                leftPart = adsPath.Substring(0, criteriaPos);
                // The non-short-circuit & evaluates both sides. That is harmless here because
                // neither side has side effects.
                if (!string.IsNullOrEmpty(rightPart) & trimRightString)
                {
                    // rightPart begins with criteria, so this search always finds it at position
                    // 0.
                    criteriaPos = rightPart.IndexOf(criteria, StringComparison.Ordinal);
                    if (criteriaPos >= 0)
                    {
                        // A multi-character criteria stays on the right part, so "CN=jdoe,OU=x"
                        // split on "CN=" gives right "CN=jdoe,OU=x". Callers strip the prefix
                        // themselves.
                        if (criteria.Length > 1)
                        {
                            rightPart = rightPart.Substring(criteriaPos);
                        }
                        else
                        {
                            // A single-character criteria is dropped. "CORP\jdoe" split on "\"
                            // gives left "CORP" and right "jdoe".
                            rightPart = rightPart.Substring(criteriaPos + 1);
                        }
                    }
                }

                return new SplitPathResult(true, rightPart, leftPart);
            }

            // When criteria is absent, both parts are empty and CriteriaFound is false. The input
            // text is not returned.
            return new SplitPathResult(false, rightPart, leftPart);
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="entryToAdd">The entry to add.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>Property value string.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "can be ignored")]
        public static string GetPropertyValue(DirectoryEntry entryToAdd, string propertyName)
        {
            try
            {
                if (entryToAdd != null)
                {
                    // Only the first value of a multi-valued attribute is seen here.
                    var propertyValue = entryToAdd.Properties[propertyName].Value;
                    if (propertyValue != null)
                    {
                        // Only string and byte[] values are converted. Byte arrays become hex
                        // text, and any other type yields an empty string.
                        if (propertyValue is string)
                        {
                            return Convert.ToString(propertyValue, CultureInfo.InvariantCulture);
                        }

                        if (propertyValue is byte[])
                        {
                            return BinaryConverter.ConvertByteToHexString((byte[])propertyValue);
                        }
                    }
                }
            }
            catch (NotSupportedException)
            {
                // this means the directory server doesn't know this attribute.  ADAM doesn't support deactivation.
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="searchResult">The entry to add.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="valueIndex">Index of the value.</param>
        /// <returns>Property value string.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "ok")]
        public static string GetPropertyValue(SearchResult searchResult, string propertyName, int valueIndex)
        {
            try
            {
                if (searchResult != null)
                {
                    var results = searchResult.Properties[propertyName];
                    if (results != null)
                    {
                        // valueIndex must exist in the result. An out-of-range index is not caught
                        // here, because only NotSupportedException is handled.
                        var propertyValue = results[valueIndex];
                        if (propertyValue is string)
                        {
                            return Convert.ToString(propertyValue, CultureInfo.InvariantCulture);
                        }

                        if (propertyValue is byte[])
                        {
                            return BinaryConverter.ConvertByteToHexString((byte[])propertyValue);
                        }
                    }
                }
            }
            catch (NotSupportedException)
            {
                // this means the directory server doesn't know this attribute.  ADAM doesn't support deactivation.
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the property value without conversion to some type of string.
        /// </summary>
        /// <param name="entryToAdd">The entry to add.</param>
        /// <param name="propertyName">The property name.</param>
        /// <returns>Property Value object.</returns>
        public static object GetPropertyValueWithoutConversion(DirectoryEntry entryToAdd, string propertyName)
        {
            try
            {
                if (entryToAdd != null)
                {
                    // The raw value is returned as is. It may be null, a single value or whatever
                    // the directory supplies.
                    return entryToAdd.Properties[propertyName].Value;
                }
            }
            catch (NotSupportedException)
            {
                // this means the directory server doesn't know this attribute.  ADAM doesn't support deactivation.
            }

            return null;
        }

        /// <summary>
        /// Gets the name of the domain.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns>The domain name.</returns>
        public static SplitPathResult GetDomainName(string userName)
        {
            // Splits on the first backslash. With trimming, "CORP\jdoe" gives LeftString "CORP"
            // and RightString "jdoe". Without a backslash, both are empty.
            return ActiveDirectoryHelper.GetTextFromAdsPath(userName, "\\", true);
        }

        /// <summary>
        /// Sets the search attributes.
        /// </summary>
        /// <param name="search">The search object.</param>
        public static void SetSearchAttributes(DirectorySearcher search)
        {
            if (search != null)
            {
                // Subtree scope with all referrals chased searches the whole tree below the root,
                // including other naming contexts it refers to.
                search.SearchScope = SearchScope.Subtree;
                search.ReferralChasing = ReferralChasingOption.All;
                // SizeLimit and PageSize are both 100, so one search returns at most 100 results.
                search.SizeLimit = 100;
                search.PageSize = 100;
                search.PropertiesToLoad.Add("distinguishedName");
                search.PropertiesToLoad.Add("displayName");
                search.PropertiesToLoad.Add("objectGUID");
                search.PropertiesToLoad.Add("name");
                search.PropertiesToLoad.Add("ADsPath");
                search.PropertiesToLoad.Add("uSNChanged");
                search.PropertiesToLoad.Add("isDeleted");
                search.PropertiesToLoad.Add("cn");
                search.PropertiesToLoad.Add("objectCategory");
                search.PropertiesToLoad.Add("members");
            }
        }

        /// <summary>
        /// Translates the name to a user name and domain.
        /// </summary>
        /// <param name="distinguishedName">Name of the distinguished.</param>
        /// <param name="userPrincipalName">Name of the user principal.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="objectSid">The object sid.</param>
        /// <returns>The correct user name from the given parameters in the correct user name format.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "ok")]
        public static string TranslateName(string distinguishedName, string userPrincipalName, string accountName, object objectSid)
        {
            var account = string.Empty;
            // Translating the SID is tried first. Any failure leaves account empty and falls
            // through to building the name from the other attributes.
            if (objectSid != null && objectSid is byte[])
            {
                try
                {
                    var sid = new SecurityIdentifier((byte[])objectSid, 0);
                    account = sid.Translate(typeof(NTAccount)).ToString();
                }
                catch (Exception)
                {
                    // there is no way to tell if the object SID will translate successfully so we just call translate 
                    // and if there is an exception we will continue with the old way of getting the name. 
                }
            }

            if (string.IsNullOrEmpty(account))
            {
                var accountUser = accountName;
                var domain = string.Empty;
                var domain2 = string.Empty;
                // The UPN is used only when it contains an '@' after at least one character.
                if (!string.IsNullOrEmpty(userPrincipalName) && userPrincipalName.IndexOf('@') > 0)
                {
                    var upnSection1 = ActiveDirectoryHelper.GetTextFromAdsPath(userPrincipalName, "@", true);

                    if (string.IsNullOrEmpty(accountUser))
                    {
                        accountUser = upnSection1.LeftString;
                    }

                    var upnSection2 = ActiveDirectoryHelper.GetTextFromAdsPath(upnSection1.RightString, ".", true);

                    domain = upnSection2.LeftString.Replace("@", string.Empty);
                }

                // The CN becomes the account only when neither accountName nor the UPN supplied
                // one. "CN=jdoe,OU=Staff,DC=corp" gives "CN=jdoe" and then "jdoe".
                if (string.IsNullOrEmpty(accountUser))
                {
                    var sn1 = ActiveDirectoryHelper.GetTextFromAdsPath(distinguishedName, "CN=", true);
                    var sn2 = ActiveDirectoryHelper.GetTextFromAdsPath(sn1.RightString, ",", true);

                    accountUser = sn2.LeftString.Replace("CN=", string.Empty);
                }

                // The distinguishedName must be non-empty here, since the helper validates it on
                // every fallback path.
                var user = ActiveDirectoryHelper.GetTextFromAdsPath(distinguishedName, "DC=", true);
                if (!string.IsNullOrEmpty(user.RightString))
                {
                    var domain1 = ActiveDirectoryHelper.GetTextFromAdsPath(user.RightString, ",", true);

                    // The first DC label wins. "…,DC=corp,DC=example,DC=com" gives "corp".
                    domain2 = domain1.LeftString.Replace("DC=", string.Empty);
                }

                // A domain taken from the DN overrides one taken from the UPN. The UPN domain is
                // used only when the DN has no DC component.
                if (!string.IsNullOrEmpty(domain2))
                {
                    domain = domain2;
                }

                // The result has the form "domain\account". Either side may be empty, for example
                // "\jdoe" when no domain could be found.
                return domain + "\\" + accountUser;
            }

            return account;
        }
    }
}
