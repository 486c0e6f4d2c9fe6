/*
 * Lazily loads and caches the strong names of assemblies to be fully trusted for scripting.
 * ReadTrustedAssemblies asks TrustedAssemblyProcessor for the list only when the deployment is
 * multitenant and safe scripting is on, and otherwise caches an empty list. Once a load has
 * finished, later calls return the cached list without reading the settings again.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Policy;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Logging;

namespace DalsaTix.Common.ScriptSecurity
{
    /// <summary>
    /// Class for strong name and caching trusted assembly
    /// </summary>
    [DataContract]
    [SecuritySafeCritical]
    public static class TrustedAssemblyCache
    {
        #region Fields
        /// <summary>
        /// Cached result, null until the first load. It is volatile so a thread reading it outside
        /// the lock sees a list that another thread assigned inside it.
        /// </summary>
        private static volatile List<StrongName> trustedAssemblies = null;
        private static object mutex = new object();
        /// <summary>
        /// Set after the first load attempt. If the processor returns null, the cache stays null
        /// but this flag stops a second fetch, so later calls return null.
        /// </summary>
        private static bool isLoadComplete = false;
        #endregion

        /// <summary>
        /// Read Trusted assemblies base on SafeScripting is enable
        /// </summary>
        /// <returns>returns the trusted assemblies</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "log")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "GetFullyTrustAssembliesStrongNames", Justification = "log")]
        public static List<StrongName> ReadTrustedAssemblies()
        {
            if (trustedAssemblies == null && !isLoadComplete)
            {
                if (ApplicationSettings.IsMultitenantDeployment && ApplicationSettings.SafeScripting)
                {
                    // The lock and the inner null check let only one thread run the processor call
                    // when several threads arrive while the list is still null.
                    lock (mutex)
                    {
                        if (trustedAssemblies == null)
                        {
                            Logger.LogMessage("Invoked Method GetFullyTrustAssembliesStrongNames()", LogCategory.Information);
                            trustedAssemblies = TrustedAssemblyProcessor.GetFullyTrustAssembliesStrongNames();
                            Logger.LogMessage("Completed Method GetFullyTrustAssembliesStrongNames()", LogCategory.Information);
                        }
                    }
                }
                else
                {
                    trustedAssemblies = new List<StrongName>();
                }

                isLoadComplete = true;
            }

            return trustedAssemblies;
        }
    }
}
