namespace DalsaTix.Core.Server
{
    using System.Collections.Generic;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Licensing;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Capture.PdfGeneration;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Licensing;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.WorkAllocation;

    /// <summary>
    /// Defines the <see cref="ServerReader" />.
    /// </summary>
    public partial class ServerReader
    {
        /// <summary>
        /// Gets the various localisation strings that are defined for specific localisationIds.
        /// </summary>
        /// <param name="localisationIdentity">The localisation identity to check.</param>
        /// <returns>The specified localisation string.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        public string GetLocalisationStringsForExport(LocalisationIdentity localisationIdentity)
        {
            // The initial value is replaced on success. It is never returned after a failure,
            // because an exception skips the return.
            var result = string.Empty;
            // Every reader in this class uses a Suppress scope, so the read runs outside any
            // ambient transaction. A caller's open transaction therefore does not enlist or lock
            // on these queries, and the read cannot roll back with it.
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateServerRepository().GetLocalisationStringsForExport(localisationIdentity);

                // Complete is called only after the read succeeds. If the repository throws, the
                // scope is disposed without Complete and the exception propagates to the caller.
                scope.Complete();
            }
            finally
            {
                // Dispose in finally restores the previous ambient transaction context on both
                // success and failure. Leaving it out would keep the suppression in effect for the
                // rest of the calling thread's work.
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the Machine Daatils .
        /// </summary>
        /// <returns>Machine</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this method is ported accross")]
        public Machine GetMachineDetails()
        {
            Machine result = null;
            // This uses the same suppressed scope pattern, so machine details are read outside the
            // caller's transaction.
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateServerRepository().GetMachineDetails();

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets Whether the Core worker process is running.
        /// </summary>
        /// <returns>Bool.</returns>
        public bool IsCoreWorkerRunning()
        {
            var result = false;
            // A false result comes only from the repository. A failed read throws rather than
            // reporting that the worker is not running.
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateServerRepository().IsCoreWorkerRunning();

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the highest machine id.
        /// </summary>
        /// <returns>The highest machine id.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method and not a property")]
        public short GetMaxMachineId()
        {
            // The default of 0 is overwritten by the repository value. An exception propagates and
            // does not yield 0.
            short result = 0;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateServerRepository().GetMaxMachineId();

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>Gets the Business Rule Identity.</summary>
        /// <param name="businessRuleIdentity">The business rule identity entity.</param>
        /// <returns>Business Rule identity</returns>
        public BusinessRuleIdentity GetBusinessRuleIdentity(BusinessRuleIdentity businessRuleIdentity)
        {
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The parameter is reassigned to whatever the repository returns. The caller
                // receives that object, which may or may not be the instance it passed in.
                businessRuleIdentity = RepositoryFactory.CreateServerRepository().GetBusinessRuleIdentity(businessRuleIdentity);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return businessRuleIdentity;
        }

        /// <summary>
        /// Gets the server details Identity. The action of this method populates the details in the entity that is passes, and does not return
        /// context. It is necessary to pass the same reference to the method and further operate on the reference as this method sets the
        /// reference data.
        /// </summary>
        /// <param name="serverIdentity">The server identity containing the key to be used.</param>
        public void GetServerIdentity(ServerIdentity serverIdentity)
        {
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The repository fills in the passed serverIdentity in place, and nothing is
                // returned. Callers must keep using the same reference after the call to see the
                // loaded details.
                RepositoryFactory.CreateServerRepository().GetServerIdentity(serverIdentity);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the Work Allocation Rule Identity.
        /// </summary>
        /// <param name="workAllocationRuleIdentity">The work allocation rule identity entity.</param>
        public void GetWorkAllocationRuleIdentity(WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The result is written into the supplied workAllocationRuleIdentity itself, so
                // the caller's reference carries the data afterwards.
                RepositoryFactory.CreateServerRepository().GetWorkAllocationRuleIdentity(workAllocationRuleIdentity);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the entity definition identity.
        /// </summary>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <returns>An entity definition identity.</returns>
        public SPPEntityDefinitionIdentity GetEntityDefinitionIdentity(SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The parameter is overwritten with the repository's result, and that result is
                // what is returned, not necessarily the original reference.
                entityDefinitionIdentity = RepositoryFactory.CreateServerRepository().GetEntityDefinitionIdentity(entityDefinitionIdentity);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return entityDefinitionIdentity;
        }

        /// <summary>
        /// Gets the system tasks.
        /// </summary>
        /// <returns>A worker task collection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method not property")]
        public WorkerTaskSummaryCollection GetSystemTasks()
        {
            WorkerTaskSummaryCollection workerTaskSummaryCollection = null;

            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // System tasks are read with transactions suppressed, so the list does not depend
                // on the caller's transaction.
                workerTaskSummaryCollection = RepositoryFactory.CreateServerRepository().GetSystemTasks();

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return workerTaskSummaryCollection;
        }

        /// <summary>
        /// Get failed Non-system tasks.
        /// </summary>
        /// <returns>Failed Non-system Tasks Collection.</returns>
        public FailedNonSystemTasksCollection GetFailedNonSystemTasks()
        {
            FailedNonSystemTasksCollection failedNonSystemTasksCollection = null;

            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // Failed non-system tasks are read outside any ambient transaction.
                failedNonSystemTasksCollection = RepositoryFactory.CreateServerRepository().GetFailedNonSystemTasks();

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return failedNonSystemTasksCollection;
        }

        /// <summary>
        /// Gets a System Task Settings instance for a certain System task.
        /// </summary>
        /// <param name="identity">WorkerTaskIdentity with the Worker Task Id to specify the desired Worker Task/System Task</param>
        /// <returns>System Task Settings</returns>
        public SystemTaskSettings GetSystemTaskSettings(WorkerTaskIdentity identity)
        {
            // A null identity is rejected before any scope is created, so no transaction context
            // is touched for bad input.
            ArgumentValidator.ValidateForNotNull("WorkerTaskIdentity", identity);

            SystemTaskSettings result = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The settings are looked up by the worker task id carried in the identity.
                result = RepositoryFactory.CreateServerRepository().GetSystemTaskSettings(identity);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the PDF Generation Profiles.
        /// </summary>
        /// <param name="profileIdentity">The Identity of the Pdf generation profile</param>
        /// <returns>The List of Pdf Generation Profiles for this server.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public PdfGenerationProfile GetPdfGenerationProfile(PdfGenerationProfileIdentity profileIdentity)
        {
            // A null identity is rejected here. GetSeparationProfile and the other profile getters
            // instead return null for a null identity.
            ArgumentValidator.ValidateForNotNull("PdfGenerationProfileIdentity", profileIdentity);

            // TS-331  Access the Profile from the instance cache only
            var serverSettings = GetServerSettings();

            // The lookup reads only the capture profiles cached on the server settings instance,
            // with no database round trip and no transaction scope. A profile added to the
            // database since those settings were loaded is not seen here.
            if (serverSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles != null)
            {
                // A profile that is not found comes back as null and is not raised as an error.
                // This differs from the Scan/VRS, Barcode/Patchcode and document conversion
                // getters, which throw for an unknown profile.
                return serverSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles.Find(profileIdentity);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the resource tokens for a specified capture profile.
        /// </summary>
        /// <param name="profileId">The profile id.</param>
        /// <returns>A list of resource tokens.</returns>
        public ResourceAccessCollection GetResourceAccessTokensForCaptureProfile(string profileId)
        {
            // This empty collection is replaced on every successful call. It can only be observed
            // if the repository returns it unchanged.
            var result = new ResourceAccessCollection();
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // We don't need Principles, hence no need to wait for Principals.
                result = RepositoryFactory.CreateSecurityRepository().GetResourceAccessTokens(profileId, 0);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the separation profile.
        /// </summary>
        /// <param name="profileIdentity">The profile identity.</param>
        /// <returns>The SeparationProfile retrieved.</returns>
        public SeparationProfile GetSeparationProfile(SeparationProfileIdentity profileIdentity)
        {
            // A null identity gives null rather than an error. A separation profile that is
            // missing from the cache also gives null, so callers cannot tell those two cases
            // apart.
            if (profileIdentity != null)
            {
                var serverSettings = GetServerSettings();

                if (serverSettings.ServerEntity.CaptureProfiles.SeparationProfiles != null)
                {
                    return serverSettings.ServerEntity.CaptureProfiles.SeparationProfiles.Find(profileIdentity);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the Scan (also VRS) profile for the server. NOTE: This profile is used for both Ingest Channel (Scan) and VRS with the existence of the VRS Server.
        /// </summary>
        /// <param name="profileIdentity">The Profile Identity</param>
        /// <returns>The scan profile configuration</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "this is required as it is getting called from many places")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "ok")]
        public ScanVrsProfile GetScanVrsProfile(ScanVrsProfileIdentity profileIdentity)
        {
            // A null identity returns null. A non-null identity either resolves to a cached
            // profile or throws a user exception, so callers never get null for an identity they
            // actually supplied.
            if (profileIdentity != null)
            {
                // TS-331  Access the Profile from the instance cache only

                var serverSettings = GetServerSettings();

                ScanVrsProfile profile = null;
                if (serverSettings.ServerEntity.CaptureProfiles.ScanVrsProfiles != null)
                {
                    profile = serverSettings.ServerEntity.CaptureProfiles.ScanVrsProfiles.Find(profileIdentity);
                }

                if (profile != null)
                {
                    return profile;
                }

                // The profile is not defined
                if (!string.IsNullOrEmpty(profileIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ScanVrsProfileNotDefined, null, profileIdentity.Name);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ScanVrsProfileNotDefinedNameNotSpecified, null);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the Barcode/Patchcode profile for the server.
        /// </summary>
        /// <param name="profileIdentity">The Profile Identity</param>
        /// <returns>The scan profile configuration</returns>
        public BarcodePatchcodeProfile GetBarcodePatchcodeProfile(BarcodePatchcodeProfileIdentity profileIdentity)
        {
            // As with the Scan/VRS lookup, null in gives null out, and a non-null identity that
            // matches nothing throws.
            if (profileIdentity != null)
            {
                var serverSettings = GetServerSettings();

                BarcodePatchcodeProfile profile = null;
                if (serverSettings.ServerEntity.CaptureProfiles.BarcodePatchcodeProfiles != null)
                {
                    profile = serverSettings.ServerEntity.CaptureProfiles.BarcodePatchcodeProfiles.Find(profileIdentity);
                }

                if (profile != null)
                {
                    return profile;
                }

                // The profile is not defined
                throw ExceptionHandler.CreateUserException(ErrorCode.BarcodePatchcodeProfileNotDefined, null, profileIdentity.Name);
            }

            return null;
        }

        /// <summary>
        /// Gets the document conversion profile for the server.
        /// </summary>
        /// <param name="profileIdentity">The Profile Identity</param>
        /// <returns>The Document Conversion Profile configuration</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "this is required as it is getting called from many places")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "ok")]
        public DocumentConversionProfile GetDocConversionProfile(DocumentConversionProfileIdentity profileIdentity)
        {
            // This follows the same rules as GetScanVrsProfile: null in gives null out, a cache
            // miss throws, and the error code depends on whether Name is set.
            if (profileIdentity != null)
            {
                var serverSettings = GetServerSettings();
                DocumentConversionProfile profile = null;
                if (serverSettings.ServerEntity.CaptureProfiles.DocConversionProfiles != null)
                {
                    profile = serverSettings.ServerEntity.CaptureProfiles.DocConversionProfiles.Find(profileIdentity);
                }

                if (profile != null)
                {
                    return profile;
                }

                // The profile is not defined
                if (!string.IsNullOrEmpty(profileIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocConversionProfileNotDefined, null, profileIdentity.Name);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DocConversionProfileNotDefinedNameNotSpecified, null);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the number of logged on user sessions.
        /// </summary>
        /// <returns>A count of logged on users.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public int GetLoggedOnUserSessionCount()
        {
            // The count is read with transactions suppressed, so it reflects committed session
            // rows and not the caller's uncommitted changes.
            var result = 0;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateServerRepository().GetLoggedOnUserSessionCount();

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// get the number of logged on user sessions for the given category
        /// </summary>
        /// <param name="categoryId">category</param>
        /// <returns>No of users</returns>
        public int GetLoggedOnUserSessionCountForCategory(string categoryId)
        {
            // The categoryId is passed through unchanged. How null or unknown categories are
            // handled rests with the repository.
            var result = 0;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateServerRepository().GetLoggedOnUserSessionCountForCategory(categoryId);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the user sessions for the resource identities.
        /// </summary>
        /// <param name="resourceIds">The collection of resource ids.</param>
        /// <returns>The logged on user sessions.</returns>
        public LoggedOnUserCollection GetLoggedOnUserSessions(StringCollection resourceIds)
        {
            // This reads through the user repository rather than the server repository, but still
            // with transactions suppressed.
            LoggedOnUserCollection result = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateUserRepository().GetLoggedOnUserSessions(resourceIds);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the count of logged on user sessions that have limited user accounts assigned to their tenant
        /// </summary>
        /// <returns>Logged on limited user count</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public int GetLoggedOnLimitedUserSessionCount()
        {
            // The count is read outside any ambient transaction, as with the other session counts.
            var result = 0;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateServerRepository().GetLoggedOnLimitedUserSessionCount();

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Get the product licences.
        /// </summary>
        /// <param name="licenseServer">The license server.</param>
        /// <param name="getExpiredLicenses">Whether expired licenses should be retrieved.</param>
        /// <returns>the product licences</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        public ProductLicenses GetProductLicenses(LicenseServer licenseServer, bool getExpiredLicenses = false)
        {
            // The licence lookup goes through ProductLicenseHelper, not a repository. It still
            // runs inside a suppressed scope so that any database access it performs stays out of
            // the caller's transaction.
            var result = new ProductLicenses();
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                var helper = new ProductLicenseHelper();
                // Expired licences are excluded unless getExpiredLicenses is true, which is its
                // default value of false.
                result = helper.GetProductLicenses(licenseServer, getExpiredLicenses);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Get the volume licences.
        /// </summary>
        /// <param name="licenseServer">The license server.</param>
        /// <param name="getExpiredLicenses">Whether expired licenses should be retrieved.</param>
        /// <returns>The volume licences</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        public VolumeLicenseCollection GetVolumeLicenses(LicenseServer licenseServer, bool getExpiredLicenses = false)
        {
            // The empty collection is replaced by the helper's result whenever the call succeeds.
            var result = new VolumeLicenseCollection();
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                var helper = new ProductLicenseHelper();
                // Expired volume licences are returned only when the caller asks for them
                // explicitly.
                result = helper.GetVolumeLicenses(licenseServer, getExpiredLicenses);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Receive dependencies as dictionary
        /// </summary>
        /// <param name="package">package details</param>
        /// <returns>Dependencies as dictionary</returns>
        public Dictionary<string, byte[]> GetFormDotNetReferencesFromPackage(System.IO.Stream package)
        {
            // No transaction scope is used here, because extraction works on the supplied stream
            // alone.
            var packageHelper = new PackageHelper();
            // Only the entries under this folder name in the package are extracted, keyed by name
            // with their raw bytes.
            string folderNameContainingDotNetReferences = "DotNetAssemblies";
            return packageHelper.ExtractPackageToStringByteCollection(package, folderNameContainingDotNetReferences);
        }

        /// <summary>
        /// Gets the miscellaneous files from package.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <returns>A Dictionary</returns>
        public Dictionary<string, byte[]> GetMiscellaneousFilesFromPackage(System.IO.Stream package)
        {
            var packageHelper = new PackageHelper();
            // The miscellaneous files are taken from this folder of the package. The folder name
            // must match the one used when the package was built.
            string folderName = "MiscellaneousFiles";
            return packageHelper.ExtractPackageToStringByteCollection(package, folderName);
        }

        /// <summary>
        /// Gets an import connection.
        /// </summary>
        /// <param name="importConnectionIdentity">Import connection identity</param>
        /// <returns>Import connection</returns>
        public ImportConnection GetImportConnection(ImportConnectionIdentity importConnectionIdentity)
        {
            ImportConnection result = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The extra true argument is passed to the repository's single-connection read.
                // The list getters below do not pass it.
                result = RepositoryFactory.CreateServerRepository().GetImportConnection(importConnectionIdentity, true);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>Gets the list of configured import connections.</summary>
        /// <returns>Import connecntions</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ImportConnectionIdentityCollection GetImportConnections()
        {
            ImportConnectionIdentityCollection result = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateServerRepository().GetImportConnections();

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>gets the list of configured import connections with password</summary>
        /// <returns>Import connections</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ImportConnectionCollection GetImportConnections2()
        {
            ImportConnectionCollection result = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The global security key is passed in so the repository can return connections
                // together with their passwords. GetImportConnections returns identities only.
                result = RepositoryFactory.CreateServerRepository().GetImportConnections2(GlobalSettings.SecurityKey);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the import sources.
        /// </summary>
        /// <param name="importConnectionId">The import connection identifier.</param>
        /// <returns>A collection of ImportSource objects.</returns>
        public ImportSourceCollection GetImportSources(string importConnectionId)
        {
            ImportSourceCollection result = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The source read receives the security key and the true flag along with the
                // connection id.
                result = RepositoryFactory.CreateServerRepository().GetImportSources(importConnectionId, GlobalSettings.SecurityKey, true);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a collection of import sources by multiple import source identities
        /// </summary>
        /// <param name="importSourceIds"> collection of import source identities </param>
        /// <returns> collection of import sources </returns>
        public ImportSourceCollection GetImportSourcesBySourceIdentities(StringCollection importSourceIds)
        {
            ImportSourceCollection result = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The lookup is by import source ids. To look up by connection ids, use
                // GetImportSourcesByConnectionIdentities instead.
                result = RepositoryFactory.CreateServerRepository().GetImportSourcesByImportSourceIds(importSourceIds);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a collection of import sources by multiple import connection identities
        /// </summary>
        /// <param name="importConnectionIds"> collection of import connection identities </param>
        /// <returns> import source collection </returns>
        public ImportSourceCollection GetImportSourcesByConnectionIdentities(StringCollection importConnectionIds)
        {
            ImportSourceCollection result = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The ids are matched as import connection ids, not source ids.
                result = RepositoryFactory.CreateServerRepository().GetImportSourcesByImportConnectionIds(importConnectionIds);
                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>Gets an import source.</summary>
        /// <param name="importSourceIdentity">The import source identity.</param>
        /// <returns>Import Source or null.</returns>
        public ImportSource GetImportSource(ImportSourceIdentity importSourceIdentity)
        {
            ImportSource result = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The import source read runs outside any ambient transaction. A miss is returned
                // as whatever the repository yields, which the documented contract gives as null.
                result = RepositoryFactory.CreateServerRepository().GetImportSource(importSourceIdentity);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>Gets the in-memory worker tasks.</summary>
        /// <param name="filter">Filters that should be applied.</param>
        /// <returns>The requested worker tasks.</returns>
        public WorkerTaskCollection GetInMemoryWorkerTasks(WorkerTaskFilter filter)
        {
            WorkerTaskCollection workerTasks = null;

            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The filter is passed straight through to the repository, which applies it there.
                workerTasks = RepositoryFactory.CreateServerRepository().GetInMemoryWorkerTasks(filter);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return workerTasks;
        }

        /// <summary>Gets the integration server worker tasks.</summary>
        /// <param name="filter">Filters that should be applied.</param>
        /// <returns>The requested worker tasks.</returns>
        public WorkerTaskCollection GetIntegrationServerWorkerTasks(WorkerTaskFilter filter)
        {
            WorkerTaskCollection workerTasks = null;

            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // This reads integration server worker tasks with the same filter type, also
                // outside any ambient transaction.
                workerTasks = RepositoryFactory.CreateServerRepository().GetIntegrationServerWorkerTasks(filter);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return workerTasks;
        }

        /// <summary>
        /// Gets the Business Rules To Delete.
        /// </summary>
        /// <param name="numberToRetain">number of business rules to retain</param>
        /// <returns>BusinessRuleIdentityCollection</returns>
        public BusinessRuleIdentityCollection GetBusinessRulesToDelete(short numberToRetain)
        {
            BusinessRuleIdentityCollection businessRuleIds = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // numberToRetain is a short. The repository decides which rules fall outside that
                // retained count.
                businessRuleIds = RepositoryFactory.CreateServerRepository().GetBusinessRulesToDelete(numberToRetain);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return businessRuleIds;
        }

        /// <summary>
        /// Gets the SPP Business Rule
        /// </summary>
        /// <param name="uniqueId">Unique Id</param>
        /// <returns>BusinessRuleSummary</returns>
        public BusinessRuleSummary GetBusinessRuleToDelete(string uniqueId)
        {
            BusinessRuleSummary businessRuleSummary = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // This reads the summary of a single rule by its unique id, with no ambient
                // transaction.
                businessRuleSummary = RepositoryFactory.CreateServerRepository().GetBusinessRuleToDelete(uniqueId);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return businessRuleSummary;
        }

        /// <summary>
        /// Gets the SPP Business Rule
        /// </summary>
        /// <param name="processIdentity">processIdentity to identify to SPP</param>
        /// <returns>BusinessRuleIdentity</returns>
        public BusinessRuleIdentity GetBusinessRuleIdentityForProcess(ProcessIdentity processIdentity)
        {
            BusinessRuleIdentity businessRuleIdentity = null;
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                // The business rule for the given process is resolved by the repository, and the
                // method returns null if it yields none.
                businessRuleIdentity = RepositoryFactory.CreateServerRepository().GetBusinessRuleIdentityForProcess(processIdentity);

                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return businessRuleIdentity;
        }

        /// <summary>
        /// Gets BusinessRuleCollection based on identities provided.
        /// </summary>
        /// <param name="collection">Collection of Identities of Business Rule to get</param>
        /// <returns>BusinessRuleCollection</returns>
        public BusinessRuleCollection GetBusinessRuleByIdentities(StringCollection collection)
        {
            // The empty collection is replaced whenever the repository call succeeds.
            BusinessRuleCollection result = new BusinessRuleCollection();
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateServerRepository().GetBusinessRuleByIdentities(collection);
                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets entity definitions from the given list of entity definition Identities
        /// </summary>
        /// <param name="identityCollection">Entity Definition Identities</param>
        /// <returns>Entity definition collection</returns>
        public SPPEntityDefinitionCollection GetEntityDefinitionsByIdentities(StringCollection identityCollection)
        {
            // The empty collection is overwritten by the repository result on success, and an
            // exception propagates instead of returning it.
            SPPEntityDefinitionCollection result = new SPPEntityDefinitionCollection();
            var scope = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress);

            try
            {
                result = RepositoryFactory.CreateServerRepository().GetEntityDefinitionsByIdentities(identityCollection);
                scope.Complete();
            }
            finally
            {
                if (scope != null)
                {
                    scope.Dispose();
                }
            }

            return result;
        }
    }
}
