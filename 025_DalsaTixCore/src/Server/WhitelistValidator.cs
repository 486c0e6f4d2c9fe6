using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Server
{
    /// <summary>
    /// Each check passes at once when AllowAll is set. Otherwise the value must begin with an
    /// allowed entry, compared ordinally and ignoring case.
    /// </summary>
    public static class WhitelistValidator
    {
        /// <summary>
        /// Validate if the connection string contained in process for
        /// table access is not in the white list.
        /// </summary>
        /// <param name="connectionString">Connection string to check for white list.</param>
        public static void ValidateForConnectionStringWhitelist(string connectionString)
        {
            ArgumentValidator.ValidateForNotNull("connectionString", connectionString);

            var whitelists = GlobalSettings.ServerSettings.ServerEntity.Whitelists;
            if (!whitelists.AllowAll)
            {
                // check for white list
                foreach (var sqlserver in whitelists.ConnectionStrings)
                {
                    // This is a prefix match, so an entry also admits any longer string that
                    // begins with it, as long as no later key overrides one of the entry's
                    // settings. An empty entry admits every string.
                    if (connectionString.StartsWith(sqlserver, StringComparison.OrdinalIgnoreCase) && KeepsWhitelistedSettings(connectionString, sqlserver))
                    {
                        return;
                    }
                }

                // white list check fails
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.CSWhitelistInvalidSqlServer));
            }
        }

        /// <summary>
        /// Validates the service URL whitelist.
        /// </summary>
        /// <param name="serviceUrl">The service URL.</param>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification="Url parameter will be string in this case.")]
        public static void ValidateForServiceUrlWhitelist(string serviceUrl)
        {
            ArgumentValidator.ValidateForNotNull("webservice", serviceUrl);

            var whitelists = GlobalSettings.ServerSettings.ServerEntity.Whitelists;
            if (!whitelists.AllowAll)
            {
                // check for white list
                foreach (var webservice in whitelists.Urls)
                {
                    // This is a prefix match against each allowed URL, so an allowed base address
                    // admits every path beneath it.
                    if (serviceUrl.StartsWith(webservice, StringComparison.OrdinalIgnoreCase) && IsAtUrlBoundary(serviceUrl, webservice))
                    {
                        return;
                    }
                }

                // white list check fails
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.CSWhitelistInvalidWebService));
            }
        }

        /// <summary>
        /// Validates the public host URL.
        /// </summary>
        /// <param name="requestUrl">The request URL.</param>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Url parameter will be string in this case.")]
        public static void ValidatePublicHostUrl(string requestUrl)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("requestUrl", requestUrl);

            var whitelists = GlobalSettings.ServerSettings.ServerEntity.Whitelists;
            var result = false;
            // Only one public host URL is held. A blank one rejects every request unless AllowAll
            // is set.
            if (whitelists.AllowAll)
            {
                result = true;
            }
            else if (!string.IsNullOrWhiteSpace(whitelists.PublicHostUrl))
            {
                if (requestUrl.StartsWith(whitelists.PublicHostUrl, StringComparison.OrdinalIgnoreCase) && IsAtUrlBoundary(requestUrl, whitelists.PublicHostUrl))
                {
                    result = true;
                }
            }

            if (!result)
            {
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.CSWhitelistInvalidPublicHostLocation));
            }
        }

        /// <summary>
        /// Check whether the given destination path belongs to any of the restricted directories.
        ///     If yes then return false, otherwise true
        /// </summary>
        /// <param name="destinationPath">Path to check for restricted folders</param>
        /// <returns>True or False based on whether the destination path belongs to any of the restricted directories.</returns>
        public static bool ValidatePathForRestrictedFolder(string destinationPath)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("destinationPath", destinationPath);

            bool isValidPath = true;
            // Each value is upper-cased so that the substring tests below ignore case.
            string programfiles = Environment.ExpandEnvironmentVariables("%ProgramFiles%").ToUpperInvariant();
            string programFilesX86 = Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%").ToUpperInvariant();
            string systemRoot = Environment.ExpandEnvironmentVariables("%SystemRoot%").ToUpperInvariant();

            // A rooted path is normalised first (for example "C:/Windows/./x" to "C:\Windows\x");
            // anything else, such as a folder id, is tested as given.
            if (Path.IsPathRooted(destinationPath))
            {
                destinationPath = Path.GetFullPath(destinationPath);
            }

            destinationPath = destinationPath.ToUpperInvariant();

            // The test is a substring match anywhere in the path, not only at its start. A
            // variable that is not set stays unexpanded as its literal text, and the test is still
            // made against that text.
            if (destinationPath.Contains(programfiles) || destinationPath.Contains(programFilesX86) || destinationPath.Contains(systemRoot))
            {
                isValidPath = false;
            }

            return isValidPath;
        }

        private static bool KeepsWhitelistedSettings(string connectionString, string sqlserver)
        {
            try
            {
                DbConnectionStringBuilder requested;
                DbConnectionStringBuilder allowed;
                try
                {
                    requested = new SqlConnectionStringBuilder(connectionString);
                    allowed = new SqlConnectionStringBuilder(sqlserver);
                }
                catch (ArgumentException)
                {
                    // OLE DB and ODBC strings hold keys that SqlClient does not know; their keys
                    // are read as written.
                    requested = new DbConnectionStringBuilder { ConnectionString = connectionString };
                    allowed = new DbConnectionStringBuilder { ConnectionString = sqlserver };
                }

                // The last value of a key is the one used, so each setting of the entry must still
                // begin with the entry's value once later keys are read.
                foreach (string key in allowed.Keys)
                {
                    object value;
                    if (allowed.ShouldSerialize(key) && (!requested.TryGetValue(key, out value) || !Convert.ToString(value, CultureInfo.InvariantCulture).StartsWith(Convert.ToString(allowed[key], CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase)))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private static bool IsAtUrlBoundary(string url, string prefix)
        {
            if (url.Length == prefix.Length || prefix.Length == 0 || "/?#".IndexOf(prefix[prefix.Length - 1]) >= 0)
            {
                return true;
            }

            return "/?#:".IndexOf(url[prefix.Length]) >= 0;
        }
    }
}
