/*
 * Exposes part of the SDK server service as thin adapters over the core services. Each public
 * method checks its arguments, then creates a channel factory for either the core server service
 * or the core import integration service. It converts the SDK model objects it was given into
 * their core counterparts, makes one remote call and converts any result back into SDK types.
 * Every method does all of this inside one try block whose catch hands the exception to
 * ExceptionHandler.ProcessExceptionAsFault and throws what that returns, so argument checks,
 * conversions and remote failures all leave by the same route. No state is kept between calls, and
 * methods differ in whether a missing core result gives the caller a freshly created empty object
 * or null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Tenants;
using Agility.Sdk.Model.Navigation;

namespace Agility.Sdk.Services
{
    #region ServerService
    public partial class ServerService : DefaultSdkServiceBehavior, IServerService
    {
        #region Localisation Strings
        /// <summary>
        /// Imports the localisation strings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="localisationStringsToImport">The localisations strings to import.</param>
        /// <returns>
        /// A new collection of LocalisationStringsImportErrorCollection containing the import errors.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisationstrings", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        public LocalisationStringsImportErrorCollection ImportLocalisationStrings(string sessionId, ExportedLocalisationStringsCollection localisationStringsToImport)
        {
            // Stays null unless the core reports at least one error, so a clean import returns
            // null to the caller rather than an empty collection.
            LocalisationStringsImportErrorCollection localisationStringsImportErrorCollection = null;

            try
            {
                // The check sits inside the try, so a problem with the argument leaves through the
                // same fault path as a remote failure, and it runs before any channel factory is
                // created.
                ArgumentValidator.ValidateForNotNull("localisationstringsToImport", localisationStringsToImport);

                // A new factory is created for each call, and the using block disposes it whether
                // the core call returns normally or throws.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();

                    // The SDK collection fills a core collection rather than producing one, so
                    // this target must exist before ConvertCollectionToCoreModel runs on the next
                    // line.
                    DalsaTix.Core.Model.Server.ExportedLocalisationStringsCollection coreLocalisationStringsToImport = new DalsaTix.Core.Model.Server.ExportedLocalisationStringsCollection();
                    localisationStringsToImport.ConvertCollectionToCoreModel(coreLocalisationStringsToImport);

                    //Returns only import errors
                    DalsaTix.Core.Model.Server.LocalisationStringsImportErrorCollection importErrors = serverService.ImportLocalisationStrings(sessionId, coreLocalisationStringsToImport, false);
                    // Null and empty results both count as success. For example, a core result
                    // with 0 errors leaves the return value null, while any positive count is
                    // converted into a new SDK error collection.
                    if (importErrors != null && importErrors.Count > 0)
                    {
                        localisationStringsImportErrorCollection = new LocalisationStringsImportErrorCollection();
                        localisationStringsImportErrorCollection.ConvertFromCoreModel(importErrors);
                    }
                }
            }
            catch (Exception ex)
            {
                // Throws whatever ProcessExceptionAsFault builds from the caught exception, so the
                // caught exception itself is not rethrown here. The same true argument is passed
                // by every method in this class.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Null here means the core returned no errors, or returned none at all; otherwise this
            // holds the converted errors.
            return localisationStringsImportErrorCollection;
        }

        /// <summary>
        /// Imports the localisation strings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="localisationStringsToImport">The localisations strings to import.</param>
        /// <param name="autoReleaseForms">if set to <c>true</c> [auto release forms].</param>
        /// <returns>
        /// A new collection of LocalisationStringsImportErrorCollection containing the import errors.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisationstrings", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        public LocalisationStringsImportErrorCollection ImportLocalisationStrings2(string sessionId, ExportedLocalisationStringsCollection localisationStringsToImport, bool autoReleaseForms)
        {
            // Same flow as ImportLocalisationStrings, except that the caller's autoReleaseForms
            // value is forwarded to the core instead of the fixed false that the other overload
            // sends.
            LocalisationStringsImportErrorCollection localisationStringsImportErrorCollection = null;

            try
            {
                // Runs before the factory is created and inside the try, so its failure is turned
                // into a fault like any other.
                ArgumentValidator.ValidateForNotNull("localisationstringsToImport", localisationStringsToImport);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();

                    // Created empty so that ConvertCollectionToCoreModel can fill it in place.
                    DalsaTix.Core.Model.Server.ExportedLocalisationStringsCollection coreLocalisationStringsToImport = new DalsaTix.Core.Model.Server.ExportedLocalisationStringsCollection();
                    localisationStringsToImport.ConvertCollectionToCoreModel(coreLocalisationStringsToImport);

                    //Returns only import errors
                    DalsaTix.Core.Model.Server.LocalisationStringsImportErrorCollection importErrors = serverService.ImportLocalisationStrings(sessionId, coreLocalisationStringsToImport, autoReleaseForms);
                    // Null or empty error results leave the return value null, matching the other
                    // overload, so callers of either overload can test for null to detect an
                    // import with no errors.
                    if (importErrors != null && importErrors.Count > 0)
                    {
                        localisationStringsImportErrorCollection = new LocalisationStringsImportErrorCollection();
                        localisationStringsImportErrorCollection.ConvertFromCoreModel(importErrors);
                    }
                }
            }
            catch (Exception ex)
            {
                // Same fault translation as every other method here, so callers see a uniform
                // failure shape from both overloads.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return localisationStringsImportErrorCollection;
        }
        #endregion

        #region Navigation Menu

        /// <summary>
        /// Gets the currently logged in user's navigation menu.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="navigationMenuIdentity">The navigation menu identity to get all the sub menus and apps for.</param>
        /// <returns>A new NavigationMenu containing the navigation menu.</returns>
        public NavigationMenu2 GetNavigationMenu2(string sessionId, NavigationMenuIdentity navigationMenuIdentity)
        {
            // Created before the remote call, so this method never returns null: it either returns
            // this object filled from the core menu or throws through the catch below.
            NavigationMenu2 navigationMenu = new NavigationMenu2();

            try
            {
                // This check comes first because the next line reads navigationMenuIdentity.Id,
                // which must not be reached through a missing identity.
                ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);
                // The Id is checked separately from the identity, so an identity object that
                // exists but has no usable Id is also stopped before a channel is opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("navigationMenuId", navigationMenuIdentity.Id);

                // Inside this block the identity is converted, the core menu is fetched with a
                // fixed false third argument that no parameter of this method controls, and the
                // result is converted into the menu created above.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();

                    // Convert the identity to a core model
                    DalsaTix.Core.Model.Navigation.NavigationMenuIdentity coreNavigationMenuIdentity = navigationMenuIdentity.ConvertToCoreModel();

                    // Call the core service to get the navigation menu
                    DalsaTix.Core.Model.Navigation.NavigationMenu coreNavigationMenu = serverService.GetNavigationMenu(sessionId, coreNavigationMenuIdentity, false);

                    // Convert the navigation menu from the core model
                    navigationMenu.ConvertFromCoreModel(coreNavigationMenu);
                }
            }
            catch (Exception ex)
            {
                // Any failure in validation, conversion, the remote call or the reverse conversion
                // ends here, so no partly filled menu is returned.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Only reached after ConvertFromCoreModel has run on the core menu.
            return navigationMenu;
        }

        /// <summary>
        /// Adds the navigation menu.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="navigationMenu">The navigation menu.</param>
        /// <returns>A new NavigationMenuIdentity for the item added.</returns>
        public NavigationMenuIdentity AddNavigationMenu2(string sessionId, NavigationMenu2 navigationMenu)
        {
            // Created up front, so the method never returns null: it returns this identity after
            // it has been filled from the core result, or it throws.
            NavigationMenuIdentity navigationMenuIdentity = new NavigationMenuIdentity();

            try
            {
                // Only the menu itself is checked here; the contents of the menu are left for
                // ConvertToCoreModel and the core service to deal with.
                ArgumentValidator.ValidateForNotNull("NavigationMenu", navigationMenu);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();
                    // The menu is converted once and sent as is; the SDK menu passed in is not
                    // modified by this method.
                    DalsaTix.Core.Model.Navigation.NavigationMenu coreNavigationMenu = navigationMenu.ConvertToCoreModel();
                    DalsaTix.Core.Model.Navigation.NavigationMenuIdentity coreNavigationMenuIdentity = serverService.AddNavigationMenu(sessionId, coreNavigationMenu);
                    // The returned identity is taken from what the core service assigned on add,
                    // not from any identity data on the input menu.
                    navigationMenuIdentity.ConvertFromCoreModel(coreNavigationMenuIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return navigationMenuIdentity;
        }

        /// <summary>
        /// Updates the navigation menu.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="navigationMenu">The navigation menu.</param>
        /// <param name="newNavigationMenuId">The new name for the item if it is being renamed (if this parameter is passed in the navigationMenu.Id parameter will be used to select the item being renamed).</param>
        public void UpdateNavigationMenu2(string sessionId, NavigationMenu2 navigationMenu, string newNavigationMenuId)
        {
            try
            {
                // Only the menu is checked. newNavigationMenuId is forwarded unchanged, including
                // when it is null or empty, and what it means is left to the core service.
                ArgumentValidator.ValidateForNotNull("NavigationMenu", navigationMenu);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();

                    // Conversion happens inside the using block, so a conversion failure still
                    // disposes the factory before the fault is raised.
                    DalsaTix.Core.Model.Navigation.NavigationMenu coreNavigationMenu = navigationMenu.ConvertToCoreModel();
                    // No result is read back, so an update that the core rejects can only reach
                    // the caller as an exception passed through the catch below.
                    serverService.UpdateNavigationMenu(sessionId, coreNavigationMenu, newNavigationMenuId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region System Tasks

        /// <summary>
        /// Gets the system tasks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>A WorkerTaskSummaryCollection containing the list of available tasks.</returns>
        public WorkerTaskSummaryCollection GetSystemTasks(string sessionId)
        {
            // Starts empty and is returned even when the core yields null or zero tasks, so
            // callers can iterate the result without first checking for null.
            WorkerTaskSummaryCollection workerTaskSummaryCollection = new WorkerTaskSummaryCollection();

            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();
                    DalsaTix.Core.Model.Server.WorkerTaskSummaryCollection workerTaskSummaryCollectionCoreModel = null;

                    workerTaskSummaryCollectionCoreModel = serverService.GetSystemTasks(sessionId);
                    // Conversion runs only for a non-empty core result. For example, 0 core tasks
                    // skip conversion and the empty collection above is returned, while 5 core
                    // tasks are converted into it.
                    if ((workerTaskSummaryCollectionCoreModel != null) && (workerTaskSummaryCollectionCoreModel.Count > 0))
                    {
                        workerTaskSummaryCollection.ConvertFromCoreModel(workerTaskSummaryCollectionCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures never produce a partial collection; they always leave as the processed
                // fault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return workerTaskSummaryCollection;
        }

        /// <summary>
        /// Gets the system tasks.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>A WorkerTaskSummary2Collection containing the list of available tasks.</returns>
        public WorkerTaskSummary2Collection GetSystemTasks2(string sessionId)
        {
            // Makes the same core call as GetSystemTasks, so both methods reflect the same set of
            // tasks; only the SDK collection type that is filled from the core result differs.
            WorkerTaskSummary2Collection workerTaskSummaryCollection = new WorkerTaskSummary2Collection();

            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();
                    DalsaTix.Core.Model.Server.WorkerTaskSummaryCollection workerTaskSummaryCollectionCoreModel = null;

                    workerTaskSummaryCollectionCoreModel = serverService.GetSystemTasks(sessionId);
                    // Same rule as GetSystemTasks: a null or empty core result leaves the
                    // collection empty rather than null.
                    if ((workerTaskSummaryCollectionCoreModel != null) && (workerTaskSummaryCollectionCoreModel.Count > 0))
                    {
                        workerTaskSummaryCollection.ConvertFromCoreModel(workerTaskSummaryCollectionCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return workerTaskSummaryCollection;
        }

        /// <summary>
        /// Gets the pending upgrade configuration.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="currentClientProductVersion">The current client product version.</param>
        /// <param name="clientProductType">Type of the client product.</param>
        /// <returns>A new PendingUpgradeConfiguration containing the details of the next version.</returns>
        public PendingUpgradeConfiguration GetPendingUpgradeConfiguration(string sessionId, string currentClientProductVersion, short clientProductType)
        {
            // Created before the call, so the method returns either this object or throws, and
            // never null.
            PendingUpgradeConfiguration pendingUpgradeConfiguration = new PendingUpgradeConfiguration();

            try
            {
                // The version string must contain something other than whitespace, a stricter
                // check than the other string checks in this class. clientProductType is passed
                // through with no range check.
                ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("currentClientProductVersion", currentClientProductVersion);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();
                    DalsaTix.Core.Model.Tenants.PendingUpgradeConfiguration pendingUpgradeConfigurationCoreModel = new DalsaTix.Core.Model.Tenants.PendingUpgradeConfiguration();

                    pendingUpgradeConfigurationCoreModel = serverService.GetPendingUpgradeConfiguration(sessionId, currentClientProductVersion, clientProductType);

                    // Unlike the collection getters, there is no null or count test before
                    // conversion, so whatever the core returns, including null, is handed straight
                    // to ConvertFromCoreModel.
                    pendingUpgradeConfiguration.ConvertFromCoreModel(pendingUpgradeConfigurationCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Holds the details converted from the core configuration for the version and product
            // type given.
            return pendingUpgradeConfiguration;
        }
        #endregion

        #region Monitoring

        /// <summary>
        /// Gets the monitor reporting counts.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>A collection containing the list of monitor result counts by severity level.</returns>
        public MonitorReportingCountCollection GetMonitorReportingCounts(string sessionId)
        {
            // Returned empty when the core yields null or no counts, so callers can treat the
            // result as a possibly empty list without checking for null.
            MonitorReportingCountCollection monitorReportingCountCollection = new MonitorReportingCountCollection();

            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();
                    DalsaTix.Core.Model.Server.MonitorReportingCountCollection monitorReportingCountCollectionCoreModel = null;

                    monitorReportingCountCollectionCoreModel = serverService.GetMonitorReportingCounts(sessionId);
                    // For example, a core result with 0 severity counts skips conversion and
                    // yields the empty collection, while any positive count is converted.
                    if ((monitorReportingCountCollectionCoreModel != null) && (monitorReportingCountCollectionCoreModel.Count > 0))
                    {
                        monitorReportingCountCollection.ConvertFromCoreModel(monitorReportingCountCollectionCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return monitorReportingCountCollection;
        }
        #endregion

        #region System Task Settings

        /// <summary>
        /// Gets the system task settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The system task identity</param>
        /// <returns>A self populating SystemTaskSettings containing the settings for the system task specified.</returns>
        public SystemTaskSettings GetSystemTaskSettings(string sessionId, WorkerTaskIdentity identity)
        {
            // Default-constructed, and returned as is if the core has no settings for the
            // identity, so a null result from the core is hidden from the caller.
            SystemTaskSettings systemTaskSettings = new SystemTaskSettings();

            try
            {
                // The identity must be checked before ConvertToCoreModel is called on it a few
                // lines below.
                ArgumentValidator.ValidateForNotNull("WorkerTaskIdentity", identity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();
                    // The identity is converted before the remote call because the core service
                    // accepts only its own identity type.
                    DalsaTix.Core.Model.Server.WorkerTaskIdentity identityCoreModel = identity.ConvertToCoreModel();

                    DalsaTix.Core.Model.Server.SystemTaskSettings systemTaskSettingsCoreModel = null;

                    systemTaskSettingsCoreModel = serverService.GetSystemTaskSettings(sessionId, identityCoreModel);
                    // Only null is tested here, not a count, since the settings are a single
                    // object rather than a collection.
                    if (systemTaskSettingsCoreModel != null)
                    {
                        systemTaskSettings.ConvertFromCoreModel(systemTaskSettingsCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return systemTaskSettings;
        }

        /// <summary>
        /// Updates the system task settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="systemTaskSettings">The new settings.</param>
        public void UpdateSystemTaskSettings(string sessionId, WorkerTaskSummary systemTaskSettings)
        {
            try
            {
                // Checked before the factory is created, so the check costs no remote setup.
                ArgumentValidator.ValidateForNotNull("SystemTaskSettings", systemTaskSettings);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();
                    // The SDK summary is converted to a core WorkerTaskSummary, the same core type
                    // that UpdateSystemTaskSettings2 sends.
                    DalsaTix.Core.Model.Server.WorkerTaskSummary systemTaskSettingsCoreModel = systemTaskSettings.ConvertToCoreModel();

                    // Nothing is returned, so the caller learns of a rejected update only through
                    // the fault thrown from the catch below.
                    serverService.UpdateSystemTaskSettings(sessionId, systemTaskSettingsCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Updates the system task settings.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="systemTaskSettings">The new settings.</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Required")]
        public void UpdateSystemTaskSettings2(string sessionId, WorkerTaskSummary2 systemTaskSettings)
        {
            try
            {
                // Same argument check as UpdateSystemTaskSettings, made before the
                // WorkerTaskSummary2 is cast below.
                ArgumentValidator.ValidateForNotNull("SystemTaskSettings", systemTaskSettings);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();
                    // The cast makes the conversion resolve against WorkerTaskSummary, so this
                    // overload produces the same core WorkerTaskSummary and calls the same core
                    // method as UpdateSystemTaskSettings.
                    DalsaTix.Core.Model.Server.WorkerTaskSummary systemTaskSettingsCoreModel = ((WorkerTaskSummary)systemTaskSettings).ConvertToCoreModel();

                    serverService.UpdateSystemTaskSettings(sessionId, systemTaskSettingsCoreModel);
                }
            }
            catch (Exception ex)
            {
                // Both update overloads share this fault route, so callers see failures in the
                // same form whichever one they use.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region Import Sources

        /// <summary>
        /// Gets the fax users.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importFaxServer">The hostname of the FAX server </param>
        /// <param name="importSourceIdentity">Import source identity returned when when source was added.</param>
        /// <param name="importConnectionIdentity">Connection Identity returned when connection to import source was added.</param>
        /// <returns>A new FaxUserCollection containing the fax users.</returns>
        public FaxUserCollection GetFaxUsers(string sessionId, ImportFaxServer importFaxServer, ImportSourceIdentity importSourceIdentity, ImportConnectionIdentity importConnectionIdentity)
        {
            // Returned empty if the core yields no fax users, so the method never returns null; it
            // returns this collection or throws.
            FaxUserCollection faxUserCollection = new FaxUserCollection();

            try
            {
                // All three arguments are checked, in this order, before the import integration
                // factory is created, since each one is converted to a core model below.
                ArgumentValidator.ValidateForNotNull("importFaxServer", importFaxServer);
                ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);
                ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);

                // This method talks to the core import integration service, not the core server
                // service used by the system task and navigation methods.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService> factory = CoreServicesCommunicator.CreateCoreImportIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService importService = factory.CreateChannel();
                    // Each SDK identity and server object is converted separately, because the
                    // core call expects its own model types for all three.
                    DalsaTix.Core.Model.Capture.Import.ImportFaxServer importFaxServerCoreModel = importFaxServer.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Import.ImportSourceIdentity importSourceIdentityCoreModel = importSourceIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity importConnectionIdentityCoreModel = importConnectionIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Import.FaxUserCollection faxUserCollectionCoreModel = null;

                    faxUserCollectionCoreModel = importService.GetFaxUsers(sessionId, importFaxServerCoreModel, importSourceIdentityCoreModel, importConnectionIdentityCoreModel);

                    // Only null is tested, so an empty core collection is still passed to
                    // ConvertFromCoreModel.
                    if (faxUserCollectionCoreModel != null)
                    {
                        faxUserCollection.ConvertFromCoreModel(faxUserCollectionCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            // Holds the converted fax users, or stays empty when the core returned null.
            return faxUserCollection;
        }

        /// <summary>
        /// Performs a test of the mailbox import source.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importSource">The Import Source.</param>
        /// <param name="importConnectionSummary">Summary of the Import Connection.</param>
        public void TestMailbox(string sessionId, ImportSource importSource, ImportConnectionSummary importConnectionSummary)
        {
            try
            {
                // Both arguments are checked before any conversion, because each is converted to a
                // core model below.
                ArgumentValidator.ValidateForNotNull("importSource", importSource);
                ArgumentValidator.ValidateForNotNull("importConnectionSummary", importConnectionSummary);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService> factory = CoreServicesCommunicator.CreateCoreImportIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService importService = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.ImportSource importSourceCoreModel = importSource.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Import.ImportConnectionSummary importConnectionSummaryCoreModel = importConnectionSummary.ConvertToCoreModel();

                    // No value is returned, so a failed mailbox test can only reach the caller as
                    // an exception passed through the catch below.
                    importService.TestMailbox(sessionId, importSourceCoreModel, importConnectionSummaryCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Performs a test of the archive path.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="archivePath">The Archive Path Import Source ArchivePath.</param>
        /// <param name="importConnectionSummary">Summary of the Import Connection.</param>
        public void TestArchivePath(string sessionId, string archivePath, ImportConnectionSummary importConnectionSummary)
        {
            try
            {
                // Only the connection summary is checked. archivePath is not validated here and
                // reaches the core unchanged, even if it is null or empty.
                ArgumentValidator.ValidateForNotNull("importConnectionSummary", importConnectionSummary);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService> factory = CoreServicesCommunicator.CreateCoreImportIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService importService = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.ImportConnectionSummary importConnectionSummaryCoreModel = importConnectionSummary.ConvertToCoreModel();

                    // The path string needs no conversion and is passed straight to the core
                    // alongside the converted summary.
                    importService.TestArchivePath(sessionId, archivePath, importConnectionSummaryCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Performs authentication test of the import source.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importConnection">The Import Connection.</param>
        public void TestImportConnection(string sessionId, ImportConnection importConnection)
        {
            try
            {
                // Checked before the import integration factory is created, so a missing
                // connection costs no remote setup.
                ArgumentValidator.ValidateForNotNull("importConnection", importConnection);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService> factory = CoreServicesCommunicator.CreateCoreImportIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService importService = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.ImportConnection importConnectionCoreModel = importConnection.ConvertToCoreModel();

                    // As with the other test methods, a failed authentication test can only reach
                    // the caller as an exception.
                    importService.TestImportConnection(sessionId, importConnectionCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds an import connection to the system.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importConnection">The Import Connection.</param>
        /// <returns>The Import Connection Identity.</returns>
        public ImportConnectionIdentity AddImportConnection(string sessionId, ImportConnection importConnection)
        {
            // Left null when the core returns no identity, so unlike AddNavigationMenu2 this
            // method can return null without throwing.
            ImportConnectionIdentity importConnectionIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("importConnection", importConnection);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService> factory = CoreServicesCommunicator.CreateCoreImportIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService importService = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.ImportConnection importConnectionCoreModel = importConnection.ConvertToCoreModel();
                    DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity importConnectionIdentityCoreModel = importService.AddImportConnection(sessionId, importConnectionCoreModel);

                    // A new SDK identity is created only when the core returned one, which keeps
                    // null from the core as null for the caller.
                    if (importConnectionIdentityCoreModel != null)
                    {
                        importConnectionIdentity = new ImportConnectionIdentity();
                        importConnectionIdentity.ConvertFromCoreModel(importConnectionIdentityCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return importConnectionIdentity;
        }

        /// <summary>
        /// Deletes an import connection from the system.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="importConnectionIdentity">The Import Connection Identity.</param>
        public void DeleteImportConnection(string sessionId, ImportConnectionIdentity importConnectionIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);

                // Deletion goes through the core server service, while adding, fetching and
                // testing a connection use the import integration service; both factories come
                // from CoreServicesCommunicator.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity importConnectionIdentityCoreModel = importConnectionIdentity.ConvertToCoreModel();

                    // Nothing is returned, so a failed deletion reaches the caller only as the
                    // fault thrown from the catch below.
                    serverService.DeleteImportConnection(sessionId, importConnectionIdentityCoreModel);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Gets an import connection from the system.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The Import Connection Identity.</param>
        /// <returns>An import connection with summary fields and sources populated.</returns>
        public ImportConnection GetImportConnection(string sessionId, ImportConnectionIdentity identity)
        {
            // Stays null when the core finds no connection for the identity, so callers must test
            // the result for null.
            ImportConnection importConnection = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService> factory = CoreServicesCommunicator.CreateCoreImportIntegrationServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IImportIntegrationService importService = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentity importConnectionIdentityCoreModel = identity.ConvertToCoreModel();
                    // The third argument is a fixed true; callers of this method have no way to
                    // change it.
                    DalsaTix.Core.Model.Capture.Import.ImportConnection importConnectionCoreModel = importService.GetImportConnection(sessionId, importConnectionIdentityCoreModel, true);

                    // The SDK connection is created only for a non-null core result, so null from
                    // the core passes through as null.
                    if (importConnectionCoreModel != null)
                    {
                        importConnection = new ImportConnection();
                        importConnection.ConvertFromCoreModel(importConnectionCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return importConnection;
        }

        /// <summary>
        /// Gets all the import connections from the system.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>All the import connections with summary fields and sources populated.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ImportConnectionIdentityCollection GetImportConnections(string sessionId)
        {
            // Stays null if the core returns null, unlike the system task getters, which return an
            // empty collection in that case.
            ImportConnectionIdentityCollection importConnections = null;

            try
            {
                // Listing connections uses the core server service, while GetImportConnection
                // fetches a single connection through the import integration service.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IServerService serverService = factory.CreateChannel();
                    DalsaTix.Core.Model.Capture.Import.ImportConnectionIdentityCollection importConnectionsCoreModel = serverService.GetImportConnections(sessionId);

                    // Only null is tested, so an empty core collection produces an empty SDK
                    // collection rather than null.
                    if (importConnectionsCoreModel != null)
                    {
                        importConnections = new ImportConnectionIdentityCollection();
                        importConnections.ConvertFromCoreModel(importConnectionsCoreModel);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Null means the core returned no collection at all; an empty collection means the
            // core returned one with no items.
            return importConnections;
        }
        #endregion
    }
    #endregion
}
