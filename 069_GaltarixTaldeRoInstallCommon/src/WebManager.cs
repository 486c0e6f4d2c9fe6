/*
 * Configures IIS 7 or later through Microsoft.Web.Administration to install and remove a web
 * application. It reads the IIS version from the registry, creates or reuses an application pool,
 * and adds the application under a site. It then writes authentication, client-certificate and
 * upload settings as location paths in applicationHost.config and registers static MIME types on
 * the site. Each method that writes configuration opens its own ServerManager and commits before
 * it returns, so one step's changes are saved before the next step starts. Install removes any old
 * application, creates the pool if it is missing, adds the application and its settings, then adds
 * MIME types. Uninstall removes the application and, when asked, the pool and two of the location
 * paths that install wrote.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using Microsoft.Web.Administration;
using Microsoft.Win32;

namespace Galtarix.TaldeRo.Install.Common
{
    /// <summary>
    /// Holds no IIS state between calls; every member builds a fresh ServerManager, so edits made
    /// by one method are visible to the next only after its CommitChanges.
    /// </summary>
    public class WebManager
    {
        /// <summary>
        /// Supplies the site root name, the SSL flag and the pool identity. GetBindingConfiguration
        /// returns null when it is null, and the parameterless binding checks turn the resulting
        /// exception into false. Install, uninstall and pool creation dereference it and throw
        /// NullReferenceException.
        /// </summary>
        private ConfigurationEntity installData;

        /// <summary>
        /// The parameter may be left null for callers that only use members not touching
        /// installData, such as IIS7Exist, CheckMultiTenancyWebsite or HttpsConfigured with a site
        /// name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public WebManager(ConfigurationEntity installData = null)
        {
            this.installData = installData;
        }

        /// <summary>
        /// Identifies if IIS v7 or higher is installed
        /// </summary>
        /// <returns>True for IIS7</returns>
        public static bool IIS7Exist()
        {
            RegistryKey key = null;
            int majorVersion = 0;
            try
            {
                // The InetStp key is where IIS records its installed version; a missing key leaves
                // majorVersion at 0, so the result is false rather than an error.
                key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\InetStp");
                if (key != null)
                {
                    // If the MajorVersion value is absent, GetValue returns null and ToString
                    // throws; that, and any non-numeric text, lands in the catch and reports
                    // false. Example: a stored 10 parses to 10 and passes the >= 7 test, while 6
                    // fails it.
                    majorVersion = int.Parse(key.GetValue("MajorVersion").ToString(), CultureInfo.InvariantCulture);
                }

                return majorVersion >= 7;
            }
            catch
            {
                return false;
            }
            finally
            {
                // The key is closed on every exit path, including the early return inside try and
                // the catch.
                if (key != null)
                {
                    key.Close();
                }
            }
        }

        public void InstallServerApplication(
            string webDirectory,
            string webShareAliasName,
            string appPoolName)
        {
            try
            {
                // On a machine without IIS 7 or later the whole install is skipped silently; no
                // pool or application is created and nothing is thrown.
                if (IIS7Exist())
                {
                    // Removes any earlier application with the same alias under the site root's
                    // "/" application first, so the Add in WebShareFolderForIIS7AndAbove creates
                    // it fresh with the new path and pool instead of skipping an existing one.
                    this.RemoveApplicationDirectory(this.installData.SiteRoot, "/", webShareAliasName);
                    // AppPoolExists also corrects the tenant management pool's idle timeout when
                    // that pool already exists, and reports false on any error, which sends
                    // control to pool creation.
                    if (!AppPoolExists(appPoolName))
                    {
                        this.AddApplicationPoolForIIS7andAbove(appPoolName);
                    }

                    this.WebShareFolderForIIS7AndAbove(this.installData.SiteRoot, webShareAliasName, webDirectory, appPoolName);
                    // MIME types go in last and at site level, so they apply to the whole site and
                    // not only to this application.
                    this.SetCustomMimeTypesUnderIIS7();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Multi")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "siteName", Justification = "Needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "appPoolName", Justification = "Needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "Needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Needed")]
        public bool CheckMultiTenancyWebsite(string applicationPath)
        {
            try
            {
                // The site name comes from the uninstall registry entry, not from installData, so
                // this check works on an instance built without configuration.
                string siteName = this.GetRootWebsite();
                string appName = "/";

                // A missing entry, a missing RootWebsite value (null) or a registry error (empty
                // string) all end here as false.
                if (string.IsNullOrEmpty(siteName))
                {
                    return false;
                }

                using (ServerManager serverManager = new ServerManager())
                {
                    Site site = serverManager.Sites[siteName];

                    if ((site != null) && (site.Applications[appName] != null))
                    {
                        // The alias is given without a slash; for example "Tenant1" becomes
                        // "/Tenant1" before lookup. The site must also have its "/" root
                        // application for the lookup to happen at all.
                        applicationPath = "/" + applicationPath;
                        Application app = site.Applications[applicationPath];
                        if (app != null && site.Applications.Contains(app))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "Supress")]
        public void InstallLegacyWebServices(
            string webDirectory,
            string webShareAliasName,
            string appPoolName)
        {
            try
            {
                if (IIS7Exist())
                {
                    this.WebShareFolderForIIS7AndAbove(this.installData.SiteRoot, webShareAliasName, webDirectory, appPoolName);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "void catch")]
        public bool HttpsConfigured()
        {
            try
            {
                // Without IIS 7 or later this reports false even if bindings exist.
                if (IIS7Exist())
                {
                    using (ServerManager serverManager = new ServerManager())
                    {
                        // Looks up the configured site root by name; if that site is not present,
                        // the method falls back to scanning every site.
                        var mainSite = serverManager.Sites[this.installData.SiteRoot];
                        if (mainSite == null)
                        {
                            // Fallback case: any https binding on any site on the server counts,
                            // so the answer is true even when the binding belongs to an unrelated
                            // site.
                            foreach (var site in serverManager.Sites)
                            {
                                foreach (var binding in site.Bindings)
                                {
                                    // Protocol is compared ignoring case, so "HTTPS" and "https"
                                    // both match.
                                    if (string.Compare(binding.Protocol.ToString(), AgilityConstants.HttpsProtocol, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (var binding in mainSite.Bindings)
                            {
                                if (string.Compare(binding.Protocol.ToString(), AgilityConstants.HttpsProtocol, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }

                return false;
            }
            catch
            {
                // Every failure, including a null installData or a ServerManager that cannot open
                // the configuration, is reported as not configured.
                return false;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "void catch")]
        public bool HttpConfigured()
        {
            try
            {
                if (IIS7Exist())
                {
                    using (ServerManager serverManager = new ServerManager())
                    {
                        // Same lookup and fallback as HttpsConfigured, but matching the http
                        // protocol constant; a site with both bindings makes both methods return
                        // true.
                        var mainSite = serverManager.Sites[this.installData.SiteRoot];
                        if (mainSite == null)
                        {
                            foreach (var site in serverManager.Sites)
                            {
                                foreach (var binding in site.Bindings)
                                {
                                    if (string.Compare(binding.Protocol.ToString(), AgilityConstants.HttpProtocol, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (var binding in mainSite.Bindings)
                            {
                                if (string.Compare(binding.Protocol.ToString(), AgilityConstants.HttpProtocol, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "void catch")]
        public bool HttpsConfigured(string siteName)
        {
            try
            {
                // A null or empty name falls back to the default site root constant. Unlike the
                // parameterless overload, a named site that does not exist gives false, with no
                // scan of other sites.
                if (string.IsNullOrEmpty(siteName))
                {
                    siteName = AgilityConstants.DefaultSiteRoot;
                }

                if (IIS7Exist())
                {
                    using (ServerManager serverManager = new ServerManager())
                    {
                        var mainSite = serverManager.Sites[siteName];
                        if (mainSite != null)
                        {
                            foreach (var binding in mainSite.Bindings)
                            {
                                if (string.Compare(binding.Protocol.ToString(), AgilityConstants.HttpsProtocol, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok.")]
        public Binding GetBindingConfiguration()
        {
            Binding binding = null;
            // The protocol defaults to http and switches to https only when installData.SslEnabled
            // is set, so exactly one protocol is searched.
            string bindingType = AgilityConstants.HttpProtocol;
            if (this.installData == null)
            {
                return binding;
            }

            if (this.installData.SslEnabled)
            {
                bindingType = AgilityConstants.HttpsProtocol;
            }

            using (ServerManager serverManager = new ServerManager())
            {
                // Site name and protocol are matched with ordinal, case-sensitive equality here,
                // unlike the case-insensitive comparisons in the binding checks above. A missing
                // site or protocol yields null.
                Site site = serverManager.Sites.FirstOrDefault(s => s.Name == this.installData.SiteRoot);
                if (site != null)
                {
                    binding = site.Bindings.Where(b => b.Protocol == bindingType).FirstOrDefault();
                }
            }

            return binding;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "Exception")]
        public void UninstallServerApplication(string webShareAliasName, string appPoolName, bool deleteApplicationPool)
        {
            try
            {
                // Without IIS 7 or later uninstall does nothing and reports no error.
                if (IIS7Exist())
                {
                    // The application is removed even when the pool is kept, so a shared pool used
                    // by other applications survives.
                    this.RemoveApplicationDirectory(this.installData.SiteRoot, "/", webShareAliasName);

                    if (deleteApplicationPool)
                    {
                        // The pool is removed before the location paths. The two paths listed
                        // match what WebShareFolderForIIS7AndAbove builds from
                        // installData.SiteRoot and the alias, and they are compared ignoring case.
                        this.RemoveApplicationPoolForIIS7andAbove(appPoolName);

                        // Remove location paths created by Server and NotificationService installations
                        RemoveTaldeRoLocationsPathFromApplicationHost(new List<string>
                        {
                            this.installData.SiteRoot + "/" + webShareAliasName,
                            this.installData.SiteRoot + "/" + webShareAliasName + @"/Services/Sdk/LinkedServerService.svc",
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates the application if it is absent and writes per-location settings into
        /// applicationHost.config. All edits are committed together at the end. If the site does
        /// not exist, nothing is written and no error is raised.
        /// </summary>
        public void WebShareFolderForIIS7AndAbove(
            string siteName,
            string appName,
            string applicationPath,
            string appPoolName)
        {
            try
            {
                // VerboseLog
                Logger.LogMessage("Started WebShareFolderForIIS7AndAbove: " + appName, LogCategory.Verbose);
                // Callers pass the bare alias; the slash is added here. For example "TaldeRo"
                // becomes "/TaldeRo", which is also the form the client-certificate check below
                // compares against.
                appName = "/" + appName;
                using (ServerManager serverManager = new ServerManager())
                {
                    Site site = serverManager.Sites[siteName];

                    if (site != null)
                    {
                        // An existing application is left as it is, keeping its physical path and
                        // pool. The install path removes it first so that the new values are
                        // applied.
                        if (site.Applications[appName] == null)
                        {
                            var app = site.Applications.Add(appName, applicationPath);
                            // With a null or empty pool name, the new application keeps whatever
                            // pool IIS assigns by default.
                            if (!string.IsNullOrEmpty(appPoolName))
                            {
                                app.ApplicationPoolName = appPoolName;
                            }
                        }

                        // The location path is built from installData.SiteRoot rather than the
                        // siteName argument, giving for example "Default Web Site/TaldeRo".
                        // Uninstall removes location paths of exactly this form, so both places
                        // must build it the same way.
                        string unlockSectionName = this.installData.SiteRoot + appName.ToString();
                        string locationSectionName = unlockSectionName;
                        // Getting a section for a location path that has no location element adds
                        // one, which is why uninstall later has to remove these paths explicitly.
                        var config = serverManager.GetApplicationHostConfiguration();
                        ConfigurationSection anonymousAuthenticationSection = config.GetSection("system.webServer/security/authentication/anonymousAuthentication", locationSectionName);
                        ConfigurationSection windowsAuthenticationSection = config.GetSection("system.webServer/security/authentication/windowsAuthentication", locationSectionName);
                        // Both anonymous and Windows authentication are switched on for the
                        // location, so either scheme can be used against the application.
                        anonymousAuthenticationSection.SetAttributeValue("enabled", true);
                        windowsAuthenticationSection.SetAttributeValue("enabled", true);
                        // This is an ordinal, case-sensitive comparison against the slash-prefixed
                        // name. Only the alias "TaldeRo" gets the client certificate settings
                        // below.
                        if (appName == "/TaldeRo")
                        {
                            // The linked server service endpoint always requests a client
                            // certificate for this alias, whether or not SSL is enabled in
                            // installData.
                            string linkedServerSession = locationSectionName + @"/Services/Sdk/LinkedServerService.svc";
                            Logger.LogMessage("WebShareFolderForIIS7AndAbove: " + appName + " - Setting SSLFlags to SslNegotiateCert for Linked Server Service", LogCategory.Verbose);
                            ConfigurationSection linkedServerSessionAccessSection = config.GetSection("system.webServer/security/access", linkedServerSession);
                            linkedServerSessionAccessSection.SetAttributeValue("sslFlags", "SslNegotiateCert");
                            Logger.LogMessage("WebShareFolderForIIS7AndAbove: " + appName + " - Setting SSLFlags to SslNegotiateCert for Linked Server Service completed", LogCategory.Verbose);
                            // The OAuth token and REST API endpoints get certificate negotiation
                            // only when SslEnabled is set. Neither of these location paths is in
                            // the list that uninstall removes.
                            if (this.installData.SslEnabled)
                            {
                                Logger.LogMessage("WebShareFolderForIIS7AndAbove: " + appName + " - Setting SSLFlags to SslNegotiateCert for OAuth Token", LogCategory.Verbose);
                                string oAuthToken = locationSectionName + @"/oauth/token";
                                ConfigurationSection oAuthAccessSection = config.GetSection("system.webServer/security/access", oAuthToken);
                                oAuthAccessSection.SetAttributeValue("sslFlags", "SslNegotiateCert");
                                Logger.LogMessage("WebShareFolderForIIS7AndAbove: " + appName + " - Setting SSLFlags to SslNegotiateCert for OAuth Token completed", LogCategory.Verbose);

                                Logger.LogMessage("WebShareFolderForIIS7AndAbove: " + appName + " - Setting SSLFlags to SslNegotiateCert for REST API", LogCategory.Verbose);
                                string restApi = locationSectionName + @"/Services/Sdk/v1";
                                ConfigurationSection restAccessSection = config.GetSection("system.webServer/security/access", restApi);
                                restAccessSection.SetAttributeValue("sslFlags", "SslNegotiateCert");
                                Logger.LogMessage("WebShareFolderForIIS7AndAbove: " + appName + " - Setting SSLFlags to SslNegotiateCert for REST API completed", LogCategory.Verbose);
                            }
                        }

                        ConfigurationSection serverRuntimeSection = config.GetSection("system.webServer/serverRuntime", locationSectionName);
                        serverRuntimeSection.SetAttributeValue("enabled", true);
                        // The value is in bytes: 83886080 = 80 × 1048576, so IIS may read ahead up
                        // to 80 MiB of a request body.
                        serverRuntimeSection.SetAttributeValue("uploadReadAheadSize", 83886080);
                        // This single commit saves the new application and every section change
                        // together; an exception before it leaves the stored configuration
                        // unchanged from this call.
                        serverManager.CommitChanges();

                        Logger.LogMessage("WebShareFolderForIIS7AndAbove: " + appName + " completed", LogCategory.Verbose);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Callers are expected to check AppPoolExists first, as InstallServerApplication does,
        /// since the name is added without checking whether a pool with it already exists.
        /// </summary>
        public void AddApplicationPoolForIIS7andAbove(string appPoolName)
        {
            try
            {
                // Adding Logging
                Logger.LogMessage("Adding Application Pool: " + appPoolName, LogCategory.Verbose);
                using (ServerManager serverManager = new ServerManager())
                {
                    var ap = serverManager.ApplicationPools.Add(appPoolName);
                    ap.AutoStart = true;
                    ap.ManagedPipelineMode = ManagedPipelineMode.Integrated;
                    ap.ManagedRuntimeVersion = "v4.0";

                    // GetProcessIdentityType returns only LocalSystem, NetworkService or
                    // SpecificUser, so the condition below matches every pool created here and the
                    // user name and password from installData are always copied.
                    ap.ProcessModel.IdentityType = GetProcessIdentityType();
                    if (ap.ProcessModel.IdentityType == ProcessModelIdentityType.SpecificUser ||
                        ap.ProcessModel.IdentityType == ProcessModelIdentityType.NetworkService ||
                        ap.ProcessModel.IdentityType == ProcessModelIdentityType.LocalSystem)
                    {
                        ap.ProcessModel.UserName = this.installData.IdentityInformation.UserName;
                        ap.ProcessModel.Password = this.installData.IdentityInformation.Password;
                    }

                    // Every new pool gets a 20-minute idle timeout and a single worker process.
                    // The following call can then replace the timeout for the tenant management
                    // pool.
                    ap.ProcessModel.IdleTimeout = new TimeSpan(0, 20, 0);
                    ap.ProcessModel.MaxProcesses = 1;
                    // The boolean result is not needed here because the commit that follows saves
                    // every change anyway.
                    SetTMSIdleTimeout(ap, appPoolName);

                    serverManager.CommitChanges();
                    // Adding Logging
                    Logger.LogMessage("Ended Adding Application Pool: " + appPoolName, LogCategory.Verbose);
                }
            }
            catch (Exception ex)
            {
                // Adding Logging
                Logger.LogMessage("Error Adding Application Pool: " + appPoolName, LogCategory.Error);
                throw ex;
            }
        }

        public void RemoveApplicationPoolForIIS7andAbove(string appPoolName)
        {
            try
            {
                Logger.LogMessage("Removing Application Pool: " + appPoolName, LogCategory.Verbose);
                using (ServerManager serverManager = new ServerManager())
                {
                    foreach (ApplicationPool ap in serverManager.ApplicationPools)
                    {
                        if (appPoolName != null)
                        {
                            // Both names are upper-cased and also compared ignoring case, so
                            // "MyPool" matches "MYPOOL".
                            if (ap.Name.ToUpperInvariant().Equals(appPoolName.ToUpperInvariant(), StringComparison.OrdinalIgnoreCase))
                            {
                                serverManager.ApplicationPools.Remove(ap);
                                // Stops after the first match, so at most one pool is removed and
                                // the collection is not enumerated again after it has changed.
                                break;
                            }
                        }
                    }

                    // Commits even when no pool matched or the name was null; a missing pool is
                    // not treated as an error.
                    serverManager.CommitChanges();
                }

                Logger.LogMessage("Ended Removing Application Pool: " + appPoolName, LogCategory.Verbose);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Removing Application Pool: " + appPoolName, LogCategory.Error);
                throw ex;
            }
        }

        public void RemoveApplicationDirectory(string siteName, string application, string applicationPath)
        {
            try
            {
                Logger.LogMessage("RemoveApplicationDirectory: " + application, LogCategory.Verbose);
                // Empty strings are rejected as well as null, each reported as
                // ArgumentNullException. The catch below logs these exceptions and rethrows them.
                if (string.IsNullOrEmpty(siteName))
                {
                    throw new ArgumentNullException("siteName", @"RemoveApplicationDirectory: siteName is null or empty.");
                }

                if (string.IsNullOrEmpty(application))
                {
                    throw new ArgumentNullException("application", @"RemoveApplicationDirectory: application is null or empty.");
                }

                if (string.IsNullOrEmpty(applicationPath))
                {
                    throw new ArgumentNullException("applicationPath", @"RemoveApplicationDirectory: applicationPath is null or empty.");
                }

                using (ServerManager serverManager = new ServerManager())
                {
                    Site site = serverManager.Sites[siteName];
                    // The application named by "application" must exist as the parent check.
                    // Callers pass "/", so removal happens only when the site has its root
                    // application.
                    if ((site != null) && (site.Applications[application] != null))
                    {
                        // As in CheckMultiTenancyWebsite, the bare alias gets a leading slash; for
                        // example site "Default Web Site", application "/", alias "Portal" removes
                        // "/Portal".
                        applicationPath = "/" + applicationPath;
                        Application app = site.Applications[applicationPath];
                        if (app != null)
                        {
                            site.Applications.Remove(app);
                            // The commit runs only when something was removed; a missing site or
                            // application is a no-op.
                            serverManager.CommitChanges();
                        }
                    }
                }

                Logger.LogMessage("RemoveApplicationDirectory: " + application + " completed", LogCategory.Verbose);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error RemoveApplicationDirectory: " + application, LogCategory.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Changes only the in-memory pool and returns true when the timeout was changed, leaving
        /// the commit to the caller. Any pool whose name is not the tenant management pool name
        /// (ignoring case) is untouched and gives false.
        /// </summary>
        private bool SetTMSIdleTimeout(ApplicationPool myAppPool, string appPoolName)
        {
            bool performCommit = false;
            if (!string.IsNullOrEmpty(appPoolName) && appPoolName.Equals(AgilityConstants.TenantManagementApplicationPoolName, StringComparison.OrdinalIgnoreCase))
            {
                Logger.LogMessage("Setting TMS Idle Timeout", LogCategory.Verbose);
                {
                    // Comparing first avoids a needless change and commit when the timeout already
                    // matches, for example on a second install run.
                    if (myAppPool.ProcessModel.IdleTimeout != TimeSpan.FromMinutes(AgilityConstants.TenantManagementApplicationPoolIdleTimeoutInMinutes))
                    {
                        myAppPool.ProcessModel.IdleTimeout = TimeSpan.FromMinutes(AgilityConstants.TenantManagementApplicationPoolIdleTimeoutInMinutes);
                        performCommit = true;
                    }
                }

                Logger.LogMessage("Setting TMS Idle Timeout completed", LogCategory.Verbose);
            }

            return performCommit;
        }

        private bool AppPoolExists(string appPoolName)
        {
            try
            {
                using (ServerManager serverManager = new ServerManager())
                {
                    foreach (ApplicationPool ap in serverManager.ApplicationPools)
                    {
                        // Case-insensitive, first match wins. A null name throws here once any
                        // pool exists, and the catch turns that into false.
                        if (ap.Name.ToUpperInvariant().Equals(appPoolName.ToUpperInvariant(), StringComparison.OrdinalIgnoreCase))
                        {
                            // Reusing an existing tenant management pool still brings its idle
                            // timeout up to the required value; this is the only write this method
                            // makes.
                            if (SetTMSIdleTimeout(ap, appPoolName))
                            {
                                serverManager.CommitChanges();
                            }

                            return true;
                        }
                    }
                }

                return false;
            }
            catch
            {
                // Any failure reads as "pool missing", which makes InstallServerApplication try to
                // create the pool.
                return false;
            }
        }

        /// <summary>
        /// Gets the management site from the registry.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Needed")]
        private string GetRootWebsite()
        {
            string ptuprodKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\windows\CurrentVersion\uninstall\";
            string openPtuprodKey = @"SOFTWARE\Microsoft\windows\CurrentVersion\uninstall\";
            string rootWebsite = string.Empty;

            try
            {
                Logger.LogMessage("Getting Root Website", LogCategory.Verbose);
                // Scans the uninstall entries under HKLM, reading each entry's DisplayName with
                // Registry.GetValue by full path. A null or empty DisplayName is skipped.
                using (RegistryKey openKey = Registry.LocalMachine.OpenSubKey(openPtuprodKey, true))
                {
                    foreach (string subKey in openKey.GetSubKeyNames())
                    {
                        string keyValue = (string)Registry.GetValue(ptuprodKey + "\\" + subKey, "DisplayName", null);
                        // The first entry whose DisplayName contains the fixed multitenancy
                        // product string wins; later matches are ignored.
                        if (keyValue != null && keyValue.Length > 0 && keyValue.Contains("Galtarix TaldeRo Multitenancy"))
                        {
                            // Registry.GetValue returns null when RootWebsite is absent, so the
                            // result can be null as well as empty. CheckMultiTenancyWebsite treats
                            // both as no site.
                            rootWebsite = (string)Registry.GetValue(ptuprodKey + "\\" + subKey, "RootWebsite", null);
                            break;
                        }
                    }
                }

                Logger.LogMessage("Getting Root Website completed", LogCategory.Verbose);
                return rootWebsite;
            }
            catch
            {
                // A failure while opening or reading the registry gives an empty string instead of
                // an exception.
                return string.Empty;
            }
        }

        private ProcessModelIdentityType GetProcessIdentityType()
        {
            // The system account flag takes priority: if both flags are set, LocalSystem is
            // chosen. When neither is set, a specific user account is used.
            if (this.installData.IdentityInformation.RunAsSystemAccount)
            {
                return ProcessModelIdentityType.LocalSystem;
            }
            else if (this.installData.IdentityInformation.RunAsNetworkServiceAccount)
            {
                return ProcessModelIdentityType.NetworkService;
            }
            else
            {
                return ProcessModelIdentityType.SpecificUser;
            }
        }

        /// <summary>
        /// Matches the extension ignoring case by upper-casing both sides, so ".WOFF" in the
        /// configuration counts as ".woff" being present.
        /// </summary>
        private bool MimeExistsUnderIIS7(ConfigurationElementCollection staticContentCollection, string extension)
        {
            foreach (ConfigurationElement item in staticContentCollection)
            {
                if (item.GetAttribute("fileExtension").Value.ToString().ToUpperInvariant() == extension.ToUpperInvariant())
                {
                    return true;
                }
            }

            return false;
        }

        private void SetCustomMimeTypesUnderIIS7()
        {
            try
            {
                Logger.LogMessage("Setting Custom MIME Types", LogCategory.Verbose);
                using (ServerManager serverManager = new ServerManager())
                {
                    // Uses the site-level web configuration for installData.SiteRoot, not
                    // applicationHost.config, so these mappings are written for the site rather
                    // than the server.
                    Configuration config = serverManager.GetWebConfiguration(this.installData.SiteRoot);

                    ConfigurationSection staticContentSection = config.GetSection("system.webServer/staticContent");
                    ConfigurationElementCollection staticContentCollection = staticContentSection.GetCollection();

                    // The element is always created but is added only when the extension is
                    // missing, so an existing mapping keeps its own MIME type and reruns add no
                    // duplicate entries.
                    ConfigurationElement xapMimeTypeElement = staticContentCollection.CreateElement("mimeMap");
                    string stringToUse = ".xap";
                    xapMimeTypeElement["fileExtension"] = stringToUse;
                    xapMimeTypeElement["mimeType"] = "application/octet-stream";
                    // Extension exists
                    if (!MimeExistsUnderIIS7(staticContentCollection, stringToUse))
                    {
                        staticContentCollection.Add(xapMimeTypeElement);
                    }

                    ConfigurationElement xamlMimeTypeElement = staticContentCollection.CreateElement("mimeMap");
                    stringToUse = ".xaml";
                    xamlMimeTypeElement["fileExtension"] = stringToUse;
                    xamlMimeTypeElement["mimeType"] = "application/xaml+xml";
                    // Extension exists
                    if (!MimeExistsUnderIIS7(staticContentCollection, stringToUse))
                    {
                        staticContentCollection.Add(xamlMimeTypeElement);
                    }

                    ConfigurationElement xpiMimeTypeElement = staticContentCollection.CreateElement("mimeMap");
                    stringToUse = ".xpi";
                    xpiMimeTypeElement["fileExtension"] = stringToUse;
                    xpiMimeTypeElement["mimeType"] = "application/x-xpinstall";
                    // Extension exists
                    if (!MimeExistsUnderIIS7(staticContentCollection, stringToUse))
                    {
                        staticContentCollection.Add(xpiMimeTypeElement);
                    }

                    ConfigurationElement crxMimeTypeElement = staticContentCollection.CreateElement("mimeMap");
                    stringToUse = ".crx";
                    crxMimeTypeElement["fileExtension"] = stringToUse;
                    crxMimeTypeElement["mimeType"] = "application/x-chrome-extension";
                    // Extension exists
                    if (!MimeExistsUnderIIS7(staticContentCollection, stringToUse))
                    {
                        staticContentCollection.Add(crxMimeTypeElement);
                    }

                    // .woff2 and .woff are both given the same MIME type string.
                    ConfigurationElement woff2MimeElement = staticContentCollection.CreateElement("mimeMap");
                    stringToUse = ".woff2";
                    woff2MimeElement["fileExtension"] = stringToUse;
                    woff2MimeElement["mimeType"] = "application/fontawesome-webfont";
                    // Extension exists
                    if (!MimeExistsUnderIIS7(staticContentCollection, stringToUse))
                    {
                        staticContentCollection.Add(woff2MimeElement);
                    }

                    ConfigurationElement woffMimeElement = staticContentCollection.CreateElement("mimeMap");
                    stringToUse = ".woff";
                    woffMimeElement["fileExtension"] = stringToUse;
                    woffMimeElement["mimeType"] = "application/fontawesome-webfont";
                    // Extension exists
                    if (!MimeExistsUnderIIS7(staticContentCollection, stringToUse))
                    {
                        staticContentCollection.Add(woffMimeElement);
                    }

                    // The six mappings are committed together; if any step throws, none of them
                    // are saved, and the error is logged with full details before it is rethrown.
                    serverManager.CommitChanges();
                    Logger.LogMessage("Setting Custom MIME Types completed", LogCategory.Verbose);
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error Setting Custom MIME Types " + ex.ToString(), LogCategory.Error);
                throw;
            }
        }

        /// <summary>
        /// Removes every applicationHost location path that equals one of the given strings
        /// ignoring case. The commit runs even when nothing matched.
        /// </summary>
        private static void RemoveTaldeRoLocationsPathFromApplicationHost(List<string> locations)
        {
            Logger.LogMessage("Removing TaldeRo locations from application host configuration file", LogCategory.Verbose);
            using (ServerManager serverManager = new ServerManager())
            {
                var applicationHost = serverManager.GetApplicationHostConfiguration();
                // Each location path is checked against the list, and the inner break stops after
                // the first match so a path is removed only once.
                foreach (var locationPath in applicationHost.GetLocationPaths())
                {
                    foreach (var location in locations)
                    {
                        if (locationPath.Equals(location, StringComparison.OrdinalIgnoreCase))
                        {
                            applicationHost.RemoveLocationPath(locationPath);
                            break;
                        }
                    }
                }

                serverManager.CommitChanges();
                Logger.LogMessage("Removing TaldeRo locations from application host configuration file completed", LogCategory.Verbose);
            }
        }
    }
}
