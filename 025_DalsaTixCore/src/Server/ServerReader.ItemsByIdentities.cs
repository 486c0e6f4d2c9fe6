using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.Interfaces.Repository;


namespace DalsaTix.Core.Server
{
    /// <summary>
    /// Provides services that request information from the server.
    /// </summary>
    public partial class ServerReader
    {
        /// <summary>
        /// Retrieves the specified field formatters
        /// </summary>
        /// <param name="identityCollection">Collection of id of field formatters.</param>
        /// <param name="isCompare">Flag to check whether for History</param>
        /// <returns>FieldFormatters with the supplied identities.</returns>
        public FieldFormatterCollection GetFieldFormattersByIdentities(StringCollection identityCollection, bool isCompare)
        {
            FieldFormatterCollection fieldFormatters = new FieldFormatterCollection();

            //Suppress the transaction while getting the resources, so that
            //not all records in this resource table are locked for this transaction
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // No null check is made on the identity collection here, so how a null collection
                // is handled depends on the repository.
                fieldFormatters = RepositoryFactory.CreateServerRepository().GetFieldFormattersByIdentities(identityCollection, isCompare);
                scope.Complete();
            }

            // The collection created above is replaced by the repository result. If the repository
            // throws, the exception propagates and nothing is returned.
            return fieldFormatters;
        }

        /// <summary>
        /// Retrieves job schedules with the given identities
        /// </summary>
        /// <param name="identityCollection">List of identities of the job schedules whose details need to be obtained.</param>
        /// <param name="areScheduleIdsPassed">Tells whether schedule ids are passed or schedule names</param>
        /// <returns>JobScheduleCollection</returns>

        public JobScheduleCollection GetScheduleDetailsByIdentities(StringCollection identityCollection, bool areScheduleIdsPassed = true)
        {
            // Validating before the scope opens means a null collection fails without any
            // repository call.
            ArgumentValidator.ValidateForNotNull("identityCollection", identityCollection);
            JobScheduleCollection jobSchedules = new JobScheduleCollection();

            // The read is suppressed from the ambient transaction, the same as the other reads in
            // this class.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The flag tells the repository to treat the strings as schedule ids when true,
                // the default, or as schedule names when false.
                jobSchedules = RepositoryFactory.CreateJobSchedulerRepository().GetScheduleDetailsByIdentities(identityCollection, areScheduleIdsPassed);
                scope.Complete();
            }
            return jobSchedules;
        }

        /// <summary>
        /// Retrieves the Lookups with the specified the identities.
        /// </summary>
        /// <param name="identityCollection">Collection of id of the lookups whose data is to be fetched.</param>
        /// <returns>Lookups with the supplied identities.</returns>
        public LookupCollection GetLookupsByIdentities(StringCollection identityCollection)
        {
            LookupCollection lookups = new LookupCollection();

            //Suppress the transaction while getting the lookups, so that
            //not all records in this resource table are locked for this transaction
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The identity collection is passed on unchecked, unlike the menu and rule reads
                // that validate first.
                lookups = RepositoryFactory.CreateServerRepository().GetLookupsByIdentities(identityCollection);
                scope.Complete();
            }

            return lookups;
        }

        /// <summary>
        /// Retrieves the NavigationMenus with the specified the identities.
        /// </summary>
        /// <param name="collection">Collection of id of the NavigationMenus whose data is to be fetched.</param>
        /// <returns>NavigationMenus with the supplied identities.</returns>
        public NavigationMenuCollection GetNavigationMenusByIdentities(StringCollection collection)
        {
            // The parameter name passed to the validator must match the real parameter name so the
            // resulting error points at the right argument.
            ArgumentValidator.ValidateForNotNull("collection", collection);
            NavigationMenuCollection menus = new NavigationMenuCollection();

            //Suppress the transaction while getting the navigation menus, so that
            //not all records in this resource table are locked for this transaction
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                menus = RepositoryFactory.CreateServerRepository().GetNavigationMenusByIdentities(collection);
                scope.Complete();
            }

            return menus;
        }

        /// <summary>
        /// Retrieves the Regular Expressions with the specifed ids
        /// </summary>
        /// <param name="regularExpressionIds">List of ids of the regular expressions to be fetched</param>
        /// <returns>List of Regular Expressions with the supplied Ids.</returns>
        public RegularExpressionCollection GetRegularExpressions(StringCollection regularExpressionIds)
        {
            ArgumentValidator.ValidateForNotNull("regularExpressionIds", regularExpressionIds);
            RegularExpressionCollection regularExpressions = new RegularExpressionCollection();

            //Suppress the transaction while getting the Regular Expressions, so that
            //not all records in this resource table are locked for this transaction
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Only the ids asked for are fetched. Whether unknown ids are skipped or rejected
                // is up to the repository.
                regularExpressions = RepositoryFactory.CreateServerRepository().GetRegularExpressions(regularExpressionIds);
                scope.Complete();
            }

            return regularExpressions;
        }

        /// <summary>
        /// Retrieves the ThreadPool objects with the specified identities.
        /// </summary>
        /// <param name="threadPoolsCollection">Collection of id of the thread pools whose data is to be fetched.</param>
        /// <returns>ThreadPoolCollection</returns>
        public ThreadPoolCollection GetThreadPools(StringCollection threadPoolsCollection)
        {
            ArgumentValidator.ValidateForNotNull("threadPoolsCollection", threadPoolsCollection);
            ThreadPoolCollection threadPools = new ThreadPoolCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Thread pools are read outside the ambient transaction, so a caller inside a
                // write transaction does not lock these rows.
                threadPools = RepositoryFactory.CreateServerRepository().GetThreadPools(threadPoolsCollection);
                scope.Complete();
            }

            return threadPools;
        }

        /// <summary>
        /// Retrieves the WorkAllocationRuleEntitties with the specified the identities.
        /// </summary>
        /// <param name="workAllocationRuleIdCollection">Collection of id of the WorkAllocationRules whose data is to be fetched.</param>
        /// <returns>WorkAllocationRuleEntitties with the supplied identities.</returns>
        public WorkAllocationRuleEntityCollection GetWorkAllocationRules(StringCollection workAllocationRuleIdCollection)
        {
            ArgumentValidator.ValidateForNotNull("workAllocationRuleIdCollection", workAllocationRuleIdCollection);
            WorkAllocationRuleEntityCollection workAllocationRules = new WorkAllocationRuleEntityCollection();

            //Suppress the transaction while getting the WorkAllocationRules, so that
            //not all records in this resource table are locked for this transaction
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                workAllocationRules = RepositoryFactory.CreateServerRepository().GetWorkAllocationRules(workAllocationRuleIdCollection);
                scope.Complete();
            }

            return workAllocationRules;
        }

        /// <summary>
        /// Gets the retention policy failures which meets the filter criteria
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>Collection of retention policy failures which meets filter criteria</returns>
        public RetentionPolicyFailureCollection GetRetentionPolicyFailures(RetentionPolicyFailureFilterCriteria filter)
        {
            // null validation
            ArgumentValidator.ValidateForNotNull("RetentionPolicyFailureFilterCriteria", filter);
            RetentionPolicyFailureCollection retentionPolicyFailures = new RetentionPolicyFailureCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                retentionPolicyFailures = RepositoryFactory.CreateServerRepository().GetRetentionPolicyFailures(filter);
                scope.Complete();
            }

            return retentionPolicyFailures;
        }

        /// <summary>
        /// Gets the localization strings for mutiple localization identities.
        /// </summary>
        /// <param name="ownerIdentities">Collection of localization identities for which localization strings are required</param>
        /// <returns>Collection of localisation strings.</returns>
        public LocalisationStringsCollection GetLocalizedStringsCollection(LocalisationIdentityCollection ownerIdentities)
        {
            // A null identity collection is rejected before any read, while the single-identity
            // overload below passes its argument through unchecked.
            ArgumentValidator.ValidateForNotNull("ownerIdentities", ownerIdentities);
            LocalisationStringsCollection localisationStringsCollection = new LocalisationStringsCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                localisationStringsCollection = RepositoryFactory.CreateServerRepository().GetLocalisedStringsCollection(ownerIdentities);
                scope.Complete();
            }

            return localisationStringsCollection;
        }

        /// <summary>
        /// Gets the localization strings for a given localization identity
        /// </summary>
        /// <param name="ownerIdentity">The localization identity for which localization strings are required</param>
        /// <returns>Collection of localisation strings.</returns>
        public LocalisedStringCollection GetLocalizedStrings(LocalisationIdentity ownerIdentity)
        {
            LocalisedStringCollection localisationStrings = new LocalisedStringCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The ownerIdentity argument is not validated here, so null handling is left to
                // the repository.
                localisationStrings = RepositoryFactory.CreateServerRepository().GetLocalisedStrings(ownerIdentity);
                scope.Complete();
            }

            return localisationStrings;
        }

        /// <summary>
        /// Gets the retention policy failure types.
        /// </summary>
        /// <returns>The available retention policy failure types.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is Method")]
        public RetentionPolicyFailureTypeCollection GetRetentionPolicyFailureTypes()
        {
            RetentionPolicyFailureTypeCollection retentionPolicyFailureTypes = new RetentionPolicyFailureTypeCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The parameterless read returns every failure type the repository holds.
                retentionPolicyFailureTypes = RepositoryFactory.CreateServerRepository().GetRetentionPolicyFailureTypes();
                scope.Complete();
            }

            return retentionPolicyFailureTypes;
        }

        /// <summary>
        /// Gets the logon state form name.
        /// </summary>
        /// <param name="sessionId">Session identifier</param>
        /// <param name="resourceId">The resource identifier.</param>
        /// <param name="logonStateType">Type of the logon state.</param>
        /// <returns>The logon state form name.</returns>
        public string GetLogonStateFormName(string sessionId, string resourceId, LogonStateType logonStateType)
        {
            // Only a successful logon looks up the user's persona; every other logon state goes
            // straight to the configured form settings below.
            if (logonStateType == LogonStateType.LoggedOn)
            {
                Persona userpersona = GetPersonaForUser(sessionId, resourceId);

                // The persona wins only when it has a landing page whose target is non-empty; a
                // null persona, a null landing page or an empty target all fall back to the global
                // settings.
                if (userpersona != null && userpersona.LandingPage != null && !string.IsNullOrEmpty(userpersona.LandingPage.GetTargetFormOrUrl()))
                {
                    // The target is read a second time here instead of being kept from the check
                    // above, so it is assumed to return the same value on both calls.
                    return userpersona.LandingPage.GetTargetFormOrUrl();
                }
            }

            // This is the fallback for every state, including a successful logon without a usable
            // persona landing page.
            LogonStateFormSettings logonStateFormSettings = this.GetLogonStateFormSettings();
            // The form is chosen by logon state type, so each state can point to a different form
            // or URL.
            return logonStateFormSettings.GetLogonStateForm(logonStateType).GetTargetFormOrUrl();
        }

        /// <summary>
        /// Gets the server settings summary.
        /// </summary>
        /// <param name="serverSettingsFilter">The server settings filter.</param>
        /// <returns>Server Settings Summary</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ServerSettingsSummary GetServerSettingsSummary(ServerSettingsFilter serverSettingsFilter)
        {
            ServerSettingsSummary serverSettingsSummary = new ServerSettingsSummary();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The filter is passed through unchecked, so null handling belongs to the
                // repository.
                serverSettingsSummary = RepositoryFactory.CreateServerRepository().GetServerSettingsSummary(serverSettingsFilter);
                scope.Complete();
            }

            return serverSettingsSummary;
        }

        /// <summary>
        /// Gets the list of related entities with packaging categories
        /// </summary>
        /// <param name="packageArtifactFilter">SPP PackageArtifact filter</param>
        /// <returns>Collection representing the entities along with the category information</returns>
        public SPPEntityDefinitionIdentityCollection GetEntityIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            SPPEntityDefinitionIdentityCollection entityIdentities = new SPPEntityDefinitionIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                entityIdentities = RepositoryFactory.CreateServerRepository().GetEntityIdentitiesForCategories(packageArtifactFilter);
                scope.Complete();
            }

            return entityIdentities;
        }

        /// <summary>
        /// Method to get the details for the list of formatter ids
        /// </summary>
        /// <param name="packageArtifactFilter">Package Artifact Filter</param>
        /// <returns>Collection of Formatter Identities</returns>
        public FormatterIdentityCollection GetFormatterIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            FormatterIdentityCollection active = new FormatterIdentityCollection();
            // The second argument is an explicit null, unlike the single-argument calls elsewhere.
            // The scope is still suppressed, so the read does not join any ambient transaction.
            using (TransactionScope current = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                active = RepositoryFactory.CreateServerRepository().GetFormatterIdentitiesForCategories(packageArtifactFilter);
                current.Complete();
            }
            return active;
        }

        /// <summary>
        /// Method to get the details for the list of global validator ids
        /// </summary>
        /// <param name="packageArtifactFilter">Package Artifact Filter</param>
        /// <returns>Collection of Validator Identities</returns>
        public ValidatorIdentityCollection GetGlobalValidatorIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ValidatorIdentityCollection active = new ValidatorIdentityCollection();
            // This follows the same suppressed pattern as the formatter identity read above.
            using (TransactionScope current = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress, null))
            {
                active = RepositoryFactory.CreateServerRepository().GetGlobalValidatorIdentitiesForCategories(packageArtifactFilter);
                current.Complete();
            }
            return active;
        }

        /// <summary>
        /// Gets the lookup identities for the categories.
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        /// <returns>Lookup Identities</returns>
        public LookupIdentityCollection GetLookupIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            LookupIdentityCollection lookupIdentities = new LookupIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                lookupIdentities = RepositoryFactory.CreateServerRepository().GetLookupIdentitiesForCategories(packageArtifactFilter);
                scope.Complete();
            }

            return lookupIdentities;
        }

       /// <summary>
       /// Method to get the details for the list of work allocation rule ids
       /// </summary>
       /// <param name="packageArtifactFilter">Package Artifact Filter</param>
        /// <returns>WorkAllocationRuleIdentityCollection.</returns>
        public WorkAllocationRuleIdentityCollection GetWorkAllocationIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            WorkAllocationRuleIdentityCollection workAllocationRuleIdentities = new WorkAllocationRuleIdentityCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                workAllocationRuleIdentities = RepositoryFactory.CreateServerRepository().GetWorkAllocationIdentitiesForCategories(packageArtifactFilter);
                scope.Complete();
            }

            return workAllocationRuleIdentities;
        }

        /// <summary>
        /// Method to check whether an Archive WorkerTask Already exists Based on the Event Name
        /// </summary>
        /// <returns>True or false</returns>
        public bool ArchiveWorkerTaskAlreadyExists()
        {
            bool result = false;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Reading outside the ambient transaction means the answer can miss an archive
                // worker task that the caller's own open transaction has created but not yet
                // committed.
                result = RepositoryFactory.CreateServerRepository().ArchiveWorkerTaskAlreadyExists();
                scope.Complete();
            }

            return result;
        }

        /// <summary>
        /// Gets the scanning tab's VRS profile configuration
        /// </summary>
        /// <param name="vrsProfileIdentities">Constraint for retrieve</param>
        /// <returns>A collection of profile objects with their full configuration from the repository</returns>
        public ScanVrsProfileCollection GetScanVrsProfilesConfiguration(ScanVrsProfileIdentityCollection vrsProfileIdentities)
        {
            ScanVrsProfileCollection vrsProfiles = new ScanVrsProfileCollection();

            // The read runs and completes before the existence check, so the suppressed scope is
            // already disposed when the user exception is thrown.
            using (var tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                vrsProfiles = RepositoryFactory.CreateServerRepository().GetScanVrsProfilesConfiguration(vrsProfileIdentities);
                tx.Complete();
            }

            // Throw new user friendly exception message if requested profile doesn't exist
            // This is implemented here, since this method returns collection
            // That means if user request for non existing profiles, no error will be returned
            if (vrsProfileIdentities != null)
            {
                // A null identity collection skips this check and returns whatever the repository
                // gave back for a null constraint.
                foreach (var profileIdentity in vrsProfileIdentities)
                {
                    // A requested profile counts as found when either its Id or its Name matches a
                    // returned profile, so a request that carries only a name still matches a
                    // profile fetched by name.
                    if (vrsProfiles.FirstOrDefault(x => x.Identity.Id == profileIdentity.Id
                            || x.Identity.Name == profileIdentity.Name) == null)
                    {
                        // The check runs in request order and stops at the first profile not
                        // found, so a caller sees only one missing profile per call even when
                        // several are absent.
                        if (!string.IsNullOrEmpty(profileIdentity.Name) || !string.IsNullOrEmpty(profileIdentity.Id))
                        {
                            // The message names the Id when one is given and falls back to the
                            // Name, so an identity with both set is reported by its Id.
                            throw ExceptionHandler.CreateUserException(
                                ErrorCode.SVR_EXC_VRS_PROFILE_DOES_NOT_EXISTSWITHNAME,
                                null,
                                !string.IsNullOrEmpty(profileIdentity.Id) ? profileIdentity.Id : profileIdentity.Name);
                        }
                        else
                        {
                            // An identity with neither Id nor Name can never match, so it is
                            // reported as a missing identity rather than as a missing profile.
                            throw ExceptionHandler.CreateUserException(ErrorCode.SVR_EXC_VRS_PROFILE_IDENTITY_REQUIRED, null);
                        }
                    }
                }
            }
            return vrsProfiles;
        }

        /// <summary>
        /// Gets the logging configuration for either all review rules, or those belonging to a category. To retrieve the
        /// logging configuration for all review rules, pass null for categoryIdentity
        /// </summary>
        /// <param name="resourceIdentity">Resource identity to get logging configuration for</param>
        /// <param name="categoryIdentity">Category identity to get logging configuration for</param>
        /// <returns>Logging configuration for all business rules, or the category</returns>
        public RuleLoggingConfigCollection GetLoggingConfig(ResourceIdentity resourceIdentity, CategoryIdentity categoryIdentity)
        {
            // Passing a null category identity asks for the logging configuration of all review
            // rules, not of one category.
            RuleLoggingConfigCollection configs = null;
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The result starts as null, so a null from the repository is returned to the
                // caller unchanged.
                configs = RepositoryFactory.CreateServerRepository().GetLoggingConfig(resourceIdentity, categoryIdentity);
                tx.Complete();
            }
            return configs;
        }

        /// <summary>
        /// Returns the logging status for a resource or a cateogory.
        /// </summary>
        /// <param name="businessRuleId">If resourceId is given, then determines the logging status for the rule. Else, category level status for all child resources</param>
        /// <returns>Logging Status for the entity</returns>
        public RuleLoggingStatus GetLoggingStatusForBusinessRule(string businessRuleId)
        {
            // None is only the starting value, and it is always replaced by the repository result
            // when the read succeeds.
            RuleLoggingStatus loggingStatus = RuleLoggingStatus.None;

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The rule id is passed unchecked, so null handling depends on the repository.
                loggingStatus = RepositoryFactory.CreateServerRepository().GetLoggingStatusForBusinessRule(businessRuleId);
                tx.Complete();
            }
            return loggingStatus;
        }

        /// <summary>
        /// Gets the business rules which involve a given job schedule
        /// </summary>
        /// <param name="ruleLoggingConfig">Rule Logging Config object to retrieve data for</param>
        /// <returns>List of volume schedule job details objects. Object contains the category, business rule, volume schedule merge, and volume schedule prune</returns>
        public BusinessRuleJobDetailsCollection GetBusinessRuleJobs(RuleLoggingConfig ruleLoggingConfig)
        {
            BusinessRuleJobDetailsCollection config = null;
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The result may be null, because nothing here replaces a null repository result
                // with an empty collection.
                config = RepositoryFactory.CreateServerRepository().GetBusinessRuleJobs(ruleLoggingConfig);
                tx.Complete();
            }
            return config;
        }

        /// <summary>
        /// Returns a list of identities which already exist on the server
        /// </summary>
        /// <param name="referencePaths">Paths of the references to query from</param>
        /// <param name="loadType">Load Type of the references to query from</param>
        /// <returns>List of already existing references' identities</returns>
        public DotNetReferenceIdentityCollection GetDotNetReferenceIdentitiesFromRefPathsAndType(StringCollection referencePaths, ComponentLoadType loadType)
        {
            DotNetReferenceIdentityCollection identities = new DotNetReferenceIdentityCollection();

            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Paths and load type together decide which existing references match, so the same
                // path with a different load type can give a different answer.
                identities = RepositoryFactory.CreateServerRepository().GetDotNetReferenceIdentitiesFromRefPathsAndType(referencePaths, loadType);
                tx.Complete();
            }

            return identities;
        }

        /// <summary>
        /// Gets the latest import connections.
        /// </summary>
        /// <returns>Returns the latest import connections item collection object</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public LatestImportConnections GetLatestImportConnections()
        {
            LatestImportConnections vrsImportConnections = null;
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The result is not defaulted, so callers must allow for null.
                vrsImportConnections = RepositoryFactory.CreateServerRepository().GetLatestImportConnections();
                tx.Complete();
            }
            return vrsImportConnections;
        }

        /// <summary>
        /// Gets the latest localisation version.
        /// </summary>
        /// <param name="identity">The localisation identity.</param>
        /// <returns>The latest localisation version.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "ok")]
        public double GetLatestLocalisationVersion(LocalisationIdentity identity)
        {
            // Zero is only the starting value and is always overwritten by the repository result.
            double version = 0;
            using (TransactionScope tx = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                version = RepositoryFactory.CreateServerRepository().GetLatestLocalisationVersion(identity);
                tx.Complete();
            }
            return version;
        }

        /// <summary>
        /// Gets recent items collection.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="recentItemFilter">Recent item filter.</param>
        /// <returns>Recent Items collection.</returns>
        public RecentItemCollection GetRecentItems(ResourceIdentity resourceIdentity, RecentItemFilter recentItemFilter)
        {
            RecentItemCollection recentItems = new RecentItemCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Both the resource identity and the filter are passed through unchecked.
                recentItems = RepositoryFactory.CreateServerRepository().GetRecentItems(resourceIdentity, recentItemFilter);
                scope.Complete();
            }

            return recentItems;
        }

        /// <summary>
        /// Gets job schedule identity
        /// </summary>
        /// <param name="jobScheduleIdentity">jobschedule identity</param>
        /// <param name="categoryIdentity">category identity</param>
        /// <returns>JobschedulerIdentity</returns>
        public JobScheduleIdentity GetJobScheduleIdentityUsingNameAndCategory(JobScheduleIdentity jobScheduleIdentity, CategoryIdentity categoryIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The repository's return value is not kept, so the caller gets back the same
                // instance it passed in.
                RepositoryFactory.CreateJobSchedulerRepository().GetJobScheduleIdentityUsingNameAndCategory(jobScheduleIdentity, categoryIdentity);
                scope.Complete();
            }
            // Whatever identity details the caller sees come from that same object, as it stands
            // after the repository call.
            return jobScheduleIdentity;
        }


        /// <summary>
        /// Gets the document type custom zoom level.
        /// </summary>
        /// <param name="documentTypeId">The document type id.</param>
        /// <returns>The document type.</returns>
        public DocumentTypeCustomZoom GetDocumentTypeCustomZoom(string documentTypeId)
        {
            DocumentTypeCustomZoom documentTypeCustomZoom = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // This can return null, since nothing here swaps a null result for a default zoom.
                documentTypeCustomZoom = RepositoryFactory.CreateServerRepository().GetDocumentTypeCustomZoom(documentTypeId);
                scope.Complete();
            }

            return documentTypeCustomZoom;
        }

        /// <summary>
        /// Gets the document type custom zoom level.
        /// </summary>
        /// <param name="documentTypeIds">The document type ids.</param>
        /// <returns>The document type.</returns>
        public List<DocumentTypeCustomZoom> GetMultipleDocumentTypeCustomZoom(List<string> documentTypeIds)
        {
            List<DocumentTypeCustomZoom> documentTypesCustomZoom = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The list stays null if the repository returns null, so callers must not assume
                // an empty list.
                documentTypesCustomZoom = RepositoryFactory.CreateServerRepository().GetMultipleDocumentTypeCustomZoom(documentTypeIds);
                scope.Complete();
            }

            return documentTypesCustomZoom;
        }

        /// <summary>
        /// Gets the document types with custom zoom level.
        /// </summary>
        /// <returns>The document types.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public DocumentTypeIdentityCollection GetDocumentTypesWithCustomZoom()
        {
            DocumentTypeIdentityCollection documentTypeIdentityCollection = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The result starts as null, and a null from the repository is handed on as is.
                documentTypeIdentityCollection = RepositoryFactory.CreateServerRepository().GetDocumentTypesWithCustomZoom();
                scope.Complete();
            }

            return documentTypeIdentityCollection;
        }

        /// <summary>
        /// Determines whether X% of documents have more than 30% change, and no other 30% change was seen
        /// </summary>
        /// <returns>Whether X% of documents have more than 30% change, and no other 30% change was seen</returns>
        public int IsDailyThresholdExceeded()
        {
            int returnValue = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The result is an int rather than a bool, so callers should compare it against
                // the values the repository returns instead of treating it as true or false.
                returnValue = RepositoryFactory.CreateServerRepository().IsDailyThresholdExceeded();
                scope.Complete();
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether a single day under the last B days has a Z% increase in documents, and Y% of those days have a single increase or multiple increases in the doc count
        /// </summary>
        /// <param name="MaxSingleIncrease">Z percentage for a single day's increase</param>
        /// <param name="ConsecutiveIncreases">Y days seen with an increase</param>
        /// <returns>Whether the doc count decreased for all days, or if a Z% increase was seen over X days</returns>
        public int IsConsecutiveIncreasesExceeded(int MaxSingleIncrease, short ConsecutiveIncreases)
        {
            int returnValue = 0;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Both thresholds are passed through unchecked. The short type limits the increase
                // count to at most 32767.
                returnValue = RepositoryFactory.CreateServerRepository().IsConsecutiveIncreasesExceeded(MaxSingleIncrease, ConsecutiveIncreases);
                scope.Complete();
            }

            return returnValue;
        }

        /// <summary>
        /// Gets document count details for monitor reporting.
        /// </summary>
        /// <returns>Details of document counts</returns>

        public MonitorReportingCountCollection GetMonitorReportingCounts()
        {
            MonitorReportingCountCollection monitorReportingCountCollection = new MonitorReportingCountCollection();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The counts are read outside the ambient transaction, so they reflect committed
                // data rather than the caller's uncommitted changes.
                monitorReportingCountCollection = RepositoryFactory.CreateServerRepository().GetMonitorReportingCounts();
                scope.Complete();
            }

            return monitorReportingCountCollection;
        }

        /// <summary>
        /// Gets monitor reporting count details.
        /// </summary>
        /// <returns>Detail of MonitorReportingCount</returns>
        public MonitorReportingCount GetMonitorReportingCountDetails()
        {
            MonitorReportingCount monitorReportingCountobj = new MonitorReportingCount();

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // The new object created above is replaced by the repository result.
                monitorReportingCountobj = RepositoryFactory.CreateServerRepository().GetMonitorReportingCountDetails();
                scope.Complete();
            }

            return monitorReportingCountobj;
        }
    }
}
